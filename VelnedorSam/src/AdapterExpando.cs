/*
 * Shows network adapter ports in a collapsible panel's list view, with one row per PhysicalPort
 * whose Tag is an ObjectWrapper pairing the port with its PortGroup. Construction runs the
 * designer setup and then Init, which builds seven columns from the saved settings. Dispose writes
 * the expanded state and the column visibility and widths back. The add, delete and swap members
 * re-invoke themselves on the UI thread when called from another thread, then change the list and
 * re-sort or resize it. GetPorts filters the current rows by each port's ThirdParty flag.
 */
namespace Velnedor.Sam
{
using System.Diagnostics;
using System.Windows.Forms;

	internal class AdapterExpando : Expando
	{
		/// <summary>
		/// Delegate types matching the public members' signatures, so each member can pass itself
		/// to Control.Invoke and rerun on the UI thread.
		/// </summary>
		private delegate void AddGroupHandler(PortGroup pg);
		private delegate void AddPortHandler(PortGroup pg, PhysicalPort pp);
		private delegate bool DeleteAllPortsHandler(PortGroup pg);
		private delegate bool DeletePortHandler(PhysicalPort pp);
		private delegate bool SwapPortsGroupHandler(PhysicalPort pp);
		private System.ComponentModel.IContainer components = null;

		#region Construction / Destruction

		/// <summary>
		/// When disposing, saves the panel state before the components are released. Column 0
		/// stores only its width because Init always shows it, while columns 1 to 6 store
		/// visibility and width.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Save the settings
				SettingsManager sm = new SettingsManager();
				// Writes happen between BeginSaveSettings and EndSaveSettings. Each header index
				// here must match its position in the HeaderInit array in Init.
				Velnedor.Sam.Properties.Settings settings = sm.BeginSaveSettings();

				settings.AdapterExp_Expanded = this.Expanded;

				settings.AdapterExp_Name_Width = listView.HeaderWidth(0);
				
				settings.AdapterExp_Version_Visible = listView.HeaderVisible(1);
				settings.AdapterExp_Version_Width = listView.HeaderWidth(1);

				settings.AdapterExp_IP4_Visible = listView.HeaderVisible(2);
				settings.AdapterExp_IP4_Width = listView.HeaderWidth(2);

				settings.AdapterExp_IP6_Visible = listView.HeaderVisible(3);
				settings.AdapterExp_IP6_Width = listView.HeaderWidth(3);

				settings.AdapterExp_MAC_Visible = listView.HeaderVisible(4);
				settings.AdapterExp_MAC_Width = listView.HeaderWidth(4);

				settings.AdapterExp_RxB_Visible = listView.HeaderVisible(5);
				settings.AdapterExp_RxB_Width = listView.HeaderWidth(5);

				settings.AdapterExp_TxB_Visible = listView.HeaderVisible(6);
				settings.AdapterExp_TxB_Width = listView.HeaderWidth(6);
	
				sm.EndSaveSettings();
			}
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdapterExpando));
			this.SuspendLayout();
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.Images.SetKeyName(0, "Expand.bmp");
			this.imageList.Images.SetKeyName(1, "Contract.bmp");
			// 
			// AdapterExpando
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Expanded = true;
			this.Name = "AdapterExpando";
			this.Size = new System.Drawing.Size(398, 104);
			this.ResumeLayout(false);

		}
		#endregion

		#region Initialisation functions

		internal AdapterExpando()
		{
			// The designer setup runs first, and Init then applies the saved settings on top of
			// it.
			InitializeComponent();
			Init();
		}
		
		void Init()
		{
			SettingsManager sm = new SettingsManager();
			Velnedor.Sam.Properties.Settings settings = sm.GetCurrentSettings();

			groupName.Text = Properties.Resources.strNetworkAdapters;

			// The array order fixes the column indices 0 to 6 that Dispose reads back. The two
			// byte-count columns are right aligned, and the name column is passed true, so it is
			// always visible.
			listView.InstallColumnHeaders(new SamListView.HeaderInit[] {	
				new SamListView.HeaderInit(Properties.Resources.strListName,			
					HorizontalAlignment.Left,
					ObjectBase.Index.Name,
					true,
					settings.AdapterExp_Name_Width),
				
				new SamListView.HeaderInit(Properties.Resources.strListVersion,		
					HorizontalAlignment.Left,
					ObjectBase.Index.Version,
					settings.AdapterExp_Version_Visible,
					settings.AdapterExp_Version_Width),
				
				new SamListView.HeaderInit(Properties.Resources.strListIPv4Address,	
					HorizontalAlignment.Left,
					ObjectBase.Index.IP4Address,
					settings.AdapterExp_IP4_Visible,
					settings.AdapterExp_IP4_Width),
	
				new SamListView.HeaderInit(Properties.Resources.strListIPv6Address,	
					HorizontalAlignment.Left,
					ObjectBase.Index.IP6Address,
					settings.AdapterExp_IP6_Visible,
					settings.AdapterExp_IP6_Width),
	
				new SamListView.HeaderInit(Properties.Resources.strListMACAddress,		
					HorizontalAlignment.Left,
					ObjectBase.Index.MACAddress,
					settings.AdapterExp_MAC_Visible,
					settings.AdapterExp_MAC_Width),

				new SamListView.HeaderInit(Properties.Resources.strListRxBytes,				
					HorizontalAlignment.Right,
					ObjectBase.Index.RxBytes,
					settings.AdapterExp_RxB_Visible,
					settings.AdapterExp_RxB_Width),
				
				new SamListView.HeaderInit(Properties.Resources.strListTxBytes,				
					HorizontalAlignment.Right,
					ObjectBase.Index.TxBytes,
					settings.AdapterExp_TxB_Visible,
					settings.AdapterExp_TxB_Width),
			});

			// Drag and drop is turned on only when the saved DragDrop setting is set; otherwise
			// the designer values stay as they are.
			if (settings.DragDrop)
			{
				this.listView.AllowDrop = true;
				this.toolStrip.AllowDrop = true;
			}
		}

		#endregion

		#region Public Members

		/// <summary>
		/// Adds every port of the group through AddPort, which re-sorts after each add, then
		/// resizes once at the end.
		/// </summary>
		internal void AddGroup(PortGroup pg)
		{
			if (InvokeRequired)
			{
				Invoke(new AddGroupHandler(AddGroup), new object[] { pg });
				return;
			}

			foreach (PhysicalPort p in pg.Ports)
				AddPort(pg, p);

			ResizeToFit();
		}

		internal enum GetPortType
		{
			All,
			Velnedor,
			ThirdParty
		}

		/// <summary>
		/// Reads back each row's Tag as an ObjectWrapper whose Item is cast to PhysicalPort. All
		/// keeps every port, Velnedor keeps those with ThirdParty false, and ThirdParty keeps those
		/// with ThirdParty true.
		/// </summary>
		internal System.Collections.Generic.List<PhysicalPort> GetPorts(GetPortType type)
		{
			System.Collections.Generic.List<PhysicalPort> nicList = new System.Collections.Generic.List<PhysicalPort>();
			foreach (ListViewItem lvi in listView.Items)
			{
				ObjectBase o = ((ObjectWrapper)lvi.Tag).Item;
				PhysicalPort pp = (PhysicalPort)o;

				if ((type == GetPortType.All || type == GetPortType.Velnedor) && !pp.ThirdParty)
					nicList.Add(pp);
				else if ((type == GetPortType.All || type == GetPortType.ThirdParty) && pp.ThirdParty)
					nicList.Add(pp);
			}
			return nicList;
		}

		internal bool DeletePort(PhysicalPort pp)
		{
			if (InvokeRequired)
				return (bool)Invoke(new DeletePortHandler(DeletePort), new object[] { pp });

			// RemoveItem reports whether a row was found; the panel resizes only when a row was
			// actually removed.
			bool retval = listView.RemoveItem(pp);
			if (retval)
				ResizeToFit();

			return retval;
		}

		/// <summary>
		/// Removes whichever of the group's ports have rows and resizes only if at least one row
		/// went, but returns true in every case. For example, an empty group returns true without
		/// resizing.
		/// </summary>
		internal bool DeleteAllPorts(PortGroup pg)
		{
			if (InvokeRequired)
				return (bool)Invoke(new DeleteAllPortsHandler(DeleteAllPorts), new object[] { pg });

			int count = 0;
            foreach (PhysicalPort p in pg.Ports)
			{
				if (listView.RemoveItem(p))
					count++;
			}
			if (count != 0)
				ResizeToFit();

			return true;
		}

		/// <summary>
		/// Wraps the group and the port into the row's Tag so the row keeps its group. It does not
		/// resize, so callers such as AddGroup resize after a batch.
		/// </summary>
		internal void AddPort(PortGroup pg, PhysicalPort pp)
		{
			if (InvokeRequired)
			{
				Invoke(new AddPortHandler(AddPort), new object[] { pg, pp });
				return;
			}

			listView.AddItem(pp, new ObjectWrapper(pg, pp));
			listView.Sort();
		}

		// Will only be called in debug builds.
		[Conditional("DEBUG")]
		private void CheckPortNotInList(PhysicalPort pp)
		{
			foreach (ListViewItem lvi in listView.Items)
			{
				ObjectWrapper ow = (ObjectWrapper)lvi.Tag;
				PhysicalPort nic = (PhysicalPort)ow.Item;

				if (pp.ThirdParty == nic.ThirdParty)
				{
					// Already is in list!
				}
			}
		}

		/// <summary>
		/// Returns false when the port has no row. Otherwise it replaces the Tag with a wrapper
		/// built from the port's current Group and re-sorts.
		/// </summary>
		internal bool SwapPortsGroup(PhysicalPort pp)
		{
			if (InvokeRequired)
				return (bool)Invoke(new SwapPortsGroupHandler(SwapPortsGroup), new object[] { pp });

			ListViewItem lvi = listView.Find(pp);
			if (lvi == null)
				return false;

			lvi.Tag = new ObjectWrapper(pp.Group, pp);
			listView.Sort();

			return true;
		}

		/// <summary>
		/// Like DeletePort, but the caller can skip the resize, for example to resize once after
		/// several removals. It does not check InvokeRequired itself.
		/// </summary>
		internal bool RemovePort(PhysicalPort pp, bool resize)
		{
			bool retval = listView.RemoveItem(pp);
			if (retval)
			{
				if (resize)
					ResizeToFit();
			}
			return retval;
		}

		#endregion
	}
}
