using System;
using System.ComponentModel;
using System.Windows.Forms;
using Velnedor.Utils;

namespace Velnedor.Sam
{
	using Win32 = Velnedor.Utils.Win32;

	internal class SamListView : ListView
	{
		// Constants that we need in the class 
		private const uint WM_PARENTNOTIFY = 0x0210;
		private const uint WM_RBUTTONDOWN = 0x0204;
		private const uint WM_ERASEBKGND = 0x14;

		#region Constructor
		/// <summary>
		/// Constructor for the class
		/// </summary>
		internal SamListView()
		{
			// Required for Windows Form Designer support
			InitializeComponent();

			this.SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
			this.SetStyle(ControlStyles.EnableNotifyMessage, true);
		}
		#endregion

		#region Native helpers
		private uint LoWord(IntPtr v)
		{
			// The mask keeps the low 16 bits, so 0x00C80064 gives 0x64 (100).
			return (uint)(v.ToInt32() & 0x0000FFFF);
		}

		private uint HiWord(IntPtr v)
		{
			// The mask keeps the high 16 bits and the shift brings them down, so 0x00C80064 gives
			// 0xC8 (200).
			return ((uint)(v.ToInt32() & 0xFFFF0000)) >> 16;
		}

		#endregion Native helpers

		#region Header formatting wrapper class
		internal class HeaderInit
		{
			private string _resName;
			private ObjectBase.Index _keyName;
			private bool _visible;
			private HorizontalAlignment _align;
			private int _width;

			internal HeaderInit(string r, HorizontalAlignment ha, ObjectBase.Index k, bool v, int w)
			{
				_resName = r; _align = ha; _keyName = k; _visible = v; _width = w;
			}
			internal VisibleHeader CreateVisibleHeader(bool fix)
			{
				ColumnHeader hdr = new ColumnHeader();
				hdr.Text = _resName;
				hdr.TextAlign = _align;
				hdr.Width = _width;
				return new VisibleHeader(hdr, _keyName, _visible, fix);
			}
		}
		#endregion Header formatting wrapper class

		#region Control Headers

		private Sam.VisibleHeader[] headers;

		private void CreateSubItems(ListViewItem lvi)
		{
			/* We may have rebuilt the column headers, so we extend the ListViewItem */
			if (headers == null)
			{
				throw new NullReferenceException("Please create some headers first");
			}

			foreach (Sam.VisibleHeader header in headers)
			{
				if (header.Fixed == false && header.Visible == true)
				{
					// Subitems are appended in header order, so their positions line up with the
					// installed columns only while headers and Columns stay in step.
					lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, (((ObjectWrapper)lvi.Tag).Item[header.Key])));
				}
			}
		}

		private void UpdateSubItems(ListViewItem lvi)
		{
			/* Remove all bar the item text */
			while (lvi.SubItems.Count > 1)
			{
				lvi.SubItems.RemoveAt(1);
			}
			CreateSubItems(lvi);
		}

		private bool IsInItem(int x, int y)
		{
			foreach (ListViewItem lvi in this.Items)
			{
				if (x >= lvi.Bounds.Left &&
					x < lvi.Bounds.Right &&
					y >= lvi.Bounds.Top &&
					y < lvi.Bounds.Bottom)
				{
					return true;
				}
			}
			return false;
		}
		#endregion Control Headers

		#region Flicker reduction code
		// Needed for flicker reduction
		protected override void OnNotifyMessage(Message m)
		{
			// Dropping the background erase message means the double-buffered paint draws the
			// whole area at once, which is the flicker saving.
			if (m.Msg != WM_ERASEBKGND) base.OnNotifyMessage(m);
		}
		#endregion Flicker reduction code

		#region WndProc (RMB, header changes)
		protected override void WndProc(ref Message m)
		{
			// Only a right button press in Details view that lands outside every row opens the
			// column menu; a press on a row, or any other message, falls through to the base
			// handler.
			if (!this.Disposing &&
				this.View == System.Windows.Forms.View.Details &&
				m.Msg == WM_PARENTNOTIFY &&
				LoWord(m.WParam) == WM_RBUTTONDOWN)
			{
				// The notify LParam carries the click point in this control's client coordinates,
				// x in the low word and y in the high word, so it is passed straight to the hit
				// test and to the menu.
				int x = (int)LoWord(m.LParam),
					y = (int)HiWord(m.LParam);

				if (IsInItem(x, y) == false)
				{
					// Our 'menu', which will allow us to change the display options to be
					// shown. A right-click on a different view will give a different menu!
					// People expect to be able to change the heading formats...

					columnMenuStrip.Show(this, x, y);

					/* Click not on an item so return without passing it along */
					return;
				}
			}
			/* Default pass the message on to the control parent */
			base.WndProc(ref m);
		}

		private void menuManageColumns_Click(object sender, System.EventArgs e)
		{
			if (headers == null) return;

			// Dependent on the current context, we need to 'munge' the Column header
			// format. To do this, we would usually create a new window dialog; however,
			// given the number of such things we display (and the similarity of the
			// operations), we simply pass the client back to the appropriate 'munging'
			// window.
			using (ColumnManager h = new ColumnManager(this, headers))
			{
				DialogResult dr = h.ShowDialog();
				if (dr == DialogResult.OK)
				{
					/* Dialog for column header modification was closed, updated data, etc. */
					this.BeginUpdate();
					// We only update the visible stuff!
					foreach (ListViewItem lvi in this.Items)
					{
						// Subitems are rebuilt from the wrapper so that every row matches the
						// header visibility just chosen in the dialog.
						UpdateSubItems(lvi);
					}
					int i=0, j=0;
					for (; i< headers.Length; i++)
					{
						if (headers[i].Visible == true)
						{
							// j is the column index of this visible header, counted from 1, so the
							// first visible header is never auto-resized here.
							j++; /* Skips the first pass */
							if (headers[i].Updated == true)
							{
								/* Property has changed, immediately visible column that has gone, we
								 * may well need to drag the adjacent fields to a new width? */
								if (Columns.Count > j)
								{
									AutoResizeColumn(j, ColumnHeaderAutoResizeStyle.HeaderSize);
								}
							}
						}
					}
					this.EndUpdate();
				}
			}
		}
		#endregion WndProc (RMB, header changes)

		#region Control specific
		private void ValidateHeaderIdx(int idx)
		{
			if (headers == null)
			{
				throw new InvalidOperationException("We don't have any headers!");
			}
			// Only the upper bound is checked; a negative index reaches the array and throws
			// IndexOutOfRangeException there.
			if (idx >= headers.Length)
			{
				throw new ArgumentOutOfRangeException(
					String.Format("We only have {0} headers, you asked for zero-based index {1}",
					headers.Length, idx)
					);
			}
		}

		private System.Windows.Forms.ContextMenuStrip columnMenuStrip;
		private System.Windows.Forms.ToolStripMenuItem menuManageColumns;
		#endregion


		#region Private data

		/* Private data items */
		private bool noImages;
		private System.Windows.Forms.ImageList smallImages;
		#endregion Private data

		#region Publicly visible API

		public bool NoImages
		{
			get
			{
				return noImages;
			}
			set
			{
				noImages = value;
				if (noImages)
				{
					// Clearing SmallImageList hides the icons while smallImages is kept, so
					// setting the property back to false restores them.
					this.SmallImageList = null;
				}
				else
				{
					this.SmallImageList = smallImages;
				}
			}
		}

		internal bool HeaderVisible(int idx)
		{
			ValidateHeaderIdx(idx);
			return headers[idx].Visible;
		}
		internal int HeaderWidth(int idx)
		{
			ValidateHeaderIdx(idx);
			return headers[idx].Header.Width;
		}

		/* Event to listen to to discover when number of items determines we need to toggle state */
		internal delegate void ItemRemovedDelegate(SamListView sender, bool lastItem);
		private ItemRemovedDelegate itemRemoved;
		internal event ItemRemovedDelegate ItemRemoved
		{
			// Synchronized accessors lock the instance, so handlers can be added and removed from
			// several threads.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add { itemRemoved += value; }
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove { itemRemoved -= value; }
		}

		#endregion Publicly visible API

		#region Column Management Helper Functions

		/// <summary>
		/// Creates the headers as supplied
		/// </summary>
		/// <param name="hi"></param>
		private void CreateColumnHeaders(HeaderInit[] hi)
		{
			headers = new VisibleHeader[hi.Length];
			for (int i = 0; i < hi.Length; i++)
			{
				// Only the first header is fixed; CreateSubItems skips it because its value is the
				// item text, not a subitem.
				headers[i] = hi[i].CreateVisibleHeader(i == 0);
			}
		}

		private void InstallColumnHeaders()
		{
			if (headers == null)
			{
				throw new NullReferenceException("Create some headers first!");
			}
			int i = 0;
			int j = 0;
			for (; i < headers.Length; i++)
			{
				if (headers[i].Visible)
				{
					// SubItemIndex counts only visible headers, so with headers A (visible), B
					// (hidden), C (visible) A gets 0, B gets -1 and C gets 1; UpdateItem indexes
					// SubItems with it.
					headers[i].SubItemIndex = j; /* Due to not showing 'primary field' */
					Columns.Insert(j++, headers[i].Header);
				}
				else
				{
					headers[i].SubItemIndex = -1; /* No need to show anything... */
				}
			}
		}

		/// <summary>
		/// Combination of header creation and insertion
		/// </summary>
		/// <param name="hi"></param>
		internal void InstallColumnHeaders(HeaderInit[] hi)
		{
			this.CreateColumnHeaders(hi);
			this.InstallColumnHeaders();
		}

		internal int GetColumnHeaderHeight()
		{
			if (View != System.Windows.Forms.View.Details)
			{
				return 0;
			}

			IntPtr hWnd, hHdr;
			Win32.POINT p;
			Win32.RECT r;

			r = new Win32.RECT();
			p.x = p.y = 0;
			hWnd = this.Handle;

			// According to documentation Horizontal Listview header height == Vertical Position
			hHdr = Win32.ChildWindowFromPoint(hWnd, p);

			if (Win32.GetWindowRect(hHdr, ref r))
			{
				// Header windows have an 'interior' vertical height of zero, so whole result is border!
				return (r.bottom - r.top);
			}
			/* Failed to establish height of header */
			return SystemInformation.CaptionHeight;
		}

		#endregion

		#region Helper Delegates
		private delegate ListViewItem AddItemHandler(ObjectBase ob, ObjectWrapper tag);
		private delegate bool RemoveItemHandler(ObjectBase ob);
		private delegate void DeleteAllHandler();
		private delegate ListViewItem FindHandler(ObjectBase ob);
		private delegate int FindAtHandler(ObjectBase ob);
		#endregion

		#region Control Functionality
		/// <summary>
		/// Adds an object to the listview, and can return the list item
		/// </summary>
		/// <param name="ob">Object to add to list</param>
		/// <param name="tag">Objectwrapper for the internal state</param>
		/// <returns></returns>
		internal ListViewItem AddItem(ObjectBase ob, ObjectWrapper tag)
		{
			if (this.InvokeRequired)
			{
				// Invoke blocks until the UI thread has added the row, so the caller gets the real
				// item back.
				return (ListViewItem)this.Invoke(new AddItemHandler(this.AddItem), new object[] { ob, tag });
			}

			/* Create the list item in as minimal a form as possible */
			ListViewItem lvi = new ListViewItem(ob.Name);

			/* And give it some state that we can use to navigate sensibly */
			lvi.Tag = tag;

			/* Set up and add subitems to the item */
			this.CreateSubItems(lvi);

			/* Add the item! */
			this.Items.Add(lvi);

			/* Set image index */
			lvi.ImageIndex = (ob is PhysicalPort) ? 0 : 1;

			/* And return the element so that we can determine it's position */
			return (lvi);
		}

		internal bool RemoveItem(ObjectBase ob)
		{
			if (this.InvokeRequired)
			{
				return (bool)this.Invoke(new RemoveItemHandler(this.RemoveItem), new object[] { ob });
			}

			ListViewItem lvi = this.Find(ob);
			if (lvi != null)
			{
				// This overload has no thread check, so it must run on the UI thread; the call
				// above has already marshalled there.
				RemoveItem(lvi);
				return (true);
			}
			return (false);
		}

		internal void RemoveItem(ListViewItem lvi)
		{
			// The tag is cleared first so that a row left behind by a failed remove no longer
			// points at its wrapper.
			lvi.Tag = null;
			try
			{
				this.Items.Remove(lvi);
			}
			catch (ArgumentException)
			{
				/* Sometimes we get phantom remove commands - for example when
				 * device is removed, a notification about queues attempts to
				 * be sent...
				 */
			}

			if (itemRemoved != null)
			{
				// lastItem is true only when the list is empty after the remove, letting listeners
				// switch state on the final row.
				itemRemoved(this, this.Items.Count == 0);
			}
		}

		internal void DeleteAll()
		{
			// Only read/write the state on the UI thread
			if (this.InvokeRequired)
			{
				this.Invoke(new DeleteAllHandler(this.DeleteAll));
			}
			else
			{
				// Tags are cleared before Clear so no removed row still refers to its wrapper; no
				// ItemRemoved event is raised here.
				for (int i = 0; i < this.Items.Count; i++)
				{
					ListViewItem lvi = this.Items[i];
					ObjectWrapper os = (ObjectWrapper)lvi.Tag;
					lvi.Tag = null;
				}
				this.Items.Clear();
			}
		}

		/// <summary>
		/// Find an object in the listview and ensure it is unique in the listview
		/// </summary>
		/// <param name="ob">Unique object to find</param>
		/// <returns>ListViewItem</returns>
		internal ListViewItem Find(ObjectBase ob)
		{
			// The null check runs before marshalling, so a null argument throws on the calling
			// thread.
			if (ob == null) throw new ArgumentNullException("ob");

			// Only read/write the state on the UI thread
			if (this.InvokeRequired)
			{
				return (ListViewItem)this.Invoke(new FindHandler(this.Find), new object[] { ob });
			}

			/* Make an array of possible items */
			ListViewItem[] a = new ListViewItem[this.Items.Count];

			int i = 0;
			foreach (ListViewItem lvi in this.Items)
			{
				ObjectWrapper tag = (ObjectWrapper)lvi.Tag;
				// Every row must carry an ObjectWrapper tag; a row with a null tag throws here.
				if (tag.Item.Key.CompareTo(ob.Key) == 0)
				{
					a[i++] = lvi;
				}
			}
			if (i == 0)
			{
				/* Not found this key */
				return (null);
			}
			if (i > 1)
			{
				/* If more than one element found... */
				throw new InvalidProgramException(
					String.Format(
					"Non-unique key \"{0}\" for obj \"{1}\"",
					(ob.Key.Length == 0 ? "<empty string>" : ob.Key),
					ob.Name));
			}
			return (a[0]);

		}

		internal int FindAt(ObjectBase ob)
		{
			if (ob == null) throw new ArgumentNullException("ob");

			// Only read/write the state on the UI thread
			if (this.InvokeRequired)
			{
				return (int)this.Invoke(new FindAtHandler(this.FindAt), new object[] { ob });
			}

			/* Make an array of possible items */
			int[] p = new int[this.Items.Count];

			int i = 0;
			// An index loop is used rather than foreach because the position of the match is the
			// result.
			for (int j = 0; j < this.Items.Count; j++)
			{
				ListViewItem lvi = this.Items[j];
				ObjectWrapper tag = (ObjectWrapper)lvi.Tag;
				if (tag.Item.Key.CompareTo(ob.Key) == 0)
				{
					p[i++] = j;
				}
			}
			if (i == 0)
			{
				/* Not found this key */
				return (-1);
			}
			if (i > 1)
			{
				/* If more than one element found... */
				throw new InvalidProgramException("Non-unique key " + ob.Name + " error");
			}
			return (p[0]);
		}

		internal bool Select(ObjectBase ob)
		{
			if (ob == null) throw new ArgumentNullException("ob");

			// Only read/write the state on the UI thread
			if (this.InvokeRequired)
			{
				return (bool)this.Invoke(new RemoveItemHandler(this.Select), new object[] { ob });
			}

			ListViewItem lvi = this.Find(ob);
			if (lvi != null)
			{
				lvi.Selected = true;
				return (true);
			}
			return (false);
		}

		/// <summary>
		/// Update the subtext of the given listview item
		/// </summary>
		/// <param name="lvi">Listviewitem to update</param>
		/// <param name="state">Which object state it expects to be in</param>
		internal void UpdateItem(System.Windows.Forms.ListViewItem lvi, ObjectState.State state)
		{
			/* We may have rebuilt the column headers, so we extend the ListViewItem */
			if (headers == null)
			{
				throw new NullReferenceException("Please create some headers first");
			}

			foreach (VisibleHeader header in headers)
			{
				if (header.Visible)
				{
					ObjectWrapper os = (ObjectWrapper)lvi.Tag;
					// The text is written only when it differs, so unchanged cells cause no
					// redraw.
					if (lvi.SubItems[header.SubItemIndex].Text.CompareTo(os.Item[header.Key]) != 0)
					{
						lvi.SubItems[header.SubItemIndex].Text = os.Item[header.Key];
					}
				}
			}
		}
		#endregion Control Functionality
		#region Clean up any resources being used.

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				/* Can't do this in collector as it happens after the fields have been
				 *  finalised, so we would get a nice assertion in ListViewNative at teardown */
				foreach (ListViewItem lvi in Items)
				{
					lvi.Tag = null;
				}
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SamListView));
			this.columnMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.menuManageColumns = new System.Windows.Forms.ToolStripMenuItem();
			this.smallImages = new System.Windows.Forms.ImageList(this.components);
			this.columnMenuStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// columnMenuStrip
			// 
			this.columnMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuManageColumns});
			this.columnMenuStrip.Name = "columnMenuStrip";
			this.columnMenuStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.columnMenuStrip.ShowImageMargin = false;
			this.columnMenuStrip.Size = new System.Drawing.Size(142, 26);
			// 
			// menuManageColumns
			// 
			this.menuManageColumns.Name = "menuManageColumns";
			this.menuManageColumns.Size = new System.Drawing.Size(141, 22);
			this.menuManageColumns.Text = "Manage Columns";
			this.menuManageColumns.Click += new System.EventHandler(this.menuManageColumns_Click);
			// 
			// smallImages
			// 
			this.smallImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImages.ImageStream")));
			this.smallImages.TransparentColor = System.Drawing.Color.Magenta;
			this.smallImages.Images.SetKeyName(0, "nic.bmp");
			this.smallImages.Images.SetKeyName(1, "vlan.bmp");
			this.smallImages.Images.SetKeyName(2, "team.bmp");
			this.smallImages.Images.SetKeyName(3, "nic.bmp");
			this.smallImages.Images.SetKeyName(4, "vlan_cr.bmp");
			this.smallImages.Images.SetKeyName(5, "vlan_del.bmp");
			this.smallImages.Images.SetKeyName(6, "vlan_ed.bmp");
			this.smallImages.Images.SetKeyName(7, "team_cr.bmp");
			this.smallImages.Images.SetKeyName(8, "team_del.bmp");
			this.smallImages.Images.SetKeyName(9, "team_ed.bmp");
			this.smallImages.Images.SetKeyName(10, "nic_del.bmp");
			this.smallImages.Images.SetKeyName(11, "Connect.bmp");
			this.smallImages.Images.SetKeyName(12, "EditConfig.bmp");
			this.smallImages.Images.SetKeyName(13, "Rescan.bmp");
			this.smallImages.Images.SetKeyName(14, "Reset.bmp");
			this.smallImages.Images.SetKeyName(15, "eventlog.bmp");
			this.smallImages.Images.SetKeyName(16, "page.bmp");
			this.smallImages.Images.SetKeyName(17, "query.bmp");
			this.smallImages.Images.SetKeyName(18, "Blank.bmp");
			this.smallImages.Images.SetKeyName(19, "Blank.bmp");
			this.smallImages.Images.SetKeyName(20, "Blank.bmp");
			this.smallImages.Images.SetKeyName(21, "ok16.bmp");
			this.smallImages.Images.SetKeyName(22, "stop16.bmp");
			this.smallImages.Images.SetKeyName(23, "unknown16.bmp");
			this.smallImages.Images.SetKeyName(24, "unknown16.bmp");
			this.smallImages.Images.SetKeyName(25, "unknown16.bmp");
			this.smallImages.Images.SetKeyName(26, "exclaim16.bmp");
			this.smallImages.Images.SetKeyName(27, "down16.bmp");
			this.SmallImageList = this.smallImages;
			this.columnMenuStrip.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
    }
}
