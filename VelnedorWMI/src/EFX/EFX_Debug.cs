/// <summary>
/// Velnedor.WMI.EFX namespace
/// </summary>
namespace Velnedor.WMI.EFX
{
    using System;
    using System.Management;
    using System.Text;
    using System.Collections;
    using System.Collections.Generic;
    using System.Security.Permissions;
    
    /// <summary>
    /// A typesafe collection of EFX_Debug values
    /// </summary>
    public class DebugList : List<EFX_Debug>
    {
        public DebugList() : base() {}
        public DebugList(IEnumerable<EFX_Debug> coll) : base(coll) {}
        public DebugList(int capacity) : base(capacity) {}
    }

    /// <summary>
    /// The EFX_Debug parameters structure type.
    /// Properties :
    /// </summary>
	public class EFX_Debug : EFX
	{
        /// <summary>
        /// Wraps a WMI instance using the base class's parameterless setup; every property getter
        /// and method call below reads from or invokes through this wrapped object.
        /// </summary>
        public EFX_Debug(ManagementObject mo) : base()
        {
            SetWmiObject(mo);
        }
        /// <summary>
        /// Works like the other constructor, but also hands the property access handler to the base
        /// class.
        /// </summary>
        public EFX_Debug(ManagementObject mo, EFX.PropertyAccessHandler handler) : base(handler)
        {
            SetWmiObject(mo);
        }
        /// <summary>
        /// Replaces the wrapped instance. A null argument throws ArgumentNullException before
        /// anything is stored, so wmiObj keeps its earlier value.
        /// </summary>
        public void SetWmiObject(ManagementObject mo)
        {
            if (mo == null) 
                throw new ArgumentNullException("mo");
            wmiObj = mo;
        }
        /// <summary>
        /// Queries the EFX_Debug instances in the scope and wraps each one. With a null filter, the
        /// query keeps only instances whose DummyInstance is false. Failures go to exHandler when
        /// one is given, and in every case the list gathered so far is returned, so callers get an
        /// empty or partial list rather than an exception.
        /// </summary>
        public static DebugList GetCollection(ManagementScope scope, string filter, EFX.QueryExceptionHandler exHandler)
        {
            DebugList l = new DebugList();
            try
            {
                if (filter == null)
                {
                    filter = "DummyInstance = false";
                }
                // QueryWMI may return null, and the check below turns that into an empty list.
                ManagementObjectCollection col = EFX.QueryWMI(scope, "EFX_Debug", filter, exHandler);
                if (col != null)
                {
                    foreach (ManagementObject mo in col)
                    {
                        // Each wrapper is built without a property access handler, whatever
                        // handler the caller holds.
                        l.Add(new EFX_Debug(mo));
                    }
                }
                return l;
            }
            catch (Exception ex)
            {
                if (exHandler != null)
                {
                    // Reports the query text, built from the filter after its default was applied,
                    // together with the scope path. Without a handler the error is dropped and
                    // only the list shows it.
                    DoException(exHandler, ex, "SELECT * FROM EFX_Debug WHERE " + filter, "from {0}", scope.Path.Path);
                }
                return l;
            }
        }
        /// <summary>
        /// Overload with no handler, so query errors are swallowed and an empty or partial list
        /// comes back.
        /// </summary>
        public static DebugList GetCollection(ManagementScope scope, string filter)
        {
            return EFX_Debug.GetCollection(scope, filter, null);
        }
        /// <summary>
        /// Runs the same query as GetCollection but fills an untyped ArrayList. There is no try
        /// block and no handler, so exceptions from QueryWMI or from enumeration reach the caller.
        /// </summary>
        public static ArrayList GetArrayList(ManagementScope scope, string filter)
        {
            ArrayList l = new ArrayList();
            if (filter == null)
            {
                filter = "DummyInstance = false";
            }
            ManagementObjectCollection col = EFX.QueryWMI(scope, "EFX_Debug", filter, null);
            if (col != null)
            {
                foreach (ManagementObject mo in col)
                {
                    l.Add(new EFX_Debug(mo));
                }
            }
            return l;
        }
        /// <summary>
        /// CheckInvariants uses this overload; the null filter selects every non-dummy instance.
        /// </summary>
        public static DebugList GetCollection(ManagementScope scope)
        {
            return EFX_Debug.GetCollection(scope, null);
        }
        /// <summary>
        /// Returns a wrapper only when the non-dummy query yields exactly one instance. A null
        /// result, zero or several instances, or a thrown exception all give null, and each is
        /// reported to exHandler when one is given. For example, two matching instances produce the
        /// message "2 records returned".
        /// </summary>
        public static EFX_Debug GetExactlyOne(ManagementScope scope, EFX.QueryExceptionHandler exHandler)
        {
            ManagementObjectCollection col = EFX.QueryWMI(scope, "EFX_Debug", "DummyInstance = false", exHandler);
            try
            {
                if (col == null)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception("No records returned"), "SELECT * FROM EFX_Debug WHERE DummyInstance = false");
                    }
                    return null;
                }
                if (col.Count != 1)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception(string.Format("{0} records returned", col.Count)), "SELECT * FROM EFX_Debug WHERE DummyInstance = false");
                    }
                    return null;
                }
                // The count was already checked to be one, so the loop returns on its first pass;
                // the return after it is reached only if enumeration yields nothing.
                foreach (ManagementObject mo in col)
                {
                    return new EFX_Debug(mo);
                }
                return null;
            }
            catch (Exception ex)
            {
                if (exHandler != null)
                {
                    EFX.DoException(exHandler, ex, "SELECT * FROM EFX_Debug WHERE DummyInstance = false", " from " + scope.Path.Path);
                }
                return null;
            }
        }
		/// <summary>
		/// Runs the same query and checks as GetExactlyOne and returns the single non-dummy
		/// instance or null. It is an instance method but reads no state of this object.
		/// </summary>
		public EFX_Debug GetLatestOne(ManagementScope scope, EFX.QueryExceptionHandler exHandler)
		{
            ManagementObjectCollection col = EFX.QueryWMI(scope, "EFX_Debug", "DummyInstance = false", exHandler);
            try
            {
                if (col == null)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception("No records returned"), "SELECT * FROM EFX_Debug WHERE DummyInstance = false");
                    }
                    return null;
                }
                if (col.Count != 1)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception(string.Format("{0} records returned", col.Count)), "SELECT * FROM EFX_Debug WHERE DummyInstance = false");
                    }
                    return null;
                }
                foreach (ManagementObject mo in col)
                {
                    return new EFX_Debug(mo);
                }
                return null;
            }
            catch (Exception ex)
            {
                if (exHandler != null)
                {
                    EFX.DoException(exHandler, ex, "SELECT * FROM EFX_Debug WHERE DummyInstance = false", " from " + scope.Path.Path);
                }
                return null;
            }
		}
	
		/// <summary>
		/// Reads the Active property of the wrapped instance; a ManagementException during the
		/// read, for example for a property the class does not define, yields false instead.
		/// </summary>
		public bool Active
		{
			get {
				try
                {
					return (bool)wmiObj["Active"];
				} catch (ManagementException) {
					return false;
				}
			}
		}
		/// <summary>
		/// A ManagementException yields an empty string rather than null.
		/// </summary>
		public string InstanceName
		{
			get {
				try
                {
					return (string)wmiObj["InstanceName"];
				} catch (ManagementException) {
					return String.Empty;
				}
			}
		}
		/// <summary>
		/// GetCollection, GetExactlyOne and GetLatestOne all select only instances for which this
		/// reads false.
		/// </summary>
		public bool DummyInstance
		{
			get {
				try
                {
					return (bool)wmiObj["DummyInstance"];
				} catch (ManagementException) {
					return false;
				}
			}
		}
		/// <summary>
		/// Fetches the input parameter object for the WMI method of this name, sets BarOffset,
		/// invokes the method synchronously on the wrapped instance and copies out the returned
		/// completion code. Exceptions from the invocation are not caught here.
		/// </summary>
		public void EFX_Debug_ReadFromBarToCache(UInt32 BarOffset, out UInt32 CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_Debug_ReadFromBarToCache");
			inParams["BarOffset"] = BarOffset; 
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Debug_ReadFromBarToCache", inParams, null);
			CompletionCode = (UInt32)outParams["CompletionCode"];
		}
		/// <summary>
		/// Same steps as the read method, for the opposite direction. The provider decides what
		/// each CompletionCode value means.
		/// </summary>
		public void EFX_Debug_WriteFromCacheToBar(UInt32 BarOffset, out UInt32 CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_Debug_WriteFromCacheToBar");
			inParams["BarOffset"] = BarOffset; 
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Debug_WriteFromCacheToBar", inParams, null);
			CompletionCode = (UInt32)outParams["CompletionCode"];
		}
		/// <summary>
		/// Sets one byte at CacheByteOffset. The four SetCache methods differ only in the method
		/// name, the name of the offset parameter and the width of Data.
		/// </summary>
		public void EFX_Debug_SetCacheByte(UInt32 CacheByteOffset, Byte Data, out UInt32 CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_Debug_SetCacheByte");
			inParams["CacheByteOffset"] = CacheByteOffset; 
			inParams["Data"] = Data; 
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Debug_SetCacheByte", inParams, null);
			CompletionCode = (UInt32)outParams["CompletionCode"];
		}
		/// <summary>
		/// Data is passed as UInt16 under the word-offset parameter.
		/// </summary>
		public void EFX_Debug_SetCacheWord(UInt32 CacheWordOffset, UInt16 Data, out UInt32 CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_Debug_SetCacheWord");
			inParams["CacheWordOffset"] = CacheWordOffset; 
			inParams["Data"] = Data; 
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Debug_SetCacheWord", inParams, null);
			CompletionCode = (UInt32)outParams["CompletionCode"];
		}
		/// <summary>
		/// Data is passed as UInt32 under the double-word-offset parameter.
		/// </summary>
		public void EFX_Debug_SetCacheDWord(UInt32 CacheDWordOffset, UInt32 Data, out UInt32 CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_Debug_SetCacheDWord");
			inParams["CacheDWordOffset"] = CacheDWordOffset; 
			inParams["Data"] = Data; 
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Debug_SetCacheDWord", inParams, null);
			CompletionCode = (UInt32)outParams["CompletionCode"];
		}
		/// <summary>
		/// Data is passed as UInt64 under the quad-word-offset parameter.
		/// </summary>
		public void EFX_Debug_SetCacheQWord(UInt32 CacheQWordOffset, UInt64 Data, out UInt32 CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_Debug_SetCacheQWord");
			inParams["CacheQWordOffset"] = CacheQWordOffset; 
			inParams["Data"] = Data; 
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Debug_SetCacheQWord", inParams, null);
			CompletionCode = (UInt32)outParams["CompletionCode"];
		}
		/// <summary>
		/// Falls back to 0 on a ManagementException. CheckInvariants compares this value against a
		/// fresh snapshot.
		/// </summary>
		public UInt64 PortId
		{
			get {
				try
                {
					return (UInt64)wmiObj["PortId"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}
		/// <summary>
		/// Each CachedData getter returns the array stored in the WMI property, or an empty array
		/// of the same element type when the read raises a ManagementException.
		/// </summary>
		public Byte[] CachedData8
		{
			get {
				try
                {
					return (Byte[])wmiObj["CachedData8"];
				} catch (ManagementException) {
					return new Byte[0];
				}
			}
		}
		public UInt16[] CachedData16
		{
			get {
				try
                {
					return (UInt16[])wmiObj["CachedData16"];
				} catch (ManagementException) {
					return new UInt16[0];
				}
			}
		}
		public UInt32[] CachedData32
		{
			get {
				try
                {
					return (UInt32[])wmiObj["CachedData32"];
				} catch (ManagementException) {
					return new UInt32[0];
				}
			}
		}
		public UInt64[] CachedData64
		{
			get {
				try
                {
					return (UInt64[])wmiObj["CachedData64"];
				} catch (ManagementException) {
					return new UInt64[0];
				}
			}
		}
            /// <summary>
            /// Check invariants for the EFX_Debug
            /// class to determine if it matches the model - only properties, 
            /// derived from a write of a property or InvokeMethod return value 
            /// (passed in in the dictionary)
            /// will be checked.
            /// </summary>
            /// <param name='dict'>Dictionary (as strings) of the property and method 
            /// values which are expected to change (set or returned), 
            /// indexed by property name - example with
            /// three key names - {"PropertyName1", "PropertyName2", "PropertyName3"}.
            /// Where there is an associated value, it will not be checked.
            /// </param>
            /// <param name='scope'>A WMI ManagementScope object - 
            /// used to retrieve an actual snapshot of the object for comparison.
            /// </param>
            /// <param name='err'>Error message returned as output parameter</param>
            /// <returns>
            /// True, if all specified invariants match. False, if any fail. Use the 
            /// ToString method to display the invariants.
            /// </returns>
            public bool CheckInvariants(ManagementScope scope, Dictionary<string, bool> dict, out string err)
            {
                StringBuilder sb = new StringBuilder();

                // Takes a new snapshot through GetCollection with the default non-dummy filter.
                // Anything but exactly one instance fails at once, with the count given in err.
                DebugList l = GetCollection(scope);
                
                // Filtering by DummyInstance,
                // which in this case we expect always to be false, means
                // we expect there to be just a single object
                if (l.Count != 1)
                {
                    err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", l.Count);
                    return false;
                }

                // Create an empty dictionary
                if (dict == null)
                {
                    // A null dict means no property is excluded, so every check below runs.
                    dict = new Dictionary<string, bool>();
                }

                // Keys in dict name the properties that are expected to change, and those are
                // skipped; the bool stored with a key is never read. PortId is the only property
                // compared.
                if (!dict.ContainsKey("PortId")) 
                {
                    // If this object holds PortId 3 and the snapshot holds 5, err receives
                    // "Expected PortId=3, got 5" plus a newline, and the method returns false.
                    if (this.PortId != l[0].PortId) 
                        sb.AppendFormat("Expected PortId={0}, got {1}" + Environment.NewLine, this.PortId, l[0].PortId);
                }
                

                err = sb.ToString();
                // Returns true exactly when no mismatch line was added, because text made only of
                // whitespace trims to empty.
                return (err.Trim().Length == 0);
            }
		/// <summary>
		/// Lists DummyInstance, PortId and the four cached-data properties, one per line with a
		/// two-space indent. Active and InstanceName are left out.
		/// </summary>
		public override string ToString()
		{
			StringBuilder ret = new StringBuilder();
			ret.Append("EFX_Debug:" + Environment.NewLine);
			ret.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
			ret.AppendFormat("  PortId : {0}{1}", PortId, Environment.NewLine);
			// The arrays are formatted through {0}, which uses the array's own ToString, so these
			// lines show the array type name rather than its elements.
			ret.AppendFormat("  CachedData8 : {0}{1}", CachedData8, Environment.NewLine);
			ret.AppendFormat("  CachedData16 : {0}{1}", CachedData16, Environment.NewLine);
			ret.AppendFormat("  CachedData32 : {0}{1}", CachedData32, Environment.NewLine);
			ret.AppendFormat("  CachedData64 : {0}{1}", CachedData64, Environment.NewLine);
			return ret.ToString();
		}

    }
}
