/*
 * Wraps WMI instances of the EFX_MonitorMax6647 class as typed objects and retrieves them from a
 * ManagementScope. The static methods turn a WQL filter into a QueryWMI call and wrap every
 * returned ManagementObject in a new EFX_MonitorMax6647. The filter defaults to skipping dummy
 * instances. Each property reads one named WMI value, substituting false, 0 or an empty string
 * when a ManagementException occurs. GetLatestOne and CheckInvariants query again by the held
 * PortId to fetch or compare a fresh copy.
 */
namespace Velnedor.WMI.EFX
{
#pragma warning disable 1591        // Missing XML comments
	using System;
    using System.Collections;
	using System.Collections.Generic;
	using System.Management;
	using System.Text;

    /// <summary>
    /// Typed result of GetCollection. It is left empty when nothing matches or the query fails
    /// before the first row.
    /// </summary>
    public class MonitorMax6647List : List<EFX_MonitorMax6647>
    {
        public MonitorMax6647List() : base() { }
        public MonitorMax6647List(IEnumerable<EFX_MonitorMax6647> coll) : base(coll) { }
        public MonitorMax6647List(int capacity) : base(capacity) { }
    }

	/// <summary>
	/// Holds no state besides the wrapped object set through SetWmiObject. All values are read live
	/// from it.
	/// </summary>
	public class EFX_MonitorMax6647 : EFX
	{
		#region Constructors
		public EFX_MonitorMax6647(ManagementObject mo) : base()
		{
			SetWmiObject(mo);
		}

		public EFX_MonitorMax6647(ManagementObject mo, PropertyAccessHandler handler)
			: base(handler)
		{
			SetWmiObject(mo);
		}

		/// <summary>
		/// Throws ArgumentNullException and stores nothing when mo is null, so a wrapper built by
		/// either constructor starts with a real object.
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
        /// Rows are wrapped in enumeration order. A caller-supplied filter replaces the default
        /// entirely. Any exception is caught and only forwarded when exHandler is non-null, and the
        /// rows gathered before it are still returned.
        /// </summary>
        public static MonitorMax6647List GetCollection(ManagementScope scope, string filter, QueryExceptionHandler exHandler)
		{
            MonitorMax6647List collection = new MonitorMax6647List();

			try
			{
                if (filter == null)
                {
                    filter = "DummyInstance = false";
                }
				ManagementObjectCollection wmiCollection = QueryWMI(scope,
					"EFX_MonitorMax6647", filter, exHandler);
				// A null result from QueryWMI just leaves the list empty.
				if (wmiCollection != null)
				{
					foreach (ManagementObject mo in wmiCollection)
					{
                        collection.Add(new EFX_MonitorMax6647(mo));
					}
				}
			}
			catch (Exception ex)
			{
				if (exHandler != null)
				{
					DoException(exHandler, ex,
						"SELECT * FROM EFX_MonitorMax6647 WHERE " + filter,
						"from {0}", scope.Path.Path);
				}
			}

			return collection;
		}

        /// <summary>
        /// Passes no handler, so errors disappear silently.
        /// </summary>
        public static MonitorMax6647List GetCollection(ManagementScope scope, string filter)
		{
			return GetCollection(scope, filter, null);
		}

        /// <summary>
        /// Untyped variant with the same default filter. It has no exception handling, so query or
        /// enumeration failures propagate.
        /// </summary>
        public static ArrayList GetArrayList(ManagementScope scope, string filter)
        {
            ArrayList arrayList = new ArrayList();
            if (filter == null)
            {
                filter = "DummyInstance = false";
            }
            ManagementObjectCollection wmiCollection = QueryWMI(scope,
                "EFX_MonitorMax6647", filter, null);
            if (wmiCollection != null)
            {
                foreach (ManagementObject mo in wmiCollection)
                {
                    arrayList.Add(new EFX_MonitorMax6647(mo));
                }
            }

            return arrayList;
        }

        public static MonitorMax6647List GetCollection(ManagementScope scope)
		{
			return GetCollection(scope, null);
		}

        /// <summary>
        /// Builds the filter from the port, e.g. PortId 12 gives DummyInstance = false AND PortId =
        /// 12. It returns a wrapper only when the result holds exactly one row. The QueryWMI call
        /// sits outside the try, so its exceptions are not routed to exHandler.
        /// </summary>
        public static EFX_MonitorMax6647 GetExactlyOne(ManagementScope scope,
                        ulong /*UInt64 {0..}*/ PortId,
                        QueryExceptionHandler exHandler)
		{
			string filter = "DummyInstance = false";
            filter += " AND PortId = " + PortId.ToString();

			ManagementObjectCollection wmiCollection = QueryWMI(scope,
						"EFX_MonitorMax6647", filter, exHandler);

			try
			{
				if (wmiCollection == null)
				{
					if (exHandler != null)
					{
						exHandler(new Exception("No records returned"),
							"SELECT * FROM EFX_MonitorMax6647 WHERE " + filter);
					}
					return null;
				}
				else if (wmiCollection.Count != 1)
				{
					if (exHandler != null)
					{
						exHandler(new Exception(String.Format("{0} records returned",
							wmiCollection.Count)),
							"SELECT * FROM EFX_MonitorMax6647 WHERE " + filter);
					}
					return null;
				}
				else
				{
					// With Count equal to 1, the first object yielded is returned.
					foreach (ManagementObject mo in wmiCollection)
					{
                        return new EFX_MonitorMax6647(mo);
					}
				}
			}
			catch (Exception ex)
			{
				if (exHandler != null)
				{
					DoException(exHandler, ex,
                        "SELECT * FROM EFX_MonitorMax6647 WHERE " + filter,
						" from " + scope.Path.Path);
				}
			}
			return null;
		}

        /// <summary>
        /// Re-fetches this object's port through the same single-match checks as GetExactlyOne. On
        /// success it returns a separate new wrapper; the held object is not replaced.
        /// </summary>
        public EFX_MonitorMax6647 GetLatestOne(ManagementScope scope,
                                              QueryExceptionHandler exHandler)
        {
            string filter = "DummyInstance = false";
            filter += " AND PortId = " + PortId.ToString();

            ManagementObjectCollection wmiCollection = QueryWMI(scope,
                        "EFX_MonitorMax6647", filter, exHandler);

            try
            {
                if (wmiCollection == null)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception("No records returned"),
                            "SELECT * FROM EFX_MonitorMax6647 WHERE " + filter);
                    }
                    return null;
                }
                else if (wmiCollection.Count != 1)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception(String.Format("{0} records returned",
                            wmiCollection.Count)),
                            "SELECT * FROM EFX_MonitorMax6647 WHERE " + filter);
                    }
                    return null;
                }
                else
                {
                    foreach (ManagementObject mo in wmiCollection)
                    {
                        return new EFX_MonitorMax6647(mo);
                    }
                }
            }
            catch (Exception ex)
            {
                if (exHandler != null)
                {
                    DoException(exHandler, ex,
                        "SELECT * FROM EFX_MonitorMax6647 WHERE " + filter,
                        " from " + scope.Path.Path);
                }
            }
            return null;
        }
		#endregion

		#region WMI Accessor Properties
		/// <summary>
		/// Accessors cast by WMI type and catch only ManagementException. A null in a Boolean or
		/// numeric property throws on unboxing instead of falling back.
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

		/// <summary>
		/// Every per-port query here filters on this value, so the 0 fallback redirects them to
		/// port 0.
		/// </summary>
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

		public ulong /*UInt64 {0..}*/ Rlts
		{
			get
			{
				try
				{
					return (ulong)wmiObj["Rlts"];	// UInt64
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public ulong /*UInt64 {0..}*/ Rrte
		{
			get
			{
				try
				{
					return (ulong)wmiObj["Rrte"];	// UInt64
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
			// Checks PortId and Index against a fresh server snapshot. Names present as keys in
			// dict are skipped regardless of their bool. Returns true when no mismatch text was
			// produced.
			StringBuilder builder = new StringBuilder();

			// fetch a snapshot of the object from the server, for comparison
			MonitorMax6647List list = GetCollection(scope, "DummyInstance = false AND PortId = " + PortId);
			// The snapshot query has no handler, so a failure appears here as a count of 0.
			if (list.Count != 1)
			{
				err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)",
					list.Count);
				return false;
			}

            if (dict == null)
            {
                // Null means no exclusions, so both fields are compared.
                dict = new Dictionary<string, bool>();
            }

			if (!dict.ContainsKey("PortId") && (this.PortId != list[0].PortId))
			{
				builder.AppendFormat("Expected PortId={0}, got {1}"+Environment.NewLine,
						this.PortId, list[0].PortId);
			}

			// Example: a local Index of 1 against a server Index of 2 appends "Expected Index=1,
			// got 2".
			if (!dict.ContainsKey("Index") && (this.Index != list[0].Index))
			{
				builder.AppendFormat("Expected Index={0}, got {1}"+Environment.NewLine,
						this.Index, list[0].Index);
			}

            err = builder.ToString();
            return (err.Trim().Length == 0);
		}

        /// <summary>
        /// Prints all properties except Active and InstanceName, with any ManagementException
        /// showing as the default value.
        /// </summary>
        public override string ToString()
        {
            StringBuilder ret = new StringBuilder();
            ret.Append("EFX_MonitorMax6647:" + Environment.NewLine);
            ret.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
            ret.AppendFormat("  PortId : {0}{1}", PortId, Environment.NewLine);
            ret.AppendFormat("  Index : {0}{1}", Index, Environment.NewLine);
            ret.AppendFormat("  LastUpdate : {0}{1}", LastUpdate, Environment.NewLine);
            ret.AppendFormat("  Rlts : {0}{1}", Rlts, Environment.NewLine);
            ret.AppendFormat("  Rrte : {0}{1}", Rrte, Environment.NewLine);
            ret.AppendFormat("  TimeNow : {0}{1}", TimeNow, Environment.NewLine);
            return ret.ToString();
        }
    }
}
#pragma warning restore 1591        // Missing XML comments
