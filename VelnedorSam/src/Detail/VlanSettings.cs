/*
 * Shows and edits the comment memo of a Vlan in a control placed on its own tab page, and writes
 * that memo into reports. UpdateDisplay takes a snapshot of the VLAN's memo, tag and priority,
 * resets the editor, then enables or disables it according to the VLAN's backing state. Edits are
 * tracked as bits in _diff, and those bits drive the Apply and Undo buttons. Apply disables the
 * controls and starts a chain through ApplyCompletionHandler that issues one asynchronous VLAN
 * call per pending change, re-enabling the display when nothing is left or a call fails. Events
 * from other threads are first marshalled to the UI thread.
 */
using System;
using System.Windows;
using System.Windows.Forms;

using Microsoft.ManagementConsole;

using Velnedor.WMI.EFX;

using Velnedor.Sam.Properties;

namespace Velnedor.Sam.Detail
{
	/// <summary>
	/// Describes the VlanSettings form.
	/// </summary>
	internal partial class VlanSettings : UserControl, IReport, IHelpTopic
	{
		#region Fields

		/// <summary>
		/// Indicates where there are differences between current and defaulted
		/// settings.
		/// </summary>
		[Flags]
		enum AlteredFeatures : uint
		{
			None = 0,
			Memo = 0x00000001,
			Priority = 0x00000002,
			Tag = 0x00000004,
			/// <summary>
			/// Apply sits at bit 26, apart from the per-feature bits, so TwiddleDiffFeatureBit can
			/// mask it out.
			/// </summary>
			Apply = (1 << 26)
		}

		/// <summary>
		/// Bitmask of features that differ from the snapshot taken in UpdateDisplay; any nonzero
		/// value enables Apply and Undo.
		/// </summary>
		private AlteredFeatures _diff;

		/// <summary>
		/// The VLAN for which we are reporting.
		/// </summary>
		private Vlan _vl;

		/// <summary>
		/// Set once the snapshot has been taken, so later non-forced UpdateDisplay calls return
		/// early.
		/// </summary>
		private bool _displayUpdated;

		private UInt16 _vlanTag;

		private bool _priority;

		/// <summary>
		/// Memo last read from or written to the VLAN; the Memo bit is set whenever txtMemo differs
		/// from it.
		/// </summary>
		private string _memo;

		#endregion

		#region Initialisation

		internal VlanSettings()
		{
			Init(null, Resources.strTabPortControl);
		}

		internal VlanSettings(Vlan vl)
		{
			Init(vl, Resources.strTabPortControl);
		}

		internal VlanSettings(Vlan vl, string pageTitle)
		{
			Init(vl, pageTitle);
		}

		/// <summary>
		/// Checks both arguments before building controls, subscribes to backing-state changes, and
		/// docks the control to fill a new tab page with the given title, which Page later returns
		/// as Parent.
		/// </summary>
		private void Init(Vlan vl, string title)
		{
			if (vl == null)
			{
				throw new System.ArgumentNullException("vl");
			}

			if (title == null)
			{
				throw new System.ArgumentNullException("title");
			}

			_vl = vl;

			this.InitializeComponent();

			_vl.BackingStateChanged += _vl_BackingStateChanged;

			TabPage page = new TabPage(title);

			Dock = DockStyle.Fill;

			page.Controls.Add(this);
		}

		#endregion

		#region IReport Members

		/// <summary>
		/// Writes the text currently in the editor, including unapplied edits, under a "Comment"
		/// heading.
		/// </summary>
		public void BuildReport(ReportBuilder rb)
		{
			rb.H2("Comment");
			rb.Paragraph(txtMemo.Text);
		}

		/// <summary>
		/// Generate a report detailing the current settings.
		/// </summary>
		/// <param name="fmt">The format in which the report will be
		/// rendered.</param>
		/// <returns>The rendered report.</returns>
		public string Report(ReportBuilder.ReportFormat fmt)
		{
			ReportBuilder rb = new ReportBuilder("VLAN Settings", fmt);

			rb.BeginReport();
			BuildReport(rb);
			return rb.EndReport();
		}

		#endregion

		#region Display update management

		internal System.Windows.Forms.TabPage Page
		{
			get { return (System.Windows.Forms.TabPage)this.Parent; }
		}


		/// <summary>
		/// Each time the control becomes visible it forces a refresh, so the editor reloads from
		/// the VLAN.
		/// </summary>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged(e);

			if (this.Visible)
			{
				UpdateDisplay(true);
			}
		}


		/// <summary>
		/// Returns early while hidden, while the adapter is unavailable, or when already loaded and
		/// force is false.
		/// </summary>
		internal void UpdateDisplay(bool force)
		{
			if (!this.Visible || !_vl.IsEfxNetAdapterAvailable
				|| (_displayUpdated && !force))
			{
				return;
			}

			_displayUpdated = true;

			_memo = _vl.Memo;
			_vlanTag = _vl.VLANTag;
			_priority = _vl.Priority;

			// SetDefaults must run after the snapshot because it copies _memo into the text box.
			SetDefaults();
			// Reuses the state handler to enable or disable controls for the current backing
			// state; the handler reads _vl.BackingState itself, so the argument only fills the
			// signature.
			_vl_BackingStateChanged(_vl, _vl.BackingState);
		}

		private delegate void
		BackingStateChangedHandler(Vlan sender,
								   EFX_NetworkAdapter.StateEnum oldState);

		private void _vl_BackingStateChanged(Vlan sender,
											 EFX_NetworkAdapter.StateEnum oldState)
		{
			// BeginInvoke queues the call on the UI thread without blocking the thread that raised
			// the event.
			if (InvokeRequired)
			{
				BeginInvoke(
					new BackingStateChangedHandler(_vl_BackingStateChanged), sender,
						 oldState);
				return;
			}

			// A dormant or deleting VLAN leaves the editor disabled; any other state re-enables
			// it.
			if (_vl.BackingState == Velnedor.WMI.EFX.EFX_NetworkAdapter.StateEnum._Dormant
				|| _vl.BackingState == Velnedor.WMI.EFX.EFX_NetworkAdapter.StateEnum._Deleting)
			{
				QuiesceDisplay(false);
			}
			else
			{
				AwakenDisplay();
			}
		}


		/// <summary>
		/// Set the current configuration to defaults.
		/// </summary>
		private void SetDefaults()
		{
			_diff = AlteredFeatures.None;
			// Assigning the text raises TextChanged, which recomputes the Memo bit against _memo
			// and refreshes the buttons.
			txtMemo.Text = _memo;
		}


		/// <summary>
		/// Specify a bitmask of changes that have been made since the state
		/// was initialised.
		/// </summary>
		/// <param name="bit">The bit to twiddle.</param>
		/// <param name="set">If true, the bit is set; otherwise it is
		/// cleared.</param>
		private void TwiddleDiffAlteredFeatures(AlteredFeatures bit, bool set)
		{
			// Clears the bit, then ORs it back when set is true; e.g. _diff = Memo, bit = Memo,
			// set = false gives None.
			_diff = (_diff & ~bit) | (set ? bit : 0);
		}


		private void TwiddleDiffFeatureBit(AlteredFeatures bit, bool set)
		{
			// Apply is removed from the mask, so this method never changes that bit; e.g. bit =
			// Memo|Apply only changes Memo.
			bit &= ~AlteredFeatures.Apply;

			_diff = (_diff & ~bit) | (set ? bit : 0);
		}

		#endregion

		#region Display management

		private void HandleButtons()
		{
			Apply.Enabled = Undo.Enabled = (_diff != AlteredFeatures.None);
		}


		/// <summary>
		/// Disables only the memo group and buttons; when waitCursor is false the cursor is left
		/// unchanged.
		/// </summary>
		private void QuiesceDisplay(bool waitCursor)
		{
			if (memoGroup.Enabled)
			{
				memoGroup.Enabled = false;
				Apply.Enabled = Undo.Enabled = false;
			}

			if (waitCursor)
			{
				Cursor = Cursors.WaitCursor;
			}
		}


		private void AwakenDisplay()
		{
			if (!memoGroup.Enabled)
			{
				memoGroup.Enabled = true;
			}

			// Buttons come back only if _diff still holds changes, so after a failed call Apply
			// and Undo stay available.
			HandleButtons();

			Cursor = Cursors.Default;
		}

		#endregion

		#region GUI control event callbacks

		private void txtMemo_TextChanged(object sender, EventArgs e)
		{
			// Shows used/limit, e.g. "12/250" against the 250-character MaxLength.
			space.Text = string.Format("{0}/{1}", txtMemo.TextLength,
									   txtMemo.MaxLength);

			TwiddleDiffAlteredFeatures(AlteredFeatures.Memo,
									   (_memo.CompareTo(txtMemo.Text) != 0));

			HandleButtons();
		}

		#endregion

		#region EFX method completion notification

		/// <summary>
		/// Each call passes the change it made as userData; success clears that change and falls
		/// into the None case, which starts the next pending call or wakes the display.
		/// </summary>
		private void ApplyCompletionHandler(UInt32 cc, object userData)
		{
			if (InvokeRequired)
			{
				ObjectBase.DataAction.MethodCompleteNotification d
					= new ObjectBase.DataAction.MethodCompleteNotification(ApplyCompletionHandler);
				object[] args = new object[2] { cc, userData };
				// Invoke blocks the caller until the UI thread has run the handler.
				Invoke(d, args);
				return;
			}

			// On failure the pending bits are kept and the controls return, so the user can retry
			// or undo.
			if (EFX.IsError(cc))
			{
				AwakenDisplay();
			}
			else
			{
				AlteredFeatures change = (AlteredFeatures)userData;

				switch (change)
				{
					case AlteredFeatures.Memo:
						TwiddleDiffFeatureBit(AlteredFeatures.Memo, false);
						// The written text becomes the new baseline for later comparisons.
						_memo = txtMemo.Text;
						goto case AlteredFeatures.None;

					case AlteredFeatures.Apply:
						TwiddleDiffAlteredFeatures(AlteredFeatures.Apply, false);
						goto case AlteredFeatures.None;

					default:
						throw new System.NotImplementedException(
							string.Format("Have we enabled the VLAN editor (got {0})", change));

					case AlteredFeatures.None:

						// _diff is tested for equality, so only exactly Memo or exactly Apply
						// starts a call; e.g. after Memo succeeds, _diff is None and the display
						// wakes.
						if (_diff == AlteredFeatures.Memo)
						{
							_vl.SetMemo(ObjectType.VLAN,
								txtMemo.Text,
								ApplyCompletionHandler,
								AlteredFeatures.Memo);
						}
						else if (_diff == AlteredFeatures.Apply)
						{
							_vl.Apply(ApplyCompletionHandler,
								AlteredFeatures.Apply);
						}
						else
						{
							AwakenDisplay();
						}

						break;
				}
			}
		}


		#endregion


		#region GUI control event callbacks, part 2

		private void Apply_Click(object sender, EventArgs e)
		{
			QuiesceDisplay(true);

			// Passing zero and None enters the chain at the dispatch step.
			ApplyCompletionHandler(0u, AlteredFeatures.None);
		}


		private void Undo_Click(object sender, System.EventArgs e)
		{
			// Restores the text to _memo and clears _diff, so HandleButtons then disables both
			// buttons.
			SetDefaults();
			HandleButtons();
		}

		#endregion


		#region IHelpTopic members

		/// <summary>
		/// Get the help topic for this instance.
		/// </summary>
		public string HelpTopic
		{
			get { return "VLANSettings"; }
		}

		#endregion
	}
}
