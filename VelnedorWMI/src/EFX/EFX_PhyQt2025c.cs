/*
 * Declares PhyQt2025cList and EFX_PhyQt2025c, a wrapper over one WMI EFX_PhyQt2025c instance whose
 * getter-only properties read named values from the stored ManagementObject. A ManagementException
 * becomes the type's default. The static accessors build a WQL filter, with "DummyInstance =
 * false" when none is given, pass it to QueryWMI and wrap each result, returning typed lists of
 * them. The single-object lookups and CheckInvariants select by PortId. Failures go to an optional
 * QueryExceptionHandler, directly for count mismatches and through DoException for thrown
 * exceptions, and the callers get an empty list or null. ToString lists the counters, including
 * the PCS firmware fields.
 */
using System;
using System.Text;
using System.Management;
using System.Collections;
using System.Collections.Generic;

namespace Velnedor.WMI
{
	namespace EFX
	{
		/// <summary>
		/// A typed List&lt;EFX_PhyQt2025c&gt; returned by GetCollection. Its three constructors
		/// forward to List&lt;T&gt;'s empty, copy and capacity constructors and add no behaviour.
		/// </summary>
		public class PhyQt2025cList : List<EFX_PhyQt2025c>
		{
			public PhyQt2025cList() : base() {}
			public PhyQt2025cList(IEnumerable<EFX_PhyQt2025c> coll) : base(coll) {}
			public PhyQt2025cList(int capacity) : base(capacity) {}
		}
		
		public class EFX_PhyQt2025c : EFX
		{
			#region Constructors

			/// <summary>
			/// Uses the base parameterless constructor; a null mo makes SetWmiObject throw, so
			/// construction never finishes around null.
			/// </summary>
			public EFX_PhyQt2025c(ManagementObject mo)
			{
				SetWmiObject(mo);
			}

			/// <summary>
			/// The handler goes to the base constructor, which runs before the ManagementObject is
			/// stored.
			/// </summary>
			public EFX_PhyQt2025c(ManagementObject mo, PropertyAccessHandler handler) : base(handler)
			{
				SetWmiObject (mo);
			}

			/// <summary>
			/// Can be called again to point this wrapper at a different ManagementObject, and later
			/// property reads then use the new one. Null throws ArgumentNullException and keeps the
			/// old object.
			/// </summary>
			public void SetWmiObject(ManagementObject mo)
			{
				if (mo == null) {
					throw new ArgumentNullException ("mo");
				} else {
					wmiObj = mo;
				}
			}

			#endregion

			#region Static methods

			//
			// Collection style accessor.
			//
			public static PhyQt2025cList GetCollection (ManagementScope scope, string filter, 
				QueryExceptionHandler exHandler)
			{
				// Built outside the try block, so objects wrapped before a failure are still
				// returned. The list keeps the order in which WMI enumerated the results.
				PhyQt2025cList result = new PhyQt2025cList ();

				try 
				{
					// The default applies only to null. A non-null filter replaces it entirely, so
					// dummy instances are excluded only if the caller says so.
					if (filter == null) {
						filter = "DummyInstance = false";
					}

					// When QueryWMI returns null, the loop is skipped and the result is an empty
					// list.
					ManagementObjectCollection queryResult = QueryWMI (scope, "EFX_PhyQt2025c", filter, exHandler);
					if (queryResult != null) {
						foreach (ManagementObject queryObj in queryResult) {
							result.Add (new EFX_PhyQt2025c (queryObj));
						}
					}
				} 
				catch (Exception ex) 
				{
					// With no handler the exception is silently dropped. Otherwise DoException
					// gets the complete query text, built from the defaulted filter, and the
					// scope's path.
					if (exHandler != null) {
						DoException (exHandler, 
						             ex,
						             "SELECT * FROM EFX_PhyQt2025c WHERE " + filter,
						             "from {0}", 
						             scope.Path.Path);
					}
				}
				return result;
			}

			//
			// Collection style accessor.
			//
			public static PhyQt2025cList GetCollection(ManagementScope scope, string filter)
			{
				// No handler is passed, so errors caught inside the full overload are lost and the
				// caller sees only the (possibly empty) list.
				return GetCollection (scope, filter, null);		
			}

			//
			// Collection style accessor, returns an array list rather than a 
			// specialised collection
			//
			public static ArrayList GetArrayList(ManagementScope scope, string filter)
			{
				// Has no error handling of its own, so exceptions from the query or its
				// enumeration propagate. The items come back as object and need casting to
				// EFX_PhyQt2025c.
				ArrayList result = new ArrayList ();

				if (filter == null) {
					filter = "DummyInstance = false";
				}

				ManagementObjectCollection queryResult = QueryWMI (scope, "EFX_PhyQt2025c", filter, null);
				if (queryResult != null) {
					foreach (ManagementObject queryObj in queryResult) {
						result.Add (new EFX_PhyQt2025c (queryObj));
					}
				}
				return result;
			}

			// 
			// Collection style accessor
			//
			public static PhyQt2025cList GetCollection(ManagementScope scope)
			{
				// Returns every non-dummy instance in the scope and discards errors.
				return GetCollection (scope, null);
			}

			//
			// Singleton accessor
			//
			public static EFX_PhyQt2025c GetExactlyOne (ManagementScope scope,
				UInt64 PortId, QueryExceptionHandler exHandler)
			{	
				// PortId is written in decimal; a PortId of 12 yields "DummyInstance = false AND
				// PortId = 12".
				string filter = "DummyInstance = false AND PortId = " + PortId.ToString();
				// Runs before the try block, so an exception thrown by QueryWMI escapes this
				// method instead of reaching the catch below.
				ManagementObjectCollection queryResult = QueryWMI (scope, "EFX_PhyQt2025c", filter, exHandler);

				try 
				{
					if (queryResult == null) {
						if (exHandler != null) {
							exHandler (new System.Exception ("No records returned"),
								"SELECT * FROM EFX_PhyQt2025c WHERE DummyInstance = false AND PortId = " + PortId.ToString());
						}
						return null;
					}

					// Exactly one match is required. Zero matches report "0 records returned" and
					// three report "3 records returned" to the handler, and both return null, as
					// does any caught exception.
					if (queryResult.Count != 1) {
						if (exHandler != null) {
							exHandler (new System.Exception (String.Format("{0} records returned", queryResult.Count)),
								"SELECT * FROM EFX_PhyQt2025c WHERE DummyInstance = false AND PortId = " + PortId.ToString());
						}
						return null;
					}

					// After the count check there is a single object, so this loop returns a
					// wrapper for it on its first pass.
					foreach (ManagementObject queryObj in queryResult) {
						return new EFX_PhyQt2025c (queryObj);
					}
				} 
				catch (Exception ex) 
				{
					if (exHandler != null) {
						DoException (exHandler, 
						             ex, 
						             "SELECT * FROM EFX_PhyQt2025c WHERE " + filter, 
						             " from " + scope.Path.Path);
					}
				}
				return null;
			}

			//
			// Get the most recent object version or null if no objects exist
			//
			public EFX_PhyQt2025c GetLatestOne (ManagementScope scope, 
				QueryExceptionHandler exHandler)
			{	
				// The PortId here is this instance's property, read from the stored object at call
				// time; a ManagementException during that read makes the filter match PortId 0.
				// Otherwise it behaves like GetExactlyOne and returns a new wrapper, not this one.
				string filter = "DummyInstance = false AND PortId = " + PortId.ToString();
				ManagementObjectCollection queryResult = QueryWMI (scope, "EFX_PhyQt2025c", filter, exHandler);

				try 
				{
					if (queryResult == null) {
						if (exHandler != null) {
							exHandler (new System.Exception ("No records returned"),
								"SELECT * FROM EFX_PhyQt2025c WHERE DummyInstance = false AND PortId = " + PortId.ToString());
						}
						return null;
					}

					if (queryResult.Count != 1) {
						if (exHandler != null) {
							exHandler (new System.Exception (String.Format("{0} records returned", queryResult.Count)),
								"SELECT * FROM EFX_PhyQt2025c WHERE DummyInstance = false AND PortId = " + PortId.ToString());
						}
						return null;
					}

					foreach (ManagementObject queryObj in queryResult) {
						return new EFX_PhyQt2025c (queryObj);
					}
				} 
				catch (Exception ex) 
				{
					if (exHandler != null) {
						DoException (exHandler, 
						             ex, 
						             "SELECT * FROM EFX_PhyQt2025c WHERE " + filter, 
						             " from " + scope.Path.Path);
					}
				}
				return null;
			}

			#endregion

			#region Properties

			//
			// Active - from CIM_ManagedElement.
			//
			public Boolean Active
			{
				// All getters share this shape. Each access queries the stored object again, and
				// nothing is cached. A ManagementException, for instance for a property the object
				// lacks, yields false or 0. Any other exception, such as an InvalidCastException
				// from a type mismatch, propagates.
				get
				{
				    try 
					{ 
						return (Boolean) wmiObj["Active"];
					} 
					catch (ManagementException) { return default(Boolean); }
				}
			}

			//
			// InstanceName - from EFX.
			//
			public string InstanceName
			{
				// A ManagementException gives string.Empty rather than null, while a stored null
				// value is returned as null.
				get
				{
				    try 
					{ 
						return (string) wmiObj["InstanceName"];
					} 
					catch (ManagementException) { return string.Empty; }
				}
			}

			//
			// DummyInstance
			//
			public Boolean DummyInstance
			{
				get
				{
				    try 
					{ 
						return (Boolean) wmiObj["DummyInstance"];
					} 
					catch (ManagementException) { return default(Boolean); }
				}
			}

			//
			// PortId
			//
			public System.UInt64 PortId
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PortId"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// Index
			//
			public System.UInt32 Index
			{
				// Index is cast to UInt32, unlike the other numeric properties, which are all
				// UInt64. Unboxing fails unless the boxed value is exactly that type.
				get
				{
				    try 
					{ 
						return (System.UInt32) wmiObj["Index"];
					} 
					catch (ManagementException) { return default(System.UInt32); }
				}
			}

			//
			// LastUpdate
			//
			public System.UInt64 LastUpdate
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["LastUpdate"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// Oui
			//
			public System.UInt64 Oui
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["Oui"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PmaPmdLinkUp
			//
			public System.UInt64 PmaPmdLinkUp
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PmaPmdLinkUp"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PmaPmdRxFault
			//
			public System.UInt64 PmaPmdRxFault
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PmaPmdRxFault"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PmaPmdTxFault
			//
			public System.UInt64 PmaPmdTxFault
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PmaPmdTxFault"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PcsLinkUp
			//
			public System.UInt64 PcsLinkUp
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PcsLinkUp"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PcsRxFault
			//
			public System.UInt64 PcsRxFault
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PcsRxFault"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PcsTxFault
			//
			public System.UInt64 PcsTxFault
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PcsTxFault"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PcsBer
			//
			public System.UInt64 PcsBer
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PcsBer"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PcsBlockErrors
			//
			public System.UInt64 PcsBlockErrors
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PcsBlockErrors"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PcsFwVersion0
			//
			public System.UInt64 PcsFwVersion0
			{
				// Each of the PCS firmware fields below is fetched by its own indexer lookup, so
				// one missing field reads as 0 without affecting the others.
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PcsFwVersion0"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PcsFwVersion1
			//
			public System.UInt64 PcsFwVersion1
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PcsFwVersion1"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PcsFwVersion2
			//
			public System.UInt64 PcsFwVersion2
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PcsFwVersion2"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PcsFwVersion3
			//
			public System.UInt64 PcsFwVersion3
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PcsFwVersion3"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PcsFwBuildYy
			//
			public System.UInt64 PcsFwBuildYy
			{
				// Returned as the raw UInt64 held by WMI; no conversion or range check is applied
				// here.
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PcsFwBuildYy"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PcsFwBuildMm
			//
			public System.UInt64 PcsFwBuildMm
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PcsFwBuildMm"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PcsFwBuildDd
			//
			public System.UInt64 PcsFwBuildDd
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PcsFwBuildDd"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PcsOpMode
			//
			public System.UInt64 PcsOpMode
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PcsOpMode"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PhyXsLinkUp
			//
			public System.UInt64 PhyXsLinkUp
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PhyXsLinkUp"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PhyXsRxFault
			//
			public System.UInt64 PhyXsRxFault
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PhyXsRxFault"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PhyXsTxFault
			//
			public System.UInt64 PhyXsTxFault
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PhyXsTxFault"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PhyXsAlign
			//
			public System.UInt64 PhyXsAlign
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PhyXsAlign"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PhyXsSyncA
			//
			public System.UInt64 PhyXsSyncA
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PhyXsSyncA"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PhyXsSyncB
			//
			public System.UInt64 PhyXsSyncB
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PhyXsSyncB"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PhyXsSyncC
			//
			public System.UInt64 PhyXsSyncC
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PhyXsSyncC"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// PhyXsSyncD
			//
			public System.UInt64 PhyXsSyncD
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["PhyXsSyncD"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			//
			// TimeNow
			//
			public System.UInt64 TimeNow
			{
				get
				{
				    try 
					{ 
						return (System.UInt64) wmiObj["TimeNow"];
					} 
					catch (ManagementException) { return default(System.UInt64); }
				}
			}

			#endregion

			#region Methods

			//
			// Checks invariants about our properties. Returns true if all is OK, false
			// otherwise. A string containing information about why the check failed is
			// written into the err out parameter if required.
			//
			public Boolean CheckInvariants(ManagementScope scope,
			                               Dictionary<string, Boolean> dict,
			                               out string err)
			{
			    // The fresh snapshot is fetched through the handler-less GetCollection, so a
			    // failed query appears only as a count of 0 in the message below.
			    StringBuilder sb = new StringBuilder ();
				PhyQt2025cList queryResult = GetCollection (scope, "DummyInstance = false AND PortId = " + PortId.ToString());
				
				// Sanity check
				if (queryResult.Count != 1) {
					// Without exactly one match there is nothing to compare against, so the method
					// returns false with the count in err.
					err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)",
						queryResult.Count);
					return false;
				}
				
				// Deal with the case where dict is null
				if (dict == null) {
					// A null dict is treated as empty, so both checks run. Reassigning the
					// parameter does not affect the caller.
					dict = new Dictionary<string,bool>();
				}
				
				// Check the property values match
				
				if (!dict.ContainsKey("PortId") && PortId != queryResult[0].PortId) {
					// Skipped whenever dict contains the key "PortId", whatever Boolean it maps
					// to.
					sb.AppendFormat ("Expected PortId={0}, got {1}" + Environment.NewLine, PortId, queryResult[0].PortId);
				}
				if (!dict.ContainsKey("Index") && Index != queryResult[0].Index) {
					// If this object reports Index 7 and the snapshot reports 9, err gains the
					// line "Expected Index=7, got 9".
					sb.AppendFormat ("Expected Index={0}, got {1}" + Environment.NewLine, Index, queryResult[0].Index);
				}
				err = sb.ToString ();
				// Returns true only when no mismatch line was written, in which case err is empty.
				return err.Trim().Length == 0;
			}


			//
			// Pretty print
			//
			public override string ToString()
			{
				// Reads every listed property from WMI again at print time, so a missing value
				// prints as 0 or False. Active and InstanceName are not printed.
				StringBuilder sb = new StringBuilder();
				sb.Append("EFX_PhyQt2025c:" + Environment.NewLine);
				sb.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
				sb.AppendFormat("  PortId : {0}{1}", PortId, Environment.NewLine);
				sb.AppendFormat("  Index : {0}{1}", Index, Environment.NewLine);
				sb.AppendFormat("  LastUpdate : {0}{1}", LastUpdate, Environment.NewLine);
				sb.AppendFormat("  Oui : {0}{1}", Oui, Environment.NewLine);
				sb.AppendFormat("  PmaPmdLinkUp : {0}{1}", PmaPmdLinkUp, Environment.NewLine);
				sb.AppendFormat("  PmaPmdRxFault : {0}{1}", PmaPmdRxFault, Environment.NewLine);
				sb.AppendFormat("  PmaPmdTxFault : {0}{1}", PmaPmdTxFault, Environment.NewLine);
				sb.AppendFormat("  PcsLinkUp : {0}{1}", PcsLinkUp, Environment.NewLine);
				sb.AppendFormat("  PcsRxFault : {0}{1}", PcsRxFault, Environment.NewLine);
				sb.AppendFormat("  PcsTxFault : {0}{1}", PcsTxFault, Environment.NewLine);
				sb.AppendFormat("  PcsBer : {0}{1}", PcsBer, Environment.NewLine);
				sb.AppendFormat("  PcsBlockErrors : {0}{1}", PcsBlockErrors, Environment.NewLine);
				sb.AppendFormat("  PcsFwVersion0 : {0}{1}", PcsFwVersion0, Environment.NewLine);
				sb.AppendFormat("  PcsFwVersion1 : {0}{1}", PcsFwVersion1, Environment.NewLine);
				sb.AppendFormat("  PcsFwVersion2 : {0}{1}", PcsFwVersion2, Environment.NewLine);
				sb.AppendFormat("  PcsFwVersion3 : {0}{1}", PcsFwVersion3, Environment.NewLine);
				sb.AppendFormat("  PcsFwBuildYy : {0}{1}", PcsFwBuildYy, Environment.NewLine);
				sb.AppendFormat("  PcsFwBuildMm : {0}{1}", PcsFwBuildMm, Environment.NewLine);
				sb.AppendFormat("  PcsFwBuildDd : {0}{1}", PcsFwBuildDd, Environment.NewLine);
				sb.AppendFormat("  PcsOpMode : {0}{1}", PcsOpMode, Environment.NewLine);
				sb.AppendFormat("  PhyXsLinkUp : {0}{1}", PhyXsLinkUp, Environment.NewLine);
				sb.AppendFormat("  PhyXsRxFault : {0}{1}", PhyXsRxFault, Environment.NewLine);
				sb.AppendFormat("  PhyXsTxFault : {0}{1}", PhyXsTxFault, Environment.NewLine);
				sb.AppendFormat("  PhyXsAlign : {0}{1}", PhyXsAlign, Environment.NewLine);
				sb.AppendFormat("  PhyXsSyncA : {0}{1}", PhyXsSyncA, Environment.NewLine);
				sb.AppendFormat("  PhyXsSyncB : {0}{1}", PhyXsSyncB, Environment.NewLine);
				sb.AppendFormat("  PhyXsSyncC : {0}{1}", PhyXsSyncC, Environment.NewLine);
				sb.AppendFormat("  PhyXsSyncD : {0}{1}", PhyXsSyncD, Environment.NewLine);
				sb.AppendFormat("  TimeNow : {0}{1}", TimeNow, Environment.NewLine);
				return sb.ToString();
			}

			#endregion

		}
	}
}
