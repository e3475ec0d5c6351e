/*
 * Defines the image sizes and object states used for status icons, with helpers that convert
 * states to and from integers. ToState rejects any integer outside 0 to 7, the range the State
 * enum covers. IsDisplayable compares an object's WmiState against the Down threshold.
 */
namespace Velnedor.Sam {
    using System;

    internal partial class ObjectState : System.ComponentModel.Component
    {
        internal enum ImageSize
        {
            Size16=0,
            Size32=1,
            Size64=2,
            Size256=3
        }

    internal enum State
        {
            OK = 0,
            Down = 1,
            Busy = 2,
            NotFound = 3,
            Unknown = 4,
            Invalid = 5,
            Deleting = 6,
            Disposing = 7,
        }

        // the state at which we may display nodes/panes
        const State CanDisplay = State.Down;

        internal ObjectState()
        {
            // This call is required by the Windows.Forms Component Designer.
            InitializeComponent();
        }

        internal ObjectState(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);

            InitializeComponent();
        }

        internal static int ToInt(State st)
        {
            return (int) st;
        }

        internal static State ToState(int v) {

            if (v < 0 || v > 7) {
                throw (new ArgumentOutOfRangeException("v", "Must be an acceptible value fo the State enum"));
            }

            return (State) v;
        }

        internal static bool IsDisplayable(ObjectBase ob) {
            // The comparison relies on the enum's numeric order: with CanDisplay set to Down (1),
            // only OK (0) and Down (1) pass, and Busy and every later state are hidden.
            return (ob.WmiState <=  CanDisplay);
        }
    }
}
