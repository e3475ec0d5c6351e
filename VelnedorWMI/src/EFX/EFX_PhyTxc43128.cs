/*
 * Wraps one WMI instance of the EFX_PhyTxc43128 class in typed read-only properties, and provides
 * static queries that build such wrappers from a ManagementScope. Every query excludes rows whose
 * DummyInstance is true, adding that condition itself when the caller passes no filter. The
 * single-object lookups also match on PortId. Each property reads one named value from the wrapped
 * object held in wmiObj and falls back to false, an empty string or zero when the read raises a
 * ManagementException. CheckInvariants re-queries by PortId and compares that fresh snapshot with
 * this one, and ToString prints the property values one per line.
 */
using System;
using System.Management;
using System.Text;
using System.Collections.Generic;
using System.Collections;
using Velnedor.WMI.EFX;

namespace Velnedor.WMI.EFX
{
    /// <summary>
    /// EFX_PhyTxc43128 assumes that the underlying managed object class does not have any keys.
    /// As a consequence, it is not possible to compare equality of two such objects.
    /// </summary>
    ///
    public class EFX_PhyTxc43128 : EFX
    {
        // Accept an existing ManagementObject
        public EFX_PhyTxc43128(ManagementObject mo)
        {
            // Stores the object through the same null check that SetWmiObject applies, so a null
            // argument throws before any property can be read.
            SetWmiObject(mo);
        }

        /// <summary>
        /// Same as the one-argument form, but hands the property access handler to the base
        /// constructor before the object is stored.
        /// </summary>
        public EFX_PhyTxc43128(ManagementObject mo, PropertyAccessHandler handler) : base(handler)
        {
            SetWmiObject(mo);
        }

        /// <summary>
        /// Replaces the wrapped object; every property getter reads from wmiObj, so later reads
        /// reflect the new instance. A null argument throws ArgumentNullException and leaves the
        /// previous object in place.
        /// </summary>
        public void SetWmiObject(ManagementObject mo)
        {
            if (mo == null)
            {
                throw new ArgumentNullException("mo");
            }
            this.wmiObj = mo;
        }

        /// <summary>
        /// Queries all matching instances and wraps each one. Query failures do not propagate; the
        /// method returns whatever was collected so far, which is an empty list when the query
        /// itself fails. When exHandler is null, such errors are dropped without any report.
        /// </summary>
        public static PhyTxc43128List
        GetCollection
        (
            ManagementScope scope,
            string filter,
            QueryExceptionHandler exHandler
        )
        {
            // Created before the try block so that the catch block can return whatever has already
            // been added.
            PhyTxc43128List l = new PhyTxc43128List();

            try
            {
                // When an object does not have any keys defined
                // there is no natural way to distinguish dummy objects.
                // We add a dummy property to make such query possible
                if (filter == null)
                {
                    // With no caller filter, the WHERE clause becomes DummyInstance = false. A
                    // filter supplied by the caller is used exactly as given, so it must contain
                    // that condition itself if dummy rows are to be excluded.
                    filter = "DummyInstance = false";
                }

                // QueryWMI receives the class name and the WHERE text separately; the catch block
                // rebuilds the full SELECT text only for error reporting.
                ManagementObjectCollection objs =
                    QueryWMI(scope, "EFX_PhyTxc43128", filter, exHandler);

                // A null result is treated as no rows and gives an empty list rather than an
                // error.
                if (objs != null)
                {
                    foreach (ManagementObject mo in objs)
                    {
                        // Each wrapper uses the one-argument constructor, so results from this
                        // query never carry a property access handler.
                        l.Add(new EFX_PhyTxc43128(mo));
                    }
                }


                return l;
            }
            catch (Exception e)
            {
                if (exHandler != null)
                {
                    // Hands the failing query text and the scope path to DoException for
                    // reporting. The list returned afterwards may still hold items that were added
                    // before the exception.
                    DoException(exHandler,
                                e,
                                "SELECT * FROM EFX_PhyTxc43128 WHERE " + filter,
                                "from {0}",
                                scope.Path.Path);
                }
                return l;
            }
        }

        public static PhyTxc43128List
        GetCollection(ManagementScope scope, string filter)
        {
            // Overload without an exception handler, so failures are not reported and yield an
            // empty or partial list.
            return GetCollection(scope, filter, null);
        }

        /// <summary>
        /// Builds the same wrappers as GetCollection, but into an untyped ArrayList. It passes no
        /// exception handler and has no try block, so an exception thrown while querying or
        /// enumerating reaches the caller instead of being absorbed.
        /// </summary>
        public static ArrayList GetArrayList(ManagementScope scope, string filter)
        {
            ArrayList list = new ArrayList();

            // When an object does not have any keys defined
            // there is no natural way to distinguish dummy objects.
            // We add a dummy property to make such query possible
            if (filter == null)
            {
                // Same default as GetCollection: with no filter, only instances whose
                // DummyInstance is false are returned.
                filter = "DummyInstance = false";
            }

            ManagementObjectCollection objs =
                    QueryWMI(scope, "EFX_PhyTxc43128", filter, null);

            // A null collection leaves the ArrayList empty.
            if (objs != null)
            {
                foreach (ManagementObject mo in objs)
                {
                    list.Add(new EFX_PhyTxc43128(mo));
                }
            }

            return list;
        }

        public static PhyTxc43128List
        GetCollection(ManagementScope scope)
        {
            // The null filter selects every non-dummy instance through the default in the
            // three-argument overload.
            return GetCollection(scope, null);
        }


        /// <summary>
        /// Looks up the single non-dummy instance with the given PortId. Returns null unless
        /// exactly one instance matches, and reports the reason to exHandler when one is supplied.
        /// </summary>
        public static EFX_PhyTxc43128
        GetExactlyOne
        (
        ManagementScope scope,
            ulong PortId,
        QueryExceptionHandler exHandler)
        {

        // For PortId 5, the WHERE text is DummyInstance = false AND PortId = 5, because string
        // concatenation formats the ulong in decimal. This call sits outside the try block, so an
        // exception thrown by QueryWMI itself is not caught here.
        ManagementObjectCollection objs =
                QueryWMI(scope, "EFX_PhyTxc43128",
                        "DummyInstance = false"
                        + " AND "
                          + "PortId" + " = " + PortId,
                        exHandler);

            try
            {
                if (objs == null)
                {
                    if (exHandler != null)
                    {
                        // The handler is called directly here, not through DoException, and
                        // receives the exception and the full SELECT text.
                        exHandler(
                            new Exception("No records returned"),
                            "SELECT * FROM EFX_PhyTxc43128 WHERE " + "DummyInstance = false"
                            + " AND "
                            + "PortId" + " = " + PortId);
                    }
                    return null;
                }
                else if (objs.Count != 1)
                {
                    // Zero matches and several matches both fail. For example, two rows with
                    // PortId 5 produce the message 2 records returned and a null result.
                    if (exHandler != null)
                    {
                        exHandler(
                            new Exception(String.Format("{0} records returned", objs.Count)),
                            "SELECT * FROM EFX_PhyTxc43128 WHERE " + "DummyInstance = false"
                            + " AND "
                            + "PortId" + " = " + PortId);
                    }
                    return null;
                }
                else
                {
                    // Exactly one element exists at this point, so the loop body runs once and
                    // returns its wrapper.
                    foreach (ManagementObject mo in objs)
                    {
                        return new EFX_PhyTxc43128(mo);
                    }
                }
                // Reached only if enumerating the collection yields no element even though Count
                // reported one.
                return null;
            }
            catch (Exception e)
            {
                if (exHandler != null)
                {
                    // An exception raised while counting or enumerating is reported with the query
                    // text and the scope path, and then null is returned.
                    DoException(exHandler,
                                e,
                                "SELECT * FROM EFX_PhyTxc43128 WHERE " + "DummyInstance = false"
                                + " AND "
                                + "PortId" + " = " + PortId,
                                " from " + scope.Path.Path);
                }
                return null;
            }

        }

        /// <summary>
        /// Runs the same query as GetExactlyOne, but takes PortId from this instance's own
        /// property. It therefore re-reads the object this wrapper already represents and returns
        /// it as a new wrapper, or null under the same conditions.
        /// </summary>
        public EFX_PhyTxc43128
        GetLatestOne
        (
        ManagementScope scope,
        QueryExceptionHandler exHandler)
        {

        // If reading PortId raised a ManagementException, the property yields 0, and the query
        // then looks for PortId = 0.
        ManagementObjectCollection objs =
                QueryWMI(scope, "EFX_PhyTxc43128",
                        "DummyInstance = false"
                        + " AND "
                          + "PortId" + " = " + PortId,
                        exHandler);

            try
            {
                if (objs == null)
                {
                    if (exHandler != null)
                    {
                        exHandler(
                            new Exception("No records returned"),
                            "SELECT * FROM EFX_PhyTxc43128 WHERE " + "DummyInstance = false"
                            + " AND "
                            + "PortId" + " = " + PortId);
                    }
                    return null;
                }
                else if (objs.Count != 1)
                {
                    if (exHandler != null)
                    {
                        exHandler(
                            new Exception(String.Format("{0} records returned", objs.Count)),
                            "SELECT * FROM EFX_PhyTxc43128 WHERE " + "DummyInstance = false"
                            + " AND "
                            + "PortId" + " = " + PortId);
                    }
                    return null;
                }
                else
                {
                    foreach (ManagementObject mo in objs)
                    {
                        return new EFX_PhyTxc43128(mo);
                    }
                }
                return null;
            }
            catch (Exception e)
            {
                if (exHandler != null)
                {
                    DoException(exHandler,
                                e,
                                "SELECT * FROM EFX_PhyTxc43128 WHERE " + "DummyInstance = false"
                                + " AND "
                                + "PortId" + " = " + PortId,
                                " from " + scope.Path.Path);
                }
                // As in GetExactlyOne, any exception caught here ends in null, and it is reported
                // only when exHandler is set.
                return null;
            }

        }

        /// <summary>
        /// Returns false both when the stored value is false and when reading Active raises a
        /// ManagementException, so callers cannot tell the two cases apart.
        /// </summary>
        public Boolean Active
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["Active"];
                    return (Boolean)val;
                }
                catch (ManagementException)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Falls back to String.Empty when the property cannot be read.
        /// </summary>
        public String InstanceName
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["InstanceName"];
                    return (String)val;
                }
                catch (ManagementException)
                {
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Every query in this class filters on this property being false, so wrappers returned by
        /// those queries report false here unless the read fails.
        /// </summary>
        public Boolean DummyInstance
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["DummyInstance"];
                    return (Boolean)val;
                }
                catch (ManagementException)
                {
                }
                return false;
            }
        }

        /// <summary>
        /// Every single-object lookup and CheckInvariants match on this value; a failed read gives
        /// 0.
        /// </summary>
        public UInt64 PortId
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PortId"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        /// <summary>
        /// One of the two properties that CheckInvariants compares against a fresh snapshot.
        /// </summary>
        public UInt32 Index
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["Index"];
                    return (UInt32)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        /// <summary>
        /// This property and the counters below follow the same pattern: the stored value is
        /// unboxed as UInt64, and a ManagementException during the read gives 0.
        /// </summary>
        public UInt64 LastUpdate
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["LastUpdate"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 Oui
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["Oui"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        /// <summary>
        /// Each of the PmaPmd, Pcs and PhyXs properties reads the property of the same name. A
        /// result of zero can mean either a stored zero or a failed read.
        /// </summary>
        public UInt64 PmaPmdLinkUp
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PmaPmdLinkUp"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PmaPmdRxFault
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PmaPmdRxFault"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PmaPmdTxFault
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PmaPmdTxFault"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PmaPmdSignalA
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PmaPmdSignalA"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PmaPmdSignalB
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PmaPmdSignalB"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PmaPmdSignalC
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PmaPmdSignalC"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PmaPmdSignalD
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PmaPmdSignalD"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PcsLinkUp
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PcsLinkUp"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PcsRxFault
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PcsRxFault"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PcsTxFault
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PcsTxFault"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PhyXsLinkUp
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PhyXsLinkUp"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PhyXsRxFault
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PhyXsRxFault"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PhyXsTxFault
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PhyXsTxFault"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PhyXsAlign
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PhyXsAlign"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PhyXsSyncA
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PhyXsSyncA"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PhyXsSyncB
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PhyXsSyncB"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PhyXsSyncC
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PhyXsSyncC"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        public UInt64 PhyXsSyncD
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["PhyXsSyncD"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }

        /// <summary>
        /// Read in the same way as the counters above; ToString prints it last.
        /// </summary>
        public UInt64 TimeNow
        {
            get
            {
                object val = null;
                try
                {
                    val = wmiObj["TimeNow"];
                    return (UInt64)val;
                }
                catch (ManagementException)
                {
                }
                return 0;
            }
        }






        /// <summary>
        /// Fetches a fresh snapshot of this instance by PortId and checks that PortId and Index
        /// still match, writing one line per mismatch into err. Keys present in dict name
        /// properties to skip, and their bool values are ignored. Returns true only when err is
        /// blank.
        /// </summary>
        public bool CheckInvariants(ManagementScope scope,
                                    Dictionary<string, bool> dict, out string err)
        {
            StringBuilder sb = new StringBuilder();

            // Uses the two-argument GetCollection, so query failures are not reported and show up
            // only as a count other than 1.
            PhyTxc43128List l = GetCollection(scope,
                                                "DummyInstance = false AND PortId = " + PortId);

            // Without exactly one match there is nothing to compare against. For example, a port
            // with no instance gives got 0 objects from query and a result of false.
            if (l.Count != 1)
            {
                err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)",
                                    l.Count);
                return false;
            }

            if (dict == null)
            {
                // A null dict means nothing is skipped. The new dictionary is local and is not
                // passed back to the caller.
                dict = new Dictionary<string, bool>();
            }

            if (!dict.ContainsKey("PortId")
                && this.PortId != l[0].PortId)
            {
                sb.AppendFormat("Expected PortId={0}, got {1}" + Environment.NewLine, this.PortId, l[0].PortId);
            }
            // For example, if this wrapper holds Index 2 and the snapshot holds 3, err gets the
            // line Expected Index=2, got 3 and the method returns false.
            if (!dict.ContainsKey("Index")
                && this.Index != l[0].Index)
            {
                sb.AppendFormat("Expected Index={0}, got {1}" + Environment.NewLine, this.Index, l[0].Index);
            }

            err = sb.ToString();

            // Every mismatch line contains text, so any mismatch leaves the trimmed string
            // non-empty and makes the result false.
            return err.Trim().Length == 0;
        }

        /// <summary>
        /// Lists the class name and then every property except Active and InstanceName, each as a
        /// name : value line ending in Environment.NewLine.
        /// </summary>
        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append(@"EFX_PhyTxc43128:" + Environment.NewLine);
     		// Each getter is evaluated separately, so a value that cannot be read is printed as
     		// its fallback, false or 0.
     		sb.AppendFormat(@"  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
     		sb.AppendFormat(@"  PortId : {0}{1}", PortId, Environment.NewLine);
     		sb.AppendFormat(@"  Index : {0}{1}", Index, Environment.NewLine);
     		sb.AppendFormat(@"  LastUpdate : {0}{1}", LastUpdate, Environment.NewLine);
     		sb.AppendFormat(@"  Oui : {0}{1}", Oui, Environment.NewLine);
     		sb.AppendFormat(@"  PmaPmdLinkUp : {0}{1}", PmaPmdLinkUp, Environment.NewLine);
     		sb.AppendFormat(@"  PmaPmdRxFault : {0}{1}", PmaPmdRxFault, Environment.NewLine);
     		sb.AppendFormat(@"  PmaPmdTxFault : {0}{1}", PmaPmdTxFault, Environment.NewLine);
     		sb.AppendFormat(@"  PmaPmdSignalA : {0}{1}", PmaPmdSignalA, Environment.NewLine);
     		sb.AppendFormat(@"  PmaPmdSignalB : {0}{1}", PmaPmdSignalB, Environment.NewLine);
     		sb.AppendFormat(@"  PmaPmdSignalC : {0}{1}", PmaPmdSignalC, Environment.NewLine);
     		sb.AppendFormat(@"  PmaPmdSignalD : {0}{1}", PmaPmdSignalD, Environment.NewLine);
     		sb.AppendFormat(@"  PcsLinkUp : {0}{1}", PcsLinkUp, Environment.NewLine);
     		sb.AppendFormat(@"  PcsRxFault : {0}{1}", PcsRxFault, Environment.NewLine);
     		sb.AppendFormat(@"  PcsTxFault : {0}{1}", PcsTxFault, Environment.NewLine);
     		sb.AppendFormat(@"  PhyXsLinkUp : {0}{1}", PhyXsLinkUp, Environment.NewLine);
     		sb.AppendFormat(@"  PhyXsRxFault : {0}{1}", PhyXsRxFault, Environment.NewLine);
     		sb.AppendFormat(@"  PhyXsTxFault : {0}{1}", PhyXsTxFault, Environment.NewLine);
     		sb.AppendFormat(@"  PhyXsAlign : {0}{1}", PhyXsAlign, Environment.NewLine);
     		sb.AppendFormat(@"  PhyXsSyncA : {0}{1}", PhyXsSyncA, Environment.NewLine);
     		sb.AppendFormat(@"  PhyXsSyncB : {0}{1}", PhyXsSyncB, Environment.NewLine);
     		sb.AppendFormat(@"  PhyXsSyncC : {0}{1}", PhyXsSyncC, Environment.NewLine);
     		sb.AppendFormat(@"  PhyXsSyncD : {0}{1}", PhyXsSyncD, Environment.NewLine);
     		sb.AppendFormat(@"  TimeNow : {0}{1}", TimeNow, Environment.NewLine);

            return sb.ToString();
        }
    }
} // WMI
