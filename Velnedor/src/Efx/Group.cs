using System;
using System.Collections.Generic;
using System.Threading;

using Velnedor.WMI.EFX;

namespace Velnedor.Efx
{
    /// <summary>
    /// A port group (a direct port, a VLAN group or a team) as EFX_PortGroup reports it, with the
    /// ports and network adapters it holds. EfxTarget queues the group; its Refresh also creates,
    /// refreshes and drops its member ports and adapters.
    /// </summary>
    public class Group : InstanceBase, IQueueable, IKey
    {
        const uint EFX_ERR_FAILED = 16;

        private object _pgLock;
        private int _pgRefCount;
        private EFX_PortGroup _pgRef;
        private bool _cacheValid;

        // Identity, fixed at construction.
        private ulong _id;
        private EFX_PortGroup.GroupTypeEnum _groupType;

        // Cached values
        private ulong[] _portIds = new ulong[0];
        private uint _portIdsCount;
        private ulong[] _activePortIds = new ulong[0];
        private uint _activePortIdsCount;
        private ulong[] _standbyPortIds = new ulong[0];
        private uint _standbyPortIdsCount;
        private ulong[] _networkAdapterIds = new ulong[0];
        private uint _networkAdapterIdsCount;
        private uint _maxNetworkAdapterIds;
        private ulong[] _networkAdapterRateLimits = new ulong[0];
        private ulong _keyPortId;
        private EFX_PortGroup.StatusEnum _status;
        private bool _linkUp;
        private ulong _linkCurrentSpeed;
        private ulong _linkMaximumSpeed;
        private bool _rssSupported;
        private bool _vmqSupported;
        private ulong _bytesReceived;
        private ulong _bytesTransmitted;
        private ulong _lastUpdate;

        // Members, replaced as a whole by each refresh
        private object _memberLock;
        private List<Port> _ports = new List<Port>();
        private List<NetworkAdapter> _adapters = new List<NetworkAdapter>();

        // Load calc
        private ulong _rxBytesPerSec;
        private ulong _txBytesPerSec;
        private ulong _rxBytesPerSecPeak;
        private ulong _txBytesPerSecPeak;
        private float _rxLoadPC;
        private float _txLoadPC;
        private float _rxLoadPCPeak;
        private float _txLoadPCPeak;
        private ulong _lastTimestamp;
        private ulong _lastBytesReceived;
        private ulong _lastBytesSent;

        /// <summary>
        /// Wrap a port group found by the target's enumeration
        /// </summary>
        /// <param name="target">The target which owns this</param>
        /// <param name="group">The WMI port group; its GroupType and Id identify this group</param>
        public Group(EfxTarget target, EFX_PortGroup group)
            : base(target)
        {
            if (group == null)
            {
                throw new ArgumentNullException("group");
            }
            _id = group.Id;
            _groupType = group.GroupType;
            _pgLock = new object();
            _memberLock = new object();

            Refresh();
        }

        /// <summary>
        /// Obtain the WMI object, increasing the reference count.
        /// Each non-null result must be paired with one ReleasePortGroup call.
        /// </summary>
        private EFX_PortGroup GetPortGroup(bool refresh)
        {
            lock (_pgLock)
            {
                if (Interlocked.Increment(ref _pgRefCount) == 1)
                {
                    _pgRef = EFX_PortGroup.GetExactlyOne(Target.WMIConnection, _groupType, _id, Target.ExceptionHandler);
                }
                else if (refresh && _pgRef != null)
                {
                    _pgRef.Refresh();
                }
                if (_pgRef == null)
                {
                    Interlocked.Decrement(ref _pgRefCount);
                    return null;
                }
                _pgRef.PropertyAccessor = PropertyAccessor;
                return _pgRef;
            }
        }

        /// <summary>
        /// Dereference the port group.
        /// </summary>
        private void ReleasePortGroup()
        {
            lock (_pgLock)
            {
                if (Interlocked.Decrement(ref _pgRefCount) == 0)
                {
                    _pgRef = null;
                }
            }
        }

        /// <summary>
        /// Refresh the group, then its members. A group that WMI no longer reports is tombstoned.
        /// </summary>
        public override void Refresh()
        {
            if (!Target.IsWmiConnected)
            {
                ConsumeRefresh();
                return;
            }
            EFX_PortGroup pg = GetPortGroup(Reload);
            base.Refresh();
            if (pg != null)
            {
                TombStone(false);
                try
                {
                    RefreshCache(pg);
                }
                finally
                {
                    ReleasePortGroup();
                }
                UpdateStats();
                RefreshMembers();
            }
            else
            {
                TombStone(true);
            }
            RefreshComplete();
        }

        private void RefreshCache(EFX_PortGroup pg)
        {
            Name = pg.Name;
            _portIds = pg.PortIds;
            _portIdsCount = pg.NumPortIds;
            _activePortIds = pg.ActivePortIds;
            _activePortIdsCount = pg.NumActivePortIds;
            _standbyPortIds = pg.StandbyPortIds;
            _standbyPortIdsCount = pg.NumStandbyPortIds;
            _networkAdapterIds = pg.NetworkAdapterIds;
            _networkAdapterIdsCount = pg.NumNetworkAdapterIds;
            _maxNetworkAdapterIds = pg.MaxNetworkAdapterIds;
            _networkAdapterRateLimits = pg.NetworkAdapterRateLimits;
            _keyPortId = pg.KeyPortId;
            _status = pg.Status;
            _linkUp = pg.LinkUp;
            _linkCurrentSpeed = pg.LinkCurrentSpeed;
            _linkMaximumSpeed = pg.LinkMaximumSpeed;
            _rssSupported = pg.RssSupported;
            _vmqSupported = pg.VmqSupported;
            _bytesReceived = pg.BytesReceived;
            _bytesTransmitted = pg.BytesTransmitted;
            _lastUpdate = pg.LastUpdate;
            _cacheValid = true;
        }

        /// <summary>
        /// Keep one Port per listed port id and one NetworkAdapter per listed adapter id. Members
        /// already held are refreshed when their own poll is due; new ones refresh as they are
        /// made. Adapters come first, because a new port looks for its group's adapter.
        /// An adapter that cannot be read yet is left out and tried again next time.
        /// </summary>
        private void RefreshMembers()
        {
            List<NetworkAdapter> adapters = new List<NetworkAdapter>();
            for (uint i = 0; i < _networkAdapterIdsCount; i++)
            {
                NetworkAdapter na = GetAdapterById(_networkAdapterIds[i]);
                if (na == null)
                {
                    na = new NetworkAdapter(Target, this, _networkAdapterIds[i]);
                }
                else if (na.Poll())
                {
                    na.Refresh();
                }
                if (na.IsValid)
                {
                    na.UpdateStats(_linkCurrentSpeed);
                    adapters.Add(na);
                }
            }
            lock (_memberLock)
            {
                _adapters = adapters;
            }

            List<Port> ports = new List<Port>();
            for (uint i = 0; i < _portIdsCount; i++)
            {
                Port port = GetPortById(_portIds[i]);
                if (port == null)
                {
                    port = new Port(Target, this, _portIds[i]);
                }
                else if (port.Poll())
                {
                    port.Refresh();
                }
                if (port.Id != 0)
                {
                    ports.Add(port);
                }
            }
            lock (_memberLock)
            {
                _ports = ports;
            }

            // What an adapter supports is what the group and its key port support
            Port key = GetPortById(_keyPortId);
            foreach (NetworkAdapter na in adapters)
            {
                na.SupportsVmq = _vmqSupported;
                na.SupportsIPv6 = key != null && key.IPv6OffloadsSupported;
                na.SupportsWakeOn = key != null && key.WakeOnSupported;
            }
        }

        // Throughput and load of the group from its link speed and byte counters
        private void UpdateStats()
        {
            ulong peak = _linkCurrentSpeed / 8;
            if (_lastTimestamp != 0)
            {
                ulong diff = SafeSubtract(_lastTimestamp, _lastUpdate);
                if (diff != 0)
                {
                    _rxBytesPerSec = Utils.WrappedDiff(_lastBytesReceived, _bytesReceived) * (ulong)Const.Tps / diff;
                    _txBytesPerSec = Utils.WrappedDiff(_lastBytesSent, _bytesTransmitted) * (ulong)Const.Tps / diff;
                    _rxBytesPerSecPeak = Math.Max(_rxBytesPerSec, _rxBytesPerSecPeak);
                    _txBytesPerSecPeak = Math.Max(_txBytesPerSec, _txBytesPerSecPeak);
                    if (peak != 0)
                    {
                        float onePC = (float)peak / 100;
                        _rxLoadPC = (float)_rxBytesPerSec / onePC;
                        _rxLoadPCPeak = Math.Max(_rxLoadPC, _rxLoadPCPeak);
                        _txLoadPC = (float)_txBytesPerSec / onePC;
                        _txLoadPCPeak = Math.Max(_txLoadPC, _txLoadPCPeak);
                    }
                }
            }
            _lastTimestamp = _lastUpdate;
            _lastBytesReceived = _bytesReceived;
            _lastBytesSent = _bytesTransmitted;
        }

        public bool IsValid
        {
            get
            {
                return _cacheValid;
            }
        }

        public ulong Id
        {
            get
            {
                return _id;
            }
        }

        public EFX_PortGroup.GroupTypeEnum GroupType
        {
            get
            {
                return _groupType;
            }
        }

        /// <summary>
        /// True for the team types: fault tolerant, dynamic and static link aggregation
        /// </summary>
        public bool IsTeamType
        {
            get
            {
                return _groupType == EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup
                    || _groupType == EFX_PortGroup.GroupTypeEnum._DynamicLinkAggregation
                    || _groupType == EFX_PortGroup.GroupTypeEnum._StaticLinkAggregation;
            }
        }

        public EFX_PortGroup.StatusEnum Status
        {
            get
            {
                return _status;
            }
        }

        /// <summary>
        /// Port id arrays are as WMI gives them (they may be zero padded); the counts say how
        /// many entries are in use.
        /// </summary>
        public ulong[] PortIds
        {
            get
            {
                return _portIds;
            }
        }

        public uint PortIdsCount
        {
            get
            {
                return _portIdsCount;
            }
        }

        public ulong[] ActivePortIds
        {
            get
            {
                return _activePortIds;
            }
        }

        public uint ActivePortIdsCount
        {
            get
            {
                return _activePortIdsCount;
            }
        }

        public ulong[] StandbyPortIds
        {
            get
            {
                return _standbyPortIds;
            }
        }

        public uint StandbyPortIdsCount
        {
            get
            {
                return _standbyPortIdsCount;
            }
        }

        public ulong KeyPortId
        {
            get
            {
                return _keyPortId;
            }
        }

        public ulong[] NetworkAdapterIds
        {
            get
            {
                return _networkAdapterIds;
            }
        }

        public uint NetworkAdapterIdsCount
        {
            get
            {
                return _networkAdapterIdsCount;
            }
        }

        public uint NumNetworkAdapterIds
        {
            get
            {
                return _networkAdapterIdsCount;
            }
        }

        /// <summary>
        /// Rate limit of each adapter, at the same index as its id in NetworkAdapterIds
        /// </summary>
        public ulong[] NetworkAdapterRateLimits
        {
            get
            {
                return _networkAdapterRateLimits;
            }
        }

        /// <summary>
        /// Number of further network adapters (VLANs) this group can take
        /// </summary>
        public uint VlansAvailable
        {
            get
            {
                // A port in its direct group gets its VLANs in a new VLAN group, as the wizard makes one.
                if (_groupType == EFX_PortGroup.GroupTypeEnum._Direct)
                    return (uint)Math.Min(Target.HostVlansAvailable, uint.MaxValue);
                return _maxNetworkAdapterIds > _networkAdapterIdsCount ? _maxNetworkAdapterIds - _networkAdapterIdsCount : 0;
            }
        }

        public bool LinkUp
        {
            get
            {
                return _linkUp;
            }
        }

        public ulong LinkCurrentSpeed
        {
            get
            {
                return _linkCurrentSpeed;
            }
        }

        public ulong LinkMaximumSpeed
        {
            get
            {
                return _linkMaximumSpeed;
            }
        }

        public bool RssSupported
        {
            get
            {
                return _rssSupported;
            }
        }

        public bool VmqSupported
        {
            get
            {
                return _vmqSupported;
            }
        }

        public ulong BytesReceived
        {
            get
            {
                return _bytesReceived;
            }
        }

        public ulong BytesTransmitted
        {
            get
            {
                return _bytesTransmitted;
            }
        }

        public ulong BytesReceivedPerSec
        {
            get
            {
                return _rxBytesPerSec;
            }
        }

        public ulong BytesReceivedPerSecPeak
        {
            get
            {
                return _rxBytesPerSecPeak;
            }
        }

        public ulong BytesTransmittedPerSec
        {
            get
            {
                return _txBytesPerSec;
            }
        }

        public ulong BytesTransmittedPerSecPeak
        {
            get
            {
                return _txBytesPerSecPeak;
            }
        }

        public float BytesReceivedPercentLoad
        {
            get
            {
                return _rxLoadPC;
            }
        }

        public float BytesReceivedPercentLoadPeak
        {
            get
            {
                return _rxLoadPCPeak;
            }
        }

        public float BytesTransmittedPercentLoad
        {
            get
            {
                return _txLoadPC;
            }
        }

        public float BytesTransmittedPercentLoadPeak
        {
            get
            {
                return _txLoadPCPeak;
            }
        }

        /// <summary>
        /// A copy of the member ports, in PortIds order
        /// </summary>
        public List<Port> Ports
        {
            get
            {
                lock (_memberLock)
                {
                    return new List<Port>(_ports);
                }
            }
        }

        /// <summary>
        /// A copy of the member network adapters, in NetworkAdapterIds order
        /// </summary>
        public List<NetworkAdapter> Adapters
        {
            get
            {
                lock (_memberLock)
                {
                    return new List<NetworkAdapter>(_adapters);
                }
            }
        }

        public Port GetPortById(ulong portId)
        {
            foreach (Port port in Ports)
            {
                if (port.Id == portId)
                {
                    return port;
                }
            }
            return null;
        }

        public NetworkAdapter GetAdapterById(ulong adapterId)
        {
            foreach (NetworkAdapter na in Adapters)
            {
                if (na.Id == adapterId)
                {
                    return na;
                }
            }
            return null;
        }

        public NetworkAdapter GetAdapterByVlanTag(UInt16 tag)
        {
            foreach (NetworkAdapter na in Adapters)
            {
                if (na.VLANTag == tag)
                {
                    return na;
                }
            }
            return null;
        }

        private delegate void PortGroupMethod(EFX_PortGroup pg, out uint CompletionCode);

        /// <summary>
        /// Run one EFX_PortGroup method; any failure to reach it reads as EFX_ERR_FAILED
        /// </summary>
        private void Invoke(PortGroupMethod method, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            EFX_PortGroup pg = GetPortGroup(false);
            if (pg == null)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                method(pg, out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
            finally
            {
                ReleasePortGroup();
            }
        }

        public void AddPortImmediate(ulong portId, out uint CompletionCode)
        {
            Invoke((EFX_PortGroup pg, out uint cc) => pg.EFX_PortGroup_AddPort(portId, out cc), out CompletionCode);
        }

        public void RemovePortImmediate(ulong portId, out uint CompletionCode)
        {
            Invoke((EFX_PortGroup pg, out uint cc) => pg.EFX_PortGroup_RemovePort(portId, out cc), out CompletionCode);
        }

        public void SetKeyPortImmediate(ulong portId, out uint CompletionCode)
        {
            Invoke((EFX_PortGroup pg, out uint cc) => pg.EFX_PortGroup_SetKeyPort(portId, out cc), out CompletionCode);
        }

        public void SetNameImmediate(string name, out uint CompletionCode)
        {
            Invoke((EFX_PortGroup pg, out uint cc) => pg.EFX_PortGroup_SetName(name, out cc), out CompletionCode);
        }

        public void SetAggregationModeImmediate(EFX_PortGroup.RequestedAggregationModeEnum mode, out uint CompletionCode)
        {
            Invoke((EFX_PortGroup pg, out uint cc) => pg.EFX_PortGroup_SetRequestedAggregationMode((byte)mode, out cc), out CompletionCode);
        }

        /// <summary>
        /// Delete the group from WMI. The object is tombstoned even when the delete call failed;
        /// the next refresh that finds the group clears that.
        /// </summary>
        public void DeleteImmediate(out uint CompletionCode)
        {
            Invoke((EFX_PortGroup pg, out uint cc) => pg.EFX_PortGroup_Delete(out cc), out CompletionCode);
            TombStone(true);
        }

        /// <summary>
        /// Create a network adapter (VLAN) on this group; the id is only meaningful on success
        /// </summary>
        public void CreateNetworkAdapterImmediate(bool vlanPriority, ushort vlanTag, out ulong networkAdapterId, out uint CompletionCode)
        {
            ulong id = NetworkAdapter.InvalidAdapterId;
            Invoke((EFX_PortGroup pg, out uint cc) => pg.EFX_PortGroup_CreateNetworkAdapter(vlanPriority, vlanTag, out id, out cc), out CompletionCode);
            networkAdapterId = id;
        }

        /// <summary>
        /// As CreateNetworkAdapterImmediate, naming the new adapter; no rate limit (0) is set
        /// </summary>
        public void CreateNetworkAdapterExImmediate(bool vlanPriority, ushort vlanTag, string name, out ulong networkAdapterId, out uint CompletionCode)
        {
            ulong id = NetworkAdapter.InvalidAdapterId;
            Invoke((EFX_PortGroup pg, out uint cc) => pg.EFX_PortGroup_CreateNetworkAdapterEx(vlanPriority, vlanTag, 0, name, out id, out cc), out CompletionCode);
            networkAdapterId = id;
        }

        public string Key
        {
            get
            {
                return String.Format("G{0}_{1}", (byte)_groupType, _id);
            }
        }

        public override string ToString()
        {
            return ((String.IsNullOrEmpty(Name)) ? "[Group]" : Name) + " " + Key;
        }
    }
}
