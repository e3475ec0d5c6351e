using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Velnedor.Controls
{
	/// <summary>
	/// The detail panel shown under an expanded node. Its top part holds rows of XmlRenderer text;
	/// the drop-down glyph opens a second part below it that its IExpanderViewDetailProvider paints
	/// (graphs), whose height the user can drag with the resize grip in its corner.
	/// </summary>
	public class ExpanderViewNodeDetail
	{
		// Space around the contents of the panel.
		const int _margin = 2;

		private ExpanderViewNode _owner;
		private int _rows;
		private XmlRenderer _renderer;
		private IExpanderViewDetailProvider _provider;
		private bool _expanded;
		private int _providerHeight;		// Height of the provider's part while expanded
		private Rectangle _bounds;			// World coordinates of the last paint
		private Rectangle _glyphRect;
		private Rectangle _sizerRect;
		private bool _sizing;
		private int _sizeStartY;
		private int _sizeStartHeight;

		/// <param name="owner">The node the panel belongs to</param>
		/// <param name="rows">The number of text rows to reserve for Text</param>
		public ExpanderViewNodeDetail(ExpanderViewNode owner, int rows)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");
			_owner = owner;
			_rows = rows;
			_renderer = new XmlRenderer();
			_providerHeight = RowHeight * 8;
		}

		/// <summary>
		/// The text of the panel, as built with the XmlRenderer functions.
		/// </summary>
		public string Text
		{
			get { return _renderer.Text; }
			set
			{
				_renderer.Text = value;
				_owner.Invalidate();
			}
		}

		public IExpanderViewDetailProvider DetailProvider
		{
			get { return _provider; }
			set { _provider = value; }
		}

		/// <summary>
		/// True while the provider's part is open.
		/// </summary>
		public bool Expanded
		{
			get { return _expanded; }
			set
			{
				if (_expanded == value)
					return;
				_expanded = value;
				_owner.NodeResized();
				_owner.Invalidate();
			}
		}

		/// <summary>
		/// Height of one row of detail text.
		/// </summary>
		public int RowHeight
		{
			get
			{
				return TextRenderer.MeasureText(" ", _owner.DetailFont, new Size(int.MaxValue, int.MaxValue),
					XmlRenderer.BaseFlags).Height + _renderer.Leading;
			}
		}

		private int TextHeight
		{
			get { return _rows * RowHeight; }
		}

		public int SuggestedHeight
		{
			get { return _margin + TextHeight + (_expanded ? _providerHeight : 0) + _margin; }
		}

		/// <summary>
		/// Map a rectangle painted through graphics (world coordinates) to where it shows in the
		/// control, by applying the graphics' world transform.
		/// </summary>
		public static Rectangle WorldTransform(Graphics graphics, Rectangle r)
		{
			r.X += Convert.ToInt32(graphics.Transform.OffsetX);
			r.Y += Convert.ToInt32(graphics.Transform.OffsetY);
			return r;
		}

		/// <summary>
		/// True if the point, in world coordinates, lies in the panel as last painted.
		/// </summary>
		public bool HitTest(Point location)
		{
			return _bounds.Contains(location);
		}

		/// <summary>
		/// Paint the panel into r (world coordinates, SuggestedHeight high).
		/// </summary>
		public void Paint(Graphics graphics, Rectangle r)
		{
			_bounds = r;
			if (r.Width <= 0 || r.Height <= 0)
				return;

			using (Brush back = new LinearGradientBrush(r, _owner.BackColorTop, _owner.BackColorBottom,
					LinearGradientMode.Vertical))
				graphics.FillRectangle(back, r);
			if (_owner.ExpandedBorder)
				graphics.DrawRectangle(_owner.BorderPen, r.X, r.Y, r.Width - 1, r.Height - 1);

			Image glyph = _owner.ExpanderGlyph(_expanded ?
				ExpanderViewNode.ExpanderGlyphType.Collapse : ExpanderViewNode.ExpanderGlyphType.Expand);
			_glyphRect = new Rectangle(r.X + _margin, r.Y + _margin + (RowHeight - glyph.Height) / 2,
				glyph.Width, glyph.Height);
			graphics.DrawImageUnscaled(glyph, _glyphRect);

			int left = _glyphRect.Right + 2 * _margin;
			Rectangle text = new Rectangle(left, r.Y + _margin, r.Right - _margin - left, TextHeight);
			_renderer.Font = _owner.DetailFont;
			_renderer.ForeColor = _owner.DetailForeColor;
			_renderer.Render(graphics, text);

			Rectangle provided = new Rectangle(left, text.Bottom, text.Width, _expanded ? _providerHeight : 0);
			if (_provider != null)
				_provider.PaintHandler(this, graphics, provided, _expanded);

			if (_expanded)
			{
				Image sizer = _owner.Resizer;
				_sizerRect = new Rectangle(r.Right - _margin - sizer.Width, r.Bottom - _margin - sizer.Height,
					sizer.Width, sizer.Height);
				graphics.DrawImageUnscaled(sizer, _sizerRect);
			}
			else
				_sizerRect = Rectangle.Empty;
		}

		/// <summary>
		/// Handle a mouse event. The glyph opens and closes the provider's part, the grip resizes
		/// it, a right click asks the provider for its menu, and everything else goes to the
		/// provider's mouse handler.
		/// </summary>
		/// <param name="location">The event location in display client coordinates</param>
		/// <returns>True if the panel or its provider handled the event.</returns>
		public bool MouseEventHandler(ExpanderView view, ExpanderViewNode node, Point location,
				MouseButtons buttonState, MouseEvent ev, bool dontShowTooltip)
		{
			// The rectangles are those of the last paint, which are stale while the node is closed.
			if (!node.Expanded)
				return false;
			Point world = view.TranslateIntoWorldCoordinates(location);
			if (_sizing)
			{
				if (ev == MouseEvent.Move)
				{
					_providerHeight = Math.Max(RowHeight, _sizeStartHeight + world.Y - _sizeStartY);
					node.NodeResized();
				}
				else if (ev == MouseEvent.Up)
				{
					_sizing = false;
					view.Cursor = Cursors.Default;
				}
				return true;
			}
			if (_expanded && ev == MouseEvent.Down && buttonState == MouseButtons.Left &&
				_sizerRect.Contains(world))
			{
				_sizing = true;
				_sizeStartY = world.Y;
				_sizeStartHeight = _providerHeight;
				view.Cursor = Cursors.SizeNS;
				return true;
			}
			if (ev == MouseEvent.Click && _glyphRect.Contains(world))
			{
				Expanded = !_expanded;
				return true;
			}
			if (ev == MouseEvent.Click && buttonState == MouseButtons.Right && _bounds.Contains(world) &&
				_provider != null)
			{
				_provider.MenuHandler(view, this, location);
				return true;
			}
			if (_provider != null)
				return _provider.MouseHandler(view, this, location, buttonState, ev);
			return false;
		}
	}

	/// <summary>
	/// The detail panels of one node.
	/// </summary>
	public class ExpanderViewNodeDetailCollection : List<ExpanderViewNodeDetail>
	{
		private ExpanderViewNode _owner;

		public ExpanderViewNodeDetailCollection(ExpanderViewNode owner)
		{
			_owner = owner;
		}
	}
}
