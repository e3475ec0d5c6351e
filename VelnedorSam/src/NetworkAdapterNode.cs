using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Velnedor.Controls;
using Velnedor.Efx;
using Velnedor.WMI.EFX;
using System.Drawing.Drawing2D;

namespace Velnedor.Sam
{
    internal class NetworkAdapterNode : NodeBase, IExpanderViewDetailProvider, IMenuCallback
    {
        internal NetworkAdapterNode(ExpanderView owner, EfxTarget target, SerialRead config, NetworkAdapter adapter, ExpanderViewNode parent)
            : base(owner, target, config, string.Empty)
        {
            if (adapter == null)
                throw new ArgumentNullException("Must provide a network adapter");
            if (parent == null)
                throw new ArgumentNullException("Must provide a parent");

            Parent = parent;

            _adapterId = adapter.Id;
            _groupId = adapter.GroupId;
            _groupType = adapter.GroupType;
            _vlanTag = adapter.VLANTag;
            _priority = adapter.VLANPriority;
            Name = adapter.Name;

            _win32PnpDeviceId = string.Empty;

            CommonInit();
            Refresh(adapter);
        }

        private void CommonInit()
        {
            // The key holds host, group type, group id and adapter id, e.g. host "H1", type
            // GtPhysical, group 3, adapter 7 gives "H1_ADAPTER_GtPhysical.3.7". It identifies the
            // node in the saved config, so changing the format loses stored settings such as
            // LoadGraph.
            _key = string.Format("{3}_ADAPTER_{0}.{1}.{2}", _groupType, _groupId, _adapterId, Target.HostName);

            IconIndex = 0;
            InitialiseGraphs();
            InitStrings();


            // Adds three items, indices 1 to 3. Refresh writes interface name, bytes sent and
            // bytes received to Items[1..3], so it relies on these being present.
            for (int i = 1; i < 4; i++)
            {
                this.Items.Add(new ExpanderViewNodeItem(this));
            }

            // Add display items
            _detail = new ExpanderViewNodeDetail(this, 4);
            AddDetails(_detail);
            _detail.DetailProvider = this;
        }

        internal override void Shutdown()
        {
            // Saves the graph visibility under the same key InitialiseGraphs reads it from, then
            // shuts down child nodes.
            Owner.ConfigWriter.StartAdapter(Key);
            Owner.ConfigWriter.PutValue("LoadGraph", _showLoad);
            Owner.ConfigWriter.EndAdapter();

            foreach (ExpanderViewNode en in Children)
            {
                ((NodeBase)en).Shutdown();
            }
        }

        internal ulong Id { get { return _adapterId; } }
        internal ushort VlanId { get { return _vlanTag; } }

        internal Velnedor.Efx.NetworkAdapter Adapter
        {
            get
            {
                Velnedor.Efx.NetworkAdapter adapter;
                adapter = Target.FindNetworkAdapterById(_groupType, _groupId, _adapterId);
                return adapter;
            }
        }
        internal override Velnedor.Efx.Group Group
        {
            get { return Target.FindGroupById(_groupType, _groupId); }
        }

        /// <summary>
        /// 4095 is treated as the wildcard VLAN tag.
        /// </summary>
        internal bool IsWildCardVlan { get { return VlanId == Const.TaggingDisabled; } }

        internal bool Priority { get { return _priority; } }

        /// <summary>
        /// Marks the node tombstoned when its adapter id is no longer listed in the group, and
        /// returns whether it was found. The loop stops at the first match.
        /// </summary>
        internal bool CheckGroupMembership(Velnedor.Efx.Group group)
        {
            uint count = group.NetworkAdapterIdsCount;
            ulong[] array = group.NetworkAdapterIds;
            bool foundId = false;

            for (uint i = 0; ((i < count) && (!foundId)); i++)
            {
                foundId = array[i] == Id;
            }
            TombStoned = !foundId;
            return foundId;
        }

        internal void InitialiseGraphs()
        {
            int barWidth = 22;
            int border = 32;

            _load = new BarGraphRenderer(Owner);

            // The saved LoadGraph setting is read here; _showLoad's field default of true applies
            // when no value is stored.
            Owner.ConfigReader.MoveToAdapter(Key);
            _showLoad = Owner.ConfigReader.GetValue("LoadGraph", _showLoad);

            _load.Caption = "Load";
            _load.VerticalLegend = "%";
            _load.Font = new Font("Tahoma", 7, FontStyle.Regular);
            _load.BarCount = 2;
            _load.HorizontalLabels = new string[] { "Tx", "Rx" };
            _load.BorderStyle = Border3DStyle.Flat;
            _load.Color1 = new Color[] { Color.SteelBlue, Color.DarkGoldenrod };
            _load.Color2 = new Color[] { Color.LightBlue, Color.Cornsilk };
            _load.HasBorder = true;
            _load.InteriorBorder = new Size(1, 0);
            _load.Location = new System.Drawing.Point(10, 100);
            _load.Name = "load";
            _load.ShowHighWatermark = true;
            // Width scales with bar count: 32 + 22 * 2 = 76 pixels for the Tx and Rx bars.
            _load.Size = new System.Drawing.Size(border + (barWidth * _load.BarCount), 100);
            _load.Visible = false;
            _load.WatermarkStyle = DashStyle.Dot;
        }

        private void InitStrings()
        {
            // This would be better as Resources.strLoadXml but prefer to have data in one place until we are using it
            string xml =
                XmlRenderer.Start +
                    Properties.Resources.strTransmitLoad +
                    XmlRenderer.Nbsp +
                    "{0}" +
                    XmlRenderer.Nbsp +
                    Properties.Resources.strReceiveLoad +
                    XmlRenderer.Nbsp +
                    "{1}" +
                XmlRenderer.End;

            _shortTextFmt = xml;
        }

        /// <summary>
        /// The "maximum" speed at which this NA can run currently (no QoS limits taken into account). If we are unaware
        /// of the current speed (e.g. link down) but know the maximum we should use this - no need to call CurrentLinkSpeed.
        /// Only use CurrentLinkSpeed in preference if needed.
        /// </summary>
        internal override ulong MaximumLinkSpeed
        {
            get { return ((NodeBase)Parent).MaximumLinkSpeed; }
        }

        internal override ulong CurrentLinkSpeed
        {
            // Returns the current maximum link speed
            // It's always the link speed reported by the parent
            // unless the NA has a rate limit
            get
            {
                // A non-zero rate limit from the group overrides the parent's link speed; zero
                // means no known limit.
                ulong limit = FlexNicLimit;
                if (limit == 0)
                    return ((NodeBase)Parent).CurrentLinkSpeed;
                return limit;
            }
        }

        /// <summary>
        /// returns 0 if the rate limit (QoS limit usually) is unknown or this is the group (team) node
        /// </summary>
        private ulong FlexNicLimit
        {
            get
            {
                // Adjusts the current link speed to take into account
                // the flex nic limits set in the network group
                try
                {
                    Velnedor.Efx.Group group = Group;
                    uint count = group.NumNetworkAdapterIds;
                    // Works on a copy of the ids. The loop is bounded by NumNetworkAdapterIds, and
                    // any exception, such as a missing group or a short array, is turned into 0,
                    // meaning no limit.
                    ulong[] ids = new ulong[group.NetworkAdapterIds.Length];
                    Array.Copy(group.NetworkAdapterIds, ids, group.NetworkAdapterIds.Length);

                    for (uint i = 0; i < count; i++)
                    {
                        if (ids[i] == _adapterId)
                        {
                            // Rate limits are taken to be stored at the same index as the matching
                            // adapter id.
                            return group.NetworkAdapterRateLimits[i];
                        }
                    }
                    return 0;
                }
                catch
                {
                    return 0;
                }
            }
        }
        internal override bool LinkState { get { return ((NodeBase)Parent).LinkState; } }
        #region Implementation of IExpanderViewDetailProvider
        internal string Win32PnpDeviceId
        {
            get { return _win32PnpDeviceId; }
        }

        public override void Reload()
        {
            Velnedor.Efx.NetworkAdapter adapter = Target.FindNetworkAdapterById(_groupType, _groupId, _adapterId);
            if (adapter != null)
                adapter.Reload = true;
            base.Reload();
        }

        /// <summary>
        /// Works out the unusual state. When not in timeout, _Deleting or _Initializing marks
        /// the node unsafe. During a timeout, only a running or restarting adapter clears it.
        /// Without an adapter, a missing group means initialising.
        /// </summary>
        private bool HandleStrangeStates(Velnedor.Efx.NetworkAdapter na)
        {
            StrangeStates strangeState = StrangeState;
            if (na != null)
            {
                if (!IsTimeoutState)
                {
                    strangeState = (na.State == EFX_NetworkAdapter.StateEnum._Deleting || na.State == EFX_NetworkAdapter.StateEnum._Initializing) ? StrangeStates.Unsafe : StrangeStates.None;
                }
                else if (na.State == EFX_NetworkAdapter.StateEnum._Running || na.State == EFX_NetworkAdapter.StateEnum._Restarting)
                {
                    strangeState = StrangeStates.None;
                }
            }
            else
            {
                Group group = Target.FindGroupById(_groupType, _groupId);
                strangeState = group == null ? StrangeStates.Initialising : strangeState;
            }
            // When returning to the normal state, reload the IP addresses
            if ((strangeState == StrangeStates.None) && (StrangeState != StrangeStates.None))
            {
                na.ReloadIpAddresses();
            }
            StrangeState = strangeState;
            return IsTimeoutState;
        }

        private void RefreshCache(Velnedor.Efx.NetworkAdapter na)
        {
            _txBytesPC = na.BytesTransmittedPercentLoad;
            _txBytesPCPeak = na.BytesTransmittedPercentLoadPeak;
            _rxBytesPC = na.BytesReceivedPercentLoad;
            _rxBytesPCPeak = na.BytesReceivedPercentLoadPeak;
            _txBytes = na.BytesTransmittedPerSec;
            _txBytesPeak = na.BytesTransmittedPerSecPeak;
            _rxBytes = na.BytesReceivedPerSec;
            _rxBytesPeak = na.BytesReceivedPerSecPeak;
            _win32PnpDeviceId = na.Win32DeviceId;
        }

        public override void Refresh()
        {
            Refresh(null);
        }

        /// <summary>
        /// Called with an adapter at construction or with null from the periodic refresh, in which
        /// case the adapter is looked up. A disconnected host or a missing adapter tombstones the
        /// node and skips all updates.
        /// </summary>
        public void Refresh(Velnedor.Efx.NetworkAdapter na)
        {
            // Target not connected and we don't have an NA yet, tombstone
            if (!Target.IsWmiConnected)
            {
                TombStoned = true;
                return;
            }

            if (na == null)
            {
                na = Target.FindNetworkAdapterById(_groupType, _groupId, _adapterId);
            }
            // If we still don't know any nas, tombstone it - it probably isn't here anymore
            if (na == null)
            {
                TombStoned = true;
                return;
            }
            // Stays tombstoned while a delete is in progress even if the driver still reports the
            // adapter.
            TombStoned = na.IsTombStoned || _deleting;

            if (TombStoned)
                return;

            // Check for error states
            HandleStrangeStates(na);

            // Refresh stats
            na.UpdateStats(CurrentLinkSpeed);

            // Update display cache
            RefreshCache(na);

            // Update node
            Name = na.Name;
            Items[1].Text = na.InterfaceName;
            Items[2].Text = CommaNumber(na.BytesTransmitted, Owner.CommaNumbers);
            Items[3].Text = CommaNumber(na.BytesReceived, Owner.CommaNumbers);

            //// Update detail 
            var sb = new System.Text.StringBuilder(XmlRenderer.Start);
            if (!IsNormalState)
            {
                // State, MTU, bytes unavailable due to abnormal state
                sb.Append(Row(Properties.Resources.strPleaseCheckTheDeviceInDeviceManager, Color.Red, true));
            }
            else
            {
                sb.Append(Row("IP Address", Color.Black, IPAddressStr(na), true));
            }
            sb.Append(Row("VLAN identifier", Color.Black, _vlanTag.ToString(), false));
            sb.Append(XmlRenderer.Nbsp);
            sb.Append(Row("Traffic priority", Color.Black, _priority ? "enabled" : "disabled", false));
            sb.Append(XmlRenderer.End);
            _detail.Text = sb.ToString();

            // Map load report
            _load.SetValues(new double[] { _txBytesPC, _rxBytesPC });
            // A scaled graph shows the scale in its caption. At Scalar 1.0 the axis maximum is
            // "100"; at Scalar 10 it is "10".
            _load.Caption = "Load" + (_load.Scalar != 1.0 ? _load.ScalarString : string.Empty);
            _load.MaximumLabel = string.Format("{0}", 100.0 / _load.Scalar);
            _load.TooltipText = LoadStrs(
                _load.Scalar,

                _txBytes,
                _txBytesPC,
                _txBytesPeak,
                _txBytesPCPeak,

                _rxBytes,
                _rxBytesPC,
                _rxBytesPeak,
                _rxBytesPCPeak);

            // Call refresh setting all sub items to normal
            base.Refresh();
        }

        public override void Paint(Graphics graphics, Rectangle clientRect, int iconSpace, int indentSize, int indent)
        {
            // Order matters: unsafe beats initialising, which beats the link state.
            IconType func = IsUnsafe ? IconType.Disabled :
                IsInitialisingState ? IconType.Initialising :
                LinkState ? IconType.Connected : IconType.Unplugged;
            IconIndex = GetIconIndex(func, true);

            base.Paint(graphics, clientRect, iconSpace, indentSize, indent);
        }

        internal void Draw(ExpanderViewNodeDetail node, ExpanderView view, Graphics graphics, Rectangle displayRect, bool visible)
        {
            GetDisplayOffset(graphics);
            _displayRect = ExpanderViewNodeDetail.WorldTransform(graphics, displayRect);
            _visible = visible;

            // This happens when the details pane is being resized
            if (displayRect.Width < 1 || displayRect.Height < 1)
                return;

            if (!visible)
                return;

            int left = displayRect.X;
            int indentSize = 6;
            int top = displayRect.Y;
            int height = displayRect.Size.Height;
            // When the area is three rows high or less, a text summary is drawn in place of the
            // LED and graph.
            if (height <= node.RowHeight * 3)
            {
                string xml = XmlRenderer.Start + LoadXml(_txBytes, _txBytesPC, _rxBytes, _rxBytesPC, false) + XmlRenderer.End;
                var xr = new XmlRenderer() { Text = xml };
                xr.Render(graphics, new Rectangle(left, top, displayRect.Width, height));
            }
            else
            {
                top += GraphVerticalDisplacement;
                height -= GraphVerticalDisplacement;

                Size ledSize = DoLinkLed(graphics, left, top, displayRect.Width - left, height);
                left += ledSize.Width;
                left = DoGraph(graphics, _load, left, top, indentSize, height, _showLoad, _visible);
            }
        }

        protected override bool HandleClick(ExpanderView view, Point location, MouseButtons buttonState, bool otherHit)
        {
            bool dealtWith = base.HandleClick(view, location, buttonState, otherHit);
            // The context menu opens only on a right click that this node handled and no other
            // element claimed.
            if (dealtWith && !otherHit && buttonState == MouseButtons.Right)
            {
                ((IExpanderViewDetailProvider)this).MenuHandler(view, null, location);
            }
            return dealtWith;
        }

        void IExpanderViewDetailProvider.PaintHandler(ExpanderViewNodeDetail detail, Graphics graphics, Rectangle displayRect, bool visible)
        {
            this.Draw(detail, Owner, graphics, displayRect, visible);
        }

        // used to deal with last minute changes to context menus
        void IExpanderViewDetailProvider.MenuHandler(ExpanderView view, ExpanderViewNodeDetail detail, Point location)
        {
            Owner.ShowMenu(this, location, true);
        }

        private void OnMenuClick(object sender, EventArgs e)
        {
        }

        bool IExpanderViewDetailProvider.MouseHandler(ExpanderView view, ExpanderViewNodeDetail detail, Point location, MouseButtons buttonState, MouseEvent ev)
        {
            bool wasInRect = _inRect;
            _inRect = _visible && _displayRect.Contains(location);

            // Hides the tooltip when the pointer leaves the control or moves out of this node's
            // rectangle.
            if (ev == MouseEvent.Leave || (wasInRect && (wasInRect != _inRect)))
            {
                _load.MouseLeave();
                Owner.HideTooltip();
            }

            if (!_visible || ev != MouseEvent.Move)
                return false;

            // The graph works in offset coordinates, so the point is shifted before hit-testing.
            location = ApplyDisplayOffset(location);

            if (buttonState == MouseButtons.None && _load.MouseMove(location))
            {
                Owner.SetTooltip(_load.GetTooltipText());
            }
            else
            {
                Owner.HideTooltip();
            }

            return false;
        }

        Rectangle IExpanderViewDetailProvider.DisplayRectangle
        {
            get { return _visible ? _displayRect : Rectangle.Empty; }
        }
        #endregion

        #region IMenuCallback Members
        MenuItemState IMenuCallback.SupportShowGraphs
        {
            get { return MenuItemState.Show; }
        }

        bool IMenuCallback.CheckShowGraphs
        {
            get { return !FullyExpanded; }
        }

        void IMenuCallback.ShowGraphsToggle()
        {
            ToggleGraphs();
        }

        MenuItemState IMenuCallback.SupportTaskOffload
        {
            get { return !Target.IsLimitedOrBusy && !IsUnsafe ? MenuItemState.Show : MenuItemState.Grey; }
        }

        private bool ShowingFeatures { get { return _features != null; } }

        private int CloseFeatures()
        {
            int numClosed = 0;
            if (ShowingFeatures)
            {
                _features.Close();
                _features = null;
                numClosed = 1;
            }
            return numClosed;
        }

        void IMenuCallback.TaskOffload()
        {
            Velnedor.Efx.Group thisGroup = Target.FindGroupById(_groupType, _groupId);
            Velnedor.Efx.NetworkAdapter thisNetworkAdapter = thisGroup != null ? thisGroup.GetAdapterById(_adapterId) : null;
            if (thisGroup == null || thisNetworkAdapter == null)
            {
                Utilities.MessageBoxCannotFindData();
                return;
            }

            Velnedor.Efx.Port port = Target.FindPortById(thisGroup.KeyPortId);
            if (port == null)
            {
                Utilities.MessageBoxCannotFindData();
                return;
            }

            if (!thisNetworkAdapter.RunningNdis6OrLater)
            {
                MessageBox.Show(Properties.Resources.strAdapterDoesNotSupportNdis6, Properties.Resources.strUnableToConfigure, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }

            AdapterFeatures.SupportedFeatures supportedFeatures =
            (AdapterFeatures.SupportedFeatures)(
                (thisGroup.RssSupported ? (uint)AdapterFeatures.SupportedFeatures.Rss : 0) |
                (thisGroup.VmqSupported ? (uint)AdapterFeatures.SupportedFeatures.Vmq : 0) |
                (port.IPv6OffloadsSupported ? (uint)AdapterFeatures.SupportedFeatures.IPv6 : 0) |
                (port.WakeOnSupported ? (uint)AdapterFeatures.SupportedFeatures.WakeOn : 0)
            );

            // The dialog is created before the lock check. Aborting the lock prompt closes it
            // through CloseFeatures, so _features never points at a dialog that was not shown.
            _features = new AdapterFeatures(Target, thisNetworkAdapter, supportedFeatures, AdapterFeatures.VisibleGroups.All, Owner);
            _features.TopMost = Owner.KeepOnTop;
            _features.WindowClosing += new AdapterFeatures.WindowClosingHandler(_features_WindowClosing);
            if (!_features.HaveLocks)
            {
                DeviceLockUI lockUI = new DeviceLockUI();
                // Repeats until the locks are held or the user aborts; each retry shows the latest
                // lock reason and may force the lock.
                do
                {
                    lockUI.ProblemText = _features.LockReason;
                    DialogResult choice = lockUI.ShowDialog();
                    if (choice == DialogResult.Abort)
                    {
                        CloseFeatures();
                        return;
                    }
                    else
                    {
                        _features.TryLockDevice(lockUI.Force);
                    }
                } while (!_features.HaveLocks);
            }
            // Menus are updated after _features is set, so Configuration greys out while the
            // dialog is open.
            Owner.UpdateMenuItems(this);
            _features.Show();
        }

        /// <summary>
        /// Clears the reference so the menu entries become available again.
        /// </summary>
        void _features_WindowClosing(object sender)
        {
            _features = null;
            Owner.UpdateMenuItems(this);
        }

        MenuItemState IMenuCallback.SupportGraphs
        {
            get { return (_visible && !TombStoned) ? MenuItemState.Show : MenuItemState.Grey; }
        }

        MenuItemState IMenuCallback.SupportLoadGraph
        {
            get { return MenuItemState.Show; }
        }

        bool IMenuCallback.CheckLoadGraph
        {
            get { return _showLoad; }
        }

        void IMenuCallback.LoadGraph()
        {
            _showLoad = !_showLoad;
            Owner.InvalidateDisplay();
        }

        MenuItemState IMenuCallback.SupportConfiguration
        {
            get { return !Target.IsLimitedOrBusy && !ShowingFeatures && !TombStoned ? MenuItemState.Show : MenuItemState.Grey; }
        }

        MenuItemState IMenuCallback.SupportDeleteTeamVlan
        {
            get
            {
                if (!Utilities.IsTeamType(_groupType))
                    return MenuItemState.Hide;

                return !BlockMenus ? MenuItemState.Show : MenuItemState.Grey;
            }
        }

        /// <summary>
        /// Busy is raised before the delete so the menus grey out; it is cleared here only when
        /// DeleteThisVlan started nothing. If it started work, the completion chain clears it.
        /// </summary>
        void IMenuCallback.DeleteTeamVlan()
        {
            Target.Busy = true;
            if (!DeleteThisVlan())
                Target.Busy = false;
        }

        /// <summary>
        /// The team check below runs for any group type, so a non-team physical VLAN that is not
        /// the last one falls through to the generic path. Returning false means no work was
        /// started and the caller must clear Target.Busy itself; returning true hands Busy and the
        /// host lock to the completion chain.
        /// </summary>
        private bool DeleteThisVlan()
        {
            // Start deleting a vlan
            // If this is going to be the last Vlan, warn the user that this action will end up in the team being deleted and ask for 
            // confirmation
            if (_groupType == EFX_NetworkAdapter.GroupTypeEnum._VlanGroup)
            {
                Velnedor.Efx.Group gr = Target.FindGroupById(_groupType, _groupId);
                if ((gr != null) && (gr.NetworkAdapterIdsCount == 1))
                {
                    // This is the last Vlan
                    PortNode prnt = Parent as PortNode;
                    if (Owner.PromptOnRemove)
                    {
                        YesNoDialog ynd = new YesNoDialog(Properties.Resources.strConfirmAction, Properties.Resources.strLastVlan, true);
                        DialogResult answer = ynd.ShowDialog();
                        Owner.PromptOnRemove = ynd.ShowWarningInFuture;
                        if (answer == DialogResult.No)
                        {
                            return false;
                        }
                    }
                    // Deleting the only VLAN of a physical port goes through the port's VLAN group
                    // delete instead of the per-adapter path. prnt is assumed to be a PortNode; a
                    // different parent type gives null here.
                    prnt.DeleteVlanGroup(false);
                    return true;
                }
            }
            // Start deleting a team vlan
            // If this is going to be the last Team Vlan, warn the user that this action will end up in the team being deleted and ask for 
            // confirmation
            if (Utilities.IsTeamType(_groupType))
            {
                Velnedor.Efx.Group lgr = Target.FindGroupById(_groupType, _groupId);
                if ((lgr != null) && (lgr.NetworkAdapterIdsCount == 1))
                {
                    // This is the last Vlan
                    GroupNode prnt = Parent as GroupNode;
                    if (Owner.PromptOnGroupDelete)
                    {
                        YesNoDialog ynd = new YesNoDialog(Properties.Resources.strConfirmAction, Properties.Resources.strDeletingTheLastVLANFromATeam, true);
                        DialogResult answer = ynd.ShowDialog();
                        Owner.PromptOnGroupDelete = ynd.ShowWarningInFuture;
                        if (answer == DialogResult.No)
                        {
                            return false;
                        }
                    }
                    // Deleting the last team VLAN deletes the whole team through the parent
                    // GroupNode.
                    prnt.DoDeleteTeam(false);
                    return true;
                }
            }
            // Descend traversal is used to ensure that the correct objects are locked.
            // If the group type is a team, then it cannot be deleted if there this the only vlan
            if (!DeviceLockUI.LockOrShowMessageBox(Target, "Teaming Or VLAN"))  // "teaming or VLAN" is generic, since this code can be invoked from Team or VLAN nodes
                return false;

            // If we're asked to prompt before delete
            if (Owner.PromptOnRemove)
            {
                YesNoDialog d = new YesNoDialog(Properties.Resources.strConfirmAction, "Do you really want to delete this VLAN?", true);
                // The check box text would read "Do not warn about this action again"
                // Which has the opposite logic to PrompOnGroupDelete, [i.e. its "warn" rather than "remove"].
                DialogResult answer = d.ShowDialog();
                Owner.PromptOnRemove = d.ShowWarningInFuture;
                if (answer == DialogResult.No)
                {
                    // The host was locked above, so every early exit after the lock must unlock it
                    // again.
                    Target.UnlockHost();
                    return false;
                }
            }
            // Destroy the group (or in this case, the "fake" one)
            Velnedor.Efx.NetworkAdapter na = Target.FindNetworkAdapterById(_groupType, _groupId, _adapterId);
            if (na == null)
            {
                Owner.RefreshUI();
                MessageBox.Show(Owner, "Unable to delete this VLAN. The display is being refreshed.", "Missing VLAN", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                Target.UnlockHost();
                return false;
            }

            // especially over the network. So use a background thread
            // When complete, the complete handling thread will release the host

            System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();
            bw.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWork);
            bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            // Ensure we don't run through our normal match function and put it back...
            TombStoned = true;

            // Ensure the user knows it's busy doing something
            Owner.UseWaitCursor = true;
            // Withdraw all selections as we are likely to disable selected nodes / entire display
            Owner.Nodes.ClearSelection();
            // Go carefully, don't drop the refresh...
            bw.RunWorkerAsync(na);
            return true;
        }

        /// <summary>
        /// Runs on a worker thread, so it must not touch UI. Result is always set to a bool before
        /// any return, which worker_RunWorkerCompleted relies on when it unboxes it.
        /// </summary>
        private void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            Velnedor.Efx.NetworkAdapter na = e.Argument as Velnedor.Efx.NetworkAdapter;
            // Set before the delete call so a concurrent Refresh keeps the node tombstoned and
            // BlockMenus greys the menus while the delete is in progress.
            _deleting = true;
            string devID = na.Win32DeviceId;
            uint status;
            na.DeleteImmediate(out status);
            if (EFX.IsError(status))
            {
                e.Result = false; // Is false to signal to UI thread that we haven't deleted it

                return;
            }
            else
            {
                e.Result = true; // Is true to signal to UI thread that we have deleted it
            }

            // Device cleanup through Devcon only acts on this machine, so it is skipped for remote
            // targets.
            if (Target.IsLocal)
            {
                // Also remove the OS adapter - which it should have removed itself - but the VWD service goes
                // weird when deleting stuff etc, and it doesn't always manage.
                // So clean up after it, but only if we are connected locally
                Velnedor.Win32.Devcon.RemoveAll(devID);
            }
        }

        /// <summary>
        /// Runs on the UI thread. On failure _deleting is cleared so the node can come back on the
        /// next refresh; on success the node is removed at once. In both cases the host stays
        /// locked until DisplayRefreshedEvent.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            bool deleted = e.Error == null && (bool)e.Result;

            if (!deleted)
            {
                MessageBox.Show(Owner, "Unable to delete this VLAN - could it have been deleted by another user?", "Missing VLAN", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                _deleting = false;
                // Removed code that keeps driver objects alive here because we would only enter abnormal state because the driver object was missing anyway - usually deleted by another user
                // Therefore wait for a refresh to occur to remove the item
            }
            else
            {
                // Ok, it's deleted, remove us from the tree
                // Refresh and the matching will sort it out
                Owner.Nodes.Remove(this);
            }

            // Allow the target to Refresh to pick up on the new state
            Target.RefreshedEvent += new EfxTarget.EfxTargetEventHandler(Target_RefreshedEvent);
            // Sync to redraw the tree before allowing other things to start
            Owner.ReloadNodes();


            Target.RefreshNow();
            // We'll release the Host and carry on in the Target_RefreshedEvent handlerstill deleting nodes for a while
        }

        // There's no guarantee that worker_RunWorkerCompleted actually causes an update of the UI in a timely fashion - which, obviously,
        // causes the UI to not look right - e.g. deleting a VLAN and not seeing it disappear.
        // Let's hang on to the Refreshed event and do something once we see that
        private delegate void Target_RefreshedEventHandler(MainView sender);
        /// <summary>
        /// Second stage of the delete completion chain. It unhooks itself at once so only the first
        /// refresh after the delete advances the chain, then waits for the display to report it has
        /// redrawn.
        /// </summary>
        private void Target_RefreshedEvent(Velnedor.Efx.EfxTarget sender)
        {
            // Disconnect from this event handler
            Target.RefreshedEvent -= new EfxTarget.EfxTargetEventHandler(Target_RefreshedEvent);
            // Connect to the next stage
            Owner.DisplayRefreshed += new MainView.DisplayRefreshedHandler(DisplayRefreshedEvent);
        }

        /// <summary>
        /// Final stage of the delete chain. The host lock, Busy flag and wait cursor are released
        /// only here, after the display has actually refreshed, not when the worker finishes, so no
        /// other operation can start against a tree that still shows the deleted VLAN.
        /// </summary>
        private void DisplayRefreshedEvent(MainView sender)
        {
            if (InvokeRequired)
            {
                // DisplayRefreshed can be raised off the UI thread; re-posting keeps UnlockHost,
                // Busy and the wait cursor on the UI thread.
                BeginInvoke(new Target_RefreshedEventHandler(DisplayRefreshedEvent), sender);
                return;
            }

            // Disconnect from here to avoid repeated entry into this method (and pointless work btw)
            Owner.DisplayRefreshed -= new MainView.DisplayRefreshedHandler(DisplayRefreshedEvent);
            // We have to put this here because the worker usually completes before this code gets processed, and if we re-renew the host, we might run into trouble
            // So only go once we have been told the display has actually been refreshed
            Target.UnlockHost();
            Target.Busy = false;
            Owner.UseWaitCursor = false;
        }

        MenuItemState IMenuCallback.SupportSeparator1
        {
            get { return MenuItemState.Show; }
        }

        MenuItemState IMenuCallback.SupportDeleteVlan
        {
            get
            {
                if (_groupType != EFX_NetworkAdapter.GroupTypeEnum._VlanGroup)
                    return MenuItemState.Hide;

                return !BlockMenus ? MenuItemState.Show : MenuItemState.Grey;
            }
        }

        /// <summary>
        /// Unlike DeleteTeamVlan this does not set Target.Busy first, yet the completion chain
        /// still clears it afterwards.
        /// </summary>
        void IMenuCallback.DeleteVlan()
        {
            DeleteThisVlan();
        }

        MenuItemState IMenuCallback.SupportTeamingSubMenu
        {
            get { return Utilities.IsTeamType(_groupType) && !TombStoned ? MenuItemState.Show : MenuItemState.Hide; }
        }

        MenuItemState IMenuCallback.ShowTeamingUpperSeparator
        {
            get { return MenuItemState.Show; }
        }

        MenuItemState IMenuCallback.SupportVlanSubMenu
        {
            get { return _groupType == EFX_NetworkAdapter.GroupTypeEnum._VlanGroup ? (!TombStoned ? MenuItemState.Show : MenuItemState.Grey) : MenuItemState.Hide; }
        }

        private bool ShowingStats { get { return _statsWin != null; } }

        private int CloseStats()
        {
            int numClosed = 0;
            if (ShowingStats)
            {
                _statsWin.Close();
                _statsWin = null;
                numClosed = 1;
            }
            return numClosed;
        }

        MenuItemState IMenuCallback.SupportStatistics
        {
            get { return !ShowingStats && !IsUnsafe ? MenuItemState.Show : MenuItemState.Grey; }
        }

        void IMenuCallback.Statistics()
        {
            // The menu greys this entry while a window is open, so only one statistics window
            // exists per node.
            _statsWin = new GeneralStatistics(Target, this, _groupType, _groupId, _adapterId);
            _statsWin.TopMost = Owner.KeepOnTop;
            _statsWin.WindowClosing += new GeneralStatistics.WindowClosingHandler(stats_OnClosing);
            Owner.RefreshMmcMenu();
            _statsWin.Show(Owner);
        }

        private void stats_OnClosing(object sender)
        {
            _statsWin = null;
            Owner.RefreshMmcMenu();
        }
        #endregion

        #region NodeBase overrides
        internal override int CloseAllWindowsNow()
        {
            int numClosed = 0;
            numClosed += CloseFeatures();
            numClosed += CloseStats();
            return numClosed;
        }
        #endregion

        #region convenience members
        protected bool BlockMenus
        {
            // Any open child window, a delete in progress, a busy or limited target, or a
            // tombstoned node blocks the delete menus.
            get { return Target.IsLimitedOrBusy || ShowingFeatures || ShowingStats || _deleting || TombStoned; }
        }
        #endregion

        #region Implementation
        private ExpanderViewNodeDetail _detail;

        private ulong _adapterId;
        private ulong _groupId;
        private EFX_NetworkAdapter.GroupTypeEnum _groupType;
        private ushort _vlanTag;
        private bool _priority;
        private BarGraphRenderer _load;
        private bool _showLoad = true;
        private bool _visible;
        private Rectangle _displayRect;
        private float _txBytesPC;
        private float _txBytesPCPeak;
        private float _rxBytesPC;
        private float _rxBytesPCPeak;

        private ulong _txBytes;
        private ulong _txBytesPeak;
        private ulong _rxBytes;
        private ulong _rxBytesPeak;
        private string _win32PnpDeviceId;
        private string _shortTextFmt;
        private bool _inRect;
        private AdapterFeatures _features;
        private bool _deleting;
        private GeneralStatistics _statsWin;
        #endregion
    }
}
