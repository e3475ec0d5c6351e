/*
 * A user control that lists a port's diagnostic tests, runs the checked ones as jobs and shows
 * their progress, results and any user prompts. Construction loads the test list on a background
 * worker and keeps the control disabled until the rows are added. Start drives DiagStateMachine
 * through quiescing the port, creating and starting jobs, polling their state, pausing for user
 * action, and awakening the port again; background work re-enters the machine, which marshals back
 * to the UI thread. The JobSet links each created job to its list row, and BuildReport turns the
 * rows into a report.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;

using Velnedor.Sam.Properties;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam.Detail
{
    internal partial class PortDiagnostics: UserControl, IReport, IHelpTopic
    {
        /// <summary>
        /// Holds two parallel lists, so entry i pairs a job id with the index of its row in the
        /// test list; Add and Remove always change both lists together to keep them aligned.
        /// </summary>
        internal class JobSet
        {
            private List<UInt64> jobIds = new List<UInt64>();
            private List<int> rowIds = new List<int>();

            internal JobSet() { }
            internal void Add(UInt64 job, int row)
            {
                jobIds.Add(job);
                rowIds.Add(row);
            }
            internal void Remove(UInt64 job)
            {
                // IndexOf finds the first match, so with a duplicate job id only the earliest pair
                // is removed.
                int idx = jobIds.IndexOf(job);
                if (idx >= 0)
                {
                    jobIds.RemoveAt(idx);
                    rowIds.RemoveAt(idx);
                }
            }
            internal int Count { get { return jobIds.Count; } }

            internal void Clear()
            {
                jobIds.Clear(); rowIds.Clear();
            }

            /// <summary>
            /// Returns a copy, so callers can iterate while the set is cleared or changed.
            /// </summary>
            internal List<UInt64> Jobs
            {
                get { return new List<UInt64>(jobIds); }
            }
            /// <summary>
            /// An index out of range gives 0 instead of throwing.
            /// </summary>
            internal UInt64 this[int index]
            {
                get
                {
                    if (jobIds.Count > index && index >= 0)
                    {
                        return jobIds[index];
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            /// <summary>
            /// Returns -1 for an index outside the list.
            /// </summary>
            internal int RowAt(int index)
            {
                if (index < 0 || index >= rowIds.Count) { return -1; }
                return rowIds[index];
            }
            /// <summary>
            /// On an empty set this asks for index -1, so it yields 0.
            /// </summary>
            internal UInt64 LastJob { get { return this[jobIds.Count - 1]; } }
            /// <summary>
            /// Gives the row paired with the first matching job id, or -1 if the id is not in the
            /// set.
            /// </summary>
            internal int RowForJob(UInt64 jobid)
            {
                int idx = jobIds.IndexOf(jobid);
                if (idx >= 0)
                {
                    return rowIds[idx];
                }
                return -1;
            }
        }

        /// <summary>
        /// Stored in each row's Tag; as a struct, reading it from the Tag yields a copy, so field
        /// changes made after unboxing are not seen through the Tag.
        /// </summary>
        internal struct TestJob
        {
            internal UInt64 TestId;
            internal UInt64 JobId;
            internal int RowId;
            internal string Description;
            internal Boolean RequiresQuiescence;

            /// <summary>
            /// Starts with no job (0), no row (-1) and an empty description.
            /// </summary>
            internal TestJob(UInt64 t)
            {
                TestId = t;
                JobId = 0;
                RowId = -1;
                Description = String.Empty;
                RequiresQuiescence = false;
            }
            override public string ToString()
            {
                // The placeholders are numbered out of order: {3} is RequiresQuiescence, {1} JobId
                // and {2} RowId.
                return String.Format("(test={0} quiesce={3} job={1} row={2}", TestId, JobId, RowId, RequiresQuiescence);
            }
        }

        /// <summary>
        /// The port every query and job call goes to; jobs is null outside a run, and _started
        /// turns true only after StartJobsAsync has issued the start calls.
        /// </summary>
        PhysicalPort pp;
        private JobSet jobs;
        private bool _started = false;

        //
        // Resume button colour cycling.
        //

        private int rStep, gStep, bStep;
        /// <summary>
        /// The Resume button's fore colour blinks between lower and upper, which are the
        /// channel-wise minimum and maximum of the original and highlight colours.
        /// </summary>
        private Color resumeOrig;
        private Color resumeHighlight;
        private Color lower, upper;

        //
        // Finite state machine for excecution
        //

        private bool _calldownComplete;
        /// <summary>
        /// Idle is the resting state; Quiescing and Awakening advance only when entered with a true
        /// lastStateResult, which the quiesce worker supplies on completion.
        /// </summary>
        enum DiagState
        {
            Idle, Starting, Quiescing, CreateJobs, RunningJob, WaitingJob, Awakening, Terminating, Aborting
        }
        DiagState _diagState;

        //
        // Constructors
        //
        internal PortDiagnostics()
        {
            // A new port object is passed to Init, which stores it in the field; this local
            // shadows that field.
            PhysicalPort pp = new PhysicalPort();

            Init(Resources.strTabPortDiagnostics, pp);
        }

        internal PortDiagnostics(PhysicalPort pp)
        {
            Init(Resources.strTabPortDiagnostics, pp);
        }
        internal PortDiagnostics(String pageTitle, PhysicalPort pp)
        {
            Init(pageTitle, pp);
        }

        /// <summary>
        /// InitializeComponent must run before the column widths and button colours are read below.
        /// </summary>
        private void Init(String title, PhysicalPort port)
        {
            if (title == null)
            {
                throw new ArgumentNullException("title");
            }
            if (port == null)
            {
                throw new ArgumentNullException("port");
            }

            InitializeComponent();

            SettingsManager settingsManager = new SettingsManager();
            Settings settings = settingsManager.GetCurrentSettings();

            // Column widths come from saved settings in column order Test, State, Complete,
            // Failed, Result; columnTimer_Tick saves them in the same order.
            tests.Columns[0].Width = settings.DiagsTest;
            tests.Columns[1].Width = settings.DiagsState;
            tests.Columns[2].Width = settings.DiagsComplete;
            tests.Columns[3].Width = settings.DiagsFailed;
            tests.Columns[4].Width = settings.DiagsResult;

            resumeHighlight = Color.FromArgb (resume.ForeColor.A, 255, 127, 127);
            resumeOrig = resume.ForeColor;

            lower = Color.FromArgb (resume.ForeColor.A, Math.Min (resumeOrig.R, resumeHighlight.R), Math.Min (resumeOrig.G, resumeHighlight.G), Math.Min (resumeOrig.B, resumeHighlight.B));
            upper = Color.FromArgb (resume.ForeColor.A, Math.Max (resumeOrig.R, resumeHighlight.R), Math.Max (resumeOrig.G, resumeHighlight.G), Math.Max (resumeOrig.B, resumeHighlight.B));

            // The timer's Interval is not set in the designer, so the WinForms default of 100 ms
            // applies: steps = 2000 / 100 = 20, a sweep of about two seconds; Max keeps steps at
            // least 1 for intervals above 2000 ms.
            int steps = Math.Max (1, 2000 / resumeColorTimer.Interval);
            // For example, from black (0,0,0) to the highlight (255,127,127), the steps are 255/20
            // = 12, 127/20 = 6 and 6, with integer division.
            rStep = (upper.R - lower.R) / steps;
            gStep = (upper.G - lower.G) / steps;
            bStep = (upper.B - lower.B) / steps;

            // The control puts itself on a new tab page; the Page property later reads it back
            // through Parent.
            TabPage page = new TabPage(title);

            this.pp = port;
            this.Dock = DockStyle.Fill;
            page.Controls.Add(this);

            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(worker_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);

            // Stays disabled until worker_RunWorkerCompleted has added the rows.
            this.Enabled = false;
            bw.RunWorkerAsync();
        }

        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On a worker error, or a result of another type, the list is null and no rows are
            // added, but the control is still enabled.
            List<ListViewItem> tests = (e.Error == null) ? e.Result as List<ListViewItem> : null;
            ((BackgroundWorker)sender).Dispose();
            foreach (ListViewItem lvi in tests ?? new List<ListViewItem>())
            {
                this.tests.Items.Add(lvi);
            }
            this.Enabled = true;
        }

        private void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a pool thread and only builds ListViewItems; they are added to the control
            // on the UI thread when the worker completes.
            List<UInt64> d = pp.DiagnosticTests;
            List<ListViewItem> l = new List<ListViewItem>();
            foreach (UInt64 id in d)
            {
                EFX_DiagnosticTest test = pp.GetTestById(id);
                if (test != null)
                {
                    // Five cells match the five columns; only the test name is filled at first,
                    // and UpdateRow fills the rest.
                    ListViewItem lvi = new ListViewItem(new string[] {test.Name, "", "", "", "" });
                    TestJob j = new TestJob(id);
                    j.RequiresQuiescence = test.RequiresQuiescence;

                    lvi.Tag = j;

                    l.Add(lvi);
                }
            }
            e.Result = l;
        }

        //
        //
        //
        internal TabPage Page
        {
            get
            {
                return (TabPage)this.Parent;
            }
        }

        /// <summary>
        /// Becoming visible re-enters the state machine, which refreshes job rows while a run is in
        /// progress.
        /// </summary>
        protected override void OnVisibleChanged(System.EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                UpdateDisplay();
            }
        }

        private void QuiescePort()
        {
            _diagState = DiagState.Quiescing;
            Quiesce(true);
        }

        private void AwakenPort(DiagState nextState)
        {
            _diagState = nextState;
            Quiesce(false);
        }

        /// <summary>
        /// When the port is already in the requested state, the machine is re-entered directly with
        /// true; otherwise a worker makes the call and the machine is re-entered when it finishes.
        /// </summary>
        private void Quiesce(bool enabled)
        {
            start.Enabled = false;
            abort.Enabled = false;

            if (pp.IsQuiesced == enabled)
            {
                DiagStateMachine(true, false);
                return;
            }

            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(quiesceWorker_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler (quiesceWorker_RunWorkerCompleted);
            bw.RunWorkerAsync (enabled);
        }

        private void quiesceWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            DiagStateMachine(true, false);
        }

        /// <summary>
        /// Callback for the port call; it only sets the flag that the polling loop in
        /// quiesceWorker_DoWork watches.
        /// </summary>
        private void WmiCalldownComplete(UInt32 cc, object userData)
        {
            _calldownComplete = true;
        }

        private void quiesceWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Boolean quiesce = (Boolean)e.Argument;
            // Cleared before the call so a flag left from an earlier call cannot end the wait
            // early.
            _calldownComplete = false;

            if (quiesce)
            {
                pp.Quiesce(new ObjectBase.DataAction.MethodCompleteNotification(WmiCalldownComplete), true);
            }
            else
            {
                pp.Awaken(new ObjectBase.DataAction.MethodCompleteNotification(WmiCalldownComplete), true);
            }

            // Waits at most six seconds, checking every 500 ms; on timeout the worker still
            // completes, and Quiescing or Awakening then checks the port's real state.
            DateTime finish = DateTime.Now.Add(new TimeSpan(0, 0, 6));
            while (!_calldownComplete && finish >= DateTime.Now)
            {
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Creates a job for every checked row that the port accepts, pairing it with its row
        /// index; unchecked rows are greyed, and rows without a job have their status cells
        /// cleared.
        /// </summary>
        private bool InitialiseJobHandling()
        {
            jobs = new JobSet();

            tests.BeginUpdate();

            for (int i = 0; i < tests.Items.Count; i++)
            {
                ListViewItem lvi = tests.Items[i];
                EFX_DiagnosticJob job = null;
                if (lvi.Checked)
                {
                    // A copy of the row's TestJob; setting JobId on it does not change the value
                    // held in the Tag.
                    TestJob tj = (TestJob)lvi.Tag;
                    job = pp.CreateDiagnosticJob(tj.TestId);
                    if (job != null)
                    {
                        tj.JobId = job.Id;
                        jobs.Add(job.Id, i);
                    }
                }
                else
                {
                    lvi.ForeColor = SystemColors.GrayText;
                }

                UpdateRow(lvi, job);
            }

            tests.EndUpdate();

            // False when no job could be created, which makes CreateJobs awaken the port and
            // terminate without running anything.
            return (jobs.Count != 0);
        }

        private void ConcludeJobHandling()
        {
            // Deletes every job of the run; with jobs null, WaitingJobIndex returns -1 and
            // abort_Click is disabled through _started.
            pp.DeleteDiagnosticJob(jobs.Jobs, null, null);
            jobs.Clear();
            jobs = null;
            _started = false;
        }

        /// <summary>
        /// Invoking the delegate with BeginInvoke runs StartJobsAsync on a pool thread, so the port
        /// calls do not block the UI.
        /// </summary>
        private void StartJobs()
        {
            MethodInvoker ai = new MethodInvoker(StartJobsAsync);
            ai.BeginInvoke(null, null);
        }

        private void StartJobsAsync()
        {
            // Every job gets the same iteration count, 1 to 1000 from the iterations control,
            // before any job is started.
            List<UInt64> job_list = jobs.Jobs;

            pp.SetJobIterations(job_list, (UInt32)iterations.Value, null, null);

            pp.StartDiagnosticJob(job_list, true);

            pp.StartDiagnosticJob(jobs.LastJob, false);

            pp.MonitorJobs(true);
            pp.ForceRefresh();

            _started = true;
        }

        /// <summary>
        /// Index within the job set of the first job in the waiting state, or -1 when none is
        /// waiting or no run is active.
        /// </summary>
        private int WaitingJobIndex
        {
            get
            {
                for (int i = 0; jobs != null && i < jobs.Count; i++)
                {
                    UInt64 id = jobs[i];
                    EFX_DiagnosticJob j = pp.JobById(id);
                    if (j != null && j.State == EFX_DiagnosticJob.StateEnum._Waiting)
                    {
                        return i;
                    }
                }

                return -1;
            }
        }

        /// <summary>
        /// Resumes only the first waiting job it finds; later waiting jobs are prompted for when
        /// the machine next sees them.
        /// </summary>
        private bool ResumeWaitingJob()
        {
            foreach (UInt64 id in jobs.Jobs)
            {
                EFX_DiagnosticJob j = pp.JobById(id);
                if (j != null && j.State == EFX_DiagnosticJob.StateEnum._Waiting)
                {
                    pp.ResumeDiagnosticJob(id, null, null);
                    return true;
                }
            }
            return false;
        }

        private bool BeginAbortJobs()
        {
            _diagState = DiagState.Aborting;
            pp.AbortDiagnosticJob(jobs.Jobs, null, null);
            return true;
        }

        //
        // DiagStateMachine()
        //
        private delegate void DiagStateMachineHandler(Boolean lastStateResult, Boolean aborting);
        /// <summary>
        /// Each call runs one step chosen by _diagState; steps that finish at once set the next
        /// state and call again, while steps that start background work return and are re-entered
        /// when it finishes.
        /// </summary>
        private void DiagStateMachine(Boolean lastStateResult, Boolean aborting)
        {
            // Calls from worker threads are queued to the UI thread with BeginInvoke, so the step
            // runs later and the caller returns at once.
            if (InvokeRequired)
            {
                DiagStateMachineHandler dlg = new DiagStateMachineHandler (DiagStateMachine);
                BeginInvoke (dlg, new object[] { lastStateResult, aborting });
                return;
            }

            // An abort request skips the state switch: it logs, requests abort of all jobs and
            // leaves the machine in Aborting.
            if (aborting)
            {
                pp.Log(EventLog.LogLevel.Critical, "Diagnostics tests on adapter \"{0}\" have been aborted", pp.Name);
                BeginAbortJobs();
                return;
            }

            switch (_diagState)
            {
                case DiagState.Starting:
                    QuiescePort();
                    break;

                case DiagState.Quiescing:
                    if (lastStateResult)
                    {
                        Quiescing();
                    }
                    break;

                case DiagState.CreateJobs:
                    CreateJobs();
                    break;

                case DiagState.RunningJob:
                case DiagState.WaitingJob:
                    RunningOrWaiting();
                    break;

                case DiagState.Awakening:
                    if (lastStateResult)
                    {
                        Awakening();
                    }
                    break;

                case DiagState.Terminating:
                    Terminating();
                    break;

                // The next entry after an abort returns to RunningJob and polls immediately, so
                // rows show the aborting jobs and the port is awakened once none is busy.
                case DiagState.Aborting:
                    _diagState = DiagState.RunningJob;
                    DiagStateMachine(false, false);
                    break;

                case DiagState.Idle:
                    {
                        break;
                    }
            }
        }

#region State change handlers

        private void Quiescing()
        {
            // Checks the port's real state, since the worker may have timed out without the port
            // quiescing.
            if (pp.Quiescent != PhysicalPort.PortState.Quiescent)
            {
                _diagState = DiagState.Idle;
                ReportQuiescenceError(true);
                return;
            }

            pp.Log(EventLog.LogLevel.Critical, "Adapter \"{0}\" has been quiesced for diagnostic testing", pp.Name);
            _diagState = DiagState.CreateJobs;
            DiagStateMachine(false, false);
        }

        private void CreateJobs()
        {
            if (!InitialiseJobHandling())
            {
                AwakenPort(DiagState.Terminating);
                return;
            }

            _diagState = DiagState.RunningJob;
            StartJobs();
            abort.Enabled = true;
        }

        /// <summary>
        /// Refreshes every job's row and counts waiting jobs and jobs neither waiting nor complete;
        /// a job the port no longer returns counts as neither.
        /// </summary>
        private void RunningOrWaiting()
        {
            int waiting = 0;
            int busy = 0;

            //
            // Update progress and classify job states


            foreach (UInt64 job in jobs.Jobs)
            {
                EFX_DiagnosticJob j = pp.JobById(job);
                if (j != null)
                {
                    UpdateRow(tests.Items[jobs.RowForJob(job)], j);

                    if (j.State == EFX_DiagnosticJob.StateEnum._Waiting)
                    {
                        waiting++;
                    }
                    else if (j.State != EFX_DiagnosticJob.StateEnum._Complete)
                    {
                        busy++;
                    }
                }
            }

            //
            // Determine next state
            //

            if (waiting != 0 && _diagState != DiagState.WaitingJob)
            {
                _diagState = DiagState.WaitingJob;
                WaitForUser();
                return;
            }
            // Once no job is busy or waiting, the port is brought back online and Awakening finishes the run.
            if (busy == 0 && waiting == 0)
            {
                AwakenPort(DiagState.Awakening);
            }
        }

        private void Terminating()
        {
            _diagState = DiagState.Idle;
            RestoreUIState();
        }

        /// <summary>
        /// Monitoring stops and the jobs are deleted before the port state is checked, so they are
        /// removed even if awakening failed.
        /// </summary>
        private void Awakening()
        {
            pp.MonitorJobs(false);

            ConcludeJobHandling();

            if (pp.Quiescent != PhysicalPort.PortState.Active)
            {
                ReportQuiescenceError(false);
            }
            else
            {
                pp.Log(EventLog.LogLevel.Critical, "Adapter \"{0}\" has been restarted after diagnostic testing", pp.Name);
            }
            _diagState = DiagState.Terminating;
            DiagStateMachine(false, false);
        }

            #endregion

        /// <summary>
        /// Shows the failure in the progress line, logs it and resets the controls; the caller has
        /// already set the state to Idle.
        /// </summary>
        private void ReportQuiescenceError(Boolean quiescing)
        {
            if (quiescing)
            {
                progressText.Text = "Failed to quiesce the port - cannot start";
                pp.Log(EventLog.LogLevel.Critical, "Unable to quiesce \"" + pp.Name + "\". Testing was aborted.");
            }
            else
            {
                progressText.Text = "Failed to awaken the port";
                pp.Log (EventLog.LogLevel.Critical, "Unable to awaken \"" + pp.Name + "\" - the port may be unusable.");
            }

            RestoreUIState();
        }

        /// <summary>
        /// Unchecks and un-greys every row and disables all buttons; Start is enabled again only
        /// when a row is checked.
        /// </summary>
        private void RestoreUIState()
        {
            tests.BeginUpdate();

            foreach (ListViewItem lvi in tests.Items)
            {
                lvi.ForeColor = SystemColors.ControlText;
                lvi.Checked = false;
            }

            tests.EndUpdate();

            resumeColorTimer.Enabled = false;
            resume.Enabled = false;
            start.Enabled = false;
            abort.Enabled = false;
        }
        //
        //
        //
        internal void UpdateDisplay()
        { 
            DiagStateMachine(false, false);
        }

        /// <summary>
        /// Writes one table per row from the Test, Complete and Failed cells; the Result cell is
        /// added only when not empty, as for reason code 0.
        /// </summary>
        public void BuildReport(ReportBuilder rb)
        {
            rb.H2("Diagnostics");

            foreach (ListViewItem lvi in tests.Items)
            {
                rb.StartTable(lvi.SubItems[0].Text);
                rb.TupleLine("Completed tests", lvi.SubItems[2].Text);
                rb.TupleLine("Failed tests", lvi.SubItems[3].Text);
                if (lvi.SubItems[4].Text.Length > 0)
                {
                    rb.TupleLine("Reason", lvi.SubItems[4].Text);
                }
                rb.EndTable();
            }
        }
        public string Report(ReportBuilder.ReportFormat fmt)
        {
            ReportBuilder rb = new ReportBuilder("Network Adapter Diagnostics", fmt);
            rb.BeginReport();
            BuildReport (rb);
            return rb.EndReport();
        }

        internal static void UpdateDiagnosticReport(string filename)
        {
        }
 
        private void refreshDiag_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Creates or truncates the chosen file, then reports success; any exception shows the
        /// failure text with the exception message.
        /// </summary>
        private void saveDiag_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog dlg = new SaveFileDialog();

                dlg.Title = Resources.strSaveReportTitle;
                dlg.Filter = Resources.strSaveHTMLFilter;
                dlg.OverwritePrompt = true;
                dlg.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

                if (dlg.ShowDialog() != DialogResult.OK)
                {
                    dlg.Dispose();
                    return;
                }

                StreamWriter sw = File.CreateText(dlg.FileName);
                sw.Close();
                sw.Dispose();
                MessageBox.Show(string.Format(Resources.strReportSavedOk, dlg.FileName),
                    Resources.strOperationSuccessful, MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
            }
            catch (Exception ex)
            {
                MessageBox.Show(Resources.strReportSaveFailed + Environment.NewLine + ex.Message);
            }
        }

        /// <summary>
        /// Fills the description box with the waiting test's name and the port's message for the
        /// job, if there is one, then selects its row and starts the Resume blink.
        /// </summary>
        private void WaitForUser()
        {
            int idx = WaitingJobIndex;
            if (idx == -1)
            {
                return;
            }

            int row = jobs.RowAt(idx);
            UInt64 jobId = jobs[idx];
            EFX_DiagnosticResultParams rp = pp.GetResultParamsById(jobId);
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Test \"{0}\" is waiting for a user action", tests.Items[row].Text);
            // A missing or blank message gives the short sentence ending in a full stop instead.
            if (rp != null && rp.Message.Trim().Length > 0)
            {
                sb.Append(" - the details of which are:" + Environment.NewLine);
                sb.Append(rp.Message);
                sb.AppendLine();
            }
            else
            {
                sb.Append("." + Environment.NewLine);
            }

            sb.Append("When you are ready to continue, press \"Resume\"");

            testDescription.Text = sb.ToString();

            // Selecting the row raises SelectedIndexChanged, which returns early while a job is
            // waiting, so this prompt is not replaced by the test description.
            tests.SelectedItems.Clear();
            tests.Items[row].Selected = true;
            resumeColorTimer.Enabled = true;
            resume.Enabled = true;
        }

        //
        // UI Handlers
        //

        private static EFX_DiagnosticTest GetTestFromJob(EFX_DiagnosticJob job)
        {
            return null;
        }

        /// <summary>
        /// Builds the description from the prefix, the test's own text, run time, required port
        /// state, need for user action and, if the configuration class differs from the base class
        /// name, a configurable note.
        /// </summary>
        private static string BuildTestDescription(EFX_DiagnosticTest test, String pfx)
        {
            StringBuilder sb = new StringBuilder(pfx, 300);
            sb.Append(test.Description);
            sb.AppendLine();
            sb.AppendLine();
            // LikelyRunTime is divided by 1000 and rounded up, so 2500 gives (2500 + 999) / 1000 =
            // 3; values up to 1001 use the one-second text instead.
            if (test.LikelyRunTime <= 1001)
            {
                sb.Append(Resources.strRunTime1Sec + Environment.NewLine);
            }
            else
            {
                sb.AppendFormat(Resources.strLikelyRunTime, ((test.LikelyRunTime + 999) / 1000), Environment.NewLine); 
            }
            sb.AppendFormat(Resources.strRequiredState,
                (test.RequiresQuiescence ? Resources.strMustQuiesce : Resources.strNotQuiesced), Environment.NewLine);
            sb.AppendFormat(Resources.strUserIntervention, 
                (test.WillBlock ? Resources.strInterventionRequired : Resources.strNone), Environment.NewLine);

            if (test.ConfigurationClass.CompareTo("EFX_DiagnosticConfigurationParams") != 0)
            {
                sb.AppendFormat (Resources.strIsConfigurable + Environment.NewLine);
            }

            return sb.ToString();
        }

        private void ShowTestDescription(ListViewItem item)
        {
            TestJob j = (TestJob)item.Tag;
            // A description is built only while the Description field is empty, using the test
            // looked up by its id.
            if (j.Description.Length == 0)
            {
                EFX_DiagnosticTest test = pp.GetTestById(j.TestId);
                if (test != null)
                {
                    j.Description = BuildTestDescription(test, Resources.strTestDescription + Environment.NewLine);
                }
            }
            testDescription.Text = j.Description;
        }

        /// <summary>
        /// Maps the reason code's numeric value to text by position, so code 1 gives "Successful"
        /// and code 0 an empty string; values outside the table are shown with their value.
        /// </summary>
        private static String ReasonStr(EFX_DiagnosticJob.ReasonCodeEnum rc)
        {
            string[] reasonStr =
            {
                "", "Successful", "Waiting for user action", "Aborted at user's request",
                "Deleted", "Unable to start the test", "A pre-requisite has not been met",
                "Tried to resume when not waiting"
            };
            if (rc < 0 || (Int32)rc >= reasonStr.Length)
            {
                return String.Format("Unexpected code {0}", rc);
            }
            return reasonStr[(int)rc];
        }

        /// <summary>
        /// Maps a job state's numeric value to a short label by position; values outside the table
        /// fall back to the enum name.
        /// </summary>
        private static String StateStr(EFX_DiagnosticJob.StateEnum sv)
        {
            string[] ss =
            {
                "Config", "Pending", "Running", "Waiting", "Aborting", "Done"
            };
            if (sv < 0 || (int)sv >= ss.Length)
            {
                return sv.ToString();
            }

            return ss[(int)sv];
        }

        /// <summary>
        /// A null job clears every cell but the test name; otherwise the State cell shows a
        /// percentage while running and a label in other states.
        /// </summary>
        private void UpdateRow(ListViewItem lvi, EFX_DiagnosticJob job)
        {
            if (job == null)
            {
                for (Int32 i = 1; i < lvi.SubItems.Count; i++)
                {
                    lvi.SubItems[i].Text = string.Empty;
                }

                return;
            }

            if (job.State == EFX_DiagnosticJob.StateEnum._Running)
            {
                lvi.SubItems[1].Text = String.Format("{0}%", job.Progress);
            }
            else
            {
                lvi.SubItems[1].Text = StateStr(job.State);
            }

            // For example, 10 iterations requested, 5 complete and 3 passed give Complete "5/10"
            // and Failed "2".
            lvi.SubItems[2].Text = String.Format("{0}/{1}", job.IterationsComplete, job.IterationsRequested);
            lvi.SubItems[3].Text = (job.IterationsComplete - job.PassCount).ToString();
            lvi.SubItems[4].Text = ReasonStr(job.ReasonCode);
        }

        //
        // Controls
        //

        private void tests_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While a job is waiting, the user prompt stays in the description box whatever row is
            // selected.
            if (WaitingJobIndex != -1)
            {
                return;
            }
            if (tests.SelectedItems.Count == 1)
            {
                ShowTestDescription(tests.SelectedItems[0]);
            }
            else
            {
                testDescription.Clear();
            }
        }

        private void tests_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            start.Enabled = (tests.CheckedItems.Count != 0);
        }

        /// <summary>
        /// All buttons are disabled until the machine enables Abort after the jobs are created.
        /// </summary>
        private void start_Click(object sender, EventArgs e)
        {
            start.Enabled = false;
            resume.Enabled = false;
            abort.Enabled = false;
            _diagState = DiagState.Starting;
            DiagStateMachine(false, false);
        }

        private void abort_Click(object sender, EventArgs e)
        {
            // Abort does nothing until StartJobsAsync has set _started.
            if (_started)
            {
                abort.Enabled = false;
                DiagStateMachine(false, true);
            }
        }

        private void resume_Click(object sender, EventArgs e)
        {
            resume.Enabled = false;
            resumeColorTimer.Enabled = false;
            // The blink may have stopped mid-cycle, so the original colour is restored.
            resume.ForeColor = resumeOrig;
            // Returning to RunningJob lets the next poll prompt again if another job waits.
            if (_diagState == DiagState.WaitingJob)
            {
                _diagState = DiagState.RunningJob;
            }
            ResumeWaitingJob();
            // The prompt is replaced by the selected test's description, or cleared.
            if (tests.SelectedItems.Count == 1)
            {
                ShowTestDescription(tests.SelectedItems[0]);
            }
            else
            {
                testDescription.Clear();
            }
        }

        /// <summary>
        /// Moves each channel by its step; when any channel reaches a bound the colour is set to
        /// that bound and all steps reverse, so the colour sweeps back and forth.
        /// </summary>
        private void resumeColorTimer_Tick(object sender, EventArgs e)
        {
            int r, g, b;

            r = resume.ForeColor.R + rStep;
            g = resume.ForeColor.G + gStep;
            b = resume.ForeColor.B + bStep;

            if (r <= lower.R || g <= lower.G || b <= lower.B)
            {
                resume.ForeColor = lower;
                rStep = -rStep;
                gStep = -gStep;
                bStep = -bStep;
                return;
            }

            if (r >= upper.R || g >= upper.G || b >= upper.B)
            {
                resume.ForeColor = upper;
                rStep = -rStep;
                gStep = -gStep;
                bStep = -bStep;
                return;
            }

            resume.ForeColor = Color.FromArgb (resume.ForeColor.A, r, g, b);
        }

        /// <summary>
        /// Each width change restarts the 4000 ms timer, so the widths are saved once, four seconds
        /// after resizing stops.
        /// </summary>
        private void tests_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            columnTimer.Enabled = false;
            columnTimer.Enabled = true;
        }

        private void columnTimer_Tick(object sender, EventArgs e)
        {
            // Stopping the timer first makes each save run only once.
            columnTimer.Enabled = false;

            SettingsManager settingsManager = new SettingsManager();
            Settings settings = settingsManager.BeginSaveSettings();

            settings.DiagsTest = tests.Columns[0].Width;
            settings.DiagsState = tests.Columns[1].Width;
            settings.DiagsComplete = tests.Columns[2].Width;
            settings.DiagsFailed = tests.Columns[3].Width;
            settings.DiagsResult = tests.Columns[4].Width;

            settingsManager.EndSaveSettings();
        }

        public string HelpTopic
        {
            get
            {
                return "PortDiagnostics";
            }
        }
     }
}
