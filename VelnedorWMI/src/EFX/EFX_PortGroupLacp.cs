/*
 * Wraps instances of the EFX_PortGroupLacp WMI class, keyed by a GroupType and GroupId pair, in
 * typed read-only properties over a held ManagementObject. The static query methods build a WQL
 * filter, pass it with the class name to the inherited QueryWMI, and wrap each returned object. A
 * null filter becomes "DummyInstance = false", so objects whose DummyInstance is true are left
 * out. CheckInvariants queries the same key again and compares each property of this wrapper with
 * the fresh snapshot; callers can name properties to skip. The property getters turn a
 * ManagementException into a type default, so a failed read and a real zero look the same.
 */
namespace Velnedor.WMI.EFX
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Management;
    using System.Text;

    /// <summary>
    /// Typed list returned by the GetCollection overloads; each constructor just forwards to the
    /// matching List&lt;T&gt; constructor.
    /// </summary>
    public class PortGroupLacpList : List<EFX_PortGroupLacp>
    {
        public PortGroupLacpList(): base()
        {}
        public PortGroupLacpList(IEnumerable<EFX_PortGroupLacp> coll) : base(coll)
        {
        }
        public PortGroupLacpList(int capacity): base(capacity)
        {}
    }

    public class EFX_PortGroupLacp : EFX
    {
        /// <summary>
        /// Wraps an existing object; a null mo is rejected by SetWmiObject with
        /// ArgumentNullException before the wrapper can be used.
        /// </summary>
        public EFX_PortGroupLacp(ManagementObject mo): base()
        {
            SetWmiObject(mo);
        }

        /// <summary>
        /// Same as the one-argument constructor, but the handler is passed to the base constructor
        /// first.
        /// </summary>
        public EFX_PortGroupLacp(ManagementObject mo, EFX.PropertyAccessHandler handler): base(handler)
        {
            SetWmiObject(mo);
        }

        /// <summary>
        /// Swaps the wrapped object, so later property reads go to the new object; null is refused
        /// and leaves the old object in place.
        /// </summary>
        public void SetWmiObject(ManagementObject mo)
        {
            if (mo == null)
            {
                throw new ArgumentNullException("mo");
            }
            this.wmiObj = mo;
        }

        #region queries
        /// <summary>
        /// Errors thrown inside the try, including those raised while enumerating results, go to
        /// exHandler through DoException, and the list built so far is returned, so a caller may
        /// receive a partial list; with no handler the error is silently dropped.
        /// </summary>
        public static PortGroupLacpList GetCollection(ManagementScope scope, string filter,EFX.QueryExceptionHandler exHandler)
        {
            PortGroupLacpList list = new PortGroupLacpList();
            ManagementObjectCollection moc;
            try
            {
                // A caller-supplied filter replaces this default entirely, so DummyInstance
                // objects are excluded only if the caller's filter says so.
                if (filter == null) filter = "DummyInstance = false";
                moc = QueryWMI(scope, "EFX_PortGroupLacp", filter,exHandler);
                if (moc != null)
                {
                    foreach (ManagementObject mo in moc)
                    {
                        // Each item is wrapped with the one-argument constructor, so no
                        // PropertyAccessHandler is attached to the returned wrappers.
                        list.Add(new EFX_PortGroupLacp(mo));
                    }
                }
                return list;
            }
            catch (Exception e)
            {
                // The handler receives the full query text rebuilt from the effective filter, plus
                // the scope path for the message.
                if (exHandler != null)
                    EFX.DoException(exHandler,e,"SELECT * FROM EFX_PortGroupLacp WHERE " + filter, "from {0}", scope.Path.Path);
                return list;
            }
        }
        /// <summary>
        /// Passes no handler, so a failing query quietly yields an empty or partial list instead of
        /// an exception.
        /// </summary>
        public static PortGroupLacpList GetCollection(ManagementScope scope, string filter)
        {
            return GetCollection(scope,filter,null);
        }
        /// <summary>
        /// Has no try/catch, unlike GetCollection, so an exception from the query or from
        /// enumerating the results reaches the caller.
        /// </summary>
        public static System.Collections.ArrayList GetArrayList(ManagementScope scope, string filter)
        {
            System.Collections.ArrayList list = new System.Collections.ArrayList();
            if (filter == null) filter = "DummyInstance = false";
            ManagementObjectCollection moc = QueryWMI(scope, "EFX_PortGroupLacp", filter,null);
            if (moc != null)
            {
                foreach (ManagementObject mo in moc)
                {
                    list.Add(new EFX_PortGroupLacp(mo));
                }
            }
            return list;
        }

        /// <summary>
        /// Uses the default filter, returning every object whose DummyInstance is false.
        /// </summary>
        public static PortGroupLacpList GetCollection(ManagementScope scope)
        {
            return GetCollection(scope,null);
        }

        /// <summary>
        /// The filter is built from the enum cast to byte and the decimal GroupId; for example
        /// _DynamicLinkAggregation (value 3) with GroupId 7 gives "DummyInstance = false AND
        /// GroupType = 3 AND GroupId = 7". QueryWMI runs before the try block, so the catch below
        /// does not cover it.
        /// </summary>
        public static EFX_PortGroupLacp GetExactlyOne(ManagementScope scope, EFX_PortGroupLacp.GroupTypeEnum GroupType, ulong GroupId, EFX.QueryExceptionHandler exHandler)
        {
            ManagementObjectCollection moc = QueryWMI(scope, "EFX_PortGroupLacp", "DummyInstance = false AND GroupType = " + ((byte)GroupType).ToString() + " AND GroupId = " + GroupId.ToString(), exHandler);
            try
            {
                if (moc == null)
                {
                    if (exHandler != null) exHandler(new Exception("No records returned"), "SELECT * FROM EFX_PortGroupLacp WHERE DummyInstance = false AND GroupType = " + ((byte)GroupType).ToString() + " AND GroupId = " + GroupId.ToString());
                    return null;
                }
                // Zero matches and more than one match are both treated as failure: the count is
                // reported to the handler and null is returned.
                if (moc.Count != 1)
                {
                    if (exHandler != null) exHandler(new Exception(string.Format("{0} records returned", moc.Count)), "SELECT * FROM EFX_PortGroupLacp WHERE DummyInstance = false AND GroupType = " + ((byte)GroupType).ToString() + " AND GroupId = " + GroupId.ToString());
                    return null;
                }
                // With exactly one result the loop returns on its first pass; the return null
                // after it is only reached if enumeration yields nothing.
                foreach (ManagementObject mo in moc)
                {
                    return new EFX_PortGroupLacp(mo);
                }
                return null;
            }
            catch (Exception e)
            {
                if (exHandler != null) EFX.DoException(exHandler,e,"SELECT * FROM EFX_PortGroupLacp WHERE DummyInstance = false AND GroupType = " + ((byte)GroupType).ToString() + " AND GroupId = " + GroupId.ToString()," from " + scope.Path.Path);
                return null;
            }
        }


        /// <summary>
        /// Works like GetExactlyOne, but takes the key from this instance's GroupType and GroupId,
        /// read from the current wrapped object. It returns a new wrapper and leaves this one
        /// untouched. If those reads fail they fall back to _Direct and 0, and the query then looks
        /// for that key.
        /// </summary>
        public EFX_PortGroupLacp GetLatestOne(ManagementScope scope, EFX.QueryExceptionHandler exHandler)
        {
            ManagementObjectCollection moc = QueryWMI(scope,"EFX_PortGroupLacp","DummyInstance = false AND GroupType = " + ((byte)GroupType).ToString() + " AND GroupId = " + GroupId.ToString(),exHandler);
            try
            {
                if (moc == null)
                {
                    if (exHandler != null) exHandler(new Exception("No records returned"),"SELECT * FROM EFX_PortGroupLacp WHERE DummyInstance = false AND GroupType = " + ((byte)GroupType).ToString() + " AND GroupId = " + GroupId.ToString());
                    return null;
                }
                if (moc.Count != 1)
                {
                    if (exHandler != null) exHandler(new Exception(string.Format("{0} records returned",moc.Count)),"SELECT * FROM EFX_PortGroupLacp WHERE DummyInstance = false AND GroupType = " + ((byte)GroupType).ToString() + " AND GroupId = " + GroupId.ToString());
                    return null;
                }
                foreach (ManagementObject mo in moc)
                {
                    return new EFX_PortGroupLacp(mo);
                }
                return null;
            }
            catch (Exception e)
            {
                if (exHandler != null) EFX.DoException(exHandler,e,"SELECT * FROM EFX_PortGroupLacp WHERE DummyInstance = false AND GroupType = " + ((byte)GroupType).ToString() + " AND GroupId = " + GroupId.ToString()," from " + scope.Path.Path);
                return null;
            }
        }

        #endregion

        #region properties

        /// <summary>
        /// Every getter below follows one pattern: it casts wmiObj[name] to the property type and
        /// returns a default only on ManagementException. A null stored value for a value-type
        /// property is not caught here, because unboxing null throws.
        /// </summary>
        public bool Active
        {
            get{
             try
             {
                return (bool)wmiObj["Active"];
             }
             catch(ManagementException)
             {return false;}
            }
        }

        /// <summary>
        /// A null stored value is returned as null; string.Empty appears only when the read throws
        /// ManagementException.
        /// </summary>
        public string InstanceName
        {
            get{
             try
             {
                return (string)wmiObj["InstanceName"];
             }
             catch(ManagementException)
             {return string.Empty;}
            }
        }

        public bool DummyInstance
        {
            get{
             try
             {
                return (bool)wmiObj["DummyInstance"];
             }
             catch(ManagementException)
             {return false;}
            }
        }

        /// <summary>
        /// The value is unboxed directly to the byte-backed enum. The fallback _Direct is value 0,
        /// the same as a real direct group, so a failed read cannot be told apart from it.
        /// </summary>
        public EFX_PortGroupLacp.GroupTypeEnum GroupType
        {
            get{
             try
             {
                return (EFX_PortGroupLacp.GroupTypeEnum)wmiObj["GroupType"];
             }
             catch(ManagementException)
             {return GroupTypeEnum._Direct;}
            }
        }

        /// <summary>
        /// The fallback 0 is also a valid-looking id, and it is what query methods such as
        /// GetLatestOne will search for after a failed read.
        /// </summary>
        public ulong GroupId
        {
            get{
             try
             {
                return (ulong)wmiObj["GroupId"];
             }
             catch(ManagementException)
             {return 0;}
            }
        }

        public ulong AggregatorId
        {
            get{
             try
             {
                return (ulong)wmiObj["AggregatorId"];
             }
             catch(ManagementException)
             {return 0;}
            }
        }

        public bool Individual
        {
            get{
             try
             {
                return (bool)wmiObj["Individual"];
             }
             catch(ManagementException)
             {return false;}
            }
        }

        /// <summary>
        /// The fallback is a zero-length array. CheckInvariants compares lengths before contents,
        /// so this fallback turns into a size error there rather than a content mismatch.
        /// </summary>
        public byte[] CurrentMacAddress
        {
            get{
             try
             {
                return (byte[])wmiObj["CurrentMacAddress"];
             }
             catch(ManagementException)
             {return new byte[0];}
            }
        }

        public ushort ActorSystemPriority
        {
            get{
             try
             {
                return (ushort)wmiObj["ActorSystemPriority"];
             }
             catch(ManagementException)
             {return 0;}
            }
        }

        public byte[] ActorSystem
        {
            get{
             try
             {
                return (byte[])wmiObj["ActorSystem"];
             }
             catch(ManagementException)
             {return new byte[0];}
            }
        }

        public ushort ActorKey
        {
            get{
             try
             {
                return (ushort)wmiObj["ActorKey"];
             }
             catch(ManagementException)
             {return 0;}
            }
        }

        public ushort PartnerSystemPriority
        {
            get{
             try
             {
                return (ushort)wmiObj["PartnerSystemPriority"];
             }
             catch(ManagementException)
             {return 0;}
            }
        }

        public byte[] PartnerSystem
        {
            get{
             try
             {
                return (byte[])wmiObj["PartnerSystem"];
             }
             catch(ManagementException)
             {return new byte[0];}
            }
        }

        public ushort PartnerKey
        {
            get{
             try
             {
                return (ushort)wmiObj["PartnerKey"];
             }
             catch(ManagementException)
             {return 0;}
            }
        }

        public bool ReceiveEnabled
        {
            get{
             try
             {
                return (bool)wmiObj["ReceiveEnabled"];
             }
             catch(ManagementException)
             {return false;}
            }
        }

        public bool TransmitEnabled
        {
            get{
             try
             {
                return (bool)wmiObj["TransmitEnabled"];
             }
             catch(ManagementException)
             {return false;}
            }
        }

        #endregion

        #region invariants
        
        /// <summary>
        /// Fetches a fresh snapshot using the key read from this wrapper and requires exactly one
        /// match. GetCollection is called without a handler, so a failed query shows up as a count
        /// of 0 in err. Only the presence of a key in dict matters; its bool value is never read.
        /// Scalar mismatches build up in sb, one line each, and the method returns true only when
        /// none are found.
        /// </summary>
        public bool CheckInvariants(ManagementScope scope, Dictionary<string, bool> dict, out string err)
        {
            StringBuilder sb = new StringBuilder();
            PortGroupLacpList list = GetCollection(scope,"DummyInstance = false AND GroupType = " + ((byte)GroupType).ToString() + " AND GroupId = " + GroupId.ToString());
            if (list.Count != 1)
            {
                err = string.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", list.Count);
                return false;
            }
            // With no dictionary, every property is compared.
            if (dict == null)
               dict = new Dictionary<string, bool>();
            // GroupType and GroupId were part of the query filter, so this check differs only if
            // the wrapped object and the snapshot disagree on the values used in that filter.
            if (!dict.ContainsKey("GroupType") && this.GroupType != list[0].GroupType)
            {
                sb.AppendFormat("Expected GroupType={0}, got {1}" + System.Environment.NewLine, this.GroupType, list[0].GroupType);
            }
            if (!dict.ContainsKey("GroupId") && this.GroupId != list[0].GroupId)
            {
                sb.AppendFormat("Expected GroupId={0}, got {1}" + System.Environment.NewLine, this.GroupId, list[0].GroupId);
            }
            if (!dict.ContainsKey("AggregatorId") && this.AggregatorId != list[0].AggregatorId)
            {
                sb.AppendFormat("Expected AggregatorId={0}, got {1}" + System.Environment.NewLine, this.AggregatorId, list[0].AggregatorId);
            }
            if (!dict.ContainsKey("Individual") && this.Individual != list[0].Individual)
            {
                sb.AppendFormat("Expected Individual={0}, got {1}" + System.Environment.NewLine, this.Individual, list[0].Individual);
            }
            // Arrays are compared by length first. For example, a 6-byte local value against the
            // 0-byte fallback of a failed snapshot read returns false at once with only the size
            // message, and any mismatches already collected in sb are discarded.
            if (!dict.ContainsKey("CurrentMacAddress"))
            {
                if (list[0].CurrentMacAddress.Length != this.CurrentMacAddress.Length)
                {
                    err = string.Format("Array size error: CurrentMacAddress[{0}] != list[0].CurrentMacAddress[{1}]" + Environment.NewLine, CurrentMacAddress.Length, list[0].CurrentMacAddress.Length);
                    return false;
                }
                else
                {
                    // Lengths are equal here, so indexing both arrays is in range; one line is
                    // appended for each byte that differs.
                    for (int i = 0; i < this.CurrentMacAddress.Length; i++)
                    {
                        if (this.CurrentMacAddress[i] != list[0].CurrentMacAddress[i])
                        {
                            sb.AppendFormat("Expected CurrentMacAddress={0}, got {1}" + System.Environment.NewLine, this.CurrentMacAddress, list[0].CurrentMacAddress);
                        }
                    }
                }
            }

            if (!dict.ContainsKey("ActorSystemPriority") && this.ActorSystemPriority != list[0].ActorSystemPriority)
            {
                sb.AppendFormat("Expected ActorSystemPriority={0}, got {1}" + System.Environment.NewLine, this.ActorSystemPriority, list[0].ActorSystemPriority);
            }
            // Same length-then-contents check as CurrentMacAddress, with the same early return
            // that discards earlier messages.
            if (!dict.ContainsKey("ActorSystem"))
            {
                if (list[0].ActorSystem.Length != this.ActorSystem.Length)
                {
                    err = string.Format("Array size error: ActorSystem[{0}] != list[0].ActorSystem[{1}]" + Environment.NewLine, ActorSystem.Length, list[0].ActorSystem.Length);
                    return false;
                }
                else
                {
                    for (int i = 0; i < this.ActorSystem.Length; i++)
                    {
                        if (this.ActorSystem[i] != list[0].ActorSystem[i])
                        {
                            sb.AppendFormat("Expected ActorSystem={0}, got {1}" + System.Environment.NewLine, this.ActorSystem, list[0].ActorSystem);
                        }
                    }
                }
            }

            if (!dict.ContainsKey("ActorKey") && this.ActorKey != list[0].ActorKey)
            {
                sb.AppendFormat("Expected ActorKey={0}, got {1}" + System.Environment.NewLine, this.ActorKey, list[0].ActorKey);
            }
            if (!dict.ContainsKey("PartnerSystemPriority") && this.PartnerSystemPriority != list[0].PartnerSystemPriority)
            {
                sb.AppendFormat("Expected PartnerSystemPriority={0}, got {1}" + System.Environment.NewLine, this.PartnerSystemPriority, list[0].PartnerSystemPriority);
            }
            // Same length-then-contents check as the other arrays, and the last one that can end
            // the method early.
            if (!dict.ContainsKey("PartnerSystem"))
            {
                if (list[0].PartnerSystem.Length != this.PartnerSystem.Length)
                {
                    err = string.Format("Array size error: PartnerSystem[{0}] != list[0].PartnerSystem[{1}]" + Environment.NewLine, PartnerSystem.Length, list[0].PartnerSystem.Length);
                    return false;
                }
                else
                {
                    for (int i = 0; i < this.PartnerSystem.Length; i++)
                    {
                        if (this.PartnerSystem[i] != list[0].PartnerSystem[i])
                        {
                            sb.AppendFormat("Expected PartnerSystem={0}, got {1}" + System.Environment.NewLine, this.PartnerSystem, list[0].PartnerSystem);
                        }
                    }
                }
            }

            if (!dict.ContainsKey("PartnerKey") && this.PartnerKey != list[0].PartnerKey)
            {
                sb.AppendFormat("Expected PartnerKey={0}, got {1}" + System.Environment.NewLine, this.PartnerKey, list[0].PartnerKey);
            }
            if (!dict.ContainsKey("ReceiveEnabled") && this.ReceiveEnabled != list[0].ReceiveEnabled)
            {
                sb.AppendFormat("Expected ReceiveEnabled={0}, got {1}" + System.Environment.NewLine, this.ReceiveEnabled, list[0].ReceiveEnabled);
            }
            if (!dict.ContainsKey("TransmitEnabled") && this.TransmitEnabled != list[0].TransmitEnabled)
            {
                sb.AppendFormat("Expected TransmitEnabled={0}, got {1}" + System.Environment.NewLine, this.TransmitEnabled, list[0].TransmitEnabled);
            }
            // Success means the collected text is empty or whitespace only, so err comes back
            // empty when everything matches.
            err = sb.ToString();
            return err.Trim().Length == 0;
        }
       #endregion

        /// <summary>
        /// Lists one line per property except Active and InstanceName; each value is a fresh getter
        /// read, so the output reflects the wrapped object at call time.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("EFX_PortGroupLacp:" + Environment.NewLine);
            sb.AppendFormat("  DummyInstance : {0}{1}", this.DummyInstance, Environment.NewLine);
            sb.AppendFormat("  GroupType : {0}{1}", this.GroupType, Environment.NewLine);
            sb.AppendFormat("  GroupId : {0}{1}", this.GroupId, Environment.NewLine);
            sb.AppendFormat("  AggregatorId : {0}{1}", this.AggregatorId, Environment.NewLine);
            sb.AppendFormat("  Individual : {0}{1}", this.Individual, Environment.NewLine);
            sb.AppendFormat("  CurrentMacAddress : {0}{1}", this.CurrentMacAddress, Environment.NewLine);
            sb.AppendFormat("  ActorSystemPriority : {0}{1}", this.ActorSystemPriority, Environment.NewLine);
            sb.AppendFormat("  ActorSystem : {0}{1}", this.ActorSystem, Environment.NewLine);
            sb.AppendFormat("  ActorKey : {0}{1}", this.ActorKey, Environment.NewLine);
            sb.AppendFormat("  PartnerSystemPriority : {0}{1}", this.PartnerSystemPriority, Environment.NewLine);
            sb.AppendFormat("  PartnerSystem : {0}{1}", this.PartnerSystem, Environment.NewLine);
            sb.AppendFormat("  PartnerKey : {0}{1}", this.PartnerKey, Environment.NewLine);
            sb.AppendFormat("  ReceiveEnabled : {0}{1}", this.ReceiveEnabled, Environment.NewLine);
            sb.AppendFormat("  TransmitEnabled : {0}{1}", this.TransmitEnabled, Environment.NewLine);
            return sb.ToString();
        }

        /// <summary>
        /// Byte-backed, with values 0 to 4 in declaration order; the (byte) casts in the query
        /// filters depend on these numbers.
        /// </summary>
        public enum GroupTypeEnum : byte
        {
            _Direct,
            _VlanGroup,
            _FaultTolerantGroup,
            _DynamicLinkAggregation,
            _StaticLinkAggregation,
        }
    }
}
