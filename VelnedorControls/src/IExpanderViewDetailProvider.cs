using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Controls
{
    /// <summary>
    /// expander view detail provider
    /// </summary>
    public interface IExpanderViewDetailProvider
    {
        /// <summary>
        /// paint handler
        /// </summary>
        void PaintHandler(ExpanderViewNodeDetail detail, Graphics graphics, Rectangle displayRect, bool visible);

        /// <summary>
        /// menu handler
        /// </summary>
        void MenuHandler(ExpanderView view, ExpanderViewNodeDetail detail, Point location );

        /// <summary>
        /// mouse handler
        /// </summary>
        bool MouseHandler(ExpanderView view, ExpanderViewNodeDetail detail, Point location, MouseButtons buttonState, MouseEvent ev);

        /// <summary>
        /// display rectangle
        /// </summary>
        Rectangle DisplayRectangle { get; }
    }

    /// <summary>
    /// Values are fixed explicitly so the numbering stays stable if members are reordered.
    /// </summary>
    public enum MouseEvent
    {
        Down = 0,

        Up = 1,

        Move = 2,

        Hover = 3,

        Leave = 4,

        Click = 5,

        DoubleClick = 6,
    }
}
