/*
 * Wraps one EFX_PortGroup WMI instance, held in wmiObj, and exposes its properties, its provider
 * methods and a consistency check. The static GetCollection, GetArrayList and GetExactlyOne build
 * a WQL WHERE clause, pass it to QueryWMI and wrap each returned ManagementObject. GetLatestOne
 * does the same, using this wrapper's own GroupType and Id as the key. Every property getter reads
 * wmiObj when it is called and turns a ManagementException into a fixed fallback value, while each
 * invoker calls one provider method and hands back its CompletionCode. CheckInvariants queries a
 * second copy by the same key and lists the properties that differ. The object must be set through
 * SetWmiObject, which both constructors do, before any getter or invoker runs.
 */
using System;
using System.IO;
using System.Text;
using System.Management;
using System.Collections;
using System.Collections.Generic;

namespace Velnedor.WMI.EFX
{
	/// <summary>
	/// EFX PortGroup
	/// </summary>
	public class EFX_PortGroup : EFX
	{
		#region Class ENUMs

		/// <summary>
		/// Every enum here is byte-based and has implicit values in declaration order, so the first
		/// member is 0 and each next one adds 1. The getters cast the boxed provider value straight
		/// to these types, so reordering or inserting members changes which name a stored number
		/// maps to.
		/// </summary>
		public enum CurrentAggregationModeEnum : byte
		{
			/// <summary>
			/// CurrentAggregationMode also returns this member when its read throws, so a failed
			/// read and a real value of 0 both show as _Automatic.
			/// </summary>
			_Automatic, // 0
			_FavorFaultTolerance, // 1
			_FavorBandwidth, // 2
			_FavorKeyPort // 3
		}
		/// <summary>
		/// Has the same members and values as RequestedDistributionAlgorithmEnum, but the two are
		/// distinct types, so comparing a requested value with a current one needs a cast through
		/// the underlying byte.
		/// </summary>
		public enum CurrentDistributionAlgorithmEnum : byte
		{
			_Automatic, // 0
			_OneActivePort, // 1
			_Layer2Hash, // 2
			_Layer3Hash, // 3
			_Layer4Hash // 4
		}
		/// <summary>
		/// The FlowControl getter casts to this type, and a failed read gives _NoFlowControl, which
		/// is also the real value 0.
		/// </summary>
		public enum FlowControlEnum : byte
		{
			_NoFlowControl, // 0
			_RespondOnly, // 1
			_GenerateOnly, // 2
			_GenerateAndRespond // 3
		}
		/// <summary>
		/// The lookups cast this to byte and write it as a number into every key filter, so the
		/// provider sees 0..4 and never member names. For example, _DynamicLinkAggregation appears
		/// in a filter as "GroupType = 3".
		/// </summary>
		public enum GroupTypeEnum : byte
		{
			_Direct, // 0
			_VlanGroup, // 1
			_FaultTolerantGroup, // 2
			_DynamicLinkAggregation, // 3
			_StaticLinkAggregation // 4
		}
		/// <summary>
		/// Only two values are named here. Any other byte from the provider still casts without
		/// error and prints as its number.
		/// </summary>
		public enum LinkDuplexEnum : byte
		{
			_HalfDuplex, // 0
			_FullDuplex // 1
		}
		/// <summary>
		/// SetRequestedAggregationMode takes a raw byte rather than this type, so a caller passes a
		/// cast member; for example, (byte)_FavorBandwidth sends 2.
		/// </summary>
		public enum RequestedAggregationModeEnum : byte
		{
			_Automatic, // 0
			_FavorFaultTolerance, // 1
			_FavorBandwidth, // 2
			_FavorKeyPort // 3
		}
		/// <summary>
		/// SetDistributionAlgorithm also takes a byte; for example, (byte)_Layer3Hash sends 3 to
		/// the provider.
		/// </summary>
		public enum RequestedDistributionAlgorithmEnum : byte
		{
			_Automatic, // 0
			_OneActivePort, // 1
			_Layer2Hash, // 2
			_Layer3Hash, // 3
			_Layer4Hash // 4
		}
		public enum StatusEnum : byte
		{
			_Failed, // 0
			_Critical, // 1
			_Degraded, // 2
			_FullyOperational // 3
		}

		#endregion

		#region Class Constructor, Converter, and Methods
		
		/// <summary>
		/// Upper lengths for Name and Memo. SetName and SetMemo in this class pass their argument
		/// through without checking it against these.
		/// </summary>
		public const int Name_MaxLength = 128;
		public const int Memo_MaxLength = 256;

		// Constructor
		public EFX_PortGroup(ManagementObject mo)
		{
			// Delegates to SetWmiObject, so a null mo throws ArgumentNullException before the
			// wrapper can be used. With no explicit base call, the base class's parameterless
			// constructor runs first.
			SetWmiObject(mo);
		}

		/// <summary>
		/// The handler goes only to the base constructor, and nothing else in this class reads it.
		/// The wrappers that GetCollection, GetArrayList, GetExactlyOne and GetLatestOne build use
		/// the one-argument constructor, so they never receive a handler.
		/// </summary>
		public EFX_PortGroup(ManagementObject mo, PropertyAccessHandler handler) : base(handler)
		{
			SetWmiObject(mo);
		}

		// Class-specific Methods
		public void SetWmiObject(ManagementObject mo)
		{
			// Rejecting null here lets the getters and invokers, which use wmiObj without their
			// own null checks, rely on it being set once construction has succeeded.
			if (mo == null) {
				throw new ArgumentNullException("mo");
			}
			
			// Calling this again on an existing wrapper redirects every later getter, invoker,
			// ToString and CheckInvariants call to the new object, because this class keeps no
			// other per-instance state.
			this.wmiObj = mo;
		}
		
		#endregion

		#region Class Get Collection Methods

		/// <summary>
		/// Returns the wrappers built so far if the query or enumeration throws, so a failure
		/// part-way yields a partial list rather than an exception. The handler is only told when
		/// one is supplied.
		/// </summary>
		public static PortGroupList GetCollection(ManagementScope scope, string filter, QueryExceptionHandler exHandler)
		{
			// The list is created before the try, so the catch can return whatever was added
			// before a failure. A failure before the first add returns an empty list, never null.
			PortGroupList coll = new PortGroupList();

			try {
				// A null filter becomes "DummyInstance = false" so placeholder instances are left
				// out. A caller-supplied filter is used as given and must add that clause itself
				// if dummies are unwanted.
				if (filter == null) {
					filter = "DummyInstance = false";
				}

				// Only the WHERE clause is passed here, with the class name separate; this matches
				// the "SELECT * FROM EFX_PortGroup WHERE" text that the error path rebuilds for
				// the handler.
				ManagementObjectCollection moCollection = QueryWMI(scope, "EFX_PortGroup", filter, exHandler);
				
				// A null result from QueryWMI is treated as no matches, giving an empty list
				// rather than an exception.
				if (moCollection != null) {
					foreach (ManagementObject mo in moCollection) {
						coll.Add(new EFX_PortGroup(mo));
					}
				}

				return coll;
			}
			catch (Exception ex) {
				if (exHandler != null) {
					// The reported query text uses filter after the null substitution, so a call
					// with no filter reports "SELECT * FROM EFX_PortGroup WHERE DummyInstance =
					// false".
					DoException(exHandler, ex, "SELECT * FROM EFX_PortGroup WHERE " + filter, "from {0}", scope.Path.Path);
				}
				return coll;
			}
		}
		/// <summary>
		/// Passes a null handler, so any exception is swallowed silently and the caller sees only
		/// an empty or partial list.
		/// </summary>
		public static PortGroupList GetCollection(ManagementScope scope, string filter)
		{
			return GetCollection(scope, filter, null);
		}
		/// <summary>
		/// Same query as GetCollection but returns an untyped ArrayList and has no catch, so any
		/// query or enumeration exception reaches the caller.
		/// </summary>
		public static ArrayList GetArrayList(ManagementScope scope, string filter)
		{
			// The elements come back typed as object, so callers must cast each one to
			// EFX_PortGroup.
			ArrayList coll = new ArrayList();

			if (filter == null) {
				filter = "DummyInstance = false";
			}

			// The handler argument is null, and this method has no try, so the caller must catch
			// query failures itself.
			ManagementObjectCollection moCollection = QueryWMI(scope, "EFX_PortGroup", filter, null);
			
			if (moCollection != null) {
				foreach (ManagementObject mo in moCollection) {
					coll.Add(new EFX_PortGroup(mo));
				}
			}

			return coll;
		}
		/// <summary>
		/// Both filter and handler are null, so this returns only non-dummy instances and hides any
		/// query failure behind an empty or partial list.
		/// </summary>
		public static PortGroupList GetCollection(ManagementScope scope)
		{
			return (GetCollection(scope, null));
		}
		// Get a one-off, expect an exact result
		public static EFX_PortGroup GetExactlyOne(ManagementScope scope, GroupTypeEnum GroupType, ulong Id, QueryExceptionHandler exHandler)
		{
			// The query runs before the try block, so an exception thrown while querying is not
			// routed through the catch below.
			ManagementObjectCollection moCollection = QueryWMI(scope, "EFX_PortGroup", "DummyInstance = false AND GroupType = " + (byte)GroupType + " AND Id = " + Id, exHandler);

			// For example, GroupType _FaultTolerantGroup with Id 7 gives the filter "DummyInstance
			// = false AND GroupType = 2 AND Id = 7". The same text is rebuilt for each handler
			// message below.
			try {
				if (moCollection == null)
				{
					// A null collection reports "No records returned" to the handler and returns
					// null. The other failure paths also return null, so the return value alone
					// does not tell the cases apart.
					if (exHandler != null) exHandler(new Exception("No records returned"), "SELECT * FROM EFX_PortGroup WHERE DummyInstance = false AND GroupType = " + (byte)GroupType + " AND Id = " + Id);
					return null ;
				} 
				else if (moCollection.Count != 1)
				{
					// Zero matches and several matches are treated alike: both return null, and
					// the handler message carries the count, such as "3 records returned".
					if (exHandler != null) exHandler(new Exception(string.Format("{0} records returned", moCollection.Count)), "SELECT * FROM EFX_PortGroup WHERE DummyInstance = false AND GroupType = " + (byte)GroupType + " AND Id = " + Id);
					return null ;
				} 
				else {
					// Count is exactly 1 here, so the loop body runs once and returns the only
					// instance.
					foreach (ManagementObject mo in moCollection) {
						return new EFX_PortGroup(mo);
					}
				}

				// Reached only if the collection reports a count of 1 but enumerates nothing.
				return null ;
			}
			catch (Exception ex) {
				if (exHandler != null) {
					// Exceptions raised while counting or enumerating the collection land here,
					// and the handler receives them through DoException, with the scope path
					// passed as an extra piece of text.
					DoException(exHandler, ex, "SELECT * FROM EFX_PortGroup WHERE DummyInstance = false AND GroupType = " + (byte)GroupType + " AND Id = " + Id, " from " + scope.Path.Path);
				}
				return null ;
			}
		}
		
		// Get the latest version of this object
		public EFX_PortGroup GetLatestOne(ManagementScope scope, QueryExceptionHandler exHandler)
		{
			// GroupType and Id are read through the property getters. If either read fails, the
			// query uses the fallback values (_Direct and 0) instead.
			ManagementObjectCollection moCollection = QueryWMI(scope, "EFX_PortGroup", "DummyInstance = false AND GroupType = " + (byte)GroupType + " AND Id = " + Id, exHandler);

			// Runs on an existing wrapper but leaves it unchanged. The result is a separate, new
			// wrapper for the same key, or null, so callers must switch to the returned object.
			try {
				if (moCollection == null)
				{
					if (exHandler != null) exHandler(new Exception("No records returned"), "SELECT * FROM EFX_PortGroup WHERE DummyInstance = false AND GroupType = " + (byte)GroupType + " AND Id = " + Id);
					return null ;
				} 
				else if (moCollection.Count != 1)
				{
					// Uses the same rules as GetExactlyOne: no collection, or any count other than
					// 1, reports to the handler when one is given and returns null.
					if (exHandler != null) exHandler(new Exception(string.Format("{0} records returned", moCollection.Count)), "SELECT * FROM EFX_PortGroup WHERE DummyInstance = false AND GroupType = " + (byte)GroupType + " AND Id = " + Id);
					return null ;
				} 
				else {
					foreach (ManagementObject mo in moCollection) {
						// Only one element can reach this loop, so it returns on its first pass.
						return new EFX_PortGroup(mo);
					}
				}

				return null ;
			}
			catch (Exception ex) {
				if (exHandler != null) {
					DoException(exHandler, ex, "SELECT * FROM EFX_PortGroup WHERE DummyInstance = false AND GroupType = " + (byte)GroupType + " AND Id = " + Id, " from " + scope.Path.Path);
				}
				return null ;
			}
		}

		#endregion

		#region Class Properties
		
		/// <summary>
		/// Each getter catches only ManagementException. If the property exists but holds null,
		/// unboxing to bool throws NullReferenceException, and a value boxed as another type throws
		/// InvalidCastException; both reach the caller.
		/// </summary>
		public bool Active  // (Read-only)
		{
			get { 
				try {
					return ( (bool)wmiObj["Active"] );
				}
				catch (ManagementException) { 
					return false; 
				}
			}
		}
		public string InstanceName  // (Read-only)
		{
			get { 
				try {
					// Only a ManagementException yields string.Empty. A property that is present
					// but null is returned as null, so callers cannot assume the string is
					// non-null.
					return ( (string)wmiObj["InstanceName"] );
				}
				catch (ManagementException) { 
					return string.Empty; 
				}
			}
		}
		public bool DummyInstance  // (Read-only)
		{
			get { 
				try {
					// A failed read returns false, which is the value that GetCollection's default
					// filter selects, so a wrapper whose read fails looks like a real, non-dummy
					// instance.
					return ( (bool)wmiObj["DummyInstance"] );
				}
				catch (ManagementException) { 
					return false; 
				}
			}
		}
		/// <summary>
		/// Casting the boxed value straight to a byte-based enum only unboxes if WMI returned it
		/// boxed as a byte. Values outside 0..4 still cast, but match no named member.
		/// </summary>
		public GroupTypeEnum GroupType  // (Read-only)
		{
			get { 
				try {
					return (GroupTypeEnum)wmiObj["GroupType"];
				}
				catch (ManagementException) { 
					return GroupTypeEnum._Direct;
				}
			}
		}
		/// <summary>
		/// Together with GroupType, this is the key used by every lookup in this class.
		/// </summary>
		public ulong Id  // (Read-only)
		{
			get { 
				try {
					// The unboxing cast needs the value boxed exactly as UInt64. A failed read
					// returns 0, and GetLatestOne and CheckInvariants then send "Id = 0" in their
					// filters.
					return ( (ulong)wmiObj["Id"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public string Name  // (Read-only)
		{
			get { 
				try {
					// Follows the same null rule as InstanceName. CheckInvariants compares it with
					// string.Compare, which treats two nulls as equal and a null as different from
					// an empty string.
					return ( (string)wmiObj["Name"] );
				}
				catch (ManagementException) { 
					return string.Empty; 
				}
			}
		}
		public string Memo  // (Read-only)
		{
			get { 
				try {
					return ( (string)wmiObj["Memo"] );
				}
				catch (ManagementException) { 
					return string.Empty; 
				}
			}
		}
		public byte[] CurrentMacAddress  // (Read-only)
		{
			get { 
				try {
					// A null property value comes back as null rather than as the empty array,
					// because only ManagementException is caught.
					return ( (byte[])wmiObj["CurrentMacAddress"] );
				}
				catch (ManagementException) { 
					return new byte[0]; 
				}
			}
		}
		public byte[] PermanentMacAddress  // (Read-only)
		{
			get { 
				try {
					return ( (byte[])wmiObj["PermanentMacAddress"] );
				}
				catch (ManagementException) { 
					return new byte[0]; 
				}
			}
		}
		public bool RssSupported  // (Read-only)
		{
			get { 
				try {
					return ( (bool)wmiObj["RssSupported"] );
				}
				catch (ManagementException) { 
					return false; 
				}
			}
		}
		public uint MinPortIds  // (Read-only)
		{
			get { 
				try {
					// Read independently of PortIds. Nothing in this class ties MinPortIds,
					// MaxPortIds or NumPortIds to the array's length, and CheckInvariants checks
					// each one on its own.
					return ( (uint)wmiObj["MinPortIds"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public uint MaxPortIds  // (Read-only)
		{
			get { 
				try {
					return ( (uint)wmiObj["MaxPortIds"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public uint NumPortIds  // (Read-only)
		{
			get { 
				try {
					// A failed read gives 0 here, while PortIds may still return its real array,
					// so NumPortIds and PortIds.Length can disagree.
					return ( (uint)wmiObj["NumPortIds"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong[] PortIds  // (Read-only)
		{
			get { 
				try {
					// Returns the provider's array as it is. A failed read gives a new zero-length
					// array, so an empty result can mean either no ports or a failed read.
					return ( (ulong[])wmiObj["PortIds"] );
				}
				catch (ManagementException) { 
					return new ulong[0]; 
				}
			}
		}
		public uint NumActivePortIds  // (Read-only)
		{
			get { 
				try {
					return ( (uint)wmiObj["NumActivePortIds"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong[] ActivePortIds  // (Read-only)
		{
			get { 
				try {
					// Follows the same read rules as PortIds. CheckInvariants compares it element
					// by element, in stored order.
					return ( (ulong[])wmiObj["ActivePortIds"] );
				}
				catch (ManagementException) { 
					return new ulong[0]; 
				}
			}
		}
		public uint NumStandbyPortIds  // (Read-only)
		{
			get { 
				try {
					return ( (uint)wmiObj["NumStandbyPortIds"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong[] StandbyPortIds  // (Read-only)
		{
			get { 
				try {
					// Follows the same read rules as PortIds and ActivePortIds.
					return ( (ulong[])wmiObj["StandbyPortIds"] );
				}
				catch (ManagementException) { 
					return new ulong[0]; 
				}
			}
		}
		public ulong KeyPortId  // (Read-only)
		{
			get { 
				try {
					// A failed read returns 0, which cannot be told apart from a port whose id is
					// 0.
					return ( (ulong)wmiObj["KeyPortId"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public uint MinNetworkAdapterIds  // (Read-only)
		{
			get { 
				try {
					// Like the port counts, this is read separately from NetworkAdapterIds and is
					// not checked against that array's length.
					return ( (uint)wmiObj["MinNetworkAdapterIds"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public uint MaxNetworkAdapterIds  // (Read-only)
		{
			get { 
				try {
					return ( (uint)wmiObj["MaxNetworkAdapterIds"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public uint NumNetworkAdapterIds  // (Read-only)
		{
			get { 
				try {
					return ( (uint)wmiObj["NumNetworkAdapterIds"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong[] NetworkAdapterIds  // (Read-only)
		{
			get { 
				try {
					return ( (ulong[])wmiObj["NetworkAdapterIds"] );
				}
				catch (ManagementException) { 
					return new ulong[0]; 
				}
			}
		}
		public ulong[] NetworkAdapterRateLimits  // (Read-only)
		{
			get { 
				try {
					// SetNetworkAdapterRateLimits sends an array of this same element type. This
					// getter returns whatever the wrapped object currently reports.
					return ( (ulong[])wmiObj["NetworkAdapterRateLimits"] );
				}
				catch (ManagementException) { 
					return new ulong[0]; 
				}
			}
		}
		/// <summary>
		/// A property read failure reports _Failed, the most severe member, rather than a healthy
		/// state.
		/// </summary>
		public StatusEnum Status  // (Read-only)
		{
			get { 
				try {
					return (StatusEnum)wmiObj["Status"];
				}
				catch (ManagementException) { 
					return StatusEnum._Failed;
				}
			}
		}
		public bool LinkUp  // (Read-only)
		{
			get { 
				try {
					// A failed read returns false, the same value as a link that is down.
					return ( (bool)wmiObj["LinkUp"] );
				}
				catch (ManagementException) { 
					return false; 
				}
			}
		}
		public LinkDuplexEnum LinkDuplex  // (Read-only)
		{
			get { 
				try {
					// A failed read reports _HalfDuplex, the 0 value, so it looks like a real
					// half-duplex link.
					return (LinkDuplexEnum)wmiObj["LinkDuplex"];
				}
				catch (ManagementException) { 
					return LinkDuplexEnum._HalfDuplex;
				}
			}
		}
		public ulong LinkCurrentSpeed  // (Read-only)
		{
			get { 
				try {
					return ( (ulong)wmiObj["LinkCurrentSpeed"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong LinkMaximumSpeed  // (Read-only)
		{
			get { 
				try {
					return ( (ulong)wmiObj["LinkMaximumSpeed"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong LinkTransitionCount  // (Read-only)
		{
			get { 
				try {
					return ( (ulong)wmiObj["LinkTransitionCount"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong LinkLastTransitionTime  // (Read-only)
		{
			get { 
				try {
					return ( (ulong)wmiObj["LinkLastTransitionTime"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong LastUpdate  // (Read-only)
		{
			get { 
				try {
					// Read here but never compared by CheckInvariants, so a change between the
					// snapshot and the check does not fail it. ToString still prints it.
					return ( (ulong)wmiObj["LastUpdate"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong LastCleared  // (Read-only)
		{
			get { 
				try {
					// Unlike the traffic counters that follow, this value is compared by
					// CheckInvariants.
					return ( (ulong)wmiObj["LastCleared"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong FramesTransmitted  // (Read-only)
		{
			get { 
				try {
					// This counter and the others down to NoDescDropCount are not compared by
					// CheckInvariants. A failed read returns 0, the same as a zero count.
					return ( (ulong)wmiObj["FramesTransmitted"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong BytesTransmitted  // (Read-only)
		{
			get { 
				try {
					return ( (ulong)wmiObj["BytesTransmitted"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong TransmitErrors  // (Read-only)
		{
			get { 
				try {
					return ( (ulong)wmiObj["TransmitErrors"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong FramesReceived  // (Read-only)
		{
			get { 
				try {
					return ( (ulong)wmiObj["FramesReceived"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong BytesReceived  // (Read-only)
		{
			get { 
				try {
					return ( (ulong)wmiObj["BytesReceived"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong ReceiveErrors  // (Read-only)
		{
			get { 
				try {
					return ( (ulong)wmiObj["ReceiveErrors"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public ulong NoDescDropCount  // (Read-only)
		{
			get { 
				try {
					return ( (ulong)wmiObj["NoDescDropCount"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}
		public FlowControlEnum FlowControl  // (Read-only)
		{
			get { 
				try {
					// The fallback, _NoFlowControl, is also the real value 0, so a failed read
					// cannot be told apart from flow control being off.
					return (FlowControlEnum)wmiObj["FlowControl"];
				}
				catch (ManagementException) { 
					return FlowControlEnum._NoFlowControl;
				}
			}
		}
		public bool FlowControlAutoNegotiation  // (Read-only)
		{
			get { 
				try {
					return ( (bool)wmiObj["FlowControlAutoNegotiation"] );
				}
				catch (ManagementException) { 
					return false; 
				}
			}
		}
		public bool TcpConnectionOffloadSupported  // (Read-only)
		{
			get { 
				try {
					return ( (bool)wmiObj["TcpConnectionOffloadSupported"] );
				}
				catch (ManagementException) { 
					return false; 
				}
			}
		}
		public bool VmqSupported  // (Read-only)
		{
			get { 
				try {
					return ( (bool)wmiObj["VmqSupported"] );
				}
				catch (ManagementException) { 
					return false; 
				}
			}
		}
		public RequestedAggregationModeEnum RequestedAggregationMode  // (Read-only)
		{
			get { 
				try {
					// A failed read returns _Automatic, the real value 0, so a failure and an
					// automatic setting look the same. The same holds for the other three mode and
					// algorithm getters.
					return (RequestedAggregationModeEnum)wmiObj["RequestedAggregationMode"];
				}
				catch (ManagementException) { 
					return RequestedAggregationModeEnum._Automatic;
				}
			}
		}
		public CurrentAggregationModeEnum CurrentAggregationMode  // (Read-only)
		{
			get { 
				try {
					return (CurrentAggregationModeEnum)wmiObj["CurrentAggregationMode"];
				}
				catch (ManagementException) { 
					return CurrentAggregationModeEnum._Automatic;
				}
			}
		}
		public RequestedDistributionAlgorithmEnum RequestedDistributionAlgorithm  // (Read-only)
		{
			get { 
				try {
					return (RequestedDistributionAlgorithmEnum)wmiObj["RequestedDistributionAlgorithm"];
				}
				catch (ManagementException) { 
					return RequestedDistributionAlgorithmEnum._Automatic;
				}
			}
		}
		public CurrentDistributionAlgorithmEnum CurrentDistributionAlgorithm  // (Read-only)
		{
			get { 
				try {
					return (CurrentDistributionAlgorithmEnum)wmiObj["CurrentDistributionAlgorithm"];
				}
				catch (ManagementException) { 
					return CurrentDistributionAlgorithmEnum._Automatic;
				}
			}
		}
		public bool IPv6OffloadsSupported  // (Read-only)
		{
			get { 
				try {
					return ( (bool)wmiObj["IPv6OffloadsSupported"] );
				}
				catch (ManagementException) { 
					return false; 
				}
			}
		}
		public bool WakeOnSupported  // (Read-only)
		{
			get { 
				try {
					return ( (bool)wmiObj["WakeOnSupported"] );
				}
				catch (ManagementException) { 
					return false; 
				}
			}
		}
		public ulong TimeNow  // (Read-only)
		{
			get { 
				try {
					// Never compared by CheckInvariants. ToString prints it last.
					return ( (ulong)wmiObj["TimeNow"] );
				}
				catch (ManagementException) { 
					return 0; 
				}
			}
		}

		#endregion

		#region Class Method Invokers
		
		/// <summary>
		/// Delete and ClearStatistics take no input, so null is passed as the parameter object. The
		/// result is read only from the returned CompletionCode.
		/// </summary>
		public void EFX_PortGroup_Delete(out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			// Passing null options makes InvokeMethod use its default invoke options.
			ManagementBaseObject retval = wmiObj.InvokeMethod("EFX_PortGroup_Delete", inParams, null);
			// Each invoker returns the provider's CompletionCode unchanged. This wrapper does not
			// check it, so callers must test it themselves. A missing or differently typed value
			// makes the unboxing cast throw.
			CompletionCode = (uint)retval["CompletionCode"];
		}
		public void EFX_PortGroup_AddPort(ulong PortId, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			// GetMethodParameters returns the provider's input-parameter object for the named
			// method. The indexer names that follow must match that method's parameter names
			// exactly.
			inParams = wmiObj.GetMethodParameters("EFX_PortGroup_AddPort");
			inParams["PortId"] = PortId;
			ManagementBaseObject retval = wmiObj.InvokeMethod("EFX_PortGroup_AddPort", inParams, null);
			CompletionCode = (uint)retval["CompletionCode"];
		}
		public void EFX_PortGroup_RemovePort(ulong PortId, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_PortGroup_RemovePort");
			// Has the same shape as AddPort: one PortId in and CompletionCode out, with no check
			// here that the port is listed in PortIds.
			inParams["PortId"] = PortId;
			ManagementBaseObject retval = wmiObj.InvokeMethod("EFX_PortGroup_RemovePort", inParams, null);
			CompletionCode = (uint)retval["CompletionCode"];
		}
		/// <summary>
		/// NetworkAdapterId is read from the result before CompletionCode. The caller should trust
		/// the id only when the completion code reports success.
		/// </summary>
		public void EFX_PortGroup_CreateNetworkAdapter(bool VLANPriority, ushort VLANTag, out ulong NetworkAdapterId, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_PortGroup_CreateNetworkAdapter");
			inParams["VLANPriority"] = VLANPriority;
			// VLANTag is sent as a ushort, so its C# type bounds it to 0..65535. Any narrower
			// range is left to the provider.
			inParams["VLANTag"] = VLANTag;
			ManagementBaseObject retval = wmiObj.InvokeMethod("EFX_PortGroup_CreateNetworkAdapter", inParams, null);
			NetworkAdapterId = (ulong)retval["NetworkAdapterId"];
			CompletionCode = (uint)retval["CompletionCode"];
		}
		public void EFX_PortGroup_SetName(string Name, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_PortGroup_SetName");
			inParams["Name"] = Name;
			ManagementBaseObject retval = wmiObj.InvokeMethod("EFX_PortGroup_SetName", inParams, null);
			CompletionCode = (uint)retval["CompletionCode"];
		}
		public void EFX_PortGroup_SetMemo(string Memo, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_PortGroup_SetMemo");
			inParams["Memo"] = Memo;
			ManagementBaseObject retval = wmiObj.InvokeMethod("EFX_PortGroup_SetMemo", inParams, null);
			CompletionCode = (uint)retval["CompletionCode"];
		}
		public void EFX_PortGroup_SetKeyPort(ulong PortId, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_PortGroup_SetKeyPort");
			inParams["PortId"] = PortId;
			ManagementBaseObject retval = wmiObj.InvokeMethod("EFX_PortGroup_SetKeyPort", inParams, null);
			CompletionCode = (uint)retval["CompletionCode"];
		}
		public void EFX_PortGroup_ClearStatistics(out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			ManagementBaseObject retval = wmiObj.InvokeMethod("EFX_PortGroup_ClearStatistics", inParams, null);
			CompletionCode = (uint)retval["CompletionCode"];
		}
		/// <summary>
		/// Same as CreateNetworkAdapter, plus a rate limit and a name for the new adapter.
		/// </summary>
		public void EFX_PortGroup_CreateNetworkAdapterEx(bool VLANPriority, ushort VLANTag, ulong RateLimit, string Name, out ulong NetworkAdapterId, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_PortGroup_CreateNetworkAdapterEx");
			inParams["VLANPriority"] = VLANPriority;
			inParams["VLANTag"] = VLANTag;
			inParams["RateLimit"] = RateLimit;
			inParams["Name"] = Name;
			ManagementBaseObject retval = wmiObj.InvokeMethod("EFX_PortGroup_CreateNetworkAdapterEx", inParams, null);
			// Both outputs are read from the same result object, so they describe this one call.
			NetworkAdapterId = (ulong)retval["NetworkAdapterId"];
			CompletionCode = (uint)retval["CompletionCode"];
		}
		/// <summary>
		/// The whole array is sent in one call. It presumably lines up position by position with
		/// NetworkAdapterIds, as the NetworkAdapterRateLimits getter returns.
		/// </summary>
		public void EFX_PortGroup_SetNetworkAdapterRateLimits(ulong[] NetworkAdapterRateLimits, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_PortGroup_SetNetworkAdapterRateLimits");
			// The argument is sent in one call. This wrapper does not check its length against
			// NetworkAdapterIds, nor does it reject null.
			inParams["NetworkAdapterRateLimits"] = NetworkAdapterRateLimits;
			ManagementBaseObject retval = wmiObj.InvokeMethod("EFX_PortGroup_SetNetworkAdapterRateLimits", inParams, null);
			CompletionCode = (uint)retval["CompletionCode"];
		}
		/// <summary>
		/// Takes a raw byte rather than the enum. The named values are the
		/// RequestedAggregationModeEnum members 0..3. Other bytes are passed on unchecked.
		/// </summary>
		public void EFX_PortGroup_SetRequestedAggregationMode(byte AggregationMode, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_PortGroup_SetRequestedAggregationMode");
			// For example, (byte)RequestedAggregationModeEnum._FavorKeyPort sends 3.
			inParams["AggregationMode"] = AggregationMode;
			ManagementBaseObject retval = wmiObj.InvokeMethod("EFX_PortGroup_SetRequestedAggregationMode", inParams, null);
			CompletionCode = (uint)retval["CompletionCode"];
		}
		/// <summary>
		/// Takes a raw byte. The named values are the RequestedDistributionAlgorithmEnum members
		/// 0..4.
		/// </summary>
		public void EFX_PortGroup_SetDistributionAlgorithm(byte DistributionAlgorithm, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_PortGroup_SetDistributionAlgorithm");
			// A value above 4 is passed to the provider as it is; for example, 5 matches no named
			// member of either distribution enum.
			inParams["DistributionAlgorithm"] = DistributionAlgorithm;
			ManagementBaseObject retval = wmiObj.InvokeMethod("EFX_PortGroup_SetDistributionAlgorithm", inParams, null);
			CompletionCode = (uint)retval["CompletionCode"];
		}
		
		#endregion

        /// <summary>
        /// Compares this wrapper, as a stored snapshot, against a fresh query by the same GroupType
        /// and Id. Returns true only when no differences were recorded. Keys present in dict name
        /// properties to skip; their bool values are never read. LastUpdate, TimeNow, Active,
        /// DummyInstance, InstanceName and the traffic counters are never compared.
        /// </summary>
        public bool CheckInvariants(ManagementScope scope, Dictionary<string, bool> dict, out string err)
        {
            // Differences are gathered here and become err only at the end. The early returns for
            // a missing copy or an array length mismatch set err directly instead.
            StringBuilder b = new StringBuilder();
			
			// The fresh copy comes through GetCollection without a handler, so a query failure
			// shows up here as a count of 0.
			PortGroupList list = GetCollection(scope, "DummyInstance = false AND GroupType = " + (byte)GroupType + " AND Id = " + Id);
			// Zero or several matches both fail, because there is no single live object to compare
			// against.
			if (list.Count != 1)
			{
				// Can't get a copy
				err = string.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", list.Count);
				// err is set on every return path, as an out parameter requires. Here it carries
				// the count, for example "got 0 objects" when the query failed or matched nothing.
				return false ;
			}
			
			// A null dict means no property is skipped.
			if (dict == null)
			{
				// With an empty dictionary, every ContainsKey test is false, so every listed
				// property is compared.
				dict = new Dictionary<string,bool>();
			}
			
            // The query filtered on these same values, so these two checks pass whenever the reads
            // return the values the filter was built from.
            if ((!dict.ContainsKey("GroupType")) && ( GroupType != list[0].GroupType )) {
                b.AppendFormat("Expected GroupType={0}, got {1}" + Environment.NewLine, this.GroupType, list[0].GroupType);
            }
            if ((!dict.ContainsKey("Id")) && ( Id != list[0].Id )) {
                b.AppendFormat("Expected Id={0}, got {1}" + Environment.NewLine, this.Id, list[0].Id);
            }
            // string.Compare is case-sensitive, so a Name of "Lan" against a live "LAN" is
            // reported as a difference.
            if ((!dict.ContainsKey("Name")) && ( string.Compare(Name, list[0].Name) != 0 )) {
                b.AppendFormat("Expected Name={0}, got {1}" + Environment.NewLine, this.Name, list[0].Name);
            }
            if ((!dict.ContainsKey("Memo")) && ( string.Compare(Memo, list[0].Memo) != 0 )) {
                b.AppendFormat("Expected Memo={0}, got {1}" + Environment.NewLine, this.Memo, list[0].Memo);
            }
            // Arrays are compared element by element only when their lengths agree. A length
            // mismatch returns false at once, and err then holds only that message, dropping
            // differences already collected in b.
            if (!dict.ContainsKey("CurrentMacAddress")) {
                if (list[0].CurrentMacAddress.Length != this.CurrentMacAddress.Length) {
                    err = string.Format("Array size error: CurrentMacAddress[{0}] != list[0].CurrentMacAddress[{1}]" + Environment.NewLine, CurrentMacAddress.Length, list[0].CurrentMacAddress.Length);
                    return false;
                }
                // One line is appended for each differing element, not once per array. With {0}
                // applied to an array, the line shows the array's type name rather than its
                // contents.
                for (int i=0; i<this.CurrentMacAddress.Length; i++) {
                    if (CurrentMacAddress[i] != list[0].CurrentMacAddress[i]) { b.AppendFormat("Expected CurrentMacAddress={0}, got {1}" + Environment.NewLine, CurrentMacAddress, list[0].CurrentMacAddress); }
                }
            }
            if (!dict.ContainsKey("PermanentMacAddress")) {
                if (list[0].PermanentMacAddress.Length != this.PermanentMacAddress.Length) {
                    err = string.Format("Array size error: PermanentMacAddress[{0}] != list[0].PermanentMacAddress[{1}]" + Environment.NewLine, PermanentMacAddress.Length, list[0].PermanentMacAddress.Length);
                    return false;
                }
                // Same rules as CurrentMacAddress: an immediate return on a length mismatch, one
                // line per differing byte.
                for (int i=0; i<this.PermanentMacAddress.Length; i++) {
                    if (PermanentMacAddress[i] != list[0].PermanentMacAddress[i]) { b.AppendFormat("Expected PermanentMacAddress={0}, got {1}" + Environment.NewLine, PermanentMacAddress, list[0].PermanentMacAddress); }
                }
            }
            // Each check is skipped only when dict holds that exact property name as a key. The
            // default dictionary comparer is case-sensitive, so "rsssupported" would not skip
            // RssSupported.
            if ((!dict.ContainsKey("RssSupported")) && ( RssSupported != list[0].RssSupported )) {
                b.AppendFormat("Expected RssSupported={0}, got {1}" + Environment.NewLine, this.RssSupported, list[0].RssSupported);
            }
            // Counts are checked on their own, so a count difference is appended to b, while a
            // length difference in the matching array causes an early return instead.
            if ((!dict.ContainsKey("MinPortIds")) && ( MinPortIds != list[0].MinPortIds )) {
                b.AppendFormat("Expected MinPortIds={0}, got {1}" + Environment.NewLine, this.MinPortIds, list[0].MinPortIds);
            }
            if ((!dict.ContainsKey("MaxPortIds")) && ( MaxPortIds != list[0].MaxPortIds )) {
                b.AppendFormat("Expected MaxPortIds={0}, got {1}" + Environment.NewLine, this.MaxPortIds, list[0].MaxPortIds);
            }
            if ((!dict.ContainsKey("NumPortIds")) && ( NumPortIds != list[0].NumPortIds )) {
                b.AppendFormat("Expected NumPortIds={0}, got {1}" + Environment.NewLine, this.NumPortIds, list[0].NumPortIds);
            }
            // Order matters: the same ids in a different order count as a difference.
            if (!dict.ContainsKey("PortIds")) {
                if (list[0].PortIds.Length != this.PortIds.Length) {
                    err = string.Format("Array size error: PortIds[{0}] != list[0].PortIds[{1}]" + Environment.NewLine, PortIds.Length, list[0].PortIds.Length);
                    return false;
                }
                // For example, a snapshot of {5, 9} against a live {9, 5} differs at both indexes,
                // so two identical lines "Expected PortIds=System.UInt64[], got System.UInt64[]"
                // are appended.
                for (int i=0; i<this.PortIds.Length; i++) {
                    if (PortIds[i] != list[0].PortIds[i]) { b.AppendFormat("Expected PortIds={0}, got {1}" + Environment.NewLine, PortIds, list[0].PortIds); }
                }
            }
            if ((!dict.ContainsKey("NumActivePortIds")) && ( NumActivePortIds != list[0].NumActivePortIds )) {
                b.AppendFormat("Expected NumActivePortIds={0}, got {1}" + Environment.NewLine, this.NumActivePortIds, list[0].NumActivePortIds);
            }
            // Active and standby ids are checked separately from PortIds. If one port moves from
            // standby to active, both array lengths change, so the ActivePortIds length check
            // returns first and no StandbyPortIds line is written.
            if (!dict.ContainsKey("ActivePortIds")) {
                if (list[0].ActivePortIds.Length != this.ActivePortIds.Length) {
                    err = string.Format("Array size error: ActivePortIds[{0}] != list[0].ActivePortIds[{1}]" + Environment.NewLine, ActivePortIds.Length, list[0].ActivePortIds.Length);
                    return false;
                }
                for (int i=0; i<this.ActivePortIds.Length; i++) {
                    if (ActivePortIds[i] != list[0].ActivePortIds[i]) { b.AppendFormat("Expected ActivePortIds={0}, got {1}" + Environment.NewLine, ActivePortIds, list[0].ActivePortIds); }
                }
            }
            if ((!dict.ContainsKey("NumStandbyPortIds")) && ( NumStandbyPortIds != list[0].NumStandbyPortIds )) {
                b.AppendFormat("Expected NumStandbyPortIds={0}, got {1}" + Environment.NewLine, this.NumStandbyPortIds, list[0].NumStandbyPortIds);
            }
            if (!dict.ContainsKey("StandbyPortIds")) {
                if (list[0].StandbyPortIds.Length != this.StandbyPortIds.Length) {
                    err = string.Format("Array size error: StandbyPortIds[{0}] != list[0].StandbyPortIds[{1}]" + Environment.NewLine, StandbyPortIds.Length, list[0].StandbyPortIds.Length);
                    return false;
                }
                for (int i=0; i<this.StandbyPortIds.Length; i++) {
                    if (StandbyPortIds[i] != list[0].StandbyPortIds[i]) { b.AppendFormat("Expected StandbyPortIds={0}, got {1}" + Environment.NewLine, StandbyPortIds, list[0].StandbyPortIds); }
                }
            }
            // Compared as a scalar. A failed read on either side gives 0.
            if ((!dict.ContainsKey("KeyPortId")) && ( KeyPortId != list[0].KeyPortId )) {
                b.AppendFormat("Expected KeyPortId={0}, got {1}" + Environment.NewLine, this.KeyPortId, list[0].KeyPortId);
            }
            if ((!dict.ContainsKey("MinNetworkAdapterIds")) && ( MinNetworkAdapterIds != list[0].MinNetworkAdapterIds )) {
                b.AppendFormat("Expected MinNetworkAdapterIds={0}, got {1}" + Environment.NewLine, this.MinNetworkAdapterIds, list[0].MinNetworkAdapterIds);
            }
            if ((!dict.ContainsKey("MaxNetworkAdapterIds")) && ( MaxNetworkAdapterIds != list[0].MaxNetworkAdapterIds )) {
                b.AppendFormat("Expected MaxNetworkAdapterIds={0}, got {1}" + Environment.NewLine, this.MaxNetworkAdapterIds, list[0].MaxNetworkAdapterIds);
            }
            if ((!dict.ContainsKey("NumNetworkAdapterIds")) && ( NumNetworkAdapterIds != list[0].NumNetworkAdapterIds )) {
                b.AppendFormat("Expected NumNetworkAdapterIds={0}, got {1}" + Environment.NewLine, this.NumNetworkAdapterIds, list[0].NumNetworkAdapterIds);
            }
            // Same positional comparison as PortIds. Reordered adapter ids are reported as
            // differences.
            if (!dict.ContainsKey("NetworkAdapterIds")) {
                if (list[0].NetworkAdapterIds.Length != this.NetworkAdapterIds.Length) {
                    err = string.Format("Array size error: NetworkAdapterIds[{0}] != list[0].NetworkAdapterIds[{1}]" + Environment.NewLine, NetworkAdapterIds.Length, list[0].NetworkAdapterIds.Length);
                    return false;
                }
                for (int i=0; i<this.NetworkAdapterIds.Length; i++) {
                    if (NetworkAdapterIds[i] != list[0].NetworkAdapterIds[i]) { b.AppendFormat("Expected NetworkAdapterIds={0}, got {1}" + Environment.NewLine, NetworkAdapterIds, list[0].NetworkAdapterIds); }
                }
            }
            // Compared position by position, so a rate limit that moved along with its adapter
            // still shows as a difference.
            if (!dict.ContainsKey("NetworkAdapterRateLimits")) {
                if (list[0].NetworkAdapterRateLimits.Length != this.NetworkAdapterRateLimits.Length) {
                    err = string.Format("Array size error: NetworkAdapterRateLimits[{0}] != list[0].NetworkAdapterRateLimits[{1}]" + Environment.NewLine, NetworkAdapterRateLimits.Length, list[0].NetworkAdapterRateLimits.Length);
                    return false;
                }
                for (int i=0; i<this.NetworkAdapterRateLimits.Length; i++) {
                    if (NetworkAdapterRateLimits[i] != list[0].NetworkAdapterRateLimits[i]) { b.AppendFormat("Expected NetworkAdapterRateLimits={0}, got {1}" + Environment.NewLine, NetworkAdapterRateLimits, list[0].NetworkAdapterRateLimits); }
                }
            }
            // A failed read on either side gives _Failed, so a read failure on the snapshot
            // against a healthy live object is reported as a Status difference.
            if ((!dict.ContainsKey("Status")) && ( Status != list[0].Status )) {
                b.AppendFormat("Expected Status={0}, got {1}" + Environment.NewLine, this.Status, list[0].Status);
            }
            // A failed read gives false on either side, so a read failure and a down link produce
            // the same message.
            if ((!dict.ContainsKey("LinkUp")) && ( LinkUp != list[0].LinkUp )) {
                b.AppendFormat("Expected LinkUp={0}, got {1}" + Environment.NewLine, this.LinkUp, list[0].LinkUp);
            }
            if ((!dict.ContainsKey("LinkDuplex")) && ( LinkDuplex != list[0].LinkDuplex )) {
                b.AppendFormat("Expected LinkDuplex={0}, got {1}" + Environment.NewLine, this.LinkDuplex, list[0].LinkDuplex);
            }
            // Link state fields are compared exactly. Any link change between the snapshot and the
            // live query reports a difference unless its key is in dict.
            if ((!dict.ContainsKey("LinkCurrentSpeed")) && ( LinkCurrentSpeed != list[0].LinkCurrentSpeed )) {
                b.AppendFormat("Expected LinkCurrentSpeed={0}, got {1}" + Environment.NewLine, this.LinkCurrentSpeed, list[0].LinkCurrentSpeed);
            }
            if ((!dict.ContainsKey("LinkMaximumSpeed")) && ( LinkMaximumSpeed != list[0].LinkMaximumSpeed )) {
                b.AppendFormat("Expected LinkMaximumSpeed={0}, got {1}" + Environment.NewLine, this.LinkMaximumSpeed, list[0].LinkMaximumSpeed);
            }
            if ((!dict.ContainsKey("LinkTransitionCount")) && ( LinkTransitionCount != list[0].LinkTransitionCount )) {
                b.AppendFormat("Expected LinkTransitionCount={0}, got {1}" + Environment.NewLine, this.LinkTransitionCount, list[0].LinkTransitionCount);
            }
            if ((!dict.ContainsKey("LinkLastTransitionTime")) && ( LinkLastTransitionTime != list[0].LinkLastTransitionTime )) {
                b.AppendFormat("Expected LinkLastTransitionTime={0}, got {1}" + Environment.NewLine, this.LinkLastTransitionTime, list[0].LinkLastTransitionTime);
            }
            // LastCleared is compared, but the counters it resets are not. A ClearStatistics call
            // after the snapshot therefore shows up only here.
            if ((!dict.ContainsKey("LastCleared")) && ( LastCleared != list[0].LastCleared )) {
                b.AppendFormat("Expected LastCleared={0}, got {1}" + Environment.NewLine, this.LastCleared, list[0].LastCleared);
            }
            // Enum checks compare the underlying values. The message prints member names, or the
            // number for a value with no named member.
            if ((!dict.ContainsKey("FlowControl")) && ( FlowControl != list[0].FlowControl )) {
                b.AppendFormat("Expected FlowControl={0}, got {1}" + Environment.NewLine, this.FlowControl, list[0].FlowControl);
            }
            if ((!dict.ContainsKey("FlowControlAutoNegotiation")) && ( FlowControlAutoNegotiation != list[0].FlowControlAutoNegotiation )) {
                b.AppendFormat("Expected FlowControlAutoNegotiation={0}, got {1}" + Environment.NewLine, this.FlowControlAutoNegotiation, list[0].FlowControlAutoNegotiation);
            }
            if ((!dict.ContainsKey("TcpConnectionOffloadSupported")) && ( TcpConnectionOffloadSupported != list[0].TcpConnectionOffloadSupported )) {
                b.AppendFormat("Expected TcpConnectionOffloadSupported={0}, got {1}" + Environment.NewLine, this.TcpConnectionOffloadSupported, list[0].TcpConnectionOffloadSupported);
            }
            if ((!dict.ContainsKey("VmqSupported")) && ( VmqSupported != list[0].VmqSupported )) {
                b.AppendFormat("Expected VmqSupported={0}, got {1}" + Environment.NewLine, this.VmqSupported, list[0].VmqSupported);
            }
            // Each mode and algorithm check compares values of a single enum type, so requested
            // and current settings are never compared with each other.
            if ((!dict.ContainsKey("RequestedAggregationMode")) && ( RequestedAggregationMode != list[0].RequestedAggregationMode )) {
                b.AppendFormat("Expected RequestedAggregationMode={0}, got {1}" + Environment.NewLine, this.RequestedAggregationMode, list[0].RequestedAggregationMode);
            }
            if ((!dict.ContainsKey("CurrentAggregationMode")) && ( CurrentAggregationMode != list[0].CurrentAggregationMode )) {
                b.AppendFormat("Expected CurrentAggregationMode={0}, got {1}" + Environment.NewLine, this.CurrentAggregationMode, list[0].CurrentAggregationMode);
            }
            if ((!dict.ContainsKey("RequestedDistributionAlgorithm")) && ( RequestedDistributionAlgorithm != list[0].RequestedDistributionAlgorithm )) {
                b.AppendFormat("Expected RequestedDistributionAlgorithm={0}, got {1}" + Environment.NewLine, this.RequestedDistributionAlgorithm, list[0].RequestedDistributionAlgorithm);
            }
            if ((!dict.ContainsKey("CurrentDistributionAlgorithm")) && ( CurrentDistributionAlgorithm != list[0].CurrentDistributionAlgorithm )) {
                b.AppendFormat("Expected CurrentDistributionAlgorithm={0}, got {1}" + Environment.NewLine, this.CurrentDistributionAlgorithm, list[0].CurrentDistributionAlgorithm);
            }
            if ((!dict.ContainsKey("IPv6OffloadsSupported")) && ( IPv6OffloadsSupported != list[0].IPv6OffloadsSupported )) {
                b.AppendFormat("Expected IPv6OffloadsSupported={0}, got {1}" + Environment.NewLine, this.IPv6OffloadsSupported, list[0].IPv6OffloadsSupported);
            }
            if ((!dict.ContainsKey("WakeOnSupported")) && ( WakeOnSupported != list[0].WakeOnSupported )) {
                b.AppendFormat("Expected WakeOnSupported={0}, got {1}" + Environment.NewLine, this.WakeOnSupported, list[0].WakeOnSupported);
            }
			
			// err always holds the collected differences, or is empty when there are none, so
			// callers can log it on success or failure.
			err = b.ToString();
			
			// Whitespace-only output counts as no differences.
			return ((err.Trim().Length == 0))? true : false;
        }
		
		/// <summary>
		/// Every line reads the live WMI object at call time through the getters. Array-valued
		/// properties print as their type name, not their elements. Failed reads print the fallback
		/// values.
		/// </summary>
		public override string ToString()
		{
			// Builds one line per property, each with a two-space indent and " : ", in declaration
			// order, except that Active and InstanceName are left out.
			StringBuilder sb = new StringBuilder();
			// Every line, including this header, ends with Environment.NewLine, so the result ends
			// with a line break.
			sb.Append("EFX_PortGroup:" + Environment.NewLine);
			sb.AppendFormat("  DummyInstance : {0}{1}", this.DummyInstance, Environment.NewLine);
			sb.AppendFormat("  GroupType : {0}{1}", this.GroupType, Environment.NewLine);
			sb.AppendFormat("  Id : {0}{1}", this.Id, Environment.NewLine);
			sb.AppendFormat("  Name : {0}{1}", this.Name, Environment.NewLine);
			sb.AppendFormat("  Memo : {0}{1}", this.Memo, Environment.NewLine);
			sb.AppendFormat("  CurrentMacAddress : {0}{1}", this.CurrentMacAddress, Environment.NewLine);
			sb.AppendFormat("  PermanentMacAddress : {0}{1}", this.PermanentMacAddress, Environment.NewLine);
			sb.AppendFormat("  RssSupported : {0}{1}", this.RssSupported, Environment.NewLine);
			sb.AppendFormat("  MinPortIds : {0}{1}", this.MinPortIds, Environment.NewLine);
			sb.AppendFormat("  MaxPortIds : {0}{1}", this.MaxPortIds, Environment.NewLine);
			sb.AppendFormat("  NumPortIds : {0}{1}", this.NumPortIds, Environment.NewLine);
			sb.AppendFormat("  PortIds : {0}{1}", this.PortIds, Environment.NewLine);
			sb.AppendFormat("  NumActivePortIds : {0}{1}", this.NumActivePortIds, Environment.NewLine);
			sb.AppendFormat("  ActivePortIds : {0}{1}", this.ActivePortIds, Environment.NewLine);
			sb.AppendFormat("  NumStandbyPortIds : {0}{1}", this.NumStandbyPortIds, Environment.NewLine);
			sb.AppendFormat("  StandbyPortIds : {0}{1}", this.StandbyPortIds, Environment.NewLine);
			sb.AppendFormat("  KeyPortId : {0}{1}", this.KeyPortId, Environment.NewLine);
			sb.AppendFormat("  MinNetworkAdapterIds : {0}{1}", this.MinNetworkAdapterIds, Environment.NewLine);
			sb.AppendFormat("  MaxNetworkAdapterIds : {0}{1}", this.MaxNetworkAdapterIds, Environment.NewLine);
			sb.AppendFormat("  NumNetworkAdapterIds : {0}{1}", this.NumNetworkAdapterIds, Environment.NewLine);
			sb.AppendFormat("  NetworkAdapterIds : {0}{1}", this.NetworkAdapterIds, Environment.NewLine);
			sb.AppendFormat("  NetworkAdapterRateLimits : {0}{1}", this.NetworkAdapterRateLimits, Environment.NewLine);
			// Enums print their member names, such as "  Status : _Degraded", and a value with no
			// named member prints as its number.
			sb.AppendFormat("  Status : {0}{1}", this.Status, Environment.NewLine);
			sb.AppendFormat("  LinkUp : {0}{1}", this.LinkUp, Environment.NewLine);
			sb.AppendFormat("  LinkDuplex : {0}{1}", this.LinkDuplex, Environment.NewLine);
			sb.AppendFormat("  LinkCurrentSpeed : {0}{1}", this.LinkCurrentSpeed, Environment.NewLine);
			sb.AppendFormat("  LinkMaximumSpeed : {0}{1}", this.LinkMaximumSpeed, Environment.NewLine);
			sb.AppendFormat("  LinkTransitionCount : {0}{1}", this.LinkTransitionCount, Environment.NewLine);
			sb.AppendFormat("  LinkLastTransitionTime : {0}{1}", this.LinkLastTransitionTime, Environment.NewLine);
			sb.AppendFormat("  LastUpdate : {0}{1}", this.LastUpdate, Environment.NewLine);
			sb.AppendFormat("  LastCleared : {0}{1}", this.LastCleared, Environment.NewLine);
			// The traffic counters are printed here even though CheckInvariants skips them.
			sb.AppendFormat("  FramesTransmitted : {0}{1}", this.FramesTransmitted, Environment.NewLine);
			sb.AppendFormat("  BytesTransmitted : {0}{1}", this.BytesTransmitted, Environment.NewLine);
			sb.AppendFormat("  TransmitErrors : {0}{1}", this.TransmitErrors, Environment.NewLine);
			sb.AppendFormat("  FramesReceived : {0}{1}", this.FramesReceived, Environment.NewLine);
			sb.AppendFormat("  BytesReceived : {0}{1}", this.BytesReceived, Environment.NewLine);
			sb.AppendFormat("  ReceiveErrors : {0}{1}", this.ReceiveErrors, Environment.NewLine);
			sb.AppendFormat("  NoDescDropCount : {0}{1}", this.NoDescDropCount, Environment.NewLine);
			sb.AppendFormat("  FlowControl : {0}{1}", this.FlowControl, Environment.NewLine);
			sb.AppendFormat("  FlowControlAutoNegotiation : {0}{1}", this.FlowControlAutoNegotiation, Environment.NewLine);
			sb.AppendFormat("  TcpConnectionOffloadSupported : {0}{1}", this.TcpConnectionOffloadSupported, Environment.NewLine);
			sb.AppendFormat("  VmqSupported : {0}{1}", this.VmqSupported, Environment.NewLine);
			sb.AppendFormat("  RequestedAggregationMode : {0}{1}", this.RequestedAggregationMode, Environment.NewLine);
			sb.AppendFormat("  CurrentAggregationMode : {0}{1}", this.CurrentAggregationMode, Environment.NewLine);
			sb.AppendFormat("  RequestedDistributionAlgorithm : {0}{1}", this.RequestedDistributionAlgorithm, Environment.NewLine);
			sb.AppendFormat("  CurrentDistributionAlgorithm : {0}{1}", this.CurrentDistributionAlgorithm, Environment.NewLine);
			sb.AppendFormat("  IPv6OffloadsSupported : {0}{1}", this.IPv6OffloadsSupported, Environment.NewLine);
			sb.AppendFormat("  WakeOnSupported : {0}{1}", this.WakeOnSupported, Environment.NewLine);
			sb.AppendFormat("  TimeNow : {0}{1}", this.TimeNow, Environment.NewLine);
			return sb.ToString();
		}
    }
}
