/*
 * Wraps one instance of the EFX_PhySfc92x0 management class and turns its named values into typed,
 * read-only properties. The static query methods build a WQL condition and run it through
 * QueryWMI. GetLatestOne and CheckInvariants do the same for this instance's PortId. Each method
 * wraps every returned ManagementObject in a new instance. The only state is the wrapped wmiObj,
 * which SetWmiObject stores and which both constructors set before any getter can run. Every
 * getter, ToString, CheckInvariants and EFX_PhySfc92x0_Cable_Diagnostics_Run read or invoke
 * through that one object, so replacing it redirects all of them at once.
 */
using System;
using System.Management;

namespace Velnedor.WMI.EFX
{
	/// <summary>
	/// Derives from EFX, which provides the wmiObj field and the QueryWMI and DoException helpers
	/// used throughout. Each instance wraps exactly one ManagementObject, and every read goes
	/// through it.
	/// </summary>
	public class EFX_PhySfc92x0 : EFX
	{
		/// <summary>
		/// Name and Revision are not truncated or checked against these limits anywhere in this
		/// class.
		/// </summary>
		public const int Name_MaxLength = 128;
		public const int Revision_MaxLength = 128;
		/// <summary>
		/// The four pair enums share identical values 0 to 5 so each cable pair's status converts
		/// from the same raw byte. Keep them in step if one changes.
		/// </summary>
		public enum CableStatus_BEnum : byte
		{
			_Ok = 0,
			_Invalid = 1,
			_Open = 2,
			_Intrapairshort = 3,
			_Interpairshort = 4,
			_Busy = 5,
		}
		/// <summary>
		/// The enums are declared out of letter order. The order has no effect because each cable
		/// property casts to its own enum type.
		/// </summary>
		public enum CableStatus_DEnum : byte
		{
			_Ok = 0,
			_Invalid = 1,
			_Open = 2,
			_Intrapairshort = 3,
			_Interpairshort = 4,
			_Busy = 5,
		}
		public enum CableStatus_CEnum : byte
		{
			_Ok = 0,
			_Invalid = 1,
			_Open = 2,
			_Intrapairshort = 3,
			_Interpairshort = 4,
			_Busy = 5,
		}
		public enum CableStatus_AEnum : byte
		{
			_Ok = 0,
			_Invalid = 1,
			_Open = 2,
			_Intrapairshort = 3,
			_Interpairshort = 4,
			_Busy = 5,
		}

        /// <summary>
        /// Chains to the parameterless EFX constructor. This is the constructor every query method
        /// in this class uses, so the instances they return are built without a
        /// PropertyAccessHandler being passed to the base.
        /// </summary>
        public EFX_PhySfc92x0(ManagementObject mo)
            : base()
        {
            // A null mo makes SetWmiObject throw ArgumentNullException, so construction fails
            // instead of producing an instance whose getters would dereference null.
            SetWmiObject(mo);
        }
        /// <summary>
        /// Differs from the one-argument constructor only in handing handler to the EFX base
        /// constructor. No code in this class reads it afterwards.
        /// </summary>
        public EFX_PhySfc92x0(ManagementObject mo, PropertyAccessHandler handler)
            : base(handler)
        {
            SetWmiObject(mo);
        }

        /// <summary>
        /// Rejects null so that every property getter can dereference wmiObj without checking.
        /// </summary>
        public void SetWmiObject(ManagementObject mo)
        {
            if (mo == null)
                throw new ArgumentNullException("mo");

            // The method is public, so the wrapped object can be swapped after construction. Later
            // getters, ToString, CheckInvariants and the diagnostics method then work on the new
            // object, with no other state to reset.
            wmiObj = mo;            
        }

		/// <summary>
		/// Null filter means all non-dummy instances. A caller-supplied filter replaces that
		/// default entirely, so dummy instances are included unless the filter excludes them.
		/// Errors are passed to exHandler when one is given, and the items gathered so far are
		/// still returned. The result can be partial but is never null.
		/// </summary>
		public static PhySfc92x0List GetCollection(ManagementScope scope, string filter, 
				                                   QueryExceptionHandler exHandler)
		{
            // Created before the try so the catch can return whatever was added before the
            // failure. An exception partway through the loop leaves the earlier wrapped instances
            // in the list.
            PhySfc92x0List items = new PhySfc92x0List();

            try
            {
                // Example: GetCollection(scope) arrives here with null and queries with the
                // condition DummyInstance = false. A caller passing "PortId = 3" gets both dummy
                // and non-dummy instances with that PortId.
                if (filter == null)
                    filter = "DummyInstance = false";

                // A null collection from QueryWMI is treated as no results, not as an error.
                ManagementObjectCollection col = QueryWMI(scope, "EFX_PhySfc92x0", filter, exHandler);
                if (col != null)
                {
                    // Each ManagementObject is wrapped as it is enumerated. Enumeration itself can
                    // raise a ManagementException, which lands in the catch below with the items
                    // added so far.
                    foreach (ManagementObject mo in col)
                    {
                        items.Add(new EFX_PhySfc92x0(mo));
                    }
                }

                return items;
            }
            catch (Exception ex)
            {
                // Without a handler, the exception is dropped and only the shortened list remains.
                // An empty result therefore cannot be told apart from a query that failed
                // outright.
                if (exHandler != null)
                {
                    // The reported query text rebuilds what QueryWMI was asked for, including the
                    // substituted default filter.
                    DoException(exHandler, ex,
                                "SELECT * FROM EFX_PhySfc92x0 WHERE " + filter,
                                "from {0}", scope.Path.Path);
                }

                return items;
            }
        }

        /// <summary>
        /// Passes a null handler, so errors are silently swallowed and the partial list is
        /// returned.
        /// </summary>
        public static PhySfc92x0List GetCollection(ManagementScope scope, string filter)
        {
            return GetCollection(scope, filter, null); 
        }

        /// <summary>
        /// Same default filter as GetCollection, but with no handler and no catch. Any failure here
        /// reaches the caller, and the result is an untyped ArrayList of EFX_PhySfc92x0.
        /// </summary>
        public static System.Collections.ArrayList GetArrayList(ManagementScope scope, string filter)
		{
            // Nothing here catches. A failure in QueryWMI or during enumeration discards the list
            // being built and propagates, so callers never receive a partial ArrayList.
            System.Collections.ArrayList items = new System.Collections.ArrayList();

            if (filter == null)
                filter = "DummyInstance = false";

            ManagementObjectCollection col = QueryWMI(scope, "EFX_PhySfc92x0", filter, null);
            if (col != null)
            {
                foreach (ManagementObject mo in col)
                {
                    // Elements are stored as object, so callers must cast each one back to
                    // EFX_PhySfc92x0.
                    items.Add(new EFX_PhySfc92x0(mo));
                }
            }

            return items;
        }

        /// <summary>
        /// The null filter selects every non-dummy instance.
        /// </summary>
        public static PhySfc92x0List GetCollection(ManagementScope scope)
        {
            return GetCollection(scope, null);
        }
        /// <summary>
        /// Returns the single non-dummy instance with this PortId, or null. Null is returned when
        /// the query yields nothing, more or fewer than one row, or throws. The handler, when
        /// given, receives the query text and the reason in each case.
        /// </summary>
        public static EFX_PhySfc92x0 GetExactlyOne(ManagementScope scope, ulong PortId, QueryExceptionHandler exHandler)
		{
            // QueryWMI runs outside the try, so anything it throws reaches the caller rather than
            // exHandler.
            ManagementObjectCollection col = QueryWMI(scope, "EFX_PhySfc92x0",
					    		                      "DummyInstance = false" +
						    		                  " AND PortId = " +
							    	                  PortId.ToString(), exHandler);

            try
            {
                // With a handler, a null collection is reported as a plain Exception carrying the
                // query text. It does not go through DoException, and the scope path is not added.
                if (col == null)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception("No records returned"),
					              "SELECT * FROM EFX_PhySfc92x0 WHERE DummyInstance = false" +
						          		                  " AND PortId = " +
							                              PortId.ToString());
                    }

                    return null;
                }

                // Count on a ManagementObjectCollection enumerates the results. Two rows sharing a
                // PortId are treated as a failure rather than picking one.
                if (col.Count != 1)
                {
                    // Example: a query matching no rows gives Count 0, so the handler receives "0
                    // records returned" and the method returns null. Two rows with the same PortId
                    // give "2 records returned".
                    if (exHandler != null)
                    {
                        exHandler(new Exception(string.Format("{0} records returned", col.Count)),
					              "SELECT * FROM EFX_PhySfc92x0 WHERE DummyInstance = false" +
						          		                  " AND PortId = " +
							                              PortId.ToString());
                    }

                    return null;
                }

                // The loop only fetches the one element, since the count was just checked to be
                // one.
                foreach (ManagementObject mo in col)
                {
                    return new EFX_PhySfc92x0(mo);
                }

                // Reached only if enumeration yields no element even though Count reported one.
                return null;
            }
            catch (Exception ex)
            {
                // The try covers the null check, Count and enumeration, but not the QueryWMI call
                // above it. The context argument here begins with " from " and already contains
                // the path. GetCollection instead passes a "from {0}" format with the path as a
                // separate argument.
                if (exHandler != null)
                {
                    DoException(exHandler, ex,
					              "SELECT * FROM EFX_PhySfc92x0 WHERE DummyInstance = false" +
						          		                  " AND PortId = " +
							                              PortId.ToString(),
					                                  " from " + scope.Path.Path);
                }

                return null;
            }
        }
		/// <summary>
		/// Takes its PortId from this instance, not from a parameter. Apart from that, the query,
		/// the single-result rule and the null returns match GetExactlyOne.
		/// </summary>
		public EFX_PhySfc92x0 GetLatestOne(ManagementScope scope, QueryExceptionHandler exHandler)
		{
            // PortId here is this instance's own getter. If reading it raises ManagementException,
            // the getter yields 0 and the condition becomes DummyInstance = false AND PortId = 0.
            // The method then looks up the instance with PortId 0 instead.
            ManagementObjectCollection col = QueryWMI(scope, "EFX_PhySfc92x0",
					    		                      "DummyInstance = false" +
						    		                  " AND PortId = " +
							    	                  PortId.ToString(), exHandler);

            try
            {
                if (col == null)
                {
                    if (exHandler != null)
                    {
                        // Same reporting as the null branch of GetExactlyOne, with this instance's
                        // PortId placed in the query text.
                        exHandler(new Exception("No records returned"),
					              "SELECT * FROM EFX_PhySfc92x0 WHERE DummyInstance = false" +
						          		                  " AND PortId = " +
							                              PortId.ToString());
                    }

                    return null;
                }

                if (col.Count != 1)
                {
                    if (exHandler != null)
                    {
                        exHandler(new Exception(string.Format("{0} records returned", col.Count)),
					              "SELECT * FROM EFX_PhySfc92x0 WHERE DummyInstance = false" +
						          		                  " AND PortId = " +
							                              PortId.ToString());
                    }

                    return null;
                }

                foreach (ManagementObject mo in col)
                {
                    // Returns a new wrapper around the freshly queried object. This instance keeps
                    // its own wmiObj and none of its values change.
                    return new EFX_PhySfc92x0(mo);
                }

                return null;
            }
            catch (Exception ex)
            {
                if (exHandler != null)
                {
                    DoException(exHandler, ex,
					              "SELECT * FROM EFX_PhySfc92x0 WHERE DummyInstance = false" +
						          		                  " AND PortId = " +
							                              PortId.ToString(),
					                                  " from " + scope.Path.Path);
                }

                return null;
            }
        }
		/// <summary>
		/// Every property getter below reads one named value from the management object. Only
		/// ManagementException is caught, giving false, 0, an empty string or _Ok. A missing or
		/// null value that fails the cast throws instead. Because the fallbacks match real
		/// readings, a default cannot be told apart from an actual zero or false.
		/// </summary>
		public bool Active
		{
			get
			{
				try
				{
					// Unboxing must match the boxed type exactly. A value boxed as anything other
					// than Boolean throws InvalidCastException, which this catch does not handle.
					// The same exact-type rule applies to every value-type getter below.
					return (System.Boolean)wmiObj["Active"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Casting a null object to string succeeds and yields null. A null InstanceName therefore
		/// comes back as null rather than throwing, and the empty-string fallback applies only to
		/// ManagementException.
		/// </summary>
		public string InstanceName
		{
			get
			{
				try
				{
					return (System.String)wmiObj["InstanceName"];
				}
				catch(ManagementException)
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Every query in this class filters on DummyInstance = false unless a caller supplies its
		/// own filter. Instances obtained through the default filter therefore read false here.
		/// </summary>
		public bool DummyInstance
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["DummyInstance"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// PortId is the key used by GetLatestOne and CheckInvariants. Its 0 fallback flows
		/// straight into their query text.
		/// </summary>
		public ulong PortId
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PortId"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Index, Name, Revision, Type, PortId and CableDiagnosticsSupported are the fields
		/// CheckInvariants compares against a fresh snapshot. All other values are left out of that
		/// comparison.
		/// </summary>
		public uint Index
		{
			get
			{
				try
				{
					return (System.UInt32)wmiObj["Index"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// As with InstanceName, a null value returns null. CheckInvariants compares Name with
		/// String.Compare, which treats two nulls as equal and a null as less than any string.
		/// </summary>
		public string Name
		{
			get
			{
				try
				{
					return (System.String)wmiObj["Name"];
				}
				catch(ManagementException)
				{
					return string.Empty;
				}
			}
		}

		public string Revision
		{
			get
			{
				try
				{
					return (System.String)wmiObj["Revision"];
				}
				catch(ManagementException)
				{
					return string.Empty;
				}
			}
		}

		/// <summary>
		/// Returned as a raw uint. Nothing in this class maps it to named values.
		/// </summary>
		public uint Type
		{
			get
			{
				try
				{
					return (System.UInt32)wmiObj["Type"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// LastUpdate and TimeNow are both raw UInt64 values with no conversion applied. ToString
		/// prints them as plain numbers, and relating one to the other is left to callers.
		/// </summary>
		public ulong LastUpdate
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["LastUpdate"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Oui and OuiSupported are separate reads, as is every value and Supported pair below.
		/// Nothing ties the two together, so a value of 0 with the flag false cannot show which of
		/// them, if either, fell back.
		/// </summary>
		public ulong Oui
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["Oui"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool OuiSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["OuiSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// The PmaPmd, Pcs, PhyXs, An and Cl22ext groups all share one layout: a UInt64 value
		/// getter followed directly by a Boolean Supported getter with the same stem.
		/// </summary>
		public ulong PmaPmdLinkUp
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PmaPmdLinkUp"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PmaPmdLinkUpSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PmaPmdLinkUpSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PmaPmdRxFault
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PmaPmdRxFault"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PmaPmdRxFaultSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PmaPmdRxFaultSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PmaPmdTxFault
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PmaPmdTxFault"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PmaPmdTxFaultSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PmaPmdTxFaultSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// The A to D suffixes repeat across PmaPmdSignal, SignalToNoiseRatio, PhyXsSync,
		/// CableStatus and CableLengthIndication. Each letter is read from its own separately named
		/// value.
		/// </summary>
		public ulong PmaPmdSignalA
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PmaPmdSignalA"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PmaPmdSignalASupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PmaPmdSignalASupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PmaPmdSignalB
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PmaPmdSignalB"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PmaPmdSignalBSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PmaPmdSignalBSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PmaPmdSignalC
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PmaPmdSignalC"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PmaPmdSignalCSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PmaPmdSignalCSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PmaPmdSignalD
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PmaPmdSignalD"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PmaPmdSignalDSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PmaPmdSignalDSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// Int16 is the only signed type among these getters. The boxed value must be exactly
		/// Int16, and the 0 fallback lies inside the valid range, so a 0 here cannot mark a failed
		/// read.
		/// </summary>
		public short SignalToNoiseRatio_A
		{
			get
			{
				try
				{
					return (System.Int16)wmiObj["SignalToNoiseRatio_A"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// The lookup key is the quoted string. The differing spelling between SignalToNoiseRatio_A
		/// and SignaltonoiseratioASupported is carried through exactly as written.
		/// </summary>
		public bool SignaltonoiseratioASupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["SignaltonoiseratioASupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public short SignalToNoiseRatio_B
		{
			get
			{
				try
				{
					return (System.Int16)wmiObj["SignalToNoiseRatio_B"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool SignaltonoiseratioBSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["SignaltonoiseratioBSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public short SignalToNoiseRatio_C
		{
			get
			{
				try
				{
					return (System.Int16)wmiObj["SignalToNoiseRatio_C"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool SignaltonoiseratioCSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["SignaltonoiseratioCSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public short SignalToNoiseRatio_D
		{
			get
			{
				try
				{
					return (System.Int16)wmiObj["SignalToNoiseRatio_D"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool SignaltonoiseratioDSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["SignaltonoiseratioDSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PcsLinkUp
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PcsLinkUp"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PcsLinkUpSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PcsLinkUpSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PcsRxFault
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PcsRxFault"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PcsRxFaultSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PcsRxFaultSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PcsTxFault
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PcsTxFault"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PcsTxFaultSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PcsTxFaultSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// PcsBer is returned as an unscaled UInt64, like the other values in this group.
		/// </summary>
		public ulong PcsBer
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PcsBer"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PcsBerSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PcsBerSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PcsBlockErrors
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PcsBlockErrors"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PcsBlockErrorsSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PcsBlockErrorsSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PhyXsLinkUp
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PhyXsLinkUp"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PhyXsLinkUpSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PhyXsLinkUpSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PhyXsRxFault
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PhyXsRxFault"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PhyXsRxFaultSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PhyXsRxFaultSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PhyXsTxFault
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PhyXsTxFault"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PhyXsTxFaultSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PhyXsTxFaultSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PhyXsAlign
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PhyXsAlign"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PhyXsAlignSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PhyXsAlignSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PhyXsSyncA
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PhyXsSyncA"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PhyXsSyncASupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PhyXsSyncASupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PhyXsSyncB
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PhyXsSyncB"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PhyXsSyncBSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PhyXsSyncBSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PhyXsSyncC
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PhyXsSyncC"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PhyXsSyncCSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PhyXsSyncCSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong PhyXsSyncD
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["PhyXsSyncD"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool PhyXsSyncDSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["PhyXsSyncDSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// The An and Cl22ext getters follow the same value-plus-Supported layout. No query or
		/// comparison in this class uses them.
		/// </summary>
		public ulong AnLinkUp
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["AnLinkUp"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool AnLinkUpSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["AnLinkUpSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong AnComplete
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["AnComplete"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool AnCompleteSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["AnCompleteSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong Cl22extLinkUp
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["Cl22extLinkUp"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public bool Cl22extLinkUpSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["Cl22extLinkUpSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		public ulong TimeNow
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["TimeNow"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public ulong LastCableDiagnostics
		{
			get
			{
				try
				{
					return (System.UInt64)wmiObj["LastCableDiagnostics"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// The only Supported flag that CheckInvariants compares. The per-group Supported flags
		/// above are never checked there.
		/// </summary>
		public bool CableDiagnosticsSupported
		{
			get
			{
				try
				{
					return (System.Boolean)wmiObj["CableDiagnosticsSupported"];
				}
				catch(ManagementException)
				{
					return false;
				}
			}
		}

		/// <summary>
		/// The raw byte is cast straight to the enum with no range check. A value outside 0 to 5
		/// becomes an unnamed enum value, not an error.
		/// </summary>
		public CableStatus_AEnum CableStatus_A
		{
			get
			{
				try
				{
					// Two steps: the object is first unboxed to byte, which requires the boxed
					// value to be exactly Byte, and then converted to the enum. Example: a raw 3
					// gives _Intrapairshort, while a raw 9 gives the unnamed value 9, which
					// ToString prints as 9.
					return (CableStatus_AEnum)(byte)wmiObj["CableStatus_A"];
				}
				catch(ManagementException)
				{
					// Read failure reports _Ok, the same as a healthy pair, so check
					// CableDiagnosticsSupported and LastCableDiagnostics before trusting this.
					return CableStatus_AEnum._Ok;
				}
			}
		}

		/// <summary>
		/// The UInt16 is returned with no scaling or unit conversion, and its 0 fallback matches a
		/// real reading.
		/// </summary>
		public ushort CableLengthIndication_A
		{
			get
			{
				try
				{
					return (System.UInt16)wmiObj["CableLengthIndication_A"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public CableStatus_BEnum CableStatus_B
		{
			get
			{
				try
				{
					// Same two-step unbox and cast as CableStatus_A, but into the B pair's own
					// enum type.
					return (CableStatus_BEnum)(byte)wmiObj["CableStatus_B"];
				}
				catch(ManagementException)
				{
					return CableStatus_BEnum._Ok;
				}
			}
		}

		public ushort CableLengthIndication_B
		{
			get
			{
				try
				{
					return (System.UInt16)wmiObj["CableLengthIndication_B"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public CableStatus_CEnum CableStatus_C
		{
			get
			{
				try
				{
					return (CableStatus_CEnum)(byte)wmiObj["CableStatus_C"];
				}
				catch(ManagementException)
				{
					return CableStatus_CEnum._Ok;
				}
			}
		}

		public ushort CableLengthIndication_C
		{
			get
			{
				try
				{
					return (System.UInt16)wmiObj["CableLengthIndication_C"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		public CableStatus_DEnum CableStatus_D
		{
			get
			{
				try
				{
					return (CableStatus_DEnum)(byte)wmiObj["CableStatus_D"];
				}
				catch(ManagementException)
				{
					return CableStatus_DEnum._Ok;
				}
			}
		}

		public ushort CableLengthIndication_D
		{
			get
			{
				try
				{
					return (System.UInt16)wmiObj["CableLengthIndication_D"];
				}
				catch(ManagementException)
				{
					return 0;
				}
			}
		}

		/// <summary>
		/// Invokes the provider method on this instance and returns its completion code. It is not
		/// wrapped in a try, so ManagementException and a failed cast of the result reach the
		/// caller. The cached properties are not refreshed; query again to see new cable status.
		/// </summary>
		public void EFX_PhySfc92x0_Cable_Diagnostics_Run(bool BreakLink, out uint CompletionCode)
		{
            // GetMethodParameters on the next line replaces this null with the method's input
            // parameter object, fetched from the wrapped instance.
            ManagementBaseObject inParams = null;

            inParams = wmiObj.GetMethodParameters("EFX_PhySfc92x0_Cable_Diagnostics_Run");
			// BreakLink is passed through unchanged for the provider to act on.
			inParams["BreakLink"] = BreakLink;

			// InvokeMethod is called with null options. Of the returned output parameters, only
			// CompletionCode is read.
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_PhySfc92x0_Cable_Diagnostics_Run",
					                                             inParams, null);

			// Throws if the provider returns no CompletionCode, since a null cannot unbox to uint.
			CompletionCode = (System.UInt32)outParams["CompletionCode"];		
		}

        /// <summary>
        /// Compares this object's fixed details against a fresh query of the same PortId and
        /// reports every mismatch. A key in dict only needs to be present to skip that field; its
        /// bool value is never read. A null dict means every field is checked. Returns true only
        /// when no mismatch text was collected. err then holds an empty string.
        /// </summary>
        public bool CheckInvariants(ManagementScope scope,
                                    System.Collections.Generic.Dictionary<string, bool> dict,
                                    out string err)
        {
            // Collects one line per mismatch. The builder stays empty when every compared field
            // agrees.
            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            // Any count other than one fails before any field is compared.
            PhySfc92x0List lst = EFX_PhySfc92x0.GetCollection(scope,
                                                              "DummyInstance = false AND PortId = " + this.PortId);

            // GetCollection receives a non-null filter, so the default is not substituted. It also
            // receives no handler, so a failed query shows up here only as zero results. Example:
            // a query error or an unknown PortId gives "got 0 objects", and two instances sharing
            // the PortId give "got 2 objects".
            if (lst.Count != 1)
            {
                err = string.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", lst.Count);
                return false;
            }

            if (dict == null)
            {
                // Replaces only the local reference; the caller's argument stays null. With the
                // empty dictionary, every ContainsKey check below is false, so every field is
                // compared.
                dict = new System.Collections.Generic.Dictionary<string, bool>();
            }

            // Each check runs only when the field is not excluded through dict. All mismatches are
            // gathered into one message rather than stopping at the first.
            if (dict.ContainsKey("PortId") == false && this.PortId != lst[0].PortId)
            {
                // Example: a PortId of 5 here and 6 in the snapshot appends "Expected PortId=5,
                // got 6" followed by a newline, and checking continues with Index.
                sb.AppendFormat("Expected PortId={0}, got {1}" + Environment.NewLine,
                                this.PortId,
                                lst[0].PortId);
            }

            // Numeric fields are compared with != on the getter results. A fallback 0 on either
            // side shows up as a mismatch like any other difference.
            if (dict.ContainsKey("Index") == false && this.Index != lst[0].Index)
            {
                sb.AppendFormat("Expected Index={0}, got {1}" + Environment.NewLine,
                                this.Index,
                                lst[0].Index);
            }

            // String.Compare with two arguments is case-sensitive and culture-aware, so names
            // differing only in letter case are reported as a mismatch.
            if (dict.ContainsKey("Name") == false && String.Compare(this.Name, lst[0].Name) != 0)
            {
                sb.AppendFormat("Expected Name={0}, got {1}" + Environment.NewLine,
                                this.Name,
                                lst[0].Name);
            }

            // Revision gets the same String.Compare check. Revision_MaxLength plays no part in the
            // comparison.
            if (dict.ContainsKey("Revision") == false && String.Compare(this.Revision, lst[0].Revision) != 0)
            {
                sb.AppendFormat("Expected Revision={0}, got {1}" + Environment.NewLine,
                                this.Revision,
                                lst[0].Revision);
            }

            if (dict.ContainsKey("Type") == false && this.Type != lst[0].Type)
            {
                sb.AppendFormat("Expected Type={0}, got {1}" + Environment.NewLine,
                                this.Type,
                                lst[0].Type);
            }

            if (dict.ContainsKey("CableDiagnosticsSupported") == false && this.CableDiagnosticsSupported != lst[0].CableDiagnosticsSupported)
            {
                sb.AppendFormat("Expected CableDiagnosticsSupported={0}, got {1}" + Environment.NewLine,
                                this.CableDiagnosticsSupported,
                                lst[0].CableDiagnosticsSupported);
            }
            // Trim makes the result depend only on the mismatch lines. With no mismatches the
            // builder is empty, so err is an empty string and the method returns true.
            err = sb.ToString();
            return err.Trim().Length == 0;
        }

        /// <summary>
        /// Lists every property in declaration order, one per line, indented by two spaces. Each
        /// getter reads the management object separately, and values that fail to read print as
        /// their fallback.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // The header line comes first, then one "  Name : value" line per property, each
            // ending in Environment.NewLine, so the result always ends with a newline.
            sb.Append("EFX_PhySfc92x0:" + Environment.NewLine);

            // Active and InstanceName are not among the printed lines; output starts at
            // DummyInstance. Boolean values print as True or False.
            sb.AppendFormat("  DummyInstance : {0}{1}", this.DummyInstance, Environment.NewLine);
            // Example: a PortId of 3 produces the line "  PortId : 3".
            sb.AppendFormat("  PortId : {0}{1}", this.PortId, Environment.NewLine);
            sb.AppendFormat("  Index : {0}{1}", this.Index, Environment.NewLine);
            sb.AppendFormat("  Name : {0}{1}", this.Name, Environment.NewLine);
            sb.AppendFormat("  Revision : {0}{1}", this.Revision, Environment.NewLine);
            sb.AppendFormat("  Type : {0}{1}", this.Type, Environment.NewLine);
            sb.AppendFormat("  LastUpdate : {0}{1}", this.LastUpdate, Environment.NewLine);
            sb.AppendFormat("  Oui : {0}{1}", this.Oui, Environment.NewLine);
            sb.AppendFormat("  OuiSupported : {0}{1}", this.OuiSupported, Environment.NewLine);
            sb.AppendFormat("  PmaPmdLinkUp : {0}{1}", this.PmaPmdLinkUp, Environment.NewLine);
            sb.AppendFormat("  PmaPmdLinkUpSupported : {0}{1}", this.PmaPmdLinkUpSupported, Environment.NewLine);
            sb.AppendFormat("  PmaPmdRxFault : {0}{1}", this.PmaPmdRxFault, Environment.NewLine);
            sb.AppendFormat("  PmaPmdRxFaultSupported : {0}{1}", this.PmaPmdRxFaultSupported, Environment.NewLine);
            sb.AppendFormat("  PmaPmdTxFault : {0}{1}", this.PmaPmdTxFault, Environment.NewLine);
            sb.AppendFormat("  PmaPmdTxFaultSupported : {0}{1}", this.PmaPmdTxFaultSupported, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalA : {0}{1}", this.PmaPmdSignalA, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalASupported : {0}{1}", this.PmaPmdSignalASupported, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalB : {0}{1}", this.PmaPmdSignalB, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalBSupported : {0}{1}", this.PmaPmdSignalBSupported, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalC : {0}{1}", this.PmaPmdSignalC, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalCSupported : {0}{1}", this.PmaPmdSignalCSupported, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalD : {0}{1}", this.PmaPmdSignalD, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalDSupported : {0}{1}", this.PmaPmdSignalDSupported, Environment.NewLine);
            sb.AppendFormat("  SignalToNoiseRatio_A : {0}{1}", this.SignalToNoiseRatio_A, Environment.NewLine);
            sb.AppendFormat("  SignaltonoiseratioASupported : {0}{1}", this.SignaltonoiseratioASupported, Environment.NewLine);
            sb.AppendFormat("  SignalToNoiseRatio_B : {0}{1}", this.SignalToNoiseRatio_B, Environment.NewLine);
            sb.AppendFormat("  SignaltonoiseratioBSupported : {0}{1}", this.SignaltonoiseratioBSupported, Environment.NewLine);
            sb.AppendFormat("  SignalToNoiseRatio_C : {0}{1}", this.SignalToNoiseRatio_C, Environment.NewLine);
            sb.AppendFormat("  SignaltonoiseratioCSupported : {0}{1}", this.SignaltonoiseratioCSupported, Environment.NewLine);
            sb.AppendFormat("  SignalToNoiseRatio_D : {0}{1}", this.SignalToNoiseRatio_D, Environment.NewLine);
            sb.AppendFormat("  SignaltonoiseratioDSupported : {0}{1}", this.SignaltonoiseratioDSupported, Environment.NewLine);
            sb.AppendFormat("  PcsLinkUp : {0}{1}", this.PcsLinkUp, Environment.NewLine);
            sb.AppendFormat("  PcsLinkUpSupported : {0}{1}", this.PcsLinkUpSupported, Environment.NewLine);
            sb.AppendFormat("  PcsRxFault : {0}{1}", this.PcsRxFault, Environment.NewLine);
            sb.AppendFormat("  PcsRxFaultSupported : {0}{1}", this.PcsRxFaultSupported, Environment.NewLine);
            sb.AppendFormat("  PcsTxFault : {0}{1}", this.PcsTxFault, Environment.NewLine);
            sb.AppendFormat("  PcsTxFaultSupported : {0}{1}", this.PcsTxFaultSupported, Environment.NewLine);
            sb.AppendFormat("  PcsBer : {0}{1}", this.PcsBer, Environment.NewLine);
            sb.AppendFormat("  PcsBerSupported : {0}{1}", this.PcsBerSupported, Environment.NewLine);
            sb.AppendFormat("  PcsBlockErrors : {0}{1}", this.PcsBlockErrors, Environment.NewLine);
            sb.AppendFormat("  PcsBlockErrorsSupported : {0}{1}", this.PcsBlockErrorsSupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsLinkUp : {0}{1}", this.PhyXsLinkUp, Environment.NewLine);
            sb.AppendFormat("  PhyXsLinkUpSupported : {0}{1}", this.PhyXsLinkUpSupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsRxFault : {0}{1}", this.PhyXsRxFault, Environment.NewLine);
            sb.AppendFormat("  PhyXsRxFaultSupported : {0}{1}", this.PhyXsRxFaultSupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsTxFault : {0}{1}", this.PhyXsTxFault, Environment.NewLine);
            sb.AppendFormat("  PhyXsTxFaultSupported : {0}{1}", this.PhyXsTxFaultSupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsAlign : {0}{1}", this.PhyXsAlign, Environment.NewLine);
            sb.AppendFormat("  PhyXsAlignSupported : {0}{1}", this.PhyXsAlignSupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncA : {0}{1}", this.PhyXsSyncA, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncASupported : {0}{1}", this.PhyXsSyncASupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncB : {0}{1}", this.PhyXsSyncB, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncBSupported : {0}{1}", this.PhyXsSyncBSupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncC : {0}{1}", this.PhyXsSyncC, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncCSupported : {0}{1}", this.PhyXsSyncCSupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncD : {0}{1}", this.PhyXsSyncD, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncDSupported : {0}{1}", this.PhyXsSyncDSupported, Environment.NewLine);
            sb.AppendFormat("  AnLinkUp : {0}{1}", this.AnLinkUp, Environment.NewLine);
            sb.AppendFormat("  AnLinkUpSupported : {0}{1}", this.AnLinkUpSupported, Environment.NewLine);
            sb.AppendFormat("  AnComplete : {0}{1}", this.AnComplete, Environment.NewLine);
            sb.AppendFormat("  AnCompleteSupported : {0}{1}", this.AnCompleteSupported, Environment.NewLine);
            sb.AppendFormat("  Cl22extLinkUp : {0}{1}", this.Cl22extLinkUp, Environment.NewLine);
            sb.AppendFormat("  Cl22extLinkUpSupported : {0}{1}", this.Cl22extLinkUpSupported, Environment.NewLine);
            sb.AppendFormat("  TimeNow : {0}{1}", this.TimeNow, Environment.NewLine);
            sb.AppendFormat("  LastCableDiagnostics : {0}{1}", this.LastCableDiagnostics, Environment.NewLine);
            sb.AppendFormat("  CableDiagnosticsSupported : {0}{1}", this.CableDiagnosticsSupported, Environment.NewLine);
            // Enum values print by name, such as _Ok. A value outside the named set prints as its
            // number.
            sb.AppendFormat("  CableStatus_A : {0}{1}", this.CableStatus_A, Environment.NewLine);
            sb.AppendFormat("  CableLengthIndication_A : {0}{1}", this.CableLengthIndication_A, Environment.NewLine);
            sb.AppendFormat("  CableStatus_B : {0}{1}", this.CableStatus_B, Environment.NewLine);
            sb.AppendFormat("  CableLengthIndication_B : {0}{1}", this.CableLengthIndication_B, Environment.NewLine);
            sb.AppendFormat("  CableStatus_C : {0}{1}", this.CableStatus_C, Environment.NewLine);
            sb.AppendFormat("  CableLengthIndication_C : {0}{1}", this.CableLengthIndication_C, Environment.NewLine);
            sb.AppendFormat("  CableStatus_D : {0}{1}", this.CableStatus_D, Environment.NewLine);
            sb.AppendFormat("  CableLengthIndication_D : {0}{1}", this.CableLengthIndication_D, Environment.NewLine);

            // Any uncaught cast failure in one getter aborts the whole call, so no partial text is
            // returned.
            return sb.ToString();
        }
	}
}
