/*
 * Wraps WMI instances of the EFX_Nvram class so callers can query them, read their properties and
 * invoke the methods that read or write configuration bytes. The static lookups pass a class name
 * and a filter to QueryWMI from the EFX base, then wrap each returned ManagementObject in a new
 * EFX_Nvram that keeps it in wmiObj. Every property, method call and invariant check afterwards
 * works through that stored object, so a constructor or SetWmiObject must have stored it first.
 * Two typed list classes hold query results, one for EFX_Nvram and one for EFX_PciInformation.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Management;

namespace Velnedor.WMI
{
    namespace EFX
    {
        /// <summary>
        /// Typed list that GetCollection returns; its three constructors only forward to the
        /// matching List constructors.
        /// </summary>
        public class NvramList : List<EFX_Nvram>{
            public NvramList() : base() {}
            public NvramList(IEnumerable<EFX_Nvram> coll) : base(coll) {}
            public NvramList(int capacity) : base(capacity) {}
        }
        public class EFX_Nvram : EFX{
            public EFX_Nvram(ManagementObject mo){ SetWmiObject(mo); }
            /// <summary>
            /// Same as the one-argument constructor, but hands the property-access handler to the
            /// base constructor.
            /// </summary>
            public EFX_Nvram(ManagementObject mo, PropertyAccessHandler handler) : base(handler){ SetWmiObject(mo); }
            /// <summary>
            /// Rejects null with ArgumentNullException, so this path never leaves wmiObj null.
            /// </summary>
            public void SetWmiObject(ManagementObject mo){
                if(mo == null){
                    throw new ArgumentNullException("mo");
                }
                wmiObj = mo;
            }
            /// <summary>
            /// Never returns null: a null query result or any exception yields whatever the list
            /// held at that point. Exceptions go to exHandler when one is given and are otherwise
            /// dropped silently. For example, filter null becomes "DummyInstance = false", and a
            /// failure is reported as "SELECT * FROM EFX_Nvram WHERE DummyInstance = false" along
            /// with the scope path.
            /// </summary>
            public static NvramList GetCollection(ManagementScope scope, string filter, QueryExceptionHandler exHandler){
                NvramList rtn = new NvramList();
                try {
                    if(filter == null){ filter = "DummyInstance = false"; }
                    ManagementObjectCollection objC = QueryWMI(scope, "EFX_Nvram", filter, exHandler);
                    if(objC != null){ foreach(ManagementObject mo in objC){ rtn.Add(new EFX_Nvram(mo)); }  }
                    return rtn;
                }
                catch(Exception ex) {
                    // The query text is rebuilt here only for the report; QueryWMI receives the
                    // class name and filter separately.
                    if(exHandler != null){ DoException(exHandler, ex, "SELECT * FROM EFX_Nvram WHERE " + filter, "from {0}", scope.Path.Path); }
                    return rtn;
                }
            }
            public static NvramList GetCollection(ManagementScope scope, string filter){ return GetCollection(scope, filter, null); }
            /// <summary>
            /// Untyped counterpart of GetCollection. It passes no handler and has no try/catch, so
            /// exceptions from the query or from enumeration reach the caller.
            /// </summary>
            public static ArrayList GetArrayList(ManagementScope scope, string filter){
                ArrayList rtn = new ArrayList();
                if(filter == null){ filter = "DummyInstance = false"; }
                ManagementObjectCollection objC = QueryWMI(scope, "EFX_Nvram", filter, null);
                if(objC != null){ foreach(ManagementObject mo in objC){ rtn.Add(new EFX_Nvram(mo)); }  }
                return rtn;
            }
            public static NvramList GetCollection(ManagementScope scope){ return GetCollection(scope, null); }
            /// <summary>
            /// Returns null unless the query yields exactly one object; each failure case calls
            /// exHandler, when one is given, with the query text. For example, PortId 5 gives the
            /// filter "DummyInstance = false AND PortId = 5". If two objects match, the handler
            /// receives "2 records returned".
            /// </summary>
            public static EFX_Nvram GetExactlyOne(ManagementScope scope, ulong PortId, QueryExceptionHandler exHandler){
                // This query runs before the try block, so an exception it throws reaches the
                // caller instead of the catch below.
                ManagementObjectCollection objC = QueryWMI(scope, "EFX_Nvram", "DummyInstance = false AND PortId = "+PortId.ToString(), exHandler);
                try {
                    if(objC == null){
                        if(exHandler != null){ exHandler(new Exception("No records returned"), "SELECT * FROM EFX_Nvram WHERE DummyInstance = false AND PortId = "+PortId.ToString()); }
                        return null;
                    }
                    if(objC.Count != 1){
                        if(exHandler != null){ exHandler(new Exception(String.Format("{0} records returned", objC.Count)), "SELECT * FROM EFX_Nvram WHERE DummyInstance = false AND PortId = "+PortId.ToString()); }
                        return null;
                    }
                    // The Count check above leaves exactly one element, so this loop returns on
                    // its first pass.
                    foreach(ManagementObject mo in objC){
                        return new EFX_Nvram(mo); ;
                    }
                    return null; // shouldn't get here, but compiler wants it.
                }
                catch(Exception ex) {
                    if(exHandler != null){ DoException(exHandler, ex, "SELECT * FROM EFX_Nvram WHERE DummyInstance = false AND PortId = "+PortId.ToString(), " from " + scope.Path.Path); }
                    return null;
                }
            }
            /// <summary>
            /// Runs the same lookup as GetExactlyOne, keyed by this object's own PortId property.
            /// On success it returns a new wrapper, not this instance.
            /// </summary>
            public EFX_Nvram GetLatestOne(ManagementScope scope, QueryExceptionHandler exHandler){
                ManagementObjectCollection objC = QueryWMI(scope, "EFX_Nvram", "DummyInstance = false AND PortId = "+PortId.ToString(), exHandler);
                try {
                    if(objC == null){
                        if(exHandler != null){ exHandler(new Exception("No records returned"), "SELECT * FROM EFX_Nvram WHERE DummyInstance = false AND PortId = "+PortId.ToString()); }
                        return null;
                    }
                    if(objC.Count != 1){
                        if(exHandler != null){ exHandler(new Exception(String.Format("{0} records returned", objC.Count)), "SELECT * FROM EFX_Nvram WHERE DummyInstance = false AND PortId = "+PortId.ToString()); }
                        return null;
                    }
                    foreach(ManagementObject mo in objC){
                        return new EFX_Nvram(mo); ;
                    }
                    return null; // shouldn't get here, but compiler wants it.
                }
                catch(Exception ex) {
                    if(exHandler != null){ DoException(exHandler, ex, "SELECT * FROM EFX_Nvram WHERE DummyInstance = false AND PortId = "+PortId.ToString(), " from " + scope.Path.Path); }
                    return null;
                }
            }
            /// <summary>
            /// Each property reads its value from wmiObj by name. Only a ManagementException is
            /// turned into the default; any other exception, such as a failed cast, reaches the
            /// caller.
            /// </summary>
            public bool Active {
                get{
                    try { return (bool)wmiObj["Active"]; }
                    catch(ManagementException) { return false; } // the default value for this property is false
                }
            }
            public string InstanceName {
                get{
                    try { return (string)wmiObj["InstanceName"]; }
                    catch(ManagementException) { return String.Empty; } // the default value for this property is String.Empty
                }
            }
            public bool DummyInstance {
                get{
                    try { return (bool)wmiObj["DummyInstance"]; }
                    catch(ManagementException) { return false; } // the default value for this property is false
                }
            }
            /// <summary>
            /// GetLatestOne and CheckInvariants build their queries from this value, so a
            /// ManagementException here makes them query PortId = 0.
            /// </summary>
            public ulong PortId {
                get{
                    try { return (ulong)wmiObj["PortId"]; }
                    catch(ManagementException) { return 0; } // the default value for this property is 0
                }
            }
            /// <summary>
            /// Fetches the method's parameter object from WMI, fills in ContentsLength, invokes the
            /// method and copies Contents and CompletionCode out of the result. Exceptions from WMI
            /// or from the casts are not caught here.
            /// </summary>
            public void EFX_Nvram_ReadDynamicCfg(uint ContentsLength, out byte[] Contents, out uint CompletionCode){
                ManagementBaseObject inParams = null;
                inParams = wmiObj.GetMethodParameters("EFX_Nvram_ReadDynamicCfg");
                inParams["ContentsLength"] = ContentsLength; //param is: UInt32
                
                ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Nvram_ReadDynamicCfg", inParams, null);
                Contents = (byte[])outParams["Contents"];
                CompletionCode = (uint)outParams["CompletionCode"];
            }
            /// <summary>
            /// Sends ContentsLength and Contents as given; nothing here checks that the length
            /// matches Contents.Length.
            /// </summary>
            public void EFX_Nvram_WriteDynamicCfg(uint ContentsLength, byte[] Contents, out uint CompletionCode){
                ManagementBaseObject inParams = null;
                inParams = wmiObj.GetMethodParameters("EFX_Nvram_WriteDynamicCfg");
                inParams["ContentsLength"] = ContentsLength; //param is: UInt32
                inParams["Contents"] = Contents; //param is: UInt8[]
                
                ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Nvram_WriteDynamicCfg", inParams, null);
                CompletionCode = (uint)outParams["CompletionCode"];
            }
            /// <summary>
            /// Same pattern as the dynamic-config read, against the EFX_Nvram_ReadExpCfg method.
            /// </summary>
            public void EFX_Nvram_ReadExpCfg(uint ContentsLength, out byte[] Contents, out uint CompletionCode){
                ManagementBaseObject inParams = null;
                inParams = wmiObj.GetMethodParameters("EFX_Nvram_ReadExpCfg");
                inParams["ContentsLength"] = ContentsLength; //param is: UInt32
                
                ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Nvram_ReadExpCfg", inParams, null);
                Contents = (byte[])outParams["Contents"];
                CompletionCode = (uint)outParams["CompletionCode"];
            }
            /// <summary>
            /// Same pattern as the dynamic-config write, against the EFX_Nvram_WriteExpCfg method.
            /// </summary>
            public void EFX_Nvram_WriteExpCfg(uint ContentsLength, byte[] Contents, out uint CompletionCode){
                ManagementBaseObject inParams = null;
                inParams = wmiObj.GetMethodParameters("EFX_Nvram_WriteExpCfg");
                inParams["ContentsLength"] = ContentsLength; //param is: UInt32
                inParams["Contents"] = Contents; //param is: UInt8[]
                
                ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Nvram_WriteExpCfg", inParams, null);
                CompletionCode = (uint)outParams["CompletionCode"];
            }
            /// <summary>
            /// Checks this object's PortId against a fresh snapshot queried with the same PortId.
            /// Keys in dict name properties to skip. err holds one line per mismatch, and the
            /// method returns true only when err is blank.
            /// </summary>
            public bool CheckInvariants(ManagementScope scope, Dictionary < string, bool > dict, out string err){
                StringBuilder invarlFailed = new StringBuilder();
                // This overload passes no handler, so a failed query shows up only as a count of 0
                // below.
                NvramList objC = GetCollection(scope, "DummyInstance = false AND PortId = "+PortId.ToString() );
                // Snapshot count other than one: for example, 0 objects sets err to "...got 0
                // objects from query" and returns false without comparing anything.
                if(objC.Count != 1){
                    err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", objC.Count);
                    return false;
                }
                // A null dict is replaced with an empty one, so no property is skipped.
                if(dict == null){ dict = new Dictionary<string, bool>(); }
                // If PortId were 7 here and the snapshot's were 8, err would become "Expected
                // PortId=7, got 8" and the method would return false. A "PortId" key in dict
                // suppresses the check.
                if( ! dict.ContainsKey( "PortId" ) && PortId != objC[0].PortId ){
                    invarlFailed.AppendFormat("Expected PortId={0}, got {1}"+Environment.NewLine, PortId , objC[0].PortId);
                }

                err = invarlFailed.ToString();
                // Trim makes an err made only of whitespace or newlines count as passing.
                return (err.Trim().Length == 0);
            }
            /// <summary>
            /// Lists only DummyInstance and PortId, one per line under an "EFX_Nvram:" header.
            /// </summary>
            public override string ToString(){
                StringBuilder sb = new StringBuilder();
                sb.Append("EFX_Nvram:"+Environment.NewLine);
                sb.AppendFormat( "  DummyInstance : {0}{1}", DummyInstance,Environment.NewLine);
                sb.AppendFormat( "  PortId : {0}{1}", PortId,Environment.NewLine);
                return sb.ToString();
            }
        }
        /// <summary>
        /// Typed list of EFX_PciInformation whose constructors forward to List like those of
        /// NvramList.
        /// </summary>
        public class PciInformationList : List<EFX_PciInformation>{
            public PciInformationList() : base() {}
            public PciInformationList(IEnumerable<EFX_PciInformation> coll) : base(coll) {}
            public PciInformationList(int capacity) : base(capacity) {}
        }
    }
}
