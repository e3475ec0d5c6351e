/*
 * Wraps one WMI instance of the EFX_PciInformation class and exposes its properties as typed
 * getters, plus a few setters that run WMI methods on that instance. Static queries turn QueryWMI
 * results into wrappers; the filter is a WQL condition that defaults to excluding dummy instances,
 * and GetExactlyOne and GetLatestOne accept only a single match by PortId. The getters read the
 * wrapped ManagementObject on every call, so a constructor or SetWmiObject must have stored it
 * first. CheckInvariants re-queries the same PortId and compares twenty fields of this wrapper
 * with the fresh snapshot. ToString prints those twenty fields plus DummyInstance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Diagnostics.CodeAnalysis;
using System.Text;

namespace Velnedor.WMI.EFX
{
    /// <summary>
    /// Wmi class for EFX_PciInformation
    /// </summary>
    public class EFX_PciInformation : EFX
    {
        /// <summary>
        /// Uses the base class's parameterless constructor, so no PropertyAccessHandler is passed
        /// on; a null mo throws ArgumentNullException from SetWmiObject.
        /// </summary>
        public EFX_PciInformation(ManagementObject mo)
        {
            SetWmiObject(mo);
        }

        /// <summary>
        /// Same as the single-argument constructor, except that handler is handed to the base
        /// constructor before the object is stored.
        /// </summary>
        public EFX_PciInformation(ManagementObject mo, PropertyAccessHandler handler) : base(handler)
        {
            SetWmiObject(mo);
        }

        /// <summary>
        /// Replaces the wrapped object in place; every getter, setter, GetLatestOne and
        /// CheckInvariants read through wmiObj afterwards, so one wrapper can be repointed at
        /// another instance.
        /// </summary>
        public void SetWmiObject(ManagementObject mo)
        {
            // Rejecting null here means the getters never index a null wmiObj after construction.
            if (mo == null) throw new ArgumentNullException("mo");
            wmiObj = mo;
        }

        /// <summary>
        /// Get a collection of WMI class objects.
        /// </summary>
        /// <param name="scope">The scope of the query (wmi namespace etc).</param>
        /// <param name="filter">A filter criteria (e.g., "DummyInstance = false").</param>
        /// <param name="exHandler">Handler to catch exceptions.</param>
        public static PciInformationList GetCollection(ManagementScope scope, String filter, QueryExceptionHandler exHandler)
        {
            // Created before the try, so the caller always gets a list back, even on failure:
            // empty, or holding the objects wrapped before the exception.
            PciInformationList theCollection = new PciInformationList();
            try
            {
                // A null filter means all non-dummy instances; any other filter is used as is, so
                // a caller who wants dummy instances excluded must include that condition.
                if (filter == null)
                    filter = "DummyInstance = false";
                // Any result QueryWMI gives, including null, is only enumerated here; a null
                // result leaves the collection empty with no report to exHandler.
                var q = EFX.QueryWMI(scope, "EFX_PciInformation", filter, exHandler);
                if (q != null)
                    foreach (ManagementObject obj in q)
                        theCollection.Add(new EFX_PciInformation(obj));
            }
            catch (Exception e)
            {
                // The handler gets the full SELECT text rebuilt from the filter, so it can log the
                // exact query; with no handler the exception is swallowed and the partial list is
                // returned.
                if (exHandler != null) DoException(exHandler, e, "SELECT * FROM EFX_PciInformation WHERE " + filter, "from {0}", scope.Path.Path);
            }
            return theCollection;
        }

        /// <summary>
        /// No handler, so failures inside the query loop are swallowed and show up only as an empty
        /// or short list.
        /// </summary>
        public static PciInformationList GetCollection(ManagementScope scope, String filter)
        {
            // Delegates with a null handler; a null filter still gets the DummyInstance default in
            // the three-argument overload.
            return GetCollection(scope, filter, null);
        }
        
        /// <summary>
        /// Get an ArrayList collection of WMI class objects.
        /// </summary>
        /// <param name="scope">The scope of the query (wmi namespace etc).</param>
        /// <param name="filter">A filter criteria (e.g., "DummyInstance = false").</param>
        public static ArrayList GetArrayList(ManagementScope scope, String filter)
        {
            // Untyped counterpart of GetCollection; elements are EFX_PciInformation objects and
            // must be cast back by the caller.
            ArrayList alObjCollection = new ArrayList();
            if (filter == null)
                filter = "DummyInstance = false";
            // Unlike GetCollection, there is no try/catch here and no handler is passed, so
            // exceptions thrown while querying or enumerating reach the caller.
            var q = EFX.QueryWMI(scope, "EFX_PciInformation", filter, null);
            if (q != null)
                foreach (ManagementObject obj in q)
                    alObjCollection.Add(new EFX_PciInformation(obj));
            return alObjCollection;
        }

        /// <summary>
        /// Shortest overload: all non-dummy instances in scope, errors swallowed.
        /// </summary>
        public static PciInformationList GetCollection(ManagementScope scope)
        {
            return GetCollection(scope, null);

        }

        /// <summary>
        /// Get a single instance of a WMI class
        /// </summary>
        /// <param name="scope">The scope of the query (wmi namespace etc).</param>
        public static EFX_PciInformation GetExactlyOne(ManagementScope scope, UInt64 PortId, QueryExceptionHandler exHandler)
        {
            // The call sits outside the try, so an exception thrown by QueryWMI itself is not
            // caught by the catch below. The filter for PortId 7 is "DummyInstance = false AND
            // PortId = 7".
            var q = EFX.QueryWMI(scope, "EFX_PciInformation", "DummyInstance = false AND PortId = " + PortId.ToString(), exHandler);
            try
            {
                // A null result is reported as "No records returned" and yields null rather than
                // an exception.
                if (q == null)
                {
                    if (exHandler != null) exHandler(new Exception("No records returned"), "SELECT * FROM EFX_PciInformation WHERE DummyInstance = false AND PortId = " + PortId.ToString());
                    return null;
                }
                else if (q.Count != 1)
                {
                    // Zero or several matches are both errors: two matches send "2 records
                    // returned" to the handler and the method returns null.
                    if (exHandler != null) exHandler(new Exception(String.Format("{0} records returned", q.Count)), "SELECT * FROM EFX_PciInformation WHERE DummyInstance = false AND PortId = " + PortId.ToString());
                    return null;
                }
                else
                    foreach (ManagementObject obj in q)
                        return new EFX_PciInformation(obj);
                // Required by the compiler after the foreach; reached only if enumeration yields
                // nothing even though Count was 1.
                return null;
            }
            catch (Exception e)
            {
                // Failures during enumeration or wrapping are reported with the query text and the
                // scope path, then turned into a null result.
                if (exHandler != null) DoException(exHandler, e, "SELECT * FROM EFX_PciInformation WHERE DummyInstance = false AND PortId = " + PortId.ToString(), " from " + scope.Path.Path);
                return null;
            }
        }


        /// <summary>
        /// Get the latest instance of a WMI class
        /// </summary>
        /// <param name="scope">The scope of the query (wmi namespace etc).</param>
        public EFX_PciInformation GetLatestOne(ManagementScope scope, QueryExceptionHandler exHandler)
        {
            // Same lookup as GetExactlyOne, but the PortId comes from this wrapper's own object,
            // read once per use here, so it returns a fresh wrapper for the same port rather than
            // updating this one.
            var q = EFX.QueryWMI(scope, "EFX_PciInformation", "DummyInstance = false AND PortId = " + PortId.ToString(), exHandler);
            try
            {
                // On null, a count other than one, or an exception, the result is null and this
                // instance is left unchanged; the handler, if given, receives the reason.
                if (q == null)
                {
                    if (exHandler != null)
                        exHandler(new Exception("No records returned"), "SELECT * FROM EFX_PciInformation WHERE DummyInstance = false AND PortId = " + PortId.ToString());
                    return null;
                }
                else if (q.Count != 1)
                {
                    if (exHandler != null)
                        exHandler(new Exception(String.Format("{0} records returned", q.Count)), "SELECT * FROM EFX_PciInformation WHERE DummyInstance = false AND PortId = " + PortId.ToString());
                    return null;
                }
                else
                    foreach (ManagementObject obj in q)
                        return new EFX_PciInformation(obj);
                return null;
            }
            catch (Exception e)
            {
                if (exHandler != null)
                    DoException(exHandler, e, "SELECT * FROM EFX_PciInformation WHERE DummyInstance = false AND PortId = " + PortId.ToString(), " from " + scope.Path.Path);
                return null;
            }
        }


        #region Property Accessors

        /// <summary>
        /// Each getter reads the named property from wmiObj on every call and, on
        /// ManagementException, returns the type's default value (false, String.Empty or 0), so a
        /// missing property cannot be told apart from a real zero or false.
        /// </summary>
        public Boolean Active
        {
            get
            {
                try
                {
                    // Only ManagementException is caught; a null value unboxed to Boolean throws
                    // NullReferenceException, and a mismatched type throws InvalidCastException,
                    // both to the caller.
                    return (Boolean)wmiObj["Active"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }

        public String InstanceName
        {
            get
            {
                try
                {
                    // A null property value casts to a null string rather than String.Empty; the
                    // empty string is returned only when the read itself throws
                    // ManagementException.
                    return (String)wmiObj["InstanceName"];
                }
                catch (ManagementException)
                {
                    return String.Empty;
                }
            }
        }

        public Boolean DummyInstance
        {
            get
            {
                try
                {
                    return (Boolean)wmiObj["DummyInstance"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// PortId is the key used by GetExactlyOne, GetLatestOne and CheckInvariants to find this
        /// instance again.
        /// </summary>
        public UInt64 PortId
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PortId"];
                }
                catch (ManagementException)
                {
                    // UInt64.MinValue is 0, so a failed read makes later PortId queries look for
                    // port 0.
                    return UInt64.MinValue;
                }
            }
        }

        public UInt32 BusNumber
        {
            get
            {
                try
                {
                    return (UInt32)wmiObj["BusNumber"];
                }
                catch (ManagementException)
                {
                    return UInt32.MinValue;
                }
            }
        }

        public UInt32 DeviceNumber
        {
            get
            {
                try
                {
                    return (UInt32)wmiObj["DeviceNumber"];
                }
                catch (ManagementException)
                {
                    return UInt32.MinValue;
                }
            }
        }

        public UInt32 FunctionNumber
        {
            get
            {
                try
                {
                    return (UInt32)wmiObj["FunctionNumber"];
                }
                catch (ManagementException)
                {
                    return UInt32.MinValue;
                }
            }
        }

        public UInt32 MaxReadRequest
        {
            get
            {
                try
                {
                    return (UInt32)wmiObj["MaxReadRequest"];
                }
                catch (ManagementException)
                {
                    return UInt32.MinValue;
                }
            }
        }

        public UInt32 MaxPayloadSize
        {
            get
            {
                try
                {
                    return (UInt32)wmiObj["MaxPayloadSize"];
                }
                catch (ManagementException)
                {
                    return UInt32.MinValue;
                }
            }
        }

        public UInt32 LinkWidth
        {
            get
            {
                try
                {
                    return (UInt32)wmiObj["LinkWidth"];
                }
                catch (ManagementException)
                {
                    return UInt32.MinValue;
                }
            }
        }

        public UInt64 LinkSpeed
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["LinkSpeed"];
                }
                catch (ManagementException)
                {
                    return UInt64.MinValue;
                }
            }
        }

        public UInt32 BridgeBusNumber
        {
            get
            {
                try
                {
                    return (UInt32)wmiObj["BridgeBusNumber"];
                }
                catch (ManagementException)
                {
                    return UInt32.MinValue;
                }
            }
        }

        /// <summary>
        /// Setters do not write wmiObj directly; each runs the WMI method named after the property
        /// on this instance, with the new value in its "Value" input parameter, and returns the
        /// method's "CompletionCode" output as is.
        /// </summary>
        public void SetBridgeBusNumber(UInt32 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_PciInformation_SetBridgeBusNumber");
            // The value is sent as UInt32 whatever the property type; for a UInt32 input the
            // conversion leaves the number unchanged.
            inParams["Value"] = System.Convert.ToUInt32(val);

            // No try/catch here: a failing GetMethodParameters or InvokeMethod throws to the
            // caller, and no CompletionCode is assigned.
            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_PciInformation_SetBridgeBusNumber", inParams, null);

            // The unboxing cast throws if the method returns no CompletionCode value.
            CompletionCode = (UInt32)outParams["CompletionCode"];
        }

        public UInt32 BridgeDeviceNumber
        {
            get
            {
                try
                {
                    return (UInt32)wmiObj["BridgeDeviceNumber"];
                }
                catch (ManagementException)
                {
                    return UInt32.MinValue;
                }
            }
        }

        public void SetBridgeDeviceNumber(UInt32 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_PciInformation_SetBridgeDeviceNumber");
            inParams["Value"] = System.Convert.ToUInt32(val);

            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_PciInformation_SetBridgeDeviceNumber", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }

        public UInt32 BridgeFunctionNumber
        {
            get
            {
                try
                {
                    return (UInt32)wmiObj["BridgeFunctionNumber"];
                }
                catch (ManagementException)
                {
                    return UInt32.MinValue;
                }
            }
        }

        public void SetBridgeFunctionNumber(UInt32 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_PciInformation_SetBridgeFunctionNumber");
            inParams["Value"] = System.Convert.ToUInt32(val);

            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_PciInformation_SetBridgeFunctionNumber", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }

        public UInt32 BridgeMaxPayloadSize
        {
            get
            {
                try
                {
                    return (UInt32)wmiObj["BridgeMaxPayloadSize"];
                }
                catch (ManagementException)
                {
                    return UInt32.MinValue;
                }
            }
        }

        public void SetBridgeMaxPayloadSize(UInt32 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_PciInformation_SetBridgeMaxPayloadSize");
            inParams["Value"] = System.Convert.ToUInt32(val);

            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_PciInformation_SetBridgeMaxPayloadSize", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }

        public Boolean BridgeReadCoalescing
        {
            get
            {
                try
                {
                    return (bool)wmiObj["BridgeReadCoalescing"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }

        public void SetBridgeReadCoalescing(bool val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_PciInformation_SetBridgeReadCoalescing");
            // Convert.ToUInt32 maps true to 1 and false to 0, so the WMI method receives a number
            // rather than a Boolean.
            inParams["Value"] = System.Convert.ToUInt32(val);

            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_PciInformation_SetBridgeReadCoalescing", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }

        public UInt16 VendorId
        {
            get
            {
                try
                {
                    return (UInt16)wmiObj["VendorId"];
                }
                catch (ManagementException)
                {
                    return UInt16.MinValue;
                }
            }
        }

        public UInt16 DeviceId
        {
            get
            {
                try
                {
                    return (UInt16)wmiObj["DeviceId"];
                }
                catch (ManagementException)
                {
                    return UInt16.MinValue;
                }
            }
        }

        public UInt16 SubVendorId
        {
            get
            {
                try
                {
                    return (UInt16)wmiObj["SubVendorId"];
                }
                catch (ManagementException)
                {
                    return UInt16.MinValue;
                }
            }
        }

        public UInt16 SubSystemId
        {
            get
            {
                try
                {
                    return (UInt16)wmiObj["SubSystemId"];
                }
                catch (ManagementException)
                {
                    return UInt16.MinValue;
                }
            }
        }

        public UInt16 BridgeVendorId
        {
            get
            {
                try
                {
                    return (UInt16)wmiObj["BridgeVendorId"];
                }
                catch (ManagementException)
                {
                    return UInt16.MinValue;
                }
            }
        }

        public void SetBridgeVendorId(UInt16 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_PciInformation_SetBridgeVendorId");
            // The 16-bit id is widened to UInt32 without change, e.g. 0x1234 is sent as 4660.
            inParams["Value"] = System.Convert.ToUInt32(val);

            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_PciInformation_SetBridgeVendorId", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }

        public UInt16 BridgeDeviceId
        {
            get
            {
                try
                {
                    return (UInt16)wmiObj["BridgeDeviceId"];
                }
                catch (ManagementException)
                {
                    return UInt16.MinValue;
                }
            }
        }

        public void SetBridgeDeviceId(UInt16 val, out UInt32 CompletionCode)
        {
            ManagementBaseObject inParams = wmiObj.GetMethodParameters("EFX_PciInformation_SetBridgeDeviceId");
            inParams["Value"] = System.Convert.ToUInt32(val);

            ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_PciInformation_SetBridgeDeviceId", inParams, null);

            CompletionCode = (UInt32)outParams["CompletionCode"];
        }

        public Boolean AuxiliaryPowerDetected
        {
            get
            {
                try
                {
                    return (bool)wmiObj["AuxiliaryPowerDetected"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }

        #endregion


        // Based on a WMI query, check various items configured for this object.
        // err is set to a detailed error message 
        public Boolean CheckInvariants(ManagementScope scope, Dictionary<string, Boolean> dict, out String err)
        {
            // Collects one line per mismatching field; an empty result means every checked field
            // matched.
            StringBuilder message = new StringBuilder();

            // A fresh snapshot of the same port. No handler is passed, so a failed query shows up
            // only as a count of zero in the message below.
            var coll = GetCollection(scope, "DummyInstance = false AND PortId = " + PortId.ToString());
            // Anything but exactly one match stops the check at once, e.g. "got 0 objects from
            // query"; no field is compared in that case.
            if (coll.Count != 1)
            {
                err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", coll.Count);
                return false;
            }

            // A null dict means no field is skipped.
            if (dict == null)
                dict = new Dictionary<String, Boolean>();

            // Keys of dict name fields to skip; their Boolean values are never read. Lookup uses
            // the caller's dictionary comparer, and the one made above is case-sensitive, so
            // "portid" would not skip PortId.
            if (!dict.ContainsKey("PortId"))
                if (PortId != coll[0].PortId)
                    message.AppendFormat("Expected PortId={0}, got {1}" + Environment.NewLine, PortId, coll[0].PortId);

            // Each pair of getters reads a live object, so both sides of the comparison are read
            // at this moment; if this wrapper's BusNumber reads 3 and the snapshot's 4, the line
            // "Expected BusNumber=3, got 4" is added.
            if (!dict.ContainsKey("BusNumber"))
                if (BusNumber != coll[0].BusNumber)
                    message.AppendFormat("Expected BusNumber={0}, got {1}" + Environment.NewLine, BusNumber, coll[0].BusNumber);

            if (!dict.ContainsKey("DeviceNumber"))
                if (DeviceNumber != coll[0].DeviceNumber)
                    message.AppendFormat("Expected DeviceNumber={0}, got {1}" + Environment.NewLine, DeviceNumber, coll[0].DeviceNumber);

            if (!dict.ContainsKey("FunctionNumber"))
                if (FunctionNumber != coll[0].FunctionNumber)
                    message.AppendFormat("Expected FunctionNumber={0}, got {1}" + Environment.NewLine, FunctionNumber, coll[0].FunctionNumber);

            if (!dict.ContainsKey("MaxReadRequest"))
                if (MaxReadRequest != coll[0].MaxReadRequest)
                    message.AppendFormat("Expected MaxReadRequest={0}, got {1}" + Environment.NewLine, MaxReadRequest, coll[0].MaxReadRequest);

            if (!dict.ContainsKey("MaxPayloadSize"))
                if (MaxPayloadSize != coll[0].MaxPayloadSize)
                    message.AppendFormat("Expected MaxPayloadSize={0}, got {1}" + Environment.NewLine, MaxPayloadSize, coll[0].MaxPayloadSize);

            if (!dict.ContainsKey("LinkWidth"))
                if (LinkWidth != coll[0].LinkWidth)
                    message.AppendFormat("Expected LinkWidth={0}, got {1}" + Environment.NewLine, LinkWidth, coll[0].LinkWidth);

            if (!dict.ContainsKey("LinkSpeed"))
                if (LinkSpeed != coll[0].LinkSpeed)
                    message.AppendFormat("Expected LinkSpeed={0}, got {1}" + Environment.NewLine, LinkSpeed, coll[0].LinkSpeed);

            if (!dict.ContainsKey("BridgeBusNumber"))
                if (BridgeBusNumber != coll[0].BridgeBusNumber)
                    message.AppendFormat("Expected BridgeBusNumber={0}, got {1}" + Environment.NewLine, BridgeBusNumber, coll[0].BridgeBusNumber);

            if (!dict.ContainsKey("BridgeDeviceNumber"))
                if (BridgeDeviceNumber != coll[0].BridgeDeviceNumber)
                    message.AppendFormat("Expected BridgeDeviceNumber={0}, got {1}" + Environment.NewLine, BridgeDeviceNumber, coll[0].BridgeDeviceNumber);

            if (!dict.ContainsKey("BridgeFunctionNumber"))
                if (BridgeFunctionNumber != coll[0].BridgeFunctionNumber)
                    message.AppendFormat("Expected BridgeFunctionNumber={0}, got {1}" + Environment.NewLine, BridgeFunctionNumber, coll[0].BridgeFunctionNumber);

            if (!dict.ContainsKey("BridgeMaxPayloadSize"))
                if (BridgeMaxPayloadSize != coll[0].BridgeMaxPayloadSize)
                    message.AppendFormat("Expected BridgeMaxPayloadSize={0}, got {1}" + Environment.NewLine, BridgeMaxPayloadSize, coll[0].BridgeMaxPayloadSize);

            // Boolean fields are compared and printed the same way, e.g. "Expected
            // BridgeReadCoalescing=True, got False".
            if (!dict.ContainsKey("BridgeReadCoalescing"))
                if (BridgeReadCoalescing != coll[0].BridgeReadCoalescing)
                    message.AppendFormat("Expected BridgeReadCoalescing={0}, got {1}" + Environment.NewLine, BridgeReadCoalescing, coll[0].BridgeReadCoalescing);

            if (!dict.ContainsKey("VendorId"))
                if (VendorId != coll[0].VendorId)
                    message.AppendFormat("Expected VendorId={0}, got {1}" + Environment.NewLine, VendorId, coll[0].VendorId);

            if (!dict.ContainsKey("DeviceId"))
                if (DeviceId != coll[0].DeviceId)
                    message.AppendFormat("Expected DeviceId={0}, got {1}" + Environment.NewLine, DeviceId, coll[0].DeviceId);

            if (!dict.ContainsKey("SubVendorId"))
                if (SubVendorId != coll[0].SubVendorId)
                    message.AppendFormat("Expected SubVendorId={0}, got {1}" + Environment.NewLine, SubVendorId, coll[0].SubVendorId);

            if (!dict.ContainsKey("SubSystemId"))
                if (SubSystemId != coll[0].SubSystemId)
                    message.AppendFormat("Expected SubSystemId={0}, got {1}" + Environment.NewLine, SubSystemId, coll[0].SubSystemId);

            if (!dict.ContainsKey("BridgeVendorId"))
                if (BridgeVendorId != coll[0].BridgeVendorId)
                    message.AppendFormat("Expected BridgeVendorId={0}, got {1}" + Environment.NewLine, BridgeVendorId, coll[0].BridgeVendorId);

            if (!dict.ContainsKey("BridgeDeviceId"))
                if (BridgeDeviceId != coll[0].BridgeDeviceId)
                    message.AppendFormat("Expected BridgeDeviceId={0}, got {1}" + Environment.NewLine, BridgeDeviceId, coll[0].BridgeDeviceId);

            // Active, InstanceName and DummyInstance are never compared, so differences in them do
            // not fail the check.
            if (!dict.ContainsKey("AuxiliaryPowerDetected"))
                if (AuxiliaryPowerDetected != coll[0].AuxiliaryPowerDetected)
                    message.AppendFormat("Expected AuxiliaryPowerDetected={0}, got {1}" + Environment.NewLine, AuxiliaryPowerDetected, coll[0].AuxiliaryPowerDetected);

            // err is set on every path that gets past the count check, holding all mismatch lines
            // joined by newlines.
            err = message.ToString();
            // Whitespace-only text counts as a pass; any mismatch line makes the result false.
            return err.Trim().Length == 0;
        }

        /// <summary>
        /// Every line reads a getter, so printing performs one WMI property read per field and
        /// shows default values for fields whose read fails.
        /// </summary>
        public override String ToString()
        {
            StringBuilder val = new StringBuilder();
            // Header line followed by one indented "Name : value" line per field, in the same
            // order as CheckInvariants, with DummyInstance first.
            val.Append("EFX_PciInformation:" + Environment.NewLine);
            val.AppendFormat("  DummyInstance : {0}{1}", this.DummyInstance, Environment.NewLine);
            val.AppendFormat("  PortId : {0}{1}", this.PortId, Environment.NewLine);
            val.AppendFormat("  BusNumber : {0}{1}", this.BusNumber, Environment.NewLine);
            val.AppendFormat("  DeviceNumber : {0}{1}", this.DeviceNumber, Environment.NewLine);
            val.AppendFormat("  FunctionNumber : {0}{1}", this.FunctionNumber, Environment.NewLine);
            val.AppendFormat("  MaxReadRequest : {0}{1}", this.MaxReadRequest, Environment.NewLine);
            val.AppendFormat("  MaxPayloadSize : {0}{1}", this.MaxPayloadSize, Environment.NewLine);
            val.AppendFormat("  LinkWidth : {0}{1}", this.LinkWidth, Environment.NewLine);
            val.AppendFormat("  LinkSpeed : {0}{1}", this.LinkSpeed, Environment.NewLine);
            val.AppendFormat("  BridgeBusNumber : {0}{1}", this.BridgeBusNumber, Environment.NewLine);
            val.AppendFormat("  BridgeDeviceNumber : {0}{1}", this.BridgeDeviceNumber, Environment.NewLine);
            val.AppendFormat("  BridgeFunctionNumber : {0}{1}", this.BridgeFunctionNumber, Environment.NewLine);
            val.AppendFormat("  BridgeMaxPayloadSize : {0}{1}", this.BridgeMaxPayloadSize, Environment.NewLine);
            val.AppendFormat("  BridgeReadCoalescing : {0}{1}", this.BridgeReadCoalescing, Environment.NewLine);
            val.AppendFormat("  VendorId : {0}{1}", this.VendorId, Environment.NewLine);
            val.AppendFormat("  DeviceId : {0}{1}", this.DeviceId, Environment.NewLine);
            val.AppendFormat("  SubVendorId : {0}{1}", this.SubVendorId, Environment.NewLine);
            val.AppendFormat("  SubSystemId : {0}{1}", this.SubSystemId, Environment.NewLine);
            val.AppendFormat("  BridgeVendorId : {0}{1}", this.BridgeVendorId, Environment.NewLine);
            val.AppendFormat("  BridgeDeviceId : {0}{1}", this.BridgeDeviceId, Environment.NewLine);
            val.AppendFormat("  AuxiliaryPowerDetected : {0}{1}", this.AuxiliaryPowerDetected, Environment.NewLine);
            return val.ToString();
        }

    }

};
