/*
 * Wraps one managed network object (port, VLAN adapter or team, as the ObjectType switches show)
 * as a Windows Forms Control that holds its display text properties, IP addresses, cached WMI
 * backing objects and several state flags. Requests such as memo, name, statistics reset or IPv4
 * addressing only enqueue a DataAction through PushAction. A later UpdateData call first
 * revalidates the backing object, then swaps out the queue and runs the queued actions in order,
 * passing each completion code to the caller's callback unless the handler returns
 * DoNotCallbackCode. State, property, queue, UI lock and deletion changes are published through
 * events whose add and remove accessors lock on the instance. Once ChangeDeletingState sets
 * DataStop, queued actions are answered with FlushCode instead of being run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.ComponentModel;
using System.Management;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using Velnedor.WMI.EFX;


namespace Velnedor.Sam
{
    /// <summary>
    /// Base class provides resource management for system objects.
    /// </summary>
    internal class ObjectBase : Control, IDisposable
    {
        #region Construction

        /// <summary>
        /// This constructor skips Init, so the container, property array and address list stay null
        /// and no root is set; the other three constructors all go through Init.
        /// </summary>
        internal ObjectBase() : base() { }

        internal ObjectBase(string name, PortGroup pg, RootViewControl root)
        {
            Init(name, root, pg);
        }

        internal ObjectBase(string name, RootViewControl root)
        {
            Init(name, root, null);
        }

        /// <summary>
        /// Passing string.Empty rather than null lets a group-only object pass Init's null check on
        /// name.
        /// </summary>
        internal ObjectBase(PortGroup pg, RootViewControl root)
        {
            Init(string.Empty, root, pg);
        }

        private void Init(string name, RootViewControl root, PortGroup pg)
        {
            if (name == null) { throw new ArgumentNullException("name"); }
            if (root == null) { throw new ArgumentNullException("root"); }

            // The container owns components registered through Add, and Dispose(true) disposes it
            // together with them.
            components = new Container();

            // Every slot starts as an empty string so the indexer's Equals call and the Length
            // checks in ParseIPAddresses always have a non-null value to work on.
            _properties = new string[(int)Index._count];
            for (int i = 0; i < _properties.Length; ++i)
            {
                _properties[i] = string.Empty;
            }
            _ipAddresses = new List<AddressData>();

            // Going through the Name property sets both Control.Name and slot Index.Name; no
            // PropertyChanged subscriber can exist yet, so nothing is raised here.
            Name = name;
            _root = root;
            _portGroup = pg;
            // Query failures from the WMI layer are routed to queryExceptionHandler, which
            // forwards them to WmiError subscribers.
            _queryExceptionHandler = new Velnedor.WMI.EFX.EFX.QueryExceptionHandler(queryExceptionHandler);
        }

        /// <summary>
        /// Destructor.
        /// </summary>
        ~ObjectBase()
        {
            // The finalizer passes false, which skips UI removal, action flushing and component
            // disposal.
            Dispose(false);
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // After an explicit Dispose the finalizer is no longer needed, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The Deleted state makes repeated calls a no-op. The UI is removed before pending actions
        /// are discarded. The finalizer path only marks the object Deleted. The Control's own
        /// disposal runs in every case.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_wmiState != (int)ObjectState.State.Disposing)
            {
                if (disposing)
                {
                    DeleteUI();
                    FlushActions();
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
            }
            // Setting Disposing on both paths makes any later Add or Remove throw
            // ObjectDisposedException.
            _wmiState = (int)ObjectState.State.Disposing;
            base.Dispose(disposing);
        }

        #endregion

        public override string ToString()
        {
            return Name;
        }

        internal void Add(IComponent item)
        {
            // Items are refused after disposal, and a null item is silently ignored.
            if (_wmiState == (int)ObjectState.State.Disposing)
            {
                throw new ObjectDisposedException(Name);
            }
            if (item == null) { return; }
            components.Add(item);
        }

        internal void Remove(IComponent item)
        {
            if (_wmiState == (int)ObjectState.State.Disposing)
            {
                throw new ObjectDisposedException(Name);
            }
            if (item == null) { return; }
            // Remove both detaches and disposes the item, so the caller must not use it
            // afterwards.
            components.Remove(item);
            item.Dispose();
        }

        internal void ForceRefresh()
        {
        }


        #region Private data

        private IContainer components;

        private string[] _properties;
        
        protected List<AddressData> _ipAddresses;

        /// <summary>
        /// Holds an ObjectState.State as an int so it can be swapped with Interlocked.Exchange. It
        /// starts as NotFound.
        /// </summary>
        private int _wmiState = (int)ObjectState.State.NotFound;

        /// <summary>
        /// Holds a DataQueueStates value as an int for the same Interlocked use. It is read through
        /// DataQueueState, which may report Busy instead.
        /// </summary>
        private int _state = (int)DataQueueStates.NotQueued;
        /// <summary>
        /// Holds 0 or 1 and is written with Interlocked.Exchange by the Rescan setter.
        /// </summary>
        private int rescanning;
        private bool _busy;
        private PortGroup _portGroup;

        // Next WMI refresh must not be before this date and time (when Blinkenlights will recommend it)
        private DateTime _nextRefresh = DateTime.Now;

        private bool _hasRefreshed = false;
        
        // NotifyUI this object wants to be stuck at the front of the update queue (eg to update what the user sees)
        private bool _immediateRefresh = true;

        // Baseclass to hold what I can about ethernet ports and devices.
        protected InterfaceStats _stats = new InterfaceStats();

        // Encapsulates the name based WMI objects
        protected WmiObjectSet _wmiObj = new WmiObjectSet();
        
        // Locking changes
        private StateLock _enqueued = new StateLock(false);

        internal Velnedor.WMI.EFX.EFX.QueryExceptionHandler _queryExceptionHandler;

        // Host and core application state.
        private RootViewControl _root;

        #endregion

        /// <summary>
        /// Forwards the failure with noRecord false, and does nothing when WmiError has no
        /// subscribers.
        /// </summary>
        void queryExceptionHandler(Exception ex, string query)
        {
            if (_wmiError != null)
            {
                _wmiError(this, ex, query, false);
            }
        }
        

        #region Memos

        protected string _memo = string.Empty;
        internal string Memo
        {
            get { return _memo; }
            // A null memo is stored as an empty string, so Memo never returns null.
            set { _memo = (value != null) ? value : string.Empty; }
        }

        #endregion

        #region Target Data

        /// <summary>
        /// For use of Host only
        /// </summary>
        internal RootViewControl Root
        {
            get { return _root; }
        }

        /// <summary>
        /// Must test 'Local' before trying to use WMI!
        /// </summary>
        internal Target TargetHost
        {
            // Reads through _root on every access, so it reflects whatever target the root holds
            // at that moment.
            get { return _root.TargetHost; }
        }

        internal WmiObjectSet WMIObjects
        {
            // Returns a new WmiObjectSet built from the cached set rather than the field itself.
            get { return new WmiObjectSet(_wmiObj); }
        }

        /// <summary>
        /// Runs as a queued DataAction handler; CallData is the ObjectType boxed by
        /// ResetStatistics. A validation error is returned unchanged. Otherwise the remote counters
        /// of the matching WMI object are cleared, and an unmatched type or missing object leaves
        /// the result at CouldNotCallCode.
        /// </summary>
        private uint _ResetStatistics(DataAction data)
        {
            if (_wmiObj == null) { return unchecked((uint)-1); }
            ObjectType ot = (ObjectType)data.CallData;
            uint ec = ValidateBackingObjectImmediate(ot);
            if (EFX.IsError(ec)) { return ec; }

            // Preset so that unmatched types and null objects report -1, which
            // DataAction.CouldNotCall recognises.
            ec = unchecked((uint)-1);
            switch (ot)
            {
                case ObjectType.Port: if (_wmiObj.Port != null) { _wmiObj.Port.EFX_Port_ClearStatistics(out ec); } break;
                case ObjectType.VLAN: if (_wmiObj.NetAdapter != null) { _wmiObj.NetAdapter.EFX_NetworkAdapter_ClearStatistics(out ec); } break;
                case ObjectType.FT_Team: if (_wmiObj.PortGroup != null) { _wmiObj.PortGroup.EFX_PortGroup_ClearStatistics(out ec); } break;
            }
            return ec;
        }

        /// <summary>
        /// Local counters are cleared at once on the caller's thread, while the remote clear waits
        /// in the queue until the next UpdateData. With no stats object, nothing is queued either.
        /// </summary>
        internal void ResetStatistics(ObjectType ot, DataAction.MethodCompleteNotification callback, object userData)
        {
            if (_stats == null) { return; }

            _stats.Reset();

            PushAction(new DataAction.DataActionHandler(_ResetStatistics), ot, callback, userData);
        }


        /// <summary>
        /// CallData is the object[] {ObjectType, string} built by SetMemo. A success code sets
        /// Rescan, flagging the object for rescanning.
        /// </summary>
        private uint _SetMemo(DataAction data)
        {
            object[] args = (object[])data.CallData;
            ObjectType ot = (ObjectType)args[0];
            uint ec = ValidateBackingObjectImmediate(ot);
            if (EFX.IsError(ec)) { return ec; }

            ec = unchecked((uint)-1);
            switch (ot)
            {
                case ObjectType.Port: if (_wmiObj.Port != null) { _wmiObj.Port.EFX_Port_SetMemo((string)args[1], out ec); } break;
                case ObjectType.VLAN: if (_wmiObj.NetAdapter != null) { _wmiObj.NetAdapter.EFX_NetworkAdapter_SetMemo((string)args[1], out ec); } break;
                case ObjectType.FT_Team: if (_wmiObj.PortGroup != null) { _wmiObj.PortGroup.EFX_PortGroup_SetMemo((string)args[1], out ec); } break;
            }
            if (!EFX.IsError(ec))
            {
                Rescan = true;
            }
            return ec;
        }

        internal void SetMemo(ObjectType ot, string memo, DataAction.MethodCompleteNotification callback, object userData)
        {
            PushAction(new DataAction.DataActionHandler(_SetMemo), new object[] { ot, memo }, callback, userData);
        }

        private uint _SetName(DataAction data)
        {
            object[] args = (object[])data.CallData;
            ObjectType ot = (ObjectType)args[0];
            uint ec = ValidateBackingObjectImmediate(ot);
            if (EFX.IsError(ec)) { return ec; }

            // Only VLAN and FT_Team are handled here, so Port and every other type return
            // CouldNotCallCode.
            ec = unchecked((uint)-1);
            switch (ot)
            {
                case ObjectType.VLAN: if (_wmiObj.NetAdapter != null) { _wmiObj.NetAdapter.EFX_NetworkAdapter_SetName((string)args[1], out ec); } break;
                case ObjectType.FT_Team: if (_wmiObj.PortGroup != null) { _wmiObj.PortGroup.EFX_PortGroup_SetName((string)args[1], out ec); } break;
            }
            if (!EFX.IsError(ec))
            {
                Rescan = true;
            }
            return ec;
        }

        internal void SetName(ObjectType ot, string name, DataAction.MethodCompleteNotification callback, object userData)
        {
            PushAction(new DataAction.DataActionHandler(_SetName), new object[] { ot, name }, callback, userData);
        }

        /// <summary>
        /// Runs synchronously against CimAdapterConfig. DHCP calls EnableDHCP only. Static
        /// addressing calls EnableStatic, then sets the gateways, or clears them with nulls when
        /// either the gateway or the metric array is missing. The returned code comes from
        /// EnableDHCP or EnableStatic, and ConfigurationChanged is raised only when it is exactly
        /// 0, so code 1 does not raise it.
        /// </summary>
        internal uint SetIPv4AddressingImmediate(bool dhcp, string[] address, string[] mask, string[] gateway, ushort[] metric)
        {
            uint err = unchecked((uint)-1);
            if (_wmiObj == null || _wmiObj.CimAdapterConfig == null)
            {
                return unchecked((uint)-1);
            }

            if (dhcp)
            {
                err = _wmiObj.CimAdapterConfig.EnableDHCP();
            }
            else
            {
                err = _wmiObj.CimAdapterConfig.EnableStatic(address, mask);
                if (gateway != null && metric != null)
                {
                    _wmiObj.CimAdapterConfig.SetGateways(gateway, metric);
                }
                else
                {
                    _wmiObj.CimAdapterConfig.SetGateways(null, null);
                }
            }                
            
            if (err == 0)
            {
                Group.RaiseConfigurationChanged(this);
            }
            return err;
        }

        private uint _SetIPv4Addressing(DataAction data)
        {
            // CallData is the IP4Data built by one of the SetIPv4Addressing overloads.
            IP4Data ipd = data.CallData as IP4Data;
            return SetIPv4AddressingImmediate(ipd.DHCP, ipd.Address, ipd.Mask, ipd.Gateway, ipd.Metric);
        }

        /// <summary>
        /// Queues a switch to DHCP, with all address arrays null.
        /// </summary>
        internal void SetIPv4Addressing(DataAction.MethodCompleteNotification callback, object userData)
        {
            PushAction(new DataAction.DataActionHandler(_SetIPv4Addressing), new IP4Data(true, null, null, null), callback, userData);
        }

        /// <summary>
        /// Queues static addressing; IP4Data derives one metric per gateway.
        /// </summary>
        internal void SetIPv4Addressing(string[] addr, string[] mask, string[] gate, DataAction.MethodCompleteNotification callback, object userData)
        {
            PushAction(new DataAction.DataActionHandler(_SetIPv4Addressing), new IP4Data(false, addr, mask, gate), callback, userData);
        }

        /// <summary>
        /// Bundles the arguments for _SetIPv4Addressing; its fields are readonly after
        /// construction.
        /// </summary>
        internal class IP4Data
        {
            internal readonly bool DHCP;
            internal readonly string[] Address;
            internal readonly string[] Mask;
            internal readonly string[] Gateway;
            internal readonly ushort[] Metric;

            internal IP4Data(bool dhcp, string[] addr, string[] mask, string[] gw)
            {
                DHCP = dhcp;
                Address = addr;
                Mask = mask;
                Gateway = gw;
                // Each gateway gets metric 10, so three gateways yield {10, 10, 10}. With no
                // gateways, Metric is null, which makes SetIPv4AddressingImmediate clear the
                // gateways.
                if (gw != null)
                {
                    Metric = new ushort[gw.Length];
                    for (int i = 0; i < gw.Length; i++)
                    {
                        Metric[i] = 10;
                    }
                }
                else
                {
                    Metric = null;
                }   
            }
        }

        /// <summary>
        /// We have a queue of 'actions'.  Each action is executed by the
        /// background process.  You can provide it a callback that gets called
        /// after the action completes.  If you want the process to check the 
        /// return code of the method call, you may need a default value for
        /// a failed action.  If the call fails completely for some unknown reason,
        /// we need to know something has gone wrong.  Cllback on failure is
        /// also desirable so you can retreat clean.
        /// </summary>
        internal class DataAction
        {
            /// <summary>
            /// A handler returns a uint completion code, which PopAction passes to the callback
            /// unless it equals DoNotCallbackCode.
            /// </summary>
            internal delegate uint DataActionHandler(DataAction data);
            internal delegate void MethodCompleteNotification(uint completionCode, object userData);

            /// <summary>
            /// As uint these are 0xFFFFFFFF down to 0xFFFFFFFB, well above the 0 to 100 codes that
            /// DecodeWmiError names.
            /// </summary>
            internal const uint CouldNotCallCode = unchecked((uint)-1);
            internal const uint DoNotCallbackCode = unchecked((uint)-2);
            internal const uint WmiFailureCode = unchecked((uint)-3);
            internal const uint FlushCode = unchecked((uint)-4);
            internal const uint CustomCode = unchecked((uint)-5);

            DataActionHandler callDown;
            object callData;
            object userData;
            MethodCompleteNotification callback;
            bool apply;

            internal DataAction(DataActionHandler calldown, object callData)
                : this(calldown, callData, null, null, false) { }
            
            internal DataAction(DataActionHandler callDown, object callData, MethodCompleteNotification callback, object userData)
                : this(callDown, callData, callback, userData, false) { }

            internal DataAction(DataActionHandler callDown, object callData, MethodCompleteNotification callback, object userData, bool apply)
            {
                this.callDown = callDown;
                this.callData = callData;
                this.userData = userData;
                this.callback = callback;
                this.apply = apply;
            }

            /// <summary>
            /// Only -1 counts here; the other special codes return false.
            /// </summary>
            internal static bool CouldNotCall(uint cc) { return cc == CouldNotCallCode; }

            internal DataActionHandler Handler { get { return callDown; } }

            internal object CallData { get { return callData; } }

            internal bool Apply { get { return apply; } }

            /// <summary>
            /// Both the callback and userData may be null, and a null callback means the
            /// notification is skipped.
            /// </summary>
            internal void NotifyCaller(uint completionCode)
            {
                if (callback != null) { callback(completionCode, userData); }
            }

            /// <summary>
            /// This overload sends the given data in place of the userData captured at
            /// construction.
            /// </summary>
            internal void NotifyCaller(uint completionCode, object data)
            {
                if (callback != null) { callback(completionCode, data); }
            }

            public override string ToString()
            {
                if (callData != null)
                {
                    return string.Format("{0} on {1}", callDown, callData.ToString());
                }
                return string.Format("{0} on <null>", callDown);
            }
        }

        /// <summary>
        /// Codes 0 and 1 both read as success, and 1 also sets rebootRequired. Codes 64 to 100
        /// index the table at err - 64, so 66 gives index 2, "Invalid subnet mask". Any other code
        /// becomes "Error " plus its decimal value, for example "Error 5".
        /// </summary>
        internal static string DecodeWmiError(uint err, out bool rebootRequired)
        {
            rebootRequired = (err == 1) ? true : false;
            if (err == 0 || err == 1)
            {
                return "Success";
            }

            if (err >= 64 && err <= 100)
            {
                return _sysErrs[err - 64];
            }
            return "Error " + err.ToString();
        }

        /// <summary>
        /// Must hold exactly 37 entries, one per code from 64 to 100 in order, to match the index
        /// arithmetic in DecodeWmiError.
        /// </summary>
        private static string[] _sysErrs = new string[]
        {
            "Method not supported on this platform",    // 0x1 64
            "Unknown failure",                          // 0x2 65
            "Invalid subnet mask",                      // 0x3 66
            "An error occurred while processing an Instance that was returned",     // 0x4 67
            "Invalid input parameter",                  // 0x5 68
            "More than 5 gateways specified",           // 0x6 69
            "Invalid IP address",                       // 0x7 70
            "Invalid gateway IP address",               // 0x8 71
            "An error occurred while accessing the Registry for the requested information",     // 0x9 72
            "Invalid domain name",                      // 0xA 73
            "Invalid host name",                        // 0xB 74
            "No primary/secondary WINS server defined", // 0xC 75
            "Invalid file",                             // 0xD 76
            "Invalid system path",                      // 0xE 77
            "File copy failed",                         // 0xF 78
            "Invalid security parameter",               // 0x10 79
            "Unable to configure TCP/IP service",       // 0x11 80
            "Unable to configure DHCP service",         // 0x12 81
            "Unable to renew DHCP lease",               // 0x13 82
            "Unable to release DHCP lease",             // 0x14 83
            "IP not enabled on adapter",                // 0x15 84
            "IPX not enabled on adapter",               // 0x16 85
            "Frame/network number bounds error",        // 0x17 86
            "Invalid frame type",                       // 0x18 87
            "Invalid network number",                   // 0x19 88
            "Duplicate network number",                 // 0x1A 89
            "Parameter out of bounds",                  // 0x1B 90
            "Access denied",                            // 0x1C 91
            "Out of memory",                            // 0x1D 92
            "Already exists",                           // 0x1E 93
            "Path, file or object not found",           // 0x1F 94
            "Unable to notify service",                 // 0x20 95
            "Unable to notify DNS service",             // 0x21 96
            "Interface not configurable",               // 0x22 97
            "Not all DHCP leases could be released/renewed",    // 0x23 98
            "",                                         // 0x24 99
            "DHCP not enabled on adapter",              // 0x25 100
        };

        /// <summary>
        /// Uses the same 64-to-100 indexing into _tryAgain, so 65 (index 1) returns true and 66
        /// returns false. Success codes never retry, and outside that range only 0x8007046c does.
        /// </summary>
        internal static bool RetryAfterThisError(uint err)
        {
            if (err == 0 || err == 1)
            {
                return false;
            }

            if (err >= 64 && err <= 100)
            {
                return _tryAgain[err - 64];
            }

            if (err == 0x8007046c)  //"Could not create the Wmi Port Object" //
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Entry i answers for code 64 + i, so this table and _sysErrs must keep the same length
        /// and order.
        /// </summary>
        static bool[] _tryAgain = new bool[]
        {
            false,  // 0x1 64
            true,   // 0x2 65
            false,  // 0x3 66
            true,   // 0x4 67
            false,  // 0x5 68
            false,  // 0x6 69
            false,  // 0x7 70
            false,  // 0x8 71
            true,   // 0x9 72
            false,  // 0xA 73
            false,  // 0xB 74
            false,  // 0xC 75
            false,  // 0xD 76
            false,  // 0xE 77
            false,  // 0xF 78
            false, // 0x10 79
            true,   // 0x11 80
            true,   // 0x12 81
            false,  // 0x13 82
            false,  // 0x14 83
            true,   // 0x15 84
            true,   // 0x16 85
            false,  // 0x17 86
            false,  // 0x18 87
            false,  // 0x19 88
            false,  // 0x1A 89
            false,  // 0x1B 90
            false, // 0x1C 91
            false, // 0x1D 92
            false, // 0x1E 93
            false, // 0x1F 94
            false, // 0x20 95
            false, // 0x21 96
            true,  // 0x22 97
            false, // 0x23 98
            false, // 0x24 99
            true,  // 0x25 100
        };


        #endregion
        
        #region Notifications

        /// <summary>
        /// Logging goes through _root, which Init requires to be non-null.
        /// </summary>
        internal void Log(EventLog.LogLevel level, string msg)
        {
            _root.Log(level, msg);
        }

        internal void Log(EventLog.LogLevel level, string fmt, params object[] p)
        {
            // Uses string.Format, so any braces in fmt must be valid placeholders or escaped.
            _root.Log(level, string.Format(fmt, p));
        }

        /// <summary>
        /// A write-only property whose setter does nothing here; subclasses may override it.
        /// </summary>
        internal virtual bool EnhancedMode
        {
            set { }
        }

        internal bool Local
        {
            get
            {
                // A null target counts as not local.
                return ((TargetHost != null) && (TargetHost.IsLocal));
            }
        }

        #region Names and Database keys
        // Identifies the object being worked on as uniquely as possible
        // This work was to aid in Database stuff.
        internal string Name
        {
            // The setter writes Control.Name first and then the indexer, which throws on null and
            // raises PropertyChanged only when the value actually changes.
            get { return this[Index.Name]; }
            set
            {
                // Name is required not to be null - must have a flag for no record[line].
                base.Name = value;
                this[Index.Name] = value;
            }
        }

        internal string Key
        {
            get { return this[Index.Key]; }
        }

        /// <summary>
        /// Replaces '/' and '#' with '_' and round brackets with square ones, so "a/b#(c)" becomes
        /// "a_b_[c]". An empty string stays empty, and a null argument throws when its Length is
        /// read.
        /// </summary>
        protected string GetEscapedName(string n)
        {
            string escaped;
            if (n.Length != 0)
            {
                escaped = n.Replace('/', '_');
                escaped = escaped.Replace('#', '_');
                escaped = escaped.Replace('(', '[');
                escaped = escaped.Replace(')', ']');
            }
            else
            {
                escaped = string.Empty;
            }
            return escaped;
        }

        /// <summary>
        /// The runtime type name prefixes the key, so an instance of a type named X with id 7 gets
        /// "X.7".
        /// </summary>
        protected void SetKey(ulong id)
        {
            this[Index.Key] = string.Format("{0}.{1}", GetType().Name, id);
        }

        /// <summary>
        /// The persistence flag is written inverted: type X with pgId 3, persistent true and id 5
        /// gives "X.3.False.5".
        /// </summary>
        protected void SetKey(ulong pgId, bool persistent, ulong id)
        {
            this[Index.Key] = string.Format("{0}.{1}.{2}.{3}", GetType().Name, pgId, !persistent, id);
        }

        protected void SetKey(string id)
        {
            this[Index.Key] = string.Format("{0}.{1}", GetType().Name, id);
        }
        #endregion

        #region State Change notification

        internal delegate void StateChangeNotification(ObjectBase sender, ObjectState.State prevState, ObjectState.State newState);
        StateChangeNotification _stateChanged;

        /// <summary>
        /// The accessors lock on the instance so concurrent subscribe and unsubscribe calls are
        /// serialized; every event in this class uses the same pattern.
        /// </summary>
        internal event StateChangeNotification StateChanged
        {
            add { lock (this) { _stateChanged += value; } }
            remove { lock (this) { _stateChanged -= value; } }
        }

        /// <summary>
        /// Subscribers run synchronously on the calling thread, and the result is true whether or
        /// not anyone listened.
        /// </summary>
        protected bool NotifyStateChanged(ObjectBase sender, ObjectState.State prevState, ObjectState.State newState)
        {
            if (_stateChanged != null)
            {
                _stateChanged(sender, prevState, newState);
            }
            return true;
        }

        #endregion

        #region Property Change notification

        internal delegate void PropertyChangeNotification(ObjectBase sender, ObjectBase.Index propertyIndex, string oldValue);
        PropertyChangeNotification _propertyChanged;

        internal event PropertyChangeNotification PropertyChanged
        {
            add { lock (this) { _propertyChanged += value; } }
            remove { lock (this) { _propertyChanged -= value; } }
        }
        #endregion

        #region Update queue notification
        internal delegate void UpdateCompleteNotification(ObjectBase sender, DataQueueStates oldValue, DataQueueStates newValue);
        UpdateCompleteNotification _updateComplete;

        internal event UpdateCompleteNotification UpdateComplete
        {
            add { lock (this) { _updateComplete += value; } }
            remove { lock (this) { _updateComplete -= value; } }
        }

        #endregion

        #region WMI query fails notification
        internal delegate void WmiErrorNotification(ObjectBase sender, Exception ex, string query, bool noRecord);
        WmiErrorNotification _wmiError;

        internal event WmiErrorNotification WmiError
        {
            add { lock (this) { _wmiError += value; } }
            remove { lock (this) { _wmiError -= value; } }
        }

        protected bool NotifyError(ObjectBase sender, Exception ex, string query, bool noRec)
        {
            if (_wmiError != null)
            {
                _wmiError(sender, ex, query, noRec);
            }
            return true;
        }

        /// <summary>
        /// Notifies only when there is something to report: an exception, a query or an empty
        /// result. With all three absent it returns false and raises nothing.
        /// </summary>
        protected bool NotifyError(Exception ex, string query, bool isEmpty)
        {
            if (ex != null || query != null || isEmpty)
            {
                if (_wmiError != null)
                {
                    _wmiError(this, ex, query, isEmpty);
                }
                return true;
            }
            return false;
        }

        protected bool NotifyError(Exception ex, string query)
        {
            return NotifyError(ex, query, false);
        }
        #endregion

        #region EventLogEntry notification

        internal enum EventLogEntryType
        {
            Any,
            NameChanged,
            MemoChanged,
        }

        internal delegate bool EventLogEntryNotification(ObjectBase sender, EventLog.LogLevel level, EventLogEntryType type, string message, out string reason);
        EventLogEntryNotification _eventLogEntry;

        internal event EventLogEntryNotification EventLogEntry
        {
            add { lock (this) { _eventLogEntry += value; } }
            remove { lock (this) { _eventLogEntry -= value; } }
        }

        /// <summary>
        /// With no subscriber the entry is approved with an empty reason. With several subscribers,
        /// the multicast call returns the last handler's result and reason.
        /// </summary>
        internal bool NotifyEventLog(EventLog.LogLevel level, EventLogEntryType type, string message, out string reason)
        {
            if (_eventLogEntry != null)
            {
                return _eventLogEntry(this, level, type, message, out reason);
            }
            reason = string.Empty;
            return true;
        }

        internal bool NotifyEventLog(ObjectBase sender, EventLog.LogLevel level, EventLogEntryType type, string message, out string reason)
        {
            if (_eventLogEntry != null)
            {
                return _eventLogEntry(sender, level, type, message, out reason);
            }
            reason = string.Empty;
            return true;
        }

        #endregion

        #region UILock

        internal delegate void UILockChangedEvent(ObjectBase sender, bool locked);
        UILockChangedEvent _uiLockChanged;

        private delegate void NotifyUILockChangedHandler(bool locked);

        /// <summary>
        /// Must run on the UI thread. Exchange returns the previous value, so subscribers hear only
        /// real changes between locked (1) and unlocked (0).
        /// </summary>
        private void LockUI(bool locked)
        {
            if (InvokeRequired) { throw new InvalidOperationException("Not in the UI thread!"); }
            int newState = locked ? 1 : 0;
            int prevState = Interlocked.Exchange(ref _lockedUI, newState);
            if(prevState != newState)
            {
                NotifyUILockChanged(locked);
            }
        }

        private void NotifyUILockChanged(bool locked)
        {
            if (null == _uiLockChanged) { return; }
            // Off the UI thread, the notification is posted with BeginInvoke and this method runs
            // again on the UI thread.
            if (InvokeRequired)
            {
                BeginInvoke(new NotifyUILockChangedHandler(NotifyUILockChanged), new object[] { locked });
            }
            else
            {
                _uiLockChanged(this, locked);
            }
        }

        internal event UILockChangedEvent UILockChanged
        {
            add { lock (this) { _uiLockChanged += value; } }
            remove { lock (this) { _uiLockChanged -= value; } }
        }

        int _lockedUI = 0;

        internal bool IsUILocked
        {
            get { return (_lockedUI == 0) ? false : true; }
        }

        #endregion
        #endregion

        #region WMI

        internal ObjectState.State WmiState
        {
            get
            {
                // A link known to be down overrides an OK state and is reported as Down. Other
                // stored states pass through, and the stored value itself is left unchanged.
                if(_stats.Supports(InterfaceStats.Support.LinkUp) && !_stats.linkUp && (_wmiState == (int)ObjectState.State.OK))
                {
                    return ObjectState.State.Down;
                }
                return (ObjectState.State)_wmiState;
            }
        }

        private void ChangeWmiState(int newState)
        {
            // StateChanged fires synchronously on whatever thread calls this, and only when the
            // value actually changed.
            int oldState = Interlocked.Exchange(ref _wmiState, newState);
            if ((oldState != newState) && (_stateChanged != null))
            {
                _stateChanged(this, (ObjectState.State)oldState, (ObjectState.State)newState);
            }            
        }

        internal void ChangeWmiState(ObjectState.State newState)
        {
            ChangeWmiState((int)newState);
        }

        #region Presentation

        internal bool IsDisplayable { get { return (ObjectState.IsDisplayable(this) && (!_busy)); } }

        internal string[] Properties { get { return _properties; } }

        /// <summary>
        /// Calls Root.DequeueItem only if the object is marked queued. The test and the flag update
        /// share one lock, so concurrent callers cannot both dequeue it.
        /// </summary>
        protected void Dequeue()
        {
            // Get control for state vs queue instance
            lock (_enqueued)
            {
                // Check enqueued again there could be a change between test and actual.
                if (_enqueued.BoolState)
                {
                    Root.DequeueItem(this);
                }
                _enqueued.BoolState = false;
            }

        }

        /// <summary>
        /// The mirror of Dequeue: Root.QueueItem runs only on the change from not-queued to queued,
        /// so repeated calls don't queue the object twice.
        /// </summary>
        protected void Enqueue()
        {
            // Get control for state vs queue instance
            lock (_enqueued)
            {
                // Check enqueued again there could be a change between test and actual.
                if (!_enqueued.BoolState)
                {
                    Root.QueueItem(this);
                }
                _enqueued.BoolState = true;
            }
        }

        internal bool IsQueued { get { return _enqueued.BoolState; } }

        internal bool LinkUp { get { return _stats.linkUp; } }

        internal PortGroup Group { get { return _portGroup; } set { _portGroup = value; } }

        internal bool Busy { get { return _busy; } set { _busy = value; } }

        /// <summary>
        /// Shows one child page inside parent. The page is added if absent and moved to child index
        /// 0, the front of the Windows Forms z-order, and every other visible sibling is hidden.
        /// </summary>
        protected void SwapPages(Control parent, Control me)
        {
            me.Visible = true;
            if (!parent.Controls.Contains(me))
            {
                parent.Controls.Add(me);
            }
            parent.Controls.SetChildIndex(me, 0);
            foreach (Control c in parent.Controls)
            {
                if (c != me && c.Visible)
                {
                    c.Visible = false;
                }
            }
        }

        /// <summary>
        /// Controls the lag before Blinkenlights updates the page
        /// to reduce flicker.
        /// </summary>
        internal enum UpdateDisplayState
        {
            Hide,
            Show
        }

        internal enum DataQueueStates
        {
            NotQueued = 0,
            /// <summary>
            /// Persists while waiting in background queue. Stats will be fetched soon and handler will
            /// set data to updating state before calling CompleteUpdate.
            /// </summary>
            Foreground,
            /// <summary>
            /// Sets just before CompleteUpdate called - needed to signal parent to deal with Enumerate display.
            /// </summary>
            Updating,
            /// <summary>
            /// Set by side effect of getbusy.
            /// </summary>
            Busy,
        }

        internal DataQueueStates DataQueueState
        {
            get
            {
                // Busy overrides the stored queue state when read; RawDataQueueState returns the
                // stored value.
                if (_busy) { return DataQueueStates.Busy; }
                return (DataQueueStates)_state;
            }
            set
            {
                int newState = (int)value;
                int prevState = Interlocked.Exchange(ref _state, newState);
                // UpdateComplete fires only on a change into Foreground while not busy; moves to
                // Updating, Busy or NotQueued are silent.
                if ((prevState != newState) && (value == DataQueueStates.Foreground) && (!Busy))
                {
                    if (_updateComplete != null)
                    {
                        _updateComplete(this, (DataQueueStates)prevState, value);
                    }
                }
            }
        }

        internal DataQueueStates RawDataQueueState
        {
            get { return (DataQueueStates)_state; }
        }

        #endregion

        #region Indexed properties

        /// <summary>
        /// Each member names a slot in _properties, and _count sizes the array, so _count must
        /// remain the last and highest member.
        /// </summary>
        internal enum Index
        {
            Name = 0,
            Version = 1,
            IP4Address = 2,
            IP6Address = 3,
            MACAddress = 4,
            RxBytes = 5,
            TxBytes = 6,
            DeviceID = 7,
            VLANTag = 8,
            NetworkAdapter = 9,
            Key = 10,
            Priority = 11,
            _count = 12,
        }

        /// <summary>
        /// Casts can produce enum values outside 0 to _count - 1, so the getters and setters check
        /// the range explicitly.
        /// </summary>
        private void RangeCheckIndex(Index idx)
        {
            if ((int)idx < 0 || (int)idx >= (int)Index._count)
            {
                throw new ArgumentOutOfRangeException("idx", idx, "Use members of the the ObjectBase.Index enumeration please");
            }
        }

        internal string this[Index idx]
        {
            get
            {
                RangeCheckIndex(idx);
                return _properties[(int)idx];
            }
            set
            {
                // Null is rejected. A value equal under current-culture comparison is not stored
                // again and raises nothing; otherwise the old value goes to PropertyChanged
                // subscribers.
                if (value == null) { throw new ArgumentNullException("value"); }
                if (!_properties[(int)idx].Equals(value, StringComparison.CurrentCulture))
                {
                    string oldValue = _properties[(int)idx];
                    _properties[(int)idx] = value;
                    if (_propertyChanged != null)
                    {
                        _propertyChanged(this, idx, oldValue);
                    }
                }
            }
        }

        private string GetProperty(Index idx)
        {
            return _properties[(int)idx];
        }

        /// <summary>
        /// Reads a named property from the ManagementObject and stores it through the object
        /// overload, falling back to def when the object or the property value is null.
        /// </summary>
        private void SetPropertyIf(ManagementObject mo, string key, Index idx, string def)
        {
            if (mo != null && mo[key] != null)
            {
                SetProperty(idx, mo[key]);
                return;
            }
            SetProperty(idx, def);
        }

        /// <summary>
        /// Unlike the indexer, the SetProperty overloads neither reject null nor raise
        /// PropertyChanged.
        /// </summary>
        internal void SetProperty(Index idx, ulong val)
        {
            RangeCheckIndex(idx);
            _properties[(int)idx] = val.ToString();
        }

        internal void SetProperty(Index idx, ushort val)
        {
            RangeCheckIndex(idx);
            _properties[(int)idx] = val.ToString();
        }

        internal void SetProperty(Index idx, bool val)
        {
            RangeCheckIndex(idx);
            // Booleans are stored as the words "Enabled" or "Disabled".
            _properties[(int)idx] = val ? "Enabled" : "Disabled";
        }

        internal void SetProperty(Index idx, float val)
        {
            RangeCheckIndex(idx);
            // Math.Round with no mode rounds halves to even, so 2.5 is stored as "2" and 3.5 as
            // "4".
            _properties[(int)idx] = Math.Round((double)val, 0).ToString();
        }

        internal void SetProperty(Index idx, string val)
        {
            RangeCheckIndex(idx);
            _properties[(int)idx] = val;
        }

        internal void SetProperty(Index idx, object mo)
        {
            RangeCheckIndex(idx);
            // Any value that is not a string is stored as null.
            _properties[(int)idx] = mo as string;
        }

        internal ulong PropertyAsValue(Index idx)
        {
            RangeCheckIndex(idx);
            ulong value;
            // Empty or non-numeric text, such as "Enabled", gives 0, the same result as a stored
            // "0".
            if (ulong.TryParse(_properties[(int)idx], out value))
            {
                return value;
            }
            return 0;
        }

        internal virtual bool ThirdParty
        {
            get { return false; }
        }

        internal InterfaceStats Stats
        {
            get { return _stats; }
        }

        #endregion
        #endregion

        #region Deleting

        #region Delete tracker

        /// <summary>
        /// clear and set are the bit masks passed to ChangeDeletingState, and newState is the
        /// resulting mask.
        /// </summary>
        protected delegate void DeletionTrackerEvent(ObjectBase sender, int newState, int clear, int @set);
        DeletionTrackerEvent _deletionTracker;

        private delegate void NotifyDeletionTrackerHandler(int neweState, int clear, int @set);

        protected event DeletionTrackerEvent DeletionTracker
        {
            add { lock (this) { _deletionTracker += value; } }
            remove { lock (this) { _deletionTracker -= value; } }
        }

        private void NotifyDeletionTracker(int newState, int clear, int @set)
        {
            if (_deletionTracker == null) { return; }
            // Like NotifyUILockChanged, this posts to the UI thread when called from another
            // thread.
            if (InvokeRequired)
            {
                BeginInvoke(new NotifyDeletionTrackerHandler(NotifyDeletionTracker), new object[] { newState, clear, @set});
            }
            else
            {
                _deletionTracker(this, newState, clear, @set);
            }
        }

        /// <summary>
        /// True once BeingDeleted is set, whatever other bits are present.
        /// </summary>
        protected bool Deleting { get { return ((_deleteState & BeingDeleted) == BeingDeleted) ? true : false; } }

        /// <summary>
        /// A lock-free read-modify-write of _deleteState: the clear bits are removed, then the set
        /// bits are added, retrying until no other thread changed the value between the read and
        /// CompareExchange. For old 0x01, clear 0 and set 0x10, the new state is 0x11. After the
        /// loop checkState equals oldState, so the tracker is told only about real changes. The
        /// previous state is returned.
        /// </summary>
        protected int ChangeDeletingState(int clear, int set)
        {
            int oldState;
            int newState;
            int checkState;
            
            do
            {
                oldState = _deleteState;
                newState = (oldState & (~clear)) | set;
                checkState = Interlocked.CompareExchange(ref _deleteState, newState, oldState);
            }
            while (oldState != checkState);
            
            if (newState != checkState)
            {
                NotifyDeletionTracker(newState, clear, set);
            }

            return oldState;
        }

        // Deletion progress bit mask - bits should only be cleared.
        #region Deletion progress bit mask
        internal const int NotSet                  = 0x00000;  // This should never be used as a bitmask - only to check. 
        internal const int NotDeleting             = 0x00000;  // Currently this has the same value as NotSet. Could have different values. Dangerous.
        internal const int BeingDeleted            = 0x00001;
        internal const int WMIObjectDeleted        = 0x00002;
        internal const int UIDeleted               = 0x00004;
        internal const int WMIObjectNotAvailable   = 0x00008;
        internal const int DataStop                = 0x00010;
        internal const int PortRemoved             = 0x00020;
        /// <summary>
        /// The OR of the six flags from 0x01 to 0x20.
        /// </summary>
        internal const int AllFlags                = 0x0003F;

        #endregion
        #endregion
        #endregion

        #region Properties
        internal bool NeedsImmediateRefresh { get { return _immediateRefresh; } set { _immediateRefresh = value; } }

        /// <summary>
        /// Setting a new time also re-arms RefreshNow and withdraws any immediate-refresh request.
        /// </summary>
        internal DateTime NextRefresh { set { _nextRefresh = value; _hasRefreshed = false; _immediateRefresh = false; } }

        internal virtual bool Rescan
        {
            get
            {
                return rescanning != 0;
            }
            set
            {
                int newState = value ? 1 : 0;
                Interlocked.Exchange(ref rescanning, newState);
            }
        }

        /// <summary>
        /// Reading has a side effect. The first read at or after _nextRefresh, or while an
        /// immediate refresh is pending, returns true and latches _hasRefreshed, so later reads
        /// return false until NextRefresh is set again. For example, with the time set one minute
        /// ahead, a read now gives false, a read after the minute gives true, and the next read
        /// gives false.
        /// </summary>
        internal bool RefreshNow
        {
            get
            {
                if(_hasRefreshed)
                    return false;

                _hasRefreshed = _immediateRefresh || (_nextRefresh <= DateTime.Now);
                return _hasRefreshed;
            }
        }
        
        /// <summary>
        /// Returns a separate array, so later changes to the list by ParseIPAddresses do not show
        /// up in it.
        /// </summary>
        internal AddressData[] IPData { get { return _ipAddresses.ToArray(); } }

        internal class AddressData
        {
            internal readonly bool IP6;
            internal readonly bool DHCP;
            internal readonly string Address = string.Empty;
            internal readonly string Mask = string.Empty;
            internal readonly string Gateway = string.Empty;

            /// <summary>
            /// A null or empty addr leaves every field at its default: not IPv6, not DHCP, empty
            /// strings. Any colon in the address marks it as IPv6.
            /// </summary>
            internal AddressData(bool dhcp, string addr, string mask, string gw)
            {
                if (string.IsNullOrEmpty(addr))
                    return;

                // Either IPv4 or IPv6 Mask may be of the form
                // nx or m/m where 
                //m is a decimal byte value likethis:
                //255.255.255.128
                //n is unsigned 5 bit value max 32
                
                IP6 = addr.Contains(":");
                DHCP = dhcp;
                Address = addr;
                Mask = mask;
                Gateway = gw;
            }
        }

        /// <summary>
        /// Null addresses clear everything. Missing masks or gateways, or arrays shorter than
        /// addresses, give empty strings at those positions. With append false the old data is
        /// cleared first. The first dotted and first colon address are promoted to IP4Address and
        /// IP6Address only while those slots are empty, so appending keeps the earlier promoted
        /// values.
        /// </summary>
        protected void ParseIPAddresses(bool dhcp, string[] addresses, string[] masks, string[] gateways, bool append) 
        {
            if (addresses == null)
            {
                DiscardIPAddresses();
                return;
            }

            if (masks == null)
            {
                masks = new string[] { string.Empty };
            }
            if (gateways == null)
            {
                gateways = new string[] { string.Empty };
            }

            if(!append)
            {
                DiscardIPAddresses();
            }

            for(int i = 0; i < addresses.Length; ++i)
            {
                string addr = addresses[i];
                string msk = (masks.Length > i) ? masks[i] : string.Empty;
                string gw = (gateways.Length > i) ? gateways[i] : string.Empty;
                // An address holding both '.' and ':' is tried as IPv4 first.
                if (addr.Contains(".") && GetProperty(Index.IP4Address).Length == 0)
                {
                    SetProperty(Index.IP4Address, addr);
                }
                else if (addr.Contains(":") && GetProperty(Index.IP6Address).Length == 0)
                {
                    SetProperty(Index.IP6Address, addr);
                }
                _ipAddresses.Add(new AddressData(dhcp, addr, msk, gw));
            }
        }

        protected void DiscardIPAddresses()
        {
            SetProperty(Index.IP4Address, string.Empty);
            SetProperty(Index.IP6Address, string.Empty);
            _ipAddresses.Clear();
        }

        /// <summary>
        /// Swaps in a fresh queue under the lock and returns the old one, so actions pushed
        /// meanwhile wait for the next update. FlushActions uses the same swap to drop pending
        /// actions, whose callbacks then never run.
        /// </summary>
        private Queue<DataAction> GetActions()
        {
            Queue<DataAction> result = null;
            lock (actionFifo) { result = actionFifo; actionFifo = new Queue<DataAction>(); }
            return result;
        }

        /// <summary>
        /// Returns false once q is empty, which lets UpdateData drain it with a bare while loop.
        /// With DataStop set, the handler is skipped and the callback receives FlushCode.
        /// </summary>
        private bool PopAction(Queue<DataAction> q)
        {
            DataAction da = null;
            lock (q) { if (q.Count > 0) { da = q.Dequeue(); } }
            if (da != null)
            {
                // This initial value is overwritten in both branches below.
                uint code = unchecked((uint)-3);
                if (DoNotUpdateData)
                {
                    code = DataAction.FlushCode;
                }
                else
                {
                    code = da.Handler.Invoke(da);
                }
                if (code != DataAction.DoNotCallbackCode)
                {
                    da.NotifyCaller(code);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The action is only queued here; it runs during a later UpdateData call.
        /// </summary>
        internal void PushAction(DataAction.DataActionHandler handler, object target)
        {
            lock (actionFifo) { actionFifo.Enqueue(new DataAction(handler, target)); }
            ForceRefresh();
        }

        internal void PushAction(DataAction.DataActionHandler handler, object target, DataAction.MethodCompleteNotification callback, object userData)
        {
            lock (actionFifo) { actionFifo.Enqueue(new DataAction(handler, target, callback, userData)); }
            ForceRefresh();
        }

        internal void PushAction(DataAction.DataActionHandler handler, object target, DataAction.MethodCompleteNotification callback, object userData, bool apply)
        {
            lock (actionFifo) { actionFifo.Enqueue(new DataAction(handler, target, callback, userData, apply)); }
            ForceRefresh();
        }

        protected void FlushActions()
        {
            GetActions();
        }

        internal virtual void CreateDetailPages()
        {

        }

        internal virtual void ShowDetailPage(Control parent)
        {
            
        }

        internal virtual bool IsSelectedDetail(Control parent)
        { 
            throw new NotImplementedException("Write IsSelectedDetail");
        }

        internal bool IsSelectedItem
        {
            get { return Root.IsSelectedItem(this); }
        }

        /// <summary>
        /// False when no target is set or the target does not answer a ping.
        /// </summary>
        protected bool Ping() { return ((TargetHost == null) || (!TargetHost.Ping())) ? false : true; }

        /// <summary>
        /// Validation comes first: if the backing object cannot be found, the state becomes
        /// NotFound and queued actions stay pending. Otherwise the queued actions run in order, and
        /// handlers such as _SetMemo revalidate on their own. The result is false once DataStop has
        /// been set.
        /// </summary>
        internal virtual bool UpdateData(ObjectType ot, bool force)
        {
            if (EFX.IsError(ValidateBackingObjectImmediate(ot)))
            {
                ChangeWmiState(ObjectState.State.NotFound);
                return false;
            }

            Queue<DataAction> q = GetActions();
            if (q != null)
            {
                while (PopAction(q)) { }
            }
            return !DoNotUpdateData;
        }

        private void ValidateExceptionHandler(Exception ex, string queryStr) 
        { 
            if (queryStr != null) { } 
        }

        /// <summary>
        /// Returns 0 when the cached WMI object was found again and replaced with the fresh
        /// instance. Returns -1 (CouldNotCallCode) when there is no object or target host set, or the
        /// host does not answer a ping. Returns -3, the same value as WmiFailureCode, when the lookup finds
        /// nothing. ThirdPartyPort succeeds without any query, and other types return -1.
        /// </summary>
        protected uint ValidateBackingObjectImmediate(ObjectType ot)
        {
            // The -1 default covers a missing object set, an unanswered ping and any unhandled
            // object type.
            uint ec = unchecked((uint)-1);
            if (_wmiObj == null) { return ec; }
            if (!Ping()) { return ec; }

            switch (ot)
            {
                case ObjectType.ThirdPartyPort: ec = 0; break;
                case ObjectType.Port:
                    ec = unchecked((uint)-3);
                    if (_wmiObj.Port != null)
                    {
                        Velnedor.WMI.EFX.EFX_Port port =
                            Velnedor.WMI.EFX.EFX_Port.GetExactlyOne(TargetHost.WMIConnection,
                            _wmiObj.Port.Id, ValidateExceptionHandler);

                        if (port != null)
                        {

                            // Replaces the cached instance with the one just fetched, so later
                            // steps of the same action work with it.
                            _wmiObj.Port = port;
                            ec = 0;
                        }
                    }
                    break;
                case ObjectType.VLAN:
                    ec = unchecked((uint)-3);
                    if (_wmiObj.NetAdapter != null)
                    {
                        Velnedor.WMI.EFX.EFX_NetworkAdapter adapter =
                            Velnedor.WMI.EFX.EFX_NetworkAdapter.GetExactlyOne(TargetHost.WMIConnection,
                            (EFX_PortGroup.GroupTypeEnum)_wmiObj.NetAdapter.GroupType, _wmiObj.NetAdapter.GroupId, _wmiObj.NetAdapter.Id, ValidateExceptionHandler);

                        if (adapter != null)
                        {
                            _wmiObj.NetAdapter = adapter;
                            ec = 0;
                        }
                    }
                    break;
                case ObjectType.FT_Team:
                    ec = unchecked((uint)-3);
                    if (_wmiObj.PortGroup != null)
                    {
                        Velnedor.WMI.EFX.EFX_PortGroup portGroup =
                            Velnedor.WMI.EFX.EFX_PortGroup.GetExactlyOne(TargetHost.WMIConnection,
                            _wmiObj.PortGroup.GroupType, _wmiObj.PortGroup.Id, ValidateExceptionHandler);

                        if (portGroup != null)
                        {
                            _wmiObj.PortGroup = portGroup;
                            ec = 0;
                        }
                    }
                    break;
            }
            return ec;
        }

        private uint _ValidateBackingObject(DataAction data)
        {
            return ValidateBackingObjectImmediate((ObjectType)data.CallData);
        }

        /// <summary>
        /// Queues validation alone; the callback receives the code returned by
        /// ValidateBackingObjectImmediate.
        /// </summary>
        internal void ValidateBackingObject(ObjectType ot, DataAction.MethodCompleteNotification callback, object userData)
        {
            PushAction(new DataAction.DataActionHandler(_ValidateBackingObject), ot, callback, userData);
        }

        internal virtual void UpdateDisplay()
        {
            throw new NotImplementedException("Go write UpdateDisplay!");
        }

        /// <summary>
        /// DataStop makes later queued actions answer with FlushCode and makes UpdateData return
        /// false; UI removal then follows on the UI thread.
        /// </summary>
        internal virtual void Shutdown()
        {
            // Set DataStop flag
            ChangeDeletingState(0, DataStop);
            InvokeDeleteUI();
        }

        /// <summary>
        /// Runs after WMI objects are deleted.
        /// </summary>
        internal virtual void DeleteUI()
        {
            throw new NotImplementedException("Go write DeleteUI!");
        } 

        /// <summary>
        /// Called off the UI thread, it re-posts itself with BeginInvoke, so DeleteUI always runs
        /// on the thread that owns the control.
        /// </summary>
        internal void InvokeDeleteUI()
        {
            if (InvokeRequired)
            {
                BeginInvoke(new MethodInvoker(InvokeDeleteUI));
            }
            else
            {
                DeleteUI();
            }
        }

        #endregion

        #region Diagnostics

        /// <summary>
        /// Builds a multi-line block: a separator line, then the message, type, source and stack
        /// trace.
        /// </summary>
        protected string DumpException(Exception ex)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("--------------------------------------------------------");
            sb.AppendLine("Exception: " + ex.Message);
            sb.AppendLine("Type: " + ex.GetType());
            sb.AppendLine("From: " + ex.Source);
            sb.AppendLine("Stack trace :" + Environment.NewLine + ex.StackTrace);
            return sb.ToString();
        }

        /// <summary>
        /// A null or empty fmt gives an empty context. The dump is written to the console, then the
        /// exception and context go to _queryExceptionHandler, which raises WmiError with noRecord
        /// false.
        /// </summary>
        protected void HandleException(Exception ex, string fmt, params object[] p)
        {
            if (string.IsNullOrEmpty(fmt))
            {
                fmt = "";
            }
            string context = string.Format(fmt, p);
            Console.WriteLine("{0}Context: {1}", DumpException(ex), context);
            _queryExceptionHandler(ex, context);
        }

        protected void DbgCheckTimeTaken(DateTime then, long allowMS, string msg)
        {
            long allowTicks = allowMS * 10000L;
            TimeSpan taken = DateTime.Now.Subtract(then);
        }

        #endregion

        #region Data

        /// <summary>
        /// True once DataStop is set in _deleteState, whatever other bits are present.
        /// </summary>
        private bool DoNotUpdateData { get { return ((_deleteState & DataStop) == DataStop) ? true : false; } }

        /// <summary>
        /// Queue that holds behaviour to be carried out after schedulted update.
        /// </summary>
        private Queue<DataAction> actionFifo = new Queue<DataAction>();

        /// <summary>
        /// Starts with no deletion bits set; it is changed only through ChangeDeletingState.
        /// </summary>
        private int _deleteState = NotSet;

        #endregion

    }
}
