using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Management;
using Velnedor.WMI.EFX;
using Velnedor.WMI.CIMV2;
using Velnedor.WMI;

namespace Velnedor.Efx
{
    /// <summary>
    /// Encapsulates behaviour common to all Instance classes
    /// </summary>
    public class InstanceBase : IQueueable
    {
        /// <summary>
        /// Marshall WMI errors into space to make CIM std errors unique
        /// </summary>
        public const uint ErrUnknownFailure = 65;
        /// <summary>
        /// Work around problems in Windows, holding onto IP addresses of
        /// e.g. implicitly torn down VLANs caused by numbering problems
        /// </summary>
        public const uint ErrGlobalIpLocked = 0x8004A024;

        EfxTarget _target;
        ulong _refreshGenCounter;
        List<AddressData> _ipAddresses;
        /// <summary>
        /// Starts at DateTime.MinValue, so Poll returns true for a new instance until the first
        /// refresh schedules one.
        /// </summary>
        DateTime _nextRefresh;
        bool _tombStoned;
        string _name;
        protected Velnedor.WMI.CIMV2.NetworkAdapter _wna;
        protected NetworkAdapterConfiguration _wnac;
        /// <summary>
        /// Starts at 0. If the target's counter is also 0, the first configuration lookup is
        /// skipped until that counter changes.
        /// </summary>
        protected ulong _wnacGen;
        protected SystemDriver _sysDriver;
        protected string _escapedName = String.Empty;
        protected string _interfaceName = String.Empty;
        protected string _deviceId;
        protected string _pnpDeviceId;
        protected string _driverFile = String.Empty;
        protected string _driverVersion = String.Empty;
        protected string _serviceName;
        AddressMode _addressMode;
        bool _reload;

        /// <summary>
        /// To be constructed, subclasses of this class must first supply a non-null
        /// <see cref="EfxTarget"/> object.
        /// </summary>
        /// <param name="target">The WMI-EFX target</param>
        public InstanceBase(EfxTarget target)
        {
            if (target == null)
            {
                throw new ArgumentNullException("must provide a valid target");
            }
            _target = target;
            _ipAddresses = new List<AddressData>();
            _name = String.Empty;
        }

        /// <summary>
        /// When vlan configuration is deleted in the ndis symdriver the driver
        /// leaves it in the WMI tree, so nobbled WMI administration leaves the
        /// canned records on the machine. Tell the Group to ignore those until
        /// someone comes along with a fatter, more capable WMI
        /// </summary>
        protected virtual void TombStone(bool enabled)
        {
            // Only sets the flag read by IsTombStoned. Nothing else in this class checks it.
            _tombStoned = enabled;
        }

        /// <summary>
        /// Name is used by Adapter, Vlan and Port classes to name things
        /// </summary>
        public string Name
        {
            set
            {
                // A null name is stored as empty, so the getter never returns null.
                if (value == null)
                {
                    _name = String.Empty;
                }
                else
                {
                    _name = value;
                }
            }
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Subclasses might be tombstoned
        /// </summary>
        /// <returns>True if caller should skip this instance</returns>
        public bool IsTombStoned
        {
            get
            {
                return _tombStoned;
            }
        }

        /// <summary>
        /// If the underlying netcfg knows DHCP was enabled
        /// </summary>
        public bool DhcpEnabled
        {
            get
            {
                // With no configuration object, DHCP is reported as off.
                if (_wnac == null)
                {
                    return false;
                }
                return _wnac.DHCPEnabled;
            }
        }

        /// <summary>
        /// Return the single driver bound to any device or VLAN within any Group
        /// </summary>
        public string ServiceName
        {
            get
            {
                return _serviceName;
            }
        }

        /// <summary>
        /// Target is the root of the object tree
        /// </summary>
        protected EfxTarget Target
        {
            get
            {
                return _target;
            }
        }

        /// <summary>
        /// PropertyAccessor allows the assignment of values to the driver/software through
        /// WMI.
        /// </summary>
        protected EFX.PropertyAccessHandler PropertyAccessor
        {
            get
            {
                return _target.PropertyAccessor;
            }
        }

        /// <summary>
        /// Tells the EfxTarget to pay attention to this instance, i.e. if the refresh
        /// period has elapsed and someone calls this the process becomes a candidate for a refresh.
        /// </summary>
        /// <returns>True if the caller should refresh the object</returns>
        public bool Poll()
        {
            // Uses local time, so a clock change shifts the schedule with it.
            return DateTime.Now >= _nextRefresh;
        }

        /// <summary>
        /// Reload the object on next poll
        /// </summary>
        public bool Reload
        {
            get
            {
                return _reload;
            }
            set
            {
                _reload = value;
            }
        }

        void SetNextRefresh()
        {
            // The refresh period is given in seconds, so a period of 30 schedules the next refresh
            // 30 seconds from now.
            _nextRefresh = DateTime.Now.Add(new TimeSpan(0, 0, _target.RefreshPeriodSecs));
        }

        /// <summary>
        /// This is an optimisation hint for the EfxTarget object, a lot of
        /// Refresh() methods end up issuing calls to poll same data, so the priority queue
        /// wastes time and space issuing the same polls repeatedly. Those Refresh
        /// methods call this method to set the next interval time to avoid
        /// effecitvely overpolling and we hope and assume that pre-empts some repeated
        /// timers.
        /// </summary>
        public void ConsumeRefresh()
        {
            SetNextRefresh();
        }

        /// <summary>
        /// A poll just determined the object should be refreshed. The basic Refresh
        /// implementation sets the refresh timer and mark the object unreloaded,
        /// Override that to add your own behaviour while maintaining a poll schedule.
        /// </summary>
        public virtual void Refresh()
        {
            // Overrides should call this to keep the poll schedule and clear the reload flag.
            SetNextRefresh();
            _reload = false;
        }

        /// <summary>
        /// A utility for use by subclasses
        /// </summary>
        protected void RefreshComplete()
        {
            // Callers detect a refresh by comparing generations with HasRefreshed.
            _refreshGenCounter++;
        }

        /// <summary>
        /// Produces a serial numbers that increments every time the object was
        /// successfully refreshed. Lets you build monotonic counters that are invariant
        /// over any intervening sampling strategies.
        /// </summary>
        public ulong RefreshGeneration
        {
            get
            {
                return _refreshGenCounter;
            }
        }

        /// <summary>
        /// Query if the RefreshGeneration counter has rolled
        /// </summary>
        /// <param name="last">The previous counter you got from <see cref="RefreshGeneration"/></param>
        /// <returns>True if the supplied value is not the object's latest generation counter value</returns>
        public bool HasRefreshed(ulong last)
        {
            // Any difference counts, not only a larger value.
            return (last != _refreshGenCounter);
        }

        /// <summary>
        /// Use this to schedule an obejct's normal update using the EfxTarget rules
        /// plus TargetShouldPoll() is also invoked to ensure the refresh is realised.
        /// </summary>
        public void RefreshNow()
        {
            RefreshNow(true);
        }

        /// <summary>
        /// Use this to schedule an obejct's normal update using the EfxTarget rules.
        /// </summary>
        /// <param name="requestPoll">Also call RequestPoll() on the target</param>
        public void RefreshNow(bool requestPoll)
        {
            // Setting the due time to now makes the next Poll return true.
            _nextRefresh = DateTime.Now;
            if (requestPoll)
            {
                Target.PollNow();
            }
        }

        /// <summary>
        /// Look up the CIM win32_NetworkAdapter matching my PNPDeviceId
        /// </summary>
        /// <returns>True if successfull</returns>
        protected bool GetCimNetworkAdapterByPnpDeviceId(string id)
        {
            _wna = Target.GetWin32NetworkAdapter(id);
            if (_wna == null)
            {
                return false;
            }
            _deviceId = _wna.DeviceID;
            _pnpDeviceId = _wna.PNPDeviceID;
            // interface name is updated very rarely, not more than once as it can't be removed
            if (_wna.NetConnectionID != null)
            {
                _interfaceName = _wna.NetConnectionID;
            }
            return true;
        }

        /// <summary>
        /// Look up the CIM for n_NetworkAdapterConfiguration matching my DeviceId
        /// </summary>
        /// <returns>True if the device is part of a driver load normal</returns>
        protected bool GetCimNetworkAdapterConfig()
        {
            if (String.IsNullOrEmpty(_deviceId))
            {
                return false;
            }
            // An unchanged target generation means no new configuration data, so the existing
            // _wnac and addresses are kept and false is returned. False therefore does not always
            // mean the lookup failed.
            if (Target.Win32NetworkAdapterConfigurationGenCounter == _wnacGen)
            {
                return false;
            }

            // The generation is recorded before the lookup, so a null result is not retried until
            // the target's counter moves again.
            _wnacGen = Target.Win32NetworkAdapterConfigurationGenCounter;
            _wnac = Target.GetWin32NetworkAdapterConfiguration(_deviceId);
            if (_wnac == null)
            {
                // With no configuration object, no addresses are kept and the mode returns to
                // Unknown.
                DiscardIPAddresses();
                return false;
            }
            // at no cost hang on to the name the doco said is the best key for system drivers
            if (_wnac.ServiceName != null && String.IsNullOrEmpty(_serviceName))
            {
                _serviceName = _wnac.ServiceName;
            }
            // escaping is utterly platform dependent. v3 driver (I dunno what oid set involved) seems to
            // return results that need escaping, v4 driver escapes itself.
            if (String.IsNullOrEmpty(_escapedName))
            {
                _escapedName = GetEscapedName(_wnac.Description);
            }
            // track address chnages, DHCP etc
            if (_wnac.IPEnabled)
            {
                ParseIPAddresses(_wnac.DHCPEnabled, _wnac.IPAddress, _wnac.IPSubnet, _wnac.DefaultIPGateway, false);
            }
            else
            {
                // The order matters here. DiscardIPAddresses sets the mode to Unknown, and NotIP
                // has to be assigned after it or it would be overwritten.
                DiscardIPAddresses();
                _addressMode = AddressMode.NotIP;
            }
            return true;
        }

        /// <summary>
        /// Lookup the system driver file for a device.
        /// Note always remember that the end devices don't find their driver on
        /// the 3.x driver
        /// </summary>
        /// <param name="portId"></param>
        protected void GetSystemDriver(ulong portId)
        {
            // This is a one-time lookup. Once _driverFile is set, later calls return immediately,
            // even if the version could not be read, so _driverVersion may stay empty.
            if (!String.IsNullOrEmpty(_driverFile))
            {
                return;
            }
            // If this instance has no service name of its own, the service name of the first
            // adapter in the group owning portId is borrowed. It is used only for this lookup and
            // not stored in _serviceName.
            string serviceName = _serviceName;
            if (String.IsNullOrEmpty(serviceName))
            {
                // Port 0 has no owning group to search, so the lookup is abandoned.
                if (portId == 0)
                {
                    return;
                }
                Group owner = Target.FindGroupByPortIdNoLock(portId);
                // r8 t2 last port to be drained has 0 adapters
                if (owner == null || owner.NetworkAdapterIdsCount == 0 || owner.Adapters.Count == 0)
                {
                    return;
                }
                // seriously, is there a better way than dereffing it all this damn way?
                serviceName = owner.Adapters[0].ServiceName;
                if (String.IsNullOrEmpty(serviceName))
                {
                    return;
                }
            }
            SystemDriver sysDriver = Utilities.GetSystemDriver(Target.CIMConnection, serviceName, Target.ExceptionHandler);
            if (sysDriver == null)
            {
                return;
            }
            _driverFile = sysDriver.PathName;
            DataFile driverFile = new DataFile(_target.CIMConnection, Utils.EscapePath(_driverFile));
            if (driverFile.Version == null)
            {
                return;
            }
            _driverVersion = driverFile.Version;
        }

        /// <summary>
        /// Used by Group. The Win32OtherAdapterNetworkAdapter connection name is hopefully the same as
        /// the driver reports in its ndis init parameters
        /// </summary>
        public string InterfaceName
        {
            get
            {
                return _interfaceName;
            }
        }

        /// <summary>
        /// Get a copy of IP addresss currently held
        /// Caller may not modify the list
        /// </summary>
        public AddressData[] IpAddresses
        {
            get
            {
                lock (_ipAddresses)
                {
                    // Each element is copied under the lock, so callers get a snapshot that later
                    // parses cannot change.
                    AddressData[] r = new AddressData[_ipAddresses.Count];
                    for (int i = 0; i < r.Length; i++)
                    {
                        r[i] = new AddressData(_ipAddresses[i]);
                    }
                    return r;
                }
            }
        }

        /// <summary>
        /// CIM windows device id
        /// </summary>
        public string DeviceId
        {
            get
            {
                return _deviceId;
            }
        }

        /// <summary>
        /// Key is failure component and return code
        /// </summary>
        /// <param name="err">CIM error code from SetIP</param>
        /// <param name="rebootRequired">out parameter, true if embedded text tells us to do so</param>
        /// <returns>CIMV2 result string decoded from win32_NetworkAdapterConfiguration.EnableStatic</returns>
        public static string DecodeWmiError(uint err, out bool rebootRequired)
        {
            // Code 1 counts as success but also sets rebootRequired. Code 0 never does.
            rebootRequired = (err == 1);
            // see wbemint.h
            if (err == 0 || err == 1)
                return "Success";
            // Codes 64 to 100 index both tables at err - 64, so code 70 reads entry 6, "Invalid IP
            // address". The range check keeps the index within 0..36.
            if (err >= 64 && err <= 100)
                return _sysErrs[err - 64];
            // see above + m$ suggestion at 
            // http://blogs.technet.com/winpfsn/archive/2009/09/22/new-fixes-to-windows-ip-stack.aspx
            if (err == ErrGlobalIpLocked)
                return "Cannot obtain system IP write lock";
            // Unrecognised codes are reported by number only.
            return "Error " + err;
        }

        /// <summary>
        /// Work out if retry might make sense at this point
        /// </summary>
        /// <param name="err">CIM error code from SetIP</param>
        /// <returns></returns>
        public static bool RetryAfterThisError(uint err)
        {
            if (err == 0 || err == 1)
            {
                return false;
            }
            // Codes 64 to 100 defer to _tryAgain. Codes outside 0, 1, that range and
            // ErrGlobalIpLocked are never retried.
            if (err >= 64 && err <= 100)
            {
                return _tryAgain[err - 64];
            }
            // The workaround for the wierd windows problem with locking all these
            // management parameters due to shutting down disconnected VLANs, etc, is to try again
            if (err == ErrGlobalIpLocked)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Set the IP characteristics immediately
        /// </summary>
        /// <param name="dhcp">Switch the interface to use DHCP</param>
        /// <param name="address">New IP addresses</param>
        /// <param name="mask">New subnet masks</param>
        /// <param name="gateway">New default gateways</param>
        /// <param name="metric">Gateways priority. This lets you set backup gateways</param>
        /// <param name="completionCode"></param>
        public void SetIPv4AddressingImmediate(bool dhcp, string[] address, string[] mask, string[] gateway, ushort[] metric, out uint completionCode)
        {
            // Both branches overwrite this value before it is used.
            uint e = uint.MaxValue;
            if (_wnac == null)
            {
                // Interface not configurable
                completionCode = 97;
                return;
            }
            if (dhcp)
            {
                e = _wnac.EnableDHCP();
            }
            else
            {
                e = _wnac.EnableStatic(address, mask);
            }

            // whatever the problem, I've seen this crap fail first time then work next time
            // so always do this
            if (e == 0 || e == 1)
            {
                if (gateway != null && metric != null)
                {
                    _wnac.SetGateways(gateway, metric);
                }
                else
                {
                    _wnac.SetGateways((string[])null, (ushort[])null);
                }
            }
            completionCode = e;
        }

        // adapters, port groups and tx classifiers both have IP address sets
        protected void ParseIPAddresses(bool dhcp, string[] addresses, string[] masks, string[] gateways, bool append)
        {
            lock (_ipAddresses)
            {
                if (!append)
                {
                    // Without append, the list is replaced rather than merged. Mode stays Unknown
                    // only until the loop completes.
                    _ipAddresses.Clear();
                    _addressMode = AddressMode.Unknown;
                }
                // A missing mask or gateway array is treated as one empty entry. Any address past
                // the end of either array gets an empty mask or gateway, so 2 addresses with 1
                // mask give the second address an empty mask.
                if (masks == null)
                {
                    masks = new string[] { String.Empty };
                }
                if (gateways == null)
                {
                    gateways = new string[] { String.Empty };
                }
                for (int i = 0; i < addresses.Length; i++)
                {
                    string addr = addresses[i];
                    string msk = masks.Length > i ? masks[i] : String.Empty;
                    string gwy = gateways.Length > i ? gateways[i] : String.Empty;
                    _ipAddresses.Add(new AddressData(dhcp, addr, msk, gwy));
                }
                // The mode becomes Valid even when addresses is empty or append is true.
                _addressMode = AddressMode.Valid;
            }
        }

        protected void DiscardIPAddresses()
        {
            lock (_ipAddresses)
            {
                _ipAddresses.Clear();
                _addressMode = AddressMode.Unknown;
            }
        }

        public void ReloadIpAddresses()
        {
            // The mode stays Unknown until a later configuration read parses addresses again.
            DiscardIPAddresses();
            _target.ForceWin32NetworkAdapterConfigurationRefresh();
        }

        /// <summary>
        /// Track IP address and configuration problem cases
        /// </summary>
        public AddressMode AddressStatus
        {
            get
            {
                return _addressMode;
            }
        }

        /// <summary>
        /// Get a copy of the IP addresses currently held
        /// Caller may not modify the list
        /// </summary>
        public List<AddressData> IPv4Addresses
        {
            get
            {
                List<AddressData> r;
                lock (_ipAddresses)
                {
                    // Capacity is sized for all addresses, although only those without the IP6
                    // flag are copied.
                    r = new List<AddressData>(_ipAddresses.Count);
                    foreach (AddressData d in _ipAddresses)
                    {
                        if (!d.IP6)
                        {
                            r.Add(new AddressData(d));
                        }
                    }
                }
                return r;
            }
        }

        /// <summary>
        /// Get a copy of IP addresss currently held
        /// Caller may not modify the list
        /// </summary>
        public List<AddressData> IPv6Addresses
        {
            get
            {
                List<AddressData> r;
                lock (_ipAddresses)
                {
                    // Same filtering as IPv4Addresses, keeping only entries flagged IP6.
                    r = new List<AddressData>(_ipAddresses.Count);
                    foreach (AddressData d in _ipAddresses)
                    {
                        if (d.IP6)
                        {
                            r.Add(new AddressData(d));
                        }
                    }
                }
                return r;
            }
        }

        /// <summary>
        /// Some counters could wrap, Windows might spew bogus values if something 
        /// been disabled into persistance but never had any packets
        /// so don't dothis thoughtlessly
        /// </summary>
        /// <param name="previous"></param>
        /// <param name="current"></param>
        /// <returns></returns>
        protected static ulong SafeSubtract(ulong previous, ulong current)
        {
            try
            {
                return checked(current - previous);
            }
            catch (OverflowException)
            {
                return 0;
            }
        }

        // sometimes (s/w 4.0.2.64) nics get reported as "'#&()\-_"
        protected static string GetEscapedName(string n)
        {
            if (n.Length > 0)
            {
                string e = n.Replace('/', '_');
                e = e.Replace('#', '_');
                e = e.Replace('(', '[');
                e = e.Replace(')', ']');
                return e;
            }
            return String.Empty;
        }

        /// <summary>
        /// Entry n holds the text for code 64 + n. This table must stay the same length and order
        /// as _tryAgain, because both are indexed by the same err - 64.
        /// </summary>
        static string[] _sysErrs =
        {
            "Method not supported on this platform",            //64 ERR_NOT_SUPPORTED
            "Unknown failure",                                  //65 ERR_UNKNOWN_FAILURE
            "Invalid subnet mask",                              //66 ERR_INVALID_SUBNET_MASK
            "An error occurred while processing " +
            "an Instance that was returned",                    //67
            "Invalid input parameter",                          //68
            "More than 5 gateways specified",                   //69
            "Invalid IP address",                               //70
            "Invalid gateway IP address",                       //71
            "An error occurred while accessing the " +
            "Registry for the requested information",           //72
            "Invalid domain name",                              //73
            "Invalid host name",                                //74
            "No primary/secondary WINS server defined",         //75
            "Invalid file",                                     //76
            "Invalid system path",                              //77
            "File copy failed",                                 //78
            "Invalid security parameter",                       //79
            "Unable to configure TCP/IP service",               //80
            "Unable to configure DHCP service",                 //81
            "Unable to renew DHCP lease",                       //82
            "Unable to release DHCP lease",                     //83
            "IP not enabled on adapter",                        //84
            "IPX not enabled on adapter",                       //85
            "Frame/network number bounds error",                //86
            "Invalid frame type",                               //87
            "Invalid network number",                           //88
            "Duplicate network number",                         //89
            "Parameter out of bounds",                          //90
            "Access denied",                                    //91
            "Out of memory",                                    //92
            "Already exists",                                   //93
            "Path, file or object not found",                   //94
            "Unable to notify service",                         //95
            "Unable to notify DNS service",                     //96
            "Interface not configurable",                       //97
            "Not all DHCP leases could be " +
            "released/renewed",                                 //98
            "",                                                 //99
            "DHCP not enabled on adapter",                      //100
        };

        /// <summary>
        /// Entry n says whether code 64 + n is worth retrying. It is aligned one-for-one with
        /// _sysErrs, so adding or removing an entry in one table needs the same change in the
        /// other.
        /// </summary>
        static bool[] _tryAgain =
        {
            false,      //64 ERR_NOT_SUPPORTED
            true,       //65 ERR_UNKNOWN_FAILURE
            false,      //66 ERR_INVALID_SUBNET_MASK
            true,       //67
            false,      //68
            false,      //69
            false,      //70
            false,      //71
            true,       //72
            false,      //73
            false,      //74
            false,      //75
            false,      //76
            false,      //77
            false,      //78
            false,      //79
            true,       //80
            true,       //81
            false,      //82
            false,      //83
            true,       //84
            true,       //85
            false,      //86
            false,      //87
            false,      //88
            false,      //89
            false,      //90
            false,      //91
            false,      //92
            false,      //93
            false,      //94
            false,      //95
            false,      //96
            true,       //97
            false,      //98
            false,      //99
            true        //100
        };

        /// <summary>
        /// Status codes used to describe current IP address data
        /// </summary>
        public enum AddressMode
        {
            /// <summary>
            /// Address state not yet known
            /// </summary>
            Unknown,
            /// <summary>
            /// Normal IP interface
            /// </summary>
            Valid,
            /// <summary>
            /// Not an IP interface, addresses discarded
            /// </summary>
            NotIP
        }
    }
}
