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
    /// A typesafe collection of EFX_DiagnosticConfigurationParams values
    /// </summary>
    public class DiagnosticConfigurationParamsList : List<EFX_DiagnosticConfigurationParams>
    {
        public DiagnosticConfigurationParamsList() : base() {}
        public DiagnosticConfigurationParamsList(IEnumerable<EFX_DiagnosticConfigurationParams> coll) : base(coll) {}
        public DiagnosticConfigurationParamsList(int capacity) : base(capacity) {}
    }

    /// <summary>
    /// The EFX_DiagnosticConfigurationParams parameters structure type.
    /// Properties :
    /// </summary>
	public class EFX_DiagnosticConfigurationParams : EFX
	{
        /// <summary>
        /// Wraps a WMI instance with the base class's parameterless setup; every getter and method
        /// below goes through it.
        /// </summary>
        public EFX_DiagnosticConfigurationParams(ManagementObject mo) : base()
        {
            SetWmiObject(mo);
        }
        /// <summary>
        /// Also hands the property access handler to the base class.
        /// </summary>
        public EFX_DiagnosticConfigurationParams(ManagementObject mo, EFX.PropertyAccessHandler handler) : base(handler)
        {
            SetWmiObject(mo);
        }
        /// <summary>
        /// A null argument throws ArgumentNullException before wmiObj changes.
        /// </summary>
        public void SetWmiObject(ManagementObject mo)
        {
            if (mo == null) 
                throw new ArgumentNullException("mo");
            wmiObj = mo;
        }
        /// <summary>
        /// Queries the EFX_DiagnosticConfigurationParams instances and wraps each one. A null
        /// filter keeps only non-dummy instances. Errors go to exHandler when one is given, and the
        /// list gathered so far is returned either way.
        /// </summary>
        public static DiagnosticConfigurationParamsList GetCollection(ManagementScope scope, string filter, EFX.QueryExceptionHandler exHandler)
        {
            DiagnosticConfigurationParamsList l = new DiagnosticConfigurationParamsList();
            try
            {
                if (filter == null)
                {
                    filter = "DummyInstance = false";
                }
                ManagementObjectCollection col = EFX.QueryWMI(scope, "EFX_DiagnosticConfigurationParams", filter, exHandler);
                if (col != null)
                {
                    foreach (ManagementObject mo in col)
                    {
                        l.Add(new EFX_DiagnosticConfigurationParams(mo));
                    }
                }
                return l;
            }
            catch (Exception ex)
            {
                if (exHandler != null)
                {
                    // Reports the query text with the filter as it was used, plus the scope path.
                    DoException(exHandler, ex, "SELECT * FROM EFX_DiagnosticConfigurationParams WHERE " + filter, "from {0}", scope.Path.Path);
                }
                return l;
            }
        }
        /// <summary>
        /// With no handler, query errors leave an empty or partial list.
        /// </summary>
        public static DiagnosticConfigurationParamsList GetCollection(ManagementScope scope, string filter)
        {
            return EFX_DiagnosticConfigurationParams.GetCollection(scope, filter, null);
        }
        /// <summary>
        /// Builds an untyped ArrayList with no try block, so query and enumeration exceptions
        /// propagate to the caller.
        /// </summary>
        public static ArrayList GetArrayList(ManagementScope scope, string filter)
        {
            ArrayList l = new ArrayList();
            if (filter == null)
            {
                filter = "DummyInstance = false";
            }
            ManagementObjectCollection col = EFX.QueryWMI(scope, "EFX_DiagnosticConfigurationParams", filter, null);
            if (col != null)
            {
                foreach (ManagementObject mo in col)
                {
                    l.Add(new EFX_DiagnosticConfigurationParams(mo));
                }
            }
            return l;
        }
        public static DiagnosticConfigurationParamsList GetCollection(ManagementScope scope)
        {
            return EFX_DiagnosticConfigurationParams.GetCollection(scope, null);
        }
        /// <summary>
        /// Appends the decimal Id to the non-dummy filter; Id 7 gives "DummyInstance = false AND Id
        /// = 7". The result is null unless exactly one instance matches, and the handler, if
        /// present, is told why.
        /// </summary>
        public static EFX_DiagnosticConfigurationParams GetExactlyOne(ManagementScope scope, UInt64 Id, EFX.QueryExceptionHandler exHandler)
        {
            ManagementObjectCollection col = EFX.QueryWMI(scope, "EFX_DiagnosticConfigurationParams", "DummyInstance = false AND Id = " + Id.ToString(), exHandler);
            try
            {
                if (col == null)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception("No records returned"), "SELECT * FROM EFX_DiagnosticConfigurationParams WHERE DummyInstance = false AND Id = " + Id.ToString());
                    }
                    return null;
                }
                if (col.Count != 1)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception(string.Format("{0} records returned", col.Count)), "SELECT * FROM EFX_DiagnosticConfigurationParams WHERE DummyInstance = false AND Id = " + Id.ToString());
                    }
                    return null;
                }
                // After the count check, the first pass of the loop returns the only instance.
                foreach (ManagementObject mo in col)
                {
                    return new EFX_DiagnosticConfigurationParams(mo);
                }
                return null;
            }
            catch (Exception ex)
            {
                if (exHandler != null)
                {
                    EFX.DoException(exHandler, ex, "SELECT * FROM EFX_DiagnosticConfigurationParams WHERE DummyInstance = false AND Id = " + Id.ToString(), " from " + scope.Path.Path);
                }
                return null;
            }
        }
		/// <summary>
		/// Builds its filter from this object's own Id property, so it re-queries the instance
		/// matching this wrapper. If reading Id fails, Id reads 0 and the filter becomes "Id = 0".
		/// </summary>
		public EFX_DiagnosticConfigurationParams GetLatestOne(ManagementScope scope, EFX.QueryExceptionHandler exHandler)
		{
            ManagementObjectCollection col = EFX.QueryWMI(scope, "EFX_DiagnosticConfigurationParams", "DummyInstance = false AND Id = " + Id.ToString(), exHandler);
            try
            {
                if (col == null)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception("No records returned"), "SELECT * FROM EFX_DiagnosticConfigurationParams WHERE DummyInstance = false AND Id = " + Id.ToString());
                    }
                    return null;
                }
                if (col.Count != 1)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception(string.Format("{0} records returned", col.Count)), "SELECT * FROM EFX_DiagnosticConfigurationParams WHERE DummyInstance = false AND Id = " + Id.ToString());
                    }
                    return null;
                }
                foreach (ManagementObject mo in col)
                {
                    return new EFX_DiagnosticConfigurationParams(mo);
                }
                return null;
            }
            catch (Exception ex)
            {
                if (exHandler != null)
                {
                    EFX.DoException(exHandler, ex, "SELECT * FROM EFX_DiagnosticConfigurationParams WHERE DummyInstance = false AND Id = " + Id.ToString(), " from " + scope.Path.Path);
                }
                return null;
            }
		}
	
		/// <summary>
		/// A ManagementException while reading yields false.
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
		/// A ManagementException yields an empty string.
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
		/// The query methods select instances for which this reads false.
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
		/// Falls back to 0 on a ManagementException. CheckInvariants compares it against the
		/// snapshot.
		/// </summary>
		public UInt32 Iterations
		{
			get {
				try
                {
					return (UInt32)wmiObj["Iterations"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}
		/// <summary>
		/// Falls back to 0 on a ManagementException. GetLatestOne and CheckInvariants put this
		/// value into their query filters.
		/// </summary>
		public UInt64 Id
		{
			get {
				try
                {
					return (UInt64)wmiObj["Id"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}
		/// <summary>
		/// Invokes the provider method with its input parameter named "iterations" in lower case,
		/// as the WMI method defines it, and copies out the completion code. Invocation exceptions
		/// are not caught here.
		/// </summary>
		public void EFX_ConfigurationParams_SetIterations(UInt32 iterations, out UInt32 CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_ConfigurationParams_SetIterations");
			inParams["iterations"] = iterations; 
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_ConfigurationParams_SetIterations", inParams, null);
			CompletionCode = (UInt32)outParams["CompletionCode"];
		}
            /// <summary>
            /// Check invariants for the EFX_DiagnosticConfigurationParams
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

                // Fetches the snapshot by this object's Id. A count other than one fails at once,
                // with the count in err.
                DiagnosticConfigurationParamsList l = GetCollection(scope, "DummyInstance = false AND Id = " + Id.ToString());
                
                // Filtering by DummyInstance and Id
                // means we expect there to be just a single object
                if (l.Count != 1)
                {
                    err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", l.Count);
                    return false;
                }

                // Create an empty dictionary
                if (dict == null)
                {
                    // A null dict excludes nothing, so both checks run.
                    dict = new Dictionary<string, bool>();
                }

                // Properties named as keys in dict are skipped, whatever bool is stored with them.
                // If this object holds Iterations 10 and the snapshot holds 12, err receives
                // "Expected Iterations=10, got 12".
                if (!dict.ContainsKey("Iterations")) 
                {
                    if (this.Iterations != l[0].Iterations) 
                        sb.AppendFormat("Expected Iterations={0}, got {1}" + Environment.NewLine, this.Iterations, l[0].Iterations);
                }
                // The snapshot was selected by this Id, so a mismatch here can appear only if the
                // provider returned a different Id.
                if (!dict.ContainsKey("Id")) 
                {
                    if (this.Id != l[0].Id) 
                        sb.AppendFormat("Expected Id={0}, got {1}" + Environment.NewLine, this.Id, l[0].Id);
                }
                

                err = sb.ToString();
                // Returns true exactly when no mismatch line was written.
                return (err.Trim().Length == 0);
            }
		/// <summary>
		/// Lists DummyInstance, Iterations and Id, one per line; Active and InstanceName are left
		/// out.
		/// </summary>
		public override string ToString()
		{
			StringBuilder ret = new StringBuilder();
			ret.Append("EFX_DiagnosticConfigurationParams:" + Environment.NewLine);
			ret.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
			ret.AppendFormat("  Iterations : {0}{1}", Iterations, Environment.NewLine);
			ret.AppendFormat("  Id : {0}{1}", Id, Environment.NewLine);
			return ret.ToString();
		}

    }

    /// <summary>
    /// A typed list of EFX_DiagnosticJob values, with the same three constructors as the other list
    /// types: empty, copied from a sequence, or pre-sized.
    /// </summary>
    public class DiagnosticJobList : List<EFX_DiagnosticJob>
    {
        public DiagnosticJobList() : base() { }
        public DiagnosticJobList(IEnumerable<EFX_DiagnosticJob> coll) : base(coll) { }
        public DiagnosticJobList(int capacity) : base(capacity) { }
    }

}
