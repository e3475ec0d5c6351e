using System;
using System.Management;
using System.Collections;
namespace Velnedor.WMI.EFX
{
  public class EFX_PortLacp : EFX
  {
    /// <summary>
    /// The numeric values are compared and cast directly against the raw WMI property values. A
    /// missing property falls back to 0, which here means Short.
    /// </summary>
    public enum PartnerStateLacpTimeoutEnum : byte
    {
      @_Short = 0,
      _Long = 1,
    }
    /// <summary>
    /// A missing property falls back to 0, which here means Active.
    /// </summary>
    public enum PartnerStateLacpActivityEnum : byte
    {
      @_Active = 0,
      _Passive = 1,
    }
    public enum ActorStateLacpTimeoutEnum : byte
    {
      @_Short = 0,
      _Long = 1,
    }
    public enum ActorStateLacpActivityEnum : byte
    {
      @_Active = 0,
      _Passive = 1,
    }
    /// <summary>
    /// A missing property falls back to 0, which here means Unselected. The cast does not check the
    /// value, so a value the enum does not name stays a bare number.
    /// </summary>
    public enum ActorSelectedEnum : byte
    {
      @_Unselected = 0,
      _Standby = 1,
      _Selected = 2,
    }
    /// <summary>
    /// This constructor uses the base class's parameterless constructor. The other constructor
    /// passes a property access handler to the base.
    /// </summary>
    public EFX_PortLacp(ManagementObject mo)
    {
      SetWmiObject( mo );
    }
    public EFX_PortLacp(ManagementObject mo, PropertyAccessHandler handler)
    : base(handler)
    {
      SetWmiObject( mo );
    }
    // Get handling to underlying WMI object
    public void SetWmiObject(ManagementObject mo)
    {
      if (mo == null)
      {
        throw new ArgumentNullException("mo");
      }
      // This is stored as given, and later reads see the values it holds. Refresh through
      // GetLatestOne to get new values.
      wmiObj = mo;
    }

    /// <summary>
    /// Retrieves a collection of EFX_PortLacp
    /// </summary>
    /// <param name="scope">Scope, in which to run the query</param>
    /// <param name="filter">Filter string specifying which instances to pull from WMI</param>
    /// <returns>An instance of PortLacpList class - a subclassed strongly typed
    /// ArrayList</returns>
    public static PortLacpList GetCollection(ManagementScope scope, string filter, QueryExceptionHandler exHandler)
    {
      PortLacpList collection = new PortLacpList();
      try
      {
        // A null filter becomes "DummyInstance = false", so placeholder instances are left out
        // only when the caller gives no filter. A caller's filter replaces this clause entirely
        // and must exclude them itself if that is wanted.
        if (filter == null) {
            filter = "DummyInstance = false";
        }
        ManagementObjectCollection wmiCollection = QueryWMI( scope,  "EFX_PortLacp", filter, exHandler);
        if (wmiCollection != null)
        {
          foreach (ManagementObject mo in wmiCollection)
          {
            collection.Add(new EFX_PortLacp(mo));
          }
        }
        return collection;
      }
      catch (Exception exc)
      {
        if (exHandler != null) {
          // The query text is rebuilt here only for the report. It includes the defaulted filter,
          // because filter was reassigned before the query ran.
          DoException(exHandler,  exc, "SELECT * FROM EFX_PortLacp WHERE " + filter, "from {0}", scope.Path.Path);
        }
        return collection;
      }
    }

    // Collection resulted from a generic query
    public static PortLacpList GetCollection(ManagementScope scope, string filter)
    {
      return GetCollection( scope, filter, null);
    }

    /// <summary>
    /// This is the untyped twin of GetCollection. It has no try/catch and passes no handler, so any
    /// exception from the query or the enumeration reaches the caller.
    /// </summary>
    public static ArrayList GetArrayList(ManagementScope scope, string filter)
    {
      ArrayList collection = new ArrayList();
      if (filter == null) {
          filter = "DummyInstance = false";
      }
      ManagementObjectCollection wmiCollection = QueryWMI( scope,  "EFX_PortLacp", filter, null);
      if (wmiCollection != null)
      {
        foreach (ManagementObject mo in wmiCollection)
        {
          collection.Add( new EFX_PortLacp(mo));
        }
      }
      return collection;
    }
    // Collection resulted from a generic query
    public static PortLacpList GetCollection(ManagementScope scope)
    {
      // The string cast picks the filter overload over the handler overload, so a null filter gets
      // its default.
      return GetCollection( scope,(string)null);
    }
    /// <summary>
    /// Returns exactly one EFX_PortLacp object from the given scope whose key is given,
    /// or null if not found, and calls the supplied exception handler
    /// </summary>
    public static EFX_PortLacp GetExactlyOne(ManagementScope scope, ulong PortId, QueryExceptionHandler exHandler)
    {
      // The query runs before the try block, so anything QueryWMI throws here is not caught by
      // this method's handler.
      ManagementObjectCollection wmiCollection = QueryWMI( scope,  "EFX_PortLacp", "DummyInstance = false AND PortId = "+ PortId.ToString(), exHandler);
      try
      {
        if (wmiCollection == null )
        {
          if (exHandler != null) {
            exHandler( new Exception("No records returned"), "SELECT * FROM EFX_PortLacp WHERE DummyInstance = false AND PortId = "+ PortId.ToString());
          }
          return null;
        }
        // Count enumerates the result. Zero matches and duplicate keys are both treated as not
        // found and reported through the handler, and the method returns null.
        if (wmiCollection.Count != 1 )
        {
          if (exHandler != null) {
            exHandler( new Exception(string.Format("{0} records returned",wmiCollection.Count)), "SELECT * FROM EFX_PortLacp WHERE DummyInstance = false AND PortId = "+ PortId.ToString());
          }
          return null;
        }
        // The loop runs only to reach the single element; its first pass returns.
        foreach (ManagementObject mo in wmiCollection)
        {
          // Only 1 in the collection anyway
          return new EFX_PortLacp(mo);
        }
        // This is reached only if the enumeration yields nothing even though Count was 1.
        return null;
      }
      catch (Exception exc)
      {
        if (exHandler != null) {
          DoException(exHandler,  exc, "SELECT * FROM EFX_PortLacp WHERE DummyInstance = false AND PortId = "+ PortId.ToString(), " from " + scope.Path.Path);
        }
        return null;
      }
    }
    /// <summary>
    /// Method to re-retrieve the context, in case the contents of class has been modified  and there is a need to refresh
    /// </summary>
    /// <param name="scope">Scope, in which to run the query</param>
    /// <param name="exHandler">Delegate to call back when an exception occurs</param>
    /// <returns>New EFX_PortLacp object, updated with the latest data in the WMI</returns>
    public EFX_PortLacp GetLatestOne(ManagementScope scope, QueryExceptionHandler exHandler)
    {
      // The query runs outside the try block, as in GetExactlyOne.
      ManagementObjectCollection wmiCollection = QueryWMI( scope,  "EFX_PortLacp", "DummyInstance = false AND PortId = "+ PortId.ToString(), exHandler);

      try
      {
        if (wmiCollection == null )
        {
          if (exHandler != null) {
            exHandler( new Exception("No records returned"), "SELECT * FROM EFX_PortLacp WHERE DummyInstance = false AND PortId = "+ PortId.ToString());
          }
          return null;
        }
        if (wmiCollection.Count != 1 )
        {
          if (exHandler != null) {
            exHandler( new Exception(string.Format("{0} records returned",wmiCollection.Count)), "SELECT * FROM EFX_PortLacp WHERE DummyInstance = false AND PortId = "+ PortId.ToString());
          }
          return null;
        }

        foreach (ManagementObject mo in wmiCollection)
          {
            return  new EFX_PortLacp(mo);
          }
        return null;
      }
      catch (Exception exc)
      {
        if (exHandler != null) {
          DoException(exHandler,  exc, "SELECT * FROM EFX_PortLacp WHERE DummyInstance = false AND PortId = "+ PortId.ToString(), " from " + scope.Path.Path);
        }
        return null;
      }
    }

    /// <summary>
    /// [WMI property] Active is property of class EFX_PortLacp
    /// </summary>
    public bool Active
    {
      get {
        try
        {
          // Each getter indexes the WMI object on every call and does no caching. Only a
          // ManagementException, the property-not-found case, falls back to the type's default.
          return ((bool)(wmiObj["Active"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(bool);
        }
      }
    }

    /// <summary>
    /// [WMI property] InstanceName is property of class EFX_PortLacp
    /// </summary>
    public string InstanceName
    {
      get {
        try
        {
          // A missing property reads as the empty string, not null.
          return ((string)(wmiObj["InstanceName"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return string.Empty;
        }
      }
    }

    /// <summary>
    /// [WMI property] DummyInstance is property of class EFX_PortLacp
    /// </summary>
    public bool DummyInstance
    {
      get {
        try
        {
          return ((bool)(wmiObj["DummyInstance"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(bool);
        }
      }
    }

    /// <summary>
    /// [WMI property] PortId is property of class EFX_PortLacp
    /// </summary>
    public ulong PortId
    {
      get {
        try
        {
          // PortId is the key that GetExactlyOne, GetLatestOne and CheckInvariants build their
          // queries from. A missing property reads as 0 and would query port 0.
          return ((ulong)(wmiObj["PortId"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI property] ActorSystemPriority is property of class EFX_PortLacp
    /// </summary>
    public ushort ActorSystemPriority
    {
      get {
        try
        {
          return ((ushort)(wmiObj["ActorSystemPriority"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ushort);
        }
      }
    }

    /// <summary>
    /// [WMI property] ActorSystem is property of class EFX_PortLacp
    /// </summary>
    public byte[] ActorSystem
    {
      get {
        try
        {
          // A missing property reads as a new zero-length array, so callers can use Length without
          // a null check.
          return ((byte[])(wmiObj["ActorSystem"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return new byte[0];
        }
      }
    }

    /// <summary>
    /// [WMI property] ActorPortPriority is property of class EFX_PortLacp
    /// </summary>
    public ushort ActorPortPriority
    {
      get {
        try
        {
          return ((ushort)(wmiObj["ActorPortPriority"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ushort);
        }
      }
    }

    /// <summary>
    /// [WMI property] ActorNumber is property of class EFX_PortLacp
    /// </summary>
    public ushort ActorNumber
    {
      get {
        try
        {
          return ((ushort)(wmiObj["ActorNumber"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ushort);
        }
      }
    }

    /// <summary>
    /// [WMI property] ActorSelected is property of class EFX_PortLacp
    /// </summary>
    public EFX_PortLacp.ActorSelectedEnum ActorSelected
    {
      get {
        try
        {
          // The raw value is cast straight to the enum. A missing property gives Unselected.
          return ((EFX_PortLacp.ActorSelectedEnum)(wmiObj["ActorSelected"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(EFX_PortLacp.ActorSelectedEnum);
        }
      }
    }

    /// <summary>
    /// [WMI property] ActorAggregatorId is property of class EFX_PortLacp
    /// </summary>
    public ulong ActorAggregatorId
    {
      get {
        try
        {
          return ((ulong)(wmiObj["ActorAggregatorId"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI property] ActorKey is property of class EFX_PortLacp
    /// </summary>
    public ushort ActorKey
    {
      get {
        try
        {
          return ((ushort)(wmiObj["ActorKey"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ushort);
        }
      }
    }

    /// <summary>
    /// [WMI property] ActorStateLacpActivity is property of class EFX_PortLacp
    /// </summary>
    public EFX_PortLacp.ActorStateLacpActivityEnum ActorStateLacpActivity
    {
      get {
        try
        {
          return ((EFX_PortLacp.ActorStateLacpActivityEnum)(wmiObj["ActorStateLacpActivity"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(EFX_PortLacp.ActorStateLacpActivityEnum);
        }
      }
    }

    /// <summary>
    /// [WMI property] ActorStateLacpTimeout is property of class EFX_PortLacp
    /// </summary>
    public EFX_PortLacp.ActorStateLacpTimeoutEnum ActorStateLacpTimeout
    {
      get {
        try
        {
          return ((EFX_PortLacp.ActorStateLacpTimeoutEnum)(wmiObj["ActorStateLacpTimeout"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(EFX_PortLacp.ActorStateLacpTimeoutEnum);
        }
      }
    }

    /// <summary>
    /// [WMI property] ActorStateAggregation is property of class EFX_PortLacp
    /// </summary>
    public bool ActorStateAggregation
    {
      get {
        try
        {
          return ((bool)(wmiObj["ActorStateAggregation"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(bool);
        }
      }
    }

    /// <summary>
    /// [WMI property] ActorStateSynchronization is property of class EFX_PortLacp
    /// </summary>
    public bool ActorStateSynchronization
    {
      get {
        try
        {
          return ((bool)(wmiObj["ActorStateSynchronization"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(bool);
        }
      }
    }

    /// <summary>
    /// [WMI property] ActorStateCollecting is property of class EFX_PortLacp
    /// </summary>
    public bool ActorStateCollecting
    {
      get {
        try
        {
          return ((bool)(wmiObj["ActorStateCollecting"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(bool);
        }
      }
    }

    /// <summary>
    /// [WMI property] ActorStateDistributing is property of class EFX_PortLacp
    /// </summary>
    public bool ActorStateDistributing
    {
      get {
        try
        {
          return ((bool)(wmiObj["ActorStateDistributing"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(bool);
        }
      }
    }

    /// <summary>
    /// [WMI property] ActorStateDefaulted is property of class EFX_PortLacp
    /// </summary>
    public bool ActorStateDefaulted
    {
      get {
        try
        {
          return ((bool)(wmiObj["ActorStateDefaulted"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(bool);
        }
      }
    }

    /// <summary>
    /// [WMI property] ActorStateExpired is property of class EFX_PortLacp
    /// </summary>
    public bool ActorStateExpired
    {
      get {
        try
        {
          return ((bool)(wmiObj["ActorStateExpired"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(bool);
        }
      }
    }

    /// <summary>
    /// [WMI property] PartnerSystemPriority is property of class EFX_PortLacp
    /// </summary>
    public ushort PartnerSystemPriority
    {
      get {
        try
        {
          return ((ushort)(wmiObj["PartnerSystemPriority"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ushort);
        }
      }
    }

    /// <summary>
    /// [WMI property] PartnerSystem is property of class EFX_PortLacp
    /// </summary>
    public byte[] PartnerSystem
    {
      get {
        try
        {
          return ((byte[])(wmiObj["PartnerSystem"] ) );
        }
        catch (ManagementException )
        { //Property not found
          // This works like ActorSystem: a missing property gives a zero-length array.
          return new byte[0];
        }
      }
    }

    /// <summary>
    /// [WMI property] PartnerPortPriority is property of class EFX_PortLacp
    /// </summary>
    public ushort PartnerPortPriority
    {
      get {
        try
        {
          return ((ushort)(wmiObj["PartnerPortPriority"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ushort);
        }
      }
    }

    /// <summary>
    /// [WMI property] PartnerNumber is property of class EFX_PortLacp
    /// </summary>
    public ushort PartnerNumber
    {
      get {
        try
        {
          return ((ushort)(wmiObj["PartnerNumber"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ushort);
        }
      }
    }

    /// <summary>
    /// [WMI property] PartnerKey is property of class EFX_PortLacp
    /// </summary>
    public ushort PartnerKey
    {
      get {
        try
        {
          return ((ushort)(wmiObj["PartnerKey"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ushort);
        }
      }
    }

    /// <summary>
    /// [WMI property] PartnerStateLacpActivity is property of class EFX_PortLacp
    /// </summary>
    public EFX_PortLacp.PartnerStateLacpActivityEnum PartnerStateLacpActivity
    {
      get {
        try
        {
          return ((EFX_PortLacp.PartnerStateLacpActivityEnum)(wmiObj["PartnerStateLacpActivity"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(EFX_PortLacp.PartnerStateLacpActivityEnum);
        }
      }
    }

    /// <summary>
    /// [WMI property] PartnerStateLacpTimeout is property of class EFX_PortLacp
    /// </summary>
    public EFX_PortLacp.PartnerStateLacpTimeoutEnum PartnerStateLacpTimeout
    {
      get {
        try
        {
          return ((EFX_PortLacp.PartnerStateLacpTimeoutEnum)(wmiObj["PartnerStateLacpTimeout"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(EFX_PortLacp.PartnerStateLacpTimeoutEnum);
        }
      }
    }

    /// <summary>
    /// [WMI property] PartnerStateAggregation is property of class EFX_PortLacp
    /// </summary>
    public bool PartnerStateAggregation
    {
      get {
        try
        {
          return ((bool)(wmiObj["PartnerStateAggregation"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(bool);
        }
      }
    }

    /// <summary>
    /// [WMI property] PartnerStateSynchronization is property of class EFX_PortLacp
    /// </summary>
    public bool PartnerStateSynchronization
    {
      get {
        try
        {
          return ((bool)(wmiObj["PartnerStateSynchronization"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(bool);
        }
      }
    }

    /// <summary>
    /// [WMI property] PartnerStateCollecting is property of class EFX_PortLacp
    /// </summary>
    public bool PartnerStateCollecting
    {
      get {
        try
        {
          return ((bool)(wmiObj["PartnerStateCollecting"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(bool);
        }
      }
    }

    /// <summary>
    /// [WMI property] PartnerStateDistributing is property of class EFX_PortLacp
    /// </summary>
    public bool PartnerStateDistributing
    {
      get {
        try
        {
          return ((bool)(wmiObj["PartnerStateDistributing"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(bool);
        }
      }
    }

    /// <summary>
    /// [WMI property] PartnerStateDefaulted is property of class EFX_PortLacp
    /// </summary>
    public bool PartnerStateDefaulted
    {
      get {
        try
        {
          return ((bool)(wmiObj["PartnerStateDefaulted"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(bool);
        }
      }
    }

    /// <summary>
    /// [WMI property] PartnerStateExpired is property of class EFX_PortLacp
    /// </summary>
    public bool PartnerStateExpired
    {
      get {
        try
        {
          return ((bool)(wmiObj["PartnerStateExpired"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(bool);
        }
      }
    }

    /// <summary>
    /// [WMI property] ControlPdusReceived is property of class EFX_PortLacp
    /// </summary>
    public ulong ControlPdusReceived
    {
      get {
        try
        {
          // This is one of the counters that the clear method resets, going by its name. A missing
          // property reads as 0.
          return ((ulong)(wmiObj["ControlPdusReceived"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI property] MarkerPdusReceived is property of class EFX_PortLacp
    /// </summary>
    public ulong MarkerPdusReceived
    {
      get {
        try
        {
          return ((ulong)(wmiObj["MarkerPdusReceived"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI property] MarkerResponsePdusReceived is property of class EFX_PortLacp
    /// </summary>
    public ulong MarkerResponsePdusReceived
    {
      get {
        try
        {
          return ((ulong)(wmiObj["MarkerResponsePdusReceived"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI property] UnknownPdusReceived is property of class EFX_PortLacp
    /// </summary>
    public ulong UnknownPdusReceived
    {
      get {
        try
        {
          return ((ulong)(wmiObj["UnknownPdusReceived"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI property] BytesReceived is property of class EFX_PortLacp
    /// </summary>
    public ulong BytesReceived
    {
      get {
        try
        {
          return ((ulong)(wmiObj["BytesReceived"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI property] ReceiveErrors is property of class EFX_PortLacp
    /// </summary>
    public ulong ReceiveErrors
    {
      get {
        try
        {
          return ((ulong)(wmiObj["ReceiveErrors"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI property] ControlPdusTransmitted is property of class EFX_PortLacp
    /// </summary>
    public ulong ControlPdusTransmitted
    {
      get {
        try
        {
          return ((ulong)(wmiObj["ControlPdusTransmitted"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI property] MarkerPdusTransmitted is property of class EFX_PortLacp
    /// </summary>
    public ulong MarkerPdusTransmitted
    {
      get {
        try
        {
          return ((ulong)(wmiObj["MarkerPdusTransmitted"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI property] MarkerResponsePdusTransmitted is property of class EFX_PortLacp
    /// </summary>
    public ulong MarkerResponsePdusTransmitted
    {
      get {
        try
        {
          return ((ulong)(wmiObj["MarkerResponsePdusTransmitted"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI property] BytesTransmitted is property of class EFX_PortLacp
    /// </summary>
    public ulong BytesTransmitted
    {
      get {
        try
        {
          return ((ulong)(wmiObj["BytesTransmitted"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI property] TransmitErrors is property of class EFX_PortLacp
    /// </summary>
    public ulong TransmitErrors
    {
      get {
        try
        {
          return ((ulong)(wmiObj["TransmitErrors"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI property] LastUpdate is property of class EFX_PortLacp
    /// </summary>
    public ulong LastUpdate
    {
      get {
        try
        {
          // This is a raw ulong with no unit conversion done here. A missing property reads as 0.
          return ((ulong)(wmiObj["LastUpdate"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI property] LastCleared is property of class EFX_PortLacp
    /// </summary>
    public ulong LastCleared
    {
      get {
        try
        {
          return ((ulong)(wmiObj["LastCleared"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI property] TimeNow is property of class EFX_PortLacp
    /// </summary>
    public ulong TimeNow
    {
      get {
        try
        {
          return ((ulong)(wmiObj["TimeNow"] ) );
        }
        catch (ManagementException )
        { //Property not found
          return default(ulong);
        }
      }
    }

    /// <summary>
    /// [WMI method] EFX_PortLacp_ClearStatistics is method of class EFX_PortLacp
    /// </summary>
    /// <param name="CompletionCode">Out parameter: type uint</param>
    public void EFX_PortLacp_ClearStatistics(out uint CompletionCode)
    {
      // The method takes no inputs, so null is passed for the input parameters.
      ManagementBaseObject inParams = null;
      // The call acts on the live instance held in wmiObj. Property values already read by callers
      // are not refreshed, so use GetLatestOne to see the cleared counters.
      ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_PortLacp_ClearStatistics", inParams, null );
      // The completion code is passed back as is, with no meaning given to it here. The cast
      // requires the output to hold a uint value.
      CompletionCode = (System.UInt32) outParams["CompletionCode"];
    }
    //Check invariant variables in this object to see if the current actual system state has no discrepancy.
    //Parameters: scope - Scope object for the query to look up the current state
    //            dict - dictionary object with keys as prop names that need not be checked
    //            err - an out parameter which will be a multi-line string dump of discrepancies
    public bool CheckInvariants(ManagementScope scope, System.Collections.Generic.Dictionary<string,bool> dict, out string err)
    {
      // Every comparison below reads a property of this wrapper and a property of the fresh
      // snapshot, and each read goes to its own WMI object. "Expected" is this object's value and
      // "got" is the live value.
      System.Text.StringBuilder result = new System.Text.StringBuilder();
      // The check only goes ahead when exactly one instance matches; zero or several matches
      // fail at once, and err gives the count.
      PortLacpList self = GetCollection(scope, "DummyInstance = false AND PortId = "+ PortId.ToString());
      if (self.Count != 1)
      {
        err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)",self.Count);
        return false;
      }
      // A null dictionary means nothing is skipped and every compared property is checked. Only
      // the keys matter; the bool values are never read.
      if (dict == null)
      {
          dict = new System.Collections.Generic.Dictionary<string,bool>();
      }
      if (!dict.ContainsKey("PortId"))
      {
        if(PortId!=self[0].PortId)
        {
          result.AppendFormat("Expected PortId={0}, got {1}"+Environment.NewLine , PortId, self[0].PortId);
        }
      }
      if (!dict.ContainsKey("ActorSystemPriority"))
      {
        if(ActorSystemPriority!=self[0].ActorSystemPriority)
        {
          result.AppendFormat("Expected ActorSystemPriority={0}, got {1}"+Environment.NewLine , ActorSystemPriority, self[0].ActorSystemPriority);
        }
      }
      // A length difference ends the whole check at once. Differences already gathered in result
      // are dropped, and err then holds only the size line. Missing properties read as empty
      // arrays, so a missing array on one side and a non-empty one on the other also lands here.
      if (!dict.ContainsKey("ActorSystem"))
      {
        if (self[0].ActorSystem.Length != ActorSystem.Length)
        {
          err = String.Format("Array size error: ActorSystem[{0}] != list[0].ActorSystem[{1}]"+Environment.NewLine,ActorSystem.Length,self[0].ActorSystem.Length);
          return false;
        }
        // Both arrays have the same length at this point, so indexing the live copy with this
        // bound stays in range.
        for (int i = 0; i < ActorSystem.Length; i++)
        {
          if(ActorSystem[i]!=self[0].ActorSystem[i])
          {
            result.AppendFormat("Expected ActorSystem={0}, got {1}"+Environment.NewLine , ActorSystem, self[0].ActorSystem);
          }
        }
      }
      if (!dict.ContainsKey("ActorPortPriority"))
      {
        if(ActorPortPriority!=self[0].ActorPortPriority)
        {
          result.AppendFormat("Expected ActorPortPriority={0}, got {1}"+Environment.NewLine , ActorPortPriority, self[0].ActorPortPriority);
        }
      }
      if (!dict.ContainsKey("ActorNumber"))
      {
        if(ActorNumber!=self[0].ActorNumber)
        {
          result.AppendFormat("Expected ActorNumber={0}, got {1}"+Environment.NewLine , ActorNumber, self[0].ActorNumber);
        }
      }
      if (!dict.ContainsKey("ActorSelected"))
      {
        if(ActorSelected!=self[0].ActorSelected)
        {
          result.AppendFormat("Expected ActorSelected={0}, got {1}"+Environment.NewLine , ActorSelected, self[0].ActorSelected);
        }
      }
      if (!dict.ContainsKey("ActorAggregatorId"))
      {
        if(ActorAggregatorId!=self[0].ActorAggregatorId)
        {
          result.AppendFormat("Expected ActorAggregatorId={0}, got {1}"+Environment.NewLine , ActorAggregatorId, self[0].ActorAggregatorId);
        }
      }
      if (!dict.ContainsKey("ActorKey"))
      {
        if(ActorKey!=self[0].ActorKey)
        {
          result.AppendFormat("Expected ActorKey={0}, got {1}"+Environment.NewLine , ActorKey, self[0].ActorKey);
        }
      }
      if (!dict.ContainsKey("ActorStateLacpActivity"))
      {
        if(ActorStateLacpActivity!=self[0].ActorStateLacpActivity)
        {
          result.AppendFormat("Expected ActorStateLacpActivity={0}, got {1}"+Environment.NewLine , ActorStateLacpActivity, self[0].ActorStateLacpActivity);
        }
      }
      if (!dict.ContainsKey("ActorStateLacpTimeout"))
      {
        if(ActorStateLacpTimeout!=self[0].ActorStateLacpTimeout)
        {
          result.AppendFormat("Expected ActorStateLacpTimeout={0}, got {1}"+Environment.NewLine , ActorStateLacpTimeout, self[0].ActorStateLacpTimeout);
        }
      }
      if (!dict.ContainsKey("ActorStateAggregation"))
      {
        if(ActorStateAggregation!=self[0].ActorStateAggregation)
        {
          result.AppendFormat("Expected ActorStateAggregation={0}, got {1}"+Environment.NewLine , ActorStateAggregation, self[0].ActorStateAggregation);
        }
      }
      if (!dict.ContainsKey("ActorStateSynchronization"))
      {
        if(ActorStateSynchronization!=self[0].ActorStateSynchronization)
        {
          result.AppendFormat("Expected ActorStateSynchronization={0}, got {1}"+Environment.NewLine , ActorStateSynchronization, self[0].ActorStateSynchronization);
        }
      }
      if (!dict.ContainsKey("ActorStateCollecting"))
      {
        if(ActorStateCollecting!=self[0].ActorStateCollecting)
        {
          result.AppendFormat("Expected ActorStateCollecting={0}, got {1}"+Environment.NewLine , ActorStateCollecting, self[0].ActorStateCollecting);
        }
      }
      if (!dict.ContainsKey("ActorStateDistributing"))
      {
        if(ActorStateDistributing!=self[0].ActorStateDistributing)
        {
          result.AppendFormat("Expected ActorStateDistributing={0}, got {1}"+Environment.NewLine , ActorStateDistributing, self[0].ActorStateDistributing);
        }
      }
      if (!dict.ContainsKey("ActorStateDefaulted"))
      {
        if(ActorStateDefaulted!=self[0].ActorStateDefaulted)
        {
          result.AppendFormat("Expected ActorStateDefaulted={0}, got {1}"+Environment.NewLine , ActorStateDefaulted, self[0].ActorStateDefaulted);
        }
      }
      if (!dict.ContainsKey("ActorStateExpired"))
      {
        if(ActorStateExpired!=self[0].ActorStateExpired)
        {
          result.AppendFormat("Expected ActorStateExpired={0}, got {1}"+Environment.NewLine , ActorStateExpired, self[0].ActorStateExpired);
        }
      }
      if (!dict.ContainsKey("PartnerSystemPriority"))
      {
        if(PartnerSystemPriority!=self[0].PartnerSystemPriority)
        {
          result.AppendFormat("Expected PartnerSystemPriority={0}, got {1}"+Environment.NewLine , PartnerSystemPriority, self[0].PartnerSystemPriority);
        }
      }
      if (!dict.ContainsKey("PartnerSystem"))
      {
        if (self[0].PartnerSystem.Length != PartnerSystem.Length)
        {
          err = String.Format("Array size error: PartnerSystem[{0}] != list[0].PartnerSystem[{1}]"+Environment.NewLine,PartnerSystem.Length,self[0].PartnerSystem.Length);
          return false;
        }
        for (int i = 0; i < PartnerSystem.Length; i++)
        {
          if(PartnerSystem[i]!=self[0].PartnerSystem[i])
          {
            result.AppendFormat("Expected PartnerSystem={0}, got {1}"+Environment.NewLine , PartnerSystem, self[0].PartnerSystem);
          }
        }
      }
      if (!dict.ContainsKey("PartnerPortPriority"))
      {
        if(PartnerPortPriority!=self[0].PartnerPortPriority)
        {
          result.AppendFormat("Expected PartnerPortPriority={0}, got {1}"+Environment.NewLine , PartnerPortPriority, self[0].PartnerPortPriority);
        }
      }
      if (!dict.ContainsKey("PartnerNumber"))
      {
        if(PartnerNumber!=self[0].PartnerNumber)
        {
          result.AppendFormat("Expected PartnerNumber={0}, got {1}"+Environment.NewLine , PartnerNumber, self[0].PartnerNumber);
        }
      }
      if (!dict.ContainsKey("PartnerKey"))
      {
        if(PartnerKey!=self[0].PartnerKey)
        {
          result.AppendFormat("Expected PartnerKey={0}, got {1}"+Environment.NewLine , PartnerKey, self[0].PartnerKey);
        }
      }
      if (!dict.ContainsKey("PartnerStateLacpActivity"))
      {
        if(PartnerStateLacpActivity!=self[0].PartnerStateLacpActivity)
        {
          result.AppendFormat("Expected PartnerStateLacpActivity={0}, got {1}"+Environment.NewLine , PartnerStateLacpActivity, self[0].PartnerStateLacpActivity);
        }
      }
      if (!dict.ContainsKey("PartnerStateLacpTimeout"))
      {
        if(PartnerStateLacpTimeout!=self[0].PartnerStateLacpTimeout)
        {
          result.AppendFormat("Expected PartnerStateLacpTimeout={0}, got {1}"+Environment.NewLine , PartnerStateLacpTimeout, self[0].PartnerStateLacpTimeout);
        }
      }
      if (!dict.ContainsKey("PartnerStateAggregation"))
      {
        if(PartnerStateAggregation!=self[0].PartnerStateAggregation)
        {
          result.AppendFormat("Expected PartnerStateAggregation={0}, got {1}"+Environment.NewLine , PartnerStateAggregation, self[0].PartnerStateAggregation);
        }
      }
      if (!dict.ContainsKey("PartnerStateSynchronization"))
      {
        if(PartnerStateSynchronization!=self[0].PartnerStateSynchronization)
        {
          result.AppendFormat("Expected PartnerStateSynchronization={0}, got {1}"+Environment.NewLine , PartnerStateSynchronization, self[0].PartnerStateSynchronization);
        }
      }
      if (!dict.ContainsKey("PartnerStateCollecting"))
      {
        if(PartnerStateCollecting!=self[0].PartnerStateCollecting)
        {
          result.AppendFormat("Expected PartnerStateCollecting={0}, got {1}"+Environment.NewLine , PartnerStateCollecting, self[0].PartnerStateCollecting);
        }
      }
      if (!dict.ContainsKey("PartnerStateDistributing"))
      {
        if(PartnerStateDistributing!=self[0].PartnerStateDistributing)
        {
          result.AppendFormat("Expected PartnerStateDistributing={0}, got {1}"+Environment.NewLine , PartnerStateDistributing, self[0].PartnerStateDistributing);
        }
      }
      if (!dict.ContainsKey("PartnerStateDefaulted"))
      {
        if(PartnerStateDefaulted!=self[0].PartnerStateDefaulted)
        {
          result.AppendFormat("Expected PartnerStateDefaulted={0}, got {1}"+Environment.NewLine , PartnerStateDefaulted, self[0].PartnerStateDefaulted);
        }
      }
      if (!dict.ContainsKey("PartnerStateExpired"))
      {
        if(PartnerStateExpired!=self[0].PartnerStateExpired)
        {
          result.AppendFormat("Expected PartnerStateExpired={0}, got {1}"+Environment.NewLine , PartnerStateExpired, self[0].PartnerStateExpired);
        }
      }
      // Only identity, actor and partner settings are compared above. The traffic counters and the
      // LastUpdate, LastCleared and TimeNow values are never checked, so traffic or clock changes
      // alone cannot make the check fail.
      err=result.ToString();
      // The check passes only when no mismatch line was added. Every line ends in a newline, so
      // trimming turns a report with no mismatches into the empty string.
      return (err.Trim().Length == 0);
    }
    public override string ToString()
    {
      // Each line reads its property live, so the summary shows the WMI object's current values. A
      // missing property shows the getter's default.
      System.Text.StringBuilder result = new System.Text.StringBuilder();
      result.Append( "EFX_PortLacp:" + Environment.NewLine );
      // InstanceName and Active are not part of this summary.
      result.AppendFormat("  DummyInstance : {0}{1}",DummyInstance,Environment.NewLine );
      result.AppendFormat("  PortId : {0}{1}",PortId,Environment.NewLine );
      result.AppendFormat("  ActorSystemPriority : {0}{1}",ActorSystemPriority,Environment.NewLine );
      result.AppendFormat("  ActorSystem : {0}{1}",ActorSystem,Environment.NewLine );
      result.AppendFormat("  ActorPortPriority : {0}{1}",ActorPortPriority,Environment.NewLine );
      result.AppendFormat("  ActorNumber : {0}{1}",ActorNumber,Environment.NewLine );
      result.AppendFormat("  ActorSelected : {0}{1}",ActorSelected,Environment.NewLine );
      result.AppendFormat("  ActorAggregatorId : {0}{1}",ActorAggregatorId,Environment.NewLine );
      result.AppendFormat("  ActorKey : {0}{1}",ActorKey,Environment.NewLine );
      result.AppendFormat("  ActorStateLacpActivity : {0}{1}",ActorStateLacpActivity,Environment.NewLine );
      result.AppendFormat("  ActorStateLacpTimeout : {0}{1}",ActorStateLacpTimeout,Environment.NewLine );
      result.AppendFormat("  ActorStateAggregation : {0}{1}",ActorStateAggregation,Environment.NewLine );
      result.AppendFormat("  ActorStateSynchronization : {0}{1}",ActorStateSynchronization,Environment.NewLine );
      result.AppendFormat("  ActorStateCollecting : {0}{1}",ActorStateCollecting,Environment.NewLine );
      result.AppendFormat("  ActorStateDistributing : {0}{1}",ActorStateDistributing,Environment.NewLine );
      result.AppendFormat("  ActorStateDefaulted : {0}{1}",ActorStateDefaulted,Environment.NewLine );
      result.AppendFormat("  ActorStateExpired : {0}{1}",ActorStateExpired,Environment.NewLine );
      result.AppendFormat("  PartnerSystemPriority : {0}{1}",PartnerSystemPriority,Environment.NewLine );
      result.AppendFormat("  PartnerSystem : {0}{1}",PartnerSystem,Environment.NewLine );
      result.AppendFormat("  PartnerPortPriority : {0}{1}",PartnerPortPriority,Environment.NewLine );
      result.AppendFormat("  PartnerNumber : {0}{1}",PartnerNumber,Environment.NewLine );
      result.AppendFormat("  PartnerKey : {0}{1}",PartnerKey,Environment.NewLine );
      result.AppendFormat("  PartnerStateLacpActivity : {0}{1}",PartnerStateLacpActivity,Environment.NewLine );
      result.AppendFormat("  PartnerStateLacpTimeout : {0}{1}",PartnerStateLacpTimeout,Environment.NewLine );
      result.AppendFormat("  PartnerStateAggregation : {0}{1}",PartnerStateAggregation,Environment.NewLine );
      result.AppendFormat("  PartnerStateSynchronization : {0}{1}",PartnerStateSynchronization,Environment.NewLine );
      result.AppendFormat("  PartnerStateCollecting : {0}{1}",PartnerStateCollecting,Environment.NewLine );
      result.AppendFormat("  PartnerStateDistributing : {0}{1}",PartnerStateDistributing,Environment.NewLine );
      result.AppendFormat("  PartnerStateDefaulted : {0}{1}",PartnerStateDefaulted,Environment.NewLine );
      result.AppendFormat("  PartnerStateExpired : {0}{1}",PartnerStateExpired,Environment.NewLine );
      result.AppendFormat("  ControlPdusReceived : {0}{1}",ControlPdusReceived,Environment.NewLine );
      result.AppendFormat("  MarkerPdusReceived : {0}{1}",MarkerPdusReceived,Environment.NewLine );
      result.AppendFormat("  MarkerResponsePdusReceived : {0}{1}",MarkerResponsePdusReceived,Environment.NewLine );
      result.AppendFormat("  UnknownPdusReceived : {0}{1}",UnknownPdusReceived,Environment.NewLine );
      result.AppendFormat("  BytesReceived : {0}{1}",BytesReceived,Environment.NewLine );
      result.AppendFormat("  ReceiveErrors : {0}{1}",ReceiveErrors,Environment.NewLine );
      result.AppendFormat("  ControlPdusTransmitted : {0}{1}",ControlPdusTransmitted,Environment.NewLine );
      result.AppendFormat("  MarkerPdusTransmitted : {0}{1}",MarkerPdusTransmitted,Environment.NewLine );
      result.AppendFormat("  MarkerResponsePdusTransmitted : {0}{1}",MarkerResponsePdusTransmitted,Environment.NewLine );
      result.AppendFormat("  BytesTransmitted : {0}{1}",BytesTransmitted,Environment.NewLine );
      result.AppendFormat("  TransmitErrors : {0}{1}",TransmitErrors,Environment.NewLine );
      result.AppendFormat("  LastUpdate : {0}{1}",LastUpdate,Environment.NewLine );
      result.AppendFormat("  LastCleared : {0}{1}",LastCleared,Environment.NewLine );
      result.AppendFormat("  TimeNow : {0}{1}",TimeNow,Environment.NewLine );
      return result.ToString();
    }
  }
}
