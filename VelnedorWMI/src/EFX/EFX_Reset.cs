namespace Velnedor.WMI.EFX
{
using System;
using System.Management;
using System.Collections;
using System.Text;
using System.Collections.Generic;
// Contains a collection of EFX_Reset objects.
//
public class ResetList : System.Collections.Generic.List<EFX_Reset> {
    /// <summary>
    /// These constructors mirror List&lt;T&gt;, so a ResetList can be built from any EFX_Reset
    /// sequence or presized.
    /// </summary>
    public ResetList() { }
    public ResetList(System.Collections.Generic.IEnumerable<EFX_Reset> coll) : base(coll) { }
    public ResetList(int capacity) : base(capacity) { }
}


/// <summary>
/// Wraps one EFX_Reset management object, which carries a per-port reset Count and a method that
/// triggers the reset.
/// </summary>
public class EFX_Reset : EFX {
    public EFX_Reset(System.Management.ManagementObject mo) {
        SetWmiObject(mo);
    }
        
    public EFX_Reset(System.Management.ManagementObject mo, PropertyAccessHandler handler) : base(handler) {
        SetWmiObject(mo);
    }

    // Set the wrapped WMI object. Other operations operate against this object.
    public void SetWmiObject(System.Management.ManagementObject mo) {
        if (mo == null) throw new System.ArgumentNullException("mo");
        wmiObj = mo;
    }

    public static ResetList GetCollection(System.Management.ManagementScope scope, string filter, QueryExceptionHandler exHandler) {
        ResetList collection = new ResetList();
        try {
            // As with receive queues, a null filter excludes dummy instances, and any caller
            // filter replaces that default.
            if (filter == null) filter = "DummyInstance = false";
            System.Management.ManagementObjectCollection moc = QueryWMI(scope, "EFX_Reset", filter, exHandler);
            if (moc != null) {
                foreach (ManagementObject mo in moc) collection.Add(new EFX_Reset(mo));
            }
        } catch (System.Exception ex) {
            if (exHandler != null) DoException(exHandler, ex, "SELECT * FROM EFX_Reset WHERE " + filter, "from {0}", scope.Path.Path);
        }
        return collection;
    }
    
    public static ResetList GetCollection(System.Management.ManagementScope scope, string filter) {
        return GetCollection(scope, filter, null);
    }

    public static System.Collections.ArrayList GetArrayList(System.Management.ManagementScope scope, string filter) {
        System.Collections.ArrayList collection = new System.Collections.ArrayList();
        if (filter == null) filter = "DummyInstance = false";
        System.Management.ManagementObjectCollection moc = QueryWMI(scope, "EFX_Reset", filter, null);
        if (moc != null) {
            foreach (ManagementObject mo in moc) collection.Add(new EFX_Reset(mo));
        }
        return collection;
    }
    
    public static ResetList GetCollection(System.Management.ManagementScope scope) {
        return GetCollection(scope, null);
    }

    /// <summary>
    /// Returns null unless exactly one non-dummy reset object exists for PortId; errors go to
    /// exHandler only.
    /// </summary>
    public static EFX_Reset GetExactlyOne(System.Management.ManagementScope scope, System.UInt64 PortId, QueryExceptionHandler exHandler) {
        System.Management.ManagementObjectCollection moc = QueryWMI(scope, "EFX_Reset", "DummyInstance = false AND PortId = " + PortId.ToString(), exHandler);
        try {
            if (moc == null) {
                if (exHandler != null) exHandler (new System.Exception("No records returned"), "SELECT * FROM EFX_Reset WHERE DummyInstance = false AND PortId = " + PortId.ToString());
                return null;
            } else if (moc.Count != 1) {
                if (exHandler != null) exHandler (new System.Exception(string.Format("{0} records returned", moc.Count)), "SELECT * FROM EFX_Reset WHERE DummyInstance = false AND PortId = " + PortId.ToString());
                return null;
            } else {
                foreach (ManagementObject mo in moc) return new EFX_Reset(mo);
            }
            return null;
        } catch (System.Exception ex) {
            if (exHandler != null) DoException(exHandler, ex, "SELECT * FROM EFX_Reset WHERE DummyInstance = false AND PortId = " + PortId.ToString(), " from " + scope.Path.Path);
            return null;
        }
    }

    // Query the EFX_Reset instance with this object's PortId and return it if exactly one record is found.
    //
    // @param[in]   scope    The scope in which to execute the query (e.g. "root\cimv2")
    // @param[in]   exHandler This function is called if there is an exception
    // @return      The matching EFX_Reset instance, or null
    public EFX_Reset GetLatestOne(System.Management.ManagementScope scope, QueryExceptionHandler exHandler) {
        System.Management.ManagementObjectCollection moc = QueryWMI(scope, "EFX_Reset", "DummyInstance = false AND PortId = " + PortId.ToString(), exHandler);
        try {
            if (moc == null) {
                if (exHandler != null) exHandler (new System.Exception("No records returned"), "SELECT * FROM EFX_Reset WHERE DummyInstance = false AND PortId = " + PortId.ToString());
                return null;
            } else if (moc.Count != 1) {
                if (exHandler != null) exHandler (new System.Exception(string.Format("{0} records returned", moc.Count)), "SELECT * FROM EFX_Reset WHERE DummyInstance = false AND PortId = " + PortId.ToString());
                return null;
            } else {
                foreach (ManagementObject mo in moc) return new EFX_Reset(mo);
            }
            return null;
        } catch (System.Exception ex) {
            if (exHandler != null) DoException(exHandler, ex, "SELECT * FROM EFX_Reset WHERE DummyInstance = false AND PortId = " + PortId.ToString(), " from " + scope.Path.Path);
            return null;
        }
    }
    public bool Active {
        get {
            try { return (bool)wmiObj["Active"]; } catch (ManagementException) { return false; }
        }
    } // property
    
    public System.String InstanceName {
        get {
            try { return (System.String)wmiObj["InstanceName"]; } catch (ManagementException) { return String.Empty; }
        }
    } // property
    
    public bool DummyInstance {
        get {
            try { return (bool)wmiObj["DummyInstance"]; } catch (ManagementException) { return false; }
        }
    } // property
    
    public System.UInt64 PortId {
        get {
            try { return (System.UInt64)wmiObj["PortId"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    // Trigger_Reset
    //
    // Param[out] CompletionCode
    //
    public void EFX_Reset_Trigger_Reset(out System.UInt32 CompletionCode) {
        // The method takes no inputs, so null is passed as its input parameters.
        System.Management.ManagementBaseObject inParams = null;

        // Unlike the property getters, this call has no try block; WMI failures propagate to the
        // caller.
        System.Management.ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Reset_Trigger_Reset", inParams, null);

        // Reading CompletionCode assumes the method returned an out-parameter object with that
        // field set.
        CompletionCode = (System.UInt32)outParams["CompletionCode"];
    }
    
    public System.UInt32 Count {
        get {
            try { return (System.UInt32)wmiObj["Count"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    // Inspect the EFX_Reset instance and compare it with a 'fresh' query of the database object, located by PortId.
    // If any of the compared fields differ, the error string will contain a description of the differences.
    //
    // @param[in]       scope  The scope in which queries are executed
    // @param[in]       dict   A dictionary of field names; a field whose name is a key is skipped.
    //                         For example, "Count" => true.
    // @param[out]      err    A string describing the differences
    public bool CheckInvariants(System.Management.ManagementScope scope, Dictionary<string, bool> dict, out string err) {
        StringBuilder str = new StringBuilder();
        ResetList snap = GetCollection(scope, "DummyInstance = false AND PortId = " + PortId.ToString());

        if (snap.Count != 1) {
            err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", snap.Count);
            return false;
        }

        if (dict == null) dict = new Dictionary<string, bool>();
        if (!dict.ContainsKey("PortId")) {
            if (PortId != snap[0].PortId) str.AppendFormat("Expected PortId={0}, got {1}" + Environment.NewLine, PortId, snap[0].PortId);
        }
        // Count is expected to change after a reset is triggered, so callers comparing across a
        // reset should skip it through dict.
        if (!dict.ContainsKey("Count")) {
            if (Count != snap[0].Count) str.AppendFormat("Expected Count={0}, got {1}" + Environment.NewLine, Count, snap[0].Count);
        }

        err = str.ToString(); return (err.Trim().Length == 0);
    }

    // Display the values of the instance (best called on the result of GetLatestOne).
    //
    // @return      A string describing the instance
    public override string ToString() {
        StringBuilder str = new StringBuilder();
        str.Append("EFX_Reset:" + Environment.NewLine);
        str.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
        str.AppendFormat("  PortId : {0}{1}", PortId, Environment.NewLine);
        str.AppendFormat("  Count : {0}{1}", Count, Environment.NewLine);
        return str.ToString();
    }
} // class EFX_Reset
}   // namespace
