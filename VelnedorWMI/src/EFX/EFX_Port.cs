/*
 * Wraps one WMI instance of the EFX_Port class so that its properties read as typed C# values and
 * its methods run as C# calls. Static query helpers pass a WHERE filter to QueryWMI and wrap each
 * returned ManagementObject in a new EFX_Port. SetWmiObject is where that object is stored in
 * wmiObj, which every getter, method wrapper, CheckInvariants and ToString then read. Getters turn
 * a ManagementException into a fixed default, while method wrappers let errors propagate and
 * return the provider's CompletionCode through an out parameter. CheckInvariants queries the same
 * Id again and lists the properties whose values differ.
 */
using System;
using System.Collections.Generic;

namespace Velnedor.WMI.EFX
{
    /// <summary>
    /// Inherits the wmiObj field and the QueryWMI and DoException helpers from EFX; nothing in this
    /// class caches property values, so each read goes back to whatever ManagementObject wmiObj
    /// holds at that moment.
    /// </summary>
    public class EFX_Port : EFX
    {
        /// <summary>
        /// Matches the byte-typed LinkDuplex property. The getter unboxes the WMI value straight to
        /// this enum, which C# allows only when the boxed value is a Byte or this enum; any other
        /// boxed type throws InvalidCastException. The getter also falls back to _HalfDuplex (0) on
        /// a ManagementException, so a failed read and a real half-duplex value look the same.
        /// </summary>
        public enum LinkDuplexEnum : byte
        {
            _HalfDuplex = 0,
            _FullDuplex = 1
        }
        /// <summary>
        /// Values 1 and 2 are single directions and 3 equals 1 | 2 numerically, but the enum has no
        /// [Flags] attribute, so ToString prints 3 as _GenerateAndRespond rather than as a list of
        /// names.
        /// </summary>
        public enum FlowControlEnum : byte
        {
            _NoFlowControl = 0,
            _RespondOnly = 1,
            _GenerateOnly = 2,
            _GenerateAndRespond = 3
        }
        /// <summary>
        /// Same numbering as FlowControlEnum but a separate type, so FlowControl and
        /// CurrentFlowControl can't be assigned or compared to each other without a cast;
        /// CheckInvariants only compares each with its own counterpart on the fresh instance.
        /// </summary>
        public enum CurrentFlowControlEnum : byte
        {
            _NoFlowControl = 0,
            _RespondOnly = 1,
            _GenerateOnly = 2,
            _GenerateAndRespond = 3
        }
        /// <summary>
        /// Backed by uint to match the 32-bit DeviceState property; the getter's fallback on a
        /// ManagementException is _Uninitialized (0).
        /// </summary>
        public enum DeviceStateEnum : uint
        {
            _Uninitialized = 0u,
            _InterruptsDisabled = 1u,
            _InterruptsEnabled = 2u,
            _Quiescent = 3u,
            _Reflashing = 4u,
            _Started = 5u
        }
        /// <summary>
        /// Byte-backed to match FirmwareStatus; a ManagementException in the getter yields
        /// _Initializing (0), which a caller can't tell apart from a real reported 0.
        /// </summary>
        public enum FirmwareStatusEnum : byte
        {
            _Initializing = 0,
            _Writing = 1,
            _Reading = 2,
            _Erasing = 3,
            _Aborting = 4,
            _Success = 5,
            _Failure = 6,
            _Aborted = 7
        }
        /// <summary>
        /// Only 1 is _Success; 0 is _Unknown and is also what the getter returns when reading the
        /// property throws a ManagementException.
        /// </summary>
        public enum FirmwareVerifyResultEnum : uint
        {
            _Unknown = 0u,
            _Success = 1u,
            _CmsCheckFailed = 2u,
            _InvalidCmsFormat = 3u,
            _MessageDigestCheckFailed = 4u,
            _BadMessageDigest = 5u,
            _SignatureCheckFailed = 6u,
            _NoValidSignatures = 7u,
            _TrustedApproversCheckFailed = 8u,
            _NoTrustedApprovers = 9u,
            _SignatureChainCheckFailed = 10u,
            _NoSignatureMatch = 11u,
            _OnlyAllowProductionSigned = 12u,
            _SecurityLevelDowngrade = 13u
        }
        /// <summary>
        /// Each member is a single bit starting at 2, so bit value 1 has no name. Worked example: a
        /// reported 1344 is 64 | 256 | 1024 and ToString gives "_1gbpsFullDuplex, _Pause,
        /// _Autonegotiation"; a reported 65 sets the unnamed bit 1, so ToString falls back to the
        /// plain number "65".
        /// </summary>
        [Flags]
        public enum LocalSpeedDuplexCapabilityEnum : uint
        {
            /// <summary>
            /// Lowest named bit; value 0 has no member, so the getter's fallback
            /// (LocalSpeedDuplexCapabilityEnum)0 prints as "0".
            /// </summary>
            _10mbpsHalfDuplex = 2u,
            _10mbpsFullDuplex = 4u,
            _100mbpsHalfDuplex = 8u,
            _100mbpsFullDuplex = 16u,
            _1gbpsHalfDuplex = 32u,
            _1gbpsFullDuplex = 64u,
            _10gbpsFullDuplex = 128u,
            _Pause = 256u,
            _AsymmetricPause = 512u,
            _Autonegotiation = 1024u,
            _40gpbsFullDuplex = 2048u
        }
        /// <summary>
        /// Same bit layout as LocalSpeedDuplexCapabilityEnum, so after casting both to uint, ANDing
        /// them keeps only the bits set in both values; a direct &amp; between the two enum types
        /// does not compile without those casts.
        /// </summary>
        [Flags]
        public enum PartnerSpeedDuplexCapabilityEnum : uint
        {
            _10mbpsHalfDuplex = 2u,
            _10mbpsFullDuplex = 4u,
            _100mbpsHalfDuplex = 8u,
            _100mbpsFullDuplex = 16u,
            _1gbpsHalfDuplex = 32u,
            _1gbpsFullDuplex = 64u,
            _10gbpsFullDuplex = 128u,
            _Pause = 256u,
            _AsymmetricPause = 512u,
            _Autonegotiation = 1024u,
            _40gpbsFullDuplex = 2048u
        }
        /// <summary>
        /// Byte-backed to match McfwBootStatus; the getter's fallback on a ManagementException is
        /// _Primary (0).
        /// </summary>
        public enum McfwBootStatusEnum : byte
        {
            _Primary = 0,
            _Secondary = 1,
            _Rom = 2
        }

        /// <summary>
        /// Length limits exposed as constants; the getters here return the WMI strings without
        /// checking them against these, and the wrappers send strings as given.
        /// </summary>
        public const int PnpDeviceName_MaxLength = 128;

        public const int Name_MaxLength = 128;

        /// <summary>
        /// EFX_Port_SetMemo sends its Memo argument as given; it does not check it against this
        /// limit before invoking the WMI method.
        /// </summary>
        public const int Memo_MaxLength = 256;

        public const int DeviceInterfaceFilePath_MaxLength = 256;

        public const int McfwVersion_MaxLength = 64;

        /// <summary>
        /// Runs the parameterless EFX base constructor, so the wrapper has no
        /// PropertyAccessHandler; every query helper in this class builds its results with this
        /// overload. A null mo throws ArgumentNullException from SetWmiObject.
        /// </summary>
        public EFX_Port(System.Management.ManagementObject mo)
        {
            SetWmiObject(mo);
        }
        /// <summary>
        /// Hands handler to the EFX base constructor before storing mo, so the base is set up
        /// first; the null check in SetWmiObject still applies.
        /// </summary>
        public EFX_Port(System.Management.ManagementObject mo, PropertyAccessHandler handler)
            : base(handler)
        {
            SetWmiObject(mo);
        }
        /// <summary>
        ///     Set the given WMI object as an internal instance
        /// </summary>
        /// <param name="mo">the object instance to set</param>
        /// <exception cref="ArgumentNullException">if mo is null throw exception</exception>
        public void SetWmiObject(System.Management.ManagementObject mo)
        {
            // The check runs before the assignment, so a null argument leaves the previously
            // stored object in place, or, from a constructor, stops the wrapper from being
            // created.
            if (mo == null) throw new ArgumentNullException("mo");
            // Stores the reference; every getter and wrapper reads this object on each access, so
            // pointing it at another instance changes all later results, including Id and
            // therefore the filters built by GetLatestOne and CheckInvariants.
            this.wmiObj = mo;
        }
        /// <summary>
        ///     Get a collection of instances of this class type matching a certain filter
        /// </summary>
        /// <param name="scope">the scope with which to perform the query</param>
        /// <param name="filter">the filter to match against</param>
        /// <param name="exHandler">the callback to use for exception handling (can be null)</param>
        /// <returns>a list of EFX_Port instances that match the filter condition</returns>
        public static PortList GetCollection(System.Management.ManagementScope scope, string filter, QueryExceptionHandler exHandler)
        {
            // Created before the try so the catch can return it; if the loop fails part way, the
            // caller gets the wrappers added before the exception.
            var ret = new PortList();
            try
            {
				// Only null is replaced by the default filter. Any other filter is used verbatim,
				// so dummy instances are returned unless the caller's own filter excludes them.
				if (filter == null)
                    filter = "DummyInstance = false";

                // The class name and filter go to QueryWMI separately, and exHandler is passed on
                // as well.
                var collection = QueryWMI(scope, "EFX_Port", filter, exHandler);
                // A null result produces an empty list with no report from this method itself.
                if (collection != null)
                {
                    // Each result is wrapped with the one-argument constructor, so these wrappers
                    // carry no PropertyAccessHandler.
                    foreach (System.Management.ManagementObject o in collection)
                        ret.Add(new EFX_Port(o));
                }
                return ret;
            }
            catch (Exception ex)
            {
                // Rebuilds the query text for the handler from the current filter, which by now
                // holds the default if the caller passed null: for example "SELECT * FROM EFX_Port
                // WHERE DummyInstance = false". With no handler the exception goes no further, and
                // scope.Path.Path is only read when a handler exists.
                if (exHandler != null) DoException(exHandler, ex, "SELECT * FROM EFX_Port WHERE " + filter, "from {0}", scope.Path.Path);
                // Returns whatever was gathered before the exception, possibly an empty list, so
                // callers can't distinguish a failure from zero matches without a handler.
                return ret;
            }
        }
        /// <summary>
        ///     Get a collection of instances of this class type matching a certain filter
        /// </summary>
        /// <param name="scope">the scope with which to perform the query</param>
        /// <param name="filter">the filter to match against</param>
        /// <returns>a list of EFX_Port instances that match the filter condition</returns>
        public static PortList GetCollection(System.Management.ManagementScope scope, string filter)
        {
            // With a null handler, exceptions inside GetCollection are caught and dropped, and the
            // caller sees only a shorter or empty list.
            return GetCollection(scope, filter, null); // last (null) arg is exception handler delegate
        }
        /// <summary>
        ///     Get a collection of instances of this class type matching a certain filter
        /// </summary>
        /// <param name="scope">the scope with which to perform the query</param>
        /// <param name="filter">the filter to match against</param>
        /// <returns>an ArrayList of EFX_Port instances that match the filter condition</returns>
        public static System.Collections.ArrayList GetArrayList(System.Management.ManagementScope scope, string filter)
        {
            // The ArrayList holds EFX_Port wrappers as object, so callers must cast each element.
            var ret = new System.Collections.ArrayList();
			// Same default as GetCollection: only a null filter is replaced, so dummy instances
			// are left out only in that case.
			if (filter == null)
                filter = "DummyInstance = false";

            // There is no try block here and the handler is null, so any exception from QueryWMI
            // or from wrapping the results reaches the caller, unlike in GetCollection.
            var collection = QueryWMI(scope, "EFX_Port", filter, null);
            if (collection != null)
            {
                foreach (System.Management.ManagementObject o in collection)
                    ret.Add(new EFX_Port(o)); // add collection of the EFX_Portes based on the collection of EFX_Port corresponding ManagementObjects
            }
            return ret;
        }
        /// <summary>
        ///     Get a collection of instances of this class type matching no filter
        /// </summary>
        /// <param name="scope">the scope with which to perform the query</param>
        /// <returns>a list of EFX_Port instances</returns>
        public static PortList GetCollection(System.Management.ManagementScope scope)
        {
            // Passes a null filter, which the three-argument overload replaces with DummyInstance
            // = false, so dummy instances are still left out.
            return GetCollection(scope, null);
        }
        /// <summary>
        ///     Get an instance of this class type corresponding to a certain ID
        ///     Note: a null value is returned if no entry or multiple entries are
        ///     found by the query.
        /// </summary>
        /// <param name="scope">the scope with which to perform the query</param>
        /// <param name="Id">the unique Id</param>
        /// <param name="exHandler">the callback to use for exception handling (can be null)</param>
        /// <returns>an instance matching the query or null</returns>
        public static EFX_Port GetExactlyOne(System.Management.ManagementScope scope, ulong Id, QueryExceptionHandler exHandler)
        {
            // Builds the filter from the decimal form of Id; for Id 42 it is "DummyInstance =
            // false AND Id = 42". The call sits before the try, so an exception thrown here
            // escapes this method's catch.
            var collection = QueryWMI(scope, "EFX_Port",
                "DummyInstance = false" +
                " AND " +
                "Id = " + Id.ToString()
                , exHandler);
            try
            {
                // A null collection is reported to the handler as "No records returned" and gives
                // a null result.
                if (collection == null)
                {
                    if (exHandler != null)
                        exHandler(new Exception("No records returned"), "SELECT * FROM EFX_Port WHERE " +
                            "DummyInstance = false" + " AND " +
                            "Id = " + Id.ToString()
                        );
                    return null;
                }
                // Zero matches and several matches both return null; only the handler message
                // tells them apart, for example "0 records returned" versus "2 records returned".
                if (collection.Count != 1)
                {
                    if (exHandler != null)
                        exHandler(new Exception(String.Format("{0} records returned", collection.Count)), "SELECT * FROM EFX_Port WHERE " +
                            "DummyInstance = false" + " AND " +
                            "Id = " + Id.ToString()
                        );

                    return null;
                }
                // The loop only takes the single element and returns on its first pass.
                foreach (System.Management.ManagementObject o in collection)
                    return new EFX_Port(o);

                // Reached only if enumeration yields nothing although Count was 1.
                return null;
            }
            catch (Exception ex)
            {
                // The handler receives the full query text plus " from " and the scope path;
                // without a handler the exception is dropped and null is returned.
                if (exHandler != null)
                    DoException(exHandler, ex, "SELECT * FROM EFX_Port WHERE " +
                            "DummyInstance = false" + " AND " +
                            "Id = " + Id.ToString()
                        , " from " + scope.Path.Path);
                return null;
            }
        }
        /// <summary>
        ///     Refresh the instance with its latest data from WMI
        /// </summary>
        /// <param name="scope">the scope with which to perform the query</param>
        /// <param name="exHandler">the callback to use for exception handling (can be null)</param>
        /// <returns>an instance matching the query or null</returns>
        public EFX_Port GetLatestOne(System.Management.ManagementScope scope, QueryExceptionHandler exHandler)
        {
            // Reads this.Id from the current wmiObj, so if that read throws a ManagementException
            // the query asks for Id = 0. The result is a new EFX_Port; this wrapper's wmiObj is
            // left unchanged, so callers must use the returned object to see fresh values.
            var collection = QueryWMI(scope, "EFX_Port",
                "DummyInstance = false" +
                " AND " +
                "Id = " + Id.ToString()
                , exHandler);
            try
            {
                // Same null handling as GetExactlyOne: the handler is told "No records returned"
                // and null is returned.
                if (collection == null)
                {
                    if (exHandler != null)
                        exHandler(new Exception("No records returned"), "SELECT * FROM EFX_Port WHERE " +
                            "DummyInstance = false" + " AND " +
                            "Id = " + Id.ToString()
                        );
                    return null;
                }
                // Any count other than one, for example 0 after the instance disappears, returns
                // null and reports "{count} records returned".
                if (collection.Count != 1)
                {
                    if (exHandler != null)
                        exHandler(new Exception(String.Format("{0} records returned", collection.Count)), "SELECT * FROM EFX_Port WHERE " +
                            "DummyInstance = false" + " AND " +
                            "Id = " + Id.ToString()
                        );

                    return null;
                }
                // Returns a wrapper built with the one-argument constructor, so a handler passed
                // to this object's constructor is not carried over.
                foreach (System.Management.ManagementObject o in collection)
                    return new EFX_Port(o);

                return null;
            }
            catch (Exception ex)
            {
                // Id is read again while building the message, so the text shows whatever wmiObj
                // reports at that moment.
                if (exHandler != null)
                    DoException(exHandler, ex, "SELECT * FROM EFX_Port WHERE " +
                            "DummyInstance = false" + " AND " +
                            "Id = " + Id.ToString()
                        , " from " + scope.Path.Path);
                return null;
            }
        }

        #region ManagedClassProperties
        /// <summary>
        /// Every getter follows this pattern: it indexes wmiObj by property name on each access and
        /// catches only ManagementException, mapping it to false, 0, string.Empty, an empty array
        /// or a fixed enum member. Other exceptions, such as InvalidCastException when the boxed
        /// WMI type differs from the cast, reach the caller.
        /// </summary>
        public bool Active { get { try { return (bool)wmiObj["Active"]; } catch (System.Management.ManagementException) { return false; } } }
        /// <summary>
        /// A WMI value that is null comes back as null from the string cast; string.Empty is
        /// returned only on the exception path.
        /// </summary>
        public string InstanceName { get { try { return (string)wmiObj["InstanceName"]; } catch (System.Management.ManagementException) { return string.Empty; } } }
        /// <summary>
        /// All default filters in this class require this to be false, so a wrapper reporting true
        /// only comes from a caller-supplied filter.
        /// </summary>
        public bool DummyInstance { get { try { return (bool)wmiObj["DummyInstance"]; } catch (System.Management.ManagementException) { return false; } } }
        /// <summary>
        /// The key that GetExactlyOne, GetLatestOne and CheckInvariants filter on; the 0 fallback
        /// turns a failed read into a query for "Id = 0".
        /// </summary>
        public UInt64 Id { get { try { return (UInt64)wmiObj["Id"]; } catch (System.Management.ManagementException) { return 0; } } }
        public string PnpDeviceName { get { try { return (string)wmiObj["PnpDeviceName"]; } catch (System.Management.ManagementException) { return string.Empty; } } }
        public string Name { get { try { return (string)wmiObj["Name"]; } catch (System.Management.ManagementException) { return string.Empty; } } }
        public UInt32 BoardType { get { try { return (UInt32)wmiObj["BoardType"]; } catch (System.Management.ManagementException) { return 0; } } }
        public string Memo { get { try { return (string)wmiObj["Memo"]; } catch (System.Management.ManagementException) { return string.Empty; } } }
        /// <summary>
        /// The fallback is a new zero-length array on every failed read; CheckInvariants compares
        /// the lengths of these arrays before their bytes.
        /// </summary>
        public Byte[] CurrentMacAddress { get { try { return (Byte[])wmiObj["CurrentMacAddress"]; } catch (System.Management.ManagementException) { return new Byte[0]; } } }
        public Byte[] PermanentMacAddress { get { try { return (Byte[])wmiObj["PermanentMacAddress"]; } catch (System.Management.ManagementException) { return new Byte[0]; } } }
        public UInt32 FrameSize { get { try { return (UInt32)wmiObj["FrameSize"]; } catch (System.Management.ManagementException) { return 0; } } }
        public bool LinkUp { get { try { return (bool)wmiObj["LinkUp"]; } catch (System.Management.ManagementException) { return false; } } }
        /// <summary>
        /// Unboxes to the enum, which needs the boxed value to be a Byte; the fallback value 0 is
        /// also a valid reported value.
        /// </summary>
        public LinkDuplexEnum LinkDuplex { get { try { return (LinkDuplexEnum)wmiObj["LinkDuplex"]; } catch (System.Management.ManagementException) { return LinkDuplexEnum._HalfDuplex; } } }
        public UInt64 LinkCurrentSpeed { get { try { return (UInt64)wmiObj["LinkCurrentSpeed"]; } catch (System.Management.ManagementException) { return 0; } } }
        public UInt64 LinkMaximumSpeed { get { try { return (UInt64)wmiObj["LinkMaximumSpeed"]; } catch (System.Management.ManagementException) { return 0; } } }
        /// <summary>
        /// LinkTransitionCount and LinkLastTransitionTime are printed by ToString but never
        /// compared in CheckInvariants.
        /// </summary>
        public UInt64 LinkTransitionCount { get { try { return (UInt64)wmiObj["LinkTransitionCount"]; } catch (System.Management.ManagementException) { return 0; } } }
        public UInt64 LinkLastTransitionTime { get { try { return (UInt64)wmiObj["LinkLastTransitionTime"]; } catch (System.Management.ManagementException) { return 0; } } }
        public bool Promiscuous { get { try { return (bool)wmiObj["Promiscuous"]; } catch (System.Management.ManagementException) { return false; } } }
        /// <summary>
        /// FlowControl is compared in CheckInvariants, unlike LinkUp and the traffic counters.
        /// </summary>
        public FlowControlEnum FlowControl { get { try { return (FlowControlEnum)wmiObj["FlowControl"]; } catch (System.Management.ManagementException) { return FlowControlEnum._NoFlowControl; } } }
        public bool FlowControlAutoNegotiation { get { try { return (bool)wmiObj["FlowControlAutoNegotiation"]; } catch (System.Management.ManagementException) { return false; } } }
        public CurrentFlowControlEnum CurrentFlowControl { get { try { return (CurrentFlowControlEnum)wmiObj["CurrentFlowControl"]; } catch (System.Management.ManagementException) { return CurrentFlowControlEnum._NoFlowControl; } } }
        /// <summary>
        /// LastUpdate is printed by ToString but never compared in CheckInvariants, while
        /// LastCleared below is compared.
        /// </summary>
        public UInt64 LastUpdate { get { try { return (UInt64)wmiObj["LastUpdate"]; } catch (System.Management.ManagementException) { return 0; } } }
        public UInt64 LastCleared { get { try { return (UInt64)wmiObj["LastCleared"]; } catch (System.Management.ManagementException) { return 0; } } }
        /// <summary>
        /// This and the following traffic and error counters are UInt64 values that ToString
        /// prints; CheckInvariants never compares them.
        /// </summary>
        public UInt64 FramesTransmitted { get { try { return (UInt64)wmiObj["FramesTransmitted"]; } catch (System.Management.ManagementException) { return 0; } } }
        public UInt64 BytesTransmitted { get { try { return (UInt64)wmiObj["BytesTransmitted"]; } catch (System.Management.ManagementException) { return 0; } } }
        public UInt64 TransmitErrors { get { try { return (UInt64)wmiObj["TransmitErrors"]; } catch (System.Management.ManagementException) { return 0; } } }
        public UInt64 FramesReceived { get { try { return (UInt64)wmiObj["FramesReceived"]; } catch (System.Management.ManagementException) { return 0; } } }
        public UInt64 BytesReceived { get { try { return (UInt64)wmiObj["BytesReceived"]; } catch (System.Management.ManagementException) { return 0; } } }
        public UInt64 ReceiveErrors { get { try { return (UInt64)wmiObj["ReceiveErrors"]; } catch (System.Management.ManagementException) { return 0; } } }
        public UInt64 NoDescDropCount { get { try { return (UInt64)wmiObj["NoDescDropCount"]; } catch (System.Management.ManagementException) { return 0; } } }
        public UInt32 Rank { get { try { return (UInt32)wmiObj["Rank"]; } catch (System.Management.ManagementException) { return 0; } } }
        /// <summary>
        /// Unboxes to a uint-backed enum, so the WMI value must be boxed as UInt32; the fallback is
        /// _Uninitialized (0).
        /// </summary>
        public DeviceStateEnum DeviceState { get { try { return (DeviceStateEnum)wmiObj["DeviceState"]; } catch (System.Management.ManagementException) { return DeviceStateEnum._Uninitialized; } } }
        public bool Quiescent { get { try { return (bool)wmiObj["Quiescent"]; } catch (System.Management.ManagementException) { return false; } } }
        public bool RssSupported { get { try { return (bool)wmiObj["RssSupported"]; } catch (System.Management.ManagementException) { return false; } } }
        public UInt32 Moderation { get { try { return (UInt32)wmiObj["Moderation"]; } catch (System.Management.ManagementException) { return 0; } } }
        public bool AdaptiveModeration { get { try { return (bool)wmiObj["AdaptiveModeration"]; } catch (System.Management.ManagementException) { return false; } } }
        public bool TcpConnectionOffloadSupported { get { try { return (bool)wmiObj["TcpConnectionOffloadSupported"]; } catch (System.Management.ManagementException) { return false; } } }
        /// <summary>
        /// TimeNow is printed by ToString and never compared in CheckInvariants.
        /// </summary>
        public UInt64 TimeNow { get { try { return (UInt64)wmiObj["TimeNow"]; } catch (System.Management.ManagementException) { return 0; } } }
        public string DeviceInterfaceFilePath { get { try { return (string)wmiObj["DeviceInterfaceFilePath"]; } catch (System.Management.ManagementException) { return string.Empty; } } }
        public bool VmqSupported { get { try { return (bool)wmiObj["VmqSupported"]; } catch (System.Management.ManagementException) { return false; } } }
        /// <summary>
        /// A Byte property; unboxing needs a boxed Byte, and the fallback 0 matches a real reported
        /// 0.
        /// </summary>
        public Byte FirmwareProgress { get { try { return (Byte)wmiObj["FirmwareProgress"]; } catch (System.Management.ManagementException) { return 0; } } }
        public FirmwareStatusEnum FirmwareStatus { get { try { return (FirmwareStatusEnum)wmiObj["FirmwareStatus"]; } catch (System.Management.ManagementException) { return FirmwareStatusEnum._Initializing; } } }
        /// <summary>
        /// The fallback _Unknown (0) is also a valid reported value, so 0 alone doesn't show
        /// whether the read failed.
        /// </summary>
        public FirmwareVerifyResultEnum FirmwareVerifyResult { get { try { return (FirmwareVerifyResultEnum)wmiObj["FirmwareVerifyResult"]; } catch (System.Management.ManagementException) { return FirmwareVerifyResultEnum._Unknown; } } }
        public bool LedFlashSupported { get { try { return (bool)wmiObj["LedFlashSupported"]; } catch (System.Management.ManagementException) { return false; } } }
        public bool InUseBySystemSpecialFile { get { try { return (bool)wmiObj["InUseBySystemSpecialFile"]; } catch (System.Management.ManagementException) { return false; } } }
        public bool QuiescenceSupported { get { try { return (bool)wmiObj["QuiescenceSupported"]; } catch (System.Management.ManagementException) { return false; } } }
        public bool FirmwareUpdateSupported { get { try { return (bool)wmiObj["FirmwareUpdateSupported"]; } catch (System.Management.ManagementException) { return false; } } }
        public bool TeamingSupported { get { try { return (bool)wmiObj["TeamingSupported"]; } catch (System.Management.ManagementException) { return false; } } }
        public bool IPv6OffloadsSupported { get { try { return (bool)wmiObj["IPv6OffloadsSupported"]; } catch (System.Management.ManagementException) { return false; } } }
        public bool WakeOnSupported { get { try { return (bool)wmiObj["WakeOnSupported"]; } catch (System.Management.ManagementException) { return false; } } }
        /// <summary>
        /// The fallback casts 0 to the flags enum; with no member named for 0 it prints as "0" in
        /// ToString and in CheckInvariants messages.
        /// </summary>
        public LocalSpeedDuplexCapabilityEnum LocalSpeedDuplexCapability { get { try { return (LocalSpeedDuplexCapabilityEnum)wmiObj["LocalSpeedDuplexCapability"]; } catch (System.Management.ManagementException) { return (LocalSpeedDuplexCapabilityEnum)0; } } }
        public PartnerSpeedDuplexCapabilityEnum PartnerSpeedDuplexCapability { get { try { return (PartnerSpeedDuplexCapabilityEnum)wmiObj["PartnerSpeedDuplexCapability"]; } catch (System.Management.ManagementException) { return (PartnerSpeedDuplexCapabilityEnum)0; } } }
        /// <summary>
        /// McfwVersion is compared in CheckInvariants with String.Compare, so a null on one side
        /// and an empty string on the other counts as a mismatch.
        /// </summary>
        public string McfwVersion { get { try { return (string)wmiObj["McfwVersion"]; } catch (System.Management.ManagementException) { return string.Empty; } } }
        public McfwBootStatusEnum McfwBootStatus { get { try { return (McfwBootStatusEnum)wmiObj["McfwBootStatus"]; } catch (System.Management.ManagementException) { return McfwBootStatusEnum._Primary; } } }
        public UInt32 DefaultEventQueue { get { try { return (UInt32)wmiObj["DefaultEventQueue"]; } catch (System.Management.ManagementException) { return 0; } } }
        public UInt32 DefaultTargetCpu { get { try { return (UInt32)wmiObj["DefaultTargetCpu"]; } catch (System.Management.ManagementException) { return 0; } } }
        public UInt32 DefaultTransmitQueue { get { try { return (UInt32)wmiObj["DefaultTransmitQueue"]; } catch (System.Management.ManagementException) { return 0; } } }
        /// <summary>
        /// The value this getter reports can be changed through SetRssMode below, which invokes the
        /// WMI method EFX_Port_SetRssMode.
        /// </summary>
        public UInt32 RssMode { get { try { return (UInt32)wmiObj["RssMode"]; } catch (System.Management.ManagementException) { return 0; } } }
        /// <summary>
        /// Builds the input object with GetMethodParameters, fills Value and invokes the method;
        /// nothing is caught, so a failing invocation throws to the caller, and the provider's code
        /// is returned unchanged. Unlike the wrappers in the region below, the C# name has no
        /// EFX_Port_ prefix.
        /// </summary>
        public void SetRssMode(UInt32 val, out UInt32 CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Port_SetRssMode");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToUInt32(val);

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_SetRssMode", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// RssQueueCount, RssType and RssNumaNode are all compared in CheckInvariants.
        /// </summary>
        public UInt32 RssQueueCount { get { try { return (UInt32)wmiObj["RssQueueCount"]; } catch (System.Management.ManagementException) { return 0; } } }
        public UInt32 RssType { get { try { return (UInt32)wmiObj["RssType"]; } catch (System.Management.ManagementException) { return 0; } } }
        /// <summary>
        /// Unboxes to UInt16, so the WMI value must be boxed as exactly that type.
        /// </summary>
        public UInt16 RssNumaNode { get { try { return (UInt16)wmiObj["RssNumaNode"]; } catch (System.Management.ManagementException) { return 0; } } }
        public bool TurboModeSupported { get { try { return (bool)wmiObj["TurboModeSupported"]; } catch (System.Management.ManagementException) { return false; } } }
        public UInt32 ClockMultiplier { get { try { return (UInt32)wmiObj["ClockMultiplier"]; } catch (System.Management.ManagementException) { return 0; } } }
        public UInt16 PreferredNumaNode { get { try { return (UInt16)wmiObj["PreferredNumaNode"]; } catch (System.Management.ManagementException) { return 0; } } }
        /// <summary>
        /// A single byte; the fallback 0 also covers a failed read.
        /// </summary>
        public Byte ExternalPort { get { try { return (Byte)wmiObj["ExternalPort"]; } catch (System.Management.ManagementException) { return 0; } } }
        /// <summary>
        /// The last property compared in CheckInvariants and the last line printed by ToString.
        /// </summary>
        public UInt64 BoardId { get { try { return (UInt64)wmiObj["BoardId"]; } catch (System.Management.ManagementException) { return 0; } } }
        #endregion ManagedClassProperties

        #region MethodWrappers
        /// <summary>
        /// Sends Memo as given, with no length or null check, and returns the provider's
        /// CompletionCode; the Memo property is not compared in CheckInvariants, so a memo change
        /// never counts as a mismatch there.
        /// </summary>
        public void EFX_Port_SetMemo(string Memo, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_SetMemo");
            inParams["Memo"] = Memo;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_SetMemo", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Takes no input, so the invocation passes null parameters; neither Quiescent nor
        /// QuiescenceSupported is checked here before invoking.
        /// </summary>
        public void EFX_Port_Quiesce(out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_Quiesce", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Same shape as EFX_Port_Quiesce: null inputs, one CompletionCode out, and nothing is
        /// caught.
        /// </summary>
        public void EFX_Port_Awaken(out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_Awaken", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Sends Rank as given; the Rank property is one of the values CheckInvariants compares.
        /// </summary>
        public void EFX_Port_SetRank(UInt32 Rank, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_SetRank");
            inParams["Rank"] = Rank;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_SetRank", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Takes no input and invokes with null parameters; only CompletionCode comes back.
        /// </summary>
        public void EFX_Port_ClearStatistics(out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_ClearStatistics", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Sends the UInt32 Microseconds value as given, with no range check here; the Moderation
        /// property is what reports the configured value.
        /// </summary>
        public void EFX_Port_SetModeration(UInt32 Microseconds, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_SetModeration");
            inParams["Microseconds"] = Microseconds;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_SetModeration", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Sends the bool Enabled as given; AdaptiveModeration reports the stored setting.
        /// </summary>
        public void EFX_Port_SetAdaptiveModeration(bool Enabled, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_SetAdaptiveModeration");
            inParams["Enabled"] = Enabled;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_SetAdaptiveModeration", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// DeviceId and Address select the byte to read. Data and CompletionCode are both copied
        /// from the output whatever the code's value, so this method doesn't decide whether Data is
        /// meaningful.
        /// </summary>
        public void EFX_Port_I2C_Read(Byte DeviceId, Byte Address, out Byte Data, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_I2C_Read");
            inParams["DeviceId"] = DeviceId;
            inParams["Address"] = Address;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_I2C_Read", inParams, null);

            Data = (Byte)outParams["Data"];
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Sends DeviceId, Address and Data as three separate byte inputs and returns only
        /// CompletionCode.
        /// </summary>
        public void EFX_Port_I2C_Write(Byte DeviceId, Byte Address, Byte Data, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_I2C_Write");
            inParams["DeviceId"] = DeviceId;
            inParams["Address"] = Address;
            inParams["Data"] = Data;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_I2C_Write", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// The read is addressed by two byte values and a 16-bit Address; the 16-bit Data is copied
        /// from the output regardless of CompletionCode.
        /// </summary>
        public void EFX_Port_MDIO_Read(Byte PortAddress, Byte DeviceAddress, UInt16 Address, out UInt16 Data, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_MDIO_Read");
            inParams["PortAddress"] = PortAddress;
            inParams["DeviceAddress"] = DeviceAddress;
            inParams["Address"] = Address;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_MDIO_Read", inParams, null);

            Data = (UInt16)outParams["Data"];
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Same addressing as EFX_Port_MDIO_Read plus a 16-bit Data value to write.
        /// </summary>
        public void EFX_Port_MDIO_Write(Byte PortAddress, Byte DeviceAddress, UInt16 Address, UInt16 Data, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_MDIO_Write");
            inParams["PortAddress"] = PortAddress;
            inParams["DeviceAddress"] = DeviceAddress;
            inParams["Address"] = Address;
            inParams["Data"] = Data;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_MDIO_Write", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// DataLength and Data are sent as separate values and nothing here compares DataLength
        /// with Data.Length; DataLength is a UInt16, so one call can describe at most 65535 bytes
        /// at the given StagingAreaOffset.
        /// </summary>
        public void EFX_Port_Firmware_Staging_Write(UInt32 StagingAreaOffset, UInt16 DataLength, Byte[] Data, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_Firmware_Staging_Write");
            inParams["StagingAreaOffset"] = StagingAreaOffset;
            inParams["DataLength"] = DataLength;
            inParams["Data"] = Data;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_Firmware_Staging_Write", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// The returned Data array is taken as the provider sent it; its length is not checked
        /// against the DataLength requested.
        /// </summary>
        public void EFX_Port_Firmware_Staging_Read(UInt32 StagingAreaOffset, UInt16 DataLength, out Byte[] Data, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_Firmware_Staging_Read");
            inParams["StagingAreaOffset"] = StagingAreaOffset;
            inParams["DataLength"] = DataLength;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_Firmware_Staging_Read", inParams, null);

            Data = (Byte[])outParams["Data"];
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Takes no input and returns StagingAreaSize alongside CompletionCode, both unboxed as
        /// UInt32.
        /// </summary>
        public void EFX_Port_Firmware_Staging_Reset(out uint StagingAreaSize, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_Firmware_Staging_Reset", inParams, null);

            StagingAreaSize = (UInt32)outParams["StagingAreaSize"];
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Sends only a UInt32 length and returns only CompletionCode; no bytes travel with this
        /// call.
        /// </summary>
        public void EFX_Port_Firmware_Write(UInt32 DataLength, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_Firmware_Write");
            inParams["DataLength"] = DataLength;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_Firmware_Write", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Takes no input and returns a UInt32 DataLength plus CompletionCode.
        /// </summary>
        public void EFX_Port_Firmware_Phy_Read(out uint DataLength, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_Firmware_Phy_Read", inParams, null);

            DataLength = (UInt32)outParams["DataLength"];
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Same shape as EFX_Port_Firmware_Phy_Read: no input, DataLength and CompletionCode out.
        /// </summary>
        public void EFX_Port_Firmware_Boot_Read(out uint DataLength, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_Firmware_Boot_Read", inParams, null);

            DataLength = (UInt32)outParams["DataLength"];
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// TargetType is a plain UInt32; no enum in this class defines its values, and it is sent
        /// as given.
        /// </summary>
        public void EFX_Port_Firmware_Read(UInt32 TargetType, out uint DataLength, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_Firmware_Read");
            inParams["TargetType"] = TargetType;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_Firmware_Read", inParams, null);

            DataLength = (UInt32)outParams["DataLength"];
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Takes no input and invokes with null parameters; FirmwareUpdateSupported is not checked
        /// first.
        /// </summary>
        public void EFX_Port_Firmware_Boot_Erase(out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_Firmware_Boot_Erase", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Takes no input; FirmwareStatus is not read here, so the call is made whatever state the
        /// property reports.
        /// </summary>
        public void EFX_Port_Firmware_Abort(out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_Firmware_Abort", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Sends TargetType and returns three outputs; VersionString is cast from the output and
        /// may be null if the provider returns none.
        /// </summary>
        public void EFX_Port_Firmware_Version_Read(UInt32 TargetType, out uint TargetSubtype, out string VersionString, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_Firmware_Version_Read");
            inParams["TargetType"] = TargetType;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_Firmware_Version_Read", inParams, null);

            TargetSubtype = (UInt32)outParams["TargetSubtype"];
            VersionString = (string)outParams["VersionString"];
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Sends EnableFlashing as given; LedFlashSupported is not checked before invoking.
        /// </summary>
        public void EFX_Port_LedFlash(bool EnableFlashing, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_LedFlash");
            inParams["EnableFlashing"] = EnableFlashing;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_LedFlash", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Tag and Keyword together select the entry; Value is cast to string from the output and
        /// is copied regardless of CompletionCode.
        /// </summary>
        public void EFX_Port_ReadVpdKeyword(Byte Tag, UInt16 Keyword, out string Value, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_ReadVpdKeyword");
            inParams["Tag"] = Tag;
            inParams["Keyword"] = Keyword;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_ReadVpdKeyword", inParams, null);

            Value = (string)outParams["Value"];
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Sends Tag, Keyword and Value as given and returns only CompletionCode.
        /// </summary>
        public void EFX_Port_WriteVpdKeyword(Byte Tag, UInt16 Keyword, string Value, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_WriteVpdKeyword");
            inParams["Tag"] = Tag;
            inParams["Keyword"] = Keyword;
            inParams["Value"] = Value;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_WriteVpdKeyword", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        /// <summary>
        /// Same Tag and Keyword pair as the read and write calls, without a Value.
        /// </summary>
        public void EFX_Port_DeleteVpdKeyword(Byte Tag, UInt16 Keyword, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Add the input parameters.
            inParams = wmiObj.GetMethodParameters("EFX_Port_DeleteVpdKeyword");
            inParams["Tag"] = Tag;
            inParams["Keyword"] = Keyword;

            // Execute the method and obtain the return values.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Port_DeleteVpdKeyword", inParams, null);

            // Obtaining output parameters
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }
        #endregion MethodWrappers

		#region InvariantAPI
        /// <summary>
        ///     Compare the invariant properties of this object againt another from a set
        /// </summary>
        /// <param name="scope">the scope with which to perform the query</param>
        /// <param name="dict">the map of dynamic properties to skip for the check. The key is the case-sensitive name of the property, the value denotes whether to skip this property or not (true = skip / false = don't skip). The most derived dynamic property in the entire Dictionary<string,bool> hierarchy is where the check starts, so that overriding dynamic properties in higher level classes are not checked.</param>
        /// <param name="err">output the text describing the mismatches, if any</param>
        /// <returns>true if object exists in the entity set and the invariants match, false otherwise</returns>
        public bool CheckInvariants(System.Management.ManagementScope scope, Dictionary<string, bool> dict, out string err)
        {
            // Assigned first because an out parameter must be set on every return path, including
            // the early returns below.
            err = string.Empty;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Queries the same Id through GetCollection without a handler, so a query exception is
            // dropped and shows up only as a short or empty list.
            var list = EFX_Port.GetCollection(scope,
                "DummyInstance = false" +
                " AND " +
                "Id = " + Id.ToString()
                );
            // Any count but one fails; for example no result gives "Fail: cannot get a snapshot of
            // the object (got 0 objects from query)".
            if (list.Count != 1)
            {
                err = string.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", list.Count);
                return false;
            }
            // Every check below asks ContainsKey, so a caller-supplied dictionary controls
            // skipping through its keys and its own comparer; the empty map used for null skips
            // nothing.
            if (dict == null) dict = new Dictionary<string, bool>(); // use a blank map if passed in null

            // Each mismatch adds one line of this form; for this.Id 7 and a fresh value 8 the line
            // reads "Expected Id=7, got 8".
            if (!dict.ContainsKey("Id") && this.Id.CompareTo(list[0].Id) != 0) sb.AppendFormat("Expected Id={0}, got {1}" + Environment.NewLine, this.Id, list[0].Id);
            // String.Compare is case-sensitive and orders null before every string, so null
            // against an empty string is a mismatch whose message shows both sides blank.
            if (!dict.ContainsKey("PnpDeviceName") && String.Compare(this.PnpDeviceName, list[0].PnpDeviceName) != 0) sb.AppendFormat("Expected PnpDeviceName={0}, got {1}" + Environment.NewLine, this.PnpDeviceName, list[0].PnpDeviceName);
            if (!dict.ContainsKey("Name") && String.Compare(this.Name, list[0].Name) != 0) sb.AppendFormat("Expected Name={0}, got {1}" + Environment.NewLine, this.Name, list[0].Name);
            // Numeric CompareTo returns 0 only for equal values, so any difference in BoardType
            // appends a line.
            if (!dict.ContainsKey("BoardType") && this.BoardType.CompareTo(list[0].BoardType) != 0) sb.AppendFormat("Expected BoardType={0}, got {1}" + Environment.NewLine, this.BoardType, list[0].BoardType);
            // A length difference returns at once with only that message, dropping mismatches
            // already collected in sb.
            if (!dict.ContainsKey("CurrentMacAddress"))
            {
                if (list[0].CurrentMacAddress.Length != this.CurrentMacAddress.Length)
                {
                    err = string.Format("Array size error: CurrentMacAddress[{0}] != list[0].CurrentMacAddress[{1}]" + Environment.NewLine, this.CurrentMacAddress.Length, list[0].CurrentMacAddress.Length);
                    return false;
                }
                // Each differing byte index appends its own line, so two differing bytes produce
                // two identical messages.
                for (int i = 0; i < this.CurrentMacAddress.Length; ++i)
                {
                    if (this.CurrentMacAddress[i] != list[0].CurrentMacAddress[i])
                        sb.AppendFormat("Expected CurrentMacAddress={0}, got {1}" + Environment.NewLine, this.CurrentMacAddress, list[0].CurrentMacAddress);

                }
            }
            // CurrentMacAddress is checked first, so a length difference there returns before this
            // array is looked at.
            if (!dict.ContainsKey("PermanentMacAddress"))
            {
                if (list[0].PermanentMacAddress.Length != this.PermanentMacAddress.Length)
                {
                    err = string.Format("Array size error: PermanentMacAddress[{0}] != list[0].PermanentMacAddress[{1}]" + Environment.NewLine, this.PermanentMacAddress.Length, list[0].PermanentMacAddress.Length);
                    return false;
                }
                for (int i = 0; i < this.PermanentMacAddress.Length; ++i)
                {
                    if (this.PermanentMacAddress[i] != list[0].PermanentMacAddress[i])
                        sb.AppendFormat("Expected PermanentMacAddress={0}, got {1}" + Environment.NewLine, this.PermanentMacAddress, list[0].PermanentMacAddress);

                }
            }
            // The remaining scalar checks follow the same pattern: skip if the name is a key,
            // otherwise append a line when CompareTo or String.Compare is nonzero.
            if (!dict.ContainsKey("FrameSize") && this.FrameSize.CompareTo(list[0].FrameSize) != 0) sb.AppendFormat("Expected FrameSize={0}, got {1}" + Environment.NewLine, this.FrameSize, list[0].FrameSize);
            // Enum CompareTo compares underlying values, and the message prints member names, for
            // example "Expected LinkDuplex=_FullDuplex, got _HalfDuplex".
            if (!dict.ContainsKey("LinkDuplex") && this.LinkDuplex.CompareTo(list[0].LinkDuplex) != 0) sb.AppendFormat("Expected LinkDuplex={0}, got {1}" + Environment.NewLine, this.LinkDuplex, list[0].LinkDuplex);
            if (!dict.ContainsKey("LinkCurrentSpeed") && this.LinkCurrentSpeed.CompareTo(list[0].LinkCurrentSpeed) != 0) sb.AppendFormat("Expected LinkCurrentSpeed={0}, got {1}" + Environment.NewLine, this.LinkCurrentSpeed, list[0].LinkCurrentSpeed);
            if (!dict.ContainsKey("LinkMaximumSpeed") && this.LinkMaximumSpeed.CompareTo(list[0].LinkMaximumSpeed) != 0) sb.AppendFormat("Expected LinkMaximumSpeed={0}, got {1}" + Environment.NewLine, this.LinkMaximumSpeed, list[0].LinkMaximumSpeed);
            // Boolean CompareTo treats false as less than true; only a difference matters here.
            if (!dict.ContainsKey("Promiscuous") && this.Promiscuous.CompareTo(list[0].Promiscuous) != 0) sb.AppendFormat("Expected Promiscuous={0}, got {1}" + Environment.NewLine, this.Promiscuous, list[0].Promiscuous);
            if (!dict.ContainsKey("FlowControl") && this.FlowControl.CompareTo(list[0].FlowControl) != 0) sb.AppendFormat("Expected FlowControl={0}, got {1}" + Environment.NewLine, this.FlowControl, list[0].FlowControl);
            if (!dict.ContainsKey("FlowControlAutoNegotiation") && this.FlowControlAutoNegotiation.CompareTo(list[0].FlowControlAutoNegotiation) != 0) sb.AppendFormat("Expected FlowControlAutoNegotiation={0}, got {1}" + Environment.NewLine, this.FlowControlAutoNegotiation, list[0].FlowControlAutoNegotiation);
            if (!dict.ContainsKey("CurrentFlowControl") && this.CurrentFlowControl.CompareTo(list[0].CurrentFlowControl) != 0) sb.AppendFormat("Expected CurrentFlowControl={0}, got {1}" + Environment.NewLine, this.CurrentFlowControl, list[0].CurrentFlowControl);
            // LastCleared is compared, while LastUpdate, TimeNow, LinkUp, Memo, Active,
            // InstanceName, DummyInstance, the link transition fields and the traffic counters are
            // never compared.
            if (!dict.ContainsKey("LastCleared") && this.LastCleared.CompareTo(list[0].LastCleared) != 0) sb.AppendFormat("Expected LastCleared={0}, got {1}" + Environment.NewLine, this.LastCleared, list[0].LastCleared);
            if (!dict.ContainsKey("Rank") && this.Rank.CompareTo(list[0].Rank) != 0) sb.AppendFormat("Expected Rank={0}, got {1}" + Environment.NewLine, this.Rank, list[0].Rank);
            if (!dict.ContainsKey("DeviceState") && this.DeviceState.CompareTo(list[0].DeviceState) != 0) sb.AppendFormat("Expected DeviceState={0}, got {1}" + Environment.NewLine, this.DeviceState, list[0].DeviceState);
            if (!dict.ContainsKey("Quiescent") && this.Quiescent.CompareTo(list[0].Quiescent) != 0) sb.AppendFormat("Expected Quiescent={0}, got {1}" + Environment.NewLine, this.Quiescent, list[0].Quiescent);
            if (!dict.ContainsKey("RssSupported") && this.RssSupported.CompareTo(list[0].RssSupported) != 0) sb.AppendFormat("Expected RssSupported={0}, got {1}" + Environment.NewLine, this.RssSupported, list[0].RssSupported);
            if (!dict.ContainsKey("Moderation") && this.Moderation.CompareTo(list[0].Moderation) != 0) sb.AppendFormat("Expected Moderation={0}, got {1}" + Environment.NewLine, this.Moderation, list[0].Moderation);
            if (!dict.ContainsKey("AdaptiveModeration") && this.AdaptiveModeration.CompareTo(list[0].AdaptiveModeration) != 0) sb.AppendFormat("Expected AdaptiveModeration={0}, got {1}" + Environment.NewLine, this.AdaptiveModeration, list[0].AdaptiveModeration);
            if (!dict.ContainsKey("TcpConnectionOffloadSupported") && this.TcpConnectionOffloadSupported.CompareTo(list[0].TcpConnectionOffloadSupported) != 0) sb.AppendFormat("Expected TcpConnectionOffloadSupported={0}, got {1}" + Environment.NewLine, this.TcpConnectionOffloadSupported, list[0].TcpConnectionOffloadSupported);
            if (!dict.ContainsKey("DeviceInterfaceFilePath") && String.Compare(this.DeviceInterfaceFilePath, list[0].DeviceInterfaceFilePath) != 0) sb.AppendFormat("Expected DeviceInterfaceFilePath={0}, got {1}" + Environment.NewLine, this.DeviceInterfaceFilePath, list[0].DeviceInterfaceFilePath);
            if (!dict.ContainsKey("VmqSupported") && this.VmqSupported.CompareTo(list[0].VmqSupported) != 0) sb.AppendFormat("Expected VmqSupported={0}, got {1}" + Environment.NewLine, this.VmqSupported, list[0].VmqSupported);
            // FirmwareProgress and FirmwareStatus are compared like the other fields, so a change
            // between the two reads appends a line unless the caller lists them in dict.
            if (!dict.ContainsKey("FirmwareProgress") && this.FirmwareProgress.CompareTo(list[0].FirmwareProgress) != 0) sb.AppendFormat("Expected FirmwareProgress={0}, got {1}" + Environment.NewLine, this.FirmwareProgress, list[0].FirmwareProgress);
            if (!dict.ContainsKey("FirmwareStatus") && this.FirmwareStatus.CompareTo(list[0].FirmwareStatus) != 0) sb.AppendFormat("Expected FirmwareStatus={0}, got {1}" + Environment.NewLine, this.FirmwareStatus, list[0].FirmwareStatus);
            if (!dict.ContainsKey("FirmwareVerifyResult") && this.FirmwareVerifyResult.CompareTo(list[0].FirmwareVerifyResult) != 0) sb.AppendFormat("Expected FirmwareVerifyResult={0}, got {1}" + Environment.NewLine, this.FirmwareVerifyResult, list[0].FirmwareVerifyResult);
            if (!dict.ContainsKey("LedFlashSupported") && this.LedFlashSupported.CompareTo(list[0].LedFlashSupported) != 0) sb.AppendFormat("Expected LedFlashSupported={0}, got {1}" + Environment.NewLine, this.LedFlashSupported, list[0].LedFlashSupported);
            if (!dict.ContainsKey("InUseBySystemSpecialFile") && this.InUseBySystemSpecialFile.CompareTo(list[0].InUseBySystemSpecialFile) != 0) sb.AppendFormat("Expected InUseBySystemSpecialFile={0}, got {1}" + Environment.NewLine, this.InUseBySystemSpecialFile, list[0].InUseBySystemSpecialFile);
            if (!dict.ContainsKey("QuiescenceSupported") && this.QuiescenceSupported.CompareTo(list[0].QuiescenceSupported) != 0) sb.AppendFormat("Expected QuiescenceSupported={0}, got {1}" + Environment.NewLine, this.QuiescenceSupported, list[0].QuiescenceSupported);
            if (!dict.ContainsKey("FirmwareUpdateSupported") && this.FirmwareUpdateSupported.CompareTo(list[0].FirmwareUpdateSupported) != 0) sb.AppendFormat("Expected FirmwareUpdateSupported={0}, got {1}" + Environment.NewLine, this.FirmwareUpdateSupported, list[0].FirmwareUpdateSupported);
            if (!dict.ContainsKey("TeamingSupported") && this.TeamingSupported.CompareTo(list[0].TeamingSupported) != 0) sb.AppendFormat("Expected TeamingSupported={0}, got {1}" + Environment.NewLine, this.TeamingSupported, list[0].TeamingSupported);
            if (!dict.ContainsKey("IPv6OffloadsSupported") && this.IPv6OffloadsSupported.CompareTo(list[0].IPv6OffloadsSupported) != 0) sb.AppendFormat("Expected IPv6OffloadsSupported={0}, got {1}" + Environment.NewLine, this.IPv6OffloadsSupported, list[0].IPv6OffloadsSupported);
            if (!dict.ContainsKey("WakeOnSupported") && this.WakeOnSupported.CompareTo(list[0].WakeOnSupported) != 0) sb.AppendFormat("Expected WakeOnSupported={0}, got {1}" + Environment.NewLine, this.WakeOnSupported, list[0].WakeOnSupported);
            // The flags enums print as comma-separated names in the message, for example
            // "_1gbpsFullDuplex, _Pause".
            if (!dict.ContainsKey("LocalSpeedDuplexCapability") && this.LocalSpeedDuplexCapability.CompareTo(list[0].LocalSpeedDuplexCapability) != 0) sb.AppendFormat("Expected LocalSpeedDuplexCapability={0}, got {1}" + Environment.NewLine, this.LocalSpeedDuplexCapability, list[0].LocalSpeedDuplexCapability);
            if (!dict.ContainsKey("PartnerSpeedDuplexCapability") && this.PartnerSpeedDuplexCapability.CompareTo(list[0].PartnerSpeedDuplexCapability) != 0) sb.AppendFormat("Expected PartnerSpeedDuplexCapability={0}, got {1}" + Environment.NewLine, this.PartnerSpeedDuplexCapability, list[0].PartnerSpeedDuplexCapability);
            // Same string rule as PnpDeviceName: case-sensitive, and null differs from empty.
            if (!dict.ContainsKey("McfwVersion") && String.Compare(this.McfwVersion, list[0].McfwVersion) != 0) sb.AppendFormat("Expected McfwVersion={0}, got {1}" + Environment.NewLine, this.McfwVersion, list[0].McfwVersion);
            if (!dict.ContainsKey("McfwBootStatus") && this.McfwBootStatus.CompareTo(list[0].McfwBootStatus) != 0) sb.AppendFormat("Expected McfwBootStatus={0}, got {1}" + Environment.NewLine, this.McfwBootStatus, list[0].McfwBootStatus);
            if (!dict.ContainsKey("DefaultEventQueue") && this.DefaultEventQueue.CompareTo(list[0].DefaultEventQueue) != 0) sb.AppendFormat("Expected DefaultEventQueue={0}, got {1}" + Environment.NewLine, this.DefaultEventQueue, list[0].DefaultEventQueue);
            if (!dict.ContainsKey("DefaultTargetCpu") && this.DefaultTargetCpu.CompareTo(list[0].DefaultTargetCpu) != 0) sb.AppendFormat("Expected DefaultTargetCpu={0}, got {1}" + Environment.NewLine, this.DefaultTargetCpu, list[0].DefaultTargetCpu);
            if (!dict.ContainsKey("DefaultTransmitQueue") && this.DefaultTransmitQueue.CompareTo(list[0].DefaultTransmitQueue) != 0) sb.AppendFormat("Expected DefaultTransmitQueue={0}, got {1}" + Environment.NewLine, this.DefaultTransmitQueue, list[0].DefaultTransmitQueue);
            if (!dict.ContainsKey("RssMode") && this.RssMode.CompareTo(list[0].RssMode) != 0) sb.AppendFormat("Expected RssMode={0}, got {1}" + Environment.NewLine, this.RssMode, list[0].RssMode);
            if (!dict.ContainsKey("RssQueueCount") && this.RssQueueCount.CompareTo(list[0].RssQueueCount) != 0) sb.AppendFormat("Expected RssQueueCount={0}, got {1}" + Environment.NewLine, this.RssQueueCount, list[0].RssQueueCount);
            if (!dict.ContainsKey("RssType") && this.RssType.CompareTo(list[0].RssType) != 0) sb.AppendFormat("Expected RssType={0}, got {1}" + Environment.NewLine, this.RssType, list[0].RssType);
            if (!dict.ContainsKey("RssNumaNode") && this.RssNumaNode.CompareTo(list[0].RssNumaNode) != 0) sb.AppendFormat("Expected RssNumaNode={0}, got {1}" + Environment.NewLine, this.RssNumaNode, list[0].RssNumaNode);
            if (!dict.ContainsKey("TurboModeSupported") && this.TurboModeSupported.CompareTo(list[0].TurboModeSupported) != 0) sb.AppendFormat("Expected TurboModeSupported={0}, got {1}" + Environment.NewLine, this.TurboModeSupported, list[0].TurboModeSupported);
            if (!dict.ContainsKey("ClockMultiplier") && this.ClockMultiplier.CompareTo(list[0].ClockMultiplier) != 0) sb.AppendFormat("Expected ClockMultiplier={0}, got {1}" + Environment.NewLine, this.ClockMultiplier, list[0].ClockMultiplier);
            if (!dict.ContainsKey("PreferredNumaNode") && this.PreferredNumaNode.CompareTo(list[0].PreferredNumaNode) != 0) sb.AppendFormat("Expected PreferredNumaNode={0}, got {1}" + Environment.NewLine, this.PreferredNumaNode, list[0].PreferredNumaNode);
            if (!dict.ContainsKey("ExternalPort") && this.ExternalPort.CompareTo(list[0].ExternalPort) != 0) sb.AppendFormat("Expected ExternalPort={0}, got {1}" + Environment.NewLine, this.ExternalPort, list[0].ExternalPort);
            // BoardId is the last comparison; every mismatch before it stays collected in sb.
            if (!dict.ContainsKey("BoardId") && this.BoardId.CompareTo(list[0].BoardId) != 0) sb.AppendFormat("Expected BoardId={0}, got {1}" + Environment.NewLine, this.BoardId, list[0].BoardId);

            // err receives every collected line, and is an empty string when nothing differed.
            err = sb.ToString();
            // Each appended line carries text, so the result is true only when no mismatch line
            // was added.
            return (err.Trim().Length == 0);
        }
        #endregion InvariantAPI

        /// <summary>
        ///     printable string of the WMI object contents
        /// </summary>
        /// <returns>the string that upon printing displays the WMI object contents</returns>
        public override string ToString()
        {
            // Each AppendFormat below calls a getter, so every line triggers its own WMI property
            // read, and failed reads print their fallback values.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // The header is followed by one indented "name : value" line per property; Active and
            // InstanceName are not printed.
            sb.Append("EFX_Port:" + Environment.NewLine);
            sb.AppendFormat("  DummyInstance : {0}{1}", this.DummyInstance, Environment.NewLine);
            sb.AppendFormat("  Id : {0}{1}", this.Id, Environment.NewLine);
            sb.AppendFormat("  PnpDeviceName : {0}{1}", this.PnpDeviceName, Environment.NewLine);
            sb.AppendFormat("  Name : {0}{1}", this.Name, Environment.NewLine);
            sb.AppendFormat("  BoardType : {0}{1}", this.BoardType, Environment.NewLine);
            sb.AppendFormat("  Memo : {0}{1}", this.Memo, Environment.NewLine);
            // The two MAC address arrays go through the same {0} format as the other values.
            sb.AppendFormat("  CurrentMacAddress : {0}{1}", this.CurrentMacAddress, Environment.NewLine);
            sb.AppendFormat("  PermanentMacAddress : {0}{1}", this.PermanentMacAddress, Environment.NewLine);
            sb.AppendFormat("  FrameSize : {0}{1}", this.FrameSize, Environment.NewLine);
            sb.AppendFormat("  LinkUp : {0}{1}", this.LinkUp, Environment.NewLine);
            sb.AppendFormat("  LinkDuplex : {0}{1}", this.LinkDuplex, Environment.NewLine);
            sb.AppendFormat("  LinkCurrentSpeed : {0}{1}", this.LinkCurrentSpeed, Environment.NewLine);
            sb.AppendFormat("  LinkMaximumSpeed : {0}{1}", this.LinkMaximumSpeed, Environment.NewLine);
            sb.AppendFormat("  LinkTransitionCount : {0}{1}", this.LinkTransitionCount, Environment.NewLine);
            sb.AppendFormat("  LinkLastTransitionTime : {0}{1}", this.LinkLastTransitionTime, Environment.NewLine);
            sb.AppendFormat("  Promiscuous : {0}{1}", this.Promiscuous, Environment.NewLine);
            // Enum properties print their member names, or the plain number when a value matches
            // no member.
            sb.AppendFormat("  FlowControl : {0}{1}", this.FlowControl, Environment.NewLine);
            sb.AppendFormat("  FlowControlAutoNegotiation : {0}{1}", this.FlowControlAutoNegotiation, Environment.NewLine);
            sb.AppendFormat("  CurrentFlowControl : {0}{1}", this.CurrentFlowControl, Environment.NewLine);
            sb.AppendFormat("  LastUpdate : {0}{1}", this.LastUpdate, Environment.NewLine);
            sb.AppendFormat("  LastCleared : {0}{1}", this.LastCleared, Environment.NewLine);
            sb.AppendFormat("  FramesTransmitted : {0}{1}", this.FramesTransmitted, Environment.NewLine);
            sb.AppendFormat("  BytesTransmitted : {0}{1}", this.BytesTransmitted, Environment.NewLine);
            sb.AppendFormat("  TransmitErrors : {0}{1}", this.TransmitErrors, Environment.NewLine);
            sb.AppendFormat("  FramesReceived : {0}{1}", this.FramesReceived, Environment.NewLine);
            sb.AppendFormat("  BytesReceived : {0}{1}", this.BytesReceived, Environment.NewLine);
            sb.AppendFormat("  ReceiveErrors : {0}{1}", this.ReceiveErrors, Environment.NewLine);
            sb.AppendFormat("  NoDescDropCount : {0}{1}", this.NoDescDropCount, Environment.NewLine);
            sb.AppendFormat("  Rank : {0}{1}", this.Rank, Environment.NewLine);
            sb.AppendFormat("  DeviceState : {0}{1}", this.DeviceState, Environment.NewLine);
            sb.AppendFormat("  Quiescent : {0}{1}", this.Quiescent, Environment.NewLine);
            sb.AppendFormat("  RssSupported : {0}{1}", this.RssSupported, Environment.NewLine);
            sb.AppendFormat("  Moderation : {0}{1}", this.Moderation, Environment.NewLine);
            sb.AppendFormat("  AdaptiveModeration : {0}{1}", this.AdaptiveModeration, Environment.NewLine);
            sb.AppendFormat("  TcpConnectionOffloadSupported : {0}{1}", this.TcpConnectionOffloadSupported, Environment.NewLine);
            // TimeNow and LastUpdate are printed here, though CheckInvariants never compares them.
            sb.AppendFormat("  TimeNow : {0}{1}", this.TimeNow, Environment.NewLine);
            sb.AppendFormat("  DeviceInterfaceFilePath : {0}{1}", this.DeviceInterfaceFilePath, Environment.NewLine);
            sb.AppendFormat("  VmqSupported : {0}{1}", this.VmqSupported, Environment.NewLine);
            sb.AppendFormat("  FirmwareProgress : {0}{1}", this.FirmwareProgress, Environment.NewLine);
            sb.AppendFormat("  FirmwareStatus : {0}{1}", this.FirmwareStatus, Environment.NewLine);
            sb.AppendFormat("  FirmwareVerifyResult : {0}{1}", this.FirmwareVerifyResult, Environment.NewLine);
            sb.AppendFormat("  LedFlashSupported : {0}{1}", this.LedFlashSupported, Environment.NewLine);
            sb.AppendFormat("  InUseBySystemSpecialFile : {0}{1}", this.InUseBySystemSpecialFile, Environment.NewLine);
            sb.AppendFormat("  QuiescenceSupported : {0}{1}", this.QuiescenceSupported, Environment.NewLine);
            sb.AppendFormat("  FirmwareUpdateSupported : {0}{1}", this.FirmwareUpdateSupported, Environment.NewLine);
            sb.AppendFormat("  TeamingSupported : {0}{1}", this.TeamingSupported, Environment.NewLine);
            sb.AppendFormat("  IPv6OffloadsSupported : {0}{1}", this.IPv6OffloadsSupported, Environment.NewLine);
            sb.AppendFormat("  WakeOnSupported : {0}{1}", this.WakeOnSupported, Environment.NewLine);
            // Flags values print as comma-separated member names, or "0" when no bit is set.
            sb.AppendFormat("  LocalSpeedDuplexCapability : {0}{1}", this.LocalSpeedDuplexCapability, Environment.NewLine);
            sb.AppendFormat("  PartnerSpeedDuplexCapability : {0}{1}", this.PartnerSpeedDuplexCapability, Environment.NewLine);
            sb.AppendFormat("  McfwVersion : {0}{1}", this.McfwVersion, Environment.NewLine);
            sb.AppendFormat("  McfwBootStatus : {0}{1}", this.McfwBootStatus, Environment.NewLine);
            sb.AppendFormat("  DefaultEventQueue : {0}{1}", this.DefaultEventQueue, Environment.NewLine);
            sb.AppendFormat("  DefaultTargetCpu : {0}{1}", this.DefaultTargetCpu, Environment.NewLine);
            sb.AppendFormat("  DefaultTransmitQueue : {0}{1}", this.DefaultTransmitQueue, Environment.NewLine);
            sb.AppendFormat("  RssMode : {0}{1}", this.RssMode, Environment.NewLine);
            sb.AppendFormat("  RssQueueCount : {0}{1}", this.RssQueueCount, Environment.NewLine);
            sb.AppendFormat("  RssType : {0}{1}", this.RssType, Environment.NewLine);
            sb.AppendFormat("  RssNumaNode : {0}{1}", this.RssNumaNode, Environment.NewLine);
            sb.AppendFormat("  TurboModeSupported : {0}{1}", this.TurboModeSupported, Environment.NewLine);
            sb.AppendFormat("  ClockMultiplier : {0}{1}", this.ClockMultiplier, Environment.NewLine);
            sb.AppendFormat("  PreferredNumaNode : {0}{1}", this.PreferredNumaNode, Environment.NewLine);
            sb.AppendFormat("  ExternalPort : {0}{1}", this.ExternalPort, Environment.NewLine);
            sb.AppendFormat("  BoardId : {0}{1}", this.BoardId, Environment.NewLine);

            // Each line ends with Environment.NewLine, so the returned text ends with a line
            // break.
            return sb.ToString();
        }
    }
}
