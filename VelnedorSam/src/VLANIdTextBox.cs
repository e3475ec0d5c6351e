using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Sam {
    /// <summary>
    /// A limited textbox specially made for VLAN Id data entry. Inherit from System.Windows.Forms.TextBox.
    /// </summary>
    public class VLANIdTextBox : System.Windows.Forms.TextBox {

		/// <summary>
		/// This enum defines the known VLAN Ids, to which helpful names have been assigned.
		/// </summary>
		private enum Tags {
			/// <summary>
			/// 0 is accepted by AddId, but IsValidId rejects it.
			/// </summary>
			Untagged = 0,	// No VLAN tag i.e. Untagged traffic
			Default = 1,	// Linux/Velnedor Driver default Tag
			/// <summary>
			/// Min and Default share the value 1.
			/// </summary>
			Min=1,			// Minimum assigable VLAN Id	NOTE both values here are within range, possibly GOTCHA!
			Max = 4094,		// Maximum assigable VLAN Id
			/// <summary>
			/// 4095 is outside every range checked below.
			/// </summary>
			Reserved = 4095,// Reserved i.e. unassignable VLAN Id
		};

		/// <summary>
		/// This enum defines success or failure code for the method used to add an acceptable VLAN id to an
		/// instance of the class.
		/// </summary>
		public enum FailureCode {
			OK,				// Success
			/// <summary>
			/// Returned when the list already holds Capacity minus 1 IDs.
			/// </summary>
			OutOfSpace,		// Forbiden to increase capacity because client estimate was too small
			AlreadyInUse,	// VLAN already added to list.
		};

		/// <summary>
		/// Private function to simplify usage of enums in class.
		/// </summary>
		static int AsInt(Tags t) {
			return (int)t;
		}

		// Private data
        private ArrayList al;
		/// <summary>
		/// When set, this shows the error colour but leaves IsGood and CurrentID untouched.
		/// </summary>
		private bool _forceError = false;	// Suport test by forcing an error from those observable
		private bool _inError = false;		// true when error observed in textbox value
		/// <summary>
		/// This is read from settings once, in Init.
		/// </summary>
		private Color _errorColor;			// User settable color value
		private Color _normalColor;			// Color is this.BackColor when no error is present

		#region Component Designer generated code
		private System.ComponentModel.IContainer components;
		#endregion

		// Initialize the data
		private void Init(int max, int[] vals) {
			// The error colour must be loaded before CheckControlStatus paints the control at the
			// end of Init.
			Velnedor.Sam.Properties.Settings s = new Velnedor.Sam.Properties.Settings();
			this._errorColor = s.ErrorColor;
			InitializeComponent();
            if (vals != null)
            {
                this.al = new ArrayList(vals);
            }
            else
            {
                this.al = new ArrayList();
            }
            // Capacity is set after any initial IDs are copied in. If max is smaller than the
            // number of IDs, ArrayList throws.
            this.al.Capacity = max;
			// The back colour is captured before the first check can repaint it, so it holds the
			// normal colour.
			this._normalColor = this.BackColor;
			CheckControlStatus();
		}

        private int id = AsInt(Tags.Default);
        /// <summary>
        /// -1 means no default has been set. It never matches a parsed ID that passes the range
        /// check.
        /// </summary>
        private int _defaultId = -1;	// Set by client

		#region Constructors
        // Constructors
        public VLANIdTextBox()
        {
            // With a capacity of 1, AddId always returns OutOfSpace, because a count of 0 is
            // already at least 1 - 1.
            Init(1, null);
        }

        public VLANIdTextBox(int max)
        {
            Init(max, null);
        }

        public VLANIdTextBox(int max, int[] ids) 
        {
            Init(max, ids);
        }
		#endregion

		/// <summary>
		/// Add a valid VLAN ID to the set. This set is used in validation.
		/// </summary>
		/// <param name="id">The ID to add</param>
		/// <returns>A failure code.</returns>
		/// <exception cref="System.ArgumentOutOfRangeException">Thrown when id is not in the allowd range</exception>
		public FailureCode AddId(int id) {
			// Unlike IsValidId, this range starts at Untagged (0), so untagged can be recorded as
			// in use.
			if (id < AsInt(Tags.Untagged) || AsInt(Tags.Max) < id) {
				throw new System.ArgumentOutOfRangeException("_VLANTag", id, string.Format("Must be in the range {0} to {1}", AsInt(Tags.Untagged), AsInt(Tags.Max)));
			}

            // One slot is held back. For example, with Capacity 5, the fifth AddId call returns
            // OutOfSpace after 4 IDs.
            if (this.al.Count >= (this.al.Capacity - 1))
            {
				return FailureCode.OutOfSpace;
			}

            if (al.Contains(id))
            {
				return FailureCode.AlreadyInUse;
			}

            al.Add(id);
			return FailureCode.OK;
		}

		/// <summary>
		/// An force the control to indicate an error state and set the color.
		/// </summary>
		public bool ForceError {
			get {return this._forceError;}
			set {
				// The control is only repainted when the flag actually changes.
				if (this._forceError != value) {
					this._forceError = value;
					this.CheckControlStatus();
				}
			}
		}

		/// <summary>
		/// A help function to allow the client to see what color shoud be used to indicate an error.
		/// </summary>
		public Color BadColor {
			get {return this._errorColor;}
		}

		/// <summary>
		/// Set and get the current value of the default id
		/// </summary>
		public int DefaultID {
			get { return this._defaultId; }
			set {
				this._defaultId = value;
				// Setting Text raises OnTextChanged, which already runs the check. The explicit
				// call below repeats it.
				this.Text = System.Convert.ToString(this._defaultId);
				this.CheckControlStatus();
			}
		}

		/// <summary>
		/// Set and get the current contents of the Textbox as an int.
		/// </summary>
		public int CurrentID {
			get {
				// -1 signals invalid text, because valid IDs are never negative.
				if (this._inError) {
					return -1;
				} else {
					// This is only reached when the last check parsed Text. It relies on _inError
					// being updated on every text change.
					return System.Convert.ToInt32(this.Text);
				}
			}
			set {
				this.Text = System.Convert.ToString(value);
				this.CheckControlStatus();
			}
		}

		/// <summary>
		/// Checkes if an ID is suitble for parent.
		/// </summary>
		/// <param name="id">A candidate id.</param>
		/// <returns>True when not a reserved or already used id.</returns>
		public bool IsValidId(int id) {
			// Accepted IDs run from 1 to 4094. Both 0 and 4095 are refused here.
			if ((id < AsInt(Tags.Default)) || (AsInt(Tags.Max) < id)) {
				return false;
			}

            return !(al.Contains(id));
		}

		/// <summary>
		/// True when no error is indicated.
		/// </summary>
		public bool IsGood {
			get {return !this._inError;}
		}

		/// <summary>
		/// Values are a limited resource, when allocated.
		/// </summary>
		public int Capacity { 
			get {
                return this.al.Capacity;
			}
			set {
                // Setting this below the current number of IDs makes ArrayList throw
                // ArgumentOutOfRangeException.
                this.al.Capacity = value;
			}
		}

		/// <summary>
		/// Interogates data and verifies correctness, allowing observation via
		/// IsGood property.
		/// </summary>
		/// <param name="e">The event data.</param>
		protected override void OnTextChanged(EventArgs e) {
			// The error state is updated before TextChanged subscribers run, so handlers see the
			// current IsGood.
			CheckControlStatus();
			base.OnTextChanged(e);
		}

		/// <summary>
		/// Helper function that makes user input to a VLAN Id Textbox very simple.
		/// It also informs the user of the shortfalls in thier data entry without going off the deep end.
		/// </summary>
		private void CheckControlStatus() {
			int id;		// Scratch used to receive parse result

			// Watch out, the first time this is called the hard gui server has not finished
			// its work leading to trouble. We use property Text because it is always there
			if (System.Int32.TryParse(Text.Trim(), out id)) {
                // The default ID is accepted even when it is already in the list or out of range.
                // For example, with DefaultID 5 and 5 added, the text "5" is still good.
                if (this.IsValidId(id) || (_defaultId != -1 && id == _defaultId))
                {
					this._inError = false;
				} else {
					this._inError = true;
				}
			} else {
				this._inError = true;
			}

			// The forced error only affects the colour, not _inError.
			if (this._forceError || this._inError) {
				this.BackColor = this._errorColor;
			} else {
				this.BackColor = this._normalColor;
			}
		}

		/// <summary>
		/// Required Dispose of system resources.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if(disposing) {
				if (components != null) {
					components.Dispose();
				}
			}

			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
		}
		#endregion
    }
}
