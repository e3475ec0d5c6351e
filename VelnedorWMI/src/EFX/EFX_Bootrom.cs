/*
 * Wraps one WMI instance of the EFX_Bootrom class and exposes its boot settings as typed
 * properties and setter methods. Static helpers run a query for the class, using "DummyInstance =
 * false" as the filter when none is given, and wrap each returned ManagementObject; GetExactlyOne
 * and GetLatestOne add a PortId match and accept only a single result. Getters read a named
 * property from the held object on each access and turn a ManagementException into a default
 * value. Each setter calls a WMI method named EFX_Bootrom_Set plus the property name, passing one
 * "Value" input and handing back the "CompletionCode" output. No setter replaces or reloads the
 * held object, so CheckInvariants re-queries by PortId and compares the two wrappers property by
 * property, and SetWmiObject, run by both constructors, must have stored a non-null object before
 * any other instance member is used.
 */
using System;

namespace Velnedor.WMI.EFX
{
    /// Generated WMI object wrapper definitions for "EFX_Bootrom".
    public class EFX_Bootrom:EFX
    {
        /// Constant defining the maximum size of InitiatorIqn.
        public const int InitiatorIqn_MaxLength = 255;
        /// Constant defining the maximum size of RootPathSetting.
        public const int RootPathSetting_MaxLength = 255;
        /// Constant defining the maximum size of Username.
        public const int Username_MaxLength = 64;
        /// Constant defining the maximum size of Password.
        public const int Password_MaxLength = 64;
        /// Constant defining the maximum size of ReverseUsername.
        public const int ReverseUsername_MaxLength = 64;
        /// Constant defining the maximum size of ReversePassword.
        public const int ReversePassword_MaxLength = 64;
        /// Constant defining the maximum size of DhcpVendor.
        public const int DhcpVendor_MaxLength = 8;
        /// Initialises a new instance of EFX_Bootrom from a WMI object.
        public EFX_Bootrom(System.Management.ManagementObject mo)
        {
            // This form implicitly calls the base class's parameterless constructor, so no
            // PropertyAccessHandler is passed on; the object is then stored through the same null
            // check as the other constructor.
            SetWmiObject (mo);
        }

        /// Initialises a new instance of EFX_Bootrom from a WMI object with a property access handler.
        public EFX_Bootrom(System.Management.ManagementObject mo, PropertyAccessHandler handler):base(handler)
        {
            // The handler reaches the base constructor before SetWmiObject runs, so a null mo
            // still throws ArgumentNullException, but only after the base part has been built.
            SetWmiObject(mo);
        }
        /// Sets the underlying WMI object.
        /// Pass in an object to initialise it from.
        public void SetWmiObject(System.Management.ManagementObject mo)
        {
            // Rejecting null here keeps the rule every getter and setter relies on: they index
            // wmiObj or call its methods without a null check of their own.
            if (mo == null) throw new System.ArgumentNullException ("mo");
            // Swapping the object redirects all later reads and method calls to the new instance;
            // no other state in this class comes from the old one.
            wmiObj = mo;
        }

        /// Returns a collection of EFX_Bootrom objects.
        /// A string to attach to the end of the query (e.g. "ifIndex=1")
        /// A handler for queries that fail (or null for the failure to be ignored)
        public static BootromList GetCollection (System.Management.ManagementScope scope, string filter, QueryExceptionHandler exHandler)
        {
            // The list is created first and returned on every path, so callers never get null; if
            // enumeration fails partway, the objects already wrapped stay in it.
            var ret = new BootromList();

            System.Management.ManagementObjectCollection coll = null;
            try
            {
                // Only a null filter gets the default. A caller's filter replaces it outright, so
                // filter "PortId = 3" becomes the where clause PortId = 3 and also matches dummy
                // instances unless the caller adds the DummyInstance test.
                if (filter == null) filter = "DummyInstance = false";
                // The handler goes to QueryWMI as well, so a caller may hear about a failure from
                // there and, separately, from the catch below.
                coll = QueryWMI(scope, "EFX_Bootrom", filter, exHandler);
                // A null collection simply leaves the list empty. Enumerating inside the try means
                // errors raised while the results are being fetched are also caught here.
                if(coll!=null) foreach (System.Management.ManagementObject mo in coll) ret.Add(new EFX_Bootrom(mo));
            }
            catch (System.Exception ex)
            {
                // Without a handler the exception is dropped and the method still returns the
                // list. The reported query uses the filter after defaulting, e.g. SELECT * FROM
                // EFX_Bootrom WHERE DummyInstance = false when the caller passed null, with a
                // format string and the scope path passed as extra context.
                if(exHandler!=null) DoException(exHandler, ex, "SELECT * FROM EFX_Bootrom WHERE " + filter, "from {0}", scope.Path.Path);
            }

            return ret;
        }

        /// Returns a collection of EFX_Bootrom objects.
        /// A string to attach to the end of the query (e.g. "ifIndex=1")
        public static BootromList GetCollection (System.Management.ManagementScope scope, string filter)
        {
            // The cast gives the null argument the handler's type; with no handler, failures
            // produce an empty or partly filled list rather than an exception.
            return GetCollection (scope,filter, (QueryExceptionHandler)null);
        }

        /// Returns an ArrayList of EFX_Bootrom objects.
        /// Pass in a string to use in the where clause of the query (e.g. "ifIndex=1")
        /// An ArrayList of EFX_Bootrom managed objects retrieved from WMI.
        public static System.Collections.ArrayList GetArrayList(System.Management.ManagementScope scope, string filter)
        {
            // Unlike GetCollection there is no try block, so exceptions from QueryWMI or from
            // enumerating the results reach the caller, and QueryWMI is given no handler. The
            // items are EFX_Bootrom objects in an untyped list and must be cast when read back.
            var ret = new System.Collections.ArrayList();

            // Same default as GetCollection: null means non-dummy instances only, and any other
            // filter is used exactly as given.
            if(filter==null) filter = "DummyInstance = false";
            var coll = QueryWMI(scope, "EFX_Bootrom", filter, null);
            if(coll!=null) foreach (System.Management.ManagementObject mo in coll) ret.Add(new EFX_Bootrom(mo));

            return ret;
        }

        /// Gets every instance of this type.
        /// A BootromList that contains all instances in the current scope.
        public static BootromList GetCollection(System.Management.ManagementScope scope)
        {
            // Going through the null-filter path means the default "DummyInstance = false" is
            // applied, so dummy instances are left out of the result.
            return GetCollection(scope, null);
        }

        
        
        /// <summary>
        /// Builds the filter "DummyInstance = false AND PortId = " plus the decimal form of PortId,
        /// e.g. PortId 7 gives DummyInstance = false AND PortId = 7, and returns a wrapper only
        /// when exactly one instance matches; every other outcome yields null. The QueryWMI call
        /// sits before the try, so anything it throws goes straight to the caller instead of the
        /// handler.
        /// </summary>
        public static EFX_Bootrom GetExactlyOne (System.Management.ManagementScope scope, ulong PortId, QueryExceptionHandler exHandler)
        {
            var coll = QueryWMI(scope, "EFX_Bootrom", "DummyInstance = false"+" AND PortId = "+(PortId).ToString(), exHandler);
  
            try
            {
                // A null result is reported to the handler as "No records returned" together with
                // the query text, then null is returned.
                if (coll==null)
                {
                    if(exHandler!=null) exHandler(new System.Exception("No records returned"), "SELECT * FROM EFX_Bootrom WHERE "+"DummyInstance = false"+" AND PortId = "+(PortId).ToString());
                    return null;
                }
                // Zero matches and duplicates are both refused: two instances on the same PortId
                // produce "2 records returned", and none produce "0 records returned".
                if(coll.Count!=1)
                {
                    if(exHandler!=null) exHandler(new System.Exception(string.Format("{0} records returned", coll.Count)), "SELECT * FROM EFX_Bootrom WHERE "+"DummyInstance = false"+" AND PortId = "+(PortId).ToString());
                    return null;
                }
                // With the count known to be one, the first item enumerated is the match and is
                // wrapped and returned straight away.
                foreach (System.Management.ManagementObject mo in coll)
                {
                    return new EFX_Bootrom(mo);
                }
                // Reached only if enumeration yields nothing despite a count of one; C# needs a
                // return value on this path.
                return null;
            }
            catch (System.Exception ex)
            {
                // Exceptions from the count check or the enumeration go to the handler with the
                // query text and " from " followed by the scope path; null is returned whether or
                // not a handler exists.
                if(exHandler!=null) DoException(exHandler, ex,
                    "SELECT * FROM EFX_Bootrom WHERE "+"DummyInstance = false"+" AND PortId = "+(PortId).ToString(),
                    " from "+scope.Path.Path);
                return null;
            }
        }
        
        /// <summary>
        /// Works like GetExactlyOne but takes the PortId from this wrapper's own PortId property,
        /// so it fetches a fresh wrapper for the same port and leaves this one untouched. If
        /// reading PortId fails, the getter gives 0 and the query looks for PortId = 0. As in
        /// GetExactlyOne, the QueryWMI call is outside the try.
        /// </summary>
        public EFX_Bootrom GetLatestOne    (System.Management.ManagementScope scope, QueryExceptionHandler exHandler)
        {
            var coll = QueryWMI(scope, "EFX_Bootrom", "DummyInstance = false"+" AND PortId = "+(PortId).ToString(), exHandler);
  
            try
            {
                // A null collection is reported as "No records returned" with the query text built
                // from this wrapper's PortId, and null is returned.
                if (coll==null)
                {
                    if(exHandler!=null) exHandler(new System.Exception("No records returned"), "SELECT * FROM EFX_Bootrom WHERE "+"DummyInstance = false"+" AND PortId = "+(PortId).ToString());
                    return null;
                }
                // Anything but exactly one match, such as none or a duplicate PortId, is reported
                // with its count and gives null.
                if(coll.Count!=1)
                {
                    if(exHandler!=null) exHandler(new System.Exception(string.Format("{0} records returned", coll.Count)), "SELECT * FROM EFX_Bootrom WHERE "+"DummyInstance = false"+" AND PortId = "+(PortId).ToString());
                    return null;
                }
                // The single match is wrapped in a new EFX_Bootrom and returned; this instance
                // keeps its current object.
                foreach (System.Management.ManagementObject mo in coll)
                {
                    return new EFX_Bootrom(mo);
                }
                return null;
            }
            catch (System.Exception ex)
            {
                // Any exception from counting or enumerating is reported with the query and scope
                // path; null is returned either way.
                if(exHandler!=null) DoException(exHandler, ex,
                    "SELECT * FROM EFX_Bootrom WHERE "+"DummyInstance = false"+" AND PortId = "+(PortId).ToString(),
                    " from "+scope.Path.Path);
                return null;
            }
        }
        #pragma warning disable 1591

        
        /// <summary>
        /// Each getter follows one pattern: index wmiObj by property name, unbox to the declared
        /// type, and on ManagementException return a default, here false. Only that exception is
        /// caught, so a null or differently typed value makes the cast throw to the caller.
        /// </summary>
        public Boolean Active
        {
            get { try { return (bool)wmiObj["Active"]; }
                catch (System.Management.ManagementException) { return default(bool); } }
        }
        /// <summary>
        /// A ManagementException gives string.Empty, while a property that is present but null
        /// casts to null without throwing, so callers may see either.
        /// </summary>
        public System.String InstanceName
        {
            get { try { return (string)wmiObj["InstanceName"]; }
                catch (System.Management.ManagementException) { return string.Empty; } }
        }
        /// <summary>
        /// The flag the query helpers test; a failed read returns false, the same as a real
        /// non-dummy instance.
        /// </summary>
        public Boolean DummyInstance
        {
            get { try { return (bool)wmiObj["DummyInstance"]; }
                catch (System.Management.ManagementException) { return default(bool); } }
        }
        /// <summary>
        /// The key GetExactlyOne, GetLatestOne and CheckInvariants use to find this instance again;
        /// a failed read gives 0, which then becomes the port those queries search for.
        /// </summary>
        public UInt64 PortId
        {
            get { try { return (ulong)wmiObj["PortId"]; }
                catch (System.Management.ManagementException) { return default(ulong); } }
        }

        
        
        /// <summary>
        /// The WMI method takes no inputs, so null is passed in place of input parameters; only the
        /// CompletionCode output is read back.
        /// </summary>
        public void EFX_Bootrom_ApplyChanges(out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_ApplyChanges", inParams, null);
            
            // Unboxing to uint throws if the output is missing or of another type, and nothing
            // here catches errors from InvokeMethod, so both reach the caller. The same holds for
            // every setter below.
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// Returns the stored bytes as an array; a ManagementException gives an empty array instead
        /// of null.
        /// </summary>
        public Byte[] VPD
        {
            get { try { return (byte[])wmiObj["VPD"]; }
                catch (System.Management.ManagementException) { return new byte[0]; } }
        }

        
        
        /// <summary>
        /// Sends one byte as Value; Convert.ToByte on a byte returns it unchanged. The reply's
        /// CompletionCode is handed back without being interpreted.
        /// </summary>
        public void SetVPD(Byte val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetVPD");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToByte(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetVPD", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// The boxed value is unboxed straight to the enum, which works when it is a byte, the
        /// enum's underlying type. Values outside the listed members come through as unnamed enum
        /// values, e.g. 5 prints as 5, and a failed read gives 0, i.e. _Pxe.
        /// </summary>
        public BootTypeEnum BootType
        {
            get { try { return (BootTypeEnum)wmiObj["BootType"]; }
                catch (System.Management.ManagementException) { return default(BootTypeEnum); } }
        }

        
        /// <summary>Value to write</summary>
        /// <remarks>_Pxe = 0; _Iscsi = 1; _Disable = 2; </remarks>
        public enum BootTypeEnum : byte
        {
            _Pxe = 0,
            _Iscsi = 1,
            _Disable = 2,
        }
        
        /// <summary>
        /// Convert.ToByte turns the enum into its number, e.g. _Iscsi becomes 1. No check is made
        /// that val is a defined member, so a cast value such as (BootTypeEnum)9 is sent as 9.
        /// </summary>
        public void SetBootType(BootTypeEnum val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetBootType");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToByte(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetBootType", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// Same enum pattern as BootType; a failed read gives 0, so it cannot be told apart from
        /// _Primary.
        /// </summary>
        public MpioPriorityEnum MpioPriority
        {
            get { try { return (MpioPriorityEnum)wmiObj["MpioPriority"]; }
                catch (System.Management.ManagementException) { return default(MpioPriorityEnum); } }
        }

        
        /// <summary>Value to write</summary>
        /// <remarks>_Primary = 0; _Secondary = 1; _None = 2; </remarks>
        public enum MpioPriorityEnum : byte
        {
            _Primary = 0,
            _Secondary = 1,
            _None = 2,
        }
        
        /// <summary>
        /// The member's number is what is sent, e.g. _None goes out as 2.
        /// </summary>
        public void SetMpioPriority(MpioPriorityEnum val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetMpioPriority");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToByte(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetMpioPriority", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// A failed read gives 0, which shows up as _Auto.
        /// </summary>
        public LinkSpeedEnum LinkSpeed
        {
            get { try { return (LinkSpeedEnum)wmiObj["LinkSpeed"]; }
                catch (System.Management.ManagementException) { return default(LinkSpeedEnum); } }
        }

        
        /// <summary>Value to write</summary>
        /// <remarks>_Auto = 0; _10g = 1; _1g = 2; _100m = 3; </remarks>
        public enum LinkSpeedEnum : byte
        {
            _Auto = 0,
            _10g = 1,
            _1g = 2,
            _100m = 3,
        }
        
        /// <summary>
        /// Sent as the member's byte value, e.g. _1g goes out as 2 and _100m as 3.
        /// </summary>
        public void SetLinkSpeed(LinkSpeedEnum val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetLinkSpeed");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToByte(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetLinkSpeed", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// A failed read gives 0, shown as _No.
        /// </summary>
        public InitiatorDhcpEnum InitiatorDhcp
        {
            get { try { return (InitiatorDhcpEnum)wmiObj["InitiatorDhcp"]; }
                catch (System.Management.ManagementException) { return default(InitiatorDhcpEnum); } }
        }

        
        /// <summary>Value to write</summary>
        /// <remarks>_No = 0; _Yes = 1; </remarks>
        public enum InitiatorDhcpEnum : byte
        {
            _No = 0,
            _Yes = 1,
        }
        
        /// <summary>
        /// _No goes out as 0 and _Yes as 1.
        /// </summary>
        public void SetInitiatorDhcp(InitiatorDhcpEnum val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetInitiatorDhcp");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToByte(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetInitiatorDhcp", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// Held as a plain 32-bit number; ToString and CheckInvariants print it in decimal, not in
        /// dotted form. A failed read gives 0.
        /// </summary>
        public UInt32 Ip
        {
            get { try { return (uint)wmiObj["Ip"]; }
                catch (System.Management.ManagementException) { return default(uint); } }
        }

        
        
        /// <summary>
        /// Convert.ToUInt32 on a uint returns it unchanged, so the number is sent exactly as given.
        /// </summary>
        public void SetIp(UInt32 val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetIp");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToUInt32(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetIp", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// String getter: a ManagementException gives string.Empty, a stored null comes back as
        /// null.
        /// </summary>
        public String InitiatorIqn
        {
            get { try { return (string)wmiObj["InitiatorIqn"]; }
                catch (System.Management.ManagementException) { return string.Empty; } }
        }

        
        
        /// <summary>
        /// The string is sent unchanged, null included; this method does not compare it with
        /// InitiatorIqn_MaxLength, so keeping within 255 characters is left to the caller and the
        /// WMI method.
        /// </summary>
        public void SetInitiatorIqn(String val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetInitiatorIqn");

            // Add the input parameters.
            inParams["Value"] = val;

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetInitiatorIqn", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// Same handling as Ip: a raw 32-bit value, 0 on a failed read.
        /// </summary>
        public UInt32 Netmask
        {
            get { try { return (uint)wmiObj["Netmask"]; }
                catch (System.Management.ManagementException) { return default(uint); } }
        }

        
        
        /// <summary>
        /// Sent unchanged as a 32-bit number.
        /// </summary>
        public void SetNetmask(UInt32 val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetNetmask");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToUInt32(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetNetmask", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// Raw 32-bit value like Ip and Netmask; 0 on a failed read.
        /// </summary>
        public UInt32 Gateway
        {
            get { try { return (uint)wmiObj["Gateway"]; }
                catch (System.Management.ManagementException) { return default(uint); } }
        }

        
        
        /// <summary>
        /// Sent unchanged as a 32-bit number.
        /// </summary>
        public void SetGateway(UInt32 val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetGateway");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToUInt32(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetGateway", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// Raw 32-bit value; 0 on a failed read.
        /// </summary>
        public UInt32 Dns
        {
            get { try { return (uint)wmiObj["Dns"]; }
                catch (System.Management.ManagementException) { return default(uint); } }
        }

        
        
        /// <summary>
        /// Sent unchanged as a 32-bit number.
        /// </summary>
        public void SetDns(UInt32 val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetDns");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToUInt32(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetDns", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// A failed read gives 0, shown as _No.
        /// </summary>
        public TargetDhcpEnum TargetDhcp
        {
            get { try { return (TargetDhcpEnum)wmiObj["TargetDhcp"]; }
                catch (System.Management.ManagementException) { return default(TargetDhcpEnum); } }
        }

        
        /// <summary>Value to write</summary>
        /// <remarks>_No = 0; _Yes = 1; </remarks>
        public enum TargetDhcpEnum : byte
        {
            _No = 0,
            _Yes = 1,
        }
        
        /// <summary>
        /// _No goes out as 0 and _Yes as 1.
        /// </summary>
        public void SetTargetDhcp(TargetDhcpEnum val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetTargetDhcp");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToByte(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetTargetDhcp", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// String getter; a ManagementException gives string.Empty.
        /// </summary>
        public String RootPathSetting
        {
            get { try { return (string)wmiObj["RootPathSetting"]; }
                catch (System.Management.ManagementException) { return string.Empty; } }
        }

        
        
        /// <summary>
        /// Sent unchanged; the 255-character RootPathSetting_MaxLength is not checked here.
        /// </summary>
        public void SetRootPathSetting(String val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetRootPathSetting");

            // Add the input parameters.
            inParams["Value"] = val;

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetRootPathSetting", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// A failed read gives 0, shown as _No.
        /// </summary>
        public ChapEnum Chap
        {
            get { try { return (ChapEnum)wmiObj["Chap"]; }
                catch (System.Management.ManagementException) { return default(ChapEnum); } }
        }

        
        /// <summary>Value to write</summary>
        /// <remarks>_No = 0; _Yes = 1; </remarks>
        public enum ChapEnum : byte
        {
            _No = 0,
            _Yes = 1,
        }
        
        /// <summary>
        /// Sent as the member's byte, 0 or 1.
        /// </summary>
        public void SetChap(ChapEnum val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetChap");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToByte(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetChap", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// String getter; string.Empty on a ManagementException.
        /// </summary>
        public String Username
        {
            get { try { return (string)wmiObj["Username"]; }
                catch (System.Management.ManagementException) { return string.Empty; } }
        }

        
        
        /// <summary>
        /// Sent unchanged; Username_MaxLength of 64 is not checked here.
        /// </summary>
        public void SetUsername(String val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetUsername");

            // Add the input parameters.
            inParams["Value"] = val;

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetUsername", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// Returns the stored string as read, with no masking; ToString and CheckInvariants print
        /// it the same way.
        /// </summary>
        public String Password
        {
            get { try { return (string)wmiObj["Password"]; }
                catch (System.Management.ManagementException) { return string.Empty; } }
        }

        
        
        /// <summary>
        /// Sent unchanged; Password_MaxLength of 64 is not checked here.
        /// </summary>
        public void SetPassword(String val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetPassword");

            // Add the input parameters.
            inParams["Value"] = val;

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetPassword", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// A failed read gives 0, shown as _No.
        /// </summary>
        public MutualChapEnum MutualChap
        {
            get { try { return (MutualChapEnum)wmiObj["MutualChap"]; }
                catch (System.Management.ManagementException) { return default(MutualChapEnum); } }
        }

        
        /// <summary>Value to write</summary>
        /// <remarks>_No = 0; _Yes = 1; </remarks>
        public enum MutualChapEnum : byte
        {
            _No = 0,
            _Yes = 1,
        }
        
        /// <summary>
        /// Sent as the member's byte, 0 or 1.
        /// </summary>
        public void SetMutualChap(MutualChapEnum val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetMutualChap");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToByte(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetMutualChap", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// String getter; string.Empty on a ManagementException.
        /// </summary>
        public String ReverseUsername
        {
            get { try { return (string)wmiObj["ReverseUsername"]; }
                catch (System.Management.ManagementException) { return string.Empty; } }
        }

        
        
        /// <summary>
        /// Sent unchanged; ReverseUsername_MaxLength of 64 is not checked here.
        /// </summary>
        public void SetReverseUsername(String val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetReverseUsername");

            // Add the input parameters.
            inParams["Value"] = val;

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetReverseUsername", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// Returned as read, like Password, and printed as read by ToString.
        /// </summary>
        public String ReversePassword
        {
            get { try { return (string)wmiObj["ReversePassword"]; }
                catch (System.Management.ManagementException) { return string.Empty; } }
        }

        
        
        /// <summary>
        /// Sent unchanged; ReversePassword_MaxLength of 64 is not checked here.
        /// </summary>
        public void SetReversePassword(String val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetReversePassword");

            // Add the input parameters.
            inParams["Value"] = val;

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetReversePassword", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// A byte, so the range is 0 to 255; its unit is not given by this code. A failed read
        /// gives 0.
        /// </summary>
        public Byte LinkupDelay
        {
            get { try { return (byte)wmiObj["LinkupDelay"]; }
                catch (System.Management.ManagementException) { return default(byte); } }
        }

        
        
        /// <summary>
        /// The byte is sent unchanged as Value.
        /// </summary>
        public void SetLinkupDelay(Byte val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetLinkupDelay");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToByte(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetLinkupDelay", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// A failed read gives 0, shown as _No.
        /// </summary>
        public ForceTcpTimestampsEnum ForceTcpTimestamps
        {
            get { try { return (ForceTcpTimestampsEnum)wmiObj["ForceTcpTimestamps"]; }
                catch (System.Management.ManagementException) { return default(ForceTcpTimestampsEnum); } }
        }

        
        /// <summary>Value to write</summary>
        /// <remarks>_No = 0; _Yes = 1; </remarks>
        public enum ForceTcpTimestampsEnum : byte
        {
            _No = 0,
            _Yes = 1,
        }
        
        /// <summary>
        /// Sent as the member's byte, 0 or 1.
        /// </summary>
        public void SetForceTcpTimestamps(ForceTcpTimestampsEnum val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetForceTcpTimestamps");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToByte(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetForceTcpTimestamps", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// A byte from 0 to 255; a failed read gives 0, the same as a stored zero.
        /// </summary>
        public Byte LunRetries
        {
            get { try { return (byte)wmiObj["LunRetries"]; }
                catch (System.Management.ManagementException) { return default(byte); } }
        }

        
        
        /// <summary>
        /// The byte is sent unchanged as Value.
        /// </summary>
        public void SetLunRetries(Byte val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetLunRetries");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToByte(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetLunRetries", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// String getter; string.Empty on a ManagementException.
        /// </summary>
        public String DhcpVendor
        {
            get { try { return (string)wmiObj["DhcpVendor"]; }
                catch (System.Management.ManagementException) { return string.Empty; } }
        }

        
        
        /// <summary>
        /// Sent unchanged; the 8-character DhcpVendor_MaxLength is not checked here.
        /// </summary>
        public void SetDhcpVendor(String val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetDhcpVendor");

            // Add the input parameters.
            inParams["Value"] = val;

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetDhcpVendor", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// A failed read gives 0, shown as _No.
        /// </summary>
        public InitiatorIqnDhcpEnum InitiatorIqnDhcp
        {
            get { try { return (InitiatorIqnDhcpEnum)wmiObj["InitiatorIqnDhcp"]; }
                catch (System.Management.ManagementException) { return default(InitiatorIqnDhcpEnum); } }
        }

        
        /// <summary>Value to write</summary>
        /// <remarks>_No = 0; _Yes = 1; </remarks>
        public enum InitiatorIqnDhcpEnum : byte
        {
            _No = 0,
            _Yes = 1,
        }
        
        /// <summary>
        /// Sent as the member's byte, 0 or 1.
        /// </summary>
        public void SetInitiatorIqnDhcp(InitiatorIqnDhcpEnum val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetInitiatorIqnDhcp");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToByte(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetInitiatorIqnDhcp", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// A failed read gives 0, shown as _No.
        /// </summary>
        public IscsiAttachOnlyEnum IscsiAttachOnly
        {
            get { try { return (IscsiAttachOnlyEnum)wmiObj["IscsiAttachOnly"]; }
                catch (System.Management.ManagementException) { return default(IscsiAttachOnlyEnum); } }
        }

        
        /// <summary>Value to write</summary>
        /// <remarks>_No = 0; _Yes = 1; </remarks>
        public enum IscsiAttachOnlyEnum : byte
        {
            _No = 0,
            _Yes = 1,
        }
        
        /// <summary>
        /// Sent as the member's byte, 0 or 1.
        /// </summary>
        public void SetIscsiAttachOnly(IscsiAttachOnlyEnum val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetIscsiAttachOnly");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToByte(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetIscsiAttachOnly", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// A byte from 0 to 255; 0 on a failed read.
        /// </summary>
        public Byte BannerDelay
        {
            get { try { return (byte)wmiObj["BannerDelay"]; }
                catch (System.Management.ManagementException) { return default(byte); } }
        }

        
        
        /// <summary>
        /// The byte is sent unchanged as Value.
        /// </summary>
        public void SetBannerDelay(Byte val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetBannerDelay");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToByte(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetBannerDelay", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// A byte from 0 to 255; 0 on a failed read, the same as a stored zero.
        /// </summary>
        public Byte BootskipDelay
        {
            get { try { return (byte)wmiObj["BootskipDelay"]; }
                catch (System.Management.ManagementException) { return default(byte); } }
        }

        
        
        /// <summary>
        /// The byte is sent unchanged as Value.
        /// </summary>
        public void SetBootskipDelay(Byte val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetBootskipDelay");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToByte(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetBootskipDelay", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    


        
        /// <summary>
        /// A failed read gives false, the same as a stored false.
        /// </summary>
        public Boolean ReadOnly
        {
            get { try { return (bool)wmiObj["ReadOnly"]; }
                catch (System.Management.ManagementException) { return default(bool); } }
        }

        
        
        /// <summary>
        /// Unlike the enum setters, which send a byte, this one converts the bool with
        /// Convert.ToUInt32, so true goes out as 1 and false as 0 in a 32-bit value.
        /// </summary>
        public void SetReadOnly(Boolean val, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_Bootrom_SetReadOnly");

            // Add the input parameters.
            inParams["Value"] = System.Convert.ToUInt32(val);

            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_SetReadOnly", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    



        
        
        /// <summary>
        /// Passes ContentsLength as the only input and returns the Contents and CompletionCode
        /// outputs. The array is taken as returned, with no check of its size against
        /// ContentsLength.
        /// </summary>
        public void EFX_Bootrom_ReadBootromCfg(UInt16 ContentsLength, out Byte[] Contents, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;
            // The parameter object comes from the WMI method's definition so the named input can
            // be set on it before the call.
            inParams = wmiObj.GetMethodParameters("EFX_Bootrom_ReadBootromCfg");

            // Add the input parameters.
            inParams["ContentsLength"] = ContentsLength;
            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_ReadBootromCfg", inParams, null);
            
            // A reference cast, so a missing Contents output becomes a null array without
            // throwing; the CompletionCode unbox below still throws if that output is missing.
            Contents = (Byte[]) outParams["Contents"];
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
        
        
        /// <summary>
        /// ContentsLength and Contents are sent side by side with no check that they agree, so the
        /// caller keeps them consistent, e.g. a 16-byte array goes with ContentsLength 16. As a
        /// ushort, the length cannot exceed 65535.
        /// </summary>
        public void EFX_Bootrom_WriteBootromCfg(UInt16 ContentsLength, Byte[] Contents, out uint CompletionCode)
        {
            System.Management.ManagementBaseObject inParams = null;
            inParams = wmiObj.GetMethodParameters("EFX_Bootrom_WriteBootromCfg");

            // Add the input parameters.
            inParams["ContentsLength"] = ContentsLength;
            // Both inputs must be set on the parameter object before InvokeMethod below sends
            // them.
            inParams["Contents"] = Contents;
            // Execute the method and obtain the return value.
            System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Bootrom_WriteBootromCfg", inParams, null);
            
            CompletionCode = (uint) outParams["CompletionCode"];
            
            return;
        }
    

        #pragma warning restore 1591
        /// <summary>Check (WQL) invariants that must hold, and return an error message describing any failures.</summary>
        /// <returns>false if things are not as they should be, and an error message saying which part failed</returns>
        /// <remarks>WQL queries are case-insensitive for both strings and property names</remarks>
        public bool CheckInvariants(System.Management.ManagementScope scope, System.Collections.Generic.Dictionary<string, bool> dict, out string err)
        {
            // One message per mismatching property is collected here, each ending in a newline.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Reads a fresh snapshot of the same port through GetCollection without a handler, so
            // a failing query yields an empty list and is reported below as 0 objects rather than
            // thrown.
            BootromList target = GetCollection(scope, "DummyInstance = false AND PortId = " + PortId.ToString());
            // Anything but a single match stops the check: none, or two instances sharing the
            // PortId, gives false with the count in err.
            if(target.Count != 1)
            {
                err = string.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", target.Count);
                return false;
            }
            // Keys in dict name properties to skip; only presence counts, the bool values are
            // never read. Lookup uses the default comparer, which is case-sensitive, so "bootType"
            // does not skip BootType. A null dict means every listed property is compared.
            if(dict == null) dict = new System.Collections.Generic.Dictionary<string, bool>();

            // Each check calls the getters on both wrappers again, so the comparison uses fresh
            // reads, with defaults standing in for failed reads on either side.
            if(!dict.ContainsKey("PortId") && this.PortId != target[0].PortId)
                sb.AppendFormat("Expected PortId={0}, got {1}" + Environment.NewLine, this.PortId, target[0].PortId);
            // Enum properties compare by number and print by member name, e.g. "Expected
            // BootType=_Pxe, got _Iscsi".
            if(!dict.ContainsKey("BootType") && this.BootType != target[0].BootType)
                sb.AppendFormat("Expected BootType={0}, got {1}" + Environment.NewLine, this.BootType, target[0].BootType);
            if(!dict.ContainsKey("MpioPriority") && this.MpioPriority != target[0].MpioPriority)
                sb.AppendFormat("Expected MpioPriority={0}, got {1}" + Environment.NewLine, this.MpioPriority, target[0].MpioPriority);
            if(!dict.ContainsKey("LinkSpeed") && this.LinkSpeed != target[0].LinkSpeed)
                sb.AppendFormat("Expected LinkSpeed={0}, got {1}" + Environment.NewLine, this.LinkSpeed, target[0].LinkSpeed);
            if(!dict.ContainsKey("InitiatorDhcp") && this.InitiatorDhcp != target[0].InitiatorDhcp)
                sb.AppendFormat("Expected InitiatorDhcp={0}, got {1}" + Environment.NewLine, this.InitiatorDhcp, target[0].InitiatorDhcp);
            if(!dict.ContainsKey("Ip") && this.Ip != target[0].Ip)
                sb.AppendFormat("Expected Ip={0}, got {1}" + Environment.NewLine, this.Ip, target[0].Ip);
            // String properties compare with String.Compare, which is culture-sensitive; the getters
            // return an empty string when a read fails, so a failed read on either side shows up
            // as a mismatch rather than an exception.
            if(!dict.ContainsKey("InitiatorIqn") && String.Compare(this.InitiatorIqn, target[0].InitiatorIqn) != 0)
                sb.AppendFormat("Expected InitiatorIqn={0}, got {1}" + Environment.NewLine, this.InitiatorIqn, target[0].InitiatorIqn);
            // The uint values compare and print as decimal numbers.
            if(!dict.ContainsKey("Netmask") && this.Netmask != target[0].Netmask)
                sb.AppendFormat("Expected Netmask={0}, got {1}" + Environment.NewLine, this.Netmask, target[0].Netmask);
            if(!dict.ContainsKey("Gateway") && this.Gateway != target[0].Gateway)
                sb.AppendFormat("Expected Gateway={0}, got {1}" + Environment.NewLine, this.Gateway, target[0].Gateway);
            if(!dict.ContainsKey("Dns") && this.Dns != target[0].Dns)
                sb.AppendFormat("Expected Dns={0}, got {1}" + Environment.NewLine, this.Dns, target[0].Dns);
            if(!dict.ContainsKey("TargetDhcp") && this.TargetDhcp != target[0].TargetDhcp)
                sb.AppendFormat("Expected TargetDhcp={0}, got {1}" + Environment.NewLine, this.TargetDhcp, target[0].TargetDhcp);
            if(!dict.ContainsKey("RootPathSetting") && String.Compare(this.RootPathSetting, target[0].RootPathSetting) != 0)
                sb.AppendFormat("Expected RootPathSetting={0}, got {1}" + Environment.NewLine, this.RootPathSetting, target[0].RootPathSetting);
            if(!dict.ContainsKey("Chap") && this.Chap != target[0].Chap)
                sb.AppendFormat("Expected Chap={0}, got {1}" + Environment.NewLine, this.Chap, target[0].Chap);
            if(!dict.ContainsKey("Username") && String.Compare(this.Username, target[0].Username) != 0)
                sb.AppendFormat("Expected Username={0}, got {1}" + Environment.NewLine, this.Username, target[0].Username);
            // Password strings go into err as read, the same as every other property.
            if(!dict.ContainsKey("Password") && String.Compare(this.Password, target[0].Password) != 0)
                sb.AppendFormat("Expected Password={0}, got {1}" + Environment.NewLine, this.Password, target[0].Password);
            if(!dict.ContainsKey("MutualChap") && this.MutualChap != target[0].MutualChap)
                sb.AppendFormat("Expected MutualChap={0}, got {1}" + Environment.NewLine, this.MutualChap, target[0].MutualChap);
            if(!dict.ContainsKey("ReverseUsername") && String.Compare(this.ReverseUsername, target[0].ReverseUsername) != 0)
                sb.AppendFormat("Expected ReverseUsername={0}, got {1}" + Environment.NewLine, this.ReverseUsername, target[0].ReverseUsername);
            if(!dict.ContainsKey("ReversePassword") && String.Compare(this.ReversePassword, target[0].ReversePassword) != 0)
                sb.AppendFormat("Expected ReversePassword={0}, got {1}" + Environment.NewLine, this.ReversePassword, target[0].ReversePassword);
            // Byte properties compare numerically and print in decimal.
            if(!dict.ContainsKey("LinkupDelay") && this.LinkupDelay != target[0].LinkupDelay)
                sb.AppendFormat("Expected LinkupDelay={0}, got {1}" + Environment.NewLine, this.LinkupDelay, target[0].LinkupDelay);
            if(!dict.ContainsKey("ForceTcpTimestamps") && this.ForceTcpTimestamps != target[0].ForceTcpTimestamps)
                sb.AppendFormat("Expected ForceTcpTimestamps={0}, got {1}" + Environment.NewLine, this.ForceTcpTimestamps, target[0].ForceTcpTimestamps);
            if(!dict.ContainsKey("LunRetries") && this.LunRetries != target[0].LunRetries)
                sb.AppendFormat("Expected LunRetries={0}, got {1}" + Environment.NewLine, this.LunRetries, target[0].LunRetries);
            if(!dict.ContainsKey("DhcpVendor") && String.Compare(this.DhcpVendor, target[0].DhcpVendor) != 0)
                sb.AppendFormat("Expected DhcpVendor={0}, got {1}" + Environment.NewLine, this.DhcpVendor, target[0].DhcpVendor);
            if(!dict.ContainsKey("InitiatorIqnDhcp") && this.InitiatorIqnDhcp != target[0].InitiatorIqnDhcp)
                sb.AppendFormat("Expected InitiatorIqnDhcp={0}, got {1}" + Environment.NewLine, this.InitiatorIqnDhcp, target[0].InitiatorIqnDhcp);
            if(!dict.ContainsKey("IscsiAttachOnly") && this.IscsiAttachOnly != target[0].IscsiAttachOnly)
                sb.AppendFormat("Expected IscsiAttachOnly={0}, got {1}" + Environment.NewLine, this.IscsiAttachOnly, target[0].IscsiAttachOnly);
            if(!dict.ContainsKey("BannerDelay") && this.BannerDelay != target[0].BannerDelay)
                sb.AppendFormat("Expected BannerDelay={0}, got {1}" + Environment.NewLine, this.BannerDelay, target[0].BannerDelay);
            if(!dict.ContainsKey("BootskipDelay") && this.BootskipDelay != target[0].BootskipDelay)
                sb.AppendFormat("Expected BootskipDelay={0}, got {1}" + Environment.NewLine, this.BootskipDelay, target[0].BootskipDelay);
            // VPD, Active, InstanceName and DummyInstance have no check in this list, so
            // differences in them never make the method fail.
            if(!dict.ContainsKey("ReadOnly") && this.ReadOnly != target[0].ReadOnly)
                sb.AppendFormat("Expected ReadOnly={0}, got {1}" + Environment.NewLine, this.ReadOnly, target[0].ReadOnly);
            // err is always set: empty when nothing differed, otherwise the collected lines.
            err = sb.ToString();
            // True only when no mismatch line was added; every added line has text before its
            // newline, so any mismatch leaves non-blank output.
            return (err.Trim().Length==0);
        }
        
        /// <summary>Formatted, human-readable (multi-line, not pipe-safe) output of current property values for this object</summary>
        public override string ToString()
        {
            // Each line below calls a getter, so the output reflects fresh reads and shows default
            // values where a read failed.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // The first line holds the class name, and every line ends in Environment.NewLine, so
            // the result spans many lines.
            sb.Append(string.Format("{0}:" + Environment.NewLine, "EFX_Bootrom"));
            sb.Append(string.Format("  DummyInstance : {0}{1}",DummyInstance,Environment.NewLine));
            sb.Append(string.Format("  PortId : {0}{1}",PortId,Environment.NewLine));
            // A byte array has no custom ToString, so this line prints the type name System.Byte[]
            // rather than the bytes.
            sb.Append(string.Format("  VPD : {0}{1}",VPD,Environment.NewLine));
            // Enums print by member name, e.g. _Iscsi, or as a bare number when the value has no
            // member.
            sb.Append(string.Format("  BootType : {0}{1}",BootType,Environment.NewLine));
            sb.Append(string.Format("  MpioPriority : {0}{1}",MpioPriority,Environment.NewLine));
            sb.Append(string.Format("  LinkSpeed : {0}{1}",LinkSpeed,Environment.NewLine));
            sb.Append(string.Format("  InitiatorDhcp : {0}{1}",InitiatorDhcp,Environment.NewLine));
            // Printed as a decimal uint, like Netmask, Gateway and Dns.
            sb.Append(string.Format("  Ip : {0}{1}",Ip,Environment.NewLine));
            sb.Append(string.Format("  InitiatorIqn : {0}{1}",InitiatorIqn,Environment.NewLine));
            sb.Append(string.Format("  Netmask : {0}{1}",Netmask,Environment.NewLine));
            sb.Append(string.Format("  Gateway : {0}{1}",Gateway,Environment.NewLine));
            sb.Append(string.Format("  Dns : {0}{1}",Dns,Environment.NewLine));
            sb.Append(string.Format("  TargetDhcp : {0}{1}",TargetDhcp,Environment.NewLine));
            sb.Append(string.Format("  RootPathSetting : {0}{1}",RootPathSetting,Environment.NewLine));
            sb.Append(string.Format("  Chap : {0}{1}",Chap,Environment.NewLine));
            sb.Append(string.Format("  Username : {0}{1}",Username,Environment.NewLine));
            // Printed exactly as read, like ReversePassword below.
            sb.Append(string.Format("  Password : {0}{1}",Password,Environment.NewLine));
            sb.Append(string.Format("  MutualChap : {0}{1}",MutualChap,Environment.NewLine));
            sb.Append(string.Format("  ReverseUsername : {0}{1}",ReverseUsername,Environment.NewLine));
            sb.Append(string.Format("  ReversePassword : {0}{1}",ReversePassword,Environment.NewLine));
            sb.Append(string.Format("  LinkupDelay : {0}{1}",LinkupDelay,Environment.NewLine));
            sb.Append(string.Format("  ForceTcpTimestamps : {0}{1}",ForceTcpTimestamps,Environment.NewLine));
            sb.Append(string.Format("  LunRetries : {0}{1}",LunRetries,Environment.NewLine));
            sb.Append(string.Format("  DhcpVendor : {0}{1}",DhcpVendor,Environment.NewLine));
            sb.Append(string.Format("  InitiatorIqnDhcp : {0}{1}",InitiatorIqnDhcp,Environment.NewLine));
            sb.Append(string.Format("  IscsiAttachOnly : {0}{1}",IscsiAttachOnly,Environment.NewLine));
            sb.Append(string.Format("  BannerDelay : {0}{1}",BannerDelay,Environment.NewLine));
            sb.Append(string.Format("  BootskipDelay : {0}{1}",BootskipDelay,Environment.NewLine));
            // Active and InstanceName have no line here, so they never appear in the output.
            sb.Append(string.Format("  ReadOnly : {0}{1}",ReadOnly,Environment.NewLine));
            return sb.ToString();
        }
    }
}
