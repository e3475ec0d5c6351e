/*
 * A collapsible WinForms panel with a toolstrip header (caption, optional type icon, details
 * button, expand/contract button) above a details-view list whose rows wrap objects in
 * ObjectWrapper tags. Expanding shows the list and resizes the control so every row fits;
 * collapsing shrinks it to the header height. BeginUpdate and EndUpdate bracket batch changes:
 * between them, state changes and height recalculation are held back, and EndUpdate reapplies the
 * remembered expansion state. Dragging a row between instances goes through DoDragEnter, which
 * picks the drop effect and may start a timer that auto-expands a collapsed panel, and
 * DoDragComplete, which takes in the dropped object; the source removes its row after DoDragDrop
 * returns. Many internal methods re-run themselves on the UI thread through Invoke when called
 * from another thread.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Sam
{
	internal class Expando : UserControl
	{
		/// <summary>
		/// Built in listView_ColumnWidthChanged: Overflow is true when the summed column widths
		/// exceed the list's client width, and ColumnIndex is the column whose width changed.
		/// </summary>
		internal struct ColumnSizeArgs
		{
			private bool _overflow;
			private int _columnIndex;

			internal ColumnSizeArgs(bool ov, int co)
			{
				_overflow = ov;
				_columnIndex = co;
			}

			internal bool Overflow
			{
				get
				{
					return _overflow;
				}
			}

			internal int ColumnIndex
			{
				get
				{
					return _columnIndex;
				}
			}
		}

		internal delegate void ColumnSizeHandler(object sender, ColumnSizeArgs e);
		internal delegate void ExpandedChangedDelegate (Expando sender);
		/// <summary>
		/// LastItem is true when the removal left the list empty.
		/// </summary>
		internal delegate void ItemRemovedDelegate(Expando sender, bool LastItem);
		internal struct MyExpandoListSelectionEventArgs
		{
			internal ListView sender;
			internal ListViewItemSelectionChangedEventArgs args;

			internal MyExpandoListSelectionEventArgs (ListView lv, ListViewItemSelectionChangedEventArgs ev)
			{
				sender = lv;
				args = ev;
			}
		}
		internal delegate void MyExpandoListSelectionEventHandler(Expando sender, MyExpandoListSelectionEventArgs e);
		/// <summary>
		/// The returned effect becomes the drag-enter effect, but only for instances that are
		/// neither AdapterExpando nor VlanExpando and do not already hold the dragged row.
		/// </summary>
		internal delegate DragDropEffects DragPermittedDelegate(Expando sender, DragEventArgs e);
		internal delegate void DragPreCompletionDelegate(Expando sender, DragEventArgs e);
		internal delegate void HeadingClickedDelegate(Expando sender, MouseEventArgs e);

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
		protected System.Windows.Forms.ToolStripLabel groupName;
		protected System.Windows.Forms.ImageList imageList;
		protected System.Windows.Forms.ToolStripButton expander;
		private System.Windows.Forms.Timer expandTimer;
		private System.Windows.Forms.ImageList stateImages24;
		protected SamListView listView;
		protected System.Windows.Forms.ToolStrip toolStrip;
		private System.Windows.Forms.Timer flashTimer;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.ToolStripButton detailsButton;
		internal System.Windows.Forms.ToolStripLabel TypeIcon;

		/// <summary>
		/// Backing fields for the custom events; each is raised only when non-null.
		/// </summary>
		private ColumnSizeHandler _columnSize;
		private DragPermittedDelegate _dragPermitted;
		private DragPreCompletionDelegate _dragPreComplete;
		private ItemRemovedDelegate _itemRemoved;
		private MyExpandoListSelectionEventHandler _selection;
		private HeadingClickedDelegate _headingClicked;
		private HeadingClickedDelegate _showDetails;
		private ExpandedChangedDelegate _expandedChanged;
		private MouseEventHandler _listMouseClick;
		private RefreshCompleteNotification _refreshComplete;

		/// <summary>
		/// Installed as the list's sorter in Init; listView_ColumnClick changes its column and
		/// order before sorting.
		/// </summary>
		private ListViewColumnSorter _lvcs;
		/// <summary>
		/// Drives the heading highlight colours and the selection frame drawn in toolStrip_Paint.
		/// </summary>
		private bool _focussed;
		private bool _showBorder = true;
		private PortGroup _portGroup;
		/// <summary>
		/// Sum of all column widths, recomputed on every column width change; it stays 0 until the
		/// first change.
		/// </summary>
		private int _columnWidth;
		/// <summary>
		/// Last known fit state, so heights are recomputed only when the columns switch between
		/// fitting and overflowing.
		/// </summary>
		private bool _columnsFit;
		/// <summary>
		/// False between BeginUpdate and EndUpdate; while false, SetState only records and
		/// SetHeights does nothing.
		/// </summary>
		private bool _canUpdate = true;
		/// <summary>
		/// Expansion state that EndUpdate applies; BeginUpdate seeds it and SetState overwrites it
		/// during an update.
		/// </summary>
		private bool _deferredVisibility;
		/// <summary>
		/// Flashing alternates the caption between these two colours; both start as the header's
		/// foreground colour.
		/// </summary>
		private Color _originalTextColor;
		private Color _highlightTextColor;
		/// <summary>
		/// Separate tooltip, created in Init, that carries the list hint and the bar tooltip set by
		/// SetBarTooltip.
		/// </summary>
		private ToolTip _listTip;

		/// <summary>
		/// The components container owns the image lists, timers and header tooltip, so disposing
		/// it releases them with the control.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Builds the child controls; Init calls it before touching any of them. The one-column
		/// table puts the 22-pixel header in row 0 and the list in an auto-sized row 1.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Expando));
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.TypeIcon = new System.Windows.Forms.ToolStripLabel();
			this.groupName = new System.Windows.Forms.ToolStripLabel();
			this.expander = new System.Windows.Forms.ToolStripButton();
			this.detailsButton = new System.Windows.Forms.ToolStripButton();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
			this.stateImages24 = new System.Windows.Forms.ImageList(this.components);
			this.expandTimer = new System.Windows.Forms.Timer(this.components);
			this.flashTimer = new System.Windows.Forms.Timer(this.components);
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.listView = new SamListView();
			this.toolStrip.SuspendLayout();
			this.tableLayoutPanel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip
			// 
			this.toolStrip.AllowMerge = false;
			this.toolStrip.AutoSize = false;
			this.toolStrip.BackColor = System.Drawing.SystemColors.Control;
			this.toolStrip.CanOverflow = false;
			this.toolStrip.Dock = System.Windows.Forms.DockStyle.Fill;
			this.toolStrip.GripMargin = new System.Windows.Forms.Padding(0);
			this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.TypeIcon,
				this.groupName,
				this.expander,
				this.detailsButton});
			this.toolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Name = "toolStrip";
			this.toolStrip.Padding = new System.Windows.Forms.Padding(0);
			this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip.Size = new System.Drawing.Size(398, 22);
			this.toolStrip.Stretch = true;
			this.toolStrip.TabIndex = 1;
			this.toolStrip.Text = "toolStrip1";
			this.toolStrip.Paint += new System.Windows.Forms.PaintEventHandler(this.toolStrip_Paint);
			this.toolStrip.MouseClick += new System.Windows.Forms.MouseEventHandler(this.toolStrip_MouseClick);
			this.toolStrip.DragLeave += new System.EventHandler(this.toolStrip_DragLeave);
			this.toolStrip.DragEnter += new System.Windows.Forms.DragEventHandler(this.toolStrip_DragEnter);
			this.toolStrip.DragDrop += new System.Windows.Forms.DragEventHandler(this.toolStrip_DragDrop);
			// 
			// TypeIcon
			// 
			this.TypeIcon.AutoSize = false;
			this.TypeIcon.BackColor = System.Drawing.Color.Transparent;
			this.TypeIcon.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.TypeIcon.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.TypeIcon.Image = global::Velnedor.Sam.Properties.Resources.team;
			this.TypeIcon.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.TypeIcon.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
			this.TypeIcon.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.TypeIcon.Name = "TypeIcon";
			this.TypeIcon.Size = new System.Drawing.Size(21, 19);
			this.TypeIcon.ToolTipText = "Click to see team details";
			this.TypeIcon.Visible = false;
			// 
			// groupName
			// 
			this.groupName.BackColor = System.Drawing.Color.Transparent;
			this.groupName.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
			this.groupName.LinkColor = System.Drawing.SystemColors.ControlText;
			this.groupName.Name = "groupName";
			this.groupName.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.groupName.Size = new System.Drawing.Size(22, 19);
			this.groupName.Text = "     ";
			this.groupName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.groupName.VisitedLinkColor = System.Drawing.SystemColors.ControlText;
			// 
			// expander
			// 
			this.expander.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.expander.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.expander.Image = global::Velnedor.Sam.Properties.Resources.Contract;
			this.expander.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.expander.Name = "expander";
			this.expander.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
			this.expander.Size = new System.Drawing.Size(23, 19);
			this.expander.Text = "toolStripButton1";
			this.expander.ToolTipText = "Click to view/hide the members of this list";
			this.expander.Click += new System.EventHandler(this.expander_Click);
			// 
			// detailsButton
			// 
			this.detailsButton.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.detailsButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.detailsButton.Image = global::Velnedor.Sam.Properties.Resources.details;
			this.detailsButton.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.detailsButton.Name = "detailsButton";
			this.detailsButton.Size = new System.Drawing.Size(23, 19);
			this.detailsButton.Visible = false;
			this.detailsButton.Click += new System.EventHandler(this.detailsButton_Click);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Magenta;
			this.imageList.Images.SetKeyName(0, "Expand.bmp");
			this.imageList.Images.SetKeyName(1, "Contract.bmp");
			// 
			// tableLayoutPanel1
			// 
			this.tableLayoutPanel1.ColumnCount = 1;
			this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
			this.tableLayoutPanel1.Controls.Add(this.toolStrip, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.listView, 0, 1);
			this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			this.tableLayoutPanel1.RowCount = 3;
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 22F));
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
			this.tableLayoutPanel1.Size = new System.Drawing.Size(398, 23);
			this.tableLayoutPanel1.TabIndex = 4;
			// 
			// listView
			// 
			this.listView.BackColor = System.Drawing.SystemColors.Window;
			this.listView.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listView.FullRowSelect = true;
			this.listView.HideSelection = false;
			this.listView.Location = new System.Drawing.Point(0, 22);
			this.listView.Margin = new System.Windows.Forms.Padding(0);
			this.listView.MultiSelect = false;
			this.listView.Name = "listView";
			this.listView.NoImages = false;
			this.listView.ShowGroups = false;
			this.listView.Size = new System.Drawing.Size(398, 60);
			this.listView.TabIndex = 3;
			this.listView.UseCompatibleStateImageBehavior = false;
			this.listView.View = System.Windows.Forms.View.Details;
			this.listView.Visible = false;
			this.listView.MouseClick += new System.Windows.Forms.MouseEventHandler(this.listView_MouseClick);
			this.listView.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.listView_ColumnWidthChanged);
			this.listView.DragDrop += new System.Windows.Forms.DragEventHandler(this.listView_DragDrop);
			this.listView.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listView_ColumnClick);
			this.listView.ItemSelectionChanged += new System.Windows.Forms.ListViewItemSelectionChangedEventHandler(this.listView_ItemSelectionChanged);
			this.listView.DragEnter += new System.Windows.Forms.DragEventHandler(this.listView_DragEnter);
			this.listView.ItemDrag += new System.Windows.Forms.ItemDragEventHandler(this.listView_ItemDrag);
			// 
			// stateImages24
			// 
			this.stateImages24.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("stateImages24.ImageStream")));
			this.stateImages24.TransparentColor = System.Drawing.Color.Magenta;
			this.stateImages24.Images.SetKeyName(0, "ok24.bmp");
			this.stateImages24.Images.SetKeyName(1, "stop24.bmp");
			this.stateImages24.Images.SetKeyName(2, "unknown24.bmp");
			this.stateImages24.Images.SetKeyName(3, "unknown24.bmp");
			this.stateImages24.Images.SetKeyName(4, "unknown24.bmp");
			this.stateImages24.Images.SetKeyName(5, "exclaim24.bmp");
			this.stateImages24.Images.SetKeyName(6, "down24.bmp");
			// 
			// expandTimer
			// 
			this.expandTimer.Interval = 1000;
			this.expandTimer.Tick += new System.EventHandler(this.expandTimer_Tick);
			// 
			// flashTimer
			// 
			this.flashTimer.Interval = 500;
			this.flashTimer.Tick += new System.EventHandler(this.flashTimer_Tick);
			// 
			// Expando
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.Controls.Add(this.tableLayoutPanel1);
			this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 0);
			this.Name = "Expando";
			this.Size = new System.Drawing.Size(398, 23);
			this.DragDrop += new System.Windows.Forms.DragEventHandler(this.MyExpando_DragDrop);
			this.DragEnter += new System.Windows.Forms.DragEventHandler(this.MyExpando_DragEnter);
			this.SizeChanged += new System.EventHandler(this.MyExpando_SizeChanged);
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		/// <summary>
		/// No group and an empty caption.
		/// </summary>
		internal Expando()
		{
			this.Init(null, string.Empty);
		}

		internal Expando(string name, PortGroup pg)
		{
			this.Init(pg, name);
		}

		/// <summary>
		/// The group is stored only when one is given; the caption is set after the designer code
		/// so it overrides the placeholder text.
		/// </summary>
		private void Init(PortGroup pg, string name)
		{
			if (pg != null) { _portGroup = pg; }
			InitializeComponent();

			// Both colours start equal, so flashing makes no visible change until a highlight
			// colour is supplied.
			_originalTextColor = _highlightTextColor = this.toolStrip.ForeColor;

			_lvcs = new ListViewColumnSorter();
			listView.ListViewItemSorter = _lvcs;
			// Forwards removals reported by the list itself to this control's ItemRemoved
			// subscribers.
			listView.ItemRemoved += new SamListView.ItemRemovedDelegate(listView_ItemRemoved);
			this.groupName.Text = name;
			this.listView.Visible = false;
			// Index 0 is the expand image, matching the collapsed start state; SetHeights(false)
			// then shrinks the control to the header.
			this.expander.Image = this.imageList.Images[0];
			this.SetHeights(false);
			// Enabling and then stopping leaves the timer off; only DoDragEnter starts it.
			expandTimer.Enabled = true;
			expandTimer.Stop();

			_listTip = new ToolTip();
			_listTip.SetToolTip(listView, "Right-click the column headings to select visible columns." + Environment.NewLine + "Right click the list entries for the entry-specific menu");
		}

		/// <summary>
		/// Raised by OnColumnSize after each column width change.
		/// </summary>
		internal event ColumnSizeHandler ColumnSize
		{
			add
			{
				_columnSize += value;
			}
			remove
			{
				_columnSize -= value;
			}
		}

		internal event DragPermittedDelegate DragPermitted
		{
			add
			{
				_dragPermitted += value;
			}
			remove
			{
				_dragPermitted -= value;
			}
		}

		/// <summary>
		/// Raised in DoDragComplete before the dropped object is added or detached.
		/// </summary>
		internal event DragPreCompletionDelegate DragPreComplete
		{
			add
			{
				_dragPreComplete += value;
			}
			remove
			{
				_dragPreComplete -= value;
			}
		}

		/// <summary>
		/// Raised both when the list reports a removal and after a row has been dragged out of this
		/// control.
		/// </summary>
		internal event ItemRemovedDelegate ItemRemoved
		{
			add
			{
				_itemRemoved += value;
			}
			remove
			{
				_itemRemoved -= value;
			}
		}

		/// <summary>
		/// Re-raises the list's ItemSelectionChanged with the list and original arguments packed
		/// into one struct.
		/// </summary>
		internal event MyExpandoListSelectionEventHandler Selection
		{
			add
			{
				_selection += value;
			}
			remove
			{
				_selection -= value;
			}
		}

		/// <summary>
		/// Raised for header clicks that land outside the expand and details buttons.
		/// </summary>
		internal event HeadingClickedDelegate HeadingClicked
		{
			add
			{
				_headingClicked += value;
			}
			remove
			{
				_headingClicked -= value;
			}
		}

		/// <summary>
		/// Raised by the details button with synthetic left-click arguments at 0,0.
		/// </summary>
		internal event HeadingClickedDelegate ShowDetails
		{
			add
			{
				_showDetails += value;
			}
			remove
			{
				_showDetails -= value;
			}
		}

		/// <summary>
		/// Raised by SetState after the visibility changes or is forced, not while an update is
		/// pending.
		/// </summary>
		internal event ExpandedChangedDelegate ExpandedChanged
		{
			add
			{
				_expandedChanged += value;
			}
			remove
			{
				_expandedChanged -= value;
			}
		}

		internal void SetHeaderTooltip(string message)
		{
			// A null message is stored as empty.
			if (message == null) { message = string.Empty; }
			toolTip.SetToolTip(toolStrip, message);
		}

		/// <summary>
		/// The button shows only its image, so its Text works as the automatic tooltip; null or
		/// empty values are stored as empty.
		/// </summary>
		internal string DetailButtonTooltip
		{
			get { return this.detailsButton.Text; }
			set
			{
				if (string.IsNullOrEmpty(value))
				{
					this.detailsButton.Text = string.Empty;
					return;
				}
				this.detailsButton.Text = value;
			}
		}

		internal bool ShowDetailButton
		{
			get { return this.detailsButton.Visible; }
			set { this.detailsButton.Visible = value; }
		}

		/// <summary>
		/// Remembers the current expansion so EndUpdate can restore it even if nothing else changes
		/// it during the update.
		/// </summary>
		internal void BeginUpdate()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.BeginUpdate));
				return;
			}
			_canUpdate = false;
			_deferredVisibility = this.Expanded;
			listView.BeginUpdate();
		}

		/// <summary>
		/// Passes force so the border, expander image and heights are recomputed even when the
		/// visibility is unchanged, because SetHeights was skipped during the update.
		/// </summary>
		internal void EndUpdate()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.EndUpdate));
				return;
			}
			_canUpdate = true;
			listView.EndUpdate();
			SetState(_deferredVisibility, true);
		}

		/// <summary>
		/// Clearing an already empty list is skipped; otherwise the height shrinks to the header
		/// plus column header.
		/// </summary>
		internal void ClearItems()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.ClearItems));
				return;
			}
			if (listView.Items.Count > 0)
			{
				listView.Items.Clear();
				SetHeights(listView.Visible);
			}
		}

		internal void ClearSelection()
		{
			if (this.InvokeRequired)
			{
				this.Invoke(new MethodInvoker(this.ClearSelection));
				return;
			}
			if (listView.Items.Count > 0 && listView.SelectedItems.Count > 0)
			{
				listView.SelectedItems.Clear();
			}
		}

		internal void InstallColumnHeaders(SamListView.HeaderInit[] hi)
		{
			this.listView.InstallColumnHeaders(hi);
		}

		internal PortGroup Group
		{
			get
			{
				return _portGroup;
			}
			set
			{
				_portGroup = value;
			}
		}

		internal string Caption
		{
			get
			{
				return this.groupName.Text;
			}
			set
			{
				if (value == null)
				{
					throw new ArgumentNullException("The name cannot be null");
				}
				this.groupName.Text = value;
			}
		}

		/// <summary>
		/// Changing this does not alter the current border; it affects the next expansion and the
		/// border term in ListViewHeight.
		/// </summary>
		internal bool ShowBorder
		{
			get
			{
				return _showBorder;
			}
			set
			{
				if (value != _showBorder)
				{
					_showBorder = value;
				}
			}
		}

		private delegate void FlashCaptionHandler (bool flash, Color highlight);
		/// <summary>
		/// When flash is true, the 500 ms timer alternates the caption colour; turning it off stops
		/// the timer and restores the header's original foreground.
		/// </summary>
		internal void SetCaptionFlash(bool flash, Color highlight)
		{
			if (this.InvokeRequired)
			{
				FlashCaptionHandler ev = new FlashCaptionHandler(this.SetCaptionFlash);
				this.Invoke(ev, new object[] { flash, highlight});
				return;
			}
			flashTimer.Enabled = flash;
			_highlightTextColor = highlight;
			if (!flash)
			{
				toolStrip.ForeColor = _originalTextColor;
			}
		}

		private delegate void CaptionColorHandler (Color highlight);
		/// <summary>
		/// Stores the highlight and applies it straight away to the whole header.
		/// </summary>
		internal void SetCaptionColor(Color highlight)
		{
			if (this.InvokeRequired)
			{
				CaptionColorHandler ev = new CaptionColorHandler(this.SetCaptionColor);
				this.Invoke(ev, new object[] { highlight });
				return;
			}
			_highlightTextColor = highlight;
			toolStrip.ForeColor = _highlightTextColor;
		}

		private delegate void CaptionTooltipHandler (string msg);
		internal void SetCaptionTooltip(string msg)
		{
			if (this.InvokeRequired)
			{
				CaptionTooltipHandler ev = new CaptionTooltipHandler(this.SetCaptionTooltip);
				this.Invoke(ev, new object[] { msg });
				return;
			}
			this.groupName.ToolTipText = msg;
		}

		/// <summary>
		/// Reuses CaptionTooltipHandler because the signature matches; the text goes on the header
		/// through _listTip, not the caption label.
		/// </summary>
		internal void SetBarTooltip(string msg)
		{
			if (this.InvokeRequired)
			{
				CaptionTooltipHandler ev = new CaptionTooltipHandler(this.SetBarTooltip);
				this.Invoke(ev, new object[] { msg });
				return;
			}
			this._listTip.SetToolTip(this.toolStrip, msg);
		}

		/// <summary>
		/// The list's visibility is the expansion state; setting it goes through SetState without
		/// force.
		/// </summary>
		internal bool Expanded
		{
			get
			{
				return this.listView.Visible;
			}
			set
			{
				SetState(value, false);
			}
		}

		/// <summary>
		/// How long a drag must hover over a collapsed header before expandTimer_Tick expands it;
		/// 1000 ms by default.
		/// </summary>
		internal int ExpandDelayMs
		{
			get
			{
				return this.expandTimer.Interval;
			}
			set
			{
				this.expandTimer.Interval = value;
			}
		}

		internal int Count
		{
			get
			{
				return this.listView.Items.Count;
			}
		}

		/// <summary>
		/// Returns null for an out-of-range index; otherwise the row's tag is cast to
		/// ObjectWrapper.
		/// </summary>
		internal ObjectBase ItemAt(int index)
		{
			if (index < 0 || index >= this.listView.Items.Count)
			{
				return null;
			}
			ObjectWrapper o = (ObjectWrapper)this.listView.Items[index].Tag;
			return o.Item;
		}

		/// <summary>
		/// Throws when more than one row is selected; the list is created with MultiSelect off.
		/// </summary>
		internal int SelectedItemCount
		{
			get
			{
				if (this.listView.SelectedItems.Count > 1)
				{
					throw new ArgumentOutOfRangeException("Selected items must be 0 or 1");
				}
				return this.listView.SelectedItems.Count;
			}
		}

		internal ListViewItem SelectedItem
		{
			get
			{
				if (this.listView.SelectedItems.Count > 1)
				{
					throw new ArgumentOutOfRangeException("Selected items must be 0 or 1");
				}
				if (this.listView.SelectedItems.Count == 0)
				{
					return null;
				}
				return this.listView.SelectedItems[0];
			}
		}

		/// <summary>
		/// Returns false when idx is at or past the end; otherwise it clears the selection and
		/// selects the row's wrapped object through the list's own Select.
		/// </summary>
		internal bool SelectItem(int idx)
		{
			if (this.listView.Items.Count <= idx)
			{
				return false;
			}
			this.listView.SelectedItems.Clear();
			this.listView.Select(((ObjectWrapper)this.listView.Items[idx].Tag).Item);
			return true;
		}

		/// <summary>
		/// A selected row with no tag throws instead of returning null, so null here always means
		/// nothing is selected.
		/// </summary>
		internal ObjectBase SelectedObject
		{
			get
			{
				if (this.listView.SelectedItems.Count > 1)
				{
					throw new ArgumentOutOfRangeException("Selected items must be 0 or 1");
				}
				if (this.listView.SelectedItems.Count == 0)
				{
					return null;
				}
				if (this.listView.SelectedItems[0].Tag == null)
				{
					throw new NullReferenceException("Null tag encountered");
				}
				else
				{
					return ((ObjectWrapper)this.listView.SelectedItems[0].Tag).Item;
				}
			}
		}

		/// <summary>
		/// Compares with object.Equals, so any equality defined by the object type applies.
		/// </summary>
		internal bool IsSelectedItem(ObjectBase ob)
		{
			ListViewItem lvi = this.SelectedItem;
			if (lvi == null) 
			{ 
				return false; 
			}
			return (lvi.Tag != null && object.Equals (ob, ((ObjectWrapper)lvi.Tag).Item));
		}

		/// <summary>
		/// The result is whatever the list's Select reports for the object.
		/// </summary>
		internal bool SelectItem(ObjectBase ob)
		{
			this.ClearSelection();
			return listView.Select(ob);
		}

		internal event MouseEventHandler ListMouseClick
		{
			add
			{
				_listMouseClick += value;
			}
			remove
			{
				_listMouseClick -= value;
			}
		}

		/// <summary>
		/// Coordinates are in list client space; ListPointToScreen converts the same kind of point
		/// to screen space.
		/// </summary>
		internal ListViewItem GetItemAt(int x, int y)
		{
			return this.listView.GetItemAt(x, y);
		}

		internal Point ListPointToScreen(Point loc)
		{
			return listView.PointToScreen(loc);
		}

		/// <summary>
		/// Setting the same value is a no-op. Losing focus restores the caption foreground to the
		/// highlight colour, which equals the original until a highlight is set. The details
		/// button's checked state mirrors focus, and the header is invalidated so toolStrip_Paint
		/// draws or clears the frame.
		/// </summary>
		internal bool HeadingFocus
		{
			get
			{
				return _focussed;
			}

			set
			{
				if (_focussed == value)
				{
					return;
				}
				_focussed = value;
				if (_focussed)
				{
					groupName.BackColor = SystemColors.Highlight;
					groupName.ForeColor = SystemColors.HighlightText;
				}
				else
				{
					groupName.BackColor = SystemColors.Control;
					groupName.ForeColor = _highlightTextColor;
				}
				detailsButton.Checked = value;
				toolStrip.Invalidate();
			}
		}

		/// <summary>
		/// Collapsed means just the header height; expanded uses the same sum that SetHeights
		/// applies.
		/// </summary>
		internal int RequiredHeight()
		{
			int lvh;
			if (!listView.Visible)
			{
				return toolStrip.Height;
			}
			else
			{
				lvh = 0;
				return CalcHeight(out lvh);
			}
		}


		/// <summary>
		/// During an update only the requested state is kept. Otherwise it returns early when
		/// nothing changes unless force is set. Collapsing drops the border and shows the expand
		/// image; expanding shows the contract image and adds a single border only when ShowBorder
		/// is on.
		/// </summary>
		internal void SetState(bool Expanded, bool force)
		{
			if (!_canUpdate)
			{
				_deferredVisibility = Expanded;
				return;
			}
			if (listView.Visible == Expanded && !force)
			{
				return;
			}
			if (!Expanded)
			{
				listView.Visible = false;
				expander.Image = imageList.Images[0];
				BorderStyle = BorderStyle.None;
			}
			else
			{
				expander.Image = imageList.Images[1];
				listView.Visible = true;
				if (_showBorder)
				{
					BorderStyle = BorderStyle.FixedSingle;
				}
			}
			SetHeights(Expanded);
			if (_expandedChanged != null)
			{
				_expandedChanged(this);
			}
		}

		/// <summary>
		/// Recomputes the height for the current state after rows or columns change.
		/// </summary>
		internal void ResizeToFit()
		{
			SetHeights(Expanded);
		}

		/// <summary>
		/// Sets all three drop surfaces, so drags over the header, the list or the control body
		/// reach the drag handlers.
		/// </summary>
		internal void AllowDrop(bool allow)
		{
			toolStrip.AllowDrop = allow;
			listView.AllowDrop = allow;
			base.AllowDrop = allow;
		}

		internal delegate void RefreshCompleteNotification(PortGroup group, ObjectBase obj);
		internal event RefreshCompleteNotification RefreshComplete
		{
			add
			{
				_refreshComplete +=value;
			}
			remove
			{
				_refreshComplete-=value;
			}
		}

		/// <summary>
		/// Updates the object's row from its WmiState when present, refreshes the object's display
		/// only when it is the selected one, and raises RefreshComplete even if no row was found.
		/// </summary>
		internal virtual void ItemUpdated(PortGroup pg, ObjectBase ob)
		{
			ListViewItem lvi = listView.Find(ob);
			if (lvi != null)
			{
				listView.UpdateItem(lvi, ob.WmiState);
			}
			ObjectBase selected = SelectedObject;
			if (selected != null && object.Equals(selected, ob))
			{
				ob.UpdateDisplay();
			}

			if (_refreshComplete != null)
			{
				_refreshComplete(pg, ob);
			}
		}

		private delegate bool ContainsGroupHandler (PortGroup pg);
		/// <summary>
		/// Marshals to the UI thread and returns the result; matches when a row's wrapper group
		/// compares equal with == to pg.
		/// </summary>
		internal bool ContainsGroup(PortGroup pg)
		{
			if (this.InvokeRequired)
			{
				ContainsGroupHandler ev = new ContainsGroupHandler(ContainsGroup);
				return (bool)this.Invoke(ev, new object[] { pg });
			}
			foreach (ListViewItem item in listView.Items)
			{
				ObjectWrapper ow = (ObjectWrapper)item.Tag;
				if (pg == ow.Group)
				{
					return true;
				}
			}
			return false;
		}

		private delegate bool ContainsVLANHandler (Vlan vl);
		/// <summary>
		/// Only rows holding a Vlan can match, compared with ==.
		/// </summary>
		internal bool ContainsVLAN(Vlan vl)
		{
			if (this.InvokeRequired)
			{
				ContainsVLANHandler ev = new ContainsVLANHandler(ContainsVLAN);
				return (bool)this.Invoke(ev, new object[] { vl });
			}
			foreach (ListViewItem item in listView.Items)
			{
				ObjectWrapper ow = (ObjectWrapper)item.Tag;
				if (ow.Item is Vlan && (Vlan)ow.Item == vl)
				{
					return true;
				}
			}
			return false;
		}

		private delegate bool ContainsPortHandler (PhysicalPort vl);
		/// <summary>
		/// Only physical ports compare, and only when both have the same ThirdParty flag:
		/// third-party ports match on Key via CompareTo, others on PortId, so a third-party and a
		/// local port never match.
		/// </summary>
		internal bool ContainsPort(PhysicalPort pp)
		{
			if (this.InvokeRequired)
			{
				ContainsPortHandler ev = new ContainsPortHandler(ContainsPort);
				return (bool)this.Invoke(ev, new object[] { pp });
			}
			foreach (ListViewItem item in listView.Items)
			{
				ObjectWrapper ow = (ObjectWrapper)item.Tag;
				if (ow.Item is PhysicalPort)
				{
					PhysicalPort lp = (PhysicalPort)ow.Item;

					if (pp.ThirdParty == lp.ThirdParty)
					{
						if (pp.ThirdParty)
						{
							if (pp.Key.CompareTo(lp.Key) == 0)
							{
								return true;
							}
						}
						else
						{
							if (pp.PortId == lp.PortId)
							{
								return true;
							}
						}
					}

				}
			}
			return false;
		}

		/// <summary>
		/// Border term only when ShowBorder is on and depends on the list's own border style, which
		/// starts as None. In details view it adds the column-header height and a horizontal
		/// scrollbar when columns are at least as wide as the control. Rows use the first row's
		/// height times the count, e.g. header 20, row 17, 5 rows gives 20 + 85 = 105.
		/// </summary>
		private int ListViewHeight()
		{
			int items = this.listView.Items.Count;
			int cheight = 0;
			int theight = 0;
			if (ShowBorder)
			{
				switch (this.listView.BorderStyle)
				{
					case System.Windows.Forms.BorderStyle.FixedSingle:
						theight = 2 * System.Windows.Forms.SystemInformation.FixedFrameBorderSize.Height;
						break;
					case System.Windows.Forms.BorderStyle.Fixed3D:
						theight = (2 * System.Windows.Forms.SystemInformation.Border3DSize.Height);
						break;
				}
			}

			if (listView.View == System.Windows.Forms.View.Details)
			{
				theight += listView.GetColumnHeaderHeight();
				if (_columnWidth >= this.ClientRectangle.Width)
				{
					theight += System.Windows.Forms.SystemInformation.HorizontalScrollBarHeight;
				}
			}

			if (items > 0)
			{
				System.Drawing.Rectangle r = listView.GetItemRect(0);
				cheight = r.Height * items;
			}
			return theight + cheight;
		}

		/// <summary>
		/// lvh receives the list height; the result adds the control's own frame when it has a
		/// single border and the header height, e.g. 105 + 2 × frame + 22.
		/// </summary>
		private int CalcHeight(out int lvh)
		{
			int cbh = 0;
			lvh = this.ListViewHeight();
			if (this.BorderStyle == BorderStyle.FixedSingle)
			{
				cbh = System.Windows.Forms.SystemInformation.FixedFrameBorderSize.Height * 2;
			}
			return lvh + cbh + toolStrip.Height;

		}

		/// <summary>
		/// Does nothing during an update; expanded sets both the list height and the control
		/// height, collapsed leaves only the header.
		/// </summary>
		protected void SetHeights(bool _visible)
		{
			if (!this._canUpdate)
			{
				return;
			}
			if (_visible)
			{
				int lvh = 0;
				int cbh = CalcHeight(out lvh);
				this.listView.Height = lvh;
				this.Height = cbh;
			}
			else
			{
				this.Height = toolStrip.Height;
			}
		}

		/// <summary>
		/// Draws a selection frame inset 2 pixels inside the caption while the heading has focus.
		/// </summary>
		private void toolStrip_Paint(object sender, PaintEventArgs e)
		{
			if (_focussed)
			{
				Rectangle r = groupName.ContentRectangle;
				r.Inflate(new Size(-2, -2));
				System.Windows.Forms.ControlPaint.DrawSelectionFrame(e.Graphics, true, groupName.ContentRectangle, r, groupName.BackColor);
			}
		}

		/// <summary>
		/// Wraps the object with its own group, then selects only the new row, which raises
		/// Selection.
		/// </summary>
		private void AddItem(ObjectBase ob)
		{
			ListViewItem lvi;

			lvi = listView.AddItem(ob, new ObjectWrapper(ob.Group, ob));

			SetHeights(listView.Visible);
			listView.SelectedItems.Clear();
			lvi.Selected = true;
		}

		private void RemoveItem(ListViewItem lvi)
		{
			listView.Items.Remove(lvi);
			SetHeights(listView.Visible);
		}

		/// <summary>
		/// Removes only the first row whose object matches.
		/// </summary>
		private void RemoveItem(ObjectBase ob)
		{
			for (int i = 0; i < listView.Items.Count; i++)
			{
				if (object.Equals(((ObjectWrapper)listView.Items[i].Tag).Item, ob))
				{
					RemoveItem(listView.Items[i]);
					return;
				}
			}
		}

		private void listView_ItemRemoved(SamListView sender, bool lastItem)
		{
			if (_itemRemoved != null)
			{
				_itemRemoved(this, lastItem);
			}
		}

		/// <summary>
		/// Repins the header and list to the top, then rechecks whether the columns still fit.
		/// </summary>
		private void MyExpando_SizeChanged(object sender, EventArgs e)
		{
			this.toolStrip.Location = new System.Drawing.Point(0, 0);
			this.toolStrip.Width = this.ClientRectangle.Width;
			this.listView.Location = new System.Drawing.Point(0, this.toolStrip.Height);
			this.HandleSizeChanges();
		}

		private void expander_Click(object sender, EventArgs e)
		{
			SetState(!listView.Visible, false);
		}

		/// <summary>
		/// Recomputes heights only when the fit state flips, e.g. columns totalling 400 in a
		/// 398-wide list switch to overflowing and add scrollbar height; exact equality changes
		/// nothing.
		/// </summary>
		private void HandleSizeChanges()
		{
			if (_columnWidth > listView.ClientRectangle.Width && _columnsFit)
			{
				_columnsFit = false;
				SetHeights(listView.Visible);
			}
			else if (_columnWidth < listView.ClientRectangle.Width && !_columnsFit)
			{
				_columnsFit = true;
				SetHeights(listView.Visible);
			}
		}

		/// <summary>
		/// Resums all columns rather than adjusting by the changed one, then reports overflow
		/// against the list's client width.
		/// </summary>
		private void listView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
		{
			ListView lv = (ListView)sender;
			Expando.ColumnSizeArgs cse;

			this._columnWidth = 0;
			foreach (ColumnHeader ch in lv.Columns)
			{
				_columnWidth += ch.Width;
			}

			HandleSizeChanges();
			cse = new Expando.ColumnSizeArgs(_columnWidth > lv.ClientRectangle.Width, e.ColumnIndex);
			OnColumnSize(cse);

		}

		private void listView_ItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
		{
			if (this._selection != null)
			{
				MyExpandoListSelectionEventArgs args = new MyExpandoListSelectionEventArgs((ListView)sender, e);
				_selection(this, args);
			}
		}

		private void listView_ColumnClick(object sender, ColumnClickEventArgs e)
		{
			// Determine if clicked column is already the column that is being sorted.
			if (e.Column == _lvcs.SortColumn)
			{
				// Reverse the current sort direction for this column.
				if (_lvcs.Order == SortOrder.Ascending)
				{
					_lvcs.Order = SortOrder.Descending;
				}
				else
				{
					_lvcs.Order = SortOrder.Ascending;
				}
			}
			else
			{
				// Set the column number that is to be sorted; default to ascending.
				_lvcs.SortColumn = e.Column;
				_lvcs.Order = SortOrder.Ascending;
			}

			// Perform the sort with these new sort options.
			this.listView.Sort();
		}

		/// <summary>
		/// The details button counts only while visible; hidden items can keep stale bounds.
		/// </summary>
		private bool IsInButtons (Point loc)
		{
			if (detailsButton.Visible)
			{
				if (expander.Bounds.Contains(loc) || detailsButton.Bounds.Contains (loc))
				{
					return true;
				}
			}
			else if (expander.Bounds.Contains(loc))
			{
				return true;
			}
			return false;
		}

		private void toolStrip_MouseClick(object sender, MouseEventArgs e)
		{
			// Clicks on the expand or details buttons already have their own handlers, so they are
			// not also reported as heading clicks.
			if (IsInButtons(e.Location))
			{
				return;
			}

			if (_headingClicked != null)
			{
				_headingClicked(this, e);
			}
		}

		private void listView_MouseClick(object sender, MouseEventArgs e)
		{
			if (_listMouseClick != null)
			{
				_listMouseClick(this, e);
			}
		}

		protected void OnColumnSize(Expando.ColumnSizeArgs e)
		{
			if (_columnSize != null)
			{
				_columnSize(this, e);
			}
		}

		/// <summary>
		/// While the header has focus the caption holds the original colour; otherwise each tick
		/// swaps between original and highlight.
		/// </summary>
		private void flashTimer_Tick(object sender, EventArgs e)
		{
			if (toolStrip.Focused)
			{
				groupName.ForeColor = _originalTextColor;
			}
			else if (groupName.ForeColor == _originalTextColor)
			{
				groupName.ForeColor = _highlightTextColor;
			}
			else
			{
				groupName.ForeColor = _originalTextColor;
			}
			groupName.Invalidate();
		}

		private void detailsButton_Click(object sender, EventArgs e)
		{
			if (_showDetails != null)
			{
				MouseEventArgs mea = new MouseEventArgs(MouseButtons.Left,1,0,0,0);
				_showDetails(this, mea);
			}
		}

		/// <summary>
		/// Stops any pending auto-expand and ignores data that is not a list row. An AdapterExpando
		/// takes a dropped port by clearing its group instead of adding a row; other instances add
		/// the wrapped object as a new selected row.
		/// </summary>
		private void DoDragComplete(DragEventArgs e)
		{
			expandTimer.Stop();
			if (!e.Data.GetDataPresent(typeof(ListViewItem)))
			{
				return;
			}

			if (_dragPreComplete != null)
			{
				_dragPreComplete(this, e);
			}

			ListViewItem li = ((ListViewItem)e.Data.GetData(typeof(ListViewItem)));

			if (this is AdapterExpando)
			{
				((PhysicalPort)((ObjectWrapper)li.Tag).Item).Group = null;
			}
			else
			{
				AddItem(((ObjectWrapper)li.Tag).Item);
			}

			listView.Focus();
		}

		/// <summary>
		/// Decides the effect in order: an AdapterExpando accepts only ports whose group is a team,
		/// a VlanExpando accepts nothing, a row already here is refused, then DragPermitted
		/// decides, else the allowed effect. Only header entries start the auto-expand timer, and
		/// only for an accepted drag over a collapsed panel.
		/// </summary>
		private void DoDragEnter(DragEventArgs e, bool timer)
		{
			if (!e.Data.GetDataPresent(typeof(ListViewItem)))
			{
				return;
			}

			ListViewItem lvi = ((ListViewItem)e.Data.GetData(typeof(ListViewItem)));
			ObjectWrapper ow = lvi.Tag as ObjectWrapper;
			ObjectBase ob = ow.Item;

			if (this is AdapterExpando)
			{
				if (ob is PhysicalPort)
				{
					PhysicalPort lp = (PhysicalPort)ob;
					if (lp.Group.IsTeam)
					{
						e.Effect = e.AllowedEffect;
					}
					else
					{
						e.Effect = DragDropEffects.None;
					}
				}
				else
				{
					e.Effect = DragDropEffects.None;
				}
			}
			else if (this is VlanExpando)
			{
				e.Effect = DragDropEffects.None;
			}
			else if (listView.Items.Contains(lvi))
			{
				e.Effect = DragDropEffects.None;
			}
			else if (_dragPermitted != null)
			{
				e.Effect = _dragPermitted(this, e);
			}
			else
			{
				e.Effect = e.AllowedEffect;
			}

			if (e.Effect != DragDropEffects.None && !listView.Visible)
			{
				if (timer)
				{
					expandTimer.Start();
				}
			}
		}

		private void toolStrip_DragEnter(object sender, DragEventArgs e)
		{
			DoDragEnter(e, true);
		}

		private void toolStrip_DragLeave(object sender, EventArgs e)
		{
			expandTimer.Stop();
		}

		private void toolStrip_DragDrop(object sender, DragEventArgs e)
		{
			DoDragComplete(e);
		}

		private void MyExpando_DragEnter(object sender, DragEventArgs e)
		{
			DoDragEnter(e, false);
		}

		private void MyExpando_DragDrop(object sender, DragEventArgs e)
		{
			DoDragComplete(e);
		}

		private void listView_DragEnter(object sender, DragEventArgs e)
		{
			DoDragEnter(e, false);
		}

		private void listView_DragDrop(object sender, DragEventArgs e)
		{
			DoDragComplete(e);
		}

		/// <summary>
		/// Uses the first selected row, since only one can be selected. Only non-third-party
		/// physical ports can be dragged: as Move from ordinary instances, and as Copy from an
		/// AdapterExpando only when the port's group is not a team.
		/// </summary>
		private void listView_ItemDrag(object sender, ItemDragEventArgs e)
		{
			ListViewItem lvi = this.listView.SelectedItems[0];

			DragDropEffects allowed = DragDropEffects.None;
			expandTimer.Stop();

			// Can move physical ports to other containers - but not other types of belonging.
			if (lvi.Tag is ObjectWrapper && ((ObjectWrapper)lvi.Tag).Item is PhysicalPort && (!((PhysicalPort)((ObjectWrapper)lvi.Tag).Item).ThirdParty))
			{
				if (GetType() != typeof(AdapterExpando))
				{
					allowed = DragDropEffects.Move;
				}
				else
				{
					if (!((PhysicalPort)((ObjectWrapper)lvi.Tag).Item).Group.IsTeam)
					{
						allowed = DragDropEffects.Copy;
					}
				}
			}

			// Blocks until the drop ends; on success the source removes its row, except an
			// AdapterExpando, and reports whether the list is now empty.
			DragDropEffects effect = this.DoDragDrop(lvi, allowed);
			if (effect == DragDropEffects.None)
			{
				return;
			}
			else
			{
				if (this is AdapterExpando)
				{
					return;
				}
				RemoveItem(lvi);
				if (_itemRemoved != null)
				{
					_itemRemoved(this, (listView.Items.Count == 0));
				}
			}
		}

		/// <summary>
		/// Stopping first makes the timer fire once per drag hover; it expands only if the panel is
		/// still collapsed.
		/// </summary>
		private void expandTimer_Tick(object sender, EventArgs e)
		{
			expandTimer.Stop();
			if (!listView.Visible)
			{
				SetState(true, false);
			}
		}
	}
}
