using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Diagnostics;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam
{
    /// <summary>
    /// Vertical stack of collapsible panels: the adapter panel is at index 0, the VLAN panel at
    /// index 1, and one panel per team follows them. It reports the height it needs so the host can
    /// resize.
    /// </summary>
    class ExpandoList : FlowLayoutPanel
    {

        #region Event declarations
        internal delegate void RequiredHeightChangedDelegate(ExpandoList sender, Int32 height);
        public event RequiredHeightChangedDelegate RequiredHeightChanged;

        public delegate void ShowMenuEventHandler(Expando sender, Point screenLocation, bool listItem);
        public event ShowMenuEventHandler ShowMenu;
        #endregion

        #region Member declarations
        private AdapterExpando _adapterExpando;
        private System.Windows.Forms.ImageList smallImages;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList stateImages;
        private VlanExpando _vlanExpando;
        EventLog _eventLog;
        int _expandoRequiredHeight = 0;
        #endregion

        #region Constructor

        public ExpandoList()
        {
            InitializeComponent();
            InitAdapterExpando();
            InitVLANExpando();
            ClearTransientGroups();
        }

        /// <summary>
        /// This must be set before a team is added, because AddFTTeam writes to the log without a
        /// null check.
        /// </summary>
        internal EventLog Log
        {
            set
            {
                _eventLog = value; 
            }
        }

        #endregion

        #region Initialisation

        private void InitAdapterExpando()
        {
            _adapterExpando = new AdapterExpando();
            _adapterExpando.ListMouseClick += new MouseEventHandler(expando_MouseClick);
            _adapterExpando.Visible = false;
            _adapterExpando.ExpandedChanged += ExpandedChangedHandler;
        }
        private void InitVLANExpando()
        {
            _vlanExpando = new VlanExpando(Velnedor.Sam.Properties.Resources.strVLANs);
            _vlanExpando.ListMouseClick += new MouseEventHandler(expando_MouseClick);
            _vlanExpando.ExpandedChanged += ExpandedChangedHandler;
            _vlanExpando.Visible = false;
        }

        #endregion

        #region Expando Management

        /// <summary>
        /// Sums the height and vertical margins of each visible panel, adds this control's bottom
        /// margin, and converts the result to an outer size. For example, two visible panels of 100
        /// and 40 pixels with 3-pixel margins top and bottom, plus a bottom margin of 3, give a
        /// client height of 155 before conversion. The sender is ignored, so any panel can be
        /// passed.
        /// </summary>
        private void ExpandedChangedHandler(Expando sender)
        {
            _expandoRequiredHeight = 0;
            foreach (Control ctrl in Controls)
            {
                if ((ctrl is Expando) && ctrl.Visible )
                {
                    Expando ex = (Expando)ctrl;
                    this._expandoRequiredHeight += ex.Height + ex.Margin.Top + ex.Margin.Bottom;
                }
            }
            _expandoRequiredHeight += Margin.Bottom;

            // Convert client area height to form size height
            Size minSize = SizeFromClientSize(
                new Size(ClientRectangle.Width, _expandoRequiredHeight));
            _expandoRequiredHeight = minSize.Height;
            if (RequiredHeightChanged != null)
                RequiredHeightChanged(this, _expandoRequiredHeight);
        }

        internal int RequiredHeight
        {
            get { return _expandoRequiredHeight; }
        }

        /// <summary>
        /// Uses AdapterExpando event to invoke RequiredHeightChanged.
        /// Harmless for other expandos.
        /// </summary>
        internal int RefreshRequiredHeight()
        {
            // The argument is only there to satisfy the handler's signature; the recalculation
            // covers every panel.
            ExpandedChangedHandler(_adapterExpando);
            return _expandoRequiredHeight;
        }

        private void HandleSelection(Expando ex, Expando.MyExpandoListSelectionEventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(ex, e);
        }

        /// <summary>
        /// Finds the panel to use for the menu. The loop stops at the first panel whose item under
        /// the cursor is selected; if none matches, ex is left as the last panel in the collection.
        /// </summary>
        private void expando_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                // Only interested in RH clicks to date
                return;
            ListViewItem item = null;
            Expando ex = null;
            bool listItem = false;
            foreach (Control ctrl in Controls)
            {
                if (ctrl is Expando)
                {
                    ex = (Expando)ctrl;
                    item = ex.GetItemAt(e.X, e.Y);
                    if (item != null && item.Selected)
                        // The expando is clear if it does not hold the mouse
                        break;
                }
            }

            // Whether or not we have a context item, we must have a context selection
            // for the commands to apply to.
            if (item == null || !item.Selected)
            {
                    listItem = false;
            }
            else
            {
                    listItem = true;
            }

            if (ex != null && ShowMenu != null)
                ShowMenu(ex, ex.ListPointToScreen(e.Location), listItem);
        }

        #endregion

        #region Interface

        internal void ResizeAdapterExpando()
        {
            _adapterExpando.ResizeToFit();
        }

        internal void ResizeVLANExpando()
        {
            _vlanExpando.ResizeToFit();
        }

        private void AddFTTeam(PortGroup pg)
        {
            // Create the expando object if it doesn't exist
            PortGroupExpando ex;
            // A team keeps its panel between enumerations, so it is built, wired to events and
            // logged only the first time.
            if (pg.Expando == null)
            {
                ex = new PortGroupExpando(pg.Name, pg);
                pg.Expando = ex;
                ex.Selection += new Expando.MyExpandoListSelectionEventHandler(HandleSelection);
                ex.ListMouseClick += new MouseEventHandler(expando_MouseClick);
                ex.ExpandedChanged += ExpandedChangedHandler;
                SettingsManager manager = new SettingsManager();
                // A new team panel starts collapsed or expanded according to the shared user
                // setting.
                ex.Expanded = manager.GetCurrentSettings().ExpandNewGroup;
                // It stays hidden until all of its ports and VLANs are added, then is shown once
                // at the end of this method.
                ex.Visible = false;
                Controls.Add(ex);
                _eventLog.Log(EventLog.LogLevel.Info, string.Format(Properties.Resources.strFoundTeam, pg.Name));
            }
            else
                ex = pg.Expando;

            // Explicitly add all members of the port group, logging only ones
            // that are not already present in the GUI.
            foreach (PhysicalPort pp in pg.Ports)
            {
                if (!ex.ContainsPort(pp))
                {
                    ex.AddPort(pp, true);
                    _eventLog.Log(EventLog.LogLevel.Info, string.Format(Properties.Resources.strFoundAdapter, pp.Name));
                }
            }
            foreach (Vlan vl in pg.VLANs)
            {
                if (!ex.ContainsVLAN(vl))
                {
                    ex.AddVLAN(vl);
                    _eventLog.Log(EventLog.LogLevel.Info, string.Format(Properties.Resources.strFoundVLAN, vl.Name));
                }
            }

            // A known problem:
            // The Expando can only indicate VLANs configured with SFN.  It can't
            // enumerate VLANs existing in a team and not configured with SFN.
            // The VLANs will be displayed by the Adapter expando, but it will
            // appear that the team contains no VLANs -or- that the team contains
            // Velnedor adapters.

            if (!ex.Visible)
                ex.Visible = true;
        }

        private void AddVLANGroup(PortGroup pg)
        {
            bool vlansAdded = false;
            foreach (Vlan vl in pg.VLANs)
            {
                if (!_vlanExpando.ContainsVLAN(vl))
                {
                    vlansAdded = true;
                    _vlanExpando.AddVLAN(pg, vl);
                }
            }
            // The VLAN panel is expanded only when this call added a VLAN, and it is never
            // collapsed here.
            if (vlansAdded)
                _vlanExpando.Expanded = vlansAdded;
        }

        /// <summary>
        /// Add a port group, creating subordinate objects as necessary
        /// </summary>
        internal void Add(PortGroup pg)
        {
            // Single groups have no panel of their own. Every group type still adds its ports to
            // the adapter panel below. Any other group type throws.
            switch (pg.GroupType)
            {
                case EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup:
                case EFX_PortGroup.GroupTypeEnum._DynamicLinkAggregation:
                case EFX_PortGroup.GroupTypeEnum._StaticLinkAggregation:
                    AddFTTeam(pg);
                    break;
                case EFX_PortGroup.GroupTypeEnum._VlanGroup:
                    AddVLANGroup(pg);
                    break;
                case EFX_PortGroup.GroupTypeEnum._Direct:
                    break;
                default:
                    throw new NotImplementedException("Need to write support for group type "
                        + pg.GroupType.ToString());
            }
            foreach (PhysicalPort pp in pg.Ports)
                if (!_adapterExpando.ContainsPort(pp))
                {
                    _adapterExpando.AddPort(pg, pp);
                }
        }

        /// <summary>
        /// Overloaded method for removing a port group, VLAN or single port.
        /// </summary>
        /// <param name="ob"></param>
        internal void Remove(ObjectBase ob)
        {
            // The overload is chosen from the object's runtime type. An object that is none of
            // these types is ignored.
            if (ob is PortGroup)
            {
                Remove(ob as PortGroup);
                return;
            }
            if (ob is Vlan)
            {
                Remove(ob as Vlan);
                return;
            }
            if (ob is PhysicalPort)
            {
                Remove(ob as PhysicalPort);
                return;
            }
        }

        delegate void RemoveHandler(PortGroup pg);

        /// <summary>
        /// Remove a port group from the GUI.
        /// Used when a group is removed, changed or a port is destroyed.
        /// </summary>
        /// <param name="pg"></param>
        internal void Remove(PortGroup pg)
        {
            // May be called from a thread other than the UI thread, so the call is marshalled to
            // the UI thread and blocks until it completes.
            if (this.InvokeRequired)
            {
                RemoveHandler rh = new RemoveHandler(Remove);
                this.Invoke(rh, new object[] { pg });
                return;
            }

            switch (pg.GroupType)
            {
                case EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup:
                case EFX_PortGroup.GroupTypeEnum._DynamicLinkAggregation:
                case EFX_PortGroup.GroupTypeEnum._StaticLinkAggregation:
                    if (pg.Expando != null)
                    {
                        // Removing the panel from Controls unhooks its events; the using block
                        // then disposes it, and the group's reference is cleared so it cannot be
                        // reused.
                        using (PortGroupExpando ex = pg.Expando)
                        {
                            ex.Clear(false);
                            Controls.Remove(ex);
                            pg.Expando = null;
                        }
                    }
                    break;

                case EFX_PortGroup.GroupTypeEnum._VlanGroup:
                    foreach (Vlan vl in pg.VLANs)
                        _vlanExpando.RemoveVLAN(vl);
                    break;

                case EFX_PortGroup.GroupTypeEnum._Direct:
                    break;
                default:
                    throw new NotImplementedException(
                        "Need to write support for group type " + pg.GroupType.ToString());

            }
        }

        /// <summary>
        /// Remove a single VLAN.
        /// This function is called when a single VLAN is changed or destroyed.  In either
        /// case the VLAN object remains until the next enumeration, but does not appear
        /// in the GUI.
        /// </summary>
        /// <param name="vl"></param>
        internal void Remove(Vlan vl)
        {
            PortGroup pg = vl.Group;
            // A VLAN can only belong to a team or a VLAN group; a single group throws here. For a
            // team this assumes the team's panel still exists.
            switch (pg.GroupType)
            {
                case EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup:
                case EFX_PortGroup.GroupTypeEnum._DynamicLinkAggregation:
                case EFX_PortGroup.GroupTypeEnum._StaticLinkAggregation:
                    pg.Expando.RemoveVLAN(vl);
                    break;

                case EFX_PortGroup.GroupTypeEnum._VlanGroup:
                    _vlanExpando.RemoveVLAN(vl);
                    break;

                default:
                    throw new NotImplementedException(string.Format(
                        "Unexpected group type {1} for VLAN \"{0}\" ",
                        vl.Name, pg.GroupType));
            }
        }

        /// <summary>
        /// Remove a single physical port from the GUI.
        /// If the port is in a group that is no longer used, release its resources.
        /// Collapse empty groups.
        /// </summary>
        /// <param name="pp"></param>
        internal void Remove(PhysicalPort pp)
        {
            PortGroup pg = pp.Group;
            // Ports outside a team, or in a team whose panel is already gone, are left as they
            // are.
            if (Utilities.IsTeamType(pg.GroupType) &&
                pg.Expando != null)
            {
                pg.Expando.RemovePhysicalPort(pp);
                // With one port left and no VLANs the team panel would be empty, so it is removed
                // and disposed.
                if (pp.Group.PortCount == 1 && pp.Group.VLANCount == 0)
                {
                    // We are implicitly deleting the "solo" port group.
                    using (PortGroupExpando ex = pg.Expando)
                    {
                        ex.Clear(false);
                        Controls.Remove(ex);
                        pg.Expando = null;
                    }
                }
            }
        }

        /// <summary>
        /// A group has been destroyed.  We can therefore eliminate the SAM's
        /// group and port image for all ports formerly in the group.
        /// </summary>
        /// <param name="pg"></param>
        internal void Delete(PortGroup pg)
        {
            // The group's panel is removed before the ports are deleted from the adapter panel.
            Remove(pg);
            foreach (PhysicalPort pp in pg.Ports)
                _adapterExpando.DeletePort(pp);
        }

        /// <summary>
        /// The port has been deleted.
        /// This occurs when the operator binds it into a VF.
        /// We need to remove it from memory and from the GUI.
        /// </summary>
        /// <param name="pp"></param>
        internal void Delete(PhysicalPort pp)
        {
            // A port that is not in any group has no team panel to update, so only its adapter
            // listing is deleted.
            if (pp.Group != null)
                Remove(pp);
            _adapterExpando.DeletePort(pp);
        }

        internal void ClearTransientGroups()
        {
            // Remove all port groups, but leave the expando objects,
            // since they may have accrued user settings that should be retained.
            Controls.Clear();
            Controls.Add(_adapterExpando);
            _vlanExpando.Visible = false;
            Controls.Add(_vlanExpando);
            this.Controls.SetChildIndex(_adapterExpando, 0);
            this.Controls.SetChildIndex(_vlanExpando, 1);
            // The VLAN panel is shown and expanded only when it lists at least one VLAN.
            _vlanExpando.Visible = (_vlanExpando.Count == 0) ? false : true;
            _vlanExpando.Expanded = (_vlanExpando.Count == 0) ? false : true;
        }

        internal void ClearAdaptersVLANsAndTransientGroups()
        {
            _adapterExpando.ClearItems();
            _vlanExpando.ClearItems();
            ClearTransientGroups();
        }

        /// <summary>
        /// When a port is added to the management session list or is grouped, move it
        /// from the Adapter Expando into the port group Expando or back out into the
        /// management session Expando.
        /// </summary>
        /// <param name="pp"></param>
        /// <returns>true if the port image was found, false otherwise</returns>
        internal bool SwapAdapterExpandoListingGroup(PhysicalPort pp)
        {
            return _adapterExpando.SwapPortsGroup(pp);
        }

        internal void Clear()
        {
            Controls.Clear();
        }

        internal int GroupExpandoCount
        {
            get
            {
                // Assumes the adapter and VLAN panels are both present. After Clear this returns
                // -2.
                return Controls.Count - 2;
            }
        }

        #region Item update

        /// <summary>
        /// Display change in any member of expando:
        /// - selection mark changed
        /// - item became management capable
        /// </summary>
        /// <param name="ob"></param>
        internal void ItemUpdated(ObjectBase ob)
        {
            // In the listing of physical ports some ports moved out of group display and
            // into the cleared cache listing.  Make it possible for the user to assign
            // such ports to groups.  The cache can also contain third party maintained
            // adapters, which we fully ignore.
            if (ob is PhysicalPort)
            {
                _adapterExpando.ItemUpdated(ob.Group, ob);
                // Third-party adapters are updated in the adapter panel only.
                if (((PhysicalPort)ob).ThirdParty) return;
            }

            if (ob.Group != null)
            {
                // Update usage of VLAN objects in the VLAN listing as found in SFN
                // properties and in admin pages.
                if (ob is Vlan && ob.Group.IsVLAN)
                    _vlanExpando.ItemUpdated(ob.Group, ob);

                // Update whatever expando we wound up with.
                // The EFX Updater will ensure it is the (new) expando for the port
                // object and not any left over one.
                if (ob.Group.IsTeam)
                    ob.Group.Expando.ItemUpdated(ob.Group, ob);
            }
        }

        #endregion

        /// <summary>
        /// Collapse all expandos - except for AdapterExpando.
        /// </summary>
        internal void SetExpandoDisplayDefault()
        {
            if (InvokeRequired)
            {
                this.Invoke(new MethodInvoker(SetExpandoDisplayDefault));
                return;
            }
            _adapterExpando.SetState(true, true);
            _adapterExpando.Visible = true;
            foreach (Control ctrl in Controls)
            {
                // The cast assumes every child is an Expando; OnControlAdded relies on the same
                // rule.
                if (ctrl is AdapterExpando)
                    continue;

                Expando ex = (Expando)ctrl;
                ex.Visible = ex.Count > 0;
                ex.Expanded = false;
            }
        }

        /// <summary>
        /// When inserting or removing individual elements, suppress the repaint
        /// until all elements have been inserted or removed.
        /// </summary>
        internal void BeginAdapterExpandoUpdate()
        {
            _adapterExpando.BeginUpdate();
        }

        internal void EndAdapterExpandoUpdate()
        {
            _adapterExpando.EndUpdate();
        }

        internal void BeginVLANExpandoUpdate()
        {
            _vlanExpando.BeginUpdate();
        }

        internal void EndVLANExpandoUpdate()
        {
            _vlanExpando.EndUpdate();
        }

        /// <summary>
        /// Is the given port selected in a port group expando list or appear
        /// in the physical port expando list?
        /// The expandos self-identify the selection and set its background to the 
        /// selected color.
        /// </summary>
        /// <param name="pp"></param>
        /// <returns></returns>
        internal bool IsSelected(ObjectBase ob)
        {
            bool selected = false;
            if (ob.Group != null && ob.Group.Expando != null)
                selected = ob.Group.Expando.IsSelectedItem(ob);
            if (!selected)
                selected = _adapterExpando.IsSelectedItem(ob);
            if (!selected)
                selected = _vlanExpando.IsSelectedItem(ob);
            return selected;
        }

        /// <summary>
        /// Clear all expandos of their selections
        /// </summary>
        internal void ClearSelection()
        {
            foreach (Control ctrl in Controls)
            {
                Expando ex = (Expando)ctrl;
                ex.HeadingFocus = false;
                ex.ClearSelection();
            }
        }

        #endregion

        #region Event passing on

        public event Expando.MyExpandoListSelectionEventHandler SelectionChanged;

        public event Expando.HeadingClickedDelegate HeadingSelection;

        public event Expando.HeadingClickedDelegate ShowDetails;

        /// <summary>
        /// Responds to method HandleHeadingClicked in Icon.cs
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ex_HeadingClicked(Expando sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.None)
            {
                foreach (Control ctrl in Controls)
                {
                    Expando ex = (Expando)ctrl;
                    ex.ClearSelection();
                    // Only the clicked panel gets heading focus, and never the adapter panel.
                    ex.HeadingFocus = ex.Equals(sender) && !sender.GetType().Equals(typeof(AdapterExpando));
                }
            }
            if (HeadingSelection != null)
                HeadingSelection(sender, e);
        }

        private void ex_ShowDetails(Expando sender, MouseEventArgs e)
        {
            if (ShowDetails != null)
                ShowDetails(sender, e);
        }

        private void ex_Selection(Expando sender, Expando.MyExpandoListSelectionEventArgs e)
        {
            if (SelectionChanged != null)
                SelectionChanged(sender, e);
            // A deselection is passed on without clearing the other panels.
            if (!e.args.IsSelected)
                return;
            foreach (Control ctrl in Controls)
            {
                Expando ex = (Expando)ctrl;
                if (!ex.Equals(sender))
                    // Only allow selection in one listbox at a time.
                    ex.ClearSelection();
                ex.HeadingFocus = false;
            }
        }

        #endregion

        #region Layout (scaling)
        private void ScaleControls()
        {
            foreach (Control ctrl in Controls)
            {
                // Stretches each panel to the client width, keeping its left offset and right
                // margin.
                ctrl.Width = ClientRectangle.Width - ctrl.Location.X - ctrl.Margin.Right;
            }
        }
        #endregion
        #region AddControl/RemoveControl
        private bool IsExpando(Control c)
        {
            return c is Expando || c is AdapterExpando || c is VlanExpando || c is PortGroupExpando;
        }
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            // Every child must be an Expando; adding any other control throws an invalid cast.
            Expando ex = (Expando)e.Control;
            ex.Selection += new Expando.MyExpandoListSelectionEventHandler(ex_Selection);
            ex.HeadingClicked += new Expando.HeadingClickedDelegate(ex_HeadingClicked);
            ex.ShowDetails += new Expando.HeadingClickedDelegate(ex_ShowDetails);

            // Wiring and sizing happen here, so they apply to any path that adds a panel.
            e.Control.Location = new Point(e.Control.Margin.Left, e.Control.Top);
            e.Control.Width = ClientRectangle.Width - e.Control.Margin.Left - e.Control.Margin.Right;
            ExpandedChangedHandler((Expando)e.Control);
        }
        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            Expando ex = (Expando)e.Control;
            ex.Selection -= new Expando.MyExpandoListSelectionEventHandler(ex_Selection);
            ex.HeadingClicked -= new Expando.HeadingClickedDelegate(ex_HeadingClicked);
            ex.ShowDetails -= new Expando.HeadingClickedDelegate(ex_ShowDetails);
            // The removed panel is already gone from Controls, so the height is computed from the
            // panels that remain.
            ExpandedChangedHandler(_adapterExpando);
        }
        #endregion

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExpandoList));
            this.smallImages = new System.Windows.Forms.ImageList(this.components);
            this.stateImages = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            //
            // smallImages
            //
            this.smallImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImages.ImageStream")));
            this.smallImages.TransparentColor = System.Drawing.Color.Magenta;
            this.smallImages.Images.SetKeyName(0, "nic.bmp");
            this.smallImages.Images.SetKeyName(1, "vlan.bmp");
            //
            // stateImages
            //
            this.stateImages.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.stateImages.ImageSize = new System.Drawing.Size(16, 16);
            this.stateImages.TransparentColor = System.Drawing.Color.Magenta;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.WrapContents = false;
            this.Layout += new System.Windows.Forms.LayoutEventHandler(this.ExpandoList_Layout);
            this.ResumeLayout(false);
        }

        private void ExpandoList_Layout(object sender, LayoutEventArgs e)
        {
            ScaleControls();
        }
    }
}
