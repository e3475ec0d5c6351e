/*
 * Runs a port's diagnostic tests from a window and shows their progress. Load lists one row per
 * test and starts a 500 ms poll timer whose ticks drive DiagStateMachine. Start moves the run from
 * Starting through Quiescing, CreateJobs, RunningJob/WaitingJob and Awakening to Terminating and
 * back to Idle. Quiesce and awaken calls run on a BackgroundWorker, and job starts run on a
 * thread-pool thread; both re-enter DiagStateMachine, which posts itself to the UI thread so that
 * _diagState, _jobs and _jobRows are handled there. Closing mid-run aborts and deletes the jobs,
 * awakens the port and releases the device lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Velnedor.Efx;
using Velnedor.Sam.Properties;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam
{
    /// <summary>
    /// The "Adapter diagnostics" window PortNode opens for a port (modeless, holds the device lock
    /// while open): the port's diagnostic tests are listed; the checked ones run as diagnostic jobs
    /// with the port quiesced, their progress and results are shown, and the port is awakened when
    /// they are done or aborted.
    /// </summary>
    public class PortDiagnostics : Form
    {
        /// <summary>
        /// Finite state machine for execution.
        /// </summary>
        enum DiagState
        {
            /// <summary>
            /// Idle is the starting state because it is the enum's first member. Aborting is a
            /// one-step detour that returns to RunningJob, and CreateJobs with nothing to run goes
            /// straight to Terminating.
            /// </summary>
            Idle, Starting, Quiescing, CreateJobs, RunningJob, WaitingJob, Awakening, Terminating, Aborting
        }

        private EfxTarget _target;
        private ulong _portId;
        private MainView _owner;
        /// <summary>
        /// Set only from GetTargetLock's result in TryLockDevice; it decides whether closing
        /// releases the lock.
        /// </summary>
        private bool _haveLocks;
        private Port _port;

        // The jobs of a run: the job at index i belongs to the list row _jobRows[i].
        private List<EFX_DiagnosticJob> _jobs;
        private List<ListViewItem> _jobRows;
        /// <summary>
        /// Set by the thread-pool starter after every job has been started, and cleared by
        /// ConcludeJobHandling. Abort is ignored while it is false.
        /// </summary>
        private bool _started;
        private DiagState _diagState;

        // Resume button colour cycling.
        private int _rStep, _gStep, _bStep;
        /// <summary>
        /// _lower and _upper are the per-channel minimum and maximum of the original colour and the
        /// highlight, so the pulse stays between the two colours whichever is brighter.
        /// </summary>
        private Color _resumeOrig, _lower, _upper;

        private IContainer components;
        private ListView _tests;
        private Label _iterationsLabel;
        private NumericUpDown _iterations;
        private Button _start;
        private Button _resume;
        private Button _abort;
        private Label _progressText;
        private RichTextBox _testDescription;
        private RichTextBox _instructions;
        private Button _close;
        private System.Windows.Forms.Timer _resumeColorTimer;
        private System.Windows.Forms.Timer _pollTimer;

        public delegate void WindowClosingHandler(object sender);
        public event WindowClosingHandler WindowClosing;

        /// <summary>
        /// Rejects a null target or owner and a port id of 0 before anything is built.
        /// </summary>
        public PortDiagnostics(EfxTarget target, ulong portId, MainView owner)
        {
            if (target == null) { throw new ArgumentNullException("target"); }
            _target = target;

            if (portId == 0) { throw new ArgumentOutOfRangeException("portId", "must not be 0"); }
            _portId = portId;

            if (owner == null) { throw new ArgumentNullException("owner"); }
            _owner = owner;

            InitializeComponent();

            // Must follow InitializeComponent, which creates _resume and sets the colour timer's
            // interval read below.
            _resumeOrig = _resume.ForeColor;
            Color highlight = Color.FromArgb(_resumeOrig.A, 255, 127, 127);
            _lower = Color.FromArgb(_resumeOrig.A, Math.Min(_resumeOrig.R, highlight.R), Math.Min(_resumeOrig.G, highlight.G), Math.Min(_resumeOrig.B, highlight.B));
            _upper = Color.FromArgb(_resumeOrig.A, Math.Max(_resumeOrig.R, highlight.R), Math.Max(_resumeOrig.G, highlight.G), Math.Max(_resumeOrig.B, highlight.B));
            // A pulse of about 2 seconds from one colour to the other.
            int steps = Math.Max(1, 2000 / _resumeColorTimer.Interval);
            // Integer division per channel. For an original colour of (0,0,0), upper is
            // (255,127,127) and steps is 2000/100 = 20, so the steps are 12, 6 and 6.
            _rStep = (_upper.R - _lower.R) / steps;
            _gStep = (_upper.G - _lower.G) / steps;
            _bStep = (_upper.B - _lower.B) / steps;

            // Takes the lock without forcing; the caller retries with TryLockDevice.
            TryLockDevice(false);
        }

        private void InitializeComponent()
        {
            components = new Container();
            _tests = new ListView();
            _iterationsLabel = new Label();
            _iterations = new NumericUpDown();
            _start = new Button();
            _resume = new Button();
            _abort = new Button();
            _progressText = new Label();
            _testDescription = new RichTextBox();
            _instructions = new RichTextBox();
            _close = new Button();
            _resumeColorTimer = new System.Windows.Forms.Timer(components);
            _pollTimer = new System.Windows.Forms.Timer(components);
            ((ISupportInitialize)_iterations).BeginInit();
            SuspendLayout();
            _tests.CheckBoxes = true;
            _tests.Columns.Add("Test", 138);
            _tests.Columns.Add("State", 57);
            _tests.Columns.Add("Complete", 60, HorizontalAlignment.Right);
            _tests.Columns.Add("Failed", 43, HorizontalAlignment.Right);
            _tests.Columns.Add("Result", 106);
            _tests.FullRowSelect = true;
            _tests.HideSelection = false;
            _tests.Location = new Point(12, 12);
            _tests.MultiSelect = false;
            _tests.Size = new Size(460, 142);
            _tests.View = System.Windows.Forms.View.Details;
            _tests.ItemChecked += new ItemCheckedEventHandler(tests_ItemChecked);
            _tests.SelectedIndexChanged += new EventHandler(tests_SelectedIndexChanged);
            _progressText.Location = new Point(12, 160);
            _progressText.Size = new Size(460, 20);
            _iterationsLabel.Location = new Point(12, 188);
            _iterationsLabel.Size = new Size(60, 20);
            _iterationsLabel.Text = "&Iterations:";
            _iterations.Location = new Point(76, 186);
            _iterations.Minimum = 1;
            _iterations.Maximum = 1000;
            _iterations.Size = new Size(60, 20);
            _iterations.Value = 1;
            _start.Enabled = false;
            _start.Location = new Point(235, 185);
            _start.Size = new Size(75, 23);
            _start.Text = "&Start";
            _start.Click += new EventHandler(start_Click);
            _resume.Enabled = false;
            _resume.Location = new Point(316, 185);
            _resume.Size = new Size(75, 23);
            _resume.Text = "&Resume";
            _resume.Click += new EventHandler(resume_Click);
            _abort.Enabled = false;
            _abort.Location = new Point(397, 185);
            _abort.Size = new Size(75, 23);
            _abort.Text = "&Abort";
            _abort.Click += new EventHandler(abort_Click);
            _testDescription.BackColor = Color.LightYellow;
            _testDescription.Location = new Point(12, 216);
            _testDescription.ReadOnly = true;
            _testDescription.Size = new Size(270, 161);
            _testDescription.TabStop = false;
            _instructions.BackColor = Color.LightYellow;
            _instructions.Location = new Point(288, 216);
            _instructions.ReadOnly = true;
            _instructions.Size = new Size(184, 161);
            _instructions.TabStop = false;
            _instructions.Text = "Select a test to see its description. Check the tests to run, choose the number of "
                + "iterations and press Start. The adapter carries no network traffic while the tests run.";
            _close.Location = new Point(397, 385);
            _close.Size = new Size(75, 23);
            _close.Text = "&Close";
            _close.Click += new EventHandler(close_Click);
            _resumeColorTimer.Interval = 100;
            _resumeColorTimer.Tick += new EventHandler(resumeColorTimer_Tick);
            // Each tick re-reads the jobs of a run; repeated refreshes move the run to completion.
            _pollTimer.Interval = 500;
            _pollTimer.Tick += new EventHandler(pollTimer_Tick);
            CancelButton = _close;
            ClientSize = new Size(484, 420);
            Controls.AddRange(new Control[] { _tests, _progressText, _iterationsLabel, _iterations, _start, _resume, _abort, _testDescription, _instructions, _close });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Text = "Adapter diagnostics";
            Load += new EventHandler(PortDiagnostics_Load);
            FormClosing += new FormClosingEventHandler(PortDiagnostics_FormClosing);
            HelpRequested += new HelpEventHandler(PortDiagnostics_HelpRequested);
            ((ISupportInitialize)_iterations).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// The container owns both timers, so disposing it also stops and frees them.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The field alone is not enough; the target must still report itself locked.
        /// </summary>
        public bool HaveLocks { get { return _haveLocks && _target.IsTargetLocked; } }
        public string LockReason { get { return _target.TargetLockReason; } }

        /// <summary>
        /// Returns at once if the lock is already held; otherwise it asks again, passing force
        /// through.
        /// </summary>
        public bool TryLockDevice(bool force)
        {
            if (HaveLocks)
            {
                return true;
            }
            _haveLocks = _target.GetTargetLock("Diagnostics", force);
            return HaveLocks;
        }

        /// <summary>
        /// One row per diagnostic test of the port, the test kept in the row's Tag.
        /// </summary>
        private void PortDiagnostics_Load(object sender, EventArgs e)
        {
            // If no port has this id, the list stays empty and the poll timer is never started, so
            // nothing can run.
            _port = _target.FindPortById(_portId);
            if (_port == null)
            {
                _progressText.Text = "Unable to find the adapter.";
                return;
            }

            // The title ends with "local" for a local target and with the host name otherwise.
            Text = String.Format("Diagnostics of {0} ({1})", _port.GetDisplayName(), _target.IsLocal ? "local" : _target.HostName);
            foreach (EFX_DiagnosticTest test in _port.Tests)
            {
                // Five cells to match the five columns; UpdateRow later fills cells 1 to 4. The
                // Tag is what CreateJob and the description read.
                ListViewItem lvi = new ListViewItem(new string[] { test.Name, "", "", "", "" });
                lvi.Tag = test;
                _tests.Items.Add(lvi);
            }
            _pollTimer.Enabled = true;
        }

        private void pollTimer_Tick(object sender, EventArgs e)
        {
            // Ticks always pass false, so they advance only the states that do not wait for a
            // worker; in Idle they do nothing.
            DiagStateMachine(false, false);
        }

        private void QuiescePort()
        {
            // The state is set before Quiesce, because Quiesce may call the state machine straight
            // away.
            _diagState = DiagState.Quiescing;
            Quiesce(true);
        }

        private void AwakenPort(DiagState nextState)
        {
            _diagState = nextState;
            Quiesce(false);
        }

        private void Quiesce(bool enabled)
        {
            _start.Enabled = false;
            _abort.Enabled = false;

            // If the port is already in the requested state, no worker is started and the machine
            // advances at once, as if the call had succeeded.
            if (_port.Quiescent == enabled)
            {
                DiagStateMachine(true, false);
                return;
            }

            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(quiesceWorker_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(quiesceWorker_RunWorkerCompleted);
            // The requested state is passed as the worker argument; the worker reads it back from
            // e.Argument.
            bw.RunWorkerAsync(enabled);
        }

        private void quiesceWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            ((BackgroundWorker)sender).Dispose();
            // Passes true even when the call failed; Quiescing and Awakening judge the outcome
            // from _port.Quiescent.
            DiagStateMachine(true, false);
        }

        /// <summary>
        /// Runs on a worker thread. After the call the port is refreshed here, then every 500 ms
        /// until it reports the requested state, for at most 6 seconds; success is then judged
        /// from Quiescent by the state handlers, not from this wait.
        /// </summary>
        private void quiesceWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            bool quiesce = (bool)e.Argument;
            uint rc;
            if (quiesce)
            {
                _port.QuiesceImmediate(out rc);
            }
            else
            {
                _port.AwakenImmediate(out rc);
            }
            // On an error code the port is not refreshed, so the handlers see the Quiescent value
            // as last read.
            if (EFX.IsError(rc))
            {
                return;
            }

            // With the 6 second limit and 500 ms sleeps, the loop refreshes about 12 times after
            // the first refresh before it gives up.
            DateTime finish = DateTime.Now.AddSeconds(6);
            _port.Refresh();
            while (_port.Quiescent != quiesce && finish >= DateTime.Now)
            {
                Thread.Sleep(500);
                _port.Refresh();
            }
        }

        /// <summary>
        /// Makes a job for each checked row. Unchecked rows are greyed. Rows that are unchecked,
        /// or whose job could not be created, have their result columns cleared. Returns false
        /// when no job was created.
        /// </summary>
        private bool InitialiseJobHandling()
        {
            _jobs = new List<EFX_DiagnosticJob>();
            _jobRows = new List<ListViewItem>();

            _tests.BeginUpdate();
            foreach (ListViewItem lvi in _tests.Items)
            {
                EFX_DiagnosticJob job = null;
                if (lvi.Checked)
                {
                    // The iteration count (1 to 1000) becomes the job's requested iterations. A
                    // checked row whose job cannot be looked up is left without a job.
                    job = _port.GetJob(_port.CreateJob((EFX_DiagnosticTest)lvi.Tag, (uint)_iterations.Value));
                    if (job != null)
                    {
                        _jobs.Add(job);
                        _jobRows.Add(lvi);
                    }
                }
                else
                {
                    lvi.ForeColor = SystemColors.GrayText;
                }
                // Called for every row; a null job clears the result columns of unchecked and
                // failed rows alike.
                UpdateRow(lvi, job);
            }
            _tests.EndUpdate();

            return (_jobs.Count != 0);
        }

        /// <summary>
        /// Deletes the jobs of the run. A job the port no longer tracks (an aborted one) is
        /// deleted through its own object.
        /// </summary>
        private void ConcludeJobHandling()
        {
            foreach (EFX_DiagnosticJob job in _jobs)
            {
                // A job that DeleteJob does not remove is deleted through its own object. Any
                // exception goes to the target's handler and the loop carries on.
                if (!_port.DeleteJob(job.Id))
                {
                    try
                    {
                        uint rc;
                        job.EFX_DiagnosticJob_Delete(out rc);
                    }
                    catch (Exception ex)
                    {
                        _target.ExceptionHandler(ex, null);
                    }
                }
            }
            // Clearing these ends the run as far as WaitingJobIndex and abort_Click are concerned.
            _jobs = null;
            _jobRows = null;
            _started = false;
        }

        private void StartJobs()
        {
            MethodInvoker ai = new MethodInvoker(StartJobsAsync);
            // Runs StartJobsAsync asynchronously, so the UI thread is not held while each job
            // starts.
            ai.BeginInvoke(null, null);
        }

        /// <summary>
        /// Runs on a thread-pool thread through the delegate's BeginInvoke. Abort is honoured only
        /// once every job has been started.
        /// </summary>
        private void StartJobsAsync()
        {
            // Iterates over a copy of the list taken when the loop begins.
            foreach (EFX_DiagnosticJob job in _jobs.ToArray())
            {
                _port.StartJob(job.Id, false);
            }
            _started = true;
        }

        /// <summary>
        /// The position of the first job found Waiting, or -1; also -1 when no run is in progress.
        /// </summary>
        private int WaitingJobIndex
        {
            get
            {
                for (int i = 0; _jobs != null && i < _jobs.Count; i++)
                {
                    if (_jobs[i].State == EFX_DiagnosticJob.StateEnum._Waiting)
                    {
                        return i;
                    }
                }
                return -1;
            }
        }

        private bool ResumeWaitingJob()
        {
            // Only the first waiting job is resumed; any other waiting job is found by later
            // polls.
            int idx = WaitingJobIndex;
            if (idx == -1)
            {
                return false;
            }
            try
            {
                uint rc;
                _jobs[idx].EFX_DiagnosticJob_Resume(out rc);
            }
            catch (Exception ex)
            {
                _target.ExceptionHandler(ex, null);
            }
            // Returns true even when the resume call threw.
            return true;
        }

        private void BeginAbortJobs()
        {
            // The state is set before the abort calls. The next call to the state machine moves it
            // back to RunningJob, so polling watches the aborted jobs until none are busy.
            _diagState = DiagState.Aborting;
            foreach (EFX_DiagnosticJob job in _jobs)
            {
                _port.AbortJob(job.Id);
            }
        }

        /// <summary>
        /// The signature for posting DiagStateMachine to the UI thread with both of its arguments.
        /// </summary>
        private delegate void DiagStateMachineHandler(bool lastStateResult, bool aborting);

        private void DiagStateMachine(bool lastStateResult, bool aborting)
        {
            if (InvokeRequired)
            {
                // Calls from the worker or thread-pool threads are queued and return at once, so
                // the step runs later on the UI thread.
                BeginInvoke(new DiagStateMachineHandler(DiagStateMachine), new object[] { lastStateResult, aborting });
                return;
            }

            // An abort request bypasses the switch whatever the current state.
            if (aborting)
            {
                _progressText.Text = "The tests have been aborted";
                BeginAbortJobs();
                return;
            }

            switch (_diagState)
            {
                case DiagState.Starting:
                    QuiescePort();
                    break;

                // Quiescing and Awakening advance only when the quiesce worker reports completion
                // with lastStateResult true; timer ticks pass false and leave them unchanged.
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

                case DiagState.Aborting:
                    // Re-enters at once so that the aborted jobs are read without waiting for a
                    // tick.
                    _diagState = DiagState.RunningJob;
                    DiagStateMachine(false, false);
                    break;
            }
        }

        private void Quiescing()
        {
            // If the port is not quiescent, the run stops in Idle and no jobs are created.
            if (!_port.Quiescent)
            {
                _diagState = DiagState.Idle;
                ReportQuiescenceError(true);
                return;
            }

            _progressText.Text = "The adapter has been quiesced for diagnostic testing";
            _diagState = DiagState.CreateJobs;
            // Goes straight on to creating jobs rather than waiting for the next tick.
            DiagStateMachine(false, false);
        }

        private void CreateJobs()
        {
            if (!InitialiseJobHandling())
            {
                // With nothing to run, the port is awakened and the run ends through Terminating
                // without Awakening's report.
                AwakenPort(DiagState.Terminating);
                return;
            }

            // The state is set before the jobs start so that polling picks them up. Abort is
            // enabled here, but it has no effect until _started is set.
            _diagState = DiagState.RunningJob;
            StartJobs();
            _abort.Enabled = true;
        }

        /// <summary>
        /// Re-reads each job, then counts jobs that are Waiting, and jobs that are neither Waiting
        /// nor Complete. Once no job is busy or waiting, the port is brought back online.
        /// </summary>
        private void RunningOrWaiting()
        {
            int waiting = 0;
            int busy = 0;

            for (int i = 0; i < _jobs.Count; i++)
            {
                EFX_DiagnosticJob j = _jobs[i];
                j.Refresh(_target.ExceptionHandler);
                // Rows are updated by index; _jobRows[i] is the row of _jobs[i].
                UpdateRow(_jobRows[i], j);

                if (j.State == EFX_DiagnosticJob.StateEnum._Waiting)
                {
                    waiting++;
                }
                else if (j.State != EFX_DiagnosticJob.StateEnum._Complete)
                {
                    busy++;
                }
            }

            // WaitForUser runs only on entry to WaitingJob, so later ticks do not rebuild the
            // prompt. For example, one waiting job and one running job give waiting 1 and busy 1:
            // the state changes once, and later ticks do nothing until Resume.
            if (waiting != 0 && _diagState != DiagState.WaitingJob)
            {
                _diagState = DiagState.WaitingJob;
                WaitForUser();
                return;
            }
            // Only when every job is Complete, for example three Complete jobs, does the run move
            // on to awakening.
            if (busy == 0 && waiting == 0)
            {
                AwakenPort(DiagState.Awakening);
            }
        }

        private void Terminating()
        {
            // The progress text is left in place so that the last report stays visible.
            _diagState = DiagState.Idle;
            RestoreUIState();
        }

        private void Awakening()
        {
            // The jobs are deleted before the outcome is reported, whether or not the awaken
            // worked.
            ConcludeJobHandling();

            if (_port.Quiescent)
            {
                ReportQuiescenceError(false);
            }
            else
            {
                _progressText.Text = "The adapter has been restarted after diagnostic testing";
            }
            _diagState = DiagState.Terminating;
            // Chains into Terminating at once.
            DiagStateMachine(false, false);
        }

        private void ReportQuiescenceError(bool quiescing)
        {
            _progressText.Text = quiescing
                ? "Failed to quiesce the port - cannot start"
                : "Failed to awaken the port - the port may be unusable";
            RestoreUIState();
        }

        private void RestoreUIState()
        {
            _tests.BeginUpdate();
            foreach (ListViewItem lvi in _tests.Items)
            {
                lvi.ForeColor = SystemColors.ControlText;
                // Unchecking raises ItemChecked for each row; the buttons are disabled afterwards
                // anyway, so Start waits until a row is checked again.
                lvi.Checked = false;
            }
            _tests.EndUpdate();

            _resumeColorTimer.Enabled = false;
            _resume.Enabled = false;
            _start.Enabled = false;
            _abort.Enabled = false;
        }

        private void WaitForUser()
        {
            int idx = WaitingJobIndex;
            if (idx == -1)
            {
                return;
            }

            ListViewItem row = _jobRows[idx];
            // Looks up the result parameters by the waiting job's id; a null result or a blank
            // message gives the plain prompt.
            EFX_DiagnosticResultParams rp = EFX_DiagnosticResultParams.GetExactlyOne(_target.WMIConnection, _jobs[idx].Id, _target.ExceptionHandler);
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Test \"{0}\" is waiting for a user action", row.Text);
            if (rp != null && rp.Message != null && rp.Message.Trim().Length > 0)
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

            _testDescription.Text = sb.ToString();

            // Selecting the row raises SelectedIndexChanged, which returns early while a job is
            // waiting, so the prompt is not replaced.
            _tests.SelectedItems.Clear();
            row.Selected = true;
            _resumeColorTimer.Enabled = true;
            _resume.Enabled = true;
        }

        private static string BuildTestDescription(EFX_DiagnosticTest test, String pfx)
        {
            // The prefix becomes the start of the text, with room for 300 characters.
            StringBuilder sb = new StringBuilder(pfx, 300);
            sb.Append(test.Description);
            sb.AppendLine();
            sb.AppendLine();
            // Times are in milliseconds and are rounded up to whole seconds. Times up to 1001 are
            // shown with the one-second text.
            if (test.LikelyRunTime <= 1001)
            {
                sb.Append(Resources.strRunTime1Sec + Environment.NewLine);
            }
            else
            {
                // Rounds up: a run time of 1002 gives (1002+999)/1000 = 2, and 2500 gives 3.
                sb.AppendFormat(Resources.strLikelyRunTime, ((test.LikelyRunTime + 999) / 1000), Environment.NewLine);
            }
            sb.AppendFormat(Resources.strRequiredState,
                (test.RequiresQuiescence ? Resources.strMustQuiesce : Resources.strNotQuiesced), Environment.NewLine);
            sb.AppendFormat(Resources.strUserIntervention,
                (test.WillBlock ? Resources.strInterventionRequired : Resources.strNone), Environment.NewLine);

            // Any configuration class other than the named one adds the configurable line.
            if (test.ConfigurationClass.CompareTo("EFX_DiagnosticConfigurationParams") != 0)
            {
                sb.Append(Resources.strIsConfigurable + Environment.NewLine);
            }

            return sb.ToString();
        }

        private void ShowTestDescription(ListViewItem item)
        {
            _testDescription.Text = BuildTestDescription((EFX_DiagnosticTest)item.Tag, Resources.strTestDescription + Environment.NewLine);
        }

        /// <summary>
        /// Codes outside the table are shown as "Unexpected code" with the value.
        /// </summary>
        private static String ReasonStr(EFX_DiagnosticJob.ReasonCodeEnum rc)
        {
            switch (rc)
            {
                // No reason code shows an empty cell.
                case EFX_DiagnosticJob.ReasonCodeEnum._None: return "";
                case EFX_DiagnosticJob.ReasonCodeEnum._Success: return "Successful";
                case EFX_DiagnosticJob.ReasonCodeEnum._Waiting: return "Waiting for user action";
                case EFX_DiagnosticJob.ReasonCodeEnum._Aborted: return "Aborted at user's request";
                case EFX_DiagnosticJob.ReasonCodeEnum._Deleted: return "Deleted";
                case EFX_DiagnosticJob.ReasonCodeEnum._PrerequisiteError: return "A pre-requisite has not been met";
                case EFX_DiagnosticJob.ReasonCodeEnum._NotWaiting: return "Tried to resume when not waiting";
            }
            return String.Format("Unexpected code {0}", rc);
        }

        private static String StateStr(EFX_DiagnosticJob.StateEnum sv)
        {
            // Indexed by the state's integer value; values of 7 or more fall back to the enum's
            // own name.
            string[] ss =
            {
                "Config", "Pending", "Running", "Waiting", "Aborting", "Done", "Aborting"
            };
            if ((int)sv >= ss.Length)
            {
                return sv.ToString();
            }
            return ss[(int)sv];
        }

        /// <summary>
        /// Column 1 shows the percentage while the job is running and the state name otherwise.
        /// Column 2 shows complete/requested iterations. Column 3 shows failures as complete minus
        /// passes. A null job blanks every column except the test name.
        /// </summary>
        private void UpdateRow(ListViewItem lvi, EFX_DiagnosticJob job)
        {
            if (job == null)
            {
                for (int i = 1; i < lvi.SubItems.Count; i++)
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
            lvi.SubItems[2].Text = String.Format("{0}/{1}", job.IterationsComplete, job.IterationsRequested);
            // For example, 5 complete iterations with 3 passes show 2.
            lvi.SubItems[3].Text = (job.IterationsComplete - job.PassCount).ToString();
            lvi.SubItems[4].Text = ReasonStr(job.ReasonCode);
        }

        private void tests_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While a job is waiting, the description box keeps the waiting prompt.
            if (WaitingJobIndex != -1)
            {
                return;
            }
            if (_tests.SelectedItems.Count == 1)
            {
                ShowTestDescription(_tests.SelectedItems[0]);
            }
            else
            {
                _testDescription.Clear();
            }
        }

        private void tests_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            // Start follows whether any row is checked.
            _start.Enabled = (_tests.CheckedItems.Count != 0);
        }

        private void start_Click(object sender, EventArgs e)
        {
            _start.Enabled = false;
            _resume.Enabled = false;
            _abort.Enabled = false;
            _progressText.Text = String.Empty;
            // The call runs QuiescePort synchronously, which moves the state on to Quiescing.
            _diagState = DiagState.Starting;
            DiagStateMachine(false, false);
        }

        private void abort_Click(object sender, EventArgs e)
        {
            // Presses before every job has been started do nothing, and the button stays enabled.
            if (_started)
            {
                _abort.Enabled = false;
                DiagStateMachine(false, true);
            }
        }

        private void resume_Click(object sender, EventArgs e)
        {
            _resume.Enabled = false;
            _resumeColorTimer.Enabled = false;
            _resume.ForeColor = _resumeOrig;
            // Returning to RunningJob lets the next poll enter WaitingJob again if a job is still
            // waiting.
            if (_diagState == DiagState.WaitingJob)
            {
                _diagState = DiagState.RunningJob;
            }
            ResumeWaitingJob();
            // The prompt is replaced by the selected row's description, or cleared if none is
            // selected.
            if (_tests.SelectedItems.Count == 1)
            {
                ShowTestDescription(_tests.SelectedItems[0]);
            }
            else
            {
                _testDescription.Clear();
            }
        }

        private void resumeColorTimer_Tick(object sender, EventArgs e)
        {
            // Each channel moves by its step. When any channel reaches or passes a bound, the
            // whole colour snaps to that bound and every step reverses. From (0,0,0) with steps
            // 12/6/6, tick 21 gives (252,126,126) and tick 22 would give 264, so it snaps to
            // (255,127,127).
            int r = _resume.ForeColor.R + _rStep;
            int g = _resume.ForeColor.G + _gStep;
            int b = _resume.ForeColor.B + _bStep;

            if (r <= _lower.R || g <= _lower.G || b <= _lower.B || r >= _upper.R || g >= _upper.G || b >= _upper.B)
            {
                _resume.ForeColor = (r <= _lower.R || g <= _lower.G || b <= _lower.B) ? _lower : _upper;
                _rStep = -_rStep;
                _gStep = -_gStep;
                _bStep = -_bStep;
                return;
            }
            _resume.ForeColor = Color.FromArgb(_resume.ForeColor.A, r, g, b);
        }

        private void close_Click(object sender, EventArgs e)
        {
            // Goes through FormClosing, which winds up any run.
            Close();
        }

        private void PortDiagnostics_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            _owner.ShowHelpTopic(Const.DriverDiagsHelpTopic);
            hlpevent.Handled = true;
        }

        /// <summary>
        /// A run still in progress is ended first: its jobs are aborted and deleted and the port
        /// awakened. The lock is released only if this window obtained it; listeners are told
        /// after that.
        /// </summary>
        private void PortDiagnostics_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Stopped first so that no tick drives the state machine during teardown.
            _pollTimer.Enabled = false;
            // Any state other than Idle counts as a run in progress.
            if (_diagState != DiagState.Idle && _port != null)
            {
                if (_jobs != null)
                {
                    // The jobs are deleted straight after the abort request, without waiting for
                    // them to stop.
                    BeginAbortJobs();
                    ConcludeJobHandling();
                }
                uint rc;
                // Awakened synchronously on the UI thread; the return code is ignored and the port
                // is not polled.
                _port.AwakenImmediate(out rc);
                _diagState = DiagState.Idle;
            }
            // Uses the field, so the lock is released whenever this window obtained it, even if
            // the target no longer reports it locked.
            if (_haveLocks)
            {
                _target.ReleaseTargetLock();
            }
            if (WindowClosing != null)
            {
                WindowClosing(this);
            }
        }
    }
}
