/*
 * Wraps WMI instances of the EFX_EventQueue class so callers can read a queue's settings and
 * counters as typed properties. The static GetCollection and GetArrayList overloads query WMI
 * through EFX.QueryWMI, hiding instances with DummyInstance set unless the caller supplies a
 * filter, and wrap each returned ManagementObject in a new EFX_EventQueue. GetExactlyOne and
 * GetLatestOne fetch a single instance by PortId and report zero or several matches to the
 * exception handler instead of returning one. Every property getter reads the stored
 * ManagementObject through its indexer. CheckInvariants re-queries by InstanceName and compares a
 * few configuration fields against this object's values.
 */
using System; //general system stuff
using System.Management;//required for Managemnet classes
using System.Collections; //required for using the ArrayList
using System.Collections.Generic;
using System.Text;


namespace Velnedor.WMI.EFX
{
/// <summary>
/// One instance wraps one ManagementObject, and every property reads from it, so SetWmiObject must
/// succeed before any getter is used.
/// </summary>
public class EFX_EventQueue : EFX
{
		// Constructor - takes the WMI object to read from
	public EFX_EventQueue (ManagementObject mo) 
	{
		this.SetWmiObject(mo);
	}
			
	// Alternate constructor where you can optionally specify property access handler
	public EFX_EventQueue (ManagementObject mo, PropertyAccessHandler handler) : base(handler) 
	{
		this.SetWmiObject(mo);
	}
			
	// set the ManagementObject from which WMI information is obtained
	public void SetWmiObject (ManagementObject mo)
	{
		// Rejecting null here means wmiObj is never null once construction completes, which is why
		// the getters do not check it.
		if (mo == null) 
				throw new ArgumentNullException("mo");
		// Replacing the object later switches every property to the new instance's values, since
		// nothing is copied out at this point.
		this.wmiObj = mo ;
	}

	public static 
	EventQueueList GetCollection(
		ManagementScope scope, string filter, QueryExceptionHandler exHandler) 
	{
		// The list is created before the try block, so callers always get a list back, never null,
		// even when the query fails.
		EventQueueList c = new EventQueueList();
		
		try 
		{
			// Without a caller filter, instances with DummyInstance true are left out; a non-null
			// filter replaces this default entirely, so it must repeat that condition if dummy
			// instances should still be excluded.
			if (filter == null) filter = "DummyInstance = false"; 
			
			ManagementObjectCollection wmiCollection = EFX.QueryWMI
				(scope, "EFX_EventQueue", filter, exHandler) ;
			
			// A null result from QueryWMI leaves the list empty rather than raising an error here.
			if (wmiCollection != null) {
				// loop over collection of WMI objects
				foreach (ManagementObject mo in wmiCollection) 
				{
					c.Add( new EFX_EventQueue (mo));
				}
			}
			
		} 
		catch(Exception ex)
		{
			// The failure is reported together with the WQL text that was run and the scope path.
			// With a null handler the exception is dropped silently, and any items added before
			// the failure remain in the returned list.
			if (exHandler != null)
				EFX.DoException(exHandler, ex,
					"SELECT * FROM EFX_EventQueue WHERE " + filter,
					"from {0}", scope.Path.Path);
		}
			
		// The list can be empty, full, or partly filled if an exception interrupted the loop.
		return c;
	}
	
		
	// Overload without an exception handler
	public static 
	EventQueueList GetCollection(ManagementScope scope, string filter)
	{
		// Passing null as the handler means query failures are swallowed and an empty or partial
		// list comes back.
		return EFX_EventQueue.GetCollection(scope, filter, null);
	}

	// Overload to provide array list
	public static 
	ArrayList GetArrayList(ManagementScope scope, string filter)
	{
		// Unlike GetCollection, this method has no try/catch, so any exception raised while
		// querying or enumerating reaches the caller.
		ArrayList retArray = new ArrayList();

		// Same default as GetCollection, so both methods return the same set of instances for a
		// null filter.
		if (filter == null) filter = "DummyInstance = false";
		
		// A null handler is passed, so the caller learns of problems only through exceptions that
		// QueryWMI itself lets through.
		ManagementObjectCollection wmiCollection = EFX.QueryWMI
			(scope, "EFX_EventQueue", filter, null);
			
		if (wmiCollection != null) 
		{
			foreach (ManagementObject mo in wmiCollection)
			{
				retArray.Add( new EFX_EventQueue (mo));
			}
		}
			
		return retArray;
	}

	// Overload using the default filter and no exception handler
	public static EventQueueList GetCollection(
	                ManagementScope scope) 
	{
 		// Equivalent to GetCollection(scope, null, null): non-dummy instances only, and errors are
 		// ignored.
 		return EFX_EventQueue.GetCollection(scope, null);
	}


	// returns null unless exactly one matching instance exists
	public static EFX_EventQueue GetExactlyOne( 
					ManagementScope scope, ulong PortId, QueryExceptionHandler exHandler) 
	{
		// The query runs outside the try block, so anything QueryWMI throws is not caught by this
		// method's catch. The filter combines the non-dummy condition with the numeric PortId, for
		// example "DummyInstance = false AND PortId = 3".
		ManagementObjectCollection wmiCollection = EFX.QueryWMI
			(scope, "EFX_EventQueue", "DummyInstance = false AND PortId = " + PortId.ToString(), 
			exHandler) ;
					
		try {
			if(wmiCollection == null) 
			{
				if(exHandler != null) 
					exHandler(new Exception("No records returned"), 
						"SELECT * FROM EFX_EventQueue WHERE DummyInstance = false AND PortId = " + PortId.ToString());
				return null;
			}

			// Both zero and several matches are rejected. If two queues share PortId 3, the
			// handler receives "2 records returned" and the method returns null, so the caller
			// cannot tell which instance was meant.
			if(wmiCollection.Count != 1) 
			{
				if(exHandler != null) 
					exHandler(
						new Exception(string.Format("{0} records returned", wmiCollection.Count ) ), 
						"SELECT * FROM EFX_EventQueue WHERE DummyInstance = false AND PortId = " + PortId.ToString());
				return null;
			}

            // The count is known to be exactly one at this point, so the loop returns on its first
            // and only pass.
            foreach (ManagementObject mo in wmiCollection)
			{
				return new EFX_EventQueue (mo);
			}
		} 
		catch(Exception ex)
		{
			// A null handler means the exception is swallowed, and the caller sees only the null
			// return below.
			if (exHandler != null)
				EFX.DoException(exHandler, ex,
					"SELECT * FROM EFX_EventQueue WHERE DummyInstance = false AND PortId = " + PortId.ToString(),
					" from " + scope.Path.Path);
	    }

		// Reached only after a caught exception, because every path inside the try block returns
		// directly.
		return null;
	}

	/// <summary>
	/// An instance method that runs the same single-match query as GetExactlyOne but takes the
	/// PortId from this object. It returns a new wrapper around the freshly queried instance and
	/// leaves this object's own ManagementObject unchanged.
	/// </summary>
	public EFX_EventQueue GetLatestOne( 
					ManagementScope scope, QueryExceptionHandler exHandler) 
	{
		// This object's PortId is read before the query, so if that property is unavailable its
		// default of 0 ends up in the filter.
		ManagementObjectCollection wmiCollection = EFX.QueryWMI
			(scope, "EFX_EventQueue", "DummyInstance = false AND PortId = " + PortId.ToString(),  exHandler);
			
		try {
			if(wmiCollection == null) 
			{
				if(exHandler != null) 
					exHandler(new Exception("No records returned"), 
						"SELECT * FROM EFX_EventQueue WHERE DummyInstance = false AND PortId = " + PortId.ToString());
				return null;
			}

			// As in GetExactlyOne, any count other than one is reported to the handler and
			// produces null.
			if(wmiCollection.Count != 1 ) 
			{
				if(exHandler != null) 
					exHandler(new Exception(string.Format("{0} records returned" , wmiCollection.Count ) ), 
						"SELECT * FROM EFX_EventQueue WHERE DummyInstance = false AND PortId = " + PortId.ToString());
				return null;
			}

			foreach (ManagementObject mo in wmiCollection) 
			{
				return new EFX_EventQueue (mo);
			}
		}
		catch(Exception ex)
		{
			if (exHandler != null)
				EFX.DoException(exHandler, ex,
					"SELECT * FROM EFX_EventQueue WHERE DummyInstance = false AND PortId = " + PortId.ToString(),
					" from " + scope.Path.Path);
		}

		return null;
	}


	/// <summary>
	/// Active and InstanceName are not included in ToString, although both can be read here.
	/// </summary>
	public bool Active
	{
		get
		{
			// The pattern used by every getter below: read the named property through the
			// ManagementObject indexer and cast it to the property's type. A ManagementException,
			// for example when the class has no such property, yields the type's default instead
			// of an error.
			try { return (bool) wmiObj["Active"]; }
			catch(ManagementException)	{ return default(bool); }
		}
	}


	
		
	public string InstanceName
	{
		get
		{
			// Unlike the numeric getters, the fallback here is an empty string rather than
			// default(string), so callers such as CheckInvariants never receive null from this
			// path.
			try { return (string) wmiObj["InstanceName"]; }
			catch(ManagementException)	{ return string.Empty; }
		}
	}


	
		
	public bool DummyInstance
	{
		get
		{
			try { return (bool) wmiObj["DummyInstance"]; }
			catch(ManagementException)	{ return default(bool); }
		}
	}


	
		
	public ulong PortId
	{
		get
		{
			// This value is also the key used by GetExactlyOne callers and by GetLatestOne's query
			// filter.
			try { return (ulong) wmiObj["PortId"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public uint Index
	{
		get
		{
			try { return (uint) wmiObj["Index"]; }
			catch(ManagementException)	{ return default(uint); }
		}
	}


	
		
	public ushort TargetProcGroup
	{
		get
		{
			try { return (ushort) wmiObj["TargetProcGroup"]; }
			catch(ManagementException)	{ return default(ushort); }
		}
	}


	
		
	public byte TargetProcNumber
	{
		get
		{
			try { return (byte) wmiObj["TargetProcNumber"]; }
			catch(ManagementException)	{ return default(byte); }
		}
	}


	
		
	public uint Size
	{
		get
		{
			try { return (uint) wmiObj["Size"]; }
			catch(ManagementException)	{ return default(uint); }
		}
	}


	
		
	public uint Moderation
	{
		get
		{
			try { return (uint) wmiObj["Moderation"]; }
			catch(ManagementException)	{ return default(uint); }
		}
	}


	
		
	public ulong PhysicalAddress
	{
		get
		{
			try { return (ulong) wmiObj["PhysicalAddress"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong LastUpdate
	{
		get
		{
			try { return (ulong) wmiObj["LastUpdate"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong All
	{
		get
		{
			try { return (ulong) wmiObj["All"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong Rx
	{
		get
		{
			try { return (ulong) wmiObj["Rx"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxOk
	{
		get
		{
			try { return (ulong) wmiObj["RxOk"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxFrmTrunc
	{
		get
		{
			try { return (ulong) wmiObj["RxFrmTrunc"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxTobeDisc
	{
		get
		{
			try { return (ulong) wmiObj["RxTobeDisc"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxPauseFrmErr
	{
		get
		{
			try { return (ulong) wmiObj["RxPauseFrmErr"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxBufOwnerIdErr
	{
		get
		{
			try { return (ulong) wmiObj["RxBufOwnerIdErr"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxIpv4HdrChksumErr
	{
		get
		{
			try { return (ulong) wmiObj["RxIpv4HdrChksumErr"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxTcpUdpChksumErr
	{
		get
		{
			try { return (ulong) wmiObj["RxTcpUdpChksumErr"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxEthCrcErr
	{
		get
		{
			try { return (ulong) wmiObj["RxEthCrcErr"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxIpFragErr
	{
		get
		{
			try { return (ulong) wmiObj["RxIpFragErr"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxMcastPkt
	{
		get
		{
			try { return (ulong) wmiObj["RxMcastPkt"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxMcastHashMatch
	{
		get
		{
			try { return (ulong) wmiObj["RxMcastHashMatch"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxTcpIpv4
	{
		get
		{
			try { return (ulong) wmiObj["RxTcpIpv4"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxTcpIpv6
	{
		get
		{
			try { return (ulong) wmiObj["RxTcpIpv6"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxUdpIpv4
	{
		get
		{
			try { return (ulong) wmiObj["RxUdpIpv4"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxUdpIpv6
	{
		get
		{
			try { return (ulong) wmiObj["RxUdpIpv6"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxOtherIpv4
	{
		get
		{
			try { return (ulong) wmiObj["RxOtherIpv4"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxOtherIpv6
	{
		get
		{
			try { return (ulong) wmiObj["RxOtherIpv6"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxNonIp
	{
		get
		{
			try { return (ulong) wmiObj["RxNonIp"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong RxBatch
	{
		get
		{
			try { return (ulong) wmiObj["RxBatch"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong Tx
	{
		get
		{
			try { return (ulong) wmiObj["Tx"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong TxWqFfFull
	{
		get
		{
			try { return (ulong) wmiObj["TxWqFfFull"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong TxPktErr
	{
		get
		{
			try { return (ulong) wmiObj["TxPktErr"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong TxPktTooBig
	{
		get
		{
			try { return (ulong) wmiObj["TxPktTooBig"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong TxUnexpected
	{
		get
		{
			try { return (ulong) wmiObj["TxUnexpected"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong Global
	{
		get
		{
			try { return (ulong) wmiObj["Global"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong GlobalMnt
	{
		get
		{
			try { return (ulong) wmiObj["GlobalMnt"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong Driver
	{
		get
		{
			try { return (ulong) wmiObj["Driver"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong DriverSrmUpdDone
	{
		get
		{
			try { return (ulong) wmiObj["DriverSrmUpdDone"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong DriverTxDescqFlsDone
	{
		get
		{
			try { return (ulong) wmiObj["DriverTxDescqFlsDone"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong DriverRxDescqFlsDone
	{
		get
		{
			try { return (ulong) wmiObj["DriverRxDescqFlsDone"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong DriverRxDescqFlsFailed
	{
		get
		{
			try { return (ulong) wmiObj["DriverRxDescqFlsFailed"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong DriverRxDscError
	{
		get
		{
			try { return (ulong) wmiObj["DriverRxDscError"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong DriverTxDscError
	{
		get
		{
			try { return (ulong) wmiObj["DriverTxDscError"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong DrvGen
	{
		get
		{
			try { return (ulong) wmiObj["DrvGen"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong McdiResponse
	{
		get
		{
			try { return (ulong) wmiObj["McdiResponse"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
		
	public ulong TimeNow
	{
		get
		{
			try { return (ulong) wmiObj["TimeNow"]; }
			catch(ManagementException)	{ return default(ulong); }
		}
	}


	
	/// <summary>
	/// Fetches a fresh copy of this queue by InstanceName and checks that six configuration fields
	/// still match this object: PortId, Index, TargetProcGroup, TargetProcNumber, Size and
	/// Moderation. Counters are not compared. Keys in dict name fields to skip, and their bool
	/// values are ignored. On return, err holds one line per mismatch, or the reason the snapshot
	/// failed.
	/// </summary>
	public bool CheckInvariants(ManagementScope scope, 
		Dictionary<string , bool> dict, out string err) 
	{
		// Collects one line per mismatching field, so the result lists every difference at once
		// rather than stopping at the first.
		StringBuilder builder = new StringBuilder();
				
		// do a query on the return object to find the current values

		EventQueueList latestSnapshot = EFX_EventQueue.GetCollection(scope, 
			"InstanceName = '" + EFX.EscapeForWmiQuery(InstanceName)  +"'" );

		// Because the filter names an instance explicitly, the DummyInstance default is not
		// applied here. Zero matches, or several instances sharing the name, count as failure
		// before any field is compared.
		if(latestSnapshot.Count != 1)
		{
			err = string.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)" , 
				latestSnapshot.Count);
			return false;
		}

		// A null dict is treated as "skip nothing", so every one of the six fields is checked.
		if (dict  == null)  dict= new Dictionary<string, bool>();

			// Each check is skipped when its field name is a key in dict. Otherwise this object's
			// value counts as expected and the snapshot's value as actual.
			if (dict.ContainsKey("PortId")== false && 
				this.PortId != latestSnapshot[0].PortId)
			{
				builder.AppendFormat("Expected PortId={0}, got {1}" + System.Environment.NewLine , this.PortId, latestSnapshot[0].PortId);
			}

			if (dict.ContainsKey("Index")== false && 
				this.Index != latestSnapshot[0].Index)
			{
				builder.AppendFormat("Expected Index={0}, got {1}" + System.Environment.NewLine , this.Index, latestSnapshot[0].Index);
			}

			if (dict.ContainsKey("TargetProcGroup")== false && 
				this.TargetProcGroup != latestSnapshot[0].TargetProcGroup)
			{
				builder.AppendFormat("Expected TargetProcGroup={0}, got {1}" + System.Environment.NewLine , this.TargetProcGroup, latestSnapshot[0].TargetProcGroup);
			}

			if (dict.ContainsKey("TargetProcNumber")== false && 
				this.TargetProcNumber != latestSnapshot[0].TargetProcNumber)
			{
				builder.AppendFormat("Expected TargetProcNumber={0}, got {1}" + System.Environment.NewLine , this.TargetProcNumber, latestSnapshot[0].TargetProcNumber);
			}

			if (dict.ContainsKey("Size")== false && 
				this.Size != latestSnapshot[0].Size)
			{
				// For example, if this object read Size 512 and the fresh query returns 1024, this
				// appends "Expected Size=512, got 1024" followed by a newline.
				builder.AppendFormat("Expected Size={0}, got {1}" + System.Environment.NewLine , this.Size, latestSnapshot[0].Size);
			}

			if (dict.ContainsKey("Moderation")== false && 
				this.Moderation != latestSnapshot[0].Moderation)
			{
				builder.AppendFormat("Expected Moderation={0}, got {1}" + System.Environment.NewLine , this.Moderation, latestSnapshot[0].Moderation);
			}

			// err is assigned on this path and in the early return above, which satisfies the out
			// parameter on every path.
			err = builder.ToString(); 
			// Success means no mismatch line was written; Trim also makes a text consisting only
			// of line breaks count as success.
			return ( (err.Trim().Length == 0));
					
	}

	/// <summary>
	/// Produces a multi-line dump with a header line and one indented "Name : value" line per
	/// field, each ending with the platform newline.
	/// </summary>
	public override string ToString()
	{
		StringBuilder builder = new StringBuilder();
		builder.Append( "EFX_EventQueue:" + System.Environment.NewLine);
		// Each value is read through its getter at the moment of formatting, so unavailable
		// properties show their defaults, such as 0 or False.
		builder.AppendFormat("  DummyInstance : {0}{1}", this.DummyInstance , System.Environment.NewLine);
		builder.AppendFormat("  PortId : {0}{1}", this.PortId , System.Environment.NewLine);
		builder.AppendFormat("  Index : {0}{1}", this.Index , System.Environment.NewLine);
		builder.AppendFormat("  TargetProcGroup : {0}{1}", this.TargetProcGroup , System.Environment.NewLine);
		builder.AppendFormat("  TargetProcNumber : {0}{1}", this.TargetProcNumber , System.Environment.NewLine);
		builder.AppendFormat("  Size : {0}{1}", this.Size , System.Environment.NewLine);
		builder.AppendFormat("  Moderation : {0}{1}", this.Moderation , System.Environment.NewLine);
		builder.AppendFormat("  PhysicalAddress : {0}{1}", this.PhysicalAddress , System.Environment.NewLine);
		builder.AppendFormat("  LastUpdate : {0}{1}", this.LastUpdate , System.Environment.NewLine);
		builder.AppendFormat("  All : {0}{1}", this.All , System.Environment.NewLine);
		builder.AppendFormat("  Rx : {0}{1}", this.Rx , System.Environment.NewLine);
		builder.AppendFormat("  RxOk : {0}{1}", this.RxOk , System.Environment.NewLine);
		builder.AppendFormat("  RxFrmTrunc : {0}{1}", this.RxFrmTrunc , System.Environment.NewLine);
		builder.AppendFormat("  RxTobeDisc : {0}{1}", this.RxTobeDisc , System.Environment.NewLine);
		builder.AppendFormat("  RxPauseFrmErr : {0}{1}", this.RxPauseFrmErr , System.Environment.NewLine);
		builder.AppendFormat("  RxBufOwnerIdErr : {0}{1}", this.RxBufOwnerIdErr , System.Environment.NewLine);
		builder.AppendFormat("  RxIpv4HdrChksumErr : {0}{1}", this.RxIpv4HdrChksumErr , System.Environment.NewLine);
		builder.AppendFormat("  RxTcpUdpChksumErr : {0}{1}", this.RxTcpUdpChksumErr , System.Environment.NewLine);
		builder.AppendFormat("  RxEthCrcErr : {0}{1}", this.RxEthCrcErr , System.Environment.NewLine);
		builder.AppendFormat("  RxIpFragErr : {0}{1}", this.RxIpFragErr , System.Environment.NewLine);
		builder.AppendFormat("  RxMcastPkt : {0}{1}", this.RxMcastPkt , System.Environment.NewLine);
		builder.AppendFormat("  RxMcastHashMatch : {0}{1}", this.RxMcastHashMatch , System.Environment.NewLine);
		builder.AppendFormat("  RxTcpIpv4 : {0}{1}", this.RxTcpIpv4 , System.Environment.NewLine);
		builder.AppendFormat("  RxTcpIpv6 : {0}{1}", this.RxTcpIpv6 , System.Environment.NewLine);
		builder.AppendFormat("  RxUdpIpv4 : {0}{1}", this.RxUdpIpv4 , System.Environment.NewLine);
		builder.AppendFormat("  RxUdpIpv6 : {0}{1}", this.RxUdpIpv6 , System.Environment.NewLine);
		builder.AppendFormat("  RxOtherIpv4 : {0}{1}", this.RxOtherIpv4 , System.Environment.NewLine);
		builder.AppendFormat("  RxOtherIpv6 : {0}{1}", this.RxOtherIpv6 , System.Environment.NewLine);
		builder.AppendFormat("  RxNonIp : {0}{1}", this.RxNonIp , System.Environment.NewLine);
		builder.AppendFormat("  RxBatch : {0}{1}", this.RxBatch , System.Environment.NewLine);
		builder.AppendFormat("  Tx : {0}{1}", this.Tx , System.Environment.NewLine);
		builder.AppendFormat("  TxWqFfFull : {0}{1}", this.TxWqFfFull , System.Environment.NewLine);
		builder.AppendFormat("  TxPktErr : {0}{1}", this.TxPktErr , System.Environment.NewLine);
		builder.AppendFormat("  TxPktTooBig : {0}{1}", this.TxPktTooBig , System.Environment.NewLine);
		builder.AppendFormat("  TxUnexpected : {0}{1}", this.TxUnexpected , System.Environment.NewLine);
		builder.AppendFormat("  Global : {0}{1}", this.Global , System.Environment.NewLine);
		builder.AppendFormat("  GlobalMnt : {0}{1}", this.GlobalMnt , System.Environment.NewLine);
		builder.AppendFormat("  Driver : {0}{1}", this.Driver , System.Environment.NewLine);
		builder.AppendFormat("  DriverSrmUpdDone : {0}{1}", this.DriverSrmUpdDone , System.Environment.NewLine);
		builder.AppendFormat("  DriverTxDescqFlsDone : {0}{1}", this.DriverTxDescqFlsDone , System.Environment.NewLine);
		builder.AppendFormat("  DriverRxDescqFlsDone : {0}{1}", this.DriverRxDescqFlsDone , System.Environment.NewLine);
		builder.AppendFormat("  DriverRxDescqFlsFailed : {0}{1}", this.DriverRxDescqFlsFailed , System.Environment.NewLine);
		builder.AppendFormat("  DriverRxDscError : {0}{1}", this.DriverRxDscError , System.Environment.NewLine);
		builder.AppendFormat("  DriverTxDscError : {0}{1}", this.DriverTxDscError , System.Environment.NewLine);
		builder.AppendFormat("  DrvGen : {0}{1}", this.DrvGen , System.Environment.NewLine);
		builder.AppendFormat("  McdiResponse : {0}{1}", this.McdiResponse , System.Environment.NewLine);
		builder.AppendFormat("  TimeNow : {0}{1}", this.TimeNow , System.Environment.NewLine);
		return builder.ToString();
	}
}
}
