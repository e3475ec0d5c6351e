using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Velnedor.Controls.Properties;

namespace Velnedor.Controls {
	/// <summary>
	/// Represents a single node in the <see cref="ExpanderView">ExpanderView</see>.
	/// </summary>
	public class ExpanderViewNode {

		private ExpanderViewNodeDetailCollection _details;
		private ExpanderViewNodeItemCollection _items;
		private ExpanderView _owner;
		private ExpanderViewNode _parent;
		private bool _selected;
		private ImageList _resizer;
		private Padding _margin;
		private bool _hidden;
		private ExpanderViewNodeCollection _children;
		private Color _detailForeColor;
		private bool _detailForeColorValid;
		private Rectangle _displayRect;
		private Rectangle _textRect;
		private Rectangle _glyphRect;

		/// <summary>
		/// Create a new ExpanderViewNode containing the specified items.
		/// </summary>
		/// <param name="owner">The owning container</param>
		/// <param name="name">The text of the first item</param>
		public ExpanderViewNode(ExpanderView owner, string name) {
			if (owner == null)
				throw new ArgumentNullException("owner", "This class must be owned");
			if (name == null)
				name = string.Empty;
			Init(owner, null, new ExpanderViewNodeItem[] { new ExpanderViewNodeItem(this, name) });
		}

		/// <summary>
		/// Create a new ExpanderViewNode containing the specified items.
		/// </summary>
		/// <param name="owner">The owning container</param>
		/// <param name="name">The text of the first item</param>
		/// <param name="parent">Our parent node</param>
		public ExpanderViewNode(ExpanderView owner, string name, ExpanderViewNode parent) {
			if (owner == null)
				throw new ArgumentNullException("owner", "This class must be owned");
			if (name == null)
				name = string.Empty;
			Init(owner, parent, new ExpanderViewNodeItem[] { new ExpanderViewNodeItem(this, name) });
		}

		void Init(ExpanderView owner, ExpanderViewNode parent, IEnumerable<ExpanderViewNodeItem> itemData) {
			_owner = owner;
			_parent = parent;
			_items = new ExpanderViewNodeItemCollection(this);
			if (itemData == null)
				_items.Add(new ExpanderViewNodeItem(this, string.Empty));
			else
				_items.AddRange(itemData);
			_children = new ExpanderViewNodeCollection(owner);
			_margin = new Padding(0, 0, 0, 2);
			_details = new ExpanderViewNodeDetailCollection(this);
			
			_resizer = new ImageList();
			_resizer.ColorDepth = ColorDepth.Depth8Bit;
			_resizer.ImageSize = new System.Drawing.Size(12, 12);
			_resizer.TransparentColor = Color.Magenta;
			_resizer.Images.Add(Resources.sizerSmall);
			
			_detailIcons = new ImageList();
			_detailIcons.ColorDepth = ColorDepth.Depth24Bit;
			_detailIcons.ImageSize = new System.Drawing.Size(9, 9);
			_detailIcons.TransparentColor = Color.Magenta;
			_detailIcons.Images.Add(Resources.dropdown);
			_detailIcons.Images.Add(Resources.rollup);

			_detailIcons_NoTheme = new ImageList();
			_detailIcons_NoTheme.ColorDepth = ColorDepth.Depth24Bit;
			_detailIcons_NoTheme.ImageSize = new System.Drawing.Size(9, 9);
			_detailIcons_NoTheme.TransparentColor = Color.Magenta;
			_detailIcons_NoTheme.Images.Add(Resources.dropdown_plain);
			_detailIcons_NoTheme.Images.Add(Resources.rollup_plain);

			_glyphs_NoTheme = new ImageList();
			_glyphs_NoTheme.ColorDepth = ColorDepth.Depth24Bit;
			_glyphs_NoTheme.ImageSize = new System.Drawing.Size(9, 9);
			_glyphs_NoTheme.TransparentColor = Color.Magenta;
			_glyphs_NoTheme.Images.Add(Resources.collapse);
			_glyphs_NoTheme.Images.Add(Resources.expand);

			_detailSpansColumns = true;
			_backBrush = new SolidBrush(_owner.BackColor);
		}

		/// <summary>
		/// The view that owns this node
		/// </summary>
		public ExpanderView View {
			get {
				return _owner;
			}
		}

		#region Thread safety

		/// <summary>
		/// If this is available then we need to be rendered from the owning view,
		/// so must be created
		/// </summary>
		public bool CanInvoke {
			get {
				return _owner.IsHandleCreated;
			}
		}

		/// <summary>
		/// This method can be used to determine if code is being called from a non-UI thread.
		/// If this returns true then requests to update the GUI will fail - in this case a 
		/// call to the Invoke or BeginInvoke methods should be used.
		/// </summary>
		public bool InvokeRequired {
			// Before the view's handle exists, no marshalling target exists, so this reports false
			// and callers go on using the current thread.
			get {
				if (!CanInvoke)
					return false;

				try {
					return _owner.InvokeRequired;
				} catch {
					// Any failure while querying the view is treated as requiring an invoke.
					return true;
				}
			}
		}

		/// <summary>
		/// Invoke a method synchronously
		/// </summary>
		/// <param name="method">The delegate to call</param>
		/// <returns>The return value of the method</returns>
		public object Invoke(Delegate method) {
			// Every failure in these invoke helpers, including a handle that no longer exists, is
			// turned into a null result, so callers cannot tell a failure from a method that
			// returns null.
			try {
				return _owner.Invoke(method);
			} catch { return null; }
		}

		/// <summary>
		/// Invoke a method synchronously
		/// </summary>
		/// <param name="method">The delegate to call</param>
		/// <param name="args">The arguments</param>
		/// <returns>The return value of the method</returns>
		public object Invoke(Delegate method, params object[] args) {
			try {
				return _owner.Invoke(method, args);
			} catch { return null; }
		}

		/// <summary>
		/// Invoke a method asynchronously
		/// </summary>
		/// <param name="method">The delegate to call</param>
		/// <returns>An IAsyncResult</returns>
		public IAsyncResult BeginInvoke(Delegate method) {
			try {
				return _owner.BeginInvoke(method);
			} catch { return null; }
		}

		/// <summary>
		/// Invoke a method asynchronously
		/// </summary>
		/// <param name="method">The delegate to call</param>
		/// <param name="args">The arguments</param>
		/// <returns>An IAsyncResult</returns>
		public IAsyncResult BeginInvoke(Delegate method, params object[] args) {
			try {
				return _owner.BeginInvoke(method, args);
			} catch { return null; }
		}

		/// <summary>
		/// Retrieves the return value of the asynchronous operation represented by the
		/// IAsyncResult passed.
		/// </summary>
		/// <param name="result">The asynchronous request</param>
		/// <returns>The return value of the method.</returns>
		public object EndInvoke(IAsyncResult result) {
			try {
				if (result == null)
					return null;
				return _owner.EndInvoke(result);
			} catch { return null; }
		}

		#endregion

		/// <summary>
		/// Give the node an opportunity to update itself synchronously
		/// </summary>
		public virtual void Refresh() {
			try {
				foreach (ExpanderViewNode n in Children)
					n.Refresh();
			} catch (Exception) {}
		}

		/// <summary>
		/// Clear this node.
		/// </summary>
		public void Clear() {
			lock(_children) {
				// Each child is emptied recursively before it is removed, and always from the
				// front, so the count shrinks to 0.
				while (_children.Count > 0) {
					_children[0].Clear();
					_children.RemoveAt(0);
				}
			}
		}

		/// <summary>
		/// The size for icons.
		/// </summary>
		public Size IconSize {
			get {
				return new Size(16, 16);
			}
		}

		/// <summary>
		/// The resizer icon.
		/// </summary>
		public Image Resizer {
			get {
				return _resizer.Images[0];
			}
		}

		/// <summary>
		/// Is the node hidden?
		/// </summary>
		public bool Hidden {
			get { return _hidden; }
			set { _hidden = value; }
		}

		/// <summary>
		/// The node text
		/// </summary>
		public string Text {
			get { return _items[0].ToString(); }
			set { _items[0].Text = value; Invalidate(); }
		}

		/// <summary>
		/// Our children, as an array. This is effectively a read only property as the
		/// object returned is a copy.
		/// </summary>
		public ExpanderViewNode[] Children {
			get {
                ExpanderViewNode[] nodes;
				lock (_children) {
					nodes = _children.ToArray();
				}
				return nodes;
			}
		}

		/// <summary>
		/// Our details, as an array. This is effectively a read only property as the
		/// object returned is a copy.
		/// </summary>
		public ExpanderViewNodeDetail[] Details {
			get {
                ExpanderViewNodeDetail[] details;
				lock (_details) {
					details = _details.ToArray();
				}
				return details;
			}
		}

		/// <summary>
		/// Add a details node.
		/// </summary>
		/// <param name="detail">The details node to add.</param>
		public void AddDetails(ExpanderViewNodeDetail detail) {
			lock (_details) {
				_details.Add(detail);
			}
		}

		/// <summary>
		/// Use this method to convert points in local coordinates to world coordinates.
		/// </summary>
		/// <param name="p">A point in local coordinates</param>
		/// <returns>A point in world coordinates</returns>
		public Point TranslateIntoWorldCoordinates(Point p) {
			return _owner.TranslateIntoWorldCoordinates(p);
		}

		/// <summary>
		/// Use this method to convert rectangles in local coordinates to world coordinates.
		/// </summary>
		/// <param name="r">A rectangle in local coordinates</param>
		/// <returns>A rectangle in world coordinates</returns>
		public Rectangle TranslateIntoWorldCoordinates(Rectangle r) {
			return _owner.TranslateIntoWorldCoordinates(r);
		}

		/// <summary>
		/// Add a node to our children.
		/// </summary>
		/// <param name="node">A node</param>
		public void AddChild(ExpanderViewNode node) {
			lock(_children) {
				_children.Add(node);
			}
		}

		/// <summary>
		/// Remove a child
		/// </summary>
		/// <param name="node">The child to remove</param>
		public void RemoveChild(ExpanderViewNode node) {
			_children.Remove(node);
		}

		/// <summary>
		/// Remove all the children
		/// </summary>
		public void RemoveChildren() {
			ExpanderViewNode[] children = Children;
			foreach (ExpanderViewNode n in children)
				_children.Remove(n);
		}

		/// <summary>
		/// Add a node to our children.
		/// </summary>
		/// <param name="node">A node</param>
        /// <param name="sorter">The sorter</param>
        public void AddChild(ExpanderViewNode node, ExpanderViewNodeCollection.NodeSorter sorter) {
			lock(_children) {
				_children.Add(node, sorter);
			}
		}

		/// <summary>
		/// The items that comprise this node
		/// </summary>
		public ExpanderViewNodeItemCollection Items {
			get { return _items; }
		}

		/// <summary>
		/// Parent node.
		/// </summary>
		public ExpanderViewNode Parent {
			get { return _parent; }
			set { _parent = value; }
		}

		/// <summary>
		/// The view that has the Node
		/// </summary>
		public ExpanderView Owner {
			get {
				return _owner;
			}
		}

		/// <summary>
		/// The height of the display.
		/// </summary>
		public int Height {
			get {
				int total = ThisHeight;
				ExpanderViewNode[] children = Children;
				// Child heights count only while expanded, and each child's height includes its
				// own expanded descendants.
				if (Expanded && children.Length > 0) {	// Is the node expanded?
					try {
						foreach (ExpanderViewNode n in children)
							total += n.Height;
					} catch (Exception) {}
				}
				return total;
			}
		}

		private Rectangle _bounds = new Rectangle();

		/// <summary>
		/// The bounds of this node in world co-ordinates.
		/// </summary>
		public Rectangle Bounds {
			get { return _bounds; }
		}

		/// <summary>
		/// The height of this node without children.
		/// </summary>
		public int ThisHeight {
			get {
				int a = RowHeight;
				// Details add height only while the node is expanded. A hidden node still adds its
				// detail heights, because only RowHeight drops to 0.
				if (Expanded && Details.Length > 0) {
					ExpanderViewNodeDetail[] details = new ExpanderViewNodeDetail[Details.Length];
					Array.Copy(Details, details, Details.Length);
					foreach (ExpanderViewNodeDetail d in details)
						a += d.SuggestedHeight;
				}
				return a;
			}
		}

		/// <summary>
		/// Selection state
		/// </summary>
		public bool Selected {
			get {
				return _selected;
			}
			set {
				// Only a change to true scrolls the node into view, clears other selections and
				// notifies the view. Setting it to false just clears the flag.
				if (_selected != value) {
					_selected = value;
					if (_selected) {
						_owner.ClearAllSelections(this);
						// Make sure the node is in view
						_owner.ScrollIntoView(this);
						_owner.InvalidateDisplay();
						// Notify the view.
						_owner.NodeSelected(this);
					}
				}
			}
		}

		/// <summary>
		/// Provide the height of a line of text.
		/// </summary>
		public int RowHeight {
			get {
				// A hidden node takes no row height, but Paint skips hidden nodes completely.
				if (!_hidden)
					return _owner.RowHeight;
				return 0;
			}
		}

		private Rectangle SummaryTextRect(System.Drawing.Point origin) {
			return new Rectangle(origin.X, origin.Y, 0, RowHeight);
		}

		private Font _font;

		/// <summary>
		/// Font of the Node
		/// </summary>
		public Font Font {
			get {
				if (_font != null)
					return _font;
				return _owner.Font;
			}
			set {
				_font = value;
			}
		}

		private Font _detailFont;

		/// <summary>
		/// Font of the Node
		/// </summary>
		public Font DetailFont {
			get {
				if (_detailFont != null)
					return _detailFont;
				return _owner.DetailFont;
			}
			set {
				_detailFont = value;
			}
		}

		/// <summary>
		/// Foreground colour of the detailed text.
		/// </summary>
		public Color DetailForeColor {
			get {
				if (_detailForeColorValid)
					return _detailForeColor;
				return _owner.DetailForeColor;
			}
			set {
				_detailForeColor = value;
				_detailForeColorValid = true;
			}
		}

		private bool _expandedBorder;
		private bool _expandedBorderValid;

		/// <summary>
		/// Draw a border around a node when it is expanded
		/// </summary>
		public bool ExpandedBorder {
			get {
				if (_expandedBorderValid)
					return _expandedBorder;
				return _owner.ExpandedBorder;
			}
			set {
				if (!_expandedBorderValid || _expandedBorder != value) {
					_expandedBorder = value;
					_expandedBorderValid = true;
					Invalidate();
				}
			}
		}

		private bool _expanded;

		/// <summary>
		/// The expanded state for the key nodes
		/// </summary>
		public bool Expanded {
			get {
				return _expanded;
			}
			set {
				_expanded = value;
				_owner.NodeResized(this);
				Invalidate();
			}
		}

		/// <summary>
		/// True if the node and all its detail nodes are fully expanded, else false
		/// </summary>
		public bool FullyExpanded {
			get {
				int totalDetail = 0, expandedDetail = 0;
				foreach (ExpanderViewNodeDetail detail in Details) {
					totalDetail++;
					if (detail.Expanded)
						expandedDetail++;
				}
				// A node with no details counts as fully expanded whenever it is expanded itself,
				// because both counts are 0.
				return _expanded && totalDetail == expandedDetail;
			}
			set {
				_expanded = value;
				foreach (ExpanderViewNodeDetail detail in Details) {
					detail.Expanded = value;
				}
				_owner.NodeResized(this);
				Invalidate();
			}
		}

		/// <summary>
		/// Expand all children.
		/// </summary>
		public void ExpandAll() {
			try {
				foreach (ExpanderViewNode n in Children)
					n.ExpandAll();
				foreach (ExpanderViewNodeDetail d in Details)
					d.Expanded = true;
				Expanded = true;
			} catch {}
		}

		/// <summary>
		/// Expand selected items.
		/// </summary>
		/// <param name="force">If true then expand this node and ignore selected 
		/// status.</param>
		public void ExpandSelected(bool force) {
			try {
				if (Selected || force) {
					// When the node is already expanded and has children, selection moves to the
					// first child instead of expanding further. Otherwise the node and its details
					// expand, and force makes every descendant expand as well.
					if (Expanded && _children.Count > 0) {
						Selected = false;
						_children[0].Selected = true;
						return;
					}
					Expanded = true;
					// Once this node expands, force passes down so every descendant expands
					// regardless of its own selection.
					force = true;
					foreach (ExpanderViewNodeDetail d in Details)
						d.Expanded = true;
				}
				foreach (ExpanderViewNode n in Children)
					n.ExpandSelected(force);
			} catch (Exception) {}
		}

		/// <summary>
		/// Collapse all children.
		/// </summary>
		public void CollapseAll() {
			foreach (ExpanderViewNode n in Children)
				n.CollapseAll();
			foreach (ExpanderViewNodeDetail d in Details)
				d.Expanded = false;
			Expanded = false;
		}

		/// <summary>
		/// Collaps selected items.
		/// </summary>
		/// <param name="parent">The parent node, or null, in the case of the root;</param>
		/// <param name="force">If true then collaps this node and ignore selected 
		/// status.</param>
		public void CollapseSelected(ExpanderViewNode parent, bool force) {
			try {
				if (Selected || force) {
					// When the node is already collapsed, selection moves to the parent. The root
					// has no parent, so it collapses again in place.
					if (!Expanded && parent != null) {
						Selected = false;
						parent.Selected = true;
						return;
					}
					Expanded = false;
					force = true;
					foreach (ExpanderViewNodeDetail d in Details)
						d.Expanded = false;
				}
				foreach (ExpanderViewNode n in Children)
					n.CollapseSelected(this, force);
			} catch (Exception) {}
		}

		/// <summary>
		/// Find the node that is marked as selected
		/// </summary>
		/// <returns>The selected node or null</returns>
		public ExpanderViewNode GetSelected() {
			ExpanderViewNode sel;
			if (Selected)
				return this;
			try {
				sel = null;
				// Only expanded nodes are searched, so a selected node inside a collapsed subtree
				// is not found.
				if (Expanded) {
					foreach (ExpanderViewNode n in Children) {
						sel = n.GetSelected();
						if (sel != null)
							break;
					}
				}
                return sel;
			} catch (Exception) {
				return null;
			}
		}

		/// <summary>
		/// Clear any selection markers.
		/// </summary>
		public void ClearSelection() {
			_selected = false;
			try {
				foreach (ExpanderViewNode n in Children)
					n.ClearSelection();
			} catch (Exception) {}
		}



		private Pen _borderPen;	// Lazily created from _borderColor or _owner

		public Color BorderColor {
			get {
				if (_borderPen != null)
					return _borderPen.Color;
				return _owner.BorderColor;
			}
			set {
				// A new pen is created only when the colour actually changes. The first set always
				// makes one, even when the colour is the same as the owner's.
				if (_borderPen == null || _borderPen.Color != value) {
					_borderPen = new Pen(value);
					if (Expanded)
						Invalidate();
				}
			}
		}

		public Pen BorderPen {
			get {
				if (_borderPen != null)
					return _borderPen;
				return _owner.BorderPen;
			}
		}

		Color _backColorTop;
		bool _backColorTopValid;
		Color _backColorBottom;
		bool _backColorBottomValid;

		public Color BackColorTop {
			get {
				if (_backColorTopValid)
					return _backColorTop;
				return _owner.BackColorTop;
			}
			set {
				if (value != BackColorTop) {
					_backColorTop = value;
					_backColorTopValid = true;
					Invalidate();
				}
			}
		}

		public Color BackColorBottom {
			get {
				if (_backColorBottomValid)
					return _backColorBottom;
				return _owner.BackColorBottom;
			}
			set {
				if (value != BackColorBottom) {
					_backColorBottom = value;
					_backColorBottomValid = true;
					Invalidate();
				}
			}
		}

		private SolidBrush _backBrush; // Lazily created from _owner

		public Color BackColor {
			get {
				// The brush is created in Init from the view's back colour, so this always has a
				// value once the node is built.
				return _backBrush.Color;
			}
			set {
				_backBrush = new SolidBrush(value);
				Invalidate();
			}
		}

		public SolidBrush BackBrush {
			get {
				return _backBrush;
			}
		}

		private Color _foreColor;
		private bool _foreColorSet; // Indicates if the node has its own fore colour

		public Color ForeColor {
			get {
				if (_foreColorSet)
					return _foreColor;
				return _owner.ForeColor;
			}
			set {
				_foreColor = value;
				_foreColorSet = true;
				Invalidate();
			}
		}

		public void Invalidate() {
			_owner.Invalidate();
		}

		public void Invalidate(Rectangle rect) {
			_owner.Invalidate(rect);
		}

		public void InvalidateThis() {
			_owner.Invalidate(_displayRect);
		}

		public void NodeResized() {
			_owner.NodeResized(this);
		}

		private bool _detailSpansColumns;	// True if each detail item spans columns

		/// <summary>
		/// Set to true if detailed items should span columns.
		/// </summary>
		public bool DetailSpansColumns {
			get {
				return _detailSpansColumns;
			}
			set {
				if (_detailSpansColumns != value) {
					_detailSpansColumns = value;
					if (_expanded)
						Invalidate();
				}
			}
		}

		private Point _location;

		/// <summary>
		/// The location of the node in world co-ordinates.
		/// </summary>
		public Point Location {
			get {
				return _location;
			}
			set {
				_location = value;
			}
		}

		/// <summary>
		/// Get the expander icon
		/// </summary>
		public enum ExpanderGlyphType {
			/// <summary>
			/// Drop down arrow
			/// </summary>
			Expand,
			/// <summary>
			/// Rollup arrow
			/// </summary>
			Collapse
		};

		/// <summary>
		/// Get the detail expand/contract icons
		/// </summary>
		/// <param name="type">The expand/contract type</param>
		/// <returns>The icon of that type</returns>
		public Image ExpanderGlyph(ExpanderGlyphType type) {
			// The choice between themed and plain detail icons is made on each call, so a theme
			// change takes effect at the next paint. The enum value is the image index: 0 for
			// Expand and 1 for Collapse.
			if (VisualStyleRenderer.IsSupported)
				return _detailIcons.Images[(int)type];
            else
                return _detailIcons_NoTheme.Images[(int)type];
        }

		private ImageList _detailIcons;
		private ImageList _detailIcons_NoTheme;
		private ImageList _glyphs_NoTheme;

		/// <summary>
		/// A convenience method for reducing a rectangle by a given x, y
		/// </summary>
		/// <param name="r">The rectangle to reduce</param>
		/// <param name="x">The amount to reduce the width</param>
		/// <param name="y">The amount to reduce the height</param>
		private static void Consume(ref Rectangle r, int x, int y) {
			r.X += x;
			r.Width -= x;
			r.Y += y;
			r.Height -= y;
		}

		/// <summary>
		/// A convenience method for reducing a rectangle by a given size
		/// </summary>
		/// <param name="r">The rectangle to reduce</param>
		/// <param name="sz">The size to reduce by</param>
		private static void Consume(ref Rectangle r, Size sz) {
			r.X += sz.Width;
			r.Width -= sz.Width;
			r.Y += sz.Height;
			r.Height -= sz.Height;
		}

		/// <summary>
		/// A convenience method for converting mouse co-ordinates into page co-ordinates
		/// </summary>
		/// <param name="graphics"></param>
		/// <param name="r">The rectangle to convert</param>
		/// <returns></returns>
		public static Rectangle TransformMouseToPage(Graphics graphics, Rectangle r) {
			// Removing the translation offset maps a rectangle back from the scrolled page into
			// untranslated coordinates.
			r.Y -= Convert.ToInt32(graphics.Transform.OffsetY);
			r.X -= Convert.ToInt32(graphics.Transform.OffsetX);
			return r;
		}

		private int _paintedHeight;

		/// <summary>
		/// Version of Height that is restricted to the visible drawing area.
		/// </summary>
		public int PaintedHeight {
			get { return _paintedHeight; }
		}

		private int PaintableHeight(Graphics g, Rectangle clientRect) {
			// The client rectangle is moved into the same world coordinates as _displayRect by
			// removing the graphics translation.
			clientRect.Offset((int)-g.Transform.OffsetX, (int)-g.Transform.OffsetY);
			return Rectangle.Intersect(clientRect, _displayRect).Height;
		}

		/// <summary>
		/// Paint this control.  Overridable method
		/// </summary>
		/// <param name="graphics">The graphics context</param>
		/// <param name="clientRect">The rectangle describing the bounds of graphics</param>
		/// <param name="iconSpace">The space taken by icons</param>
		/// <param name="indentSize">The indent change</param>
		/// <param name="indent">Where to start drawing</param>
		public virtual void Paint(Graphics graphics, Rectangle clientRect, int iconSpace, 
				int indentSize, int indent) {
			_paintedHeight = 0;
			if (Hidden)
				return;
			// _displayRect covers the node and all of its expanded children, while _bounds covers
			// only this node's own row and details. Both are refreshed on every paint, so hit
			// tests use the positions from the last paint.
			_displayRect = new Rectangle(_location.X, _location.Y, clientRect.Width, Height);
			_bounds = new Rectangle(_location.X, _location.Y, clientRect.Width, ThisHeight);
			// The painted height is the part of the node, children included, that falls inside the
			// client area after undoing the scroll transform. If nothing is visible, painting
			// stops here and PaintedHeight stays 0.
			int h = PaintableHeight(graphics, clientRect);
			if (clientRect.Height <= 0 || h <= 0)
				return;
			_paintedHeight = h;
			graphics.FillRectangle(_backBrush, _displayRect);
			Rectangle r = _displayRect;
			// The indent shifts the glyph, icon and text right, but the background fill above
			// covers the whole width, indent included.
			Consume(ref r, indent, 0);
			
			Size sz = PaintSummaryRow(graphics, r, iconSpace, indent);		// The summary row
			Consume(ref r, sz);
			// Paint the details
			if (_expanded) {
				foreach (ExpanderViewNodeDetail detail in Details) {
					int height = detail.SuggestedHeight;
					r.Height = height;
					detail.Paint(graphics, r);
					r.Y += height;
				}
				indent += indentSize;
				// Children share one icon column whose width is the widest icon among them. Every
				// child's text therefore starts at the same x, whatever its own icon size.
				int newIconSpace = IconWidth;
				ExpanderViewNode[] children = Children;
				foreach (ExpanderViewNode n in children) {
					// Each child takes the current y as its world location before it paints, and
					// its full height, including its own expanded children, moves r down for the
					// next child. A child's Location is only valid after its parent has painted.
					n.Location = new System.Drawing.Point(Location.X, r.Y);
					n.Paint(graphics, clientRect, newIconSpace, indentSize, indent);
					r.Y += n.Height;
				}
				children = null;
				System.GC.Collect();
			}
        }

		private TextFormatFlags FormatFlags(int idx) {
			// With no columns defined, the text is left aligned.
			HorizontalAlignment alignment = idx < _owner.Columns.Count ? _owner.Columns[idx].Alignment : HorizontalAlignment.Left;
			return TextFormatFlags.VerticalCenter | TextFormatFlags.GlyphOverhangPadding | 
				TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding |
				TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform |
				// HorizontalAlignment and TextFormatFlags number Right and Center the other way round.
				(alignment == HorizontalAlignment.Right ? TextFormatFlags.Right :
				 alignment == HorizontalAlignment.Center ? TextFormatFlags.HorizontalCenter : TextFormatFlags.Left) |
				(alignment == HorizontalAlignment.Left ? TextFormatFlags.EndEllipsis : 0);
		}

		private Size Measure(Graphics graphics, int idx, Size sz) {
			return TextRenderer.MeasureText(graphics, Items[idx].Text, Items[idx].Font, sz,
				FormatFlags(idx));

		}

		private void Draw(Graphics graphics, int idx, Rectangle rect, Color foreground) {
			TextRenderer.DrawText(graphics, Items[idx].Text, Items[idx].Font, rect, foreground, 
				FormatFlags(idx));
		}

		/// <summary>
		/// Use this method to determine where the level 2 data should be rendered.
		/// </summary>
		/// <param name="iconSpace">The x offset for icons</param>
		/// <returns>The x offset in pixels</returns>
		public static int OffsetRow(int iconSpace) {
			// A rectangle at x 0 runs through the same offset steps used for painting, so its
			// final x is the text start. For example, the glyph adds 4+1+9 = 14 and an icon space
			// of 16 adds 16+3+3 = 22, giving 36.
			Rectangle r = new Rectangle(0, 0, int.MaxValue, int.MaxValue);
			r = OffsetForGlyph(r);
			r = OffsetForIcon(r, iconSpace);
			return r.X;
		}

		/// <summary>
		/// Render the top line of the node.
		/// </summary>
		/// <param name="graphics">The graphics context</param>
		/// <param name="r">The rectangle to render into</param>
		/// <param name="iconSpace">The width of all icons</param>
		/// <param name="indent">The "indent" of the node, i.e. the offset for glyphs</param>
		/// <returns>The height of the row</returns>
		private Size PaintSummaryRow(Graphics graphics, Rectangle r, int iconSpace, int indent) {
			int x = r.X;
			r = PaintGlyph(graphics, r);
			r = PaintIcons(graphics, null, r, iconSpace);
			int xoffset = r.X - x;					// Amount to shift detail text
			int itemWidth = r.Width;
			r.Height = RowHeight;
			Size retSz = new Size(xoffset, RowHeight);
			
			bool highLight = Selected && _owner.IsFocussed;
			Color foreColor = highLight ? SystemColors.HighlightText : ForeColor;
			// Colour precedence for the first item is: focused selection uses the highlight
			// colours, unfocused selection uses the control colour, and otherwise the item's own
			// background is used.
			Brush backBrush = new SolidBrush(highLight ? 
				SystemColors.Highlight : 
				Selected ? SystemColors.Control : _items[0].BackColor);
			
			if (_owner.Columns.Count == 0) {
				// There are no columns, so make sure we measure the text for context menu.
				Size sz = TextRenderer.MeasureText(graphics, Items[0].Text, Items[0].Font,
					new Size(int.MaxValue, int.MaxValue), FormatFlags(0));
				// With no columns the stored width is still computed from the unclipped text, so
				// the context menu can size itself even when the text drawn here is truncated.
				Items[0].Width = sz.Width + xoffset;
				sz = Measure(graphics, 0, r.Size);
				r.Width = sz.Width;
				graphics.FillRectangle(backBrush, r);
				if (Items[0].Text.Length > 0) {
					Draw(graphics, 0, r, foreColor);
					_textRect = r;
				}
				return retSz;
			}
			// The first column's width is measured from the view's left edge. The glyph, icon and
			// indent are subtracted from it, so the first item shrinks as the depth grows and the
			// columns stay aligned. For example, with a column width of 200, indent 20 and a
			// glyph-plus-icon offset of 37, the first item gets 143 pixels.
			itemWidth = _owner.Columns[0].Width + x - r.X - indent;
			Size textSize = TextRenderer.MeasureText(graphics, Items[0].Text, Items[0].Font,
				new Size(int.MaxValue, int.MaxValue), FormatFlags(0));
			// The width stored on the item is the unclipped text width plus the glyph and icon
			// offset. GetColumnWidth reports this value, so it can be larger than the column.
			Items[0].Width = textSize.Width + xoffset;
			textSize = Measure(graphics, 0, new Size(itemWidth, RowHeight));
			r.Width = textSize.Width;
			graphics.FillRectangle(backBrush, r);
			_textRect = r;
			Draw(graphics, 0, r, foreColor);
			Consume(ref r, itemWidth, 0);
			
			// Columns are drawn only while both a column and an item exist. Extra items, or extra
			// columns, are skipped without error.
			for (int i = 1; i < _owner.Columns.Count && i < Items.Count; i++) {
				itemWidth = r.Width = _owner.Columns[i].Width;
				textSize = TextRenderer.MeasureText(graphics, Items[i].Text, Items[i].Font,
					new Size(int.MaxValue, int.MaxValue), FormatFlags(i));
				Items[i].Width = textSize.Width;
				graphics.FillRectangle(_items[i].BackBrush, r);
				if (_owner.Columns[i].Visible)
					Draw(graphics, i, r, ForeColor);
				Consume(ref r, itemWidth, 0);
			}
			return retSz;
		}

		/// <summary>
		/// Our context menu uses this glyph padding information
		/// </summary>
		public Size GlyphPaddedSize {
			get {
				Size sz = _glyphIconSize;
				sz.Width += GlyphPadding.Horizontal;
				sz.Height += GlyphPadding.Vertical;
				return sz;
			}
		}

		/// <summary>
		/// Expose the glyph padding
		/// </summary>
		public Padding GlyphPadding {
			get {
				return _glyphPadding;
			}
		}

		/// <summary>
		/// Find the maximum width of any icon on our children
		/// </summary>
		public int IconWidth {
			get {
				int maxWidth = 0;
				try {
					foreach (ExpanderViewNode n in Children)
						maxWidth = Math.Max(maxWidth, n.IconSize.Width);
				} catch (Exception) {}
				return maxWidth;
			}
		}

		private static readonly Padding _glyphPadding = new Padding(4, 3, 1, 0);
		private static readonly Size _glyphIconSize = new Size(9, 9);
		private static readonly Padding _iconMargin = new Padding(3, 0, 3, 0);
		private Rectangle PaintGlyph(Graphics graphics, Rectangle r) {
			// A node with no children and no details gets an empty glyph rectangle, so the
			// glyph-click test never matches it. Its space is still reserved below, which keeps
			// text aligned with its siblings.
			if (_children.Count == 0 && _details.Count == 0)
				_glyphRect = Rectangle.Empty;
			else {
				// Glyph consists of a button and a arrow. We only need to draw the button
				_glyphRect = new Rectangle(r.X + _glyphPadding.Left, r.Y + _glyphPadding.Top,
					_glyphIconSize.Width, _glyphIconSize.Width);
				VisualStyleRenderer renderer;		// Use VisualStyleRenderer class for rendering glyphs
				if (!VisualStyleRenderer.IsSupported) {
					if (_expanded)
						graphics.DrawImageUnscaled(_glyphs_NoTheme.Images[0], _glyphRect);
					else
						graphics.DrawImageUnscaled(_glyphs_NoTheme.Images[1], _glyphRect);
				} else {
					if (_expanded)
						renderer = new VisualStyleRenderer(VisualStyleElement.TreeView.Glyph.Opened);
					else
						renderer = new VisualStyleRenderer(VisualStyleElement.TreeView.Glyph.Closed);
					renderer.DrawBackground(graphics, _glyphRect);
				}
			}
			// The glyph offset is applied whether or not a glyph was drawn, so it must stay the
			// same as in OffsetForGlyph, which OffsetRow uses to predict where the text starts.
			return OffsetForGlyph(r);
		}

		/// <summary>
		/// Convenience method for separating glyph offset calculation.
		/// </summary>
		/// <param name="r"></param>
		/// <returns></returns>
		public static Rectangle OffsetForGlyph(Rectangle r) {
			Padding padding = _glyphPadding;
			// The glyph slot is the horizontal padding plus the glyph width, which is 4 + 1 + 9 =
			// 14 pixels.
			r.Offset(padding.Horizontal + _glyphIconSize.Width, 0);
			r.Width -= _glyphPadding.Horizontal + _glyphIconSize.Width;
			return r;
		}

		/// <summary>
		/// Paint the icons
		/// </summary>
		/// <param name="img">The image to paint</param>
		/// <param name="r">The rectangle to paint in.</param>
		/// <param name="width">The total space for icons</param>
		/// <returns>The new rectangle that has been consumed.</returns>
		protected virtual Rectangle PaintIcons(Graphics graphics, Image img, Rectangle r, int width) {
			// When no image is given, no icon space is consumed, because the rectangle is returned
			// unchanged. The summary row passes null, so its text begins right after the glyph and
			// OffsetRow can disagree with where it actually starts.
			if (img == null)
				return r;
			graphics.DrawImageUnscaled(img, new Point(r.Location.X + _iconMargin.Left, r.Location.Y));
			return OffsetForIcon(r, width);
		}

		/// <summary>
		/// Convenience method for separating icon offset calculation
		/// </summary>
		/// <param name="r"></param>
		/// <param name="width"></param>
		/// <returns></returns>
		public static Rectangle OffsetForIcon(Rectangle r, int width) {
			// The icon slot adds the left and right margins, which is 3 + 3 = 6 pixels, to the
			// requested width.
			width += _iconMargin.Horizontal;
			r.Offset(width, 0);
			r.Width -= width;
			return r;
		}

		public override string ToString() {
			return _items[0].ToString();
		}

		private bool InDetails(Point location) {
			if (!_expanded)
				return false;
			foreach (ExpanderViewNodeDetail n in Details) {
				if (n.HitTest(location)) {
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Handle click events and indicate if we have handled them.
		/// </summary>
		/// <param name="view">The owning view</param>
		/// <param name="mouseLocation">The mouse event locaton</param>
		/// <param name="buttonState">The event state</param>
        /// <param name="otherHit">True if another node has been clicked</param>
		protected virtual bool HandleClick(ExpanderView view, Point mouseLocation, MouseButtons buttonState,
                bool otherHit) {
			bool wasSelected = Selected;
			bool wasHandled = false;
			// Mouse locations come in client coordinates and are turned into world coordinates
			// before being tested against the painted rectangles.
			if (_displayRect.Contains(_owner.TranslateIntoWorldCoordinates(mouseLocation))) {
				Selected = true;
				wasHandled = true;
				view.ClearAllSelections(this);
			}
			else {
				Selected = false;
			}
			if (wasSelected != Selected)
				view.Invalidate(true);
			return wasHandled;
		}

		/// <summary>
		/// Handle a double click event
		/// </summary>
		/// <param name="view">The owning view</param>
		/// <param name="mouseLocation">The event location</param>
		/// <param name="buttonState">The event state</param>
        /// <param name="otherHit">Was another node hit?</param>
		/// <returns>Was this handled?</returns>
		protected virtual bool HandleDoubleClick(ExpanderView view, Point mouseLocation, 
                MouseButtons buttonState, bool otherHit) {
			bool hit = HandleClick(view, mouseLocation, buttonState, otherHit);
			if (hit)
				Expanded = !Expanded;
			return hit;
		}
		
		private void HandleDown(ExpanderView view, Point location, MouseButtons buttonState, bool otherHit) {
			HandleClick(view, location, buttonState, otherHit);
		}

		private void HandleUp(ExpanderView view, Point mouseLocation, MouseButtons buttonState) {
			// The cursor is reset only if a detail resize was in progress, and the resize state is
			// then always cleared.
			if (_resizeDetail != null)
				_owner.Cursor = Cursors.Default;
			_resizeDetail = null;
		}

		private ExpanderViewNodeDetail _resizeDetail;

		private void HandleMove(ExpanderView view, Point mouseLocation, MouseButtons buttonState) {
		}

		private void HandleLeave(ExpanderView view, Point mouseLocation, MouseButtons buttonState) {
		}

		private bool HandleHover(ExpanderView view, Point mouseLocation, MouseButtons buttonState, bool dontShowTooltip) {
			if (!dontShowTooltip && _displayRect.Contains(_owner.TranslateIntoWorldCoordinates(mouseLocation))) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// Event handler dispatching.  Called for all these mouse events.  Entry point to allow nodes
		/// to intercept the events and for them to route back to the handlers if they wish to handle them.
		/// </summary>
		/// <param name="view">The current view</param>
        /// <param name="column">The column that the mouse is over</param>
		/// <param name="mouseLocation">The mouse cursor location when the event occurred</param>
		/// <param name="buttonState">The button state when the event occurred</param>
		/// <param name="ev">The event</param>
        /// <param name="dontShowTooltip">True if hovering should not report a hit</param>
		/// <returns>True if this node has handled this event.</returns>
		public bool MouseEventHandler(ExpanderView view, ExpanderViewColumn column, Point mouseLocation, MouseButtons buttonState, 
				MouseEvent ev, bool dontShowTooltip) {
			bool hit = false;
			try {
				foreach (ExpanderViewNodeDetail detail in Details) {
					if (detail.MouseEventHandler(view, this, mouseLocation, buttonState, ev, dontShowTooltip))
						hit = true;
				}
				foreach (ExpanderViewNode n in Children) {
					if (n.MouseEventHandler(view, column, mouseLocation, buttonState, ev, dontShowTooltip))
						hit = true;
				}
			} catch (Exception) {}
			
			// A click on the expand glyph toggles expansion and returns at once, before the
			// summary-row hit test, so it never also changes selection. Detail and child handlers
			// have already run by this point and their hit result is discarded.
			if (ev == MouseEvent.Click && _glyphRect.Contains(_owner.TranslateIntoWorldCoordinates(mouseLocation))) {
				Expanded = !Expanded;
				view.Invalidate();
				return true;
			}
			if (ev == MouseEvent.Leave)
				HandleLeave(view, mouseLocation, buttonState);
			Point translated = _owner.TranslateIntoWorldCoordinates(mouseLocation);
			// The hit area is this node's own row plus its expanded details, as wide as the column
			// passed in, and it excludes the children. A mouse event over a child row is therefore
			// handled only by that child.
			Rectangle dispRect = new Rectangle(_location, new Size(column.Width, ThisHeight));
			if (!dispRect.Contains(translated))
				return hit;
			switch (ev) {
				case MouseEvent.DoubleClick:	// Toggle expansion state
					// A double click that a detail or child has already claimed does not toggle
					// this node, so expanding a child never also toggles its parent.
					if (!hit)
						HandleDoubleClick(view, mouseLocation, buttonState, hit);
					break;
				case MouseEvent.Click:			// Selection state
					HandleClick(view, mouseLocation, buttonState, hit);
					break;
				case MouseEvent.Down:			// Selection state
					HandleDown(view, mouseLocation, buttonState, hit);
					break;
				case MouseEvent.Up:				// Stop dragging
					HandleUp(view, mouseLocation, buttonState);
					break;
				case MouseEvent.Move:
					HandleMove(view, mouseLocation, buttonState);
					break;
				case MouseEvent.Hover:			// Tooltips etc.
					if (HandleHover(view, mouseLocation, buttonState, dontShowTooltip))
						hit = true;
					break;
			}
			return hit;
		}

		/// <summary>
		/// Find the width of the column.
		/// </summary>
		/// <param name="column">The index of the column</param>
		/// <returns>The width of the column</returns>
		public int GetColumnWidth(int column) {
			// An index outside the items gives width 0 rather than an exception. Collapsed
			// children are left out of the maximum.
			if (column < 0 || column >= Items.Count)
				return 0;
			int width = Items[column].Width;
			try {
				if (_expanded) {
					foreach (ExpanderViewNode n in Children)
					width = Math.Max(width, n.GetColumnWidth(column));
				}
			} catch (Exception) {}
			return width;
		}

        /// <summary>
        /// Handle menu commands
        /// </summary>
        /// <param name="item">The item that was clicked</param>
        public virtual void MenuHandler(ExpanderViewMenuItem item) {
        }

	}
}
