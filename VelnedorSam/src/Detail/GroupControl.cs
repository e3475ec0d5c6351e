using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Velnedor.WMI;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam.Detail
{
	/// <summary>
	/// Display or set attributes of a group (team)
	/// </summary>
	internal partial class GroupControl : UserControl,IReport,IHelpTopic
	{
		/// <summary>
		/// Values that may be altered by user
		/// </summary>
		[Flags]
		enum AlteredValues : uint
		{
			None=0x00,
			Name=0x01,
			Memo=0x02,
			Jumbo=0x04
		}

		private const string mask = @"(){}_-#";
		AlteredValues _diff;

		PortGroup _pg;

		string _name;
		string _memo;
		uint _jumbo;
		bool _vlansDiffer;
		bool _displayRefreshed;
		bool _waitForJumboRefresh;
		int _applyCount;
		ProgressDlg progressDlg;
		List<Vlan> _needJumboChange;
		string errStr;

		/// <summary>
		/// Constructor when we don't know our object yet
		/// </summary>
		internal GroupControl()
		{
			Init(null);
		}
		/// <summary>
		/// Constructor for a known object
		/// </summary>
		/// <param name="pg"></param>
		internal GroupControl(PortGroup pg)
		{
			Init(pg);
		}

		private void Init(PortGroup pg)
		{
			if (pg == null)
				throw new ArgumentNullException("pg");
			_pg = pg;
			
			InitializeComponent();

			// Fix combo box
			customLengths.Items.AddRange(new object[] {
			new JumboInfo(Properties.Resources.strJumbo9216,9216),
			new JumboInfo(Properties.Resources.strJumbo9018,9018),
			new JumboInfo(Properties.Resources.strJumbo8192,8192),
			new JumboInfo(Properties.Resources.strCustomDotDotDot,-1)
			});

			TabPage newPage = new TabPage(Properties.Resources.strTabPortControl);
			this.Dock = DockStyle.Fill;
			jumboGroup.Enabled = false;
			newPage.Controls.Add(this);
			MakeErrStr();
		}

		/// <summary>
		/// Provide access to the tab page that holds this control
		/// </summary>
		internal TabPage Page
		{
			// Init places the control in a TabPage, so the cast holds until it is moved elsewhere.
			get { return (TabPage)this.Parent; }
		}

		/// <summary>
		/// Update the emphasized controls
		/// </summary>
		private void SetJumboControls()
		{
			// Zero means no VLAN length is known yet; nothing can be edited.
			if (_jumbo == 0)
			{
				jumboGroup.Enabled = false;
				return;
			}

			jumboGroup.Enabled = true;
			frameLength.Value = _jumbo;

			if (_vlansDiffer)
			{
				frameNote.Text = "";
			}
			else
			{
				frameNote.Text = string.Empty;
			}

			// 1518 or less counts as a standard frame and is shown as Default.
			if (_jumbo <= 1518)
			{
				defFrame.Checked = true;
				customFrame.Checked = false;
				customLengths.Enabled = false;
				customLengths.SelectedIndex = 0;
				frameLength.Enabled = false;
				frameLength.Value = _jumbo;
			}
			else
			{
				defFrame.Checked = false;
				customFrame.Checked = true;
				customLengths.Enabled = true;

				JumboInfo ji;
				// search custom lengths for a match
				for (int i = 0; i < customLengths.Items.Count - 1; i++)
				{
					ji = (JumboInfo)customLengths.Items[i];
					if (ji.FrameLength == _jumbo)
					{
						customLengths.SelectedIndex = i;
						frameLength.Enabled = false;
						return;
					}
				}
				// Nothing matched, load up the nondescript section and fill in the length field
				customLengths.SelectedIndex = customLengths.Items.Count - 1;
				ji = (JumboInfo)customLengths.Items[customLengths.Items.Count - 1];
				frameLength.Enabled = true;
				frameLength.Value = _jumbo;
			}
		}

		private void RestorePage()
		{
			SetButtons();
			jumboGroup.Enabled = _jumbo != 0;
			teamGroup.Enabled = true;
			EndProgress();
			UseWaitCursor = false;
		}

		// We are specifically doing this when user picks the page, not at construction time,
		// allowing construction to complete.
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (Visible)
				UpdateDisplay(true);
		}

		/// <summary>
		/// returns true if we switched to using the the jumbo w8 results, or are still waiting
		/// </summary>
		/// <see cref="_waitForJumboRefresh"/>
		private bool WaitForVlans()
		{
			// Only set while an apply is waiting for VLANs to restart; otherwise a normal refresh
			// goes ahead.
			if (!_waitForJumboRefresh)
				return false;

			for (int n = 0; n < _needJumboChange.Count; n++)
			{
				Vlan v = _needJumboChange[n];
				if (v.BackingState != EFX_NetworkAdapter.StateEnum._Initializing &&
					v.BackingState != EFX_NetworkAdapter.StateEnum._Restarting)
				{
					// Step back after removing so the element that slid into slot n is not
					// skipped.
					_needJumboChange.RemoveAt(n);
					n--;
					ProgressStep("\"" + v.Name + "\" is ready");
					continue;
				}
			}
			if (_needJumboChange.Count != 0)
				return true;

			// we can finish up since everything is updated
			_needJumboChange = null;
			_waitForJumboRefresh = false;
			RestorePage();

			return true;
		}

		/// <summary>
		/// Update our controls from our object
		/// </summary>
		/// <param name="force">True when called via Refresh</param>
		internal void UpdateDisplay(bool force)
		{
			// If we need the VLANs to finish updating, do this first
			if (WaitForVlans())
				return;

			// A non-forced refresh reloads only until the frame group has been enabled once (see
			// _displayRefreshed).
			if (!Visible || !force && _displayRefreshed)
				return;
			_name = _pg.Name;
			_memo = _pg.Memo;

			if (_pg.VLANCount > 0)
			{
				// Shows the largest length among the VLANs: 1518 and 9018 show 9018. With no VLANs
				// _jumbo keeps its old value, which starts at 0.
				_jumbo = 0;
				_vlansDiffer = false;
				foreach (Vlan v in _pg.VLANs)
				{
					_vlansDiffer = _jumbo != 0 && _jumbo != v.JumboPacket;
					_jumbo = Math.Max(_jumbo, v.JumboPacket);
				}
			}
			SetJumboControls();
			txtName.Text = _name;
			txtMemo.Text = _memo;
			SetUseCount();
			_diff = AlteredValues.None;
			SetButtons();
			// Stays false while no VLAN has reported a length, so later non-forced refreshes try
			// again.
			_displayRefreshed = jumboGroup.Enabled;
		}

		/// <summary>
		/// Enable or disable the apply and undo buttons
		/// </summary>
		private void SetButtons()
		{
			undo.Enabled = Apply.Enabled = _diff != AlteredValues.None;
		}

		#region IReport Members

		public void BuildReport(ReportBuilder rb)
		{
			rb.H2("Group Name/Comment");
			rb.TupleLine("Name", txtName.Text);
			rb.TupleLine("Comment", txtMemo.Text);
		}
		/// <summary>
		/// Report in specified format
		/// </summary>
		/// <param name="fmt"></param>
		/// <returns></returns>
		public string Report(ReportBuilder.ReportFormat fmt)
		{
			ReportBuilder rb = new ReportBuilder("Team Memorandum", fmt);
			rb.BeginReport();
			BuildReport(rb);
			return rb.EndReport();
		}
		#endregion

		#region Deal with altered state
		/// <summary>
		/// Toggle altered state indicator
		/// </summary>
		/// <param name="bit">Altered state mask bit to be modified</param>
		/// <param name="set">New state of bit</param>
		private void SetDiff(AlteredValues bit, bool set)
		{
			_diff = (_diff & ~bit) | (set ? bit : 0);
		}
		/// <summary>
		/// Clear Dirty flag on supplied mask
		/// </summary>
		/// <param name="bit">Altered state mask bit to be modified</param>
		private void ClearDiff(AlteredValues bit)
		{
			_diff &= ~bit;
		}
		/// <summary>
		/// Return true if bit is set
		/// </summary>
		/// <param name="mask">Variable containing Dirty flags</param>
		/// <param name="bit">Altered state mask bit</param>
		/// <returns></returns>
		private static bool IsSet(AlteredValues mask, AlteredValues bit)
		{
			// True only when every bit in bit is set; with a single flag this is a plain test.
			return (mask & bit) == bit;
		}
		#endregion
		#region Progress Dialog Utilities
		/// <summary>
		/// Start the progress indicator
		/// </summary>
		private void StartProgress()
		{
			progressDlg = new ProgressDlg();
			// Upper bound for the progress bar: two steps per VLAN whose length must change, one
			// for the closing step, plus one per pending change. Example: 3 VLANs and Name+Jumbo
			// pending gives 3*2+1+2 = 9.
			int ii = _applyCount * 2 + 1; // This is the upper limit we will reach
			// sum number of mask bits set
			for (uint jj = 0x80000000; jj != 0; jj >>= 1)
			{
				if ((_diff & ((AlteredValues)jj)) != 0)
					ii++;
			}
			progressDlg.SetProgress(ii);
			progressDlg.AppendLine("Configuring ...");
			progressDlg.Width = progressDlg.Width + 80;
			progressDlg.Show(this);
		}

		/// <summary>
		/// Close progress indicator
		/// </summary>
		private void EndProgress()
		{
			// Returns quietly with no dialog, so RestorePage can run when no progress was started.
			if (progressDlg == null)
				return;
			progressDlg.Close();
			progressDlg.Dispose();
			progressDlg = null;
		}
		/// <summary>
		/// Take a step
		/// </summary>
		/// <param name="msg"></param>
		private void ProgressStep(string msg)
		{
			// Needs the dialog from StartProgress; only call during an apply.
			progressDlg.Step();
			progressDlg.AppendLine(msg);
		}
		#endregion
		#region Apply Button

		/// <summary>
		/// Because we are changing things async, we have to use this as a trampoline
		/// to finish things up
		/// </summary>
		/// <param name="cc">Return Code</param>
		private void ApplyCompletionHandler(uint cc,object userData)
		{
			if (InvokeRequired)
			{
				// Async completions may arrive off the UI thread; everything below touches
				// controls, so re-enter on the control's thread.
				ObjectBase.DataAction.MethodCompleteNotification completionHandler = ApplyCompletionHandler;
				Invoke(completionHandler,new object[2]{cc,userData});
				return;
			}

			// On failure the unfinished bits stay in _diff, so RestorePage re-enables Apply and
			// Undo for a retry.
			if (EFX.IsError(cc))
			{
				_waitForJumboRefresh = false;
				RestorePage();
				return;
			}

			// userData names the step that just finished, or None for the first call from
			// Apply_Click. Steps run one at a time: memo, then name, then the VLAN lengths.
			AlteredValues av = (AlteredValues)userData;

			if (IsSet(av, AlteredValues.Memo))
			{
				_pg.Log(EventLog.LogLevel.Status, "Team \"{0}\": memo changed", _pg.Name);
				_memo = _pg.Memo = txtMemo.Text.Trim();
				// Clear the finished bit before the checks below, or the same change would be sent
				// again.
				ClearDiff(av);
			}

			if (IsSet(av, AlteredValues.Name))
			{
				_pg.Log(EventLog.LogLevel.Status, "Team \"{0}\": name changed to \"{1}\"", _name, txtName.Text);
				_name = txtName.Text.Trim();
				ClearDiff(av);
			}

			if (IsSet(_diff, AlteredValues.Memo))
			{
				_pg.SetMemo(ObjectType.FT_Team, txtMemo.Text.Trim(),ApplyCompletionHandler,AlteredValues.Memo);
				ProgressStep("Set memo");
				return;
			}
			if (IsSet(_diff, AlteredValues.Name))
			{
				_pg.SetName(ObjectType.FT_Team, txtName.Text.Trim(),ApplyCompletionHandler,AlteredValues.Name);
				ProgressStep("Set name to \"" + txtName.Text.Trim() + "\"");
				return;
			}
			// One VLAN finished. Only the last of the _applyCount completions commits the new
			// length and clears the bit; the page stays locked until WaitForVlans sees every VLAN
			// settle.
			if (av == AlteredValues.Jumbo)
			{
				if (--_applyCount == 0)
				{
					_jumbo = (uint)frameLength.Value;
					ClearDiff(av);
				}
				return;
			}
			if (IsSet(_diff, AlteredValues.Jumbo))
			{
				ObjectBase.DataAction.MethodCompleteNotification waitHandler = ApplyCompletionHandler;
				foreach (Vlan v in _needJumboChange)
				{
					// VLANs already at the target length get no call, matching the count taken in
					// Apply_Click.
					if (v.JumboPacket != (uint)frameLength.Value)
					{
						v.SetJumboPacket((uint)frameLength.Value,waitHandler,AlteredValues.Jumbo,true);
						ProgressStep(string.Format("Setting VLAN \"{0}\" frame length to {1}", v.Name, frameLength.Value));
					}
				}
				ProgressStep("Waiting for the VLANs to restart ...");
				// From here UpdateDisplay polls WaitForVlans instead of reloading values.
				_waitForJumboRefresh = true;
				return;
				// We will re-enter here when all Connections are updated
			}
			RestorePage();
		}

		/// <summary>
		/// The apply button has been clicked; change the VLAN as needed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Apply_Click(object sender, EventArgs e)
		{
			Apply.Enabled = false;
			undo.Enabled = false;
			teamGroup.Enabled = false;
			jumboGroup.Enabled = false;
			UseWaitCursor = true;
			// Assume we may have to wait a while
			_needJumboChange = new List<Vlan>();
			foreach (Vlan v in _pg.VLANs)
			{
				if (v.JumboPacket != (uint)frameLength.Value)
					_needJumboChange.Add(v);
			}
			_applyCount = _needJumboChange.Count;
			_waitForJumboRefresh = false;
			StartProgress();
			// None matches no finished step, so this call only starts the first pending change.
			ApplyCompletionHandler(0u,AlteredValues.None);
		}
		#endregion
		#region Undo Button
		/// <summary>
		/// The Cancel button was clicked; restore the input controls.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Cancel_Click(object sender, EventArgs e)
		{
			txtName.Text = _name;
			txtMemo.Text = _memo;
			SetJumboControls();
			jumboGroup.Enabled = _jumbo != 0;
			_diff = AlteredValues.None;
			SetButtons();

		}
		#endregion

		#region Data Entry Verification
		/// <summary>
		/// Create the "not allowed chars" string for errors
		/// </summary>
		private void MakeErrStr()
		{
			StringBuilder b = new StringBuilder(
				"The name must containg at least one printing character and may \r\nonly contain letters, numbers, space or one of the following: ");
			// Whitespace in mask is accepted but not listed in the message.
			foreach (char c in mask)
			{
				if (!Char.IsWhiteSpace(c))
					b.AppendFormat("'{0}' ", c);
			}
			errStr = b.ToString();
		}

		/// <summary>
		/// Test the name to see if it has any letters or digits
		/// </summary>
		/// <returns></returns>
		private bool IsNameValid()
		{
			nameError.SetError(txtName, string.Empty);
			foreach (char c in txtName.Text)
			{
                // Allowed are letters, digits, whitespace and the characters in mask; anything
                // else fails at once.
                if (!Char.IsLetterOrDigit(c) && !Char.IsWhiteSpace(c) && !mask.Contains(c.ToString()))
				{
					nameError.SetError(txtName, errStr);
					return false;
				}
			}
			// An empty char array makes TrimStart remove whitespace, so a name of only spaces is
			// rejected.
			bool ret = txtName.Text.TrimStart(new char[0]).Length != 0;
			if (!ret)
				nameError.SetError(txtName, errStr);
			return ret;
		}

		/// <summary>
		/// True if the name has been changed and is not empty
		/// </summary>
		/// <returns></returns>
		private bool IsNameValidChange()
		{
			return IsNameValid() && txtName.Text.Trim().CompareTo(_name) != 0;
		}
		#endregion
		#region Input Controls
		private void txtName_TextChanged(object sender, EventArgs e)
		{
			SetDiff(AlteredValues.Name, IsNameValidChange());
			SetButtons();
		}
		/// <summary>
		/// Update the memo-length counter
		/// </summary>
		private void SetUseCount()
		{
			charsFree.Text = string.Format("{0} {1}/{2}",
				Properties.Resources.strUsed, txtMemo.TextLength, txtMemo.MaxLength);
		}
		/// <summary>
		/// update controls
		/// </summary>
		private void txtMemo_TextChanged(object sender, EventArgs e)
		{
			SetUseCount();
			SetDiff(AlteredValues.Memo, txtMemo.Text.CompareTo(_memo) != 0);
			SetButtons();
		}
		/// <summary>
		/// Default value selected, update controls
		/// </summary>
		private void defFrame_CheckedChanged(object sender, EventArgs e)
		{
			if (!defFrame.Checked)
				return;

			// 1514 is the untagged frame; a VLAN using priority or VLAN tagging needs the 4-byte
			// 802.1Q tag, giving 1518.
			uint jmbo = Const.EthernetFrame;
			customLengths.Enabled = false;
			frameLength.Enabled = false;

			foreach (Vlan v in _pg.VLANs)
			{
				if (v.Priority || v.VLANEnabled)
				{
					jmbo = Const.EthernetVlanFrame;
					break;
				}
			}

			// Must stay within the designer range 1514..9216 or NumericUpDown throws. Setting
			// Value also raises frameLength_ValueChanged.
			frameLength.Value = jmbo;

			SetDiff(AlteredValues.Jumbo, frameLength.Value != _jumbo);
			SetButtons();
		}

		/// <summary>
		/// Custom value selected, update controls
		/// </summary>
		private void customFrame_CheckedChanged(object sender, EventArgs e)
		{
			if (!customFrame.Checked)
				return;

			customLengths.Enabled = true;
			customLengths.Focus();
			// Only the last entry, the custom one, allows typing a length.
			frameLength.Enabled = customLengths.SelectedIndex == customLengths.Items.Count-1;
			if (customLengths.SelectedIndex >= 0)
			{
				JumboInfo item = (JumboInfo)customLengths.Items[customLengths.SelectedIndex];
				frameLength.Value = item.FrameLength;
			}

		}
		/// <summary>
		/// Set appropriate value into the frame length a user may want to edit
		/// </summary>
		private void customLengths_SelectedValueChanged(object sender, EventArgs e)
		{
			if (customLengths.SelectedIndex < 0)
				return;

			JumboInfo ji = (JumboInfo)customLengths.Items[customLengths.SelectedIndex];
			// The value is left as it is for editing; frameLength_ValueChanged marks the change.
			if (ji.IsCustom)
			{
				frameLength.Enabled = true;
				frameLength.Focus();
				return;
			}
			frameLength.Value = ji.FrameLength;
			frameLength.Enabled = false;
			SetDiff(AlteredValues.Jumbo, frameLength.Value != _jumbo);
			SetButtons();
		}

		/// <summary>
		/// A new value has been manually entered, change state if needed
		/// </summary>
		private void frameLength_ValueChanged(object sender, EventArgs e)
		{
			SetDiff(AlteredValues.Jumbo, frameLength.Value != _jumbo);
			SetButtons();
		}
		#endregion

		#region IHelpTopic Members

		public string HelpTopic
		{
			get { return "GroupControl"; }
		}

		#endregion
	}
}
