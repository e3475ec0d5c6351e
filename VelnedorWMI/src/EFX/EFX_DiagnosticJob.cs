using DiagnosticJobID = System.UInt64;
using System;
using System.Collections;
using System.Management;
using System.Text;
using System.Collections.Generic;

namespace Velnedor.WMI.EFX
{
	/// <summary>
	/// Class for managing EFX_DiagnosticJob.
	/// The class handles the Get queries by handling the exceptions that they may generate.
	/// </summary>
	/// <remarks>
	/// 	<para> 
	/// The class uses a custom defined exception handler for treating exception that may arise while executing the Get queries. 
    ///You can pass your own exception handler when calling the Get methods. 
    ///Other than that, the class hides all the implementation details involved in firing a WQL Get query. This will be helpful for somebody trying to use this class who is not aware of WMI details.
	///        </para>
	///  <para>Definition for EFX_DiagnosticJob class contains the following definitions.
	///<pre>
	/////Dummy property to enable the class to receive events
	///[read: Write: Description ("Dummy property to enable the class to receive events")]
	///bool DummyInstance;
	///[read: Write: Description ("Port Id")]
	///uint64 PortId;
	///[read: Write: Description ("Diagnostic Id")]
	///uint64 Id;
	///[read: Write: Description ("The id of the diagnostic test that is/was running")]
	///uint64 TestId;
	///[read: Write: Description ("The progress of the test in the range 0xFFFF = 100%. Not supplied if the test does not supply informatiom about its progress")]
	///uint16 Progress;
	///[read: Write: Description ("The number of iterations of the test completed so far")]
	///uint32 IterationsComplete;
	///[read: Write: Description ("The number of iterations of the test requested")]
	///uint32 IterationsRequested;
	///[read: Write: Description ("The current state of the job")]
	///uint32 State;
	///[read: Write: Description ("The reason code associated with the Succeeded, PartiallySucceeded, Stopped and Failed state.")]
	///uint32 ReasonCode;
	///[read: Write: Description ("The full path to the file to which output should be appended. The default is an empty string which disables file output.")]
	///string OutputFile;
	///[read: Write: Description ("It true the diagnostic job will stop when it encoutners an error. The default is false.")]
	///boolean HaltOnError;
	///[read: Write: Description ("This is the number of completed passes so far. After each test completes this counter is incremented.")]
	///uint32 PassCount;
	///[write: Description ("Starts execution of the job. If the job is currently running when the message is received then the even is accepted. If an illegal state transition is requested then an error will be returned")]
	///void EFX_DiagnosticJob_Start(boolean wait, out uint32 CompletionCode);
	///[write: Description ("Resumes execution of a job that has been paused. If an illegal state transition is requested then an error will be returned")]
	///void EFX_DiagnosticJob_Resume(out uint32 CompletionCode);
	///[write: Description ("Stops execution of the job before starting. If an illegal state transition is requested then an error will be returned")]
	///void EFX_DiagnosticJob_Abort(out uint32 CompletionCode);
	///[write: Description ("Deletes the job.")]
	///void EFX_DiagnosticJob_Delete(out uint32 CompletionCode);
	///[write: Description ("Set the output file to which all information about diagnostic test progress is written")]
	///void EFX_DiagnosticJob_SetOutputFile(string fileSpec, out uint32 CompletionCode);
	///[write: Description ("Set the behaviour on encountering an error in any of the specified tests.")]
	///void EFX_DiagnosticJob_SetHaltOnError(boolean halt, out uint32 CompletionCode);
	///</pre></para>
	///</remarks>
	public class EFX_DiagnosticJob : EFX
	{
		/// <summary>
		/// Upper bound on the length of an output file path. Nothing in this class checks it before
		/// calling EFX_DiagnosticJob_SetOutputFile, so callers must enforce it themselves.
		/// </summary>
		public const int OutputFile_MaxLength = 256;

		/// <summary>
		/// Numeric values mirror the ReasonCode values the management service reports. They are
		/// grouped, not sorted, so keep each number as it is when adding a member. A value with no
		/// matching member still casts, and ToString then prints it as a bare number.
		/// </summary>
		public enum ReasonCodeEnum : uint
		{
			_Success = 0u,
			_WarnNoPhy = 1u,
			_WarnNoBootRomImage = 2u,
			_WarnNotSupported = 3u,
			_WarnVpdMissingKeyword = 4u,
			_Waiting = 200u,
			_Deleted = 201u,
			_PrerequisiteError = 203u,
			_NotWaiting = 204u,
			_None = 205u,

			_Aborted = 100u,
			_UnexplainedFailure = 101u,
			_InvalidNvram = 102u,
			_NvramCsumFailed = 103u,
			_InitialisationFailed = 104u,
			_NoInterrupts = 105u,
			_TransmitFailed = 106u,
			_LoopbackFailed = 107u,
			_MdioCommunicationFailed = 108u,
			_MmdVerificationFailed = 109u,
			_MemoryFailed = 110u,
			_RegisterFailed = 111u,
			_CouldNotEnqueue = 112u,
			_SetMacLoopbackFailed = 113u,
			_PhySelfTestFailed = 114u,
			_InvalidBootRomImage = 115u,
			_InvalidBootRomConfiguration = 116u,
			_InvalidBootRomVpd = 117u,
		}

		/// <summary>
		/// Values mirror the State property reported by the service. Because _Created is 0, a
		/// failed read that falls back to _Created looks the same as a job that really is in the
		/// created state.
		/// </summary>
		public enum StateEnum : uint
		{
			_Created = 0u,
			_Pending = 1u,
			_Running = 2u,
			_Waiting = 3u,
			_Abortingfromrun = 4u,
			_Complete = 5u,
			_Abortingfromother = 6u,
		}
	
		/// <summary>
		/// The wrapper keeps a reference to the live management object, and every property read
		/// goes through it. A null object is rejected here, so later reads never see a null wmiObj.
		/// </summary>
		public EFX_DiagnosticJob(ManagementObject mo)
		{
			SetWmiObject(mo);
		}

		/// <summary>
		/// Same as the single-argument constructor, but it also passes a property access handler to
		/// the base class.
		/// </summary>
		public EFX_DiagnosticJob(ManagementObject mo, EFX.PropertyAccessHandler handler)
			: base(handler)
		{
			SetWmiObject(mo);
		}

		/// <summary>
		/// Swapping the object re-targets every later property read and method call on this
		/// wrapper. A null argument throws before the current object is replaced.
		/// </summary>
		public void SetWmiObject(ManagementObject mo)
		{
			if (mo == null)
				throw new ArgumentNullException("mo");
			wmiObj = mo;
		}

		/// <summary>
		/// Retrieve a collection of DiagnosticJobList using the given <paramref name="filter"/>
		/// without an error handler if the query fails.
		/// </summary>
		/// <param name="scope">ManagementScope of the namespace to execute query into</param>
		/// <param name="filter">Expression for the WHERE clause of the SELECT query</param>
		/// <returns>A collection of DiagnosticJobList</returns>
		/// <example>
		/// <code>
		/// DiagnosticJobList list =
		/// 		EFX_DiagnosticJob.GetCollection(
		/// 			new System.Management.ManagementScope("\\\\.\\root\\cimv2\\Velnedor\\EFX", null), null);
		/// </code>
		/// </example>
		public static DiagnosticJobList GetCollection(ManagementScope scope, string filter)
		{
			return GetCollection(scope, filter, null);
		}

		/// <summary>
		/// Retrieve a collection of DiagnosticJobList using the given <paramref name="filter"/>
		/// using the given exception handler if the query fails.  If the query returns zero objects,
		/// then this is a legitimate filter, and just return an empty collection object (exception handler will not be invoked).
		/// </summary>
		/// <param name="scope">ManagementScope of the namespace to execute query into</param>
		/// <param name="filter">Expression for the WHERE clause of the SELECT query</param>
		/// <param name="exHandler">User specified exception handler</param>
		/// <returns>A collection of DiagnosticJobList</returns>
		/// <example>
		/// <code>
		/// DiagnosticJobList list =
		/// 		EFX_DiagnosticJob.GetCollection(
		/// 			new System.Management.ManagementScope("\\\\.\\root\\cimv2\\Velnedor\\EFX", null), null, null);
		/// </code>
		/// </example>
		public static DiagnosticJobList GetCollection(ManagementScope scope, string filter, QueryExceptionHandler exHandler)
		{
			// The list is created before the try block, so a failed query still hands back a list,
			// whether empty or partly filled, rather than null.
			DiagnosticJobList coll = new DiagnosticJobList();

            try
            {
				// A null filter means all real instances. The DummyInstance = false clause keeps
				// out the placeholder instance that exists only so the class can receive events.
				if (filter == null)
					filter = "DummyInstance = false";
				ManagementObjectCollection objColl = QueryWMI(scope, "EFX_DiagnosticJob", filter, exHandler);
				if (objColl != null)
				{
					foreach (ManagementObject moTmp in objColl)
						coll.Add(new EFX_DiagnosticJob(moTmp));
				}
				return coll;
			}
			catch (Exception e)
			{
				// Without a handler the failure is swallowed, and the caller only sees a short or
				// empty list.
				if (exHandler != null)
					DoException(exHandler, e, "SELECT * FROM EFX_DiagnosticJob WHERE " + filter,
						"from {0}", scope.Path.Path);
				// Any instances added before the exception are still returned.
				return coll;
			}
		}

		/// <summary>
		/// Get an arraylist of DiagnosticJobList using the given <paramref name="filter"/>
		/// with no exception handling.  A useful convenience.  If the query returns zero objects,
		/// then this is a legitimate filter, and just return an empty list.
		/// </summary>
		/// <param name="scope">ManagementScope of the namespace to execute query into</param>
		/// <param name="filter">Expression for the WHERE clause of the SELECT query</param>
		/// <returns>An ArrayList of EFX_DiagnosticJob</returns>
		/// <example>
		/// <code>
		/// ArrayList list =
		/// 		EFX_DiagnosticJob.GetArrayList(
		/// 			new System.Management.ManagementScope("\\\\.\\root\\cimv2\\Velnedor\\EFX", null), null);
		/// </code>
		/// </example>
		public static ArrayList GetArrayList(ManagementScope scope, string filter)
		{
			// Unlike GetCollection, this has no try block and passes no handler, so exceptions
			// from the query or its enumeration reach the caller.
			ArrayList list = new ArrayList();

				if (filter == null)
					filter = "DummyInstance = false";
				ManagementObjectCollection objColl = QueryWMI(scope, "EFX_DiagnosticJob", filter, null);
				if (objColl != null)
				{
					foreach (ManagementObject moTmp in objColl)
						list.Add(new EFX_DiagnosticJob(moTmp));
				}
			return list;
		}

		/// <summary>
		/// Get an list of all DiagnosticJobList.  A useful convenience.  If the query returns zero objects,
		/// then this is a legitimate filter, and just return an empty list.
		/// </summary>
		/// <param name="scope">ManagementScope of the namespace to execute query into</param>
		/// <returns>An list of objects</returns>
		/// <example>
		/// <code>
		/// DiagnosticJobList list =
		/// 		EFX_DiagnosticJob.GetCollection(
		/// 			new System.Management.ManagementScope("\\\\.\\root\\cimv2\\Velnedor\\EFX", null));
		/// </code>
		/// </example>
		public static DiagnosticJobList GetCollection(ManagementScope scope)
		{
			// Equivalent to a query with the default DummyInstance = false filter.
			return GetCollection(scope, null);
		}

		/// <summary>
		/// Get a single instance of EFX_DiagnosticJob using the
		/// given index keys and exception handler.  If zero, or more than 1 object satisfy the query, 
		/// the exception handler will be called.
		/// </summary>
		/// <param name="scope">ManagementScope of the namespace to execute query in</param>
		/// <returns>An instance of EFX_DiagnosticJob</returns>
		/// <example>
		/// <code>
		/// EFX_DiagnosticJob item =
		/// 		EFX_DiagnosticJob.GetExactlyOne(
		/// 			new System.Management.ManagementScope("\\\\.\\root\\cimv2\\Velnedor\\EFX", null), 1, null);
		/// </code>
		/// </example>
		public static EFX_DiagnosticJob GetExactlyOne(ManagementScope scope,
			ulong Id,
			QueryExceptionHandler exHandler)
		{
			// The query runs outside the try block, so an exception thrown by QueryWMI itself is
			// not handled by this method. The filter is built as text from the numeric Id; for
			// example, Id 7 gives "DummyInstance = false AND Id = 7".
			ManagementObjectCollection objColl = QueryWMI(scope, "EFX_DiagnosticJob",
			"DummyInstance = false" + " AND " + "Id" + " = " + Id.ToString(), exHandler);
            try
            {
				if (objColl == null)
				{
					if (exHandler != null)
						exHandler(new System.Exception("No records returned"), "SELECT * FROM EFX_DiagnosticJob WHERE DummyInstance = false AND Id = " + Id.ToString());
					return null;
				}
				// Zero matches and several matches are both reported through the handler and both
				// return null, so a null result does not tell the caller which case happened.
				if (objColl.Count != 1)
				{
					if (exHandler != null)
						exHandler(new Exception(String.Format("{0} records returned", objColl.Count)), "SELECT * FROM EFX_DiagnosticJob WHERE DummyInstance = false AND Id = " + Id.ToString());
					return null;
				}
				// The loop is entered at most once; it is just a way to get the single element out
				// of the collection.
				foreach (ManagementObject moTmp in objColl) {
					return new EFX_DiagnosticJob(moTmp);
				}
            }
            catch (Exception e)
            {
				// Exceptions raised while counting or enumerating end up here. With no handler,
				// null is returned silently.
				if (exHandler != null)
					DoException(exHandler, e, "SELECT * FROM EFX_DiagnosticJob WHERE DummyInstance = false AND Id = " + Id.ToString(), " from " + scope.Path.Path);
            }
			return null;
		}

		/// <summary>
		/// Get an instance of EFX_DiagnosticJob
		/// with latest data.
		/// </summary>
		/// <param name="scope">ManagementScope of the namespace to execute query in</param>
		/// <returns>An instance of EFX_DiagnosticJob</returns>
		/// <example>
		/// <code>
		/// EFX_DiagnosticJob item =
		/// 		EFX_DiagnosticJob.GetExactlyOne(
		/// 			new System.Management.ManagementScope("\\\\.\\root\\cimv2\\Velnedor\\EFX", null), 1, null);
		/// item.GetLatestOne(new System.Management.ManagementScope("\\\\.\\root\\cimv2\\Velnedor\\EFX", null), null);
		/// </code>
		/// </example>
		public EFX_DiagnosticJob GetLatestOne(ManagementScope scope, QueryExceptionHandler exHandler)
		{
			// The current Id is read from the cached object and then used to query for a fresh
			// one. If that read fails, Id falls back to 0 and the query searches for Id = 0
			// instead. This method does not modify the current instance; it returns a new wrapper.
			ManagementObjectCollection objColl = QueryWMI(scope, "EFX_DiagnosticJob", "DummyInstance = false" + " AND " +
			 "Id" + " = " +
			 Id.ToString(), exHandler);
            try
            {
				if (objColl == null)
				{
					if (exHandler != null)
						exHandler(new System.Exception("No records returned"), "SELECT * FROM EFX_DiagnosticJob WHERE DummyInstance = false AND Id = " + Id.ToString());
					return null;
				}
				if (objColl.Count != 1)
				{
					if (exHandler != null)
						exHandler(new Exception(String.Format("{0} records returned", objColl.Count)), "SELECT * FROM EFX_DiagnosticJob WHERE DummyInstance = false AND Id = " + Id.ToString());
					return null;
				}
				foreach (ManagementObject moTmp in objColl) {
					return new EFX_DiagnosticJob(moTmp);
				}
            }
            catch (Exception e)
            {
				if (exHandler != null)
					DoException(exHandler, e, "SELECT * FROM EFX_DiagnosticJob WHERE DummyInstance = false AND Id = " + Id.ToString(), " from " + scope.Path.Path);
            }
			return null;
		}

		/// <summary>
		/// Every property getter follows the same rule: a ManagementException while reading
		/// produces a type default instead of an error. Other exceptions, such as a failed cast
		/// when the value is null, are not caught.
		/// </summary>
		public bool Active {
			get {
				try
				{
					return (bool)wmiObj["Active"];
				}
				catch (ManagementException)
				{
					return false;
				}
			}
		}
		
		public string InstanceName {
			get {
				try
				{
					return (string)wmiObj["InstanceName"];
				}
				catch (ManagementException)
				{
					return String.Empty;
				}
			}
		}
		
		/// <summary>
		/// Dummy property to enable the class to receive events
		/// </summary>
		public bool DummyInstance {
			get {
				try
				{
					return (bool)wmiObj["DummyInstance"];
				}
				catch (ManagementException)
				{
					return false;
				}
			}
		}
		
		/// <summary>
		/// Port Id
		/// </summary>
		public DiagnosticJobID PortId {
			get {
				try
				{
					return (DiagnosticJobID)wmiObj["PortId"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		
		/// <summary>
		/// Diagnostic Id
		/// </summary>
		public DiagnosticJobID Id {
			get {
				try
				{
					return (DiagnosticJobID)wmiObj["Id"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		
		/// <summary>
		/// The id of the diagnostic test that is/was running
		/// </summary>
		public DiagnosticJobID TestId {
			get {
				try
				{
					return (DiagnosticJobID)wmiObj["TestId"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		
		/// <summary>
		/// The progress of the test in the range 0xFFFF = 100%. Not supplied if the test does not supply informatiom about its progress
		/// </summary>
		public ushort Progress {
			get {
				try
				{
					// The value is scaled so that 0xFFFF means 100%. For example, 0x7FFF is about
					// 50%, and percent = value * 100 / 65535. A fallback of 0 cannot be told apart
					// from a test that has not started.
					return (ushort)wmiObj["Progress"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		
		/// <summary>
		/// The number of iterations of the test completed so far
		/// </summary>
		public UInt32 IterationsComplete {
			get {
				try
				{
					return (UInt32)wmiObj["IterationsComplete"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		
		/// <summary>
		/// The number of iterations of the test requested
		/// </summary>
		public UInt32 IterationsRequested {
			get {
				try
				{
					return (UInt32)wmiObj["IterationsRequested"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		
		/// <summary>
		/// The current state of the job
		/// </summary>
		public EFX_DiagnosticJob.StateEnum State {
			get {
				try
				{
					return (EFX_DiagnosticJob.StateEnum)wmiObj["State"];
				}
				catch (ManagementException)
				{
					return EFX_DiagnosticJob.StateEnum._Created;
				}
			}
		}
		
		/// <summary>
		/// The reason code associated with the Succeeded, PartiallySucceeded, Stopped and Failed state.
		/// </summary>
		public EFX_DiagnosticJob.ReasonCodeEnum ReasonCode {
			get {
				try
				{
					return (EFX_DiagnosticJob.ReasonCodeEnum)wmiObj["ReasonCode"];
				}
				catch (ManagementException)
				{
					// On a read failure the reported reason code is _Success, so a caller should
					// not treat _Success as proof that the value was actually read.
					return EFX_DiagnosticJob.ReasonCodeEnum._Success;
				}
			}
		}
		
		/// <summary>
		/// The full path to the file to which output should be appended. The default is an empty string which disables file output.
		/// </summary>
		public String OutputFile {
			get {
				try
				{
					return (String)wmiObj["OutputFile"];
				}
				catch (ManagementException)
				{
					return String.Empty;
				}
			}
		}
		
		/// <summary>
		/// It true the diagnostic job will stop when it encoutners an error. The default is false.
		/// </summary>
		public bool HaltOnError {
			get {
				try
				{
					return (bool)wmiObj["HaltOnError"];
				}
				catch (ManagementException)
				{
					return false;
				}
			}
		}
		
		/// <summary>
		/// This is the number of completed passes so far. After each test completes this counter is incremented.
		/// </summary>
		public UInt32 PassCount {
			get {
				try
				{
					return (UInt32)wmiObj["PassCount"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		
		/// <summary>
		/// Starts execution of the job. If the job is currently running when the message is received then the even is accepted. If an illegal state transition is requested then an error will be returned
		/// <para>Parameter wait : MOF description is as follows: wait: boolean type, qualifiers are: IN; Wait for the diagnostic job to complete before returning. If wait==false and the diagnostics are aborted/fail to complete then the only way the host will be informed of any failure is by periodically polling the EFX_DiagnosticJob instance. If wait==true then the failure will be reported in the method response.</para>
		/// <para>Parameter CompletionCode: </para>
		/// </summary>
		public void EFX_DiagnosticJob_Start(Boolean wait, out UInt32 CompletionCode)
		{
			// Input parameters have to be fetched from the method definition before they can be
			// filled in. InvokeMethod throws on a service error, and the cast below throws if
			// CompletionCode comes back null.
			System.Management.ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_DiagnosticJob_Start");
			inParams["wait"] = wait;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_DiagnosticJob_Start", inParams, null);
			CompletionCode = (UInt32)outParams["CompletionCode"];
		}
		
		/// <summary>
		/// Resumes execution of a job that has been paused. If an illegal state transition is requested then an error will be returned
		/// <para>Parameter CompletionCode: </para>
		/// </summary>
		public void EFX_DiagnosticJob_Resume(out UInt32 CompletionCode)
		{
			// Methods that take no input arguments are passed a null parameter object.
			System.Management.ManagementBaseObject inParams = null;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_DiagnosticJob_Resume", inParams, null);
			CompletionCode = (UInt32)outParams["CompletionCode"];
		}
		
		/// <summary>
		/// Stops execution of the job before starting. If an illegal state transition is requested then an error will be returned
		/// <para>Parameter CompletionCode: </para>
		/// </summary>
		public void EFX_DiagnosticJob_Abort(out UInt32 CompletionCode)
		{
			System.Management.ManagementBaseObject inParams = null;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_DiagnosticJob_Abort", inParams, null);
			CompletionCode = (UInt32)outParams["CompletionCode"];
		}
		
		/// <summary>
		/// Deletes the job.
		/// <para>Parameter CompletionCode: </para>
		/// </summary>
		public void EFX_DiagnosticJob_Delete(out UInt32 CompletionCode)
		{
			System.Management.ManagementBaseObject inParams = null;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_DiagnosticJob_Delete", inParams, null);
			CompletionCode = (UInt32)outParams["CompletionCode"];
		}
		
		/// <summary>
		/// Set the output file to which all information about diagnostic test progress is written
		/// <para>Parameter fileSpec : MOF description is as follows: fileSpec: string type, qualifiers are: IN; The new output file</para>
		/// <para>Parameter CompletionCode: </para>
		/// </summary>
		public void EFX_DiagnosticJob_SetOutputFile(String fileSpec, out UInt32 CompletionCode)
		{
			System.Management.ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_DiagnosticJob_SetOutputFile");
			inParams["fileSpec"] = fileSpec;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_DiagnosticJob_SetOutputFile", inParams, null);
			CompletionCode = (UInt32)outParams["CompletionCode"];
		}
		
		/// <summary>
		/// Set the behaviour on encountering an error in any of the specified tests.
		/// <para>Parameter halt : MOF description is as follows: halt: boolean type, qualifiers are: IN; If true then the diagnostic job will stop when it encoutners an error in atleast one of the test specified.</para>
		/// <para>Parameter CompletionCode: </para>
		/// </summary>
		public void EFX_DiagnosticJob_SetHaltOnError(Boolean halt, out UInt32 CompletionCode)
		{
			System.Management.ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_DiagnosticJob_SetHaltOnError");
			inParams["halt"] = halt;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_DiagnosticJob_SetHaltOnError", inParams, null);
			CompletionCode = (UInt32)outParams["CompletionCode"];
		}

		/// <summary>
		/// Checks that the manually defined constraints are hold by this instance
		/// </summary>
		/// <returns>true if all constraints are valid, false otherwise</returns>
		public bool CheckInvariants(ManagementScope scope, Dictionary<String,bool> dict, out String err) 
		{
			StringBuilder errBuilder = new StringBuilder();
			// The live object is fetched again by Id and compared field by field with this cached
			// wrapper. Only exactly one match counts as a usable snapshot.
			DiagnosticJobList	snapshot = GetCollection(scope, "DummyInstance = false" + " AND " +
				"Id" + " = " + Id.ToString());
			if (snapshot.Count != 1)
			{
				err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", snapshot.Count);
				return false;
			}
			// Keys in dict name the fields to skip; the bool values are never read. A null dict
			// means every listed field is compared.
			if (dict == null) {
				dict = new Dictionary<String, bool>();
			}
			// Progress, IterationsComplete, State, ReasonCode and PassCount are not compared,
			// since they are expected to change while a job runs.
			if (!dict.ContainsKey("PortId")
				&& (PortId != snapshot[0].PortId))
			{
				errBuilder.AppendFormat("Expected PortId={0}, got {1}" + System.Environment.NewLine, 
					PortId, snapshot[0].PortId);
			}
			if (!dict.ContainsKey("Id")
				&& (Id != snapshot[0].Id))
			{
				errBuilder.AppendFormat("Expected Id={0}, got {1}" + System.Environment.NewLine, 
					Id, snapshot[0].Id);
			}
			if (!dict.ContainsKey("TestId")
				&& (TestId != snapshot[0].TestId))
			{
				errBuilder.AppendFormat("Expected TestId={0}, got {1}" + System.Environment.NewLine, 
					TestId, snapshot[0].TestId);
			}
			if (!dict.ContainsKey("IterationsRequested")
				&& (IterationsRequested != snapshot[0].IterationsRequested))
			{
				errBuilder.AppendFormat("Expected IterationsRequested={0}, got {1}" + System.Environment.NewLine, 
					IterationsRequested, snapshot[0].IterationsRequested);
			}
			// A null OutputFile on one side only is reported as a mismatch.
			if (!dict.ContainsKey("OutputFile")
				&& (String.Compare(OutputFile, snapshot[0].OutputFile) != 0))
			{
				errBuilder.AppendFormat("Expected OutputFile={0}, got {1}" + System.Environment.NewLine, 
					OutputFile, snapshot[0].OutputFile);
			}
			if (!dict.ContainsKey("HaltOnError")
				&& (HaltOnError != snapshot[0].HaltOnError))
			{
				errBuilder.AppendFormat("Expected HaltOnError={0}, got {1}" + System.Environment.NewLine, 
					HaltOnError, snapshot[0].HaltOnError);
			}
			err = errBuilder.ToString(); 
			// Each mismatch adds a line, so an empty error string means every compared field
			// matched.
			return (err.Trim().Length == 0);
		}
		
		/// <summary>
		/// Show the property values of EFX_DiagnosticJob.
		/// </summary>
		public override string ToString()
		{
			// Every property read here goes to the live object, so the text can mix values taken
			// at slightly different moments.
			StringBuilder sb = new StringBuilder();
			sb.Append("EFX_DiagnosticJob:" + System.Environment.NewLine);
			sb.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, System.Environment.NewLine);
			sb.AppendFormat("  PortId : {0}{1}", PortId, System.Environment.NewLine);
			sb.AppendFormat("  Id : {0}{1}", Id, System.Environment.NewLine);
			sb.AppendFormat("  TestId : {0}{1}", TestId, System.Environment.NewLine);
			sb.AppendFormat("  Progress : {0}{1}", Progress, System.Environment.NewLine);
			sb.AppendFormat("  IterationsComplete : {0}{1}", IterationsComplete, System.Environment.NewLine);
			sb.AppendFormat("  IterationsRequested : {0}{1}", IterationsRequested, System.Environment.NewLine);
			sb.AppendFormat("  State : {0}{1}", State, System.Environment.NewLine);
			sb.AppendFormat("  ReasonCode : {0}{1}", ReasonCode, System.Environment.NewLine);
			sb.AppendFormat("  OutputFile : {0}{1}", OutputFile, System.Environment.NewLine);
			sb.AppendFormat("  HaltOnError : {0}{1}", HaltOnError, System.Environment.NewLine);
			sb.AppendFormat("  PassCount : {0}{1}", PassCount, System.Environment.NewLine);
			return sb.ToString();
		}
	}
}
