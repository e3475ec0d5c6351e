/*
 * Runs cable diagnostics on one port of an EFX target and shows the results per wire pair. The
 * constructor checks its arguments and takes a "Diagnostics" lock on the target, which FormClosing
 * releases. Load checks that the PHY supports cable tests, then shows adapter and link details.
 * The online test runs on the UI thread. The offline test runs on a BackgroundWorker: it quiesces
 * the port if needed, runs the test, wakes the port and waits for fresh data, and the completion
 * handler then updates the form on the UI thread. Both threads write _noOffline.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;
using System.Management;
using WMI = Velnedor.WMI;
using Velnedor.WMI.EFX;
using Velnedor.Efx;

namespace Velnedor.Sam
{
	public partial class CableDiagnostics : Form
	{
                /// <summary>
                /// Timeout after issuing AwakenImmediate; we'll
                /// consider this to have failed if ports awaken not completed.
                /// </summary>
                private const int AwakenTimeoutSecs = 10;

                /// <summary>
                /// Result of the last lock request; FormClosing releases the lock only when this is
                /// set.
                /// </summary>
                private bool _haveLocks;
                private Velnedor.Efx.EfxTarget _target;
                private ulong _portId;
		private NodeBase _owner;
                /// <summary>
                /// Index i holds the labels for pair i+1, and the same index is passed to the PHY's
                /// per-pair status, length and SNR accessors.
                /// </summary>
                private Label[] _conditions;
                private Label[] _descriptions;
                /// <summary>
                /// Set when the port cannot be quiesced or an offline run fails; EnableButtons then
                /// keeps the offline button disabled.
                /// </summary>
                private bool _noOffline = false;

                /// <summary>
                /// True when the first element of EFXVersion() is below 3, for example 2 gives true
                /// and 3 gives false; the port must also support quiescence before any quiesce is
                /// issued.
                /// </summary>
                private bool _quiescenceNeeded = false;

		/// <summary>
		/// Builds the controls with no target, owner or port; each top-level control is enabled
		/// only if it is the form's CancelButton.
		/// </summary>
		public CableDiagnostics()
		{
			this.InitializeComponent();
			foreach (Control c in this.Controls)
			{
				c.Enabled = (c == CancelButton);
			}
                        

		}

              
		/// <summary>
		/// Arguments are checked before InitializeComponent, so a null target or owner, or a port
		/// id of 0, throws before any control exists.
		/// </summary>
		public CableDiagnostics(Velnedor.Efx.EfxTarget target, 
                                        NodeBase owner,
                                        ulong portId)
		{
			// required arguments
			if (target == null) { throw new ArgumentNullException("target"); }
			_target = target;

			if (owner == null) { throw new ArgumentNullException("owner"); }
			_owner = owner;

			if (portId == 0) { throw new ArgumentOutOfRangeException("port Id cannot be 0"); }
			_portId = portId;

                        // Needs EFXVersion to return at least one element.
                        _quiescenceNeeded = (_target.EFXVersion()[0] < 3);

			this.InitializeComponent();

                        _conditions = new Label[] { pair1Condition, 
                                                    pair2Condition, 
                                                    pair3Condition, 
                                                    pair4Condition };
                        _descriptions = new Label[] { pair1Description,
                                                      pair2Description,
                                                      pair3Description,
                                                      pair4Description };
                        // Image list slots 0 to 3 are keyed blue, orange, green and brown pair
                        // bitmaps, shown beside pairs 1 to 4.
                        p1Img.BackgroundImage = imageList.Images[0];
                        p2Img.BackgroundImage = imageList.Images[1];
                        p3Img.BackgroundImage = imageList.Images[2];
                        p4Img.BackgroundImage = imageList.Images[3];

			// lock
                        this.TryLockDevice(false);
		}

                /// <summary>
                /// Returns true at once if the lock is already held; otherwise asks the target for
                /// the "Diagnostics" lock, passing force through, and stores the answer. The
                /// constructor ignores the return, so callers check HaveLocks and LockReason.
                /// </summary>
                public bool TryLockDevice(bool force)
                {
                        if (this.HaveLocks) return true;
                        _haveLocks = _target.GetTargetLock("Diagnostics", force);
                        return this.HaveLocks;
                }

                /// <summary>
                /// Reports false if the target no longer shows itself locked, even though this form
                /// took the lock.
                /// </summary>
                public bool HaveLocks { get { return _haveLocks && _target.IsTargetLocked; } }
                public string LockReason { get { return _target.TargetLockReason; } }

                public delegate void WindowClosingHandler(object sender);
                public event WindowClosingHandler WindowClosing;

		/// <summary>
		/// Releases the lock, then raises WindowClosing so subscribers see the lock already gone.
		/// </summary>
		private void CableDiagnostics_FormClosing(object sender, FormClosingEventArgs e)
		{
                        if (_haveLocks)
                        {
                                _target.ReleaseTargetLock();
                        }
                        if (this.WindowClosing != null)
                        {
                                this.WindowClosing(this);
                        }
		}

                /// <summary>
                /// Milliseconds RefreshAndWait waits for a refresh; at 250 ms per poll that is up
                /// to 28 sleeps.
                /// </summary>
                long REFRESH_TIMEOUT = 7000;

		/// <summary>
		/// Buttons are disabled before Close, which raises FormClosing and releases the lock.
		/// </summary>
		private void close_Click(object sender, EventArgs e)
		{
			this.EnableButtons(false);
			this.Close();
		}

                private bool QuiescenceNeeded(Port port)
                {
                        return (_quiescenceNeeded && port.QuiescenceSupported);
                }

                /// <summary>
                /// When quiescence is not needed, returns true without calling the port, so the
                /// offline path goes on without sleeping or waking it. Otherwise it issues the
                /// quiesce or awaken request and returns false only when the returned code is an
                /// EFX error.
                /// </summary>
                private bool QuiescePort(Port port, bool quiesce)
                {
			if (!this.QuiescenceNeeded(port))
			{
				return true;
			}

                        uint rc;
                        if (quiesce)
                        {
                                port.QuiesceImmediate(out rc);
                        }
                        else
                        {
                                port.AwakenImmediate(out rc);
                        }

                        return (!WMI.EFX.EFX.IsError(rc));
                }

	        /// <summary>
	        /// A null port, for example one no longer found by id, is treated as unsupported.
	        /// </summary>
	        private bool SupportsCableDiags(Port port)
	        {
	                return (port != null && (port.Phy.IsSfc90x0 || port.Phy.IsSft9001));
	        }


		/// <summary>
		/// For an unsupported port both test buttons stay disabled and no details are shown. The
		/// offline button and the warning label both follow QuiescenceSupported, and the title
		/// names the host, or "local" for a local target.
		/// </summary>
		private void CableDiagnostics_Load(object sender, EventArgs e)
		{
			Port port = _target.FindPortById(_portId);
			if (!this.SupportsCableDiags(port))
			{
				onlineTest.Enabled = false;
				offlineTest.Enabled = false;
				return;
			}

			offlineTest.Enabled = port.QuiescenceSupported;
			_noOffline = !port.QuiescenceSupported;
			noOffline.Visible = !port.QuiescenceSupported;

			this.Text = String.Format("Cable Diagnostics for {0} ({1})",
				port.GetDisplayName(), _target.IsLocal ? "local" : _target.HostName);

			// The first display omits cable results, so the prompt to run a test stays visible.
			this.RefreshDisplay(port, false);
		}

		/// <summary>
		/// Adapter and link details are always rewritten; per-pair results are filled in only when
		/// refreshCableInfo is true. The MAC format reads six bytes, each shown as two upper-case
		/// hex digits.
		/// </summary>
		private void RefreshDisplay(Port port, bool refreshCableInfo)
                {

			portName.Text = port.GetDisplayName();

                        macAddress.Text = String.Format(Properties.Resources.strMacAddressFmt,
					port.CurrentMacAddress[0].ToString("X2"),
					port.CurrentMacAddress[1].ToString("X2"),
					port.CurrentMacAddress[2].ToString("X2"),
					port.CurrentMacAddress[3].ToString("X2"),
					port.CurrentMacAddress[4].ToString("X2"),
					port.CurrentMacAddress[5].ToString("X2"));


                        // When the link is up the speed line shows the current rate; when it is
                        // down it shows the maximum rate.
                        linkState.On = port.LinkUp;
                        
			if (port.LinkUp)
			{
	                        linkSpeed.Text = NodeBase.FormatNumberAlways(port.LinkCurrentSpeed) + " bits/second (current speed)";
			}
			else
			{
	                        linkSpeed.Text = NodeBase.FormatNumberAlways(port.LinkMaximumSpeed) + " bits/second (maximum speed when the link is up)";
			}

			pressAButton.Visible = !refreshCableInfo;
			if (refreshCableInfo)
			{
                        	for (int i = 0; i < this._conditions.Length; i++)
                        	{
                                	// Each pair shows "Ok" or the resource error string, based on
                                	// the same status check used for its description.
                                	_conditions[i].Text = port.Phy.IsCableStatusOk(i) ? "Ok" : Properties.Resources.strError;
                        	}

                        	for (int i = 0; i < this._descriptions.Length; i++)
                        	{
                                	StringBuilder sb = new StringBuilder();

                                	// An Ok pair reports its measured length; an intra-pair or
                                	// inter-pair short reports where the short is; any other
                                	// status is shown as open circuit.
                                	if (port.Phy.IsCableStatusOk(i))
                                	{
                                        	sb.AppendFormat("Length measured = {0}m", port.Phy.CableLength[i]);
						if (port.Phy.SupportsSNR)
						{
							// The sign placeholder comes before the value: 3.5 gives "+3.5dB", 0
							// gives "0dB" and -2 gives "-2dB", since only positive values get "+".
							sb.AppendFormat(", SNR margin = {1}{0}dB", port.Phy.Snr[i], (port.Phy.Snr[i] > 0.0) ? "+" : "");
						}
                                	}
                                	else
                                	if (port.Phy.CableStatus[i] == PhyWrapper.CableStatusEnum.Intrapairshort || port.Phy.CableStatus[i] == PhyWrapper.CableStatusEnum.Interpairshort)
                                	{
                                        	sb.AppendFormat("Pair short at {0}m", port.Phy.CableLength[i]);
                                	}
                                	else
                                	{
                                        	sb.AppendFormat("Pair is open circuit");
                                	}

                                	_descriptions[i].Text = sb.ToString();
                        	}
			}
                }

                /// <summary>
                /// Close and online follow enable; offline stays off whenever _noOffline is set.
                /// </summary>
                private void EnableButtons(bool enable)
                {
			// always enable unless we have chosen offline tests and they 
			// are explicitly disabled
                        this.close.Enabled = this.onlineTest.Enabled = enable;
			this.offlineTest.Enabled = _noOffline ? false : enable;
                }

                /// <summary>
                /// DoEvents lets the cursor and button changes paint before a blocking PHY call or
                /// a worker start.
                /// </summary>
                private void GoBusy(bool busy)
                {
                        this.UseWaitCursor = busy;
                        this.EnableButtons(!busy);
                        Application.DoEvents();
                }

                /// <summary>
                /// Runs synchronously on the UI thread. If the port is gone or the test does not
                /// return Ok, the display is left as it was and only the buttons are restored.
                /// </summary>
                private void onlineTest_Click(object sender, EventArgs e)
                {
                        this.GoBusy(true);

                        Port port = _target.FindPortById(_portId);
                        if (port != null)
                        {
                                PhyWrapper.CableDiagsCompletionCode rc = port.PhyOnlineCableDiagnosticsImmediate();
                                if (rc == PhyWrapper.CableDiagsCompletionCode.Ok)
                                {
                                        Application.DoEvents();
                                        // Reloads the PHY data so the following display shows the
                                        // new cable results.
                                        this.RefreshAndBlock(port, REFRESH_TIMEOUT);
                                        this.RefreshDisplay(port, true);
                                }
                        }


                        this.GoBusy(false);
                }


                private delegate void RunWorkerCompletedhandler(object sender, RunWorkerCompletedEventArgs e);

                /// <summary>
                /// On a missing port, buttons and cursor are restored here. Otherwise the port goes
                /// to a worker, and only the completion handler restores them.
                /// </summary>
                private void offlineTest_Click(object sender, EventArgs e)
                {
                        this.GoBusy(true);

                        Port port = _target.FindPortById(_portId);
                        if (port == null)
                        {
                                this.EnableButtons(true);
                                this.UseWaitCursor = false;
                                return;
                        }

                        BackgroundWorker doWorker = new BackgroundWorker();
                        doWorker.DoWork += new DoWorkEventHandler(offlineWorker_DoWork);
                        doWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(offlineWorker_RunWorkerCompleted);
                        
                        doWorker.RunWorkerAsync(port);
                        return;
                        
                }

                /// <summary>
                /// Re-enters itself on the UI thread if called from another thread. A worker
                /// exception maps to WmiError. Ok looks the port up again and shows the cable
                /// results; any other code disables offline tests and adds a note to the prompt.
                /// </summary>
                private void offlineWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
                {
                        if (this.InvokeRequired)
                        {
                                this.Invoke(new RunWorkerCompletedhandler(this.offlineWorker_RunWorkerCompleted), new object[] { sender, e });
                                return;
                        }

                        PhyWrapper.CableDiagsCompletionCode rc = (e.Error == null) ? (PhyWrapper.CableDiagsCompletionCode)e.Result : PhyWrapper.CableDiagsCompletionCode.WmiError;
                        if (rc == PhyWrapper.CableDiagsCompletionCode.Ok)
                        {
                                // refresh display
                                Port port = _target.FindPortById(_portId);
                                if (port != null)
                                {
                                        this.RefreshDisplay(port, true);
                                }
                        }
                        else
                        {
                                _noOffline = true;
                                pressAButton.Text += "\r\nNote: offline tests are not available for this adapter.";
                        }

                        this.GoBusy(false);
                }

                /// <summary>
                /// Runs on a pool thread: quiesce, run the offline test, then wake and refresh. A
                /// failed quiesce or wake gives CannotComplete even if the test itself returned Ok,
                /// and any result other than Ok sets _noOffline here as well.
                /// </summary>
                private void offlineWorker_DoWork(object sender, DoWorkEventArgs e)
                {
                        // this will run on thread in BW thread pool
                        Port port = e.Argument as Port;
                        bool success = QuiescePort(port, true);
                        if (success)
                        {
                                e.Result = port.PhyOfflineCableDiagnosticsImmediate();
                                if (!this.WaitForAwakeAndRefresh(port))
                                {
                                        e.Result = PhyWrapper.CableDiagsCompletionCode.CannotComplete;
                                }
                        }
                        else
                        {
				// something is preventing the quiescence of this adapter 
				// card, probably an iSCSI offload
                                e.Result = PhyWrapper.CableDiagsCompletionCode.CannotComplete;
                        }

			if ((PhyWrapper.CableDiagsCompletionCode)e.Result != PhyWrapper.CableDiagsCompletionCode.Ok)
			{
				_noOffline = true;
			}
                }


                /// <summary>
                /// Set by the RefreshedEvent handler and polled by RefreshAndWait across threads.
                /// </summary>
                private bool _refreshSignalled = false;

                /// <summary>
                /// Subscribes before RefreshNow so a refresh event raised during the call is
                /// caught, then polls every 250 ms until signalled or until REFRESH_TIMEOUT passes.
                /// A timeout returns quietly. Unsubscribing with a new delegate works because
                /// delegates compare equal by target and method.
                /// </summary>
                private void RefreshAndWait(Port port)
                {
                        // fire off a refresh - need to do this as the MCDI
                        // request has probably made the grid stale. The filter
                        // won't otherwise complete until the data is fresh.
                        _target.RefreshedEvent += new EfxTarget.EfxTargetEventHandler(_target_RefreshedEvent);
                        _refreshSignalled = false;
                        port.RefreshNow();
                        DateTime refreshDeadline = DateTime.Now.AddMilliseconds(REFRESH_TIMEOUT);
                        while (!_refreshSignalled && DateTime.Now < refreshDeadline)
                        {
                                System.Threading.Thread.Sleep(250);
                        }
                        _target.RefreshedEvent -= new EfxTarget.EfxTargetEventHandler(_target_RefreshedEvent);
                }

                /// <summary>
                /// Reloads the port's PHY data through RefreshPhy.
                /// </summary>
                private void RefreshAndBlock(Port port, long timeoutMs)
                {
			port.RefreshPhy();
                }

                private void _target_RefreshedEvent(EfxTarget sender)
                {
                        _refreshSignalled = true;
                }

                /// <summary>
                /// Returns true if, after a refresh, the port is not quiescent. Otherwise it
                /// awakens the port and refreshes until it leaves quiescence or the 10 second
                /// deadline passes; each refresh may itself wait up to 7 s, so the total can go
                /// past 10 s. A failed awaken request or a port still quiescent returns false.
                /// </summary>
                private bool WaitForAwakeAndRefresh(Port port)
                {
                        // power down may not have registered yet, we do
                        // a refresh to ensure
                        this.RefreshAndWait(port);
                        if (!port.Quiescent)
                        {
				// wasn't put to sleep properly for some reason
				return true;
                        }

                        
                        bool success = this.QuiescePort(port, false);
                        if (!success)
                        {
                                return false;
                        }

                        // The do-while does at least one refresh even if the deadline has already
                        // passed.
                        DateTime deadline = DateTime.Now.Add(new TimeSpan(0, 0, AwakenTimeoutSecs));
                        do
                        {
                                this.RefreshAndWait(port);
                        } while ((DateTime.Now < deadline) && port.Quiescent);

                        if (port.Quiescent)
                        {
                                // awaken timed out
                                return false;
                        }

                        // do one more refresh - makes the filters stale otherwise
                        this.RefreshAndWait(port);
                        return true;
                }

		/// <summary>
		/// The Help button and the form's help request open the same topic; the request handler
		/// also sets Handled so default help processing stops.
		/// </summary>
		private void helpButton_Click(object sender, EventArgs e)
		{
			_owner.ShowHelpTopic("10000060");
		}

		private void CableDiagnostics_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			_owner.ShowHelpTopic("10000060");
			hlpevent.Handled = true;
		}

		/// <summary>
		/// A double-click on the logo opens the support site, as its tooltip says.
		/// </summary>
		private void pictureBox1_DoubleClick(object sender, EventArgs e)
		{
			Utilities.BrowseToSupportSite();
		}
        }
}
