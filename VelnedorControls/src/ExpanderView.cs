using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Controls
{
	/// <summary>
	/// A tree of expandable nodes shown in columns. The view paints the column header strip along
	/// its top and owns one ExpanderViewDisplay below it, which paints, scrolls and takes the mouse
	/// and keyboard for the nodes. Derived views override the virtual notifications.
	/// </summary>
	public class ExpanderView : UserControl
	{
		private ExpanderViewNodeCollection _nodes;
		private ExpanderViewColumnCollection _columns;
		private ExpanderViewDisplay _display;
		private ToolTip _toolTip;

		private Color _detailForeColor = SystemColors.WindowText;
		private Pen _borderPen = new Pen(SystemColors.ControlDark);
		private Color _backColorTop = SystemColors.Window;
		private Color _backColorBottom = SystemColors.Window;
		private bool _expandedBorder;
		private bool _collapsedLine;

		public ExpanderView()
		{
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);

			// The display reads the nodes, the columns and the row height as it is built, so they
			// must exist first.
			_nodes = new ExpanderViewNodeCollection(this);
			_columns = new ExpanderViewColumnCollection(this);
			_display = new ExpanderViewDisplay(this);
			_display.Location = new Point(0, ExpanderViewColumn.HeaderHeight);
			_display.Size = new Size(ClientSize.Width, Math.Max(0, ClientSize.Height - ExpanderViewColumn.HeaderHeight));
			_display.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			_display.GotFocus += delegate { OnFocusChangedEvent(true); };
			_display.LostFocus += delegate { OnFocusChangedEvent(false); };
			Controls.Add(_display);

			_toolTip = new ToolTip();
		}

		#region Collections

		public ExpanderViewNodeCollection Nodes
		{
			get { return _nodes; }
		}

		public ExpanderViewColumnCollection Columns
		{
			get { return _columns; }
		}

		#endregion

		#region Appearance

		/// <summary>
		/// Height of a node's summary row: a line of text or a 16 pixel icon, whichever is taller.
		/// </summary>
		public int RowHeight
		{
			get { return Math.Max(TextFont.Height, 16) + 2; }
		}

		public Font TextFont
		{
			get { return Font; }
		}

		public Font DetailFont
		{
			get { return Font; }
		}

		public Color DetailForeColor
		{
			get { return _detailForeColor; }
			set { _detailForeColor = value; InvalidateDisplay(); }
		}

		public Color BorderColor
		{
			get { return _borderPen.Color; }
			set { _borderPen = new Pen(value); InvalidateDisplay(); }
		}

		public Pen BorderPen
		{
			get { return _borderPen; }
		}

		/// <summary>
		/// Top colour of the gradient behind expanded details.
		/// </summary>
		public Color BackColorTop
		{
			get { return _backColorTop; }
			set { _backColorTop = value; InvalidateDisplay(); }
		}

		/// <summary>
		/// Bottom colour of the gradient behind expanded details.
		/// </summary>
		public Color BackColorBottom
		{
			get { return _backColorBottom; }
			set { _backColorBottom = value; InvalidateDisplay(); }
		}

		public Color Background
		{
			get { return BackColor; }
		}

		/// <summary>
		/// Draw a border around the details of an expanded node.
		/// </summary>
		public bool ExpandedBorder
		{
			get { return _expandedBorder; }
			set { _expandedBorder = value; InvalidateDisplay(); }
		}

		public bool CollapsedLine
		{
			get { return _collapsedLine; }
			set { _collapsedLine = value; }
		}

		/// <summary>
		/// True while the display has the focus; selected rows are then highlighted.
		/// </summary>
		public bool IsFocussed
		{
			get { return _display.Focused; }
		}

		#endregion

		#region Coordinates and scrolling

		public Point TranslateIntoWorldCoordinates(Point p)
		{
			return _display.TranslateIntoWorldCoordinates(p);
		}

		public Rectangle TranslateIntoWorldCoordinates(Rectangle r)
		{
			return _display.TranslateIntoWorldCoordinates(r);
		}

		public void ScrollIntoView(ExpanderViewNode node)
		{
			_display.ScrollIntoView(node);
		}

		#endregion

		#region Nodes

		public void InvalidateDisplay()
		{
			if (_display != null)
				_display.Invalidate();
		}

		/// <summary>
		/// Deselect every node except the one given, which may be null.
		/// </summary>
		public void ClearAllSelections(ExpanderViewNode except)
		{
			ClearSelections(_nodes.ToArray(), except);
			InvalidateDisplay();
		}

		private static void ClearSelections(ExpanderViewNode[] nodes, ExpanderViewNode except)
		{
			foreach (ExpanderViewNode n in nodes)
			{
				if (n != except)
					n.Selected = false;
				ClearSelections(n.Children, except);
			}
		}

		/// <summary>
		/// Remove all the nodes.
		/// </summary>
		public void Clear()
		{
			_nodes.Clear();
		}

		/// <summary>
		/// Let every node update itself, then lay the nodes out again.
		/// </summary>
		public void RefreshNodes()
		{
			foreach (ExpanderViewNode n in _nodes.ToArray())
				n.Refresh();
			_display.UpdateNodesHeight();
		}

		/// <summary>
		/// Called by the node collections when nodes are added or removed.
		/// </summary>
		internal void NodesChanged()
		{
			if (_display != null)
				_display.UpdateNodesHeight();
		}

		#endregion

		#region Notifications

		/// <summary>
		/// Called when a node becomes selected.
		/// </summary>
		public virtual void NodeSelected(ExpanderViewNode node)
		{
		}

		/// <summary>
		/// Called when a node's height changes; lays the nodes out again.
		/// </summary>
		public virtual void NodeResized(ExpanderViewNode node)
		{
			_display.UpdateNodesHeight();
		}

		/// <summary>
		/// Called for a click in the display that no node handled.
		/// </summary>
		public virtual void UnhandledDisplayRightClick(MouseEventArgs e)
		{
		}

		/// <summary>
		/// Called when the display gains or loses the focus.
		/// </summary>
		protected virtual void OnFocusChangedEvent(bool got)
		{
			InvalidateDisplay();
		}

		#endregion

		#region Columns

		public void ColumnAdded(ExpanderViewColumn column, int index)
		{
			ColumnResized(column);
		}

		public void ColumnRemoved(ExpanderViewColumn column)
		{
			ColumnResized(column);
		}

		/// <summary>
		/// The columns' total width sets the display's horizontal scroll range.
		/// </summary>
		internal void ColumnResized(ExpanderViewColumn column)
		{
			NodesChanged();
			Invalidate(true);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			// The header follows the display's horizontal scrolling.
			_columns.Render(this, e.Graphics, new Point(_display.HorizontalScrollOffset, 0), 0);
			base.OnPaint(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			_columns.MouseEventHandler(e.Location, e.Button, MouseEvent.Down);
		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			_columns.MouseEventHandler(e.Location, e.Button, MouseEvent.Up);
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			_columns.MouseEventHandler(e.Location, e.Button, MouseEvent.Move);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			_columns.MouseEventHandler(Point.Empty, MouseButtons.None, MouseEvent.Leave);
		}

		protected override void OnMouseClick(MouseEventArgs e)
		{
			base.OnMouseClick(e);
			_columns.MouseEventHandler(e.Location, e.Button, MouseEvent.Click);
		}

		#endregion

		#region Tooltips

		public void SetTooltip(string text)
		{
			// Mouse moves set the same text again and again; only a change is passed on.
			if (_toolTip.GetToolTip(_display) != text)
				_toolTip.SetToolTip(_display, text);
		}

		public void HideTooltip()
		{
			_toolTip.SetToolTip(_display, string.Empty);
			_toolTip.Hide(_display);
		}

		#endregion
	}
}
