using System;
using System.Collections.Generic;
using System.Drawing;

namespace Velnedor.Controls
{
	/// <summary>
	/// The text a node shows in one column. Item 0 is the node's own name; the others fill the
	/// remaining columns. Font and colours come from the owning node.
	/// </summary>
	public class ExpanderViewNodeItem
	{
		private ExpanderViewNode _owner;
		private string _text;
		private int _width;

		public ExpanderViewNodeItem(ExpanderViewNode owner) : this(owner, string.Empty)
		{
		}

		public ExpanderViewNodeItem(ExpanderViewNode owner, string text)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");
			_owner = owner;
			_text = text ?? string.Empty;
		}

		public string Text
		{
			get { return _text; }
			set { _text = value ?? string.Empty; }
		}

		public Font Font
		{
			get { return _owner.Font; }
		}

		/// <summary>
		/// The width measured for the text at the last paint.
		/// </summary>
		public int Width
		{
			get { return _width; }
			set { _width = value; }
		}

		public Color BackColor
		{
			get { return _owner.BackColor; }
		}

		public Brush BackBrush
		{
			get { return _owner.BackBrush; }
		}

		public override string ToString()
		{
			return _text;
		}
	}

	/// <summary>
	/// The items of one node, in column order.
	/// </summary>
	public class ExpanderViewNodeItemCollection : List<ExpanderViewNodeItem>
	{
		private ExpanderViewNode _owner;

		public ExpanderViewNodeItemCollection(ExpanderViewNode owner)
		{
			_owner = owner;
		}
	}
}
