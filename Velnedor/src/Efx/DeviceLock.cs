/*
 * Holds shared constants and debug switches, and manages exclusive access to a network teaming
 * host. DeviceLock first takes a host-level lock through EfxTarget, then, for a local target only,
 * opens a driver singleton device and each port's device interface with read/write access and
 * share mode 0. While locked, a System.Timers.Timer refreshes the host lock periodically. Release
 * hands teardown to a BackgroundWorker and reuses the same timer to escalate the ILongJob through
 * a slow-close message and then a too-long stage, raising ReleaseComplete when the worker
 * finishes. The _releasing flag, swapped atomically, stops a second concurrent Release from
 * starting another teardown.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Management;
using System.Reflection;
using System.Text;
using System.Timers;

using Velnedor;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Velnedor.Efx
{
    /// <summary>
    /// Static holder of identifiers, build thresholds and WMI namespace paths shared by the Efx
    /// code.
    /// </summary>
    class Const
    {
        public const int BootRomReadOnlyBuild = 1016;
        public const int IscsiBootAwareBuild = 1060;
        public const int MinimumRelativeSnrBuild = 1010;
        /// <summary>
        /// Zero is reserved as the invalid value for each of these id kinds.
        /// </summary>
        public const ulong InvalidPortId = 0UL;
        public const ulong InvalidGroupId = 0UL;
        public const ulong InvalidNetworkAdapterId = 0UL;
        public const string Manufacturer = "Velnedor Communications";
        public const string ProductName = "Velnedor Adapter Manager";
        public const string DiagnosticScriptKey = "Diagnostic Script";
        /// <summary>
        /// The same two WMI namespaces appear twice, once with and once without the leading root
        /// segment.
        /// </summary>
        internal const string RootCimv2 = @"\root\cimv2";
        internal const string RootWmi = @"\root\wmi";
        internal const string Cimv2 = @"\cimv2";
        internal const string Wmi = @"\wmi";
        internal const long Tps = 10000000L;
        internal const uint MaxFirmwareStagingBlockLength = 1024u;

        /// <summary>
        /// Private so the class cannot be instantiated; every member is reached statically.
        /// </summary>
        private Const()
        {
        }

        ///<summary>The path for the registry key used to control the debug output.</summary>
        public static string SamDebugKeyPath
        {
            get
            {
                // For example: Software\Velnedor Communications\Velnedor Adapter Manager\Debug.
                return @"Software\" + Const.Manufacturer + @"\" + Const.ProductName + @"\Debug";
            }
        }

        ///<summary>The minimum driver version required to support this SDK</summary>
        public static readonly int[] MinimumVersion
            = new int[] { 2, 3, 20, 1078 };

        ///<summary>The minimum driver version required to support aggregation</summary>
        public static readonly int[] MinimumAggregationVersion
            = new int[] { 3, 0, 0 };

        /// <summary>
        /// The number of the operating system build numbers with NDIS 6.0 as opposed to NDIS 6.20 etc.
        /// </summary>
        public static byte Ndis6 = 6;
    }


    /// <summary>
    /// Logging facade whose public methods all carry Conditional("DEBUG"), so the compiler removes
    /// every call, including the evaluation of its arguments, from callers built without DEBUG.
    /// </summary>
    class Debugging
    {
        /// <summary>
        /// Walks the stack and returns the name of the first method not declared in Debugging, so
        /// helper-to-helper calls inside this class are skipped; it returns "&lt;unknown&gt;" when
        /// every frame belongs to this class.
        /// </summary>
        private static string GetCaller()
        {
            // Skipping one frame leaves GetCaller itself out of the walk.
            System.Diagnostics.StackTrace st = new System.Diagnostics.StackTrace(1);

            for (int s = 0; s < st.FrameCount; ++s)
            {
                System.Diagnostics.StackFrame sf = st.GetFrame(s);
                if (string.Compare(sf.GetMethod().DeclaringType.FullName,
                        typeof(Debugging).FullName) != 0)
                {
                    return sf.GetMethod().Name;
                }
            }

            return "<unknown>";
        }

        /// <summary>
        /// Decides whether a message of the required level is shown. The static _level is the
        /// default, and a numeric EFXTARGET_DEBUG environment variable, reread on every call,
        /// overrides it. With the default Warning (4), an Info (5) request fails and a Critical (1)
        /// request passes; setting the variable to 6 lets everything through up to Debug.
        /// </summary>
        private static bool TestLevel(Debugging.Level required)
        {
            Debugging.Level userLevel = _level;
            string envLevel = System.Environment.GetEnvironmentVariable("EFXTARGET_DEBUG");
            if (!string.IsNullOrEmpty(envLevel))
            {
                // A value that is not an integer, or that overflows Int32, makes Convert throw;
                // the exception is swallowed and the default level stays in force.
                try
                {
                    userLevel = (Debugging.Level)Convert.ToInt32(envLevel);
                }
                catch (Exception) { }
            }

            return (userLevel >= required);
        }

        /// <summary>
        /// Same rule as TestLevel but on the verbosity scale, with EFXTARGET_VERBOSE overriding
        /// _verbose; the default Always (0) passes only requests of NoVerbose (0).
        /// </summary>
        private static bool TestVerbose(Debugging.Level required)
        {
            Debugging.Level userVerb = _verbose;
            string envVerb = System.Environment.GetEnvironmentVariable("EFXTARGET_VERBOSE");
            if (!string.IsNullOrEmpty(envVerb))
            {
                try
                {
                    userVerb = (Debugging.Level)Convert.ToInt32(envVerb);
                }
                catch (Exception) { }
            }

            return (userVerb >= required);
        }

        /// <summary>
        /// Formatting runs only in DEBUG builds; a format string that refers to more arguments than
        /// p supplies throws FormatException here.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        public static void Output(Exception ex, string message, params object[] p)
        {
            string msg = string.Format(message, p);
        }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void OutputHalt(Exception ex, string message, params object[] p)
        {
            // Stops in the debugger on the calling thread; ex, message and p are not read.
            System.Diagnostics.Debugger.Break();
        }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void WriteLineHalt(string message, params object[] p)
        {
            System.Diagnostics.Debugger.Break();
        }

        [System.Diagnostics.Conditional("DEBUG")]
        public static void WriteLine(string message, params object[] p) { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void WriteLine(string message) { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void WriteLineIf(bool cond, string message, params object[] p) { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void WriteLineIf(bool cond, string message) { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void Write(string message, params object[] p) { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void Write(string message) { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void WriteIf(bool cond, string message, params object[] p) { }

        [System.Diagnostics.Conditional("DEBUG")]
        public static void DebugLine(string message, params object[] p) { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void DebugLine(string message) { }

        [System.Diagnostics.Conditional("DEBUG")]
        public static void InfoLine(string message, params object[] p) { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void InfoLine(string message) { }

        [System.Diagnostics.Conditional("DEBUG")]
        public static void WarningLine(string message, params object[] p) { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void WarningLine(string message) { }

        [System.Diagnostics.Conditional("DEBUG")]
        public static void MinorLine(string message, params object[] p) { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void MinorLine(string message) { }

        [System.Diagnostics.Conditional("DEBUG")]
        public static void MajorLine(string message, params object[] p) { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void MajorLine(string message) { }

        [System.Diagnostics.Conditional("DEBUG")]
        public static void CriticalLine(string message, params object[] p) { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void CriticalLine(string message) { }

        [System.Diagnostics.Conditional("DEBUG")]
        public static void VerboseLine(string message, params object[] p) { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void VVerboseLine(string message, params object[] p) { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void VVVerboseLine(string message, params object[] p) { }

        [System.Diagnostics.Conditional("DEBUG")]
        public static void Enter(string message, params object[] p) { }
        [System.Diagnostics.Conditional("DEBUG")]
        public static void Exit(string message, params object[] p) { }

        /// <summary>
        /// Default severity threshold: messages from Always through Warning pass unless
        /// EFXTARGET_DEBUG overrides it.
        /// </summary>
        private static Debugging.Level _level = Debugging.Level.Warning;
        private static Debugging.Level _verbose = Debugging.Level.Always;
        private static bool showTime = true;
        private static bool showThread = true;
        private static string pfx = "[EFXTARGET] ";

        /// <summary>
        /// One enum carries two scales: severity from 0 to 6, where a higher number is less severe,
        /// and verbosity from 0 to 3. Names on the two scales share numbers, so NoVerbose equals
        /// Always and Verbose equals Critical.
        /// </summary>
        public enum Level
        {
            Always = 0,
            Critical = 1,
            Major = 2,
            Minor = 3,
            Warning = 4,
            Info = 5,
            Debug = 6,
            NoVerbose = 0,
            Verbose = 1,
            VVerbose = 2,
            VVVerbose = 3,
        }
    }

    /// <summary>
    /// Lock and Retry acquire, Release tears down asynchronously. _haveLocks becomes true only
    /// after every acquisition step has succeeded and is cleared only by the release worker, and
    /// Dispose(true) must come after that worker has finished.
    /// </summary>
    class DeviceLock : IDisposable
    {
        #region Constants and structures
        /// <summary>
        /// One-shot delay, counted from the start of Release, before the job is told that the
        /// release is slow.
        /// </summary>
        private const int _initialLongJobDelay = 2500; // ms
        /// <summary>
        /// 2500 × 6 = 15000 ms, counted from the slow-close tick, before the job is allowed to
        /// close outright.
        /// </summary>
        private const int _tooLongDelay = _initialLongJobDelay * 6; // ms

        //Windows constants

        private const int NotReleasing = 0;
        /// <summary>
        /// Values of _releasing; Release swaps them with Interlocked.Exchange so only one caller
        /// starts the worker.
        /// </summary>
        private const int Releasing = 1;

        /// <summary>
        /// Win32 access rights and creation dispositions passed to CreateFile.
        /// </summary>
        private const uint GENERIC_READ = 0x80000000;
        private const uint GENERIC_WRITE = 0x40000000;
        private const uint GENERIC_EXECUTE = 0x20000000;
        private const uint GENERIC_ALL = 0x10000000;
        private const uint CREATE_NEW = 1;
        private const uint CREATE_ALWAYS = 2;
        private const uint OPEN_EXISTING = 3;
        private const uint OPEN_ALWAYS = 4;
        private const uint TRUNCATE_EXISTING = 5;

        #endregion

        /// <summary>
        /// One handle per port that opened in OpenPorts; null whenever no port handles are held.
        /// </summary>
        private List<IntPtr> _portHandles;
        /// <summary>
        /// Ports whose device interface failed to open in the last OpenPorts call; kept after the
        /// failure for UnopenablePorts and the error text.
        /// </summary>
        private List<Port> _unopenablePorts;
        /// <summary>
        /// Copy of the ports given to Lock, reused by every Retry.
        /// </summary>
        private List<Port> _ports;
        private EfxTarget _target;
        private bool _haveLocks;
        /// <summary>
        /// Lock string of the other holder when the host lock was refused; empty after a successful
        /// host lock and null before any attempt.
        /// </summary>
        private string _lockOwner;
        /// <summary>
        /// A single timer serves three roles chosen by _timerState: periodic refresh, the
        /// slow-close warning and the too-long allowance.
        /// </summary>
        private System.Timers.Timer _timer;
        private bool _disposed;
        private bool _retainDeviceLockOnDisposal;
        /// <summary>
        /// NotReleasing or Releasing; set by Release and cleared as the last step of worker_DoWork.
        /// </summary>
        private int _releasing;
        /// <summary>
        /// Job passed to the current Release; it is non-null from Release until the worker
        /// completes.
        /// </summary>
        private ILongJob _longJob;
        private TimerState _timerState;
        /// <summary>
        /// Outcome of the last lock attempt or release, read by ToString.
        /// </summary>
        private ErrorState _errorState;

        /// <summary>
        /// Returns a Win32 handle, or INVALID_HANDLE_VALUE (-1) on failure. The security parameter
        /// is a class so that null can be passed for it.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern IntPtr CreateFile(string lpFileName,
                                        uint dwDesiredAccess,
                                        uint dwShareMode,
                                        SecurityAttributes lpSecurityAttributes,
                                        uint dwCreationDisposition,
                                        uint dwFlagsAndAttributes,
                                        IntPtr hTemplateFile);

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        static extern void CloseHandle(IntPtr handle);

        /// <summary>
        /// Locked means every lock is held; each No* value names the acquisition step that failed.
        /// </summary>
        private enum ErrorState
        {
            None = 0,
            Locked,
            NoTargetLock,
            NoSingletonAccess,
            NoPortAccess,
        }

        /// <summary>
        /// Tells timer_Elapsed what a tick means. Unknown matches no case in its switch, so such a
        /// tick does nothing.
        /// </summary>
        private enum TimerState
        {
            Unknown = 0,
            Refresh,
            SlowClose,
            TooLong
        }

        private class SecurityAttributes
        {
            public uint nLength;
            public IntPtr lpSecurityDescriptor = IntPtr.Zero;
            public bool bInheritHandle;
        }

        /// <summary>
        /// Handle to the driver singleton device, or IntPtr.Zero when it is not open.
        /// </summary>
        private IntPtr _singleton = IntPtr.Zero;




        /// <summary>
        /// Only stores the target; no lock or timer exists until Lock is called.
        /// </summary>
        internal DeviceLock(EfxTarget target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }

            _target = target;
        }

        /// <summary>
        /// Copies the ports, treating null as none, and creates a new timer wired to timer_Elapsed
        /// in refresh mode but stopped. It then makes one lock attempt; the timer starts only when
        /// Retry succeeds. On false, ToString explains which step failed.
        /// </summary>
        internal bool Lock(IEnumerable<Port> ports, string task, bool force)
        {
            if (task == null)
            {
                throw new ArgumentNullException("task");
            }

            if (ports != null)
            {
                _ports = new List<Port>(ports);
            }
            else
            {
                _ports = new List<Port>();
            }

            _timer = new System.Timers.Timer();
            _timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);

            UseTimerForRefresh(false);
            return Retry(task, force);
        }

        /// <summary>
        /// Refresh mode repeats every RefreshPeriodSecs seconds, so a period of 30 gives an
        /// Interval of 30000 ms. Interval is set before Enabled so the new period applies from the
        /// start.
        /// </summary>
        private void UseTimerForRefresh(bool enabled)
        {
            _timerState = TimerState.Refresh;
            _timer.Interval = _target.RefreshPeriodSecs * 1000;
            _timer.AutoReset = true;
            _timer.Enabled = enabled;
        }

        /// <summary>
        /// AutoReset false makes this a single tick after 2500 ms unless the timer is rearmed.
        /// </summary>
        private void UseTimerForSlowClose(bool enabled)
        {
            _timerState = TimerState.SlowClose;
            _timer.Interval = _initialLongJobDelay;
            _timer.AutoReset = false;
            _timer.Enabled = enabled;
        }

        private void UseTimerForTooLong(bool enabled)
        {
            _timerState = TimerState.TooLong;
            _timer.Interval = _tooLongDelay;
            _timer.AutoReset = false;
            _timer.Enabled = enabled;
        }

        /// <summary>
        /// Leaves Interval as it was; it only disables the timer and marks any tick as meaningless.
        /// </summary>
        private void UseTimerForNothing()
        {
            _timerState = TimerState.Unknown;
            _timer.AutoReset = false;
            _timer.Enabled = false;
        }

        /// <summary>
        /// Runs on a thread-pool thread. The timer is stopped first so that a slow RefreshLock
        /// cannot overlap the next tick, and in refresh mode it is restarted only after the
        /// refresh. Ticks that arrive once the locks are gone do nothing, so the release worker
        /// finishes undisturbed.
        /// </summary>
        private void timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (_disposed)
            {
                // don't generate timer events until disposal is complete.
                return;
            }

            _timer.Stop();

            if (!HaveLocks)
            {
                return;
            }

            switch (_timerState)
            {
                case TimerState.Refresh:
                    _target.RefreshLock();
                    _timer.Start();
                    break;

                case TimerState.SlowClose:
                    // Allow the release to complete if enough time has passed
                    // but warn that it's taking longer than expected
                    _longJob.AllowClose(false);
                    _longJob.ShowMessage();
                    // Rearms the same timer as a one-shot for the 15000 ms stage; if the release
                    // finishes first, worker_DoWork switches back to stopped refresh mode, which
                    // cancels this tick.
                    UseTimerForTooLong(true);
                    break;

                case TimerState.TooLong:
                    // Let the job know that it can close as it's taking too long.
                    UseTimerForNothing();
                    _longJob.AllowClose(true);
                    break;
            }
        }

        /// <summary>
        /// The finalizer path only marks the object disposed; it neither closes handles nor unlocks
        /// the host.
        /// </summary>
        ~DeviceLock()
        {
            Dispose(false);
        }

        #region IDisposable Members

        /// <summary>
        /// Must follow a completed Release, because Dispose(true) throws while HaveLocks is still
        /// true.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// When true, the release worker leaves the host lock in place and only closes the local
        /// device handles.
        /// </summary>
        public bool RetainLockOnDisposal
        {
            get
            {
                return _retainDeviceLockOnDisposal;
            }

            set
            {
                _retainDeviceLockOnDisposal = value;
            }
        }
        #endregion

        /// <summary>
        /// _disposed is set before the HaveLocks check, so after the exception a later Dispose
        /// returns quietly and timer ticks are ignored from then on.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;

            if (disposing)
            {
                // The Release handles "lost" Target locks and whatnot
                if (HaveLocks)
                {
                    throw new InvalidOperationException("Disposing a DeviceLock before it's Release() call.");
                }

                _errorState = ErrorState.None;
            }
        }

        /// <summary>
        /// True only when no release is in progress and no locks are held.
        /// </summary>
        public bool MayLock
        {
            get
            {
                return _releasing == NotReleasing && HaveLocks == false;
            }
        }

        /// <summary>
        /// Returns at once and tears down on a BackgroundWorker; callers learn of completion
        /// through ReleaseComplete. Does nothing when no locks are held, and a second call made
        /// while a release is running returns without touching its job.
        /// </summary>
        public void Release(ILongJob job)
        {
            if (job == null)
            {
                throw new ArgumentNullException("job");
            }

            if (!HaveLocks)
            {
                // Nothing to do if the host is already unlocked.
                return;
            }

            // Exchange sets the flag and reports its old value in one atomic step, so two racing
            // callers cannot both see NotReleasing.
            int releasingValue = System.Threading.Interlocked.Exchange(ref _releasing, Releasing);
            if (releasingValue == Releasing)
            {
                // Someone else already took it upon themselves to do the release of the DeviceLock
                return;
            }

            // Stops refresh ticks before the timer is rearmed for the slow-close stage, so the
            // host lock is not refreshed during teardown.
            _timer.Enabled = false;
            _longJob = job;
            UseTimerForSlowClose(true);

            BackgroundWorker releaseWorker = new BackgroundWorker();
            releaseWorker.DoWork += new DoWorkEventHandler(worker_DoWork);
            releaseWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            // BackgroundWorker raises RunWorkerCompleted through the synchronization context
            // captured here when one exists, such as a UI thread.
            releaseWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Raises ReleaseComplete first, then hides the message again and drops the job so that a
        /// later Release can supply a new one.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            OnReleaseComplete();
            _longJob.HideMessage();
            _longJob = null;
        }

        /// <summary>
        /// Passes this lock as the sender, and only when a handler is subscribed.
        /// </summary>
        protected virtual void OnReleaseComplete()
        {
            if (ReleaseComplete != null)
            {
                ReleaseComplete(this);
            }
        }

        public delegate void ReleaseCompleteHandler(object sender);
        public event ReleaseCompleteHandler ReleaseComplete;

        /// <summary>
        /// Order matters. The host lock is dropped, unless it is retained, before the local handles
        /// close. _releasing is cleared last, after _haveLocks is false, so MayLock and Retry see a
        /// consistent state. Switching the timer back to stopped refresh mode cancels any pending
        /// slow-close or too-long tick.
        /// </summary>
        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (!_retainDeviceLockOnDisposal)
            {
                _target.UnlockHost();
            }
            CloseSingleton();
            ClosePorts();
            _longJob.HideMessage();

            UseTimerForRefresh(false);
            _errorState = ErrorState.None;
            _haveLocks = false;

            _releasing = NotReleasing;
        }

        /// <summary>
        /// Runs the full lock sequence: the host lock through EfxTarget, then, for a local target,
        /// the singleton device and every port. Each failing step undoes the earlier ones and
        /// records which step failed; a remote target holds only the host lock. Returns false
        /// without changing anything while a release is running or when locks are already held.
        /// </summary>
        internal bool Retry(String task, bool force)
        {
            if (_releasing == Releasing)
            {
                if (System.Diagnostics.Debugger.IsAttached) System.Diagnostics.Debugger.Break();
                return false;
            }

            if (HaveLocks)
            {
                return false;
            }

            if (!_target.LockHost(force, task))
            {
                // Keeps the other holder's lock string so that ToString can show its user, host
                // and task.
                _lockOwner = _target.LockString;
                _errorState = ErrorState.NoTargetLock;
                return false;
            }
            _lockOwner = string.Empty;

            if (_target.IsLocal)
            {
                if (!OpenSingleton())
                {
                    _errorState = ErrorState.NoSingletonAccess;
                    _target.UnlockHost();
                    return false;
                }

                if (!OpenPorts())
                {
                    _errorState = ErrorState.NoPortAccess;
                    _target.UnlockHost();
                    CloseSingleton();
                    return false;
                }
            }

            _errorState = ErrorState.Locked;
            // The timer is in refresh mode at this point, set by Lock or by the release worker, so
            // this starts the periodic RefreshLock calls.
            _timer.Start();
            _haveLocks = true;
            return true;
        }

        internal bool HaveLocks
        {
            get
            {
                return _haveLocks;
            }
        }

        /// <summary>
        /// Read straight from the target on every access, not from _lockOwner.
        /// </summary>
        internal string[] LockOwner
        {
            get
            {
                return _target.LockOwner;
            }
        }

        /// <summary>
        /// Returns a copy, or an empty array before any OpenPorts attempt.
        /// </summary>
        internal Port[] UnopenablePorts
        {
            get
            {
                if (_unopenablePorts == null)
                {
                    return new Port[0];
                }
                return _unopenablePorts.ToArray();
            }
        }

        /// <summary>
        /// Maps the recorded _errorState to user-facing text, so the message describes the last
        /// attempt or release rather than querying the devices.
        /// </summary>
        public override string ToString()
        {
            if (_errorState == ErrorState.None)
            {
                return
@"No error has been reported.  The host has not been locked.";
            }

            if (_errorState == ErrorState.Locked)
            {
                return "All device locks in place.";
            }

            StringBuilder msg = new StringBuilder();
            if (_errorState == ErrorState.NoSingletonAccess)
            {
                msg.AppendLine(
"It has not been possible to access the teaming driver. This is usually because either:\r\n" +
" 1) your account does not have sufficient privilege, or,\r\n" +
" 2) the driver has been disabled, or,\r\n" +
" 3) the driver has been uninstalled, or, 4) because some other driver error has occurred.\r\n" +
"\r\n" +
"To check this driver, please use Device Manager and look in System Devices.\r\n" +
"\r\n");
            }
            else if (_errorState == ErrorState.NoPortAccess)
            {
                // With two failed ports the heading reads "adapters"; with one it reads "adapter".
                if (_unopenablePorts.Count > 0)
                {
                    msg.AppendFormat("It has not been possible to access the following network adapter{0}:\r\n\r\n",
                        _unopenablePorts.Count > 1 ? "s" : "");
                    foreach (Port p in _unopenablePorts)
                    {
                        msg.AppendLine("  " + p.Name);
                    }
                }
                else
                {
                    msg.AppendFormat("It has not been possible to access a network adapter.");
                }

                msg.Append(
"\r\nThis is usually because a driver has been disabled or uninstalled or because some other driver error has occurred.  To check this driver, please use Device Manager and look in Network Adapters.\r\n");
            }
            else if (_errorState == ErrorState.NoTargetLock)
            {
                msg.Append(
"Another user is currently re-configuring the host, their details are below.\r\n\r\n");
                // Each field is taken from the saved lock string through EfxTarget's static
                // helpers; a null string shows "<not available>" instead.
                msg.AppendFormat("User name:\t{0}\r\n", _lockOwner != null ?
                     EfxTarget.LockUserName(_lockOwner) : "<not available>");
                msg.AppendFormat("Host name:\t{0}\r\n", _lockOwner != null ?
                     EfxTarget.LockHostName(_lockOwner) : "<not available>");
                msg.AppendFormat("Task:\t\t{0}\r\n", _lockOwner != null ?
                     EfxTarget.LockTask(_lockOwner) : "<not available>");
            }
            return msg.ToString();
        }

        /// <summary>
        /// All-or-nothing: every port is tried so that the full list of failures is known, and if
        /// any port failed, the handles that did open are closed again. An empty port list succeeds
        /// with no handles.
        /// </summary>
        private bool OpenPorts()
        {
            _portHandles = new List<IntPtr>();
            _unopenablePorts = new List<Port>();

            foreach (Port p in _ports)
            {
                IntPtr handle = OpenAdapter(p.DeviceInterfaceFilePath);
                if (IsHandleValid(handle.ToInt64()))
                {
                    _portHandles.Add(handle);
                }
                else
                {
                    _unopenablePorts.Add(p);
                }
            }

            if (_unopenablePorts.Count > 0)
            {
                ClosePorts();
            }

            return (_unopenablePorts.Count == 0);
        }

        /// <summary>
        /// Detaches the list before closing it, so a repeated call, or one made after a failed
        /// OpenPorts, finds null and returns.
        /// </summary>
        private void ClosePorts()
        {
            List<IntPtr> portHandles = _portHandles;
            _portHandles = null;

            if (portHandles == null)
            {
                return;
            }

            foreach (IntPtr h in portHandles)
            {
                CloseAdapter(h);
            }
            portHandles.Clear();
        }

        /// <summary>
        /// Rejects both INVALID_HANDLE_VALUE, which is -1 after widening to long, and a zero
        /// handle.
        /// </summary>
        private static bool IsHandleValid(long handle)
        {
            return (handle != unchecked((int)0xFFFFFFFF) && handle != 0);
        }

        /// <summary>
        /// Requests read and write access with share mode 0 and opens only an existing device. A
        /// failure comes back as an invalid handle, not as an exception.
        /// </summary>
        private static IntPtr OpenAdapter(string path)
        {
            IntPtr ret = new IntPtr();

            ret = CreateFile(path,
                GENERIC_WRITE | GENERIC_READ,
                0,
                null,
                OPEN_EXISTING,
                0,
                IntPtr.Zero);

            return ret;
        }

        private static void CloseAdapter(IntPtr adapterHandle)
        {
            CloseHandle(adapterHandle);
        }

        private bool OpenSingleton()
        {
            _singleton = OpenAdapter(@"\\?\EFX_SINGLETON");
            return HaveSingletonHandle;
        }

        /// <summary>
        /// Opens the singleton device and, if that works, closes it at once, to test whether it can
        /// be opened right now without keeping it.
        /// </summary>
        public static bool IsLocalLockable()
        {
            IntPtr singleton = OpenAdapter(@"\\?\EFX_SINGLETON");
            bool retval = IsHandleValid(singleton.ToInt64());
            if (retval)
            {
                CloseHandle(singleton);
            }

            return retval;
        }

        private bool HaveSingletonHandle
        {
            get
            {
                return IsHandleValid(_singleton.ToInt64());
            }
        }

        /// <summary>
        /// Resets the field to zero after closing, so a second call, such as one from the release
        /// worker after Retry's own unwinding, does nothing.
        /// </summary>
        private void CloseSingleton()
        {
            if (HaveSingletonHandle)
            {
                CloseHandle(_singleton);
                _singleton = IntPtr.Zero;
            }
        }
    }
}
