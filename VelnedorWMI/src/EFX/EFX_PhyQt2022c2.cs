/*
 * Wraps one WMI EFX_PhyQt2022c2 instance in an object with getter-only properties, each reading a
 * named value from the stored ManagementObject and turning a ManagementException into the type's
 * default. The static accessors build a WQL filter, which defaults to "DummyInstance = false", run
 * it through QueryWMI and wrap each returned ManagementObject in a new instance. The singleton
 * lookup, the instance lookup and the re-query in CheckInvariants all select by PortId. The
 * handler-aware accessors route failures to an optional QueryExceptionHandler: count mismatches go
 * to it directly and thrown exceptions go through DoException. They then return an empty list or
 * null instead of throwing. ToString dumps the counters.
 */
using System;
using System.Collections;
using System.Text;
using System.Management;
using System.Collections.Generic;

namespace Velnedor.WMI
{
	namespace EFX
	{
		public class EFX_PhyQt2022c2 : EFX
		{
			#region Constructors

			/// <summary>
			/// Relies on the base class's parameterless constructor. Neither constructor completes
			/// when mo is null, because SetWmiObject throws ArgumentNullException first.
			/// </summary>
			public EFX_PhyQt2022c2(ManagementObject mo)
			{
				SetWmiObject(mo);
			}

			/// <summary>
			/// Forwards handler to the base constructor, which runs before the WMI object is
			/// stored.
			/// </summary>
			public EFX_PhyQt2022c2(ManagementObject mo, PropertyAccessHandler handler) : base(handler)
			{
				SetWmiObject (mo);
			}

			/// <summary>
			/// Public, so a caller can rebind an existing wrapper to another ManagementObject;
			/// every getter reads from whichever object was stored last. A null argument throws and
			/// leaves the previously stored object in place.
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
			public static PhyQt2022c2List GetCollection (ManagementScope scope, string filter, 
				QueryExceptionHandler exHandler)
			{
				// Created before the try block, so items added before an exception are still
				// returned. When nothing fails, the list holds one new wrapper per returned WMI
				// object, in enumeration order.
				PhyQt2022c2List result = new PhyQt2022c2List ();

				try 
				{
					// Only a null filter gets the default clause. A caller-supplied filter is used
					// exactly as given, so it can match dummy instances too.
					if (filter == null) {
						filter = "DummyInstance = false";
					}

					// A null collection from QueryWMI simply leaves the list empty.
					ManagementObjectCollection queryResult = QueryWMI (scope, "EFX_PhyQt2022c2", filter, exHandler);
					if (queryResult != null) {
						foreach (ManagementObject queryObj in queryResult) {
							result.Add (new EFX_PhyQt2022c2 (queryObj));
						}
					}
				} 
				catch (Exception ex) 
				{
					// Exceptions are silently swallowed when exHandler is null. Otherwise
					// DoException receives the full query text, built from the filter after any
					// defaulting, plus the scope path.
					if (exHandler != null) {
						DoException (exHandler, 
						             ex,
						             "SELECT * FROM EFX_PhyQt2022c2 WHERE " + filter,
						             "from {0}", 
						             scope.Path.Path);
					}
				}
				return result;
			}

			//
			// Collection style accessor.
			//
			public static PhyQt2022c2List GetCollection(ManagementScope scope, string filter)
			{
				// Passes no handler, so anything the three-argument overload catches is dropped
				// and only the list comes back.
				return GetCollection (scope, filter, null);		
			}

			//
			// Collection style accessor, returns an array list rather than a 
			// specialised collection
			//
			public static ArrayList GetArrayList(ManagementScope scope, string filter)
			{
				// There is no try block and no handler here, so exceptions from QueryWMI or from
				// enumeration reach the caller. The ArrayList is untyped, so each item must be
				// cast back to EFX_PhyQt2022c2.
				ArrayList result = new ArrayList ();

				if (filter == null) {
					filter = "DummyInstance = false";
				}

				ManagementObjectCollection queryResult = QueryWMI (scope, "EFX_PhyQt2022c2", filter, null);
				if (queryResult != null) {
					foreach (ManagementObject queryObj in queryResult) {
						result.Add (new EFX_PhyQt2022c2 (queryObj));
					}
				}
				return result;
			}

			// 
			// Collection style accessor
			//
			public static PhyQt2022c2List GetCollection(ManagementScope scope)
			{
				// Lists all non-dummy instances in the scope and discards any error.
				return GetCollection (scope, null);
			}

			//
			// Singleton accessor
			//
			public static EFX_PhyQt2022c2 GetExactlyOne (ManagementScope scope,
				UInt64 PortId, QueryExceptionHandler exHandler)
			{	
				// PortId is embedded as decimal text; for example, PortId 5 gives "DummyInstance =
				// false AND PortId = 5".
				string filter = "DummyInstance = false AND PortId = " + PortId.ToString();
				// This call sits outside the try block, so anything QueryWMI throws is not caught
				// by the handling below.
				ManagementObjectCollection queryResult = QueryWMI (scope, "EFX_PhyQt2022c2", filter, exHandler);

				try 
				{
					if (queryResult == null) {
						if (exHandler != null) {
							exHandler (new System.Exception ("No records returned"),
								"SELECT * FROM EFX_PhyQt2022c2 WHERE DummyInstance = false AND PortId = " + PortId.ToString());
						}
						return null;
					}

					// Both zero and several matches fail. With two matches the handler gets "2
					// records returned" and the caller gets null, so null stands for no match, too
					// many matches and errors alike.
					if (queryResult.Count != 1) {
						if (exHandler != null) {
							exHandler (new System.Exception (String.Format("{0} records returned", queryResult.Count)),
								"SELECT * FROM EFX_PhyQt2022c2 WHERE DummyInstance = false AND PortId = " + PortId.ToString());
						}
						return null;
					}

					// The count check leaves exactly one element, so the loop body runs once and
					// returns a wrapper for it.
					foreach (ManagementObject queryObj in queryResult) {
						return new EFX_PhyQt2022c2 (queryObj);
					}
				} 
				catch (Exception ex) 
				{
					if (exHandler != null) {
						DoException (exHandler, 
						             ex, 
						             "SELECT * FROM EFX_PhyQt2022c2 WHERE " + filter, 
						             " from " + scope.Path.Path);
					}
				}
				return null;
			}

			//
			// Get the most recent object version or null if no objects exist
			//
			public EFX_PhyQt2022c2 GetLatestOne (ManagementScope scope, 
				QueryExceptionHandler exHandler)
			{	
				// Does the same lookup as GetExactlyOne, but takes PortId from this instance's own
				// property, read from the currently stored object. If that read throws
				// ManagementException, the filter uses 0. On success it returns a new wrapper
				// around a freshly queried object.
				string filter = "DummyInstance = false AND PortId = " + PortId.ToString();
				ManagementObjectCollection queryResult = QueryWMI (scope, "EFX_PhyQt2022c2", filter, exHandler);

				try 
				{
					if (queryResult == null) {
						if (exHandler != null) {
							exHandler (new System.Exception ("No records returned"),
								"SELECT * FROM EFX_PhyQt2022c2 WHERE DummyInstance = false AND PortId = " + PortId.ToString());
						}
						return null;
					}

					if (queryResult.Count != 1) {
						if (exHandler != null) {
							exHandler (new System.Exception (String.Format("{0} records returned", queryResult.Count)),
								"SELECT * FROM EFX_PhyQt2022c2 WHERE DummyInstance = false AND PortId = " + PortId.ToString());
						}
						return null;
					}

					foreach (ManagementObject queryObj in queryResult) {
						return new EFX_PhyQt2022c2 (queryObj);
					}
				} 
				catch (Exception ex) 
				{
					if (exHandler != null) {
						DoException (exHandler, 
						             ex, 
						             "SELECT * FROM EFX_PhyQt2022c2 WHERE " + filter, 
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
				// Each getter below follows this pattern. The value is fetched from the stored
				// object on every access and never cached. Only a ManagementException, such as one
				// for a missing property, becomes the default (false or 0); other exceptions,
				// including a failed cast, reach the caller.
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
				// Falls back to string.Empty, not null, when the read throws. A property that
				// exists but holds null still comes back as null.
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
				// Index is the only UInt32 value here; every other numeric property is UInt64.
				// Each unboxing cast must match the stored type exactly.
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
			    // The snapshot goes through the two-argument GetCollection, so query errors are
			    // swallowed and show up here only as a count of 0.
			    StringBuilder sb = new StringBuilder ();
				PhyQt2022c2List queryResult = GetCollection (scope, "DummyInstance = false AND PortId = " + PortId.ToString());
				
				// Sanity check
				if (queryResult.Count != 1) {
					// Any count other than one stops the check before the comparisons run, and err
					// carries the count.
					err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)",
						queryResult.Count);
					return false;
				}
				
				// Deal with the case where dict is null
				if (dict == null) {
					// An empty dictionary means every listed property is compared. The caller's
					// own reference is not changed.
					dict = new Dictionary<string,bool>();
				}
				
				// Check the property values match
				
				if (!dict.ContainsKey("PortId") && PortId != queryResult[0].PortId) {
					// Only the presence of the "PortId" key in dict skips this comparison; the
					// Boolean value stored under it is never read.
					sb.AppendFormat ("Expected PortId={0}, got {1}" + Environment.NewLine, PortId, queryResult[0].PortId);
				}
				if (!dict.ContainsKey("Index") && Index != queryResult[0].Index) {
					// For example, Index 3 here and 4 in the snapshot appends "Expected Index=3,
					// got 4" and a newline.
					sb.AppendFormat ("Expected Index={0}, got {1}" + Environment.NewLine, Index, queryResult[0].Index);
				}
				err = sb.ToString ();
				// The result is true only when nothing was appended, so a successful check leaves
				// err as the empty string. On failure err holds one line per mismatched property.
				return err.Trim().Length == 0;
			}


			//
			// Pretty print
			//
			public override string ToString()
			{
				// Every value is re-read from the stored object while the text is built, so
				// unreadable properties print as 0 or False. Active and InstanceName are left out.
				StringBuilder sb = new StringBuilder();
				sb.Append("EFX_PhyQt2022c2:" + Environment.NewLine);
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
