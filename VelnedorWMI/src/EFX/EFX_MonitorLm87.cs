/*
 * Wraps WMI instances of the EFX_MonitorLm87 class as typed objects and fetches them from a
 * ManagementScope. The static query methods build a WQL filter, pass it with the class name to the
 * inherited QueryWMI, and wrap each returned ManagementObject in a new EFX_MonitorLm87. The filter
 * defaults to excluding instances whose DummyInstance is true. Each read-only property indexes the
 * held object by name and falls back to a default on ManagementException. CheckInvariants and
 * GetLatestOne re-query by this object's PortId, either to compare against a fresh server copy or
 * to return one.
 */
namespace Velnedor.WMI.EFX
{
#pragma warning disable 1591        // Missing XML comments
	using System;
	using System.Collections.Generic;
    using System.Collections;
	using System.Management;
	using System.Text;

    /// <summary>
    /// GetCollection returns one of these lists. It is empty when the query finds nothing or fails
    /// before any row is added.
    /// </summary>
    public class MonitorLm87List : List<EFX_MonitorLm87>
    {
        public MonitorLm87List() : base() { }
        public MonitorLm87List(IEnumerable<EFX_MonitorLm87> coll) : base(coll) { }
        public MonitorLm87List(int capacity) : base(capacity) { }
    }

	/// <summary>
	/// Read-only view over one ManagementObject. There are no setters, so values change only when
	/// SetWmiObject swaps the held object or a new wrapper is fetched.
	/// </summary>
	public class EFX_MonitorLm87 : EFX
	{
		#region Constructors
		public EFX_MonitorLm87(ManagementObject mo) : base()
		{
			SetWmiObject(mo);
		}

		public EFX_MonitorLm87(ManagementObject mo, PropertyAccessHandler handler)
			: base(handler)
		{
			SetWmiObject(mo);
		}

		/// <summary>
		/// A null argument throws before anything is stored, so the instance keeps its previous
		/// object. Every constructor goes through here, so a newly built wrapper never starts with
		/// a null object.
		/// </summary>
		public void SetWmiObject(ManagementObject mo)
		{
			if (mo == null)
			{
				throw new System.ArgumentNullException("mo");
			}

			wmiObj = mo;
		}
		#endregion

		#region Static methods
		/// <summary>
		/// A null filter becomes the default that drops dummy instances. A caller's own filter is
		/// used verbatim, so it must restate DummyInstance = false to keep them out. Exceptions are
		/// caught and passed to exHandler if one is given; otherwise they are dropped. Either way,
		/// whatever was collected so far is returned.
		/// </summary>
		public static MonitorLm87List GetCollection(ManagementScope scope,
						string filter, QueryExceptionHandler exHandler)
		{
			MonitorLm87List collection = new MonitorLm87List();

			try
			{
                if (filter == null)
                {
                    // Applied only for null, not for an empty string.
                    filter = "DummyInstance = false";
                }
				ManagementObjectCollection wmiCollection = QueryWMI(scope,
					"EFX_MonitorLm87", filter, exHandler);
				if (wmiCollection != null)
				{
					foreach (ManagementObject mo in wmiCollection)
					{
						collection.Add(new EFX_MonitorLm87(mo));
					}
				}
			}
			catch (Exception ex)
			{
				if (exHandler != null)
				{
					// The reported query is rebuilt from the filter, e.g. SELECT * FROM
					// EFX_MonitorLm87 WHERE DummyInstance = false.
					DoException(exHandler, ex,
						"SELECT * FROM EFX_MonitorLm87 WHERE " + filter,
						"from {0}", scope.Path.Path);
				}
			}

			return collection;
		}

		/// <summary>
		/// Passes no handler, so failures show only as a short or empty list.
		/// </summary>
		public static MonitorLm87List GetCollection(ManagementScope scope,
				string filter)
		{
			return GetCollection(scope, filter, null);
		}

        /// <summary>
        /// Uses the same default filter and wrapping as GetCollection but returns an untyped
        /// ArrayList. It has no try/catch, so exceptions from querying or enumerating reach the
        /// caller.
        /// </summary>
        public static ArrayList GetArrayList(ManagementScope scope, string filter)
        {
            ArrayList arrayList = new ArrayList();
            if (filter == null)
            {
                filter = "DummyInstance = false";
            }
            ManagementObjectCollection wmiCollection = QueryWMI(scope,
                "EFX_MonitorLm87", filter, null);
            if (wmiCollection != null)
            {
                foreach (ManagementObject mo in wmiCollection)
                {
                    arrayList.Add(new EFX_MonitorLm87(mo));
                }
            }

            return arrayList;
        }

		public static MonitorLm87List GetCollection(ManagementScope scope)
		{
			return GetCollection(scope, null);
		}

        /// <summary>
        /// Returns null unless exactly one non-dummy row matches. For PortId 7 the filter is
        /// DummyInstance = false AND PortId = 7. QueryWMI runs before the try block, so an
        /// exception it throws propagates rather than reaching exHandler.
        /// </summary>
        public static EFX_MonitorLm87 GetExactlyOne(ManagementScope scope,
                        ulong /*UInt64 {0..}*/ PortId,
                        QueryExceptionHandler exHandler)
		{
			string filter = "DummyInstance = false";
            filter += " AND PortId = " + PortId.ToString();

			ManagementObjectCollection wmiCollection = QueryWMI(scope,
						"EFX_MonitorLm87", filter, exHandler);

			try
			{
				if (wmiCollection == null)
				{
					if (exHandler != null)
					{
						exHandler(new Exception("No records returned"),
							"SELECT * FROM EFX_MonitorLm87 WHERE " + filter);
					}
					return null;
				}
				else if (wmiCollection.Count != 1)
				{
					// Zero rows and several rows both land here. With two matches the handler
					// receives an exception reading "2 records returned".
					if (exHandler != null)
					{
						exHandler(new Exception(String.Format("{0} records returned",
							wmiCollection.Count)),
							"SELECT * FROM EFX_MonitorLm87 WHERE " + filter);
					}
					return null;
				}
				else
				{
					// Count is 1, so the loop returns the first object it yields.
					foreach (ManagementObject mo in wmiCollection)
					{
						return new EFX_MonitorLm87(mo);
					}
				}
			}
			catch (Exception ex)
			{
				if (exHandler != null)
				{
					DoException(exHandler, ex,
						"SELECT * FROM EFX_MonitorLm87 WHERE " + filter,
						" from " + scope.Path.Path);
				}
			}
			return null;
		}

        /// <summary>
        /// Instance counterpart of GetExactlyOne. It builds the filter from this object's own
        /// PortId and returns a new wrapper over the server's current copy, or null with the same
        /// handler reports. The current object is left unchanged.
        /// </summary>
        public EFX_MonitorLm87 GetLatestOne(ManagementScope scope,
                                              QueryExceptionHandler exHandler)
        {
            string filter = "DummyInstance = false";
            // If reading PortId hit a ManagementException, the property returns 0 and the filter
            // becomes PortId = 0.
            filter += " AND PortId = " + PortId.ToString();

            ManagementObjectCollection wmiCollection = QueryWMI(scope,
                        "EFX_MonitorLm87", filter, exHandler);

            try
            {
                if (wmiCollection == null)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception("No records returned"),
                            "SELECT * FROM EFX_MonitorLm87 WHERE " + filter);
                    }
                    return null;
                }
                else if (wmiCollection.Count != 1)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception(String.Format("{0} records returned",
                            wmiCollection.Count)),
                            "SELECT * FROM EFX_MonitorLm87 WHERE " + filter);
                    }
                    return null;
                }
                else
                {
                    foreach (ManagementObject mo in wmiCollection)
                    {
                        return new EFX_MonitorLm87(mo);
                    }
                }
            }
            catch (Exception ex)
            {
                if (exHandler != null)
                {
                    DoException(exHandler, ex,
                        "SELECT * FROM EFX_MonitorLm87 WHERE " + filter,
                        " from " + scope.Path.Path);
                }
            }
            return null;
        }

		#endregion

		#region WMI Accessor Properties
		/// <summary>
		/// Each accessor casts the named WMI value to the type in its comment and catches only
		/// ManagementException. A null value makes the value-type casts throw
		/// NullReferenceException, which is not caught.
		/// </summary>
		public bool /* Boolean */		Active
		{
			get
			{
				try
				{
					return (bool)wmiObj["Active"];	// Boolean
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public string /* String */		InstanceName
		{
			get
			{
				try
				{
					// A null WMI string passes through the cast as null. The empty string is
					// returned only on ManagementException.
					return (string)wmiObj["InstanceName"];	// String
				}
				catch(ManagementException)
				{
					return "";
				}
			}
		}

		public bool /* Boolean */		DummyInstance
		{
			get
			{
				try
				{
					return (bool)wmiObj["DummyInstance"];	// Boolean
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong /*UInt64 {0..}*/ PortId
		{
			get
			{
				try
				{
					return (ulong)wmiObj["PortId"];	// UInt64
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public uint /*UInt32 {0..}*/ Index
		{
			get
			{
				try
				{
					return (uint)wmiObj["Index"];	// UInt32
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public ulong /*UInt64 {0..}*/ LastUpdate
		{
			get
			{
				try
				{
					return (ulong)wmiObj["LastUpdate"];	// UInt64
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public ulong /*UInt64 {0..}*/ Value25v
		{
			get
			{
				try
				{
					return (ulong)wmiObj["Value25v"];	// UInt64
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public ulong /*UInt64 {0..}*/ ValueVccp1
		{
			get
			{
				try
				{
					return (ulong)wmiObj["ValueVccp1"];	// UInt64
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public ulong /*UInt64 {0..}*/ ValueVcc
		{
			get
			{
				try
				{
					return (ulong)wmiObj["ValueVcc"];	// UInt64
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public ulong /*UInt64 {0..}*/ Value5v
		{
			get
			{
				try
				{
					return (ulong)wmiObj["Value5v"];	// UInt64
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public ulong /*UInt64 {0..}*/ Value12v
		{
			get
			{
				try
				{
					return (ulong)wmiObj["Value12v"];	// UInt64
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public ulong /*UInt64 {0..}*/ ValueVccp2
		{
			get
			{
				try
				{
					return (ulong)wmiObj["ValueVccp2"];	// UInt64
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public ulong /*UInt64 {0..}*/ ValueExtTemp
		{
			get
			{
				try
				{
					return (ulong)wmiObj["ValueExtTemp"];	// UInt64
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public ulong /*UInt64 {0..}*/ ValueIntTemp
		{
			get
			{
				try
				{
					return (ulong)wmiObj["ValueIntTemp"];	// UInt64
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public ulong /*UInt64 {0..}*/ ValueAin1
		{
			get
			{
				try
				{
					return (ulong)wmiObj["ValueAin1"];	// UInt64
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public ulong /*UInt64 {0..}*/ ValueAin2
		{
			get
			{
				try
				{
					return (ulong)wmiObj["ValueAin2"];	// UInt64
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public ulong /*UInt64 {0..}*/ TimeNow
		{
			get
			{
				try
				{
					return (ulong)wmiObj["TimeNow"];	// UInt64
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		#endregion


        // DOES NOT ACCOUNT FOR RELATIONAL INVARIANTS! The best an individual object can do is
		//   tell whether it contains valid information.
        public bool CheckInvariants(ManagementScope scope, Dictionary<string, bool> dict, out string err)
		{
			// Returns true when err is blank. Only PortId and Index are compared. A field is
			// skipped whenever dict contains its name, whatever bool is stored for it.
			StringBuilder builder = new StringBuilder();

			// fetch a snapshot of the object from the server, for comparison
			MonitorLm87List list = GetCollection(scope, "DummyInstance = false AND PortId = " + PortId);
			// The snapshot query passes no handler, so a query error shows up here as "got 0
			// objects".
			if (list.Count != 1)
			{
				err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)",
					list.Count);
				return false;
			}

            if (dict == null)
            {
                // A null dict is treated as empty, so both fields are compared. The replacement
                // dictionary stays local.
                dict = new Dictionary<string, bool>();
            }

			if (!dict.ContainsKey("PortId") && (this.PortId != list[0].PortId))
			{
				builder.AppendFormat("Expected PortId={0}, got {1}"+Environment.NewLine,
						this.PortId, list[0].PortId);
			}

			// Example: if this copy has Index 3 and the server now reports 4, err gets "Expected
			// Index=3, got 4" and the result is false.
			if (!dict.ContainsKey("Index") && (this.Index != list[0].Index))
			{
				builder.AppendFormat("Expected Index={0}, got {1}"+Environment.NewLine,
						this.Index, list[0].Index);
			}

            err = builder.ToString();
            // Every mismatch line ends with a newline, so the trimmed text is non-empty exactly
            // when at least one mismatch was recorded.
            return (err.Trim().Length == 0);
		}

        /// <summary>
        /// Lists every property except Active and InstanceName, each read through its accessor. A
        /// ManagementException therefore prints as 0 or False.
        /// </summary>
        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            ret.Append("EFX_MonitorLm87:" + Environment.NewLine);
            ret.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
            ret.AppendFormat("  PortId : {0}{1}", PortId, Environment.NewLine);
            ret.AppendFormat("  Index : {0}{1}", Index, Environment.NewLine);
            ret.AppendFormat("  LastUpdate : {0}{1}", LastUpdate, Environment.NewLine);
            ret.AppendFormat("  Value25v : {0}{1}", Value25v, Environment.NewLine);
            ret.AppendFormat("  ValueVccp1 : {0}{1}", ValueVccp1, Environment.NewLine);
            ret.AppendFormat("  ValueVcc : {0}{1}", ValueVcc, Environment.NewLine);
            ret.AppendFormat("  Value5v : {0}{1}", Value5v, Environment.NewLine);
            ret.AppendFormat("  Value12v : {0}{1}", Value12v, Environment.NewLine);
            ret.AppendFormat("  ValueVccp2 : {0}{1}", ValueVccp2, Environment.NewLine);
            ret.AppendFormat("  ValueExtTemp : {0}{1}", ValueExtTemp, Environment.NewLine);
            ret.AppendFormat("  ValueIntTemp : {0}{1}", ValueIntTemp, Environment.NewLine);
            ret.AppendFormat("  ValueAin1 : {0}{1}", ValueAin1, Environment.NewLine);
            ret.AppendFormat("  ValueAin2 : {0}{1}", ValueAin2, Environment.NewLine);
            ret.AppendFormat("  TimeNow : {0}{1}", TimeNow, Environment.NewLine);
            return ret.ToString();
        }
	}
}
#pragma warning restore 1591        // Missing XML comments
