using System;
using System.Net;
using System.Text;
using System.Management;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.InteropServices;

using Velnedor.Sam;
using Velnedor.Sam.Properties;
using Velnedor.Sam.Controls;
using Velnedor.WMI;
using Velnedor.WMI.CIMV2;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam
{
  /// <summary>
  /// Represent a single physical Ethernet port of a Velnedor adapter
  /// </summary>
  internal class PhysicalPort : ObjectBase, IReport, IEquatable<PhysicalPort>
  {
    #region fields
    /// <summary>
    /// How many times we try to read performance counters before giving up
    /// </summary>
    private const int _boredomThreshold = 6;
    private bool _thirdParty;
    private ulong _wmiId;
    private string _deviceId;
    private PhysicalPortDetailPage _detail;
    private List<ulong> diagTests;
    private int getJobs;
    private PerformanceCounter cookedRxSec;
    private PerformanceCounter cookedTxSec;
    private PerformanceCounter cookedRxPacketsSec;
    private PerformanceCounter cookedTxPacketsSec;
    private PerformanceCounter bandwidth;
    private int _dataUpdateCount;
    private bool _runningJobs;
    private int _perfRetries;
    private string _escapedName = string.Empty;
    private string _serviceName = string.Empty;
    private string _pnpDeviceName = string.Empty;
    private List<ulong> jobIds = new List<ulong>();
    private DiagnosticJobList jobs = new DiagnosticJobList();
    #endregion // fields
    #region ctors
    /// <summary>
    /// Default constructor - must not be used
    /// </summary>
    internal PhysicalPort()
    {
      throw new NotImplementedException("Don't use the default physical port ctor");
    }
    /// <summary>
    /// If we have a third-party network adapter, create a virtual physcial port
    /// for display
    /// </summary>
    /// <param name="na">NetworkAdapter for the 3p NIC</param>
    /// <param name="pg">NIC group</param>
    internal PhysicalPort(NetworkAdapter na, PortGroup pg, RootViewControl root)
      : base(pg, root)
    {
      if (na == null)
      {
        throw new ArgumentNullException("na");
      }
      _thirdParty = true;
      _deviceId = na.DeviceID;
      this.Name = na.Name;
      // The ".3P" suffix keeps a third-party port's key apart from Velnedor keys.
      SetKey(_deviceId+ ".3P");

      // A third-party port adds itself to the group, passing false as the flag. The Velnedor
      // constructor does not call pg.Add.
      pg.Add(this, false);
      CommonInit();
      Root.AddToExpandoList(pg);
    }
    /// <summary>
    /// Create a physical port for a velnedor device
    /// </summary>
    /// <param name="id">Device ID for this port</param>
    /// <param name="pg">Port group to contain it</param>
    internal PhysicalPort(ulong id, PortGroup pg, RootViewControl root)
      : base(pg, root)
    {
      _deviceId = string.Empty;
      _wmiId = id;
      SetKey(_wmiId);
      CommonInit();
    }
    private void CommonInit()
    {
      InitializeComponent();
      SetProperty(Index.VLANTag, Resources.strNotAvailable);
      SetProperty(Index.Priority, Resources.strNotAvailable);
      Group.ConfigurationChanged += GroupConfigurationChanged;

      // The first WMI reads run on a worker so the UI is not blocked. The display refresh and
      // Dispose run in the completion handler.
      System.ComponentModel.BackgroundWorker BackWorker = new System.ComponentModel.BackgroundWorker();
      BackWorker.DoWork += worker_DoWork;
      BackWorker.RunWorkerCompleted += worker_RunWorkerCompleted;
      BackWorker.RunWorkerAsync();
    }

    private void worker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
      Root.UpdateObjectDisplay(this);
      ((System.ComponentModel.BackgroundWorker)sender).Dispose();
    }

    private void worker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
    {
      if (_thirdParty == true)
      {
        Initial3pUpdate();
      }
      else
      {
        InitialSFUpdate();
      }
      Enqueue();
    }

    /// <summary>
    /// Dispose of the underlying object and all calculations
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (WmiState != ObjectState.State.Disposing)
      {
        // These cleanup steps run only when disposing is true and the object is not already in the
        // Disposing state. The base disposal runs in every case.
        if (disposing)
        {
          Dequeue();
          Root.DiscardPort(this);
          Root.DeleteFromExpandoList(this);
          if (Group != null)
          {
            // Unsubscribing stops the group from keeping a disposed port alive and from calling
            // it.
            Group.ConfigurationChanged -= GroupConfigurationChanged;
          }
        }
      }
      base.Dispose(disposing);
    }
    #endregion // ctors
    #region detail-page
    /// <summary>
    /// A lazy instantiation of a dedicated display for this port
    /// </summary>
    internal override void CreateDetailPages()
    {
      if (IsDisplayable == false)
      {
        return;
      }
      // The detail page is a control, so it must be built on the UI thread. A call from any other
      // thread is marshalled there and then returns.
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker(this.CreateDetailPages));
        return;
      }
      if (_detail == null)
      {
        _detail = new Velnedor.Sam.PhysicalPortDetailPage(this);
        // Max speed is set only when the CIM adapter exists and reports one.
        if (_wmiObj.CimNetworkAdapter != null
            && false == _wmiObj.CimNetworkAdapter.IsMaxSpeedNull)
        {
          _detail.SetMaxSpeed(_wmiObj.CimNetworkAdapter.MaxSpeed);
        }
        _detail.Dock = DockStyle.Fill;
      }
    }
    /// <summary>
    /// Move the port back to the unassigned group
    /// </summary>
    /// <returns>true iff it worked</returns>
    internal bool RemoveFromGroup()
    {
      return Group.RemovePort(this);
    }
    /// <summary>
    /// Delete any/all UI pages for this port
    /// </summary>
    internal override void DeleteUI()
    {
      _detail = null;
    }
    #endregion
    #region public-functions
    #region priority
    /// <summary>
    /// Fetch the rank of this port
    /// </summary>
    internal uint Rank
    {
      get
      {
        return (_wmiObj == null || _wmiObj.Port == null)
                  ? 1 : _wmiObj.Port.Rank;
      }
    }
    /// <summary>
    /// Set the rank of this port *within its group* - will fire dynamic
    /// events on any parent group and this one, requiring them all to
    /// be re-rendered (and re-sorted, potentially)
    /// </summary>
    /// <param name="rank">[IN] new rank to assign</param>
    /// <param name="callback">function to call on completion</param>
    /// <param name="userData">callback data</param>
    internal void SetRank(uint rank, DataAction.MethodCompleteNotification callback, object userData)
    {
      PushAction(_SetRank, rank, callback, userData);
    }

    /// <summary>
    /// Perform the SetRank operation
    /// </summary>
    private uint _SetRank(DataAction data)
    {
      uint newRank = (uint)data.CallData;

      if (_wmiObj == null || _wmiObj.Port == null)
      {
        // With no port object, uint.MaxValue is returned as the error code. Rank falls back to 1
        // in the same case.
        return uint.MaxValue;
      }
      uint ecode = 0;
      _wmiObj.Port.EFX_Port_SetRank(newRank, out ecode);
      if (false == EFX.IsError(ecode))
      {
        // On success the port is refreshed before the group is told, so listeners see the new
        // rank.
        GetPhysicalPort();
        Group.RaiseConfigurationChanged(this);
      }
      return ecode;
    }
    #endregion // priority
    #region diagnostics
    /// <summary>
    /// The IDs of the diagnostic tests available on this port
    /// </summary>
    internal List<ulong> DiagnosticTests
    {
      get
      {
        //There are no diag tests to read
        if (_wmiId == 0)
        {
          return new List<ulong>();
        }
        // The test IDs are queried once and cached for the life of the port.
        if (diagTests == null)
        {
          // Populate the field
          DiagnosticTestList diagTestList = 
            EFX_DiagnosticTest.GetCollection(
              TargetHost.WMIConnection
              , Velnedor.WMI.Utilities.WmiDiagnosticTestFilter(_wmiId)
              , _queryExceptionHandler
            );
          diagTests = new List<ulong>();

          foreach (EFX_DiagnosticTest diag in diagTestList)
          {
            diagTests.Add(diag.Id);
          }
        }
        // Return a COPY
        return new List<ulong>(diagTests);
      }
    }

    /// <summary>
    /// Check that a diagnostic job is for this adapter
    /// </summary>
    /// <param name="job">The diagnostic job</param>
    private void CheckJob(EFX_DiagnosticJob job)
    {
      if(job == null)
      {
        throw new ArgumentNullException("job");
      }
      //This should never hapen - it implies a *very* incorrect internal state!
      if (job.PortId != _wmiId)
      {
        throw new ArgumentOutOfRangeException("job.PortId", job.PortId, "Not for this port");
      }
    }

    /// <summary>
    /// Check that a diagnostic test is for this adapter
    /// </summary>
    /// <param name="test">The diagnostic test</param>
    private void CheckTest(EFX_DiagnosticTest test)
    {
      if(test == null)
      {
        throw new ArgumentNullException("test");
      }
      //This should never hapen - it implies a *very* incorrect internal state!
      if (test.PortId != _wmiId)
      {
        throw new ArgumentOutOfRangeException("test.PortId", test.PortId, "Not for this port");
      }
    }

    /// <summary>
    /// Create a diagnostic job.
    /// Needed is only the id of the diag test we would like to Create the job from.
    /// </summary>
    /// <returns>The new job, or null on failure</returns>
    internal EFX_DiagnosticJob CreateDiagnosticJob(ulong testId)
    {
      //Will be read as 0 //if we not succeed to Create the job would remain 0
      ulong jobId = 0;
      EFX_DiagnosticTest theTest;
      try
      {
        theTest = GetTestById(testId);
        if (theTest == null)
        {
          return null;
        }
        uint exitCode = 0;
        theTest.EFX_DiagnosticTest_CreateJob(out jobId, out exitCode);
        // A job id of 0 counts as failure even when the exit code reports success.
        if (EFX.IsError(exitCode) || jobId == 0)
        {
          Log(EventLog.LogLevel.Error, 
              "Unable to create a diagnostic job for test {0}",
              theTest.Name);
          return null;
        }
        // Only jobs created through this port are recorded. The set, delete, abort, start and
        // resume calls all refuse IDs that are not in jobIds.
        jobIds.Add(jobId);
        return LookupJobById(jobId);
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// PreDataAction to push iteration changes to the job
    /// </summary>
    private uint _SetJobIterations(DataAction data)
    {
      JobInfo ji = (JobInfo)data.CallData;
      EFX_DiagnosticJob job = LookupJobById(ji.JobId);

      if (job != null)
      {
        EFX_DiagnosticConfigurationParams config = GetConfigParamsByJob(job);
        if (config != null)
        {
          uint exitCode = 0;
          config.EFX_ConfigurationParams_SetIterations(ji.Iterations, out exitCode);
          return exitCode;
        }
      }
      Log(EventLog.LogLevel.Error, "Cannot find job {0} - has the target been reset?", ji.JobId);
      return uint.MaxValue;
    }

    /// <summary>
    /// Set the number of iterations for a diagnostic job
    /// </summary>
    /// <param name="jobId">The job's ID</param>
    /// <param name="iter">The new iteration count</param>
    /// <param name="callback">function to call on completion</param>
    /// <param name="userData">callback data</param>
    /// <returns>true iff the change was queued</returns>
    internal bool SetJobIterations(ulong jobId, uint iter, DataAction.MethodCompleteNotification callback, object userData)
    {
      // Zero iterations is refused at once. The callback gets uint.MaxValue with job id 0, not the
      // requested id.
      if (iter == 0)
      {
        if(callback != null)
        {
          callback(uint.MaxValue, 0UL);
        }
        return false;
      }
      // An unknown job is refused synchronously, and the callback reports uint.MaxValue with that
      // job's id.
      if (false == jobIds.Contains(jobId))
      {  //We don't run this job!!
        if(callback != null)
        {
          callback(uint.MaxValue, jobId);
        }
        return false;
      }
      PushAction(_SetJobIterations, new JobInfo(jobId, iter), callback, userData);
      return true;
    }

    /// <summary>
    /// Set iterations for a list of jobs
    /// </summary>
    /// <param name="list">The list of jobs</param>
    /// <param name="iter">The iterations</param>
    /// <param name="callback">callback provided by user</param>
    /// <param name="userData">user data for the callback</param>
    internal void SetJobIterations(List<ulong> list, uint iter, DataAction.MethodCompleteNotification callback, object userData)
    {
      foreach (ulong v in list)
      {
        SetJobIterations(v, iter, callback, userData);
      }
    }

    /// <summary>
    /// Delete a diagnostic job
    /// </summary>
    /// <param name="data">Data with the job ID to delete</param>
    private uint _DeleteDiagnosticJob(DataAction data)
    {
      ulong jobId = (ulong)data.CallData;
      EFX_DiagnosticJob job = LookupJobById(jobId);
      uint ecode = 0;
      if (job == null)
      {
        Log(EventLog.LogLevel.Warning, 
            "Cannot delete job {0}.  Could it have been deleted elsewhere?", jobId
            );
        return uint.MaxValue;
      }
      job.EFX_DiagnosticJob_Delete(out ecode);
      return ecode;
    }

    /// <summary>
    /// Delete a diagnostic job
    /// </summary>
    /// <param name="jobId">Job ID to delete</param>
    /// <param name="callback">callback provided by user</param>
    /// <param name="userData">user data for the callback</param>
    internal void DeleteDiagnosticJob(ulong jobId, DataAction.MethodCompleteNotification callback, object userData)
    {
      if (false == jobIds.Contains(jobId))
      {  //We don't run this job!!
        if(callback != null)
        {
          callback(uint.MaxValue, jobId);
        }
        return;
      }
      // The id is dropped from the local set before the WMI delete is queued. If the delete then
      // fails, this port no longer tracks the job anyway.
      jobIds.Remove(jobId);
      // The delete is queued with the caller's callback, which fires when the delete completes.
      PushAction(_DeleteDiagnosticJob, jobId, callback, userData);
    }

    /// <summary>
    /// Delete a list of jobs
    /// </summary>
    /// <param name="jobIds">jobIds List</param>
    /// <param name="callback">callback provided by user</param>
    /// <param name="userData">user data for the callback</param>
    internal void DeleteDiagnosticJob(List<ulong> jobIds, DataAction.MethodCompleteNotification callback, object userData)
    {
      foreach (ulong v in jobIds)
      {
        DeleteDiagnosticJob(v, callback, userData);
      }
    }

    /// <summary>
    /// Abort a running diagnostic job
    /// </summary>
    /// <param name="data">Data with the ID of job to abort</param>
    private uint _AbortDiagnosticJob(DataAction data)
    {
      ulong jobId = (ulong)data.CallData;
      EFX_DiagnosticJob job = LookupJobById(jobId);
      uint ecode = 0;
      if (job == null)
      {
        Log(EventLog.LogLevel.Error, 
            "Cannot abort job {0}.  Could it have been aborted elsewhere?", jobId
            );
        // The caller is notified directly here. uint.MaxValue - 1 is returned instead of
        // uint.MaxValue, which sets this path apart from the others that fail.
        data.NotifyCaller(uint.MaxValue, jobId);
        return uint.MaxValue - 1;
      }
      job.EFX_DiagnosticJob_Abort(out ecode);
      return ecode;
    }
    /// <summary>
    /// Abort a running diagnostic job
    /// </summary>
    /// <param name="jobId">ID of job to abort</param>
    /// <param name="callback">callback provided by user</param>
    /// <param name="userData">user data for the callback</param>
    internal void AbortDiagnosticJob(ulong jobId, DataAction.MethodCompleteNotification callback, object userData)
    {
      if (false == jobIds.Contains(jobId))
      {  //We don't run this job!!
        if (callback != null)
        {
          callback(uint.MaxValue, jobId);
        }
        return;
      }
      PushAction(_AbortDiagnosticJob, jobId, callback, userData);
    }

    /// <summary>
    /// Abort a bunch of jobs
    /// </summary>
    /// <param name="jobIds">jobIds List</param>
    /// <param name="callback">callback provided by user</param>
    /// <param name="userData">user data for the callback</param>
    internal void AbortDiagnosticJob(List<ulong> jobIds, DataAction.MethodCompleteNotification callback, object userData)
    {
      foreach (ulong v in jobIds)
      {
        AbortDiagnosticJob(v, callback, userData);
      }
    }

    /// <summary>
    /// Start a diagnostic job
    /// </summary>
    /// <param name="d">Data with job to start</param>
    /// <remarks>if the job info's Wait is TRUE, we wait - else we don't wait
    /// for the task to finish before we return.</remarks>
    private uint _StartDiagnosticJob(DataAction d)
    {
      JobInfo ji = (JobInfo)d.CallData;
      EFX_DiagnosticJob job = LookupJobById(ji.JobId);
      if (job == null)
      {
        return uint.MaxValue;
      }
      uint ecode = 0;
      job.EFX_DiagnosticJob_Start(ji.Wait, out ecode);
      return ecode;
    }

    /// <summary>
    /// Start a diagnostic job
    /// </summary>
    /// <param name="jobId">jobID for the job to start</param>
    /// <param name="wait">true iff we want to wait for it to finish</param>
    internal void StartDiagnosticJob(ulong jobId, bool wait)
    {
      // Unknown job IDs are ignored silently, with no callback and no return value.
      if (jobIds.Contains(jobId))
      {
        PushAction(this._StartDiagnosticJob, new JobInfo(jobId, wait));
      }
    }

    /// <summary>
    /// Start a bunch of jobs
    /// </summary>
    /// <param name="jobs">Job Ids for the jobs to start</param>
    /// <param name="wait">true iff we want to wait for it to finish</param>
    internal void StartDiagnosticJob(List<ulong> jobs, bool wait)
    {
      foreach (ulong v in jobs)
      {
        StartDiagnosticJob(v, wait);
      }
    }

    /// <summary>
    /// Resume a diagnostic job
    /// </summary>
    private uint _ResumeDiagnosticJob(DataAction data)
    {
      ulong JobId = (ulong)data.CallData;
      EFX_DiagnosticJob job = LookupJobById(JobId);
      if (job == null)
      {
        // This follows the same pattern as abort: notify first, then return uint.MaxValue - 1.
        data.NotifyCaller(uint.MaxValue, JobId);
        return uint.MaxValue - 1;
      }
      uint ecode = 0;
      job.EFX_DiagnosticJob_Resume(out ecode);
      return ecode;
    }
    internal void ResumeDiagnosticJob(ulong jobId, DataAction.MethodCompleteNotification callback, object usedData)
    {
      if (jobIds.Contains(jobId))
      {
        PushAction(_ResumeDiagnosticJob, jobId, callback, usedData);
      }
    }

    #endregion
    #region awaken/quiesce
    /// <summary>
    /// Quiesce the port to save power
    /// </summary>
    private uint _Quiesce(DataAction data)
    {
      // The error code starts at uint.MaxValue, so a COM or WMI exception during the call is
      // returned as failure.
      uint ecode = uint.MaxValue;
      if (_wmiObj == null || _wmiObj.Port == null)
      {
        return ecode;
      }
      try
      {
        _wmiObj.Port.EFX_Port_Quiesce(out ecode);
        if (false == EFX.IsError(ecode))
        {
          // The quiescent state and MAC address may be different now
          GetPhysicalPort();
        }
      }
      catch (COMException)
      {
      }
      catch (ManagementException)
      {
      }
      return ecode;
    }
    internal void Quiesce(DataAction.MethodCompleteNotification callback, object userData)
    {
      PushAction(_Quiesce, 0, callback, userData);
    }

    /// <summary>
    /// Port Status Enum values
    /// </summary>
    internal enum PortState
    {
      Active = 0,
      Quiescent = 1,
      Unknown = 2
    };

    internal PortState Quiescent
    {
      get
      {
        if (_wmiObj == null || _wmiObj.Port == null)
        {
          return PortState.Unknown;
        }
        return _wmiObj.Port.Quiescent ? PortState.Quiescent : PortState.Active;
      }
    }

    /// <summary>
    /// Returns whether the port is quiesced
    /// </summary>
    /// <returns>true iff the port is quiesced</returns>
    internal bool IsQuiesced
    {
      get
      {
        return Quiescent == PortState.Quiescent;
      }
    }

    /// <summary>
    /// Awaken the port on shutdown
    /// </summary>
    internal void ShutdownAwaken()
    {
      // This is a best-effort call with no refresh, made during shutdown. Every exception is
      // swallowed, and third-party ports are skipped.
      if (_wmiObj == null || _wmiObj.Port == null || ThirdParty)
      {
        return;
      }
      uint ecode = 0;
      try
      {
        _wmiObj.Port.EFX_Port_Awaken(out ecode);
      }
      catch (Exception)
      {
      }
    }
    /// <summary>
    /// Awaken the port from its quiescent state
    /// </summary>
    private uint _Awaken(DataAction data)
    {
      if (_wmiObj == null || _wmiObj.Port == null)
      {
        return uint.MaxValue;
      }
      uint ecode = uint.MaxValue;
      try
      {
        _wmiObj.Port.EFX_Port_Awaken(out ecode);
        if (false == EFX.IsError(ecode))
        {
          // The quiescent state and MAC address may be different now
          GetPhysicalPort();
        }
      }
      catch (COMException)
      {
      }
      catch (ManagementException)
      {
      }
      return ecode;
    }
    internal void Awaken(DataAction.MethodCompleteNotification callback, object userData)
    {
      PushAction(_Awaken, 0, callback, userData);
    }
    #endregion // awaken/quiesce
    #region interrupt-moderation
    /// <summary>
    /// Read the Interrupt Moderation value
    /// </summary>
    internal uint InterruptModeration
    {
      get
      {
        if (_wmiObj != null && _wmiObj.Port != null)
        {
          return _wmiObj.Port.Moderation;
        }
        return 0;
      }
    }

    /// <summary>
    /// Set the Interrupt Moderation value
    /// </summary>
    private uint _SetInterruptModeration(DataAction data)
    {
      uint val = (uint)data.CallData;
      uint ecode = uint.MaxValue;

      if (_wmiObj == null || _wmiObj.Port == null)
      {
        return ecode;
      }
      try
      {
        _wmiObj.Port.EFX_Port_SetModeration(val, out ecode);
        if (false == EFX.IsError(ecode))
        {
          // Only the group is notified here; the port object itself is not re-read.
          Group.RaiseConfigurationChanged(this);
        }
      }
      catch (COMException)
      {
      }
      catch (ManagementException)
      {
      }
      return ecode;
    }
    internal void SetInterruptModeration(uint mod, DataAction.MethodCompleteNotification callback, object userData)
    {
      PushAction(_SetInterruptModeration, mod, callback, userData);
    }

    #endregion // interrupt-moderation
    #region mac
    /// <summary>
    /// Format a raw mac address array into a XX:XX:XX:XX form
    /// </summary>
    /// <param name="mac">MAC as an array of 6 bytes</param>
    /// <returns>Formatted MAC address</returns>
    private string MakeMacAddress(byte[] mac)
    {
      string colon = string.Empty;
      StringBuilder bldr = new StringBuilder();
      // Each byte becomes two upper-case hex digits, with a colon before every byte but the first.
      // For example, {0x0A,0xFF} gives "0A:FF". An empty array gives an empty string.
      foreach(byte b in mac)
      {
        bldr.AppendFormat("{0}{1}", colon, b.ToString("X02"));
        colon = ":";
      }
      return bldr.ToString();
    }
    /// <summary>
    /// Fetch the current MAC address of the port
    /// </summary>
    internal string CurrentMACAddress
    {
      get
      {
        return (_wmiObj.Port == null) ? string.Empty : MakeMacAddress(_wmiObj.Port.CurrentMacAddress);
      }
    }
    /// <summary>
    /// Fetch the permanent MAC address of the port
    /// </summary>
    internal string PermanentMACAddress
    {
      get
      {
        return (_wmiObj.Port == null) ? string.Empty : MakeMacAddress(_wmiObj.Port.PermanentMacAddress);
      }
    }
    #endregion // mac
    #region helpers
    /// <summary>
    /// Lookup a job by its id
    /// </summary>
    /// <param name="id">ID of the job to lookup</param>
    /// <returns>job object or null</returns>
    private EFX_DiagnosticJob LookupJobById(ulong id)
    {
      return EFX_DiagnosticJob.GetExactlyOne(TargetHost.WMIConnection, id, _queryExceptionHandler);
    }

    /// <summary>
    /// Group configuration for this port has changed - trigger full recalculation
    /// </summary>
    /// <param name="sender">port group</param>
    private void GroupConfigurationChanged(ObjectBase sender)
    {
      Rescan = true;
    }

    /// <summary>
    /// Find a job by its Id
    /// </summary>
    /// <param name="id">Job ID to look for</param>
    /// <returns>Job info or null</returns>
    internal EFX_DiagnosticJob JobById(ulong id)
    {
      foreach (EFX_DiagnosticJob job in jobs)
      {
        if (job.Id == id)
        {
          // Make a copy to avoid locking the local copy
          return new EFX_DiagnosticJob(job.BaseObject);
        }
      }
      return null;
    }
    /// <summary>
    /// enable/disable monitoring of jobs on this port
    /// </summary>
    /// <param name="enable">true to enable monitoring</param>
    internal void MonitorJobs(bool enable)
    {
      if (enable)
      {
        // This is a reference count, so every MonitorJobs(true) needs a matching
        // MonitorJobs(false) before polling stops.
        Interlocked.Increment(ref getJobs);
      }
      else
      {
        Interlocked.Decrement(ref getJobs);
      }
    }
    /// <summary>
    /// Lookup a test by its id
    /// </summary>
    /// <param name="id">Id of the test to lookup</param>
    /// <returns>test or null</returns>
    internal EFX_DiagnosticTest GetTestById(ulong id)
    {
      return EFX_DiagnosticTest.GetExactlyOne(TargetHost.WMIConnection, id, _queryExceptionHandler);
    }

    internal bool RunningDiagnosticJobs
    {
      get
      {
        return _runningJobs;
      }
      set
      {
        _runningJobs = value;
      }
    }

    internal void AbortJobs()
    {
      if (_runningJobs == false)
      {
        return;
      }
      if (_wmiObj.Port == null)
      {
        return;
      }
      _runningJobs = false;
      // abort running jobs
      throw new NotImplementedException("Go write the abort call-down");
    }

    /// <summary>
    /// Fetch the relevant config params object for a job
    /// </summary>
    /// <param name="jobId">Job ID for which to return files</param>
    /// <returns>Config parameters object</returns>
    internal EFX_DiagnosticConfigurationParams GetConfigParamsById(ulong jobId)
    {
      return EFX_DiagnosticConfigurationParams.GetExactlyOne(TargetHost.WMIConnection, jobId, _queryExceptionHandler);
    }

    /// <summary>
    /// Fetch the relevant config params object for a job
    /// </summary>
    /// <param name="inJob">Job for which to return files</param>
    /// <returns>Config parameters object</returns>
    internal EFX_DiagnosticConfigurationParams GetConfigParamsByJob(EFX_DiagnosticJob inJob)
    {
      if (inJob != null)
      {
        return GetConfigParamsById(inJob.Id);
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Fetch the relevant result params object for a job
    /// </summary>
    /// <param name="jobId">Job ID for which to return files</param>
    /// <returns>Result parameters object</returns>
    internal EFX_DiagnosticResultParams GetResultParamsById(ulong jobId)
    {
      return EFX_DiagnosticResultParams.GetExactlyOne(TargetHost.WMIConnection, jobId, _queryExceptionHandler);
    }

    /// <summary>
    /// Fetch the relevant result params object for a job
    /// </summary>
    /// <param name="inJob">Job for which to return files</param>
    /// <returns>Result parameters object</returns>
    internal EFX_DiagnosticResultParams GetResultParamsByJob(EFX_DiagnosticJob inJob)
    {
      if (inJob != null)
      {
        return GetResultParamsById(inJob.Id);
      }
      else
      {
        return null;
      }
    }

    /// <summary>
    /// Get a _refresh_ of the inJob by looking it up again
    /// </summary>
    /// <param name="inJob">Job to refresh</param>
    /// <returns>Refreshed job or null</returns>
    internal EFX_DiagnosticJob GetJobByJob(EFX_DiagnosticJob inJob)
    {
      if (inJob != null)
      {
        return LookupJobById(inJob.Id);
      }
      else
      {
        return null;
      }
    }

    internal bool JobsRunning
    {
      get
      {
        return false;
      }
    }
    #endregion // helpers
    #endregion // public-functions
    #region properties
    internal override bool EnhancedMode
    {
      set
      {
        if (_detail != null)
          _detail.EnhancedMode = value;
      }
    }
    internal bool ThirdParty
    {
      get
      {
        return _thirdParty;
      }
    }

    internal string DeviceId
    {
      get
      {
        return _deviceId;
      }
    }

    internal ulong PortId
    {
      get
      {
        // A third-party port always reports 0, whatever _wmiId holds.
        if (ThirdParty)
        {
          return 0;
        }
        return _wmiId;
      }
    }

    internal EFX_MacXmac XMAC
    {
      get
      {
        return _wmiObj.XMac;
      }
    }

    /// <summary>
    /// Get teh device interface path (used for pnp events)
    /// </summary>
    internal string DeviceInterfaceFilePath
    {
      get
      {
        if (_wmiObj.Port == null)
        {
          return string.Empty;
        }
        return _wmiObj.Port.DeviceInterfaceFilePath;
      }
    }

    public override string ToString()
    {
      return string.Format("{1} {2} \"{0}\" ", this.Name, ThirdParty ? "3P" : "SF", PortId);
    }
    #endregion // properties
    #region updates
    /// <summary>
    /// Read the counters for our various objects, in an alertable fashion
    /// </summary>
    private void RegularUpdates(bool force)
    {
      #region third-party
      if (_thirdParty)
      {
        // This reuses the cached CIM adapter rather than querying it again. The config and driver
        // reads run only if that adapter exists, but the perf counters are tried either way.
        if (HandleCimNetworkAdapterForThirdParty())
        {
          GetCimNetworkAdapterConfig(force);
          GetSystemDriver(force);
        }
        GetRawPerf(force);
      }
      #endregion // third-party
      #region velnedor
      else
      {
        // All Velnedor sub-objects depend on a successful port read. GetEfxNetworkAdapter runs
        // regardless, because it depends only on the group.
        if (GetPhysicalPort())
        {
          GetSystemDriver(force);
          GetPhy();
          GetMac();
          GetJobs();
          GetPciInformation(force);
          GetInterrupts(force);
          GetEventQs(force);
          GetTxQs(force);
          GetRxQs(force);
          GetMonitor(false);
        }
        GetEfxNetworkAdapter();
      }
      #endregion // velnedor
    }

    /// <summary>
    /// Perform the update sequence for third-party objects
    /// </summary>
    private void Initial3pUpdate()
    {
      // The third-party path fetches the CIM adapter, then reads its config and driver with force
      // set, because nothing is cached yet. If no adapter is found, the state is already NotFound
      // and the later steps are skipped.
      if (false == GetCimNetworkAdapterForThirdParty())
      {
        return;
      }
      GetCimNetworkAdapterConfig(true);
      GetSystemDriver(true);
      Root.UpdateObjectDisplay(this);
    }

    /// <summary>
    /// Perform the update sequence for Velnedor objects
    /// </summary>
    private void InitialSFUpdate()
    {
      // The Velnedor path needs the port object first. The bus service name must be set before
      // GetSystemDriver, because that call returns early while _serviceName is empty.
      if (false == GetPhysicalPort())
      {
        return;
      }
      Root.UpdateObjectDisplay(this);
      // For Velnedor ports the service name always comes from the target host's bus driver, never
      // from the adapter itself.
      GetBusServiceName(true);
      GetSystemDriver(true);
    }

    /// <summary>
    /// Fetch information about diagnostic jobs
    /// </summary>
    private void GetJobs()
    {
      // Job polling runs only while getJobs is above zero, that is, while at least one
      // MonitorJobs(true) is still open.
      if (getJobs == 0)
      {
        return;
      }

      // The job list is rebuilt from scratch each pass. Jobs that can no longer be looked up drop
      // out of it.
      jobs.Clear();
      // This snapshots jobIds because other calls can add or remove IDs while the loop runs.
      ulong[] local = jobIds.ToArray(); //do a copy to avoid changes during enumeration
      foreach (ulong v in local)
      {
        EFX_DiagnosticJob diagJob = EFX_DiagnosticJob.GetExactlyOne(TargetHost.WMIConnection, v, _queryExceptionHandler);
        if (diagJob != null)
        {
          jobs.Add(diagJob);
        }
      }
    }

    /// <summary>
    /// Read the PCI information object, if necessary
    /// </summary>
    /// <param name="force">true iff we want to force an update</param>
    private void GetPciInformation(bool force)
    {
      if (_wmiObj.PciInfo == null || force)
      {
        _wmiObj.PciInfo = EFX_PciInformation.GetExactlyOne(TargetHost.WMIConnection, _wmiId, _queryExceptionHandler);
      }
    }

    /// <summary>
    /// Read monitor data (environmentals)
    /// </summary>
    /// <remarks>Currently does this by a polling query</remarks>
    private void GetMonitor(bool force)
    {
      // Monitors are read only for ports whose PHY type is Sfx7101. Every other PHY type skips the
      // monitor query entirely.
      if (_stats.phyType != InterfaceStats.PhyType.Sfx7101)
      {
        // Monitors not applicable to boards other than the SFE4001
        return;
      }
      ManagementObject monitor = Utilities.GetMonitor(TargetHost.WMIConnection, _wmiId, _queryExceptionHandler);
      if (monitor == null)
      {
        // When no monitor is found, both cached monitor objects are cleared so stale environmental
        // data is not shown.
        _wmiObj.MonitorLM87 = null;
        _wmiObj.MonitorMax6647 = null;
        return;
      }
      try
      {
        // The concrete WMI class name decides which wrapper applies. Unknown classes go to the
        // query exception handler and are not stored.
        string theClass = (string)monitor["__CLASS"];
        if (string.Compare(theClass, "EFX_MonitorLm87") == 0)
        {
          _wmiObj.MonitorLM87 = new EFX_MonitorLm87(monitor);
          Stats.Update(_wmiObj.MonitorLM87);
        }
        else if (string.Compare(theClass, "EFX_MonitorMax6647") == 0)
        {
          _wmiObj.MonitorMax6647 = new EFX_MonitorMax6647(monitor);
          Stats.Update(_wmiObj.MonitorMax6647);
        }
        else
        {
          _queryExceptionHandler.Invoke(
            new InvalidOperationException(string.Format("Unknown Monitor class \"{0}\" encountered and ignored.", theClass)), string.Empty);
        }
      }
      catch(ManagementException mex)
      {
        NotifyError(mex, null, true);
      }
    } // GetMonitor()

    /// <summary>
    /// Read the Interrupt object, if necessary
    /// </summary>
    /// <param name="force">true iff we want to force an update</param>
    private void GetInterrupts(bool force)
    {
      if (_wmiObj.Interrupt == null || force)
      {
        _wmiObj.Interrupt = EFX_Interrupt.GetCollection(TargetHost.WMIConnection, @"DummyInstance = false AND PortId = " + _wmiId.ToString(), _queryExceptionHandler);
      }
    }
    /// <summary>
    /// Read the EventQ object, if necessary
    /// </summary>
    /// <param name="force">true iff we want to force an update</param>
    private void GetEventQs(bool force)
    {
      if (_wmiObj.EventQ == null || force)
      {
        _wmiObj.EventQ = EFX_EventQueue.GetCollection(TargetHost.WMIConnection, @"DummyInstance = false AND PortId = " + _wmiId.ToString(), _queryExceptionHandler);
      }
    }
    /// <summary>
    /// Read the RxQueue object, if necessary
    /// </summary>
    /// <param name="force">true iff we want to force an update</param>
    private void GetRxQs(bool force)
    {
      if (_wmiObj.RxQ == null || force)
      {
        _wmiObj.RxQ = EFX_ReceiveQueue.GetCollection(TargetHost.WMIConnection, @"DummyInstance = false AND PortId = " + _wmiId.ToString(), _queryExceptionHandler);
      }
    }
    /// <summary>
    /// Read the TxQueue object, if necessary
    /// </summary>
    /// <param name="force">true iff we want to force an update</param>
    private void GetTxQs(bool force)
    {
      if (_wmiObj.TxQ == null || force)
      {
        _wmiObj.TxQ = EFX_TransmitQueue.GetCollection(TargetHost.WMIConnection, @"DummyInstance = false AND PortId = " + _wmiId.ToString(), _queryExceptionHandler);
      }
    }

    /// <summary>
    /// Poll service information from system
    /// </summary>
    /// <param name="force">true iff we want to force an update</param>
    private void GetSystemDriver(bool force)
    {
      // The driver query is skipped when a cached result exists and force is false. It is also
      // skipped when no service name is known yet, since it cannot run without one.
      if ((_wmiObj.CimSystemDriver != null && force == false) // not enough reason
          || _serviceName.Length == 0)
      {
        return;
      }
      _wmiObj.CimSystemDriver
        = Utilities.GetSystemDriver(
            TargetHost.CIMConnection, 
            _serviceName, 
            _queryExceptionHandler
        );
      if (_wmiObj.CimSystemDriver != null)
      {
        // Fetch the driver file information
        string aPath = Utils.EscapePath(_wmiObj.CimSystemDriver.PathName);
        _wmiObj.CimDriverFile = new DataFile(TargetHost.CIMConnection, aPath);
        if (_wmiObj.CimDriverFile.Version != null)
        {
          this[Index.Version] = _wmiObj.CimDriverFile.Version;
        }
      }
    }

    /// <summary>
    /// Fetch the Cim network adapter object for third party NICs
    /// </summary>
    /// <returns>True iff successful</returns>
    private bool GetCimNetworkAdapterForThirdParty()
    {
      _wmiObj.CimNetworkAdapter 
        = Utilities.GetNetworkAdapter(
            TargetHost.CIMConnection, 
            _deviceId, 
            _queryExceptionHandler
          );
      return HandleCimNetworkAdapterForThirdParty();
    }

    /// <summary>
    /// Handles the Cim Network Adapter object for third party NICs
    /// </summary>
    /// <returns>True iff there is an object</returns>
    private bool HandleCimNetworkAdapterForThirdParty()
    {
      if (_wmiObj.CimNetworkAdapter == null)
      {
        ChangeWmiState(Velnedor.Sam.ObjectState.State.NotFound);
        return false;
      }
      // The service name is overwritten only when both the adapter's name and the current
      // _serviceName are non-empty. So an empty _serviceName is not filled from here;
      // GetCimNetworkAdapterConfig fills it.
      if (string.IsNullOrEmpty(_wmiObj.CimNetworkAdapter.ServiceName) == false
          && string.IsNullOrEmpty(_serviceName) == false)
      {
        _serviceName = _wmiObj.CimNetworkAdapter.ServiceName;
      }
      _pnpDeviceName = _wmiObj.CimNetworkAdapter.Name;
      if (_wmiObj.CimNetworkAdapter.MACAddress != null)
      {
        this[Index.MACAddress] = _wmiObj.CimNetworkAdapter.MACAddress;
      }
      _stats.Update(_wmiObj.CimNetworkAdapter);
      ChangeWmiState(Velnedor.Sam.ObjectState.State.OK);
      return true;
    }

    /// <summary>
    /// The service name driving Velnedor devices is always the bus driver
    /// - regardless of what the NIC driver does.  Hence we know it.
    /// </summary>
    private void GetBusServiceName(bool force)
    {
      if (force == false && _serviceName.Length != 0)
      {
        return;
      }
      _serviceName = TargetHost.BusDriverServiceName;
    }

    /// <summary>
    /// Poll details from NIC via CIM
    /// </summary>
    /// <param name="force">true iff we want to force an update</param>
    private void GetCimNetworkAdapterConfig(bool force)
    {
      if ((_wmiObj.CimAdapterConfig != null && force == false) // not enough reason
          || _deviceId.Length == 0)
      {
        return;
      }
      _wmiObj.CimAdapterConfig =
        Utilities.GetNetworkAdapterConfig(
          TargetHost.CIMConnection,
          _deviceId,
          _queryExceptionHandler
          );
      if (_wmiObj.CimAdapterConfig != null)
      {
        if (ThirdParty)
        {
          // A third-party port takes its service name from the adapter config only while none is
          // set yet. GetSystemDriver depends on this name being present.
          if (_wmiObj.CimAdapterConfig.ServiceName != null
              && string.IsNullOrEmpty(_serviceName))
          {
            _serviceName = _wmiObj.CimAdapterConfig.ServiceName;
          }

          // All five counters share one instance name, taken from the adapter description, so they
          // all read the same interface. GetRawPerf reads them later.
          _escapedName = GetEscapedName(_wmiObj.CimAdapterConfig.Description);

          // Install our performance counter observers (used later)
          cookedRxSec.InstanceName
            = cookedTxSec.InstanceName
            = cookedRxPacketsSec.InstanceName
            = cookedTxPacketsSec.InstanceName
            = bandwidth.InstanceName = _escapedName;
          // Counters on a remote host need the machine name. Local counters keep the default
          // machine.
          if (TargetHost.IsLocal == false)
          {
            cookedRxSec.MachineName
              = cookedTxSec.MachineName
              = cookedRxPacketsSec.MachineName
              = cookedTxPacketsSec.MachineName
              = bandwidth.MachineName
              = TargetHost.HostName;
          }
        }
        // Addresses are parsed for an IP-enabled third-party adapter, or for any port in a
        // Velnedor group. Every other case clears the address list.
        if ((_wmiObj.CimAdapterConfig.IPEnabled && ThirdParty == true)
            || (this.Group != null && !Group.ThirdParty))
        {
          ParseIPAddresses(
            _wmiObj.CimAdapterConfig.DHCPEnabled,
            _wmiObj.CimAdapterConfig.IPAddress,
            _wmiObj.CimAdapterConfig.IPSubnet,
            _wmiObj.CimAdapterConfig.DefaultIPGateway,
            false
            );
        }
        else
        {
          DiscardIPAddresses();
        }
      }
    }
    /// <summary>
    /// Get performance counter data.  Limit how often we try it
    /// </summary>
    /// <remarks>This is necessary because the OS caches failed bindings
    /// for _ages_ - thanks MicroSoft<sup>&reg;</sup></remarks>
    private void GetRawPerf(bool force)
    {
      // A forced update resets the retry budget, so a failed counter binding gets another round of
      // attempts.
      if (force)
      {
        _perfRetries = 0;
      }
      // After _boredomThreshold (6) failed reads in a row without a forced update, counter reads
      // stop until the next forced update. A successful read starts the count again.
      if (_perfRetries >= _boredomThreshold)
      {
        return;
      }
      ++_perfRetries;
      try
      {
        ulong rx, tx;
        _stats.Update(bandwidth, cookedRxSec, cookedTxSec, cookedRxPacketsSec, cookedTxPacketsSec, out rx, out tx);
        SetProperty(Index.RxBytes, rx);
        SetProperty(Index.TxBytes, tx);
        _perfRetries = 0;
      }
      catch (InvalidOperationException)
      {
      }
    }
    /// <summary>
    /// Perf stats may be updated periodically
    /// </summary>
    internal bool HasPerformanceStats
    {
      get
      {
        return _stats.Supports(InterfaceStats.Support.Load);
      }
    }
    /// <summary>
    /// calcuate the RX/TX counters for the Port MIB
    /// </summary>
    private void CalcPortPerfStats()
    {
      _stats.Update(_wmiObj.Port);
      SetProperty(Index.RxBytes, _stats.rxBytes);
      SetProperty(Index.TxBytes, _stats.txBytes);
    }
    /// <summary>
    /// Read the Velnedor network adapter object, if necessary
    /// </summary>
    private void GetEfxNetworkAdapter()
    {
      if (Group != null
          && !Group.ThirdParty
          && Group.VLAN0 != null)
      {
        _wmiObj.NetAdapter =
          EFX_NetworkAdapter.GetExactlyOne(
            TargetHost.WMIConnection,
            Group.GroupType,
            Group.GroupId,
            Group.VLAN0.Id,
            _queryExceptionHandler
          );
      }
    }
    /// <summary>
    /// Read the physical port object, if necessary
    /// </summary>
    /// <remarks>NB this needs to atomically update both management agents
    /// and performance counters.</remarks>
    private bool GetPhysicalPort()
    {
      // This re-reads the port object every time. A null result marks the object NotFound and
      // makes the caller skip all dependent reads.
      _wmiObj.Port =
        EFX_Port.GetExactlyOne(
          TargetHost.WMIConnection,
          _wmiId,
          _queryExceptionHandler
          );
      if (_wmiObj.Port == null)
      {
        ChangeWmiState(Velnedor.Sam.ObjectState.State.NotFound);
        return false;
      }
      SetProperty(Index.Name, _wmiObj.Port.Name);
      _pnpDeviceName = _wmiObj.Port.PnpDeviceName;
      StringBuilder builder = new StringBuilder();
      // This indexes six bytes directly, so it assumes CurrentMacAddress holds at least 6 bytes.
      // For example, bytes 0x00,0x0F,0x53,0x01,0x02,0x03 give "00:0F:53:01:02:03".
      builder.AppendFormat("{0}:{1}:{2}:{3}:{4}:{5}",
                               _wmiObj.Port.CurrentMacAddress[0].ToString("X2"),
                               _wmiObj.Port.CurrentMacAddress[1].ToString("X2"),
                               _wmiObj.Port.CurrentMacAddress[2].ToString("X2"),
                               _wmiObj.Port.CurrentMacAddress[3].ToString("X2"),
                               _wmiObj.Port.CurrentMacAddress[4].ToString("X2"),
                               _wmiObj.Port.CurrentMacAddress[5].ToString("X2")
                               );
      SetProperty(Index.MACAddress, builder.ToString());
      // Port counters are recalculated here, so the Rx/Tx byte properties follow every port
      // refresh.
      CalcPortPerfStats();
      ChangeWmiState(Velnedor.Sam.ObjectState.State.OK);
      return true;
    }
    /// <summary>
    /// Store a PM8358 Phy object and update the statistics from it
    /// </summary>
    /// <param name="mo">Phy management object</param>
    private void GetPhyPm8358(ManagementObject mo)
    {
        _wmiObj.PhyPm8358 = new EFX_PhyPm8358(mo);
        _stats.Update(_wmiObj.PhyPm8358);
    }

    private void GetPhyQt2022c2(ManagementObject mo)
    {
      _wmiObj.PhyQt2022c2 = new EFX_PhyQt2022c2(mo);
      _stats.Update(_wmiObj.PhyQt2022c2);
    }

    private void GetPhySfx7101(ManagementObject mo)
    {
      _wmiObj.PhySfx7101 = new EFX_PhySfx7101(mo);
      _stats.Update(_wmiObj.PhySfx7101);
    }

    private void GetPhyTxc43128(ManagementObject mo)
    {
      _wmiObj.PhyTxc43128 = new EFX_PhyTxc43128(mo);
      _stats.Update(_wmiObj.PhyTxc43128);
    }

    private void GetPhy()
    {
      ManagementObject phy = Utilities.GetPhy(TargetHost.WMIConnection, _wmiId, _queryExceptionHandler);
      if (phy == null)
      {
        // No need to do the rest
        return;
      }
      try
      {
        string theClass = (string)phy["__CLASS"];
        if (string.Compare(theClass, "EFX_PhyPm8358") == 0)
        {
            GetPhyPm8358(phy);
        }
        else if (string.Compare(theClass, "EFX_PhyQt2022c2") == 0)
        {
            GetPhyQt2022c2(phy);
        }
        else if (string.Compare(theClass, "EFX_PhySfx7101") == 0)
        {
            GetPhySfx7101(phy);
        }
        else if (string.Compare(theClass, "EFX_PhyTxc43128") == 0)
        {
            GetPhyTxc43128(phy);
        }
        else
        {
          Exception ex = new InvalidOperationException(string.Format("Unknown Phy class \"{0}\" encountered and ignored.", theClass));
          _queryExceptionHandler.Invoke(ex, string.Empty);
        }
      }
      catch(ManagementException mex)
      {
        _queryExceptionHandler.Invoke(mex, string.Empty);
      }
    }

    /// <summary>
    /// Read the Mac object
    /// </summary>
    private void GetMac()
    {
      ManagementObject mac = Utilities.GetMac(TargetHost.WMIConnection, _wmiId, _queryExceptionHandler);
      if (mac == null)
      {
        _wmiObj.XMac = null;
        return;
      }
      try
      {
        string theClass = (string)mac["__CLASS"];
        if (string.Compare(theClass, "EFX_MacXmac") == 0)
        {
          _wmiObj.XMac = new EFX_MacXmac(mac);
        }
        else
        {
          Exception ex = new InvalidOperationException(string.Format("Unknown Mac class \"{0}\" encountered and ignored.", theClass));
          _queryExceptionHandler.Invoke(ex, string.Empty);
        }
      }
      catch(ManagementException mex)
      {
        NotifyError(mex, null, true);
      }
    } 
    #endregion // updates
    #region UI-updates
    internal override void ShowDetailPage(System.Windows.Forms.Control parent)
    {
      CreateDetailPages();
      if (_detail != null)
      {
        SwapPages(parent, _detail);
      }
    }
    internal override bool IsSelectedDetail(System.Windows.Forms.Control parent)
    {
      return (_detail != null && parent.Controls.Contains(_detail) && _detail.Visible);
    }
    internal override bool Rescan
    {
      get
      {
        return base.Rescan;
      }
      set
      {
        // Rescan is passed on to the detail page, so a full recalculation reaches it too.
        base.Rescan = value;
        if (_detail != null)
        {
          _detail.Rescan = value;
        }
      }
    }
    #endregion // UI-updates
    #region performance
    /// <summary>
    /// Respond to a timer tick by updating the wmi data
    /// </summary>
    /// <param name="force">true to disable rate-limitnig</param>
    /// <returns>true iff we need UI updates</returns>
    internal override bool UpdateData(ObjectType type, bool force)
    {
      // Rate limiting is done by the base class. A false from it skips the update, and UpdateData
      // then reports that no UI update is needed.
      if (!base.UpdateData(_thirdParty ? ObjectType.ThirdPartyPort : ObjectType.Port, force))
      {
        return false;
      }
      RegularUpdates(force);
      _dataUpdateCount++;
      return true;
    }
    #endregion // performance
    #region display

    internal override void UpdateDisplay()
    {
      if (_detail == null)
      {
        return;
      }
      // The page gets the state first and then the data. Rescan is reset only after the page has
      // consumed it.
      _detail.StateChange(_thirdParty ? ObjectType.ThirdPartyPort : ObjectType.Port, WmiState);
      _detail.UpdateDisplay(_wmiObj, this.Rescan);
      this.Rescan = false;
    }
    #endregion // display
    #region reports
    /// <summary>
    /// Provide a port-specific report
    /// </summary>
    /// <param name="rb">Report to append to</param>
    public void BuildReport(ReportBuilder rb)
    {
      rb.H1(Name);
      if (_detail != null)
      {
        _detail.BuildReport(rb);
      }
    }

    /// <summary>
    /// Return a full report as a string
    /// </summary>
    public string Report(ReportBuilder.ReportFormat fmt)
    {
      ReportBuilder rb = new ReportBuilder("Network Adapter", fmt);
      rb.BeginReport();
      BuildReport(rb);
      return rb.EndReport();
    }
    #endregion // reports
    #region ip
    /// <summary>
    /// Rebuild IP addresses from VLAN parents, if present
    /// </summary>
    internal void RefreshIPAddresses()
    {
      if (_thirdParty)
      {
        return;
      }
      // The address properties are cleared before rebuilding, because the loop fills only empty
      // properties.
      _ipAddresses.Clear();
      this[Index.IP4Address] = string.Empty;
      this[Index.IP6Address] = string.Empty;

      // A team port shows "not available" for both address kinds, and no addresses are collected.
      if (this.Group.IsTeam)
      {
        this[Index.IP4Address] = Resources.strNotAvailable;
        this[Index.IP6Address] = Resources.strNotAvailable;
        return;
      }
      PortGroup pg = Group;
      foreach(Vlan vlan in pg.VLANs)
      {
        foreach (AddressData addr in vlan.IPAddress)
        {
          if (addr.Address.Length > 0)
          {
            // Only the first non-empty IPv6 and the first non-empty IPv4 address are displayed,
            // but every non-empty address is kept in _ipAddresses.
            if (addr.IP6 == true && this[Index.IP6Address].Length == 0)
            {
              this[Index.IP6Address] = addr.Address;
            }
            if (addr.IP6 != true && this[Index.IP4Address].Length == 0)
            {
              this[Index.IP4Address] = addr.Address;
            }
            _ipAddresses.Add(addr);
          }
        }
      }
    }
    #endregion // ip

    public bool Equals(PhysicalPort other)
    {
      // A third-party port is never equal to a Velnedor one. Velnedor ports compare by PortId, and
      // third-party ports by name, ignoring case.
      if (other.ThirdParty != ThirdParty)
      {
        return false;
      }
      if (ThirdParty == false)
      {
        return this.PortId == other.PortId;
      }
      return string.Compare(Name, other.Name, true) == 0;
    }

    #region Component Designer generated code

    internal struct JobInfo
    {
      internal ulong JobId;
      internal bool Wait;
      internal uint Iterations;

      /// <summary>
      /// A start job carries no iteration count, and a set-iterations job never waits.
      /// </summary>
      internal JobInfo(ulong jobId, bool wait)
      {
        JobId = jobId;
        Wait = wait;
        Iterations = 0;
      }

      internal JobInfo(ulong jobId, uint iter)
      {
        JobId = jobId;
        Wait = false;
        Iterations = iter;
      }

      public override string ToString()
      {
        return string.Format("(job:{0} wait:{1} iterations:{2})", JobId, Wait, Iterations);
      }
    }


    /// <summary>
    /// Initialises the stuff that the designer generates for us
    /// </summary>
    private void InitializeComponent()
    {
      cookedRxSec = new PerformanceCounter();
      cookedTxSec = new PerformanceCounter();
      cookedRxPacketsSec = new PerformanceCounter();
      cookedTxPacketsSec = new PerformanceCounter();
      bandwidth = new PerformanceCounter();
      ((System.ComponentModel.ISupportInitialize)(this.cookedRxSec)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cookedTxSec)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cookedRxPacketsSec)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.cookedTxPacketsSec)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.bandwidth)).BeginInit();
      this.SuspendLayout();
      // 
      // cookedRxSec
      // 
      cookedRxSec.CategoryName = "Network Interface";
      cookedRxSec.CounterName = "Bytes Received/sec";
      // 
      // cookedTxSec
      // 
      cookedTxSec.CategoryName = "Network Interface";
      cookedTxSec.CounterName = "Bytes Sent/sec";
      // 
      // cookedRxPacketsSec
      // 
      cookedRxPacketsSec.CategoryName = "Network Interface";
      cookedRxPacketsSec.CounterName = "Packets Received/sec";
      // 
      // cookedTxPacketsSec
      // 
      cookedTxPacketsSec.CategoryName = "Network Interface";
      cookedTxPacketsSec.CounterName = "Packets Sent/sec";
      // 
      // bandwidth
      // 
      bandwidth.CategoryName = "Network Interface";
      bandwidth.CounterName = "Current Bandwidth";
      ((System.ComponentModel.ISupportInitialize)(this.cookedRxSec)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cookedTxSec)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cookedRxPacketsSec)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.cookedTxPacketsSec)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.bandwidth)).EndInit();
      this.ResumeLayout(false);
    }
    #endregion
  }
}
