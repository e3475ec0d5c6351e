using System;
using System.Collections.Generic;
using System.Text;
using System.Management;
using System.Threading;
using Velnedor.WMI.CIMV2;
using Velnedor.WMI.EFX;
using Velnedor.WMI;
using System.Security;
using System.Runtime.InteropServices;

namespace Velnedor.Efx
{
    /// <summary>
    /// Represents a target host for communication via WMI
    /// </summary>
    public class EfxTarget : IDisposable, ILongJob
    {
        /// <summary>
        /// Fields are user#machine#random#task.
        /// </summary>
        public const int NumLockStrTokens = 4;
        /// <summary>
        /// RefreshRequired asks for a lock refresh once a sixth of the timeout has passed, for
        /// example 20 s of a 120 s timeout.
        /// </summary>
        private const long _refreshRequiredDivisor = 6L;

        public const string FeatureLock = "Offload Features";
        public const string DiagnosticLock = "Diagnostics";
        public const string TeamOrVlan = "Teaming Or VLAN";
        public const string UpdateLock = "Managing adapter firmware";
        private const int FastRefreshTimeSecs = 5;
        private const int DefaultRefreshTimeSecs = 10;
        /// <summary>
        /// Milliseconds the background loop waits between cycles while not suspended.
        /// </summary>
        private const int _waitTimeoutRunning = 1000;
        private const int _waitTimeoutSuspended = 250;  // Polling time when suspended
        /// <summary>
        /// int.MaxValue. Used as milliseconds for the dormant timer and as seconds in BeginRebuild.
        /// </summary>
        public const int MaxTimeout = 2147483647;

        private const int GroupEnumTries = 2;   // Number of times the EnumGroups function will fetch the PortGroups from Root
        /// <summary>
        /// Milliseconds. The Win32 adapter queries repeat every 30 s, and every 1 s while they
        /// cannot run.
        /// </summary>
        private const long _win32RefreshInterval = 30000;
        private const long _win32FastRefreshInterval = 1000;

        private ManagementScope _WMI;
        private ManagementScope _CIM;
        private string _hostName;

        public enum OsSku
        {
            //
            // Summary:
            //     Operating System SKU is undefined
            Undefined = 0,
            //
            // Summary:
            //     Ultimate Edition
            UltimateEdition = 1,
            //
            // Summary:
            //     Home Basic Edition
            HomeBasicEdition = 2,
            //
            // Summary:
            //     Home Basic Premium Edition
            HomeBasicPremiumEdition = 3,
            //
            // Summary:
            //     Enterprise Edition
            EnterpriseEdition = 4,
            //
            // Summary:
            //     Home Basic N Edition
            HomeBasicNEdition = 5,
            //
            // Summary:
            //     Business Edition
            BusinessEdition = 6,
            //
            // Summary:
            //     Standard Server Edition
            StandardServerEdition = 7,
            //
            // Summary:
            //     Datacenter Server Edition
            DatacenterServerEdition = 8,
            //
            // Summary:
            //     Windows Small Business Server Edition
            SmallBusinessServerEdition = 9,
            //
            // Summary:
            //     Enterprise Server Edition
            EnterpriseServerEdition = 10,
            //
            // Summary:
            //     Starter Edition
            StarterEdition = 11,
            //
            // Summary:
            //     "Datacenter Server Core Edition (Introduced in Windows Server 2008 operating
            //     systems)."
            DatacenterServerCoreEdition = 12,
            //
            // Summary:
            //     Standard Server Core Edition (Introduced in Windows Server 2008 operating systems)
            StandardServerCoreEdition = 13,
            //
            // Summary:
            //     Enterprise Server Core Edition (Introduced in Windows Server 2008 operating
            //     systems)
            EnterpriseServerCoreEdition = 14,
            //
            // Summary:
            //     Enterprise Server Edition for Itanium-based Systems
            EnterpriseServerIA64Edition = 15,
            //
            // Summary:
            //     Business N Edition
            BusinessNEdition = 16,
            //
            // Summary:
            //     Web Server Edition (Introduced in Windows Server 2008 operating systems).
            WebServerEdition = 17,
            //
            // Summary:
            //     Cluster Server Edition
            ClusterServerEdition = 18,
            //
            // Summary:
            //     Home Server Edition
            HomeServerEdition = 19,
            //
            // Summary:
            //     Storage Server Express SKU
            StorageExpressServerEdition = 20,
            //
            // Summary:
            //     Storage Server Standard SKU
            StorageStandardServerEdition = 21,
            //
            // Summary:
            //     Storage Server Workgroup SKU
            StorageWorkgroupServerEdition = 22,
            //
            // Summary:
            //     Storage Server Enterprise SKU
            StorageEnterpriseServerEdition = 23,
            //
            // Summary:
            //     Essential Server Solution Management (Introduced in the Essential Business Server
            //     operating systems)
            ServerForSmallBusinessEdition = 24,
            //
            // Summary:
            //     Small Business Server Premium Edition
            SmallBusinessServerPremiumEdition = 25,
        }

        private string _userName = string.Empty;
        private string _domain = string.Empty;
        private WmiObjectSet _wmiObj = new WmiObjectSet();
        private EFX.QueryExceptionHandler _exHandler;
        private EFX.PropertyAccessHandler _accessHandler;
        private object _instanceLock;

        private string _busDriverServiceName = string.Empty;

        private int _accessDeniedCount = 0;
        private int _state = (int)ConnectionState.Unknown;
        private bool _busy;

        private SecureString _sPwd;
        private DeviceLock _deviceLock;

        // TestRights attempts to open the target master share.  Only if this fails do we 
        // consider we are connected with reduced rights
        bool _accessRights;
        bool _haveTestedRights = false;

        // Root Capabilities 
        private int[] _parsedVer = null;
        private ulong _maxVLANsPerGroup;
        private ulong _maxPortsPerGroup;
        private ulong _maxVLANsPerHost;
        private ulong _maxPortsPerHost;
        private ulong _maxPortGroups;

        // Cached flags
        private bool _supportsVLANs;
        private bool _gotSupportsVLANs;
        private bool _supportsAggregation;
        private bool _gotSupportsAggregation;
        private bool _supportsTeams;
        private bool _gotSupportsTeams;
        private bool _supportsDiags;
        private bool _gotSupportsDiags;
        private bool _gotInUseBySystemSpecialFileFlags;
        private bool _inUseBySystemSpecialFileFlags;


        public delegate void StateEventHandler(EfxTarget sender, ConnectionState state);
        public delegate void ConnectionEventHandler(EfxTarget sender);
        public event StateEventHandler StateChangedEvent;
        public event ConnectionEventHandler ConnectionEvent;

        // ConnectionState
        // .............
        // Unknown
        // Connecting               Only used internally
        // HostNotFound             Used in State property
        // CannotConnect            Used in State property
        // LogonAccessDenied        Used in State property
        // Refreshing               Used in State property
        // Refreshed                Used in State property
        // ConnectionLost           Used in State property

        public enum ConnectionState
        {
            Unknown,                    // 0
            Connecting,                 // +TryConnect
            HostNotFound,               // Set by EstablishConnection
            CannotConnect,              // API Exception set by EstablishConnection
            LogonAccessDenied,          // API Exception set by EstablishConnection
            Refreshing,                 // +Connect<>TryConnect
            Refreshed,                  // <>set by WalkRefreshQueue
            ConnectionLost,             // Ping
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public EfxTarget()
        {
            _deviceLock = new DeviceLock(this);
            _deviceLock.ReleaseComplete += DeviceLockReleaseComplete;
            _instanceLock = new object();
            _event = new AutoResetEvent(false);
            _refreshQueue = new List<IQueueable>();
            _pollQueue = new List<IQueueable>();
            // Exceptions from WMI queries are mapped to connection states through DefaultHandler.
            _exHandler = DefaultHandler;
            _knownGroups = new List<Group>();
            _thirdParties = new List<ThirdPartyPort>();
            _lockStr = string.Empty;

            KeepAlivePing();
            // InitAsyncWin32 creates the Win32 timer dormant; it first fires after a connection is
            // made.
            InitAsyncWin32();
        } //EfxTarget

        public void Dispose()
        {
            if (_deviceLock != null)
            {
                // Unsubscribed first, so the release below does not reach
                // ReleaseTargetLockComplete.
                _deviceLock.ReleaseComplete -= DeviceLockReleaseComplete;
                _deviceLock.Release(null);
            }
        }

        private object InstanceLock
        {
            get { return _instanceLock; }
        } //InstanceLock

        public EFX.PropertyAccessHandler PropertyAccessor
        {
            get { return _accessHandler; }
            set { _accessHandler = value; }
        } //PropertyAccessor

        /// <summary>
        /// Default exception handler
        /// </summary>
        private void DefaultHandler(Exception ex, string s)
        {
            // A thread abort, which Shutdown can cause, must not change the state.
            if (ex is System.Threading.ThreadAbortException)
                return;

            // Failures while connected mean the connection was lost; before a connection they mean
            // the host could not be reached.
            ConnectionState backState = IsConnectedState ? ConnectionState.ConnectionLost : ConnectionState.CannotConnect;

            if (ex is System.Runtime.InteropServices.COMException)
            {
                // A COM error before a connection is treated as a logon failure, which also feeds
                // the count behind NeededToLogon.
                ChangeState(IsConnectedState ? ConnectionState.ConnectionLost : ConnectionState.LogonAccessDenied);
            }
            else if (ex is ManagementException &&
                     string.Compare(ex.Message.Trim(), "Shutting down", true) == 0)
            {
                // Only this message, trimmed and compared ignoring case, changes the state. Other
                // ManagementExceptions leave the state as it is.
                ChangeState(backState);
            }
            else if (ex is System.IO.IOException)
            {
                ChangeState(backState);
            }
            else if (ex is System.ComponentModel.Win32Exception)
            {
                ChangeState(backState);
            }
            else if (!IsConnectedState &&
                        ex is UnauthorizedAccessException)
            {
                // Access denied while connected is ignored, so one refused call does not end the
                // connected state.
                ChangeState(ConnectionState.LogonAccessDenied);
            }

        } //DefaultHandler

        public EFX.QueryExceptionHandler ExceptionHandler
        {
            get { return _exHandler; }
        } //ExceptionHandler
        /// <summary>
        /// Property to indicate that only limited WMI rights have been granted
        /// </summary>
        public bool LimitedAccessRights
        {
            get { return _accessRights; }
        } //LimitedAccessRights

        private bool TestRights()
        {
            if (!HaveRoot)
                return false;

            // Tested only once per target. _haveTestedRights is set in the finally block and never
            // reset, so later root refreshes reuse the first result.
            if (_haveTestedRights)
                return true;

            try
            {
                try
                {
                    string str;
                    // A ManagementException from this call is taken to mean reduced rights. Any
                    // other exception propagates to the caller, and RefreshCimObjects turns it
                    // into false.
                    Root.EFX_Root_GetCapability(0, out str);
                    _accessRights = false;
                }
                catch (ManagementException)
                {
                    _accessRights = true;
                }
            }
            finally
            {
                _haveTestedRights = true;
            }
            return true;

        } //TestRights

        /// <summary>
        /// Test if limited or busy
        /// </summary>
        public bool IsLimitedOrBusy
        {
            get
            {
                return LimitedAccessRights || Busy;
            }
        } //IsLimitedOrBusy

        /// <summary>
        /// Number of vlans that can be assiciated with this adapter
        /// </summary>
        public ulong HostVlansAvailable
        {
            get
            {
                ulong ret = 0;

                if (MaxVLANsPerHost >= ExistingNetworkAdapters)
                {
                    // Example: a host limit of 64, 10 existing adapters and a per-group limit of
                    // 32 give min(54, 32) = 32. The comparison above keeps the unsigned
                    // subtraction from wrapping when there are more adapters than the limit.
                    ret = Math.Min(MaxVLANsPerHost - ExistingNetworkAdapters, MaxVLANsPerGroup);
                }

                return ret;
            } //HostVlansAvailable
        }

        /// <summary>
        /// Number of teaming groups / VLAN pairs that can be created on this machine
        /// </summary>
        public ulong CreateableGroupsCount
        {
            get
            {
                ulong ret = 0;
                lock (InstanceLock)
                {
                    // 8 groups allowed and 3 known gives 5. The check keeps the unsigned
                    // subtraction from wrapping.
                    if (MaxPortGroups > (ulong)_knownGroups.Count)
                    {
                        ret = MaxPortGroups - (ulong)_knownGroups.Count;
                    }
                }

                return ret;
            } //CreateableGroupsCount
        }

        /// <summary>
        /// Test WMI connection 
        /// </summary>
        private bool TestConnection()
        {
            return true;
        } //TestConnection

        /// <summary>
        /// Ping this target to see if it's alive - disabled for efx engine 5
        /// </summary>
        /// <returns>True if host and EFT both responding</returns>
        public bool Ping()
        {
            return IsFullyConnected;
        } //Ping

        /// <summary>
        /// Test if this a W2k3 based server/workstation 
        /// </summary>
        public bool IsWin2k3
        {
            get
            {
                if (_wmiObj.CimOS == null)
                    return false;
                string[] splitVer = _wmiObj.CimOS.Version.Trim().Split(new char[] { '.' });
                if (splitVer.Length != 3)
                    return false;
                int major;
                if (!int.TryParse(splitVer[0], out major))
                    return false;

                return major == 5;
            } //IsWin2k3
        } //IsWin2k3

        /// <summary>
        /// Determine wether we can use EFX 3.00 commands on this target
        /// </summary>
        private bool SupportsEFX
        {
            get 
            {
                return HaveRoot;
            } //
        } //SupportsEFX

        public bool SupportsAtLeastEFXVersion(int major, int minor, int release, int build)
        {
            int[] ver = EFXVersion();
            return Utilities.IsVersionGreaterEqual(ver, major, minor, release, build);
        } //SupportsAtLeastEFXVersion

        public bool SupportsMinimumEfx
        {
            get
            {
                if (!SupportsEFX)
                    return false;

                return SupportsAtLeastEFXVersion(Const.MinimumVersion[0], Const.MinimumVersion[1], Const.MinimumVersion[2], Const.MinimumVersion[3]);
            } //SupportsMinimumEfx
        } //SupportsMinimumEfx

        /// <summary>
        /// Get the version
        /// </summary>
        public int[] EFXVersion()
        {
            if (!SupportsEFX)
                return new int[4];
            if ((_parsedVer == null) || (_parsedVer.Length == 0) || (_parsedVer[0] == 0))
                _parsedVer = EFXVersion(Root);
            return _parsedVer;
        } //EFXVersion

        /// <summary>
        /// Get the version packed into a uint
        /// </summary>
        public ulong EfxVersionPacked
        {
            get 
            {
                if (!SupportsEFX)
                    return 0;

                ulong packedVer = 0;
                // Reads only the cached _parsedVer. Until EFXVersion() has filled it, the access
                // throws and the result is 0.
                try
                {
                    // Each of the four components takes 16 bits, most significant first:
                    // 3.1.0.1010 packs to 0x00030001000003F2. A negative component or one above
                    // 65535 makes Convert.ToUInt16 throw, and the result is 0.
                    for (int i = 0; i != 4; ++i)
                    {
                        int p = (_parsedVer.Length > i) ? _parsedVer[i] : 0;
                        packedVer <<= 16;  // Need to use to big ints
                        packedVer |= Convert.ToUInt16(p);
                    }
                }
                catch (Exception)
                {
                    packedVer = 0;
                }
                return packedVer;
            } 
        } //EfxVersionPacked

        /// <summary>
        /// Get the build version. Mostly use by EFXGUI.
        /// </summary>
        public int EfxBuildVersion
        {
            get
            {
                int[] ver = EFXVersion();
                if (ver.Length < 4)
                    return 0;
                // Index 3 is the build component, for example 1010 in 3.1.0.1010.
                return ver[0x3];
            }
        } //EfxBuildVersion

        /// <summary>
        /// Get the version of the specified Root
        /// </summary>
        private int[] EFXVersion(EFX_Root root)
        {
            try
            {
                if (null != root)
                {
                    return Utilities.EFXRootVersion(root);
                }
            }
            catch (Exception)
            {
            }
            return new int[4];   // Just return all 0.0.0.0
        } //EFXVersion

        /// <summary>
        /// Returns true if this ver array corresponds to version 0.0.0.0
        /// </summary>
        private bool IsDefaultOrNull(int[] ver)
        {
            if (ver == null)
                return true;
            // Expects at least four elements.
            return (ver[0] == 0) && (ver[1] == 0) && (ver[2] == 0) && (ver[3] == 0);
        }

        /// <summary>
        /// Has the EFX version changed since it was last checked for the current target
        /// </summary>
        public bool EfxVersionHasChanged
        {
            get
            {
                // Clears the cache to force a re-read; the new value stays cached afterwards.
                int[] cache = _parsedVer;
                _parsedVer = null;
                int[] newVer = EFXVersion();
                return AreVersionsUnequal(cache, newVer);
            }
        } //EfxVersionHasChanged

        /// <summary>
        /// Returns true if the specified version arrays differ (ignoring 0.0.0.0)
        /// </summary>
        /// <param name="oldVer"></param>
        /// <param name="newVer"></param>
        /// <returns></returns>
        private bool AreVersionsUnequal(int[] oldVer, int[] newVer)
        {
            // A zero or missing version on either side is never reported as a change, so a first
            // read or a failed read does not look like an upgrade.
            if (IsDefaultOrNull(oldVer) || IsDefaultOrNull(newVer))
                return false;
            return (oldVer[0] != newVer[0] ||
                oldVer[1] != newVer[1] ||
                oldVer[2] != newVer[2] ||
                oldVer[3] != newVer[3]);
        }
        /// <summary>
        /// Get the EFX_Root specific to this target
        /// </summary>
        public EFX_Root EFXRoot
        {
            get { return _wmiObj.Root; }
        } //Root

        /// <summary>
        /// Get the service name so we can set the general access permissions
        /// </summary>
        public string BusDriverServiceName
        {
            get 
            { 
                // Cached once non-empty; an empty name is read again on each access.
                if (_busDriverServiceName.Length > 0)
                    return _busDriverServiceName;

                if (SupportsMinimumEfx && IsWmiConnected)
                {
                    _busDriverServiceName = Root.BusDriverName;
                }
                return _busDriverServiceName;
            }
        } //BusDriverServiceName

        /// <summary>
        /// Maximum number of VLANs one group can have
        /// </summary>
        public ulong MaxVLANsPerGroup
        {
            get
            {
                // Cached only once non-zero. A zero, whether from no root or from the provider, is
                // read again on the next access, each time with a WMI call. The other limit
                // properties below follow the same rule.
                if (_maxVLANsPerGroup > 0)
                    return _maxVLANsPerGroup;

                if (SupportsMinimumEfx && IsWmiConnected)
                {
                    _maxVLANsPerGroup = Root.MaxVlansPerGroup;
                }
                return _maxVLANsPerGroup;
            } //MaxVLANsPerGrou[
        }

        /// <summary>
        /// Maximum number of Ports one group can have
        /// </summary>
        public ulong MaxPortsPerGroup
        {
            get
            {
                if (_maxPortsPerGroup > 0)
                    return _maxPortsPerGroup;

                if (SupportsMinimumEfx && IsWmiConnected)
                {
                    _maxPortsPerGroup = Root.MaxPortsPerGroup;
                }
                return _maxPortsPerGroup;
            } //MaxPortsPerGroup
        }

        /// <summary>
        /// The maximum number of vlans that can be added to this computer
        /// </summary>
        public ulong MaxVLANsPerHost
        {
            get
            {
                if (_maxVLANsPerHost > 0)
                    return _maxVLANsPerHost;

                if (SupportsMinimumEfx && IsWmiConnected)
                {
                    _maxVLANsPerHost = Root.MaxVlansPerHost;
                }
                return _maxVLANsPerHost;
            } //MaxVLANsPerHost
        }

        /// <summary>
        /// The maximum number of ports that can be added to this host
        /// </summary>
        public ulong MaxPortsPerHost
        {
            get
            {
                if (_maxPortsPerHost > 0)
                    return _maxPortsPerHost;

                if (SupportsMinimumEfx && IsWmiConnected)
                {
                    _maxPortsPerHost = Root.MaxPortsPerHost;
                }
                return _maxPortsPerHost;
            } //MaxPortsPerHost
        }

        /// <summary>
        /// The maximum number of teams that can be created on this machine
        /// </summary>
        public ulong MaxPortGroups
        {
            get
            {
                if (_maxPortGroups > 0)
                    return _maxPortGroups;

                if (SupportsMinimumEfx && IsWmiConnected)
                {
                    _maxPortGroups = Root.MaxPortGroups;
                }
                return _maxPortGroups;
            } //MaxPortGroups
        }
        /// <summary>
        /// Does this setup support vlans
        /// </summary>
        public bool EFXSupportsVLANs
        {
            get
            {
                // The _got flag lets a false answer be cached too. Until a connection with the
                // minimum version exists, false is returned without caching. The other flag
                // properties below work the same way.
                if (_gotSupportsVLANs)
                {
                    return _supportsVLANs;
                }
                if (SupportsMinimumEfx && IsWmiConnected)
                {
                    _supportsVLANs = Root.SupportsVlans;
                    _gotSupportsVLANs = true;
                }
                return _supportsVLANs;
            } //EFXSupportsVLANs
        }

        /// <summary>
        /// Does this setup support link aggregation
        /// </summary>
        public bool EFXSupportsLinkAggregation
        {
            get 
            {
                if (_gotSupportsAggregation)
                {
                    return _supportsAggregation;
                }
                if (SupportsMinimumEfx && IsWmiConnected)
                {
                    _supportsAggregation = Root.SupportsLinkAggregation;
                    _gotSupportsAggregation = true;
                }
                return _supportsAggregation;
            } //EFXSupportsLinkAggregation
        } //EFXSupportsLinkAggregation

        /// <summary>
        /// Does this setup support Port groups between Open or Velnedor
        /// </summary>
        public bool EFXSupportsTeams
        {
            get 
            {
                if (_gotSupportsTeams)
                {
                    return _supportsTeams;
                }
                if (SupportsMinimumEfx && IsWmiConnected)
                {
                    _supportsTeams = Root.SupportsPortGroups;
                    _gotSupportsTeams = true;
                }
                return _supportsTeams;
            } //EFXSupportsTeams
        } //EFXSupportsTeams

        /// <summary>
        /// Does this setup support link diagnostics
        /// </summary>
        public bool EFXSupportsDiagnostics
        {
            get 
            {
                if (_gotSupportsDiags)
                {
                    return _supportsDiags;
                }
                if (SupportsMinimumEfx && IsWmiConnected)
                {
                    _supportsDiags = Root.SupportsDiagnostics;
                    _gotSupportsDiags = true;
                }
                return _supportsDiags;
            } //EFXSupportsDiagnostics
        } //EFXSupportsDiagnostics

        /// <summary>
        /// Property to retrieve or set the InUseBySystemSpecialFileFlags
        /// (use SF_IN_USE_NEVER to prevent dynamic rebinding)
        /// </summary>
        public bool InUseBySystemSpecialFileFlags
        {
            get
            {
                if (_gotInUseBySystemSpecialFileFlags)
                {
                    return _inUseBySystemSpecialFileFlags;
                }
                if (SupportsMinimumEfx && IsWmiConnected)
                {
                    _inUseBySystemSpecialFileFlags = Root.SupportsInUseBySystemSpecialFileFlags;
                    _gotInUseBySystemSpecialFileFlags = true;
                }
                return _inUseBySystemSpecialFileFlags;
            } //InUseBySystemSpecialFileFlags
        }

        /// <summary>
        /// Create a teaming group or SFAA group on this wmi instance
        /// </summary>
        public bool CreatePortGroup(EFX_PortGroup.GroupTypeEnum type, out UInt64 groupId)
        {
            if (!IsWmiConnected || !HaveRoot)
            {
                groupId = 0;
                return false;
            }
            UInt32 err;
            try
            {
                // unchecked: a type value that does not fit a byte is cut to its low 8 bits
                // instead of throwing.
                Root.EFX_Root_CreatePortGroup(unchecked((byte)type), out groupId, out err);
            }
            catch (Exception ex)
            {
                ExceptionHandler(ex, null);
                groupId = 0;
                return false;
            }

            if (!EFX.IsError(err))
            {
                // Re-enumerates at once on the calling thread, so the new group is already cached
                // when this returns instead of after the next background cycle. This also walks
                // the poll and refresh queues on this thread.
                lock (_enumGroupsLock)
                {
                    EnumGroups();
                }
            }
            return !EFX.IsError(err); 

            
        } //CreatePortGroup

        /// <summary>
        /// Reset port groups to empty state
        /// Note that we cant RefreshNodes because its called from the longjob thread
        /// </summary>
        public bool ResetGroups()
        {
            if (!IsWmiConnected || !HaveRoot)
            {
                return false;
            } //if
            UInt32 err;
            try 
            {
                Root.EFX_Root_ResetPortGroupState(out err);
            }
            catch (Exception ex)
            {
                ExceptionHandler(ex, null);
                return false;
            }
            return !EFX.IsError(err);           
        } //ResetGroups

        public bool RefreshCimObjects()
        {
            if (!IsWmiConnected)
                return false;

            try
            {
                // The OS and computer-system objects are read before the root, and the OS version
                // properties depend on them. Any exception returns false.
                _wmiObj.CimOS = Utilities.GetOperatingSystem(_CIM, _exHandler);
                _wmiObj.CimComputerSystem =  Utilities.GetComputerSystem(_CIM, _exHandler);
                return RefreshRoot();
            }
            catch
            {
                return false;
            }
        }

        public string Computer
        {
            get 
            {
                try
                {
                    StringBuilder sb = new StringBuilder();
                    // Produces "Caption : Manufacturer Model (Domain)". Any failure, such as no
                    // computer-system object yet, gives an empty string.
                    sb.AppendFormat("{3} : {0} {1} ({2})", _wmiObj.CimComputerSystem.Manufacturer, _wmiObj.CimComputerSystem.Model, _wmiObj.CimComputerSystem.Domain, _wmiObj.CimComputerSystem.Caption);
                    return sb.ToString();
                }
                catch
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Determine what SKU was used for this os. SP1 has introduced Vista N SKUs, so the value 
        /// can change too often.
        /// </summary>
        public OsSku OperatingSystemSKU
        {
            get
            {
                // The SKU is read only for major 6 and above. Values outside the enum pass through
                // the cast unchanged, and a missing OS object throws and gives Undefined.
                if (WindowsMajor < 6)
                    return OsSku.Undefined;

                try
                {
                    return (OsSku)_wmiObj.CimOS.OperatingSystemSKU;
                }
                catch
                {
                    return OsSku.Undefined;
                }
            }
        }

        /// <summary>
        /// Check whether its 2k8 server in server core mode.
        /// </summary>
        /// <returns></returns>
        public bool Is2k8ServerCore
        {
            get 
            {
                OsSku sku = OperatingSystemSKU;
                return (sku == OsSku.DatacenterServerCoreEdition ||
                        sku == OsSku.StandardServerCoreEdition ||
                        sku == OsSku.EnterpriseServerCoreEdition);
            }
        }

        public string TargetOperatingSystem
        {
            get
            {
                if ((_wmiObj == null) || (_wmiObj.CimOS == null) )
                    return string.Empty;

                return _wmiObj.CimOS.Caption + " " + _wmiObj.CimOS.Version + " (" + _wmiObj.CimOS.CSDVersion + ")";
            }
        }

        /// <summary>
        /// Get the major revision numberof windows that accessing this host
        /// </summary>
        private int WindowsMajor
        {
            get
            {
                if ((_wmiObj == null) || (_wmiObj.CimOS == null))
                    return 0;

                // Only a three-part version such as "6.1.7601" is accepted, giving major 6 and
                // minor 1; any other form counts as 0. Unlike IsWin2k3, the string is not trimmed.
                string[] splitVer = _wmiObj.CimOS.Version.Split(new char[] { '.' });
                if (splitVer.Length != 3)
                    return 0;
                int major;
                bool gotIt = int.TryParse(splitVer[0], out major);
                if (!gotIt)
                    return 0;
                return major;
            }
        }

        /// <summary>
        /// Get the minor revision numberof windows that accessing this host
        /// </summary>
        private int WindowsMinor
        {
            get
            {
                if ((_wmiObj == null) || (_wmiObj.CimOS == null))
                    return 0;

                string[] splitVer = _wmiObj.CimOS.Version.Split(new char[] { '.' });
                if (splitVer.Length != 3)
                    return 0;
                int major;
                bool gotIt = int.TryParse(splitVer[1], out major);
                if (!gotIt)
                    return 0;
                return major;
            }
        }

        /// <summary>
        /// Check whether this host is windows XP or windows 2k3.
        /// </summary>
        public bool IsXPOr2k3
        {
            get
            {
                int major = WindowsMajor;
                return (major == 5);
            }
        }

        /// <summary>
        /// Check whether this host is windows vista or windows 2k8.
        /// </summary>
        public bool IsVistaOr2k8
        {
            get
            {
                int major = WindowsMajor;
                int minor = WindowsMinor;
                return (major == 6) && (minor == 0);
            }
        }

        public bool IsWindows7
        {
            get
            {
                int major = WindowsMajor;
                int minor = WindowsMinor;
                return (major == 6) && (minor == 1);
            }
        }

        /// <summary>
        /// Return true when running on Windows 7, Windows 8, or Windows 2012 R1 or R2
        /// </summary>
        public bool IsWindows7OrLater
        {
            get
            {
                int major = WindowsMajor;
                int minor = WindowsMinor;

                // Windows 8, Windows 2012 R1 or R2 OS
                if (major > 6)
                {
                    return true;
                }

                // Windows 7    
                if ((major == 6) && (minor >= 1))
                {
                    return true;
                }

                return false;
            }
        }

        public bool IsWindows8
        {
            get
            {
                int major = WindowsMajor;
                int minor = WindowsMinor;
                return (major == 6) && (minor == 2);
            }
        }

        public bool IsWindows8OrLater
        {
            get
            {
                int major = WindowsMajor;
                int minor = WindowsMinor;

                // Windows 8 Client or Windows 9 Server (2012 R2 Server) OS and above 
                if (major > 6)
                {
                    return true;
                }

                // Windows 8    
                if ((major == 6) && (minor >= 2))
                {
                    return true;
                }

                return false;
            }
        }

        public bool IsWindows81
        {
            get
            {
                int major = WindowsMajor;
                int minor = WindowsMinor;
                return (major == 6) && (minor == 3);
            }
        }

        public bool IsWindows81OrLater
        {
            get
            {
                int major = WindowsMajor;
                int minor = WindowsMinor;

                // Windows 10 OS or 2016 Server OS and above 
                if (major > 6)
                {
                    // For example "10.0.14393" has major 10 and passes here.
                    return true;
                }

                // Windows 8.1 or Windows 2012 R2
                // The Windows 8 client registered as 6.3, whereas the equivalent server registered as 6.2, so we cannot check the minor number.
                if ((major == 6) && (minor >= 3))
                {
                    return true;
                }

                return false;
            }
        }

        /// <summary>
        /// Query WMI for the 'root' node
        /// </summary>
        private bool RefreshRoot()
        {
            if (!IsWmiConnected)
            {
                _wmiObj.Root = null;
            }
            else
            {
                // The root is replaced under InstanceLock, and PropertyAccessor is copied onto
                // each new root object.
                lock (InstanceLock)
                {
                    try
                    {
                        _wmiObj.Root = EFX_Root.GetExactlyOne(_WMI, _exHandler);
                        if (_wmiObj.Root != null)
                        {
                            _wmiObj.Root.PropertyAccessor = PropertyAccessor;
                        }
                    }
                    catch (Exception ex)
                    {
                        ExceptionHandler(ex, null);
                        _wmiObj.Root = null;
                    }
                }
            }

            ResetRootCache();

            TestRights();

            // Without a root, SupportsEFX is false and the capability properties fall back to 0 or
            // false.
            return (null != Root);
        } //RefreshRoot

        /// <summary>
        /// Test for a non-null _root member
        /// </summary>
        private bool HaveRoot
        {
            get { return (_wmiObj.Root != null); }
        } //HaveRoot

        /// <summary>
        /// Access the _root member
        /// </summary>
        private EFX_Root Root
        {
            get { return _wmiObj.Root; }
        } //Root

        /// <summary>
        /// Reset the cached info stored on the EFX_Root object
        /// </summary>
        private void ResetRootCache()
        {
        } //ResetRootCache

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(_hostName))
                return _hostName;
            return "<host not set>";
        } //ToString

        /// <summary>
        /// Test busy flag
        /// </summary>
        public bool Busy
        {
            // Also true while DeviceLock holds any lock, so setting false does not clear Busy
            // during a held lock.
            get { return _busy || _deviceLock.HaveLocks; }
            set { _busy = value; }
        } //Busy

        /// <summary>
        /// State property
        /// </summary>
        public ConnectionState State
        {
            get { return (ConnectionState)_state; }
        } //State

        /// <summary>
        /// Called by SetState to change the state and fire a ConnectionStateChange event.
        /// </summary>
        /// <param name="newState"></param>
        protected void ChangeState(ConnectionState newState)
        {
            ChangeState((int)newState);
        } //ChangeState

        protected void ChangeState(int newState)
        {
            // Interlocked.Exchange reads the old state and writes the new one atomically. Each
            // transition is therefore reported once, and nothing is raised when the state is
            // unchanged.
            int old = Interlocked.Exchange(ref _state, newState);
            if (old != newState)
            {
                // Counted once per entry into LogonAccessDenied; NeededToLogon is true after the
                // first.
                if (newState == (int)ConnectionState.LogonAccessDenied)
                {
                    _accessDeniedCount++;
                }
                // Raised on the calling thread. That is often the background refresh thread or a
                // connection worker, so handlers that touch UI must marshal.
                if (StateChangedEvent != null)
                {
                    StateChangedEvent(this, State);
                }
            }
        } //ChangeState

        /// <summary>
        /// Test if logon was required for this wmi connection
        /// </summary>
        public bool NeededToLogon
        {
            get { return _accessDeniedCount > 0; }
        } //NeededToLogon

        /// <summary>
        /// Test whether its possible to connect
        /// </summary>
        public bool IsConnectable
        {
            get
            {
                // ConnectionLost counts as connectable. IsConnectableAndNotReconnecting differs
                // only in leaving it out, and TryConnect uses that difference to decide whether to
                // show Connecting.
                return (State == ConnectionState.Unknown ||
                        State == ConnectionState.CannotConnect ||
                        State == ConnectionState.ConnectionLost ||
                        State == ConnectionState.HostNotFound ||
                        State == ConnectionState.LogonAccessDenied);
            }
        } //IsConnectable

        public bool IsConnectableAndNotReconnecting
        {
            get
            {
                return (State == ConnectionState.Unknown ||
                        State == ConnectionState.CannotConnect ||
                        State == ConnectionState.HostNotFound ||
                        State == ConnectionState.LogonAccessDenied);
            }
        } //IsConnectableAndNotReconnecting

            /// <summary>
            /// Test if this host is ready to accept user requests 
            /// </summary>
            bool IsReconnectable
            {
                get 
                {
                    return (State == ConnectionState.Unknown ||
                            State == ConnectionState.CannotConnect ||
                            State == ConnectionState.ConnectionLost ||
                            State == ConnectionState.HostNotFound);
                } //IsReconnectable
            } //IsReconnectable

            /// <summary>
            /// Overload to default host if null
            /// </summary>
            public bool Connect()
            {
                return Connect(_hostName, string.Empty, string.Empty, (SecureString)null);
            } //Connect

            /// <summary>
            /// Overload to default host if null
            /// </summary>
            public bool Connect(string hostName)
            {
                return Connect(hostName, string.Empty, string.Empty, (SecureString)null);
            } //Connect

            public bool Connect(string hostName, string domain, string userName, string password)
            {
                SecureString sp = null;
                if (password != null)
                {
                    // A null password means no credentials. Any other string, even an empty one,
                    // is copied into a SecureString that is then made read-only.
                    sp = new SecureString();
                    for (int i = 0; i < password.Length; i++)
                    {
                        sp.AppendChar(password[i]);
                    }
                    sp.MakeReadOnly();
                }

                return Connect(hostName, domain, userName, sp);
            } //Connect

            /// <summary>
            /// Connect to the specified host with optional logon credentials
            /// </summary>
            /// <param name="hostName"></param>
            /// <param name="domain"></param>
            /// <param name="userName"></param>
            /// <param name="password"></param>
            /// <returns>True if connection and symbiont detected</returns>
            public bool Connect(string hostName, string domain, string userName, SecureString password)
            {
                // Returns true without doing anything while Connecting, Refreshing or Refreshed.
                // Otherwise the result is false, and the outcome arrives later through
                // StateChangedEvent and ConnectionEvent.
                if (!IsConnectable)
                {
                    return true;
                }
                _hostName = (hostName == null) ? string.Empty : hostName;
                _userName = userName;
                _domain = domain;
                // Kept for later reconnects and for CreateSharedMemory. Connect() and
                // Connect(hostName) pass empty user and domain and a null password, which replaces
                // any stored credentials.
                _sPwd = password;

                // Move this out of the GUI thread because its slow.
                System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();
                worker.DoWork += new System.ComponentModel.DoWorkEventHandler(worker_DoWork);
                worker.RunWorkerAsync();

                return false;
            } //Connect

            private void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
            {
                TryConnect();

                if (IsWmiConnected)
                {
                    // The background thread starts only after a successful connection.
                    StartThread();
                }
            }

            private void ClearConnection()
            {
                _WMI = null;
                _CIM = null;
            } //ClearConnection

            /// <summary>
            /// Attempt to establish a full WMI connection
            /// </summary>
            /// <returns>Success/Failure</returns>
            private bool TryConnect()
            {
                if (!IsConnectable)
                    return false;

                ClearConnection();
                bool succeeded = false;
                try
                {
                    
                    // Connecting is shown only when not reconnecting. After ConnectionLost the
                    // state stays put until the attempt ends.
                    if (IsConnectableAndNotReconnecting)
                    {
                        ChangeState(ConnectionState.Connecting);
                    }
                    // root\wmi is tried first, and root\cimv2 only if that scope was created.
                    // IsWmiConnected requires both to be connected.
                    _WMI = EstablishConnection("\\root\\wmi");
                    if (_WMI != null)
                    {
                        _CIM = EstablishConnection("\\root\\cimv2");
                    }

                    if (IsWmiConnected)
                    {
                        // ConnectionEvent fires before the state becomes Refreshing. The Win32
                        // adapter query is started before the CIM reads, so its snapshot can
                        // arrive while Build waits for it.
                        NotifyConnection();
                        ChangeState(ConnectionState.Refreshing);

                        InitiateWin32Refresh();
                        RefreshCimObjects();
                    }
                    else
                    {
                        ClearConnection();
                    }
                    // Succeeds only in Refreshing or Refreshed. On an exception, DefaultHandler
                    // maps the failure to a state.
                    succeeded = IsConnectedState;
                }
                catch (Exception ex)
                {
                    ClearConnection();
                    DefaultHandler(ex, "TryConnect");
                    succeeded = false;
                }
                return succeeded;
            } //TryConnect

            private void NotifyConnection()
            {
                if (null != ConnectionEvent)
                {
                    ConnectionEvent(this);
                }
            } //NotifyConnection

            /// <summary>
            /// Get the logon password as a plain string
            /// </summary>
            /// <returns></returns>
            private string GetPwdString()
            {
                // Null means no credentials were given; CreateSharedMemory returns null in that
                // case.
                if (_sPwd == null)
                    return null;

                IntPtr sptr = IntPtr.Zero;
                string pwd = string.Empty;
                try
                {
                    // The BSTR holds the plain text in unmanaged memory, and ZeroFreeBSTR wipes it
                    // before freeing.
                    sptr = System.Runtime.InteropServices.Marshal.SecureStringToBSTR(_sPwd);
                    pwd = Marshal.PtrToStringBSTR(sptr);
                }
                finally
                {
                    if (sptr != IntPtr.Zero)
                        Marshal.ZeroFreeBSTR(sptr);
                }

                return pwd;
            }
            /// <summary>
            /// Create memory structure with credentials for tcServiceHost service
            /// </summary>
            /// <returns>SharedMemory memory structure if logon credentioals specified, null otherwise</returns>
            public SharedMemory CreateSharedMemory()
            {
                string pwd = GetPwdString();
                if (pwd == null)
                {
                    return null;
                }

                string userId = _domain + "\\" + _userName;
                return new SharedMemory(ref userId, ref pwd);
            } //CreateSharedMemory

            /// <summary>
            /// Establish a WMI connection to the specified target
            /// </summary>
            /// <param name="space"></param>
            private ManagementScope EstablishConnection(string space)
            {
                ConnectionOptions options = new ConnectionOptions();
                // Each connection attempt may block for up to 45 s.
                options.Timeout = new TimeSpan(0, 0, 45);

                ManagementScope scope;
                if (_hostName.Length == 0)
                {
                    // A local connection uses no credentials and no impersonation, because WMI
                    // rejects user credentials on local connections.
                    scope = new ManagementScope(space);
                }
                else
                {
                    try
                    {
                        System.Net.Dns.GetHostEntry(_hostName);
                    }
                    catch (System.Net.Sockets.SocketException)
                    {
                        // A name that does not resolve is a host that cannot be found.
                        ChangeState(ConnectionState.HostNotFound);
                        return null;
                    }
                    options.Impersonation = System.Management.ImpersonationLevel.Impersonate;

                    if (_userName.Length > 0)
                    {
                        if (_domain.Length > 0)
                        {
                            options.Username = _userName;
                            // GetPwdString returns a new plain-text copy each time;
                            // ConnectionOptions takes the password as a string.
                            options.Password = GetPwdString();
                            options.Authority = "NTLMDOMAIN:" + _domain;
                            options.Authentication = AuthenticationLevel.Call;
                        }
                        else
                        {
                            options.Username = _userName;
                            options.Password = GetPwdString();
                            options.Authority = "NTLMDOMAIN:" + _domain;
                            options.Authentication = AuthenticationLevel.Call;
                        }
                    }

                    // The remote path has the form \\host\root\wmi when space is \root\wmi.
                    scope = new ManagementScope("\\\\" + _hostName + space, options);
                }

                // Connect throws on failures such as access denied or RPC errors, and TryConnect
                // catches those. CannotConnect is set here only when Connect returns without a
                // connection, and never over ConnectionLost.
                scope.Connect();
                if (!scope.IsConnected)
                {
                    if (State != ConnectionState.ConnectionLost)
                    {
                        ChangeState(ConnectionState.CannotConnect);
                    }
                }
                return scope;
            } //EstablishConnection

            /// <summary>
            /// Gets a handle to the active WMI connection to this host
            /// </summary>
            public ManagementScope WMIConnection
            {
                get { return _WMI; }
            } //WMIConnection

            /// <summary>
            /// Gets a handle to the active WMI connection to this host
            /// </summary>
            public ManagementScope CIMConnection
            {
                get { return _CIM; }
            } //CIMConnection

            public string HostName { get { return _hostName; } }
            public string Domain { get { return _domain; } }
            public bool IsWmiConnected { get { return ((_WMI != null) && (_CIM != null) && _WMI.IsConnected && _CIM.IsConnected); } }

            /// <summary>
            /// Is the host connection active
            /// </summary>
            private bool IsFullyConnected
            {
                get
                {
                    bool ret = (TestConnection() && IsWmiConnected);

                    // Reading this property, and so calling Ping, has a side effect: a dropped
                    // scope moves the state to ConnectionLost.
                    if (!ret)
                        ChangeState(ConnectionState.ConnectionLost);

                    return ret;
                } //IsFullyConnected
            } //IsFullyConnected

            /// <summary>
            /// Check if the currect <see cref="ConnectionState"/> should be treated as 'connected'
            /// </summary>
            public bool IsConnectedState
            {
                get { return CheckConnectedState(State); }
            } //IsConnectedState

            /// <summary>
            /// Check if a <see cref="ConnectionState"/> should be treated as 'connected'
            /// </summary>
            /// <param name="state"></param>
            /// <returns></returns>
            private bool CheckConnectedState(ConnectionState state)
            {
                return (state == ConnectionState.Refreshing || state == ConnectionState.Refreshed);
            } //CheckConnectedState

            /// <summary>
            /// Check if the EFX system is in a consistent state
            /// </summary>
            public bool IsConsistent
            {
                get
                {
                    return (State == ConnectionState.Refreshed);
                }
            } //IsConsistent

            /// <summary>
            /// Test whether this target is on the LAN
            /// </summary>
            public bool IsLocal
            {
                get
                {
                    return string.IsNullOrEmpty(_hostName);
                } //IsLocal
            } //IsLocal

            /// <summary>
            /// Determine whether we can use EFX 2.20 target locksing commands on this target
            /// </summary>
            private bool SupportsTargetLock
            {
                get
                {
                    int[] ver = EFXVersion();
                    // True from 2.3.18 on: 2.3.17 is false, while 2.3.18, 2.4.0 and 3.0.0 are
                    // true.
                    return ver[0] >= 3 || (ver[0] == 2 && ver[1] > 3) || (ver[0] == 2 && ver[1] == 3 && ver[2] >= 18);
                } //SupportsTargetLock

            } //SupportsTargetLock

            /// <summary>
            /// Determine whether we can use EFX Cable diag commands.
            /// </summary>
            public bool SupportsCableDiags
            {
                get
                {
                    int[] ver = EFXVersion();
                    // Only the build component is compared, whatever the major and minor:
                    // 2.0.0.1010 passes, 3.1.0.1009 does not.
                    return ver[3] >= 1010;
                }
            }

            /// <summary>
            /// Request a lock on the root object
            /// </summary>
            /// <param name="force">Force the lock if possible</param>
            /// <returns></returns>
            private bool SetLock(bool force)
            {
                if (!HaveRoot || !IsWmiConnected || !IsConnectedState)
                {
                    return false;
                }

                // Providers before 2.3.18 have no lock methods, so locking succeeds trivially.
                if (!SupportsTargetLock)
                {
                    return true;
                }

                UInt32 err;
                bool lockoutcome = false;
                try
                {
                    Root.EFX_Root_SetLockString(force, _lockStr, out lockoutcome, out err);
                }
                catch (Exception ex)
                {
                    ExceptionHandler(ex, null);
                    return false;
                }
                // When the lock was not granted, the root is re-read so LockString and the
                // timestamps show the current owner.
                if (!lockoutcome)
                    Root.Refresh();

                // A provider error overrides lockoutcome and gives false.
                if (!EFX.IsError(err))
                {
                    return lockoutcome;
                }
                else
                {
                    return false;
                }
            } //SetLock

            /// <summary>
            /// Refresh the lock - needs to be performed periodically to keep the lock alive
            /// </summary>
            /// <returns></returns>
            public bool RefreshLock()
            {
                // A forced rewrite of the current _lockStr. With an empty _lockStr this writes the
                // same value that UnlockHost writes to release.
                return SetLock(true);
            } //RefreshLock

            /// <summary>
            /// Utility function to split the host lock strings
            /// </summary>
            /// <param name="str"></param>
            /// <returns></returns>
            static string[] SplitLockString(string str)
            {
                return str.Split(new char[] { '#' });
            } //SplitLockString

            /// <summary>
            /// Split lock string into its three components
            /// </summary>
            public string[] TargetLockElements
            {
                get
                {
                    if (!HaveRoot || !SupportsTargetLock || !IsWmiConnected || !IsConnectedState)
                        return new string[0];
                    // The root is refreshed first so the elements reflect the host's current lock
                    // rather than a cached one.
                    Root.Refresh();
                    if (!HaveRoot || string.IsNullOrEmpty(Root.LockString))
                        return new string[] { };
                    string[] ret = SplitLockString(Root.LockString);
                    if (ret.Length != NumLockStrTokens)
                        return new string[] { };
                    return ret;
                } //TargetLockElements
            } //TargetLockElements

            /// <summary>
            /// Get the current timestamp of the lock in seconds
            /// </summary>
            long TargetLockTimeSeconds
            {
                get
                {
                    if (!HaveRoot || !SupportsTargetLock || !IsWmiConnected || !IsConnectedState)
                        return 0;
                    // Both timestamps are in 100 ns ticks, so dividing the difference by
                    // 10,000,000 gives seconds: 1,200,000,000 ticks is 120 s.
                    return ((long)(Root.CurrentTimeStamp - Root.LockTimeStamp) / Const.Tps);  // Ticks ie 100ns intervals. (Given in weird ticks from 1900 or something like that)
                } //TargetLockTimeSeconds
            } //TargetLockTimeSeconds

            /// <summary>
            /// Get the current lock timeout period in seconds
            /// </summary>
            public long LockTimeoutSeconds
            {
                get
                {
                    // Falls back to 120 s when locking is unavailable or the provider reports a
                    // zero period.
                    if ((_wmiObj == null) || !HaveRoot || !SupportsTargetLock || Root.LockTimeoutPeriod == 0 || !IsConnectedState)
                                       return 120;
                    return (long)(Root.LockTimeoutPeriod / Const.Tps);  // Ticks ie 100ns intervals.
                } //LockTimeoutSeconds
            } //LockTimeoutSeconds

            /// <summary>
            /// Get host lock timeout state
            /// </summary>
            public bool HasTargetLockTimedOut
            {
                get
                {
                    if (!HaveRoot || !SupportsTargetLock || !IsConnectedState)
                        return false;
                    // Strictly greater: at exactly the timeout the lock has not yet timed out.
                    return TargetLockTimeSeconds > LockTimeoutSeconds;
                }
            } //HasTargetLockTimedOut

            /// <summary>
            /// Re-tokenise the lock string
            /// </summary>
            public string[] LockOwner
            {
                get
                {
                    string[] lockElements = LockString.Split(new char[] { '#' });
                    if (lockElements.Length != NumLockStrTokens)
                        return new string[] {string.Empty, string.Empty, string.Empty, string.Empty};
                    return lockElements;
                } //LockOwner
            } //LockOwner

            /// <summary>
            /// Get raw lock string
            /// </summary>
            public string LockString
            {
                get
                {
                    if (_wmiObj == null || !HaveRoot || !SupportsTargetLock || !IsConnectedState)
                        return string.Empty;
                    return Root.LockString;
                } //LockString
            } //LockString

            /// <summary>
            /// Attempt to lock the host for our exclusive use
            /// </summary>
            /// <returns>Success</returns>
            public bool LockHost(bool force, string task)
            {
                if (task == null)
                {
                    throw new ArgumentNullException("task");
                }

                // When the provider cannot lock, this succeeds without setting _lockHeld, so
                // UnlockTargetCond later has nothing to release.
                if (!SupportsTargetLock)    // In which case we succeeed trivially
                {
                    return true;
                }

                // Not re-entrant. A second LockHost while this instance holds the lock fails
                // instead of replacing the lock string.
                if (_lockHeld)
                {
                    return false;
                }

                if (!HaveRoot || !IsWmiConnected || !IsConnectedState)
                {
                    return false;
                }

                Random random;
                DateTime now = DateTime.Now;
                // Seeded from the clock so lock strings from the same user and machine differ in
                // their third field. The seed is the tick count divided by 100, reduced below
                // int.MaxValue.
                random = new Random((int)((now.Ticks / 100) % MaxTimeout));    // Possibly we were locking a bit too frequently such that different tasks got the same seed??
                // Format is user#machine#random#task, split on '#' into NumLockStrTokens fields. A
                // task containing '#' produces more than four fields, and the parsers then treat
                // the string as unreadable. The user is the connection user name when one was
                // given, otherwise the local account name.
                _lockStr =
                System.String.Format("{0}#{1}#{2}#{3}",
                                    (_userName.Length == 0) ? Environment.UserName : _userName,
                                    System.Environment.MachineName,
                                    random.Next(0, MaxTimeout),
                                    task);

                // force overwrites a lock held by another owner, where the provider allows it.
                _lockHeld = SetLock(force);
                return _lockHeld;
            } //LockHost

            /// <summary>
            /// Attempt to unlock the host (if we own it !)
            /// </summary>
            /// <returns>Success</returns>
            public bool UnlockHost()
            {
                // Without lock support or a connection, the lock counts as released locally and
                // nothing is sent to the host.
                if (!SupportsTargetLock || !IsWmiConnected || !IsConnectedState)
                {
                    _lockHeld = false;
                    return true;    // We release trivially
                }

                if (!HaveRoot)
                    return false;

                Root.Refresh();

                if (!HaveRoot)
                    return false;

                // Local ownership is dropped before the comparison, so this instance stops
                // treating itself as the holder even when another owner has taken over.
                _lockHeld = false;

                // Only the exact string written by LockHost, random field included, can release
                // the lock. If the string differs, another owner holds it and nothing is written.
                if (_lockStr.CompareTo(Root.LockString) != 0)
                {
                    _lockStr = string.Empty;
                    return false;
                }

                _lockStr = string.Empty;
                // Releasing means writing an empty lock string with force.
                SetLock(true);
                return true;
            } //UnlockHost


            /// <summary>
            /// Unlock if we have a host lock
            /// </summary>
            /// <returns>Success</returns>
            private bool UnlockTargetCond()
            {
                // Releases only a lock taken through LockHost. Locks taken through GetTargetLock
                // belong to DeviceLock.
                return _lockHeld ? UnlockHost() : false;
            }

            /// <summary>
            /// Test if the host lock needs refreshing timet the timeout period is less than a 6th of 
            /// the timeout period.
            /// </summary>
            public bool RefreshRequired
            {
                get
                {
                    if (_wmiObj == null || !HaveRoot || !IsWmiConnected || !IsConnectedState)
                        return false;
                    Root.Refresh();
                    // With a 120 s timeout, 120 / 6 = 20 in integer division, so a refresh is
                    // required once more than 20 s have passed since the lock timestamp. Each read
                    // of this property calls Root.Refresh(), a WMI round trip.
                    return (_lockHeld && TargetLockTimeSeconds > LockTimeoutSeconds / _refreshRequiredDivisor);
                } //RefreshRequired
            } //RefreshRequired

            /// <summary>
            /// Static utility function to split the owner string into its three fields
            /// </summary>
            /// <param name="owner"></param>
            /// <returns></returns>
            public static string LockUserName(string owner)
            {
                string[] lockElements = SplitLockString(owner);
                if (lockElements.Length != NumLockStrTokens)
                    return string.Empty;
                return lockElements[0];
            } //LockUserName

            public static string LockHostName(string owner)
            {
                string[] lockElements = SplitLockString(owner);
                if (lockElements.Length != NumLockStrTokens)
                    return string.Empty;
                return lockElements[1];
            } //LockHostName

            public static string LockDomainId(string owner)
            {
                string[] lockElements = SplitLockString(owner);
                if (lockElements.Length != NumLockStrTokens)
                    return string.Empty;
                // Returns the third field, which LockHost fills with its random number.
                return lockElements[2];
            } //LockDomainId

            public static string LockTask(string owner)
            {
                string[] lockElements = SplitLockString(owner);
                if (lockElements.Length != NumLockStrTokens)
                    return string.Empty;
                return lockElements[3];
            } //LockTask

            /// <summary>
            /// Add an Item to the non-blocking queue for refreshing
            /// and to the polling queue for polling
            /// </summary>
            private void RefreshEnqueue(IQueueable item)
            {
                lock (_refreshQueue)
                {
                    RefreshEnqueueLocked(item);
                }
            } //RefreshEnqueue

            private void RefreshEnqueueLocked(IQueueable item)
            {
                if (!_refreshQueue.Contains(item))
                {
                    _refreshQueue.Add(item);
                }
            }
            /// <summary>
            /// Add an Item to the polling queue for polling
            /// </summary>
            /// <param name="item"></param>
            public void PollEnqueue(IQueueable item)
            {
                lock (_pollQueue)
                {
                    if (!_pollQueue.Contains(item))
                    {
                        _pollQueue.Add(item);
                    }
                }
            } //PollEnqueue

            /// <summary>
            /// Remove the specified item from the background refresh or polling queue
            /// </summary>
            public void Dequeue(IQueueable item)
            {
                IQueueable del = null;
                // Loops until the item has been removed from one of the two queues. While a walk
                // holds the item in its private detached list, it is in neither queue, so this
                // spins until the walk puts it back. The two locks are taken one after the other
                // and never nested, so the lock order used by WalkPollQueue is not involved.
                do
                {
                    lock (_refreshQueue)
                    {
                        if (_refreshQueue.Contains(item))
                        {
                            del = item;
                            _refreshQueue.Remove(item);
                        }
                    }

                    if (del == null)
                    {
                        lock (_pollQueue)
                        {
                            if (_pollQueue.Contains(item))
                            {
                                del = item;
                                _pollQueue.Remove(item);
                            }
                        }

                    }
                } while (del == null);
            } //Dequeue

            /// <summary>
            /// Clear all items from the poll and refresh queues
            /// </summary>
            public void Clear()
            {
                // The thread must be parked before the queues are emptied; otherwise a walk could
                // put detached items back into the cleared lists. This spins until the thread
                // acknowledges the suspension.
                SuspendBackground();
                while (!Suspended)
                {
                    Thread.Sleep(0);
                }
                lock (_refreshQueue)
                {
                    _refreshQueue.Clear();
                }
                lock (_pollQueue)
                {
                    _pollQueue.Clear();
                }
                _knownGroups.Clear();
                _thirdParties.Clear();

                ResumeBackground();
            } //Clear

            /// <summary>
            /// Run all elements of the background queue
            /// </summary>
            private void WalkRefreshQueue()
            {
                if (_shutdown)
                    return;
                List<IQueueable> tmpQueue = new List<IQueueable>();
                List<IQueueable> curQueue;
                // The queue is detached under the lock and walked outside it. item.Refresh() may
                // take a WMI round trip, and this way it never blocks RefreshEnqueue or
                // WalkPollQueue.
                lock (_refreshQueue)
                {
                    curQueue = _refreshQueue;
                    _refreshQueue = tmpQueue;
                }
                while (curQueue.Count > 0)
                {
                    IQueueable item = curQueue[0];
                    curQueue.RemoveAt(0);
                    item.Refresh();
                    _itemsRefreshed += 1;
                    // After a refresh the item goes back to polling. _itemsRefreshed is what
                    // NotifyRefresh checks before it raises RefreshedEvent.
                    PollEnqueue(item);    // Pass item back to poll queue
                }
            } //WalkRefreshQueue

            /// <summary>
            /// Run all elements of the polling queue
            /// </summary>
            private void WalkPollQueue()
            {
                if (_shutdown)
                    return;
                List<IQueueable> tmpQueue = new List<IQueueable>();
                List<IQueueable> curQueue;
                // Lock order is _refreshQueue, then _pollQueue. Any code that takes both must take
                // them in this order. The refresh lock is held for the whole walk, so items whose
                // Poll() reports a change can go straight into the refresh queue through
                // RefreshEnqueueLocked without locking again.
                lock (_refreshQueue)
                {
                    lock (_pollQueue)
                    {
                        // A fresh list replaces the poll queue, so PollEnqueue below fills the new
                        // list while this loop drains the detached one. Monitors are reentrant, so
                        // relocking _pollQueue there is allowed. Each item is polled at most once
                        // per walk.
                        curQueue = _pollQueue;
                        _pollQueue = tmpQueue;
                    }
                    while (curQueue.Count > 0)
                    {
                        IQueueable item = curQueue[0];
                        curQueue.RemoveAt(0);
                        // When Poll() returns true the item moves to the refresh queue; otherwise
                        // it waits for the next poll. Either way it ends up in exactly one queue.
                        if (item.Poll())
                        RefreshEnqueueLocked(item);
                        else
                            PollEnqueue(item);
                    }
                }
            } //WalkPollQueue

            /// <summary>
            /// Gets/Sets a flag indicating whether the refresh thread should refresh
            /// and enumerate at short intervals (5s) or longer intervals 
            /// (defaults to refresh=10s, enumerate=60s)
            /// </summary>
            public bool FastRefresh
            {
                get { return _refreshPeriodSecs == 5; }
                // 5 s when fast, 10 s otherwise. The getter compares against 5, which matches
                // FastRefreshTimeSecs.
                set { _refreshPeriodSecs = value ? FastRefreshTimeSecs : DefaultRefreshTimeSecs; }
            } //FastRefresh

            /// <summary>
            /// Gets the rate at which the refresh thread refreshes
            /// </summary>
            public int RefreshPeriodSecs { get { return _refreshPeriodSecs; } }

            /// <summary>
            /// Start the internal thread for polling and refreshing lists of objects
            /// </summary>
            private void StartThread()
            {
                // At most one background thread per target, and none after shutdown.
                if (!(_shutdown || _thread != null))
                {
                    _thread = new Thread(new ThreadStart(ThreadProc));
                    _thread.Start();
                }

            } //StartThread

            /// <summary>
            /// Flag to indicate that the application is shutting down
            /// </summary>
            public bool Shutdown
            {
                get { return _shutdown; }
                set
                {
                    // One-way. Once set it cannot be reset, and assigning false is ignored.
                    if (_shutdown == true || value == false)
                    {
                        return;
                    }

                    _shutdown = true;
                    // The Win32 timer is stopped first so no new async queries start while the
                    // thread winds down.
                    TerminateAsyncWin32();
                    if (null != _thread)
                    {
                        // Wakes the thread from its wait so it sees _shutdown at once rather than
                        // after the timeout.
                        _event.Set();
                        try
                        {
                            _thread.Join(2000);
                        }
                        catch (Exception)
                        {
                            _thread.Abort();
                        }
                        finally
                        {
                            // The LockHost lock is released after the wait for the thread,
                            // whatever the outcome of the join.
                            UnlockTargetCond();
                        }

                    }
                } //set
            } //Shutdown

            /// <summary>
            /// Awake the background refresh thread to update changes
            /// </summary>
            public void PollNow()
            {
                _event.Set();
            }

            /// <summary>
            /// Set the display state to Refreshing - called when a rebuild should be
            /// proceeded by a full refresh.
            /// </summary>
            public void BeginRefresh()
            {
                ChangeState(ConnectionState.Refreshing);
            }

            public bool Rebuild()
            {
                // Refused before the thread exists, or while any build state other than None is
                // pending. NotifyRefresh returns the state to None at the end of each cycle that
                // runs.
                if (_thread == null || _buildState != BuildState.None)
                {
                    return false;
                }

                _buildState = BuildState.RebuildRequested;
                RefreshNow();
                return true;
            }

            public bool BeginRebuild()
            {
                // MaxTimeout is taken as seconds here (about 68 years), so this waits until the
                // thread has actually parked. Suspending first keeps the rebuild from starting
                // before the state and caches below are reset.
                if (!SuspendBackground(MaxTimeout))
                {
                    return false;
                }

                // Rebuild() refuses before the thread exists or while a build is pending. The
                // suspension taken above is undone before returning.
                if (!Rebuild())
                {
                    ResumeBackground();
                    return false;
                }

                Busy = true;
                // Refreshing must be set before resuming, because RefreshNodes runs Build only in
                // that state.
                BeginRefresh();
                // Clear adds a second suspension, taking the count to 2 and back to 1. Suspended
                // is already true, so its wait ends at once.
                Clear();
                // This last resume brings the count to 0, and the thread then handles the
                // requested rebuild.
                ResumeBackground();

                return true;
            }

            /// <summary>
            /// Awake the background refresh thread to perform a refresh immediately
            /// </summary>
            public void RefreshNow()
            {
                _event.Set();
            } //RefreshNow

            /// <summary>
            /// Begin background refresh of each of the known groups
            /// </summary>
            private void BeginRefreshAllGroups()
            {
                List<Group> groups;
                lock (InstanceLock)
                {
                    groups = new List<Group>(_knownGroups);
                }
                foreach (Group group in groups)
                {
                    if (_shutdown)
                    {
                        break;
                    }
                    group.RefreshNow(false);
                }
                // Wakes the background thread once every group has been asked to refresh. The loop
                // stops early on shutdown.
                RefreshNow();
            }

            /// <summary>
            /// Refresh the specified object BEFORE returning
            /// </summary>
            public void RefreshGroupBlocking(Group group, bool notify)
            {
                // Runs on the calling thread, outside the queues. RefreshedEvent is raised only
                // when notify is set and the state is Refreshing or Refreshed.
                group.Refresh();
                if (notify)
                {
                    OnRefreshed();
                }
            }

            /// <summary>
            /// Test whether a rebuild has completed (but not posted Refreshed status)
            /// </summary>
            public bool Rebuilt
            {
                get { return _buildState == BuildState.Rebuilt; }
            }

            /// <summary>
            /// Test whether a rebuild has occured
            /// </summary>
            public bool Rebuilding
            {
                get { return (_buildState == BuildState.Rebuilding || _buildState == BuildState.RebuildRequested); }
            }

            public void SuspendBackground()
            {
                // Suspension is counted. Each call needs a matching ResumeBackground, and the
                // thread runs again only when the count is back to zero.
                Interlocked.Increment(ref _suspendBackground);
            }

            public bool SuspendBackground(int timeout)
            {
                // timeout is in seconds; progress is checked every 100 ms.
                DateTime end = DateTime.Now.Add(new TimeSpan(0, 0, timeout));
                SuspendBackground();
                while (!Suspended && (end > DateTime.Now))
                {
                    System.Threading.Thread.Sleep(100);
                }
                if (!Suspended)
                {
                    // On timeout, only this call's own increment is undone; other suspenders keep
                    // theirs.
                    ResumeBackground();
                    return false;
                }
                return true;
            }

            public void ResumeBackground()
            {
                int refCount = Interlocked.Decrement(ref _suspendBackground);
            }

            public bool IsRunning
            {
                get { return _suspendBackground == 0; }
            }

            public bool IsSuspended
            {
                get { return _suspendBackground > 0; }
            }

            private bool RequireSuspension
            {
                get { return _suspendBackground != 0; }
            }

            /// <summary>
            /// Suspended is the thread's acknowledgement and IsSuspended only the request. The two
            /// differ until the thread reaches its next wait.
            /// </summary>
            public bool Suspended
            {
                get { return _suspended; }

            }

            public delegate void EfxTargetEventHandler(EfxTarget sender);
            public event EfxTargetEventHandler SuspendEvent;
            public event EfxTargetEventHandler RefreshedEvent;

            private void HandleQueues()
            {
                _itemsRefreshed = 0;
                // Polling runs before refreshing, so an item whose Poll() reports a change is
                // refreshed in the same cycle rather than one wait later.
                WalkPollQueue();
                WalkRefreshQueue();
            }

            /// <summary>
            /// Notify listeners
            /// </summary>
            private void NotifyRefresh()
            {
                if (_shutdown)
                    return;

                // RefreshedEvent is raised only when at least one item was refreshed in this cycle
                // or a build just finished, and only while in Refreshing or Refreshed.
                if (_itemsRefreshed > 0 || _buildState == BuildState.Rebuilt)
                {
                    if (State == ConnectionState.Refreshing || State == ConnectionState.Refreshed)
                    {
                        if (RefreshedEvent != null)
                        {
                            RefreshedEvent(this);
                        }
                    }
                }
                // Reset unconditionally. This is what lets Rebuild() accept the next request.
                _buildState = BuildState.None;

                // The first completed cycle after TryConnect or BeginRefresh moves Refreshing to
                // Refreshed. IsConsistent depends on this transition.
                if (State == ConnectionState.Refreshing)
                {
                    ChangeState(ConnectionState.Refreshed);
                }
            } //Notify

            /// <summary>
            /// Refresh event for use with synchronous refreshes
            /// </summary>
            private void OnRefreshed()
            {
                if (State == ConnectionState.Refreshing || State == ConnectionState.Refreshed)
                {
                    if (RefreshedEvent != null)
                    {
                        RefreshedEvent(this);
                    }
                }
            }

            /// <summary>
            /// Keep-alive heartbeat hook; currently performs no action
            /// </summary>
            private void KeepAlivePing()
            {
            } //KeepAlivePing

            /// <summary>
            /// Method that is run on the background thread
            /// </summary>
            private void ThreadProc()
            {
                _itemsRefreshed = 0;
                KeepAlivePing();    // Perform an initial herbeat
                // The first cycle always rebuilds. RefreshNodes sees RebuildRequested and clears
                // the caches. It then runs Build if the state is Refreshing, which is how
                // TryConnect leaves it before starting this thread.
                _buildState = BuildState.RebuildRequested;
                RefreshNodes();
                while (!_shutdown)
                {
                    // Suspension handshake: _suspended is set only after SuspendEvent has been
                    // raised. Clear and SuspendBackground(int) spin on Suspended, so when they
                    // return the thread is parked between cycles and no queue walk is running.
                    if (RequireSuspension)
                    {
                        if (!_suspended)    // i.e. Until its just been set!
                        {
                            if (null != SuspendEvent)
                            {
                                SuspendEvent(this);
                            }
                            _suspended = true;
                            // While suspended, the wait drops to 250 ms so a resume is noticed
                            // quickly. No refresh runs until the suspension count is back to zero.
                            _waitTimeout = _waitTimeoutSuspended;
                        }
                    }
                    if (_shutdown)
                    {
                        break;
                    }
                    // Returns early when RefreshNow or PollNow signals the AutoResetEvent,
                    // otherwise after _waitTimeout. While running, that gives about one cycle per
                    // second.
                    _event.WaitOne(_waitTimeout, false);
                    if (_shutdown)
                    {
                        break;
                    }

                    KeepAlivePing();    // Ping once every wait timeout period
                    if (!RequireSuspension)
                    {
                        _suspended = false;
                        _waitTimeout = _waitTimeoutRunning;
                        // Refreshes only in Refreshing or Refreshed. In any other state the thread
                        // idles but still honours suspension and shutdown.
                        if (IsConnectedState)
                        {
                            RefreshNodes();
                        }
                    }
                }
                // Reached only after shutdown; whatever is still queued is dropped.
                _refreshQueue.Clear();
                _pollQueue.Clear();
            } //ThreadProc

            /// <summary>
            /// Searches the cached list for a group with the specified id
            /// </summary>
            /// <param name="groupId">The id to search for</param>
            /// <returns>The group with the specified id or null</returns>
            public Group FindGroupById(EFX_NetworkAdapter.GroupTypeEnum type, ulong groupId)
            {
                return FindGroupById((EFX_PortGroup.GroupTypeEnum)type, groupId);
            }

            public Group FindGroupById(EFX_PortGroup.GroupTypeEnum type, UInt64 groupId)
            {
                // During a rebuild or without a connection, every finder returns null and every
                // list property is empty, because a rebuild begins by clearing the caches.
                if (Rebuilding || !IsWmiConnected)
                {
                    return null;
                }
                Group ret = null;
                lock (InstanceLock)
                {
                    foreach (Group element in _knownGroups)
                    {
                        if (element.GroupType == type && element.Id == groupId)
                        {
                            ret = element;
                            break;
                        }
                    }
                }
                return ret;
            } //FindGroupById

            public Group FindGroupByPortId(ulong portId)
            {
                if (Rebuilding || !IsWmiConnected)
                {
                    return null;
                }

                Group ret = null;
                lock (InstanceLock)
                {
                    ret = FindGroupByPortIdNoLock(portId);
                }
                return ret;
            } //FindGroupByPortId

            /// <summary>
            /// Expects the caller to hold InstanceLock, as FindGroupByPortId does.
            /// </summary>
            public Group FindGroupByPortIdNoLock(ulong portId)
            {
                if (Rebuilding || !IsWmiConnected)
                {
                    return null;
                }

                Group ret = null;
                foreach (Group group in _knownGroups)
                {
                    foreach (ulong memberPortId in group.PortIds)
                    {
                        if (memberPortId == portId)
                        {
                            ret = group;
                            break;
                        }
                    }
                }
                return ret;
            } //FindGroupByPortId

            public Port FindPortById(EFX_PortGroup.GroupTypeEnum type, UInt64 groupId, UInt64 portId)
            {
                if (Rebuilding || !IsWmiConnected)
                {
                    return null;
                }

                Group group = FindGroupById(type, groupId);
                if (null == group)
                {
                    return null;
                }
                return group.GetPortById(portId);
            } //FindPortById

            public Port FindPortById(EFX_PortGroup.GroupTypeEnum type, ulong portId)
            {
                if (Rebuilding || !IsWmiConnected)
                {
                    return null;
                }

                Port ret = null;
                lock (InstanceLock)
                {
                    foreach (Group group in _knownGroups)
                    {
                        if (group.GroupType == type)
                        {
                            Port port = group.GetPortById(portId);
                            if (null != port)
                            {
                                ret = port;
                                break;
                            }
                        }
                    }
                }
                return ret;
            } //FindPortById

            public Port FindPortById(ulong portId)
            {
                if (Rebuilding || !IsWmiConnected)
                {
                    return null;
                }

                Port ret = null;
                lock (InstanceLock)
                {
                    ret = FindPortByIdLocked(portId);
                }
                return ret;
            } //FindPortById

            /// <summary>
            /// Expects the caller to hold InstanceLock. GetUncommittedPorts and
            /// HasFirmwareUpdateablePorts call it inside their own lock.
            /// </summary>
            private Port FindPortByIdLocked(ulong portId)
            {
                if (Rebuilding || !IsWmiConnected)
                {
                    return null;
                }

                Port ret = null;
                foreach (Group group in _knownGroups)
                {
                    Port port = group.GetPortById(portId);
                    if (null != port)
                    {
                        ret = port;
                        break;
                    }
                }
                return ret;
            } //FindPortById

            /// <summary>
            /// Get a list of all the cached ports
            /// </summary>
            public List<Port> Ports
            {
                get
                {
                    if (Rebuilding || !IsWmiConnected)
                    {
                        return new List<Port>();
                    }
                    List<Port> ret = new List<Port>();
                    lock (InstanceLock)
                    {
                        foreach (Group group in _knownGroups)
                        {
                            ret.AddRange(group.Ports);
                        }
                    }
                    return ret;
                } //
            } //Ports

            public int PortCount
            {
                get
                {
                    int i = 0;
                    if (Rebuilding || !IsWmiConnected)
                    {
                        return 0;
                    }
                    lock (InstanceLock)
                    {
                        foreach (Group group in _knownGroups)
                        {
                            i += group.Ports.Count;
                        }
                    }
                    return i;
                } //
            } //PortCount

            /// <summary>
            /// Searches the cached groups for an adapter wioth the specified id
            /// </summary>
            /// <param name="groupId"></param>
            /// <param name="adapterId"></param>
            /// <returns></returns>
            public NetworkAdapter FindNetworkAdapterById(EFX_NetworkAdapter.GroupTypeEnum type, UInt64 groupId, UInt64 adapterId)
            {
                return FindNetworkAdapterById((EFX_PortGroup.GroupTypeEnum)type, groupId, adapterId);
            }
            public NetworkAdapter FindNetworkAdapterById(EFX_PortGroup.GroupTypeEnum type, UInt64 groupId, UInt64 adapterId)
            {
                if (Rebuilding || !IsWmiConnected)
                {
                    return null;
                }
                Group group = FindGroupById(type, groupId);
                if (null == group)
                {
                    return null;
                }
                return group.GetAdapterById(adapterId);
            } //FindNetworkAdapterById

            /// <summary>
            /// Searches the root for a VLAN with the specified tag
            /// </summary>
            /// <param name="groupId"></param>
            /// <param name="tag"></param>
            /// <returns></returns>
            public NetworkAdapter FindNetworkAdapterByVlanTag(EFX_NetworkAdapter.GroupTypeEnum type, UInt64 groupId, UInt16 tag)
            {
                if (Rebuilding || !IsWmiConnected)
                {
                    return null;
                }

                Group group = FindGroupById(type, groupId);
                if (null == group)
                {
                    return null;
                }
                return group.GetAdapterByVlanTag(tag);
            } //FindNetworkAdapterByVlanTag

            /// <summary>
            /// Current vlan count
            /// </summary>
            public ulong ExistingNetworkAdapters
            {
                get { return _existingNetworkAdapters; }
            } //ExistingNetworkAdapters

            /// <summary>
            /// Get the existing number of network adapters and cache the number
            /// </summary>
            private void RefreshExistingNetworkAdaptersLocked()
            {
                if (Rebuilding || !IsWmiConnected)
                {
                    return;
                }
                // Example: groups with (ports, adapters) of (2, 3), (0, 1) and (1, 1) count 3 + 1
                // = 4. Returns early during a rebuild, which is why Build sets the total itself.
                ulong ret = 0;
                foreach (Group group in _knownGroups)
                {
                    // Don't include groups with zero ports as there is a 
                    // window where teamup has deleted the ports 
                    // (i.e Is this a Bug in WMI Providers)
                    if (group.PortIdsCount > 0)
                    {
                        ret += group.NetworkAdapterIdsCount;
                    }
                }
                _existingNetworkAdapters = ret;
            } //ExistingNetworkAdapters

            /// <summary>
            /// Retrieve the specified 3rd party port by WMI's ID property
            /// </summary>
            public ThirdPartyPort FindThirdPartyById(string id)
            {
                if (!IsWmiConnected || Rebuilding)
                {
                    return null;
                }

                ThirdPartyPort ret = null;
                lock (_thirdParties)
                {
                    foreach (ThirdPartyPort third in _thirdParties)
                    {
                        if (third.DeviceId == id)
                        {
                            ret = third;
                            break;
                        }
                    }
                }
                return ret;
            } //FindThirdPartyById

            /// <summary>
            /// Get ids of all ports that are Primary members of a group
            /// </summary>
            /// <returns></returns>
            public List<UInt64> GetUnteamedPorts()
            {
                List<UInt64> ret = new List<UInt64>();
                if (Rebuilding || !IsWmiConnected)
                {
                    return ret;
                }
                lock (InstanceLock)
                {
                    foreach (Group group in _knownGroups)
                    {
                        // Ports of groups that are not teams (direct and VLAN groups) are reported as unteamed.
                        if (!group.IsTeamType)
                        {
                            for (UInt32 i = 0; i < group.PortIdsCount; i++)
                            {
                                ret.Add(group.PortIds[i]);
                            }
                        }
                    }
                }
                return ret;
            } //GetUnteamedPorts

            /// <summary>
            /// Check that we dont have any duplicate port ids in the ports array of any of the 
            /// known groups.
            /// </summary>
            [System.Diagnostics.Conditional("DEBUG")]
            private void DbgCheckGroupsLocked()
            {
                // Check for Group ports being member of other configured groups
                for (int i = 0; i < _knownGroups.Count; i++)
                {
                    Group master = _knownGroups[i];
                    for (int j = i + 1; j < _knownGroups.Count; j++)
                    {
                        Group slave = _knownGroups[j];
                        if (!GroupsMatch(master, slave))
                        {
                            for (uint k = 0; k < master.PortIdsCount; k++)
                            {
                                //Check it doesn't match any of our 'real' groups
                                IsArrayMember(slave, master.PortIds[k]);
                            }
                        }
                    }
                }
            } //DbgCheckGroups

            [System.Diagnostics.Conditional("DEBUG")]
            private void DbgCheckGroups()
            {
                lock (InstanceLock)
                {
                }
            } //DbgCheckGroups

            public bool HasUncommitedPorts
            {
                get { return GetUncommittedPorts().Count > 0; }
            } //HasUncommitedPorts

            public bool HasNonDirectGroups
            {
                get 
                {
                    if (Rebuilding || !IsWmiConnected)
                    {
                        return false;
                    }
                    bool ret = false;
                    lock (InstanceLock)
                    {
                        foreach (Group group in _knownGroups)
                        {
                            if (group.GroupType != EFX_PortGroup.GroupTypeEnum._Direct)
                            {
                                ret = true;
                                break;
                            }
                        }
                    }
                    return ret;
                }
            } //HasNonDirectGroups

            /// <summary>
            /// Construct a list of ports that are 'EF' type and are not in any team groups
            /// </summary>
            /// <returns></returns>
            public List<UInt64> GetUncommittedPorts()
            {
                List<UInt64> ret = new List<UInt64>();
                if (Rebuilding || !IsWmiConnected)
                {
                    return ret;
                }
                lock (InstanceLock)
                {
                    foreach (Group group in _knownGroups)
                    {
                        // Only DirectPort groups hold uncommitted ports, and only ports that
                        // support teaming are listed.
                        if (group.GroupType == EFX_PortGroup.GroupTypeEnum._Direct)
                        {
                            UInt64[] ids = group.PortIds;
                            foreach (UInt64 id in ids)
                            {
                                Port port = FindPortByIdLocked(id);
                                if ((port != null) && port.TeamingSupported)
                                {
                                    ret.Add(port.Id);
                                }
                            }
                        }
                    }
                }
                return ret;
            } //GetUncommittedPorts

            /// <summary>
            /// Determines if at least one port in the current configuration
            /// supports team operations. This indicates that the firmware of 
            /// one or more of the adapters can be updated.
            /// </summary>
            public bool HasFirmwareUpdateablePorts()
            {
                bool ret = false;
                if (Rebuilding || !IsWmiConnected)
                {
                    return ret;
                }
                lock (InstanceLock)
                {
                    foreach (Group group in _knownGroups)
                    {
                        UInt64[] ids = group.PortIds;
                        foreach (UInt64 id in ids)
                        {
                            Port port = FindPortByIdLocked(id);
                            if ((port != null) && port.TeamingSupported)
                            {
                                ret = true;
                                break;
                            }
                        }
                    }
                }
                return ret;
            } //HasFirmwareUpdateablePorts

            /// <summary>
            /// Construct a list of 3rd party ports
            /// </summary>
            /// <returns></returns>
            public List<string> GetThirdPartyAdapters()
            {
                List<string> ret = new List<string>();
                if (Rebuilding || !IsWmiConnected)
                {
                    return ret;
                }

                lock (_thirdParties)
                {
                    foreach (ThirdPartyPort third in _thirdParties)
                    {
                        ret.Add(third.DeviceId);
                    }
                }

                return ret;
            } //GetThirdPartyAdapters

            /// <summary>
            /// Construct a list of keys of 3rd party adapters
            /// </summary>
            /// <returns></returns>
            public List<string> GetThirdPartyAdapterKeys()
            {
                List<string> ret = new List<string>();
                if (Rebuilding || !IsWmiConnected)
                {
                    return ret;
                }

                lock (_thirdParties)
                {
                    foreach (ThirdPartyPort third in _thirdParties)
                    {
                        ret.Add(third.Key);
                    }
                }

                return ret;
            } //GetThirdPartyAdapterKeys

            /// <summary>
            /// Get a list of all groups with an SF or OE type
            /// </summary>
            /// <returns></returns>
            public List<Group> GetTeams()
            {
                List<Group> ret = new List<Group>();
                if (Rebuilding || !IsWmiConnected)
                {
                    return ret;
                }

                lock (InstanceLock)
                {
                    foreach (Group group in _knownGroups)
                    {
                        if (group.IsTeamType)
                        {
                            ret.Add(group);
                        }
                    }
                }

                return ret;
            } //GetTeams

            /// <summary>
            /// Property to access the cached list
            /// </summary>
            public List<Group> KnownGroups
            {
                get
                {
                    // Returns null rather than an empty list in that case, as ThirdParties does.
                    // Otherwise it returns a copy, which callers can iterate while the cache
                    // changes.
                    if (Rebuilding || !IsWmiConnected)
                    {
                        return null;
                    }
                    lock (InstanceLock)
                    {
                        return new List<Group>(_knownGroups);
                    }
                } //
            } //KnownGroups

            /// <summary>
            /// Property to access the cached 3rd party list
            /// </summary>
            public List<ThirdPartyPort> ThirdParties
            {
                get { return Rebuilding || !IsWmiConnected ? null : new List<ThirdPartyPort>(_thirdParties); }
            } //ThirdParties

            /// <summary>
            /// Does the portId array contain a the given value
            /// Doesnt use ToArray as it appears its incorrect
            /// </summary>
            private bool IsArrayMember(EFX_PortGroup pg, UInt64 id)
            {
                UInt64[] pgArray = pg.PortIds;
                // Bounded by NumPortIds rather than the array length.
                for (uint i = 0, m = pg.NumPortIds; i < m; i++)
                {
                    // A zero id ends the list. Entries after the first zero are not examined, and
                    // id 0 itself is never reported as a member.
                    if (pgArray[i] == 0)
                        return false;
                    if (pgArray[i] == id)
                        return true;
                }
                return false;
            } //IsArrayMember

            /// <summary>
            /// Does the portId array contain a the given value
            /// </summary>
            private bool IsArrayMember(Group pg, UInt64 id)
            {
                UInt64[] pgArray = pg.PortIds;
                foreach (UInt64 port in pgArray)
                {
                    // Same rule as above: zero marks the end, so id 0 never matches.
                    if (port == 0)
                        return false;
                    if (port == id)
                        return true;
                }
                return false;
            } //IsArrayMember
            private bool IsPortInList(int start, PortGroupList list, EFX_PortGroup group)
            {
                // Each group is compared only with the groups after it, so every pair is checked
                // once. A port repeated inside a single group is not reported.
                for (int i = start; i < list.Count; i++)
                {
                    for (int j = 0; j < list[i].NumPortIds; j++)
                    {
                        if (IsArrayMember(group, list[i].PortIds[j]))
                            return true;
                    }
                }
                return false;
            } //IsPortInList

            private bool IsPortDuplicated(PortGroupList list)
            {
                if (list == null)
                    return true;
                for (int i = 0; i < list.Count; i++)
                {
                    // See if this port id appears elsewhere in the list
                    if (IsPortInList(i + 1, list, list[i]))
                        return true;
                }
                return false;
            } //IsPortDuplicated

            private PortGroupList GetPortGroupsFromWmi()
            {
                PortGroupList newList = null;
                // A snapshot in which one port id appears in two groups is treated as caught
                // mid-change and fetched again. With GroupEnumTries = 2: a clean first fetch
                // breaks with tries = 2; a duplicate followed by a clean fetch breaks with tries =
                // 1; two duplicates end with tries = 0 and null is returned. A null collection
                // counts as duplicated.
                int tries = GroupEnumTries;
                do
                {
                    newList = EFX_PortGroup.GetCollection(_WMI, "DummyInstance = false", _exHandler);
                    if (!IsPortDuplicated(newList))
                        break;
                } while (--tries > 0);

                if (tries == 0)
                    return null;

                return newList;
            } //GetPortGroupsFromWmi
            /// <summary>
            /// Regenerate list of known groups and add any new ones
            /// </summary>
            private void EnumGroups()
            {
                if (!IsWmiConnected)
                    return;
                PortGroupList addedGroups = new PortGroupList();
                // Phase one, under InstanceLock: fetch the provider's groups and drop any cached
                // group it no longer reports. Groups match on Id and GroupType.
                lock (InstanceLock)
                {
                    PortGroupList newList = GetPortGroupsFromWmi();

                    // A null fetch, where duplicates persisted, leaves the cache untouched for
                    // this cycle.
                    if (null == newList)
                        return;

                    // Remove unbacked up groups 
                    List<Group> removedGroups = new List<Group>();
                    foreach (Group group in _knownGroups)
                    {
                        if (!IsListMember(newList, group))
                        {
                            removedGroups.Add(group);
                        }
                    }
                    foreach (Group group in removedGroups)
                    {
                        UnregisterGroupLocked(group);
                    }

                    // Add any groups that do not exist already
                    foreach (EFX_PortGroup nativeGroup in newList)
                    {
                        // New groups are only collected here. They are wrapped and registered in
                        // phase three, after the queues have been walked.
                        if (!IsGroupDormant(nativeGroup) && !IsKnownGroup(nativeGroup))
                        {
                            addedGroups.Add(nativeGroup);
                        }
                    }
                }
                // Phase two runs without InstanceLock, so group refreshes and polls do not hold
                // the lock that the finders and list properties take.
                if (addedGroups.Count > 0)
                {
                    BeginRefreshAllGroups();
                }
                HandleQueues();

                // Phase three. AddGroupLocked checks IsKnownGroup again because the cache may have
                // changed while the lock was released.
                lock (InstanceLock)
                {
                    // Add new groups to our list
                    if (addedGroups.Count > 0)
                    {
                        foreach (EFX_PortGroup group in addedGroups)
                        {
                            AddGroupLocked(group);
                        }
                    }

                    // Recomputed after the additions and removals. HostVlansAvailable reads this
                    // total.
                    RefreshExistingNetworkAdaptersLocked();
                }

            } //EnumGroups

            /// <summary>
            /// Does list contain an item that matches group
            /// </summary>
            private bool IsListMember(PortGroupList list, Group group)
            {
                foreach (EFX_PortGroup item in list)
                {
                    if (GroupsMatch(item, group))
                        return true;
                }
                return false;
            } //IsListMember

            /// <summary>
            /// Add a group to the cached list
            /// </summary>
            private void RegisterGroup(Group group)
            {
                lock (InstanceLock)
                {
                    RegisterGroupLocked(group);
                }
            } //RegisterGroup

            /// <summary>
            /// Add a group to the cached list
            /// </summary>
            private void RegisterGroupLocked(Group group)
            {
                PollEnqueue(group);
                _knownGroups.Add(group);
            } //RegisterGroupLocked

            /// <summary>
            /// Remove a group from the cached list
            /// </summary>
            private void UnregisterGroup(Group group)
            {
                lock (InstanceLock)
                {
                    UnregisterGroupLocked(group);
                }
            } //UnregisterGroup

            /// <summary>
            /// Remove a group from the cached list
            /// </summary>
            private void UnregisterGroupLocked(Group group)
            {
                // Dequeue blocks until the group is found in one of the queues, and it runs here
                // while InstanceLock is held.
                Dequeue(group);
                _knownGroups.Remove(group);
            } //UnregisterGroupLocked

            /// <summary>
            /// Test two groups for a match of ID and Type
            /// </summary>
            private bool GroupsMatch(Group g1, Group g2)
            {
                return ((g1.Id == g2.Id) && (g1.GroupType == g2.GroupType));
            } //GroupsMatch

            /// <summary>
            /// Test two groups for a match of ID and Type
            /// </summary>
            private bool GroupsMatch(EFX_PortGroup g1, Group g2)
            {
                return ((g1.Id == g2.Id) && (g1.GroupType == g2.GroupType));
            } //GroupsMatch

            /// <summary>
            /// Test the group config to deterimine whether its 'Dormant' or not.
            /// We cant use the Type property because EFX 2.10 could return primary pairs
            /// with zero id and zero array lenght
            /// </summary>
            private bool IsGroupDormant(EFX_PortGroup group)
            {
                // A DirectPort group with no ports is ignored: it is never cached and never
                // counted as new.
                return (group.GroupType == EFX_PortGroup.GroupTypeEnum._Direct && group.NumPortIds == 0);
            } //IsGroupDormant

            /// <summary>
            /// Test the group config to deterimine whether its 'Dormant' or not.
            /// We cant use the Type property because EFX 2.10 could return primary pairs
            /// with zero id and zero array lenght
            /// </summary>
            private bool IsGroupDormant(Group group)
            {
                return (group.GroupType == EFX_PortGroup.GroupTypeEnum._Direct && group.PortIdsCount == 0);
            } //IsGroupDormant

            /// <summary>
            /// This method compares the specified group against the groups
            /// in our cached list to determine if this is a known group or new group
            /// </summary>
            private bool IsKnownGroup(EFX_PortGroup group)
            {
                foreach (Group knownGroup in _knownGroups)
                {
                    if (GroupsMatch(group, knownGroup))
                    {
                        return true;
                    }
                }
                return false;
            } //IsKnownGroup

            private string NormaliseName(string s)
            {
                // Tabs become spaces, and runs of spaces collapse until the length stops changing:
                // "Team\t  A" becomes "Team A". Leading and trailing spaces shrink to one but are
                // not removed.
                s = s.Replace('\t', ' ');
                string str;
                do
                {
                    str = s;
                    s = s.Replace("  ", " ");
                } while (s.Length != str.Length);
                return s;
            } //

            /// <summary>
            /// This method compares the specified group name against the groups internally
            /// stored. This includes both the name of a prospective group as well as
            /// the name of an active one.
            /// </summary>
            /// <param name="name"></param>
            /// <returns></returns>
            public bool IsKnownGroup(string name)
            {
                bool ret = false;
                name = NormaliseName(name);
                lock (InstanceLock)
                {
                    foreach (Group knownGroup in _knownGroups)
                    {
                        // Compared ignoring case, after normalising both sides.
                        if (String.Compare(name, NormaliseName(knownGroup.Name), true) == 0)
                        {
                            ret = true;
                            break;
                        }
                    }
                }
                return ret;
            } //IsKnownGroup

            /// <summary>
            /// Wrap the specified group in a Group class and add it to our cached list
            /// </summary>
            private void AddGroupLocked(EFX_PortGroup group)
            {
                // Checked again because the cache can change between the phases of EnumGroups.
                if (IsGroupDormant(group) || IsKnownGroup(group))
                    return;
                RegisterGroupLocked(new Group(this, group));
            }

            /// <summary>
            /// Run a refresh cycle 
            /// </summary>
            private void RefreshNodes()
            {
                // A rebuild in progress is never re-entered. Leaving here also skips
                // NotifyRefresh, so _buildState stays Rebuilding until that build returns.
                if (_shutdown || !IsWmiConnected || _buildState == BuildState.Rebuilding)
                {
                    return;
                }
                // Normal cycle. With a root of at least the minimum version, the group list is
                // re-enumerated, which also walks the queues. Without one, only the queues are
                // walked.
                if (_buildState != BuildState.RebuildRequested)
                {
                    if (SupportsMinimumEfx)
                    {
                        lock (_enumGroupsLock)
                        {
                            EnumGroups();
                        }
                    }
                    else
                    {
                        HandleQueues();
                    }
                }
                else
                {
                    lock (_enumGroupsLock)
                    {
                        // Rebuilding is set before the caches are cleared. From then on every
                        // finder and list property returns null or empty, so callers never see a
                        // half-cleared cache.
                        _buildState = BuildState.Rebuilding;
                        foreach (Group group in _knownGroups)
                        {
                            Dequeue(group);
                        }
                        _knownGroups.Clear();
                        foreach (ThirdPartyPort port in _thirdParties)
                        {
                            Dequeue(port);
                        }
                        _thirdParties.Clear();

                        // Build runs only in Refreshing, which BeginRebuild sets through
                        // BeginRefresh. In any other state the caches stay empty, and NotifyRefresh
                        // below resets _buildState to None.
                        if (State == ConnectionState.Refreshing)
                        {
                            Build();
                        }
                    }
                }
                // Runs after both paths. This is where the first completed cycle moves Refreshing
                // to Refreshed.
                NotifyRefresh();
            } //RefreshNodes

            /// <summary>
            /// Build up internal structures
            /// </summary>
            private void Build()
            {
                if (IsWmiConnected)
                {
                    // Third-party detection reads the Win32_NetworkAdapter snapshot, which the
                    // timer fills asynchronously. Build waits up to 60 s for the first snapshot,
                    // checking every 250 ms.
                    DateTime end = DateTime.Now.Add(new TimeSpan(0, 0, 0, 60));

                    while (!HasWin32NetworkAdapterInstances)
                    {
                        System.Threading.Thread.Sleep(_waitTimeoutSuspended);
                        if (_shutdown || DateTime.Now > end)
                        {
                            // A timeout or shutdown still ends as Rebuilt, so NotifyRefresh
                            // reports a finished build; the caches stay empty.
                            _buildState = BuildState.Rebuilt;
                            return;
                        }
                    }

                    if (SupportsMinimumEfx)
                    {
                        ulong addedNetworkAdapters = 0;
                        // A null list, where duplicates persisted through the retries, leaves the
                        // group cache empty and the adapter total at zero.
                        PortGroupList plist = GetPortGroupsFromWmi();
                        if (null != plist)
                        {
                            foreach (EFX_PortGroup group in plist)
                            {
                                if (_shutdown)
                                {
                                    _buildState = BuildState.Rebuilt;
                                    return;
                                }
                                if (!IsGroupDormant(group))
                                {
                                    Group newGroup = new Group(this, group);
                                    RegisterGroup(newGroup);
                                    if (newGroup.PortIdsCount > 0)
                                    {
                                        // Don't include groups with zero ports as there is a 
                                        // window where teamup has deleted the ports 
                                        // (i.e Is this a Bug in WMI Providers)
                                        addedNetworkAdapters += newGroup.NetworkAdapterIdsCount;
                                    }
                                }
                            }
                        }
                        // Set directly because RefreshExistingNetworkAdaptersLocked returns early
                        // while _buildState is Rebuilding.
                        _existingNetworkAdapters = addedNetworkAdapters;
                    }

                    try
                    {
                        List<ManagementObject> nlist;
                        // With the minimum EFX version, includeSf = false leaves out one more PnP
                        // prefix. Without that version, those adapters are tracked as third-party
                        // ports too.
                        if (SupportsMinimumEfx)
                        {
                            nlist = GetNetworkAdapterByThirdParty();
                        }
                        else
                        {
                            nlist = GetAllEthernetNetworkAdapters();
                        }
                        foreach (ManagementObject adapter in nlist)
                        {
                            if (_shutdown)
                            {
                                _buildState = BuildState.Rebuilt;
                                return;
                            }
                            Velnedor.WMI.CIMV2.NetworkAdapter wmiAdapter = new Velnedor.WMI.CIMV2.NetworkAdapter(adapter);
                            bool presumeSFC = wmiAdapter.ServiceName.StartsWith("SFCNDIS", System.StringComparison.CurrentCultureIgnoreCase);
                            ThirdPartyPort third = new ThirdPartyPort(this, adapter, presumeSFC);

                            // Adapters reported as tombstoned are dropped, unless their service
                            // name starts with the SFCNDIS prefix (compared ignoring case).
                            if (!third.IsTombStoned || presumeSFC)
                            {
                                PollEnqueue(third);
                                _thirdParties.Add(third);
                            }

                        }
                    }
                    catch (System.Threading.ThreadAbortException)
                    {
                        // The runtime rethrows ThreadAbortException when this catch block ends.
                        // _buildState is reset to None first, so a later Rebuild() is not refused.
                        _buildState = BuildState.None;
                        return;
                    }
                    catch (Exception)
                    {
                    }
                }
                // Also reached after any other failure in the adapter scan, so a partial
                // third-party list still counts as a completed build.
                _buildState = BuildState.Rebuilt;
            } //Build

            #region Win32 networkadapter Async Support           
            private void InitAsyncWin32()
            {
                _wnaObserver = new ManagementOperationObserver();
                _wnaObserver.ObjectReady += new ObjectReadyEventHandler(_wnaObjectReady);
                _wnaObserver.Completed += new CompletedEventHandler(_wnaCompleted);

                _wnacObserver = new ManagementOperationObserver();
                _wnacObserver.ObjectReady += new ObjectReadyEventHandler(_wnacObjectReady);
                _wnacObserver.Completed += new CompletedEventHandler(_wnacCompleted);

                // A due time of MaxTimeout ms, about 24.8 days, keeps the timer dormant.
                // InitiateWin32Refresh brings the due time forward to 0 once connected. The period
                // is 30 s.
                _win32Timer = new System.Threading.Timer(new TimerCallback(Win32TimerCallback), null, (long)MaxTimeout, _win32RefreshInterval);

                _listLock = new object();

                _wnaObj = new Dictionary<string, ManagementObject>();
                _wnacObj = new Dictionary<uint, ManagementObject>();
            }

            private void _wnaCompleted(object sender, CompletedEventArgs e)
            {
                // Ensure we arn't holding the monitor so we can dispose
                Dictionary<string, ManagementObject> disposeMe = null;
                // The new snapshot replaces the current one as a whole under _listLock. Readers
                // therefore see either the old or the new dictionary, never a partly filled one.
                // The generation counter tells callers that a new snapshot is in place.
                lock (_listLock)
                {
                    disposeMe = _wnaObj;
                    _wnaObj = _wnaObjNew;
                    _wnaObjNew = null;
                    _wnaGenCounter += 1;
                    _refreshingWna = false;
                }
                if (disposeMe != null)
                {
                    disposeMe.Clear();
                    disposeMe = null;
                }
            } //_wnaCompleted

            private void _wnaObjectReady(object sender, ObjectReadyEventArgs e)
            {
                // _wnaObjNew is filled without the lock. Only one adapter query is in flight at a
                // time, because _refreshingWna stays set until completion or an error.
                if (e.NewObject["PNPDeviceID"] != null)
                {
                    _wnaObjNew.Add(e.NewObject["PNPDeviceID"] as string, e.NewObject as ManagementObject);
                }
            } //_wnaObjectReady

            private void _wnacCompleted(object sender, CompletedEventArgs e)
            {
                // Ensure we arn't holding the monitor so we can dispose
                Dictionary<UInt32, ManagementObject> disposeMe = null;
                lock (_listLock)
                {
                    disposeMe = _wnacObj;
                    _wnacObj = _wnacObjNew;
                    _wnacObjNew = null;
                    _wnacGenCounter += 1;
                    _refreshingWnac = false;
                }
                if (disposeMe != null)
                {
                    disposeMe.Clear();
                    disposeMe = null;
                }
            } //_wnacCompleted

            private void _wnacObjectReady(object sender, ObjectReadyEventArgs e)
            {
                // A missing Index, one that is not a UInt32, or one already present drops only
                // that entry; the rest of the results are still collected.
                try
                {
                    _wnacObjNew.Add((UInt32)e.NewObject["Index"], e.NewObject as ManagementObject);
                }
                catch
                {
                }
            }


            /// <summary>
            /// Get a snapshot copy of the ManagementObject of a Win32_NetworkAdapter with the specified PnpDeviceId
            /// This will be null IIF this device is not present.
            /// Not using linq due to .NET 2.0
            /// </summary>
            public Velnedor.WMI.CIMV2.NetworkAdapter GetWin32NetworkAdapter(string PnpDeviceId)
            {
                try
                {
                    ManagementObject wmiNa = null;
                    lock (_listLock)
                    {
                        // Looked up by PNPDeviceID in the current snapshot; null when absent. Only
                        // the lookup holds _listLock; the wrapper is built outside it.
                        if (!_wnaObj.ContainsKey(PnpDeviceId))
                            return null;
                        wmiNa = _wnaObj[PnpDeviceId];
                    }
                    return new Velnedor.WMI.CIMV2.NetworkAdapter(wmiNa);
                }
                catch
                {
                    return null;
                }
            } //GetWin32NetworkAdapter

            /// <summary>
            /// Return true is there is a network adapter with the specified name
            /// </summary>
            public bool Win32NetworkAdapterExists(string name)
            {
                // Both names are normalised and compared ignoring case against the current
                // snapshot. Any failure reads as not found.
                name = NormaliseName(name);
                try
                {
                    lock (_listLock)
                    {
                        foreach (ManagementObject na in _wnaObj.Values)
                        {
                            string na_name = (string)na["Name"];
                            if (!string.IsNullOrEmpty(na_name) &&
                                (String.Compare(name, NormaliseName(na_name), true) == 0))
                            {
                                return true;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }
                return false;
            } //Win32NetworkAdapterExists

            /// <summary>
            /// Get a snapshot copy of the ManagementObject of a Win32_NetworkAdapterConfiguration for the specified Device Id
            /// This will be null IIF this device is not present.
            /// Not using linq due to .NET 2.0
            /// </summary>
            public Velnedor.WMI.CIMV2.NetworkAdapterConfiguration GetWin32NetworkAdapterConfiguration(string DeviceId)
            {
                try
                {
                    // The key is Win32_NetworkAdapterConfiguration.Index, parsed as a decimal
                    // UInt32. A non-numeric or out-of-range DeviceId throws here and yields null.
                    UInt32 ndeviceId = Convert.ToUInt32(DeviceId);
                    ManagementObject wmiNa = null;
                    lock (_listLock)
                    {
                        if (!_wnacObj.ContainsKey(ndeviceId))
                            return null;
                        wmiNa = _wnacObj[ndeviceId];
                    }
                    return new Velnedor.WMI.CIMV2.NetworkAdapterConfiguration(wmiNa);
                }
                catch
                {
                    return null;
                }
            } //GetWin32NetworkAdapterConfiguration

            private void SetTimerFast()
            {
                try
                {
                    _win32Timer.Change(_win32FastRefreshInterval, _win32FastRefreshInterval);
                }
                catch { }
            } //SetTimerFast

            private void SetTimerNormal()
            {
                try
                {
                    _win32Timer.Change(_win32RefreshInterval, _win32RefreshInterval);
                }
                catch { }
            } //SetTimerNormal

            /// <summary>
            /// Cause an itteration of the Win32_NetworkAdapter refresh cycle
            /// </summary>
            private void InitiateWin32Refresh()
            {
                try
                {
                    // A due time of 0 runs the callback at once on a pool thread, with the 30 s
                    // period restored.
                    _win32Timer.Change(0, _win32RefreshInterval);
                }
                catch { }
            } //InitiateWin32Refresh

            /// <summary>
            /// Cause an unscheduled refresh to the Win32_NetworkAdapter collection
            /// </summary>
            public void ForceWin32NetworkAdapterRefresh()
            {
                // Set before the timer fires, so the callback re-queries Win32_NetworkAdapter even
                // though the snapshot is not empty.
                _forceWnaUpdate = true;
                InitiateWin32Refresh();
            } //ForceWin32NetworkAdapterRefresh

            /// <summary>
            /// Cause an unscheduled refresh to the Win32_NetworkAdapter instances
            /// </summary>
            public void ForceWin32NetworkAdapterConfigurationRefresh()
            {
                InitiateWin32Refresh();
            } //ForceWin32NetworkAdapterConfigurationRefresh

            /// <summary>
            /// Query whether the Win32_NetworkAdapter collection has been refreshed
            /// </summary>
            public ulong Win32NetworkAdapterGenCounter
            {
                get { return _wnaGenCounter; }
            } //Win32NetworkAdapterGenCounter

            /// <summary>
            /// Query whether the Win32_NetworkAdapterConfiguration instances have been refreshed
            /// </summary>
            public ulong Win32NetworkAdapterConfigurationGenCounter
            {
                get { return _wnacGenCounter; }
            } //Win32NetworkAdapterConfigurationGenCounter

            /// <summary>
            /// Query whether the win32_NetworkAdapter list is currently being updated
            /// </summary>
            public bool Win32NetworkAdapterRefreshComplete
            {
                get { return !(_forceWnaUpdate || _refreshingWna); }
            } //Win32NetworkAdapterRefreshComplete

            /// <summary>
            /// Check the Win32_NetworkAdapter collection is initialised
            /// </summary>
            private bool HasWin32NetworkAdapterInstances
            {
                get { return (_wnaObj.Count > 0); }
            } //HasWin32NetworkAdapterInstances

            /// <summary>
            /// Trigger the async query on Win32_NetworkAdapter
            /// </summary>
            /// <param name="sender"></param>
            private void Win32TimerCallback(object sender)
            {
                if (_shutdown)
                    return;
                // When not connected or suspended, this tick is skipped and the timer retries
                // every second until the queries can run.
                if (!IsWmiConnected || Suspended)
                {
                    SetTimerFast();
                    return;
                } //

                // Returns to the 30 s period after any fast retries.
                SetTimerNormal();

                // Win32_NetworkAdapter is queried only while its snapshot is empty or a refresh
                // was forced. The configuration query below runs on every tick that finds none in
                // flight.
                if (!HasWin32NetworkAdapterInstances || _forceWnaUpdate)
                {
                    if (!_refreshingWna)
                    {
                        _refreshingWna = true;
                        // The force flag is cleared when the query starts.
                        // Win32NetworkAdapterRefreshComplete still reads false until completion or
                        // an error clears _refreshingWna.
                        _forceWnaUpdate = false;
                        _wnaObjNew = new Dictionary<string, ManagementObject>();
                        // RunningOnXp checks the machine running this code, not the target. On XP
                        // the query runs synchronously on a worker thread and then calls the same
                        // completion handler.
                        if (!RunningOnXp)
                        {
                            Utilities.AsyncQuery(_CIM, _wnaObserver, "SELECT * FROM Win32_NetworkAdapter", Win32NaExceptionHandler);
                        }
                        else
                        {
                            XpAsyncWin32Na();
                        }
                    }
                }


                if (!_refreshingWnac)
                {
                    _refreshingWnac = true;
                    _wnacObjNew = new Dictionary<UInt32, ManagementObject>();
                    if (!RunningOnXp)
                    {
                        Utilities.AsyncQuery(_CIM, _wnacObserver, "SELECT * FROM Win32_NetworkAdapterConfiguration", Win32NacExceptionHandler);
                    }
                    else
                    {
                        XpAsyncWin32Nac();
                    }
                }
            } //Win32TimerCallback

            private bool RunningOnXp
            {
                get { return System.Environment.OSVersion.Version.Major == 5 && System.Environment.OSVersion.Version.Minor == 1; }
            }

            /// <summary>
            /// WMI events don't fire as expected with XP client as source
            /// </summary>
            private void XpAsyncWin32Na()
            {
                System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();
                worker.DoWork += new System.ComponentModel.DoWorkEventHandler(naWorker_DoWork);
                worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(naWorker_RunWorkerCompleted);
                worker.RunWorkerAsync();
            }

            void naWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
            {
                _wnaCompleted(this, null);
            }

            void naWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
            {
                try
                {
                    ManagementObjectCollection col = Utilities.GetAllNetworkAdapters(_CIM, null);

                    foreach (ManagementObject adapter in col)
                    {
                        if (adapter["PNPDeviceID"] != null)
                        {
                            _wnaObjNew.Add(adapter["PNPDeviceID"] as string, adapter);
                        }
                    }
                }
                catch (Exception)
                {
                    // On failure an empty pending snapshot is installed on completion.
                    // HasWin32NetworkAdapterInstances then becomes false, so the next tick queries
                    // again without being forced.
                    _wnaObjNew = new Dictionary<string, ManagementObject>();
                }
            }

            private void XpAsyncWin32Nac()
            {
                System.ComponentModel.BackgroundWorker worker = new System.ComponentModel.BackgroundWorker();
                worker.DoWork += new System.ComponentModel.DoWorkEventHandler(nacWorker_DoWork);
                worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(nacWorker_RunWorkerCompleted);
                worker.RunWorkerAsync();
            }

            void nacWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
            {
                _wnacCompleted(this, null);
            }

            void nacWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
            {
                try
                {
                    ManagementObjectCollection col = Utilities.GetAllNetworkAdapterConfigurations(_CIM, null);

                    foreach (ManagementObject adapter in col)
                    {
                        _wnacObjNew.Add((uint)adapter["Index"], adapter);
                    }
                }
                catch (Exception)
                {
                    // On failure an empty configuration snapshot is installed on completion.
                    // Configurations are queried again on the next tick anyway.
                    _wnacObjNew = new Dictionary<UInt32, ManagementObject>();
                }
            }

            private void Win32NaExceptionHandler(Exception ex, string s)
            {
                // Clearing the in-flight flag lets the next tick start a new query; the current
                // snapshot is kept as it was.
                _refreshingWna = false;
            } //Win32NaExceptionHandler

            private void Win32NacExceptionHandler(Exception ex, string s)
            {
                _refreshingWnac = false;
            } //Win32NacExceptionHandler

            private void TerminateAsyncWin32()
            {
                lock (_listLock)
                {
                    // Stops the timer and empties both snapshots. Afterwards every Win32 lookup
                    // returns null or false.
                    _win32Timer.Dispose();
                    _wnaObj.Clear();
                    _wnacObj.Clear();
                }
            } //TerminateAsyncWin32
            #endregion //Win32 networkadapter Async Support
            private bool IsValidEthernetAdapter(string adapterType, string pnpDeviceId, bool includeSf)
            {
                if (adapterType == null || pnpDeviceId == null)
                {
                    return false;
                }

                // AdapterType must start with "Ethernet", and the PnP id must not start with any
                // of the three excluded prefixes.
                bool b = ((adapterType.StartsWith("Ethernet", StringComparison.CurrentCultureIgnoreCase)) &&
                        (!pnpDeviceId.StartsWith("ROOT\\MS_PSCHEDMP\\", StringComparison.CurrentCultureIgnoreCase)) &&
                        (!pnpDeviceId.StartsWith("ROOT\\CNTX_VPCNETS2_MP\\", StringComparison.CurrentCultureIgnoreCase)) &&
                        (!pnpDeviceId.StartsWith("ROOT\\VMS_MP\\", StringComparison.CurrentCultureIgnoreCase)));

                // Is this transport one that interests us? Windows PnP Ids often have their case
                // changed between boots, so we have to explicitly do a case insensitive comparison
                if (!includeSf)
                {
                    // With includeSf = false, one more PnP prefix is excluded as well.
                    if (b)
                    {
                        b = !pnpDeviceId.StartsWith("{C641C770-FAAC-44ED-9C73-48D1B5E59200}", StringComparison.CurrentCultureIgnoreCase);
                    }
                }
                return b;
            }

            private List<ManagementObject> GetNetworkAdapterByThirdParty()
            {
                List<ManagementObject> ret = new List<ManagementObject>();

                foreach (KeyValuePair<string, ManagementObject> entry in _wnaObj)
                {
                    if (IsValidEthernetAdapter(entry.Value["AdapterType"] as String,
                                                entry.Value["PNPDeviceId"] as string,
                                                false))
                        ret.Add(entry.Value);
                }
                return ret;
            } //GetNetworkAdapterByThirdParty

            private List<ManagementObject> GetAllEthernetNetworkAdapters()
            {
                List<ManagementObject> ret = new List<ManagementObject>();

                foreach (KeyValuePair<string, ManagementObject> entry in _wnaObj)
                {
                    if (IsValidEthernetAdapter(entry.Value["AdapterType"] as String,
                                                entry.Value["PNPDeviceId"] as string,
                                                true))
                        ret.Add(entry.Value);
                }
                return ret;
            } //GetAllEthernetNetworkAdapters

            /// <summary>
            /// Attempt to lock the host for our exclusive use
            /// </summary>
            /// <returns>Success</returns>
            public bool GetTargetLock(string task)
            {
                return GetTargetLock(task, false);
            }
            public bool GetTargetLock(string task, bool force)
            {
                // Empty tasks are rejected here, whereas LockHost rejects only null.
                if (string.IsNullOrEmpty(task))
                {
                    throw new ArgumentException("The task must be a non-empty string");
                }
                // Goes through DeviceLock, which is separate from the LockHost and UnlockHost pair
                // that writes the lock string directly.
                return _deviceLock.Lock(null, task, force);
            }

            /// <summary>
            /// Release the target lock on the host
            /// </summary>
            public void ReleaseTargetLock()
            {
                _deviceLock.Release(this);
            }

            /// <summary>
            /// Returns true if this target is currently locked.
            /// </summary>
            public bool IsTargetLocked
            {
                get
                {
                    return _deviceLock.HaveLocks;
                }
            } //IsTargetLocked

            /// <summary>
            /// Return gui formatted explanation of why its locked and what to do about it.
            /// </summary>
            public string TargetLockReason
            {
                get
                {
                    return _deviceLock.ToString();
                }
            } //TargetLockReason

            /// <summary>
            /// Check whether we may lock this target.
            /// </summary>
            public bool MayTargetBeLocked
            {
                get { return _deviceLock.MayLock; }
            } //MayTargetBeLocked

            /// <summary>
            /// Property used by <see cref="EfxTarget"/> to hold its UI feedback object
            /// </summary>
            public ILongJob LongJob
            {
                get
                {
                    return _longJob;
                }
                set
                {
                    _longJob = value;
                }
            } //LongJob

            /// <summary>
            /// <see cref="ILongJob"/> implementation - which just proxies to the same method of our
            /// last named parameter object whose type should implement <see cref="ILongJob"/>
            /// </summary>
            public void ShowMessage()
            {
                // LongJob must be assigned before any ILongJob method is called; each of them
                // throws InvalidOperationException otherwise.
                if (_longJob == null)
                    throw new InvalidOperationException("The LongJob property must be set");

                _longJob.ShowMessage();
            } //ShowMessage

            /// <summary>
            /// <see cref="ILongJob"/> implementation - which just proxies to the same method of our
            /// last named parameter object whose type should implement <see cref="ILongJob"/>
            /// </summary>
            public void HideMessage()
            {
                if (_longJob == null)
                    throw new InvalidOperationException("The LongJob property must be set");

                _longJob.HideMessage();
            }

            /// <summary>
            /// <see cref="ILongJob"/> implementation - which just proxies to the same method of our
            /// last named parameter object whose type should implement <see cref="ILongJob"/>
            /// </summary>
            public void AllowClose(bool allow)
            {
                if (_longJob == null)
                    throw new InvalidOperationException("The LongJob property must be set");

                _longJob.AllowClose(allow);
            } //AllowClose

            public delegate void ReleaseTargetLockCompleteHandler();
            public event ReleaseTargetLockCompleteHandler ReleaseTargetLockComplete;
            protected virtual void OnReleaseTargetLockComplete()
            {
                if (ReleaseTargetLockComplete != null)
                {
                    ReleaseTargetLockComplete();
                }
            } //OnReleaseTargetLockComplete

            private void DeviceLockReleaseComplete(object sender)
            {
                OnReleaseTargetLockComplete();
            } //DeviceLockReleaseComplete

            bool _lockHeld = false;
            string _lockStr;

            List<IQueueable> _refreshQueue;
            List<IQueueable> _pollQueue;
            int _itemsRefreshed;
            Thread _thread;
            AutoResetEvent _event;

            enum BuildState
            {
                /// <summary>
                /// No build requested - no build thread running. This is the 
                /// default state.
                /// </summary>
                None,

                /// <summary>
                /// Building requested. Will be changed to Rebuilding in
                /// the background worker thread.
                /// </summary>
                RebuildRequested,

                /// <summary>
                /// Build in progress.
                /// </summary>
                Rebuilding,

                /// <summary>
                /// Rebuild completed.
                /// </summary>
                Rebuilt
            }

            BuildState _buildState;
            bool _shutdown;
            int _suspendBackground;
            bool _suspended;
            int _refreshPeriodSecs = DefaultRefreshTimeSecs;
            int _waitTimeout = _waitTimeoutRunning;

            List<Group> _knownGroups;
            List<ThirdPartyPort> _thirdParties;
            UInt64 _existingNetworkAdapters;
            ManagementOperationObserver _wnaObserver;
            ManagementOperationObserver _wnacObserver;
            System.Threading.Timer _win32Timer;

            object _listLock;
            object _enumGroupsLock = new object();
            bool _forceWnaUpdate;
            bool _refreshingWna;
            bool _refreshingWnac;
            /// <summary>
            /// Incremented on every snapshot swap. Comparing two readings shows whether a new
            /// snapshot arrived in between.
            /// </summary>
            UInt64 _wnaGenCounter = 1;
            UInt64 _wnacGenCounter = 1;

            Dictionary<string, ManagementObject> _wnaObj;  // The true content of the win32 adapter collection
            Dictionary<UInt32, ManagementObject> _wnacObj; // The true content of the win32 adapter configuration collection

            Dictionary<string, ManagementObject> _wnaObjNew; // Updated in the background and moved across periodically
            Dictionary<UInt32, ManagementObject> _wnacObjNew; // Updated in the background and moved across periodically

            ILongJob _longJob;
        } //EfxTarget
} //namespace Velnedor.Efx
