/*
 * Shows a port group's physical ports and VLANs as rows in a collapsible list panel. Both
 * constructors run the designer setup and then Init, which installs seven columns with visibility
 * and widths read from the saved settings, then fills the rows from the group. Column width
 * changes restart a 3-second timer, and its tick writes the current header layout back through
 * SettingsManager. AddVLAN re-invokes itself on the UI thread when needed; the other add and
 * remove methods act on the list view directly.
 */
using System;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using System.ComponentModel;

namespace Velnedor.Sam
{
    // A PortGroup is a group of physical ports with
    // VLAN, memberlist configuration.
    internal class PortGroupExpando : Expando
    {
        /// <summary>
        /// Matches AddVLAN's signature so AddVLAN can pass itself to Invoke.
        /// </summary>
        private delegate void AddVLANHandler(Vlan vl);

        /// <summary>
        /// The values 0 to 6 follow the column order installed in Init, which is also the header
        /// index order SaveSettings reads.
        /// </summary>
        private enum Columns
        {
            Name,
            Vlan,
            Priority,
            IP4Address,
            IP6Address,
            RxBytes,
            TxBytes
        };
     
        private IContainer components;
        /// <summary>
        /// Used to delay saving column settings: 3000 ms interval, created disabled, and its tick
        /// turns it off again.
        /// </summary>
        private Timer columnRefreshTimer;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PortGroupExpando));
            this.SuspendLayout();
            // 
            // columnRefreshTimer
            // 
            this.columnRefreshTimer = new System.Windows.Forms.Timer();
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.Images.SetKeyName(0, "Expand.bmp");
            this.imageList.Images.SetKeyName(1, "Contract.bmp");
            // 
            // columnRefreshTimer
            // 
            this.columnRefreshTimer.Interval = 3000;
            this.columnRefreshTimer.Enabled = false;
            this.columnRefreshTimer.Tick += new System.EventHandler(this.columnRefreshTimer_Tick);
            // 
            // PortGroupExpando
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Expanded = true;
            this.Name = "PortGroupExpando";
            this.Size = new System.Drawing.Size(398, 104);
            this.ResumeLayout(false);
        }

        #endregion Component Designer generated code

        /// <summary>
        /// Gives the base a placeholder name and a new, empty PortGroup, then runs the same setup
        /// as the named constructor.
        /// </summary>
        internal PortGroupExpando()
            : base("<Don't use the default Port Group ctor!>", new PortGroup())
        {
            InitializeComponent();
            Init();
        }

        internal PortGroupExpando(string groupName, PortGroup pg)
            : base(groupName, pg)
        {
            InitializeComponent();
            Init();
        }

        private void Init()
        {
            SettingsManager sm = new SettingsManager();
            Properties.Settings s = sm.GetCurrentSettings();
            // The Name column is always created visible, and its visibility is never saved.
            listView.InstallColumnHeaders(new SamListView.HeaderInit[] {
                new SamListView.HeaderInit(Properties.Resources.strListName, HorizontalAlignment.Left, ObjectBase.Index.Name, true, s.GroupExp_Name_Width),
                new SamListView.HeaderInit("VLAN Id", HorizontalAlignment.Left, ObjectBase.Index.VLANTag, s.GroupExp_Tag_Visible, s.GroupExp_Tag_Width),
                new SamListView.HeaderInit("Priority", HorizontalAlignment.Left, ObjectBase.Index.Priority, s.GroupExp_Priority_Visible, s.GroupExp_Priority_Width),
                new SamListView.HeaderInit(Properties.Resources.strListIPv4Address, HorizontalAlignment.Left, ObjectBase.Index.IP4Address, s.GroupExp_IP4_Visible, s.GroupExp_IP4_Width),
                new SamListView.HeaderInit(Properties.Resources.strListIPv6Address, HorizontalAlignment.Left, ObjectBase.Index.IP6Address, s.GroupExp_IP6_Visible, s.GroupExp_IP6_Width),
                new SamListView.HeaderInit(Properties.Resources.strListRxBytes, HorizontalAlignment.Right, ObjectBase.Index.RxBytes, s.GroupExp_RxB_Visible, s.GroupExp_RxB_Width),
                new SamListView.HeaderInit(Properties.Resources.strListTxBytes, HorizontalAlignment.Right, ObjectBase.Index.TxBytes, s.GroupExp_TxB_Visible, s.GroupExp_TxB_Width)
            });
            foreach (PhysicalPort pp in Group.Ports)
            {
                // Passing true resizes the panel after each port is added.
                AddPort(pp, true);
            }

            foreach (Vlan vl in Group.VLANs)
            {
                AddVLAN(vl);
            }

            DetailButtonTooltip = "Click to see team details";
            ShowDetailButton = true;
            if (s.DragDrop)
            {
                listView.AllowDrop = true;
                toolStrip.AllowDrop = true;
            }
            SetState(s.AutoExpand, true);
            // The handler is attached only after the columns and rows are set up, so width changes
            // during setup never start the save timer.
            listView.ColumnWidthChanged += new ColumnWidthChangedEventHandler(listView_ColumnWidthChanged);
            TypeIcon.Visible = true;
        }

        /// <summary>
        /// Turning the timer off and on restarts its interval, so a burst of changes saves once.
        /// For example, changes at 0 s, 1 s and 2 s give a single save at 5 s.
        /// </summary>
        void listView_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            columnRefreshTimer.Enabled = false;
            columnRefreshTimer.Enabled = true;
        }

        private void columnRefreshTimer_Tick(object sender, EventArgs e)
        {
            // Stopped first so each restart produces one save.
            columnRefreshTimer.Enabled = false;
            SaveSettings();
        }

        /// <summary>
        /// Writes between BeginSaveSettings and EndSaveSettings. Indices 0 to 6 must keep matching
        /// the order of the headers installed in Init.
        /// </summary>
        private void SaveSettings()
        {
            SettingsManager sm = new SettingsManager();
            Properties.Settings s = sm.BeginSaveSettings();
            s.GroupExp_Expanded = Expanded;
            s.GroupExp_Name_Width = listView.HeaderWidth(0);
            s.GroupExp_Tag_Visible = listView.HeaderVisible(1);
            s.GroupExp_Tag_Width = listView.HeaderWidth(1);
            s.GroupExp_Priority_Visible = listView.HeaderVisible(2);
            s.GroupExp_Priority_Width = listView.HeaderWidth(2);
            s.GroupExp_IP4_Visible = listView.HeaderVisible(3);
            s.GroupExp_IP4_Width = listView.HeaderWidth(3);
            s.GroupExp_IP6_Visible = listView.HeaderVisible(4);
            s.GroupExp_IP6_Width = listView.HeaderWidth(4);
            s.GroupExp_RxB_Visible = listView.HeaderVisible(5);
            s.GroupExp_RxB_Width = listView.HeaderWidth(5);
            s.GroupExp_TxB_Visible = listView.HeaderVisible(6);
            s.GroupExp_TxB_Width = listView.HeaderWidth(6);
            sm.EndSaveSettings();
        }

        internal void AddVLAN(Vlan vl)
        {
            // When called off the UI thread, it runs itself there through a blocking Invoke and
            // returns. The else branch is then reached on the UI thread.
            if (this.InvokeRequired)
            {
                AddVLANHandler d = new AddVLANHandler(AddVLAN);
                Invoke(d, new object[] { vl });
                return;
            }
            else
            {
                listView.AddItem(vl, new ObjectWrapper(vl.Group, vl));
                ResizeToFit();
                // Sorts after resizing, so the new row takes its sorted place.
                listView.Sort();
            }
        }

        internal void RemoveVLAN(Vlan vl)
        {
            listView.RemoveItem(vl);
            ResizeToFit();
        }

        /// <summary>
        /// Callers adding many ports can pass false and resize once at the end. The list is still
        /// sorted on every add.
        /// </summary>
        internal void AddPort(PhysicalPort pp, bool resize)
        {
            listView.AddItem(pp, new ObjectWrapper(pp.Group, pp));
            listView.Sort();
            if (resize)
            {
                ResizeToFit();
            }
        }

        internal void RemovePhysicalPort(PhysicalPort pp)
        {
            listView.RemoveItem(pp);
            ResizeToFit();
        }

        internal void Clear(bool resize)
        {
            // Removes the first item until none are left. On an empty list the loop does not run.
            while (listView.Items.Count > 0)
            {
                listView.RemoveItem(listView.Items[0]);
            }
            if (resize)
            {
                ResizeToFit();
            }
        }

    }
}
