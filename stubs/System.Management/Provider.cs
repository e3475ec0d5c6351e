// Stands in for the adapters' driver WMI provider and the Windows network configuration behind
// root\cimv2: the method handlers that change the simulated machine. Every EFX method answers
// CompletionCode (0 success, 0x10 failure); Win32_NetworkAdapterConfiguration methods answer
// ReturnValue. A method without a handler here succeeds with its out parameters as Invoke set them.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml.Linq;

namespace System.Management
{
    internal sealed partial class Machine
    {
        private const uint Ok = 0;
        private const uint Failed = 0x10;
        private const string Wmi = @"root\wmi";
        private const string Cimv2 = @"root\cimv2";
        /// <summary>The PnP id prefix of every network adapter the driver creates.</summary>
        private const string PnpPrefix = "{C641C770-FAAC-44ED-9C73-48D1B5E59200}";

        private readonly Dictionary<Instance, DateTime> _runningJobs = new Dictionary<Instance, DateTime>();
        private Timer _jobTimer;

        private static object In(Dictionary<string, object> ins, string name)
        {
            object v;
            ins.TryGetValue(name, out v);
            return v;
        }

        private void Run(Instance self, string method, Dictionary<string, object> ins, Dictionary<string, object> outs)
        {
            string op = method.StartsWith("EFX_") ? method.Substring(method.IndexOf('_', 4) + 1) : method;
            string cls = self.Class.Name;
            uint cc = Ok;
            Match blob = Regex.Match(op, "^(Read|Write)(\\w*Cfg)$");
            switch (op)
            {
                case "CreatePortGroup":
                    cc = CreatePortGroup(Convert.ToByte(In(ins, "PortGroupType")), outs);
                    break;
                case "ResetPortGroupState":
                    // Every team and VLAN group goes; each port returns to its direct group.
                    foreach (Instance g in All(Wmi, "EFX_PortGroup").Where(g => g.U64("GroupType") != 0).ToList())
                    {
                        DeleteGroup(g);
                    }
                    foreach (Instance g in All(Wmi, "EFX_PortGroup"))
                    {
                        Update(g);
                    }
                    break;
                case "SetLockString":
                    outs["Success"] = SetLock(self, Convert.ToBoolean(In(ins, "ForceSetString")), In(ins, "LockString") as string ?? string.Empty);
                    break;
                case "GetCapability":
                    // Index 0 answers the number of capabilities; this machine names none.
                    if (Convert.ToUInt32(In(ins, "CapabilityIndex")) != 0)
                    {
                        throw new ManagementException(ManagementStatus.InvalidParameter, "Invalid parameter ");
                    }
                    outs["CapabilityName"] = self.U64("NumCapabilities").ToString(CultureInfo.InvariantCulture);
                    break;
                case "AddPort":
                    cc = AddPort(self, Convert.ToUInt64(In(ins, "PortId")));
                    break;
                case "RemovePort":
                    cc = RemovePort(self, Convert.ToUInt64(In(ins, "PortId")));
                    break;
                case "Delete":
                    cc = cls == "EFX_PortGroup" ? DeleteGroup(self) : cls == "EFX_NetworkAdapter" ? DeleteAdapter(self) : DeleteJob(self);
                    break;
                case "CreateNetworkAdapter":
                case "CreateNetworkAdapterEx":
                    cc = CreateAdapter(self, ins, outs);
                    break;
                case "SetKeyPort":
                    cc = Ids(self, "PortIds").Contains(Convert.ToUInt64(In(ins, "PortId"))) ? Ok : Failed;
                    if (cc == Ok)
                    {
                        self["KeyPortId"] = In(ins, "PortId");
                        Update(self);
                    }
                    break;
                case "SetRequestedAggregationMode":
                    self["RequestedAggregationMode"] = self["CurrentAggregationMode"] = In(ins, "AggregationMode");
                    break;
                case "SetDistributionAlgorithm":
                    self["RequestedDistributionAlgorithm"] = self["CurrentDistributionAlgorithm"] = In(ins, "DistributionAlgorithm");
                    break;
                case "ApplyChanges":
                    if (self.Has("ChangesNeedApplying"))
                    {
                        self["ChangesNeedApplying"] = false;
                    }
                    break;
                case "Quiesce":
                case "Awaken":
                    cc = self.Bool("QuiescenceSupported") ? Ok : Failed;
                    if (cc == Ok)
                    {
                        self["Quiescent"] = op == "Quiesce";
                        self["DeviceState"] = op == "Quiesce" ? 3u : 5u;
                    }
                    break;
                case "LedFlash":
                    cc = self.Bool("LedFlashSupported") ? Ok : Failed;
                    if (cc == Ok)
                    {
                        self["LedFlashing"] = In(ins, "EnableFlashing") ?? false;
                    }
                    break;
                case "Firmware_Version_Read":
                    cc = FirmwareVersion(self, Convert.ToUInt32(In(ins, "TargetType")), outs);
                    break;
                case "CreateJob":
                    outs["JobId"] = CreateJob(self);
                    break;
                case "SetIterations":
                    cc = SetIterations(self, Convert.ToUInt32(In(ins, "iterations")));
                    break;
                case "Start":
                    cc = StartJob(self);
                    break;
                case "Abort":
                    cc = self.U64("State") == 5 ? Failed : Finish(self, 100, 1, "Aborted");
                    break;
                case "Cable_Diagnostics_Run":
                    CableDiagnostics(self);
                    break;
                case "EnableDHCP":
                    self["DHCPEnabled"] = true;
                    Lease(self);
                    break;
                case "EnableStatic":
                    outs["ReturnValue"] = EnableStatic(self, In(ins, "IPAddress") as string[], In(ins, "SubnetMask") as string[]);
                    break;
                case "SetGateways":
                    outs["ReturnValue"] = SetGateways(self, In(ins, "DefaultIPGateway") as string[], In(ins, "GatewayCostMetric"));
                    break;
                case "ClearStatistics":
                    foreach (Prop p in self.Props.Values.Where(p => p.IsCounter))
                    {
                        p.Set(0);
                    }
                    if (self.Has("LastCleared"))
                    {
                        self["LastCleared"] = Cim.Now();
                    }
                    break;
                default:
                    if (blob.Success)
                    {
                        cc = Blob(self, blob.Groups[2].Value, blob.Groups[1].Value == "Write", ins, outs);
                    }
                    else if (op.StartsWith("Set"))
                    {
                        cc = SetProperty(self, op.Substring(3), ins);
                    }
                    break;
            }
            if (outs.ContainsKey("CompletionCode"))
            {
                outs["CompletionCode"] = cc;
            }
        }

        /// <summary>
        /// The generic Set&lt;Prop&gt;(Value): sets the property of that name from Value (or the
        /// method's one in-parameter); a network adapter then has changes to apply.
        /// </summary>
        private static uint SetProperty(Instance self, string prop, Dictionary<string, object> ins)
        {
            if (!self.Has(prop))
            {
                return Failed;
            }
            self[prop] = ins.ContainsKey("Value") ? ins["Value"] : ins.Values.FirstOrDefault();
            if (self.Has("ChangesNeedApplying") && prop != "Name" && prop != "Memo")
            {
                self["ChangesNeedApplying"] = true;
            }
            return Ok;
        }

        private static bool SetLock(Instance root, bool force, string lockString)
        {
            ulong now = Cim.Now();
            string current = root.Str("LockString");
            ulong timeout = root.U64("LockTimeoutPeriod");
            bool expired = timeout > 0 && now - root.U64("LockTimeStamp") > timeout;
            if (!force && current.Length > 0 && current != lockString && !expired)
            {
                return false;
            }
            root["LockString"] = lockString;
            root["LockTimeStamp"] = now;
            return true;
        }

        #region Port groups and network adapters

        private Instance Port(ulong id)
        {
            return All(Wmi, "EFX_Port").FirstOrDefault(p => p.U64("Id") == id);
        }

        private Instance Group(object type, ulong id)
        {
            return All(Wmi, "EFX_PortGroup").FirstOrDefault(g => g.U64("GroupType") == Convert.ToUInt64(type) && g.U64("Id") == id);
        }

        /// <summary>The first Num* entries of a zero-padded id array.</summary>
        private static List<ulong> Ids(Instance i, string array)
        {
            ulong[] a = i[array] as ulong[] ?? new ulong[0];
            string count = array == "NetworkAdapterRateLimits" ? "NumNetworkAdapterIds" : "Num" + array;
            return a.Take((int)Math.Min((ulong)a.Length, i.U64(count))).ToList();
        }

        /// <summary>Writes ids zero-padded to the group's maximum, and their count.</summary>
        private static void SetIds(Instance g, string array, List<ulong> ids)
        {
            bool adapters = array.StartsWith("NetworkAdapter");
            ulong[] a = new ulong[Math.Max(ids.Count, (int)g.U64(adapters ? "MaxNetworkAdapterIds" : "MaxPortIds"))];
            ids.CopyTo(a);
            g[array] = a;
            if (array != "NetworkAdapterRateLimits")
            {
                g["Num" + array] = (uint)ids.Count;
            }
        }

        /// <summary>Rebases the counters, so a new load applies from now on.</summary>
        private static void SetLoad(Instance i, double load)
        {
            foreach (Prop p in i.Props.Values.Where(p => p.IsCounter))
            {
                p.Set(p.Get(i.Load));
            }
            i.Load = load;
        }

        /// <summary>
        /// Recomputes a group from its ports: a fault-tolerant team has one active port (the key
        /// port while its link is up) and the rest on standby, an aggregation uses every port with
        /// link, other groups use all their ports. Link, speed, status and the Windows adapters'
        /// connection state follow.
        /// </summary>
        private void Update(Instance g)
        {
            List<ulong> ports = Ids(g, "PortIds");
            List<Instance> members = ports.Select(Port).Where(p => p != null).ToList();
            List<ulong> up = members.Where(p => p.Bool("LinkUp")).Select(p => p.U64("Id")).ToList();
            ulong type = g.U64("GroupType");
            if (!ports.Contains(g.U64("KeyPortId")))
            {
                g["KeyPortId"] = ports.FirstOrDefault();
            }
            List<ulong> active = ports;
            if (type == 2)
            {
                ulong key = g.U64("KeyPortId");
                active = up.Contains(key) ? new List<ulong> { key } : up.Take(1).ToList();
            }
            else if (type >= 3)
            {
                active = up;
            }
            SetIds(g, "ActivePortIds", active);
            SetIds(g, "StandbyPortIds", type == 2 ? ports.Except(active).ToList() : new List<ulong>());
            List<Instance> carrying = members.Where(p => active.Contains(p.U64("Id")) && p.Bool("LinkUp")).ToList();
            g["LinkUp"] = carrying.Count > 0;
            g["LinkCurrentSpeed"] = type >= 3 ? (ulong)carrying.Sum(p => (decimal)p.U64("LinkCurrentSpeed")) : carrying.Select(p => p.U64("LinkCurrentSpeed")).FirstOrDefault();
            g["LinkMaximumSpeed"] = type >= 3 ? (ulong)members.Sum(p => (decimal)p.U64("LinkMaximumSpeed")) : members.Select(p => p.U64("LinkMaximumSpeed")).DefaultIfEmpty().Max();
            g["Status"] = (byte)(up.Count == 0 ? 0 : up.Count == ports.Count ? 3 : up.Count == 1 ? 1 : 2);
            byte[] mac = g["PermanentMacAddress"] as byte[];
            if (members.Count > 0 && (mac == null || mac.All(b => b == 0)))
            {
                g["PermanentMacAddress"] = g["CurrentMacAddress"] = members[0]["PermanentMacAddress"];
            }
            SetLoad(g, carrying.Count);
            foreach (Instance na in Ids(g, "NetworkAdapterIds").Select(id => Adapter(g, id)).Where(na => na != null))
            {
                SetLoad(na, carrying.Count > 0 ? 1 : 0);
                Instance w = Win32Adapter(na);
                if (w != null)
                {
                    w["NetConnectionStatus"] = (ushort)(carrying.Count > 0 ? 2 : 7);
                }
            }
        }

        private Instance Adapter(Instance g, ulong id)
        {
            return All(Wmi, "EFX_NetworkAdapter").FirstOrDefault(na => na.U64("Id") == id && na.U64("GroupId") == g.U64("Id") && na.U64("GroupType") == g.U64("GroupType"));
        }

        private Instance Win32Adapter(Instance na)
        {
            return All(Cimv2, "Win32_NetworkAdapter").FirstOrDefault(w => string.Equals(w.Str("PNPDeviceID"), na.Str("PnpDeviceId"), StringComparison.OrdinalIgnoreCase));
        }

        private Instance Win32Configuration(Instance w)
        {
            return All(Cimv2, "Win32_NetworkAdapterConfiguration").FirstOrDefault(c => Wql.Equal(c["Index"], w["DeviceID"]));
        }

        private uint CreatePortGroup(byte type, Dictionary<string, object> outs)
        {
            if (type == 0 || type > 4)
            {
                return Failed;
            }
            ulong id = All(Wmi, "EFX_PortGroup").Select(g => g.U64("Id")).DefaultIfEmpty().Max() + 1;
            Instance group = Add(Wmi, "EFX_PortGroup", null);
            group["GroupType"] = type;
            group["Id"] = id;
            if (type == 1)
            {
                group["MaxPortIds"] = 1u;
            }
            foreach (string array in new[] { "PortIds", "NetworkAdapterIds", "NetworkAdapterRateLimits" })
            {
                SetIds(group, array, new List<ulong>());
            }
            Update(group);
            outs["PortGroupId"] = id;
            return Ok;
        }

        /// <summary>A port joins a group from its own Direct group (GroupType 0), which is left without ports.</summary>
        private uint AddPort(Instance g, ulong portId)
        {
            List<ulong> ports = Ids(g, "PortIds");
            Instance from = All(Wmi, "EFX_PortGroup").FirstOrDefault(x => Ids(x, "PortIds").Contains(portId));
            if (g.U64("GroupType") == 0 || Port(portId) == null || from == null || from.U64("GroupType") != 0 || ports.Count >= (int)g.U64("MaxPortIds"))
            {
                return Failed;
            }
            SetIds(from, "PortIds", new List<ulong>());
            Update(from);
            ports.Add(portId);
            SetIds(g, "PortIds", ports);
            Update(g);
            return Ok;
        }

        /// <summary>The port leaves the group and returns to its Direct group (whose Id is the port's).</summary>
        private uint RemovePort(Instance g, ulong portId)
        {
            List<ulong> ports = Ids(g, "PortIds");
            Instance direct = Group(0, portId);
            if (g.U64("GroupType") == 0 || !ports.Remove(portId) || direct == null)
            {
                return Failed;
            }
            SetIds(g, "PortIds", ports);
            Update(g);
            SetIds(direct, "PortIds", new List<ulong> { portId });
            Update(direct);
            return Ok;
        }

        private uint DeleteGroup(Instance g)
        {
            if (g.U64("GroupType") == 0)
            {
                return Failed;
            }
            foreach (ulong port in Ids(g, "PortIds"))
            {
                RemovePort(g, port);
            }
            foreach (ulong id in Ids(g, "NetworkAdapterIds"))
            {
                DeleteAdapter(Adapter(g, id));
            }
            g.Deleted = true;
            return Ok;
        }

        /// <summary>
        /// A new network adapter of the group, and the Windows adapter and configuration that
        /// appear for it (DHCP-enabled, with the next free connection name).
        /// </summary>
        private uint CreateAdapter(Instance g, Dictionary<string, object> ins, Dictionary<string, object> outs)
        {
            List<ulong> ids = Ids(g, "NetworkAdapterIds");
            List<ulong> limits = Ids(g, "NetworkAdapterRateLimits");
            if (ids.Count >= (int)g.U64("MaxNetworkAdapterIds"))
            {
                return Failed;
            }
            ulong id = Instances.Where(i => i.Class.IsA("EFX_NetworkAdapter")).Select(i => i.U64("Id")).DefaultIfEmpty().Max() + 1;
            string pnpId = PnpPrefix + @"\VNIC\" + id.ToString("D4", CultureInfo.InvariantCulture);
            string pnpName = (string)Root.Attribute("adapter") + " #" + id;
            Instance na = Add(Wmi, "EFX_NetworkAdapter", null);
            na["GroupType"] = g["GroupType"];
            na["GroupId"] = g["Id"];
            na["Id"] = id;
            na["VLANPriority"] = In(ins, "VLANPriority") ?? false;
            na["VLANTag"] = In(ins, "VLANTag") ?? 0;
            na["Name"] = In(ins, "Name") ?? string.Empty;
            na["PnpDeviceId"] = pnpId;
            na["PnpDeviceName"] = pnpName;
            ids.Add(id);
            limits.Add(Convert.ToUInt64(In(ins, "RateLimit") ?? 0));
            SetIds(g, "NetworkAdapterIds", ids);
            SetIds(g, "NetworkAdapterRateLimits", limits);

            List<Instance> windows = All(Cimv2, "Win32_NetworkAdapter").ToList();
            uint device = windows.Select(w => uint.Parse(w.Str("DeviceID"), CultureInfo.InvariantCulture)).DefaultIfEmpty().Max() + 1;
            int n = 2;
            while (windows.Any(w => w.Str("NetConnectionID") == "Local Area Connection " + n))
            {
                n++;
            }
            Instance win = Add(Cimv2, "Win32_NetworkAdapter", null);
            win["DeviceID"] = device.ToString(CultureInfo.InvariantCulture);
            win["PNPDeviceID"] = pnpId;
            win["Name"] = pnpName;
            win["NetConnectionID"] = "Local Area Connection " + n;
            win["MACAddress"] = string.Join(":", ((byte[])g["CurrentMacAddress"] ?? new byte[6]).Select(b => b.ToString("X2")));
            win["GUID"] = "{" + Guid.NewGuid().ToString().ToUpperInvariant() + "}";
            win["TimeOfLastReset"] = Cim.Dmtf(DateTime.UtcNow);
            Instance config = Add(Cimv2, "Win32_NetworkAdapterConfiguration", null);
            config["Index"] = device;
            config["Description"] = pnpName;
            Lease(config);
            Update(g);
            outs["NetworkAdapterId"] = id;
            return Ok;
        }

        /// <summary>Deletes a network adapter of a team or VLAN group, and its Windows adapter and configuration.</summary>
        private uint DeleteAdapter(Instance na)
        {
            Instance g = na == null ? null : Group(na["GroupType"], na.U64("GroupId"));
            if (g == null || g.U64("GroupType") == 0)
            {
                return Failed;
            }
            List<ulong> ids = Ids(g, "NetworkAdapterIds");
            List<ulong> limits = Ids(g, "NetworkAdapterRateLimits");
            int at = ids.IndexOf(na.U64("Id"));
            ids.RemoveAt(at);
            if (at < limits.Count)
            {
                limits.RemoveAt(at);
            }
            SetIds(g, "NetworkAdapterIds", ids);
            SetIds(g, "NetworkAdapterRateLimits", limits);
            Instance w = Win32Adapter(na);
            if (w != null)
            {
                Instance c = Win32Configuration(w);
                if (c != null)
                {
                    c.Deleted = true;
                }
                w.Deleted = true;
            }
            na.Deleted = true;
            return Ok;
        }

        #endregion

        #region Ports, PHY, boot ROM

        /// <summary>The versions are the &lt;fw type subtype version&gt; elements of the port.</summary>
        private static uint FirmwareVersion(Instance port, uint type, Dictionary<string, object> outs)
        {
            XElement fw = port.Element.Elements("fw").FirstOrDefault(f => (uint)f.Attribute("type") == type);
            if (fw == null)
            {
                return Failed;
            }
            outs["TargetSubtype"] = (uint)fw.Attribute("subtype");
            outs["VersionString"] = (string)fw.Attribute("version");
            return Ok;
        }

        /// <summary>
        /// Measures the cable the PHY's cable="metres" attribute describes: every pair Ok with its
        /// length, or open with length 0 when no cable is plugged in.
        /// </summary>
        private static void CableDiagnostics(Instance phy)
        {
            int metres = (int?)phy.Element.Attribute("cable") ?? 0;
            foreach (char pair in "ABCD")
            {
                phy["CableStatus_" + pair] = (byte)(metres > 0 ? 0 : 2);
                phy["CableLengthIndication_" + pair] = (ushort)(metres > 0 ? metres + (pair == 'C' ? 1 : 0) : 0);
            }
        }

        /// <summary>Read&lt;X&gt;Cfg / Write&lt;X&gt;Cfg: the instance's uint8[] property &lt;X&gt;Cfg.</summary>
        private static uint Blob(Instance self, string prop, bool write, Dictionary<string, object> ins, Dictionary<string, object> outs)
        {
            if (!self.Has(prop) || (write && self.Bool("ReadOnly")))
            {
                return Failed;
            }
            byte[] stored = self[prop] as byte[] ?? new byte[0];
            int length = Convert.ToInt32(In(ins, "ContentsLength"));
            if (write)
            {
                byte[] contents = In(ins, "Contents") as byte[] ?? new byte[0];
                byte[] blob = new byte[Math.Max(stored.Length, length)];
                Array.Copy(contents, blob, Math.Min(length, contents.Length));
                self[prop] = blob;
            }
            else
            {
                byte[] contents = new byte[length];
                Array.Copy(stored, contents, Math.Min(length, stored.Length));
                outs["Contents"] = contents;
            }
            return Ok;
        }

        #endregion

        #region Diagnostics

        private Instance ById(string cls, ulong id)
        {
            return All(Wmi, cls).FirstOrDefault(i => i.U64("Id") == id);
        }

        /// <summary>A job of the test, with its configuration and result objects under the same Id.</summary>
        private ulong CreateJob(Instance test)
        {
            ulong id = Instances.Where(i => i.Class.IsA("EFX_DiagnosticJob")).Select(i => i.U64("Id")).DefaultIfEmpty().Max() + 1;
            Instance job = Add(Wmi, "EFX_DiagnosticJob", null);
            job["Id"] = id;
            job["PortId"] = test["PortId"];
            job["TestId"] = test["Id"];
            Add(Wmi, "EFX_DiagnosticConfigurationParams", null)["Id"] = id;
            Add(Wmi, "EFX_DiagnosticResultParams", null)["Id"] = id;
            return id;
        }

        private uint SetIterations(Instance config, uint iterations)
        {
            Instance job = ById("EFX_DiagnosticJob", config.U64("Id"));
            if (iterations == 0 || job == null)
            {
                return Failed;
            }
            config["Iterations"] = iterations;
            job["IterationsRequested"] = iterations;
            return Ok;
        }

        /// <summary>
        /// Runs the job on a timer: each iteration takes the test's LikelyRunTime (ms), and Progress
        /// goes from 0 to 100 (the per cent the callers show). A test
        /// that requires quiescence fails at once on a port that is not quiescent.
        /// </summary>
        private uint StartJob(Instance job)
        {
            Instance test = All(Wmi, "EFX_DiagnosticTest").FirstOrDefault(t => t.U64("Id") == job.U64("TestId") && t.U64("PortId") == job.U64("PortId"));
            Instance port = Port(job.U64("PortId"));
            if (job.U64("State") == 2 || test == null || port == null)
            {
                return Failed;
            }
            job["IterationsComplete"] = 0u;
            job["PassCount"] = 0u;
            job["Progress"] = (ushort)0;
            if (test.Bool("RequiresQuiescence") && !port.Bool("Quiescent"))
            {
                return Finish(job, 203, 3, "The port must be quiescent to run this test");
            }
            job["State"] = 2u;
            job["ReasonCode"] = 205u;
            _runningJobs[job] = DateTime.UtcNow;
            if (_jobTimer == null)
            {
                _jobTimer = new Timer(RunJobs, null, 100, 100);
            }
            return Ok;
        }

        private void RunJobs(object state)
        {
            lock (Sync)
            {
                foreach (KeyValuePair<Instance, DateTime> run in _runningJobs.ToList())
                {
                    Instance job = run.Key;
                    Instance test = All(Wmi, "EFX_DiagnosticTest").FirstOrDefault(t => t.U64("Id") == job.U64("TestId") && t.U64("PortId") == job.U64("PortId"));
                    double each = Math.Max(0.1, (test == null ? 1000 : test.U64("LikelyRunTime")) / 1000.0);
                    ulong requested = Math.Max(1, job.U64("IterationsRequested"));
                    double elapsed = (DateTime.UtcNow - run.Value).TotalSeconds;
                    uint done = (uint)Math.Min(requested, Math.Floor(elapsed / each));
                    job["IterationsComplete"] = done;
                    job["PassCount"] = done;
                    job["Progress"] = (ushort)Math.Min(100, elapsed / (each * requested) * 100);
                    if (done == requested)
                    {
                        Finish(job, 0, 0, "Passed");
                    }
                }
            }
        }

        /// <summary>Completes a job with a reason code, and its result with a result code and message.</summary>
        private uint Finish(Instance job, uint reason, uint result, string message)
        {
            _runningJobs.Remove(job);
            job["State"] = 5u;
            job["ReasonCode"] = reason;
            Instance res = ById("EFX_DiagnosticResultParams", job.U64("Id"));
            if (res != null)
            {
                res["ResultCode"] = result;
                res["Message"] = message;
            }
            return Ok;
        }

        private uint DeleteJob(Instance job)
        {
            _runningJobs.Remove(job);
            foreach (string cls in new[] { "EFX_DiagnosticConfigurationParams", "EFX_DiagnosticResultParams" })
            {
                Instance i = ById(cls, job.U64("Id"));
                if (i != null)
                {
                    i.Deleted = true;
                }
            }
            job.Deleted = true;
            return Ok;
        }

        #endregion

        #region root\cimv2

        /// <summary>Every protocol is bound to every network adapter.</summary>
        private IEnumerable<Instance> Associators(Instance source, ClassDef result)
        {
            if (source == null)
            {
                throw new ManagementException(ManagementStatus.NotFound, "Not found ");
            }
            // Windows follows the Win32_ProtocolBinding links, so an adapter lists only the
            // protocols actually bound to it. Here any Win32_NetworkAdapter source yields every
            // Win32_NetworkProtocol instance, and any other pairing of source and result class
            // yields nothing.
            return result.Name == "Win32_NetworkProtocol" && source.Class.IsA("Win32_NetworkAdapter")
                ? All(Cimv2, result.Name)
                : Enumerable.Empty<Instance>();
        }

        /// <summary>A ping answers (StatusCode 0) from the names of this machine only; another name does not resolve (null).</summary>
        private Instance Ping(ManagementScope scope, Wql q)
        {
            Instance ping = new Instance { Namespace = scope.Namespace, Class = Class(scope.Namespace, "Win32_PingStatus") };
            string address = Convert.ToString(q.ValueOf("Address"), CultureInfo.InvariantCulture);
            ping["Address"] = address;
            // Windows' Win32_PingStatus sends an echo request to the address and reports the
            // reply. This stub sends nothing. It answers StatusCode 0 only for names IsLocal
            // accepts and null for every other address, even one that exists and would answer on a
            // real network.
            ping["StatusCode"] = IsLocal(address) ? (object)0u : null;
            return ping;
        }

        /// <summary>The simulated DHCP server's lease: the &lt;dhcp&gt; network's address 100 + Index.</summary>
        private void Lease(Instance config)
        {
            XElement dhcp = Root.Element("dhcp");
            // On Windows the address comes from a DHCP server's reply. Here it is computed
            // instead: the dhcp element's network attribute, a dot, then 100 plus the
            // configuration's Index. For example, Index 7 gives "<network>.107".
            config["IPAddress"] = new[] { (string)dhcp.Attribute("network") + "." + (100 + config.U64("Index")) };
            config["IPSubnet"] = new[] { (string)dhcp.Attribute("mask") };
            config["DefaultIPGateway"] = new[] { (string)dhcp.Attribute("gateway") };
        }

        private static bool AllAddresses(string[] a)
        {
            IPAddress ip;
            return a != null && a.Length > 0 && a.All(s => IPAddress.TryParse(s, out ip));
        }

        /// <summary>70 an invalid address, 66 an invalid subnet mask (Win32 ReturnValue codes).</summary>
        private static uint EnableStatic(Instance config, string[] addresses, string[] masks)
        {
            if (!AllAddresses(addresses))
            {
                return 70;
            }
            if (!AllAddresses(masks) || masks.Length != addresses.Length)
            {
                return 66;
            }
            config["DHCPEnabled"] = false;
            config["IPAddress"] = addresses;
            config["IPSubnet"] = masks;
            config["DefaultIPGateway"] = null;
            return 0;
        }

        /// <summary>71 an invalid gateway address; an empty list removes the gateways.</summary>
        private static uint SetGateways(Instance config, string[] gateways, object metrics)
        {
            if (gateways != null && gateways.Length > 0 && !AllAddresses(gateways))
            {
                return 71;
            }
            config["DefaultIPGateway"] = gateways != null && gateways.Length > 0 ? gateways : null;
            if (metrics != null)
            {
                config["GatewayCostMetric"] = metrics;
            }
            return 0;
        }

        #endregion
    }
}
