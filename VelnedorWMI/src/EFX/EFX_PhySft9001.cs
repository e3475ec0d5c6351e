/*
 * Wraps WMI instances of the EFX_PhySft9001 class. Static query methods build a WQL filter, call
 * QueryWMI and wrap each returned ManagementObject. Instance members read properties from, or
 * invoke methods on, the one ManagementObject held in wmiObj. Both constructors call SetWmiObject,
 * which rejects null, and the getters read wmiObj's indexer on every access instead of storing
 * values in this class. Query failures go to an optional QueryExceptionHandler, directly or
 * through DoException, and the caller gets an empty list or null. CheckInvariants re-queries the
 * same port and compares selected properties against that fresh snapshot.
 */
namespace Velnedor.WMI.EFX
{
	using System;
	using System.Management;
	using System.Text;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// Typed list of wrappers returned by GetCollection; the three constructors forward to the
	/// matching List&lt;T&gt; constructors, so copying from a sequence or presizing behaves as in
	/// List&lt;T&gt;.
	/// </summary>
	public class PhySft9001List : List<EFX_PhySft9001>
	{
		public PhySft9001List() {}
		public PhySft9001List(IEnumerable<EFX_PhySft9001> coll) : base(coll) {}
		public PhySft9001List(int capacity) : base(capacity) {}
	}

	public class EFX_PhySft9001 : EFX
	{
		#region Constructors
		/// <summary>
		/// Every query method in this class uses this constructor, so the wrappers they build pass
		/// no PropertyAccessHandler to the base class.
		/// </summary>
		public EFX_PhySft9001(ManagementObject mo) 
		{
			SetWmiObject(mo);
		}

		/// <summary>
		/// Passes handler to the EFX base constructor, then binds mo exactly as the one-argument
		/// form does.
		/// </summary>
		public EFX_PhySft9001(ManagementObject mo, PropertyAccessHandler handler) :
			base(handler)
		{
			SetWmiObject(mo);
		}

		/// <summary>
		/// Rebinds this wrapper to another WMI instance; every property getter and method accessor
		/// afterwards reads from or invokes against mo. Throws ArgumentNullException for null, so
		/// this path never sets wmiObj to null.
		/// </summary>
		public void SetWmiObject(ManagementObject mo) {
			if (mo == null) { throw new ArgumentNullException("mo"); }
			this.wmiObj = mo;
		}
		#endregion

		#region Collection access methods
		/// <summary>
		/// Get a collection of objects
		/// </summary>
		/// <param name="scope">The connection to WMI to use</param>
		/// <param name="filter">A filter to be placed on the WMI query, e.g. "PortId=0" or null for no filter</param>
		public static PhySft9001List GetCollection(ManagementScope scope, string filter,
			QueryExceptionHandler exHandler)
		{
			// Created before the try so that, if enumeration throws partway through, the items
			// already added are still returned to the caller.
			PhySft9001List coll = new PhySft9001List();
			try
			{
				// A null filter becomes the default "DummyInstance = false", which excludes
				// instances with that flag set; a caller-supplied filter is used verbatim and must
				// add that clause itself if those instances should be excluded.
				if (filter == null) { filter = "DummyInstance = false"; }
				ManagementObjectCollection qredObjs =
					QueryWMI(scope, "EFX_PhySft9001", filter, exHandler);
				// A null result is treated like an empty one: the list comes back empty.
				if (qredObjs != null)
				{
					foreach (ManagementObject mo in qredObjs)
					{
						coll.Add(new EFX_PhySft9001(mo));
					}
				}
			}
			catch (Exception e) // COMException gets thrown if Management service not started
			{
				// Without a handler the exception is swallowed, and the caller cannot tell a
				// failed query from one that matched nothing. The reported query text includes the
				// filter after the default substitution above.
				if (exHandler != null)
				{
					DoException(exHandler, e, "SELECT * FROM EFX_PhySft9001 WHERE " + filter,
						"from {0}", new object[] { scope.Path.Path });
				}
			}
			return coll;
		}

		/// <summary>
		/// Get a collection of objects
		/// </summary>
		/// <param name="scope">The connection to WMI to use</param>
		/// <param name="filter">A filter to be placed on the WMI query, e.g. "PortId=0" or null for no filter</param>
		public static PhySft9001List GetCollection(ManagementScope scope, string filter)
		{
			// Passes a null handler, so any query failure is silently reduced to an empty or
			// partial list.
			return GetCollection(scope, filter, null);
		}

		/// <summary>
		/// Get an ArrayList of objects
		/// </summary>
		/// <param name="scope">The connection to WMI to use</param>
		/// <param name="filter">A filter to be placed on the WMI query, e.g. "PortId=0" or null for no filter</param>
		public static ArrayList GetArrayList(ManagementScope scope, string filter)
		{
			// Non-generic variant of GetCollection, with the same default filter and wrapping but
			// no try/catch, so any exception raised while enumerating the results propagates to
			// the caller.
			ArrayList list = new ArrayList();
			if (filter == null) { filter = "DummyInstance = false"; }
			ManagementObjectCollection qredObjs = QueryWMI(scope, "EFX_PhySft9001", filter, null);
			if (qredObjs != null)
			{
				foreach (ManagementObject mo in qredObjs)
				{
					list.Add(new EFX_PhySft9001(mo));
				}
			}
			return list;
		}

		/// <summary>
		/// Get a collection of objects
		/// </summary>
		/// <param name="scope">The connection to WMI to use</param>
		public static PhySft9001List GetCollection(ManagementScope scope) { return GetCollection(scope, null); }
		#endregion

		#region Single access methods
		/// <summary>
		/// Connect to the EFX_PhySft9001 object for a given port
		/// </summary>
		public static EFX_PhySft9001 GetExactlyOne(ManagementScope scope, ulong PortId,
			QueryExceptionHandler exHandler)
		{
			// Example: PortId 7 gives the filter "DummyInstance = false AND PortId = 7", and
			// handler messages carry the same text after "SELECT * FROM EFX_PhySft9001 WHERE ".
			string query = "DummyInstance = false AND PortId = " +
				PortId.ToString();
			// Called outside the try, so an exception thrown by QueryWMI itself is not caught by
			// this method's catch block below.
			ManagementObjectCollection qredObjs = QueryWMI(scope, "EFX_PhySft9001", query, exHandler);
			try
			{
				// Deal with the possibility of zero or more than one results from the query
				if (qredObjs == null)
				{
					if (exHandler != null)
					{ exHandler(new Exception("No records returned"), "SELECT * FROM EFX_PhySft9001 WHERE " + query); }
					return null;
				}
				// Zero and multiple matches are both rejected: with two instances for the port the
				// handler receives "2 records returned" and the caller gets null, never an
				// arbitrary pick.
				if (qredObjs.Count != 1)
				{
					if (exHandler != null)
					{
						exHandler(new Exception(String.Format("{0} records returned", qredObjs.Count)),
							"SELECT * FROM EFX_PhySft9001 WHERE " + query);
					}
					return null;
				}
				// Count is 1 here, so the loop returns the sole instance on its first pass; the
				// null after it is reached only if enumeration yields nothing.
				foreach (ManagementObject mo in qredObjs)
				{
					return new EFX_PhySft9001(mo);
				}
				return null;
			}
			catch (Exception e)
			{
				// Errors while counting or enumerating are reported with the scope path appended
				// and an empty argument array, then null is returned; with no handler the failure
				// is silent.
				if (exHandler != null)
				{
					DoException(exHandler, e, "SELECT * FROM EFX_PhySft9001 WHERE " + query,
						" from " + scope.Path.Path, new object[0]);
				}
			}
			return null;
		}

		/// <summary>
		/// Instance counterpart of GetExactlyOne. The port comes from this object's own PortId
		/// property, so the method re-reads the same port through scope and returns a fresh
		/// wrapper, or null under the same zero, many or error rules. If reading PortId fails, the
		/// getter yields 0 and the query targets port 0.
		/// </summary>
		public EFX_PhySft9001 GetLatestOne(ManagementScope scope, QueryExceptionHandler exHandler)
		{
			string query = "DummyInstance = false AND PortId = " +
				PortId.ToString();
			ManagementObjectCollection qredObjs = QueryWMI(scope, "EFX_PhySft9001", query, exHandler);
			try
			{
				// Deal with the possibility of zero or more than one results from the query
				if (qredObjs == null)
				{
					if (exHandler != null)
					{ exHandler(new Exception("No records returned"), "SELECT * FROM EFX_PhySft9001 WHERE " + query); }
					return null;
				}
				// As in GetExactlyOne, any count other than 1 is reported and yields null.
				if (qredObjs.Count != 1)
				{
					if (exHandler != null)
					{
						exHandler(new Exception(String.Format("{0} records returned", qredObjs.Count)),
							"SELECT * FROM EFX_PhySft9001 WHERE " + query);
					}
					return null;
				}
				foreach (ManagementObject mo in qredObjs)
				{
					return new EFX_PhySft9001(mo);
				}
				return null;
			}
			catch (Exception e)
			{
				if (exHandler != null)
				{
					DoException(exHandler, e, "SELECT * FROM EFX_PhySft9001 WHERE " + query,
						" from " + scope.Path.Path, new object[0]);
				}
			}
			return null;
		}
		#endregion

		#region Property accessors
		
		/// <summary>
		/// Each getter below follows one pattern: index wmiObj by the WMI property name and unbox
		/// the value to the C# type. Only ManagementException is caught and turned into the type's
		/// default (false here); an unboxing failure, such as a null value for a value type, throws
		/// past the catch.
		/// </summary>
		public bool Active
		{
			get
			{
				try
				{
					return (bool)this.wmiObj["Active"];
				}
				catch (ManagementException)
				{
					return default(bool);
				}
			}
			
		}
		
		/// <summary>
		/// Reference-type result, so a failed read gives String.Empty rather than null; a property
		/// that exists but holds no value still comes back null from the cast.
		/// </summary>
		public string InstanceName
		{
			get
			{
				try
				{
					return (string)this.wmiObj["InstanceName"];
				}
				catch (ManagementException)
				{
					return String.Empty;
				}
			}
			
		}
		
		/// <summary>
		/// Printed by ToString; the query filters test this flag on the WMI side rather than
		/// through this getter.
		/// </summary>
		public bool DummyInstance
		{
			get
			{
				try
				{
					return (bool)this.wmiObj["DummyInstance"];
				}
				catch (ManagementException)
				{
					return default(bool);
				}
			}
			
		}
		
		/// <summary>
		/// Feeds the filters built by GetLatestOne and CheckInvariants; a failed read returns 0,
		/// which those filters then use as the port number.
		/// </summary>
		public ulong PortId
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PortId"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		/// <summary>
		/// Compared by CheckInvariants unless the caller's dictionary contains the key "Index".
		/// </summary>
		public uint Index
		{
			get
			{
				try
				{
					return (uint)this.wmiObj["Index"];
				}
				catch (ManagementException)
				{
					return default(uint);
				}
			}
			
		}
		
		/// <summary>
		/// Returned as the raw 64-bit value; no conversion to a date or duration is applied here.
		/// </summary>
		public ulong LastUpdate
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["LastUpdate"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong Oui
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["Oui"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PmaPmdLinkUp
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PmaPmdLinkUp"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PmaPmdRxFault
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PmaPmdRxFault"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PmaPmdTxFault
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PmaPmdTxFault"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PmaPmdSnrA
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PmaPmdSnrA"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PmaPmdSnrB
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PmaPmdSnrB"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PmaPmdSnrC
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PmaPmdSnrC"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PmaPmdSnrD
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PmaPmdSnrD"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PmaPmdRevA
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PmaPmdRevA"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PmaPmdRevB
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PmaPmdRevB"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PmaPmdRevC
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PmaPmdRevC"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PmaPmdRevD
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PmaPmdRevD"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PcsLinkUp
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PcsLinkUp"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PcsRxFault
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PcsRxFault"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PcsTxFault
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PcsTxFault"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PcsBer
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PcsBer"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PcsBlockErrors
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PcsBlockErrors"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PhyXsLinkUp
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PhyXsLinkUp"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PhyXsRxFault
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PhyXsRxFault"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PhyXsTxFault
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PhyXsTxFault"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PhyXsAlign
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PhyXsAlign"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PhyXsSyncA
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PhyXsSyncA"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PhyXsSyncB
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PhyXsSyncB"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PhyXsSyncC
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PhyXsSyncC"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong PhyXsSyncD
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["PhyXsSyncD"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong AnLinkUp
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["AnLinkUp"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong AnMaster
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["AnMaster"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong AnLocalRxOk
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["AnLocalRxOk"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong AnRemoteRxOk
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["AnRemoteRxOk"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong Cl22extLinkUp
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["Cl22extLinkUp"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		public ulong TimeNow
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["TimeNow"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}

        /// <summary>
        /// Byte-backed, so unboxing the WMI value in CableStatus_A succeeds only when the boxed
        /// value is a byte. A byte outside 0 to 5 still converts and appears as an unnamed enum
        /// value.
        /// </summary>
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
		/// A failed read yields default(CableStatus_AEnum), which is _Ok (0), so by value alone it
		/// cannot be told apart from a reported Ok status.
		/// </summary>
		public CableStatus_AEnum CableStatus_A
		{
			get
			{
				try
				{
					return (CableStatus_AEnum)this.wmiObj["CableStatus_A"];
				}
				catch (ManagementException)
				{
					return default(CableStatus_AEnum);
				}
			}
			
		}
		
		/// <summary>
		/// Unsigned 16-bit raw value; no unit conversion is applied here.
		/// </summary>
		public ushort CableLengthIndication_A
		{
			get
			{
				try
				{
					return (ushort)this.wmiObj["CableLengthIndication_A"];
				}
				catch (ManagementException)
				{
					return default(ushort);
				}
			}
			
		}

        /// <summary>
        /// Same members and values as CableStatus_AEnum but a distinct type, so a value of one
        /// cannot be assigned to the other without a cast.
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
		
		public CableStatus_BEnum CableStatus_B
		{
			get
			{
				try
				{
					return (CableStatus_BEnum)this.wmiObj["CableStatus_B"];
				}
				catch (ManagementException)
				{
					return default(CableStatus_BEnum);
				}
			}
			
		}
		
		public ushort CableLengthIndication_B
		{
			get
			{
				try
				{
					return (ushort)this.wmiObj["CableLengthIndication_B"];
				}
				catch (ManagementException)
				{
					return default(ushort);
				}
			}
			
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
		
		public CableStatus_CEnum CableStatus_C
		{
			get
			{
				try
				{
					return (CableStatus_CEnum)this.wmiObj["CableStatus_C"];
				}
				catch (ManagementException)
				{
					return default(CableStatus_CEnum);
				}
			}
			
		}
		
		public ushort CableLengthIndication_C
		{
			get
			{
				try
				{
					return (ushort)this.wmiObj["CableLengthIndication_C"];
				}
				catch (ManagementException)
				{
					return default(ushort);
				}
			}
			
		}

        public enum CableStatus_DEnum : byte
        {
            _Ok = 0,
            _Invalid = 1,
            _Open = 2,
            _Intrapairshort = 3,
            _Interpairshort = 4,
            _Busy = 5,
        }
		
		public CableStatus_DEnum CableStatus_D
		{
			get
			{
				try
				{
					return (CableStatus_DEnum)this.wmiObj["CableStatus_D"];
				}
				catch (ManagementException)
				{
					return default(CableStatus_DEnum);
				}
			}
			
		}
		
		public ushort CableLengthIndication_D
		{
			get
			{
				try
				{
					return (ushort)this.wmiObj["CableLengthIndication_D"];
				}
				catch (ManagementException)
				{
					return default(ushort);
				}
			}
			
		}
		
		/// <summary>
		/// Signed 16-bit, so negative readings are kept; a failed read gives 0, which is
		/// indistinguishable from a real zero.
		/// </summary>
		public short SignalToNoiseRatio_A
		{
			get
			{
				try
				{
					return (short)this.wmiObj["SignalToNoiseRatio_A"];
				}
				catch (ManagementException)
				{
					return default(short);
				}
			}
			
		}
		
		public short SignalToNoiseRatio_B
		{
			get
			{
				try
				{
					return (short)this.wmiObj["SignalToNoiseRatio_B"];
				}
				catch (ManagementException)
				{
					return default(short);
				}
			}
			
		}
		
		public short SignalToNoiseRatio_C
		{
			get
			{
				try
				{
					return (short)this.wmiObj["SignalToNoiseRatio_C"];
				}
				catch (ManagementException)
				{
					return default(short);
				}
			}
			
		}
		
		public short SignalToNoiseRatio_D
		{
			get
			{
				try
				{
					return (short)this.wmiObj["SignalToNoiseRatio_D"];
				}
				catch (ManagementException)
				{
					return default(short);
				}
			}
			
		}
		
		public ulong LastCableDiagnostics
		{
			get
			{
				try
				{
					return (ulong)this.wmiObj["LastCableDiagnostics"];
				}
				catch (ManagementException)
				{
					return default(ulong);
				}
			}
			
		}
		
		/// <summary>
		/// Compared by CheckInvariants unless the caller's dictionary contains the key
		/// "ShortReachMode".
		/// </summary>
		public bool ShortReachMode
		{
			get
			{
				try
				{
					return (bool)this.wmiObj["ShortReachMode"];
				}
				catch (ManagementException)
				{
					return default(bool);
				}
			}
			
		}
		#endregion

		#region Method accessors
		/// <summary>
		/// Fetches the input parameter object for the WMI method of the same name, sets BreakLink,
		/// invokes it on wmiObj and reads CompletionCode from the output. Nothing is caught, so a
		/// ManagementException from the call reaches the caller, and CompletionCode is assigned
		/// only when the invocation returns.
		/// </summary>
		public void EFX_PhySft9001_Cable_Diagnostics_Run(bool BreakLink,
			out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = this.wmiObj.GetMethodParameters("EFX_PhySft9001_Cable_Diagnostics_Run");
			inParams["BreakLink"] = BreakLink;
			// Null options means System.Management's default invocation settings.
			ManagementBaseObject outParams = this.wmiObj.InvokeMethod("EFX_PhySft9001_Cable_Diagnostics_Run", inParams, null);
			CompletionCode = (uint)outParams["CompletionCode"];
		}
		
		/// <summary>
		/// Same invoke pattern as the cable diagnostics accessor, with EnableShortReach as the only
		/// input; this code does not interpret CompletionCode and leaves that to the caller.
		/// </summary>
		public void EFX_PhySft9001_ShortReach(bool EnableShortReach,
			out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = this.wmiObj.GetMethodParameters("EFX_PhySft9001_ShortReach");
			inParams["EnableShortReach"] = EnableShortReach;
			ManagementBaseObject outParams = this.wmiObj.InvokeMethod("EFX_PhySft9001_ShortReach", inParams, null);
			CompletionCode = (uint)outParams["CompletionCode"];
		}
		#endregion

		#region Utility Functions
		/// <summary>
		/// Re-reads this port through scope and compares PortId, Index and ShortReachMode of this
		/// wrapper against the fresh snapshot; a key present in dict skips that property. Returns
		/// true with an empty err when nothing differs. Example: this.Index 3 against a fresh Index
		/// 4 gives err "Expected Index=3, got 4" plus a newline, and returns false.
		/// </summary>
		public bool CheckInvariants(ManagementScope scope, Dictionary<string, bool> dict, out string err)
		{
			StringBuilder sb = new StringBuilder();
			// The fresh query filters on DummyInstance as well as PortId, so a placeholder for
			// the same port does not make the count exceed 1.
			PhySft9001List coll = GetCollection(scope, "DummyInstance = false AND PortId = " + this.PortId);
			// Ensure one-to-one correspondance
			if (coll.Count != 1)
			{
				// GetCollection is called here without a handler, so a failed query shows up only
				// as a count of 0 in this message.
				err = string.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", coll.Count);
				return false;
			}
			// A null dict means every listed property is compared; the substitute is a local, so
			// the caller's argument is unchanged.
			if (dict == null) { dict = new Dictionary<string, bool>(); }
			// Each check appends its own line, so several mismatches accumulate in err instead of
			// stopping at the first.
			if (!dict.ContainsKey("PortId") && this.PortId != coll[0].PortId)
			{ sb.AppendFormat("Expected PortId={0}, got {1}" + Environment.NewLine, this.PortId, coll[0].PortId); }
			if (!dict.ContainsKey("Index") && this.Index != coll[0].Index)
			{ sb.AppendFormat("Expected Index={0}, got {1}" + Environment.NewLine, this.Index, coll[0].Index); }
			if (!dict.ContainsKey("ShortReachMode") && this.ShortReachMode != coll[0].ShortReachMode)
			{ sb.AppendFormat("Expected ShortReachMode={0}, got {1}" + Environment.NewLine, this.ShortReachMode, coll[0].ShortReachMode); }

			err = sb.ToString();
			// Each appended line carries text, so after Trim the length is zero only when no
			// mismatch was recorded.
			return err.Trim().Length == 0;
		}

		/// <summary>
		/// Each line re-reads wmiObj through the property getters, so the text reflects the wrapped
		/// object at call time and failed reads print as defaults. Enum values print by name, such
		/// as _Open, and an undeclared value prints as its number. Active and InstanceName are not
		/// included.
		/// </summary>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("EFX_PhySft9001:" + Environment.NewLine);
			sb.AppendFormat("  DummyInstance : {0}{1}", this.DummyInstance, Environment.NewLine);
			sb.AppendFormat("  PortId : {0}{1}", this.PortId, Environment.NewLine);
			sb.AppendFormat("  Index : {0}{1}", this.Index, Environment.NewLine);
			sb.AppendFormat("  LastUpdate : {0}{1}", this.LastUpdate, Environment.NewLine);
			sb.AppendFormat("  Oui : {0}{1}", this.Oui, Environment.NewLine);
			sb.AppendFormat("  PmaPmdLinkUp : {0}{1}", this.PmaPmdLinkUp, Environment.NewLine);
			sb.AppendFormat("  PmaPmdRxFault : {0}{1}", this.PmaPmdRxFault, Environment.NewLine);
			sb.AppendFormat("  PmaPmdTxFault : {0}{1}", this.PmaPmdTxFault, Environment.NewLine);
			sb.AppendFormat("  PmaPmdSnrA : {0}{1}", this.PmaPmdSnrA, Environment.NewLine);
			sb.AppendFormat("  PmaPmdSnrB : {0}{1}", this.PmaPmdSnrB, Environment.NewLine);
			sb.AppendFormat("  PmaPmdSnrC : {0}{1}", this.PmaPmdSnrC, Environment.NewLine);
			sb.AppendFormat("  PmaPmdSnrD : {0}{1}", this.PmaPmdSnrD, Environment.NewLine);
			sb.AppendFormat("  PmaPmdRevA : {0}{1}", this.PmaPmdRevA, Environment.NewLine);
			sb.AppendFormat("  PmaPmdRevB : {0}{1}", this.PmaPmdRevB, Environment.NewLine);
			sb.AppendFormat("  PmaPmdRevC : {0}{1}", this.PmaPmdRevC, Environment.NewLine);
			sb.AppendFormat("  PmaPmdRevD : {0}{1}", this.PmaPmdRevD, Environment.NewLine);
			sb.AppendFormat("  PcsLinkUp : {0}{1}", this.PcsLinkUp, Environment.NewLine);
			sb.AppendFormat("  PcsRxFault : {0}{1}", this.PcsRxFault, Environment.NewLine);
			sb.AppendFormat("  PcsTxFault : {0}{1}", this.PcsTxFault, Environment.NewLine);
			sb.AppendFormat("  PcsBer : {0}{1}", this.PcsBer, Environment.NewLine);
			sb.AppendFormat("  PcsBlockErrors : {0}{1}", this.PcsBlockErrors, Environment.NewLine);
			sb.AppendFormat("  PhyXsLinkUp : {0}{1}", this.PhyXsLinkUp, Environment.NewLine);
			sb.AppendFormat("  PhyXsRxFault : {0}{1}", this.PhyXsRxFault, Environment.NewLine);
			sb.AppendFormat("  PhyXsTxFault : {0}{1}", this.PhyXsTxFault, Environment.NewLine);
			sb.AppendFormat("  PhyXsAlign : {0}{1}", this.PhyXsAlign, Environment.NewLine);
			sb.AppendFormat("  PhyXsSyncA : {0}{1}", this.PhyXsSyncA, Environment.NewLine);
			sb.AppendFormat("  PhyXsSyncB : {0}{1}", this.PhyXsSyncB, Environment.NewLine);
			sb.AppendFormat("  PhyXsSyncC : {0}{1}", this.PhyXsSyncC, Environment.NewLine);
			sb.AppendFormat("  PhyXsSyncD : {0}{1}", this.PhyXsSyncD, Environment.NewLine);
			sb.AppendFormat("  AnLinkUp : {0}{1}", this.AnLinkUp, Environment.NewLine);
			sb.AppendFormat("  AnMaster : {0}{1}", this.AnMaster, Environment.NewLine);
			sb.AppendFormat("  AnLocalRxOk : {0}{1}", this.AnLocalRxOk, Environment.NewLine);
			sb.AppendFormat("  AnRemoteRxOk : {0}{1}", this.AnRemoteRxOk, Environment.NewLine);
			sb.AppendFormat("  Cl22extLinkUp : {0}{1}", this.Cl22extLinkUp, Environment.NewLine);
			sb.AppendFormat("  TimeNow : {0}{1}", this.TimeNow, Environment.NewLine);
			sb.AppendFormat("  CableStatus_A : {0}{1}", this.CableStatus_A, Environment.NewLine);
			sb.AppendFormat("  CableLengthIndication_A : {0}{1}", this.CableLengthIndication_A, Environment.NewLine);
			sb.AppendFormat("  CableStatus_B : {0}{1}", this.CableStatus_B, Environment.NewLine);
			sb.AppendFormat("  CableLengthIndication_B : {0}{1}", this.CableLengthIndication_B, Environment.NewLine);
			sb.AppendFormat("  CableStatus_C : {0}{1}", this.CableStatus_C, Environment.NewLine);
			sb.AppendFormat("  CableLengthIndication_C : {0}{1}", this.CableLengthIndication_C, Environment.NewLine);
			sb.AppendFormat("  CableStatus_D : {0}{1}", this.CableStatus_D, Environment.NewLine);
			sb.AppendFormat("  CableLengthIndication_D : {0}{1}", this.CableLengthIndication_D, Environment.NewLine);
			sb.AppendFormat("  SignalToNoiseRatio_A : {0}{1}", this.SignalToNoiseRatio_A, Environment.NewLine);
			sb.AppendFormat("  SignalToNoiseRatio_B : {0}{1}", this.SignalToNoiseRatio_B, Environment.NewLine);
			sb.AppendFormat("  SignalToNoiseRatio_C : {0}{1}", this.SignalToNoiseRatio_C, Environment.NewLine);
			sb.AppendFormat("  SignalToNoiseRatio_D : {0}{1}", this.SignalToNoiseRatio_D, Environment.NewLine);
			sb.AppendFormat("  LastCableDiagnostics : {0}{1}", this.LastCableDiagnostics, Environment.NewLine);
			sb.AppendFormat("  ShortReachMode : {0}{1}", this.ShortReachMode, Environment.NewLine);
			return sb.ToString();
		}
		#endregion
	}
}
