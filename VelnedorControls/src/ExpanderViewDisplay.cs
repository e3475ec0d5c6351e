using System;
using System.Reflection;
using System.Resources;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.ComponentModel;

namespace Velnedor.Controls
{
    public class ExpanderViewDisplay : UserControl
    {
        // constants
        private const int WM_SETFOCUS  = 0x0007;
        private const int WM_KILLFOCUS = 0x0008;

        // private variables
        private ExpanderView _owner;
        private int _nodesHeight;
        private Point _lastMouseLocation;

        #region Constructors
        public ExpanderViewDisplay() : base()
        {
            // Passing no owner makes CommonInit throw, so this constructor never returns a usable
            // instance.
            CommonInit(null);
        }

        // custom version of the constructor 
        public ExpanderViewDisplay(ExpanderView owner) : base()
        {
            CommonInit(owner);
        }

        /// <summary>
        /// Shared initialisation for the constructors; an owner is required
        /// </summary>
        private void CommonInit(ExpanderView owner)
        {
            if (owner == null)
            {
                throw new System.ArgumentNullException("Must provide an owner (don't use default ctor)");
            }

            // The owner has to be stored before InitializeComponent, because setting Size there
            // can raise OnSizeChanged, which reads Columns and RowHeight through the owner.
            _owner = owner;
            InitializeComponent();

            //our stylesheet
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.Selectable, true);
            SetStyle(ControlStyles.UserMouse, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.CacheText, true);
            // Without this flag OnNotifyMessage is never called, so the focus messages handled
            // there would not arrive.
            SetStyle(ControlStyles.EnableNotifyMessage, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);

            UpdateNodesHeight();
        }
        #endregion

        private Font TextFont {
            get { return _owner.TextFont; }
        }

        private Color Background
        {
            get { return _owner.Background; }
        }

        private Font DetailFont
        {
            get { return _owner.DetailFont; }
        }

        private Color DetailForeColor
        {
            get { return _owner.DetailForeColor; }
        }

        private bool ExpandedBorder
        {
            get { return _owner.ExpandedBorder; }
        }

        private Color BorderColor
        {
            get { return _owner.BorderColor; }
        }

        private Color BackColorTop
        {
            get { return _owner.BackColorTop; }
        }

        private Color BackColorBottom
        {
            get { return _owner.BackColorBottom; }
        }

        private bool CollapsedLine
        {
            get { return _owner.CollapsedLine; }
        }

        private int RowHeight
        {
            get { return _owner.RowHeight; }
        }

        private ExpanderViewNodeCollection Nodes 
        {
            get { return _owner.Nodes; }
        }

        private ExpanderViewColumnCollection Columns
        {
            get { return _owner.Columns; }
        }

        /// <summary>
        /// Re-evaluate the height of the control, updates each row's top and height parameters and invalidates the control
        /// </summary>
        public void UpdateNodesHeight()
        {
            if (InvokeRequired)
            {
                // Invoke waits, so the layout is complete when the caller continues.
                Invoke(new MethodInvoker(UpdateNodesHeight));
            }
            else
            {
                // This is rebuilt from zero on every call, so it always matches the current
                // visibility and heights.
                _nodesHeight = 0;

                if (Nodes.Count > 0)
                {
                    // create an array so that they don't get modified underneath us

                    ExpanderViewNode[] array = Nodes.ToArray();

                    foreach (ExpanderViewNode node in array)
                    {
                        if (!node.Hidden)
                        {
                            // Rows are stacked in collection order. Hidden rows take no space and
                            // keep their old Location. Visible heights 20 and 30 with a hidden row
                            // between them give tops of 0 and 20 and a total of 50.
                            node.Location = new Point(0, _nodesHeight);
                            _nodesHeight += node.Height;
                        }
                    }
                }

                UpdateScrollBars();

                Invalidate();
            }
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            UpdateScrollBars();
            // The scroll range is updated before the base raises SizeChanged, so handlers see the
            // new range.
            base.OnSizeChanged(e);
        }

        private void InvalidateSafely()
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(InvalidateSafely));
            }
            else
            {
                Invalidate();
            }
        }

        private void UpdateScrollBars()
        {
            // Important: call on main thread, this is lame but sometimes needed until we're multi-threaded
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(UpdateScrollBars));
                return;
            }

            // The scroll range is never smaller than the view. With rows totalling 100 and a
            // client height of 300 it is 300, so no vertical bar is shown.
            int height = Math.Max(_nodesHeight, ClientRectangle.Height);
            int width = Math.Max(0, Columns.ColumnsWidth);

            AutoScrollMinSize = new Size(width, height);

            VerticalScroll.SmallChange = RowHeight;
            // A page step moves one row less than the view height, so one row stays visible across
            // the step. With a client height of 200 and rows of 20 it is 180. Max keeps it at
            // least 1 when the view is shorter than a row.
            VerticalScroll.LargeChange = Math.Max(1, ClientRectangle.Height - RowHeight);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Rows are painted in world coordinates, so each one is drawn at its own Location and
            // the transform shifts it into view.
            e.Graphics.TranslateTransform(-HorizontalScroll.Value, -VerticalScroll.Value);
            Rectangle rectangle = ClientRectangle;
            // After the translation the visible area starts at the horizontal scroll value, so the
            // width grows by the same amount to keep the right edge covered.
            rectangle.Width += HorizontalScroll.Value;

            // the icon width is based the largest icon's width with a 1 pixel gap
            int iconWidth = Nodes.IconWidth;
            int iconLeft = 0;

            // for simplicity's sake, we just assume all rows use the same icon, so they all must
            // be aligned correctly horitzontally; get the left hand coord of the first icon and
            // use that for all
            if (Nodes.Count > 0)
            {
                // With no rows, iconLeft stays 0.
                iconLeft = ExpanderViewNode.OffsetRow(iconWidth) / 2;
            }

            for (int n = 0; n < Nodes.Count; n++)
            {
                ExpanderViewNode node = Nodes[n];   
                if (node.Hidden) 
                    continue;

                // paint at default location
                node.Paint(e.Graphics, rectangle, iconWidth, iconLeft, 0);

                // shift for next row
                rectangle.Y += node.PaintedHeight;
                rectangle.Height -= node.PaintedHeight;
            }

            // Runs after the rows are drawn, so Paint event handlers draw on top of them.
            base.OnPaint(e);
        }

        private void ScrollVertical(int amount)
        {
            if (VerticalScroll.Visible)
            {
                // The position is clamped between 0 and Maximum minus the view height plus one
                // row. For example, with a Maximum of 1000, a view of 300 and rows of 20 the top
                // limit is 720. Nothing happens while the bar is hidden.
                VerticalScroll.Value = Math.Max(
                    0, Math.Min(VerticalScroll.Maximum - ClientRectangle.Height + RowHeight, (VerticalScroll.Value + amount))
                    );
                Invalidate();
            }
        }

        #region overloaded events

        // MOUSE EVENTS

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            // A move is forwarded only when the position has changed. The stored point is also
            // what hover events use, because they carry no location.
            if (!UseWaitCursor && 
                _lastMouseLocation != e.Location)
            {
                _lastMouseLocation = e.Location;
                Nodes.MouseEventHandler(_lastMouseLocation, e.Button, MouseEvent.Move);
            }
        }

        protected override void OnMouseHover(System.EventArgs e)
        {
            base.OnMouseHover(e);

            if (!UseWaitCursor)
            {
                Nodes.MouseEventHandler(_lastMouseLocation, MouseButtons.None, MouseEvent.Hover);
            }
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            // While the wait cursor is shown, all mouse and keyboard input is ignored.
            if (UseWaitCursor)
            {
                return;
            }

            if (e.Delta != 0)
            {
                // Each wheel event scrolls three rows whatever the size of its delta. A positive
                // delta (wheel turned away) scrolls up, so with rows of 20 it moves -60.
                ScrollVertical(Math.Sign(e.Delta) * -3 * VerticalScroll.SmallChange);
            }
        }

        protected override void OnMouseLeave(System.EventArgs e)
        {
            base.OnMouseLeave(e);

            if (!UseWaitCursor)
            {
                // A leave event carries no position, so an empty point is passed.
                Nodes.MouseEventHandler(new Point(), MouseButtons.None, MouseEvent.Leave);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (!UseWaitCursor)
            {
                Nodes.MouseEventHandler(e.Location, e.Button, MouseEvent.Down);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (!UseWaitCursor)
            {
                Nodes.MouseEventHandler(e.Location, e.Button, MouseEvent.Up);
            }
        }

        protected override void OnMouseClick(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if (!UseWaitCursor)
            {
                bool handled = Nodes.MouseEventHandler(e.Location, e.Button, MouseEvent.Click);
                // Clicks of any button that no row claims are passed on to the owner.
                if (!handled)
                {
                    _owner.UnhandledDisplayRightClick(e);
                }
            }
        }

        protected override void OnMouseDoubleClick(System.Windows.Forms.MouseEventArgs e)
        {
            base.OnMouseDoubleClick(e);

            if (!UseWaitCursor)
            {
                Nodes.MouseEventHandler(e.Location, e.Button, MouseEvent.DoubleClick);
            }
        }

        // KEYBOARD EVENTS

        protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
        {
            base.OnPreviewKeyDown(e);

            if (UseWaitCursor)
            {
                return;
            }

            // handle keyboard events here

            if (!e.Alt && e.Control && !e.Shift)
            {
                // Ctrl+Right is accepted but does nothing. Ctrl+Up and Ctrl+Down pass the current
                // scroll position to the collection.
                switch (e.KeyCode)
                {
                case Keys.Right:      break;
                case Keys.Up :        Nodes.ScrollUp(VerticalScroll.Value);   break;
                case Keys.Down :      Nodes.ScrollDown(VerticalScroll.Value); break;
                }
            }
            // These keys act only when no modifier is held. Right works like Add and Left works
            // like Subtract.
            if (!e.Alt && !e.Control && !e.Shift)
            {
                switch (e.KeyCode)
                {
                // expander support
                case Keys.PageUp   : ScrollVertical(-VerticalScroll.LargeChange); break;
                case Keys.PageDown : ScrollVertical( VerticalScroll.LargeChange); break;
                case Keys.Multiply : Nodes.ExpandAll(); break;
                case Keys.Divide   : Nodes.CollapseAll(); break;
                case Keys.Right    :
                case Keys.Add    :   Nodes.ExpandSelected(); break;
                case Keys.Left   : 
                case Keys.Subtract : Nodes.CollapseSelected(); break;
                case Keys.Up       : Nodes.SelectPrevious(); break;
                case Keys.Down     : Nodes.SelectNext(); break;

                // these keys are deliberately ignored
                case Keys.End      :
                case Keys.Home     :
                case Keys.Separator:
                case Keys.Decimal  : 
                    break;
                case Keys.Apps  :  

                    // simulate a right click event        
                    ExpanderViewNode node = Nodes.GetSelectedNode();
                    if (node != null)
                    {
                        // The first column is used as the click target, so the owner must have at
                        // least one column. The row's own Location is used as the click point.
                        node.MouseEventHandler(_owner, _owner.Columns[0], node.Location, MouseButtons.Right, MouseEvent.Click, true);
                    }
                    break;
                }
            }
        }

        #endregion

        private Rectangle OffsetClientRectangle
        {
            get
            {
                Rectangle offsetClientRectangle = ClientRectangle;
                // This is the visible area in world coordinates. It uses the raw scroll values
                // even when a bar is hidden.
                offsetClientRectangle.Offset(HorizontalScroll.Value, VerticalScroll.Value);
                return offsetClientRectangle;
            }
        }

        /// <summary>
        /// Scrolls the scroll bars so the particular row is visible, if already viewable does nothing
        /// </summary>
        public void ScrollIntoView(ExpanderViewNode node)
        {
            if (InvokeRequired)
            {
                object[] parms = new object[] { node };
                // The node travels in the argument array so the call can run again on the UI
                // thread with it.
                Invoke(new ScrollIntoViewHandler(ScrollIntoView), parms);
                return;
            }

            // Read before any change, so the size of the exposed strip can be worked out
            // afterwards.
            int oldScrollPosition = VerticalScrollOffset;
            bool modified = false;
            Rectangle offsetClientRectangle = OffsetClientRectangle;

            // work out where we scroll to, there are four possibilities
            //    |                                |
            // A: |--------                        |       - row top displayed above this viewing area, scroll to top
            //    |                                |
            // B: |------------------------        |       - row is within client so doesn't need to be scrolled
            // C: |------------------------        |       - row top is within client but bottom is outside client, scroll down
            //    |------------------------        |
            // D: |------------------------        |       - row absolutely fills client, scroll to row's top

            if (node.Bounds.Top < offsetClientRectangle.Top)                                                    // scroll possiblity A
            {
                VerticalScroll.Value = node.Bounds.Top;
                modified = true;
            }
            else if (node.Bounds.Bottom > offsetClientRectangle.Bottom)                                         // scroll possibility C or D
            {
                if (node.Bounds.Height > offsetClientRectangle.Height)                                          // scroll possibility D
                {
                    VerticalScroll.Value = node.Bounds.Top;
                }
                else                                                                                            // scroll possibility C
                {
                    // Places the row's bottom on the view's bottom. A row with top 500 and height
                    // 40 in a view of 300 gives a position of 240.
                    VerticalScroll.Value = Math.Max(0, node.Bounds.Top + node.Height - offsetClientRectangle.Height);
                }
                modified = true;
            }

            // see if the user needs to repaint, if so repaint just the exposed area
            if (modified)
            {
                // The delta is negative when the view moves down. For example, moving from 100 to
                // 160 gives -60, so the 60 pixels at the bottom of the view are exposed.
                int delta = oldScrollPosition - VerticalScrollOffset;

                // work out which bit of the screen we need to repaint (which is the bit that was exposed)
                // I could handle different scenarios here for partial repaints but I'll just invalidate
                // if we scroll up or down (mainlyused for super long rows)

                Rectangle exposedRectangle;
                if (delta < 0)
                {
                    exposedRectangle = new Rectangle(0, ClientRectangle.Height+delta, ClientRectangle.Width, Math.Abs(delta));
                }
                else // > 0
                {
                    exposedRectangle = new Rectangle(0, 0, ClientRectangle.Width, Math.Abs(delta));
                }
                // Passing true also invalidates child controls in the exposed strip.
                Invalidate(exposedRectangle,true);
            }
        }

        public int HorizontalScrollOffset
        {
            get 
            { 
                // When a bar is hidden its offset counts as 0, whatever Value still holds.
                if (!HorizontalScroll.Visible) return 0;
                return HorizontalScroll.Value;
            }
        }

        public int VerticalScrollOffset
        {
            get
            {
                if (!VerticalScroll.Visible) return 0;
                return VerticalScroll.Value;
            }
        }

        /// <summary>
        /// Returns a record of how much the control has been scrolled in world coordinates
        /// </summary>
        public Point OriginOffset
        {
            get 
            { 
                return new Point(HorizontalScrollOffset, VerticalScrollOffset);
            }
        }

        /// <summary>
        /// Maps a point in viewer coordinates to world coordinates (ie. moving outside the boundaries of the viewing region into the scroll bar region)
        /// </summary>
        public Point TranslateIntoWorldCoordinates(Point p)
        {
            return new Point(
                p.X + HorizontalScrollOffset, 
                p.Y + VerticalScrollOffset
                );
        }

        public Rectangle TranslateIntoWorldCoordinates(Rectangle r)
        {
            return new Rectangle(
                new Point(r.X + (HorizontalScroll.Visible ? HorizontalScroll.Value : 0), 
                          r.Y + (VerticalScroll.Visible ?   VerticalScroll.Value : 0)),
                r.Size
                );
        }

        protected override void OnScroll(ScrollEventArgs se)
        {
            base.OnScroll(se);

            // Horizontal scrolling repaints the owner and all its children. Vertical scrolling
            // repaints only this control.
            if (se.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                _owner.Invalidate(true);
            }
            else
            {
                Invalidate();
            }
        }

        protected override void OnNotifyMessage(Message m)
        {
            base.OnNotifyMessage(m);

            switch (m.Msg)
            {
            case WM_SETFOCUS :
            case WM_KILLFOCUS :
                Invalidate();
                break;
            }
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ExpanderViewDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CausesValidation = false;
            this.Name = "ExpanderViewDisplay";
            this.Size = new System.Drawing.Size(147, 148);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Used to marshal ScrollIntoView, together with its node argument, onto the UI thread.
        /// </summary>
        private delegate void ScrollIntoViewHandler(ExpanderViewNode node);
    }
}
