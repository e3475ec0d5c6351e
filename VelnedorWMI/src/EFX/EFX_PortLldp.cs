namespace Velnedor.WMI.EFX
{
	using System;
	using System.Management;
	using System.Reflection;
	using System.Text;
	using System.Collections;
	using System.Collections.Generic;
	using System.Runtime.InteropServices;
	using System.Linq;
	using Microsoft.Win32;
	// Disable CS1591: XML doc comments are not required for generated code.
	// Disable CS1998: This is usually just informational: this option can be
	// specified to prevent the compiler from making the async method run
	// synchronously - this will not occur in general for our generated code.
	#pragma warning disable 1591, 1998

	/// <summary>
	/// Represents a list of <see cref="EFX_PortLldp"/> objects. This is a thin wrapper around <c>System.Collections.Generic.List&lt;EFX_PortLldp&gt;</c>.</summary>
	public class PortLldpList : System.Collections.Generic.List<EFX_PortLldp>
	{

		// Constructors provided for convenience.

		/// <summary>
		/// Initializes a new instance of the <see cref="PortLldpList"/> class as empty collection.
		/// </summary>
		public PortLldpList() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PortLldpList"/> class from a supplied collection.
		/// </summary>
		/// <param name="coll">A <see cref="System.Collections.Generic.IEnumerable&lt;EFX_PortLldp&gt;"/> implementation.</param>
		public PortLldpList(System.Collections.Generic.IEnumerable<EFX_PortLldp> coll) : base (coll) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PortLldpList"/> class with the minimum defined capacity.
		/// The collection will grow as necessary.
		/// </summary>
		/// <param name="capacity">Initial capacity.</param>
		public PortLldpList(int capacity) : base (capacity) {
		}
	}
	
	 // End of class PortLldpList

	///<summary>
	/// Current Windows driver activity on the port's LLDP agent
	/// </summary>
	public class EFX_PortLldp : EFX {

		// Literals

		public const int PartnerChassisId_MaxLength = 255;
		/// <summary>
		/// These limits appear only in the documentation remarks. Nothing in this class enforces
		/// them on the values read.
		/// </summary>
		public const int PartnerPortId_MaxLength = 255;
		public const int PartnerPortDescription_MaxLength = 255;
		public const int PartnerSystemName_MaxLength = 255;
		public const int PartnerSystemDescription_MaxLength = 255;

		// Enums

		/// LLDP agent type.
		public enum PartnerTypeEnum : byte {
			/// <summary>
			/// This member has the value 0, the same as the fallback on a failed read, so the two
			/// cannot be told apart.
			/// </summary>
			_NearestCustomerBridge,
			_NearestNonTpmrBridge = 3,
			_NearestBridge = 14,
		};

		/// <summary>
		/// These are bit flags, so values combine. MacBridge plus Router is 4 + 16 = 20 (0x14), and
		/// ToString prints "_MacBridge, _Router".
		/// </summary>
		[System.Flags]
		public enum PartnerSystemCapabilitiesEnum : ushort {
			_Other = (1 << 0),
			_Repeater = (1 << 1),
			_MacBridge = (1 << 2),
			_WlanAccessPoint = (1 << 3),
			_Router = (1 << 4),
			_Telephone = (1 << 5),
			_DocsisCableDevice = (1 << 6),
			_StationOnly = (1 << 7),
			_CVlanComponent = (1 << 8),
			_SVlanComponent = (1 << 9),
			_Tpmr = (1 << 10),
		}

		/// <summary>
		/// The bit layout is identical to PartnerSystemCapabilitiesEnum, so enabled bits line up
		/// with supported bits when the numeric values are compared.
		/// </summary>
		[System.Flags]
		public enum PartnerEnabledCapabilitiesEnum : ushort {
			_Other = (1 << 0),
			_Repeater = (1 << 1),
			_MacBridge = (1 << 2),
			_WlanAccessPoint = (1 << 3),
			_Router = (1 << 4),
			_Telephone = (1 << 5),
			_DocsisCableDevice = (1 << 6),
			_StationOnly = (1 << 7),
			_CVlanComponent = (1 << 8),
			_SVlanComponent = (1 << 9),
			_Tpmr = (1 << 10),
		}

		// Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="EFX_PortLldp"/> class that is bound to the supplied management object instance.
		/// </summary>
		/// <param name="mo">A <see cref="System.Management.ManagementObject" /> wrapped by this instance.</param>
		public EFX_PortLldp(ManagementObject mo) : base() {
			// The constructor goes through SetWmiObject so the null check applies to every
			// construction path.
			SetWmiObject(mo);
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="EFX_PortLldp"/> class that is bound to the supplied management object instance.
		/// </summary>
		/// <param name="mo">A <see cref="System.Management.ManagementObject" /> wrapped by this instance.</param>
		/// <param name="handler">An object implementing the <see cref="EFX.PropertyAccessHandler"/> delegate used as a filter when accessing these properties.</param>
		public EFX_PortLldp(ManagementObject mo, PropertyAccessHandler handler) : base(handler) {
			SetWmiObject(mo);
		}

		// This method is provided for cases where the wmiObj is not available at
		// construction time.
		/// <summary>
		/// Sets the underlying management object property for this instance. This method is provided for cases where the wmiObj is not available at construction time.
		/// </summary>
		/// <param name="mo">A <see cref="System.Management.ManagementObject" /> wrapped by this instance.</param>
		public void SetWmiObject(ManagementObject mo)
		{
			// Every property getter reads through wmiObj, so a null here would only fail later, on
			// first access.
			if (mo == null)
			{
				throw(new System.ArgumentNullException("mo"));
			}
			wmiObj = mo;
		}

		#region Public static accessor methods for QueryWMI

		/// <summary>
		/// Queries the <paramref name="scope"/> for WMI <c>EFX_PortLldp</c> class instances with analogous properties to this wrapper.
		/// </summary>
		/// <param name="scope">WMI ManagementScope against which the query will be issued.</param>
		/// <param name="filter">Properties to filter such as key fields, for example, <c>MyProperty = 100</c>. If <paramref name="filter"/> is <c>null</c>, <c>DummyInstance = false</c> will be supplied.</param>
		/// <param name="exHandler">Optionally provide a callback to be invoked on exception. In this case, the implementation will not throw on exception.</param>
		/// <returns>Returns a collection of <see cref="EFX_PortLldp" /> items, or an empty collection <paramref name="exHandler"/> is supplied and returns <c>null</c>.</returns>
		public static PortLldpList GetCollection(ManagementScope scope, string filter, QueryExceptionHandler exHandler)
		{
			// The list is created before the try so the catch block can still return it. Any items
			// added before a failure stay in the returned list.
			var result = new PortLldpList();
			ManagementObjectCollection c;
			try
			{
				// The dummy exclusion is added only when no filter is given. A caller's own filter
				// must include DummyInstance = false itself, or dummy records can be returned.
				if (filter == null) filter = "DummyInstance = false";
				c = QueryWMI(scope, "EFX_PortLldp", filter, exHandler);
				if (c != null)
				{
					foreach (ManagementObject o in c)
					{
						result.Add( new EFX_PortLldp(o) );
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				if (exHandler == null) throw;
				// The handler gets the full query text so the failing statement can be reproduced.
				DoException
				(
					exHandler,
					ex,
					"SELECT * FROM EFX_PortLldp WHERE " + filter,
					"from {0}", scope.Path.Path
				);
				return result;
			}
		}

		/// <summary>
		/// Queries the <paramref name="scope"/> for WMI <c>EFX_PortLldp</c> class instances with analogous properties to this wrapper.
		/// </summary>
		/// <param name="scope">WMI ManagementScope against which the query will be issued.</param>
		/// <param name="filter">Properties to filter such as key fields, for example, <c>MyProperty = 100</c>.</param>
		/// <returns>Returns a collection of <see cref="EFX_PortLldp" /> items.</returns>
		/// <exception cref="System.Management.ManagementException">An error occurred while trying to execute the query. MP_E_CIM_ENUMERATE_FAILED is the typical error code, indicating that some or all of the data could not be enumerated.</exception>
		/// <exception cref="System.Reflection.TargetInvocationException">WMI invocation of an underlying <c>GetProperties(MPPE_DERIVED)</c> has returned an error.</exception>
		public static PortLldpList GetCollection(ManagementScope scope, string filter)
		{
			return(GetCollection(scope, filter, null));
		}

		/// <summary>
		/// Queries the <paramref name="scope"/> for WMI <c>EFX_PortLldp</c> class instances with analogous properties to this wrapper. This method is retained for backwards compatibility and returns a non-typed collection.
		/// </summary>
		public static ArrayList GetArrayList(ManagementScope scope, string filter)
		{
			var result = new ArrayList();
			// This method has no try block and no handler, so query and enumeration exceptions
			// reach the caller.
			if (filter == null) filter = "DummyInstance = false";
			ManagementObjectCollection c = QueryWMI(scope, "EFX_PortLldp", filter, null);
			if (c != null)
			{
				foreach (ManagementObject o in c)
				{
					result.Add( new EFX_PortLldp(o) );
				}
			}
			return result;
		}
	
		/// <summary>
		/// Queries the <paramref name="scope"/> for all WMI <c>EFX_PortLldp</c> class instances.
		/// </summary>
		/// <returns>Returns a collection of <see cref="EFX_PortLldp" /> items.</returns>
		/// <exception cref="System.Management.ManagementException">An error occurred while trying to execute the query. MP_E_CIM_ENUMERATE_FAILED is the typical error code, indicating that some or all of the data could not be enumerated.</exception>
		/// <exception cref="System.Reflection.TargetInvocationException">WMI invocation of an underlying <c>GetProperties(MPPE_DERIVED)</c> has returned an error.</exception>
		public static PortLldpList GetCollection(ManagementScope scope)
		{
			return(GetCollection(scope, null));
		}

		/// <summary>
		/// Performs an <c>EFX_PortLldp</c> query where only one record is expected to be returned.
		/// Note that if multiple records are returned by the query with this method then this
		/// method will fail.
		/// </summary>
		/// <param name="scope">WMI Scope against which the query will be run.</param>
		/// <param name="PortId">Inherited from <c>MP_LLDP_Ethernet_Port</c> class.
		/// NPAR Partition Port Number.
		/// This value always ranges from 1 to the number of ports per engine. When
		/// the system is in NPAR mode, the corresponding WMI global ID published by
		/// this provider varies depending on the selected partition.</param>
		/// <param name="exHandler">If exHandler is <c>null</c>, this method will throw a <see cref="System.Exception">System.Exception</see> or a derived class on exception. If exHandler is not <c>null</c>, it will be invoked instead of any exceptions being thrown.</param>
		/// <returns>This method will return <c>null</c> if the query returns no results or exHandler is not <c>null</c> and the query produces an exception. In the latter case, exception detail is supplied to the exHandler.</returns>
		public static EFX_PortLldp GetExactlyOne(ManagementScope scope, UInt64 PortId, QueryExceptionHandler exHandler)
		{
			// The filter always adds DummyInstance = false, so schema-only dummy records never
			// match. PortId is appended as a decimal number, for example "PortId = 3".
			ManagementObjectCollection mObjs = QueryWMI(scope, "EFX_PortLldp", "DummyInstance = false AND PortId = " + PortId.ToString(), exHandler);
			// The query call above sits outside this try, so anything it throws is not routed to
			// the handler here.
			try
			{
				// A null collection from the query is reported to the handler as "No records
				// returned".
				if (mObjs == null)
				{
					if (exHandler != null) exHandler(new System.Exception("No records returned"), "SELECT * FROM EFX_PortLldp WHERE DummyInstance = false AND PortId = " + PortId.ToString());
					return null;
				}
				else if (mObjs.Count != 1)
				{
					// A count other than one covers both no match and duplicates. Either way the
					// handler gets the count in its message, and null is returned instead of
					// picking one record.
					if (exHandler != null) exHandler(new System.Exception(string.Format("{0} records returned", mObjs.Count)), "SELECT * FROM EFX_PortLldp WHERE DummyInstance = false AND PortId = " + PortId.ToString());
					return null;
				}
				// The collection has no indexer, so this loop returns its only element on the
				// first pass.
				foreach (ManagementObject m in mObjs)
				{
					return new EFX_PortLldp(m);
				}
			}
			catch (System.Exception ex)
			{
				if (exHandler != null) DoException(exHandler, ex, "SELECT * FROM EFX_PortLldp WHERE DummyInstance = false AND PortId = " + PortId.ToString(), " from " + scope.Path.Path);
				return null;
			}
			// This is reached only when enumeration yields nothing even though Count reported one
			// record.
			return null;
		}
	
		/// <summary>
		/// Performs an <c>EFX_PortLldp</c> query and assumes that the instance will be scoped using
		/// invariant key properties. Only the first instance that is returned by the query will be returned.
		/// </summary>
		/// <param name="scope">WMI Scope against which the query will be run.</param>
		/// <param name="exHandler">If exHandler is <c>null</c>, this method will throw a <see cref="System.Exception">System.Exception</see> or a derived class on exception. If exHandler is not <c>null</c>, it will be invoked instead of any exceptions being thrown.</param>
		/// <returns>This method will return <c>null</c> if the query returns no results or exHandler is not <c>null</c> and the query produces an exception. In the latter case, exception detail is supplied to the exHandler.</returns>
		public EFX_PortLldp GetLatestOne(ManagementScope scope, QueryExceptionHandler exHandler)
		{
			// The key is this instance's own PortId, so this rereads the live record for the port
			// this wrapper already holds.
			ManagementObjectCollection mObjs = QueryWMI(scope, "EFX_PortLldp", "DummyInstance = false AND PortId = " + PortId.ToString(), exHandler);
			try
			{
				if (mObjs == null)
				{
					if (exHandler != null) exHandler(new System.Exception("No records returned"), "SELECT * FROM EFX_PortLldp WHERE DummyInstance = false AND PortId = " + PortId.ToString());
					return null;
				}
				else if (mObjs.Count != 1)
				{
					// The same rule as in GetExactlyOne applies: zero or several matches give
					// null, never a guess.
					if (exHandler != null) exHandler(new System.Exception(string.Format("{0} records returned", mObjs.Count)), "SELECT * FROM EFX_PortLldp WHERE DummyInstance = false AND PortId = " + PortId.ToString());
					return null;
				}
				foreach (ManagementObject m in mObjs)
				{
					return new EFX_PortLldp(m);
				}
			}
			catch (System.Exception ex)
			{
				if (exHandler != null) DoException(exHandler, ex, "SELECT * FROM EFX_PortLldp WHERE DummyInstance = false AND PortId = " + PortId.ToString(), " from " + scope.Path.Path);
				return null;
			}
			return null;
		}
	
		#endregion

		// Properties

	/// <summary>
	/// Inherited from <c>BaseInstance</c>.
	/// Class instances garbage collected at service shutdown, provider restart,
	/// or agentid change if non-zero tells you why. Subsequent BaseInstance
	/// static methods will be provided to get details about an instance.
	/// </summary>
		public bool Active {
			get {
				try {
					// Only ManagementException is mapped to the default value. A cast failure, for
					// example from a missing or differently typed value, still propagates.
					return (bool)wmiObj["Active"];
				}
				catch (ManagementException ex) {
					return false;
				}
			}
		}

		/// <summary>
		/// Inherited from <c>MP_LLDP_History_Cache_Table</c>.
		/// Most recent query results for this port's LLDP agent.
		/// </summary>
		public string InstanceName {
			get {
				try {
					return (string)wmiObj["InstanceName"];
				}
				catch (ManagementException ex) {
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Inherited from <c>BaseInstance</c>.
		/// True for dummy instances of guaranteed invariant schema.
		/// </summary>
		public bool DummyInstance {
			get {
				try {
					return (bool)wmiObj["DummyInstance"];
				}
				catch (ManagementException ex) {
					return false;
				}
			}
		}

		/// <summary>
		/// Inherited from <c>MP_LLDP_Ethernet_Port</c>.
		/// NPAR Partition Port Number.
		/// This value always ranges from 1 to the number of ports per engine. When
		/// the system is in NPAR mode, the corresponding WMI global ID published by
		/// this provider varies depending on the selected partition.
		/// </summary>
		///  <remarks>
		/// <list type="bullet">
		///  <item>
		/// <description>Minvalue=1</description>
		/// </item>
		///  <item>
		/// <description>Maxvalue=0x1e</description>
		/// </item>
		/// </list>
		/// </remarks>
		public ulong PortId {
			get {
				try {
					// The unbox requires the stored value to be a 64-bit unsigned integer. A
					// failed read gives 0, which is outside the documented range starting at 1.
					return (ulong)wmiObj["PortId"];
				}
				catch (ManagementException ex) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Source MAC address of the most recently received frame.
		/// </summary>
		public byte[] PartnerSourceMac {
			get {
				try {
					// The fallback is an empty array rather than null, so callers such as
					// CheckInvariants can read Length without a null test.
					return (byte[])wmiObj["PartnerSourceMac"];
				}
				catch (ManagementException ex) {
					return new byte[0];
				}
			}
		}

		/// <summary>
		/// LLDP agent type.
		/// </summary>
		public PartnerTypeEnum PartnerType {
			get {
				try {
					// The numeric value is kept even when no member is named for it. A stored 5,
					// for example, yields PartnerTypeEnum 5, which ToString prints as "5".
					return (PartnerTypeEnum)(byte)wmiObj["PartnerType"];
				}
				catch (ManagementException ex) {
					return (PartnerTypeEnum)0;
				}
			}
		}

		/// <summary>
		/// Type of partner's Chassis ID field.
		/// </summary>
		public byte PartnerChassisIdSubtype {
			get {
				try {
					return (byte)wmiObj["PartnerChassisIdSubtype"];
				}
				catch (ManagementException ex) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Contents of partner's Chassis ID field.  Format depends on subtype.
		/// </summary>
		///  <remarks>
		/// <list type="bullet">
		///  <item>
		/// <description>Maxlen=PartnerChassisId_MaxLength</description>
		/// </item>
		/// </list>
		/// </remarks>
		public string PartnerChassisId {
			get {
				try {
					return (string)wmiObj["PartnerChassisId"];
				}
				catch (ManagementException ex) {
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Type of partner's Port ID field.
		/// </summary>
		public byte PartnerPortIdSubtype {
			get {
				try {
					return (byte)wmiObj["PartnerPortIdSubtype"];
				}
				catch (ManagementException ex) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Contents of partner's Port ID field.  Format depends on subtype.
		/// </summary>
		///  <remarks>
		/// <list type="bullet">
		///  <item>
		/// <description>Maxlen=PartnerPortId_MaxLength</description>
		/// </item>
		/// </list>
		/// </remarks>
		public string PartnerPortId {
			get {
				try {
					return (string)wmiObj["PartnerPortId"];
				}
				catch (ManagementException ex) {
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Message age that the received frame expires after.
		/// </summary>
		public ushort TimeToLive {
			get {
				try {
					return (ushort)wmiObj["TimeToLive"];
				}
				catch (ManagementException ex) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Partner's port description.
		/// </summary>
		///  <remarks>
		/// <list type="bullet">
		///  <item>
		/// <description>Maxlen=PartnerPortDescription_MaxLength</description>
		/// </item>
		/// </list>
		/// </remarks>
		public string PartnerPortDescription {
			get {
				try {
					return (string)wmiObj["PartnerPortDescription"];
				}
				catch (ManagementException ex) {
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Partner's administratively assigned system name.
		/// </summary>
		///  <remarks>
		/// <list type="bullet">
		///  <item>
		/// <description>Maxlen=PartnerSystemName_MaxLength</description>
		/// </item>
		/// </list>
		/// </remarks>
		public string PartnerSystemName {
			get {
				try {
					return (string)wmiObj["PartnerSystemName"];
				}
				catch (ManagementException ex) {
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Partner's textual description of its system.
		/// </summary>
		///  <remarks>
		/// <list type="bullet">
		///  <item>
		/// <description>Maxlen=PartnerSystemDescription_MaxLength</description>
		/// </item>
		/// </list>
		/// </remarks>
		public string PartnerSystemDescription {
			get {
				try {
					return (string)wmiObj["PartnerSystemDescription"];
				}
				catch (ManagementException ex) {
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Partner's supported functions bit map.
		/// </summary>
		public PartnerSystemCapabilitiesEnum PartnerSystemCapabilities {
			get {
				try {
					return (PartnerSystemCapabilitiesEnum)(ushort)wmiObj["PartnerSystemCapabilities"];
				}
				catch (ManagementException ex) {
					return (PartnerSystemCapabilitiesEnum)0;
				}
			}
		}

		/// <summary>
		/// Partner's enabled functions bit map.
		/// </summary>
		public PartnerEnabledCapabilitiesEnum PartnerEnabledCapabilities {
			get {
				try {
					return (PartnerEnabledCapabilitiesEnum)(ushort)wmiObj["PartnerEnabledCapabilities"];
				}
				catch (ManagementException ex) {
					return (PartnerEnabledCapabilitiesEnum)0;
				}
			}
		}

		/// <summary>
		/// Total octets of LLDP frames received.
		/// </summary>
		public ulong BytesReceived {
			get {
				try {
					// The counters are excluded from CheckInvariants and only printed by ToString,
					// since they change between reads.
					return (ulong)wmiObj["BytesReceived"];
				}
				catch (ManagementException ex) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Total LLDP frames that expire before updates received.
		/// </summary>
		public ulong FramesExpired {
			get {
				try {
					return (ulong)wmiObj["FramesExpired"];
				}
				catch (ManagementException ex) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Total invalid LLDP frames received and discarded.
		/// </summary>
		public ulong FramesDiscarded {
			get {
				try {
					return (ulong)wmiObj["FramesDiscarded"];
				}
				catch (ManagementException ex) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Total valid LLDP frames received.
		/// </summary>
		public ulong FramesReceived {
			get {
				try {
					return (ulong)wmiObj["FramesReceived"];
				}
				catch (ManagementException ex) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Total LLDP TLVs unrecognized.
		/// </summary>
		public ulong TlvsUnrecognized {
			get {
				try {
					return (ulong)wmiObj["TlvsUnrecognized"];
				}
				catch (ManagementException ex) {
					return 0;
				}
			}
		}

		/// <summary>
		/// System uptime when last frame received (ms).
		/// </summary>
		public ulong LastUpdate {
			get {
				try {
					// LastUpdate is a time stamp on the same millisecond uptime scale as TimeNow.
					return (ulong)wmiObj["LastUpdate"];
				}
				catch (ManagementException ex) {
					return 0;
				}
			}
		}

		/// <summary>
		/// System uptime at last LLDP clear action (ms).
		/// </summary>
		public ulong LastCleared {
			get {
				try {
					return (ulong)wmiObj["LastCleared"];
				}
				catch (ManagementException ex) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Current system uptime (ms).
		/// </summary>
		public ulong TimeNow {
			// LastUpdate, LastCleared and TimeNow share the same uptime clock in milliseconds.
			// Time since the last frame is TimeNow - LastUpdate, for example 125000 - 120000 =
			// 5000 ms.
			get {
				try {
					return (ulong)wmiObj["TimeNow"];
				}
				catch (ManagementException ex) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Inherited from <c>MP_LLDP_Ethernet_Port</c>.
		/// Clears an LLDP agent's stored data.
		/// </summary>
		public void EFX_PortLldp_ClearStatistics(out	UInt32 CompletionCode)
		{
			// The method takes no input parameters, so null is passed.
			ManagementBaseObject inParams = null;
			ManagementBaseObject outParams = wmiObj.InvokeMethod ("EFX_PortLldp_ClearStatistics", inParams, null);
			// The cast unboxes straight to UInt32, so a missing or differently typed
			// CompletionCode throws rather than defaulting.
			CompletionCode = (UInt32)outParams["CompletionCode"];
		}
		
		/// <summary>
		/// Inherited from <c>MP_LLDP_Ethernet_Port</c>.
		/// Returns an LLDP protocol data unit for transmission onto the LAN segment.
		/// </summary>
		/// <param name="ContentsLength">Maximum length of data buffer that can be written to through contents.</param>
		/// <param name="IncludeEthernetHeader">If true, Ethernet header will be included (dest MAC, source MAC, and Ethernet protocol ID).</param>
		public void EFX_PortLldp_GetPdu(
			UInt16 ContentsLength, 
			bool IncludeEthernetHeader, 
			out	byte[] Contents, 
			out	UInt16 ContentsUsed, 
			out	UInt32 CompletionCode)
		{
			ManagementBaseObject inParams = null;
			// The parameter object comes from the method's definition, so the names set below must
			// match it exactly.
			inParams = wmiObj.GetMethodParameters("EFX_PortLldp_GetPdu");
			
			// ContentsLength is the buffer size offered to the provider, and ContentsUsed is read
			// back separately from Contents.
			inParams["ContentsLength"] = ContentsLength;

			inParams["IncludeEthernetHeader"] = IncludeEthernetHeader;

			ManagementBaseObject outParams = wmiObj.InvokeMethod ("EFX_PortLldp_GetPdu", inParams, null);
			// The outputs are cast without catching, so a missing output value surfaces as an
			// exception here, not as a default.
			Contents  = (byte[])(outParams["Contents"]);
			ContentsUsed  = (UInt16)(outParams["ContentsUsed"]);
			CompletionCode  = (UInt32)(outParams["CompletionCode"]);
		}
		
		#region CheckInvariants

		/// <summary>
		/// Retrieves the current invariants of this <see cref="EFX_PortLldp" /> object, compares it to the
		/// values of this instance, and returns a value indicating whether or not those
		/// invariants are the same as in this instance.
		/// </summary>
		/// <param name="scope">A scope that can view containment.</param>
		/// <param name="dict">An optional dictionary of property names and <c>bool</c> values that specifies the names of properties that should not be compared. A value of true for a given property name means that such a property will be skipped. If this parameter is null, then the methods compares all properties.</param>
		/// <param name="err">If the method returns <c>false</c>, then <paramref name="err"/> contains a string containing the text difference between the current and expected invariants.</param>
		/// <returns>This method returns <c>true</c> if the current object invariants are the same as those of the current instance, and <c>false</c> otherwise. If the method returns <c>false</c>, then <paramref name="err"/> contains a non-empty, human-readable difference report.</returns>
		public bool CheckInvariants(ManagementScope scope, Dictionary<string, bool> dict, out string err)
		{
			var s = new StringBuilder();
			// Exactly one match is required before any property is compared.
			PortLldpList l = GetCollection(scope, "DummyInstance = false AND PortId = " + PortId );
			if (l.Count != 1)
			{
				// A count other than one ends the check early, and no property comparison is
				// reported.
				err = string.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", l.Count);
				return false;
			}
			// A null dictionary means every listed property is compared. Only a key's presence
			// matters; its bool value is not read.
			if (dict == null) dict = new Dictionary<string, bool>();
			
				if ( ! dict.ContainsKey("PortId") )
					if ( PortId != l[0].PortId )
					{
						s.AppendFormat("Expected PortId={0}, got {1}" + System.Environment.NewLine, PortId, l[0].PortId);
					}
				
				// A difference in MAC length returns at once, and differences already collected
				// for PortId and PartnerType are not included in err.
				if ( ! dict.ContainsKey("PartnerSourceMac") )
				{
					if (l[0].PartnerSourceMac.Length != PartnerSourceMac.Length)
					{
						err = String.Format("Array size error: PartnerSourceMac[{0}] != list[0].PartnerSourceMac[{1}]" + System.Environment.NewLine, PartnerSourceMac.Length, l[0].PartnerSourceMac.Length );
						return false;
					}
					for (int i = 0; i < PartnerSourceMac.Length; ++i)
					{
						if ( PartnerSourceMac[i] != l[0].PartnerSourceMac[i] )
						{
							s.AppendFormat("Expected PartnerSourceMac={0}, got {1}" + System.Environment.NewLine, PartnerSourceMac, l[0].PartnerSourceMac);
						}
					}
				}
				
				if ( ! dict.ContainsKey("PartnerType") )
					if ( PartnerType != l[0].PartnerType )
					{
						s.AppendFormat("Expected PartnerType={0}, got {1}" + System.Environment.NewLine, PartnerType, l[0].PartnerType);
					}
				
				if ( ! dict.ContainsKey("PartnerChassisIdSubtype") )
					if ( PartnerChassisIdSubtype != l[0].PartnerChassisIdSubtype )
					{
						s.AppendFormat("Expected PartnerChassisIdSubtype={0}, got {1}" + System.Environment.NewLine, PartnerChassisIdSubtype, l[0].PartnerChassisIdSubtype);
					}
				
				// String.Compare compares by the current culture, not ordinally.
				if ( ! dict.ContainsKey("PartnerChassisId") )
					if ( String.Compare(PartnerChassisId, l[0].PartnerChassisId) != 0 )
					{
						s.AppendFormat("Expected PartnerChassisId={0}, got {1}" + System.Environment.NewLine, PartnerChassisId, l[0].PartnerChassisId);
					}
				
				if ( ! dict.ContainsKey("PartnerPortIdSubtype") )
					if ( PartnerPortIdSubtype != l[0].PartnerPortIdSubtype )
					{
						s.AppendFormat("Expected PartnerPortIdSubtype={0}, got {1}" + System.Environment.NewLine, PartnerPortIdSubtype, l[0].PartnerPortIdSubtype);
					}
				
				if ( ! dict.ContainsKey("PartnerPortId") )
					if ( String.Compare(PartnerPortId, l[0].PartnerPortId) != 0 )
					{
						s.AppendFormat("Expected PartnerPortId={0}, got {1}" + System.Environment.NewLine, PartnerPortId, l[0].PartnerPortId);
					}
				
				// Only identity and description fields are compared. Counters and uptime values
				// are left out because they change on every read.
				if ( ! dict.ContainsKey("TimeToLive") )
					if ( TimeToLive != l[0].TimeToLive )
					{
						s.AppendFormat("Expected TimeToLive={0}, got {1}" + System.Environment.NewLine, TimeToLive, l[0].TimeToLive);
					}
				
				if ( ! dict.ContainsKey("PartnerPortDescription") )
					if ( String.Compare(PartnerPortDescription, l[0].PartnerPortDescription) != 0 )
					{
						s.AppendFormat("Expected PartnerPortDescription={0}, got {1}" + System.Environment.NewLine, PartnerPortDescription, l[0].PartnerPortDescription);
					}
				
				if ( ! dict.ContainsKey("PartnerSystemName") )
					if ( String.Compare(PartnerSystemName, l[0].PartnerSystemName) != 0 )
					{
						s.AppendFormat("Expected PartnerSystemName={0}, got {1}" + System.Environment.NewLine, PartnerSystemName, l[0].PartnerSystemName);
					}
				
				if ( ! dict.ContainsKey("PartnerSystemDescription") )
					if ( String.Compare(PartnerSystemDescription, l[0].PartnerSystemDescription) != 0 )
					{
						s.AppendFormat("Expected PartnerSystemDescription={0}, got {1}" + System.Environment.NewLine, PartnerSystemDescription, l[0].PartnerSystemDescription);
					}
				
				if ( ! dict.ContainsKey("PartnerSystemCapabilities") )
					if ( PartnerSystemCapabilities != l[0].PartnerSystemCapabilities )
					{
						s.AppendFormat("Expected PartnerSystemCapabilities={0}, got {1}" + System.Environment.NewLine, PartnerSystemCapabilities, l[0].PartnerSystemCapabilities);
					}
				
				if ( ! dict.ContainsKey("PartnerEnabledCapabilities") )
					if ( PartnerEnabledCapabilities != l[0].PartnerEnabledCapabilities )
					{
						s.AppendFormat("Expected PartnerEnabledCapabilities={0}, got {1}" + System.Environment.NewLine, PartnerEnabledCapabilities, l[0].PartnerEnabledCapabilities);
					}
				
			err = s.ToString();
			// An all-whitespace report counts as a match, so only a visible difference makes the
			// check fail.
			return ( err.Trim().Length == 0);
		}

		#endregion

		/// <summary>
		/// Returns a <see cref="System.String" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			StringBuilder s = new StringBuilder();
			// Every line reads its property live, so the summary reflects the wrapped object at
			// the time of the call, with defaults for failed reads.
			s.Append("EFX_PortLldp:" + Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "DummyInstance", DummyInstance, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "PortId", PortId, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "PartnerSourceMac", PartnerSourceMac, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "PartnerType", PartnerType, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "PartnerChassisIdSubtype", PartnerChassisIdSubtype, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "PartnerChassisId", PartnerChassisId, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "PartnerPortIdSubtype", PartnerPortIdSubtype, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "PartnerPortId", PartnerPortId, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "TimeToLive", TimeToLive, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "PartnerPortDescription", PartnerPortDescription, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "PartnerSystemName", PartnerSystemName, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "PartnerSystemDescription", PartnerSystemDescription, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "PartnerSystemCapabilities", PartnerSystemCapabilities, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "PartnerEnabledCapabilities", PartnerEnabledCapabilities, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "BytesReceived", BytesReceived, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "FramesExpired", FramesExpired, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "FramesDiscarded", FramesDiscarded, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "FramesReceived", FramesReceived, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "TlvsUnrecognized", TlvsUnrecognized, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "LastUpdate", LastUpdate, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "LastCleared", LastCleared, System.Environment.NewLine);
			s.AppendFormat("  {0} : {1}{2}", "TimeNow", TimeNow, System.Environment.NewLine);
			return s.ToString();
		}
	} // End of class EFX_PortLldp

	/// <summary>
	/// This is a typed list of EFX_ReceiveQueue wrappers, with the same constructor set as
	/// PortLldpList.
	/// </summary>
	public class ReceiveQueueList : System.Collections.Generic.List<EFX_ReceiveQueue>
	{

		// Constructors provided for convenience.

		/// <summary>
		/// Initializes a new instance of the <see cref="ReceiveQueueList"/> class as empty collection.
		/// </summary>
		public ReceiveQueueList() {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ReceiveQueueList"/> class from a supplied collection.
		/// </summary>
		/// <param name="coll">A <see cref="System.Collections.Generic.IEnumerable&lt;EFX_ReceiveQueue&gt;"/> implementation.</param>
		public ReceiveQueueList(System.Collections.Generic.IEnumerable<EFX_ReceiveQueue> coll) : base (coll) {
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ReceiveQueueList"/> class with the minimum defined capacity.
		/// The collection will grow as necessary.
		/// </summary>
		/// <param name="capacity">Initial capacity.</param>
		public ReceiveQueueList(int capacity) : base (capacity) {
		}
	}
	
}
