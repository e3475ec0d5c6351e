using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace Velnedor.Controls
{
	/// <summary>
	/// One column of the ExpanderView header: it paints its header cell and lets the user drag its
	/// right edge to change its width. The owning ExpanderViewColumnCollection places it (X) and
	/// lays the columns out again whenever X or Width changes.
	/// </summary>
	public class ExpanderViewColumn
	{
		public delegate void OriginChangedHandler(object sender, int X);
		public delegate void WidthChangedHandler(object sender, int width);

		/// <summary>
		/// The alignment values a column takes; they are HorizontalAlignment values, which is what
		/// ExpanderViewNode compares the Alignment with.
		/// </summary>
		public static class ExpanderViewColumnAlignment
		{
			public const HorizontalAlignment ALIGN_LEFT = HorizontalAlignment.Left;
			public const HorizontalAlignment ALIGN_RIGHT = HorizontalAlignment.Right;
			public const HorizontalAlignment ALIGN_CENTER = HorizontalAlignment.Center;
		}

		// Pixels either side of the right edge that count as the resize handle.
		const int _edge = 3;
		const int _minimumWidth = 8;

		string _text;
		int _x;
		int _width;
		bool _visible = true;
		HorizontalAlignment _alignment = ExpanderViewColumnAlignment.ALIGN_LEFT;
		bool _dragging;

		public ExpanderViewColumn(string text, int width)
		{
			_text = text ?? string.Empty;
			_width = Math.Max(_minimumWidth, width);
		}

		public event OriginChangedHandler OnOriginChanged;
		public event WidthChangedHandler OnWidthChanged;

		/// <summary>
		/// Height of the header strip, one line of the default font plus a margin.
		/// </summary>
		public static int HeaderHeight
		{
			get { return Control.DefaultFont.Height + 8; }
		}

		/// <summary>
		/// Left edge of the column in world coordinates; set by the collection's layout.
		/// </summary>
		public int X
		{
			get { return _x; }
			set
			{
				if (_x == value)
					return;
				_x = value;
				if (OnOriginChanged != null)
					OnOriginChanged(this, _x);
			}
		}

		/// <summary>
		/// The width the column takes in the layout: 0 while it is hidden.
		/// </summary>
		public int Width
		{
			get { return _visible ? _width : 0; }
			set
			{
				value = Math.Max(_minimumWidth, value);
				if (_width == value)
					return;
				_width = value;
				if (OnWidthChanged != null)
					OnWidthChanged(this, _width);
			}
		}

		/// <summary>
		/// The width the column has when it is shown, whether or not it is shown now.
		/// </summary>
		public int VisibleWidth
		{
			get { return _width; }
		}

		/// <summary>
		/// A hidden column keeps its width; callers lay the columns out again after a change.
		/// </summary>
		public bool Visible
		{
			get { return _visible; }
			set { _visible = value; }
		}

		public HorizontalAlignment Alignment
		{
			get { return _alignment; }
			set { _alignment = value; }
		}

		/// <summary>
		/// Paint the header cell. loc.X is the horizontal scroll offset, loc.Y the top of the strip.
		/// </summary>
		public void Paint(ExpanderView view, Graphics graphics, Point loc)
		{
			if (!_visible)
				return;
			Rectangle r = new Rectangle(_x - loc.X, loc.Y, _width, HeaderHeight);
			PaintCell(graphics, r);
			Rectangle text = r;
			text.Inflate(-4, 0);
			TextRenderer.DrawText(graphics, _text, view.Font, text, SystemColors.ControlText,
				TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix |
				(_alignment == HorizontalAlignment.Right ? TextFormatFlags.Right :
				 _alignment == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left));
		}

		/// <summary>
		/// Paint the empty header area to the right of the last column.
		/// </summary>
		public static void PaintResidue(Graphics graphics, Rectangle r)
		{
			if (r.Width > 0 && r.Height > 0)
				PaintCell(graphics, r);
		}

		static void PaintCell(Graphics graphics, Rectangle r)
		{
			if (VisualStyleRenderer.IsSupported)
			{
				new VisualStyleRenderer(VisualStyleElement.Header.Item.Normal).DrawBackground(graphics, r);
				return;
			}
			graphics.FillRectangle(SystemBrushes.Control, r);
			graphics.DrawLine(SystemPens.ControlDark, r.Left, r.Bottom - 1, r.Right - 1, r.Bottom - 1);
			graphics.DrawLine(SystemPens.ControlDark, r.Right - 1, r.Top + 3, r.Right - 1, r.Bottom - 4);
		}

		/// <summary>
		/// Handle a mouse event on the header strip. A left press on the right edge starts a drag,
		/// moves while dragging set the width, and the release ends it.
		/// </summary>
		/// <returns>True while the pointer is on the resize edge or a drag is in progress.</returns>
		public bool MouseEventHandler(ExpanderView view, int index, Point location, MouseButtons buttonState,
				MouseEvent ev)
		{
			if (!_visible)
				return false;
			// The collection keeps the scroll offset it was last rendered with as its Location.
			int right = _x + _width - view.Columns.Location.X;
			bool onEdge = Math.Abs(location.X - right) <= _edge;
			switch (ev)
			{
			case MouseEvent.Down:
				_dragging = onEdge && buttonState == MouseButtons.Left;
				break;
			case MouseEvent.Move:
				if (_dragging)
				{
					Width = location.X + view.Columns.Location.X - _x;
					view.Invalidate(true);
				}
				break;
			case MouseEvent.Up:
			case MouseEvent.Leave:
				if (_dragging)
				{
					_dragging = false;
					view.ColumnResized(this);
					return true;
				}
				break;
			}
			return _dragging || onEdge;
		}
	}
}
