/*
 * Represents one EFX network port by reading its EFX_Port WMI instance and caching the values so
 * property reads are cheap. Refresh takes a reference-counted share of that instance and copies
 * its properties. It then refreshes the associated PCI, MAC, PHY, monitor, boot ROM, NVRAM,
 * diagnostic-test and job objects, and recomputes throughput and load from successive byte
 * counters. Most operations that call a port method take a reference with GetPortInstance and pair
 * it with ReleasePortInstance, so the shared instance is disposed once nobody holds it. Firmware
 * reads, updates and erasure run on a BackgroundWorker that keeps its reference until
 * RunWorkerCompleted, reporting cumulative progress steps and one final completion callback
 * through WorkerParam.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Diagnostics;
using System.Management;
using System.Threading;
using System.Linq;
using Velnedor.WMI.EFX;
using Velnedor.WMI;
using Velnedor.Sam;

namespace Velnedor.Efx
{
    public class Port : InstanceBase, IKey
    {
        #region Member variables
        /// <summary>
        /// Names for idle (0) and refreshing (1); Refresh and RefreshPhy write these same numbers
        /// into _refreshing as literals.
        /// </summary>
        private const int PORT_REFRESH_IDLE = 0;
        private const int PORT_REFRESHING = 1;
        /// <summary>
        /// Same value ParseElement returns when an element is missing or is not valid hex, so
        /// results of GetDeviceId and its siblings can be compared against it.
        /// </summary>
        public const uint DEVICE_ELEMENT_UNKNOWN = uint.MaxValue;

        /// <summary>
        /// Guards _port and _portRefCount; every change to the count happens inside a lock on this
        /// object.
        /// </summary>
        private object _portLock;
        /// <summary>
        /// Number of callers currently holding _port through GetPortInstance; the instance is
        /// disposed and nulled when the count falls back to 0.
        /// </summary>
        private int _portRefCount;
        /// <summary>
        /// Set to 1 by the first CachePortProperties call through Interlocked.Exchange, so the
        /// unchanging properties are copied only once.
        /// </summary>
        private int _setOnce;
        /// <summary>
        /// Becomes true after the first CachePortProperties call, and no line in this class clears
        /// it; the cached getters return defaults until then.
        /// </summary>
        private bool _cacheValid;

        // "real" objects
        private EFX_Port _port;
        /// <summary>
        /// Fetched once by RefreshAssociates and then kept; the Pci* getters read it live and
        /// return 0 or false while it is null.
        /// </summary>
        private EFX_PciInformation _pci;
        /// <summary>
        /// Holds the monitor only when WMI reports the EFX_MonitorMax6647 class; null means
        /// HasMonitor is false.
        /// </summary>
        private EFX_MonitorMax6647 _max;
        private EFX_Mac _mac;
        /// <summary>
        /// Receives the current _mac on each GetMac call; HasMac and the Mac* getters read through
        /// it.
        /// </summary>
        private MacWrapper _macWrapper;
        /// <summary>
        /// Created in the constructor with the port id and refreshed by GetPhy; backs IsSft9001,
        /// IsBaseT, FullReach and the cable diagnostics.
        /// </summary>
        private PhyWrapper _phyWrapper;
        private EFX_Bootrom _bootRom;
        private EFX_Nvram _nvram;
        private Group _parent;

        // cached values
        private ulong _bytesReceived;
        private ulong _bytesTransmitted; // Bytes transmitted
        private ulong _id;
        private EFX_Port.CurrentFlowControlEnum _currentFlowControl; // Active flow control mode
        private byte[] _currentMacAddress;  // Current mac address
        private string _deviceInterfaceFilePath;
        private EFX_Port.DeviceStateEnum _deviceState;  // Device state
        private byte _firmwareProgress;    // %age progress
        private EFX_Port.FirmwareStatusEnum _firmwareStatus;
        private bool _firmwareUpdateSupported;    // True if firmware update is supported by the hardware
        private EFX_Port.FlowControlEnum _flowControl;
        private uint _frameSize;
        private ulong _framesReceived;
        private ulong _framesTransmitted;
        private string _instanceName;
        private bool _inUseBySystemSpecialFile = false;
        private bool _iPv6OffloadsSupported;
        private ulong _lastCleared;
        private ulong _lastUpdate;  // Time of last statistics update
        private bool _ledFlashSupported;
        private ulong _linkCurrentSpeed;    // Link current speed
        private EFX_Port.LinkDuplexEnum _linkDuplex;    // Link duplex state (1=half, 2=full)
        private ulong _linkLastTransitionTime;  // Link last transition time
        private ulong _linkMaximumSpeed;    // Link max speed
        private ulong _linkTransitionCount; // Link transition count
        private bool _linkUp;  // Link up state
        private uint _moderation;    // Interrupt moderation delay (microseconds)
        private ulong _noDescDropCount;   // Not descriptor drop count
        private byte[] _permanentMacAddress;    // Permanent mac address
        private string _pnpDeviceName;
        private bool _promiscuous;  // Promiscuous mode flag
        private bool _quiescenceSupported;    // True if Quiescence is supported by the hardware
        private bool _quiescent;    // Quiescence mode flag
        private uint _rank;  // Port rank
        private ulong _receiveErrors;     // Receive error count
        private bool _rssSupported;   // True iff RSS is supported
        private bool _tcpConnectionOffloadSupported;
        private bool _teamingSupported;    // True if teaming is supported by the hardware
        private ulong _timeNow;   // Current time
        private ulong _transmitErrors;    // Transmit error count
        private bool _vmqSupported;
        private bool _wakeOnSupported;// True if Wake On is supported by the hardware

        /// <summary>
        /// Set once RefreshFirmwareDetailsImmediate has run; RefreshAssociates and IscsiBootable
        /// check it so the versions are read only the first time.
        /// </summary>
        private bool _hasFirmwareDetails;
        private ReflashSubType _firmwarePhyType;
        private string _firmwarePhyVersion;    // PHY firmware version
        private string _firmwareControllerVersion; // Controller firmware version
        private uint _firmwareControllerSubType;
        private string _firmwareBootRomVersion;      // Boot ROM version

        /// <summary>
        /// 0 when idle and 1 while Refresh or RefreshPhy runs. It is changed only with Interlocked,
        /// so overlapping refresh calls return at once instead of running concurrently.
        /// </summary>
        private int _refreshing;
        /// <summary>
        /// Stays _Disable until IscsiBootable decodes the boot ROM configuration or the BootType
        /// setter assigns it.
        /// </summary>
        private EFX_Bootrom.BootTypeEnum _bootType = EFX_Bootrom.BootTypeEnum._Disable;

        // Indicates that repeated attempts to get the firmware really don't work
        private bool _blockGetRom;

        /// <summary>
        /// HasBootRom computes _accessibleBootRom on first read and sets _bootRomTested, so later
        /// reads reuse that answer.
        /// </summary>
        private bool _bootRomTested;
        private bool _accessibleBootRom;

        /// <summary>
        /// HasNvram caches _accessibleNvram the same way, using _nvramTested.
        /// </summary>
        private bool _nvramTested;
        private bool _accessibleNvram;

        #region iSCSI Helpers

        // Indicates whether the adapter is thought to be the boot device.
        private IscsiBootState _bootState;
        /// <summary>
        /// Three-state cache for IscsiBootable: Unknown triggers a probe, and the other two values
        /// are returned directly.
        /// </summary>
        private enum IscsiBootState
        {
            Unknown = 0, Booting, NotBooting
        }

        #endregion
        #region Stats Helpers

        /// <summary>
        /// Throughput figures recomputed by UpdateStats after each Refresh; the *Peak fields keep
        /// the largest value seen since construction.
        /// </summary>
        private ulong _rxBytesPerSec;
        private ulong _txBytesPerSec;
        private ulong _rxBytesPerSecPeak;
        private ulong _txBytesPerSecPeak;
        private float _rxLoadPC;
        private float _txLoadPC;
        private float _rxLoadPCPeak;
        private float _txLoadPCPeak;
        /// <summary>
        /// Snapshot of LastUpdate and the byte counters from the previous UpdateStats; a zero
        /// timestamp means there is no earlier sample to take a difference against.
        /// </summary>
        private ulong _lastPortTimestamp;
        private ulong _lastBytesReceived;
        private ulong _lastBytesSent;
        /// <summary>
        /// Peak usable byte rate at the current link speed, computed in UpdateStats.
        /// </summary>
        private ulong _peak;
        /// <summary>
        /// True once a rate has been computed with a nonzero _peak; the percentage properties are
        /// meaningful only then.
        /// </summary>
        private bool _loadValid;
        #endregion

        #region Diagnostic Tests

        // Diagnostic tests.
        private DiagnosticTestList _tests = new DiagnosticTestList();
        // Diagnostic jobs.
        private List<EFX_DiagnosticJob> _jobs = new List<EFX_DiagnosticJob>();

        #endregion

        #endregion

        #region Constructors
        /// <summary>
        /// Constructor - takes EFX_Port WMI object.
        /// </summary>
        /// <param name="target"></param>
        /// <param name="parent"></param>
        /// <param name="id"></param>
        public Port(EfxTarget target, Group parent, ulong id)
            : base(target)
        {
            // The parent group is required because RefreshAssociates reads its GroupType and its
            // adapter list.
            if (parent == null)
            {
                throw new ArgumentNullException("Parent group must be valid");
            }
            ParentGroup = parent;

            // Id 0 is rejected here, which keeps it distinct from the 0 that the Id property
            // returns before any data has been cached.
            if (id == 0)
            {
                throw new ArgumentOutOfRangeException("id", "Cannot be zero");
            }
            _id = id;

            // The lock and wrappers must exist before the Refresh call below, which locks
            // _portLock and refreshes the PHY wrapper.
            _portLock = new object();
            _macWrapper = new MacWrapper();
            _phyWrapper = new PhyWrapper(target, id);

            // Initial load, so cached properties are filled right after construction; when WMI is
            // not connected, the cached getters keep returning their defaults.
            Refresh();
        }
        #endregion

        #region Display and Refresh

        /// <summary>
        /// Falls back to a fixed label when Name is empty; for example, id 5 gives "[Port] Id:5".
        /// It uses _id directly rather than the Id property.
        /// </summary>
        public override String ToString()
        {
            return ((String.IsNullOrEmpty(Name))? "[Port]" : Name)
                    + " Id:" + _id;
        }

        /// <summary>
        /// The extended form writes the raw WMI port, MAC, monitor, diagnostic tests and jobs one
        /// per line, and skips the port, MAC and monitor when they are not loaded.
        /// </summary>
        public string ToString(bool extended)
        {
            if (!extended)
            {
                return ToString();
            }

            StringBuilder buff = new StringBuilder();

            if (_port != null)
            {
                buff.AppendLine(_port.ToString());
            }

            if (_mac != null)
            {
                buff.AppendLine(_mac.ToString());
            }

            if (HasMonitor)
            {
                buff.AppendLine(_max.ToString());
            }

            foreach (EFX_DiagnosticTest test in _tests)
            {
                buff.AppendLine(test.ToString());
            }

            foreach (EFX_DiagnosticJob job in _jobs)
            {
                buff.AppendLine(job.ToString());
            }

            return buff.ToString();
        }
        #endregion
        #region Instance Caching

        public Group ParentGroup
        {
            get
            {
                return _parent;
            }

            set
            {
                _parent = value;
            }
        }

        /// <summary>
        /// Fetches the single EFX_Port for _id. Failures go through RefreshExceptionHandler, which
        /// tombstones this port. Only GetPortInstance calls it, and it does so while holding
        /// _portLock.
        /// </summary>
        private void GetNewInstance()
        {
            _port = EFX_Port.GetExactlyOne(Target.WMIConnection, _id
                                           , RefreshExceptionHandler);
            if (_port != null)
            {
                _port.PropertyAccessor = PropertyAccessor;
            }
        }

        /// <summary>
        /// Refresh the port values 
        /// </summary>
        public override void Refresh()
        {
            // Only one refresh runs at a time. CompareExchange sets _refreshing to 1 only if it
            // was 0, and a caller that finds it already 1 returns at once without waiting.
            int waiting = Interlocked.CompareExchange(ref _refreshing, 1, 0);

            if (waiting != 0)
            {
                return;
            }

            // Without a WMI connection nothing is queried; the refresh request is consumed and the
            // flag released so later calls can proceed.
            if (!Target.IsWmiConnected)
            {
                ConsumeRefresh();
                Interlocked.Exchange(ref _refreshing, 0);
                return;
            }

            // On a reload the held instance is dropped so GetPortInstance fetches a fresh one, but
            // only if no caller currently holds a reference.
            if (Reload)
            {
                lock (_portLock)
                {
                    // A held instance is shared, so it is only cleared when nobody holds it.
                    if (_portRefCount == 0)
                    {
                        _port = null;
                    }
                }
            }
            base.Refresh();
            // RefreshExceptionHandler calls TombStone(true) when a query fails; here the flag is
            // reset to false before the new queries run.
            TombStone(false);

            // again records whether this method still holds a reference from GetPortInstance, so
            // the finally block releases it if an exception escapes before the explicit release.
            bool getAssociates = false;
            bool again = false;
            try
            {
                again = GetPortInstance(true);
                // Associates and statistics are refreshed only when the instance obtained is for
                // this port's own id.
                if (again && _port.Id == _id)
                {
                    getAssociates = true;
                }

                if (getAssociates)
                {
                    // The order matters. CachePortProperties sets the cache that IsAccessible and
                    // IsValid read, RefreshAssociates depends on IsAccessible, and UpdateStats
                    // needs the fresh counters.
                    CachePortProperties();

                    RefreshAssociates();

                    UpdateStats();
                }
                if (again)
                {
                    // Clearing again before the explicit release keeps the finally block from
                    // releasing a second time.
                    again = false;
                    ReleasePortInstance();
                }

                RefreshComplete();
            }
            finally
            {
                if (again)
                {
                    ReleasePortInstance();
                }
                Interlocked.Exchange(ref _refreshing, 0);
            }
        }

        /// <summary>
        /// Refreshes only the PHY wrapper, sharing the _refreshing guard with Refresh. It returns
        /// false only when another refresh is running; it returns true even when WMI is
        /// disconnected or no instance could be obtained.
        /// </summary>
        public bool RefreshPhy()
        {
            int waiting = Interlocked.CompareExchange(ref _refreshing, 1, 0);
            if (waiting != 0)
            {
                return false;
            }

            try
            {
                // GetPortInstance(true) re-reads an already-held instance before the id check, so
                // the PHY refresh runs against current port data.
                if (Target.IsWmiConnected && GetPortInstance(true))
                {
                    try
                    {
                        if (_port.Id == _id)
                        {
                            GetPhy();
                        }
                    }
                    finally
                    {
                        ReleasePortInstance();
                    }
                }
            }
            finally
            {
                Interlocked.Exchange(ref _refreshing, 0);
            }
            return true;
        }


        /// <summary>
        /// True if the port is not disposed
        /// </summary>
        /// <returns></returns>
        private bool IsCacheValid
        {
            get
            {
                return _cacheValid;
            }
        }

        /// <summary>
        /// Copy the non-volatile (don't change) cached port properties
        /// </summary>
        private void CachePortProperties()
        {
            // Exchange returns the previous value, so only the first caller sees 0 and copies the
            // fields that do not change.
            int doOnce = Interlocked.Exchange(ref _setOnce, 1);

            if (doOnce == 0)
            {
                // only caching things that dont get altered.
                _deviceInterfaceFilePath = _port.DeviceInterfaceFilePath;
                _instanceName = _port.InstanceName;
                _iPv6OffloadsSupported = _port.IPv6OffloadsSupported;
                Name = _port.Name;
                _permanentMacAddress = _port.PermanentMacAddress;
                _pnpDeviceName = _port.PnpDeviceName;
                _quiescenceSupported = _port.QuiescenceSupported;
                _rssSupported = _port.RssSupported;
                _tcpConnectionOffloadSupported = _port.TcpConnectionOffloadSupported;
                _teamingSupported = _port.TeamingSupported;
                _vmqSupported = _port.VmqSupported;
                _wakeOnSupported = _port.WakeOnSupported;
                _ledFlashSupported = _port.LedFlashSupported;
                _firmwareUpdateSupported = _port.FirmwareUpdateSupported;
            }

            // Counters, link state and other volatile values are copied on every call.
            _bytesReceived = _port.BytesReceived;
            _bytesTransmitted = _port.BytesTransmitted;
            _currentFlowControl = _port.CurrentFlowControl;
            _currentMacAddress = _port.CurrentMacAddress;
            _firmwareProgress = _port.FirmwareProgress;
            _firmwareStatus = _port.FirmwareStatus;
            _flowControl = _port.FlowControl;
            _frameSize = _port.FrameSize;
            _framesReceived = _port.FramesReceived;
            _framesTransmitted = _port.FramesTransmitted;
            _inUseBySystemSpecialFile = _port.InUseBySystemSpecialFile;
            _lastCleared = _port.LastCleared;
            _lastUpdate = _port.LastUpdate;
            _linkCurrentSpeed = _port.LinkCurrentSpeed;
            _linkDuplex = _port.LinkDuplex;
            _linkLastTransitionTime = _port.LinkLastTransitionTime;
            _linkMaximumSpeed = _port.LinkMaximumSpeed;
            _linkTransitionCount = _port.LinkTransitionCount;
            _linkUp = _port.LinkUp;
            _moderation = _port.Moderation;
            _noDescDropCount = _port.NoDescDropCount;
            _promiscuous = _port.Promiscuous;
            _quiescent = _port.Quiescent;
            _rank = _port.Rank;
            _receiveErrors = _port.ReceiveErrors;
            _timeNow = _port.TimeNow;
            _transmitErrors = _port.TransmitErrors;

            // A failing DeviceState read defaults to _Started, which IsInSafeDeviceState treats as
            // safe.
            try
            {
                _deviceState = _port.DeviceState;
            }
            catch
            {
                _deviceState = EFX_Port.DeviceStateEnum._Started;
            }
            _cacheValid = true;
        }

        /// <summary>
        /// StackTrace(2) skips this method and its caller, so frame 0 is the caller's caller; the
        /// empty string is returned when no such frame exists.
        /// </summary>
        private static string GetCaller()
        {
            StackTrace st = new StackTrace(2); // skip caller and this function
            if ((st == null) || (st.FrameCount == 0))
            {
                return string.Empty;
            }
            return st.GetFrame(0).GetMethod().Name;
        }

        /// <summary>
        /// Shares one EFX_Port among callers by reference count. With no holders it fetches a new
        /// instance and sets the count to 1 only if the fetch worked. With holders it just
        /// increments and, when refresh is true, re-reads the existing instance. A true result
        /// means the caller now holds a reference, and each one must be matched by one
        /// ReleasePortInstance.
        /// </summary>
        public bool GetPortInstance(bool refresh)
        {
            bool success = false;
            lock (_portLock)
            {
                if (_portRefCount == 0)
                {
                    GetNewInstance();
                    if (_port != null)
                    {
                        _portRefCount = 1;
                    }
                }
                else
                {
                    _portRefCount++;
                    if (refresh)
                    {
                        _port.Refresh(RefreshExceptionHandler);
                    }
                }
                success = (_portRefCount > 0);
            }
            return success;
        }

        /// <summary>
        /// Drops one reference. The last release disposes the instance and nulls _port, so code
        /// must not use _port after releasing unless it still holds another reference.
        /// </summary>
        public void ReleasePortInstance()
        {
            lock (_portLock)
            {
                if (--_portRefCount == 0)
                {
                    _port.Dispose();
                    _port = null;
                }
            }
        }

        private bool HavePortInstance
        {
            get
            {
                return _port != null;
            }
        }

        /// <summary>
        /// Used for queries made while refreshing: it marks this port tombstoned and then passes
        /// the error to the target's handler.
        /// </summary>
        private void RefreshExceptionHandler(Exception ex, string queryStr)
        {
            TombStone(true);
            Target.ExceptionHandler(ex, queryStr);
        }
        #endregion

        /// <summary>
        /// Runs after CachePortProperties, so IsAccessible is normally true here. PCI data is
        /// fetched once. The MAC, monitor and PHY are refreshed every time. The boot ROM, NVRAM,
        /// tests and firmware versions are fetched only when not yet held.
        /// </summary>
        private void RefreshAssociates()
        {
            if (!IsAccessible)
            {
                return;
            }

            if (_pci == null)
            {
                _pci = EFX_PciInformation.GetExactlyOne(Target.WMIConnection, _id
                                                        , Target.ExceptionHandler);
                if (_pci != null)
                {
                    _pci.PropertyAccessor = PropertyAccessor;
                }
            }
            GetPhy();
            GetMac();
            GetMonitor();
            GetTests();

            GetBootRom(false);
            GetNvram(false);

            // Firmware versions are read once; later refreshes keep the first result.
            if (!HasFirmwareDetails)
            {
                RefreshFirmwareDetailsImmediate();
            }

            // Get more detailed network adapter details if this is a 
            // standard enumerator.
            if (ParentGroup.GroupType == EFX_PortGroup.GroupTypeEnum._Direct)
            {
                // We need the pnpDeviceId to match up to the CIM object
                if (String.IsNullOrEmpty(_deviceId) || String.IsNullOrEmpty(_pnpDeviceId))
                {
                    // For a direct group, the parent group's first network adapter supplies the
                    // PnP device id used to find the matching CIM adapter. This lookup runs only
                    // while either cached id is empty.
                    NetworkAdapter adapter =
                        ParentGroup.GetAdapterById(ParentGroup.NetworkAdapterIds[0]);
                    if (adapter != null)
                    {
                        GetCimNetworkAdapterByPnpDeviceId(adapter.PnpDeviceId);
                    }
                }

                // The adapter configuration is re-read on every refresh of a direct-group port.
                GetCimNetworkAdapterConfig();
            }

            GetSystemDriver(_id);

            // Pending diagnostic jobs are refreshed last, under the _jobs lock.
            PollJobs();
        }

        private void GetPhy()
        {
            _phyWrapper.Refresh();
        }

        /// <summary>
        /// Reuses the MAC object when one is held and otherwise looks it up. When the lookup finds
        /// nothing, the wrapper keeps whatever it was last given.
        /// </summary>
        private void GetMac()
        {
            if (_mac != null)
            {
                _mac.Refresh(Target.ExceptionHandler);
            }
            else
            {
                var mgtObj = Utilities.GetMac(Target.WMIConnection, _id
                                                   , Target.ExceptionHandler);

                if (mgtObj == null)
                {
                    return;
                }

                _mac = new EFX_Mac(mgtObj, PropertyAccessor);
            }

            if (_mac != null)
            {
                _macWrapper.Set(_mac);
            }
        }

        #region Boot ROM and NVRAM Tools

        public void RefreshBootRomImmediate()
        {
            GetBootRom(true);
        }

        /// <summary>
        /// Non-forced calls from RefreshAssociates do nothing if the ROM object is already held or
        /// earlier probing blocked it; RefreshBootRomImmediate forces a re-check.
        /// </summary>
        private void GetBootRom(bool force)
        {
            if ((_bootRom != null || _blockGetRom) && !force)
            {
                return;
            }

            // if we have the object - refresh it.
            if (_bootRom != null)
            {
                // A held object is kept only if it refreshes and still belongs to this port;
                // otherwise it is dropped and looked up again.
                if (_bootRom.Refresh(Target.ExceptionHandler))
                {
                    if (_bootRom.PortId != _id)
                    {
                        _bootRom.Dispose();
                        _bootRom = null;
                    }
                }
                else
                {
                    _bootRom = null;
                }
            }

            if (_bootRom == null)
            {
                _bootRom = EFX_Bootrom.GetExactlyOne(Target.WMIConnection, _id
                                                     , Target.ExceptionHandler);
                if (_bootRom != null)
                {
                    _bootRom.PropertyAccessor = PropertyAccessor;
                }
            }

            // Reading one property probes whether the object can be used. A null object raises
            // NullReferenceException and a broken one raises ManagementException. Both clear
            // _bootRom and set _blockGetRom, so non-forced refreshes stop retrying until a forced
            // call succeeds.
            try
            {
                var dummy = _bootRom.MpioPriority;  // grab a property
                _blockGetRom = false;
            }
            catch (NullReferenceException)
            {
                _bootRom = null;
                _blockGetRom = true;
            }
            catch (ManagementException)
            {
                _bootRom = null;
                _blockGetRom = true;
            }
        }

        public bool HasBootRom
        {
            get
            {
                // Computed on first read and reused afterwards. It requires the target EFX build
                // to be at least Const.BootRomReadOnlyBuild, both config methods to be present on
                // the boot ROM object, and the object not to be ReadOnly. Any exception, including
                // one from a null _bootRom, gives false.
                if (!_bootRomTested)
                {
                    // Make sure this method in is the schema before trying them out.
                    if (!Utilities.IsBuildGreaterEqual(Target.EFXVersion(), Const.BootRomReadOnlyBuild))
                    {
                        _accessibleBootRom = false;
                    }
                    else
                    {
                        try
                        {
                            _bootRom.BaseObject.GetMethodParameters("EFX_Bootrom_ReadBootromCfg");
                            _bootRom.BaseObject.GetMethodParameters("EFX_Bootrom_WriteBootromCfg");
                            _accessibleBootRom = !_bootRom.ReadOnly;
                        }
                        catch
                        {
                            _accessibleBootRom = false;
                        }
                    }
                    _bootRomTested = true;
                }

                return _accessibleBootRom;
            }
        }

        public EFX_Bootrom BootRom
        {
            get
            {
                return _bootRom;
            }
        }

        public void RefreshNvramImmediate()
        {
            GetNvram(true);
        }

        /// <summary>
        /// Same refresh-or-lookup logic as GetBootRom, but without the usability probe or the
        /// blocking flag.
        /// </summary>
        private void GetNvram(bool force)
        {
            if ((_nvram != null) && !force)
            {
                return;
            }

            // if we have the object - refresh it.
            if (_nvram != null)
            {
                if (_nvram.Refresh(Target.ExceptionHandler))
                {
                    if (_nvram.PortId != _id)
                    {
                        _nvram.Dispose();
                        _nvram = null;
                    }
                }
                else
                {
                    _nvram = null;
                }
            }

            if (_nvram == null)
            {
                _nvram = EFX_Nvram.GetExactlyOne(Target.WMIConnection, _id
                                                     , Target.ExceptionHandler);
                if (_nvram != null)
                {
                    _nvram.PropertyAccessor = PropertyAccessor;
                }
            }
        }

        public bool HasNvram
        {
            get
            {
                // Like HasBootRom, but it only checks that the two NVRAM config methods exist and
                // does not consult a ReadOnly flag. It uses the same minimum build constant.
                if (!_nvramTested)
                {
                    // Make sure this method in is the schema before trying them out.
                    if (!Utilities.IsBuildGreaterEqual(Target.EFXVersion(), Const.BootRomReadOnlyBuild))
                    {
                        _accessibleNvram = false;
                    }
                    else
                    {
                        try
                        {
                            _nvram.BaseObject.GetMethodParameters("EFX_Nvram_ReadBootromCfg");
                            _nvram.BaseObject.GetMethodParameters("EFX_Nvram_WriteBootromCfg");
                            _accessibleNvram = true;
                        }
                        catch
                        {
                            _accessibleNvram = false;
                        }
                    }
                    _nvramTested = true;
                }
                return _accessibleNvram;
            }
        }

        public EFX_Nvram Nvram
        {
            get
            {
                return _nvram;
            }
        }

        #endregion
        #region Monitor

        private void GetMonitor()
        {
            // Keeps the monitor if it refreshes and still reports this port id; otherwise it
            // queries again.
            if (HasMonitor)
            {
                if (_max.Refresh(Target.ExceptionHandler) && (_max.PortId == _id))
                {
                    return;
                }
                else
                {
                    _max = null;
                }
            }

            ManagementObject mo = Utilities.GetMonitor(Target.WMIConnection, _id, Target.ExceptionHandler);
            if (mo == null)
            {
                _max = null;
                return;
            }

            try
            {
                // Only the EFX_MonitorMax6647 class is wrapped; any other monitor class leaves
                // _max null, so HasMonitor is false for it. _max is already null on this path, so
                // a failure reading __CLASS is reported and leaves it null.
                string mclass = (string)mo["__CLASS"];

                if (String.Compare(mclass, "EFX_MonitorMax6647") == 0)
                {
                    _max = new EFX_MonitorMax6647(mo, PropertyAccessor);
                }
                else
                {
                    _max = null;
                }
            }
            catch (ManagementException mex)
            {
                Target.ExceptionHandler(mex, string.Empty);
            }
        }
        #endregion
        #region Firmware Details

        public bool HasFirmwareDetails
        {
            get
            {
                return _hasFirmwareDetails;
            }
        }

        /// <summary>
        /// Gets the SFT9001 reflash type.
        /// </summary>
        public ReflashSubType FirmwarePhyType
        {
            get
            {
                return _firmwarePhyType;
            }
        }

        /// <summary>
        /// Treats a version as present when every dot-separated part parses as an integer and the
        /// parts do not sum to 0. For example, "1.2.3" sums to 6 and gives true, "0.0.0" gives
        /// false, and "not available" or an empty string give false.
        /// </summary>
        private bool TestVersion(string ver)
        {
            if (String.IsNullOrEmpty(ver))
            {
                return false;
            }

            string[] bits = ver.Split('.');

            int total = 0;
            foreach (var s in bits)
            {
                int dummy;
                if (!int.TryParse(s, out dummy))
                {
                    return false;
                }
                total += dummy;
            }

            return (total == 0) ? false : true;
        }
        /// <summary>
        /// These three checks read the versions stored by RefreshFirmwareDetailsImmediate, whose
        /// failure values ("not available" or empty) all test false.
        /// </summary>
        public bool HasPhyFirmware
        {
            get
            {
                return TestVersion(FirmwarePhyVersion);
            }
        }
        public bool HasControllerFirmware
        {
            get
            {
                return TestVersion(FirmwareControllerVersion);
            }
        }
        public bool HasBootFirmware
        {
            get
            {
                return TestVersion(FirmwareBootRomVersion);
            }
        }

        /// <summary>
        /// Returns the firmware version of the PHY
        /// </summary>
        public string FirmwarePhyVersion
        {
            get
            {
                return _firmwarePhyVersion;
            }
        }

        /// <summary>
        /// Returns the firmware version of the controller
        /// </summary>
        public string FirmwareControllerVersion
        {
            get
            {
                return _firmwareControllerVersion;
            }
        }

        /// <summary>
        /// Returns the firmware subtype version of the controller
        /// </summary>
        public uint FirmwareControllerSubType
        {
            get
            {
                return _firmwareControllerSubType;
            }
        }

        /// <summary>
        /// Returns the firmware version of the Boot ROM
        /// </summary>
        public string FirmwareBootRomVersion
        {
            get
            {
                return _firmwareBootRomVersion;
            }
        }

        /// <summary>
        /// Syncronous read of the firmware version from the port.
        /// </summary>
        public void RefreshFirmwareDetailsImmediate()
        {
            uint targSubType;
            uint completionCode;
            string version;

            // The PHY read uses target type 0. On an error code the version becomes "not
            // available" and the subtype 0, which casts to REFLASH_PHY_NONE.
            FirmwareVersionReadImmediate((uint)ReflashType.REFLASH_TARGET_PHY, out targSubType, out version
                                                      , out completionCode);
            
            if (EFX_Port.IsError(completionCode))
            {
                version = null;
                targSubType = 0;
            }
            if (String.IsNullOrEmpty(version))
            {
                version = "not available";
            }
            _firmwarePhyVersion = version;
            try
            {
                _firmwarePhyType = (ReflashSubType)targSubType;
            }
            catch
            {
                _firmwarePhyType = ReflashSubType.REFLASH_PHY_NONE;
            }

            // On a controller read failure the subtype becomes uint.MaxValue, the same value as
            // CONTROLLER_SUBTYPE_NULL, and the version becomes "not available". IscsiBootable
            // later passes this subtype to the native boot-config parser.
            FirmwareVersionReadImmediate((uint)ReflashType.REFLASH_TARGET_CONTROLLER, out targSubType, out version
                                                      , out completionCode);
            if (!EFX_Port.IsError(completionCode))
            {
                _firmwareControllerSubType = targSubType;
                _firmwareControllerVersion = version;
            }
            else
            {
                _firmwareControllerSubType = uint.MaxValue;
                _firmwareControllerVersion = "not available";
            }

            // A boot ROM read failure stores an empty string, so HasBootFirmware is false and
            // UpdateBootRom skips reading back the old image.
            FirmwareVersionReadImmediate((uint)ReflashType.REFLASH_TARGET_BOOT_ROM, out targSubType, out version
                                                      , out completionCode);
            if (EFX_Port.IsError(completionCode) || String.IsNullOrEmpty(version))
            {
                version = String.Empty;
            }
            _firmwareBootRomVersion = version;

            // Marks the details as read even when some reads failed, so RefreshAssociates does not
            // retry them.
            _hasFirmwareDetails = true;
        }

        public string DriverFilePath
        {
            get
            {
                return _driverFile;
            }
        }

        public string DriverFileVersion
        {
            get
            {
                return _driverVersion;
            }
        }
        #endregion


        public bool IsSft9001
        {
            get
            {
                return _phyWrapper.IsSft9001;
            }
        }

        public bool IsBaseT
        {
            get
            {
                return _phyWrapper.IsBaseT;
            }
        }

        public bool FullReach
        {
            get
            {
                return _phyWrapper.FullReach;
            }
            set
            {
                _phyWrapper.FullReach = value;
            }
        }

        #region Properties

        public bool IsAccessible
        {
            get
            {
                // Accessible while the shared instance is held, or once properties have been
                // cached at least once.
                return HavePortInstance || IsCacheValid;
            }
        }

        public bool IsInSafeDeviceState
        {
            get
            {
                // Only _Started and _Reflashing count as safe; before any caching the result is
                // false.
                return (IsCacheValid &&
                        ((_deviceState == EFX_Port.DeviceStateEnum._Started)
                        || (_deviceState == EFX_Port.DeviceStateEnum._Reflashing)));
            }
        }

        public bool IsValid
        {
            get
            {
                // IsValid gates both UpdateStats and ResetStatistics.
                return (IsAccessible && IsInSafeDeviceState);
            }
        }

        public ulong BytesReceived
        {
            get
            {
                // This getter and the cached getters that follow return a neutral default until
                // the first CachePortProperties call: 0, false, an empty string, a zeroed MAC
                // array or the listed enum value. After that they return the last copied value.
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _bytesReceived;
            }
        }

        public ulong BytesTransmitted
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _bytesTransmitted;
            }
        }

        public EFX_Port.CurrentFlowControlEnum CurrentFlowControl
        {
            get
            {
                if (!IsCacheValid)
                {
                    return EFX_Port.CurrentFlowControlEnum._NoFlowControl;
                }
                return _currentFlowControl;
            }
        }

        public byte[] CurrentMacAddress
        {
            get
            {
                // Before caching, each call returns a new zero-filled array of
                // MacAddress.EtherAddrSize bytes; afterwards every call returns the same cached
                // array reference.
                if (!IsCacheValid)
                {
                    return new byte[MacAddress.EtherAddrSize];
                }
                return _currentMacAddress;
            }
        }

        /// <summary>
        /// Win32 file path to the port.
        /// </summary>
        public string DeviceInterfaceFilePath
        {
            get
            {
                if (!IsCacheValid)
                {
                    return String.Empty;
                }
                return _deviceInterfaceFilePath;
            }
        }

        public EFX_Port.FlowControlEnum FlowControl
        {
            get
            {
                if (!IsCacheValid)
                {
                    return EFX_Port.FlowControlEnum._NoFlowControl;
                }
                return _flowControl;
            }
        }

        public uint FrameSize
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _frameSize;
            }
        }

        public ulong FramesReceived
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _framesReceived;
            }
        }

        public ulong FramesTransmitted
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _framesTransmitted;
            }
        }

        public string InstanceName
        {
            get
            {
                if (!IsCacheValid)
                {
                    return String.Empty;
                }
                return _instanceName;
            }
        }

        public bool InUseBySystemSpecialFile
        {
            get
            {
                if (!IsCacheValid)
                {
                    return false;
                }
                return _inUseBySystemSpecialFile;
            }
        }

        public bool IscsiBootable
        {
            get
            {
                // The first read decides the iSCSI boot state. InUseBySystemSpecialFile returns
                // true immediately without recording a state, so that check repeats next time.
                // Otherwise, when the boot ROM is accessible, its configuration is read and the
                // boot type decoded, and the state is cached as Booting or NotBooting. If the ROM
                // is not accessible or the read fails, false is returned and the state stays
                // Unknown.
                if (_bootState == IscsiBootState.Unknown)
                {
                    if (InUseBySystemSpecialFile)
                    {
                        return true; // shortcut, don't have to waste time
                    }

                    // if we could find out that it is booting off iSCSI,
                    // that would be good.
                    if (HasBootRom)
                    {
                        // A 4096-byte buffer, whose length is passed to the read as a ushort.
                        int dataLen = 4096;
                        byte[] data = new byte[dataLen];
                        uint completionCode;
                        _bootRom.EFX_Bootrom_ReadBootromCfg((ushort)(data.Length), out data, out completionCode);

                        if (!EFX_Port.IsError(completionCode))
                        {
                            try
                            {
                                byte bootTypeByte = (byte)EFX_Bootrom.BootTypeEnum._Disable;

                                // The native parser needs the controller subtype, so firmware
                                // details are read first if they have not been read yet.
                                if (!HasFirmwareDetails)
                                {
                                    RefreshFirmwareDetailsImmediate();
                                }

                                // A handle is created from the combined PCI vendor/device id, the
                                // PCI function number, the controller subtype and the raw
                                // configuration. It is queried for the boot type byte and then
                                // released with sfgpxe_fini_sam.
                                IntPtr samPtr = Wgpxe.sfgpxe_init_sam_with_subtype(
                                                        GetVendorDeviceId(),
                                                        PciFunctionNumber,
                                                        FirmwareControllerSubType,
                                                        data, dataLen, null, 0,
                                                        Wgpxe.LogType.sfgpxe_lt_normal);

                                Wgpxe.gpxe_boot_type_get(samPtr, ref bootTypeByte);
                                Wgpxe.sfgpxe_fini_sam(samPtr);
                                _bootType = (EFX_Bootrom.BootTypeEnum)bootTypeByte;
                            }
                            catch (DllNotFoundException)
                            {
                                _bootType = EFX_Bootrom.BootTypeEnum._Disable;
                            }
                            catch (BadImageFormatException)
                            {
                                _bootType = EFX_Bootrom.BootTypeEnum._Disable;
                            }
                            catch (AccessViolationException)
                            {
                                _bootType = EFX_Bootrom.BootTypeEnum._Disable;
                            }

                            _bootState = (_bootType == EFX_Bootrom.BootTypeEnum._Iscsi)
                                                ? IscsiBootState.Booting : IscsiBootState.NotBooting;

                            return _bootState == IscsiBootState.Booting;

                        }
                    }
                    return false;
                }

                return _bootState == IscsiBootState.Booting;
            }

            set
            {
                // Setting the property overrides the probe and records a definite state.
                _bootState = (value) ? IscsiBootState.Booting
                                     : IscsiBootState.NotBooting;
            }
        }

        public EFX_Bootrom.BootTypeEnum BootType
        {
            get
            {
                // While the state is unknown, reading BootType runs the IscsiBootable probe first,
                // since that probe is what fills _bootType.
                if (_bootState == IscsiBootState.Unknown)
                {
                    bool ignore = IscsiBootable;
                }

                return _bootType;
            }

            set
            {
                _bootType = value;
            }
        }

        public bool MayIscsiBoot
        {
            get
            {
                // True when the port is in use by a system special file or the boot ROM reports an
                // iSCSI boot type; it gates quiescence, firmware update and teaming support.
                return (InUseBySystemSpecialFile || IscsiBootable);
            }
        }

        public ulong Id
        {
            get
            {
                // Returns 0 until properties are cached, even though _id is set and nonzero from
                // construction; Key therefore reads "P0" until then.
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _id;
            }
        }

        public bool IPv6OffloadsSupported
        {
            get
            {
                if (!IsCacheValid)
                {
                    return false;
                }
                return _iPv6OffloadsSupported;
            }
        }

        public ulong LastCleared
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _lastCleared;
            }
        }

        public ulong LastUpdate
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _lastUpdate;
            }
        }

        public bool LedFlashSupported
        {
            get
            {
                if (!IsCacheValid)
                {
                    return false;
                }
                return _ledFlashSupported;
            }
        }

        public ulong LinkCurrentSpeed
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _linkCurrentSpeed;
            }
        }

        public EFX_Port.LinkDuplexEnum LinkDuplex
        {
            get
            {
                if (!IsCacheValid)
                {
                    return EFX_Port.LinkDuplexEnum._HalfDuplex;
                }
                return _linkDuplex;
            }
        }

        public ulong LinkLastTransitionTime
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _linkLastTransitionTime;
            }
        }

        public ulong LinkMaximumSpeed
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _linkMaximumSpeed;
            }
        }

        public ulong LinkTransitionCount
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _linkTransitionCount;
            }
        }

        public bool LinkUp
        {
            get
            {
                if (!IsCacheValid)
                {
                    return false;
                }
                return _linkUp;
            }
        }

        public uint Moderation
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _moderation;
            }
        }

        public ulong NoDescDropCount
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _noDescDropCount;
            }
        }

        public byte[] PermanentMacAddress
        {
            get
            {
                if (!IsCacheValid)
                {
                    return new byte[MacAddress.EtherAddrSize];
                }
                return _permanentMacAddress;
            }
        }

        public string PnpDeviceName
        {
            get
            {
                if (!IsCacheValid)
                {
                    return String.Empty;
                }
                return _pnpDeviceName;
            }
        }

        public bool Promiscuous
        {
            get
            {
                if (!IsCacheValid)
                {
                    return false;
                }
                return _promiscuous;
            }
        }

        public bool Quiescent
        {
            get
            {
                if (!IsCacheValid)
                {
                    return false;
                }
                return _quiescent;
            }
        }

        public uint Rank
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _rank;
            }
        }

        public ulong ReceiveErrors
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _receiveErrors;
            }
        }

        public bool RssSupported
        {
            get
            {
                if (!IsCacheValid)
                {
                    return false;
                }
                return _rssSupported;
            }
        }

        public bool TcpConnectionOffloadSupported
        {
            get
            {
                if (!IsCacheValid)
                {
                    return false;
                }
                return _tcpConnectionOffloadSupported;
            }
        }

        public ulong TimeNow
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _timeNow;
            }
        }

        public ulong TransmitErrors
        {
            get
            {
                if (!IsCacheValid)
                {
                    return 0;
                }
                return _transmitErrors;
            }
        }

        public bool VmqSupported
        {
            get
            {
                if (!IsCacheValid)
                {
                    return false;
                }
                return _vmqSupported;
            }
        }

        public bool WakeOnSupported
        {
            get
            {
                if (!IsCacheValid)
                {
                    return false;
                }
                return _wakeOnSupported;
            }
        }

        private bool RealQuiescenceSupported
        {
            get
            {
                // When the target reports no in-use-by-special-file flags, quiescence is allowed
                // without checking the port. Otherwise it needs the port accessible, the hardware
                // capability, and no chance of an iSCSI boot. A ManagementException while checking
                // yields true.
                try
                {
                    if (!Target.InUseBySystemSpecialFileFlags)
                    {
                        return true;
                    }
                    if (!IsAccessible)
                    {
                        return false;
                    }
                    return _quiescenceSupported && !MayIscsiBoot;
                }
                catch (ManagementException)
                {
                }
                return true;
            }
        }

        private bool RealFirmwareUpdateSupported
        {
            get
            {
                // Same rules as RealQuiescenceSupported, except it requires cached properties
                // rather than just an accessible port.
                try
                {
                    if (!Target.InUseBySystemSpecialFileFlags)
                    {
                        return true;
                    }
                    if (!IsCacheValid)
                    {
                        return false;
                    }
                    return _firmwareUpdateSupported && !MayIscsiBoot;
                }
                catch (ManagementException)
                {
                }
                return true;
            }
        }

        private bool RealTeamingSupported
        {
            get
            {
                // Teaming follows the same rules as RealFirmwareUpdateSupported, using the cached
                // teaming capability.
                try
                {
                    if (!Target.InUseBySystemSpecialFileFlags)
                    {
                        return true;
                    }
                    if (!IsCacheValid)
                    {
                        return false;
                    }
                    return _teamingSupported && !MayIscsiBoot;
                }
                catch (ManagementException)
                {
                }
                return true;
            }
        }

        public bool QuiescenceSupported
        {
            get
            {
                return RealQuiescenceSupported;
            }
        }

        public bool FirmwareUpdateSupported
        {
            get
            {
                return RealFirmwareUpdateSupported;
            }
        }

        public bool TeamingSupported
        {
            get
            {
                return RealTeamingSupported;
            }
        }

        public string GetDisplayName()
        {
            // Prefers Name, which is set from the WMI instance on the first cache, and falls back
            // to PnpDeviceName, which is empty before caching.
            if (!String.IsNullOrEmpty(Name))
            {
                return Name;
            }

            return PnpDeviceName;
        }

        #endregion
        #region Methods

        #region SetMemo

        private void doSetMemo(string Memo, out uint CompletionCode)
        {
            // Reports completion code 16, the value this class uses for its own failures, when no
            // instance can be obtained.
            if (!GetPortInstance(false))
            {
                CompletionCode = 16;
                return;
            }

            _port.EFX_Port_SetMemo(Memo, out CompletionCode);
            ReleasePortInstance();
        }

        #endregion
        #region Firmware Version

        public void FirmwareVersionReadImmediate(uint targetType, out uint targetSubType, out string versionStr, out uint CompletionCode)
        {
            // This method and the port-method wrappers below follow one pattern. Each takes a
            // reference, calls the WMI method, and turns any exception into completion code 16
            // with zeroed or empty outputs before reporting it. The reference is released in
            // finally, so a failing call does not keep it.
            if (!GetPortInstance(false))
            {
                CompletionCode = 16;
                versionStr = string.Empty;
                targetSubType = 0;
                return;
            }
            try
            {
                _port.EFX_Port_Firmware_Version_Read(
                                targetType,
                                out targetSubType,
                                out versionStr,
                                out CompletionCode);
            }
            catch (Exception ex)
            {
                targetSubType = 0;
                versionStr = String.Empty;
                CompletionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            finally
            {
                ReleasePortInstance();
            }
        }

        #endregion
        #region Quiescence

        public void QuiesceImmediate(out uint CompletionCode)
        {
            if (!GetPortInstance(false))
            {
                CompletionCode = 16;
                return;
            }
            try
            {
                _port.EFX_Port_Quiesce(
                                out CompletionCode);
            }
            catch (Exception ex)
            {
                CompletionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            finally
            {
                ReleasePortInstance();
            }
        }


        public void AwakenImmediate(out uint CompletionCode)
        {
            if (!GetPortInstance(false))
            {
                CompletionCode = 16;
                return;
            }

            try
            {
                _port.EFX_Port_Awaken(out CompletionCode);
            }
            catch (Exception ex)
            {
                CompletionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            finally
            {
                ReleasePortInstance();
            }
        }

        #endregion
        #region SetRank

        public void SetRankImmediate(uint Rank, out uint CompletionCode)
        {
            if (!GetPortInstance(false))
            {
                CompletionCode = 16;
                return;
            }
            try
            {
                _port.EFX_Port_SetRank(
                                Rank,
                                out CompletionCode);
            }
            catch (Exception ex)
            {
                CompletionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            finally
            {
                ReleasePortInstance();
            }
        }

        #endregion
        #region ClearStatistics

        private void doClearStatistics(out uint CompletionCode)
        {
            if (!GetPortInstance(false))
            {
                CompletionCode = 16;
                return;
            }

            try
            {
                _port.EFX_Port_ClearStatistics(
                                out CompletionCode);
            }
            catch (Exception ex)
            {
                CompletionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            finally
            {
                ReleasePortInstance();
            }
        }

        #endregion
        #region SetModeration

        private void doSetModeration(uint Microseconds, out uint CompletionCode)
        {
            if (!GetPortInstance(false))
            {
                CompletionCode = 16;
                return;
            }

            try
            {
                _port.EFX_Port_SetModeration(
                                Microseconds,
                                out CompletionCode);
            }
            catch (Exception ex)
            {
                CompletionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            finally
            {
                ReleasePortInstance();
            }
        }

        #endregion
        #region I2C

        private void doI2C_Read(byte DeviceId, byte Address,
                                out byte Data, out uint CompletionCode)
        {
            if (!GetPortInstance(false))
            {
                CompletionCode = 16;
                Data = 0;
                return;
            }

            try
            {
                _port.EFX_Port_I2C_Read(
                                DeviceId,
                                Address,
                                out Data,
                                out CompletionCode);
            }
            catch (Exception ex)
            {
                Data = 0;
                CompletionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            finally
            {
                ReleasePortInstance();
            }
        }

        private void doI2C_Write(byte DeviceId, byte Address,
                                 byte Data, out uint CompletionCode)
        {
            if (!GetPortInstance(false))
            {
                CompletionCode = 16;
                return;
            }

            try
            {
                _port.EFX_Port_I2C_Write(
                                DeviceId,
                                Address,
                                Data, 
                                out CompletionCode);
            }
            catch (Exception ex)
            {
                CompletionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            finally
            {
                ReleasePortInstance();
            }
        }

        /// <summary>
        /// Reads a MDIO register from  a MDIO port/device pair.
        /// </summary>
        /// <param name="PortAddress">Target MDIO port address</param>
        /// <param name="DeviceAddress">Target MDIO device address</param>
        /// <param name="Address">Target MDIO device function register address</param>
        /// <param name="Data">Data read from MDIO device function register</param>
        /// <param name="CompletionCode"></param>
        private void doMDIO_Read(byte PortAddress, byte DeviceAddress, ushort Address,
                                out ushort Data, out uint CompletionCode)
        {
            if (!GetPortInstance(false))
            {
                CompletionCode = 16;
                Data = 0;
                return;
            }

            try
            {
                _port.EFX_Port_MDIO_Read(
                                PortAddress,
                                DeviceAddress,
                                Address,
                                out Data,
                                out CompletionCode);
            }
            catch (Exception ex)
            {
                Data = 0;
                CompletionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            finally
            {
                ReleasePortInstance();
            }
        }

        /// <summary>
        /// Writes the value of a data register to the MDIO port/device pair.
        /// </summary>
        /// <param name="PortAddress">Target MDIO port address</param>
        /// <param name="DeviceAddress">Target MDIO device address</param>
        /// <param name="Address">Target MDIO device function register address</param>
        /// <param name="Data">Data to write to MDIO device function register</param>
        /// <param name="CompletionCode"></param>
        private void doMDIO_Write(byte PortAddress, byte DeviceAddress, ushort Address,
                                  ushort Data, out uint CompletionCode)
        {
            if (!GetPortInstance(false))
            {
                CompletionCode = 16;
                return;
            }

            try
            {
                _port.EFX_Port_MDIO_Write(
                                PortAddress,
                                DeviceAddress,
                                Address,
                                Data,
                                out CompletionCode);
            }
            catch (Exception ex)
            {
                CompletionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            finally
            {
                ReleasePortInstance();
            }
        }

        #endregion
        #region LedFlash

        public void FlashLedsImmediate(bool enable, out uint CompletionCode)
        {
            if (!GetPortInstance(false))
            {
                CompletionCode = 16;
                return;
            }

            try
            {
                _port.EFX_Port_LedFlash(enable, out CompletionCode);
            }
            catch (Exception ex)
            {
                CompletionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            finally
            {
                ReleasePortInstance();
            }
        }

        #endregion
        #region Port Naming
        public string[] GetInstanceElements(bool excludeVen = false)
        {
            // Splits InstanceName on backslashes and, when the first part is "PCI", splits the
            // second part on '&'. For PCI\VEN_ABCD&DEV_1234&REV_01\x this gives VEN_ABCD, DEV_1234
            // and REV_01, or only DEV_1234 and REV_01 when excludeVen is true. Any other shape
            // gives an empty array.
            string[] els = InstanceName.Split("\\".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

            if (els.Length < 2 || els[0].CompareTo("PCI") != 0)
            {
                return new string[]{};
            }

            return els[1].Split("&".ToCharArray(), StringSplitOptions.RemoveEmptyEntries)
                         .Where(c => !excludeVen || !c.StartsWith("VEN_")).ToArray();

        }
        private uint ParseElement(string pfx, bool excludeVen = false)
        {
            // Extract the DEV_%x portion of the instance name.
            string extracted = GetInstanceElements(excludeVen)
                                    .Where(c=>c.StartsWith(pfx)).Select(c=>c.Substring(pfx.Length))
                                    .FirstOrDefault();

            uint devId = uint.MaxValue;
            if (!String.IsNullOrEmpty(extracted))
            {
                try
                {
                    // Convert using hex.
                    devId = Convert.ToUInt32(extracted, 16);
                }
                catch { }
            }

            return devId;
        }

        /// <summary>
        /// Gets the PCI Device Name's device Id.
        /// </summary>
        /// <returns></returns>
        public uint GetDeviceId()
        {
            return ParseElement("DEV_", false);
        }

        /// <summary>
        /// Gets the PCI Device Name's subsystem Id.
        /// </summary>
        /// <returns></returns>
        public uint GetSubsysId()
        {
            return ParseElement("SUBSYS_", false);
        }

        /// <summary>
        /// Gets the PCI Device Name's revision Id.
        /// </summary>
        /// <returns></returns>
        public uint GetRevId()
        {
            return ParseElement("REV_", false);
        }

        /// <summary>
        /// Gets the PCI Device Name's vendor Id.
        /// </summary>
        /// <returns></returns>
        public uint GetVendorId()
        {
            return ParseElement("VEN_", false);
        }

        /// <summary>
        /// Gets the PCI Device Name's vendorId<<16 + deviceId
        /// </summary>
        /// <returns></returns>
        public uint GetVendorDeviceId()
        {
            // Puts the vendor in the high 16 bits and the device in the low 16, so VEN_ABCD with
            // DEV_1234 gives 0xABCD1234. IscsiBootable passes this value to the native boot-config
            // parser.
            return (GetVendorId()<<16) + GetDeviceId();
        }

        #endregion
        #region PCI Info

        public bool HasPciInformation
        {
            get
            {
                // PCI information is fetched once in RefreshAssociates; every Pci* getter below
                // returns 0 or false while it is missing and otherwise reads the WMI object
                // directly.
                return (_pci != null);
            }
        }

        public uint PciBusNumber
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.BusNumber;
            }
        }

        public uint PciDeviceNumber
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.DeviceNumber;
            }
        }

        public uint PciFunctionNumber
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.FunctionNumber;
            }
        }

        public uint PciMaxReadRequest
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.MaxReadRequest;
            }
        }

        public uint PciMaxPayloadSize
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.MaxPayloadSize;
            }
        }

        public uint PciLinkWidth
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.LinkWidth;
            }
        }

        public ulong PciLinkSpeed
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.LinkSpeed;
            }
        }

        public uint PciBridgeBusNumber
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.BridgeBusNumber;
            }
        }

        public uint PciBridgeDeviceNumber
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.BridgeDeviceNumber;
            }
        }

        public uint PciBridgeFunctionNumber
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.BridgeFunctionNumber;
            }
        }

        public uint PciBridgeMaxPayloadSize
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.BridgeMaxPayloadSize;
            }
        }

        public bool PciBridgeReadCoalescing
        {
            get
            {
                if (!HasPciInformation)
                {
                    return false;
                }

                return _pci.BridgeReadCoalescing;
            }
        }

        public ushort PciVendorId
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.VendorId;
            }
        }

        public ushort PciDeviceId
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.DeviceId;
            }
        }

        public ushort PciSubVendorId
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.SubVendorId;
            }
        }

        public ushort PciSubSystemId
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.SubSystemId;
            }
        }

        public ushort PciBridgeVendorId
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.BridgeVendorId;
            }
        }

        public ushort PciBridgeDeviceId
        {
            get
            {
                if (!HasPciInformation)
                {
                    return 0;
                }

                return _pci.BridgeDeviceId;
            }
        }

        #endregion
        #region Monitor Info

        public bool HasMonitor
        {
            get
            {
                // The monitor getters below return 0 when no supported monitor was found.
                return (_max != null);
            }
        }

        public ulong MonitorLastUpdate
        {
            get
            {
                if (!HasMonitor)
                {
                    return 0;
                }

                return _max.LastUpdate;
            }
        }

        public ulong MonitorRlts
        {
            get
            {
                if (!HasMonitor)
                {
                    return 0;
                }

                return _max.Rlts;
            }
        }

        public ulong MonitorRrte
        {
            get
            {
                if (!HasMonitor)
                {
                    return 0;
                }

                return _max.Rrte;
            }
        }

        public ulong MonitorTimeNow
        {
            get
            {
                if (!HasMonitor)
                {
                    return 0;
                }

                return _max.TimeNow;
            }
        }

        #endregion
        #region Mac Wrapper
        /// <summary>
        /// Returns true if Mac information is available and stats
        /// are meaningful.
        /// </summary>
        public bool HasMac
        {
            get
            {
                return _macWrapper.Valid;
            }
        }

        /// <summary>
        /// Resets all statistics - including the Mac moving window ones.
        /// </summary>
        /// <returns>True when successfully completed.</returns>
        public bool ResetStatistics()
        {
            // Requires IsValid, meaning accessible and in a safe device state, as well as an
            // instance; it returns false for either failure or for an error completion code.
            if (!IsValid)
            {
                return false;
            }

            if (!GetPortInstance(false))
            {
                return false;
            }

            uint completionCode;
            try
            {
                _port.EFX_Port_ClearStatistics(out completionCode);
            }
            catch (Exception ex)
            {
                completionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            finally
            {
                ReleasePortInstance();
            }

            return !EFX_Port.IsError(completionCode);
        }

        public ulong MacLastUpdate
        {
            get
            {
                // Each Mac* getter returns 0 while the MAC wrapper is not valid, and otherwise the
                // wrapper's current value.
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.LastUpdate;
            }
        }

        public ulong MacRxOctets
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.RxOctets;
            }
        }

        public ulong MacRxPkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.RxPkts;
            }
        }

        public ulong MacRxBroadcastPkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.RxBroadcastPkts;
            }
        }

        public ulong MacRxMulticastPkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.RxMulticastPkts;
            }
        }

        public ulong MacRxUnicastPkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.RxUnicastPkts;
            }
        }

        public ulong MacRxDropEvents
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.RxDropEvents;
            }
        }

        public ulong MacRxFcsErrors
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.RxFcsErrors;
            }
        }

        public ulong MacRxPausePkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.RxPausePkts;
            }
        }

        public ulong MacRx0To64Pkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.Rx0To64Pkts;
            }
        }

        public ulong MacRx65To127Pkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.Rx65To127Pkts;
            }
        }

        public ulong MacRx128To255Pkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.Rx128To255Pkts;
            }
        }

        public ulong MacRx256To511Pkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.Rx256To511Pkts;
            }
        }

        public ulong MacRx512To1023Pkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.Rx512To1023Pkts;
            }
        }

        public ulong MacRx1024To15xxPkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.Rx1024To15xxPkts;
            }
        }

        public ulong MacRxGe15xxPkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.RxGe15xxPkts;
            }
        }

        public ulong MacRxErrors
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.RxErrors;
            }
        }

        public ulong MacTxErrors
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.TxErrors;
            }
        }

        public ulong MacTxPkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.TxPkts;
            }
        }

        public ulong MacTxOctets
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.TxOctets;
            }
        }

        public ulong MacTxMulticastPkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.TxMulticastPkts;
            }
        }

        public ulong MacTxBroadcastPkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.TxBroadcastPkts;
            }
        }

        public ulong MacTxUnicastPkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.TxUnicastPkts;
            }
        }

        public ulong MacTxPausePkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.TxPausePkts;
            }
        }

        public ulong MacTx0to64Pkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.Tx0to64Pkts;
            }
        }

        public ulong MacTx65To127Pkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.Tx65To127Pkts;
            }
        }

        public ulong MacTx128To255Pkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.Tx128To255Pkts;
            }
        }

        public ulong MacTx256To511Pkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.Tx256To511Pkts;
            }
        }

        public ulong MacTx512To1023Pkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.Tx512To1023Pkts;
            }
        }

        public ulong MacTx1024To15xxPkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.Tx1024To15xxPkts;
            }
        }

        public ulong MacTxGe15xxPkts
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.TxGe15xxPkts;
            }
        }

        public ulong MacTimeNow
        {
            get
            {
                if (!HasMac)
                {
                    return 0;
                }

                return _macWrapper.TimeNow;
            }
        }

        #endregion
        #region Phy Wrapper

        /// <summary>
        /// Summary status of the Phy.
        /// </summary>
        public PhyWrapper Phy
        {
            get
            {
                return _phyWrapper;
            }
        }

        private PhyWrapper.CableDiagsCompletionCode PhyCableDiagnostics(bool breakLink)
        {
            // The online variant passes breakLink false and the offline variant passes true.
            return _phyWrapper.RunCableDiagnostics(breakLink);
        }

        public PhyWrapper.CableDiagsCompletionCode PhyOnlineCableDiagnosticsImmediate()
        {
            return PhyCableDiagnostics(false);
        }

        public PhyWrapper.CableDiagsCompletionCode PhyOfflineCableDiagnosticsImmediate()
        {
            return PhyCableDiagnostics(true);
        }

        #endregion
        #region Link Status & Stats

        public bool LoadIsValid
        {
            get
            {
                // These getters return the figures last computed by UpdateStats; they stay 0 until
                // two valid samples with a nonzero time difference exist.
                return _loadValid;
            }
        }

        public ulong MaximumBytesPerSec
        {
            get
            {
                // The peak usable byte rate for the current link, derived from speed and frame
                // size, not a measured maximum.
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

        private void UpdateStats()
        {
            // Skipped until the port is valid and has a nonzero frame size, which also avoids
            // dividing by zero in the peak calculation.
            if (!IsValid || FrameSize == 0)
            {
                return;
            }

            // Link speed is divided by 8 and scaled by (FrameSize-36)/FrameSize. With a speed of
            // 10,000,000,000 and a frame size of 1500, this is 10,000,000,000 × 1464 / 12000 =
            // 1,220,000,000.
            _peak = LinkCurrentSpeed * (FrameSize - 36) / (8 * FrameSize);

            // The first call only records a baseline; a rate needs a previous timestamp and a
            // nonzero time difference.
            if (_lastPortTimestamp != 0)
            {
                ulong diff = SafeSubtract(_lastPortTimestamp, this.LastUpdate);
                if (diff != 0)
                {
                    ulong rxInc = Utils.WrappedDiff(_lastBytesReceived, BytesReceived);
                    // Multiplying by 10,000,000 before dividing by the timestamp difference yields
                    // bytes per second when LastUpdate counts 100-nanosecond units. For example,
                    // 61,000,000 bytes over a difference of 10,000,000 gives 61,000,000 bytes/s.
                    ulong rxb = (rxInc * 1000 * 1000 * 10) / diff;  // report in bytes/second
                    ulong txInc = Utils.WrappedDiff(_lastBytesSent, BytesTransmitted);
                    ulong txb = (txInc * 1000 * 1000 * 10) / diff;

                    _loadValid = (_peak != 0);
                    if (_loadValid)
                    {
                        // Load is the rate as a percentage of _peak. With _peak at 1,220,000,000,
                        // onePc is 12,200,000, so 610,000,000 bytes/s gives 50%.
                        float onePc = (float)_peak / 100;
                        _rxLoadPC = ((float)rxb / onePc);
                        _rxLoadPCPeak = Math.Max(_rxLoadPC, _rxLoadPCPeak);

                        _txLoadPC = ((float)txb / onePc);
                        _txLoadPCPeak = Math.Max(_txLoadPC, _txLoadPCPeak);
                    }

                    _rxBytesPerSec = rxb;
                    _txBytesPerSec = txb;

                    _rxBytesPerSecPeak = Math.Max(_rxBytesPerSec, _rxBytesPerSecPeak);
                    _txBytesPerSecPeak = Math.Max(_txBytesPerSec, _txBytesPerSecPeak);
                }
            }

            // The current sample becomes the baseline for the next refresh.
            _lastPortTimestamp = LastUpdate;
            _lastBytesReceived = BytesReceived;
            _lastBytesSent = BytesTransmitted;
        }

        #endregion
        #region IKey

        public string Key
        {
            get
            {
                // "P" followed by Id, for example "P3" for port 3.
                return String.Format("P{0}", Id);
            }
        }

        #endregion
        #region Diagnostic Test Support

        public DiagnosticTestList Tests
        {
            get
            {
                // Returns a new DiagnosticTestList built from _tests rather than the cached list
                // itself.
                return new DiagnosticTestList(_tests);
            }
        }

        private void GetTests()
        {
            // Tests are queried only while the list is empty, and only non-dummy tests for this
            // port id are requested.
            if (_tests.Count > 0)
            {
                return;
            }

            string test = String.Format("DummyInstance = false AND PortId = {0}", _id);
            _tests = EFX_DiagnosticTest.GetCollection(Target.WMIConnection, test
                                                    , Target.ExceptionHandler);
            if (_tests != null)
            {
                foreach (EFX_DiagnosticTest test_i in _tests)
                {
                    test_i.PropertyAccessor = PropertyAccessor;
                }
            }
        }

        /// <summary>
        /// Updates the state of all pending jobs.
        /// </summary>
        private void PollJobs()
        {
            // Refreshed under the _jobs lock, the same lock that CreateJob, StartJob, DeleteJob
            // and AbortJob use.
            lock (_jobs)
            {
                foreach (EFX_DiagnosticJob job in _jobs)
                {
                    job.Refresh();
                }
            }
        }

        /// <summary>
        /// Creates a new job for an associated test and returns an identifier
        /// for the job.
        /// </summary>
        /// <param name="test"></param>
        /// <param name="iterations"></param>
        /// <returns></returns>
        public ulong CreateJob(EFX_DiagnosticTest test, uint iterations)
        {
            ulong jobKey;
            uint completionCode;
            // Returns 0 on any failure and otherwise the job key. A job needing other than one
            // iteration has its configuration object set, and if that fails the new job is deleted
            // on the server. Only fully set-up jobs are added to _jobs.
            test.EFX_DiagnosticTest_CreateJob(out jobKey, out completionCode);
            if (EFX_Port.IsError(completionCode))
            {
                return 0;
            }

            EFX_DiagnosticJob job = EFX_DiagnosticJob.GetExactlyOne(Target.WMIConnection, jobKey
                                                        , Target.ExceptionHandler);
            if (job == null)
            {
                return 0;
            }
            job.PropertyAccessor = PropertyAccessor;

            // For a single iteration the job's default configuration is left as it is.
            if (iterations != 1)
            {
                EFX_DiagnosticConfigurationParams cfgParams;
                cfgParams = EFX_DiagnosticConfigurationParams.GetExactlyOne(Target.WMIConnection
                                                         , jobKey, Target.ExceptionHandler);

                try
                {
                    if (cfgParams == null)
                    {
                        completionCode = 16;
                    }
                    else
                    {
                        cfgParams.PropertyAccessor = PropertyAccessor;
                        cfgParams.EFX_ConfigurationParams_SetIterations(iterations, out completionCode);
                    }
                }
                catch (Exception ex)
                {
                    completionCode = 16;
                    Target.ExceptionHandler(ex, null);
                }

                if (EFX_Port.IsError(completionCode))
                {
                    try
                    {
                        job.EFX_DiagnosticJob_Delete(out completionCode);
                    }
                    catch (Exception ex)
                    {
                        completionCode = 16;
                        Target.ExceptionHandler(ex, null);
                    }
                    return 0;
                }
            }

            // Only jobs added here are seen by PollJobs, GetJob, StartJob, DeleteJob and AbortJob.
            lock (_jobs)
            {
                _jobs.Add(job);
            }

            return jobKey;
        }

        /// <summary>
        /// Get's a job by key - in no job->null 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public EFX_DiagnosticJob GetJob(ulong id)
        {
            // Linear search by Id that takes no lock itself; StartJob, DeleteJob and AbortJob call
            // it inside lock (_jobs).
            foreach (EFX_DiagnosticJob job in _jobs)
            {
                if (job.Id == id)
                {
                    return job;
                }
            }
            return null;
        }

        /// <summary>
        /// Begins execution of a job.
        /// </summary>
        /// <param name="id">Job key/identifier</param>
        /// <param name="haltQ">True to stop on first failure</param>
        /// <returns>True on success</returns>
        public bool StartJob(ulong id, bool haltQ)
        {
            EFX_DiagnosticJob job;
            uint completionCode;
            lock (_jobs)
            {
                job = GetJob(id);
            }

            if (job == null)
            {
                return false;
            }

            try
            {
                job.EFX_DiagnosticJob_Start(haltQ, out completionCode);
            }
            catch (Exception ex)
            {
                completionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            return !EFX_Port.IsError(completionCode);
        }

        /// <summary>
        /// Completely deletes a job.  Use this to abort a running job 
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool DeleteJob(ulong id)
        {
            EFX_DiagnosticJob job;
            uint completionCode;
            lock (_jobs)
            {
                // The job leaves the local list before the server call, so it is gone here even if
                // the deletion then fails.
                job = GetJob(id);
                if (job != null)
                {
                    _jobs.Remove(job);
                }
            }

            if (job == null)
            {
                return false;
            }

            try
            {
                job.EFX_DiagnosticJob_Delete(out completionCode);
            }
            catch (Exception ex)
            {
                completionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            return !EFX_Port.IsError(completionCode);
        }

        /// <summary>
        /// Aborts execution of a job.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool AbortJob(ulong id)
        {
            EFX_DiagnosticJob job;
            uint completionCode;
            lock (_jobs)
            {
                // As in DeleteJob, the job is removed locally before the abort call, whatever its
                // result.
                job = GetJob(id);
                if (job != null)
                {
                    _jobs.Remove(job);
                }
            }

            if (job == null)
            {
                return false;
            }

            try
            {
                job.EFX_DiagnosticJob_Abort(out completionCode);
            }
            catch (Exception ex)
            {
                completionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            return !EFX_Port.IsError(completionCode);
        }

        #endregion
        #region Firmware Operations

        #region Firmware Error Definitions
        /// <summary>
        /// Same value RefreshFirmwareDetailsImmediate stores as the controller subtype when its
        /// read fails.
        /// </summary>
        private const uint CONTROLLER_SUBTYPE_NULL = uint.MaxValue;
        #endregion

        #region Boot ROM Erase

        /// <summary>
        /// 300 steps: 200 for reading back the current image plus 100 for polling the erase.
        /// </summary>
        private const int EraseBootCost = 300;

        /// <summary>
        /// Returns the number of progress "steps" that will be used to erase the
        ///  Boot ROM.
        /// </summary>
        /// <param name="store">If true the cost of storing the image is NOT taken into account</param>
        /// <returns></returns>
        public int EraseBootRomSteps(bool store)
        {
            // The store flag does not change the count.
            return EraseBootCost;
        }

        /// <summary>
        /// Erases the boot rom.
        /// </summary>
        /// <param name="store">Called when an image has been read off the device (can be null)</param>
        /// <param name="progress">Called when there has been progress (can be null)</param>
        /// <param name="complete">Failure indication</param>
        public void EraseBootRom(StoreImageHandler store,
                                 ProgressIndication progress,
                                 CompletionIndication complete)
        {
            if (complete == null)
            {
                throw new ArgumentNullException("complete");
            }

            // The reference taken here is kept for the whole background job and released in
            // RunWorkerCompleted. If none can be taken, complete is called synchronously with a
            // failure.
            if (!GetPortInstance(false))
            {
                complete("Unable to locate the network adapter.", false);
                return;
            }

            BackgroundWorker dw = new BackgroundWorker();
            // GuardedWork wraps the worker so that an exception still produces a WorkerParam
            // result for RunWorkerCompleted.
            dw.DoWork += GuardedWork(ebWorker_DoWork);
            dw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            dw.RunWorkerAsync(new WorkerParam(_port, null, store, progress, complete));
        }

        #endregion
        #region Boot ROM Update

        private const int UploadBootRomCost = 200;

        public int UpdateBootRomSteps(bool store)
        {
            // 200 steps for writing and committing the new image, plus 200 for reading back the
            // old one when boot firmware is present: 400 with existing firmware and 200 without,
            // matching ubrWorker_DoWork.
            return UploadBootRomCost +
                (HasBootFirmware ? UploadBootRomCost : 0);
        }

        public void UpdateBootRom(byte[] data,
                       StoreImageHandler store,
                       ProgressIndication progress,
                       CompletionIndication complete)
        {
            if (data == null)
            {
                throw new ArgumentNullException("image");
            }

            if (complete == null)
            {
                throw new ArgumentNullException("complete");
            }

            if (!GetPortInstance(false))
            {
                complete("Unable to locate the network adapter.", false);
                return;
            }

            BackgroundWorker dw = new BackgroundWorker();
            dw.DoWork += GuardedWork(ubrWorker_DoWork);
            dw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            dw.RunWorkerAsync(new WorkerParam(_port, data, store, progress, complete));
        }

        #endregion
        #region PHY Update

        private const int UploadPhyCost = 200;

        public int UpdatePhySteps(bool store)
        {
            // Same costing as UpdateBootRomSteps, using the PHY firmware check that
            // upWorker_DoWork also uses.
            return UploadPhyCost +
                (HasPhyFirmware ? UploadPhyCost : 0);
        }

        public void UpdatePhy(byte[] data,
                              StoreImageHandler store,
                              ProgressIndication progress,
                              CompletionIndication complete)
        {
            if (data == null)
            {
                throw new ArgumentNullException("data");
            }

            if (complete == null)
            {
                throw new ArgumentNullException("complete");
            }

            if (!GetPortInstance(false))
            {
                complete("Unable to locate the network adapter.", false);
                return;
            }

            BackgroundWorker dw = new BackgroundWorker();
            dw.DoWork += GuardedWork(upWorker_DoWork);
            dw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            dw.RunWorkerAsync(new WorkerParam(_port, data, store, progress, complete));
        }

        #endregion
        #region PHY Read

        public void ReadPhy(StoreImageHandler store,
                            ProgressIndication progress,
                            CompletionIndication complete)
        {
            // Reading requires a store handler, since the image is delivered only through it.
            if (store == null)
            {
                throw new ArgumentNullException("store");
            }

            if (complete == null)
            {
                throw new ArgumentNullException("complete");
            }

            if (!GetPortInstance(false))
            {
                complete("Unable to locate the network adapter.", false);
                return;
            }

            BackgroundWorker dw = new BackgroundWorker();
            dw.DoWork += GuardedWork(rpWorker_DoWork);
            dw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            dw.RunWorkerAsync(new WorkerParam(_port, null, store, progress, complete));
        }

        #endregion
        #region Boot ROM Read

        public void ReadBoot(StoreImageHandler store,
                             ProgressIndication progress,
                             CompletionIndication complete)
        {
            if (store == null)
            {
                throw new ArgumentNullException("store");
            }

            if (complete == null)
            {
                throw new ArgumentNullException("complete");
            }

            if (!GetPortInstance(false))
            {
                complete("Unable to locate the network adapter.", false);
                return;
            }

            BackgroundWorker dw = new BackgroundWorker();
            dw.DoWork += GuardedWork(rbWorker_DoWork);
            dw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(RunWorkerCompleted);
            dw.RunWorkerAsync(new WorkerParam(_port, null, store, progress, complete));
        }

        #endregion
        #region Firmware Helper Methods
        public bool AbortFirmwareAction()
        {
            // Asks the port to abort the current firmware operation; a running worker notices the
            // abort status in PollStatus or ReadAndStore and then waits for it.
            if (!GetPortInstance(false))
            {
                return false;
            }

            uint completionCode;
            try
            {
                _port.EFX_Port_Firmware_Abort(out completionCode);
            }
            catch (Exception ex)
            {
                completionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            finally
            {
                ReleasePortInstance();
            }

            return !EFX_Port.IsError(completionCode);
        }

        private void WaitForAbort(WorkerParam wp)
        {
            // Refreshes once a second for up to 20 seconds until the status is _Aborted, stopping
            // early if _port is gone. It then records Aborted as the final status, which IsError
            // treats as an error.
            if (_port != null)
            {
                DateTime timeout = DateTime.Now.Add(new TimeSpan(0, 0, 20));
                _port.Refresh();
                while ((_port.FirmwareStatus != EFX_Port.FirmwareStatusEnum._Aborted)
                       && (timeout > DateTime.Now))
                {
                    Thread.Sleep(1000);
                    if (_port == null)
                    {
                        break;
                    }
                    _port.Refresh();
                }
            }

            wp.MessageFormatAppend("Aborted");
            wp.Status = EFX_Port.FirmwareStatusEnum._Aborted;
        }

        private bool CheckPort(WorkerParam wp, bool noError)
        {
            // With noError true a missing port is not recorded as a failure, which the final
            // staging reset in each worker relies on.
            if (_port == null)
            {
                if (!noError)
                {
                    wp.FailureMessageFormatAppend("Unable to locate the network adapter.");
                }
                return false;
            }
            return true;
        }

        private void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // GuardedWork ensures e.Result holds the WorkerParam, so Result can be read without
            // BackgroundWorker rethrowing a worker exception. The completion callback runs before
            // the reference taken by the starting method is released.
            WorkerParam wp = e.Result as WorkerParam;
            wp.Complete(wp);
            ReleasePortInstance();
        }

        /// <summary>
        /// Runs a worker and turns an exception into a failed WorkerParam result.
        /// </summary>
        private DoWorkEventHandler GuardedWork(DoWorkEventHandler work)
        {
            return (s, e) =>
            {
                // Any exception from the worker is appended to the message, marks the parameter as
                // failed and becomes the result.
                try
                {
                    work(s, e);
                }
                catch (Exception ex)
                {
                    WorkerParam wp = e.Argument as WorkerParam;
                    wp.FailureMessageFormatAppend("{0}", ex.Message);
                    e.Result = wp;
                    Target.ExceptionHandler(ex, null);
                }
            };
        }

        private void ebWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Erase sequence: reset staging, read back the current image if a store was given,
            // erase, poll until erasing ends, then reset staging again with errors suppressed.
            WorkerParam wp = e.Argument as WorkerParam;
            e.Result = wp;

            if (!CheckPort(wp, false))
            {
                return;
            }

            wp.Status = EFX_Port.FirmwareStatusEnum._Success;

            uint stagingSize;
            if (!StagingReset(wp, false, out stagingSize))
            {
                return;
            }

            UploadBootRom(wp);
            // The erase starts only if the read-back did not leave an error status.
            if (!wp.IsError)
            {
                // erase
                uint completionCode;
                try
                {
                    _port.EFX_Port_Firmware_Boot_Erase(out completionCode);
                }
                catch (Exception ex)
                {
                    completionCode = 16;
                    Target.ExceptionHandler(ex, null);
                }
                if (EFX_Port.IsError(completionCode))
                {
                    wp.FailureMessageAppend(completionCode, "Unable to erase the Boot ROM");
                }
                else
                {
                    PollStatus(wp, "Erasing ROM", EFX_Port.FirmwareStatusEnum._Erasing);
                }
            }

            // This final reset runs on every path that got past the first reset, whatever happened
            // in between.
            StagingReset(wp, true, out stagingSize);
        }

        private void ubrWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Update sequence: reset staging, read back the existing ROM only when one is present,
            // write and commit the new image, then reset staging.
            WorkerParam wp = e.Argument as WorkerParam;
            e.Result = wp;

            if (!CheckPort(wp, false))
            {
                return;
            }

            wp.Status = EFX_Port.FirmwareStatusEnum._Success;

            uint stagingSize;
            if (!StagingReset(wp, false, out stagingSize))
            {
                return;
            }

            if (HasBootFirmware)  // skip steps if the user really doesn't want a new Boot ROM
            {
                UploadBootRom(wp);
            }

            if (!wp.IsError)
            {
                WriteAndCommit(wp, "Updating ROM");
            }

            StagingReset(wp, true, out stagingSize);
        }

        private void upWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Same sequence as ubrWorker_DoWork, applied to the PHY image.
            WorkerParam wp = e.Argument as WorkerParam;
            e.Result = wp;

            if (!CheckPort(wp, false))
            {
                return;
            }

            wp.Status = EFX_Port.FirmwareStatusEnum._Success;

            uint stagingSize;
            if (!StagingReset(wp, false, out stagingSize))
            {
                return;
            }

            if (HasPhyFirmware)
            {
                UploadPhy(wp);
            }

            if (!wp.IsError)
            {
                WriteAndCommit(wp, "Updating PHY");
            }

            StagingReset(wp, true, out stagingSize);
        }

        private void rpWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            WorkerParam wp = e.Argument as WorkerParam;
            e.Result = wp;

            // A read job fails at once when there is no port or no existing firmware to read.
            if (_port == null || !HasPhyFirmware)
            {
                wp.FailureMessageFormatAppend("There is not PHY image to read.");
                return;
            }

            wp.Status = EFX_Port.FirmwareStatusEnum._Success;

            uint stagingSize;
            if (!StagingReset(wp, false, out stagingSize))
            {
                return;
            }

            UploadPhy(wp);

            StagingReset(wp, true, out stagingSize);
        }

        private void rbWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            WorkerParam wp = e.Argument as WorkerParam;
            e.Result = wp;

            if (_port == null || !HasBootFirmware)
            {
                wp.FailureMessageFormatAppend("There is not Boot ROM image to read.");
                return;
            }

            wp.Status = EFX_Port.FirmwareStatusEnum._Success;

            uint stagingSize;
            if (!StagingReset(wp, false, out stagingSize))
            {
                return;
            }

            UploadBootRom(wp);

            StagingReset(wp, true, out stagingSize);
        }

        private bool StagingReset(WorkerParam wp, bool noError, out uint stagingSize)
        {
            // Resets the port's staging area and returns true only for completion code 0. During
            // the final cleanup noError is true, so neither a missing port nor a bad code is added
            // to the message.
            stagingSize = 0;
            if (!CheckPort(wp, noError))
            {
                return false;
            }

            uint completionCode;
            _port.EFX_Port_Firmware_Staging_Reset(out stagingSize
                                                  , out completionCode);
            if (!noError && EFX_Port.IsError(completionCode))
            {
                wp.FailureMessageAppend(completionCode, "Unable to initialize data transfer");
            }

            return completionCode == 0;
        }

        private void UploadBootRom(WorkerParam wp)
        {
            // Reads the current boot ROM into staging and hands it to the store handler. Without a
            // store or a port it returns at once with status Success. A failed read start is only
            // noted: its 200 steps are added so progress stays aligned, and the note is shown only
            // if the whole job later fails.
            wp.Status = EFX_Port.FirmwareStatusEnum._Success;

            if (wp.Store == null)
            {
                return;
            }

            if (_port == null)
            {
                return;
            }

            uint romLength;
            uint completionCode;
            try
            {
                _port.EFX_Port_Firmware_Boot_Read(out romLength, out completionCode);
            }
            catch (Exception ex)
            {
                completionCode = 16;
                romLength = 0;
                Target.ExceptionHandler(ex, null);
            }
            if (EFX_Port.IsError(completionCode))
            {
                wp.ProgressAdd(UploadBootRomCost);
                wp.NotifyProgress();
                wp.MessageFormatAppend(completionCode, "The previous Boot ROM image was not read from the adapter");
                return;
            }

            if (!PollStatus(wp, "Reading ROM", EFX_Port.FirmwareStatusEnum._Reading))
            {
                return;
            }

            ReadAndStore(wp, romLength);
        }

        private byte[] GetBuffer(uint length)
        {
            // Returns null instead of throwing when the array cannot be allocated.
            try
            {
                return new byte[length];
            }
            catch
            {
                return null;
            }
        }

        private void UploadPhy(WorkerParam wp)
        {
            // Same flow as UploadBootRom, using the PHY read method and UploadPhyCost.
            wp.Status = EFX_Port.FirmwareStatusEnum._Success;

            if (wp.Store == null)
            {
                return;
            }

            if (_port == null)
            {
                return;
            }

            uint length;
            uint completionCode;
            try
            {
                _port.EFX_Port_Firmware_Phy_Read(out length, out completionCode);
            }
            catch (Exception ex)
            {
                length = 0;
                completionCode = 16;
                Target.ExceptionHandler(ex, null);
            }
            if (EFX_Port.IsError(completionCode))
            {
                wp.ProgressAdd(UploadPhyCost);
                wp.MessageFormatAppend(completionCode, "The existing PHY firmware image could not be read from the adapter.");
                wp.NotifyProgress();
                return;
            }

            if (!PollStatus(wp, "Saving current PHY", EFX_Port.FirmwareStatusEnum._Reading))
            {
                return;
            }

            ReadAndStore(wp, length);
        }

        /// <summary>
        /// Step costs: a PollStatus phase and a ReadAndStore phase each span 100 steps, so a
        /// read-back costs 200 (UploadBootRomCost, UploadPhyCost) and sending plus polling a write
        /// costs 200 (WriteCommitCost).
        /// </summary>
        private const int PollStatusCost = 100;
        private const int ReadStoreCost = 100;
        private const int WriteCost = 100;
        private const int WriteCommitCost = 200;

        private bool PollStatus(WorkerParam wp, String message, EFX_Port.FirmwareStatusEnum expected)
        {
            // Waits for the port to leave the expected status. It refreshes asynchronously and
            // pings the target each second while the query runs; a lost connection or failed
            // refresh sets status _Initializing and returns false. Progress is the phase base plus
            // FirmwareProgress capped at 100.
            if (!CheckPort(wp, false))
            {
                return false;
            }

            wp.SetProgressBase();
            wp.NotifyProgress(message);

            do
            {
                _port.RefreshAsync();
                while (_port.AsyncQueryInProgress)
                {
                    if (!Target.Ping())
                    {
                        wp.MessageFormatAppend("Connection lost");
                        wp.Status = EFX_Port.FirmwareStatusEnum._Initializing;
                        return false;
                    }
                    Thread.Sleep(1000);
                }

                if (_port.LastAsyncCompletion != 0)
                {
                    wp.MessageFormatAppend("Unable to refresh this network adapter");
                    wp.Status = EFX_Port.FirmwareStatusEnum._Initializing;
                    return false;
                }

                wp.ProgressOffset(Math.Min(_port.FirmwareProgress, (byte)100));
                wp.NotifyProgress();
            }
            // _Initializing is treated like the expected status, so polling continues through it.
            while ((_port.FirmwareStatus == expected) ||
                   (_port.FirmwareStatus == EFX_Port.FirmwareStatusEnum._Initializing));

            // An abort ends polling, and the worker waits for the abort to settle.
            if ((_port.FirmwareStatus == EFX_Port.FirmwareStatusEnum._Aborted) ||
                (_port.FirmwareStatus == EFX_Port.FirmwareStatusEnum._Aborting))
            {
                WaitForAbort(wp);
                return false;
            }

            wp.ProgressOffset(100);
            wp.NotifyProgress();
            // The final port status becomes the worker status; anything but _Success is an error,
            // and the method then returns false.
            wp.Status = _port.FirmwareStatus;

            if (wp.IsError)
            {
                wp.MessageFormatAppend("Adapter error, cannot continue.\r\n({0})", wp.Status);
            }

            return _port.FirmwareStatus == EFX_Port.FirmwareStatusEnum._Success;
        }

        private void ReadAndStore(WorkerParam wp, uint length)
        {
            // Copies the staged image out in 1024-byte chunks and passes it to the store handler.
            // For length 2500 the chunks are 1024, 1024 and 452, with progress offsets 40, 81 and
            // 100. A zero length or failed allocation just completes the 100 steps without calling
            // the store.
            byte[] image = GetBuffer(length);

            if (!CheckPort(wp, false))
            {
                return;
            }

            wp.Status = EFX_Port.FirmwareStatusEnum._Success;
            wp.SetProgressBase();

            if (length == 0 || image == null)
            {
                wp.ProgressOffset(100);
                wp.NotifyProgress();
                return;
            }

            uint chunkBase = 0;
            uint remain = length;
            uint chunkSize;
            byte[] data = new byte[1024];

            do
            {
                chunkSize = (ushort)Math.Min(1024, remain);
                uint completionCode;
                try
                {
                    _port.EFX_Port_Firmware_Staging_Read(chunkBase, (ushort)chunkSize,
                                                     out data, out completionCode);
                }
                catch (Exception ex)
                {
                    completionCode = 16;
                    Target.ExceptionHandler(ex, null);
                }
                if (EFX_Port.IsError(completionCode))
                {
                    wp.MessageFormatAppend(completionCode, "The existing firmware could not be read from the adapter.");
                    return;
                }

                // The port is refreshed after each chunk so an abort is noticed between chunks.
                _port.Refresh();
                if ((_port.FirmwareStatus == EFX_Port.FirmwareStatusEnum._Aborted) ||
                    (_port.FirmwareStatus == EFX_Port.FirmwareStatusEnum._Aborting))
                {
                    WaitForAbort(wp);
                    return;
                }

                // The read replaces data with the returned array; only its first chunkSize bytes
                // are copied into the image at chunkBase.
                Array.Copy(data, 0, image, (int)chunkBase, (int)chunkSize);
                remain -= chunkSize;
                chunkBase += chunkSize;
                int offset = (int)(chunkBase * 100 / length);
                wp.ProgressOffset(offset);

            } while (remain != 0);

            wp.Store(image);
            wp.ProgressOffset(100);
            wp.NotifyProgress();
        }

        private void WriteAndCommit(WorkerParam wp, String message)
        {
            // Sends wp.Image to staging in 1024-byte chunks, then starts the write and polls while
            // the status is _Writing. For a 3000-byte image the writes go to offsets 0, 1024 and
            // 2048 with sizes 1024, 1024 and 952, reporting 0, 34 and 68 before the jump to 100.
            int pos = 0;
            uint remain = (uint)wp.Image.Length;
            uint chunkSize;
            byte[] buffer = new byte[1024];

            wp.SetProgressBase();
            wp.NotifyProgress("Sending image");

            if (!CheckPort(wp, false))
            {
                return;
            }

            while (remain != 0)
            {
                uint completionCode;
                chunkSize = Math.Min(1024, remain);
                // For the last chunk only the first chunkSize bytes of the reused buffer are new,
                // and chunkSize is passed along with it.
                Array.Copy(wp.Image, pos, buffer, 0, (int)chunkSize);
                try
                {
                    _port.EFX_Port_Firmware_Staging_Write((uint)pos, (ushort)chunkSize, buffer, out completionCode);
                }
                catch (Exception ex)
                {
                    completionCode = 16;
                    Target.ExceptionHandler(ex, null);
                }
                if (EFX_Port.IsError(completionCode))
                {
                    wp.FailureMessageAppend(completionCode, "Unable to prepare the image for writing to the adapter.");
                    return;
                }

                wp.ProgressOffset((pos * 100) / wp.Image.Length);
                wp.NotifyProgress();

                pos += (int)chunkSize;
                remain -= chunkSize;
            }

            uint ignoreCompletion;
            // Starts writing the full image length from staging; an error code ends the job before
            // polling.
            _port.EFX_Port_Firmware_Write((uint)(wp.Image.Length), out ignoreCompletion);
            if (EFX_Port.IsError(ignoreCompletion))
            {
                wp.FailureMessageAppend(ignoreCompletion, "Unable to start writing the image to the PHY.");
                return;
            }

            // Completes the sending phase's 100 steps; PollStatus then sets a new base for the
            // write phase.
            wp.ProgressOffset(100);

            PollStatus(wp, message, EFX_Port.FirmwareStatusEnum._Writing);
        }

        #endregion
        #region Firmware Classes and Delegates

        public enum ReflashType
        {
            /// <summary>
            /// RefreshFirmwareDetailsImmediate passes these values as the target type: PHY 0, boot
            /// ROM 2 and controller 3.
            /// </summary>
            REFLASH_TARGET_NONE = -1,
            REFLASH_TARGET_PHY = 0,
            REFLASH_TARGET_PHY_LOADER,
            REFLASH_TARGET_BOOT_ROM,
            REFLASH_TARGET_CONTROLLER
        }

        /// <summary>
        /// Specifies a SFT9001 Phy controller type for the REFLASH_TARGET_PHY
        /// pass to the firmware update method.
        /// </summary>
        public enum ReflashSubType : uint
        {
            // No subtype, its not used for bootrom
            REFLASH_PHY_NONE = 0,
            /// Update the first available PHY (or controller?)
            REFLASH_PHY_BOOT_ALL_PHYS = 0,
            /// TXN43128 PHY
            REFLASH_PHY_TXC43128 = 1,
            /// 88E111 PHY
            REFLASH_PHY_88E111 = 2,
            /// SFX7101 Bootfile
            REFLASH_PHY_SFX7101B = 3,
            /// QT2022C2 PHY
            REFLASH_PHY_QT2022C2 = 4,
            /// Single-port SFT9001A PHY
            REFLASH_PHY_SFT9001A = 8,
            /// Dual-port QT2025C PHY
            REFLASH_PHY_QT2025C = 9,
            /// Single-port SFT9001B PHY
            REFLASH_PHY_SFT9001B = 10
        }

        /// <summary>
        /// Called once per firmware job: with an empty message and true on success, or with the
        /// collected message and false otherwise.
        /// </summary>
        public delegate void CompletionIndication(string message, bool success);

        /// <summary>
        /// value is the job's cumulative step count, comparable with the *Steps methods; message is
        /// null for plain progress updates.
        /// </summary>
        public delegate void ProgressIndication(string message, int value);

        /// <summary>
        /// Receives the complete image read from the adapter.
        /// </summary>
        public delegate void StoreImageHandler(byte[] image);

        #region Worker Parameter

        /// <summary>
        /// Holds the state of one background firmware job: the image to write, the handlers, the
        /// status and the accumulated message. Status starts at _Success; failures set _Failure,
        /// and the abort and connection paths set other statuses. Complete reports success only if
        /// the status is still _Success.
        /// </summary>
        private class WorkerParam
        {
            private ProgressIndication Progress;
            private CompletionIndication Completion;

            internal StoreImageHandler Store;
            internal byte[] Image;

            internal EFX_Port.FirmwareStatusEnum Status;

            private StringBuilder _completionMessage;

            /// <summary>
            /// ProgressCount is cumulative, and _progressBase marks where the current phase
            /// started, so ProgressOffset sets count = base + offset.
            /// </summary>
            internal int ProgressCount;
            private int _progressBase;
            private EFX_Port _port;

            internal WorkerParam(EFX_Port port, byte[] image, 
                                 StoreImageHandler store, 
                                 ProgressIndication progress, 
                                 CompletionIndication complete)
            {
                // complete is required because Complete always invokes it.
                if (complete == null)
                {
                    throw new ArgumentNullException("complete");
                }

                if (port == null)
                {
                    throw new ArgumentNullException("port");
                }
                _port = port;

                Image = image;
                Store = store;
                Progress = progress;
                Completion = complete;

                Status = EFX_Port.FirmwareStatusEnum._Success;

                _completionMessage = new StringBuilder();
                ProgressCount = 0;
            }

            internal void SetProgressBase()
            {
                _progressBase = ProgressCount;
            }

            internal void ProgressOffset(int offset)
            {
                // For example, base 200 and offset 40 give 240.
                ProgressCount = _progressBase + offset;
            }

            internal String CompletionMessage
            {
                get
                {
                    return _completionMessage.ToString();
                }
            }

            internal void MessageFormatAppend(string fmt, params object[] p)
            {
                _completionMessage.AppendFormat(fmt, p);
            }

            internal void MessageFormatAppend(uint cc, string fmt, params object[] p)
            {
                // Appends text without changing Status, and a nonzero cc adds the decoded code on
                // a new line. Such notes are shown only if the job ends in error.
                _completionMessage.AppendFormat(fmt, p);
                if (cc != 0)
                {
                    _completionMessage.Append(Environment.NewLine + " - " + DecodeCompletionCode(cc));
                }
            }

            internal void FailureMessageFormatAppend(string fmt, params object[] p)
            {
                // Appends text and marks the job failed.
                _completionMessage.AppendFormat(fmt, p);
                Status = EFX_Port.FirmwareStatusEnum._Failure;
            }

            internal void FailureMessageAppend(uint cc, string fmt, params object[] p)
            {
                // Appends the formatted text with the decoded code on the next line, or only the
                // decoded code when the format is empty. It marks failure only for a nonzero code.
                if (String.IsNullOrEmpty(fmt))
                {
                    _completionMessage.Append(DecodeCompletionCode(cc));
                }
                else
                {
                    _completionMessage.AppendFormat(fmt + Environment.NewLine
                                                    + DecodeCompletionCode(cc), p);
                }
                if (cc != 0)
                {
                    Status = EFX_Port.FirmwareStatusEnum._Failure;
                }
            }

            /// <summary>
            /// Pretty printing as below
            /// </summary>
            /// <param name="cc"> EFX_Errnos uint returned by the RPC</param>
            /// <returns></returns>
            internal string DecodeCompletionCode(uint cc)
            {
                // Maps four known codes to messages. Any other nonzero code, including the local
                // failure value 16, becomes "An unexpected error has occurred (16)"-style text,
                // and zero gives an empty string.
                if(cc == 0)
                {
                    return string.Empty;
                }

                const uint EBADRQC = 193;
                const uint EILSEQ = 706;
                const uint EOPNOTSUPP = 66;
                const uint ENOMEM = 1450;

                if (cc == EBADRQC)
                {
                    return "The header of the image is not in a recognized format or the checksum is bad.";
                }
                if (cc == EILSEQ)
                {
                    return "The image is not for the PHY of this adapter.";
                }
                if (cc == EOPNOTSUPP)
                {
                    return "This adapter's PHY is not supported.";
                }
                if (cc == ENOMEM)
                {
                    return "There is insufficient memory available to complete this operation.";
                }
                return string.Format("An unexpected error has occurred ({0})", cc);
            }

            internal void ProgressInc()
            {
                ProgressCount++;
            }

            internal void ProgressAdd(int v)
            {
                ProgressCount += v;
            }

            internal void Complete(WorkerParam wp)
            {
                // Reads the status and handler from the passed parameter, which RunWorkerCompleted
                // supplies as this same object.
                if (wp.Status == EFX_Port.FirmwareStatusEnum._Success)
                {
                    wp.Completion(string.Empty, true);
                }
                else
                {
                    wp.Completion(wp.CompletionMessage, false);
                }
            }

            internal void NotifyProgress(String message, params object[] p)
            {
                // Does nothing without a progress handler. A null or empty message reports only
                // the count; otherwise the message is formatted with p.
                if (Progress != null)
                {
                    if (String.IsNullOrEmpty(message))
                    {
                        Progress(null, ProgressCount);
                    }
                    else
                    {
                        Progress(String.Format(message, p), ProgressCount);
                    }
                }
            }

            internal void NotifyProgress()
            {
                NotifyProgress(null);
            }

            internal bool IsAborted
            {
                get
                {
                    return (Status == EFX_Port.FirmwareStatusEnum._Aborted);
                }
            }

            internal bool IsError
            {
                get
                {
                    // Any status other than _Success counts as an error, including _Aborted and
                    // _Initializing.
                    return (Status != EFX_Port.FirmwareStatusEnum._Success);
                }
            }
        }
        #endregion


        #endregion
        #endregion
        #endregion
    }
}
