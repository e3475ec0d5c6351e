namespace Velnedor.WMI.EFX
{

    using System;
    using System.Management;

        public class EFX : IDisposable
	{
	    // WMI object for this object
		protected ManagementObject wmiObj;
		
	    // Property Accessor Method (optional)
		public delegate object PropertyAccessHandler(EFX sender, ManagementObject obj, string propertyName);
		private PropertyAccessHandler _propertyAccessor;
		// default property accessor method
		private object PropertyAccessDefaultHandler(EFX sender, ManagementObject obj, string propertyName)
		{
			return obj[propertyName];
		}
	

	public EFX()
	{
		_propertyAccessor = PropertyAccessDefaultHandler;
	}
	
	public EFX(PropertyAccessHandler handler)
	{
		PropertyAccessor = handler;
	}

	public static bool TestBuild
	{
		get { return false; }
	}

		public PropertyAccessHandler PropertyAccessor
		{
			get
			{
				return _propertyAccessor;
			}
			set
			{
				if (value == null)
				{
					// Null restores the default accessor, so the accessor is never null.
					_propertyAccessor = PropertyAccessDefaultHandler;
				}
				else
				{
					_propertyAccessor = value;
				}
			}
		}

	public void Dispose()
	{
		// Dispose management objects
		if (wmiObj != null)
		{
			wmiObj.Dispose();
			// The field is cleared so a second Dispose does nothing and Refresh throws instead of
			// using a disposed object.
			wmiObj = null;
		}
	}

	/// <summary>
	/// IsError
	/// </summary>
	/// <param name="completionCode">completion code to test</param>
	/// <returns>false if CC indicates success, otherwise true</returns>
	public static bool IsError(uint completionCode)
	{
		switch (completionCode)
		{
			case (uint)CompletionCode.Success:
			// Apply-required and reboot-required codes mean success with activation pending, so
			// they are not errors.
			case (uint)CompletionCode.ApplyRequiredByDriver:
			case (uint)CompletionCode.RebootRequiredByDriver:
			return false;
		}
		
		return true;
	}

	/// <summary>
	/// Convert value to CompletionCode
	/// </summary>
	/// <param name="v">value</param>
	/// <returns>CompletionCode</returns>
	public static CompletionCode ToCC(uint v)
	{
		// This is a plain cast, so values outside the enum pass through unchanged, for example 5
		// stays 5.
		return (CompletionCode) v;
	}

	/// <summary>
	/// Gets Object Path
	/// </summary>
	public string Path
	{
		get { 
			try
			{
				return (string)(wmiObj)["__PATH"];
			}
			catch(Exception ex)
			{
				// No handler is passed, so a failure here is rethrown rather than yielding the
				// empty string.
				DoException(null, ex, null, "Getting path of WMI object");
				return String.Empty;
			}
		}
	}

	private string OurInstanceName 
	{
		get
		{
			try
			{
				return (string)(wmiObj)["InstanceName"];
			}
			catch(Exception ex)
			{
				DoException(null, ex, null, "Getting path of WMI object");
				return String.Empty;
			}
		}
	}

	/// <summary>
	/// Gets Object Class
	/// </summary>
	public string Class
	{
		get 
		{
			try
			{
				return (string)(wmiObj)["__CLASS"];
			}
			catch(Exception ex)
			{
				DoException(null, ex, null, "Getting class of WMI object");
				return String.Empty;
			}
		}
	}

	/// <summary>
	/// Refresh
	/// </summary>
	/// <returns>true on success</returns>
	public bool Refresh()
	{
		return Refresh((QueryExceptionHandler)null);
	}

	/// <summary>
	/// Query exception handler delegate
	/// </summary>
	public delegate void QueryExceptionHandler(Exception ex, string queryStr);

	/// <summary>
	/// Refresh with exception handler
	/// </summary>
	/// <param name="handler">exception handler</param>
	/// <returns>true on success</returns>
	public bool Refresh(QueryExceptionHandler handler)
	{
		// must be called on an existing component
		if (wmiObj == null)
		{
			// This is also reached after Dispose, which clears wmiObj.
			throw new ArgumentNullException("wmiObj");
		}

		// The name and Class are read from the current object before it is replaced. The name is
		// escaped because it sits inside a quoted filter.
		string path = EscapeForWmiQuery(OurInstanceName);

		// formulate a query to find a replacement object
		// and re-assign this component to use that object
		try
		{

			// query
			ManagementObjectCollection objCol = QueryWMI(wmiObj.Scope, Class, "InstanceName = '" + path + "'", handler);

			// A null collection means the handler already received the exception.
			if (objCol == null)
			{
				return false;
			}
			// assign first object in collection to us, if there is one
			foreach (ManagementObject obj in objCol)
			{
				// replace
				ManagementObject oldObj = System.Threading.Interlocked.Exchange(ref wmiObj, obj);
				// dispose
				oldObj.Dispose();
				// Only the first match is used. The old object is swapped out atomically and
				// disposed, so a reference taken earlier from BaseObject now points at a disposed
				// object.
				return true;
			}

			// With no matching instance the current object is kept.
			return false;

		}
		catch(Exception ex)
		{
			if (handler != null)
			{
				handler(ex, "InstanceName = '" + path + "'");
			}
			return false;
		}


	}
		
		// Event delegate for asynchronous
		public delegate void AsyncRefreshEvent(object sender, ManagementStatus e);
		
		// event for async invocations
		public event AsyncRefreshEvent AsyncRefreshEventHandler;
		
		/// <summary>
		/// async query in progress, use to block other async queries
		/// </summary>
		private int _asyncQueryInProgress = 0;

        /// <summary>
        /// ManagementOperationObserver for async queries
        /// </summary>
		private ManagementOperationObserver _observer;

        /// <summary>
        /// last async completion status
        /// </summary>
		private ManagementStatus _lastAsyncStatus;

        /// <summary>
        /// RefreshAsync
        /// </summary>
        /// <returns>true on success</returns>
        public bool RefreshAsync()
        {
            return RefreshAsync(null);
        }


	/// <summary>
	/// RefreshAsync
	/// </summary>
	/// <param name="handler">exception handler, may be null</param>
	/// <returns>true on success, false on failure</returns>
	/// <remarks>
	/// When the async refresh is completed, the AsyncRefreshEventHandler event is raised to
	/// indicate completion status. If you need to know if a previous async refresh is in progress, call
	/// the AsyncQueryInProgress property. Only one async refresh may be performed on this object at a time - other
	/// attempts will return TRUE and the query will be ignored. For best results, track the AsyncRefreshEventHandler event
	/// so you will know when another query can be completed.
	/// </remarks>
	public bool RefreshAsync(QueryExceptionHandler handler)
	{
		// mark as querying
		int oldVal = System.Threading.Interlocked.Exchange(ref _asyncQueryInProgress, 1);

		// check for null object - should not occur
		if (wmiObj == null)
		{
			// The previous flag value is restored so this failing call neither leaves a new mark
			// nor clears one held by a refresh already running.
			_asyncQueryInProgress = oldVal;
			throw new System.ArgumentNullException("wmiObj");
		}

		// instantiate observer object
		if (_observer == null)
		{
			// The observer is created once and reused, so its handlers are attached a single time.
			_observer = new ManagementOperationObserver();
			// add event handlers
			_observer.Completed += new CompletedEventHandler(_observer_Completed);
			_observer.ObjectReady += new ObjectReadyEventHandler(_observer_ObjectReady);
		}

		// if query in progress, return now
		if (oldVal != 0)
		{
			// Another async refresh holds the flag. This call is ignored but still reports
			// success.
			return true;
		}

		string path;
		try
		{
			path = EscapeForWmiQuery(OurInstanceName);
		}
		catch
		{
			_asyncQueryInProgress = 0;
			throw;
		}

		// execute asynchronous query
		// formulate a query to find a replacement object
		// and re-assign this component to use that object
		try
		{
			Utilities.AsyncQuery(wmiObj.Scope, _observer, "SELECT * FROM " + Class + " WHERE InstanceName = '" + path + "'", handler);
			return true;
		}
		catch(Exception ex)
		{
			// The flag is cleared so later async refreshes are not blocked by a query that failed
			// to start.
			_asyncQueryInProgress = 0;
			if (handler != null)
			{
				handler(ex, "InstanceName = '" + path + "'");
			}
			return false;
		}

	}

		// event handler for objectready
		private void _observer_ObjectReady(object sender,  ObjectReadyEventArgs e)
		{
			// replace our object with this object
			ManagementObject replacedObj = System.Threading.Interlocked.Exchange(ref wmiObj, e.NewObject as ManagementObject);
			if (replacedObj == null)
			{
				// owner was disposed; do not keep the new object
				ManagementObject newObj = System.Threading.Interlocked.Exchange(ref wmiObj, null);
				if (newObj != null)
				{
					newObj.Dispose();
				}
				return;
			}
			// dispose other object
			replacedObj.Dispose();
		}
		
		// event handler for completion
		private void _observer_Completed(object sender, CompletedEventArgs e)
		{
			// unmark
			_asyncQueryInProgress = 0;
			// The flag is cleared and the status stored before the event is raised, so a handler
			// can start a new refresh and can read LastAsyncCompletion.
			_lastAsyncStatus = e.Status;
			if (AsyncRefreshEventHandler != null)
			{
				// notify event handler
				AsyncRefreshEventHandler(this, e.Status);
			}

		}		

		/// <summary>
		/// Gets a value indicating if an async query is in progress
		/// </summary>
		public bool AsyncQueryInProgress
		{
			get { return (_asyncQueryInProgress != 0); }
		}

		/// <summary>
		/// Gets last async completion status.  Status is .Success if
		/// ManagementOperationObserver.Cancel() was invoked.
		/// </summary>
		public ManagementStatus LastAsyncCompletion
		{
			get {return _lastAsyncStatus; }
		}

	/// <summary>
	/// Access EFX property by itself through the indexer
	/// </summary>
	/// <param name="indexer">property</param>
	/// <returns>property value or null on exception</returns>
	public object this[string indexer]
	{
		get
		{
			try
			{
				return wmiObj[indexer];
			}
			catch(Exception ex)
			{
				// As in Path, a failure is rethrown because no handler is passed.
				DoException(null, ex, null, "Getting property {0}", indexer);
				return null;
			}
		}
	}

	/// <summary>
	/// Get underlying ManagementObject - use with caution
	/// </summary>
	public ManagementObject BaseObject
	{
		get { return wmiObj; }
	}

	/// <summary>
	/// Get property type through the indexer
	/// </summary>
	/// <param name="prop">property name</param>
	/// <returns>property type or null on exception</returns>
	public System.Type GetPropertyType(string prop)
	{
		try
		{
			return wmiObj[prop].GetType();
		}
		catch(Exception ex)
		{
			DoException(null, ex, null, "Getting property type of object[\"{0}\"]", prop);
			return null;
		}
	}

	/// <summary>
	/// Validate property type through the indexer
	/// </summary>
	/// <param name="prop">property name</param>
	/// <param name="expectedType">property type</param>
	/// <returns>true if valid and returns specified type, false otherwise</returns>
	public bool ValidateProperty(string prop, System.Type expectedType)
	{
		try
		{
			return (wmiObj[prop].GetType() == expectedType);
		}
		catch(Exception ex)
		{
			DoException(null, ex, null, "Validating object[\"{0}\"] is type {1}", prop, expectedType);
			return false;
		}
	}


	/// <summary>
	/// Completion codes returned by Set methods (ObjectCommit, etc.)
	/// </summary>
	public enum CompletionCode : uint

	{
		/// <summary>
		/// success
		/// </summary>
		Success = 0,

		/// <summary>
		/// success, Apply required to activate changes - Set only.
		/// </summary>
		ApplyRequiredByDriver = 0x20000000,
		
		/// <summary>
		/// success, reboot required to activate changes - Apply only
		/// </summary>
		RebootRequiredByDriver = 0x20000001,

		/// <summary>
		/// unknown failure
		/// </summary>
		GenericFailure = 0x00000010,
	}

		
		/// <summary>
		/// Utility procedure for dumping exception information for diagnostics.
		/// </summary>
		private static string DumpException(Exception ex)
		{
			System.Text.StringBuilder sb = new  System.Text.StringBuilder();
			sb.AppendLine("--------------------------------------------------------");
			sb.AppendLine("Exception: " + ex.Message);
			sb.AppendLine("Type: " + ex.GetType());
			sb.AppendLine("From: " + ex.Source);
			sb.AppendLine("Stack trace :" + Environment.NewLine + ex.StackTrace);
			return sb.ToString();
		}	


		/// <summary>
		/// With a handler, the exception and query text go to it and true is returned. Without one
		/// the exception is rethrown, so a caller's fallback return after this call runs only when
		/// a handler was given.
		/// </summary>
		internal static bool DoException(QueryExceptionHandler exHandler, Exception ex, string queryStr, string fmt, params object[] p)
		{
			if (string.IsNullOrEmpty(queryStr))
			{
				// The handler always receives a non-empty query string.
				queryStr = "<unknown>";
			}
			if (exHandler != null)
			{
				exHandler(ex, queryStr);
				return true;
			}
			else
			{
				throw ex;
			}
		}

		/// <summary>
		/// Perform a ManagementObjectSearcher operation, invoking a handler to process any exceptions.
		/// </summary>
		/// <param name="scope">Management scope</param>
		/// <param name="className">Management class</param>
		/// <param name="filter">Query filter, may be null</param>
		/// <param name="exHandler">Query exception handler, may be null</param>
		/// <returns>Resulting ManagementObjectCollection</returns>
		internal static ManagementObjectCollection QueryWMI(ManagementScope scope, string className, string filter, QueryExceptionHandler exHandler)
		{
			// validate specified class name, but empty string queries are legal
			if (className == null)
			{
				throw new System.ArgumentNullException("className");
			}
			if (string.IsNullOrEmpty(filter))
			{
				filter = string.Empty;
			}
			else
			{
				filter = " WHERE " + filter;
			}

			ObjectQuery q = new ObjectQuery("SELECT * FROM " + className + filter);

			// perform query	
			ManagementObjectSearcher search;
			ManagementObjectCollection queryColl;
			try
			{
				// gather objects from ManagementObjectSearcher
				search = new ManagementObjectSearcher(scope, q, Utilities.Options);
				queryColl = search.Get();

			    // The collection from Get is enumerated lazily. Walking it here makes query errors
			    // surface inside this try rather than in the caller's loop.
			    foreach (ManagementObject obj in queryColl)
			    {
			    	obj.ToString();
			    }
			    return queryColl;
			}
			catch(Exception ex)
			{
				// With no handler this rethrows, so null is returned only after a handler has seen
				// the exception.
				DoException(exHandler, ex, q.QueryString, "Getting objects from {0}", scope.Path.Path);
				return null;
			}
			
		}


        /// <summary>
        /// Escapes an instance name for use inside a single-quoted WQL string. Each backslash
        /// becomes two, and each single quote gets a backslash, so "PCI\VEN_1" gives "PCI\\VEN_1"
        /// and "it's" gives "it\'s". A null name throws on Trim, and an empty or blank name gives
        /// an empty string.
        /// </summary>
        public static string EscapeForWmiQuery(string qs)
        {

            System.Text.StringBuilder sb = new System.Text.StringBuilder();

            string prepend = String.Empty;

            // for UNC machine paths
            qs = qs.Trim();
            // A leading backslash leaves an empty first segment after the split; the loop already
            // puts the escaped pair before the next segment, so nothing goes in front of it.

            // query requires double escapes
            foreach (String s in qs.Trim().Split('\\'))
            {
                // append double-escaped prepend and append next block
                sb.Append(prepend + s.Replace("'", "\\'"));

                // prepend for server name
                if (String.IsNullOrEmpty(prepend))
                {
                    // After the first segment, every later segment is preceded by an escaped
                    // separator.
                    prepend = "\\\\";
                }
            }

            return sb.ToString();
        }
	}
}
