using System;
using System.Windows.Forms;

namespace Velnedor.Sam
{
    /// <summary>
    /// Console expando that displays the VLANs of a PortGroup
    /// </summary>
    internal class VlanExpando : Expando
    {
        #region ColumnIndex enum

        /// <summary>
        /// Members must stay in the same order as the headers installed in Init, because
        /// SaveColumnSettings uses these values as header positions.
        /// </summary>
        private enum ColumnIndex
        {
            Name,
            Adapter,
            Vlan,
            Priority,
            IPv4,
            IPv6,
            RxBytes,
            Txbytes,
        }

        #endregion

        /// <summary>
        /// Image positions in the list view's image list.
        /// </summary>
        private const int PhysicalPortImageIndex = 0;
        private const int VLANImageIndex = 1;

        /// <summary>
        /// Default constructor.
        /// </summary>
        internal VlanExpando()
            : base(Velnedor.Sam.Properties.Resources.strTheDefaultVLANExpandoCtor, (PortGroup)null)
        {
            // The designer parts, including the column timer, must exist before Init wires up the
            // list view.
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="vlanName">The name for the VLAN expando.</param>
        internal VlanExpando(string vlanName)
            : base(vlanName, (PortGroup)null)
        {
            InitializeComponent();
            Init();
        }

        /// <summary>
        /// Common initialisation code.
        /// </summary>
        private void Init()
        {
            // Saved widths and visibility are read once here. A change made later in the settings
            // only shows after the expando is created again.
            SettingsManager sm = new SettingsManager();
            Velnedor.Sam.Properties.Settings s = sm.GetCurrentSettings();

            // Initialise the headers.
            listView.InstallColumnHeaders(new SamListView.HeaderInit[]
					{
						new SamListView.HeaderInit(Velnedor.Sam.Properties.Resources.strListName, HorizontalAlignment.Left, ObjectBase.Index.Name, true, s.VLANExp_Name_Width),
						new SamListView.HeaderInit(Velnedor.Sam.Properties.Resources.strListNetworkAdapter, HorizontalAlignment.Left, ObjectBase.Index.NetworkAdapter , s.VLANExp_Adapter_Visible, s.VLANExp_Adapter_Width),
						new SamListView.HeaderInit("VLAN Id", HorizontalAlignment.Left, ObjectBase.Index.VLANTag , s.VLANExp_Tag_Visible, s.VLANExp_Tag_Width),
						new SamListView.HeaderInit("Priority", HorizontalAlignment.Left, ObjectBase.Index.Priority , s.VLANExp_Priority_Visible, s.VLANExp_Priority_Width),
						new SamListView.HeaderInit(Velnedor.Sam.Properties.Resources.strListIPv4Address, HorizontalAlignment.Left, ObjectBase.Index.IP4Address , s.VLANExp_IP4_Visible, s.VLANExp_IP4_Width),
						new SamListView.HeaderInit(Velnedor.Sam.Properties.Resources.strListIPv6Address, HorizontalAlignment.Left, ObjectBase.Index.IP6Address , s.VLANExp_IP6_Visible, s.VLANExp_IP6_Width),
						new SamListView.HeaderInit(Velnedor.Sam.Properties.Resources.strListRxBytes, HorizontalAlignment.Right, ObjectBase.Index.RxBytes , s.VLANExp_RxB_Visible, s.VLANExp_RxB_Width),
						new SamListView.HeaderInit(Velnedor.Sam.Properties.Resources.strListTxBytes, HorizontalAlignment.Right, ObjectBase.Index.TxBytes , s.VLANExp_TxB_Visible, s.VLANExp_TxB_Width),
					});

            listView.AllowDrop = false;
            toolStrip.AllowDrop = false;

            // This is hooked up after the headers are installed, so building the columns does not
            // start a save.
            listView.ColumnWidthChanged += new ColumnWidthChangedEventHandler(listView_ColumnWidthChanged);
        }

        /// <summary>
        /// Handle column resize events by starting (or restarting) the timer.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void listView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Turning the timer off and on again restarts its 3000 ms interval. Dragging a column
            // fires many events, but only one save happens, 3 s after the last one.
            columnSizeTimer.Enabled = false;
            columnSizeTimer.Enabled = true;
        }

        /// <summary>
        /// Save settings after the timer expires.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void columnSizeTimer_Tick(object sender, EventArgs e)
        {
            // The timer is one-shot: it stops before saving, so nothing is written again until
            // another resize.
            columnSizeTimer.Enabled = false;
            SaveColumnSettings();
        }

        /// <summary>
        /// Store the column sizes and status into the application settings.
        /// </summary>
        private void SaveColumnSettings()
        {
            // Save settings for the next time we start the console.
            SettingsManager sm = new SettingsManager();
            Velnedor.Sam.Properties.Settings s = sm.BeginSaveSettings();

            // The expanded state is saved along with the columns, because the whole settings block
            // is rewritten here.
            s.VLANExp_Expanded = this.Expanded;

            // The name column has no visibility setting, because it is always shown.
            s.VLANExp_Name_Width = listView.HeaderWidth((int)ColumnIndex.Name);

            s.VLANExp_Adapter_Visible = listView.HeaderVisible((int)ColumnIndex.Adapter);
            s.VLANExp_Adapter_Width = listView.HeaderWidth((int)ColumnIndex.Adapter);

            s.VLANExp_Tag_Visible = listView.HeaderVisible((int)ColumnIndex.Vlan);
            s.VLANExp_Tag_Width = listView.HeaderWidth((int)ColumnIndex.Vlan);

            s.VLANExp_Priority_Visible = listView.HeaderVisible((int)ColumnIndex.Priority);
            s.VLANExp_Priority_Width = listView.HeaderWidth((int)ColumnIndex.Priority);

            s.VLANExp_IP4_Visible = listView.HeaderVisible((int)ColumnIndex.IPv4);
            s.VLANExp_IP4_Width = listView.HeaderWidth((int)ColumnIndex.IPv4);

            s.VLANExp_IP6_Visible = listView.HeaderVisible((int)ColumnIndex.IPv6);
            s.VLANExp_IP6_Width = listView.HeaderWidth((int)ColumnIndex.IPv6);

            s.VLANExp_RxB_Visible = listView.HeaderVisible((int)ColumnIndex.RxBytes);
            s.VLANExp_RxB_Width = listView.HeaderWidth((int)ColumnIndex.RxBytes);

            s.VLANExp_TxB_Visible = listView.HeaderVisible((int)ColumnIndex.Txbytes);
            s.VLANExp_TxB_Width = listView.HeaderWidth((int)ColumnIndex.Txbytes);

            // This must pair with BeginSaveSettings above. Values assigned to s are only kept if
            // this call is reached.
            sm.EndSaveSettings();
        }

        /// <summary>
        /// Return the number of VLANs currently displayed.
        /// </summary>
        internal int VlanCount
        {
            get { return listView.Items.Count; }
        }

        /// <summary>
        /// Add a vlan to the expando.
        /// </summary>
        /// <param name="pg">the parent PortGroup of the VLAN.</param>
        /// <param name="vl">the VLAN to add.</param>
        internal void AddVLAN(PortGroup pg, Vlan vl)
        {
            // The wrapper keeps the owning PortGroup with the VLAN so the row can be resolved
            // later.
            ObjectWrapper sm = new ObjectWrapper(pg, vl);
            listView.AddItem(vl, sm);
            // The list is sorted again after each add, so rows stay ordered whatever order VLANs
            // arrive in.
            listView.Sort();

            // Adding always makes the expando visible, even if it was hidden because the list was
            // empty.
            this.Visible = true;
            ResizeToFit();
        }

        /// <summary>
        /// Remove a vlan from the expando.
        /// </summary>
        /// <param name="vl">The VLAN to remove.</param>
        /// <returns>Always true.</returns>
        internal bool RemoveVLAN(Vlan vl)
        {
            // Find an item with the matching tag, if any, and remove it.
            bool ok = listView.RemoveItem(vl);

            // Visibility follows the item count even when nothing matched, so an empty expando is
            // hidden.
            this.Visible = (listView.Items.Count != 0);

            if (ok)
            {
                // The expando is only resized when a row was actually removed.
                ResizeToFit();
            }

            return true;
        }

        /// <summary>
        /// Remove a vlan from the expando.
        /// </summary>
        /// <param name="pg">The parent PortGroup of the Vlan to remove.</param>
        /// <param name="resize">True if the VLAN expando should be resized.</param>
        /// <returns>Always true.</returns>
        internal bool RemoveVLAN(PortGroup pg, bool resize)
        {
            // This overload can be called off the UI thread. It marshals itself onto the control's
            // thread before touching the list view.
            if (InvokeRequired)
            {
                return (bool)Invoke(new RemoveVLANHandler(RemoveVLAN), new object[] { pg, resize });
            }

            // Find the item for the PortGroup's VLAN0, if any, and remove it.
            bool ok = listView.RemoveItem(pg.VLAN0);

            // The expando hides itself once its last row is gone.
            this.Visible = (listView.Items.Count != 0);

            if (ok)
            {
                // Callers removing many groups can pass false and resize once at the end.
                if (resize)
                {
                    ResizeToFit();
                }
            }

            return true;
        }

        /// <summary>
        /// This signature must match RemoveVLAN(PortGroup, bool) for the Invoke above.
        /// </summary>
        private delegate bool RemoveVLANHandler(PortGroup pg, bool resize);

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Rows are cleared before the components and the base are disposed.
                listView.DeleteAll();

                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(VlanExpando));
            this.columnSizeTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.Images.SetKeyName(0, "Expand.bmp");
            this.imageList.Images.SetKeyName(1, "Contract.bmp");
            // 
            // columnSizeTimer
            // 
            this.columnSizeTimer.Interval = 3000;
            this.columnSizeTimer.Tick += new System.EventHandler(this.columnSizeTimer_Tick);
            // 
            // VlanExpando
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VlanExpando";
            this.Size = new System.Drawing.Size(398, 45);
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer columnSizeTimer;

        #endregion
    }
}
