/*
 * Wraps one virtual network adapter of a port group and keeps it in step with two WMI sources: the
 * EFX_NetworkAdapter found by group type, group id and adapter id, and the matching CIMV2 adapter
 * and its configuration, found through the PnP device id. The constructor validates its input and
 * registers with the group and root view. It then starts a thread that does the first lookup and
 * finally enqueues the object. UpdateData repeats the lookups on each refresh and fills the
 * displayed properties, statistics and IP addresses. Each queued setter re-queries the adapter,
 * calls one WMI setter and may commit through DoApply. DoApply raises the group's
 * ConfigurationChanged, which sets Rescan for the next UpdateDisplay.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Windows.Forms;
using Velnedor.WMI;
using Velnedor.WMI.EFX;
using Velnedor.WMI.CIMV2;

namespace Velnedor.Sam
{
    /// <summary>
    /// Objects are equal when both have a group and the two share the same Id and the same Group;
    /// see Equals at the end.
    /// </summary>
    internal class Vlan : ObjectBase, IReport, IEquatable<Vlan>
    {
        /// <summary>
        /// Guards the one-time read of the VLAN tag and priority in ApplyNetworkAdapterData, so
        /// later refreshes leave those two displayed properties unchanged. The VLANTag and Priority
        /// getters still read live values.
        /// </summary>
        private bool _haveInitialised = false;
        /// <summary>
        /// Built lazily by CreateDetailPages and dropped by DeleteUI. While it is null,
        /// UpdateDisplay, EnhancedMode and BuildReport skip all page work.
        /// </summary>
        private VlanDetailPage _detail = null;

        /// <summary>
        /// Cached tag that VLANTag returns while no EFX adapter is loaded; it stays 1 until the
        /// first successful ApplyNetworkAdapterData.
        /// </summary>
        private ushort _tag = 1;
        private String _pnpDeviceName = String.Empty;
        /// <summary>
        /// Escaped PnP device id; while it is empty, GetCimNetworkAdapterByPnpDeviceId returns
        /// false without querying.
        /// </summary>
        private String _pnpDeviceId = String.Empty;
        /// <summary>
        /// CIM DeviceID; an empty value makes UpdateData retry the CIM lookup and skip the
        /// configuration query.
        /// </summary>
        private String _deviceId = String.Empty;
        private String _escapedName = String.Empty;

        // NIC.ID
        private UInt64 _wmiId;
        /// <summary>
        /// Priority snapshot taken on first initialisation; the Priority getter returns it only
        /// while no adapter is loaded.
        /// </summary>
        private bool _priority;
        /// <summary>
        /// Group id taken from the port group at construction and used as a key in every adapter
        /// query.
        /// </summary>
        private UInt64 _groupId;
        /// <summary>
        /// Group type fixed at construction. It selects the adapter query and decides which kind of
        /// detail page, if any, is built.
        /// </summary>
        private EFX_PortGroup.GroupTypeEnum _type;
        private EFX_PortGroup.GroupTypeEnum _dbgGroupType;
        /// <summary>
        /// Handler that discards query errors; only the protocol query in VlanProtocols uses it.
        /// </summary>
        private EFX.QueryExceptionHandler _dummyEh = null;
        /// <summary>
        /// Last backing state seen by UpdateAndNotifyStateChange. It starts at the enum's default
        /// value, so the first refresh that sees any other state raises BackingStateChanged.
        /// </summary>
        private EFX_NetworkAdapter.StateEnum _state;

        /// <summary>
        /// Requires a non-null EFX port group and a non-zero adapter id. Every field the worker
        /// thread reads is set before that thread starts.
        /// </summary>
        internal Vlan(PortGroup pg, EFX_PortGroup wpg, UInt64 vlanId, RootViewControl root)
            : base(pg, root)
        {
            if (wpg == null)
            {
                throw new ArgumentNullException("wpg");
            }

            if (vlanId == 0)
            {
                throw new ArgumentOutOfRangeException("VLAN id cannot be 0");
            }

            // Any configuration change in the group, including one raised by this object's own
            // setters, marks the object for a rescan.
            Group.ConfigurationChanged += new PortGroup.ConfigurationChangedNotification(GroupConfigurationChanged);
            _dummyEh = new EFX.QueryExceptionHandler(DummyExceptionHandler);
            _wmiObj.PortGroup = wpg;
            _wmiId = vlanId;
            _groupId = wpg.Id;
            // Both fields take the group type once; they are never refreshed from WMI afterwards.
            _dbgGroupType = _type = wpg.GroupType;  // for debugging
            pg.AddObject(this);
            Root.AddToExpando(pg);

            // The first WMI lookup runs off the constructing thread, so the constructor returns
            // before the adapter is known and Name may still be empty.
            new System.Threading.Thread(this.ThreadProc).Start();
        }

        /// <summary>
        /// Fetches the adapter and applies its data; a ManagementException is dropped. Enqueue sits
        /// in finally, so the object is queued even when the adapter is missing or the query
        /// throws.
        /// </summary>
        private void ThreadProc ()
        {
            try
            {
                if (GetWmiNetworkAdapter())
                {
                    ApplyNetworkAdapterData();
                }
            }
            catch (ManagementException)
            {
            }
            finally
            {
                Enqueue();
            }
        }

        /// <summary>
        /// Undoes the constructor's registrations. Dequeue comes first so no further queued work is
        /// picked up. The expando list is only touched when the group type is non-zero.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Dequeue();

                if (Group.GroupType != 0)
                    Root.RemoveFromExpandoList(this);

                Group.RemoveObject(this);
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Releases the page; the next CreateDetailPages call builds a fresh one.
        /// </summary>
        internal override void DeleteUI()
        {
            _detail = null;
        }

        /// <summary>
        /// Forwarded only to an existing page; the value is not stored here, so a page created
        /// later does not receive it from this setter.
        /// </summary>
        internal override bool EnhancedMode
        {
            set
            {
                if (_detail != null)
                {
                    _detail.EnhancedMode = value;
                }
            }
        }

        #region WMI Retrieval
        /// <summary>
        /// Re-queries the EFX adapter on every call; CanCallHost and Delete depend on this. A
        /// missing adapter sets the NotFound state and returns false. When it is found, the PnP id
        /// and memo are read, and a ManagementException while reading them is ignored, so the
        /// result is still true.
        /// </summary>
        private bool GetWmiNetworkAdapter()
        {
            _wmiObj.NetAdapter = EFX_NetworkAdapter.GetExactlyOne(TargetHost.WMIConnection, _type, _groupId, _wmiId, _queryExceptionHandler);

            if (_wmiObj.NetAdapter == null)
            {
                ChangeWmiState(ObjectState.State.NotFound);
                return false;
            }


            try
            {
#pragma warning disable 168
                // The raw property is tested before the typed getter is used; a null there leaves
                // the previous _pnpDeviceId unchanged.
                if (_wmiObj.NetAdapter.BaseObject["PnpDeviceId"] != null) // attribute doesn't exist on older drivers
                {
                    _pnpDeviceId = Utils.EscapePath(_wmiObj.NetAdapter.PnpDeviceId);
                }
#pragma warning restore 168

                Memo = _wmiObj.NetAdapter.Memo;
            }
            catch (ManagementException)
            {
            }

            return true;
        }

        /// <summary>
        /// Looks up the CIMV2 adapter by PnP id, then refreshes stats, escaped name, DeviceID and
        /// MAC address from it. It returns false when the PnP id is empty or nothing matches, and
        /// then _deviceId keeps its previous value.
        /// </summary>
        private bool GetCimNetworkAdapterByPnpDeviceId()
        {
            if (_pnpDeviceId.Length == 0)
            {
                return false;
            }

            _wmiObj.CimNetworkAdapter = Utilities.GetNetworkAdapterByPnpDeviceId(TargetHost.CIMConnection, _pnpDeviceId, _queryExceptionHandler);

            if (_wmiObj.CimNetworkAdapter == null)
            {
                return false;
            }
            _stats.Update(_wmiObj.CimNetworkAdapter);

            _escapedName = GetEscapedName(_wmiObj.CimNetworkAdapter.Name);

            _deviceId = _wmiObj.CimNetworkAdapter.DeviceID;

            // The MAC property is only written when WMI reports one, so an earlier value survives
            // a null.
            if ((_wmiObj.CimNetworkAdapter != null) && (_wmiObj.CimNetworkAdapter.MACAddress != null))
            {
                base[Index.MACAddress] = _wmiObj.CimNetworkAdapter.MACAddress;
            }

            return true;
        }

        /// <summary>
        /// Loads the configuration for the stored DeviceID. Addresses are parsed only when IP is
        /// enabled; otherwise the existing address list is left as it is.
        /// </summary>
        private void GetCimNetworkAdapterConfig()
        {
            _wmiObj.CimAdapterConfig = Utilities.GetNetworkAdapterConfig(TargetHost.CIMConnection, _deviceId, _queryExceptionHandler);

            if ((_wmiObj.CimAdapterConfig != null) && (_wmiObj.CimAdapterConfig.IPEnabled))
            {
                base.ParseIPAddresses(_wmiObj.CimAdapterConfig.DHCPEnabled, _wmiObj.CimAdapterConfig.IPAddress, _wmiObj.CimAdapterConfig.IPSubnet, _wmiObj.CimAdapterConfig.DefaultIPGateway, false);
            }
        }

        /// <summary>
        /// The object's key is built from the adapter's group id and adapter id; it is set once,
        /// when the name is first filled.
        /// </summary>
        private void MakeKey(EFX_NetworkAdapter wna)
        {
            SetKey(wna.GroupId, true, wna.Id);
        }

        /// <summary>
        /// Copies EFX adapter data into the displayed properties. Name and key are set only while
        /// Name is empty, and tag and priority only once. Byte counters and the OK state update on
        /// every call. The NetworkAdapter property is set even when no adapter is loaded.
        /// </summary>
        private void ApplyNetworkAdapterData()
        {
            if (_wmiObj.NetAdapter != null)
            {
                // we don't have a key until we find the networkadapter so get it now
                if (Name.Length == 0)
                {
                    // Name must be filled before MakeKey so that a later call skips this branch
                    // and the key is not rebuilt.
                    Name = this._pnpDeviceName = _wmiObj.NetAdapter.PnpDeviceName;
                    MakeKey(_wmiObj.NetAdapter);
                }

                if (!this._haveInitialised)
                {
                    this._haveInitialised = true;
                    this._tag = _wmiObj.NetAdapter.VLANTag;

                    // A tag of 0 shows the untagged text and Const.TaggingDisabled shows the
                    // default text; any other value, such as 5, is shown as the number 5.
                    if (_tag == 0)
                    {
                        SetProperty(ObjectBase.Index.VLANTag, Sam.Properties.Resources.strZeroUntagged);
                    }
                    else if (_wmiObj.NetAdapter.VLANTag == Const.TaggingDisabled)
                    {
                        SetProperty(ObjectBase.Index.VLANTag, Sam.Properties.Resources.strDefault);
                    }
                    else
                    {
                        SetProperty(ObjectBase.Index.VLANTag, this._tag);
                    }

                    this._priority = _wmiObj.NetAdapter.VLANPriority;
                    SetProperty(ObjectBase.Index.Priority, this._priority);
                }

                // Stats are refreshed first so that the Rx/Tx properties copy the current
                // counters.
                _stats.Update(_wmiObj.NetAdapter);

                SetProperty(Index.RxBytes, _stats.rxBytes);
                SetProperty(Index.TxBytes, _stats.txBytes);

                ChangeWmiState(ObjectState.State.OK);
            }

            // Only a group with exactly one port names a backing adapter; a group with no ports or
            // several ports shows "n/a".
            if ((Group != null) && (Group.PortCount == 1))
            {
                SetProperty(Index.NetworkAdapter, Group.Port0.Name);
            }
            else
            {
                SetProperty(Index.NetworkAdapter, "n/a");
            }
        }
        #endregion

        /// <summary>
        /// Placeholders are out of order. With group 3, adapter 7 and tag 5 the output reads
        /// "name": type 3.7 BackState=state Tag=5 Pri=False, with group and adapter ids joined by a
        /// dot.
        /// </summary>
        public override string ToString()
        {
            return string.Format("\"{0}\": {6} {5}.{1} BackState={4} Tag={2} Pri={3}", Name, _wmiId, _tag, _priority, BackingState, _groupId, _type);
        }

        #region UI Manipulation

        // Create any pages that this object uses. Each object must be re-parenteable since it may be added and removed from 
        // the UI multiple times over it's lifetime.
        //
        // To ensure correct the object graceful handles the case where CreatePages is called multiple times.

        internal override void CreateDetailPages()
        {
            // Safe to call repeatedly: an existing page is reused and only Dock is re-applied. The
            // _VlanGroup type passes Port0 to the page, team types pass null, and any other type
            // gets no page.
            if (!IsDisplayable)
            {
                return;
            }

            // The page is a control, so it must be built on the UI thread; the call is re-entered
            // there through Invoke.
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(this.CreateDetailPages));
                return;
            }
            if (_detail == null)
            {
                if (this._type == EFX_PortGroup.GroupTypeEnum._VlanGroup)
                {
                    _detail = new VlanDetailPage(this, Group.Port0, Name, TargetHost.IsLocal, this._type);
                }
                else if (Utilities.IsTeamType(_type))
                {
                    _detail = new VlanDetailPage(this, null, Name, TargetHost.IsLocal, this._type);
                }
            }

            if (_detail != null)
            {
                _detail.Dock = DockStyle.Fill;
            }
        }

        // Display the detail page the object uses
        internal override void ShowDetailPage(Control parent)
        {
            // Ensures the page exists before it is swapped into the parent; without a page the
            // parent is left unchanged.
            CreateDetailPages();

            if (_detail != null)
            {
                SwapPages(parent, _detail);
            }
        }

        /// <summary>
        /// True only when the page exists, is a direct child of the parent and is visible.
        /// </summary>
        internal override bool IsSelectedDetail(Control parent)
        {
            return (_detail != null && parent.Controls.Contains(_detail) && _detail.Visible);
        }
        #endregion

        /// <summary>
        /// The setter enforces the same non-zero rule as the constructor.
        /// </summary>
        internal UInt64 NetworkAdapterId
        {
            get
            {
                return (this._wmiId);
            }

            set
            {
                if (value == 0)
                {
                    throw new ArgumentOutOfRangeException("value", value, "The Id cannot be 0");
                }
                _wmiId = value;
            }
        }

        /// <summary>
        /// Live tag when the adapter is loaded, otherwise the cached _tag.
        /// </summary>
        internal ushort VLANTag
        {
            get
            {
                if (_wmiObj.NetAdapter == null)
                {
                    return this._tag;
                }
                else
                {
                    return _wmiObj.NetAdapter.VLANTag;
                }
            }
        }
        internal bool Priority
        {
            get
            {
                if (_wmiObj.NetAdapter == null)
                {
                    return _priority;
                }
                else
                {
                    return _wmiObj.NetAdapter.VLANPriority;
                }
            }
        }
        /// <summary>
        /// False when no adapter is loaded. Otherwise it is true for every tag except
        /// Const.TaggingDisabled, including the untagged value 0.
        /// </summary>
        internal bool VLANEnabled
        {
            get
            {
                if (_wmiObj.NetAdapter == null)
                {
                    return false;
                }
                else
                {
                    return (_wmiObj.NetAdapter.VLANTag != Const.TaggingDisabled);
                }
            }
        }

        #region Display

        internal ulong Id
        {
            get
            {
                return _wmiId;
            }
        }
        /// <summary>
        /// Returns a new array each time, filled by ParseIPAddresses, so callers cannot change the
        /// stored list.
        /// </summary>
        internal AddressData[] IPAddress
        {
            get
            {
                return this._ipAddresses.ToArray();
            }
        }
        #endregion

        /// <summary>
        /// Refresh order matters: the EFX adapter supplies the PnP id, the PnP id finds the CIM
        /// adapter, and its DeviceID finds the configuration. The CIM adapter is only re-queried
        /// when the DeviceID is unknown or force is set. The result is true once the EFX adapter is
        /// found, even if the CIM lookups fail.
        /// </summary>
        internal override bool UpdateData(ObjectType type, bool force)
        {
            // The base check always receives ObjectType.VLAN, whatever type the caller passed.
            if (!base.UpdateData(ObjectType.VLAN, force))
            {
                return false;
            }

            if (!GetWmiNetworkAdapter())
            {
                return false;
            }

            if ((_deviceId.Length == 0) || (force))
            {
                GetCimNetworkAdapterByPnpDeviceId();
            }

            if (_deviceId.Length > 0)
            {
                GetCimNetworkAdapterConfig();
            }

            ApplyNetworkAdapterData();

            UpdateAndNotifyStateChange();

            return true;
        }

        /// <summary>
        /// Pushes state and data to the page, then clears Rescan, so one configuration change leads
        /// to one rescan.
        /// </summary>
        internal override void UpdateDisplay()
        {
            if (_detail == null)
            {
                return;
            }

            _detail.StateChange(ObjectType.VLAN, WmiState);
            _detail.UpdateDisplay(_stats, _wmiObj, Rescan);
            Rescan = false;
        }

        /// <summary>
        /// Dequeues and marks the object as Deleting before calling WMI; on a false result it stays
        /// dequeued and in the Deleting state. Any exception is reported through HandleException
        /// and gives false.
        /// </summary>
        internal bool Delete()
        {
            UInt32 cc = 0;
            try
            {
                Dequeue();

                ChangeWmiState(ObjectState.State.Deleting);

                if (!GetWmiNetworkAdapter())
                {
                    return false;
                }
                // The PnP id is read before the delete call and is later used to remove the local
                // device entries.
                string handle = _wmiObj.NetAdapter.PnpDeviceId;

                _wmiObj.NetAdapter.EFX_NetworkAdapter_Delete(out cc);
                if (!EFX.IsError(cc))
                {
                    // Device removal runs only on the local host and only after WMI reported no
                    // error.
                    if (TargetHost.IsLocal)
                    {
                        Velnedor.Win32.Devcon.RemoveAll(handle);
                    }
                }
                return !EFX.IsError(cc);
            }
            catch (Exception ex)
            {
                HandleException(ex, "Delete()");
                return false;
            }
        }

        /// <summary>
        /// Handler for the group's ConfigurationChanged event; the flag is consumed by
        /// UpdateDisplay.
        /// </summary>
        private void GroupConfigurationChanged(ObjectBase sender)
        {
            Rescan = true;
        }

        /// <summary>
        /// Maps a completion code to success when EFX.IsError reports no error.
        /// </summary>
        private bool DoReturnBool(uint cc)
        {
            return !EFX.IsError(cc);
        }
        private UInt32 DoReturnUint(uint cc)
        {
            return cc;
        }
        /// <summary>
        /// Runs synchronously, not through PushAction. It returns false when the adapter cannot be
        /// found or the call throws, and raises the group change only on success.
        /// </summary>
        internal bool SetMemo(string desc)
        {
            UInt32 cc = 0;
            try
            {
                if (CanCallHost())
                {
                    this._wmiObj.NetAdapter.EFX_NetworkAdapter_SetMemo(desc, out cc);
                    if (!EFX.IsError(cc))
                    {
                        Group.RaiseConfigurationChanged(this);
                    }
                    return DoReturnBool(cc);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "SetMemo({0})", desc);
            }
            return false;
        }

        /// <summary>
        /// Same pattern as SetMemo: re-query, call WMI, and notify the group only when the code is
        /// not an error.
        /// </summary>
        internal bool SetName(string name)
        {
            UInt32 cc = 0;
            try
            {
                if (CanCallHost())
                {
                    _wmiObj.NetAdapter.EFX_NetworkAdapter_SetName(name, out cc);
                    if (!EFX.IsError(cc))
                    {
                        Group.RaiseConfigurationChanged(this);
                    }
                    return DoReturnBool(cc);
                }
            }
            catch (Exception ex)
            {
                HandleException(ex, "SetName({0})", name);
            }
            return false;
        }
        /// <summary>
        /// Commits a setter's result. ApplyChanges runs only when apply is set and the setter's
        /// code maps exactly to Success. A committed change re-reads the adapter and notifies the
        /// group. The result is UInt32.MaxValue when the adapter is gone and 0xFFFFFFFD on an
        /// exception; otherwise it is the last WMI code.
        /// </summary>
        private UInt32 DoApply(UInt32 cc, bool apply)
        {
            try
            {
                if (!CanCallHost())
                {
                    return UInt32.MaxValue;
                }

                if ((apply) && (EFX.ToCC(cc) == EFX.CompletionCode.Success))
                {
                    _wmiObj.NetAdapter.EFX_NetworkAdapter_ApplyChanges(out cc);
                    if (!EFX.IsError(cc))
                    {
                        GetWmiNetworkAdapter();
                        Group.RaiseConfigurationChanged(this);
                    }
                }
                return cc;
            }
            catch (Exception ex)
            {
                HandleException(ex, "DoApply()");
                return 0xFFFFFFFD;
            }
        }
        /// <summary>
        /// Refreshes the adapter as a side effect (PnP id, memo, NotFound state); each queued
        /// setter therefore queries WMI once here and again in DoApply.
        /// </summary>
        private bool CanCallHost()
        {
            return GetWmiNetworkAdapter();
        }

        /// <summary>
        /// Major version plus minor version divided by ten, so 6 and 2 give 6.2; 0 means no adapter
        /// is loaded.
        /// </summary>
        internal double NDISVersion
        {
            get
            {
                if (_wmiObj.NetAdapter == null)
                {
                    return 0;   // not available
                }
                else
                {
                    return _wmiObj.NetAdapter.NdisMajorVersion + (_wmiObj.NetAdapter.NdisMinorVersion / 10.0);
                }
            }
        }

        internal bool IsEfxNetAdapterAvailable
        {
            get
            {
                return (_wmiObj.NetAdapter != null);
            }
        }

        /// <summary>
        /// Reports Dormant while no adapter is loaded.
        /// </summary>
        internal EFX_NetworkAdapter.StateEnum BackingState
        {
            get
            {
                if (_wmiObj.NetAdapter == null)
                {
                    return EFX_NetworkAdapter.StateEnum._Dormant;   // not available
                }
                return _wmiObj.NetAdapter.State;
            }
        }

        /// <summary>
        /// Requires both the CIM adapter and its configuration; IPEnabled and DHCPEnabled depend on
        /// this.
        /// </summary>
        internal bool IsWin32NetworkAdapterAvailable
        {
            get
            {
                return (_wmiObj.CimAdapterConfig != null) && (_wmiObj.CimNetworkAdapter != null);
            }
        }

        internal bool IPEnabled
        {
            get
            {
                if (!IsWin32NetworkAdapterAvailable)
                {
                    return false;
                }
                return _wmiObj.CimAdapterConfig.IPEnabled;
            }
        }

        private void DummyExceptionHandler (Exception ex, string queryStr)
        {
        }

        /// <summary>
        /// Queried from WMI on every get. Because IPEnabled and DHCPEnabled require the CIM
        /// adapter, it is loaded whenever the query runs. Query errors are discarded.
        /// </summary>
        internal List<NetworkProtocol> VlanProtocols
        {
            get
            {
                if (Root.IsConnected && (this.IPEnabled || this.DHCPEnabled))
                {
                    return Utilities.GetNetworkProtocols(Root.TargetHost.CIMConnection, this._wmiObj.CimNetworkAdapter.DeviceID, _dummyEh);
                }
                else
                {
                    return new List<NetworkProtocol>();
                }
            }
        }
        
        internal bool DHCPEnabled
        {
            get
            {
                if (!IsWin32NetworkAdapterAvailable)
                {
                    return false;
                }
                return _wmiObj.CimAdapterConfig.DHCPEnabled;
            }
        }

        /// <summary>
        /// Receives the previous state; the new one is available through BackingState.
        /// </summary>
        internal delegate void BackingStateChangedNotification(Vlan sender, EFX_NetworkAdapter.StateEnum oldState);
        internal event BackingStateChangedNotification BackingStateChanged;

        /// <summary>
        /// Raises the event only when a loaded adapter's state differs from the last one seen.
        /// _state is updated before the handlers run, so a nested refresh does not raise again for
        /// the same state.
        /// </summary>
        private void UpdateAndNotifyStateChange()
        {
            if (_wmiObj.NetAdapter != null)
            {
                if (_wmiObj.NetAdapter.State != _state)
                {
                    EFX_NetworkAdapter.StateEnum savedState = _state;
                    _state = _wmiObj.NetAdapter.State;
                    if (BackingStateChanged != null)
                    {
                        BackingStateChanged(this, savedState);
                    }
                }
            }
        }

        /// <summary>
        /// Queued commit that ignores its call data and the apply flag; it always calls
        /// ApplyChanges once the adapter is found.
        /// </summary>
        private UInt32 _Apply(ObjectBase.DataAction data)
        {
            if (!CanCallHost())
            {
                return UInt32.MaxValue;
            }

            UInt32 cc = 0;
            _wmiObj.NetAdapter.EFX_NetworkAdapter_ApplyChanges(out cc);
            if (!EFX.IsError(cc))
            {
                GetWmiNetworkAdapter();
                Group.RaiseConfigurationChanged(this);
            }

            return cc;
        }
        /// <summary>
        /// Queues the commit with call data 0, which _Apply does not read.
        /// </summary>
        internal void Apply(ObjectBase.DataAction.MethodCompleteNotification callback, object userData)
        {
            base.PushAction(new ObjectBase.DataAction.DataActionHandler(_Apply), 0, callback, userData);
        }

        /// <summary>
        /// The VLAN frame size is required when priority or tagging is in use; with no adapter
        /// loaded the plain Ethernet frame is returned.
        /// </summary>
        internal UInt32 MinimumJumboPacketLength
        {
            get
            {
                if (_wmiObj.NetAdapter != null)
                {
                    if (_wmiObj.NetAdapter.VLANPriority || _wmiObj.NetAdapter.VLANTag != Const.TaggingDisabled)
                    {
                        return Const.EthernetVlanFrame;
                    }
                }
                return Const.EthernetFrame;
            }
        }
        internal UInt32 JumboPacket
        {
            get
            {
                if (_wmiObj.NetAdapter == null)
                {
                    return 0;
                }

                return _wmiObj.NetAdapter.JumboPacket;
            }
        }

        /// <summary>
        /// CallData must be a boxed UInt32 to unbox, and SetJumboPacket supplies one. Only the low
        /// 16 bits reach the adapter, so 9014 passes through unchanged while 70000 becomes 4464.
        /// </summary>
        private UInt32 _SetJumboPacket(ObjectBase.DataAction data)
        {
            UInt32 packetLen = (UInt32)data.CallData;
            if (!CanCallHost())
            {
                return UInt32.MaxValue;
            }

            UInt32 cc = 0;
            try
            {
                _wmiObj.NetAdapter.SetJumboPacket((UInt16)packetLen, out cc);
                return DoApply(cc, data.Apply);
            }
            catch (Exception ex)
            {
                HandleException(ex, "SetJumboPacket({0})", packetLen);
                return 0xFFFFFFFD;
            }
        }

        /// <summary>
        /// The only queued setter that passes the apply flag to PushAction; the others use the
        /// overload without it.
        /// </summary>
        internal void SetJumboPacket(UInt32 packetLen, ObjectBase.DataAction.MethodCompleteNotification callback, object userData, bool apply)
        {
            base.PushAction(new ObjectBase.DataAction.DataActionHandler(_SetJumboPacket), packetLen, callback, userData, apply);
        }

        /// <summary>
        /// Unboxing requires the call data to be a boxed FlowControlEnum, which SetFlowControl
        /// provides.
        /// </summary>
        private UInt32 _SetFlowControl(ObjectBase.DataAction data)
        {
            EFX_NetworkAdapter.FlowControlEnum fctrl = (EFX_NetworkAdapter.FlowControlEnum)data.CallData;
            if (!CanCallHost())
            {
                return UInt32.MaxValue;
            }

            UInt32 cc = 0;
            try
            {
                _wmiObj.NetAdapter.SetFlowControl(fctrl, out cc);
                return DoApply(cc, data.Apply);
            }
            catch (Exception ex)
            {
                HandleException(ex, "SetFlowControl({0})", fctrl);
                return 0xFFFFFFFD;
            }
        }
        internal void SetFlowControl(EFX_NetworkAdapter.FlowControlEnum fctrl, ObjectBase.DataAction.MethodCompleteNotification callback, object userData)
        {
            base.PushAction(new ObjectBase.DataAction.DataActionHandler(_SetFlowControl), fctrl, callback, userData);
        }

        /// <summary>
        /// The call data must be a boxed IPChksumOffv4Enum, as pushed by SetIpChecksumOffloadv4.
        /// </summary>
        private UInt32 _SetIpChecksumOffloadv4(ObjectBase.DataAction data)
        {
            EFX_NetworkAdapter.IPChksumOffv4Enum ofld = (EFX_NetworkAdapter.IPChksumOffv4Enum)data.CallData;
            if (!CanCallHost())
            {
                return UInt32.MaxValue;
            }

            UInt32 cc = 0;
            try
            {
                _wmiObj.NetAdapter.SetIPChksumOffv4(ofld, out cc);
                return DoApply(cc, data.Apply);
            }
            catch (Exception ex)
            {
                HandleException(ex, "SetIpChecksumOffloadv4({0})", ofld);
                return 0xFFFFFFFD;
            }
        }
        internal void SetIpChecksumOffloadv4(EFX_NetworkAdapter.IPChksumOffv4Enum ofld, ObjectBase.DataAction.MethodCompleteNotification callback, object userData)
        {
            base.PushAction(new ObjectBase.DataAction.DataActionHandler(_SetIpChecksumOffloadv4), ofld, callback, userData);
        }

        /// <summary>
        /// Convert.ToBoolean accepts the boxed bool pushed by SetLROIPv4.
        /// </summary>
        private UInt32 _SetLROIPv4(ObjectBase.DataAction data)
        {
            bool enabled = Convert.ToBoolean(data.CallData);
            if (!CanCallHost())
            {
                return UInt32.MaxValue;
            }

            UInt32 cc = 0;
            try
            {
                _wmiObj.NetAdapter.SetLROIPv4(enabled, out cc);
                return DoApply(cc, data.Apply);
            }
            catch (Exception ex)
            {
                HandleException(ex, "SetLROIPv4({0})", enabled);
                return 0xFFFFFFFD;
            }
        }
        internal void SetLROIPv4(bool enabled, ObjectBase.DataAction.MethodCompleteNotification callback, object userData)
        {
            base.PushAction(new ObjectBase.DataAction.DataActionHandler(_SetLROIPv4), enabled, callback, userData);
        }

        /// <summary>
        /// LSO v1 needs NDIS below 6, so 5.1 gives true and 6.0 false; it is false without an
        /// adapter.
        /// </summary>
        internal bool IsLSOv1Supported
        {
            get
            {
                if (_wmiObj.NetAdapter == null)
                {
                    return false;
                }
                else
                {
                    return this.NDISVersion < 6;
                }
            }
        }

        /// <summary>
        /// Same queued pattern as the other setters: re-query, set the value, then commit through
        /// DoApply.
        /// </summary>
        private UInt32 _SetLSOv1IPv4(ObjectBase.DataAction data)
        {
            bool enabled = Convert.ToBoolean(data.CallData);
            if (!CanCallHost())
            {
                return UInt32.MaxValue;
            }

            UInt32 cc = 0;
            try
            {
                _wmiObj.NetAdapter.SetLSOv1IPv4(enabled, out cc);
                return DoApply(cc, data.Apply);
            }
            catch (Exception ex)
            {
                HandleException(ex, "SetLSOv1OPv4({0})", enabled);
                return 0xFFFFFFFD;
            }
        }
        internal void SetLSOv1IPv4(bool enabled, ObjectBase.DataAction.MethodCompleteNotification callback, object userData)
        {
            base.PushAction(new ObjectBase.DataAction.DataActionHandler(_SetLSOv1IPv4), enabled, callback, userData);
        }

        /// <summary>
        /// LSO v2 is the complement of v1 for a loaded adapter, true from NDIS 6.0; it is false
        /// without an adapter.
        /// </summary>
        internal bool IsLSOv2Supported
        {
            get
            {
                if (_wmiObj.NetAdapter == null)
                {
                    return false;
                }
                else
                {
                    return this.NDISVersion >= 6;
                }
            }
        }

        private UInt32 _SetLSOv2IPv4(ObjectBase.DataAction data)
        {
            bool enabled = Convert.ToBoolean(data.CallData);
            if (!CanCallHost())
            {
                return UInt32.MaxValue;
            }

            UInt32 cc = 0;
            try
            {
                _wmiObj.NetAdapter.SetLSOv2IPv4(enabled, out cc);
                return DoApply(cc, data.Apply);
            }
            catch (Exception ex)
            {
                HandleException(ex, "SetLSOv2IPv4({0})", enabled);
                return 0xFFFFFFFD;
            }
        }
        internal void SetLSOv2IPv4(bool enabled, ObjectBase.DataAction.MethodCompleteNotification callback, object userData)
        {
            base.PushAction(new ObjectBase.DataAction.DataActionHandler(_SetLSOv2IPv4), enabled, callback, userData);
        }

        /// <summary>
        /// Needs NDIS 5.2 or later and group support, so 5.1 gives false whatever the group
        /// reports.
        /// </summary>
        internal bool IsRSSSupported
        {
            get
            {
                if (_wmiObj.NetAdapter == null)
                {
                    return false;
                }
                else
                {
                    return this.NDISVersion >= 5.2 && Group.IsRSSSupported;
                }
            }
        }

        private UInt32 _SetRSS(ObjectBase.DataAction data)
        {
            bool enabled = Convert.ToBoolean(data.CallData);
            if (!CanCallHost())
            {
                return UInt32.MaxValue;
            }

            UInt32 cc = 0;
            try
            {
                _wmiObj.NetAdapter.SetRSS(enabled, out cc);
                return DoApply(cc, data.Apply);
            }
            catch (Exception ex)
            {
                HandleException(ex, "SetRSS({0})", enabled);
                return 0xFFFFFFFD;
            }
        }
        internal void SetRSS(bool enabled, ObjectBase.DataAction.MethodCompleteNotification callback, object userData)
        {
            base.PushAction(new ObjectBase.DataAction.DataActionHandler(_SetRSS), enabled, callback, userData);
        }

        /// <summary>
        /// The boxed uint is truncated to 16 bits before it reaches WMI.
        /// </summary>
        private UInt32 _SetIRQBalance(ObjectBase.DataAction data)
        {
            uint irqb = (uint)data.CallData;
            if (!CanCallHost())
            {
                return UInt32.MaxValue;
            }

            UInt32 cc = 0;
            try
            {
                _wmiObj.NetAdapter.SetIRQBalance((UInt16)irqb, out cc);
                return DoApply(cc, data.Apply);
            }
            catch (Exception ex)
            {
                HandleException(ex, "SetIrqBalance({0})", irqb);
                return 0xFFFFFFFD;
            }
        }
        internal void SetIRQBalance(uint irqb, ObjectBase.DataAction.MethodCompleteNotification callback, object userData)
        {
            base.PushAction(new ObjectBase.DataAction.DataActionHandler(_SetIRQBalance), irqb, callback, userData);
        }

        /// <summary>
        /// The call data must be a boxed SpeedDuplexEnum, as pushed by SetSpeedDuplex.
        /// </summary>
        private UInt32 _SetSpeedDuplex(ObjectBase.DataAction data)
        {
            EFX_NetworkAdapter.SpeedDuplexEnum speedDuplex = (EFX_NetworkAdapter.SpeedDuplexEnum)data.CallData;
            if (!CanCallHost())
            {
                return UInt32.MaxValue;
            }

            UInt32 cc = 0;
            try
            {
                _wmiObj.NetAdapter.SetSpeedDuplex(speedDuplex, out cc);
                return DoApply(cc, data.Apply);
            }
            catch (Exception ex)
            {
                HandleException(ex, "SetSpeedDuplex({0})", speedDuplex);
                return 0xFFFFFFFD;
            }
        }
        internal void SetSpeedDuplex(EFX_NetworkAdapter.SpeedDuplexEnum speedDuplex, ObjectBase.DataAction.MethodCompleteNotification callback, object userData)
        {
            base.PushAction(new ObjectBase.DataAction.DataActionHandler(_SetSpeedDuplex), speedDuplex, callback, userData);
        }

        /// <summary>
        /// The call data must be a boxed TCPChksumOffv4Enum, as pushed by SetTCPChksumOffv4.
        /// </summary>
        private UInt32 _SetTCPChksumOffv4(ObjectBase.DataAction data)
        {
            EFX_NetworkAdapter.TCPChksumOffv4Enum ofld = (EFX_NetworkAdapter.TCPChksumOffv4Enum)data.CallData;
            if (!CanCallHost())
            {
                return UInt32.MaxValue;
            }

            UInt32 cc = 0;
            try
            {
                _wmiObj.NetAdapter.SetTCPChksumOffv4(ofld, out cc);
                return DoApply(cc, data.Apply);
            }
            catch (Exception ex)
            {
                HandleException(ex, "SetTCPChksumOffv4({0})", ofld);
                return 0xFFFFFFFD;
            }
        }
        internal void SetTCPChksumOffv4(EFX_NetworkAdapter.TCPChksumOffv4Enum ofld, ObjectBase.DataAction.MethodCompleteNotification callback, object userData)
        {
            base.PushAction(new ObjectBase.DataAction.DataActionHandler(_SetTCPChksumOffv4), ofld, callback, userData);
        }

        /// <summary>
        /// The call data must be a boxed UDPChksumOffv4Enum, as pushed by SetUDPChksumOffv4.
        /// </summary>
        private uint _SetUDPChksumOffv4 (ObjectBase.DataAction data)
        {
            EFX_NetworkAdapter.UDPChksumOffv4Enum ofld = (EFX_NetworkAdapter.UDPChksumOffv4Enum)data.CallData;
            if (!CanCallHost ())
            {
                return UInt32.MaxValue;
            }

            UInt32 cc = 0;
            try
            {
                _wmiObj.NetAdapter.SetUDPChksumOffv4 (ofld, out cc);
                return DoApply (cc, data.Apply);
            }
            catch (Exception ex)
            {
                this.HandleException (ex, "SetUDPChksumOffv4({0})", ofld);
                return 0xFFFFFFFD;
            }
        }

        internal void SetUDPChksumOffv4 (EFX_NetworkAdapter.UDPChksumOffv4Enum ofld,
                                            ObjectBase.DataAction.MethodCompleteNotification callback,
                                            object userData)
        {
            this.PushAction (new ObjectBase.DataAction.DataActionHandler (this._SetUDPChksumOffv4), ofld, callback, userData);
        }

        /// <summary>
        /// The name heading is always written; details come only from an existing page, so without
        /// UI the section holds just the name.
        /// </summary>
        public void BuildReport(ReportBuilder rb)
        {
            rb.H1(Name);
            if (_detail != null)
            {
                _detail.BuildReport(rb);
            }
        }

        /// <summary>
        /// Wraps BuildReport in a complete report titled "VLAN" in the requested format.
        /// </summary>
        public string Report(ReportBuilder.ReportFormat fmt)
        {
            ReportBuilder rb = new ReportBuilder("VLAN", fmt);
            rb.BeginReport();
            BuildReport(rb);

            return rb.EndReport();
        }

        #region IEquatable<Vlan> Members

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // this
            // 
            this.Name = "VLAN";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// False when either object lacks a group; otherwise the Id and the Group (compared with
        /// ==) must both match.
        /// </summary>
        public bool Equals(Vlan other)
        {
            if ((this.Group == null) || (other.Group == null))
            {
                return false;
            }

            return (this.Id == other.Id) && (this.Group == other.Group);
        }

        #endregion
    }
}
