/*
 * Wraps one WMI EFX_ReceiveQueue management object and exposes its properties as typed, read-only
 * values. Static methods run a query against the EFX_ReceiveQueue class through the inherited
 * QueryWMI and wrap each returned object. GetExactlyOne and GetLatestOne narrow that query to a
 * single PortId and return null unless exactly one row matches. Each property reads the wrapped
 * object by name on every access and falls back to a default value when WMI raises
 * ManagementException. CheckInvariants re-queries the same instance and compares selected fields,
 * while ToString dumps the values; both rely on SetWmiObject having set the wrapped object, which
 * both constructors do.
 */
namespace Velnedor.WMI.EFX
{
using System;
using System.Management;
using System.Collections;
using System.Text;
using System.Collections.Generic;
// Contains a collection of EFX_ReceiveQueue objects.
//


public class EFX_ReceiveQueue : EFX {
    /// <summary>
    /// Uses the base class's parameterless constructor, so no property-access handler is passed
    /// here. The null check in SetWmiObject makes a null mo fail construction with
    /// ArgumentNullException.
    /// </summary>
    public EFX_ReceiveQueue(System.Management.ManagementObject mo) {
        SetWmiObject(mo);
    }
        
    /// <summary>
    /// Hands handler to the base constructor first, so the handler is already in place when
    /// SetWmiObject wraps mo.
    /// </summary>
    public EFX_ReceiveQueue(System.Management.ManagementObject mo, PropertyAccessHandler handler) : base(handler) {
        SetWmiObject(mo);
    }

    // Set the wrapped WMI object. Other operations operate against this object.
    public void SetWmiObject(System.Management.ManagementObject mo) {
        // Rejecting null here keeps wmiObj non-null for the getters in this class, which index it
        // without checking.
        if (mo == null) throw new System.ArgumentNullException("mo");
        wmiObj = mo;
    }

    /// <summary>
    /// Returns an empty list rather than null when nothing matches or the query fails. If an
    /// exception is thrown partway through enumeration, the rows already wrapped stay in the
    /// returned list.
    /// </summary>
    public static ReceiveQueueList GetCollection(System.Management.ManagementScope scope, string filter, QueryExceptionHandler exHandler) {
        ReceiveQueueList collection = new ReceiveQueueList();
        try {
            // A null filter becomes the default that excludes dummy instances. Any non-null filter
            // replaces that default entirely, so callers must include DummyInstance = false
            // themselves if they still want dummy instances excluded.
            if (filter == null) filter = "DummyInstance = false";
            // The class name and the filter are passed separately. The error text in the catch
            // rebuilds the same query as SELECT * FROM EFX_ReceiveQueue WHERE followed by the
            // filter.
            System.Management.ManagementObjectCollection moc = QueryWMI(scope, "EFX_ReceiveQueue", filter, exHandler);
            if (moc != null) {
                foreach (ManagementObject mo in moc) collection.Add(new EFX_ReceiveQueue(mo));
            }
        } catch (System.Exception ex) {
            // Without a handler the exception is swallowed, and the caller only sees a short or
            // empty list. The filter shown in the message is the defaulted one, because the null
            // replacement runs first inside the try.
            if (exHandler != null) DoException(exHandler, ex, "SELECT * FROM EFX_ReceiveQueue WHERE " + filter, "from {0}", scope.Path.Path);
        }
        return collection;
    }
    
    /// <summary>
    /// Passes no exception handler, so query failures are swallowed and show up only as an empty or
    /// short list.
    /// </summary>
    public static ReceiveQueueList GetCollection(System.Management.ManagementScope scope, string filter) {
        return GetCollection(scope, filter, null);
    }

    /// <summary>
    /// Runs the same query as GetCollection but fills an untyped ArrayList and has no try/catch, so
    /// exceptions escape to the caller instead of being swallowed.
    /// </summary>
    public static System.Collections.ArrayList GetArrayList(System.Management.ManagementScope scope, string filter) {
        System.Collections.ArrayList collection = new System.Collections.ArrayList();
        if (filter == null) filter = "DummyInstance = false";
        System.Management.ManagementObjectCollection moc = QueryWMI(scope, "EFX_ReceiveQueue", filter, null);
        if (moc != null) {
            foreach (ManagementObject mo in moc) collection.Add(new EFX_ReceiveQueue(mo));
        }
        return collection;
    }
    
    /// <summary>
    /// Shorthand for every non-dummy instance, because the null filter defaults to DummyInstance =
    /// false.
    /// </summary>
    public static ReceiveQueueList GetCollection(System.Management.ManagementScope scope) {
        return GetCollection(scope, null);
    }

    /// <summary>
    /// PortId is a UInt64 formatted as plain decimal and appended unquoted. For example, PortId 7
    /// gives the filter DummyInstance = false AND PortId = 7.
    /// </summary>
    public static EFX_ReceiveQueue GetExactlyOne(System.Management.ManagementScope scope, System.UInt64 PortId, QueryExceptionHandler exHandler) {
        // The query runs before the try block, so only failures while counting or enumerating the
        // results reach DoException below.
        System.Management.ManagementObjectCollection moc = QueryWMI(scope, "EFX_ReceiveQueue", "DummyInstance = false AND PortId = " + PortId.ToString(), exHandler);
        try {
            if (moc == null) {
                // Both failure paths call the handler with a newly built exception and the full
                // query text, then return null. With no handler, the caller just gets null.
                if (exHandler != null) exHandler (new System.Exception("No records returned"), "SELECT * FROM EFX_ReceiveQueue WHERE DummyInstance = false AND PortId = " + PortId.ToString());
                return null;
            } else if (moc.Count != 1) {
                if (exHandler != null) exHandler (new System.Exception(string.Format("{0} records returned", moc.Count)), "SELECT * FROM EFX_ReceiveQueue WHERE DummyInstance = false AND PortId = " + PortId.ToString());
                return null;
            } else {
                // Count is exactly 1 here, so the loop returns the wrapper for its first and only
                // element.
                foreach (ManagementObject mo in moc) return new EFX_ReceiveQueue(mo);
            }
            return null;
        } catch (System.Exception ex) {
            if (exHandler != null) DoException(exHandler, ex, "SELECT * FROM EFX_ReceiveQueue WHERE DummyInstance = false AND PortId = " + PortId.ToString(), " from " + scope.Path.Path);
            return null;
        }
    }

    // Query the EFX_ReceiveQueue instance with this object's PortId and return it if exactly one record is found.
    //
    // @param[in]   scope    The scope in which to execute the query (e.g. "root\cimv2")
    // @param[in]   exHandler This function is called if there is an exception
    // @return      The matching EFX_ReceiveQueue instance, or null
    public EFX_ReceiveQueue GetLatestOne(System.Management.ManagementScope scope, QueryExceptionHandler exHandler) {
        // Same lookup as GetExactlyOne, but the PortId is read from this instance's wrapped
        // object. If that read falls back to 0, the query looks for PortId = 0.
        System.Management.ManagementObjectCollection moc = QueryWMI(scope, "EFX_ReceiveQueue", "DummyInstance = false AND PortId = " + PortId.ToString(), exHandler);
        try {
            if (moc == null) {
                if (exHandler != null) exHandler (new System.Exception("No records returned"), "SELECT * FROM EFX_ReceiveQueue WHERE DummyInstance = false AND PortId = " + PortId.ToString());
                return null;
            } else if (moc.Count != 1) {
                if (exHandler != null) exHandler (new System.Exception(string.Format("{0} records returned", moc.Count)), "SELECT * FROM EFX_ReceiveQueue WHERE DummyInstance = false AND PortId = " + PortId.ToString());
                return null;
            } else {
                foreach (ManagementObject mo in moc) return new EFX_ReceiveQueue(mo);
            }
            return null;
        } catch (System.Exception ex) {
            if (exHandler != null) DoException(exHandler, ex, "SELECT * FROM EFX_ReceiveQueue WHERE DummyInstance = false AND PortId = " + PortId.ToString(), " from " + scope.Path.Path);
            return null;
        }
    }
    public bool Active {
        get {
            // Each getter catches only ManagementException and returns a fallback: false, 0 or an
            // empty string. Other exceptions, such as a failed cast, propagate to the caller.
            // Active itself is neither shown by ToString nor compared by CheckInvariants.
            try { return (bool)wmiObj["Active"]; } catch (ManagementException) { return false; }
        }
    } // property
    
    public System.String InstanceName {
        get {
            // Falls back to String.Empty on ManagementException, but a stored null value is still
            // returned as null by the reference cast.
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
            // PortId is the key used by GetExactlyOne and GetLatestOne. Because the fallback is 0,
            // a failed read cannot be told apart from a real PortId of 0.
            try { return (System.UInt64)wmiObj["PortId"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 Index {
        get {
            try { return (System.UInt32)wmiObj["Index"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    /// <summary>
    /// The enum is backed by byte, so the unboxing cast in Type accepts a value boxed as a byte.
    /// Only the value 0 has a name.
    /// </summary>
    public enum TypeEnum : byte {
        _NdisTraffic = 0,
    };

    public TypeEnum Type {
        get {
            // new TypeEnum() is the zero value, _NdisTraffic, so a failed read looks the same as
            // that type.
            try { return (TypeEnum)wmiObj["Type"]; } catch (ManagementException) { return new TypeEnum(); }
        }
    } // property
    
    public System.UInt32 Size {
        get {
            try { return (System.UInt32)wmiObj["Size"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    /// <summary>
    /// A UInt64, unlike the UInt32 counters around it. ToString shows it, but CheckInvariants does
    /// not compare it.
    /// </summary>
    public System.UInt64 PhysicalAddress {
        get {
            try { return (System.UInt64)wmiObj["PhysicalAddress"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 Batch {
        get {
            try { return (System.UInt32)wmiObj["Batch"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    /// <summary>
    /// Added, Pushed and Completed are displayed by ToString but left out of CheckInvariants.
    /// </summary>
    public System.UInt32 Added {
        get {
            try { return (System.UInt32)wmiObj["Added"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 Pushed {
        get {
            try { return (System.UInt32)wmiObj["Pushed"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 Completed {
        get {
            try { return (System.UInt32)wmiObj["Completed"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    /// <summary>
    /// The three free-packet-pool values are likewise shown by ToString but never compared by
    /// CheckInvariants.
    /// </summary>
    public System.UInt32 FreePacketPoolLevel {
        get {
            try { return (System.UInt32)wmiObj["FreePacketPoolLevel"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 FreePacketPoolMinimum {
        get {
            try { return (System.UInt32)wmiObj["FreePacketPoolMinimum"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 FreePacketPoolMaximum {
        get {
            try { return (System.UInt32)wmiObj["FreePacketPoolMaximum"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 MinimumFillLevel {
        get {
            try { return (System.UInt32)wmiObj["MinimumFillLevel"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 RefillCount {
        get {
            try { return (System.UInt32)wmiObj["RefillCount"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 AllocateCount {
        get {
            try { return (System.UInt32)wmiObj["AllocateCount"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 AllocateFailed {
        get {
            try { return (System.UInt32)wmiObj["AllocateFailed"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 RefillDeferred {
        get {
            try { return (System.UInt32)wmiObj["RefillDeferred"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 DiscardCount {
        get {
            try { return (System.UInt32)wmiObj["DiscardCount"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 MaximumFillLevel {
        get {
            try { return (System.UInt32)wmiObj["MaximumFillLevel"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 InitialFillLevel {
        get {
            try { return (System.UInt32)wmiObj["InitialFillLevel"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 EventQueueIndex {
        get {
            try { return (System.UInt32)wmiObj["EventQueueIndex"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 RefillThreshold {
        get {
            try { return (System.UInt32)wmiObj["RefillThreshold"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 AllocateThreshold {
        get {
            try { return (System.UInt32)wmiObj["AllocateThreshold"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 PacketBurstThreshold {
        get {
            try { return (System.UInt32)wmiObj["PacketBurstThreshold"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    public System.UInt32 AllocationAlreadyQueued {
        get {
            try { return (System.UInt32)wmiObj["AllocationAlreadyQueued"]; } catch (ManagementException) { return 0; }
        }
    } // property
    
    // Inspect the EFX_ReceiveQueue instance and compare it with a 'fresh' query of the database object, located by
    // InstanceName. If any of the compared fields differ, the error string will contain a description of the differences.
    //
    // @param[in]       scope  The scope in which queries are executed
    // @param[in]       dict   A dictionary of field names; a field whose name is a key is skipped.
    //                         For example, "PortId" => true.
    // @param[out]      err    A string describing the differences
    public bool CheckInvariants(System.Management.ManagementScope scope, Dictionary<string, bool> dict, out string err) {
        StringBuilder str = new StringBuilder();
        // The snapshot is looked up by InstanceName, escaped and wrapped in single quotes, rather
        // than by PortId. Because this filter is non-null, the DummyInstance = false default does
        // not apply, and dummy instances with the same name are also counted.
        ReceiveQueueList snap = GetCollection(scope, "InstanceName = '" + EscapeForWmiQuery(InstanceName) + "'");

        // Zero or several matches end the check at once with a message giving the count, and no
        // fields are compared.
        if (snap.Count != 1) {
            err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", snap.Count);
            return false;
        }

        // Only the keys of dict matter; their bool values are never read, so "Size" => false still
        // skips Size.
        if (dict == null) dict = new Dictionary<string, bool>();
        if (!dict.ContainsKey("PortId")) {
            // Each differing field adds one line. For example, Size 4096 here and 2048 in the
            // snapshot appends "Expected Size=4096, got 2048".
            if (PortId != snap[0].PortId) str.AppendFormat("Expected PortId={0}, got {1}" + Environment.NewLine, PortId, snap[0].PortId);
        }
        if (!dict.ContainsKey("Index")) {
            if (Index != snap[0].Index) str.AppendFormat("Expected Index={0}, got {1}" + Environment.NewLine, Index, snap[0].Index);
        }
        if (!dict.ContainsKey("Type")) {
            if (Type != snap[0].Type) str.AppendFormat("Expected Type={0}, got {1}" + Environment.NewLine, Type, snap[0].Type);
        }
        if (!dict.ContainsKey("Size")) {
            if (Size != snap[0].Size) str.AppendFormat("Expected Size={0}, got {1}" + Environment.NewLine, Size, snap[0].Size);
        }
        if (!dict.ContainsKey("Batch")) {
            if (Batch != snap[0].Batch) str.AppendFormat("Expected Batch={0}, got {1}" + Environment.NewLine, Batch, snap[0].Batch);
        }
        if (!dict.ContainsKey("MinimumFillLevel")) {
            if (MinimumFillLevel != snap[0].MinimumFillLevel) str.AppendFormat("Expected MinimumFillLevel={0}, got {1}" + Environment.NewLine, MinimumFillLevel, snap[0].MinimumFillLevel);
        }
        if (!dict.ContainsKey("RefillCount")) {
            if (RefillCount != snap[0].RefillCount) str.AppendFormat("Expected RefillCount={0}, got {1}" + Environment.NewLine, RefillCount, snap[0].RefillCount);
        }
        if (!dict.ContainsKey("AllocateCount")) {
            if (AllocateCount != snap[0].AllocateCount) str.AppendFormat("Expected AllocateCount={0}, got {1}" + Environment.NewLine, AllocateCount, snap[0].AllocateCount);
        }
        if (!dict.ContainsKey("AllocateFailed")) {
            if (AllocateFailed != snap[0].AllocateFailed) str.AppendFormat("Expected AllocateFailed={0}, got {1}" + Environment.NewLine, AllocateFailed, snap[0].AllocateFailed);
        }
        if (!dict.ContainsKey("RefillDeferred")) {
            if (RefillDeferred != snap[0].RefillDeferred) str.AppendFormat("Expected RefillDeferred={0}, got {1}" + Environment.NewLine, RefillDeferred, snap[0].RefillDeferred);
        }
        if (!dict.ContainsKey("DiscardCount")) {
            if (DiscardCount != snap[0].DiscardCount) str.AppendFormat("Expected DiscardCount={0}, got {1}" + Environment.NewLine, DiscardCount, snap[0].DiscardCount);
        }
        if (!dict.ContainsKey("MaximumFillLevel")) {
            if (MaximumFillLevel != snap[0].MaximumFillLevel) str.AppendFormat("Expected MaximumFillLevel={0}, got {1}" + Environment.NewLine, MaximumFillLevel, snap[0].MaximumFillLevel);
        }
        if (!dict.ContainsKey("InitialFillLevel")) {
            if (InitialFillLevel != snap[0].InitialFillLevel) str.AppendFormat("Expected InitialFillLevel={0}, got {1}" + Environment.NewLine, InitialFillLevel, snap[0].InitialFillLevel);
        }
        if (!dict.ContainsKey("EventQueueIndex")) {
            if (EventQueueIndex != snap[0].EventQueueIndex) str.AppendFormat("Expected EventQueueIndex={0}, got {1}" + Environment.NewLine, EventQueueIndex, snap[0].EventQueueIndex);
        }
        if (!dict.ContainsKey("RefillThreshold")) {
            if (RefillThreshold != snap[0].RefillThreshold) str.AppendFormat("Expected RefillThreshold={0}, got {1}" + Environment.NewLine, RefillThreshold, snap[0].RefillThreshold);
        }
        if (!dict.ContainsKey("AllocateThreshold")) {
            if (AllocateThreshold != snap[0].AllocateThreshold) str.AppendFormat("Expected AllocateThreshold={0}, got {1}" + Environment.NewLine, AllocateThreshold, snap[0].AllocateThreshold);
        }
        if (!dict.ContainsKey("PacketBurstThreshold")) {
            if (PacketBurstThreshold != snap[0].PacketBurstThreshold) str.AppendFormat("Expected PacketBurstThreshold={0}, got {1}" + Environment.NewLine, PacketBurstThreshold, snap[0].PacketBurstThreshold);
        }
        if (!dict.ContainsKey("AllocationAlreadyQueued")) {
            if (AllocationAlreadyQueued != snap[0].AllocationAlreadyQueued) str.AppendFormat("Expected AllocationAlreadyQueued={0}, got {1}" + Environment.NewLine, AllocationAlreadyQueued, snap[0].AllocationAlreadyQueued);
        }

        // Every mismatch line contains visible text before its newline, so the trimmed result is
        // empty, and the method returns true, exactly when no compared field differed.
        err = str.ToString(); return (err.Trim().Length == 0);
    }

    // Display the values of the instance (best called on the result of GetLatestOne).
    //
    // @return      A string describing the instance
    public override string ToString() {
        // Reads each property fresh from the wrapped object, so failed reads appear as their
        // fallbacks, 0 or false. Active and InstanceName are not included.
        StringBuilder str = new StringBuilder();
        str.Append("EFX_ReceiveQueue:" + Environment.NewLine);
        str.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
        str.AppendFormat("  PortId : {0}{1}", PortId, Environment.NewLine);
        str.AppendFormat("  Index : {0}{1}", Index, Environment.NewLine);
        // An enum value prints by name when it is named, otherwise as its number.
        str.AppendFormat("  Type : {0}{1}", Type, Environment.NewLine);
        str.AppendFormat("  Size : {0}{1}", Size, Environment.NewLine);
        str.AppendFormat("  PhysicalAddress : {0}{1}", PhysicalAddress, Environment.NewLine);
        str.AppendFormat("  Batch : {0}{1}", Batch, Environment.NewLine);
        str.AppendFormat("  Added : {0}{1}", Added, Environment.NewLine);
        str.AppendFormat("  Pushed : {0}{1}", Pushed, Environment.NewLine);
        str.AppendFormat("  Completed : {0}{1}", Completed, Environment.NewLine);
        str.AppendFormat("  FreePacketPoolLevel : {0}{1}", FreePacketPoolLevel, Environment.NewLine);
        str.AppendFormat("  FreePacketPoolMinimum : {0}{1}", FreePacketPoolMinimum, Environment.NewLine);
        str.AppendFormat("  FreePacketPoolMaximum : {0}{1}", FreePacketPoolMaximum, Environment.NewLine);
        str.AppendFormat("  MinimumFillLevel : {0}{1}", MinimumFillLevel, Environment.NewLine);
        str.AppendFormat("  RefillCount : {0}{1}", RefillCount, Environment.NewLine);
        str.AppendFormat("  AllocateCount : {0}{1}", AllocateCount, Environment.NewLine);
        str.AppendFormat("  AllocateFailed : {0}{1}", AllocateFailed, Environment.NewLine);
        str.AppendFormat("  RefillDeferred : {0}{1}", RefillDeferred, Environment.NewLine);
        str.AppendFormat("  DiscardCount : {0}{1}", DiscardCount, Environment.NewLine);
        str.AppendFormat("  MaximumFillLevel : {0}{1}", MaximumFillLevel, Environment.NewLine);
        str.AppendFormat("  InitialFillLevel : {0}{1}", InitialFillLevel, Environment.NewLine);
        str.AppendFormat("  EventQueueIndex : {0}{1}", EventQueueIndex, Environment.NewLine);
        str.AppendFormat("  RefillThreshold : {0}{1}", RefillThreshold, Environment.NewLine);
        str.AppendFormat("  AllocateThreshold : {0}{1}", AllocateThreshold, Environment.NewLine);
        str.AppendFormat("  PacketBurstThreshold : {0}{1}", PacketBurstThreshold, Environment.NewLine);
        str.AppendFormat("  AllocationAlreadyQueued : {0}{1}", AllocationAlreadyQueued, Environment.NewLine);
        return str.ToString();
    }
} // class EFX_ReceiveQueue
}   // namespace
