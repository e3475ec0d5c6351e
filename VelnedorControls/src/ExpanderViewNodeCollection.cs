using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Controls
{
	/// <summary>
	/// The top-level nodes of an ExpanderView, or the children of one node. Adding or removing a
	/// node lays the view out again. As in WizardPageCollection, these members hide the List ones,
	/// so calls made through a List&lt;ExpanderViewNode&gt; reference do not reach the view.
	/// </summary>
	public class ExpanderViewNodeCollection : List<ExpanderViewNode>
	{
		/// <summary>
		/// Returns the index at which add is to be inserted into list, or -1 to append it.
		/// </summary>
		public delegate int NodeSorter(ExpanderViewNode[] list, ExpanderViewNode add);

		private ExpanderView _owner;

		public ExpanderViewNodeCollection(ExpanderView owner)
		{
			if (owner == null)
				throw new ArgumentNullException("owner");
			_owner = owner;
		}

		#region List changes

		public new void Add(ExpanderViewNode node)
		{
			base.Add(node);
			_owner.NodesChanged();
		}

		public void Add(ExpanderViewNode node, NodeSorter sorter)
		{
			int index = sorter(ToArray(), node);
			if (index < 0)
				base.Add(node);
			else
				Insert(index, node);
			_owner.NodesChanged();
		}

		public new bool Remove(ExpanderViewNode node)
		{
			bool removed = base.Remove(node);
			if (removed)
				_owner.NodesChanged();
			return removed;
		}

		public new void RemoveAt(int index)
		{
			base.RemoveAt(index);
			_owner.NodesChanged();
		}

		public new void Clear()
		{
			base.Clear();
			_owner.NodesChanged();
		}

		#endregion

		/// <summary>
		/// The widest icon of the nodes in this collection.
		/// </summary>
		public int IconWidth
		{
			get
			{
				int width = 0;
				foreach (ExpanderViewNode n in ToArray())
					width = Math.Max(width, n.IconSize.Width);
				return width;
			}
		}

		/// <summary>
		/// Pass a mouse event in display client coordinates to every shown node.
		/// </summary>
		/// <returns>True if a node handled it, or it was a click on a shown node's row.</returns>
		public bool MouseEventHandler(Point location, MouseButtons buttonState, MouseEvent ev)
		{
			// The node tests its row against the width of the column it is given, so a column as
			// wide as the whole row lets a click on any column select it.
			ExpanderViewColumn row = new ExpanderViewColumn(string.Empty,
				Math.Max(_owner.Columns.ColumnsWidth, _owner.ClientSize.Width));
			bool hit = false;
			foreach (ExpanderViewNode n in ToArray())
			{
				if (!n.Hidden && n.MouseEventHandler(_owner, row, location, buttonState, ev, false))
					hit = true;
			}
			// A click on a shown node's row is that node's, whether or not it reported a hit.
			if (ev == MouseEvent.Click)
			{
				Point world = _owner.TranslateIntoWorldCoordinates(location);
				foreach (ExpanderViewNode n in ShownNodes())
				{
					if (new Rectangle(n.Location, new Size(row.Width, n.ThisHeight)).Contains(world))
						hit = true;
				}
			}
			return hit;
		}

		#region Selection

		/// <summary>
		/// The shown nodes from top to bottom: each node, then its children while it is expanded.
		/// </summary>
		private List<ExpanderViewNode> ShownNodes()
		{
			List<ExpanderViewNode> shown = new List<ExpanderViewNode>();
			AddShown(shown, ToArray());
			return shown;
		}

		private static void AddShown(List<ExpanderViewNode> shown, ExpanderViewNode[] nodes)
		{
			foreach (ExpanderViewNode n in nodes)
			{
				if (n.Hidden)
					continue;
				shown.Add(n);
				if (n.Expanded)
					AddShown(shown, n.Children);
			}
		}

		public ExpanderViewNode GetSelectedNode()
		{
			foreach (ExpanderViewNode n in ToArray())
			{
				ExpanderViewNode selected = n.GetSelected();
				if (selected != null)
					return selected;
			}
			return null;
		}

		/// <summary>
		/// Select node, expanding its parents so that it is shown.
		/// </summary>
		public void SelectNode(ExpanderViewNode node)
		{
			for (ExpanderViewNode p = node.Parent; p != null; p = p.Parent)
			{
				if (!p.Expanded)
					p.Expanded = true;
			}
			node.Selected = true;
		}

		public void ClearSelection()
		{
			foreach (ExpanderViewNode n in ToArray())
				n.ClearSelection();
			_owner.InvalidateDisplay();
		}

		/// <summary>
		/// Select the shown node above the selected one; with none selected, the last one.
		/// </summary>
		public void SelectPrevious()
		{
			List<ExpanderViewNode> shown = ShownNodes();
			int index = shown.IndexOf(GetSelectedNode());
			if (index < 0)
				index = shown.Count;
			if (index > 0)
				shown[index - 1].Selected = true;
		}

		/// <summary>
		/// Select the shown node below the selected one; with none selected, the first one.
		/// </summary>
		public void SelectNext()
		{
			List<ExpanderViewNode> shown = ShownNodes();
			int index = shown.IndexOf(GetSelectedNode());
			if (index + 1 < shown.Count)
				shown[index + 1].Selected = true;
		}

		#endregion

		#region Expansion

		public void ExpandAll()
		{
			foreach (ExpanderViewNode n in ToArray())
				n.ExpandAll();
		}

		public void CollapseAll()
		{
			foreach (ExpanderViewNode n in ToArray())
				n.CollapseAll();
		}

		public void ExpandSelected()
		{
			foreach (ExpanderViewNode n in ToArray())
				n.ExpandSelected(false);
		}

		public void CollapseSelected()
		{
			foreach (ExpanderViewNode n in ToArray())
				n.CollapseSelected(null, false);
		}

		#endregion

		#region Scrolling

		/// <summary>
		/// Scroll up by one row: the last shown row above scrollPosition is brought to the top.
		/// </summary>
		public void ScrollUp(int scrollPosition)
		{
			ExpanderViewNode target = null;
			foreach (ExpanderViewNode n in ShownNodes())
			{
				if (n.Bounds.Top < scrollPosition)
					target = n;
			}
			if (target != null)
				_owner.ScrollIntoView(target);
		}

		/// <summary>
		/// Scroll down by one row: the first shown row that ends below the view is brought in at
		/// the bottom.
		/// </summary>
		public void ScrollDown(int scrollPosition)
		{
			int bottom = scrollPosition + _owner.ClientSize.Height - ExpanderViewColumn.HeaderHeight;
			foreach (ExpanderViewNode n in ShownNodes())
			{
				if (n.Bounds.Bottom > bottom)
				{
					_owner.ScrollIntoView(n);
					return;
				}
			}
		}

		#endregion
	}
}
