/*
 * Wraps WMI queries through System.Management as static helpers, covering network adapters,
 * drivers, hardware inventory, driver version checks and Hyper-V virtualization objects. Most
 * lookups go through PerformQuery, which builds a searcher with the shared Options and returns the
 * collection before it is enumerated. Single-object Get calls then pass through ExactlyOneObject,
 * and list helpers wrap each ManagementObject in a typed class from the EFX, CIMV2 or
 * VIRTUALIZATION namespaces. Errors go to the optional QueryExceptionHandler, which makes the
 * helper return null; with no handler they are rethrown. The scope must already be connected,
 * since PerformQuery returns null otherwise.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Velnedor.WMI.EFX;
using Velnedor.WMI.CIMV2;
using Velnedor.WMI.VIRTUALIZATION;

namespace Velnedor.WMI
{
    /// <summary>
    /// Holds only static members and constants with no mutable state, so the helpers can be called
    /// in any order once the scope is connected.
    /// </summary>
    public class Utilities
    {
        /// <summary>
        /// Access level returned by HaveAdministrativeAccess: None when a remote host does not
        /// answer a ping, AccessDenied when even the adapter query fails, User when the driver
        /// query raises a ManagementException, and Administrative when it succeeds.
        /// </summary>
        public enum AccessType
        {
            None = 0,
            AccessDenied,
            User,
            Administrative
        }

        /// <summary>
        /// Read by Options. Results stream back while the collection is walked (ReturnImmediately),
        /// 16 objects are fetched per batch, each wait has a 20-second timeout, and the collection
        /// may be enumerated more than once (Rewindable).
        /// </summary>
        private const bool ReturnImmediately = true;
        private const int BlockSize = 16;
        private const int TimeoutSecs = 20;
        private const bool Rewindable = true;

        /// <summary>
        /// Ethernet adapters that report a connection status; LIKE 'Ethernet%' keeps any
        /// AdapterType that starts with Ethernet, such as Ethernet 802.3.
        /// </summary>
        private const string SelectNetworkAdapters = "SELECT * FROM Win32_NetworkAdapter" +
            " WHERE AdapterType LIKE 'Ethernet%'" +
            " AND NetConnectionStatus IS NOT NULL";

        /// <summary>
        /// Ethernet adapters whose PNPDeviceId does not start with the given GUID prefix; unlike
        /// SelectNetworkAdapters, it does not require a connection status.
        /// </summary>
        private const string SelectThirdPartyNetworkAdapters = "SELECT * FROM Win32_NetworkAdapter" +
            " WHERE NOT PNPDeviceId LIKE '{C641C770-FAAC-44ED-9C73-48D1B5E59200}%'" +
            " AND AdapterType LIKE 'Ethernet%'";

        /// <summary>
        /// Ethernet adapters that report a MAC address, excluding those whose ServiceName is VMSMP
        /// or SFCNDIS; GetNetworkAdaptersByThirdPartyNonHyperv wraps the results.
        /// </summary>
        private const string SelectHypervThirdPartyNetworkAdapters = "SELECT * FROM Win32_NetworkAdapter" +
            " WHERE MAcAddress IS NOT NULL" +
            " AND AdapterType LIKE 'Ethernet%'" +
            " AND NOT ServiceName = 'VMSMP'" +
            " AND NOT ServiceName = 'SFCNDIS'";

        /// <summary>
        /// This and the next two are unfiltered or lightly filtered variants, returned raw by
        /// GetAllEthernetNetworkAdapters, GetAllNetworkAdapters and
        /// GetAllNetworkAdapterConfigurations.
        /// </summary>
        private const string SelectAllEthernetNetworkAdapters = "SELECT * FROM Win32_NetworkAdapter" +
            " WHERE AdapterType LIKE 'Ethernet%'";

        private const string SelectAllNetworkAdapters = "SELECT * FROM Win32_NetworkAdapter";

        private const string SelectAllNetworkAdapterConfigurations = "SELECT * FROM Win32_NetworkAdapterConfiguration";

        /// <summary>
        /// Conditional("DEBUG") removes every call, including the evaluation of its arguments, from
        /// builds without the DEBUG symbol; in debug builds the loop still walks the whole
        /// collection.
        /// </summary>
        [Conditional("DEBUG")]
        static private void DumpMgmtObj(string pfx, ManagementObjectCollection moc)
        {
            foreach (ManagementObject obj in moc)
            {
            }
        }

        /// <summary>
        /// Also compiled away outside DEBUG builds; message uses String.Format placeholders filled
        /// from p, so a placeholder with no matching argument throws FormatException.
        /// </summary>
        [Conditional("DEBUG")]
        static private void Output(Exception ex, string message, params object[] p)
        {
            string outputStr = String.Format(message, p);
        }

        /// <summary>
        /// Returns the first object and reports extras without rejecting them. With three results,
        /// the first pass stores object one; the second pass sees count == 1, calls exHandler with
        /// "More than one object detected" and breaks, so object one is returned. An empty
        /// collection returns null without calling the handler. A null collection calls it with "No
        /// records recovered". qStr is passed to the handler only for context.
        /// </summary>
        static private ManagementObject ExactlyOneObject(ManagementObjectCollection moc, string qStr, EFX.EFX.QueryExceptionHandler exHandler)
        {
            int count = 0;
            ManagementObject moOne = null;
            if (moc == null)
            {
                if (exHandler != null)
                {
                    exHandler(new Exception("No records recovered"), qStr);
                }
                return null;
            }

            // The loop is guarded because, with ReturnImmediately, WMI errors such as access
            // denied or an invalid class can surface while the collection is enumerated rather
            // than in searcher.Get.
            try
            {
                foreach (ManagementObject mo in moc)
                {
                    if (count == 1)
                    {
                        if (exHandler != null)
                        {
                            exHandler(new Exception("More than one object detected"), qStr);
                        }
                        break;
                    }
                    moOne = mo;
                    ++count;
                }
            }
            catch (Exception e)
            {
                if (exHandler != null)
                {
                    exHandler(e, qStr);
                }
                else
                {
                    // With no handler the caller sees the exception; HaveAdministrativeAccess
                    // passes null here so that it can tell access levels apart.
                    throw e;
                }
                return null;
            }

            return moOne;
        }

        /// <summary>
        /// Builds a new EnumerationOptions on each read, so a caller that changes the returned
        /// object does not affect later queries.
        /// </summary>
        static internal EnumerationOptions Options
        {
            get
            {
                EnumerationOptions queryOptions = new EnumerationOptions();
                queryOptions.ReturnImmediately = ReturnImmediately;
                queryOptions.BlockSize = BlockSize;
                queryOptions.Timeout = new TimeSpan(0, 0, TimeoutSecs);
                queryOptions.Rewindable = Rewindable;
                return queryOptions;
            }
        }

        /// <summary>
        /// Runs a WQL string against scope and returns the collection without enumerating it. An
        /// unconnected scope yields null without calling the handler, so callers must Connect first
        /// or treat null as not available. Errors thrown by searcher.Get go to exHandler, which
        /// makes this return null, or are rethrown. Errors that arise only during enumeration reach
        /// the caller's loop instead.
        /// </summary>
        static private ManagementObjectCollection PerformQuery(ManagementScope scope, string qStr, EFX.EFX.QueryExceptionHandler exHandler)
        {
            if (!scope.IsConnected)
            {
                return null;
            }

            ObjectQuery query = new ObjectQuery(qStr);
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query, Options);
            try
            {
                return searcher.Get();
            }
            catch (Exception e)
            {
                if (exHandler != null)
                {
                    exHandler(e, qStr);
                }
                else
                {
                    throw e;
                }
                return null;
            }
        }

        /// <summary>
        /// Association-query twin of the string overload; the handler receives query.QueryString,
        /// the WQL text that the RelatedObjectQuery generates, so both overloads report in the same
        /// form.
        /// </summary>
        static private ManagementObjectCollection PerformQuery(ManagementScope scope, RelatedObjectQuery query, EFX.EFX.QueryExceptionHandler exHandler)
        {
            if (!scope.IsConnected)
            {
                return null;
            }

            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query, Options);
            try
            {
                return searcher.Get();
            }
            catch (Exception e)
            {
                if (exHandler != null)
                {
                    exHandler(e, query.QueryString);
                }
                else
                {
                    throw e;
                }
                return null;
            }
        }

        /// <summary>
        /// A null result means the scope was not connected, an error was handled, or nothing
        /// matched. With several matches, the first one is returned after the handler has been
        /// told.
        /// </summary>
        static public ManagementObject Get(ManagementScope scope, string query, EFX.EFX.QueryExceptionHandler exHandler)
        {
            ManagementObjectCollection moc = PerformQuery(scope, query, exHandler);
            if (moc == null)
            {
                return null;
            }
            return ExactlyOneObject(moc, query, exHandler);
        }

        static public ManagementObject Get(ManagementScope scope, RelatedObjectQuery query, EFX.EFX.QueryExceptionHandler exHandler)
        {
            ManagementObjectCollection moc = PerformQuery(scope, query, exHandler);
            if (moc == null)
            {
                return null;
            }
            return ExactlyOneObject(moc, query.QueryString, exHandler);
        }

        /// <summary>
        /// Returns the collection unenumerated; because of ReturnImmediately, callers must expect
        /// exceptions while looping over it.
        /// </summary>
        static public ManagementObjectCollection GetCollection(ManagementScope scope, string query, EFX.EFX.QueryExceptionHandler exHandler)
        {
            return PerformQuery(scope, query, exHandler);
        }

        static public ManagementObjectCollection GetCollection(ManagementScope scope, RelatedObjectQuery query, EFX.EFX.QueryExceptionHandler exHandler)
        {
            return PerformQuery(scope, query, exHandler);
        }

        /// <summary>
        /// Starts an asynchronous query whose objects and completion arrive through observer
        /// events; true only means the request was issued. It uses a default EnumerationOptions
        /// instead of Options, so the block size, timeout and rewind settings do not apply here.
        /// </summary>
        static public bool AsyncQuery(ManagementScope scope, ManagementOperationObserver observer, string qStr, EFX.EFX.QueryExceptionHandler exHandler)
        {
            if (!scope.IsConnected)
            {
                return false;
            }

            EnumerationOptions queryOptions = new EnumerationOptions();
            ObjectQuery query = new ObjectQuery(qStr);
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, query, queryOptions);

            try
            {
                searcher.Get(observer);
                return true;
            }
            catch (Exception e)
            {
                if (exHandler != null)
                {
                    exHandler(e, qStr);
                }
                else
                {
                    throw e;
                }
                return false;
            }
        }


        //
        // efxMac queries
        //
        static public ManagementObject GetMac(ManagementScope scope, UInt64 id, EFX.EFX.QueryExceptionHandler exHandler)
        {
            return Get(scope, SelectMac(id), exHandler);
        }

        /// <summary>
        /// Skips dummy instances and matches the port by its numeric id: id 3 gives "...
        /// DummyInstance = false and PortId = 3". The EFX_Phy and EFX_Monitor builders use the same
        /// predicate, and WmiDiagnosticTestFilter returns it without the SELECT clause.
        /// </summary>
        private static string SelectMac(ulong id)
        {
            return string.Format("SELECT * FROM EFX_Mac where DummyInstance = false and PortId = {0}", id);
        }


        //
        // efxPhy queries
        //
        static public ManagementObject GetPhy(ManagementScope scope, UInt64 id, EFX.EFX.QueryExceptionHandler exHandler)
        {
            return Get(scope, SelectPhy(id), exHandler);
        }

        private static string SelectPhy(ulong id)
        {
            return string.Format("SELECT * FROM EFX_Phy where DummyInstance = false and PortId = {0}", id);
        }


        //
        // efxMonitor queries
        //
        static public ManagementObject GetMonitor(ManagementScope scope, UInt64 id, EFX.EFX.QueryExceptionHandler exHandler)
        {
            return Get(scope, SelectMonitor(id), exHandler);
        }

        private static string SelectMonitor(ulong id)
        {
            return string.Format("SELECT * FROM EFX_Monitor where DummyInstance = false and PortId = {0}", id);
        }


        //
        // Win32_SystemDriver queries
        //
        static public SystemDriver GetSystemDriver(ManagementScope scope, string name, EFX.EFX.QueryExceptionHandler exHandler)
        {
            SystemDriver sysObj = null;

            // remove .sys extension if it exists
            name = name.Trim();
            // ToUpper makes the check case-insensitive: " efxdrv.Sys " is trimmed to "efxdrv.Sys",
            // matches, and Substring drops the last four characters to leave "efxdrv". name must
            // not be null, because Trim is called on it.
            if (name.ToUpper().EndsWith(".SYS"))
            {
                name = name.Substring(0, name.Length - 4);
            }

            ManagementObject mgmtObj = Get(scope, SystemDriver(name), exHandler);
            if (mgmtObj != null)
            {
                sysObj = new SystemDriver(mgmtObj);
            }

            return sysObj;
        }

        /// <summary>
        /// Public, unlike the other query builders; name is inserted verbatim between single
        /// quotes.
        /// </summary>
        public static string SystemDriver(string name)
        {
            return string.Format("SELECT * FROM Win32_SystemDriver WHERE Name = '{0}'", name);
        }


        //
        // Win32_PnPEntity queries
        //
        static public PnPEntity GetPnpEntityByName(ManagementScope scope, string name, EFX.EFX.QueryExceptionHandler exHandler)
        {
            PnPEntity pnpObj = null;

            ManagementObject mgmtObj = Get(scope, PnpEntityByName(name), exHandler);
            if (mgmtObj != null)
            {
                pnpObj = new PnPEntity(mgmtObj);
            }

            return pnpObj;
        }

        private static string PnpEntityByName(string name)
        {
            return string.Format("SELECT * FROM Win32_PnPEntity WHERE Name = '{0}'", name);
        }


        //
        // Win32_NetworkAdapter queries
        //
        static public NetworkAdapter GetNetworkAdapter(ManagementScope scope, string deviceId, EFX.EFX.QueryExceptionHandler exHandler)
        {
            NetworkAdapter adapterObj = null;

            ManagementObject mgmtObj = Get(scope, NetworkAdapter(deviceId), exHandler);
            if (mgmtObj != null)
            {
                adapterObj = new NetworkAdapter(mgmtObj);
            }

            return adapterObj;
        }

        /// <summary>
        /// Matches the DeviceId key of Win32_NetworkAdapter, which is a different property from the
        /// PNPDeviceID matched by NetworkAdapterId.
        /// </summary>
        private static string NetworkAdapter(string id)
        {
            return string.Format("SELECT * FROM Win32_NetworkAdapter WHERE DeviceId = '{0}'", id);
        }


        static public NetworkAdapter GetNetworkAdapterByPnpDeviceId(ManagementScope scope, string id, EFX.EFX.QueryExceptionHandler exHandler)
        {
            NetworkAdapter adapterObj = null;

            ManagementObject mgmtObj = Get(scope, NetworkAdapterId(id), exHandler);
            if (mgmtObj != null)
            {
                adapterObj = new NetworkAdapter(mgmtObj);
            }

            return adapterObj;
        }

        private static string NetworkAdapterId(string id)
        {
            return string.Format("SELECT * FROM Win32_NetworkAdapter WHERE PNPDeviceID = '{0}'", id);
        }


        static public NetworkAdapter GetNetworkAdapterByName(ManagementScope scope, string name, EFX.EFX.QueryExceptionHandler exHandler)
        {
            NetworkAdapter adapterObj = null;

            ManagementObject mgmtObj = Get(scope, NetworkAdapterName(name), exHandler);
            if (mgmtObj != null)
            {
                adapterObj = new NetworkAdapter(mgmtObj);
            }

            return adapterObj;
        }

        /// <summary>
        /// Also requires NetConnectionId, so an adapter with a matching Name but no connection id
        /// never matches.
        /// </summary>
        private static string NetworkAdapterName(string id)
        {
            return string.Format("SELECT * FROM Win32_NetworkAdapter WHERE Name = '{0}' AND NetConnectionId IS NOT NULL", id);
        }


        /// <summary>
        /// These raw-collection helpers return null when the scope is not connected or the handler
        /// has consumed an error.
        /// </summary>
        static public ManagementObjectCollection GetNetworkAdapterByEthernet(ManagementScope scope, EFX.EFX.QueryExceptionHandler exHandler)
        {
            return PerformQuery(scope, SelectNetworkAdapters, exHandler);
        }

        static public ManagementObjectCollection GetNetworkAdapterByThirdParty(ManagementScope scope, EFX.EFX.QueryExceptionHandler exHandler)
        {
            return PerformQuery(scope, SelectThirdPartyNetworkAdapters, exHandler);
        }

        /// <summary>
        /// Always returns a list, never null. If PerformQuery returns null, the foreach throws and
        /// the catch leaves the list empty; a failure partway through discards adapters already
        /// added. PerformQuery runs before the try, so query errors still propagate when no handler
        /// is given.
        /// </summary>
        static public List<NetworkAdapter> GetNetworkAdaptersByThirdPartyNonHyperv(ManagementScope scope, EFX.EFX.QueryExceptionHandler exHandler)
        {
            List<NetworkAdapter> adapters = new List<NetworkAdapter>();
            var query = PerformQuery(scope, SelectHypervThirdPartyNetworkAdapters, exHandler);
            try
            {
                foreach (ManagementObject obj in query)
                {
                    adapters.Add(new NetworkAdapter(obj));
                }
            }
            catch
            {
                adapters.Clear();
            }
            return adapters;
        }


        static public ManagementObjectCollection GetAllEthernetNetworkAdapters(ManagementScope scope, EFX.EFX.QueryExceptionHandler exHandler)
        {
            return PerformQuery(scope, SelectAllEthernetNetworkAdapters, exHandler);
        }


        static public ManagementObjectCollection GetAllNetworkAdapters(ManagementScope scope, EFX.EFX.QueryExceptionHandler exHandler)
        {
            return PerformQuery(scope, SelectAllNetworkAdapters, exHandler);
        }


        static public ManagementObjectCollection GetAllNetworkAdapterConfigurations(ManagementScope scope, EFX.EFX.QueryExceptionHandler exHandler)
        {
            return PerformQuery(scope, SelectAllNetworkAdapterConfigurations, exHandler);
        }


        //
        // Win32_NetworkAdapterConfiguration queries
        //
        static public NetworkAdapterConfiguration GetNetworkAdapterConfig(ManagementScope scope, string deviceId, EFX.EFX.QueryExceptionHandler exHandler)
        {
            NetworkAdapterConfiguration adapterConfigObj = null;

            ManagementObject mgmtObj = Get(scope, NetworkAdapterConfiguration(deviceId), exHandler);
            if (mgmtObj != null)
            {
                adapterConfigObj = new NetworkAdapterConfiguration(mgmtObj);
            }

            return adapterConfigObj;
        }

        /// <summary>
        /// The deviceId argument is matched against the configuration's Index property as a quoted
        /// string, not against an adapter DeviceID.
        /// </summary>
        private static string NetworkAdapterConfiguration(string id)
        {
            return string.Format("SELECT * FROM Win32_NetworkAdapterConfiguration WHERE Index = '{0}'", id);
        }


        static public NetworkAdapterConfiguration GetNetworkAdapterConfigByAdapterDevice(ManagementScope scope, string deviceId, EFX.EFX.QueryExceptionHandler exHandler)
        {
            // Follows the WMI association from the adapter to its configuration. The key is not
            // quoted, so deviceId "7" yields {Win32_NetworkAdapter.DeviceID=7}; NetworkProtocol
            // below quotes the key instead.
            string query =
                 @"ASSOCIATORS OF {Win32_NetworkAdapter.DeviceID=" + deviceId + "}" +
                 @" WHERE resultclass = Win32_NetworkAdapterConfiguration";

            ManagementObject mo = Get(scope, query, exHandler);

            NetworkAdapterConfiguration adapterConfig = null;
            if (mo != null)
            {
                adapterConfig = new NetworkAdapterConfiguration(mo);
            }

            return adapterConfig;
        }


        /// <summary>
        /// An empty list means no protocols were found, the scope was not connected, or something
        /// failed; a failure discards any protocols already added. The query call sits inside the
        /// try, so even unhandled query exceptions end in an empty list.
        /// </summary>
        static public List<NetworkProtocol> GetNetworkProtocols(ManagementScope scope, string win32NetworkAdapterDeviceId, EFX.EFX.QueryExceptionHandler exHandler)
        {
            List<NetworkProtocol> networkProtocols = new List<NetworkProtocol>();
            try
            {
                ManagementObjectCollection col = GetCollection(scope, NetworkProtocol(win32NetworkAdapterDeviceId), exHandler);
                if (col != null)
                {
                    foreach (ManagementBaseObject mo in col)
                    {
                        networkProtocols.Add(new NetworkProtocol(mo));
                    }
                }
            }
            catch
            {
                networkProtocols.Clear();
            }

            return networkProtocols;
        }

        private static string NetworkProtocol(string id)
        {
            return @"ASSOCIATORS OF {Win32_NetworkAdapter.DeviceId='" + id + "'} WHERE ResultClass = Win32_NetworkProtocol";
        }


        //
        // Network adaptor
        //
        static public MediaConnectStatus GetMediaConnectStatus(ManagementScope scope, string adapterName, EFX.EFX.QueryExceptionHandler exHandler)
        {
            MediaConnectStatus mediaConnectObj = null;
            ManagementObject mgmtObj = Get(scope, MediaConnectStatus(adapterName), exHandler);
            if (mgmtObj != null)
            {
                mediaConnectObj = new MediaConnectStatus(mgmtObj);
            }

            return mediaConnectObj;
        }

        /// <summary>
        /// The adapter name is concatenated verbatim into the quoted InstanceName comparison, so it
        /// must already match the form that class reports; the scope must expose
        /// MSNdis_MediaConnectStatus.
        /// </summary>
        private static string MediaConnectStatus(string adapter)
        {
            return "SELECT * FROM MSNdis_MediaConnectStatus WHERE InstanceName='" + adapter + "'";
        }


        //
        // Win32_PerfRawData_Tcpip_NetworkInterface
        //
        public static PerfRawData_Tcpip_NetworkInterface GetRawPerformanceData(ManagementScope scope, string escapedName, EFX.EFX.QueryExceptionHandler exHandler)
        {
            PerfRawData_Tcpip_NetworkInterface tcpipObj = null;
            
            ManagementObject mgmtObj = Get(scope, SelectRawPerfNetworkInterface(escapedName), exHandler);
            if (mgmtObj != null)
            {
                tcpipObj = new PerfRawData_Tcpip_NetworkInterface(mgmtObj);
            }

            return tcpipObj;
        }

        private static string SelectRawPerfNetworkInterface(string name)
        {
            return string.Format("SELECT * FROM Win32_PerfRawData_Tcpip_NetworkInterface WHERE Name = '{0}'", name);
        }


        //
        // Win32OperatingSystem
        //
        public static Win32OperatingSystem GetOperatingSystem(ManagementScope scope, EFX.EFX.QueryExceptionHandler exHandler)
        {
            Win32OperatingSystem obj = null;

            // Goes through Get, so if several instances came back the handler would be told and
            // the first would be used; GetComputerSystem below follows the same pattern.
            ManagementObject mo = Get(scope, "SELECT * from Win32_OperatingSystem", exHandler);
            if (mo != null)
            {
                obj = new Win32OperatingSystem(mo);
            }

            return obj;
        }

        //
        // Win32ComputerSystem
        //
        public static CIMV2.ComputerSystem GetComputerSystem(ManagementScope scope, EFX.EFX.QueryExceptionHandler exHandler)
        {
            CIMV2.ComputerSystem obj = null;

            ManagementObject mo = Get(scope, "SELECT * from Win32_ComputerSystem", exHandler);
            if (mo != null)
            {
                obj = new CIMV2.ComputerSystem(mo);
            }

            return obj;
        }

        //
        // Win32Processor
        //
        public static List<Processor> GetProcessors(ManagementScope scope, EFX.EFX.QueryExceptionHandler exHandler)
        {
            // These inventory helpers return null both when no collection comes back and when
            // enumeration throws, and an empty list only when the query matched nothing, so
            // callers must check for null. The virtualization list helpers return empty lists
            // instead.
            List<Processor> objs = null;

            ManagementObjectCollection mos = GetCollection(scope, "SELECT * from Win32_Processor", exHandler);
            if (mos != null)
            {
                try
                {
                    objs = new List<Processor>();
                    foreach (ManagementObject mo in mos)
                    {
                        objs.Add(new Processor(mo));
                    }
                }
                catch
                {
                    objs = null;
                }
            }
            return objs;
        }


        //
        // Win32PhysicalMemory
        //
        public static List<PhysicalMemory> GetPhysicalMemory(ManagementScope scope, EFX.EFX.QueryExceptionHandler exHandler)
        {
            // Same null-versus-empty contract as GetProcessors.
            List<PhysicalMemory> objs = null;

            ManagementObjectCollection mos = GetCollection(scope, "SELECT * from Win32_PhysicalMemory", exHandler);
            if (mos != null)
            {
                try
                {
                    objs = new List<PhysicalMemory>();
                    foreach (ManagementObject mo in mos)
                    {
                        objs.Add(new PhysicalMemory(mo));
                    }
                }
                catch
                {
                    objs = null;
                }
            }
            return objs;
        }

        //
        // Win32PnPEntity
        //
        public static List<PnPEntity> GetPCIDevices(ManagementScope scope, EFX.EFX.QueryExceptionHandler exHandler)
        {
            // Same null-versus-empty contract as GetProcessors, limited to entities whose Service
            // is 'pci'.
            List<PnPEntity> objs = null;
            ManagementObjectCollection mos = GetCollection(scope, "SELECT * from Win32_PnPEntity WHERE service = 'pci'", exHandler);
            if (mos != null)
            {
                try
                {
                    objs = new List<PnPEntity>();
                    foreach (ManagementObject mo in mos)
                    {
                        objs.Add(new PnPEntity(mo));
                    }
                }
                catch
                {
                    objs = null;
                }
            }
            return objs;
        }


        //
        // Win32PingStatus
        //
        public static bool Ping(string host)
        {
            if (host == string.Empty)
            {
                return true;
            }
            try
            {
                ManagementObjectSearcher searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PingStatus WHERE address=\"" + host + "\" and timeout=100");
                ManagementObjectCollection moc = searcher.Get();
                if (moc == null)
                {
                    return false;
                }

                // Returns on the first pass, so only the first result's status code counts; the
                // final return false is reached only for an empty collection.
                foreach (ManagementObject mo in moc)
                {
                    PingStatus obj = new PingStatus(mo);
                    return (obj.StatusCode == PingStatus.StatusCodeValues.Success);
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }


        //
        // HaveAdministrativeAccess
        //
        public static AccessType HaveAdministrativeAccess(ManagementScope scope, bool local)
        {
            // if local then we don't need to ping the host
            if (!local)
            {
                // scope.Path.Server is the machine the scope targets; an unreachable host returns
                // None before any connection is attempted.
                if (!Ping(scope.Path.Server))
                {
                    return AccessType.None;
                }
            }

            // check for basic access by querying the network adapters
            try
            {
                // Connect is needed because PerformQuery returns null for an unconnected scope.
                // The null handler lets any query error, including one raised during enumeration,
                // reach this catch. Several adapters are not an error, since ExactlyOneObject just
                // breaks when no handler is set.
                scope.Connect();
                Get(scope, "SELECT * from Win32_NetworkAdapter", null);
            }
            catch (Exception )
            {
                return AccessType.AccessDenied;
            }

            // check the user is administrative by querying the system drivers
            try
            {
                // A ManagementException here means adapters were readable but drivers were not, so
                // the result is User; any other exception type maps to AccessDenied.
                Get(scope, "SELECT * from Win32_SystemDriver", null);
                return AccessType.Administrative;
            }
            catch (ManagementException)
            {
                return AccessType.User;
            }
            catch (Exception)
            {
                return AccessType.AccessDenied;
            }
        }


        //
        // Filter helper
        //
        public static string WmiDiagnosticTestFilter(UInt64 portId)
        {
            return String.Format("DummyInstance = false and PortId = {0}", portId);
        }


        //
        // Driver version
        //
        public static Int32[] EFXRootVersion(EFX_Root root)
        {
            int[] version = new int[4] { 0, 0, 0, 0 };
            if (root != null)
            {
                string vstr = String.Empty;
                try
                {
                    vstr = root.DriverBuild.Trim();
                    if (String.IsNullOrEmpty(vstr))
                    {
                        vstr = root.DriverVersion.Trim();
                    }
                }
                catch (ManagementException)
                {
                    return new int[4] { 0, 0, 0, 0 };
                }

                if (vstr.Length == 0)
                {
                    return version;
                }
                // Only a lowercase 'v' is stripped; "V2.2" fails to parse and yields zeros.
                if (vstr[0] == 'v')
                {
                    vstr = vstr.Substring(1);
                }
                int i = 0;
                // Each part fills the next slot in order; an empty part, as in "2..18", fails
                // TryParse and returns zeros.
                foreach (String sub in vstr.Split('.'))
                {
                    if (!Int32.TryParse(sub, out version[i++]))
                    {
                        return new int[4] { 0, 0, 0, 0 };
                    }
                }
            }
            return version;
        }

        public static UInt64 MakeLongVersion(Int32 maj, Int32 min, Int32 rel, Int32 bld)
        {
            UInt64 lv = 0;
            try
            {
                lv |= ((UInt64) maj << 54);
                lv |= ((UInt64) min << 44);
                lv |= ((UInt64) rel << 34);
                // The UInt32 cast keeps only the build's low 32 bits, so the build cannot spill
                // into the release field.
                lv |= (UInt32) bld;
            }
            catch
            {
                return 0;
            }
            return lv;
        }

        /// <summary>
        /// Uses index 3 as the build only for four-element arrays, so a three-part version counts
        /// as build 0. A null array, or one shorter than three elements, throws inside the try and
        /// gives 0.
        /// </summary>
        public static UInt64 MakeLongVersion(Int32[] version)
        {
            try
            {
                Int32 bld = 0;
                if (version.Length == 4)
                {
                    bld = version[3];
                }
                return MakeLongVersion(version[0], version[1], version[2], bld);
            }
            catch {}
            return 0;
        }

        /// <summary>
        /// True when version is at or above maj.min.rel.bld. {2,2,18,0} against 2,2,18,0 packs
        /// equal and returns true; {2,2,17,99} packs lower, because release outranks any build, and
        /// returns false.
        /// </summary>
        static public bool IsVersionGreaterEqual(Int32[] version, Int32 maj, Int32 min, Int32 rel, Int32 bld)
        {
            return (MakeLongVersion(maj, min, rel, bld) <= MakeLongVersion(version));
        }

        /// <summary>
        /// Below 4.1, a three-element array has no build and passes only when bld is 0 or less;
        /// otherwise version[3] is compared. So {4,0,5,12} passes with bld 10 and fails with bld
        /// 13.
        /// </summary>
        static public bool IsBuildGreaterEqual(Int32[] version, Int32 bld)
        {
            if (version[0] > 4 || ((version[0] == 4) && (version[1] >= 1)))
            {   // All releases of driver 4.1 and up
                return true;
            }

            if (version.Length == 3)
            {
                return (0 >= bld);
            }
            return (version[3] >= bld);
        }

        static public bool IsAcceptibleDriverVersion(EFX_Root root)
        {
            return IsAcceptibleDriverVersion(EFXRootVersion(root));
        }

        static public bool IsAcceptibleDriverVersion(Int32[] driverVersion)
        {
            return IsVersionGreaterEqual(driverVersion, 2, 2, 18, 0);
        }


        //
        // Virtual Switch
        //
        static public VirtualSwitch GetVirtualSwitch(ManagementScope scope, string name, EFX.EFX.QueryExceptionHandler exHandler)
        {
            // Matches the switch's Name property; GetVirtualSwitchByElementName below matches the
            // CIM ElementName display name. Both insert the value verbatim in quotes.
            string query = "SELECT * FROM Msvm_VirtualSWitch WHERE Name='" + name + "'";

            ManagementObject mo = Get(scope, query, exHandler);

            VirtualSwitch vswitch = null;
            if (mo != null)
            {
                vswitch = new VirtualSwitch(mo);
            }

            return vswitch;
        }

        static public VirtualSwitch GetVirtualSwitchByElementName(ManagementScope scope, string name, EFX.EFX.QueryExceptionHandler exHandler)
        {
            string query = "SELECT * FROM Msvm_VirtualSWitch WHERE ElementName='" + name + "'";

            ManagementObject mo = Get(scope, query, exHandler);

            VirtualSwitch vswitch = null;
            if (mo != null)
            {
                vswitch = new VirtualSwitch(mo);
            }

            return vswitch;
        }

        /// <summary>
        /// Always returns a list, never null. A null collection or a failure while enumerating ends
        /// in the catch with the list cleared. The per-element null check only skips null entries.
        /// </summary>
        static public List<VirtualSwitch> GetVirtualSwitches(ManagementScope scope, EFX.EFX.QueryExceptionHandler exHandler)
        {
            String query = "SELECT * FROM Msvm_VirtualSWitch";

            ManagementObjectCollection mos = GetCollection(scope, query, exHandler);

            List<VirtualSwitch> vswitches = new List<VirtualSwitch>();
            try
            {
                foreach (ManagementObject mo in mos)
                {
                    if (mo != null)
                    {
                        vswitches.Add(new VirtualSwitch(mo));
                    }
                }
            }
            catch
            {
                vswitches.Clear();
            }

            return vswitches;
        }

        /// <summary>
        /// RelatedObjectQuery takes the source object path and the related class name; this follows
        /// associations from the switch port at switchPortPath to Msvm_VirtualSwitch, and Get keeps
        /// the first match.
        /// </summary>
        static public VirtualSwitch GetVSwitchForSwitchPort(ManagementScope scope, string switchPortPath, EFX.EFX.QueryExceptionHandler exHandler)
        {
            RelatedObjectQuery query = new RelatedObjectQuery(switchPortPath, "Msvm_VirtualSwitch");
            ManagementObject mo = Get(scope, query, exHandler);

            VirtualSwitch vswitch = null;
            if (mo != null)
            {
                vswitch = new VirtualSwitch(mo);
            }

            return vswitch;
        }


        /// <summary>
        /// Lists the Msvm_SwitchPort objects associated with the switch at vSwitchPath, with the
        /// same empty-list contract as GetVirtualSwitches.
        /// </summary>
        static public List<SwitchPort> GetVswitchPorts(ManagementScope scope, string vSwitchPath, EFX.EFX.QueryExceptionHandler exHandler)
        {
            RelatedObjectQuery query = new RelatedObjectQuery(vSwitchPath, "Msvm_SwitchPort");

            ManagementObjectCollection mos = GetCollection(scope, query, exHandler);

            List<SwitchPort> objs = new List<SwitchPort>();
            try
            {
                foreach (ManagementObject mo in mos)
                {
                    if (mo != null)
                    {
                        objs.Add(new SwitchPort(mo));
                    }
                }
            }
            catch (Exception)
            {
                objs.Clear();
            }

            return objs;
        }

        /// <summary>
        /// efxName is compared with the port's Name; the two-scope overload below matches through
        /// the host adapter's GUID instead.
        /// </summary>
        static public ExternalEthernetPort GetMatchingExternalEthernetPort(ManagementScope scope, string efxName, EFX.EFX.QueryExceptionHandler exHandler)
        {
            string query = "SELECT * FROM Msvm_ExternalEthernetPort WHERE Name = '" + efxName + "'";

            ManagementObject mo = Get(scope, query, exHandler);

            ExternalEthernetPort externalPort = null;
            if (mo != null)
            {
                externalPort = new ExternalEthernetPort(mo);
            }

            return externalPort;
        }

        /// <summary>
        /// Crosses two namespaces. The cim scope finds the Win32_NetworkAdapter by PNP device id,
        /// and its GUID property is then matched against Msvm_ExternalEthernetPort.DeviceID in the
        /// virtualization scope. Only this lookup passes its value through EscapeForWmiQuery before
        /// quoting. A missing adapter returns null before the second query.
        /// </summary>
        static public ExternalEthernetPort GetMatchingExternalEthernetPort(ManagementScope cim, ManagementScope virtualization,
            string pnpDeviceId, EFX.EFX.QueryExceptionHandler exHandler)
        {
            string query = "SELECT * FROM Win32_NetworkAdapter WHERE PNPDeviceID = '" + EFX.EFX.EscapeForWmiQuery(pnpDeviceId) + "'";

            ManagementObject mo = Get(cim, query, exHandler);

            if (mo == null)
            {
                return null;
            }

            // Reading mo["GUID"] throws ManagementException when the property does not exist, and
            // the second query may throw one too; either case returns null without reaching the
            // handler.
            try
            {
                query = "SELECT * FROM Msvm_ExternalEthernetPort WHERE DeviceID = '" + mo["GUID"] + "'";
                mo = Get(virtualization, query, exHandler);

                ExternalEthernetPort externalPort = null;
                if (mo != null)
                {
                    externalPort = new ExternalEthernetPort(mo);
                }

                return externalPort;
            }
            catch (ManagementException)
            {
                return null;
            }
        }

        /// <summary>
        /// The same second step as the overload above, for a caller that already has the adapter
        /// GUID. Only ManagementException is turned into null; other exceptions follow Get's
        /// handler rules.
        /// </summary>
        public static ExternalEthernetPort GetMatchingExternalEthernetPortByGuid(ManagementScope virtualization, string guid, EFX.EFX.QueryExceptionHandler exHandler)
        {
            try
            {
                string query = "SELECT * FROM Msvm_ExternalEthernetPort WHERE DeviceID = '" + guid + "'";
                ManagementObject mo = Get(virtualization, query, exHandler);

                ExternalEthernetPort externalPort = null;
                if (mo != null)
                {
                    externalPort = new ExternalEthernetPort(mo);
                }

                return externalPort;
            }
            catch (ManagementException)
            {
                return null;
            }
        }

        /// <summary>
        /// Lists the Msvm_SwitchLANEndpoint objects associated with the switch port, with the same
        /// empty-list contract as GetVirtualSwitches.
        /// </summary>
        public static List<SwitchLANEndpoint> GetSwitchLANEndpoints(ManagementScope scope, string switchPortPath, EFX.EFX.QueryExceptionHandler exHandler)
        {
            RelatedObjectQuery query = new RelatedObjectQuery(switchPortPath, "Msvm_SwitchLANEndpoint");

            ManagementObjectCollection mos = GetCollection(scope, query, exHandler);

            List<SwitchLANEndpoint> objs = new List<SwitchLANEndpoint>();
            try
            {
                foreach (ManagementObject mo in mos)
                {
                    if (mo != null)
                    {
                        objs.Add(new SwitchLANEndpoint(mo));
                    }
                }
            }
            catch (Exception)
            {
                objs.Clear();
            }

            return objs;
        }


        /// <summary>
        /// Despite the plural name, returns a single object: the first Msvm_VmLANEndpoint
        /// associated with the switch port, or null.
        /// </summary>
        public static VmLANEndpoint GetVmLANEndpoints(ManagementScope scope, string switchPortPath, EFX.EFX.QueryExceptionHandler exHandler)
        {
            RelatedObjectQuery query = new RelatedObjectQuery(switchPortPath, "Msvm_VmLANEndpoint");
            ManagementObject mo = Get(scope, query, exHandler);

            VmLANEndpoint objs = null;
            if (mo != null)
            {
                objs = new VmLANEndpoint(mo);
            }

            return objs;
        }


        /// <summary>
        /// Lists the external ports associated with the LAN endpoint; an empty list covers both no
        /// match and failure.
        /// </summary>
        public static List<ExternalEthernetPort> GetExternalEthernetPorts(ManagementScope scope, string lanEndpointPath, EFX.EFX.QueryExceptionHandler exHandler)
        {
            RelatedObjectQuery query = new RelatedObjectQuery(lanEndpointPath, "Msvm_ExternalEthernetPort");

            ManagementObjectCollection mos = GetCollection(scope, query, exHandler);

            List<ExternalEthernetPort> objs = new List<ExternalEthernetPort>();
            try
            {
                foreach (ManagementObject mo in mos)
                {
                    if (mo != null)
                    {
                        objs.Add(new ExternalEthernetPort(mo));
                    }
                }
            }
            catch (Exception)
            {
                objs.Clear();
            }

            return objs;
        }


        /// <summary>
        /// Follows the association from the VM LAN endpoint to its synthetic port and keeps the
        /// first match.
        /// </summary>
        public static SyntheticEthernetPort GetSyntheticEthernetPort(ManagementScope scope, string vmLanEndpointPath, EFX.EFX.QueryExceptionHandler exHandler)
        {
            RelatedObjectQuery query = new RelatedObjectQuery(vmLanEndpointPath, "Msvm_SyntheticEthernetPort");

            ManagementObject mo = Get(scope, query, exHandler);

            SyntheticEthernetPort obj = null;
            if (mo != null)
            {
                obj = new SyntheticEthernetPort(mo);
            }

            return obj;
        }

        static public SyntheticEthernetPort GetSyntheticEthernetPortBySetting(ManagementScope scope, SyntheticEthernetPortSettingData setting, EFX.EFX.QueryExceptionHandler exHandler)
        {
            // The part after the single backslash gets the "Microsoft:" prefix, so InstanceID
            // "Microsoft:ABC\DEF" queries DeviceID 'Microsoft:DEF'. An InstanceID with no
            // backslash, or more than one, returns null without querying.
            string[] idParts = setting.InstanceID.Split(@"\".ToCharArray());
            if (idParts.Length != 2)
            {
                return null;
            }

            string query = "SELECT * from Msvm_SyntheticEthernetPort WHERE DeviceID = 'Microsoft:" + idParts[1] + "'";
            ManagementObject mo = Get(scope, query, exHandler);

            SyntheticEthernetPort obj = null;
            if (mo != null)
            {
                obj = new SyntheticEthernetPort(mo);
            }

            return obj;
        }



        /// <summary>
        /// Lists the Msvm_ComputerSystem objects associated with the synthetic port, with the same
        /// empty-list contract as GetVirtualSwitches.
        /// </summary>
        public static List<VIRTUALIZATION.ComputerSystem> GetComputerSystemsForSyntheticEthernetPort(ManagementScope scope, string syntheticEthernetPortPath, EFX.EFX.QueryExceptionHandler exHandler)
        {
            RelatedObjectQuery query = new RelatedObjectQuery(syntheticEthernetPortPath, "Msvm_ComputerSystem");

            ManagementObjectCollection mos = GetCollection(scope, query, exHandler);

            List<VIRTUALIZATION.ComputerSystem> objs = new List<VIRTUALIZATION.ComputerSystem>();
            try
            {
                foreach (ManagementObject mo in mos)
                {
                    if (mo != null)
                    {
                        objs.Add(new VIRTUALIZATION.ComputerSystem(mo));
                    }
                }
            }
            catch (Exception)
            {
                objs.Clear();
            }

            return objs;
        }


        /// <summary>
        /// Returns every Msvm_ComputerSystem in the scope; the list is empty on failure, never
        /// null.
        /// </summary>
        public static List<VIRTUALIZATION.ComputerSystem> GetVmComputerSystems(ManagementScope scope, EFX.EFX.QueryExceptionHandler exHandler)
        {
            String query = "SELECT * FROM Msvm_ComputerSystem";

            ManagementObjectCollection mos = GetCollection(scope, query, exHandler);

            List<VIRTUALIZATION.ComputerSystem> vswitches = new List<VIRTUALIZATION.ComputerSystem>();
            try
            {
                foreach (ManagementObject mo in mos)
                {
                    if (mo != null)
                    {
                        vswitches.Add(new VIRTUALIZATION.ComputerSystem(mo));
                    }
                }
            }
            catch (Exception)
            {
                vswitches.Clear();
            }

            return vswitches;
        }


        static public ShutdownComponent GetShutdownComponent(ManagementScope scope, VIRTUALIZATION.ComputerSystem vm, EFX.EFX.QueryExceptionHandler exHandler)
        {
            // SystemName is matched against vm.Name, so vm must not be null.
            string query = "SELECT * FROM Msvm_ShutdownComponent WHERE SystemName = '" + vm.Name + "'";

            ManagementObject mo = Get(scope, query, exHandler);

            ShutdownComponent o = null;
            if (mo != null)
            {
                o = new ShutdownComponent(mo);
            }

            return o;
        }


        static public VIRTUALIZATION.ComputerSystem GetVmComputerSystem(ManagementScope scope, string uniqueName, EFX.EFX.QueryExceptionHandler exHandler)
        {
            // uniqueName is compared with Name; GetVmComputerSystemByElementName below uses
            // ElementName instead.
            string query = "SELECT * FROM Msvm_ComputerSystem WHERE Name = '" + uniqueName + "'";

            ManagementObject mo = Get(scope, query, exHandler);

            VIRTUALIZATION.ComputerSystem vswitch = null;
            if (mo != null)
            {
                vswitch = new VIRTUALIZATION.ComputerSystem(mo);
            }

            return vswitch;
        }


        static public VIRTUALIZATION.ComputerSystem GetVmComputerSystemByElementName(ManagementScope scope, string elementName, EFX.EFX.QueryExceptionHandler exHandler)
        {
            string query = "SELECT * FROM Msvm_ComputerSystem WHERE ElementName = '" + elementName + "'";

            ManagementObject mo = Get(scope, query, exHandler);

            VIRTUALIZATION.ComputerSystem obj = null;
            if (mo != null)
            {
                obj = new VIRTUALIZATION.ComputerSystem(mo);
            }

            return obj;
        }


        /// <summary>
        /// Binds a ManagementObject directly to path without a query. Binding is deferred, so an
        /// invalid path raises its error when a property is first read, not here, and exHandler is
        /// never called. The result is never null, because new always returns an object.
        /// </summary>
        static public VIRTUALIZATION.ComputerSystem GetVmComputerSystemByPath(ManagementScope scope, ManagementPath path, EFX.EFX.QueryExceptionHandler exHandler)
        {
            ObjectGetOptions options = new ObjectGetOptions();
            
            ManagementObject mo = new ManagementObject(scope, path, options);

            VIRTUALIZATION.ComputerSystem obj = null;
            if (mo != null)
            {
                obj = new VIRTUALIZATION.ComputerSystem(mo);
            }

            return obj;
        }


        static public KvpExchangeComponent GetVmKvpByUniqueName(ManagementScope scope, string uniqueName, EFX.EFX.QueryExceptionHandler exHandler)
        {
            // SystemName is matched, so uniqueName must be the VM's Name value, the same key
            // GetVmComputerSystem uses.
            string query = "SELECT * FROM Msvm_KvpExchangeComponent WHERE SystemName = '" + uniqueName + "'";

            ManagementObject mo = Get(scope, query, exHandler);

            KvpExchangeComponent obj = null;
            if (mo != null)
            {
                obj = new KvpExchangeComponent(mo);
            }

            return obj;
        }



        static public VirtualSwitchManagementService GetSwitchManagementServer(ManagementScope scope, EFX.EFX.QueryExceptionHandler exHandler)
        {
            // Goes through Get, so if several service instances came back the handler would be
            // told and the first would be kept; GetVmManagementServer below works the same way.
            String query = "SELECT * FROM Msvm_VirtualSwitchManagementService";

            ManagementObject mo = Get(scope, query, exHandler);

            VirtualSwitchManagementService obj = null;
            if (mo != null)
            {
                obj = new VirtualSwitchManagementService(mo);
            }

            return obj;
        }


        static public VirtualSystemSettingData GetVmSettingData(ManagementScope scope, string uniqueName, EFX.EFX.QueryExceptionHandler exHandler)
        {
            // Queries settings by SystemName. When a VM has more than one settings object, Get
            // reports it through the handler and keeps the first one returned.
            string query = "SELECT * FROM Msvm_VirtualSystemSettingData where SystemName='" + uniqueName + "'";

            ManagementObject mo = Get(scope, query, exHandler);

            VirtualSystemSettingData obj = null;
            if (mo != null)
            {
                obj = new VirtualSystemSettingData(mo);
            }

            return obj;
        }


        static public VirtualSystemManagementService GetVmManagementServer(ManagementScope scope, EFX.EFX.QueryExceptionHandler exHandler)
        {
            String query = "SELECT * FROM Msvm_VirtualSystemManagementService";

            ManagementObject mo = Get(scope, query, exHandler);

            VirtualSystemManagementService obj = null;
            if (mo != null)
            {
                obj = new VirtualSystemManagementService(mo);
            }

            return obj;
        }
    }
}
