/*
 * Wraps WMI objects of class EFX_Mac as typed, read-only records of per-port counters, and offers
 * static queries that build them from a management scope. A query runs through the inherited
 * QueryWMI, and each returned ManagementObject is wrapped by a constructor that passes it to
 * SetWmiObject. SetWmiObject rejects null and stores the object in the inherited wmiObj field,
 * which every property then reads by name, turning a ManagementException into a default value. The
 * collection queries add DummyInstance = false only when no filter is given, while the single-port
 * lookups always add it. GetExactlyOne, GetLatestOne and CheckInvariants look up one port by
 * PortId and treat any result count other than one as a failure.
 */
using System;
using System.Management;
using System.Collections.Generic;

namespace Velnedor.WMI.EFX
{

	/// <summary>
	/// Declares no fields of its own; all data comes from the one ManagementObject held in wmiObj,
	/// and each value is read through a property on access.
	/// </summary>
	public class EFX_Mac : EFX
	{
		/// <summary>
		/// Any object passed in must be non-null, or SetWmiObject throws ArgumentNullException, so
		/// no instance exists without a stored object.
		/// </summary>
		public EFX_Mac(ManagementObject mo)
		{
			SetWmiObject(mo);
		}

		/// <summary>
		/// handler goes to the base constructor. The getters in this class never call it; they
		/// catch ManagementException themselves.
		/// </summary>
		public EFX_Mac(ManagementObject mo, PropertyAccessHandler handler)
			: base(handler)
		{
			SetWmiObject(mo);
		}

		/// <summary>
		/// Public, so a caller can point an existing wrapper at another object, and all later
		/// property reads come from the new one. Null is refused before the field is touched, so a
		/// failed call leaves the previous object in place.
		/// </summary>
		public void SetWmiObject(ManagementObject mo)
		{
			if (mo == null) {
				throw new ArgumentNullException("mo");
			}
			wmiObj = mo;
		}

		/// <summary>
		/// Never returns null. The list is empty on a null collection, on no matches, or when an
		/// exception hits before any wrapper is added. It holds the wrappers built so far when the
		/// failure comes during enumeration. Wrappers use the one-argument constructor, so none
		/// carries a PropertyAccessHandler. Without exHandler, every exception is swallowed
		/// silently.
		/// </summary>
		public static MacList GetCollection(ManagementScope scope, string filter, QueryExceptionHandler exHandler)
		{

			// Created before the try block so it can be returned whatever happens inside it.
			MacList ret = new MacList();


			try {

				// Only null triggers the default, and an empty string is passed on as it is. A
				// caller's filter replaces the default entirely, so it must add DummyInstance =
				// false itself to keep excluding those instances.
				if (filter == null) {
					filter = "DummyInstance = false";
				}
				// The class name and the filter are passed separately. The SELECT text rebuilt in
				// the catch block is used only for reporting.
				ManagementObjectCollection c = QueryWMI(scope, "EFX_Mac", filter, exHandler);
				if (c != null) {
					// Each result becomes its own wrapper, in the order the collection yields
					// them; no sorting or de-duplication is done here.
					foreach (ManagementObject mo in c) {
						ret.Add(new EFX_Mac(mo));
					}
				}
			} catch (Exception ex) {

				if (exHandler != null) {
					// If the failure came after the default was applied, filter already holds the
					// default, so the reported query text matches the query that ran. The scope
					// path is passed as the argument for the from {0} context.
					DoException(exHandler, ex, "SELECT * FROM EFX_Mac WHERE "+filter, "from {0}", scope.Path.Path);
				}
			}

			return ret;

		}

		/// <summary>
		/// Convenience overload with no handler, so a failure gives an empty or partial list with
		/// nothing reported.
		/// </summary>
		public static MacList GetCollection(ManagementScope scope, string filter)
		{
			return GetCollection(scope, filter, null);
		}

		/// <summary>
		/// Runs the same query as GetCollection but returns an untyped ArrayList of EFX_Mac items.
		/// It has no try block, so an exception from QueryWMI or from enumerating the results
		/// reaches the caller instead of being swallowed.
		/// </summary>
		public static System.Collections.ArrayList GetArrayList(ManagementScope scope, string filter)
		{

			System.Collections.ArrayList coll = new System.Collections.ArrayList();

			// Same null-only default as GetCollection, so an explicit filter again replaces it.
			if (filter == null) {
				filter = "DummyInstance = false";
			}
			ManagementObjectCollection c = QueryWMI(scope, "EFX_Mac", filter, null);
			if (c != null) {
				foreach (ManagementObject mo in c) {
					coll.Add(new EFX_Mac(mo));
				}
			}

			return coll;

		}

		/// <summary>
		/// Uses the default filter, so the list holds every EFX_Mac instance in scope whose
		/// DummyInstance is false.
		/// </summary>
		public static MacList GetCollection(ManagementScope scope)
		{
			return GetCollection(scope, null);
		}

		/// <summary>
		/// Looks up one port. For example, PortId 12 gives the filter DummyInstance = false AND
		/// PortId = 12. Returns null on a null collection, on zero or several matches, or on an
		/// exception, and reports each case to exHandler when one is given.
		/// </summary>
		public static EFX_Mac GetExactlyOne(ManagementScope scope, UInt64 PortId, QueryExceptionHandler exHandler)
		{

			// The query runs before the try block, so anything this call throws is not caught by
			// the handler below.
			ManagementObjectCollection c = QueryWMI(scope, "EFX_Mac", "DummyInstance = false AND PortId = " + PortId.ToString(), exHandler);
			try {

				// A null collection is reported as No records returned, along with the query text.
				// This is kept apart from the zero-count case below.
				if (c == null) {
					if (exHandler != null) {
						exHandler(new Exception("No records returned"), "SELECT * FROM EFX_Mac WHERE DummyInstance = false AND PortId = " + PortId.ToString());
					}
					return null;
				}

				// Count is checked before enumeration. With two matches the handler receives 2
				// records returned and no wrapper is made, so duplicates never resolve to either
				// record.
				if (c.Count != 1) {
					if (exHandler != null) {
						exHandler(new Exception(String.Format("{0} records returned", c.Count)), "SELECT * FROM EFX_Mac WHERE DummyInstance = false AND PortId = " + PortId.ToString());
					}
					return null;
				}

				// Count was exactly one, so the first iteration returns. The return null after the
				// loop is reached only if enumeration yields nothing despite that count.
				foreach (ManagementObject mo in c) {
					return new EFX_Mac(mo);
				}

				return null;
			} catch (Exception ex) {

				if (exHandler != null) {
					// Unlike GetCollection, the context here is a ready-made string starting with
					// from, not a format string with a separate argument.
					DoException(exHandler, ex, "SELECT * FROM EFX_Mac WHERE DummyInstance = false AND PortId = " + PortId.ToString(), " from " + scope.Path.Path);
				}

				return null;
			}
		}

		/// <summary>
		/// Instance form of GetExactlyOne. The port comes from this record's own PortId, so it
		/// re-reads the same port from scope and returns a new wrapper on success, leaving this
		/// instance untouched. If reading PortId raises a ManagementException, the value becomes 0
		/// and the lookup targets port 0.
		/// </summary>
		public EFX_Mac GetLatestOne(ManagementScope scope, QueryExceptionHandler exHandler)
		{

			ManagementObjectCollection c = QueryWMI(scope, "EFX_Mac", "DummyInstance = false AND PortId = " + PortId.ToString(), exHandler);
			try {

				if (c == null) {
					if (exHandler != null) {
						exHandler(new Exception("No records returned"), "SELECT * FROM EFX_Mac WHERE DummyInstance = false AND PortId = " + PortId.ToString());
					}
					return null;
				}

				// Same rule as the static lookup: zero or several matches give null, plus a report
				// that includes the count.
				if (c.Count != 1) {
					if (exHandler != null) {
						exHandler(new Exception(String.Format("{0} records returned", c.Count)), "SELECT * FROM EFX_Mac WHERE DummyInstance = false AND PortId = " + PortId.ToString());
					}
					return null;
				}

				foreach (ManagementObject mo in c) {
					// The new wrapper is built without a PropertyAccessHandler, even when this
					// instance was constructed with one.
					return new EFX_Mac(mo);
				}

				return null;
			} catch (Exception ex) {

				// Catches exceptions raised while counting or enumerating the results. The query
				// itself ran before the try block.
				if (exHandler != null) {
					DoException(exHandler, ex, "SELECT * FROM EFX_Mac WHERE DummyInstance = false AND PortId = " + PortId.ToString(), " from " + scope.Path.Path);
				}

				return null;
			}
		}

		/// <summary>
		/// Each getter reads the named property from wmiObj on every access and catches only
		/// ManagementException, returning a default. Other exceptions reach the caller, such as an
		/// InvalidCastException when the stored value has another type, or a NullReferenceException
		/// when a value-typed property holds null.
		/// </summary>
		public Boolean Active {
			get {
				try {
					return (Boolean)wmiObj["Active"];
				} catch (ManagementException) {
					return false;
				}
			}
		}

		/// <summary>
		/// Falls back to an empty string only on a ManagementException. A property that is present
		/// but null casts to null and is returned as null, so callers must handle both.
		/// </summary>
		public String InstanceName {
			get {
				try {
					return (String)wmiObj["InstanceName"];
				} catch (ManagementException) {
					return "";
				}
			}
		}

		/// <summary>
		/// This is the flag the query filters test, and a failed read also gives false.
		/// </summary>
		public Boolean DummyInstance {
			get {
				try {
					return (Boolean)wmiObj["DummyInstance"];
				} catch (ManagementException) {
					return false;
				}
			}
		}

		/// <summary>
		/// The key for every single-port lookup in this class. Its fallback of 0 means a failed
		/// read cannot be told apart from a real port 0, and a lookup would then query port 0.
		/// </summary>
		public UInt64 PortId {
			get {
				try {
					return (UInt64)wmiObj["PortId"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Compared against a fresh snapshot in CheckInvariants unless the caller's dictionary
		/// contains the key Index.
		/// </summary>
		public UInt32 Index {
			get {
				try {
					return (UInt32)wmiObj["Index"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Like every counter below, returns 0 when the read fails, so a zero can mean either a
		/// real zero or an unavailable property.
		/// </summary>
		public UInt64 LastUpdate {
			get {
				try {
					return (UInt64)wmiObj["LastUpdate"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Reading a name the object lacks raises a ManagementException, so a misspelled property
		/// string in any of these getters returns 0 silently instead of failing.
		/// </summary>
		public UInt64 RxOctets {
			get {
				try {
					return (UInt64)wmiObj["RxOctets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxPkts {
			get {
				try {
					return (UInt64)wmiObj["RxPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxUnicstPkts {
			get {
				try {
					return (UInt64)wmiObj["RxUnicstPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxMulticstPkts {
			get {
				try {
					return (UInt64)wmiObj["RxMulticstPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxBrdcstPkts {
			get {
				try {
					return (UInt64)wmiObj["RxBrdcstPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxPausePkts {
			get {
				try {
					return (UInt64)wmiObj["RxPausePkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxLe64Pkts {
			get {
				try {
					return (UInt64)wmiObj["RxLe64Pkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 Rx65To127Pkts {
			get {
				try {
					return (UInt64)wmiObj["Rx65To127Pkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 Rx128To255Pkts {
			get {
				try {
					return (UInt64)wmiObj["Rx128To255Pkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 Rx256To511Pkts {
			get {
				try {
					return (UInt64)wmiObj["Rx256To511Pkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 Rx512To1023Pkts {
			get {
				try {
					return (UInt64)wmiObj["Rx512To1023Pkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 Rx1024To15xxPkts {
			get {
				try {
					return (UInt64)wmiObj["Rx1024To15xxPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxGe15xxPkts {
			get {
				try {
					return (UInt64)wmiObj["RxGe15xxPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxErrors {
			get {
				try {
					return (UInt64)wmiObj["RxErrors"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxFcsErrors {
			get {
				try {
					return (UInt64)wmiObj["RxFcsErrors"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxDropEvents {
			get {
				try {
					return (UInt64)wmiObj["RxDropEvents"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxFalseCarrierErrors {
			get {
				try {
					return (UInt64)wmiObj["RxFalseCarrierErrors"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxSymbolErrors {
			get {
				try {
					return (UInt64)wmiObj["RxSymbolErrors"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxAlignErrors {
			get {
				try {
					return (UInt64)wmiObj["RxAlignErrors"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxInternalErrors {
			get {
				try {
					return (UInt64)wmiObj["RxInternalErrors"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxJabberPkts {
			get {
				try {
					return (UInt64)wmiObj["RxJabberPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// The four lane getters in each of these groups differ only in the property name they
		/// read. A wrong digit in the string would report another lane's value with no error.
		/// </summary>
		public UInt64 RxLane0CharErr {
			get {
				try {
					return (UInt64)wmiObj["RxLane0CharErr"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxLane1CharErr {
			get {
				try {
					return (UInt64)wmiObj["RxLane1CharErr"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxLane2CharErr {
			get {
				try {
					return (UInt64)wmiObj["RxLane2CharErr"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxLane3CharErr {
			get {
				try {
					return (UInt64)wmiObj["RxLane3CharErr"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxLane0DispErr {
			get {
				try {
					return (UInt64)wmiObj["RxLane0DispErr"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxLane1DispErr {
			get {
				try {
					return (UInt64)wmiObj["RxLane1DispErr"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxLane2DispErr {
			get {
				try {
					return (UInt64)wmiObj["RxLane2DispErr"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxLane3DispErr {
			get {
				try {
					return (UInt64)wmiObj["RxLane3DispErr"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxMatchFault {
			get {
				try {
					return (UInt64)wmiObj["RxMatchFault"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxNodescDropCnt {
			get {
				try {
					return (UInt64)wmiObj["RxNodescDropCnt"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Transmit-side counters follow the same read-and-default pattern. Nothing in this class
		/// checks them against the receive-side counters or against each other.
		/// </summary>
		public UInt64 TxOctets {
			get {
				try {
					return (UInt64)wmiObj["TxOctets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxPkts {
			get {
				try {
					return (UInt64)wmiObj["TxPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxUnicstPkts {
			get {
				try {
					return (UInt64)wmiObj["TxUnicstPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxMulticstPkts {
			get {
				try {
					return (UInt64)wmiObj["TxMulticstPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxBrdcstPkts {
			get {
				try {
					return (UInt64)wmiObj["TxBrdcstPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxPausePkts {
			get {
				try {
					return (UInt64)wmiObj["TxPausePkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxLe64Pkts {
			get {
				try {
					return (UInt64)wmiObj["TxLe64Pkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 Tx65To127Pkts {
			get {
				try {
					return (UInt64)wmiObj["Tx65To127Pkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 Tx128To255Pkts {
			get {
				try {
					return (UInt64)wmiObj["Tx128To255Pkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 Tx256To511Pkts {
			get {
				try {
					return (UInt64)wmiObj["Tx256To511Pkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 Tx512To1023Pkts {
			get {
				try {
					return (UInt64)wmiObj["Tx512To1023Pkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 Tx1024To15xxPkts {
			get {
				try {
					return (UInt64)wmiObj["Tx1024To15xxPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxGe15xxPkts {
			get {
				try {
					return (UInt64)wmiObj["TxGe15xxPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxErrors {
			get {
				try {
					return (UInt64)wmiObj["TxErrors"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxSglColPkts {
			get {
				try {
					return (UInt64)wmiObj["TxSglColPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxMultColPkts {
			get {
				try {
					return (UInt64)wmiObj["TxMultColPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxExColPkts {
			get {
				try {
					return (UInt64)wmiObj["TxExColPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxLateColPkts {
			get {
				try {
					return (UInt64)wmiObj["TxLateColPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxDefPkts {
			get {
				try {
					return (UInt64)wmiObj["TxDefPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 TxExDefPkts {
			get {
				try {
					return (UInt64)wmiObj["TxExDefPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Values are returned as stored. Any arithmetic between them, such as the difference
		/// between two snapshots, is left to callers, and the UInt64 type gives no protection
		/// against subtracting a larger value.
		/// </summary>
		public UInt64 PmTruncBbOverflow {
			get {
				try {
					return (UInt64)wmiObj["PmTruncBbOverflow"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 PmDiscardBbOverflow {
			get {
				try {
					return (UInt64)wmiObj["PmDiscardBbOverflow"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 PmTruncVfifoFull {
			get {
				try {
					return (UInt64)wmiObj["PmTruncVfifoFull"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 PmDiscardVfifoFull {
			get {
				try {
					return (UInt64)wmiObj["PmDiscardVfifoFull"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 PmTruncQbb {
			get {
				try {
					return (UInt64)wmiObj["PmTruncQbb"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 PmDiscardQbb {
			get {
				try {
					return (UInt64)wmiObj["PmDiscardQbb"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 PmDiscardMapping {
			get {
				try {
					return (UInt64)wmiObj["PmDiscardMapping"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxdpQDisabledPkts {
			get {
				try {
					return (UInt64)wmiObj["RxdpQDisabledPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxdpDiDroppedPkts {
			get {
				try {
					return (UInt64)wmiObj["RxdpDiDroppedPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxdpStreamingPkts {
			get {
				try {
					return (UInt64)wmiObj["RxdpStreamingPkts"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxdpHlbFetch {
			get {
				try {
					return (UInt64)wmiObj["RxdpHlbFetch"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 RxdpHlbWait {
			get {
				try {
					return (UInt64)wmiObj["RxdpHlbWait"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// The string key must match the WMI property name exactly, since the getter passes it on
		/// unchanged.
		/// </summary>
		public UInt64 VadapterRxUnicastPackets {
			get {
				try {
					return (UInt64)wmiObj["VadapterRxUnicastPackets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterRxUnicastBytes {
			get {
				try {
					return (UInt64)wmiObj["VadapterRxUnicastBytes"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterRxMulticastPackets {
			get {
				try {
					return (UInt64)wmiObj["VadapterRxMulticastPackets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterRxMulticastBytes {
			get {
				try {
					return (UInt64)wmiObj["VadapterRxMulticastBytes"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterRxBroadcastPackets {
			get {
				try {
					return (UInt64)wmiObj["VadapterRxBroadcastPackets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterRxBroadcastBytes {
			get {
				try {
					return (UInt64)wmiObj["VadapterRxBroadcastBytes"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterRxBadPackets {
			get {
				try {
					return (UInt64)wmiObj["VadapterRxBadPackets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterRxBadBytes {
			get {
				try {
					return (UInt64)wmiObj["VadapterRxBadBytes"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterRxOverflow {
			get {
				try {
					return (UInt64)wmiObj["VadapterRxOverflow"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterTxUnicastPackets {
			get {
				try {
					return (UInt64)wmiObj["VadapterTxUnicastPackets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterTxUnicastBytes {
			get {
				try {
					return (UInt64)wmiObj["VadapterTxUnicastBytes"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterTxMulticastPackets {
			get {
				try {
					return (UInt64)wmiObj["VadapterTxMulticastPackets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterTxMulticastBytes {
			get {
				try {
					return (UInt64)wmiObj["VadapterTxMulticastBytes"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterTxBroadcastPackets {
			get {
				try {
					return (UInt64)wmiObj["VadapterTxBroadcastPackets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterTxBroadcastBytes {
			get {
				try {
					return (UInt64)wmiObj["VadapterTxBroadcastBytes"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterTxBadPackets {
			get {
				try {
					return (UInt64)wmiObj["VadapterTxBadPackets"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterTxBadBytes {
			get {
				try {
					return (UInt64)wmiObj["VadapterTxBadBytes"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		public UInt64 VadapterTxOverflow {
			get {
				try {
					return (UInt64)wmiObj["VadapterTxOverflow"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Read like any counter, so a failed read gives 0. ToString prints it last.
		/// </summary>
		public UInt64 TimeNow {
			get {
				try {
					return (UInt64)wmiObj["TimeNow"];
				} catch (ManagementException) {
					return 0;
				}
			}
		}

		/// <summary>
		/// Compares this record with a fresh snapshot of the same port. A count other than one
		/// fails at once with a message that gives the count, and no fields are compared. Any key
		/// present in dict skips that field's comparison, whatever its bool value. The check passes
		/// when err is empty or holds only whitespace.
		/// </summary>
		public bool CheckInvariants(ManagementScope scope, Dictionary<string, bool> dict, out string err)
		{
			// Collects one line for each mismatched field.
			System.Text.StringBuilder s = new System.Text.StringBuilder();
			// Uses this record's PortId; for example, 5 gives DummyInstance = false AND PortId =
			// 5, the same filter as the single-port lookups.
			string filter = "DummyInstance = false AND PortId = " + PortId.ToString();
			// Goes through the overload with no handler, so a failed query returns an empty list
			// and shows up below as a count of 0, not as an exception.
			MacList c = GetCollection(scope, filter);
			if (c.Count != 1) {
				err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", c.Count);
				return false;
			}

			// A null dictionary means compare everything. Replacing it keeps the ContainsKey
			// checks below from throwing.
			if (dict == null) {
				dict = new Dictionary<string, bool>();
			}
			// c[0] is the fresh snapshot, and only PortId and Index are compared. A mismatch adds
			// a line such as Expected Index=3, got 4, followed by a newline.
			if ((!dict.ContainsKey("PortId")) && PortId != c[0].PortId) {
				s.AppendFormat("Expected PortId={0}, got {1}" + Environment.NewLine, PortId, c[0].PortId);
			}
			if ((!dict.ContainsKey("Index")) && Index != c[0].Index) {
				s.AppendFormat("Expected Index={0}, got {1}" + Environment.NewLine, Index, c[0].Index);
			}

			// err is assigned on both return paths, as the out parameter requires, and is the
			// empty string when nothing differed.
			err = s.ToString();
			return err.Trim().Length == 0;
		}

		/// <summary>
		/// Builds a multi-line dump. A header line EFX_Mac: is followed by one indented Name :
		/// value line for each listed property, in declaration order, and every line ends in
		/// Environment.NewLine. Active and InstanceName are not listed.
		/// </summary>
		public override string ToString()
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			sb.Append("EFX_Mac:" + Environment.NewLine);
			// Every value comes through its getter, so a failed read prints as False or 0 instead
			// of breaking the dump. For example, PortId 3 prints as two spaces, PortId : 3.
			sb.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
			sb.AppendFormat("  PortId : {0}{1}", PortId, Environment.NewLine);
			sb.AppendFormat("  Index : {0}{1}", Index, Environment.NewLine);
			sb.AppendFormat("  LastUpdate : {0}{1}", LastUpdate, Environment.NewLine);
			sb.AppendFormat("  RxOctets : {0}{1}", RxOctets, Environment.NewLine);
			sb.AppendFormat("  RxPkts : {0}{1}", RxPkts, Environment.NewLine);
			sb.AppendFormat("  RxUnicstPkts : {0}{1}", RxUnicstPkts, Environment.NewLine);
			sb.AppendFormat("  RxMulticstPkts : {0}{1}", RxMulticstPkts, Environment.NewLine);
			sb.AppendFormat("  RxBrdcstPkts : {0}{1}", RxBrdcstPkts, Environment.NewLine);
			sb.AppendFormat("  RxPausePkts : {0}{1}", RxPausePkts, Environment.NewLine);
			sb.AppendFormat("  RxLe64Pkts : {0}{1}", RxLe64Pkts, Environment.NewLine);
			sb.AppendFormat("  Rx65To127Pkts : {0}{1}", Rx65To127Pkts, Environment.NewLine);
			sb.AppendFormat("  Rx128To255Pkts : {0}{1}", Rx128To255Pkts, Environment.NewLine);
			sb.AppendFormat("  Rx256To511Pkts : {0}{1}", Rx256To511Pkts, Environment.NewLine);
			sb.AppendFormat("  Rx512To1023Pkts : {0}{1}", Rx512To1023Pkts, Environment.NewLine);
			sb.AppendFormat("  Rx1024To15xxPkts : {0}{1}", Rx1024To15xxPkts, Environment.NewLine);
			sb.AppendFormat("  RxGe15xxPkts : {0}{1}", RxGe15xxPkts, Environment.NewLine);
			sb.AppendFormat("  RxErrors : {0}{1}", RxErrors, Environment.NewLine);
			sb.AppendFormat("  RxFcsErrors : {0}{1}", RxFcsErrors, Environment.NewLine);
			sb.AppendFormat("  RxDropEvents : {0}{1}", RxDropEvents, Environment.NewLine);
			sb.AppendFormat("  RxFalseCarrierErrors : {0}{1}", RxFalseCarrierErrors, Environment.NewLine);
			sb.AppendFormat("  RxSymbolErrors : {0}{1}", RxSymbolErrors, Environment.NewLine);
			sb.AppendFormat("  RxAlignErrors : {0}{1}", RxAlignErrors, Environment.NewLine);
			sb.AppendFormat("  RxInternalErrors : {0}{1}", RxInternalErrors, Environment.NewLine);
			sb.AppendFormat("  RxJabberPkts : {0}{1}", RxJabberPkts, Environment.NewLine);
			sb.AppendFormat("  RxLane0CharErr : {0}{1}", RxLane0CharErr, Environment.NewLine);
			sb.AppendFormat("  RxLane1CharErr : {0}{1}", RxLane1CharErr, Environment.NewLine);
			sb.AppendFormat("  RxLane2CharErr : {0}{1}", RxLane2CharErr, Environment.NewLine);
			sb.AppendFormat("  RxLane3CharErr : {0}{1}", RxLane3CharErr, Environment.NewLine);
			sb.AppendFormat("  RxLane0DispErr : {0}{1}", RxLane0DispErr, Environment.NewLine);
			sb.AppendFormat("  RxLane1DispErr : {0}{1}", RxLane1DispErr, Environment.NewLine);
			sb.AppendFormat("  RxLane2DispErr : {0}{1}", RxLane2DispErr, Environment.NewLine);
			sb.AppendFormat("  RxLane3DispErr : {0}{1}", RxLane3DispErr, Environment.NewLine);
			sb.AppendFormat("  RxMatchFault : {0}{1}", RxMatchFault, Environment.NewLine);
			sb.AppendFormat("  RxNodescDropCnt : {0}{1}", RxNodescDropCnt, Environment.NewLine);
			sb.AppendFormat("  TxOctets : {0}{1}", TxOctets, Environment.NewLine);
			sb.AppendFormat("  TxPkts : {0}{1}", TxPkts, Environment.NewLine);
			sb.AppendFormat("  TxUnicstPkts : {0}{1}", TxUnicstPkts, Environment.NewLine);
			sb.AppendFormat("  TxMulticstPkts : {0}{1}", TxMulticstPkts, Environment.NewLine);
			sb.AppendFormat("  TxBrdcstPkts : {0}{1}", TxBrdcstPkts, Environment.NewLine);
			sb.AppendFormat("  TxPausePkts : {0}{1}", TxPausePkts, Environment.NewLine);
			sb.AppendFormat("  TxLe64Pkts : {0}{1}", TxLe64Pkts, Environment.NewLine);
			sb.AppendFormat("  Tx65To127Pkts : {0}{1}", Tx65To127Pkts, Environment.NewLine);
			sb.AppendFormat("  Tx128To255Pkts : {0}{1}", Tx128To255Pkts, Environment.NewLine);
			sb.AppendFormat("  Tx256To511Pkts : {0}{1}", Tx256To511Pkts, Environment.NewLine);
			sb.AppendFormat("  Tx512To1023Pkts : {0}{1}", Tx512To1023Pkts, Environment.NewLine);
			sb.AppendFormat("  Tx1024To15xxPkts : {0}{1}", Tx1024To15xxPkts, Environment.NewLine);
			sb.AppendFormat("  TxGe15xxPkts : {0}{1}", TxGe15xxPkts, Environment.NewLine);
			sb.AppendFormat("  TxErrors : {0}{1}", TxErrors, Environment.NewLine);
			sb.AppendFormat("  TxSglColPkts : {0}{1}", TxSglColPkts, Environment.NewLine);
			sb.AppendFormat("  TxMultColPkts : {0}{1}", TxMultColPkts, Environment.NewLine);
			sb.AppendFormat("  TxExColPkts : {0}{1}", TxExColPkts, Environment.NewLine);
			sb.AppendFormat("  TxLateColPkts : {0}{1}", TxLateColPkts, Environment.NewLine);
			sb.AppendFormat("  TxDefPkts : {0}{1}", TxDefPkts, Environment.NewLine);
			sb.AppendFormat("  TxExDefPkts : {0}{1}", TxExDefPkts, Environment.NewLine);
			sb.AppendFormat("  PmTruncBbOverflow : {0}{1}", PmTruncBbOverflow, Environment.NewLine);
			sb.AppendFormat("  PmDiscardBbOverflow : {0}{1}", PmDiscardBbOverflow, Environment.NewLine);
			sb.AppendFormat("  PmTruncVfifoFull : {0}{1}", PmTruncVfifoFull, Environment.NewLine);
			sb.AppendFormat("  PmDiscardVfifoFull : {0}{1}", PmDiscardVfifoFull, Environment.NewLine);
			sb.AppendFormat("  PmTruncQbb : {0}{1}", PmTruncQbb, Environment.NewLine);
			sb.AppendFormat("  PmDiscardQbb : {0}{1}", PmDiscardQbb, Environment.NewLine);
			sb.AppendFormat("  PmDiscardMapping : {0}{1}", PmDiscardMapping, Environment.NewLine);
			sb.AppendFormat("  RxdpQDisabledPkts : {0}{1}", RxdpQDisabledPkts, Environment.NewLine);
			sb.AppendFormat("  RxdpDiDroppedPkts : {0}{1}", RxdpDiDroppedPkts, Environment.NewLine);
			sb.AppendFormat("  RxdpStreamingPkts : {0}{1}", RxdpStreamingPkts, Environment.NewLine);
			sb.AppendFormat("  RxdpHlbFetch : {0}{1}", RxdpHlbFetch, Environment.NewLine);
			sb.AppendFormat("  RxdpHlbWait : {0}{1}", RxdpHlbWait, Environment.NewLine);
			sb.AppendFormat("  VadapterRxUnicastPackets : {0}{1}", VadapterRxUnicastPackets, Environment.NewLine);
			sb.AppendFormat("  VadapterRxUnicastBytes : {0}{1}", VadapterRxUnicastBytes, Environment.NewLine);
			sb.AppendFormat("  VadapterRxMulticastPackets : {0}{1}", VadapterRxMulticastPackets, Environment.NewLine);
			sb.AppendFormat("  VadapterRxMulticastBytes : {0}{1}", VadapterRxMulticastBytes, Environment.NewLine);
			sb.AppendFormat("  VadapterRxBroadcastPackets : {0}{1}", VadapterRxBroadcastPackets, Environment.NewLine);
			sb.AppendFormat("  VadapterRxBroadcastBytes : {0}{1}", VadapterRxBroadcastBytes, Environment.NewLine);
			sb.AppendFormat("  VadapterRxBadPackets : {0}{1}", VadapterRxBadPackets, Environment.NewLine);
			sb.AppendFormat("  VadapterRxBadBytes : {0}{1}", VadapterRxBadBytes, Environment.NewLine);
			sb.AppendFormat("  VadapterRxOverflow : {0}{1}", VadapterRxOverflow, Environment.NewLine);
			sb.AppendFormat("  VadapterTxUnicastPackets : {0}{1}", VadapterTxUnicastPackets, Environment.NewLine);
			sb.AppendFormat("  VadapterTxUnicastBytes : {0}{1}", VadapterTxUnicastBytes, Environment.NewLine);
			sb.AppendFormat("  VadapterTxMulticastPackets : {0}{1}", VadapterTxMulticastPackets, Environment.NewLine);
			sb.AppendFormat("  VadapterTxMulticastBytes : {0}{1}", VadapterTxMulticastBytes, Environment.NewLine);
			sb.AppendFormat("  VadapterTxBroadcastPackets : {0}{1}", VadapterTxBroadcastPackets, Environment.NewLine);
			sb.AppendFormat("  VadapterTxBroadcastBytes : {0}{1}", VadapterTxBroadcastBytes, Environment.NewLine);
			sb.AppendFormat("  VadapterTxBadPackets : {0}{1}", VadapterTxBadPackets, Environment.NewLine);
			sb.AppendFormat("  VadapterTxBadBytes : {0}{1}", VadapterTxBadBytes, Environment.NewLine);
			sb.AppendFormat("  VadapterTxOverflow : {0}{1}", VadapterTxOverflow, Environment.NewLine);
			// This line also ends in a newline, so the returned string always ends with
			// Environment.NewLine.
			sb.AppendFormat("  TimeNow : {0}{1}", TimeNow, Environment.NewLine);

			return sb.ToString();
		}
	}

}
