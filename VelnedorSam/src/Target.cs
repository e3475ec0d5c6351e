/*
 * Implements a login dialog that also owns the WMI connection to one computer, either local or
 * remote, and answers queries about that computer and its EFX root object. StartConnection starts
 * a background worker that pings the host, connects the root\wmi and root\cimv2 scopes, and loads
 * the operating system, hardware and EFX root objects into a shared WmiObjectSet. If that fails,
 * the completion handler shows the form so the user can type credentials, and OK runs the worker
 * again with them. Once connected, a timer polls the EFX root and raises RootStateChangedEvent
 * when it appears, disappears or reports a new version. Connection state is an int swapped
 * atomically and announced through StateChangedEvent. EFX limits and flags are read lazily,
 * cached, and cleared whenever the root is refreshed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.Net;
using System.Net.NetworkInformation;
using Velnedor.WMI;
using Velnedor.WMI.EFX;
using Velnedor.WMI.CIMV2;

namespace Velnedor.Sam
{
    public class Target : Form, IReport 
    {
        /// <summary>
        /// Tracks which credentials the worker should use: Idle means no attempt is running,
        /// Default uses the current account, and Explicit uses the name and password typed into the
        /// form after a failed attempt.
        /// </summary>
        private enum AttemptState
        {
            Idle = 0,
            Default,
            Explicit
        };

        /// <summary>
        /// Busy is never stored in _state; the State getter reports it from _busy. The two Root
        /// values are only passed through RootStateChangedEvent and are not stored as the state.
        /// </summary>
        public enum ConnectionState
        {
            Unknown = 0,
            Connecting,
            HostNotFound,
            CannotConnect,
            InsufficientAccessRights,
            DataAccessError,
            Connected,
            Refreshing,
            ConnectionLost,
            Busy,
            RootAccessibilityChanged,
            RootVersionChanged
        };

        /// <summary>
        /// Shared signature for CompletionEvent, RootStateChangedEvent and StateChangedEvent, each
        /// of which passes this target and a state.
        /// </summary>
        public delegate void StateEventHandler(Target sender, ConnectionState state);

        #region constructors
        /// <summary>
        /// A null log throws at once, because later code logs without checking. A null handler is
        /// replaced by a handler that does nothing, so every later call to _exHandler can skip a
        /// null check.
        /// </summary>
        public Target(EFX.QueryExceptionHandler handler, EventLog log)
        {
            if (log == null)
            {
                throw( new ArgumentNullException( "log" ) );
            }

            _log = log;

            if (handler != null)
            {
                _exHandler = handler;
            }
            else
            {
                _exHandler = DummyHandler;
            }
            InitializeComponent();
        }

        private void DummyHandler(Exception ex, string s) 
        {
        }

        /// <summary>
        /// An empty or null host name means the local machine, which counts as reachable without
        /// any network call. With touchState set, a failed ping records a lost connection if the
        /// target was Connected or Busy, and HostNotFound otherwise. For example, a first connect
        /// to an offline host gives HostNotFound, while the same failure after connecting gives
        /// ConnectionLost.
        /// </summary>
        private bool Ping(bool touchState)
        {
            if( string.IsNullOrEmpty( _hostName ) ) 
            {
                // Connecting to ourselves.
                return true;
            }

            bool rv;

            rv = Utilities.Ping(_hostName);

            if (!rv && touchState)
            {
                if (State == ConnectionState.Connected || State == ConnectionState.Busy)
                {
                    ChangeState(ConnectionState.ConnectionLost);
                }
                else
                {
                    ChangeState(ConnectionState.HostNotFound);
                }
            }
            
            return rv;
        }

        /// <summary>
        /// Probes reachability without changing State.
        /// </summary>
        internal bool Ping()
        {
            return Ping(false);
        }

        internal bool IsHostReachable
        {
            get
            {
                return Ping(false);
            }
        }
        #endregion constructors

        #region tested versions
        /// <summary>
        /// Reads the cached operating system object and returns true only when its version has
        /// exactly three dot-separated parts and the first part parses to 5. With no OS object
        /// loaded yet, the result is false.
        /// </summary>
        internal bool IsWin2k3
        {
            get
            {
                if( null == _wmiObj.CimOS ) 
                {
                    return false;
                }

                string[] ver = _wmiObj.CimOS.Version.Trim().Split( '.' );

                if( ver.Length != 3 )
                {
                    /// Version string is unexpected
                    return false;
                }

                int major;

                if( ! int.TryParse( ver[ 0 ], out major ) )
                {
                    /// Major version is not an int
                    return false;
                }

                return ( major == 5 );
            }
        }

        /// <summary>
        /// The EFX root is present only when the last RefreshRoot or poll found one on the host.
        /// </summary>
        private bool SupportsEFX
        {
            get
            {
                return _wmiObj.Root != null;
            }
        }

        /// <summary>
        /// Compares in order of major, minor, then release. For example, against 2.2.130 a driver
        /// at 2.3.0 passes on minor, 2.2.130 passes on release, and 2.2.129 fails. With no root,
        /// the version is 0.0.0 and fails any nonzero minimum.
        /// </summary>
        internal bool SupportsAtLeastEFXVersion(int major, int minor, int release)
        {
            int[] ourVer = EFXVersion();

            if (   ourVer[0] > major 
                || ourVer[0] == major && ourVer[1] > minor
                || ourVer[0] == major && ourVer[1] == minor && ourVer[2] >= release
               ) 
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gates every cached EFX characteristic below: those characteristics are only read when
        /// the root exists and reports at least 2.2.130.
        /// </summary>
        internal bool SupportsMinimumEfx
        {
            get
            {
                if (!SupportsEFX) 
                {
                    return false;
                }

                bool rv = this.SupportsAtLeastEFXVersion(2, 2, 130);

                // The warning is logged at most once between root refreshes, because
                // ResetRootCache clears the flag.
                if (!rv && _log != null && !_haveLoggedVersionWarning)
                {
                    int[] v = EFXVersion();

                    _haveLoggedVersionWarning = true;
                    _log.Log( EventLog.LogLevel.Major, 
                        String.Format("The network adapter driver is unsupported - it reports version {0}.{1}.{2}. Adapter Manager requires {3}.{4}.{5}",
                        v[0], v[1], v[2], 
                        2, 2, 130)
                        );
                }

                return rv;
            }
        }
        #endregion tested versions

        #region Cached Host characteristics
        /// <summary>
        /// Returns the cached version array when it holds a nonzero major. Otherwise it reads the
        /// version again from the root, so an earlier failed read of 0.0.0 is retried on the next
        /// call.
        /// </summary>
        internal int[] EFXVersion()
        {
            if (!SupportsEFX)
            {
                // A fresh zero array is returned without touching _parsedVer, so a missing root
                // leaves the cache as it was.
                return new int[3];
            }

            if (_parsedVer == null || 0 == _parsedVer.Length || 0 == _parsedVer[0])
            {
                _parsedVer = EFXVersion(_wmiObj.Root);
            }

            return _parsedVer;
        }

        /// <summary>
        /// A ManagementException or a null root yields 0.0.0, which the comparison helpers treat as
        /// unknown rather than as a real version.
        /// </summary>
        private int[] EFXVersion(EFX_Root root)
        {
            try
            {
                if (root != null)
                {
                    return Utilities.EFXRootVersion(root);
                }
            }
            catch (ManagementException)
            {
            }

            return new int[3];
        }

        /// <summary>
        /// Treats null and 0.0.0 alike as no known version.
        /// </summary>
        private bool IsDefaultOrNull(int[] ver)
        {
            return ver == null || (ver[0] == 0 && ver[1] == 0 && ver[2] == 0);
        }

        /// <summary>
        /// Reading this property has a side effect: it discards the cached version, reads the root
        /// again, and leaves the fresh value in _parsedVer. Only then does it compare the fresh
        /// value with the old one.
        /// </summary>
        internal bool EfxVersionHasChanged
        {
            get
            {
                int[] oldVer = _parsedVer;
                _parsedVer = null;

                int[] newVer = EFXVersion();

                return AreVersionsUnequal(oldVer, newVer);
            }
        }

        /// <summary>
        /// For example, 2.2.130 against 2.2.131 counts as a change, but 0.0.0 against 2.2.131 does
        /// not, because the zero means the earlier read failed.
        /// </summary>
        private bool AreVersionsUnequal(int[] oldVer, int[] newVer)
        {
            if (IsDefaultOrNull(oldVer) || IsDefaultOrNull(newVer))
            {
                /// One of the versions is not valid, so we can't be 
                /// sure of the state.
                /// 
                return false;
            }

            return
                   oldVer[0] != newVer[0]
                || oldVer[1] != newVer[1]
                || oldVer[2] != newVer[2];
        }

        internal EFX_Root EFXRoot
        {
            get
            {
                return _wmiObj.Root;
            }
        }

        /// <summary>
        /// An empty string means not yet read. A null BusDriverName is stored as empty, so it is
        /// asked for again on the next read.
        /// </summary>
        internal string BusDriverServiceName
        {
            get
            {
                if (0 < _busDriverServiceName.Length)
                {
                    return _busDriverServiceName;
                }

                // Ping(true) can move State to HostNotFound or ConnectionLost as a side effect of
                // merely reading this property.
                if (SupportsMinimumEfx && Ping(true))
                {
                    _busDriverServiceName = _wmiObj.Root.BusDriverName ?? string.Empty;
                }

                return _busDriverServiceName;
            }
        }

        /// <summary>
        /// Zero marks the value as not yet read. A host that really reports zero is queried again
        /// on every read. The next four limits follow the same pattern.
        /// </summary>
        internal ulong MaxVLANsPerGroup
        {
            get
            {
                if (0 < _maxVLANsPerGroup)
                {
                    return _maxVLANsPerGroup;
                }

                if (SupportsMinimumEfx && Ping(true))
                {
                    _maxVLANsPerGroup = _wmiObj.Root.MaxVlansPerGroup;
                }

                return _maxVLANsPerGroup;
            }
        }

        internal ulong MaxPortsPerGroup
        {
            get
            {
                if (0 < _maxPortsPerGroup)
                {
                    return _maxPortsPerGroup;
                }

                if (SupportsMinimumEfx && Ping(true))
                {
                    _maxPortsPerGroup = _wmiObj.Root.MaxPortsPerGroup;
                }

                return _maxPortsPerGroup;
            }
        }

        internal ulong MaxVLANsPerHost
        {
            get
            {
                if (0 < _maxVLANsPerHost)
                {
                    return _maxVLANsPerHost;
                }

                if (SupportsMinimumEfx && Ping(true))
                {
                    _maxVLANsPerHost = _wmiObj.Root.MaxVlansPerHost;
                }

                return _maxVLANsPerHost;
            }
        }

        internal ulong MaxPortsPerHost
        {
            get
            {
                if (0 < _maxPortsPerHost)
                {
                    return _maxPortsPerHost;
                }

                if (SupportsMinimumEfx && Ping(true))
                {
                    _maxPortsPerHost = _wmiObj.Root.MaxPortsPerHost;
                }

                return _maxPortsPerHost;
            }
        }

        internal ulong MaxPortGroups
        {
            get
            {
                if (0 < _maxPortGroups)
                {
                    return _maxPortGroups;
                }

                if (SupportsMinimumEfx && Ping(true))
                {
                    _maxPortGroups = _wmiObj.Root.MaxPortGroups;
                }

                return _maxPortGroups;
            }
        }

        /// <summary>
        /// Once true, the flag is kept until ResetRootCache runs. A false value is queried again on
        /// each read. The team and diagnostics flags below behave the same way.
        /// </summary>
        internal bool EFXSupportsVLANs
        {
            get
            {
                if (_supportsVLANs)
                {
                    return true;
                }

                if (SupportsMinimumEfx && Ping(true))
                {
                    _supportsVLANs = _wmiObj.Root.SupportsVlans;
                }

                return _supportsVLANs;
            }
        }

        internal bool EFXSupportsTeams
        {
            get
            {
                if (_supportsTeams)
                {
                    return true;
                }

                if (SupportsMinimumEfx && Ping(true))
                {
                    _supportsTeams = _wmiObj.Root.SupportsPortGroups;
                }

                return _supportsTeams;
            }
        }

        internal bool EFXSupportsDiagnostics
        {
            get
            {
                if (_supportsDiags)
                {
                    return true;
                }

                if (SupportsMinimumEfx && Ping(true))
                {
                    _supportsDiags = _wmiObj.Root.SupportsDiagnostics;
                }

                return _supportsDiags;
            }
        }

        /// <summary> Forces the operating system and processor WMI objects to be refreshed 
        /// from the remote host (if this is a remote target, else the 
        /// local host repository is used).
        /// </summary>
        internal void RefreshCimObjects()
        {
            // Returns without changing anything when the host does not answer; Ping(true) has
            // already recorded the failure in State.
            if (!this.Ping(true))
            {
                return;
            }

            // Going to block
            _wmiObj.CimOS = Utilities.GetOperatingSystem(_CIM, _exHandler);

            // The slower hardware queries run on a separate worker only when an EFX root is
            // present. State is set to Connected without waiting for that worker, so reports can
            // briefly lack the computer system, processor and PCI entries.
            if (RefreshRoot())
            {

                BackgroundWorker refreshWorker = new BackgroundWorker();
                refreshWorker.DoWork += new DoWorkEventHandler(refreshWorker_DoWork);
                refreshWorker.RunWorkerAsync();
            }

            ChangeState(ConnectionState.Connected);
        }

        /// <summary>
        /// Checks the scope and the host again before each query, so that a connection lost part
        /// way through stops the remaining queries. Each result replaces the matching member of
        /// _wmiObj.
        /// </summary>
        private void refreshWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_CIM == null || !this.Ping(true))
            {
                return;
            }

            _wmiObj.CimComputerSystem = Utilities.GetComputerSystem(_CIM, _exHandler);
            if (_CIM == null || !this.Ping(true))
            {
                return;
            }

            _wmiObj.CimProcessor = Utilities.GetProcessors(_CIM, _exHandler);
            if (_CIM == null || !this.Ping(true))
            {
                return;
            }

            _wmiObj.CimPnPEntity = Utilities.GetPCIDevices(_CIM, _exHandler);
        }
        /// <summary>
        /// Replaces the cached EFX root and returns whether one is now present. A ping failure
        /// clears the root without notifying listeners.
        /// </summary>
        private bool RefreshRoot()
        {
            if (!this.Ping(true))
            {
                _wmiObj.Root = null;
            }
            else
            {
                EFX_Root oldRoot = _wmiObj.Root;
                _wmiObj.Root = EFX_Root.GetExactlyOne(_WMI, _exHandler);

                // Listeners hear RootAccessibilityChanged only when the root goes from absent to
                // present or from present to absent, not when it is merely replaced.
                if (
                       (null == oldRoot && null != _wmiObj.Root)
                    || (null != oldRoot && null == _wmiObj.Root)
                    )
                {
                    NotifyRootState( ConnectionState.RootAccessibilityChanged );
                }
            }

            // Must run after the new root is stored, because the version check inside
            // ResetRootCache reads _wmiObj.Root.
            ResetRootCache();

            return ( null != _wmiObj.Root );
        }

        /// <summary>
        /// Zeroes every cached limit and flag so that the next reads query the current root. It
        /// also re-reads the version, raising RootVersionChanged when both the old and the new
        /// version are known and differ.
        /// </summary>
        private void ResetRootCache()
        {
            _maxPortGroups
                = _maxPortsPerGroup
                = _maxPortsPerHost
                = _maxVLANsPerGroup
                = _maxVLANsPerHost
                = 0;

            _supportsDiags
                = _supportsTeams
                = _supportsVLANs
                = false;

            if (EfxVersionHasChanged)
            {
                NotifyRootState(ConnectionState.RootVersionChanged);
            }

            // Allows the unsupported-driver warning to be logged again for the new root.
            _haveLoggedVersionWarning = false;
        }

        #endregion Cached Host characteristics


        #region Reporting
        /// <summary>
        /// Wraps BuildReport in a complete document in the requested format.
        /// </summary>
        public string Report(ReportBuilder.ReportFormat fmt)
        {
            ReportBuilder rb = new ReportBuilder("Managed Computer", fmt);
            
            rb.BeginReport();
            BuildReport(rb);
            return rb.EndReport();
        }

        /// <summary>
        /// Writes whatever has been loaded so far. Each section is skipped when its WMI object is
        /// null, and empty fields are skipped inside sections.
        /// </summary>
        public void BuildReport(ReportBuilder rb)
        {
            rb.H1("Target Computer");

            // Only a remote target shows the scope flags. A scope that failed to connect is null
            // and shows as not connected.
            if (_hostName.Length == 0)
            {
                rb.TupleLine("Computer", "<local host>");
            }
            else
            {
                rb.TupleLine("Computer Name", _hostName);
                rb.TupleLine("Connected to root\\wmi", _WMI != null && _WMI.IsConnected ? "Yes" : "No");
                rb.TupleLine("Connected to root\\cimv2", _CIM != null && _CIM.IsConnected ? "Yes" : "No");
            }

            if (null != _wmiObj.CimOS)
            {
                if (null != _wmiObj.CimOS.Caption)
                {
                    rb.TupleLine("Operating System", _wmiObj.CimOS.Caption);
                }

                if (null != _wmiObj.CimOS.BuildType && null != _wmiObj.CimOS.BuildNumber)
                {
                    rb.TupleLine("  Build", _wmiObj.CimOS.BuildNumber + " (" + _wmiObj.CimOS.BuildType + ")");
                }

                if (null != _wmiObj.CimOS.CSDVersion)
                {
                    rb.TupleLine("  Version", _wmiObj.CimOS.CSDVersion);
                }

                // OSArchitecture may throw on some hosts, so a failure here only drops that one
                // line.
                try
                {
                    if (null != _wmiObj.CimOS.OSArchitecture)
                    {
                        rb.TupleLine("  Architecture", _wmiObj.CimOS.OSArchitecture);
                    }
                }
                catch
                {
                    /* not everyone's got this, we'll just ignore it and show build type. */
                }
            }

            if (null != _wmiObj.CimComputerSystem)
            {
                if (!string.IsNullOrEmpty(_wmiObj.CimComputerSystem.Manufacturer))
                {
                    rb.TupleLine("Computer manufacturer", _wmiObj.CimComputerSystem.Manufacturer);
                }

                if (!string.IsNullOrEmpty(_wmiObj.CimComputerSystem.Model))
                {
                    rb.TupleLine("Computer model", _wmiObj.CimComputerSystem.Model);
                }

                if (0 != _wmiObj.CimComputerSystem.NumberOfProcessors)
                {
                    rb.TupleLine("Processors", _wmiObj.CimComputerSystem.NumberOfProcessors);
                }

                try
                {
                    if (0 != _wmiObj.CimComputerSystem.NumberOfLogicalProcessors)
                    {
                        rb.TupleLine("Logical processors", _wmiObj.CimComputerSystem.NumberOfLogicalProcessors);
                    }
                }
                catch (Exception)
                { 
                    /// Not all systems support this.
                }

                if (!_wmiObj.CimComputerSystem.IsTotalPhysicalMemoryNull)
                {
                    rb.TupleLine("Total physical memory", _wmiObj.CimComputerSystem.TotalPhysicalMemory);
                }
            }
            
            // The free-memory counts are multiplied by 1024, as the operating system object gives
            // them in kilobytes; for example, 2048 is shown as 2097152.
            if (null != _wmiObj.CimOS)
            {
                if (0 != _wmiObj.CimOS.FreePhysicalMemory)
                {
                    rb.TupleLine("Available physical memory", _wmiObj.CimOS.FreePhysicalMemory * 1024);
                }

                if (0 != _wmiObj.CimOS.FreeVirtualMemory)
                {
                    rb.TupleLine("Available virtual memory", _wmiObj.CimOS.FreeVirtualMemory * 1024);
                }

            }
            
            // Processors are numbered from 1 in the order the collection yields them.
            if (null != _wmiObj.CimProcessor)
            {
                int i = 1;
                foreach (Processor p in _wmiObj.CimProcessor)
                {
                    rb.Line();
                    rb.H2("Processor " + i.ToString());
                    ++i;

                    if (!string.IsNullOrEmpty(p.Caption))
                    {
                        rb.TupleLine("Description", p.Caption);
                    }

                    if (!string.IsNullOrEmpty(p.Manufacturer))
                    {
                        rb.TupleLine("Manufacturer", p.Manufacturer);
                    }
                    
                    rb.TupleLine("Address bus width", p.AddressWidth);
                    rb.TupleLine("Data bus width", p.DataWidth);
                    rb.TupleLine("Maximum clock speed (MHz)", p.MaxClockSpeed);
                    rb.TupleLine("Current clock speed (MHz)", p.CurrentClockSpeed);
                    rb.TupleLine("L2 cache size", p.L2CacheSize);

                    if ( 0 != p.L2CacheSpeed )
                    {
                        rb.TupleLine("L2 cache speed (MHz)", p.L2CacheSpeed);
                    }

                    rb.TupleLine("Load (%)", p.LoadPercentage);
                    rb.TupleLine("Status", p.CpuStatus);
                }
            }

            // PCI devices are numbered the same way, starting from 1.
            if (null != _wmiObj.CimPnPEntity)
            {
                int i = 1;
                foreach (PnPEntity p in _wmiObj.CimPnPEntity)
                {
                    rb.Line();
                    rb.H2("PCI Device " + i.ToString());
                    ++i;

                    rb.TupleLine("Description", p.Caption);
                    rb.TupleLine("Manufacturer", p.Manufacturer);
                }
            }
        }
        #endregion Reporting

        #region state change events
        /// <summary>
        /// Every event is raised on whatever thread changed the state, which may be a background
        /// worker, so UI subscribers may need to marshal.
        /// </summary>
        public event StateEventHandler CompletionEvent;
        public event StateEventHandler RootStateChangedEvent;
        public event StateEventHandler StateChangedEvent;

        /// <summary>
        /// Setting Busy raises StateChangedEvent only on a real change. While busy, State reports
        /// Busy whatever is stored in _state.
        /// </summary>
        public bool Busy
        {
            get 
            {
                return _busy;
            }

            set
            {
                if (value != _busy) 
                {
                    _busy = value;
                    if( StateChangedEvent != null ) 
                    {
                        StateChangedEvent( this, this.State );
                    }
                }
            }
        }

        /// <summary>
        /// Reads and writes the raw stored state. Unlike State, it ignores the Busy overlay.
        /// </summary>
        private ConnectionState StateAsEnum
        {
            get
            {
                return (ConnectionState) _state;
            }

            set
            {
                this.ChangeState( (int) value );
            }
        }

        /// <summary>
        /// This is the public view of the state: Busy when _busy is set, and the stored connection
        /// state otherwise.
        /// </summary>
        public ConnectionState State
        {
            get 
            { 
                if( _busy ) 
                {
                    return ConnectionState.Busy;
                }

                return StateAsEnum; 
            }
        }

        delegate void RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e);

        /// <summary>
        /// Runs when the connection worker finishes. A success hides the form and raises
        /// CompletionEvent. Any other result shows the form with a message so the user can retry.
        /// </summary>
        private void worker_RunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
        {
            // Invoke blocks until the UI thread has run the handler, so the form is updated before
            // the worker's completion finishes.
            if( this.InvokeRequired )
            {
                RunWorkerCompleted invm = new RunWorkerCompleted( worker_RunWorkerCompleted );
                this.Invoke( invm, new object[] { sender, e } ); 
                return;
            }

            // Success is tested on the stored state, so a target marked busy is still accepted if
            // it is Connected or Refreshing underneath.
            if( 
                StateAsEnum == ConnectionState.Connected
                ||
                StateAsEnum == ConnectionState.Refreshing
                )
            {
                _attempt = AttemptState.Idle;

                if( Visible )
                {
                    Visible = false;
                }

                if( CompletionEvent != null )
                {
                    CompletionEvent( this, State );
                }
            }
            else
            {
                // This switch uses State, so a busy target falls through to the default message.
                switch( State )
                {
                    case ConnectionState.InsufficientAccessRights:
                        if (_attempt == AttemptState.Explicit)
                        {
                            Message = "The account has insufficient access rights to establish a connection.";
                            _log.Log(EventLog.LogLevel.Major, "User " + Username + " has insufficient access rights. Not connected.");
                        }
                        else
                        {
                            Message = "The account you are using on this computer has insufficient access rights to establish a connection to the remote computer.";
                            _log.Log(EventLog.LogLevel.Major, "The account you are using on this computer has insufficient access rights to establish a connection to the remote computer.");
                        }
                        break;
                    case ConnectionState.CannotConnect:
                        Message = "The connection was refused.  This suggests a configuration problem as the remote computer.";
                        _log.Log(EventLog.LogLevel.Critical, "The connection was refused.  This suggests a configuration problem as the remote computer.");
                        break;
                    case ConnectionState.HostNotFound:
                        Message = "The remote computer cannot be contacted. Check that is it online.";
                        _log.Log(EventLog.LogLevel.Critical, "The remote computer cannot be contacted. Check that is it online.");
                        break;
                    case ConnectionState.DataAccessError:
                        Message = "Unable to access data on the remote computer. Check for remote WMI issues.";
                        _log.Log(EventLog.LogLevel.Critical, "Unable to access data on the remote computer. Check for remote WMI issues.");
                        break;
                    default:
                        Message = "Unexpected problem. Please see the Adapter Manager event log.";
                        _log.Log(EventLog.LogLevel.Always, "Unexpected state \"" + _state + "\" - please refer this to your supplier.");
                        break;
                }

                user.ReadOnly = false;
                pswrd.ReadOnly = false;
                OK.Enabled = true;
                Cancel.Enabled = true;
                user.Focus();

                // After the default account fails, the next attempt started by OK uses the typed
                // credentials. After a typed attempt fails, the target stays Explicit.
                if (_attempt == AttemptState.Default) { _attempt = AttemptState.Explicit; }
                
                Visible = true;
            }
        }

        /// <summary>
        /// Root changes go to a separate event so they do not disturb the connection state.
        /// </summary>
        protected void NotifyRootState(ConnectionState notifyState)
        {
            if (null != RootStateChangedEvent)
            {
                RootStateChangedEvent(this, notifyState);
            }
        }
        #endregion state change events

        #region state change watching
        protected void ChangeState(ConnectionState newState)
        {
            ChangeState((int)newState);
        }

        /// <summary>
        /// Interlocked.Exchange lets worker threads and the UI thread swap the state atomically.
        /// The event fires only when the value actually changes, and it carries the stored state
        /// rather than the Busy overlay.
        /// </summary>
        protected void ChangeState(int newState)
        {
            int oldState = System.Threading.Interlocked.Exchange( ref _state, newState );

            if( oldState != newState && StateChangedEvent != null )
            {
                StateChangedEvent( this, StateAsEnum );
            }
        }
        #endregion state change watching

        #region start operations
        private delegate void StartConnectionHandler(string hostName);

        /// <summary>Call this once, and create a new form if a new target is required.</summary>
        /// <param name="hostName">Dns name of host to connect to</param>
        public void StartConnection(string hostName)
        {

            // Calls from other threads are queued with BeginInvoke onto the UI thread and return
            // at once.
            if (InvokeRequired)
            {
                StartConnectionHandler invm = new StartConnectionHandler(StartConnection);
                BeginInvoke(invm, new object[] { hostName }); 
                return;
            }

            // A request made while an attempt is already running is ignored.
            if (_attempt != AttemptState.Idle)
            {
                return;
            }
            
            _attempt = AttemptState.Default;
            _hostName = hostName;
            this.Text = "Login to " + HostName;
            // Runs worker_DoWork on a background thread; worker_RunWorkerCompleted then decides
            // whether to show the form.
            _worker.RunWorkerAsync();
        }

        /// <summary>
        /// Reads _attempt once, so that a Cancel after this point does not change which credentials
        /// this run uses.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            AttemptState triedDefaultConn = _attempt;

            if (triedDefaultConn == AttemptState.Idle)
            {
                /// Probably got disconnected while we
                /// were still busy with the background
                /// request.
                /// 
                return;
            }

            // Connecting is recorded before the ping, so a later ping failure moves the state away
            // from Connecting.
            ChangeState(ConnectionState.Connecting);

            TryConnect(triedDefaultConn == AttemptState.Default);
        }

        /// <summary>
        /// Both scopes must connect. root\cimv2 is tried only after root\wmi succeeds, and a
        /// missing CIMV2 scope counts as CannotConnect.
        /// </summary>
        private bool TryConnect(bool defaultConn)
        {
            try
            {
                if (!Ping(true))
                {
                    return false;
                }

                // Exceptions from EstablishConnection other than COMException end up in the
                // catches below, which map them to CannotConnect or InsufficientAccessRights.
                _WMI = EstablishConnection(defaultConn, @"\root\wmi");

                if (_WMI != null)
                {
                    _CIM = EstablishConnection(defaultConn, @"\root\cimv2");
                }

                if (_CIM == null)
                {
                    ChangeState(ConnectionState.CannotConnect);
                }
            }
            catch (ManagementException ex)
            {
                ChangeState(ConnectionState.CannotConnect);
                _exHandler(ex, "Failed while retrying the connection");
            }
            catch (UnauthorizedAccessException ex)
            {
                ChangeState(ConnectionState.InsufficientAccessRights);
                _exHandler(ex, "Failed while retrying the connection");
            }
            finally
            {
                // The finally block keeps the two scopes paired, so either both are set or the WMI
                // one is cleared. On success it loads the host data, which sets Connected, and
                // starts the root poll timer.
                if (_CIM == null)
                {
                    _WMI = null;
                }
                else
                {
                    RefreshCimObjects();

                    TimerRunning(true);
                }
            }

            // worker_DoWork ignores this result; the completion handler reads State instead.
            return State == ConnectionState.Connected;
        }

        /// <summary>
        /// Builds and connects one scope. A COMException sets CannotConnect and returns null, while
        /// other failures propagate to TryConnect.
        /// </summary>
        private ManagementScope EstablishConnection(bool defaultConn, string space)
        {
            ConnectionOptions opts = new ConnectionOptions();
            ManagementScope MS;

            if (_hostName.Length == 0)
            {
                // Linking to ourselves.
                MS = new ManagementScope(space);
            }
            else
            {
                // Default mode passes no credentials, so the process's own account is used with
                // impersonation.
                if (defaultConn)
                {
                    opts.Impersonation = ImpersonationLevel.Impersonate;
                }
                else
                {
                    // Without a typed domain, the host name is used as the authority. For example,
                    // "admin" typed for host srv1 gives the authority NTLMDOMAIN:srv1.
                    string domainName
                        = String.IsNullOrEmpty(Domain)
                            ? _hostName
                            : Domain;

                    opts.Username = Username;
                    opts.Password = Password;
                    opts.Authority = "NTLMDOMAIN:" + domainName;
                    opts.Impersonation = ImpersonationLevel.Impersonate;
                    opts.Authentication = AuthenticationLevel.PacketPrivacy;
                }

                // A remote path has the form \\host followed by the namespace, for example
                // \\srv1\root\wmi.
                MS = new ManagementScope(@"\\" + _hostName + space, opts);
            }
            
            try
            {
                MS.Connect();
                return MS;
            }
            catch (System.Runtime.InteropServices.COMException ex)
            {
                ChangeState(ConnectionState.CannotConnect);
                _exHandler(ex, String.Format("Establishing connection to {0} as {1}", _hostName, user));
                return null;
            }
        }

        public ManagementScope WMIConnection
        {
            get { return _WMI; }
        }

        public ManagementScope CIMConnection
        {
            get { return _CIM; }
        }

        public string HostName
        {
            get { return _hostName; }
        }

        /// <summary>
        /// Reading this property can lower a Connected state to ConnectionLost when either scope
        /// reports it is no longer connected. A Busy target is left unchanged, because State then
        /// reads Busy.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                if (_WMI == null || _CIM == null)
                {
                    return false;
                }

                bool rv = _WMI.IsConnected && _CIM.IsConnected;

                if (!rv && State == ConnectionState.Connected)
                {
                    ChangeState(ConnectionState.ConnectionLost);
                }

                return rv;
            }
        }

        /// <summary>
        /// True before StartConnection has set a name, as well as for an empty name.
        /// </summary>
        public bool IsLocal
        {
            get { return String.IsNullOrEmpty(_hostName); }
        }
        #endregion start operations

        #region UI
        /// <summary>
        /// The WMI and CIMV2 scopes are null until TryConnect succeeds, and they are set or cleared
        /// together.
        /// </summary>
        private ManagementScope _WMI;
        private ManagementScope _CIM;
        private string _hostName;
        private EventLog _log; /// we don't dispose.
        private EFX.QueryExceptionHandler _exHandler;

        #region identity
        /// <summary>
        /// Returns the part of the user box that user_TextChanged marked as the name, or empty when
        /// nothing has been typed yet.
        /// </summary>
        public string Username
        {
            get
            {
                if (-1 == userStart)
                {
                    return String.Empty;
                }

                if (userLen <= 0)
                {
                    // Empty prefix, d'uh.
                    return String.Empty;
                }

                return user.Text.Substring(userStart, userLen);
            }
        }

        private string Password
        {
            get
            {
                return pswrd.Text;
            }
        }

        /// <summary>
        /// Returns the part marked as the domain, or empty when the typed text has no @ or
        /// backslash.
        /// </summary>
        public string Domain
        {
            get
            {
                if (-1 == domStart)
                {
                    return String.Empty;
                }

                if (domLen <= 0)
                {
                    // Empty prefix, d'uh.
                    return String.Empty;
                }

                return user.Text.Substring(domStart, domLen);
            }
        }

        /// <summary>
        /// An empty message also hides the label, so clearing the text removes the space it takes
        /// on the form.
        /// </summary>
        private string Message
        {
            get
            {
                return msg.Text;
            }

            set
            {
                string msgTxt = string.Empty;

                if (value != string.Empty)
                {
                    msgTxt = value;
                }

                msg.Text = msgTxt;
                msg.Visible = (msg.Text.Length != 0);
            }
        }

        /// <summary>
        /// These are offsets into user.Text, recomputed on each edit. A start of -1 means that part
        /// is absent.
        /// </summary>
        private int userStart = -1;
        private int userLen;
        private int domStart = -1;
        private int domLen;

        /// <summary>
        /// Splits the typed login into a name and a domain and shows the domain line only when one
        /// is present.
        /// </summary>
        private void user_TextChanged(object sender, EventArgs e)
        {
            // An @ takes priority: "bob@corp" gives the name at offset 0 with length 3 and the
            // domain at offset 4 with length 4.
            int sep = user.Text.IndexOf('@');

            if (-1 < sep)
            {
                userStart = 0;
                userLen = sep;
                domStart = sep + 1;
                domLen = user.Text.Length - domStart;
            }
            else
                if (-1 < (sep = user.Text.IndexOf('\\')))
                {
                    // The backslash form puts the domain first: "corp\bob" gives the domain at
                    // offset 0 with length 4 and the name at offset 5 with length 3.
                    domStart = 0;
                    domLen = sep;
                    userStart = sep + 1;
                    userLen = user.Text.Length - userStart;
                }
                else
                {
                    // With no separator the whole text is the name. domLen is left stale, but
                    // Domain checks domStart first.
                    domStart = -1;
                    userStart = 0;
                    userLen = user.Text.Length;
                }

            // The domain label is hidden and cleared only if it was showing, so plain names do not
            // rewrite the label on every keystroke.
            if (domStart != -1)
            {
                domainName.Text = Domain;
                domainLabel.Visible = true;
            }
            else if (domainLabel.Visible)
            {
                domainLabel.Visible = false;
                domainName.Text = String.Empty;
            }
        }
        #endregion identity


        /// <summary>
        /// The last fetched WMI objects, shared by the UI thread, the connection worker, the
        /// refresh worker and the poll worker.
        /// </summary>
        private WmiObjectSet _wmiObj = new WmiObjectSet();

        #region other characteristics
        private bool _haveLoggedVersionWarning;
        private string _userName = String.Empty;
        private string _domain = String.Empty;
        /// <summary>
        /// The cached EFX version. A null value, or a zero major, means it must be read again.
        /// </summary>
        private int[] _parsedVer;
        /// <summary>
        /// Zero or false in these cache fields means not yet read from the current root;
        /// ResetRootCache returns them to that value.
        /// </summary>
        private ulong _maxVLANsPerGroup;
        private ulong _maxPortsPerGroup;
        private ulong _maxVLANsPerHost;
        private ulong _maxPortsPerHost;
        private ulong _maxPortGroups;
        private string _busDriverServiceName = String.Empty;
        private bool _supportsVLANs;
        private bool _supportsTeams;
        private bool _supportsDiags;
        #endregion cached characteristics

        /// <summary>
        /// Stored as an int so that ChangeState can swap it with Interlocked.Exchange.
        /// </summary>
        private int _state;
        private bool _busy;
        private BackgroundWorker _worker;
        private Timer rootSpammerTimer;

        /// <summary>
        /// Written by the UI thread and read by worker_DoWork when a run starts; see AttemptState.
        /// </summary>
        private AttemptState _attempt;

        /// <summary>
        /// Remembers the typed name for autocomplete, locks the inputs while the worker runs, and
        /// hides the form until the completion handler decides whether to show it again.
        /// </summary>
        private void OK_Click(object sender, EventArgs e)
        {
            user.AutoCompleteCustomSource.Add(user.Text);

            OK.Enabled = false;
            Cancel.Enabled = false;
            user.ReadOnly = true;
            pswrd.ReadOnly = true;
            _worker.RunWorkerAsync();
            Visible = false;
            Message = string.Empty;
        }

        /// <summary>
        /// Ends the attempt and reports the current state, usually the failure, through
        /// CompletionEvent. A worker that has not yet read _attempt will see Idle and stop.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            Visible = false;
            _attempt = AttemptState.Idle;
            
            if (CompletionEvent != null) 
            {
                CompletionEvent(this, State);
            }
        }

        private delegate void TimerRunningHandler(bool enabled);

        /// <summary>
        /// Does nothing while the form is being disposed. Calls from worker threads, such as the
        /// one from TryConnect, are queued onto the UI thread, where the timer can be changed.
        /// </summary>
        private void TimerRunning(bool enabled)
        {
            if (this.Disposing)
            {
                return;
            }
            
            if (this.InvokeRequired)
            {
                TimerRunningHandler invm = new TimerRunningHandler(TimerRunning);
                this.BeginInvoke(invm, new object[] { enabled }); 
                return;
            }

            rootSpammerTimer.Enabled = enabled;
        }

        /// <summary>
        /// Each tick hands one poll to a new worker. The timer stays off until that poll completes,
        /// so polls never overlap.
        /// </summary>
        private void rootSpammerTimer_Tick(object sender, EventArgs e)
        {
            if (this.Disposing)
            {
                return;
            }

            rootSpammerTimer.Enabled = false;

            BackgroundWorker spammerWorker = new BackgroundWorker();
            spammerWorker.DoWork += new DoWorkEventHandler(spammer_DoWork);
            spammerWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(spammer_RunWorkerCompleted);
            spammerWorker.RunWorkerAsync();
        }

        private void spammer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            TimerRunning(true);
        }

        /// <summary>
        /// Polls the EFX root. It retries when none was found before, clears the root and notifies
        /// when it vanishes, and adopts a root whose version differs from the cached one.
        /// </summary>
        private void spammer_DoWork(object sender, DoWorkEventArgs e)
        {
            if (!Ping(true))
            {
                return;
            }

            if (_wmiObj.Root == null)
            {
                /// We have not been able to get a root before, but its possible
                /// that maybe one is here now, so lets try again.
                /// 
                RefreshRoot();
                return;
            }

            // When the version matches, this freshly fetched root is dropped and _wmiObj.Root
            // keeps the earlier object.
            EFX_Root root = EFX_Root.GetExactlyOne(_WMI, _exHandler);

            if (null == root) 
            {
                _wmiObj.Root = null;
                NotifyRootState(ConnectionState.RootAccessibilityChanged);
                return;
            }

            int[] newVer = EFXVersion(root);

            // Uses the same rule as EfxVersionHasChanged, so an unknown old or new version never
            // counts as a change.
            if (AreVersionsUnequal(_parsedVer, newVer))
            {
                _wmiObj.Root = root;
                ResetRootCache();
                NotifyRootState(ConnectionState.RootVersionChanged);
            }
        }

        /// <summary>
        /// Builds the dialog and wires the handlers: text edits, the OK and Cancel buttons, the
        /// connection worker's DoWork and RunWorkerCompleted, and the root poll timer's Tick every
        /// 1700 ms. Enter and Escape map to Connect and Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Target));
            this.pswrd = new System.Windows.Forms.TextBox();
            this.user = new System.Windows.Forms.TextBox();
            this.Cancel = new System.Windows.Forms.Button();
            this.OK = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.testTimer = new System.Windows.Forms.Timer(this.components);
            this.msg = new System.Windows.Forms.Label();
            this.domainName = new System.Windows.Forms.Label();
            this.domainLabel = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this._worker = new System.ComponentModel.BackgroundWorker();
            this.rootSpammerTimer = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // pswrd
            // 
            this.pswrd.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pswrd.Location = new System.Drawing.Point(133, 157);
            this.pswrd.Name = "pswrd";
            this.pswrd.PasswordChar = '*';
            this.pswrd.Size = new System.Drawing.Size(219, 20);
            this.pswrd.TabIndex = 8;
            // 
            // user
            // 
            this.user.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.user.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Append;
            this.user.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.CustomSource;
            this.user.Location = new System.Drawing.Point(133, 115);
            this.user.Name = "user";
            this.user.Size = new System.Drawing.Size(219, 20);
            this.user.TabIndex = 7;
            this.user.TextChanged += new System.EventHandler(this.user_TextChanged);
            // 
            // Cancel
            // 
            this.Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Cancel.Location = new System.Drawing.Point(277, 263);
            this.Cancel.Name = "Cancel";
            this.Cancel.Size = new System.Drawing.Size(75, 23);
            this.Cancel.TabIndex = 16;
            this.Cancel.Text = "Cancel";
            this.Cancel.UseVisualStyleBackColor = true;
            this.Cancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // OK
            // 
            this.OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.OK.Location = new System.Drawing.Point(196, 263);
            this.OK.Name = "OK";
            this.OK.Size = new System.Drawing.Size(75, 23);
            this.OK.TabIndex = 14;
            this.OK.Text = "Connect";
            this.OK.UseVisualStyleBackColor = true;
            this.OK.Click += new System.EventHandler(this.OK_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(70, 160);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "Password:";
            // 
            // testTimer
            // 
            this.testTimer.Interval = 1000;
            // 
            // msg
            // 
            this.msg.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.msg.BackColor = System.Drawing.SystemColors.Control;
            this.msg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.msg.Location = new System.Drawing.Point(75, 191);
            this.msg.Name = "msg";
            this.msg.Size = new System.Drawing.Size(277, 61);
            this.msg.TabIndex = 13;
            this.msg.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.msg.Visible = false;
            // 
            // domainName
            // 
            this.domainName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.domainName.Location = new System.Drawing.Point(133, 139);
            this.domainName.Name = "domainName";
            this.domainName.Size = new System.Drawing.Size(219, 13);
            this.domainName.TabIndex = 12;
            // 
            // domainLabel
            // 
            this.domainLabel.AutoSize = true;
            this.domainLabel.Location = new System.Drawing.Point(70, 139);
            this.domainLabel.Name = "domainLabel";
            this.domainLabel.Size = new System.Drawing.Size(46, 13);
            this.domainLabel.TabIndex = 10;
            this.domainLabel.Text = "Domain:";
            this.domainLabel.Visible = false;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(70, 118);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(61, 13);
            this.label2.TabIndex = 11;
            this.label2.Text = "User name:";
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Location = new System.Drawing.Point(72, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(284, 97);
            this.label1.TabIndex = 9;
            this.label1.Text = resources.GetString("label1.Text");
            // 
            // pictureBox1
            // 
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pictureBox1.Image = ((System.Drawing.Image)(Branding.DialogImagePlaceholder50x100));
            this.pictureBox1.Location = new System.Drawing.Point(10, 9);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(50, 250);
            this.pictureBox1.TabIndex = 6;
            this.pictureBox1.TabStop = false;
            // 
            // _worker
            // 
            this._worker.DoWork += new System.ComponentModel.DoWorkEventHandler(this.worker_DoWork);
            this._worker.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.worker_RunWorkerCompleted);
            // 
            // rootSpammerTimer
            // 
            this.rootSpammerTimer.Interval = 1700;
            this.rootSpammerTimer.Tick += new System.EventHandler(this.rootSpammerTimer_Tick);
            // 
            // Target
            // 
            this.AcceptButton = this.OK;
            this.CancelButton = this.Cancel;
            this.ClientSize = new System.Drawing.Size(368, 295);
            this.Controls.Add(this.pswrd);
            this.Controls.Add(this.user);
            this.Controls.Add(this.Cancel);
            this.Controls.Add(this.OK);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.msg);
            this.Controls.Add(this.domainName);
            this.Controls.Add(this.domainLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.pictureBox1);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Target";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// These controls are created and laid out by InitializeComponent.
        /// </summary>
        private IContainer components;
        private TextBox pswrd;
        private TextBox user;
        private Button Cancel;
        private Button OK;
        private Label label3;
        private Timer testTimer;
        private Label msg;
        private Label domainName;
        private Label domainLabel;
        private Label label2;
        private Label label1;
        private PictureBox pictureBox1;
        #endregion UI
    }
}
