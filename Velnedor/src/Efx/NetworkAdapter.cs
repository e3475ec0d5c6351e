/*
 * Wraps one adapter from the EFX WMI namespace, identified by group type, group id and adapter id,
 * and caches its settings, counters and capability flags in private fields. Refresh takes the WMI
 * object through a reference count shared by GetNetworkAdapter and ReleaseNetworkAdapter, probes
 * once which optional properties exist, copies every value, then runs the CIM adapter lookups.
 * Getters return fixed defaults until the first copy succeeds. Each Set...Immediate method checks
 * the cache and any support flag, runs one WMI method through Invoke and returns a completion
 * code. The cache changes only on the next Refresh. UpdateStats turns successive byte counters
 * into throughput and load.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;

using Velnedor.WMI;
using Velnedor.WMI.EFX;
using Velnedor.WMI.CIMV2;
using Velnedor.Win32;

namespace Velnedor.Efx
{
    /// <summary>
    /// Key, built from the group identity and adapter id, is the IKey member. The support flags,
    /// cached values and stats fields are plain fields shared by Refresh, the getters and
    /// UpdateStats with no lock. Only the WMI object reference and its count go through _naLock and
    /// Interlocked.
    /// </summary>
    public class NetworkAdapter : InstanceBase, IQueueable, IKey
    {
        /// <summary>
        /// Packed version thresholds compared with EfxVersion. EvalSupportFlags treats any target
        /// below EFX_VER_3_2_10 as old, and that decides whether NumRSSQueues or RssQueueCount is
        /// probed.
        /// </summary>
        public const ulong EFX_VER_3_2_10 = 844433520721920;
        public const ulong EFX_VER_4_1_0  = 1125904201809920;
        /// <summary>
        /// Minor-version thresholds for the RunningNdis checks. They are compared with
        /// _NdisMinorVersion only when the major version equals Const.Ndis6.
        /// </summary>
        const byte NDIS_DOT_20 = 20;
        const byte NDIS_DOT_30 = 30;
        const byte NDIS_DOT_40 = 40;
        /// <summary>
        /// Same value the constructor rejects as an id and that Id returns while the cache is
        /// invalid, so a zero Id reads as no adapter.
        /// </summary>
        public const ulong InvalidAdapterId = 0;

        public const ushort RSSBASEPROCGROUP_MAX   = 15;
        public const ushort RSSBASEPROCNUMBER_MAX  = 63;
        public const ushort RSSMAXPROCGROUP_MAX    = 15;
        public const ushort RSSMAXPROCNUMBER_MAX   = 63;
        /// <summary>
        /// WaitForRunning passes this to WaitForState, which polls about once a second, so it
        /// allows roughly 30 passes.
        /// </summary>
        public const int StateChangeTimeout = 30;        // seconds
        /// <summary>
        /// UpdateStats multiplies byte deltas by this and divides by the LastUpdate delta. For
        /// example, 5,000,000 bytes over a delta of 20,000,000 gives 5,000,000 x 10,000,000 /
        /// 20,000,000 = 2,500,000 bytes per second.
        /// </summary>
        public const long tps = 10000000L;               // gettimeofday clicks/sec

        // Completion code reported when an operation could not be carried out
        const uint EFX_ERR_FAILED = 16;

        /// <summary>
        /// The WMI EFX NetworkAdapter object that this class wraps
        /// </summary>
        private EFX_NetworkAdapter _naRef = null;
        /// <summary>
        /// Counts references to _naRef
        /// </summary>
        private int _naRefCount = 0;
        /// <summary>
        /// Locks access to _naRef
        /// </summary>
        private object _naLock;
        /// <summary>
        /// EvalSupportFlags never sets this; only the SupportsIPv6 setter does. RunningIPv6
        /// combines it with the NDIS major version.
        /// </summary>
        private bool _supportsIPv6 = false;
        /// <summary>
        /// Like _supportsIPv6, filled only by its public setter and not by the property probes.
        /// </summary>
        private bool _supportsWakeOn = false;

        /// <summary>
        /// Makes the property probes in EvalSupportFlags run once per instance. After the first
        /// complete pass, only the NDIS version fields are refreshed there.
        /// </summary>
        private bool _checkedSupport = false;

        /// <summary>
        /// OS flags copied from the target in the constructor and never changed afterwards. The
        /// RunningNdis checks OR them with the reported NDIS version, and several probes are
        /// skipped when _win8OrLater is false.
        /// </summary>
        bool _win7 = false;
        bool _win7OrLater = false;
        bool _win8 = false;
        bool _win8OrLater = false;
        bool _win81 = false;
        bool _win81OrLater = false;

        // EfxVersionPacked of the management target
        ulong _efxVersion = 0;

        // Fields that are conditional
        bool _supportsNumaNodeId = false;
        /// <summary>
        /// Capability flags filled by EvalSupportFlags on the first refresh that obtains the WMI
        /// object. The exception is _supportsVmq, which only its setter changes. The Supports
        /// getters and the matching setter guards read them, and all stay false if no such refresh
        /// happens.
        /// </summary>
        bool _supportsAdaptiveModeration = false;
        bool _supportsFlowControlAutoNegotiation = false;
        bool _supportsVmq = false;
        bool _supportsRssQueueCount = false;
        bool _supportsMaxRssProcessors = false;
        bool _supportsRssProfile = false;
        bool _supportsRssBaseProcGroup = false;
        bool _supportsRssBaseProcNumber = false;
        bool _supportsRssMaxProcGroup = false;
        bool _supportsRssMaxProcNumber = false;
        bool _supportsRssAlgorithm = false;
        bool _supportsRssMode = false;
        bool _supportsNumRSSQueues = false;
        bool _supportsRsc = false;

        /// <summary>
        /// Is the adapter/cache valid
        /// </summary>
        private bool _cacheValid = false;

        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private string _InstanceName;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private Velnedor.WMI.EFX.EFX_NetworkAdapter.GroupTypeEnum _GroupType;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ulong _GroupId;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ulong _Id;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private uint _JumboPacket;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private Velnedor.WMI.EFX.EFX_NetworkAdapter.IPChksumOffv4Enum _IPChksumOffv4;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private Velnedor.WMI.EFX.EFX_NetworkAdapter.TCPChksumOffv6Enum _TCPChksumOffv6;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private Velnedor.WMI.EFX.EFX_NetworkAdapter.UDPChksumOffv6Enum _UDPChksumOffv6;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private Velnedor.WMI.EFX.EFX_NetworkAdapter.TCPChksumOffv4Enum _TCPChksumOffv4;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private Velnedor.WMI.EFX.EFX_NetworkAdapter.UDPChksumOffv4Enum _UDPChksumOffv4;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _LSOv1IPv4;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _LSOv2IPv4;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private Velnedor.WMI.EFX.EFX_NetworkAdapter.SpeedDuplexEnum _SpeedDuplex;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private Velnedor.WMI.EFX.EFX_NetworkAdapter.FlowControlEnum _FlowControl;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private uint _TransmitBuffers;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private uint _ReceiveBuffers;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _RSS;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private uint _IRQBalance;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _InterruptModeration;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private uint _InterruptModerationTime;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _LROIPv4;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private byte[] _NetworkAddress;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _TCPConnectionOffloadIPv4;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _WakeOnPattern;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _WakeOnMagicPacket;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _DeviceSleepOnDisconnect;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _PMARPOffload;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _PMNSOffload;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _LSOv2IPv6;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _LROIPv6;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private Velnedor.WMI.EFX.EFX_NetworkAdapter.StateEnum _State;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private string _PnpDeviceId;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private string _PnpDeviceName;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private byte _NdisMajorVersion;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private byte _NdisMinorVersion;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _VLANPriority;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ushort _VLANTag;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _ChangesNeedApplying;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ulong _LastUpdate;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ulong _LastCleared;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ulong _FramesTransmitted;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ulong _BytesTransmitted;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ulong _TransmitErrors;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ulong _FramesReceived;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ulong _BytesReceived;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ulong _ReceiveErrors;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ulong _TimeNow;    
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _adaptiveModeration;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private Velnedor.WMI.EFX.EFX_NetworkAdapter.NumaNodeIdEnum _numaNodeId;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _flowControlAutoNegotiation;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private Velnedor.WMI.EFX.EFX_NetworkAdapter.RssAlgorithmEnum _rssAlgorithm;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _vmq;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _vmqSplit;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _vmqFilter;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private Velnedor.WMI.EFX.EFX_NetworkAdapter.RssQueueCountEnum _rssQueueCount;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ushort _maxRssProcessors;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private Velnedor.WMI.EFX.EFX_NetworkAdapter.RssProfileEnum _rssProfile;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ushort _rssBaseProcGroup;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ushort _rssBaseProcNumber;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ushort _rssMaxProcGroup;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ushort _rssMaxProcNumber;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private ushort _numRssQueues;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _RSCIPv4;
        /// <summary>
        /// Cached copy of the value.
        /// </summary>
        private bool _RSCIPv6;

        // Load calc
        private ulong _rxBytesPerSec;
        /// <summary>
        /// Results of UpdateStats. The Peak fields only grow and keep the largest value seen since
        /// the object was created, because nothing here resets them.
        /// </summary>
        private ulong _txBytesPerSec;
        private ulong _rxBytesPerSecPeak;
        private ulong _txBytesPerSecPeak;
        private float _rxLoadPC;
        private float _txLoadPC;
        private float _rxLoadPCPeak;
        private float _txLoadPCPeak;
        /// <summary>
        /// Baseline from the previous UpdateStats call. Zero means there is no baseline yet, so the
        /// first call only records values.
        /// </summary>
        private ulong _lastTimestamp; // gettimeofday()
        private ulong _lastBytesReceived;
        private ulong _lastBytesSent;
        /// <summary>
        /// Maximum bytes per second computed by the last UpdateStats call. While it is zero,
        /// _loadValid stays false and the percentage fields are not updated.
        /// </summary>
        private ulong _peak;
        /// <summary>
        /// Becomes true only once two UpdateStats calls see different LastUpdate values with a
        /// non-zero peak. It is left unchanged by calls that skip the calculation.
        /// </summary>
        private bool _loadValid = false;

        /// <summary>
        /// Create a new network adapter
        /// </summary>
        /// <param name="target">The target which owns this</param>
        /// <param name="id">The network adapter ID</param>
        public NetworkAdapter(EfxTarget target, Group parent, ulong id)
            : base(target)
        {
            // This check runs before the OS flags are read from target, because those member reads
            // would throw NullReferenceException on a null reference.
            if (target == null)
            {
                throw new ArgumentNullException("target must be valid");
            }

            _win7 = target.IsWindows7;
            _win8 = target.IsWindows8;
            _win81 = target.IsWindows81;
            _win7OrLater = target.IsWindows7OrLater;
            _win8OrLater = target.IsWindows8OrLater;
            _win81OrLater = target.IsWindows81OrLater;

            // Read once here. EvalSupportFlags compares it with EFX_VER_3_2_10 during the one-time
            // probe.
            _efxVersion = target.EfxVersionPacked;

            // ParentGroup's setter reads value.Id and value.GroupType, so a null parent must be
            // rejected before that assignment.
            if (parent == null)
            {
                throw new ArgumentNullException("Parent group must be valid");
            }

            // Zero is reserved as InvalidAdapterId and is what Id reports for an invalid cache, so
            // a real adapter must have a non-zero id.
            if (id == 0)
            {
                throw new ArgumentOutOfRangeException("id", "Id cannot be zero");
            }

            // The id and group identity must be stored before Refresh. GetNetworkAdapter looks the
            // object up by _GroupType, _GroupId and _Id, and discards a result whose identity
            // differs.
            _Id = id;
            ParentGroup = parent;
            // Created before Refresh because GetNetworkAdapter locks on it, and a lock statement
            // on a null reference throws ArgumentNullException.
            _naLock = new object();
            
            // The first Refresh fills the cache and runs the capability probes. If WMI is
            // disconnected or the object is not found, the instance keeps an invalid cache and
            // IsValid stays false.
            Refresh();
        }

        /// <summary>
        /// EfxVersion of the management target (its EfxVersionPacked).
        /// </summary>
        public ulong EfxVersion
        {
            get
            {
                return _efxVersion;
            }
        }

        /// <summary>
        /// These six getters return the flags captured in the constructor without asking the target
        /// again.
        /// </summary>
        public bool Windows7
        {
            get
            {
                return _win7;
            }
        }

        public bool Windows8
        {
            get
            {
                return _win8;
            }
        }

        public bool Windows81
        {
            get
            {
                return _win81;
            }
        }

        public bool Windows7OrLater
        {
            get
            {
                return _win7OrLater;
            }
        }

        public bool Windows8OrLater
        {
            get
            {
                return _win8OrLater;
            }
        }

        public bool Windows81OrLater
        {
            get
            {
                return _win81OrLater;
            }
        }

        /// <summary>
        /// Parent of this network adapter
        /// </summary>
        public Group ParentGroup
        {
            // Looks the group up on the target on every read from the stored type and id. It
            // therefore reflects the target's current groups rather than the object given to the
            // setter.
            get
            {
                return Target.FindGroupById(_GroupType, _GroupId);
            }
            set
            {
                // Only the identity is kept, not the Group object itself.
                _GroupId = value.Id;
                // The group's type is converted between two enum types by numeric value, so both
                // enums must keep the same numbering.
                _GroupType = (EFX_NetworkAdapter.GroupTypeEnum)value.GroupType;
            }
        }

        /// <summary>
        /// True if the device supports IPv6 hence IPv6 properties.
        /// </summary>
        public bool SupportsIPv6
        {
            get
            {
                return _supportsIPv6;
            }
            set
            {
                _supportsIPv6 = value;
            }
        }

        /// <summary>
        /// Does the device support Wake-On-LAN properties.
        /// </summary>
        public bool SupportsWakeOn
        {
            get
            {
                return _supportsWakeOn;
            }
            set
            {
                _supportsWakeOn = value;
            }
        }

        /// <summary>
        /// True if the device is running NDIS6+
        /// </summary>
        public bool RunningNdis6OrLater
        {
            get
            {
                // Compares only the major version. Unlike the other NDIS checks, this one does not
                // fall back on the OS flags.
                return _NdisMajorVersion >= Const.Ndis6;
            }
        }

        /// <summary>
        /// True if the device is running NDIS6.2+
        /// </summary>
        public bool RunningNdis620OrLater
        {
            get
            {
                // True when the major version is above Const.Ndis6, or equal to it with minor at
                // least 20, or on any target flagged Windows 7 or later whatever version is
                // reported. For example, major equal to Const.Ndis6 with minor 30 gives true.
                return _NdisMajorVersion > Const.Ndis6 || (_NdisMajorVersion == Const.Ndis6 && _NdisMinorVersion >= NDIS_DOT_20) || _win7OrLater;
            }
        }

        public bool RunningNdis620
        {
            get
            {
                // Because && binds tighter than ||, this is (major equal to Const.Ndis6 and minor
                // exactly 20) or the Windows 7 flag. Minor 30 on a target without the Windows 7
                // flag gives false.
                return _NdisMajorVersion == Const.Ndis6 && _NdisMinorVersion == NDIS_DOT_20 || _win7;
            }
        }

        /// <summary>
        /// True if the device is running NDIS6.3+
        /// </summary>
        public bool RunningNdis630OrLater
        {
            get
            {
                // Same shape with minor 30 and the Windows 8 or later flag. Minor 20 with
                // _win8OrLater false gives false here, while RunningNdis620OrLater gives true.
                return _NdisMajorVersion > Const.Ndis6 || (_NdisMajorVersion == Const.Ndis6 && _NdisMinorVersion >= NDIS_DOT_30) || _win8OrLater;
            }
        }

        /// <summary>
        /// True if the device is running NDIS6.4+
        /// </summary>
        public bool RunningNdis640OrLater
        {
            get
            {
                // Same shape with minor 40 and the Windows 8.1 or later flag, one step above
                // RunningNdis630OrLater.
                return _NdisMajorVersion > Const.Ndis6 || (_NdisMajorVersion == Const.Ndis6 && _NdisMinorVersion >= NDIS_DOT_40) || _win81OrLater;
            }
        }

        /// <summary>
        /// True if the device supports IPv6 properties and is running a suitable version of NDIS.
        /// </summary>
        public bool RunningIPv6
        {
            get
            {
                // Depends on SupportsIPv6, which only its setter changes, so this stays false
                // until a caller sets that flag.
                return SupportsIPv6 && RunningNdis6OrLater;
            }
        }

        /// <summary>
        /// Obtain the WMI object, increasing the reference count.
        /// </summary>
        /// <param name="refresh">True to refresh the contents of the object, false to leave as it is.</param>
        private EFX_NetworkAdapter GetNetworkAdapter(bool refresh)
        {
            int refcount;

            // The count and the stored reference are changed together under _naLock. Two callers
            // therefore cannot both see a count of 1 and fetch the object twice.
            lock (_naLock)
            {
                // Only the caller that raises the count from 0 to 1 fetches the object. Later
                // callers share the reference already held.
                refcount = Interlocked.Increment(ref _naRefCount);
                if (refcount == 1)
                {
                    // Looks up the single instance by group type, group id and adapter id. The
                    // group type is cast to the port group enum that the lookup takes.
                    _naRef = EFX_NetworkAdapter.GetExactlyOne(Target.WMIConnection, (EFX_PortGroup.GroupTypeEnum)_GroupType, _GroupId, _Id, Target.ExceptionHandler);
                    if (_naRef != null)
                    {
                        // A result whose id, group id or group type differs from the requested
                        // ones is discarded and treated as not found.
                        if (_Id != _naRef.Id || _GroupId != _naRef.GroupId || _GroupType != _naRef.GroupType)
                        {
                            _naRef = null;
                        }
                    }
                }
            }

            // This part runs outside the lock. Every caller sets PropertyAccessor, and with
            // refresh true the shared object re-reads its values from WMI.
            if (_naRef != null)
            {
                _naRef.PropertyAccessor = PropertyAccessor;
                if (refresh)
                {
                    _naRef.Refresh();
                }
            }
            else
            {
                // When no object was obtained, the count taken above is given back so the next
                // call fetches again. Callers must therefore release only when the result was
                // non-null.
                Interlocked.Decrement(ref _naRefCount);
            }
            // Returns the shared object or null. A non-null result must be matched by exactly one
            // ReleaseNetworkAdapter call.
            return _naRef;
        }

        /// <summary>
        /// Dereference the network adapter.
        /// </summary>
        private void ReleaseNetworkAdapter()
        {
            lock (_naLock)
            {
                // When the last holder releases, the reference is dropped, so the next
                // GetNetworkAdapter fetches a fresh object from WMI.
                if (Interlocked.Decrement(ref _naRefCount) == 0)
                {
                    _naRef = null;
                }
            }
        }

        /// <summary>
        /// Shape of every EFX_NetworkAdapter call made through Invoke: the shared object in, a
        /// completion code out.
        /// </summary>
        private delegate void NetworkAdapterMethod(EFX_NetworkAdapter na, out uint CompletionCode);

        /// <summary>
        /// Run one EFX_NetworkAdapter method; the reference is released even when the call throws.
        /// </summary>
        private void Invoke(NetworkAdapterMethod method, out uint CompletionCode)
        {
            // refresh is false, so the object's values are not re-read before the method runs.
            EFX_NetworkAdapter na = GetNetworkAdapter(false);
            try
            {
                // If na is null, the member call inside the lambda throws NullReferenceException.
                // Each caller's catch turns that into EFX_ERR_FAILED.
                method(na, out CompletionCode);
            }
            finally
            {
                // Releases only when a reference was kept. GetNetworkAdapter already gave back its
                // count when it returned null.
                if (na != null)
                {
                    ReleaseNetworkAdapter();
                }
            }
        }

        /// <summary>
        /// Refresh the network adapter
        /// </summary>
        public override void Refresh()
        {
            EFX_NetworkAdapter na;

            // Nothing is fetched while WMI is disconnected. The cached fields and _cacheValid keep
            // their last values, and RefreshComplete is not called on this path.
            if (Target.IsWmiConnected == false)
            {
                // Cache refresh means mark as dead
                ConsumeRefresh();
                return;
            }
            // Reload decides whether the shared WMI object re-reads its values before they are
            // copied into the cache.
            na = GetNetworkAdapter(Reload);
            // The base refresh runs whether or not the object was found.
            base.Refresh();
            if (na != null)
            {
                try
                {
                    // EvalSupportFlags runs before RefreshCache, so the NDIS version it stores is
                    // in place when the probes test it. An exception from either propagates after
                    // the reference is released, leaving _cacheValid unchanged.
                    EvalSupportFlags(na);
                    RefreshCache(na);
                }
                finally
                {
                    // Release only when an object was obtained, to match the reference that
                    // GetNetworkAdapter kept, even when caching throws.
                    ReleaseNetworkAdapter();
                }
            }
            // The CIM lookups use _PnpDeviceId, which RefreshCache fills. Once the cache has been
            // valid, they run on every connected refresh, even one where the WMI object was not
            // found this time.
            if (IsCacheValid)
            {
                GetCimNetworkAdapterByPnpDeviceId(_PnpDeviceId);
                GetCimNetworkAdapterConfig();
            }
            // Reached on every connected path that does not throw.
            RefreshComplete();
        }

        /// <summary>
        /// Evaluate support flags based on continuing connectivity to the underlying object.
        /// </summary>
        /// <param name="na">The underlying WMI network adapter object</param>
        private void EvalSupportFlags(EFX_NetworkAdapter na)
        {
            // Runs on every refresh. A reported version of 0 leaves the previous value, so a zero
            // read never clears a version already known.
            if (na.NdisMajorVersion > 0)
            {
                _NdisMajorVersion = na.NdisMajorVersion;
            }
            if (na.NdisMinorVersion > 0)
            {
                _NdisMinorVersion = na.NdisMinorVersion;
            }
            // Everything below is the one-time probe. It needs the version stored just above,
            // because several flags depend on RunningNdis620OrLater or RunningNdis630OrLater.
            if (_checkedSupport)
            {
                return;
            }

            // Each probe reads a property straight from the base ManagementObject, and a
            // ManagementException marks the feature unsupported. Only that exception is caught.
            // Any other error ends the pass with _checkedSupport still false, so the probes run
            // again on the next refresh.
            ManagementObject baseObject = na.BaseObject;

            // NumaNodeId is probed only on Windows 7 or later. On older targets the flag keeps its
            // initial false.
            if (Windows7OrLater == true)
            {
                try
                {
                    // The value read is discarded; only whether the read succeeds matters. The
                    // same holds for every probe variable below.
                    EFX_NetworkAdapter.NumaNodeIdEnum probe = (EFX_NetworkAdapter.NumaNodeIdEnum)baseObject["NumaNodeId"];
                    _supportsNumaNodeId = true;
                }
                catch (ManagementException)
                {
                    _supportsNumaNodeId = false;
                }
            }

            try
            {
                bool probe = (bool)baseObject["AdaptiveInterruptModeration"];
                _supportsAdaptiveModeration = true;
            }
            catch (ManagementException)
            {
                _supportsAdaptiveModeration = false;
            }

            try
            {
                bool probe = (bool)baseObject["FlowControlAutoNegotiation"];
                _supportsFlowControlAutoNegotiation = true;
            }
            catch (ManagementException)
            {
                _supportsFlowControlAutoNegotiation = false;
            }

            // old is true when the packed target version is below EFX_VER_3_2_10. It selects which
            // of the two RSS queue properties is probed.
            bool old = (EfxVersion < EFX_VER_3_2_10);

            try
            {
                if (old)
                {
                    // Throwing here jumps to the catch, so old targets get false without reading
                    // NumRSSQueues.
                    throw new ManagementException();
                }
                UInt32 probe = (UInt32)baseObject["NumRSSQueues"];
                _supportsNumRSSQueues = true;
            }
            catch (ManagementException)
            {
                _supportsNumRSSQueues = false;
            }

            try
            {
                // The read below runs only on old targets, where _supportsNumRSSQueues is always
                // false, so at most one of the two queue flags ends up true. For example, a new
                // target with NumRSSQueues present gives NumRSSQueues true and RssQueueCount
                // false.
                if (_supportsNumRSSQueues || !old)
                {
                    throw new ManagementException();
                }
                EFX_NetworkAdapter.RssQueueCountEnum probe = (EFX_NetworkAdapter.RssQueueCountEnum)baseObject["RssQueueCount"];
                _supportsRssQueueCount = true;
            }
            catch (ManagementException)
            {
                _supportsRssQueueCount = false;
            }

            try
            {
                UInt32 probe = (UInt32)baseObject["MaxRssProcessors"];
                // Requires both the property and RunningNdis620OrLater; either one missing gives
                // false.
                _supportsMaxRssProcessors = RunningNdis620OrLater;
            }
            catch (ManagementException)
            {
                _supportsMaxRssProcessors = false;
            }

            try
            {
                // The presence of IrqBalance is what marks RSS mode support.
                UInt32 probe = (UInt32)baseObject["IrqBalance"];
                _supportsRssMode = true;
            }
            catch (ManagementException)
            {
                _supportsRssMode = false;
            }

            try
            {
                EFX_NetworkAdapter.RssAlgorithmEnum probe = (EFX_NetworkAdapter.RssAlgorithmEnum)baseObject["RssAlgorithm"];
                _supportsRssAlgorithm = true;
            }
            catch (ManagementException)
            {
                _supportsRssAlgorithm = false;
            }

            try
            {
                EFX_NetworkAdapter.RssProfileEnum probe = (EFX_NetworkAdapter.RssProfileEnum)baseObject["RssProfile"];
                _supportsRssProfile = true;
            }
            catch (ManagementException)
            {
                _supportsRssProfile = false;
            }

            // RssProfile support is dropped below NDIS 6.30, even when the property exists.
            if (RunningNdis630OrLater == false)
            {
                _supportsRssProfile = false;
            }

            // From here, at most one of RssProfile, RssAlgorithm and RssMode stays true, in that
            // order of precedence. For example, all three present on NDIS 6.30 leaves only
            // RssProfile.
            if (_supportsRssAlgorithm)
            {
                _supportsRssMode = false;
            }
            if (_supportsRssProfile)
            {
                _supportsRssAlgorithm = false;
                _supportsRssMode = false;
            }

            try
            {
                UInt32 probe = (UInt32)baseObject["RssBaseProcGroup"];
                // The property alone is not enough; RunningNdis620OrLater must also hold.
                _supportsRssBaseProcGroup = RunningNdis620OrLater;
            }
            catch (ManagementException)
            {
                _rssBaseProcGroup = 0;
                _supportsRssBaseProcGroup = false;
            }

            try
            {
                // The remaining processor and RSC properties are probed only on Windows 8 or
                // later. On earlier targets the throw sends each one straight to its catch.
                if (_win8OrLater == false)
                {
                    throw new ManagementException();
                }
                UInt32 probe = (UInt32)baseObject["RssBaseProcNumber"];
                _supportsRssBaseProcNumber = RunningNdis620OrLater;
            }
            catch (ManagementException)
            {
                _rssBaseProcGroup = 0;
                _supportsRssBaseProcNumber = false;
            }

            try
            {
                if (_win8OrLater == false)
                {
                    throw new ManagementException();
                }
                UInt32 probe = (UInt32)baseObject["RssMaxProcGroup"];
                // The max group and number need NDIS 6.30 or later, one step above what the base
                // group and number need.
                _supportsRssMaxProcGroup = RunningNdis630OrLater;
            }
            catch (ManagementException)
            {
                _rssMaxProcGroup = 0;
                _supportsRssMaxProcGroup = false;
            }

            try
            {
                if (_win8OrLater == false)
                {
                    throw new ManagementException();
                }
                UInt32 probe = (UInt32)baseObject["RssMaxProcNumber"];
                _supportsRssMaxProcNumber = RunningNdis630OrLater;
            }
            catch (ManagementException)
            {
                _rssMaxProcGroup = 0;
                _supportsRssMaxProcNumber = false;
            }

            try
            {
                if (_win8OrLater == false)
                {
                    throw new ManagementException();
                }
                // Both RSCIPv4 and RSCIPv6 must be readable. A failure on either leaves RSC
                // unsupported.
                bool probe = (bool)baseObject["RSCIPv4"];
                probe = (bool)baseObject["RSCIPv6"];
                _supportsRsc = true;
            }
            catch (ManagementException)
            {
                _supportsRsc = false;
            }

            // Set last, so it becomes true only after every probe above has finished without an
            // uncaught exception.
            _checkedSupport = true;
        }

        /// <summary>
        /// These read-only flags come from EvalSupportFlags and keep their first-pass value for the
        /// life of the object.
        /// </summary>
        public bool SupportsRssMode
        {
            get
            {
                return _supportsRssMode;
            }
        }

        public bool SupportsNumaNodeId
        {
            get
            {
                return _supportsNumaNodeId;
            }
        }

        public bool SupportsAdaptiveModeration
        {
            get
            {
                return _supportsAdaptiveModeration;
            }
        }

        public bool SupportsFlowControlAutoNegotiation
        {
            get
            {
                return _supportsFlowControlAutoNegotiation;
            }
        }

        public bool SupportsRsc
        {
            get
            {
                return _supportsRsc;
            }
        }


        /// <summary>
        /// Cache the current value of the underlying object.
        /// </summary>
        /// <param name="na">The underlying WMI network adapter object</param>
        private void RefreshCache(EFX_NetworkAdapter na)
        {
            // Instance name, PnP id, Name and PnP device name are taken only while still empty, so
            // the first non-empty value sticks. A later change in WMI is not picked up by Refresh.
            if (String.IsNullOrEmpty(_InstanceName) && !String.IsNullOrEmpty(na.InstanceName))
            {
                _InstanceName = na.InstanceName;
            }

            if (String.IsNullOrEmpty(_PnpDeviceId) && !String.IsNullOrEmpty(na.PnpDeviceId))
            {
                _PnpDeviceId = na.PnpDeviceId;
            }
            // The VLAN values, unlike the names around them, are overwritten on every refresh.
            _VLANPriority = na.VLANPriority;
            _VLANTag = na.VLANTag;

            // Name belongs to the base class. It is filled here only when empty, so a rename
            // through SetNameImmediate does not replace a Name already cached.
            if (String.IsNullOrEmpty(Name) && !String.IsNullOrEmpty(na.Name))
            {
                Name = na.Name;
            }

            if (String.IsNullOrEmpty(_PnpDeviceName) && !String.IsNullOrEmpty(na.PnpDeviceName))
            {
                _PnpDeviceName = na.PnpDeviceName;
            }

            // Unlike EvalSupportFlags, these copies overwrite the version even with 0.
            _NdisMajorVersion = na.NdisMajorVersion;
            _NdisMinorVersion = na.NdisMinorVersion;
            _ChangesNeedApplying = na.ChangesNeedApplying;
            // Counters and timestamps are overwritten on each refresh. UpdateStats reads them
            // through the public getters, so how often Refresh runs sets how fresh the rates are.
            _LastUpdate = na.LastUpdate;
            _LastCleared = na.LastCleared;
            _FramesTransmitted = na.FramesTransmitted;
            _BytesTransmitted = na.BytesTransmitted;
            _TransmitErrors = na.TransmitErrors;
            _FramesReceived = na.FramesReceived;
            _BytesReceived = na.BytesReceived;
            _ReceiveErrors = na.ReceiveErrors;
            _TimeNow = na.TimeNow;

            // Configuration values are copied unconditionally. An exception from any of these
            // reads stops the copy with _cacheValid unchanged, and some fields may already hold
            // new values.
            _JumboPacket = na.JumboPacket;
            _IPChksumOffv4 = na.IPChksumOffv4;
            _TCPChksumOffv6 = na.TCPChksumOffv6;
            _UDPChksumOffv6 = na.UDPChksumOffv6;
            _TCPChksumOffv4 = na.TCPChksumOffv4;
            _UDPChksumOffv4 = na.UDPChksumOffv4;
            _LSOv1IPv4 = na.LSOv1IPv4;
            _LSOv2IPv4 = na.LSOv2IPv4;
            _SpeedDuplex = na.SpeedDuplex;
            _FlowControl = na.FlowControl;
            _TransmitBuffers = na.TransmitBuffers;
            _ReceiveBuffers = na.ReceiveBuffers;
            _RSS = na.RSS;
            _IRQBalance = na.IRQBalance;
            _InterruptModeration = na.InterruptModeration;
            _InterruptModerationTime = na.InterruptModerationTime;
            _LROIPv4 = na.LROIPv4;
            _RSCIPv4 = na.RSCIPv4;
            _NetworkAddress = na.NetworkAddress;
            _TCPConnectionOffloadIPv4 = na.TCPConnectionOffloadIPv4;
            _WakeOnPattern = na.WakeOnPattern;
            _WakeOnMagicPacket = na.WakeOnMagicPacket;
            _DeviceSleepOnDisconnect = na.DeviceSleepOnDisconnect;
            _PMARPOffload = na.PMARPOffload;
            _PMNSOffload = na.PMNSOffload;
            _LSOv2IPv6 = na.LSOv2IPv6;
            _LROIPv6 = na.LROIPv6;
            _RSCIPv6 = na.RSCIPv6;
            _State = na.State;
            
            // Each optional property is read inside its own try. A bare catch takes any failure,
            // such as an absent property, and stores the matching Ndis6Default constant instead,
            // so the cache always holds a value even for unsupported features.
            try
            {
                _rssAlgorithm = na.RssAlgorithm;
            }
            catch
            {
                _rssAlgorithm = EFX_NetworkAdapter.RssAlgorithmNdis6Default;
            }
            
            try
            {
                _adaptiveModeration = na.AdaptiveInterruptModeration;
            }
            catch
            {
                _adaptiveModeration = EFX_NetworkAdapter.AdaptiveInterruptModerationNdis6Default;
            }
            
            try
            {
                _numaNodeId = na.NumaNodeId;
            }
            catch
            {
                _numaNodeId = EFX_NetworkAdapter.NumaNodeIdNdis6Default;
            }
            
            try
            {
                _flowControlAutoNegotiation = na.FlowControlAutoNegotiation;
            }
            catch
            {
                _flowControlAutoNegotiation = EFX_NetworkAdapter.FlowControlAutoNegotiationNdis6Default;
            }

            // The three VMQ values share one try. A failure on any of them replaces all three with
            // defaults, including values already read.
            try
            {
                _vmq = na.VMQ;
                _vmqSplit = na.VMQLookaheadSplit;
                _vmqFilter = na.VMQVlanFiltering;
            }
            catch
            {
                _vmq = EFX_NetworkAdapter.VMQNdis6Default;
                _vmqSplit = EFX_NetworkAdapter.VMQLookaheadSplitNdis6Default;
                _vmqFilter = EFX_NetworkAdapter.VMQVlanFilteringNdis6Default;
            }
            
            try
            {
                _rssQueueCount = na.RssQueueCount;
            }
            catch
            {
                _rssQueueCount = EFX_NetworkAdapter.RssQueueCountNdis6Default;
            }

            try
            {
                // In the default unchecked context the cast keeps the low 16 bits, so 65,537 would
                // be stored as 1. The other ushort casts below behave the same way.
                _numRssQueues = (ushort)na.NumRSSQueues;
            }
            catch
            {
                _numRssQueues = (ushort)EFX_NetworkAdapter.NumRSSQueuesNdis6Default;
            }

            try
            {
                _rssProfile = na.RssProfile;
            }
            catch
            {
                _rssProfile = EFX_NetworkAdapter.RssProfileNdis6Default;
            }

            try
            {
                _rssBaseProcGroup = (ushort)na.RssBaseProcGroup;
            }
            catch
            {
                _rssBaseProcGroup = (ushort)EFX_NetworkAdapter.RssBaseProcGroupNdis6Default;
            }
            
            try
            {
                _rssBaseProcNumber = (ushort)na.RssBaseProcNumber;
            }
            catch
            {
                _rssBaseProcNumber = (ushort)EFX_NetworkAdapter.RssBaseProcNumberNdis6Default;
            }
            
            try
            {
                _rssMaxProcGroup = (ushort)na.RssMaxProcGroup;
            }
            catch
            {
                _rssMaxProcGroup = (ushort)EFX_NetworkAdapter.RssMaxProcGroupNdis6Default;
            }
            try
            {
                _rssMaxProcNumber = (ushort)na.RssMaxProcNumber;
            }
            catch
            {
                _rssMaxProcNumber = (ushort)EFX_NetworkAdapter.RssMaxProcNumberNdis6Default;
            }

            try
            {
                _maxRssProcessors = (ushort)na.MaxRssProcessors;
            }
            catch
            {
                _maxRssProcessors = (ushort)EFX_NetworkAdapter.MaxRssProcessorsNdis6Default;
            }

            // Reached only after every read above. Nothing in this class sets it back to false, so
            // the cache stays valid once filled.
            _cacheValid = true;
        }

        bool IsCacheValid
        {
            get
            {
                return _cacheValid;
            }
        }

        /// <summary>
        /// Refreshes the networking properties (and other CIM related parameters) exposed by this object
        /// </summary>
        public void RefreshIp()
        {
            // Does not touch the EFX object; it reruns only the CIM lookups. The configuration
            // lookup runs only when the adapter lookup returns true.
            if (IsValid)
            {
                if (GetCimNetworkAdapterByPnpDeviceId(_PnpDeviceId))
                {
                    GetCimNetworkAdapterConfig();
                }
            }
        }

        /// <summary>
        /// IsValid and IsCacheValid report the same flag. Every Set...Immediate method uses IsValid
        /// as its first guard.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return IsCacheValid;
            }
        }

        public List<NetworkProtocol> NetworkProtocols
        {
            get
            {
                // Needs both a WMI connection and a CIM adapter from the last lookup. Otherwise a
                // new empty list is returned.
                if (Target.IsWmiConnected && _wna != null)
                {
                    return Utilities.GetNetworkProtocols(Target.CIMConnection, _wna.DeviceID, Target.ExceptionHandler);
                }
                return new List<NetworkProtocol>();
            }
        }

        public string InstanceName
        {
            get
            {
                // Getters fall back to fixed values while the cache has never been filled: empty
                // strings, zero numbers, false flags, or an enum cast from a constant.
                if (IsCacheValid == false)
                {
                    return String.Empty;
                }
                return _InstanceName;
            }
        }

        public string Win32DeviceId
        {
            get
            {
                // Reads the CIM adapter directly rather than the cache, so it does not depend on
                // IsCacheValid.
                if (_wna != null && _wna.PNPDeviceID != null)
                {
                    return _wna.PNPDeviceID;
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// UpdateStats uses this as the frame size. It is 0 while the cache is invalid, which makes
        /// UpdateStats return early.
        /// </summary>
        public uint JumboPacket
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _JumboPacket;
            }
        }

        /// <summary>
        /// Takes a UInt16 although the getter returns uint, so sizes above 65,535 cannot be
        /// requested. Like every setter here, it leaves the cached value alone; call Refresh to
        /// read back what WMI now reports.
        /// </summary>
        public void SetJumboPacketImmediate(UInt16 val, out uint CompletionCode)
        {
            // An invalid cache fails fast with EFX_ERR_FAILED and makes no WMI call.
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // CompletionCode is whatever the WMI method writes to the lambda's out parameter.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetJumboPacket(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                // Any exception, including a missing WMI object, is passed to the target's handler
                // and returned as EFX_ERR_FAILED rather than thrown to the caller.
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }


        /// <summary>
        /// Read from the cache. Returns the enum value 0 both before the first successful refresh
        /// and when the adapter reports 0, so IsValid is needed to tell these apart.
        /// </summary>
        public EFX_NetworkAdapter.IPChksumOffv4Enum IPChksumOffv4
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return (EFX_NetworkAdapter.IPChksumOffv4Enum)0;
                }
                return _IPChksumOffv4;
            }
        }

        /// <summary>
        /// Same guard, Invoke call and error mapping as SetJumboPacketImmediate, applied to IPv4
        /// checksum offload.
        /// </summary>
        public void SetIPChksumOffv4Immediate(EFX_NetworkAdapter.IPChksumOffv4Enum val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetIPChksumOffv4(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        public EFX_NetworkAdapter.NumaNodeIdEnum NumaNodeId
        {
            get
            {
                if (IsCacheValid == false)
                {
                    // While the cache is invalid this returns ushort.MaxValue cast to the enum,
                    // not 0 as the other enum getters do.
                    return (EFX_NetworkAdapter.NumaNodeIdEnum)ushort.MaxValue;
                }
                return _numaNodeId;
            }
        }

        public void SetNumaNodeIdImmediate(EFX_NetworkAdapter.NumaNodeIdEnum val, out uint CompletionCode)
        {
            // Also fails fast when the NumaNodeId probe found no such property, which includes
            // every target before Windows 7.
            if (!IsValid || !SupportsNumaNodeId)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetNumaNodeId(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// Cached at each refresh. The IPv4 and IPv6 TCP checksum settings are separate fields with
        /// separate setters.
        /// </summary>
        public EFX_NetworkAdapter.TCPChksumOffv4Enum TCPChksumOffv4
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return (EFX_NetworkAdapter.TCPChksumOffv4Enum)0;
                }
                return _TCPChksumOffv4;
            }
        }

        /// <summary>
        /// Passes the enum through unchanged. Values outside the enum are not rejected here, so WMI
        /// decides their completion code.
        /// </summary>
        public void SetTCPChksumOffv4Immediate(EFX_NetworkAdapter.TCPChksumOffv4Enum val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetTCPChksumOffv4(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// Returned regardless of SupportsIPv6 or RunningIPv6; only the cache flag gates it.
        /// </summary>
        public EFX_NetworkAdapter.TCPChksumOffv6Enum TCPChksumOffv6
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return (EFX_NetworkAdapter.TCPChksumOffv6Enum)0;
                }
                return _TCPChksumOffv6;
            }
        }

        /// <summary>
        /// Not gated on SupportsIPv6, only on IsValid. The IPv6 offload setters below follow the
        /// same rule.
        /// </summary>
        public void SetTCPChksumOffv6Immediate(EFX_NetworkAdapter.TCPChksumOffv6Enum val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetTCPChksumOffv6(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// Same cache fallback to the enum value 0 as the TCP variants.
        /// </summary>
        public EFX_NetworkAdapter.UDPChksumOffv4Enum UDPChksumOffv4
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return (EFX_NetworkAdapter.UDPChksumOffv4Enum)0;
                }
                return _UDPChksumOffv4;
            }
        }

        /// <summary>
        /// Same guard and error mapping as the other checksum setters.
        /// </summary>
        public void SetUDPChksumOffv4Immediate(EFX_NetworkAdapter.UDPChksumOffv4Enum val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetUDPChksumOffv4(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        public EFX_NetworkAdapter.UDPChksumOffv6Enum UDPChksumOffv6
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return (EFX_NetworkAdapter.UDPChksumOffv6Enum)0;
                }
                return _UDPChksumOffv6;
            }
        }

        public void SetUDPChksumOffv6Immediate(EFX_NetworkAdapter.UDPChksumOffv6Enum val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetUDPChksumOffv6(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// False both when the feature is off and when the cache is invalid, so callers cannot tell
        /// the two apart without IsValid.
        /// </summary>
        public bool LSOv1IPv4
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _LSOv1IPv4;
            }
        }

        /// <summary>
        /// Changes LSOv1 for IPv4 through the WMI method of the same name; the cache keeps the old
        /// value until Refresh.
        /// </summary>
        public void SetLSOv1IPv4Immediate(bool val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetLSOv1IPv4(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        public bool LSOv2IPv4
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _LSOv2IPv4;
            }
        }

        /// <summary>
        /// Independent of the LSOv1 setting. Both flags are sent separately and cached separately.
        /// </summary>
        public void SetLSOv2IPv4Immediate(bool val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetLSOv2IPv4(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        public bool LSOv2IPv6
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _LSOv2IPv6;
            }
        }

        /// <summary>
        /// Not gated on IPv6 support, only on IsValid.
        /// </summary>
        public void SetLSOv2IPv6Immediate(bool val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetLSOv2IPv6(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// The enum value 0 stands in for an invalid cache here, as for the other enum settings.
        /// </summary>
        public EFX_NetworkAdapter.SpeedDuplexEnum SpeedDuplex
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return (EFX_NetworkAdapter.SpeedDuplexEnum)0;
                }
                return _SpeedDuplex;
            }
        }

        /// <summary>
        /// A change of speed or duplex is only requested here. WaitForRunning can be used
        /// afterwards to wait for the adapter state to settle.
        /// </summary>
        public void SetSpeedDuplexImmediate(EFX_NetworkAdapter.SpeedDuplexEnum val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetSpeedDuplex(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// Cached each refresh. FlowControlAutoNegotiation below is a separate optional property.
        /// </summary>
        public EFX_NetworkAdapter.FlowControlEnum FlowControl
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return (EFX_NetworkAdapter.FlowControlEnum)0;
                }
                return _FlowControl;
            }
        }

        public void SetFlowControlImmediate(EFX_NetworkAdapter.FlowControlEnum val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // Any enum value is forwarded. An out-of-range value comes back as whatever
                // completion code the WMI method reports.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetFlowControl(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// FlowControlAutoNegotiation
        /// </summary>
        public bool FlowControlAutoNegotiation
        {
            get
            {
                // Reports false when the property was absent at probe time, even though
                // RefreshCache stored a default in that case.
                if (IsCacheValid == false || SupportsFlowControlAutoNegotiation == false)
                {
                    return false;
                }
                return _flowControlAutoNegotiation;
            }
        }

        /// <summary>
        /// SetFlowControlAutoNegotiation
        /// </summary>
        public void SetFlowControlAutoNegotiationImmediate(bool val, out uint CompletionCode)
        {
            // Fails fast when the probe found no FlowControlAutoNegotiation property.
            if (!IsValid || !SupportsFlowControlAutoNegotiation)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetFlowControlAutoNegotiation(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// TransmitBuffers
        /// </summary>
        public uint TransmitBuffers
        {
            // Returned as uint, while the setter accepts only UInt16.
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _TransmitBuffers;
            }
        }

        /// <summary>
        /// SetTransmitBuffers
        /// </summary>
        public void SetTransmitBuffersImmediate(UInt16 val, out uint CompletionCode)
        {
            // The UInt16 parameter limits requests to 65,535 buffers.
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetTransmitBuffers(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// ReceiveBuffers
        /// </summary>
        public uint ReceiveBuffers
        {
            // Same shape as TransmitBuffers: a uint getter against a UInt16 setter.
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _ReceiveBuffers;
            }
        }

        /// <summary>
        /// SetReceiveBuffers
        /// </summary>
        public void SetReceiveBuffersImmediate(UInt16 val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetReceiveBuffers(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// RSS
        /// </summary>
        public bool RSS
        {
            // The cached RSS on/off flag. It is cached and set regardless of which of RssProfile,
            // RssAlgorithm or RssMode is supported.
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _RSS;
            }
        }

        /// <summary>
        /// SetRSS
        /// </summary>
        public void SetRSSImmediate(bool val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // Gated only on IsValid.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetRSS(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// IRQBalance
        /// </summary>
        public uint IRQBalance
        {
            // Its presence in WMI is what EvalSupportFlags uses to set SupportsRssMode.
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _IRQBalance;
            }
        }

        /// <summary>
        /// SetIRQBalance
        /// </summary>
        public void SetIRQBalanceImmediate(UInt16 val, out uint CompletionCode)
        {
            // Not gated on SupportsRssMode, only on IsValid, and limited to UInt16 values.
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetIRQBalance(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }


        /// <summary>
        /// AdaptiveModeration
        /// </summary>
        public bool AdaptiveModeration
        {
            get
            {
                // False when the probe found no AdaptiveInterruptModeration property, whatever
                // default RefreshCache stored.
                if (IsCacheValid == false || SupportsAdaptiveModeration == false)
                {
                    return false;
                }
                return _adaptiveModeration;
            }
        }

        /// <summary>
        /// SetAdaptiveModeration
        /// </summary>
        public void SetAdaptiveModerationImmediate(bool val, out uint CompletionCode)
        {
            // Fails fast when the adaptive moderation property was absent at probe time.
            if (!IsValid || !SupportsAdaptiveModeration)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // The WMI method is SetAdaptiveInterruptModeration; the property name here is
                // shorter.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetAdaptiveInterruptModeration(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// InterruptModeration
        /// </summary>
        public bool InterruptModeration
        {
            // The plain on/off moderation flag, cached independently of the adaptive one.
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _InterruptModeration;
            }
        }

        /// <summary>
        /// SetInterruptModeration
        /// </summary>
        public void SetInterruptModerationImmediate(bool val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetInterruptModeration(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// InterruptModerationTime
        /// </summary>
        public uint InterruptModerationTime
        {
            // A uint getter paired with a UInt16 setter, like the buffer counts.
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _InterruptModerationTime;
            }
        }

        /// <summary>
        /// SetInterruptModerationTime
        /// </summary>
        public void SetInterruptModerationTimeImmediate(UInt16 val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // Values above 65,535 cannot be passed because of the UInt16 parameter.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetInterruptModerationTime(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// LROIPv4
        /// </summary>
        public bool LROIPv4
        {
            // Cached every refresh with no support check.
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _LROIPv4;
            }
        }

        /// <summary>
        /// SetLROIPv4
        /// </summary>
        public void SetLROIPv4Immediate(bool val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetLROIPv4(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// LROIPv6
        /// </summary>
        public bool LROIPv6
        {
            // Not tied to SupportsIPv6; only the cache flag gates it.
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _LROIPv6;
            }
        }

        /// <summary>
        /// SetLROIPv6
        /// </summary>
        public void SetLROIPv6Immediate(bool val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetLROIPv6(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// This getter and the RSC setters are gated only on IsValid, not on SupportsRsc.
        /// </summary>
        public bool RSCIPv4
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _RSCIPv4;
            }
        }

        /// <summary>
        /// SetRSCIPv4
        /// </summary>
        public void SetRSCIPv4Immediate(bool val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // Sends the IPv4 RSC change through Invoke. RSCIPv6 is set separately.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetRSCIPv4(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        public bool RSCIPv6
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _RSCIPv6;
            }
        }

        /// <summary>
        /// SetRSCIPv6
        /// </summary>
        public void SetRSCIPv6Immediate(bool val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetRSCIPv6(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// TCPConnectionOffloadIPv4
        /// </summary>
        public bool TCPConnectionOffloadIPv4
        {
            // Cached every refresh, with no support probe behind it.
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _TCPConnectionOffloadIPv4;
            }
        }

        /// <summary>
        /// SetTCPConnectionOffloadIPv4
        /// </summary>
        public void SetTCPConnectionOffloadIPv4Immediate(bool val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetTCPConnectionOffloadIPv4(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// WakeOnMagicPacket
        /// </summary>
        public bool WakeOnMagicPacket
        {
            // Neither the wake getters nor their setters look at SupportsWakeOn; they are gated
            // only on IsValid.
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _WakeOnMagicPacket;
            }
        }

        /// <summary>
        /// SetWakeOnMagicPacket
        /// </summary>
        public void SetWakeOnMagicPacketImmediate(bool val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // Forwards to the WMI method of the same name, with the usual
                // exception-to-EFX_ERR_FAILED mapping.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetWakeOnMagicPacket(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// WakeOnPattern
        /// </summary>
        public bool WakeOnPattern
        {
            // Cached independently of WakeOnMagicPacket. Each has its own setter.
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _WakeOnPattern;
            }
        }

        /// <summary>
        /// SetWakeOnPattern
        /// </summary>
        public void SetWakeOnPatternImmediate(bool val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetWakeOnPattern(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// DeviceSleepOn
        /// </summary>
        public bool DeviceSleepOnDisconnect
        {
            // Cached each refresh, and set through SetDeviceSleepOnDisconnectImmediate further
            // down.
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _DeviceSleepOnDisconnect;
            }
        }

        /// <summary>
        /// PMARPOffload
        /// </summary>
        public bool PMARPOffload
        {
            // The two power-management offload flags, ARP and NS, are cached and set separately.
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _PMARPOffload;
            }
        }

        /// <summary>
        /// PMNSOffload
        /// </summary>
        public bool PMNSOffload
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _PMNSOffload;
            }
        }

        /// <summary>
        /// SetPMARPOffload
        /// </summary>
        public void SetPMARPOffloadImmediate(bool val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // Gated only on IsValid, with the usual error mapping.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetPMARPOffload(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// SetPMNSOffload
        /// </summary>
        public void SetPMNSOffloadImmediate(bool val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // Same pattern for NS offload.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetPMNSOffload(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// SetDeviceSleepOnDisconnect
        /// </summary>
        public void SetDeviceSleepOnDisconnectImmediate(bool val, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // Same pattern as the other power settings.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetDeviceSleepOnDisconnect(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// State
        /// </summary>
        public EFX_NetworkAdapter.StateEnum State
        {
            get
            {
                if (IsCacheValid == false)
                {
                    // An invalid cache reports the enum member with numeric value 4 rather than 0.
                    return (EFX_NetworkAdapter.StateEnum)4;
                }
                return _State;
            }
        }

        /// <summary>
        /// PnpDeviceId
        /// </summary>
        public string PnpDeviceId
        {
            // RefreshCache sets the field only once, so this is the id seen on the first refresh
            // that had one. Refresh also uses it for the CIM lookup.
            get
            {
                if (IsCacheValid == false)
                {
                    return String.Empty;
                }
                return _PnpDeviceId;
            }
        }

        /// <summary>
        /// PnpDeviceName
        /// </summary>
        public string PnpDeviceName
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return String.Empty;
                }
                return _PnpDeviceName;
            }
        }

        /// <summary>
        /// Id
        /// </summary>
        public ulong Id
        {
            get
            {
                // Reports 0 while the cache is invalid even though _Id was set in the constructor.
                // Key reads this getter and so shows 0 in that case.
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _Id;
            }
        }

        /// <summary>
        /// NdisMajorVersion
        /// </summary>
        public byte NdisMajorVersion
        {
            // Returns 0 while invalid. The RunningNdis checks read the field directly and do not
            // use this fallback.
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _NdisMajorVersion;
            }
        }

        /// <summary>
        /// NdisMinorVersion
        /// </summary>
        public byte NdisMinorVersion
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _NdisMinorVersion;
            }
        }

        /// <summary>
        /// GroupType
        /// </summary>
        public EFX_NetworkAdapter.GroupTypeEnum GroupType
        {
            get
            {
                // Key and ToString(true) read _GroupType directly rather than this getter.
                if (IsCacheValid == false)
                {
                    return (EFX_NetworkAdapter.GroupTypeEnum)0;
                }
                return _GroupType;
            }
        }

        /// <summary>
        /// GroupId
        /// </summary>
        public ulong GroupId
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _GroupId;
            }
        }

        /// <summary>
        /// VLANPriority
        /// </summary>
        public bool VLANPriority
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _VLANPriority;
            }
        }

        /// <summary>
        /// VLANTag
        /// </summary>
        public ushort VLANTag
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _VLANTag;
            }
        }

        /// <summary>
        /// ChangesNeedApplying
        /// </summary>
        public bool ChangesNeedApplying
        {
            // Copied from WMI at each refresh. ApplyChangesImmediate does not clear it locally, so
            // Refresh is needed to see the effect.
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _ChangesNeedApplying;
            }
        }

        /// <summary>
        /// LastUpdate
        /// </summary>
        public ulong LastUpdate
        {
            // UpdateStats uses this as its timestamp. A repeated value means no new sample and
            // skips the rate calculation.
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _LastUpdate;
            }
        }

        /// <summary>
        /// LastCleared
        /// </summary>
        public ulong LastCleared
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _LastCleared;
            }
        }

        /// <summary>
        /// FramesTransmitted
        /// </summary>
        public ulong FramesTransmitted
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _FramesTransmitted;
            }
        }

        /// <summary>
        /// BytesTransmitted
        /// </summary>
        public ulong BytesTransmitted
        {
            // UpdateStats takes the difference of this counter between calls to get the transmit
            // rate.
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _BytesTransmitted;
            }
        }

        /// <summary>
        /// TransmitErrors
        /// </summary>
        public ulong TransmitErrors
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _TransmitErrors;
            }
        }

        /// <summary>
        /// FramesReceived
        /// </summary>
        public ulong FramesReceived
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _FramesReceived;
            }
        }

        /// <summary>
        /// BytesReceived
        /// </summary>
        public ulong BytesReceived
        {
            // UpdateStats takes the difference of this counter between calls to get the receive
            // rate.
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _BytesReceived;
            }
        }

        /// <summary>
        /// ReceiveErrors
        /// </summary>
        public ulong ReceiveErrors
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _ReceiveErrors;
            }
        }

        /// <summary>
        /// Cached each refresh, but the load calculation uses LastUpdate rather than this value.
        /// </summary>
        public ulong TimeNow
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _TimeNow;
            }
        }
        #region VMQ

        /// <summary>
        /// True if the device supports VMQ properties.
        /// </summary>
        public bool SupportsVmq
        {
            // Unlike most Supports flags, this one is not probed. Until a caller sets it, the
            // three VMQ setters fail with EFX_ERR_FAILED. The Vmq getters do not consult it.
            get
            {
                return _supportsVmq;
            }
            set
            {
                _supportsVmq = value;
            }
        }

        /// <summary>
        /// Holds the VMQ default from RefreshCache when the VMQ properties could not be read.
        /// </summary>
        public bool Vmq
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _vmq;
            }
        }

        public bool VmqFilter
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _vmqFilter;
            }
        }


        public bool VmqSplit
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return false;
                }
                return _vmqSplit;
            }
        }

        /// <summary>
        /// SetVmq
        /// </summary>
        public void SetVmqImmediate(bool val, out uint CompletionCode)
        {
            // Fails fast unless a caller has set SupportsVmq.
            if (!IsValid || !SupportsVmq)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetVMQ(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        public void SetVmqFilterImmediate(bool val, out uint CompletionCode)
        {
            if (!IsValid || !SupportsVmq)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // VmqFilter maps to the WMI method SetVMQVlanFiltering.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetVMQVlanFiltering(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        public void SetVmqSplitImmediate(bool val, out uint CompletionCode)
        {
            if (!IsValid || !SupportsVmq)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // VmqSplit maps to the WMI method SetVMQLookaheadSplit.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetVMQLookaheadSplit(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }
        #endregion
        #region RSS Profile

        /// <summary>
        /// True if the device supports RSS Profile properties.
        /// </summary>
        public bool SupportsRssProfile
        {
            // True only on NDIS 6.30 or later with the property present. When true, RssAlgorithm
            // and RssMode are reported unsupported.
            get
            {
                return _supportsRssProfile;
            }
        }

        /// <summary>
        /// RssProfile
        /// </summary>
        public EFX_NetworkAdapter.RssProfileEnum RssProfile
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return (EFX_NetworkAdapter.RssProfileEnum)0;
                }
                return _rssProfile;
            }
            set
            {
            }
        }

        /// <summary>
        /// SetRssProfile
        /// </summary>
        public void SetRssProfileImmediate(EFX_NetworkAdapter.RssProfileEnum val, out uint CompletionCode)
        {
            // Fails fast unless the probe kept SupportsRssProfile, which needs NDIS 6.30 or later.
            if (!IsValid || !SupportsRssProfile)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetRssProfile(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }
        #endregion

        #region RSS Algorithm
        /// <summary>
        /// True if the NDIS version supports RSS Algorithm
        /// </summary>
        public bool SupportsRssAlgorithm
        {
            // Always false while SupportsRssProfile is true, because of the precedence applied in
            // EvalSupportFlags.
            get
            {
                return _supportsRssAlgorithm;
            }
        }

        /// <summary>
        /// RssAlgorithm
        /// </summary>
        public EFX_NetworkAdapter.RssAlgorithmEnum RssAlgorithm
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return (EFX_NetworkAdapter.RssAlgorithmEnum)0;
                }
                return _rssAlgorithm;
            }
        }

        /// <summary>
        /// SetRssAlgorithm
        /// </summary>
        public void SetRssAlgorithmImmediate(EFX_NetworkAdapter.RssAlgorithmEnum val, out uint CompletionCode)
        {
            // Fails fast when RssProfile support took precedence or the property was absent.
            if (!IsValid || !SupportsRssAlgorithm)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetRssAlgorithm(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }
        #endregion

        #region RSS Queue Count
        /// <summary>
        /// True if the NDIS version supports RSS Queue Count
        /// </summary>
        public bool SupportsRssQueueCount
        {
            get
            {
                // Can be true only on targets older than EFX_VER_3_2_10, and only when the
                // property exists.
                return _supportsRssQueueCount;
            }
        }

        /// <summary>
        /// RssQueueCount
        /// </summary>
        public Velnedor.WMI.EFX.EFX_NetworkAdapter.RssQueueCountEnum RssQueueCount
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return (Velnedor.WMI.EFX.EFX_NetworkAdapter.RssQueueCountEnum)0;
                }
                return _rssQueueCount;
            }
        }

        /// <summary>
        /// SetRssQueueCount
        /// </summary>
        public void SetRssQueueCountImmediate(Velnedor.WMI.EFX.EFX_NetworkAdapter.RssQueueCountEnum val, out uint CompletionCode)
        {
            // On newer targets this always fails fast; SetNumRSSQueuesImmediate is the counterpart
            // there.
            if (!IsValid || !SupportsRssQueueCount)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetRssQueueCount(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }
        #endregion

        #region NumRSSQueues
        /// <summary>
        /// True if the device supports setting the number of RSS queues
        /// </summary>
        public bool SupportsNumRSSQueues
        {
            get
            {
                // Can be true only on targets at or above EFX_VER_3_2_10, so this and
                // SupportsRssQueueCount are never both true.
                return _supportsNumRSSQueues;
            }
        }

        /// <summary>
        /// NumRSSQueues
        /// </summary>
        public ushort NumRSSQueues
        {
            // Cached as ushort after the cast in RefreshCache.
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _numRssQueues;
            }
        }

        /// <summary>
        /// SetNumRSSQueues
        /// </summary>
        public void SetNumRSSQueuesImmediate(ushort val, out uint CompletionCode)
        {
            if (!IsValid || !SupportsNumRSSQueues)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // The ushort is widened to uint for the WMI method.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetNumRSSQueues((uint)val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }
        #endregion

        #region MaxRssProcessors
        /// <summary>
        /// True if the NDIS version supports Max RSS Processors
        /// </summary>
        public bool SupportsMaxRssProcessors
        {
            // Requires both the MaxRssProcessors property and RunningNdis620OrLater at probe time.
            get
            {
                return _supportsMaxRssProcessors;
            }
        }

        /// <summary>
        /// MaxRssProcessors
        /// </summary>
        public ushort MaxRssProcessors
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _maxRssProcessors;
            }
        }

        /// <summary>
        /// SetMaxRssProcessors
        /// </summary>
        public void SetMaxRssProcessorsImmediate(ushort val, out uint CompletionCode)
        {
            if (!IsValid || !SupportsMaxRssProcessors)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // Passes the ushort straight to SetMaxRssProcessors.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetMaxRssProcessors(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }
        #endregion

        #region  Rss Proc Groups and Numbers

        /// <summary>
        /// True if the NDIS version supports RSS BaseProGroup
        /// </summary>
        public bool SupportsRssBaseProcGroup
        {
            // Requires the property and RunningNdis620OrLater.
            get
            {
                return _supportsRssBaseProcGroup;
            }
        }

        /// <summary>
        /// RssBaseProcGroup
        /// </summary>
        public ushort RssBaseProcGroup
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _rssBaseProcGroup;
            }
        }

        /// <summary>
        /// SetRssBaseProcGroup
        /// </summary>
        public void SetRssBaseProcGroupImmediate(ushort val, out uint CompletionCode)
        {
            // Fails fast unless the base processor group was supported at probe time.
            if (!IsValid || !SupportsRssBaseProcGroup)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetRssBaseProcGroup(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }
        
       /// <summary>
        /// True if the NDIS version supports RSS BaseProNumber
        /// </summary>
        public bool SupportsRssBaseProcNumber
        {
            // Requires Windows 8 or later, the property, and RunningNdis620OrLater.
            get
            {
                return _supportsRssBaseProcNumber;
            }
        }

        /// <summary>
        /// RssBaseProcNumber
        /// </summary>
        public ushort RssBaseProcNumber
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _rssBaseProcNumber;
            }
        }

        /// <summary>
        /// SetRssBaseProcNumber
        /// </summary>
        public void SetRssBaseProcNumberImmediate(ushort val, out uint CompletionCode)
        {
            // Fails fast on targets before Windows 8, where the probe is skipped.
            if (!IsValid || !SupportsRssBaseProcNumber)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetRssBaseProcNumber(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        /// <summary>
        /// True if the NDIS version supports MaxProGroup
        /// </summary>
        public bool SupportsRssMaxProcGroup
        {
            // Requires Windows 8 or later, the property, and RunningNdis630OrLater.
            get
            {
                return _supportsRssMaxProcGroup;
            }
        }

        /// <summary>
        /// RssMaxProcGroup
        /// </summary>
        public ushort RssMaxProcGroup
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _rssMaxProcGroup;
            }
        }

        /// <summary>
        /// SetRssMaxProcGroup
        /// </summary>
        public void SetRssMaxProcGroupImmediate(ushort val, out uint CompletionCode)
        {
            // Fails fast unless the max processor group was supported at probe time.
            if (!IsValid || !SupportsRssMaxProcGroup)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetRssMaxProcGroup(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }
        
       /// <summary>
        /// True if the NDIS version supports RSS MaxProNumber
        /// </summary>
        public bool SupportsRssMaxProcNumber
        {
            // Requires Windows 8 or later, the property, and RunningNdis630OrLater, like the max
            // group.
            get
            {
                return _supportsRssMaxProcNumber;
            }
        }

        /// <summary>
        /// RssMaxProcNumber
        /// </summary>
        public ushort RssMaxProcNumber
        {
            get
            {
                if (IsCacheValid == false)
                {
                    return 0;
                }
                return _rssMaxProcNumber;
            }
        }

        /// <summary>
        /// SetRssMaxProcNumber
        /// </summary>
        public void SetRssMaxProcNumberImmediate(ushort val, out uint CompletionCode)
        {
            // Same guard pattern as the other processor settings.
            if (!IsValid || !SupportsRssMaxProcNumber)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.SetRssMaxProcNumber(val, out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }
        #endregion
        /// <summary>
        /// Delete the network adapter from WMI
        /// </summary>
        public void DeleteImmediate(out uint CompletionCode)
        {
            // An invalid cache returns at once, without calling WMI and without tombstoning.
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // Runs the WMI delete method through Invoke. The completion code reports the
                // outcome.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.EFX_NetworkAdapter_Delete(out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
            // Runs after the delete whether it succeeded, returned an error code, or threw.
            TombStone(true);
        }
        
        /// <summary>
        /// Sets the name of the network adapter.
        /// </summary>
        public void SetNameImmediate(string Name, out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            // Not routed through Invoke because the object is still needed after the call to read
            // its path. Each exit releases the reference by hand.
            EFX_NetworkAdapter na = null;
            try
            {
                na = GetNetworkAdapter(false);
                if (na == null)
                {
                    // A null object is treated like any failure: reported to the handler and
                    // returned as EFX_ERR_FAILED.
                    throw new Exception("Cannot get network adapter");
                }
                // Name here is the parameter, which hides the inherited Name property. The cached
                // Name is not updated by this method.
                na.EFX_NetworkAdapter_SetName(Name, out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
                // Releases only when a reference was taken. A null from GetNetworkAdapter had
                // already given its count back.
                if (na != null)
                {
                    ReleaseNetworkAdapter();
                }
                return;
            }

            // We change the underlying Win32 object name as well since some of the 
            // Drivers out there do not service the SetName
            if (!EFX.IsError(CompletionCode) && na.BaseObject.Path.Server.Length == 0)
            {
                // Runs only when the WMI call reported no error and the object's path has an empty
                // server part. It uses the PnP id cached at refresh, not the new name.
                Devcon.PropertyChange(_PnpDeviceId);
            }
            // Matches the reference taken above on the success path.
            ReleaseNetworkAdapter();
        }
        
        /// <summary>
        /// Applies the pending changes of the network adapter
        /// </summary>
        public void ApplyChangesImmediate(out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // Runs the WMI apply method through Invoke. ChangesNeedApplying is refreshed only
                // by a later Refresh.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.EFX_NetworkAdapter_ApplyChanges(out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        public bool WaitForState(int timeoutSecs, EFX_NetworkAdapter.StateEnum state)
        {
            // The deadline is computed once from the local clock. A timeout of 0 or less still
            // gives one pass, because the loop tests at the bottom.
            DateTime dt = DateTime.Now.Add(new TimeSpan(0, 0, timeoutSecs));
            do
            {
                // An invalid cache ends the wait at once with false.
                if (!IsValid)
                {
                    return false;
                }
                // Each pass does a full Refresh, including the CIM lookups, then compares the
                // freshly cached state.
                Refresh();
                if (!IsValid)
                {
                    return false;
                }
                // Compares the field directly rather than the State getter, so an invalid cache
                // cannot match through the getter's fallback value.
                if (_State == state)
                {
                    return true;
                }
                // Polls once a second. With a 30-second timeout that is about 30 passes, fewer if
                // Refresh itself is slow.
                Thread.Sleep(1000);
            }
            while (DateTime.Now < dt);
            return false;
        }

        public bool WaitForRunning()
        {
            // Waits up to StateChangeTimeout seconds for the running state; false means timeout or
            // an invalid cache.
            return WaitForState(StateChangeTimeout, Velnedor.WMI.EFX.EFX_NetworkAdapter.StateEnum._Running);
        }

        /// <summary>
        /// ClearStatistics
        /// </summary>
        public void ClearStatisticsImmediate(out uint CompletionCode)
        {
            if (!IsValid)
            {
                CompletionCode = EFX_ERR_FAILED;
                return;
            }
            try
            {
                // Clears counters in WMI only. The cached counters and the UpdateStats baseline
                // keep their old values until the next Refresh and UpdateStats.
                Invoke((EFX_NetworkAdapter na, out uint cc) => na.EFX_NetworkAdapter_ClearStatistics(out cc), out CompletionCode);
            }
            catch (Exception e)
            {
                CompletionCode = EFX_ERR_FAILED;
                Target.ExceptionHandler(e, null);
            }
        }

        public string Key
        {
            get
            {
                // The prefix is picked by the numeric group type: 0 gives D, 1 gives V, 2 gives F,
                // and any other value throws IndexOutOfRangeException.
                string[] prefixes = new string[] { "D", "V", "F" };
                // For group type 1, group id 5 and adapter id 12, the key is V5_12. Id is read
                // through its getter, so an invalid cache gives V5_0.
                return String.Format("{0}{1}_{2}", prefixes[(int)_GroupType], _GroupId, Id);
            }
        }
        /// <summary>
        /// Textual form of object
        /// </summary>
        /// <returns>Object converted to a string</returns>
        public override string ToString()
        {
            // Falls back to a fixed label when Name is empty. For example, an unnamed adapter with
            // key V5_12 prints as [NetworkAdapter adapter] V5_12.
            return ((String.IsNullOrEmpty(Name)) ? "[NetworkAdapter adapter]" : Name) + " " + Key;
        }

        /// <summary>
        /// Extended textual form of object
        /// </summary>
        /// <returns>Object converted to a string</returns>
        public string ToString(bool extended)
        {
            if (extended == false)
            {
                return ToString();
            }

            // Extra stuff for debugging

            StringBuilder b = new StringBuilder();

            // Returns an empty string, not the short form, when the cache is invalid.
            if (IsCacheValid == false)
            {
                return b.ToString();
            }

            // Uses the fields directly, so the id here is the constructor value even where the Id
            // getter would report 0.
            b.AppendFormat("{0} : id={1}, gp={2},{3}", Name, _Id, _GroupType, _GroupId);
            return b.ToString();
        }

        /// <summary>
        /// False until UpdateStats has seen two different timestamps with a non-zero peak. Read the
        /// percentage properties only after this turns true.
        /// </summary>
        public bool LoadIsValid
        {
            get
            {
                return _loadValid;
            }
        }

        /// <summary>
        /// Maximum from the last UpdateStats call, in the same per-second units as the rate
        /// properties.
        /// </summary>
        public ulong MaximumBytesPerSec
        {
            get
            {
                return _peak;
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

        /// <summary>
        /// Percent of MaximumBytesPerSec. It can exceed 100 when measured traffic is above the
        /// computed peak.
        /// </summary>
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

        // Calculate throughput and load from the link speed and the byte counters
        public void UpdateStats(ulong linkSpeed)
        {
            // JumboPacket is 0 while the cache is invalid. Returning here also skips the baseline
            // update, so the next valid call still measures from the old baseline.
            if (JumboPacket == 0)
            {
                return;
            }
            // The peak is linkSpeed divided by 8 and scaled by (JumboPacket - 18) / JumboPacket.
            // For linkSpeed 1,000,000,000 and JumboPacket 1518, that is 1,000,000,000 x 1500 /
            // 12144 = 123,517,786 with integer division. It is recomputed on every call.
            _peak = linkSpeed * (JumboPacket - 18) / (8 * JumboPacket);
            // On the first call there is no baseline, so only the assignments at the end run.
            if (_lastTimestamp != 0)
            {
                // SafeSubtract is given the previous and the current LastUpdate. A result of 0
                // skips the rate and load calculation for this call.
                ulong timestampDiff = SafeSubtract(_lastTimestamp, LastUpdate);

                if (timestampDiff != 0)
                {
                    // The byte delta since the baseline comes from Utils.WrappedDiff and is scaled
                    // by tps over the timestamp delta. For example, 61,758,893 bytes over a delta
                    // of 10,000,000 gives 61,758,893 bytes per second.
                    ulong bytesRec = Utils.WrappedDiff(_lastBytesReceived, BytesReceived);
                    ulong bytesPerSecRx = bytesRec * tps / timestampDiff;
                    ulong bytesTx = Utils.WrappedDiff(_lastBytesSent, BytesTransmitted);
                    ulong bytesPerSecTx = bytesTx * tps / timestampDiff;


                    // A zero peak, for example from a zero link speed, keeps the percentages at
                    // their previous values.
                    _loadValid = (_peak != 0);

                    if (_loadValid)
                    {
                        // With the 123,517,786 peak above, one percent is about 1,235,178, so
                        // 61,758,893 bytes per second reads as about 50 percent. The percentage
                        // peaks keep the largest value since creation.
                        float onePC = (float)_peak / 100;
                        _rxLoadPC = (float)bytesPerSecRx / onePC;
                        _rxLoadPCPeak = Math.Max(_rxLoadPC, _rxLoadPCPeak);
                        _txLoadPC = (float)bytesPerSecTx / onePC;
                        _txLoadPCPeak = Math.Max(_txLoadPC, _txLoadPCPeak);
                    }

                    // The byte rates are stored even when the load is not valid, so they stay
                    // available when no peak is known.
                    _rxBytesPerSec = bytesPerSecRx;
                    _txBytesPerSec = bytesPerSecTx;
                    _rxBytesPerSecPeak = Math.Max(_rxBytesPerSec, _rxBytesPerSecPeak);
                    _txBytesPerSecPeak = Math.Max(_txBytesPerSec, _txBytesPerSecPeak);
                }
            }

            // The baseline moves on every call that passes the JumboPacket check, including the
            // first call and calls with no timestamp change.
            _lastTimestamp = LastUpdate;
            _lastBytesReceived = BytesReceived;
            _lastBytesSent = BytesTransmitted;
        }
    }
}
