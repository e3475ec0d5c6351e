/*
 * Keeps an ordered list of header columns for one owning view, lays them out left to right so that
 * each column's X is the sum of the widths before it, and paints the header strip. Adding,
 * removing or replacing a column subscribes or unsubscribes its origin and width events and then
 * relays out the columns, so any column move or resize triggers a full layout. Add and Remove also
 * notify the owner. Right clicks are raised to OnRightClick subscribers, and all other mouse input
 * is passed to every column, whose results switch the owner between the default and split cursors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Controls
{
	/// <summary>
	/// An ExpanderView's 'owner' should create a ExpanderViewColumnCollection in order to represent
	/// it's columns and display that list.  An ExpanderView will automatically create a
	/// Collection for a new item.
	/// Attaching to the OnRightClick event allows a Collection-level right-click to be caught.
	/// </summary>
	public sealed class ExpanderViewColumnCollection
	{
		public delegate void OnRightClickHandler(ExpanderView owner, Point location);

		Rectangle _bounds = Rectangle.Empty;
		/// <summary>
		/// While this is true, LayoutColumns returns at once; LayoutColumns also sets it around its
		/// own loop, so any column event raised while X is being set cannot re-enter the layout.
		/// </summary>
		bool _suspendLayout = false;
		/// <summary>
		/// Total width from the last layout; for example, widths 50 and 80 give 130.
		/// </summary>
		int _columnsWidth = 0;
		ExpanderView _owner;
		List<ExpanderViewColumn> _list;
		int _xAdj;

		public ExpanderViewColumnCollection(ExpanderView owner)
		{
			CommonInit(owner);
		}

		void CommonInit(ExpanderView owner)
		{
			if (owner == null)
				throw new ArgumentNullException("Must provide an owner");

			_owner = owner;
			_list = new List<ExpanderViewColumn>();
		}

		public Rectangle ClientRectangle
		{
			get
			{
				return _bounds;
			}
		}

		public Rectangle Bounds
		{
			get
			{
				return _bounds;
			}
			set
			{
				_bounds = value;
			}
		}

		public Size Size
		{
			get
			{
				return _bounds.Size;
			}
			set
			{
				_bounds.Size = value;
			}
		}

		public Point Location
		{
			get
			{
				return _bounds.Location;
			}
			set
			{
				_bounds.Location = value;
			}
		}

		public void Invalidate()
		{
			_owner.Invalidate();
		}

		public void Add(ExpanderViewColumn node)
		{
			if (node == null)
				throw new ArgumentNullException("The new node cannot be null");

			_list.Add(node);

			node.OnOriginChanged += new ExpanderViewColumn.OriginChangedHandler(ColumnOriginChangedHandler);
			node.OnWidthChanged += new ExpanderViewColumn.WidthChangedHandler(ColumnWidthChangedHandler);

			// Layout runs before the owner is told, so the new column already has its X, and Count
			// - 1 is its index because it was appended.
			LayoutColumns();

			_owner.ColumnAdded(node, Count - 1);
		}

		public void AddRange(ExpanderViewColumn []nodes)
		{
			if (nodes == null)
				throw new ArgumentNullException("The nodes collection cannot be null");

			foreach (ExpanderViewColumn node in nodes)
			{
				Add(node);
			}
		}


		public void Remove(ExpanderViewColumn node)
		{
			// A node that is not in the list, including null, is ignored silently.
			if (!_list.Contains(node))
				return;

			_list.Remove(node);

			// Unsubscribing through a new delegate instance works because delegates compare equal
			// by target and method.
			node.OnOriginChanged -= new ExpanderViewColumn.OriginChangedHandler(ColumnOriginChangedHandler);
			node.OnWidthChanged -= new ExpanderViewColumn.WidthChangedHandler(ColumnWidthChangedHandler);

			LayoutColumns();

			_owner.ColumnRemoved(node);
		}

		public void RemoveAt(int index)
		{
			// Unlike the indexer, out-of-range indexes are ignored instead of throwing.
			if (index >= Count || index < 0) return;	// out of range.

			ExpanderViewColumn col = _list[index];
			_list.RemoveAt(index);

			col.OnOriginChanged -= new ExpanderViewColumn.OriginChangedHandler(ColumnOriginChangedHandler);
			col.OnWidthChanged -= new ExpanderViewColumn.WidthChangedHandler(ColumnWidthChangedHandler);

			LayoutColumns();

			_owner.ColumnRemoved(col);
		}

		public int Count
		{
			get
			{
				return _list.Count;
			}
		}

		public ExpanderViewColumn this[int index]
		{
			get
			{
				return _list[index];
			}
			set
			{
				// The value must be non-null because its events are subscribed; the old column is
				// detached first so it stops driving layout.
				ExpanderViewColumn old = _list[index];
				old.OnOriginChanged -= new ExpanderViewColumn.OriginChangedHandler(ColumnOriginChangedHandler);
				old.OnWidthChanged -= new ExpanderViewColumn.WidthChangedHandler(ColumnWidthChangedHandler);

				_list[index] = value;

				value.OnOriginChanged += new ExpanderViewColumn.OriginChangedHandler(ColumnOriginChangedHandler);
				value.OnWidthChanged += new ExpanderViewColumn.WidthChangedHandler(ColumnWidthChangedHandler);

				LayoutColumns();
			}
		}

		public void SuspendLayout()
		{
			_suspendLayout = true;
		}

		/// <summary>
		/// Only clears the flag and does not relayout, so call LayoutColumns afterwards to apply
		/// changes made while layout was suspended.
		/// </summary>
		public void ResumeLayout()
		{
			_suspendLayout = false;
		}

		public int ColumnsWidth
		{
			get
			{
				return _columnsWidth;
			}
		}

		public void LayoutColumns()
		{
			if (_suspendLayout)
				return;

			SuspendLayout();

			// For widths 50, 80 and 30, the columns get X values 0, 50 and 130, and the total is
			// 160.
			int X = 0;

			for (int cnt = 0; cnt < Count; ++cnt)
			{
				_list[cnt].X = X;
				X += _list[cnt].Width;
			}

			_columnsWidth = X;

			ResumeLayout();

			_owner.Invalidate();
		}

		void ColumnWidthChangedHandler(object sender, int width)
		{
			LayoutColumns();
		}

		void ColumnOriginChangedHandler(object sender, int X)
		{
			LayoutColumns();
		}
		/// <summary>
		/// Sets the header bounds to loc, spanning the parent's width at the column header height,
		/// then paints each column and the unused strip to its right.
		/// </summary>
		public void Render(ExpanderView parent, Graphics graphics, Point loc, int xAdj)
		{
			Location = loc;
			Size = new Size(parent.ClientRectangle.Width, ExpanderViewColumn.HeaderHeight);

			_xAdj = xAdj;

			for (int cnt = 0; cnt < Count; ++cnt)
			{
				this[cnt].Paint(parent, graphics, loc);
			}

			// With no columns, the residue is the parent's client area at header height, narrowed
			// by xAdj.
			Rectangle recResidue = parent.ClientRectangle;
			recResidue.Height = ExpanderViewColumn.HeaderHeight;
			recResidue.Width -= xAdj;

			if (Count > 0)
			{
				// For a last column at X 100 with width 60, loc.X 0, a parent width of 300 and
				// xAdj 20, the residue's Left is 160 and its width is 300 - 160 - 20 = 120.
				recResidue.Location = new Point(this[Count - 1].X + this[Count - 1].Width - loc.X, loc.Y);
				recResidue.Width = parent.ClientRectangle.Width - recResidue.Left - xAdj;
			}

			ExpanderViewColumn.PaintResidue(graphics, recResidue);
		}

		OnRightClickHandler _onRightClick;
		public event OnRightClickHandler OnRightClick
		{
			add { _onRightClick += value; }
			remove { _onRightClick -= value; }
		}

		public void MouseEventHandler(Point location, MouseButtons buttonState, MouseEvent ev)
		{
			// A right click is consumed here and never reaches the columns.
			if (ev == MouseEvent.Click && buttonState == MouseButtons.Right)
			{
				if (_onRightClick != null)
					_onRightClick(_owner, location);

				return;
			}

			bool bChanged = false;
			for (int cnt=0;cnt<Count;++cnt)
			{
				// Every column receives the event, even after an earlier column has reported a
				// change.
				bool bThisChanged = _list[cnt].MouseEventHandler(_owner, cnt, location, buttonState, ev);
				
				if (bThisChanged && !bChanged)
					bChanged = true;
			}

			// Only Default and VSplit are swapped, so a cursor set elsewhere is left alone unless
			// the mouse leaves.
			if (bChanged && _owner.Cursor == Cursors.Default)
			{
				_owner.Cursor = Cursors.VSplit;
			}
			else
				if (!bChanged && _owner.Cursor == Cursors.VSplit)
				{
					_owner.Cursor = Cursors.Default;
				}

			if (ev == MouseEvent.Leave)
				_owner.Cursor = Cursors.Default;
		}

	}
}
