/*
 * Wraps one EFX_Interrupt WMI instance and reads its properties through the held ManagementObject.
 * The static retrieval methods run an EFX.QueryWMI query against a scope and wrap each returned
 * object in a new EFX_Interrupt. They collect these into an InterruptList or ArrayList, or return
 * the single match. Errors go to an optional QueryExceptionHandler together with the query text
 * instead of being thrown, except in GetArrayList. CheckInvariants re-queries the same
 * InstanceName and compares the fresh values with this object's own, and ToString formats the
 * values for display.
 */
using System;
using System.Management;
using System.Collections;
using System.Collections.Generic;
using System.Text;


namespace Velnedor.WMI.EFX {

    /// <summary>
    /// Represent the class EFX_Interrupt
    /// </summary>
    public class EFX_Interrupt : EFX {

        #region Constructors
        /// <summary>
        /// Uses the base class's parameterless constructor, so no property access handler is
        /// passed; SetWmiObject throws ArgumentNullException on a null object before anything is
        /// stored.
        /// </summary>
        public EFX_Interrupt(ManagementObject mo)
        {
            SetWmiObject(mo);
        }
        
        /// <summary>
        /// Same as the one-argument constructor, but hands the access handler to the base class
        /// before the WMI object is stored.
        /// </summary>
        public EFX_Interrupt(ManagementObject mo, EFX.PropertyAccessHandler handler)
        : base(handler)
        {
            SetWmiObject(mo);
        }
        
        #endregion        

        /// <summary>
        /// Set the underlying WMI object
        /// </summary>
        /// <param name="mo">The new WMI object</param>
        public void SetWmiObject( ManagementObject mo )
        {
            // A null object is rejected here, so every property getter can index wmiObj without a
            // null check of its own; calling this again replaces the wrapped instance.
            if( mo == null )
            {
                throw new ArgumentNullException("mo");
            }
            else
            {
                wmiObj = mo;
            }
        }
        
        #region retrieval methods

        /// <summary>
        /// Return an InterruptList collection of EFX_Interrupt instances based in wmi scope.
        /// </summary>
        /// <param name="scope">The management scope for the wmi query</param>
        /// <param name="filter">A string to filter the returned instances</param>
        /// <param name="exHandler">A QueryExceptionHandler callback to handle exceptions (or null for no filtering)</param>
        public static InterruptList GetCollection( ManagementScope scope, string filter, EFX.QueryExceptionHandler exHandler )
        {
        	// The list is created before the try, so a failure part way through the loop returns
        	// the instances added before the exception rather than null.
        	InterruptList coll = new InterruptList();
        	try
        	{
        		// Only a null filter gets the DummyInstance = false condition; a caller-supplied
        		// filter is used as given, so dummy instances are returned unless that filter
        		// excludes them.
        		if ( filter == null )
        			filter = "DummyInstance = false";
        		// Execute the query with the provided context
        		ManagementObjectCollection objColl = EFX.QueryWMI(scope, "EFX_Interrupt", filter, exHandler);
        		// A null result from QueryWMI leaves the list empty.
        		if ( objColl != null )
        		{
        			// Loop over the returned objects
        			foreach( ManagementObject obj in objColl )
        			{
        				// Create a new .Net object with the wmiObject instance
        				coll.Add( new EFX_Interrupt(obj) );
        			}
        		}
        	}
        	catch ( Exception ex)
        	{
        		// Without a handler the exception is dropped silently and the caller only sees a
        		// shorter or empty list; with one, the handler receives the rebuilt query text and
        		// the scope path.
        		if ( exHandler != null )
        			EFX.DoException( exHandler, ex, "SELECT * FROM EFX_Interrupt WHERE " + filter, "from {0}", scope.Path.Path);
        	}
        	// Never null, so callers can test Count instead of checking for null.
        	return coll;
        }

        /// <summary>
        /// Return an InterruptList collection of EFX_Interrupt instances based in wmi scope.
        /// </summary>
        /// <param name="scope">The management scope for the wmi query</param>
        public static InterruptList GetCollection( ManagementScope scope )
        {
            // With a null filter and a null handler, all non-dummy instances are returned and any
            // query exception is discarded.
            return GetCollection(scope, null, null);
        }

        /// <summary>
        /// Return a collection of EFX_Interrupt objects realted to a wmi scope.
        /// </summary>
        /// <param name="scope">The management scope for the wmi query</param>
        /// <param name="filter">A string to filter the returned instances</param>
        public static InterruptList GetCollection( ManagementScope scope, string filter )
        {
            return GetCollection( scope, filter, null );
        }

        /// <summary>
        /// Return an ArrayList of EFX_Interrupt instances.
        /// </summary>
        /// <param name="scope">The management scope for the wmi query</param>
        /// <param name="filter">A string to filter the returned instances</param>
        public static ArrayList GetArrayList( ManagementScope scope, string filter )
        {
        	// Unlike GetCollection there is no try/catch here, and QueryWMI gets a null handler,
        	// so an exception from the query or the enumeration reaches the caller.
        	ArrayList coll = new ArrayList();
        	if ( filter == null )
        		filter = "DummyInstance = false";
        	// Execute the query with the provided context
        	ManagementObjectCollection objColl = EFX.QueryWMI(scope, "EFX_Interrupt", filter, null);
        	// Elements are stored as object in the ArrayList, so callers cast them back to
        	// EFX_Interrupt.
        	if ( objColl != null )
        	{
        		// Loop over the returned objects
        		foreach( ManagementObject obj in objColl )
        		{
        			// Create a new .Net object with the wmiObject instance
        			coll.Add( new EFX_Interrupt(obj) );
        		}
        	}
        	return coll;
        }

        /// <summary>
        /// Return an EFX_Interrupt instance with a known key property value based in wmi scope.
        /// </summary>
        /// <param name="scope">The management scope for the wmi query</param>
        /// <param name="InstanceName">The Wmi key property value to match</param>
        /// <param name="exHandler">A QueryExceptionHandler callback to handle exceptions (or null for no filtering)</param>
        public static EFX_Interrupt GetExactlyOne( ManagementScope scope, string InstanceName, EFX.QueryExceptionHandler exHandler )
        {
        	// The key value goes through EscapeForWmiQuery before being quoted, and dummy
        	// instances are always excluded, so a dummy instance with the same name is not found.
        	ManagementObjectCollection objColl = EFX.QueryWMI(scope, "EFX_Interrupt", "DummyInstance = false AND " + "InstanceName = '" + EFX.EscapeForWmiQuery(InstanceName) + "'", exHandler);
        	try
        	{
        		if ( objColl == null )
        		{
        			if ( exHandler != null )
        				exHandler.Invoke(new Exception("No records returned"), "SELECT * FROM EFX_Interrupt WHERE DummyInstance = false AND " + "InstanceName = '" + EFX.EscapeForWmiQuery(InstanceName) + "'");
        			return null;
        		}
        		// Zero and several matches both count as failure: with two matches the handler
        		// gets the message "2 records returned" and null is returned.
        		if ( objColl.Count != 1 )
        		{
        			if ( exHandler != null )
        				exHandler.Invoke(new Exception(string.Format("{0} records returned", objColl.Count)), "SELECT * FROM EFX_Interrupt WHERE DummyInstance = false AND " + "InstanceName = '" + EFX.EscapeForWmiQuery(InstanceName) + "'");
        			return null;
        		}
        		// Count is 1 here, so the loop returns the only object on its first pass.
        		foreach ( ManagementObject obj in objColl )
        		{
        			return new EFX_Interrupt(obj);
        		}
        		// Reached only if the collection yields no element despite reporting a count of 1,
        		// so the method still returns a value on every path.
        		return null;
        	}
        	catch ( Exception ex)
        	{
        		if ( exHandler != null )
        			EFX.DoException( exHandler, ex, "SELECT * FROM EFX_Interrupt WHERE DummyInstance = false AND " + "InstanceName = '" + EFX.EscapeForWmiQuery(InstanceName) + "'", " from " + scope.Path.Path);
        		return null;
        	}
        }

        /// <summary>
        /// Return an EFX_Interrupt instance with a known key property value based in wmi scope.
        /// </summary>
        /// <param name="scope">The management scope for the wmi query</param>
        /// <param name="exHandler">A QueryExceptionHandler callback to handle exceptions (or null for no filtering)</param>
        public EFX_Interrupt GetLatestOne( ManagementScope scope, EFX.QueryExceptionHandler exHandler)
        {
        	// An instance method that queries with this object's own InstanceName, so the result
        	// is a newly read copy of the same instance. It handles zero or many matches the same
        	// way as GetExactlyOne.
        	ManagementObjectCollection objColl = EFX.QueryWMI(scope, "EFX_Interrupt", "DummyInstance = false AND " + "InstanceName = '" + EFX.EscapeForWmiQuery(InstanceName) + "'", exHandler);
        	try
        	{
        		if ( objColl == null )
        		{
        			if ( exHandler != null )
        				exHandler.Invoke(new Exception("No records returned"), "SELECT * FROM EFX_Interrupt WHERE DummyInstance = false AND " + "InstanceName = '" + EFX.EscapeForWmiQuery(InstanceName) + "'");
        			return null;
        		}
        		if ( objColl.Count != 1 )
        		{
        			if ( exHandler != null )
        				exHandler.Invoke(new Exception(string.Format("{0} records returned", objColl.Count)), "SELECT * FROM EFX_Interrupt WHERE DummyInstance = false AND " + "InstanceName = '" + EFX.EscapeForWmiQuery(InstanceName) + "'");
        			return null;
        		}
        		foreach ( ManagementObject obj in objColl )
        		{
        			return new EFX_Interrupt(obj);
        		}
        		return null;
        	}
        	catch ( Exception ex)
        	{
        		if ( exHandler != null )
        			EFX.DoException( exHandler, ex, "SELECT * FROM EFX_Interrupt WHERE DummyInstance = false AND " + "InstanceName = '" + EFX.EscapeForWmiQuery(InstanceName) + "'", " from " + scope.Path.Path);
        		return null;
        	}
        }
        #endregion

        #region Managed properties

        /// <summary>
        /// Each getter reads the live property from wmiObj on every call; a ManagementException
        /// yields the type's default value, false here, instead of propagating.
        /// </summary>
        public bool Active
        {
            get
            {
                try
                {
                    return (bool)wmiObj["Active"];
                }
                catch ( ManagementException )
                {
                    return default(bool);
                }
            }
            
        }

        public string InstanceName
        {
            get
            {
                try
                {
                    // For this string property the fallback on ManagementException is string.Empty
                    // rather than null.
                    return (string)wmiObj["InstanceName"];
                }
                catch ( ManagementException )
                {
                    return string.Empty;
                }
            }
            
        }

        public bool DummyInstance
        {
            get
            {
                try
                {
                    return (bool)wmiObj["DummyInstance"];
                }
                catch ( ManagementException )
                {
                    return default(bool);
                }
            }
            
        }

        public UInt64 PortId
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["PortId"];
                }
                catch ( ManagementException )
                {
                    return default(UInt64);
                }
            }
            
        }

        public UInt32 Index
        {
            get
            {
                try
                {
                    return (UInt32)wmiObj["Index"];
                }
                catch ( ManagementException )
                {
                    return default(UInt32);
                }
            }
            
        }


        /// <summary>
        /// Values mirror the raw unsigned State property; a value outside 0..4 still casts and then
        /// prints as its number in ToString.
        /// </summary>
        public enum StateEnum : uint
        {
             _Uninitialized = 0,
             _Initialized = 1,
             _Enabled = 2,
             _Testing = 3,
             _Started = 4,
        }


        public StateEnum State
        {
            get
            {
                try
                {
                    // The boxed value is unboxed straight to the enum, which works because the
                    // enum's underlying type is uint.
                    return ((StateEnum)wmiObj["State"]);
                }
                catch ( ManagementException )
                {
                    return default(StateEnum);
                }
            }
            
        }

        public bool MessageSignaled
        {
            get
            {
                try
                {
                    return (bool)wmiObj["MessageSignaled"];
                }
                catch ( ManagementException )
                {
                    return default(bool);
                }
            }
            
        }

        public bool Shared
        {
            get
            {
                try
                {
                    return (bool)wmiObj["Shared"];
                }
                catch ( ManagementException )
                {
                    return default(bool);
                }
            }
            
        }

        public UInt64 TargetProcessorSet
        {
            get
            {
                try
                {
                    return (UInt64)wmiObj["TargetProcessorSet"];
                }
                catch ( ManagementException )
                {
                    return default(UInt64);
                }
            }
            
        }

        public UInt16 Group
        {
            get
            {
                try
                {
                    return (UInt16)wmiObj["Group"];
                }
                catch ( ManagementException )
                {
                    return default(UInt16);
                }
            }
            
        }

        #endregion


        #region Invariant checking

        /// <summary>
        /// dict names properties to leave out of the comparison; only its keys are checked, so the
        /// bool values have no effect. A null dict compares every listed property. InstanceName,
        /// DummyInstance and Active are never compared.
        /// </summary>
        public bool CheckInvariants( ManagementScope scope, Dictionary<string,bool> dict, out string err )
        {
        	StringBuilder msg = new StringBuilder();
        	// Re-read the wmi object
        	InterruptList newColl = EFX_Interrupt.GetCollection(scope, "InstanceName = '" + EFX.EscapeForWmiQuery(InstanceName) + "'");
        	// The re-read filter omits DummyInstance, so it matches dummy and non-dummy instances
        	// of that name alike; anything other than exactly one result fails without comparing.
        	if ( newColl.Count != 1 )
        	{
        		err = string.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)",  newColl.Count);
        		return false;
        	}
        	if ( dict == null )
        		dict = new Dictionary<string,bool>();
        	// Each mismatch appends one line: a stored PortId of 5 against a fresh 7 adds
        	// "Expected PortId=5, got 7". All mismatches are collected rather than stopping at the
        	// first.
        	if ( !dict.ContainsKey("PortId") && PortId != newColl[0].PortId )
        		msg.AppendFormat("Expected PortId={0}, got {1}" + Environment.NewLine, PortId, newColl[0].PortId);
        	if ( !dict.ContainsKey("Index") && Index != newColl[0].Index )
        		msg.AppendFormat("Expected Index={0}, got {1}" + Environment.NewLine, Index, newColl[0].Index);
        	if ( !dict.ContainsKey("State") && State != newColl[0].State )
        		msg.AppendFormat("Expected State={0}, got {1}" + Environment.NewLine, State, newColl[0].State);
        	if ( !dict.ContainsKey("MessageSignaled") && MessageSignaled != newColl[0].MessageSignaled )
        		msg.AppendFormat("Expected MessageSignaled={0}, got {1}" + Environment.NewLine, MessageSignaled, newColl[0].MessageSignaled);
        	if ( !dict.ContainsKey("Shared") && Shared != newColl[0].Shared )
        		msg.AppendFormat("Expected Shared={0}, got {1}" + Environment.NewLine, Shared, newColl[0].Shared);
        	if ( !dict.ContainsKey("TargetProcessorSet") && TargetProcessorSet != newColl[0].TargetProcessorSet )
        		msg.AppendFormat("Expected TargetProcessorSet={0}, got {1}" + Environment.NewLine, TargetProcessorSet, newColl[0].TargetProcessorSet);
        	if ( !dict.ContainsKey("Group") && Group != newColl[0].Group )
        		msg.AppendFormat("Expected Group={0}, got {1}" + Environment.NewLine, Group, newColl[0].Group);
        	err = msg.ToString();
        	// err is always assigned; true means no line was appended, so err is empty on success
        	// and lists every difference on failure.
        	return err.Trim().Length == 0;
        }
        #endregion

        #region To String

        /// <summary>
        /// Lists DummyInstance and the compared properties one per line, each read fresh from
        /// wmiObj; Active and InstanceName are not included.
        /// </summary>
        public override string ToString()
        {
        	StringBuilder msg = new StringBuilder();
        	msg.Append("EFX_Interrupt:" + Environment.NewLine);
        	msg.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
        	msg.AppendFormat("  PortId : {0}{1}", PortId, Environment.NewLine);
        	msg.AppendFormat("  Index : {0}{1}", Index, Environment.NewLine);
        	msg.AppendFormat("  State : {0}{1}", State, Environment.NewLine);
        	msg.AppendFormat("  MessageSignaled : {0}{1}", MessageSignaled, Environment.NewLine);
        	msg.AppendFormat("  Shared : {0}{1}", Shared, Environment.NewLine);
        	msg.AppendFormat("  TargetProcessorSet : {0}{1}", TargetProcessorSet, Environment.NewLine);
        	msg.AppendFormat("  Group : {0}{1}", Group, Environment.NewLine);
        	return msg.ToString();
        }

        #endregion

    }
}
