// Stands in for the WMI service and the adapters' driver provider on one machine: the store of
// classes and instances read from machine.xml (beside this assembly), the typed CIM values,
// counters that grow with time, and the query and method entry points of Management.cs. The method
// handlers are in Provider.cs, the WQL subset in Wql.cs.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace System.Management
{
    internal sealed class MethodDef
    {
        public string Name;
        /// <summary>Out parameters, name and CIM type, in order.</summary>
        public List<KeyValuePair<string, string>> Outs = new List<KeyValuePair<string, string>>();
    }

    internal sealed class ClassDef
    {
        public string Name;
        public ClassDef Base;
        public string Key;
        public List<XElement> Defaults = new List<XElement>();
        public Dictionary<string, MethodDef> Methods = new Dictionary<string, MethodDef>(StringComparer.OrdinalIgnoreCase);

        public bool IsA(string name)
        {
            for (ClassDef c = this; c != null; c = c.Base)
            {
                if (string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        public MethodDef Method(string name)
        {
            MethodDef m;
            for (ClassDef c = this; c != null; c = c.Base)
            {
                if (c.Methods.TryGetValue(name, out m))
                {
                    return m;
                }
            }
            return null;
        }

        /// <summary>The declared type of a property, from this class's defaults or a base's.</summary>
        public string TypeOf(string prop)
        {
            for (ClassDef c = this; c != null; c = c.Base)
            {
                XElement p = c.Defaults.LastOrDefault(d => string.Equals((string)d.Attribute("n"), prop, StringComparison.OrdinalIgnoreCase));
                if (p != null && p.Attribute("t") != null)
                {
                    return (string)p.Attribute("t");
                }
            }
            return null;
        }
    }

    internal sealed class Prop
    {
        public string Name;
        public string Type;
        public object Value;
        /// <summary>Per second; NaN for a value that is not a counter.</summary>
        public double Rate = double.NaN;
        public DateTime Since;
        /// <summary>The value is the clock: a FILETIME (uint64) or a CIM datetime.</summary>
        public bool Clock;

        public bool IsCounter
        {
            get { return !double.IsNaN(Rate); }
        }

        public object Get(double load)
        {
            if (Clock)
            {
                return Type == "datetime" ? (object)Cim.Dmtf(DateTime.UtcNow) : Cim.Now();
            }
            if (IsCounter && Value != null)
            {
                return Cim.Wrap(Type, Convert.ToDouble(Value) + Rate * load * (DateTime.UtcNow - Since).TotalSeconds);
            }
            return Value;
        }

        public void Set(object value)
        {
            Value = Cim.To(Type, value);
            Since = DateTime.UtcNow;
        }
    }

    internal sealed class Instance
    {
        public string Namespace;
        public ClassDef Class;
        public Dictionary<string, Prop> Props = new Dictionary<string, Prop>(StringComparer.OrdinalIgnoreCase);
        /// <summary>Facts of the simulated hardware that WMI does not show (attributes of the &lt;i&gt; element).</summary>
        public XElement Element = new XElement("i");
        /// <summary>Scales the growth of the counters (0 for a port without traffic).</summary>
        public double Load = 1;
        public bool Deleted;

        public bool Has(string name)
        {
            return Props.ContainsKey(name);
        }

        public object this[string name]
        {
            get
            {
                Prop p;
                return Props.TryGetValue(name, out p) ? p.Get(Load) : null;
            }
            set
            {
                Prop p;
                if (!Props.TryGetValue(name, out p))
                {
                    p = new Prop { Name = name, Type = Class.TypeOf(name) ?? Cim.TypeOf(value) };
                    Props[name] = p;
                }
                p.Set(value);
            }
        }

        public ulong U64(string name)
        {
            object v = this[name];
            return v == null ? 0 : Convert.ToUInt64(v);
        }

        public string Str(string name)
        {
            return this[name] as string ?? string.Empty;
        }

        public bool Bool(string name)
        {
            return this[name] is bool && (bool)this[name];
        }

        public string RelativePath
        {
            get
            {
                object key = this[Class.Key];
                return Class.Name + "." + Class.Key + "=" + (key is string
                    ? "\"" + ((string)key).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\""
                    : Convert.ToString(key, CultureInfo.InvariantCulture));
            }
        }
    }

    /// <summary>CIM types: "boolean", "uint8" … "uint64", "sint16", "string", "datetime", and "T[]".</summary>
    internal static class Cim
    {
        public static ulong Now()
        {
            return (ulong)DateTime.UtcNow.ToFileTimeUtc();
        }

        public static string Dmtf(DateTime utc)
        {
            return utc.ToString("yyyyMMddHHmmss.ffffff", CultureInfo.InvariantCulture) + "+000";
        }

        public static Type Clr(string type)
        {
            switch (type.TrimEnd('[', ']'))
            {
                case "boolean": return typeof(bool);
                case "uint8": return typeof(byte);
                case "sint8": return typeof(sbyte);
                case "uint16": return typeof(ushort);
                case "sint16": return typeof(short);
                case "uint32": return typeof(uint);
                case "sint32": return typeof(int);
                case "uint64": return typeof(ulong);
                case "sint64": return typeof(long);
                default: return typeof(string);
            }
        }

        public static string TypeOf(object v)
        {
            Type t = v == null ? typeof(string) : v.GetType();
            string[] names = { "boolean", "uint8", "sint8", "uint16", "sint16", "uint32", "sint32", "uint64", "sint64" };
            foreach (string n in names)
            {
                if (Clr(n) == t)
                {
                    return n;
                }
                if (Clr(n).MakeArrayType() == t)
                {
                    return n + "[]";
                }
            }
            return t.IsArray ? "string[]" : "string";
        }

        /// <summary>Converts a value to the exact boxed type of a CIM type (a number to a boolean is "not zero").</summary>
        public static object To(string type, object v)
        {
            if (v == null)
            {
                return null;
            }
            Type t = Clr(type);
            if (type.EndsWith("[]"))
            {
                Array src = (Array)v;
                Array dst = Array.CreateInstance(t, src.Length);
                for (int i = 0; i < src.Length; i++)
                {
                    dst.SetValue(One(t, src.GetValue(i)), i);
                }
                return dst;
            }
            return One(t, v);
        }

        private static object One(Type t, object v)
        {
            if (v == null)
            {
                return null;
            }
            if (t == typeof(bool) && !(v is bool) && !(v is string))
            {
                return Convert.ToDecimal(v) != 0;
            }
            return Convert.ChangeType(v, t, CultureInfo.InvariantCulture);
        }

        /// <summary>A counter's value, wrapping as an unsigned integer of its width does.</summary>
        public static object Wrap(string type, double x)
        {
            ulong u = (ulong)Math.Max(0, x);
            switch (type)
            {
                case "uint8": return (byte)u;
                case "uint16": return (ushort)u;
                case "uint32": return (uint)u;
                case "uint64": return u;
                default: return To(type, u);
            }
        }

        /// <summary>
        /// The value of a &lt;p&gt; element: numbers and booleans as text, number arrays as numbers
        /// separated by spaces or commas (hex digits with enc="hex"), padded with zeros to len="n",
        /// string arrays as &lt;v&gt; children; null="1" (or no text, but for a string) is a null value.
        /// </summary>
        public static object Parse(string type, XElement p)
        {
            if ((string)p.Attribute("null") == "1")
            {
                return null;
            }
            string text = p.Value;
            if (!type.EndsWith("[]") && type != "string" && text.Trim().Length == 0)
            {
                return null;
            }
            if (!type.EndsWith("[]"))
            {
                return To(type, type == "boolean" ? (object)bool.Parse(text.Trim()) : text);
            }
            List<object> items = new List<object>();
            if (p.Elements("v").Any())
            {
                items.AddRange(p.Elements("v").Select(v => (object)v.Value));
            }
            else if ((string)p.Attribute("enc") == "hex")
            {
                string hex = new string(text.Where(Uri.IsHexDigit).ToArray());
                for (int i = 0; i + 1 < hex.Length; i += 2)
                {
                    items.Add(byte.Parse(hex.Substring(i, 2), NumberStyles.HexNumber));
                }
            }
            else
            {
                items.AddRange(text.Split(new[] { ' ', ',', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            }
            int len = p.Attribute("len") != null ? (int)p.Attribute("len") : items.Count;
            while (items.Count < len)
            {
                items.Add(0);
            }
            return To(type, items.ToArray());
        }
    }

    internal sealed partial class Machine
    {
        private static Machine _current;
        private static readonly object CreateLock = new object();

        public readonly object Sync = new object();
        public string Name;
        public XElement Root;
        public readonly List<Instance> Instances = new List<Instance>();
        private readonly Dictionary<string, ClassDef> _classes = new Dictionary<string, ClassDef>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, int> _seq = new Dictionary<string, int>();

        /// <summary>The machine of machine.xml beside this assembly, loaded on first use.</summary>
        public static Machine Current
        {
            get
            {
                lock (CreateLock)
                {
                    if (_current == null)
                    {
                        string file = Path.Combine(Path.GetDirectoryName(typeof(Machine).Assembly.Location), "machine.xml");
                        if (!File.Exists(file))
                        {
                            file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "machine.xml");
                        }
                        _current = new Machine(XDocument.Load(file).Root);
                    }
                    return _current;
                }
            }
        }

        private Machine(XElement root)
        {
            Root = root;
            Name = (string)root.Attribute("name");
            foreach (XElement ns in root.Elements("ns"))
            {
                string nsName = (string)ns.Attribute("n");
                foreach (XElement c in ns.Elements("class"))
                {
                    ClassDef def = new ClassDef { Name = (string)c.Attribute("n"), Key = (string)c.Attribute("key") ?? "InstanceName" };
                    if (c.Attribute("base") != null)
                    {
                        def.Base = _classes[Key(nsName, (string)c.Attribute("base"))];
                    }
                    def.Defaults.AddRange(c.Elements("p"));
                    // <m n="names" out="Name:type ..."/>: methods that share their out parameters.
                    foreach (XElement m in c.Elements("m"))
                    {
                        foreach (string name in Words((string)m.Attribute("n")))
                        {
                            MethodDef md = new MethodDef { Name = name };
                            foreach (string o in Words((string)m.Attribute("out")))
                            {
                                md.Outs.Add(new KeyValuePair<string, string>(o.Split(':')[0], o.Split(':')[1]));
                            }
                            def.Methods[name] = md;
                        }
                    }
                    _classes[Key(nsName, def.Name)] = def;
                }
                foreach (XElement i in ns.Elements("i"))
                {
                    Add(nsName, (string)i.Attribute("c"), i);
                }
            }
            // What follows from the ports (active ports, link, status, traffic) is computed, not stored.
            foreach (Instance g in All(Wmi, "EFX_PortGroup"))
            {
                Update(g);
            }
        }

        private static string[] Words(string s)
        {
            return (s ?? string.Empty).Split(new[] { ' ', '\t', '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        }

        private static string Key(string ns, string cls)
        {
            return ns.ToLowerInvariant() + ":" + cls;
        }

        public ClassDef Class(string ns, string cls)
        {
            ClassDef c;
            _classes.TryGetValue(Key(ns, cls), out c);
            return c;
        }

        /// <summary>
        /// A new instance: the class's (and its bases') default properties, then those of the
        /// element. Every root\wmi instance has InstanceName, Active and DummyInstance.
        /// </summary>
        public Instance Add(string ns, string cls, XElement element)
        {
            ClassDef def = Class(ns, cls);
            Instance inst = new Instance { Namespace = ns, Class = def };
            List<ClassDef> chain = new List<ClassDef>();
            for (ClassDef c = def; c != null; c = c.Base)
            {
                chain.Insert(0, c);
            }
            foreach (XElement p in chain.SelectMany(c => c.Defaults).Concat(element != null ? element.Elements("p") : Enumerable.Empty<XElement>()))
            {
                string name = (string)p.Attribute("n");
                string type = (string)p.Attribute("t") ?? def.TypeOf(name) ?? "string";
                inst.Props[name] = new Prop
                {
                    Name = name,
                    Type = type,
                    Value = Cim.Parse(type, p),
                    Rate = p.Attribute("rate") != null ? (double)p.Attribute("rate") : double.NaN,
                    Clock = (string)p.Attribute("clock") == "1",
                    Since = DateTime.UtcNow,
                };
            }
            if (element != null)
            {
                inst.Element = element;
                inst.Load = element.Attribute("load") != null ? (double)element.Attribute("load") : 1;
            }
            if (string.Equals(ns, @"root\wmi", StringComparison.OrdinalIgnoreCase))
            {
                if (!inst.Has("InstanceName"))
                {
                    int n;
                    _seq.TryGetValue(cls, out n);
                    _seq[cls] = n + 1;
                    inst["InstanceName"] = @"ROOT\EFX\" + cls + @"\" + n.ToString("D4") + "_0";
                }
                if (!inst.Has("Active"))
                {
                    inst["Active"] = true;
                }
                if (!inst.Has("DummyInstance"))
                {
                    inst["DummyInstance"] = false;
                }
            }
            Instances.Add(inst);
            return inst;
        }

        public IEnumerable<Instance> All(string ns, string cls)
        {
            return Instances.Where(i => !i.Deleted && string.Equals(i.Namespace, ns, StringComparison.OrdinalIgnoreCase) && i.Class.IsA(cls)).ToList();
        }

        /// <summary>The values of an instance as they are now, with __CLASS, __PATH and __SERVER.</summary>
        public Dictionary<string, object> Snapshot(Instance i)
        {
            lock (Sync)
            {
                Dictionary<string, object> d = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (Prop p in i.Props.Values)
                {
                    object v = p.Get(i.Load);
                    d[p.Name] = v is Array ? ((Array)v).Clone() : v;
                }
                d["__CLASS"] = i.Class.Name;
                d["__SERVER"] = Name;
                d["__PATH"] = @"\\" + Name + @"\" + i.Namespace + ":" + i.RelativePath;
                return d;
            }
        }

        /// <summary>True for no server, ".", "localhost", this computer's name or the machine's own.</summary>
        public bool IsLocal(string server)
        {
            return string.IsNullOrEmpty(server) || server == "." ||
                   string.Equals(server, "localhost", StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(server, Environment.MachineName, StringComparison.OrdinalIgnoreCase) ||
                   string.Equals(server, Name, StringComparison.OrdinalIgnoreCase);
        }

        public void Connect(ManagementPath path)
        {
            // Any server other than no name, ".", "localhost", this computer's name or the name in
            // machine.xml fails with the RPC-unavailable error at once. Real WMI instead tries a
            // remote connection to that machine, and that connection may succeed.
            if (!IsLocal(path.Server))
            {
                throw Rpc.ServerUnavailable();
            }
            // A namespace exists here only if machine.xml declares it as an ns element. Namespaces
            // that real WMI always provides, if the file leaves them out, give InvalidNamespace.
            if (!Root.Elements("ns").Any(n => string.Equals((string)n.Attribute("n"), path.NamespacePath, StringComparison.OrdinalIgnoreCase)))
            {
                throw new ManagementException(ManagementStatus.InvalidNamespace, "Invalid namespace ");
            }
        }

        public List<ManagementObject> Query(ManagementScope scope, string text)
        {
            lock (Sync)
            {
                Wql q = Wql.Parse(text);
                ClassDef c = Class(scope.Namespace, q.Class);
                if (c == null)
                {
                    throw new ManagementException(ManagementStatus.InvalidClass, "Invalid class ");
                }
                IEnumerable<Instance> found;
                if (q.SourcePath != null)
                {
                    found = Associators(Bind(scope, q.SourcePath), c);
                }
                else if (c.Name == "Win32_PingStatus")
                {
                    found = new[] { Ping(scope, q) };
                }
                else
                {
                    found = All(scope.Namespace, c.Name).Where(q.Matches);
                }
                return found.Select(i => new ManagementObject(scope, i, Snapshot(i))).ToList();
            }
        }

        /// <summary>The instance an object path "Class.Key=value" names, or null.</summary>
        public Instance Bind(ManagementScope scope, string relativePath)
        {
            lock (Sync)
            {
                string cls, key;
                object value;
                Wql.ObjectPath(relativePath, out cls, out key, out value);
                return All(scope.Namespace, cls).FirstOrDefault(i => key == null || Wql.Equal(i[key], value));
            }
        }

        public MethodDef Method(Instance live, string name)
        {
            if (live == null || live.Deleted)
            {
                throw new ManagementException(ManagementStatus.NotFound, "Not found ");
            }
            MethodDef m = live.Class.Method(name);
            if (m == null)
            {
                throw new ManagementException(ManagementStatus.InvalidMethod, "Invalid method ");
            }
            return m;
        }

        /// <summary>
        /// Runs a method on the live instance. Each out parameter starts as the instance's property
        /// of that name, else the empty value of its type; the handler then does the work.
        /// </summary>
        public Dictionary<string, object> Invoke(Instance live, string name, ManagementBaseObject inParams)
        {
            lock (Sync)
            {
                MethodDef m = Method(live, name);
                Dictionary<string, object> outs = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                foreach (KeyValuePair<string, string> o in m.Outs)
                {
                    object v = live.Has(o.Key) ? live[o.Key] : null;
                    if (v == null)
                    {
                        Type t = Cim.Clr(o.Value);
                        v = o.Value.EndsWith("[]") ? Array.CreateInstance(t, 0) : t == typeof(string) ? string.Empty : Activator.CreateInstance(t);
                    }
                    outs[o.Key] = Cim.To(o.Value, v);
                }
                Dictionary<string, object> ins = inParams != null ? inParams.Values : new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
                Run(live, m.Name, ins, outs);
                return outs;
            }
        }
    }
}
