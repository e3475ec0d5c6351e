/*
 * Wraps one WMI instance of the EFX_NetworkAdapter class, a ManagementObject kept in the inherited
 * wmiObj field, and exposes its properties as typed read-only C# properties. Static helpers run
 * filters through the inherited QueryWMI and wrap each object returned; GetExactlyOne and
 * GetLatestOne accept only a result of exactly one object and otherwise give null. Each getter
 * reads wmiObj by property name and returns a fixed fallback when that read throws
 * ManagementException. Each setting's Set method invokes a WMI method named EFX_NetworkAdapter_Set
 * followed by the property name, passing one Value parameter and handing back the CompletionCode.
 * WaitForState and CheckInvariants query the adapter again by GroupId and Id and read the new
 * copy.
 */
using System;
using System.Management;
using System.Text;
using System.Collections;
using System.Collections.Generic;

namespace Velnedor.WMI.EFX
{
    /// <summary>
    /// Holds no fields of its own: the wrapped ManagementObject is stored in the inherited wmiObj,
    /// and the optional PropertyAccessHandler goes to the EFX base constructor. Every property, Set
    /// method and method wrapper below works through that one wmiObj.
    /// </summary>
    public class EFX_NetworkAdapter : EFX
    {
        /*
         * Enums and Constants
         */
        public enum FlowControlEnum : uint
        {
            /// <summary>
            /// _TxEnabled (1) and _RxEnabled (2) add up to _TxRxEnabled (3), while _FcAutoNegotiate
            /// (4) stands on its own bit. The enum has no Flags attribute, so a value such as 5
            /// prints as the number 5 rather than as member names. The FlowControl getter falls
            /// back to _Disabled, whereas the NDIS6 default given further down is _FcAutoNegotiate.
            /// </summary>
            _Disabled = 0x0,
            _TxEnabled = 0x1,
            _RxEnabled = 0x2,
            _TxRxEnabled = 0x3,
            _FcAutoNegotiate = 0x4,
        }
        /// <summary>
        /// Byte-based, unlike every other enum in this class, which are uint. So the GroupType
        /// getter can unbox only a WMI value boxed as a byte. GetLatestOne casts it to byte and
        /// writes the number into the query text; for example _FaultTolerantGroup becomes GroupType
        /// = 2.
        /// </summary>
        public enum GroupTypeEnum : byte
        {
            _Direct = 0x0,
            _VlanGroup = 0x1,
            _FaultTolerantGroup = 0x2,
            _DynamicLinkAggregation = 0x3,
            _StaticLinkAggregation = 0x4,
        }
        /// <summary>
        /// Modes for IPChksumOffv4: 1 and 2 name the single directions, and 3 is both together. The
        /// four TCP and UDP enums below repeat exactly these numbers. The Set method sends the
        /// number, so _TxRxEnabled goes out as Value = 3.
        /// </summary>
        public enum IPChksumOffv4Enum : uint
        {
            _Disabled = 0x0,
            _TxEnabled = 0x1,
            _RxEnabled = 0x2,
            _TxRxEnabled = 0x3,
        }
        /// <summary>
        /// Members _0 to _15 carry their own numbers, and _All is 0xFFFF, which is 65535. A WMI
        /// value outside this set still unboxes and prints as a plain number. The getter falls back
        /// to _0, which is not the NDIS6 default of _All, so a failed read and node 0 look the
        /// same.
        /// </summary>
        public enum NumaNodeIdEnum : uint
        {
            _0 = 0x0,
            _1 = 0x1,
            _2 = 0x2,
            _3 = 0x3,
            _4 = 0x4,
            _5 = 0x5,
            _6 = 0x6,
            _7 = 0x7,
            _8 = 0x8,
            _9 = 0x9,
            _10 = 0xA,
            _11 = 0xB,
            _12 = 0xC,
            _13 = 0xD,
            _14 = 0xE,
            _15 = 0xF,
            _All = 0xFFFF,
        }
        /// <summary>
        /// Two members, numbered 0 and 1. The getter fallback and the NDIS6 default are both the
        /// zero member, so a failed read cannot be told apart from the default by its value alone.
        /// </summary>
        public enum RssAlgorithmEnum : uint
        {
            _Velnedor = 0x0,
            _Microsoft = 0x1,
        }
        /// <summary>
        /// Numbering starts at 1, so no member is named for 0. The RssProfile getter returns
        /// (RssProfileEnum)0 when the read fails; that value equals no member, and ToString prints
        /// it as 0.
        /// </summary>
        public enum RssProfileEnum : uint
        {
            _ClosestProcessor = 0x1,
            _ClosestProcessorStatic = 0x2,
            _NumaScaling = 0x3,
            _NumaScalingStatic = 0x4,
            _ConservativeScaling = 0x5,
        }
        /// <summary>
        /// Every member other than _Balanced equals its queue count; for example _12 is 0xC, which
        /// is 12, and _Balanced is 0. Each value is given explicitly, so listing _48 after _64
        /// changes no number.
        /// </summary>
        public enum RssQueueCountEnum : uint
        {
            _Balanced = 0x0,
            _1 = 0x1,
            _2 = 0x2,
            _4 = 0x4,
            _8 = 0x8,
            _12 = 0xC,
            _16 = 0x10,
            _24 = 0x18,
            _32 = 0x20,
            _64 = 0x40,
            _48 = 0x30,
        }
        /// <summary>
        /// Codes for SpeedDuplex, sent as numbers by SetSpeedDuplex; for example _1gbpsFullDuplex
        /// goes out as 6. Zero is _AutoNegotiate, which is both the getter fallback and the NDIS6
        /// default.
        /// </summary>
        public enum SpeedDuplexEnum : uint
        {
            _AutoNegotiate = 0x0,
            _10mbpsHalfDuplex = 0x1,
            _10mbpsFullDuplex = 0x2,
            _100mbpsHalfDuplex = 0x3,
            _100mbpsFullDuplex = 0x4,
            _1gbpsHalfDuplex = 0x5,
            _1gbpsFullDuplex = 0x6,
            _10gbpsFullDuplex = 0x7,
            _40gbpsFullDuplex = 0x9,
        }
        /// <summary>
        /// Lifecycle states read through the State property; WaitForState polls until one of them
        /// appears. Because 0 is _Initializing and the getter falls back to it, a failed read looks
        /// like an adapter that is still initializing.
        /// </summary>
        public enum StateEnum : uint
        {
            _Initializing = 0x0,
            _Running = 0x1,
            _Restarting = 0x2,
            _Deleting = 0x3,
            _Dormant = 0x4,
        }
        /// <summary>
        /// Same 0 to 3 scheme as IPChksumOffv4Enum, used by TCPChksumOffv4 and SetTCPChksumOffv4.
        /// </summary>
        public enum TCPChksumOffv4Enum : uint
        {
            _Disabled = 0x0,
            _TxEnabled = 0x1,
            _RxEnabled = 0x2,
            _TxRxEnabled = 0x3,
        }
        /// <summary>
        /// Same 0 to 3 scheme, used by TCPChksumOffv6; the getter falls back to 0 (_Disabled) while
        /// the NDIS6 default is 3.
        /// </summary>
        public enum TCPChksumOffv6Enum : uint
        {
            _Disabled = 0x0,
            _TxEnabled = 0x1,
            _RxEnabled = 0x2,
            _TxRxEnabled = 0x3,
        }
        /// <summary>
        /// Same 0 to 3 scheme, used by UDPChksumOffv4 and its Set method.
        /// </summary>
        public enum UDPChksumOffv4Enum : uint
        {
            _Disabled = 0x0,
            _TxEnabled = 0x1,
            _RxEnabled = 0x2,
            _TxRxEnabled = 0x3,
        }
        /// <summary>
        /// Same 0 to 3 scheme, used by UDPChksumOffv6 and its Set method.
        /// </summary>
        public enum UDPChksumOffv6Enum : uint
        {
            _Disabled = 0x0,
            _TxEnabled = 0x1,
            _RxEnabled = 0x2,
            _TxRxEnabled = 0x3,
        }
        /// <summary>
        /// Length limits published for PnpDeviceId, PnpDeviceName, Name and Memo.
        /// EFX_NetworkAdapter_SetName and EFX_NetworkAdapter_SetMemo pass their strings to WMI as
        /// given and do not compare them with these values, so a caller who relies on the limits
        /// checks them before calling.
        /// </summary>
        public const int PnpDeviceId_MaxLength = 128;
        public const int PnpDeviceName_MaxLength = 128;
        public const int Name_MaxLength = 128;
        /// <summary>
        /// Memo is allowed 256, twice the 128 of the other three strings.
        /// </summary>
        public const int Memo_MaxLength = 256;

        /*
         * Functions
         */
        public EFX_NetworkAdapter(ManagementObject mo)
        {
            // Runs the base class's parameterless constructor, so no PropertyAccessHandler is
            // supplied. SetWmiObject rejects a null object before anything is stored.
            SetWmiObject(mo);
        }

        /// <summary>
        /// Same as the one-argument constructor, except that the handler is given to the EFX base
        /// constructor before the object is stored.
        /// </summary>
        public EFX_NetworkAdapter(ManagementObject mo, PropertyAccessHandler handler) :
            base(handler)
        {
            SetWmiObject(mo);
        }

        /// <summary>
        /// Stores the object that every getter, Set method and method wrapper here reads or
        /// invokes. It is public, so the same wrapper can later be pointed at another instance, and
        /// all later reads then come from the new object.
        /// </summary>
        public void SetWmiObject(ManagementObject mo)
        {
            // Rejects null here; otherwise the first property read would throw
            // NullReferenceException, which the getters' ManagementException handlers do not
            // catch.
            if (mo == null)
            {
                throw (new System.ArgumentNullException("mo"));
            }

            // Stores the reference the caller passed, with no copy, so the wrapper and the caller
            // share the same ManagementObject.
            wmiObj = mo;
        }

        /*
         * WMI Object construction
         */

        // Return a collection the objects that match the criteria of filter 
        public static NetworkAdapterList GetCollection(ManagementScope scope, string filter,
            QueryExceptionHandler exHandler)
        {
            // Created before the try so the catch block can return it. A failure partway through
            // the enumeration therefore returns the adapters wrapped so far rather than an empty
            // list.
            NetworkAdapterList returnList = new NetworkAdapterList();
            try
            {
                ManagementObjectCollection col;

                // With no filter the query is limited to non-dummy instances. A filter from the
                // caller replaces this default completely, so dummy instances come back unless
                // that filter excludes them itself.
                if (filter == null)
                {
                    filter = "DummyInstance = false";
                }

                // Passes the class name, the filter and the handler to the inherited QueryWMI. The
                // text reported on failure shows the combined form: SELECT * FROM
                // EFX_NetworkAdapter WHERE, followed by the filter.
                col = QueryWMI(scope,
                        "EFX_NetworkAdapter",
                        filter,
                        exHandler);

                // A null result gives an empty list, not an error.
                if (col != null)
                {
                    foreach (ManagementObject o in col)
                    {
                        // Uses the one-argument constructor, so the new wrappers get neither
                        // exHandler nor any PropertyAccessHandler.
                        returnList.Add(new EFX_NetworkAdapter(o));
                    }
                }
                return returnList;
            }
            catch (System.Exception e)
            {
                // Without a handler the exception is swallowed, and the caller sees only a shorter
                // or empty list.
                if (exHandler != null)
                {
                    // Reports the exception together with the query text that was run, adding a
                    // suffix in the form "from {0}" filled with scope.Path.Path.
                    DoException(exHandler, e,
                            "SELECT * FROM EFX_NetworkAdapter WHERE " + filter,
                            "from {0}",
                             scope.Path.Path);
                }
                return returnList;
            }
        }

        // Return a collection that matches the criteria of filter 
        public static NetworkAdapterList GetCollection(ManagementScope scope, string filter)
        {
            // Passes no handler, so query failures never reach the caller; they show up only as an
            // empty or shortened list.
            return GetCollection(scope, filter, null);
        }

        // Return a collection the objects that match the criteria of filter 
        public static ArrayList GetArrayList(ManagementScope scope, string filter)
        {
            // Uses the same default filter and wrapping as GetCollection but returns a non-generic
            // ArrayList of EFX_NetworkAdapter items. This method has no try/catch, so an exception
            // thrown while enumerating reaches the caller.
            ArrayList returnList = new ArrayList();
            if (filter == null)
            {
                filter = "DummyInstance = false";
            }

            // No handler is passed to QueryWMI, so any reporting is left to QueryWMI's own
            // treatment of a null handler.
            ManagementObjectCollection col = QueryWMI(scope,
                    "EFX_NetworkAdapter",
                    filter,
                    null);

            // A null result still gives an empty list.
            if (col != null)
            {
                foreach (ManagementObject o in col)
                {
                    returnList.Add(new EFX_NetworkAdapter(o));
                }
            }
            return returnList;
        }

        // Return a collection of all objects
        public static NetworkAdapterList GetCollection(ManagementScope scope)
        {
            // The null filter becomes DummyInstance = false in the two-argument overload, so this
            // returns every non-dummy adapter, with errors swallowed.
            return GetCollection(scope, null);
        }

        // Gets first element of the collection of EFX_NetworkAdapter objects that match criteria
        public static EFX_NetworkAdapter GetExactlyOne(ManagementScope scope,
                    EFX_PortGroup.GroupTypeEnum GroupType,
                    UInt64 GroupId,
                    UInt64 Id,
                    QueryExceptionHandler exHandler)
        {
            // The filter fixes GroupType, GroupId and Id and excludes dummy instances. For
            // example, GroupType 1, GroupId 7 and Id 3 give DummyInstance = false AND GroupType =
            // 1 AND GroupId = 7 AND Id = 3. GroupType is cast to byte first so that the number,
            // not the member name, goes into the text. This call runs before the try, so an
            // exception it throws does not reach the catch below.
            ManagementObjectCollection col = QueryWMI(scope, "EFX_NetworkAdapter",
                                    "DummyInstance = false" +
                                    " AND GroupType = " + ((byte)GroupType).ToString()
                                    + " AND GroupId = " + GroupId.ToString()
                                    + " AND Id = " + Id.ToString(),
                                    exHandler);
            try
            {
                // A null collection is reported through the handler as "No records returned", with
                // the full query text, and the method gives null.
                if (col == null)
                {
                    if (exHandler != null)
                    {
                        exHandler(new System.Exception("No records returned"),
                                  "SELECT * FROM EFX_NetworkAdapter WHERE DummyInstance = false AND GroupType = "
                                    + ((byte)GroupType).ToString()
                                    + " AND GroupId = " + GroupId.ToString()
                                    + " AND Id = " + Id.ToString());
                    }
                    return null;
                }
                // Zero matches and several matches are both refused. The handler gets the count,
                // for example "2 records returned", and the method returns null, so the return
                // value alone cannot tell "not found" from "ambiguous".
                if (col.Count != 1)
                {
                    if (exHandler != null)
                    {
                        exHandler(new System.Exception(String.Format("{0} records returned",
                                    col.Count)),
                                    "SELECT * FROM EFX_NetworkAdapter WHERE DummyInstance = false AND GroupType = "
                                        + ((byte)GroupType).ToString()
                                        + " AND GroupId = " + GroupId.ToString()
                                        + " AND Id = " + Id.ToString());
                    }
                    return null;
                }
                // Count was checked to be 1, so the loop body runs once and returns a wrapper
                // built with the one-argument constructor.
                foreach (ManagementObject o in col)
                {
                    return new EFX_NetworkAdapter(o);
                }
                // Reached only if the enumeration yields nothing even though Count was 1. C#
                // requires a return after the loop because it cannot prove that the body runs.
                return null;
            }
            catch (System.Exception e)
            {
                // Exceptions from counting or enumerating land here. With a handler they are
                // reported with the query text and the scope path; without one, null comes back
                // silently.
                if (exHandler != null)
                {
                    DoException(exHandler, e,
                            "SELECT * FROM EFX_NetworkAdapter WHERE DummyInstance = false AND GroupType = "
                                + ((byte)GroupType).ToString()
                                + " AND GroupId = " + GroupId.ToString()
                                + " AND Id = " + Id.ToString(),
                            " from " + scope.Path.Path);
                }
                // Null here means the same to the caller as "no match".
                return null;
            }
        }

        // Gets first object of the collection that matches the criteria of this specific object
        public EFX_NetworkAdapter GetLatestOne(ManagementScope scope,
                    QueryExceptionHandler exHandler)
        {
            // Uses the same query and checks as GetExactlyOne, but GroupType, GroupId and Id come
            // from this instance's own getters. If one of those reads fails, its fallback (_Direct
            // or 0) goes into the filter instead. The result is a new wrapper around a freshly
            // fetched object; this instance keeps its wmiObj unchanged.
            ManagementObjectCollection col = QueryWMI(scope, "EFX_NetworkAdapter",
                                    "DummyInstance = false" +
                                    " AND GroupType = " + ((byte)GroupType).ToString()
                                    + " AND GroupId = " + GroupId.ToString()
                                    + " AND Id = " + Id.ToString(),
                                    exHandler);
            try
            {
                // As in GetExactlyOne, a null collection is reported and gives null.
                if (col == null)
                {
                    if (exHandler != null)
                    {
                        exHandler(new System.Exception("No records returned"),
                                  "SELECT * FROM EFX_NetworkAdapter WHERE DummyInstance = false AND GroupType = "
                                    + ((byte)GroupType).ToString()
                                    + " AND GroupId = " + GroupId.ToString()
                                    + " AND Id = " + Id.ToString());
                    }
                    return null;
                }
                // Anything other than exactly one match is reported with its count and gives null.
                if (col.Count != 1)
                {
                    if (exHandler != null)
                    {
                        exHandler(new System.Exception(String.Format("{0} records returned",
                                    col.Count)),
                                    "SELECT * FROM EFX_NetworkAdapter WHERE DummyInstance = false AND GroupType = "
                                        + ((byte)GroupType).ToString()
                                        + " AND GroupId = " + GroupId.ToString()
                                        + " AND Id = " + Id.ToString());
                    }
                    return null;
                }
                // Returns the single match as a new wrapper. Callers that want the current values
                // read them from the returned object, not from this one.
                foreach (ManagementObject o in col)
                {
                    return new EFX_NetworkAdapter(o);
                }
                return null;
            }
            catch (System.Exception e)
            {
                // Reports with the same query text and scope path as GetExactlyOne.
                if (exHandler != null)
                {
                    DoException(exHandler, e,
                            "SELECT * FROM EFX_NetworkAdapter WHERE DummyInstance = false AND GroupType = "
                                + ((byte)GroupType).ToString()
                                + " AND GroupId = " + GroupId.ToString()
                                + " AND Id = " + Id.ToString(),
                            " from " + scope.Path.Path);
                }

                // Null again stands for every kind of failure.
                return null;
            }
        }

        /*
         * Properties
         */

        /// <summary>
        /// Get the value of Active
        /// </summary>
        public bool Active
        {
            // Every getter below follows this pattern: read the named WMI property from wmiObj,
            // convert it with a cast, and on ManagementException return a fixed fallback. Only
            // ManagementException is caught. A null value unboxed into a value type throws
            // NullReferenceException, and a value boxed as a different type from the cast throws
            // InvalidCastException; both reach the caller.
            get
            {
                try
                {
                    // Unboxing succeeds only if the stored value is exactly a bool.
                    return (bool)wmiObj["Active"];
                }
                catch (ManagementException)
                {
                    // False here means either that the adapter is not active or that the read
                    // failed.
                    return false;
                }
            }
        }
        /// <summary>
        /// Get the value of InstanceName
        /// </summary>
        public string InstanceName
        {
            get
            {
                try
                {
                    // Casting a null object to string gives null rather than throwing, so a
                    // missing value can reach the caller as null, while a failed read gives
                    // string.Empty.
                    return (string)wmiObj["InstanceName"];
                }
                catch (ManagementException)
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Get the value of DummyInstance
        /// </summary>
        public bool DummyInstance
        {
            get
            {
                try
                {
                    // The query helpers filter on this property. Wrappers from GetCollection
                    // without a filter, GetExactlyOne, GetLatestOne, WaitForState and
                    // CheckInvariants come from queries that ask for DummyInstance = false.
                    return (bool)wmiObj["DummyInstance"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Get the value of JumboPacket
        /// Default value for this setting under NDIS6 is 1518
        /// </summary>
        public UInt32 JumboPacket
        {
            get
            {
                try
                {
                    // Unboxing needs a stored uint. The fallback 0 differs from the NDIS6 default
                    // of 1518, so 0 signals a failed read rather than the default setting.
                    return (UInt32)wmiObj["JumboPacket"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Takes a UInt16, so no value above 65535 can be requested even though the getter returns
        /// a UInt32. Convert.ToUInt32 widens the value unchanged; for example 9000 is sent as 9000.
        /// </summary>
        public void SetJumboPacket(UInt16 val, out UInt32 CompletionCode)
        {
            // Fetches the input-parameter object that WMI defines for this method on the wrapped
            // instance. Value must be the parameter name that method expects.
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetJumboPacket");
            inParams["Value"] = Convert.ToUInt32(val);
            // Passing null as the third argument uses default invocation options. Nothing here
            // re-reads wmiObj afterward, so to see the outcome the caller queries a fresh object,
            // for example with GetLatestOne.
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetJumboPacket", inParams, null);

            // The code is passed back without being interpreted, and a nonzero code throws
            // nothing. Unboxing requires the WMI method to return a uint.
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for JumboPacket under NDIS6
        /// </summary>
        public static UInt32 JumboPacketNdis6Default { get { return 1518; } }

        /// <summary>
        /// Get the value of IPChksumOffv4
        /// Default value for this setting under NDIS6 is _TxRxEnabled
        /// </summary>
        public IPChksumOffv4Enum IPChksumOffv4
        {
            get
            {
                try
                {
                    // Unboxing to a uint-based enum accepts a value boxed as uint. The fallback
                    // _Disabled (0) differs from the NDIS6 default _TxRxEnabled (3).
                    return (IPChksumOffv4Enum)wmiObj["IPChksumOffv4"];
                }
                catch (ManagementException)
                {
                    return IPChksumOffv4Enum._Disabled;
                }
            }
        }
        public void SetIPChksumOffv4(IPChksumOffv4Enum val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetIPChksumOffv4");
            // Convert.ToUInt32 on an enum gives its number, so _RxEnabled is sent as 2.
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetIPChksumOffv4", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for IPChksumOffv4 under NDIS6
        /// </summary>
        public static IPChksumOffv4Enum IPChksumOffv4Ndis6Default { get { return IPChksumOffv4Enum._TxRxEnabled; } }

        /// <summary>
        /// Get the value of TCPChksumOffv6
        /// Default value for this setting under NDIS6 is _TxRxEnabled
        /// </summary>
        public TCPChksumOffv6Enum TCPChksumOffv6
        {
            get
            {
                try
                {
                    // Uses the same read pattern; a failed read gives _Disabled, not the NDIS6
                    // default _TxRxEnabled.
                    return (TCPChksumOffv6Enum)wmiObj["TCPChksumOffv6"];
                }
                catch (ManagementException)
                {
                    return TCPChksumOffv6Enum._Disabled;
                }
            }
        }
        public void SetTCPChksumOffv6(TCPChksumOffv6Enum val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetTCPChksumOffv6");
            // Sends the member's number, from 0 to 3.
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetTCPChksumOffv6", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for TCPChksumOffv6 under NDIS6
        /// </summary>
        public static TCPChksumOffv6Enum TCPChksumOffv6Ndis6Default { get { return TCPChksumOffv6Enum._TxRxEnabled; } }

        /// <summary>
        /// Get the value of UDPChksumOffv6
        /// Default value for this setting under NDIS6 is _TxRxEnabled
        /// </summary>
        public UDPChksumOffv6Enum UDPChksumOffv6
        {
            get
            {
                try
                {
                    // A failed read gives _Disabled, so a failure and a disabled setting look the
                    // same.
                    return (UDPChksumOffv6Enum)wmiObj["UDPChksumOffv6"];
                }
                catch (ManagementException)
                {
                    return UDPChksumOffv6Enum._Disabled;
                }
            }
        }
        public void SetUDPChksumOffv6(UDPChksumOffv6Enum val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetUDPChksumOffv6");
            // Sends the member's number, from 0 to 3.
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetUDPChksumOffv6", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for UDPChksumOffv6 under NDIS6
        /// </summary>
        public static UDPChksumOffv6Enum UDPChksumOffv6Ndis6Default { get { return UDPChksumOffv6Enum._TxRxEnabled; } }

        /// <summary>
        /// Get the value of TCPChksumOffv4
        /// Default value for this setting under NDIS6 is _TxRxEnabled
        /// </summary>
        public TCPChksumOffv4Enum TCPChksumOffv4
        {
            get
            {
                try
                {
                    // Same pattern; the fallback _Disabled is 0.
                    return (TCPChksumOffv4Enum)wmiObj["TCPChksumOffv4"];
                }
                catch (ManagementException)
                {
                    return TCPChksumOffv4Enum._Disabled;
                }
            }
        }
        public void SetTCPChksumOffv4(TCPChksumOffv4Enum val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetTCPChksumOffv4");
            // Sends the member's number; any uint cast to the enum is passed through as well.
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetTCPChksumOffv4", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for TCPChksumOffv4 under NDIS6
        /// </summary>
        public static TCPChksumOffv4Enum TCPChksumOffv4Ndis6Default { get { return TCPChksumOffv4Enum._TxRxEnabled; } }

        /// <summary>
        /// Get the value of UDPChksumOffv4
        /// Default value for this setting under NDIS6 is _TxRxEnabled
        /// </summary>
        public UDPChksumOffv4Enum UDPChksumOffv4
        {
            get
            {
                try
                {
                    // Same pattern as the other checksum getters.
                    return (UDPChksumOffv4Enum)wmiObj["UDPChksumOffv4"];
                }
                catch (ManagementException)
                {
                    return UDPChksumOffv4Enum._Disabled;
                }
            }
        }
        public void SetUDPChksumOffv4(UDPChksumOffv4Enum val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetUDPChksumOffv4");
            // Sends the member's number, from 0 to 3.
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetUDPChksumOffv4", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for UDPChksumOffv4 under NDIS6
        /// </summary>
        public static UDPChksumOffv4Enum UDPChksumOffv4Ndis6Default { get { return UDPChksumOffv4Enum._TxRxEnabled; } }

        /// <summary>
        /// Get the value of LSOv1IPv4
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool LSOv1IPv4
        {
            get
            {
                try
                {
                    // A failed read gives false, while the NDIS6 default is true, so false alone
                    // does not show whether the setting is off.
                    return (bool)wmiObj["LSOv1IPv4"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetLSOv1IPv4(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetLSOv1IPv4");
            // Convert.ToUInt32 maps true to 1 and false to 0, so the WMI method receives a number,
            // not a boolean. Every bool Set method below works the same way.
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetLSOv1IPv4", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for LSOv1IPv4 under NDIS6
        /// </summary>
        public static bool LSOv1IPv4Ndis6Default { get { return true; } }

        /// <summary>
        /// Get the value of LSOv2IPv4
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool LSOv2IPv4
        {
            get
            {
                try
                {
                    // Same pattern; the fallback false differs from the NDIS6 default true.
                    return (bool)wmiObj["LSOv2IPv4"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetLSOv2IPv4(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetLSOv2IPv4");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetLSOv2IPv4", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for LSOv2IPv4 under NDIS6
        /// </summary>
        public static bool LSOv2IPv4Ndis6Default { get { return true; } }

        /// <summary>
        /// Get the value of SpeedDuplex
        /// Default value for this setting under NDIS6 is _AutoNegotiate
        /// </summary>
        public SpeedDuplexEnum SpeedDuplex
        {
            get
            {
                try
                {
                    // The fallback equals the NDIS6 default _AutoNegotiate, so a failed read looks
                    // like auto-negotiation.
                    return (SpeedDuplexEnum)wmiObj["SpeedDuplex"];
                }
                catch (ManagementException)
                {
                    return SpeedDuplexEnum._AutoNegotiate;
                }
            }
        }
        public void SetSpeedDuplex(SpeedDuplexEnum val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetSpeedDuplex");
            // Sends the code number, for example 7 for _10gbpsFullDuplex.
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetSpeedDuplex", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for SpeedDuplex under NDIS6
        /// </summary>
        public static SpeedDuplexEnum SpeedDuplexNdis6Default { get { return SpeedDuplexEnum._AutoNegotiate; } }

        /// <summary>
        /// Get the value of FlowControl
        /// Default value for this setting under NDIS6 is _FcAutoNegotiate
        /// </summary>
        public FlowControlEnum FlowControl
        {
            get
            {
                try
                {
                    // A failed read gives _Disabled, not the NDIS6 default _FcAutoNegotiate.
                    return (FlowControlEnum)wmiObj["FlowControl"];
                }
                catch (ManagementException)
                {
                    return FlowControlEnum._Disabled;
                }
            }
        }
        public void SetFlowControl(FlowControlEnum val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetFlowControl");
            // Any value of the enum type is sent as its number, including combinations such as 5
            // that no member names.
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetFlowControl", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for FlowControl under NDIS6
        /// </summary>
        public static FlowControlEnum FlowControlNdis6Default { get { return FlowControlEnum._FcAutoNegotiate; } }

        /// <summary>
        /// Get the value of FlowControlAutoNegotiation
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool FlowControlAutoNegotiation
        {
            get
            {
                try
                {
                    // Same bool pattern; false is also what a failed read returns.
                    return (bool)wmiObj["FlowControlAutoNegotiation"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetFlowControlAutoNegotiation(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetFlowControlAutoNegotiation");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetFlowControlAutoNegotiation", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for FlowControlAutoNegotiation under NDIS6
        /// </summary>
        public static bool FlowControlAutoNegotiationNdis6Default { get { return true; } }

        /// <summary>
        /// Get the value of TransmitBuffers
        /// Default value for this setting under NDIS6 is 512
        /// </summary>
        public UInt32 TransmitBuffers
        {
            get
            {
                try
                {
                    // The fallback 0 differs from the NDIS6 default of 512.
                    return (UInt32)wmiObj["TransmitBuffers"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Like SetJumboPacket, accepts only 0 to 65535 and widens the value before sending.
        /// </summary>
        public void SetTransmitBuffers(UInt16 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetTransmitBuffers");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetTransmitBuffers", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for TransmitBuffers under NDIS6
        /// </summary>
        public static UInt32 TransmitBuffersNdis6Default { get { return 512; } }

        /// <summary>
        /// Get the value of ReceiveBuffers
        /// Default value for this setting under NDIS6 is 256
        /// </summary>
        public UInt32 ReceiveBuffers
        {
            get
            {
                try
                {
                    // The fallback 0 differs from the NDIS6 default of 256.
                    return (UInt32)wmiObj["ReceiveBuffers"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Accepts only 0 to 65535 and sends the value as a uint.
        /// </summary>
        public void SetReceiveBuffers(UInt16 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetReceiveBuffers");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetReceiveBuffers", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for ReceiveBuffers under NDIS6
        /// </summary>
        public static UInt32 ReceiveBuffersNdis6Default { get { return 256; } }

        /// <summary>
        /// Get the value of RSS
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool RSS
        {
            get
            {
                try
                {
                    // Same bool pattern; the fallback false differs from the NDIS6 default true.
                    return (bool)wmiObj["RSS"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetRSS(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetRSS");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetRSS", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for RSS under NDIS6
        /// </summary>
        public static bool RSSNdis6Default { get { return true; } }

        /// <summary>
        /// Get the value of IRQBalance
        /// Default value for this setting under NDIS6 is 0
        /// </summary>
        public UInt32 IRQBalance
        {
            get
            {
                try
                {
                    // The fallback 0 equals the NDIS6 default 0, so a failed read and the default
                    // cannot be told apart.
                    return (UInt32)wmiObj["IRQBalance"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Takes a UInt16 and sends it as a uint.
        /// </summary>
        public void SetIRQBalance(UInt16 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetIRQBalance");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetIRQBalance", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for IRQBalance under NDIS6
        /// </summary>
        public static UInt32 IRQBalanceNdis6Default { get { return 0; } }

        /// <summary>
        /// Get the value of InterruptModeration
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool InterruptModeration
        {
            get
            {
                try
                {
                    // Same bool pattern.
                    return (bool)wmiObj["InterruptModeration"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetInterruptModeration(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetInterruptModeration");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetInterruptModeration", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for InterruptModeration under NDIS6
        /// </summary>
        public static bool InterruptModerationNdis6Default { get { return true; } }

        /// <summary>
        /// Get the value of InterruptModerationTime
        /// Default value for this setting under NDIS6 is 60
        /// </summary>
        public UInt32 InterruptModerationTime
        {
            get
            {
                try
                {
                    // The fallback 0 differs from the NDIS6 default of 60.
                    return (UInt32)wmiObj["InterruptModerationTime"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Takes a UInt16; 60 is sent as 60.
        /// </summary>
        public void SetInterruptModerationTime(UInt16 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetInterruptModerationTime");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetInterruptModerationTime", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for InterruptModerationTime under NDIS6
        /// </summary>
        public static UInt32 InterruptModerationTimeNdis6Default { get { return 60; } }

        /// <summary>
        /// Get the value of AdaptiveInterruptModeration
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool AdaptiveInterruptModeration
        {
            get
            {
                try
                {
                    // Same bool pattern.
                    return (bool)wmiObj["AdaptiveInterruptModeration"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetAdaptiveInterruptModeration(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetAdaptiveInterruptModeration");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetAdaptiveInterruptModeration", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for AdaptiveInterruptModeration under NDIS6
        /// </summary>
        public static bool AdaptiveInterruptModerationNdis6Default { get { return true; } }

        /// <summary>
        /// Get the value of LROIPv4
        /// Default value for this setting under NDIS6 is False
        /// </summary>
        public bool LROIPv4
        {
            get
            {
                try
                {
                    // The fallback false equals the NDIS6 default false.
                    return (bool)wmiObj["LROIPv4"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetLROIPv4(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetLROIPv4");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetLROIPv4", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for LROIPv4 under NDIS6
        /// </summary>
        public static bool LROIPv4Ndis6Default { get { return false; } }

        /// <summary>
        /// Get the value of RSCIPv4
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool RSCIPv4
        {
            get
            {
                try
                {
                    // Same bool pattern; the fallback false differs from the NDIS6 default true.
                    return (bool)wmiObj["RSCIPv4"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetRSCIPv4(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetRSCIPv4");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetRSCIPv4", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for RSCIPv4 under NDIS6
        /// </summary>
        public static bool RSCIPv4Ndis6Default { get { return true; } }

        /// <summary>
        /// Get the value of NetworkAddress
        /// </summary>
        public byte[] NetworkAddress
        {
            get
            {
                try
                {
                    // Casting a null value to byte[] gives null, so callers can see null as well
                    // as the empty array returned from the catch.
                    return (byte[])wmiObj["NetworkAddress"];
                }
                catch (ManagementException)
                {
                    // A new empty array is returned on failure, so Length is 0.
                    return new Byte[0];
                }
            }
        }
        /// <summary>
        /// Has no NDIS6 default, unlike the other settings.
        /// </summary>
        public void SetNetworkAddress(byte[] val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetNetworkAddress");
            // The byte array is passed to WMI as it is, without conversion or a length check,
            // unlike the other Set methods, which pass a UInt32.
            inParams["Value"] = val;
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetNetworkAddress", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Get the value of TCPConnectionOffloadIPv4
        /// Default value for this setting under NDIS6 is False
        /// </summary>
        public bool TCPConnectionOffloadIPv4
        {
            get
            {
                try
                {
                    // The fallback false equals the NDIS6 default false.
                    return (bool)wmiObj["TCPConnectionOffloadIPv4"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetTCPConnectionOffloadIPv4(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetTCPConnectionOffloadIPv4");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetTCPConnectionOffloadIPv4", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for TCPConnectionOffloadIPv4 under NDIS6
        /// </summary>
        public static bool TCPConnectionOffloadIPv4Ndis6Default { get { return false; } }

        /// <summary>
        /// Get the value of WakeOnPattern
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool WakeOnPattern
        {
            get
            {
                try
                {
                    // Same bool pattern; the default is true and the fallback is false.
                    return (bool)wmiObj["WakeOnPattern"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetWakeOnPattern(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetWakeOnPattern");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetWakeOnPattern", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for WakeOnPattern under NDIS6
        /// </summary>
        public static bool WakeOnPatternNdis6Default { get { return true; } }

        /// <summary>
        /// Get the value of WakeOnMagicPacket
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool WakeOnMagicPacket
        {
            get
            {
                try
                {
                    // Same bool pattern.
                    return (bool)wmiObj["WakeOnMagicPacket"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetWakeOnMagicPacket(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetWakeOnMagicPacket");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetWakeOnMagicPacket", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for WakeOnMagicPacket under NDIS6
        /// </summary>
        public static bool WakeOnMagicPacketNdis6Default { get { return true; } }

        /// <summary>
        /// Get the value of DeviceSleepOnDisconnect
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool DeviceSleepOnDisconnect
        {
            get
            {
                try
                {
                    // Same bool pattern.
                    return (bool)wmiObj["DeviceSleepOnDisconnect"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetDeviceSleepOnDisconnect(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetDeviceSleepOnDisconnect");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetDeviceSleepOnDisconnect", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for DeviceSleepOnDisconnect under NDIS6
        /// </summary>
        public static bool DeviceSleepOnDisconnectNdis6Default { get { return true; } }

        /// <summary>
        /// Get the value of PMARPOffload
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool PMARPOffload
        {
            get
            {
                try
                {
                    // Same bool pattern.
                    return (bool)wmiObj["PMARPOffload"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetPMARPOffload(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetPMARPOffload");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetPMARPOffload", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for PMARPOffload under NDIS6
        /// </summary>
        public static bool PMARPOffloadNdis6Default { get { return true; } }

        /// <summary>
        /// Get the value of PMNSOffload
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool PMNSOffload
        {
            get
            {
                try
                {
                    // Same bool pattern.
                    return (bool)wmiObj["PMNSOffload"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetPMNSOffload(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetPMNSOffload");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetPMNSOffload", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for PMNSOffload under NDIS6
        /// </summary>
        public static bool PMNSOffloadNdis6Default { get { return true; } }

        /// <summary>
        /// Get the value of LSOv2IPv6
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool LSOv2IPv6
        {
            get
            {
                try
                {
                    // Same bool pattern.
                    return (bool)wmiObj["LSOv2IPv6"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetLSOv2IPv6(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetLSOv2IPv6");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetLSOv2IPv6", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for LSOv2IPv6 under NDIS6
        /// </summary>
        public static bool LSOv2IPv6Ndis6Default { get { return true; } }

        /// <summary>
        /// Get the value of LROIPv6
        /// Default value for this setting under NDIS6 is False
        /// </summary>
        public bool LROIPv6
        {
            get
            {
                try
                {
                    // The fallback false equals the NDIS6 default false.
                    return (bool)wmiObj["LROIPv6"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetLROIPv6(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetLROIPv6");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetLROIPv6", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for LROIPv6 under NDIS6
        /// </summary>
        public static bool LROIPv6Ndis6Default { get { return false; } }

        /// <summary>
        /// Get the value of RSCIPv6
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool RSCIPv6
        {
            get
            {
                try
                {
                    // Same bool pattern.
                    return (bool)wmiObj["RSCIPv6"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetRSCIPv6(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetRSCIPv6");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetRSCIPv6", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for RSCIPv6 under NDIS6
        /// </summary>
        public static bool RSCIPv6Ndis6Default { get { return true; } }

        /// <summary>
        /// Get the value of NumaNodeId
        /// Default value for this setting under NDIS6 is _All
        /// </summary>
        public NumaNodeIdEnum NumaNodeId
        {
            get
            {
                try
                {
                    // Unboxing needs a stored uint. The fallback _0 differs from the NDIS6 default
                    // _All.
                    return (NumaNodeIdEnum)wmiObj["NumaNodeId"];
                }
                catch (ManagementException)
                {
                    return NumaNodeIdEnum._0;
                }
            }
        }
        public void SetNumaNodeId(NumaNodeIdEnum val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetNumaNodeId");
            // _All is sent as 65535, and _7 as 7.
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetNumaNodeId", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for NumaNodeId under NDIS6
        /// </summary>
        public static NumaNodeIdEnum NumaNodeIdNdis6Default { get { return NumaNodeIdEnum._All; } }

        /// <summary>
        /// Get the value of VMQ
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool VMQ
        {
            get
            {
                try
                {
                    // Same bool pattern.
                    return (bool)wmiObj["VMQ"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetVMQ(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetVMQ");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetVMQ", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for VMQ under NDIS6
        /// </summary>
        public static bool VMQNdis6Default { get { return true; } }

        /// <summary>
        /// Get the value of VMQLookaheadSplit
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool VMQLookaheadSplit
        {
            get
            {
                try
                {
                    // Same bool pattern.
                    return (bool)wmiObj["VMQLookaheadSplit"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetVMQLookaheadSplit(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetVMQLookaheadSplit");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetVMQLookaheadSplit", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for VMQLookaheadSplit under NDIS6
        /// </summary>
        public static bool VMQLookaheadSplitNdis6Default { get { return true; } }

        /// <summary>
        /// Get the value of VMQVlanFiltering
        /// Default value for this setting under NDIS6 is True
        /// </summary>
        public bool VMQVlanFiltering
        {
            get
            {
                try
                {
                    // Same bool pattern.
                    return (bool)wmiObj["VMQVlanFiltering"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        public void SetVMQVlanFiltering(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetVMQVlanFiltering");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetVMQVlanFiltering", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for VMQVlanFiltering under NDIS6
        /// </summary>
        public static bool VMQVlanFilteringNdis6Default { get { return true; } }

        /// <summary>
        /// Get the value of MaxRssProcessors
        /// Default value for this setting under NDIS6 is 16
        /// </summary>
        public UInt32 MaxRssProcessors
        {
            get
            {
                try
                {
                    // The fallback 0 differs from the NDIS6 default of 16.
                    return (UInt32)wmiObj["MaxRssProcessors"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Takes a UInt16 and sends it as a uint.
        /// </summary>
        public void SetMaxRssProcessors(UInt16 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetMaxRssProcessors");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetMaxRssProcessors", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for MaxRssProcessors under NDIS6
        /// </summary>
        public static UInt32 MaxRssProcessorsNdis6Default { get { return 16; } }

        /// <summary>
        /// Get the value of RssQueueCount
        /// Default value for this setting under NDIS6 is _Balanced
        /// </summary>
        public RssQueueCountEnum RssQueueCount
        {
            get
            {
                try
                {
                    // The fallback _Balanced (0) equals the NDIS6 default.
                    return (RssQueueCountEnum)wmiObj["RssQueueCount"];
                }
                catch (ManagementException)
                {
                    return RssQueueCountEnum._Balanced;
                }
            }
        }
        public void SetRssQueueCount(RssQueueCountEnum val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetRssQueueCount");
            // Sends the member's number, which is the queue count itself; for example _24 is sent
            // as 24 and _Balanced as 0.
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetRssQueueCount", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for RssQueueCount under NDIS6
        /// </summary>
        public static RssQueueCountEnum RssQueueCountNdis6Default { get { return RssQueueCountEnum._Balanced; } }

        /// <summary>
        /// Get the value of RssAlgorithm
        /// Default value for this setting under NDIS6 is _Velnedor
        /// </summary>
        public RssAlgorithmEnum RssAlgorithm
        {
            get
            {
                try
                {
                    // The fallback is the zero member, which is also the NDIS6 default.
                    return (RssAlgorithmEnum)wmiObj["RssAlgorithm"];
                }
                catch (ManagementException)
                {
                    return RssAlgorithmEnum._Velnedor;
                }
            }
        }
        public void SetRssAlgorithm(RssAlgorithmEnum val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetRssAlgorithm");
            // Sends 0 or 1 for the named members.
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetRssAlgorithm", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for RssAlgorithm under NDIS6
        /// </summary>
        public static RssAlgorithmEnum RssAlgorithmNdis6Default { get { return RssAlgorithmEnum._Velnedor; } }

        /// <summary>
        /// Get the value of NumRSSQueues
        /// Default value for this setting under NDIS6 is 8
        /// </summary>
        public UInt32 NumRSSQueues
        {
            get
            {
                try
                {
                    // The fallback 0 differs from the NDIS6 default of 8.
                    return (UInt32)wmiObj["NumRSSQueues"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Unlike the other numeric Set methods, this one takes a UInt32, so Convert.ToUInt32
        /// returns the value unchanged and the full uint range can be requested.
        /// </summary>
        public void SetNumRSSQueues(UInt32 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetNumRSSQueues");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetNumRSSQueues", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for NumRSSQueues under NDIS6
        /// </summary>
        public static UInt32 NumRSSQueuesNdis6Default { get { return 8; } }

        /// <summary>
        /// Get the value of RssProfile
        /// Default value for this setting under NDIS6 is _NumaScalingStatic
        /// </summary>
        public RssProfileEnum RssProfile
        {
            get
            {
                try
                {
                    // Unboxing needs a stored uint.
                    return (RssProfileEnum)wmiObj["RssProfile"];
                }
                catch (ManagementException)
                {
                    // The zero value is not a named member; it never equals any member, including
                    // the NDIS6 default _NumaScalingStatic (4).
                    return (RssProfileEnum)0;
                }
            }
        }
        public void SetRssProfile(RssProfileEnum val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetRssProfile");
            // Sends the member's number, from 1 to 5 for the named members.
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetRssProfile", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for RssProfile under NDIS6
        /// </summary>
        public static RssProfileEnum RssProfileNdis6Default { get { return RssProfileEnum._NumaScalingStatic; } }

        /// <summary>
        /// Get the value of RssBaseProcGroup
        /// Default value for this setting under NDIS6 is 0
        /// </summary>
        public UInt32 RssBaseProcGroup
        {
            get
            {
                try
                {
                    // The fallback 0 equals the NDIS6 default 0.
                    return (UInt32)wmiObj["RssBaseProcGroup"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Takes a UInt16 and sends it as a uint.
        /// </summary>
        public void SetRssBaseProcGroup(UInt16 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetRssBaseProcGroup");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetRssBaseProcGroup", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for RssBaseProcGroup under NDIS6
        /// </summary>
        public static UInt32 RssBaseProcGroupNdis6Default { get { return 0; } }

        /// <summary>
        /// Get the value of RssBaseProcNumber
        /// Default value for this setting under NDIS6 is 0
        /// </summary>
        public UInt32 RssBaseProcNumber
        {
            get
            {
                try
                {
                    // The fallback 0 equals the NDIS6 default 0.
                    return (UInt32)wmiObj["RssBaseProcNumber"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Takes a UInt16 and sends it as a uint.
        /// </summary>
        public void SetRssBaseProcNumber(UInt16 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetRssBaseProcNumber");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetRssBaseProcNumber", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for RssBaseProcNumber under NDIS6
        /// </summary>
        public static UInt32 RssBaseProcNumberNdis6Default { get { return 0; } }

        /// <summary>
        /// Get the value of RssMaxProcGroup
        /// Default value for this setting under NDIS6 is 9
        /// </summary>
        public UInt32 RssMaxProcGroup
        {
            get
            {
                try
                {
                    // The fallback 0 differs from the NDIS6 default of 9.
                    return (UInt32)wmiObj["RssMaxProcGroup"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Takes a UInt16 and sends it as a uint.
        /// </summary>
        public void SetRssMaxProcGroup(UInt16 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetRssMaxProcGroup");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetRssMaxProcGroup", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for RssMaxProcGroup under NDIS6
        /// </summary>
        public static UInt32 RssMaxProcGroupNdis6Default { get { return 9; } }

        /// <summary>
        /// Get the value of RssMaxProcNumber
        /// Default value for this setting under NDIS6 is 63
        /// </summary>
        public UInt32 RssMaxProcNumber
        {
            get
            {
                try
                {
                    // The fallback 0 differs from the NDIS6 default of 63.
                    return (UInt32)wmiObj["RssMaxProcNumber"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Takes a UInt16 and sends it as a uint.
        /// </summary>
        public void SetRssMaxProcNumber(UInt16 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetRssMaxProcNumber");
            inParams["Value"] = Convert.ToUInt32(val);
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetRssMaxProcNumber", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Default value for RssMaxProcNumber under NDIS6
        /// </summary>
        public static UInt32 RssMaxProcNumberNdis6Default { get { return 63; } }

        /// <summary>
        /// Get the value of State
        /// </summary>
        public StateEnum State
        {
            get
            {
                try
                {
                    // There is no Set method for State. WaitForState reads this getter on freshly
                    // queried wrappers and compares it with the state it wants.
                    return (StateEnum)wmiObj["State"];
                }
                catch (ManagementException)
                {
                    return StateEnum._Initializing;
                }
            }
        }
        /// <summary>
        /// Get the value of PnpDeviceId
        /// </summary>
        public string PnpDeviceId
        {
            get
            {
                try
                {
                    // Read-only here, with no Set method; CheckInvariants compares it as a string.
                    return (string)wmiObj["PnpDeviceId"];
                }
                catch (ManagementException)
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Get the value of PnpDeviceName
        /// </summary>
        public string PnpDeviceName
        {
            get
            {
                try
                {
                    // Read-only; a null value from WMI passes through as null.
                    return (string)wmiObj["PnpDeviceName"];
                }
                catch (ManagementException)
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Get the value of Name
        /// </summary>
        public string Name
        {
            get
            {
                try
                {
                    // Changed through EFX_NetworkAdapter_SetName below, not through a Set method
                    // with a Value parameter.
                    return (string)wmiObj["Name"];
                }
                catch (ManagementException)
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Get the value of Memo
        /// </summary>
        public string Memo
        {
            get
            {
                try
                {
                    // Changed through EFX_NetworkAdapter_SetMemo below.
                    return (string)wmiObj["Memo"];
                }
                catch (ManagementException)
                {
                    return string.Empty;
                }
            }
        }
        /// <summary>
        /// Get the value of Id
        /// </summary>
        public UInt64 Id
        {
            get
            {
                try
                {
                    // Unboxing needs a stored ulong. Id, together with GroupId, is how
                    // GetLatestOne, WaitForState and CheckInvariants find this adapter again; a
                    // failed read gives 0, and those queries then look for Id = 0.
                    return (UInt64)wmiObj["Id"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of NdisMajorVersion
        /// </summary>
        public byte NdisMajorVersion
        {
            get
            {
                try
                {
                    // Unboxing needs a stored byte.
                    return (byte)wmiObj["NdisMajorVersion"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of NdisMinorVersion
        /// </summary>
        public byte NdisMinorVersion
        {
            get
            {
                try
                {
                    // Unboxing needs a stored byte.
                    return (byte)wmiObj["NdisMinorVersion"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of GroupType
        /// </summary>
        public GroupTypeEnum GroupType
        {
            get
            {
                try
                {
                    // Unboxing needs a stored byte, which matches the enum's byte base.
                    return (GroupTypeEnum)wmiObj["GroupType"];
                }
                catch (ManagementException)
                {
                    return GroupTypeEnum._Direct;
                }
            }
        }
        /// <summary>
        /// Get the value of GroupId
        /// </summary>
        public UInt64 GroupId
        {
            get
            {
                try
                {
                    // Unboxing needs a stored ulong; this value goes into every refetch query.
                    return (UInt64)wmiObj["GroupId"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of VLANPriority
        /// </summary>
        public bool VLANPriority
        {
            get
            {
                try
                {
                    // Same bool pattern, read-only.
                    return (bool)wmiObj["VLANPriority"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Get the value of VLANTag
        /// </summary>
        public UInt16 VLANTag
        {
            get
            {
                try
                {
                    // Unboxing needs a stored ushort.
                    return (UInt16)wmiObj["VLANTag"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of ChangesNeedApplying
        /// </summary>
        public bool ChangesNeedApplying
        {
            get
            {
                try
                {
                    // Read-only here and left out of CheckInvariants; ToString prints it.
                    return (bool)wmiObj["ChangesNeedApplying"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }
        /// <summary>
        /// Get the value of LastUpdate
        /// </summary>
        public UInt64 LastUpdate
        {
            get
            {
                try
                {
                    // Read-only and left out of CheckInvariants.
                    return (UInt64)wmiObj["LastUpdate"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of LastCleared
        /// </summary>
        public UInt64 LastCleared
        {
            get
            {
                try
                {
                    // Unlike LastUpdate, CheckInvariants does compare this value.
                    return (UInt64)wmiObj["LastCleared"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of FramesTransmitted
        /// </summary>
        public UInt64 FramesTransmitted
        {
            get
            {
                try
                {
                    // The traffic counters from here through CoalesceAborts are read-only, each
                    // unboxed as a ulong with 0 on failure. They are left out of CheckInvariants
                    // and appear only in ToString.
                    return (UInt64)wmiObj["FramesTransmitted"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of BytesTransmitted
        /// </summary>
        public UInt64 BytesTransmitted
        {
            get
            {
                try
                {
                    // A failed read gives 0, which looks the same as a counter at zero.
                    return (UInt64)wmiObj["BytesTransmitted"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of TransmitErrors
        /// </summary>
        public UInt64 TransmitErrors
        {
            get
            {
                try
                {
                    // Same counter pattern.
                    return (UInt64)wmiObj["TransmitErrors"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of FramesReceived
        /// </summary>
        public UInt64 FramesReceived
        {
            get
            {
                try
                {
                    // Same counter pattern.
                    return (UInt64)wmiObj["FramesReceived"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of BytesReceived
        /// </summary>
        public UInt64 BytesReceived
        {
            get
            {
                try
                {
                    // Same counter pattern.
                    return (UInt64)wmiObj["BytesReceived"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of ReceiveErrors
        /// </summary>
        public UInt64 ReceiveErrors
        {
            get
            {
                try
                {
                    // Same counter pattern.
                    return (UInt64)wmiObj["ReceiveErrors"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of CoalescedFrames
        /// </summary>
        public UInt64 CoalescedFrames
        {
            get
            {
                try
                {
                    // Same counter pattern.
                    return (UInt64)wmiObj["CoalescedFrames"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of CoalescedBytes
        /// </summary>
        public UInt64 CoalescedBytes
        {
            get
            {
                try
                {
                    // Same counter pattern.
                    return (UInt64)wmiObj["CoalescedBytes"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of CoalescedUnits
        /// </summary>
        public UInt64 CoalescedUnits
        {
            get
            {
                try
                {
                    // Same counter pattern.
                    return (UInt64)wmiObj["CoalescedUnits"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of CoalesceAborts
        /// </summary>
        public UInt64 CoalesceAborts
        {
            get
            {
                try
                {
                    // Same counter pattern.
                    return (UInt64)wmiObj["CoalesceAborts"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Get the value of TimeNow
        /// </summary>
        public UInt64 TimeNow
        {
            get
            {
                try
                {
                    // Same ulong pattern; it appears in ToString but not in CheckInvariants.
                    return (UInt64)wmiObj["TimeNow"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }


        /*
         * Methods
         */
        public void EFX_NetworkAdapter_Delete(out UInt32 CompletionCode)
        {
            ManagementBaseObject outParams;
            // The WMI method takes no input, so null is passed instead of a parameter object.
            ManagementBaseObject inParams = null;
            outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_Delete", inParams, null);

            // The CompletionCode is the only result reported; this wrapper keeps its wmiObj either
            // way.
            CompletionCode = (UInt32)(outParams["CompletionCode"]);
        }

        /// <summary>
        /// Sets Name through its own WMI method rather than a Set method with a Value parameter.
        /// </summary>
        public void EFX_NetworkAdapter_SetName(string Name, out UInt32 CompletionCode)
        {
            ManagementBaseObject outParams;
            ManagementBaseObject inParams = null;

            inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetName");
            // The parameter is called Name here, not Value as in the property Set methods.
            inParams["Name"] = Name;
            outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetName", inParams, null);

            CompletionCode = (UInt32)(outParams["CompletionCode"]);
        }

        public void EFX_NetworkAdapter_SetMemo(string Memo, out UInt32 CompletionCode)
        {
            ManagementBaseObject outParams;
            ManagementBaseObject inParams = null;

            inParams = wmiObj.GetMethodParameters("EFX_NetworkAdapter_SetMemo");
            // The parameter is called Memo; the string is sent without checking it against
            // Memo_MaxLength.
            inParams["Memo"] = Memo;
            outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_SetMemo", inParams, null);

            CompletionCode = (UInt32)(outParams["CompletionCode"]);
        }

        public void EFX_NetworkAdapter_ApplyChanges(out UInt32 CompletionCode)
        {
            ManagementBaseObject outParams;
            ManagementBaseObject inParams = null;
            // No input parameters, so null is passed.
            outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_ApplyChanges", inParams, null);

            CompletionCode = (UInt32)(outParams["CompletionCode"]);
        }

        public void EFX_NetworkAdapter_ClearStatistics(out UInt32 CompletionCode)
        {
            ManagementBaseObject outParams;
            ManagementBaseObject inParams = null;
            // No input parameters; a CompletionCode is the only output read.
            outParams = wmiObj.InvokeMethod("EFX_NetworkAdapter_ClearStatistics", inParams, null);

            CompletionCode = (UInt32)(outParams["CompletionCode"]);
        }

        // Wait until the object reaches a defined state
        public bool WaitForState(ManagementScope scope, StateEnum wantedState, long waitMs)
        {
            // One TimeSpan tick is 100 ns, so waitMs * 10000 turns milliseconds into ticks. For
            // example, waitMs = 2000 gives 20,000,000 ticks, a deadline 2 seconds from now on the
            // local clock.
            DateTime expireTime = System.DateTime.Now.Add(new System.TimeSpan(waitMs * 10000));

            // A do-while runs the query at least once, so even a waitMs of 0 or less checks the
            // state one time before giving up.
            do
            {
                // Each pass makes a fresh query, because the wmiObj held by this instance is a
                // snapshot and would not show later state changes. The adapter is matched by
                // DummyInstance, GroupId and Id.
                NetworkAdapterList adapterList = GetCollection(scope,
                                                    "DummyInstance = false" +
                                                    " AND GroupId = " + GroupId.ToString() +
                                                    " AND Id = " + Id.ToString());
                // No match or several matches end the wait at once with false, without waiting for
                // the deadline.
                if (adapterList.Count != 1)
                {
                    return false;
                }
                // Reads State from the new wrapper. A failed read there gives _Initializing, so
                // waiting for _Initializing can succeed on a state that could not be read.
                if (adapterList[0].State == wantedState)
                {
                    return true;
                }

                // Polls every 100 ms, so a 2000 ms wait makes about 20 queries. The deadline is
                // checked only after the sleep, so the total time can pass it by up to one query
                // plus 100 ms.
                System.Threading.Thread.Sleep(100);
            } while (System.DateTime.Now < expireTime);

            // False here means the deadline passed while the single adapter was still in another
            // state.
            return false;
        }

        // Wait until the object reaches the running state
        public bool WaitForStateRunning(ManagementScope scope, long waitMs)
        {
            // Waits for _Running, with the same polling and timeout rules as WaitForState.
            return WaitForState(scope, StateEnum._Running, waitMs);
        }

        // Check that certain values have their inspected value
        public bool CheckInvariants(ManagementScope scope, Dictionary<string, bool> dict, out string err)
        {
            // Collects one line for each mismatch; an empty report at the end means success.
            StringBuilder report = new StringBuilder();
            // Fetches the current copy of this adapter by GroupId and Id, with dummy instances
            // excluded. Properties of this object are the expected values and those of
            // adapterList[0] are the observed ones. Each comparison reads both sides through the
            // getters, so a failed read on either side compares its fallback.
            NetworkAdapterList adapterList = GetCollection(scope,
                                                "DummyInstance = false" +
                                                " AND GroupId = " + GroupId.ToString() +
                                                " AND Id = " + Id.ToString());
            // Anything other than exactly one match ends the check with false, and err gives the
            // count, for example "got 0 objects from query".
            if (adapterList.Count != 1)
            {
                err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)",
                        adapterList.Count);
                return false;
            }
            // dict is a skip list: only its keys matter, and the bool values are never read. A
            // null dict is treated as empty, so every property in the list is compared.
            if (dict == null)
            {
                dict = new Dictionary<string, bool>();
            }
            // The numeric, bool and enum properties all follow this pattern: skip the property if
            // dict names it, otherwise compare with != and append a line on a difference. For
            // example, this.JumboPacket 9000 against a fresh 1518 adds "Expected JumboPacket=9000,
            // got 1518".
            if (!dict.ContainsKey("JumboPacket") && this.JumboPacket != adapterList[0].JumboPacket)
            {
                report.AppendFormat("Expected JumboPacket={0}, got {1}" + Environment.NewLine, this.JumboPacket, adapterList[0].JumboPacket);
            }
            if (!dict.ContainsKey("IPChksumOffv4") && this.IPChksumOffv4 != adapterList[0].IPChksumOffv4)
            {
                report.AppendFormat("Expected IPChksumOffv4={0}, got {1}" + Environment.NewLine, this.IPChksumOffv4, adapterList[0].IPChksumOffv4);
            }
            if (!dict.ContainsKey("TCPChksumOffv6") && this.TCPChksumOffv6 != adapterList[0].TCPChksumOffv6)
            {
                report.AppendFormat("Expected TCPChksumOffv6={0}, got {1}" + Environment.NewLine, this.TCPChksumOffv6, adapterList[0].TCPChksumOffv6);
            }
            if (!dict.ContainsKey("UDPChksumOffv6") && this.UDPChksumOffv6 != adapterList[0].UDPChksumOffv6)
            {
                report.AppendFormat("Expected UDPChksumOffv6={0}, got {1}" + Environment.NewLine, this.UDPChksumOffv6, adapterList[0].UDPChksumOffv6);
            }
            if (!dict.ContainsKey("TCPChksumOffv4") && this.TCPChksumOffv4 != adapterList[0].TCPChksumOffv4)
            {
                report.AppendFormat("Expected TCPChksumOffv4={0}, got {1}" + Environment.NewLine, this.TCPChksumOffv4, adapterList[0].TCPChksumOffv4);
            }
            if (!dict.ContainsKey("UDPChksumOffv4") && this.UDPChksumOffv4 != adapterList[0].UDPChksumOffv4)
            {
                report.AppendFormat("Expected UDPChksumOffv4={0}, got {1}" + Environment.NewLine, this.UDPChksumOffv4, adapterList[0].UDPChksumOffv4);
            }
            if (!dict.ContainsKey("LSOv1IPv4") && this.LSOv1IPv4 != adapterList[0].LSOv1IPv4)
            {
                report.AppendFormat("Expected LSOv1IPv4={0}, got {1}" + Environment.NewLine, this.LSOv1IPv4, adapterList[0].LSOv1IPv4);
            }
            if (!dict.ContainsKey("LSOv2IPv4") && this.LSOv2IPv4 != adapterList[0].LSOv2IPv4)
            {
                report.AppendFormat("Expected LSOv2IPv4={0}, got {1}" + Environment.NewLine, this.LSOv2IPv4, adapterList[0].LSOv2IPv4);
            }
            // Enum values print as member names in the report.
            if (!dict.ContainsKey("SpeedDuplex") && this.SpeedDuplex != adapterList[0].SpeedDuplex)
            {
                report.AppendFormat("Expected SpeedDuplex={0}, got {1}" + Environment.NewLine, this.SpeedDuplex, adapterList[0].SpeedDuplex);
            }
            if (!dict.ContainsKey("FlowControl") && this.FlowControl != adapterList[0].FlowControl)
            {
                report.AppendFormat("Expected FlowControl={0}, got {1}" + Environment.NewLine, this.FlowControl, adapterList[0].FlowControl);
            }
            if (!dict.ContainsKey("FlowControlAutoNegotiation") && this.FlowControlAutoNegotiation != adapterList[0].FlowControlAutoNegotiation)
            {
                report.AppendFormat("Expected FlowControlAutoNegotiation={0}, got {1}" + Environment.NewLine, this.FlowControlAutoNegotiation, adapterList[0].FlowControlAutoNegotiation);
            }
            if (!dict.ContainsKey("TransmitBuffers") && this.TransmitBuffers != adapterList[0].TransmitBuffers)
            {
                report.AppendFormat("Expected TransmitBuffers={0}, got {1}" + Environment.NewLine, this.TransmitBuffers, adapterList[0].TransmitBuffers);
            }
            if (!dict.ContainsKey("ReceiveBuffers") && this.ReceiveBuffers != adapterList[0].ReceiveBuffers)
            {
                report.AppendFormat("Expected ReceiveBuffers={0}, got {1}" + Environment.NewLine, this.ReceiveBuffers, adapterList[0].ReceiveBuffers);
            }
            if (!dict.ContainsKey("RSS") && this.RSS != adapterList[0].RSS)
            {
                report.AppendFormat("Expected RSS={0}, got {1}" + Environment.NewLine, this.RSS, adapterList[0].RSS);
            }
            if (!dict.ContainsKey("IRQBalance") && this.IRQBalance != adapterList[0].IRQBalance)
            {
                report.AppendFormat("Expected IRQBalance={0}, got {1}" + Environment.NewLine, this.IRQBalance, adapterList[0].IRQBalance);
            }
            if (!dict.ContainsKey("InterruptModeration") && this.InterruptModeration != adapterList[0].InterruptModeration)
            {
                report.AppendFormat("Expected InterruptModeration={0}, got {1}" + Environment.NewLine, this.InterruptModeration, adapterList[0].InterruptModeration);
            }
            if (!dict.ContainsKey("InterruptModerationTime") && this.InterruptModerationTime != adapterList[0].InterruptModerationTime)
            {
                report.AppendFormat("Expected InterruptModerationTime={0}, got {1}" + Environment.NewLine, this.InterruptModerationTime, adapterList[0].InterruptModerationTime);
            }
            if (!dict.ContainsKey("AdaptiveInterruptModeration") && this.AdaptiveInterruptModeration != adapterList[0].AdaptiveInterruptModeration)
            {
                report.AppendFormat("Expected AdaptiveInterruptModeration={0}, got {1}" + Environment.NewLine, this.AdaptiveInterruptModeration, adapterList[0].AdaptiveInterruptModeration);
            }
            if (!dict.ContainsKey("LROIPv4") && this.LROIPv4 != adapterList[0].LROIPv4)
            {
                report.AppendFormat("Expected LROIPv4={0}, got {1}" + Environment.NewLine, this.LROIPv4, adapterList[0].LROIPv4);
            }
            if (!dict.ContainsKey("RSCIPv4") && this.RSCIPv4 != adapterList[0].RSCIPv4)
            {
                report.AppendFormat("Expected RSCIPv4={0}, got {1}" + Environment.NewLine, this.RSCIPv4, adapterList[0].RSCIPv4);
            }
            // NetworkAddress is compared byte by byte because != on arrays compares references,
            // not contents.
            if (!dict.ContainsKey("NetworkAddress"))
            {
                // A length difference stops the whole check at once. err is replaced by this
                // single message, and any mismatches already in report are not returned.
                if (adapterList[0].NetworkAddress.Length != this.NetworkAddress.Length)
                {
                    err = String.Format("Array size error: NetworkAddress[{0}] != list[0].NetworkAddress[{1}]" + Environment.NewLine, this.NetworkAddress.Length, adapterList[0].NetworkAddress.Length);
                    return false;
                }
                for (int i = 0; i < this.NetworkAddress.Length; i++)
                {
                    // Appends one report line for each differing byte, so three differing bytes
                    // give three identical lines.
                    if (this.NetworkAddress[i] != adapterList[0].NetworkAddress[i])
                    {
                        report.AppendFormat("Expected NetworkAddress={0}, got {1}" + Environment.NewLine, this.NetworkAddress, adapterList[0].NetworkAddress);
                    }
                }
            }
            if (!dict.ContainsKey("TCPConnectionOffloadIPv4") && this.TCPConnectionOffloadIPv4 != adapterList[0].TCPConnectionOffloadIPv4)
            {
                report.AppendFormat("Expected TCPConnectionOffloadIPv4={0}, got {1}" + Environment.NewLine, this.TCPConnectionOffloadIPv4, adapterList[0].TCPConnectionOffloadIPv4);
            }
            if (!dict.ContainsKey("WakeOnPattern") && this.WakeOnPattern != adapterList[0].WakeOnPattern)
            {
                report.AppendFormat("Expected WakeOnPattern={0}, got {1}" + Environment.NewLine, this.WakeOnPattern, adapterList[0].WakeOnPattern);
            }
            if (!dict.ContainsKey("WakeOnMagicPacket") && this.WakeOnMagicPacket != adapterList[0].WakeOnMagicPacket)
            {
                report.AppendFormat("Expected WakeOnMagicPacket={0}, got {1}" + Environment.NewLine, this.WakeOnMagicPacket, adapterList[0].WakeOnMagicPacket);
            }
            if (!dict.ContainsKey("DeviceSleepOnDisconnect") && this.DeviceSleepOnDisconnect != adapterList[0].DeviceSleepOnDisconnect)
            {
                report.AppendFormat("Expected DeviceSleepOnDisconnect={0}, got {1}" + Environment.NewLine, this.DeviceSleepOnDisconnect, adapterList[0].DeviceSleepOnDisconnect);
            }
            if (!dict.ContainsKey("PMARPOffload") && this.PMARPOffload != adapterList[0].PMARPOffload)
            {
                report.AppendFormat("Expected PMARPOffload={0}, got {1}" + Environment.NewLine, this.PMARPOffload, adapterList[0].PMARPOffload);
            }
            if (!dict.ContainsKey("PMNSOffload") && this.PMNSOffload != adapterList[0].PMNSOffload)
            {
                report.AppendFormat("Expected PMNSOffload={0}, got {1}" + Environment.NewLine, this.PMNSOffload, adapterList[0].PMNSOffload);
            }
            if (!dict.ContainsKey("LSOv2IPv6") && this.LSOv2IPv6 != adapterList[0].LSOv2IPv6)
            {
                report.AppendFormat("Expected LSOv2IPv6={0}, got {1}" + Environment.NewLine, this.LSOv2IPv6, adapterList[0].LSOv2IPv6);
            }
            if (!dict.ContainsKey("LROIPv6") && this.LROIPv6 != adapterList[0].LROIPv6)
            {
                report.AppendFormat("Expected LROIPv6={0}, got {1}" + Environment.NewLine, this.LROIPv6, adapterList[0].LROIPv6);
            }
            if (!dict.ContainsKey("RSCIPv6") && this.RSCIPv6 != adapterList[0].RSCIPv6)
            {
                report.AppendFormat("Expected RSCIPv6={0}, got {1}" + Environment.NewLine, this.RSCIPv6, adapterList[0].RSCIPv6);
            }
            // A failed read on both sides gives _0 on both, which counts as a match.
            if (!dict.ContainsKey("NumaNodeId") && this.NumaNodeId != adapterList[0].NumaNodeId)
            {
                report.AppendFormat("Expected NumaNodeId={0}, got {1}" + Environment.NewLine, this.NumaNodeId, adapterList[0].NumaNodeId);
            }
            if (!dict.ContainsKey("VMQ") && this.VMQ != adapterList[0].VMQ)
            {
                report.AppendFormat("Expected VMQ={0}, got {1}" + Environment.NewLine, this.VMQ, adapterList[0].VMQ);
            }
            if (!dict.ContainsKey("VMQLookaheadSplit") && this.VMQLookaheadSplit != adapterList[0].VMQLookaheadSplit)
            {
                report.AppendFormat("Expected VMQLookaheadSplit={0}, got {1}" + Environment.NewLine, this.VMQLookaheadSplit, adapterList[0].VMQLookaheadSplit);
            }
            if (!dict.ContainsKey("VMQVlanFiltering") && this.VMQVlanFiltering != adapterList[0].VMQVlanFiltering)
            {
                report.AppendFormat("Expected VMQVlanFiltering={0}, got {1}" + Environment.NewLine, this.VMQVlanFiltering, adapterList[0].VMQVlanFiltering);
            }
            if (!dict.ContainsKey("MaxRssProcessors") && this.MaxRssProcessors != adapterList[0].MaxRssProcessors)
            {
                report.AppendFormat("Expected MaxRssProcessors={0}, got {1}" + Environment.NewLine, this.MaxRssProcessors, adapterList[0].MaxRssProcessors);
            }
            if (!dict.ContainsKey("RssQueueCount") && this.RssQueueCount != adapterList[0].RssQueueCount)
            {
                report.AppendFormat("Expected RssQueueCount={0}, got {1}" + Environment.NewLine, this.RssQueueCount, adapterList[0].RssQueueCount);
            }
            if (!dict.ContainsKey("RssAlgorithm") && this.RssAlgorithm != adapterList[0].RssAlgorithm)
            {
                report.AppendFormat("Expected RssAlgorithm={0}, got {1}" + Environment.NewLine, this.RssAlgorithm, adapterList[0].RssAlgorithm);
            }
            if (!dict.ContainsKey("NumRSSQueues") && this.NumRSSQueues != adapterList[0].NumRSSQueues)
            {
                report.AppendFormat("Expected NumRSSQueues={0}, got {1}" + Environment.NewLine, this.NumRSSQueues, adapterList[0].NumRSSQueues);
            }
            // A value of 0 read on both sides also counts as a match.
            if (!dict.ContainsKey("RssProfile") && this.RssProfile != adapterList[0].RssProfile)
            {
                report.AppendFormat("Expected RssProfile={0}, got {1}" + Environment.NewLine, this.RssProfile, adapterList[0].RssProfile);
            }
            if (!dict.ContainsKey("RssBaseProcGroup") && this.RssBaseProcGroup != adapterList[0].RssBaseProcGroup)
            {
                report.AppendFormat("Expected RssBaseProcGroup={0}, got {1}" + Environment.NewLine, this.RssBaseProcGroup, adapterList[0].RssBaseProcGroup);
            }
            if (!dict.ContainsKey("RssBaseProcNumber") && this.RssBaseProcNumber != adapterList[0].RssBaseProcNumber)
            {
                report.AppendFormat("Expected RssBaseProcNumber={0}, got {1}" + Environment.NewLine, this.RssBaseProcNumber, adapterList[0].RssBaseProcNumber);
            }
            if (!dict.ContainsKey("RssMaxProcGroup") && this.RssMaxProcGroup != adapterList[0].RssMaxProcGroup)
            {
                report.AppendFormat("Expected RssMaxProcGroup={0}, got {1}" + Environment.NewLine, this.RssMaxProcGroup, adapterList[0].RssMaxProcGroup);
            }
            if (!dict.ContainsKey("RssMaxProcNumber") && this.RssMaxProcNumber != adapterList[0].RssMaxProcNumber)
            {
                report.AppendFormat("Expected RssMaxProcNumber={0}, got {1}" + Environment.NewLine, this.RssMaxProcNumber, adapterList[0].RssMaxProcNumber);
            }
            // String properties are compared with String.Compare, which follows the current culture's
            // ordering. A getter returns string.Empty only when the read throws
            // ManagementException.
            if (!dict.ContainsKey("PnpDeviceId") && String.Compare(this.PnpDeviceId, adapterList[0].PnpDeviceId) != 0)
            {
                // String.Compare treats null as smaller than any string, so null on one side and
                // string.Empty on the other count as different.
                report.AppendFormat("Expected PnpDeviceId={0}, got {1}" + Environment.NewLine, this.PnpDeviceId, adapterList[0].PnpDeviceId);
            }
            if (!dict.ContainsKey("PnpDeviceName") && String.Compare(this.PnpDeviceName, adapterList[0].PnpDeviceName) != 0)
            {
                report.AppendFormat("Expected PnpDeviceName={0}, got {1}" + Environment.NewLine, this.PnpDeviceName, adapterList[0].PnpDeviceName);
            }
            // Name and Memo are the strings callers can change with the method wrappers below.
            if (!dict.ContainsKey("Name") && String.Compare(this.Name, adapterList[0].Name) != 0)
            {
                report.AppendFormat("Expected Name={0}, got {1}" + Environment.NewLine, this.Name, adapterList[0].Name);
            }
            if (!dict.ContainsKey("Memo") && String.Compare(this.Memo, adapterList[0].Memo) != 0)
            {
                report.AppendFormat("Expected Memo={0}, got {1}" + Environment.NewLine, this.Memo, adapterList[0].Memo);
            }
            // Id and GroupId are part of the query filter, so the fetched copy was selected by
            // this object's values for them.
            if (!dict.ContainsKey("Id") && this.Id != adapterList[0].Id)
            {
                report.AppendFormat("Expected Id={0}, got {1}" + Environment.NewLine, this.Id, adapterList[0].Id);
            }
            if (!dict.ContainsKey("NdisMajorVersion") && this.NdisMajorVersion != adapterList[0].NdisMajorVersion)
            {
                report.AppendFormat("Expected NdisMajorVersion={0}, got {1}" + Environment.NewLine, this.NdisMajorVersion, adapterList[0].NdisMajorVersion);
            }
            if (!dict.ContainsKey("NdisMinorVersion") && this.NdisMinorVersion != adapterList[0].NdisMinorVersion)
            {
                report.AppendFormat("Expected NdisMinorVersion={0}, got {1}" + Environment.NewLine, this.NdisMinorVersion, adapterList[0].NdisMinorVersion);
            }
            // GroupType is not part of this query, so the comparison is real: a copy with the same
            // GroupId and Id but another GroupType is reported.
            if (!dict.ContainsKey("GroupType") && this.GroupType != adapterList[0].GroupType)
            {
                report.AppendFormat("Expected GroupType={0}, got {1}" + Environment.NewLine, this.GroupType, adapterList[0].GroupType);
            }
            if (!dict.ContainsKey("GroupId") && this.GroupId != adapterList[0].GroupId)
            {
                report.AppendFormat("Expected GroupId={0}, got {1}" + Environment.NewLine, this.GroupId, adapterList[0].GroupId);
            }
            if (!dict.ContainsKey("VLANPriority") && this.VLANPriority != adapterList[0].VLANPriority)
            {
                report.AppendFormat("Expected VLANPriority={0}, got {1}" + Environment.NewLine, this.VLANPriority, adapterList[0].VLANPriority);
            }
            if (!dict.ContainsKey("VLANTag") && this.VLANTag != adapterList[0].VLANTag)
            {
                report.AppendFormat("Expected VLANTag={0}, got {1}" + Environment.NewLine, this.VLANTag, adapterList[0].VLANTag);
            }
            // This is the last property compared. State, Active, InstanceName, DummyInstance,
            // ChangesNeedApplying, LastUpdate, TimeNow and the traffic counters are not checked.
            if (!dict.ContainsKey("LastCleared") && this.LastCleared != adapterList[0].LastCleared)
            {
                report.AppendFormat("Expected LastCleared={0}, got {1}" + Environment.NewLine, this.LastCleared, adapterList[0].LastCleared);
            }
            // On success no line was appended, so err is an empty string; otherwise err holds the
            // whole report.
            err = report.ToString();
            // Trim removes the trailing newlines before the length test; any appended line
            // contains text, so any mismatch gives false.
            return (err.Trim().Length == 0);
        }

        /// <summary>
        /// Builds one line per property as two spaces, the name, a colon and the value. Each value
        /// is read from wmiObj through its getter at call time, so a failed read prints the
        /// fallback. Active and InstanceName are not included.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder();
            builder.Append("EFX_NetworkAdapter:" + Environment.NewLine);
            builder.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
            builder.AppendFormat("  JumboPacket : {0}{1}", JumboPacket, Environment.NewLine);
            builder.AppendFormat("  IPChksumOffv4 : {0}{1}", IPChksumOffv4, Environment.NewLine);
            builder.AppendFormat("  TCPChksumOffv6 : {0}{1}", TCPChksumOffv6, Environment.NewLine);
            builder.AppendFormat("  UDPChksumOffv6 : {0}{1}", UDPChksumOffv6, Environment.NewLine);
            builder.AppendFormat("  TCPChksumOffv4 : {0}{1}", TCPChksumOffv4, Environment.NewLine);
            builder.AppendFormat("  UDPChksumOffv4 : {0}{1}", UDPChksumOffv4, Environment.NewLine);
            builder.AppendFormat("  LSOv1IPv4 : {0}{1}", LSOv1IPv4, Environment.NewLine);
            builder.AppendFormat("  LSOv2IPv4 : {0}{1}", LSOv2IPv4, Environment.NewLine);
            builder.AppendFormat("  SpeedDuplex : {0}{1}", SpeedDuplex, Environment.NewLine);
            builder.AppendFormat("  FlowControl : {0}{1}", FlowControl, Environment.NewLine);
            builder.AppendFormat("  FlowControlAutoNegotiation : {0}{1}", FlowControlAutoNegotiation, Environment.NewLine);
            builder.AppendFormat("  TransmitBuffers : {0}{1}", TransmitBuffers, Environment.NewLine);
            builder.AppendFormat("  ReceiveBuffers : {0}{1}", ReceiveBuffers, Environment.NewLine);
            builder.AppendFormat("  RSS : {0}{1}", RSS, Environment.NewLine);
            builder.AppendFormat("  IRQBalance : {0}{1}", IRQBalance, Environment.NewLine);
            builder.AppendFormat("  InterruptModeration : {0}{1}", InterruptModeration, Environment.NewLine);
            builder.AppendFormat("  InterruptModerationTime : {0}{1}", InterruptModerationTime, Environment.NewLine);
            builder.AppendFormat("  AdaptiveInterruptModeration : {0}{1}", AdaptiveInterruptModeration, Environment.NewLine);
            builder.AppendFormat("  LROIPv4 : {0}{1}", LROIPv4, Environment.NewLine);
            builder.AppendFormat("  RSCIPv4 : {0}{1}", RSCIPv4, Environment.NewLine);
            builder.AppendFormat("  NetworkAddress : {0}{1}", NetworkAddress, Environment.NewLine);
            builder.AppendFormat("  TCPConnectionOffloadIPv4 : {0}{1}", TCPConnectionOffloadIPv4, Environment.NewLine);
            builder.AppendFormat("  WakeOnPattern : {0}{1}", WakeOnPattern, Environment.NewLine);
            builder.AppendFormat("  WakeOnMagicPacket : {0}{1}", WakeOnMagicPacket, Environment.NewLine);
            builder.AppendFormat("  DeviceSleepOnDisconnect : {0}{1}", DeviceSleepOnDisconnect, Environment.NewLine);
            builder.AppendFormat("  PMARPOffload : {0}{1}", PMARPOffload, Environment.NewLine);
            builder.AppendFormat("  PMNSOffload : {0}{1}", PMNSOffload, Environment.NewLine);
            builder.AppendFormat("  LSOv2IPv6 : {0}{1}", LSOv2IPv6, Environment.NewLine);
            builder.AppendFormat("  LROIPv6 : {0}{1}", LROIPv6, Environment.NewLine);
            builder.AppendFormat("  RSCIPv6 : {0}{1}", RSCIPv6, Environment.NewLine);
            // Enum values print as member names, or as a number when no member matches, as with a
            // NumaNodeId outside the named set.
            builder.AppendFormat("  NumaNodeId : {0}{1}", NumaNodeId, Environment.NewLine);
            builder.AppendFormat("  VMQ : {0}{1}", VMQ, Environment.NewLine);
            builder.AppendFormat("  VMQLookaheadSplit : {0}{1}", VMQLookaheadSplit, Environment.NewLine);
            builder.AppendFormat("  VMQVlanFiltering : {0}{1}", VMQVlanFiltering, Environment.NewLine);
            builder.AppendFormat("  MaxRssProcessors : {0}{1}", MaxRssProcessors, Environment.NewLine);
            builder.AppendFormat("  RssQueueCount : {0}{1}", RssQueueCount, Environment.NewLine);
            builder.AppendFormat("  RssAlgorithm : {0}{1}", RssAlgorithm, Environment.NewLine);
            builder.AppendFormat("  NumRSSQueues : {0}{1}", NumRSSQueues, Environment.NewLine);
            // A failed read prints 0 here, which no RssProfileEnum member carries.
            builder.AppendFormat("  RssProfile : {0}{1}", RssProfile, Environment.NewLine);
            builder.AppendFormat("  RssBaseProcGroup : {0}{1}", RssBaseProcGroup, Environment.NewLine);
            builder.AppendFormat("  RssBaseProcNumber : {0}{1}", RssBaseProcNumber, Environment.NewLine);
            builder.AppendFormat("  RssMaxProcGroup : {0}{1}", RssMaxProcGroup, Environment.NewLine);
            builder.AppendFormat("  RssMaxProcNumber : {0}{1}", RssMaxProcNumber, Environment.NewLine);
            // State prints as a member name such as _Running.
            builder.AppendFormat("  State : {0}{1}", State, Environment.NewLine);
            builder.AppendFormat("  PnpDeviceId : {0}{1}", PnpDeviceId, Environment.NewLine);
            builder.AppendFormat("  PnpDeviceName : {0}{1}", PnpDeviceName, Environment.NewLine);
            builder.AppendFormat("  Name : {0}{1}", Name, Environment.NewLine);
            builder.AppendFormat("  Memo : {0}{1}", Memo, Environment.NewLine);
            builder.AppendFormat("  Id : {0}{1}", Id, Environment.NewLine);
            builder.AppendFormat("  NdisMajorVersion : {0}{1}", NdisMajorVersion, Environment.NewLine);
            builder.AppendFormat("  NdisMinorVersion : {0}{1}", NdisMinorVersion, Environment.NewLine);
            builder.AppendFormat("  GroupType : {0}{1}", GroupType, Environment.NewLine);
            builder.AppendFormat("  GroupId : {0}{1}", GroupId, Environment.NewLine);
            builder.AppendFormat("  VLANPriority : {0}{1}", VLANPriority, Environment.NewLine);
            builder.AppendFormat("  VLANTag : {0}{1}", VLANTag, Environment.NewLine);
            builder.AppendFormat("  ChangesNeedApplying : {0}{1}", ChangesNeedApplying, Environment.NewLine);
            builder.AppendFormat("  LastUpdate : {0}{1}", LastUpdate, Environment.NewLine);
            builder.AppendFormat("  LastCleared : {0}{1}", LastCleared, Environment.NewLine);
            builder.AppendFormat("  FramesTransmitted : {0}{1}", FramesTransmitted, Environment.NewLine);
            builder.AppendFormat("  BytesTransmitted : {0}{1}", BytesTransmitted, Environment.NewLine);
            builder.AppendFormat("  TransmitErrors : {0}{1}", TransmitErrors, Environment.NewLine);
            builder.AppendFormat("  FramesReceived : {0}{1}", FramesReceived, Environment.NewLine);
            builder.AppendFormat("  BytesReceived : {0}{1}", BytesReceived, Environment.NewLine);
            builder.AppendFormat("  ReceiveErrors : {0}{1}", ReceiveErrors, Environment.NewLine);
            builder.AppendFormat("  CoalescedFrames : {0}{1}", CoalescedFrames, Environment.NewLine);
            builder.AppendFormat("  CoalescedBytes : {0}{1}", CoalescedBytes, Environment.NewLine);
            builder.AppendFormat("  CoalescedUnits : {0}{1}", CoalescedUnits, Environment.NewLine);
            builder.AppendFormat("  CoalesceAborts : {0}{1}", CoalesceAborts, Environment.NewLine);
            builder.AppendFormat("  TimeNow : {0}{1}", TimeNow, Environment.NewLine);
            // The result ends with a newline after the last property.
            return builder.ToString();
        }
    }
}
