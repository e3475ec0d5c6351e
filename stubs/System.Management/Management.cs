// Stands in for the public types of the .NET Framework's System.Management (the WMI client API):
// only the members the four parts call. Queries and method calls go to the simulated machine
// (Machine.cs), which plays the WMI service and the adapters' driver provider.
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace System.Management
{
    public enum ImpersonationLevel
    {
        Impersonate = 3,
    }

    public enum AuthenticationLevel
    {
        Call = 3,
        PacketPrivacy = 6,
    }

    /// <summary>The WBEM status codes this machine reports.</summary>
    public enum ManagementStatus
    {
        NoError = 0,
        Failed = unchecked((int)0x80041001),
        NotFound = unchecked((int)0x80041002),
        InvalidParameter = unchecked((int)0x80041008),
        InvalidNamespace = unchecked((int)0x8004100E),
        InvalidClass = unchecked((int)0x80041010),
        InvalidQuery = unchecked((int)0x80041017),
        InvalidMethod = unchecked((int)0x8004102E),
    }

    public class ManagementException : SystemException
    {
        internal readonly ManagementStatus Status;

        public ManagementException()
            : this(ManagementStatus.Failed, "Generic failure ")
        {
        }

        internal ManagementException(ManagementStatus status, string message)
            : base(message)
        {
            Status = status;
        }
    }

    public class ConnectionOptions
    {
        public TimeSpan Timeout { get; set; }
        public ImpersonationLevel Impersonation { get; set; }
        public AuthenticationLevel Authentication { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        public string Authority { get; set; }
    }

    public class ObjectGetOptions
    {
    }

    public class InvokeMethodOptions
    {
    }

    public class EnumerationOptions
    {
        public bool ReturnImmediately { get; set; }
        public int BlockSize { get; set; }
        public TimeSpan Timeout { get; set; }
        public bool Rewindable { get; set; }
    }

    /// <summary>A path "\\server\namespace[:Class.Key=value]"; a path without a server is local.</summary>
    public class ManagementPath
    {
        public ManagementPath(string path)
        {
            Path = path;
        }

        public string Path { get; set; }

        public string Server
        {
            get
            {
                string p = Path ?? string.Empty;
                if (!p.StartsWith(@"\\") && !p.StartsWith("//"))
                {
                    return string.Empty;
                }
                int end = p.IndexOfAny(new[] { '\\', '/' }, 2);
                return end < 0 ? p.Substring(2) : p.Substring(2, end - 2);
            }
        }

        /// <summary>The namespace part, e.g. "root\wmi".</summary>
        internal string NamespacePath
        {
            get
            {
                string p = Path ?? string.Empty;
                if (Server.Length > 0 || p.StartsWith(@"\\"))
                {
                    p = p.Substring(2 + Server.Length);
                }
                int colon = p.IndexOf(':');
                if (colon >= 0)
                {
                    p = p.Substring(0, colon);
                }
                return p.Replace('/', '\\').Trim('\\');
            }
        }

        /// <summary>The object part after the colon, e.g. "Class.Key=value".</summary>
        internal string RelativePath
        {
            get
            {
                string p = Path ?? string.Empty;
                int colon = p.IndexOf(':');
                return colon >= 0 ? p.Substring(colon + 1) : p;
            }
        }
    }

    public class ManagementScope
    {
        public ManagementScope(string path)
            : this(path, null)
        {
        }

        public ManagementScope(string path, ConnectionOptions options)
        {
            Path = new ManagementPath(path);
        }

        public ManagementPath Path { get; private set; }

        public bool IsConnected { get; private set; }

        /// <summary>
        /// The local machine is served; another host fails as an unreachable one does on Windows
        /// (a COMException with HRESULT 0x800706BA), and a namespace the machine lacks fails with
        /// ManagementException.
        /// </summary>
        public void Connect()
        {
            Machine.Current.Connect(Path);
            IsConnected = true;
        }

        internal string Namespace
        {
            get { return Path.NamespacePath; }
        }
    }

    public class ObjectQuery
    {
        public ObjectQuery(string query)
        {
            QueryString = query;
        }

        public string QueryString { get; set; }
    }

    public class RelatedObjectQuery : ObjectQuery
    {
        public RelatedObjectQuery(string sourceObject, string relatedClass)
            : base("associators of {" + sourceObject + "} where resultclass = " + relatedClass)
        {
        }
    }

    public class PropertyData
    {
        private readonly ManagementBaseObject _owner;
        private readonly string _name;

        internal PropertyData(ManagementBaseObject owner, string name)
        {
            _owner = owner;
            _name = name;
        }

        public object Value
        {
            get { return _owner[_name]; }
            set { _owner[_name] = value; }
        }
    }

    public class PropertyDataCollection
    {
        private readonly ManagementBaseObject _owner;

        internal PropertyDataCollection(ManagementBaseObject owner)
        {
            _owner = owner;
        }

        public PropertyData this[string propertyName]
        {
            get
            {
                _owner.Check(propertyName);
                return new PropertyData(_owner, propertyName);
            }
        }
    }

    /// <summary>
    /// A property bag with case-insensitive names. An object read from the machine is a snapshot:
    /// a name it lacks throws ManagementException. A method's parameter object is open: any name
    /// may be set, and one not set reads as null.
    /// </summary>
    public class ManagementBaseObject : IDisposable
    {
        internal readonly Dictionary<string, object> Values;
        private readonly bool _open;

        internal ManagementBaseObject(Dictionary<string, object> values, bool open)
        {
            Values = values ?? new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            _open = open;
        }

        internal void Check(string name)
        {
            if (!_open && (name == null || !Values.ContainsKey(name)))
            {
                throw new ManagementException(ManagementStatus.NotFound, "Not found ");
            }
        }

        /// <summary>Arrays are copied on each read, as WMI marshals a new one every time.</summary>
        public object this[string propertyName]
        {
            get
            {
                Check(propertyName);
                object v;
                Values.TryGetValue(propertyName, out v);
                Array a = v as Array;
                return a != null ? a.Clone() : v;
            }
            set
            {
                Check(propertyName);
                Values[propertyName] = value;
            }
        }

        public PropertyDataCollection Properties
        {
            get { return new PropertyDataCollection(this); }
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObject : ManagementBaseObject
    {
        internal readonly Instance Live;

        internal ManagementObject(ManagementScope scope, Instance live, Dictionary<string, object> snapshot)
            : base(snapshot, false)
        {
            Scope = scope;
            Live = live;
            string server = scope.Path.Server;
            Path = new ManagementPath((server.Length > 0 ? @"\\" + server + @"\" : @"\") + live.Namespace + ":" + live.RelativePath);
        }

        /// <summary>Binds to the instance the path names; a path naming none fails on the first read.</summary>
        public ManagementObject(ManagementScope scope, ManagementPath path, ObjectGetOptions options)
            : base(null, false)
        {
            Scope = scope;
            Path = path;
            Live = Machine.Current.Bind(scope, path.RelativePath);
            if (Live != null)
            {
                foreach (KeyValuePair<string, object> p in Machine.Current.Snapshot(Live))
                {
                    Values[p.Key] = p.Value;
                }
            }
        }

        public ManagementScope Scope { get; private set; }

        public ManagementPath Path { get; private set; }

        public ManagementBaseObject GetMethodParameters(string methodName)
        {
            Machine.Current.Method(Live, methodName);
            return new ManagementBaseObject(null, true);
        }

        /// <summary>Runs the method on the live instance; this snapshot keeps its values.</summary>
        public ManagementBaseObject InvokeMethod(string methodName, ManagementBaseObject inParameters, InvokeMethodOptions options)
        {
            return new ManagementBaseObject(Machine.Current.Invoke(Live, methodName, inParameters), false);
        }
    }

    /// <summary>The result of one query, taken when Get ran; it can be walked any number of times.</summary>
    public class ManagementObjectCollection : IEnumerable, IDisposable
    {
        private readonly List<ManagementObject> _objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            _objects = objects;
        }

        public int Count
        {
            get { return _objects.Count; }
        }

        public IEnumerator GetEnumerator()
        {
            return _objects.GetEnumerator();
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectSearcher
    {
        private readonly ManagementScope _scope;
        private readonly ObjectQuery _query;

        /// <summary>The query runs on this computer's root\cimv2.</summary>
        public ManagementObjectSearcher(string queryString)
            : this(new ManagementScope(@"\\.\root\cimv2"), new ObjectQuery(queryString), null)
        {
        }

        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query, EnumerationOptions options)
        {
            _scope = scope;
            _query = query;
        }

        /// <summary>An unconnected scope is connected first, as WMI does.</summary>
        public ManagementObjectCollection Get()
        {
            if (!_scope.IsConnected)
            {
                _scope.Connect();
            }
            return new ManagementObjectCollection(Machine.Current.Query(_scope, _query.QueryString));
        }

        /// <summary>
        /// Returns at once; ObjectReady is raised for each result and then Completed, on another
        /// thread. A failing query reports its status through Completed.
        /// </summary>
        public void Get(ManagementOperationObserver watcher)
        {
            if (!_scope.IsConnected)
            {
                _scope.Connect();
            }
            ThreadPool.QueueUserWorkItem(delegate
            {
                ManagementStatus status = ManagementStatus.NoError;
                try
                {
                    foreach (ManagementObject o in Machine.Current.Query(_scope, _query.QueryString))
                    {
                        watcher.RaiseObjectReady(o);
                    }
                }
                catch (ManagementException e)
                {
                    status = e.Status;
                }
                catch (Exception)
                {
                    status = ManagementStatus.Failed;
                }
                watcher.RaiseCompleted(status);
            });
        }
    }

    public delegate void ObjectReadyEventHandler(object sender, ObjectReadyEventArgs e);

    public delegate void CompletedEventHandler(object sender, CompletedEventArgs e);

    public class ObjectReadyEventArgs : EventArgs
    {
        internal ObjectReadyEventArgs(ManagementBaseObject newObject)
        {
            NewObject = newObject;
        }

        public ManagementBaseObject NewObject { get; private set; }
    }

    public class CompletedEventArgs : EventArgs
    {
        internal CompletedEventArgs(ManagementStatus status)
        {
            Status = status;
        }

        public ManagementStatus Status { get; private set; }
    }

    public class ManagementOperationObserver
    {
        public event ObjectReadyEventHandler ObjectReady;
        public event CompletedEventHandler Completed;

        // A handler's exception goes no further than the sink, as with WMI's callbacks.
        internal void RaiseObjectReady(ManagementBaseObject o)
        {
            ObjectReadyEventHandler h = ObjectReady;
            try
            {
                if (h != null)
                {
                    h(this, new ObjectReadyEventArgs(o));
                }
            }
            catch (Exception)
            {
            }
        }

        internal void RaiseCompleted(ManagementStatus status)
        {
            CompletedEventHandler h = Completed;
            try
            {
                if (h != null)
                {
                    h(this, new CompletedEventArgs(status));
                }
            }
            catch (Exception)
            {
            }
        }
    }

    internal static class Rpc
    {
        /// <summary>What connecting to a host that cannot be reached throws on Windows.</summary>
        internal static Exception ServerUnavailable()
        {
            return new COMException("The RPC server is unavailable. (Exception from HRESULT: 0x800706BA)", unchecked((int)0x800706BA));
        }
    }
}
