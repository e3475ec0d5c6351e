/*
 * Wraps one WMI object of class EFX_PhySfx7101 and exposes its properties as typed, read-only
 * values, along with static helpers that query a ManagementScope for such objects. The query
 * helpers pass a WHERE filter to EFX.QueryWMI and wrap each returned ManagementObject in a new
 * instance. GetCollection reports failures through an optional handler, while GetArrayList lets
 * them propagate. Every property getter reads through wmiObj, which SetWmiObject fills in from
 * both constructors, so no instance exists without a non-null object behind it. CheckInvariants
 * queries the same PortId again and compares PortId and Index with the fresh copy, and ToString
 * writes out every property in a fixed order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Text;

// EFX_PhySfx7101
namespace Velnedor.WMI.EFX
{
    // This module defines the managed code API to the SFX7101 PHY.
    public class EFX_PhySfx7101 : EFX
    {
        #region Startup/teardown, access

        // Constructor
        public EFX_PhySfx7101(ManagementObject mo)
        {
            // Routing through SetWmiObject means a null object fails here with
            // ArgumentNullException rather than later, at the first property read.
            SetWmiObject(mo);
        }
        /// <summary>
        /// The handler goes only to the base constructor; this class itself only stores the WMI
        /// object.
        /// </summary>
        public EFX_PhySfx7101(ManagementObject mo, PropertyAccessHandler handler) : base(handler)
        {
            SetWmiObject(mo);
        }

        // Access function
        public void SetWmiObject(ManagementObject mo)
        {
            // Rejecting null keeps the rule every getter relies on: wmiObj always refers to a real
            // object once construction has finished.
            if (mo == null)
            {
                throw new ArgumentNullException("mo");
            }

            // Replacing the object re-points all later property reads of this instance, since no
            // property values are cached here.
            wmiObj = mo;
        }

        #endregion

        #region Collections

        /// <summary>
        /// Get a collection of EFX_PhySfx7101 objects.
        /// This is similar to GetArrayList, but returns an object of
        /// strongly typed class.
        /// </summary>
        /// <param name="scope">ManagementScope to use</param>
        /// <param name="filter">String containing a WBEM search term or
        /// null </param>
        /// <param name="exHandler">Delegate to handle exceptions in queries,
        /// or null</param>
        /// <returns></returns>
        public static PhySfx7101List GetCollection(ManagementScope scope, string filter, QueryExceptionHandler exHandler)
        {
            // The list is created before the try so that the catch block can return whatever had
            // already been wrapped when the failure happened, or an empty list.
            PhySfx7101List retVal = new PhySfx7101List();
            ManagementObjectCollection col;
            // Everything from the query through the wrapping sits inside this try, so with a null
            // handler a failure is silent and the caller just sees a short or empty list.
            try
            {
                // For no filter, filter on DummyInstance = false - returns all objects on this module
                if (filter == null)
                    filter = "DummyInstance = false";
                // The filter becomes the WHERE clause for class EFX_PhySfx7101. A caller's filter
                // replaces the default entirely, so it must add "DummyInstance = false" itself if
                // dummy rows should stay out.
                col = EFX.QueryWMI(scope, "EFX_PhySfx7101", filter, exHandler);
                // A null collection is treated as no matches, which gives an empty list, not an
                // error.
                if (col != null)
                {
                    foreach (ManagementObject mo in col)
                    {
                        retVal.Add(new EFX_PhySfx7101(mo));
                    }
                }
                // A new wrapper is made for each ManagementObject in query order, so the list's
                // order follows the collection's enumeration.
                return retVal;
            }
            catch (Exception ex)
            {
                // With no handler the exception is dropped and only the partial list comes back.
                if (exHandler != null)
                {
                    String errText;
                    // The message rebuilds the query text from the filter as actually used,
                    // including the default when the caller passed null, so it matches what was
                    // sent.
                    errText = "SELECT * FROM EFX_PhySfx7101 WHERE " + filter;
                    EFX.DoException(exHandler, ex,
                        errText,
                        "from {0}", scope.Path.Path);
                }
                // The same list object is returned on both paths, so the caller cannot tell an
                // empty result from a failed query unless it supplied a handler.
                return retVal;
            }
        }

        /// <summary>
        /// Get a collection of EFX_PhySfx7101 objects.
        /// This is similar to GetArrayList, but returns an object of
        /// strongly typed class.
        /// </summary>
        /// <param name="scope">ManagementScope to use</param>
        /// <param name="filter">String containing a WBEM search term or
        /// null </param>
        /// <returns></returns>
        public static PhySfx7101List GetCollection(ManagementScope scope, string filter)
        {
            // Passing a null handler means query failures are swallowed and an empty or partial
            // list is returned.
            return GetCollection(scope, filter, null);
        }


        /// <summary>
        /// Get a collection of the objects, as a non-type-specific ArrayList
        /// </summary>
        /// <param name="scope">ManagementScope to use</param>
        /// <param name="filter">String containing a WBEM search term or
        /// null</param>
        /// <returns></returns>
        public static System.Collections.ArrayList GetArrayList(ManagementScope scope, string filter)
        {
            // Unlike GetCollection, nothing here is wrapped in try/catch, so any exception from
            // the query or enumeration reaches the caller.
            System.Collections.ArrayList retVal = new ArrayList();

            // For no filter, filter on DummyInstance = false - returns all objects on all modules
            if (filter == null)
                filter = "DummyInstance = false";

            // A null handler is passed, so QueryWMI gets no callback for reporting problems from
            // this path.
            ManagementObjectCollection col = EFX.QueryWMI(scope, "EFX_PhySfx7101", filter, null);
            if (col != null)
            {
                foreach (ManagementObject mo in col)
                {
                    retVal.Add(new EFX_PhySfx7101(mo));
                }
            }

            // Elements are EFX_PhySfx7101 instances stored as object, so callers must cast when
            // reading them.
            return retVal;
        }

        /// <summary>
        /// Get a collection of EFX_PhySfx7101 objects.
        /// This is similar to GetArrayList, but returns an object of
        /// strongly typed class.
        /// </summary>
        /// <param name="scope">ManagementScope to use</param>
        /// <returns></returns>
        public static PhySfx7101List GetCollection(ManagementScope scope)
        {
            // A null filter falls through to the default "DummyInstance = false" in the
            // three-argument overload.
            return GetCollection(scope, null);
        }

        #endregion

        #region Single object accessors

        /// <summary>
        /// Looks up by PortId and returns the wrapper only when exactly one non-dummy instance
        /// matches; otherwise it returns null and, if a handler is given, tells it why.
        /// </summary>
        public static EFX_PhySfx7101 GetExactlyOne(ManagementScope scope, UInt64 PortId, EFX.QueryExceptionHandler exHandler)
        {
            // Query it
            ManagementObjectCollection col = EFX.QueryWMI(scope, "EFX_PhySfx7101", "DummyInstance = false AND PortId = " + PortId.ToString(), exHandler);

            // Check that we did not fail
            try
            {
                // The query call sits above the try, so this block and the catch only cover
                // counting and wrapping the collection.
                if (col == null)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception("No records returned"), "SELECT * FROM EFX_PhySfx7101 WHERE DummyInstance = false AND PortId = "+PortId.ToString());
                    }
                    return null;
                }

                // Zero matches and duplicates are both rejected. For example, two instances with
                // the same PortId make the handler receive "2 records returned" along with the
                // query text.
                if (col.Count != 1)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception(String.Format("{0} records returned", col.Count)), "SELECT * FROM EFX_PhySfx7101 WHERE DummyInstance = false AND PortId = " + PortId.ToString());
                    }
                    return null;
                }


                // Count was checked to be 1, so the first loop pass returns the only element.
                foreach (ManagementObject mo in col)
                {
                    return new EFX_PhySfx7101(mo);
                }


                // Inconceivable
                return null;
            }
            catch (Exception ex)
            {
                // As in GetCollection, with no handler the exception is swallowed and the caller
                // just gets null.
                if (exHandler != null)
                {
                    EFX.DoException(exHandler, ex,
                        "SELECT * FROM EFX_PhySfx7101 WHERE DummyInstance = false AND PortId = " + PortId.ToString(),
                        " from " + scope.Path.Path);
                }
                return null;
            }
        }
        // Works ok because there is only one entry in the collection. Avert your eyes if you are feeling
        // faint!
        public EFX_PhySfx7101 GetLatestOne(ManagementScope scope, EFX.QueryExceptionHandler exHandler)
        {
            // Query it
            ManagementObjectCollection col = EFX.QueryWMI(scope, "EFX_PhySfx7101", "DummyInstance = false AND PortId = " + PortId.ToString(), exHandler);

            // Check that we did not fail
            try
            {
                // Same checks as GetExactlyOne, but the PortId used in the query is this
                // instance's own PortId property, read from the current WMI object.
                if (col == null)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception("No records returned"), "SELECT * FROM EFX_PhySfx7101 WHERE DummyInstance = false AND PortId = "+PortId.ToString());
                    }
                    return null;
                }

                // A count other than one gives null, and the current instance is left as it was;
                // the caller receives a new wrapper only on success.
                if (col.Count != 1)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception(String.Format("{0} records returned", col.Count)), "SELECT * FROM EFX_PhySfx7101 WHERE DummyInstance = false AND PortId = " + PortId.ToString());
                    }
                    return null;
                }


                // On success this is a new EFX_PhySfx7101 around a freshly queried object, not
                // this instance updated in place.
                foreach (ManagementObject mo in col)
                {
                    return new EFX_PhySfx7101(mo);
                }


                // Inconceivable
                return null;
            }
            catch (Exception ex)
            {
                // Failures end in null here just as in the other lookup, whether or not a handler
                // is present.
                if (exHandler != null)
                {
                    EFX.DoException(exHandler, ex,
                        "SELECT * FROM EFX_PhySfx7101 WHERE DummyInstance = false AND PortId = " + PortId.ToString(),
                        " from " + scope.Path.Path);
                }
                return null;
            }
        }
        #endregion

        #region ManagedBase properties
        /// <summary>
        /// Each getter reads the named property from the wrapped object and unboxes it to the
        /// declared type.
        /// </summary>
        public bool Active
        {
            get
            {
                try
                {
                    // Only ManagementException is turned into the default value; any other
                    // exception from the read or the unboxing cast reaches the caller.
                    return (bool)wmiObj["Active"];
                }
                catch (ManagementException)
                {
                    // A failed read shows up as false, which looks the same as a genuine false
                    // value.
                    return false;
                }
            }
        }
        /// <summary>
        /// Read live from the wrapped object on each access, like every other property here.
        /// </summary>
        public string InstanceName
        {
            get
            {
                try
                {
                    return (string)wmiObj["InstanceName"];
                }
                catch (ManagementException)
                {
                    // Falls back to an empty string, not null, when the property cannot be read.
                    return String.Empty;
                }
            }
        }
        #endregion
        #region Other inherited properties
        /// <summary>
        /// The default query filters match on this property being false, so instances from those
        /// queries normally report false here.
        /// </summary>
        public bool DummyInstance
        {
            get
            {
                try
                {
                    return (bool)wmiObj["DummyInstance"];
                }
                catch (ManagementException)
                {
                    return false;
                }
            }
        }

        #endregion
        #region EFX_PhyBase properties
        /// <summary>
        /// PortId is the key for GetExactlyOne, GetLatestOne and CheckInvariants. A failed read
        /// gives 0, which those methods then use as the PortId in their queries.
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
                    // Every UInt64 and UInt32 getter below uses 0 as its fallback, so 0 can mean
                    // either a real value or a failed read.
                    return 0;
                }
            }
        }
        /// <summary>
        /// Index is one of the two values CheckInvariants compares against a freshly queried copy.
        /// </summary>
        public UInt32 Index
        {
            get
            {
                try
                {
                    return (UInt32)wmiObj["Index"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// The raw UInt64 stored on the object is returned with no conversion or units applied.
        /// </summary>
        public UInt64 LastUpdate
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["LastUpdate"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Returned as stored; no formatting or splitting of the value is done here.
        /// </summary>
        public UInt64 Oui
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["Oui"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// The link, fault, sync and autonegotiation counters that follow are all returned as raw
        /// UInt64 values straight from the object, with no bit decoding here.
        /// </summary>
        public UInt64 PmaPmdLinkUp
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PmaPmdLinkUp"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PmaPmdRxFault
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PmaPmdRxFault"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PmaPmdTxFault
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PmaPmdTxFault"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PmaPmdRevMajor
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PmaPmdRevMajor"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PmaPmdRevMinor
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PmaPmdRevMinor"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PmaPmdRevMicro
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PmaPmdRevMicro"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PcsLinkUp
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PcsLinkUp"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PcsRxFault
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PcsRxFault"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PcsTxFault
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PcsTxFault"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PcsBer
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PcsBer"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PcsBlockErrors
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PcsBlockErrors"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PhyXsLinkUp
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PhyXsLinkUp"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PhyXsRxFault
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PhyXsRxFault"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PhyXsTxFault
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PhyXsTxFault"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PhyXsAlign
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PhyXsAlign"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PhyXsSyncA
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PhyXsSyncA"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PhyXsSyncB
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PhyXsSyncB"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PhyXsSyncC
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PhyXsSyncC"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 PhyXsSyncD
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PhyXsSyncD"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 AnLinkUp
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["AnLinkUp"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 AnMaster
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["AnMaster"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 AnLocalRxOk
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["AnLocalRxOk"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public UInt64 AnRemoteRxOk
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["AnRemoteRxOk"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// The four SignalToNoiseRatio getters unbox to Int16, so the WMI property must hold a
        /// signed 16-bit value or the cast throws an exception that is not caught.
        /// </summary>
        public Int16 SignalToNoiseRatio_A
        {
            get
            {
                try
                {
                    return (Int16)wmiObj["SignalToNoiseRatio_A"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public Int16 SignalToNoiseRatio_B
        {
            get
            {
                try
                {
                    return (Int16)wmiObj["SignalToNoiseRatio_B"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public Int16 SignalToNoiseRatio_C
        {
            get
            {
                try
                {
                    return (Int16)wmiObj["SignalToNoiseRatio_C"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        public Int16 SignalToNoiseRatio_D
        {
            get
            {
                try
                {
                    return (Int16)wmiObj["SignalToNoiseRatio_D"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Read from the same wrapped object as the other values, so a refreshed object is needed
        /// to see a newer value.
        /// </summary>
        public UInt64 TimeNow
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["TimeNow"];
                }
                catch (ManagementException)
                {
                    return 0;
                }
            }
        }

        #endregion

        #region EFX

        /// <summary>
        /// Check properties do not change (used for debugging)
        /// </summary>
        /// <param name="scope">Management scope</param>
        /// <param name="dict">Dictionary of properties whose invariance you wish to test, in the form "Name" -> true/false, or
        /// NULL to test invariants of PortId and Index</param>
        /// <param name="err">Any errors resulting from failures</param>
        /// <returns>True for pass</returns>
        public bool CheckInvariants(ManagementScope scope, Dictionary<String, bool> dict, out string err)
        {
            // Every mismatch adds one line to this builder; an empty result at the end means pass.
            StringBuilder msg = new StringBuilder();

            // Get a new copy of the same object
            PhySfx7101List newData = GetCollection(scope, "DummyInstance = false AND PortId = " + PortId);
            // The fresh copy must be unique: zero or several matches fail at once, without
            // comparing anything, and the count goes into err.
            if (newData.Count != 1)
            {
                err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", newData.Count);
                return false;
            }

            // An empty dictionary has no keys, so both checks below run; this is how a null
            // argument ends up testing PortId and Index.
            if (dict == null)
            {
                // Set up defaults if none given
                dict = new Dictionary<string, bool>();
            }

            // Check PortId and Index unchanged
            if (!dict.ContainsKey("PortId") || dict["PortId"])
            {
                // A key that is missing or set to true enables the check. For example, {"PortId":
                // false} skips this comparison but still compares Index, and a mismatch of 3
                // against 4 appends "Expected PortId=3, got 4".
                if (PortId != newData[0].PortId)
                    msg.AppendFormat("Expected PortId={0}, got {1}" + Environment.NewLine, PortId, newData[0].PortId);
            }

            // Keys other than "PortId" and "Index" in the dictionary are ignored, since only these
            // two names are looked up.
            if (!dict.ContainsKey("Index") || dict["Index"])
            {
                if (Index != newData[0].Index)
                    msg.AppendFormat("Expected Index={0}, got {1}" + Environment.NewLine, Index, newData[0].Index);
            }

            // Passing depends on the trimmed message being empty, so whitespace on its own would
            // still count as a pass.
            err = msg.ToString();
            // Return status
            return (err.Trim().Length == 0);
        }
        #endregion

        /// <summary>
        /// Return string containing all properties
        /// </summary>
        /// <returns></returns>

        #region ToString
        public override string ToString()
        {
            // Each property access below is a separate read from the wrapped object, and failed
            // reads print as their fallback values (0, false or empty).
            StringBuilder ret = new StringBuilder();

            // The output starts with the class name on its own line, followed by one indented
            // "Name : value" line per property, each ending in Environment.NewLine.
            ret.Append("EFX_PhySfx7101:" + Environment.NewLine);

            // For example, a PortId of 3 gives the line "  PortId : 3". The order of these lines
            // is fixed and is not the same as the order of the property declarations for Active
            // and InstanceName, which are not printed.
            ret.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
            ret.AppendFormat("  PortId : {0}{1}", PortId, Environment.NewLine);
            ret.AppendFormat("  Index : {0}{1}", Index, Environment.NewLine);
            ret.AppendFormat("  LastUpdate : {0}{1}", LastUpdate, Environment.NewLine);
            ret.AppendFormat("  Oui : {0}{1}", Oui, Environment.NewLine);
            ret.AppendFormat("  PmaPmdLinkUp : {0}{1}", PmaPmdLinkUp, Environment.NewLine);
            ret.AppendFormat("  PmaPmdRxFault : {0}{1}", PmaPmdRxFault, Environment.NewLine);
            ret.AppendFormat("  PmaPmdTxFault : {0}{1}", PmaPmdTxFault, Environment.NewLine);
            ret.AppendFormat("  PmaPmdRevMajor : {0}{1}", PmaPmdRevMajor, Environment.NewLine);
            ret.AppendFormat("  PmaPmdRevMinor : {0}{1}", PmaPmdRevMinor, Environment.NewLine);
            ret.AppendFormat("  PmaPmdRevMicro : {0}{1}", PmaPmdRevMicro, Environment.NewLine);
            ret.AppendFormat("  PcsLinkUp : {0}{1}", PcsLinkUp, Environment.NewLine);
            ret.AppendFormat("  PcsRxFault : {0}{1}", PcsRxFault, Environment.NewLine);
            ret.AppendFormat("  PcsTxFault : {0}{1}", PcsTxFault, Environment.NewLine);
            ret.AppendFormat("  PcsBer : {0}{1}", PcsBer, Environment.NewLine);
            ret.AppendFormat("  PcsBlockErrors : {0}{1}", PcsBlockErrors, Environment.NewLine);
            ret.AppendFormat("  PhyXsLinkUp : {0}{1}", PhyXsLinkUp, Environment.NewLine);
            ret.AppendFormat("  PhyXsRxFault : {0}{1}", PhyXsRxFault, Environment.NewLine);
            ret.AppendFormat("  PhyXsTxFault : {0}{1}", PhyXsTxFault, Environment.NewLine);
            ret.AppendFormat("  PhyXsAlign : {0}{1}", PhyXsAlign, Environment.NewLine);
            ret.AppendFormat("  PhyXsSyncA : {0}{1}", PhyXsSyncA, Environment.NewLine);
            ret.AppendFormat("  PhyXsSyncB : {0}{1}", PhyXsSyncB, Environment.NewLine);
            ret.AppendFormat("  PhyXsSyncC : {0}{1}", PhyXsSyncC, Environment.NewLine);
            ret.AppendFormat("  PhyXsSyncD : {0}{1}", PhyXsSyncD, Environment.NewLine);
            ret.AppendFormat("  AnLinkUp : {0}{1}", AnLinkUp, Environment.NewLine);
            ret.AppendFormat("  AnMaster : {0}{1}", AnMaster, Environment.NewLine);
            ret.AppendFormat("  AnLocalRxOk : {0}{1}", AnLocalRxOk, Environment.NewLine);
            ret.AppendFormat("  AnRemoteRxOk : {0}{1}", AnRemoteRxOk, Environment.NewLine);
            // Int16 values are formatted with their sign, so a negative ratio prints as, for
            // example, "-5".
            ret.AppendFormat("  SignalToNoiseRatio_A : {0}{1}", SignalToNoiseRatio_A, Environment.NewLine);
            ret.AppendFormat("  SignalToNoiseRatio_B : {0}{1}", SignalToNoiseRatio_B, Environment.NewLine);
            ret.AppendFormat("  SignalToNoiseRatio_C : {0}{1}", SignalToNoiseRatio_C, Environment.NewLine);
            ret.AppendFormat("  SignalToNoiseRatio_D : {0}{1}", SignalToNoiseRatio_D, Environment.NewLine);
            ret.AppendFormat("  TimeNow : {0}{1}", TimeNow, Environment.NewLine);

            // The returned text ends with a newline, since every line, the last one included, is
            // terminated.
            return ret.ToString();
        }
        #endregion
    }
}
