/*
 * Wraps WMI instances of the EFX_Root class in a typed object and gives static helpers that run a
 * query over a ManagementScope and turn each returned ManagementObject into an EFX_Root. The
 * wrapped object sits in the inherited wmiObj field, which both constructors set through
 * SetWmiObject. Each property getter reads one named WMI property from that object and returns
 * false, zero or an empty string when it catches a failure. Each method wrapper sets its inputs by
 * name, calls InvokeMethod and unboxes the outputs. CheckInvariants compares an instance already
 * held with a freshly queried one, property by property, and ToString prints most properties as
 * indented lines; the namespace also holds TransmitQueueList, a typed list of EFX_TransmitQueue.
 */
namespace Velnedor.WMI.EFX
{
    using System;
    using System.Management;
    using System.Collections;
    using System.Collections.Generic;
    using System.Text;
    using Microsoft.Win32;


    /// <summary>
    /// This is a facility that will eventually allow us to do CIM snapshots and comparisons.
    /// </summary>
    public class EFX_Root : EFX
    {
        /// <summary>
        /// Length bounds named after the properties they go with; each is 256 except
        /// LockString_MaxLength, which is 127.
        /// </summary>
        public const int DeviceInterfaceFilePath_MaxLength = 256;
        public const int LockString_MaxLength = 127;
        public const int DriverVersion_MaxLength = 256;
        public const int BusDriverName_MaxLength = 256;
        public const int SupportsVlans_MaxLength = 256;
        public const int SupportsPortGroups_MaxLength = 256;
        public const int SupportsDiagnostics_MaxLength = 256;
        public const int MaxVlansPerGroup_MaxLength = 256;
        public const int MaxVlansPerHost_MaxLength = 256;
        public const int MaxPortsPerGroup_MaxLength = 256;
        public const int MaxPortsPerHost_MaxLength = 256;
        public const int MaxPortGroups_MaxLength = 256;
        public const int NextPortId_MaxLength = 256;
        public const int NextPortGroupId_MaxLength = 256;
        public const int NextNetworkAdapterId_MaxLength = 256;
        public const int SupportsTcpConnectionOffload_MaxLength = 256;
        public const int SupportsEfxPortgroupCreatenetworkadapterex_MaxLength = 256;
        public const int DriverBuild_MaxLength = 256;
        public const int SupportsInUseBySystemSpecialFileFlags_MaxLength = 256;
        public const int SupportsLinkAggregation_MaxLength = 256;
        public const int FlexnicVersion_MaxLength = 256;
        public const int MachineWordSize_MaxLength = 256;
        public const int PlatformDdiVersion_MaxLength = 256;

        /// <summary>
        /// The base is built without a property access handler, then the object is stored through
        /// SetWmiObject, so a null mo throws ArgumentNullException here rather than at the first
        /// property read.
        /// </summary>
        public EFX_Root(ManagementObject mo) : base()
        {
            SetWmiObject(mo); 
        }

        /// <summary>
        /// Works like the one-argument constructor, except the handler goes to the EFX base
        /// constructor, which runs before the WMI object is stored.
        /// </summary>
        public EFX_Root(ManagementObject mo, EFX.PropertyAccessHandler handler) : base(handler) 
        {
            SetWmiObject(mo);
        }
        
        /// <summary>
        /// Replaces the wrapped WMI object; every later property read and method call goes to the
        /// object given here. Both constructors pass through this null check, so an EFX_Root they
        /// build holds a non-null wmiObj.
        /// </summary>
        public void SetWmiObject(ManagementObject mo)
        {
            if ( mo == null ) { 
                throw new System.ArgumentNullException("mo");
            } 
            wmiObj = mo; 
        }

        /// <remarks>
        /// Exceptions are not thrown; you are allowed to specify your own
        /// error handler as the third parameter.
        /// The exception handler method should accept an Exception and a string as its 
        /// parameters.
        /// </remarks>
        public static RootList GetCollection (ManagementScope scope, string filter, EFX.QueryExceptionHandler exHandler)
        {
            // Created before the try so the catch block can still return whatever was collected;
            // an exception partway through the loop yields the partial list, not null.
            RootList items = new RootList();
            try {
                // A null filter becomes "DummyInstance = false", the same clause GetExactlyOne
                // uses; the catch block shows the filter is used as the WHERE clause text. An
                // empty string is passed through unchanged.
                if ( filter == null ) {
                    filter = "DummyInstance = false";
                }
                // The handler is also passed into QueryWMI. A null result adds nothing, so the
                // caller gets an empty list with no error report from this method.
                ManagementObjectCollection objs = EFX.QueryWMI(scope, "EFX_Root", filter, exHandler);
                if ( objs != null ) {
                    // Enumerating the collection walks the query results, and each result is
                    // wrapped by the handler-less constructor, so the items do not carry
                    // exHandler.
                    foreach ( ManagementObject o in objs ) {
                        EFX_Root t = new EFX_Root(o);
                        items.Add( t );
                    }
                }
                return items;
            } catch (System.Exception e) {
            // Without a handler the exception is dropped and the caller sees only the list. The
            // reported query text is rebuilt from the effective filter, so a null filter that was
            // defaulted shows up as "DummyInstance = false".
            if ( exHandler != null ) { 
                EFX.DoException( exHandler, e, "SELECT * FROM EFX_Root WHERE " + filter ,"from {0}", scope.Path.Path );
            }
            return items;
            }
        }


        
        /// <summary>
        /// No handler is given, so a failure inside the three-argument overload ends in its catch
        /// block and produces an empty or partial list with no report.
        /// </summary>
        public static RootList GetCollection (ManagementScope scope, string filter)
        {
            return GetCollection(scope,filter,null);
        }
        
        /// <summary>
        /// Uses the same default filter and query as GetCollection but fills an untyped ArrayList
        /// and has no try block, so any exception thrown while querying or enumerating the results
        /// reaches the caller.
        /// </summary>
        public static ArrayList GetArrayList(ManagementScope scope, string filter)
        {
            ArrayList thing = new ArrayList();
            if ( filter == null ) {
                filter = "DummyInstance = false";
            }
            ManagementObjectCollection objs = EFX.QueryWMI(scope, "EFX_Root", filter, null);
            if ( objs != null ) {
                foreach ( ManagementObject o in objs ) {
                    EFX_Root t = new EFX_Root(o);
                    thing.Add( t );
                }
            }
            return thing;
        }
        

        /// <summary>
        /// Uses the default filter: GetCollection(scope) behaves like GetCollection(scope, null,
        /// null), with "DummyInstance = false" as the clause.
        /// </summary>
        public static RootList GetCollection ( ManagementScope scope )
        {
            return GetCollection(scope,null);
        }
        
        /// <remarks>If the query does not yield exactly one instance, null is returned</remarks>
        public static EFX_Root GetExactlyOne(ManagementScope scope, EFX.QueryExceptionHandler exHandler)
        {
            // The query call is outside the try, so an exception escaping QueryWMI is not caught
            // by this method's catch block. The filter is fixed, and no caller filter is accepted.
            ManagementObjectCollection objs = EFX.QueryWMI(scope, "EFX_Root","DummyInstance = false", exHandler);                          
            try {
                // A null collection is reported to the handler as "No records returned" before
                // null is returned, in the same message form as the count check below.
                if ( objs == null ) 
                {
                    if ( exHandler != null  ) { 
                        exHandler( new System.Exception("No records returned"), "SELECT * FROM EFX_Root WHERE DummyInstance = false" );
                    }
                    return null;
                } 
                // Count enumerates the results. For example, two matching instances produce "2
                // records returned" and a null result, so the caller never gets an arbitrary one
                // of several.
                if (objs.Count != 1) 
                {
                    if ( exHandler != null  ) { 
                        exHandler( new System.Exception(String.Format("{0} records returned",objs.Count)),"SELECT * FROM EFX_Root WHERE DummyInstance = false");
                    }
                    return null;
                }
          
                // With the count checked to be one, the loop body runs once and returns that
                // instance wrapped without a handler. The return after the loop is there because
                // C# needs a value on every path.
                foreach( ManagementObject o in objs ) 
                {
                    return new EFX_Root(o);
                }
                return null;
            } catch (System.Exception e) {
                // Failures while counting or enumerating arrive here. The handler receives the
                // exception, the fixed query text and a suffix naming the scope path, and null is
                // returned just as for a wrong count.
                if ( exHandler != null ) { 
                    EFX.DoException( exHandler, e, "SELECT * FROM EFX_Root WHERE DummyInstance = false" , " from " + scope.Path.Path );
                }
                return null;
            }
        }


        /// <remarks>If the query does not yield exactly one instance, null is returned</remarks>
        public EFX_Root GetLatestOne(ManagementScope scope, EFX.QueryExceptionHandler exHandler)
        {
            // Runs the same fixed query with the same null, count and enumeration steps as
            // GetExactlyOne. It reads no field of this instance and returns a new EFX_Root instead
            // of updating the one it is called on.
            ManagementObjectCollection objs = EFX.QueryWMI(scope, "EFX_Root","DummyInstance = false", exHandler);                          
            try {
                if ( objs == null ) 
                {
                    if ( exHandler != null  ) { 
                        exHandler( new System.Exception("No records returned"), "SELECT * FROM EFX_Root WHERE DummyInstance = false" );
                    }
                    return null;
                } 
                // Exactly one result is required here too; zero or several instances are reported
                // by count to the handler and give null.
                if (objs.Count != 1) 
                {
                    if ( exHandler != null  ) { 
                        exHandler( new System.Exception(String.Format("{0} records returned",objs.Count)),"SELECT * FROM EFX_Root WHERE DummyInstance = false");
                    }
                    return null;
                }
          
                foreach( ManagementObject o in objs ) 
                {
                    return new EFX_Root(o);
                }
                return null;
            } catch (System.Exception e) {
                if ( exHandler != null ) { 
                    EFX.DoException( exHandler, e, "SELECT * FROM EFX_Root WHERE DummyInstance = false" , " from " + scope.Path.Path );
                }
                return null;
            }
        }
        
        /// <summary>
        /// Reads the stored boolean by unboxing; only ManagementException is caught, so any other
        /// exception from the read or the cast reaches the caller.
        /// </summary>
        public bool Active 
        {
            get
            {
                try { 
                    return (bool)wmiObj["Active"];
                } catch (ManagementException) {
                    // this signifies the probable nonexistence of the property
                    return false;
                }
            }
        }
        /// <summary>
        /// A ManagementException gives String.Empty, but a null property value cast to string gives
        /// null, so callers can receive either one for a missing name.
        /// </summary>
        public string InstanceName 
        {
            get
            {
                try { 
                    return (string)wmiObj["InstanceName"];
                } catch (ManagementException) {
                    // this signifies the probable nonexistence of the property
                    return String.Empty;
                }
            }
        }
        /// <summary>
        /// DummyInstance is the property the default query filter tests, so instances returned by
        /// GetCollection(scope) or GetExactlyOne are those selected by "DummyInstance = false".
        /// </summary>
        public bool DummyInstance 
        {
            get
            {
                try { 
                    return (bool)wmiObj["DummyInstance"];
                } catch (ManagementException) {
                    // this signifies the probable nonexistence of the property
                    return false;
                }
            }
        }

    /// <summary>
    /// Create Port Group
    /// </summary>
    public void EFX_Root_CreatePortGroup (
                /* in */ System.Byte PortGroupType ,
                /* out */ out System.UInt64 PortGroupId ,
                /* out */ out System.UInt32 CompletionCode ) {
        // GetMethodParameters returns a parameter object for the named WMI method. The input is
        // set on it by name, and InvokeMethod runs the method with no invoke options.
        ManagementBaseObject inParams = null;
        inParams = wmiObj.GetMethodParameters("EFX_Root_CreatePortGroup");
        inParams["PortGroupType"] = PortGroupType ;
        // Execute the method and obtain the return values.
        ManagementBaseObject outParams =
            wmiObj.InvokeMethod("EFX_Root_CreatePortGroup", inParams, null);
        // The unboxing casts need the outputs boxed as exactly UInt64 and UInt32; any other boxed
        // type throws InvalidCastException. Nothing here catches, so that error and any
        // InvokeMethod failure reach the caller, and CompletionCode is returned without being
        // checked.
        PortGroupId = (System.UInt64) outParams["PortGroupId"];
        CompletionCode = (System.UInt32) outParams["CompletionCode"];
    }
    /// <summary>
    /// Put all virtual ports on interface into normal (non-standby) state.
    /// </summary>
    public void EFX_Root_ResetPortGroupState (
                /* out */ out System.UInt32 CompletionCode ) {
        // No parameter object is fetched because the method takes no inputs; InvokeMethod receives
        // null for its parameters.
        ManagementBaseObject inParams = null;
        // Execute the method and obtain the return values.
        ManagementBaseObject outParams =
            wmiObj.InvokeMethod("EFX_Root_ResetPortGroupState", inParams, null);
        // Only the completion code comes back, and interpreting it is left to the caller.
        CompletionCode = (System.UInt32) outParams["CompletionCode"];
    }
    /// <summary>
    /// Provides a locking mechanism that allows one WMI client at a time to own a reservation 
    /// for all subsequent method calls on the object. The client supplies a token (the lock 
    /// string) that identifies their claim (see the Persistence Model section for semantics). 
    /// Calling this method without locking it is referred to as an 'Anonymous Session'. 
    /// When passed the correct claim token, this method will release their claim to the object.
    /// </summary>
    public void EFX_Root_SetLockString (
                /* in */ System.Boolean ForceSetString ,
                /* in */ System.String LockString ,
                /* out */ out System.Boolean Success ,
                /* out */ out System.UInt32 CompletionCode ) {
        // ForceSetString and LockString are set by name before the call, and both Success and
        // CompletionCode are read back. Success is unboxed to bool, so a null output throws
        // NullReferenceException instead of reading as false.
        ManagementBaseObject inParams = null;
        inParams = wmiObj.GetMethodParameters("EFX_Root_SetLockString");
        inParams["ForceSetString"] = ForceSetString ;
        inParams["LockString"] = LockString ;
        // Execute the method and obtain the return values.
        ManagementBaseObject outParams =
            wmiObj.InvokeMethod("EFX_Root_SetLockString", inParams, null);
        Success = (System.Boolean) outParams["Success"];
        CompletionCode = (System.UInt32) outParams["CompletionCode"];
    }
        /// <summary>
        /// The getters from here to NumCapabilities follow the pattern above: a direct cast, a
        /// caught ManagementException taken as a sign the property is absent, and String.Empty or 0
        /// as the fallback.
        /// </summary>
        public string DeviceInterfaceFilePath 
        {
            get
            {
                try { 
                    return (string)wmiObj["DeviceInterfaceFilePath"];
                } catch (ManagementException) {
                    // this signifies the probable nonexistence of the property
                    return String.Empty;
                }
            }
        }
        public string LockString 
        {
            get
            {
                try { 
                    return (string)wmiObj["LockString"];
                } catch (ManagementException) {
                    // this signifies the probable nonexistence of the property
                    return String.Empty;
                }
            }
        }
        /// <summary>
        /// LockTimeStamp is printed by ToString but not compared by CheckInvariants, so a change in
        /// it alone does not make that check fail.
        /// </summary>
        public ulong LockTimeStamp 
        {
            get
            {
                try { 
                    return (UInt64)wmiObj["LockTimeStamp"];
                } catch (ManagementException) {
                    // this signifies the probable nonexistence of the property
                    return 0;
                }
            }
        }
        public ulong LockTimeoutPeriod 
        {
            get
            {
                try { 
                    return (UInt64)wmiObj["LockTimeoutPeriod"];
                } catch (ManagementException) {
                    // this signifies the probable nonexistence of the property
                    return 0;
                }
            }
        }
        /// <summary>
        /// Like LockTimeStamp, CurrentTimeStamp is left out of CheckInvariants and only appears in
        /// ToString.
        /// </summary>
        public ulong CurrentTimeStamp 
        {
            get
            {
                try { 
                    return (UInt64)wmiObj["CurrentTimeStamp"];
                } catch (ManagementException) {
                    // this signifies the probable nonexistence of the property
                    return 0;
                }
            }
        }
        /// <summary>
        /// The UInt32 unboxing needs the property boxed as exactly UInt32; another boxed numeric
        /// type throws InvalidCastException, which this catch does not handle.
        /// </summary>
        public uint NumCapabilities 
        {
            get
            {
                try { 
                    return (UInt32)wmiObj["NumCapabilities"];
                } catch (ManagementException) {
                    // this signifies the probable nonexistence of the property
                    return 0;
                }
            }
        }

    /// <summary>
    /// Gets an OEM-defined name for a given capability based on the index supplied. 
    /// Used to determine Max Capability supported by the provider by specifying 
    /// index = 0, which returns the number of capabilities supported.
    /// </summary>
    public void EFX_Root_GetCapability (
                /* in */ System.UInt32 CapabilityIndex ,
                /* out */ out System.String CapabilityName ) {
        // The index goes to the provider without being checked against NumCapabilities. The output
        // is cast to string, so a null output gives null rather than an empty string.
        ManagementBaseObject inParams = null;
        inParams = wmiObj.GetMethodParameters("EFX_Root_GetCapability");
        inParams["CapabilityIndex"] = CapabilityIndex ;
        // Execute the method and obtain the return values.
        ManagementBaseObject outParams =
            wmiObj.InvokeMethod("EFX_Root_GetCapability", inParams, null);
        CapabilityName = (System.String) outParams["CapabilityName"];
    }
    /// <summary>
    /// Gets an OEM-defined capability value for the specified capability index.
    /// </summary>
    public void EFX_Root_GetCapabilityVal (
                /* in */ System.UInt32 CapabilityIndex ,
                /* out */ out System.String CapabilityVal ) {
        // Uses the same index as EFX_Root_GetCapability, so a caller reads the name and value for
        // index i with two separate calls. The value also comes back as a string and is null if
        // the output is null.
        ManagementBaseObject inParams = null;
        inParams = wmiObj.GetMethodParameters("EFX_Root_GetCapabilityVal");
        inParams["CapabilityIndex"] = CapabilityIndex ;
        // Execute the method and obtain the return values.
        ManagementBaseObject outParams =
            wmiObj.InvokeMethod("EFX_Root_GetCapabilityVal", inParams, null);
        CapabilityVal = (System.String) outParams["CapabilityVal"];
    }
                /// <summary>
                /// From here on the getters use a bare catch, so every exception, not just
                /// ManagementException, turns into the fallback value. A null property value cast
                /// to String still gives null, not String.Empty.
                /// </summary>
                public string DriverVersion 
                {
                        get
                        {
                                try
                                {
                                        return (String)wmiObj["DriverVersion"];
                                }
                                catch
                                {
                                        return String.Empty;
                                }
                        }
                }
                public string BusDriverName 
                {
                        get
                        {
                                try
                                {
                                        return (String)wmiObj["BusDriverName"];
                                }
                                catch
                                {
                                        return String.Empty;
                                }
                        }
                }
                /// <summary>
                /// Convert.ToBoolean accepts several stored types: a boxed bool is returned as it
                /// is and a number is true when non-zero, so 1 gives true and 0 gives false. A null
                /// gives false; a string such as "True" parses, while "1" throws FormatException,
                /// which is caught and gives false.
                /// </summary>
                public bool SupportsVlans 
                {
                        get
                        {
                                try
                                {
                                        return Convert.ToBoolean(wmiObj["SupportsVlans"]);
                                }
                                catch
                                {
                                        // Convert.ToBoolean(0) is false, so a failed read and a
                                        // stored false look the same to the caller.
                                        return Convert.ToBoolean(0);
                                }
                        }
                }
                public bool SupportsPortGroups 
                {
                        get
                        {
                                try
                                {
                                        return Convert.ToBoolean(wmiObj["SupportsPortGroups"]);
                                }
                                catch
                                {
                                        return Convert.ToBoolean(0);
                                }
                        }
                }
                public bool SupportsDiagnostics 
                {
                        get
                        {
                                try
                                {
                                        return Convert.ToBoolean(wmiObj["SupportsDiagnostics"]);
                                }
                                catch
                                {
                                        return Convert.ToBoolean(0);
                                }
                        }
                }
                /// <summary>
                /// Convert.ToUInt64 widens smaller unsigned values and parses numeric strings, so a
                /// stored UInt32 16 and the string "16" both give 16. A null gives 0, and a
                /// negative value such as -1 raises OverflowException, which the catch turns into
                /// 0.
                /// </summary>
                public UInt64 MaxVlansPerGroup 
                {
                        get
                        {
                                try
                                {
                                        return Convert.ToUInt64(wmiObj["MaxVlansPerGroup"]);
                                }
                                catch
                                {
                                        // A returned 0 does not tell a stored zero from a null or
                                        // a failed read.
                                        return Convert.ToUInt64(0);
                                }
                        }
                }
                public UInt64 MaxVlansPerHost 
                {
                        get
                        {
                                try
                                {
                                        return Convert.ToUInt64(wmiObj["MaxVlansPerHost"]);
                                }
                                catch
                                {
                                        return Convert.ToUInt64(0);
                                }
                        }
                }
                public UInt64 MaxPortsPerGroup 
                {
                        get
                        {
                                try
                                {
                                        return Convert.ToUInt64(wmiObj["MaxPortsPerGroup"]);
                                }
                                catch
                                {
                                        return Convert.ToUInt64(0);
                                }
                        }
                }
                public UInt64 MaxPortsPerHost 
                {
                        get
                        {
                                try
                                {
                                        return Convert.ToUInt64(wmiObj["MaxPortsPerHost"]);
                                }
                                catch
                                {
                                        return Convert.ToUInt64(0);
                                }
                        }
                }
                public UInt64 MaxPortGroups 
                {
                        get
                        {
                                try
                                {
                                        return Convert.ToUInt64(wmiObj["MaxPortGroups"]);
                                }
                                catch
                                {
                                        return Convert.ToUInt64(0);
                                }
                        }
                }
                /// <summary>
                /// NextPortId, NextPortGroupId and NextNetworkAdapterId are read as strings, unlike
                /// the numeric limits. CheckInvariants compares none of the three; they appear only
                /// in ToString.
                /// </summary>
                public string NextPortId 
                {
                        get
                        {
                                try
                                {
                                        return (String)wmiObj["NextPortId"];
                                }
                                catch
                                {
                                        return String.Empty;
                                }
                        }
                }
                public string NextPortGroupId 
                {
                        get
                        {
                                try
                                {
                                        return (String)wmiObj["NextPortGroupId"];
                                }
                                catch
                                {
                                        return String.Empty;
                                }
                        }
                }
                public string NextNetworkAdapterId 
                {
                        get
                        {
                                try
                                {
                                        return (String)wmiObj["NextNetworkAdapterId"];
                                }
                                catch
                                {
                                        return String.Empty;
                                }
                        }
                }
                /// <summary>
                /// Uses the same Convert.ToBoolean rule as SupportsVlans: a null or any failure
                /// reads as false.
                /// </summary>
                public bool SupportsTcpConnectionOffload 
                {
                        get
                        {
                                try
                                {
                                        return Convert.ToBoolean(wmiObj["SupportsTcpConnectionOffload"]);
                                }
                                catch
                                {
                                        return Convert.ToBoolean(0);
                                }
                        }
                }
                public bool SupportsEfxPortgroupCreatenetworkadapterex 
                {
                        get
                        {
                                try
                                {
                                        return Convert.ToBoolean(wmiObj["SupportsEfxPortgroupCreatenetworkadapterex"]);
                                }
                                catch
                                {
                                        return Convert.ToBoolean(0);
                                }
                        }
                }
                /// <summary>
                /// DriverBuild is compared with String.Compare in CheckInvariants, so a null on one
                /// side and an empty string on the other count as different.
                /// </summary>
                public string DriverBuild 
                {
                        get
                        {
                                try
                                {
                                        return (String)wmiObj["DriverBuild"];
                                }
                                catch
                                {
                                        return String.Empty;
                                }
                        }
                }
                public bool SupportsInUseBySystemSpecialFileFlags 
                {
                        get
                        {
                                try
                                {
                                        return Convert.ToBoolean(wmiObj["SupportsInUseBySystemSpecialFileFlags"]);
                                }
                                catch
                                {
                                        return Convert.ToBoolean(0);
                                }
                        }
                }
                public bool SupportsLinkAggregation 
                {
                        get
                        {
                                try
                                {
                                        return Convert.ToBoolean(wmiObj["SupportsLinkAggregation"]);
                                }
                                catch
                                {
                                        return Convert.ToBoolean(0);
                                }
                        }
                }
                /// <summary>
                /// Because the value goes through Convert, any integral type that fits converts.
                /// CheckInvariants compares the converted numbers, so 3 stored as UInt32 on one
                /// side and as UInt64 on the other counts as equal.
                /// </summary>
                public UInt64 FlexnicVersion 
                {
                        get
                        {
                                try
                                {
                                        return Convert.ToUInt64(wmiObj["FlexnicVersion"]);
                                }
                                catch
                                {
                                        return Convert.ToUInt64(0);
                                }
                        }
                }
                public UInt64 MachineWordSize 
                {
                        get
                        {
                                try
                                {
                                        return Convert.ToUInt64(wmiObj["MachineWordSize"]);
                                }
                                catch
                                {
                                        return Convert.ToUInt64(0);
                                }
                        }
                }
                public UInt64 PlatformDdiVersion 
                {
                        get
                        {
                                try
                                {
                                        return Convert.ToUInt64(wmiObj["PlatformDdiVersion"]);
                                }
                                catch
                                {
                                        return Convert.ToUInt64(0);
                                }
                        }
                }

        /// <summary>
        /// Queries for all instances and compares each of the properties. 
        /// </summary>
        /// <remarks>Beware: this assumes uniqueness of the instance used to 
        /// attach the EFX object. If zero or more than one instance is returned by 
        /// the query the check fails</remarks>
        public bool CheckInvariants(ManagementScope scope, Dictionary<string,bool> dict, out string err) {
            // Mismatch lines accumulate here, one for each differing property, each ending in
            // Environment.NewLine; the final text becomes err.
            StringBuilder sb = new StringBuilder();
            // The fresh snapshot comes from GetCollection with the default filter and no handler,
            // so a query failure shows up only as a count other than one.
            RootList instances = EFX_Root.GetCollection(scope);
            // With zero or several instances the method stops before any comparison, and err
            // states how many came back, for example "(got 0 objects from query)" when the query
            // failed or found nothing.
            if ( instances.Count != 1 ) {
                err = "Fail: cannot get a snapshot of the object (got " + instances.Count + " objects from query)";
                return false;
            }
            // A null dict is replaced by an empty one, so every listed property is compared. Only
            // the presence of a key matters: an entry with key LockString and value false still
            // skips LockString, because the bool value is never read.
            if ( dict == null ) {
                dict = new Dictionary<string,bool>();
            }
            // The properties checked below are all the getters except Active, InstanceName,
            // DummyInstance, LockTimeStamp, CurrentTimeStamp, NextPortId, NextPortGroupId and
            // NextNetworkAdapterId; keys naming those, or naming nothing, have no effect.
            if ( !dict.ContainsKey("DeviceInterfaceFilePath")) {
                // String properties are compared with String.Compare, and numeric and bool properties
                // with !=. In both cases "this" is the expected side and the freshly queried
                // instance is the reported actual side.
                if ( String.Compare(DeviceInterfaceFilePath, instances[0].DeviceInterfaceFilePath) != 0 ) { 
                    sb.AppendFormat("Expected DeviceInterfaceFilePath={0}, got {1}" + Environment.NewLine, this.DeviceInterfaceFilePath, instances[0].DeviceInterfaceFilePath);
                }
            }
            if ( !dict.ContainsKey("LockString")) {
                // String.Compare(a, b) uses the current culture, treats two nulls as equal, and
                // treats a null and an empty string as different.
                if ( String.Compare(LockString, instances[0].LockString) != 0 ) { 
                    sb.AppendFormat("Expected LockString={0}, got {1}" + Environment.NewLine, this.LockString, instances[0].LockString);
                }
            }
            if ( !dict.ContainsKey("LockTimeoutPeriod")) {
                // Each getter is called again to build the message, with the expected side taken
                // from this object and the actual side from instances[0].
                if ( LockTimeoutPeriod != instances[0].LockTimeoutPeriod ) { 
                    sb.AppendFormat("Expected LockTimeoutPeriod={0}, got {1}" + Environment.NewLine, this.LockTimeoutPeriod, instances[0].LockTimeoutPeriod);
                }
            }
            if ( !dict.ContainsKey("NumCapabilities")) {
                if ( NumCapabilities != instances[0].NumCapabilities ) { 
                    sb.AppendFormat("Expected NumCapabilities={0}, got {1}" + Environment.NewLine, this.NumCapabilities, instances[0].NumCapabilities);
                }
            }
            if ( !dict.ContainsKey("DriverVersion")) {
                if ( String.Compare(DriverVersion, instances[0].DriverVersion) != 0 ) { 
                    sb.AppendFormat("Expected DriverVersion={0}, got {1}" + Environment.NewLine, this.DriverVersion, instances[0].DriverVersion);
                }
            }
            if ( !dict.ContainsKey("BusDriverName")) {
                if ( String.Compare(BusDriverName, instances[0].BusDriverName) != 0 ) { 
                    sb.AppendFormat("Expected BusDriverName={0}, got {1}" + Environment.NewLine, this.BusDriverName, instances[0].BusDriverName);
                }
            }
            if ( !dict.ContainsKey("SupportsVlans")) {
                // Bool properties are compared after Convert.ToBoolean, so a failed read on one
                // side (false) against a stored false on the other counts as equal.
                if ( SupportsVlans != instances[0].SupportsVlans ) { 
                    sb.AppendFormat("Expected SupportsVlans={0}, got {1}" + Environment.NewLine, this.SupportsVlans, instances[0].SupportsVlans);
                }
            }
            if ( !dict.ContainsKey("SupportsPortGroups")) {
                if ( SupportsPortGroups != instances[0].SupportsPortGroups ) { 
                    sb.AppendFormat("Expected SupportsPortGroups={0}, got {1}" + Environment.NewLine, this.SupportsPortGroups, instances[0].SupportsPortGroups);
                }
            }
            if ( !dict.ContainsKey("SupportsDiagnostics")) {
                if ( SupportsDiagnostics != instances[0].SupportsDiagnostics ) { 
                    sb.AppendFormat("Expected SupportsDiagnostics={0}, got {1}" + Environment.NewLine, this.SupportsDiagnostics, instances[0].SupportsDiagnostics);
                }
            }
            if ( !dict.ContainsKey("MaxVlansPerGroup")) {
                if ( MaxVlansPerGroup != instances[0].MaxVlansPerGroup ) { 
                    sb.AppendFormat("Expected MaxVlansPerGroup={0}, got {1}" + Environment.NewLine, this.MaxVlansPerGroup, instances[0].MaxVlansPerGroup);
                }
            }
            if ( !dict.ContainsKey("MaxVlansPerHost")) {
                if ( MaxVlansPerHost != instances[0].MaxVlansPerHost ) { 
                    sb.AppendFormat("Expected MaxVlansPerHost={0}, got {1}" + Environment.NewLine, this.MaxVlansPerHost, instances[0].MaxVlansPerHost);
                }
            }
            if ( !dict.ContainsKey("MaxPortsPerGroup")) {
                if ( MaxPortsPerGroup != instances[0].MaxPortsPerGroup ) { 
                    sb.AppendFormat("Expected MaxPortsPerGroup={0}, got {1}" + Environment.NewLine, this.MaxPortsPerGroup, instances[0].MaxPortsPerGroup);
                }
            }
            if ( !dict.ContainsKey("MaxPortsPerHost")) {
                if ( MaxPortsPerHost != instances[0].MaxPortsPerHost ) { 
                    sb.AppendFormat("Expected MaxPortsPerHost={0}, got {1}" + Environment.NewLine, this.MaxPortsPerHost, instances[0].MaxPortsPerHost);
                }
            }
            if ( !dict.ContainsKey("MaxPortGroups")) {
                if ( MaxPortGroups != instances[0].MaxPortGroups ) { 
                    sb.AppendFormat("Expected MaxPortGroups={0}, got {1}" + Environment.NewLine, this.MaxPortGroups, instances[0].MaxPortGroups);
                }
            }
            if ( !dict.ContainsKey("SupportsTcpConnectionOffload")) {
                if ( SupportsTcpConnectionOffload != instances[0].SupportsTcpConnectionOffload ) { 
                    sb.AppendFormat("Expected SupportsTcpConnectionOffload={0}, got {1}" + Environment.NewLine, this.SupportsTcpConnectionOffload, instances[0].SupportsTcpConnectionOffload);
                }
            }
            if ( !dict.ContainsKey("SupportsEfxPortgroupCreatenetworkadapterex")) {
                if ( SupportsEfxPortgroupCreatenetworkadapterex != instances[0].SupportsEfxPortgroupCreatenetworkadapterex ) { 
                    sb.AppendFormat("Expected SupportsEfxPortgroupCreatenetworkadapterex={0}, got {1}" + Environment.NewLine, this.SupportsEfxPortgroupCreatenetworkadapterex, instances[0].SupportsEfxPortgroupCreatenetworkadapterex);
                }
            }
            if ( !dict.ContainsKey("DriverBuild")) {
                if ( String.Compare(DriverBuild, instances[0].DriverBuild) != 0 ) { 
                    sb.AppendFormat("Expected DriverBuild={0}, got {1}" + Environment.NewLine, this.DriverBuild, instances[0].DriverBuild);
                }
            }
            if ( !dict.ContainsKey("SupportsInUseBySystemSpecialFileFlags")) {
                if ( SupportsInUseBySystemSpecialFileFlags != instances[0].SupportsInUseBySystemSpecialFileFlags ) { 
                    sb.AppendFormat("Expected SupportsInUseBySystemSpecialFileFlags={0}, got {1}" + Environment.NewLine, this.SupportsInUseBySystemSpecialFileFlags, instances[0].SupportsInUseBySystemSpecialFileFlags);
                }
            }
            if ( !dict.ContainsKey("SupportsLinkAggregation")) {
                if ( SupportsLinkAggregation != instances[0].SupportsLinkAggregation ) { 
                    sb.AppendFormat("Expected SupportsLinkAggregation={0}, got {1}" + Environment.NewLine, this.SupportsLinkAggregation, instances[0].SupportsLinkAggregation);
                }
            }
            if ( !dict.ContainsKey("FlexnicVersion")) {
                if ( FlexnicVersion != instances[0].FlexnicVersion ) { 
                    sb.AppendFormat("Expected FlexnicVersion={0}, got {1}" + Environment.NewLine, this.FlexnicVersion, instances[0].FlexnicVersion);
                }
            }
            if ( !dict.ContainsKey("MachineWordSize")) {
                if ( MachineWordSize != instances[0].MachineWordSize ) { 
                    sb.AppendFormat("Expected MachineWordSize={0}, got {1}" + Environment.NewLine, this.MachineWordSize, instances[0].MachineWordSize);
                }
            }
            if ( !dict.ContainsKey("PlatformDdiVersion")) {
                if ( PlatformDdiVersion != instances[0].PlatformDdiVersion ) { 
                    sb.AppendFormat("Expected PlatformDdiVersion={0}, got {1}" + Environment.NewLine, this.PlatformDdiVersion, instances[0].PlatformDdiVersion);
                }
            }
            // The result is true only when nothing was appended. Every mismatch line starts with
            // "Expected", so Trim().Length is zero exactly when every compared property matched,
            // and err is then an empty string.
            err = sb.ToString();
            return err.Trim().Length == 0;
        }

        /// <summary>
        /// Prints an "EFX_Root:" header, then one "  Name : value" line for DummyInstance and every
        /// other getter except Active and InstanceName. Each value comes from a getter, so failed
        /// reads print as False, 0 or nothing after the colon.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("EFX_Root:" + Environment.NewLine);
            sb.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
            sb.AppendFormat("  DeviceInterfaceFilePath : {0}{1}", DeviceInterfaceFilePath, Environment.NewLine);
            sb.AppendFormat("  LockString : {0}{1}", LockString, Environment.NewLine);
            sb.AppendFormat("  LockTimeStamp : {0}{1}", LockTimeStamp, Environment.NewLine);
            sb.AppendFormat("  LockTimeoutPeriod : {0}{1}", LockTimeoutPeriod, Environment.NewLine);
            sb.AppendFormat("  CurrentTimeStamp : {0}{1}", CurrentTimeStamp, Environment.NewLine);
            sb.AppendFormat("  NumCapabilities : {0}{1}", NumCapabilities, Environment.NewLine);
            sb.AppendFormat("  DriverVersion : {0}{1}", DriverVersion, Environment.NewLine);
            sb.AppendFormat("  BusDriverName : {0}{1}", BusDriverName, Environment.NewLine);
            sb.AppendFormat("  SupportsVlans : {0}{1}", SupportsVlans, Environment.NewLine);
            sb.AppendFormat("  SupportsPortGroups : {0}{1}", SupportsPortGroups, Environment.NewLine);
            sb.AppendFormat("  SupportsDiagnostics : {0}{1}", SupportsDiagnostics, Environment.NewLine);
            sb.AppendFormat("  MaxVlansPerGroup : {0}{1}", MaxVlansPerGroup, Environment.NewLine);
            sb.AppendFormat("  MaxVlansPerHost : {0}{1}", MaxVlansPerHost, Environment.NewLine);
            sb.AppendFormat("  MaxPortsPerGroup : {0}{1}", MaxPortsPerGroup, Environment.NewLine);
            sb.AppendFormat("  MaxPortsPerHost : {0}{1}", MaxPortsPerHost, Environment.NewLine);
            sb.AppendFormat("  MaxPortGroups : {0}{1}", MaxPortGroups, Environment.NewLine);
            sb.AppendFormat("  NextPortId : {0}{1}", NextPortId, Environment.NewLine);
            sb.AppendFormat("  NextPortGroupId : {0}{1}", NextPortGroupId, Environment.NewLine);
            sb.AppendFormat("  NextNetworkAdapterId : {0}{1}", NextNetworkAdapterId, Environment.NewLine);
            sb.AppendFormat("  SupportsTcpConnectionOffload : {0}{1}", SupportsTcpConnectionOffload, Environment.NewLine);
            sb.AppendFormat("  SupportsEfxPortgroupCreatenetworkadapterex : {0}{1}", SupportsEfxPortgroupCreatenetworkadapterex, Environment.NewLine);
            sb.AppendFormat("  DriverBuild : {0}{1}", DriverBuild, Environment.NewLine);
            sb.AppendFormat("  SupportsInUseBySystemSpecialFileFlags : {0}{1}", SupportsInUseBySystemSpecialFileFlags, Environment.NewLine);
            sb.AppendFormat("  SupportsLinkAggregation : {0}{1}", SupportsLinkAggregation, Environment.NewLine);
            sb.AppendFormat("  FlexnicVersion : {0}{1}", FlexnicVersion, Environment.NewLine);
            sb.AppendFormat("  MachineWordSize : {0}{1}", MachineWordSize, Environment.NewLine);
            sb.AppendFormat("  PlatformDdiVersion : {0}{1}", PlatformDdiVersion, Environment.NewLine);
            return sb.ToString();
        }
    }

    
    /// <summary>
    /// Collection of EFX_TransmitQueue
    /// </summary>
    public class TransmitQueueList : List<EFX_TransmitQueue> 
    {
        /// <summary>
        /// The three constructors forward to List&lt;T&gt;, giving an empty list, a copy of a
        /// sequence, or a list with an initial capacity. A null sequence throws
        /// ArgumentNullException and a negative capacity throws ArgumentOutOfRangeException.
        /// </summary>
        public TransmitQueueList() { }
        public TransmitQueueList(IEnumerable<EFX_TransmitQueue> coll) : base(coll) { }
        public TransmitQueueList(int capacity) : base(capacity) { }
    }
}
