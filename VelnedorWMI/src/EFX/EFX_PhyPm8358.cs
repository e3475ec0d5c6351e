/*
 * Wraps WMI instances of the EFX_PhyPm8358 class so their values can be read as typed properties.
 * The static query methods pass the class name and a WQL filter to QueryWMI, then wrap each
 * returned ManagementObject in an EFX_PhyPm8358. Every property getter reads from the wrapped
 * object stored by SetWmiObject, so a wrapper is usable as soon as its constructor returns.
 * GetLatestOne and CheckInvariants use the current instance's PortId to query the same port again,
 * for a fresh copy or for a comparison.
 */
using System;
using System.Text;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Management;
#pragma warning disable 1591

namespace Velnedor.WMI.EFX
{
    /// <summary>
    /// A typed list of wrappers; the GetCollection overloads return it.
    /// </summary>
    public class PhyPm8358List : List<EFX_PhyPm8358> {
        public PhyPm8358List() : base () {}
        public PhyPm8358List(IEnumerable<EFX_PhyPm8358> coll) : base (coll) {}
        public PhyPm8358List(int capacity) : base (capacity) {}
	}


public class EFX_PhyPm8358
	: EFX
{
	public EFX_PhyPm8358(ManagementObject mo) { SetWmiObject(mo); }

	/// <summary>
	/// Rejects null before storing it. The class-name check is a Debug.Assert, so release builds
	/// accept an object of any class without complaint.
	/// </summary>
	public void SetWmiObject(ManagementObject mo) 
	{
		if (mo == null)
			throw new ArgumentNullException("mo");
		Debug.Assert (((string)mo["__CLASS"]).CompareTo("EFX_PhyPm8358")==0);
		wmiObj = mo;
	}

	/// <summary>
	/// A null filter becomes "DummyInstance = false", which leaves out dummy instances. A failure
	/// inside the try is reported only when exHandler is non-null. Either way the list is returned,
	/// and it may be empty or hold only the items added before the failure.
	/// </summary>
	public static PhyPm8358List GetCollection(ManagementScope scope, string filter, EFX.QueryExceptionHandler exHandler)
	{
		PhyPm8358List list = new PhyPm8358List();
		try {
			if (filter == null)
				filter = "DummyInstance = false";
			ManagementObjectCollection moc = QueryWMI(scope, "EFX_PhyPm8358", filter,exHandler);
			if (moc != null) {
				foreach (ManagementObject mo in moc)
					list.Add(new EFX_PhyPm8358(mo));
			}

			return list;
		}
		catch (Exception exc) {
			if (exHandler != null)
				DoException( exHandler, exc, "SELECT * FROM EFX_PhyPm8358 WHERE " + filter, "from {0}", scope.Path.Path );
			return list;
		}
	}

	/// <summary>
	/// Passes no handler, so query failures are swallowed and show up only as a shorter or empty
	/// list.
	/// </summary>
	public static PhyPm8358List GetCollection(ManagementScope scope, string filter)
	{
		return GetCollection(scope, filter, null);
	}

	/// <summary>
	/// Does the same query as GetCollection but returns an untyped ArrayList. It has no try/catch,
	/// so an exception thrown while enumerating or wrapping reaches the caller.
	/// </summary>
	public static System.Collections.ArrayList GetArrayList(ManagementScope scope, string filter)
	{
		System.Collections.ArrayList list = new System.Collections.ArrayList();

		if (filter == null)
			filter = "DummyInstance = false";
		ManagementObjectCollection moc = QueryWMI(scope, "EFX_PhyPm8358", filter,null);
		if (moc != null) {
			foreach (ManagementObject mo in moc)
				list.Add(new EFX_PhyPm8358(mo));
		}

		return list;
	}

	public static PhyPm8358List GetCollection(ManagementScope scope)
	{
		return GetCollection(scope, null);
	}

		/// <summary>
		/// Builds the filter from the given PortId; for PortId 5 it is "DummyInstance = false AND
		/// PortId = 5". It returns a wrapper only when exactly one instance matches. On no
		/// collection, any other count, or an exception it returns null, and it calls the handler
		/// only if one is given.
		/// </summary>
		public static EFX_PhyPm8358 GetExactlyOne(
			ManagementScope scope
		  , UInt64 PortId
		  , EFX.QueryExceptionHandler exHandler
		  )
		{

			// This call sits outside the try block, so anything it throws is not caught below.
			ManagementObjectCollection moc = QueryWMI(
				  scope
				, "EFX_PhyPm8358"
				, "DummyInstance = false" + " AND PortId = " + PortId.ToString()
				, exHandler
				);
			try
			{
				if( moc == null )
				{
					if( exHandler != null ) exHandler(new Exception("No records returned"),"SELECT * FROM EFX_PhyPm8358 WHERE DummyInstance = false" + " AND PortId = " + PortId.ToString() );
					return null;
				}
				// Zero matches and several matches both count as failure; the handler's message
				// carries the actual count, such as "2 records returned".
				if( moc.Count != 1 )
				{
					if( exHandler != null ) exHandler(new Exception(string.Format("{0} records returned", moc.Count)),"SELECT * FROM EFX_PhyPm8358 WHERE DummyInstance = false" + " AND PortId = " + PortId.ToString() );
					return null;
				}
				// The count is exactly one here, so the loop returns on its first pass.
				foreach( ManagementObject mo in moc )
					return new EFX_PhyPm8358(mo);

				return null;
			}
			catch(Exception exc)
			{

				if( exHandler != null )
					DoException(
						exHandler, exc,
						"SELECT * FROM EFX_PhyPm8358 WHERE DummyInstance = false" + " AND PortId = " + PortId.ToString(),
						" from " + scope.Path.Path
						);
				return null;
			}
		}

	/// <summary>
	/// Follows the same steps as GetExactlyOne, but takes its PortId from this instance. It returns
	/// a new wrapper over a fresh copy and leaves this one unchanged.
	/// </summary>
	public EFX_PhyPm8358 GetLatestOne(ManagementScope scope, EFX.QueryExceptionHandler exHandler)
	{

		ManagementObjectCollection moc = QueryWMI(
			  scope
			, "EFX_PhyPm8358"
			, "DummyInstance = false" + " AND PortId = " + PortId.ToString()
			, exHandler
			);
		try
		{
			if( moc == null )
			{
				if( exHandler != null ) exHandler(new Exception("No records returned"),"SELECT * FROM EFX_PhyPm8358 WHERE DummyInstance = false" + " AND PortId = " + PortId.ToString() );
				return null;
			}
			if( moc.Count != 1 )
			{
				if( exHandler != null ) exHandler(new Exception(string.Format("{0} records returned", moc.Count)),"SELECT * FROM EFX_PhyPm8358 WHERE DummyInstance = false" + " AND PortId = " + PortId.ToString() );
				return null;
			}
			foreach( ManagementObject mo in moc )
				return new EFX_PhyPm8358(mo);

			return null;
		}
		catch(Exception exc)
		{

			if( exHandler != null )
				DoException(
					exHandler, exc,
					"SELECT * FROM EFX_PhyPm8358 WHERE DummyInstance = false" + " AND PortId = " + PortId.ToString(),
					" from " + scope.Path.Path
					);
			return null;
		}
	}
	/// <summary>
	/// Each getter unboxes the named WMI value. The null checks are debug-only asserts, so in a
	/// release build a missing value-type property throws on the cast instead of returning a
	/// default.
	/// </summary>
	public System.Boolean Active
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["Active"]!=null) ); return (System.Boolean)wmiObj["Active"]; }
	}

	public System.String InstanceName
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["InstanceName"]!=null) ); return (System.String)wmiObj["InstanceName"]; }
	}

	public System.Boolean DummyInstance
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["DummyInstance"]!=null) ); return (System.Boolean)wmiObj["DummyInstance"]; }
	}

	public System.UInt64 PortId
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["PortId"]!=null) ); return (System.UInt64)wmiObj["PortId"]; }
	}

	public System.UInt32 Index
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["Index"]!=null) ); return (System.UInt32)wmiObj["Index"]; }
	}

	public System.UInt64 LastUpdate
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["LastUpdate"]!=null) ); return (System.UInt64)wmiObj["LastUpdate"]; }
	}

	public System.UInt64 DteXsId
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["DteXsId"]!=null) ); return (System.UInt64)wmiObj["DteXsId"]; }
	}

	public System.UInt64 DteXsLinkUp
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["DteXsLinkUp"]!=null) ); return (System.UInt64)wmiObj["DteXsLinkUp"]; }
	}

	public System.UInt64 DteXsRxFault
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["DteXsRxFault"]!=null) ); return (System.UInt64)wmiObj["DteXsRxFault"]; }
	}

	public System.UInt64 DteXsTxFault
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["DteXsTxFault"]!=null) ); return (System.UInt64)wmiObj["DteXsTxFault"]; }
	}

	public System.UInt64 DteXsAlign
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["DteXsAlign"]!=null) ); return (System.UInt64)wmiObj["DteXsAlign"]; }
	}

	public System.UInt64 DteXsSyncA
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["DteXsSyncA"]!=null) ); return (System.UInt64)wmiObj["DteXsSyncA"]; }
	}

	public System.UInt64 DteXsSyncB
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["DteXsSyncB"]!=null) ); return (System.UInt64)wmiObj["DteXsSyncB"]; }
	}

	public System.UInt64 DteXsSyncC
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["DteXsSyncC"]!=null) ); return (System.UInt64)wmiObj["DteXsSyncC"]; }
	}

	public System.UInt64 DteXsSyncD
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["DteXsSyncD"]!=null) ); return (System.UInt64)wmiObj["DteXsSyncD"]; }
	}

	public System.UInt64 TimeNow
	{
		get { Debug.Assert( (wmiObj!=null) ); Debug.Assert( (wmiObj["TimeNow"]!=null) ); return (System.UInt64)wmiObj["TimeNow"]; }
	}

	/// <summary>
	/// Queries this PortId again through GetCollection with no handler, so a failed query gives
	/// zero items and takes the "got 0 objects" path. Then PortId and Index are compared against
	/// the fresh copy. Any key in dict turns off the check of that name. Each mismatch adds one
	/// line to err, and the method returns true only when err is empty.
	/// </summary>
	public bool CheckInvariants(ManagementScope scope, Dictionary<string,bool> dict, out string err)
	{
		StringBuilder sb = new StringBuilder();
		PhyPm8358List list = GetCollection(scope, "DummyInstance = false AND PortId = "+PortId.ToString());
		if (list.Count!=1) {
			err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", list.Count);
			return false;
		}

		// Replacing a null dict with an empty one means both checks run.
		if(null==dict) dict = new Dictionary<string,bool>(); 
		// Comparing PortId can only fail if the stored value changes between reads, because the
		// query already filtered on it.
		if(!dict.ContainsKey("PortId")) { if (PortId != list[0].PortId) { sb.AppendFormat( "Expected PortId={0}, got {1}" + Environment.NewLine, PortId, list[0].PortId ); } }
		if(!dict.ContainsKey("Index")) { if (Index != list[0].Index) { sb.AppendFormat( "Expected Index={0}, got {1}" + Environment.NewLine, Index, list[0].Index ); } }
				err = sb.ToString();
				return (err.Length == 0);
	}

	/// <summary>
	/// Prints one indented "name : value" line for each property except Active and InstanceName, in
	/// declaration order. Any getter that throws makes the whole call fail.
	/// </summary>
	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("EFX_PhyPm8358:" + Environment.NewLine);
		sb.AppendFormat("  DummyInstance : {0}{1}", DummyInstance , Environment.NewLine);
		sb.AppendFormat("  PortId : {0}{1}", PortId , Environment.NewLine);
		sb.AppendFormat("  Index : {0}{1}", Index , Environment.NewLine);
		sb.AppendFormat("  LastUpdate : {0}{1}", LastUpdate , Environment.NewLine);
		sb.AppendFormat("  DteXsId : {0}{1}", DteXsId , Environment.NewLine);
		sb.AppendFormat("  DteXsLinkUp : {0}{1}", DteXsLinkUp , Environment.NewLine);
		sb.AppendFormat("  DteXsRxFault : {0}{1}", DteXsRxFault , Environment.NewLine);
		sb.AppendFormat("  DteXsTxFault : {0}{1}", DteXsTxFault , Environment.NewLine);
		sb.AppendFormat("  DteXsAlign : {0}{1}", DteXsAlign , Environment.NewLine);
		sb.AppendFormat("  DteXsSyncA : {0}{1}", DteXsSyncA , Environment.NewLine);
		sb.AppendFormat("  DteXsSyncB : {0}{1}", DteXsSyncB , Environment.NewLine);
		sb.AppendFormat("  DteXsSyncC : {0}{1}", DteXsSyncC , Environment.NewLine);
		sb.AppendFormat("  DteXsSyncD : {0}{1}", DteXsSyncD , Environment.NewLine);
		sb.AppendFormat("  TimeNow : {0}{1}", TimeNow , Environment.NewLine);
		return sb.ToString();
	}
}
#pragma warning restore 1591
}
