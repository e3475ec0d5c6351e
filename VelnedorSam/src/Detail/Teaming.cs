using System;
using System.Management;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using static Velnedor.Sam.ObjectBase;

namespace Velnedor.Sam.Detail
{
    /// <summary>
    /// A UserControl which can display information about a team
    /// and also provides a variety of (self) configuration
    /// operations.
    /// </summary>
    internal partial class Teaming : UserControl, Velnedor.Sam.IReport, Velnedor.Sam.IHelpTopic
    {
        #region Private fields

        private PortGroup _pg;
        private int _nextPortIdx;
        /// <summary>
        /// Set from test_Click until GetNextPort passes the last row.
        /// </summary>
        private bool _testing;

        /// <summary>
        /// Values are positions in stateImages (run, pause, query, linkdown, Blank, key, quiesced)
        /// and also index TooltipText and CurrentText. The order matters: SetCurrentAdapterText
        /// treats every value from Missing upward as needing attention.
        /// </summary>
        private enum ImageIndex : int
        {
            Active,
            Standby,
            Missing,
            LinkDown,
            Blank,
            Key,
            Quiesced
        };

        /// <summary>
        /// Must match the order in which the columns are added to portList: keyPort, activePort,
        /// rank, port.
        /// </summary>
        private enum CellIndex : int
        {
            Key,
            Active,
            Rank,
            Name
        };

        /// <summary>
        /// Used to re-post TestPort onto the control's thread.
        /// </summary>
        private delegate void TestPortCallback();

        // Keep these arrays in sync with the ImageIndex enum
        // These two arrays must be the same size!
        private readonly string[] TooltipText =
        {
            "This is the active adapter, it is fully operational.",
            "This is a standby adapter, it is fully operational and idle",
            "This adapter is missing from the system, possibly disabled or removed. Attention is required",
            "This adapter is showing link down - attention is required.",
            "This adapter is not the key for the team.",
            "This is the key adapter for this team. Do not remove it from the team while it is the key.",
            "The adapter is running diagnostic tests."
        };

        /// <summary>
        /// Indexed by ImageIndex, the same as TooltipText. Entries for Blank and Key are empty,
        /// because the key text is appended to the state text.
        /// </summary>
        private readonly string[] CurrentText =
        {
            "This adapter is fully functional.",
            "This adapter is fully functional.",
            "This adapter is missing, attention is required.",
            "This adapter's physical link is down, attention is required.",
            "",
            "",
            "This adapter is running diagnostics and therefore not functioning."
        };

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves _pg null and builds no controls.
        /// </summary>
        internal Teaming() : base() { } // For the designer

        internal Teaming(PortGroup pg)
        {
            Init(pg, "Teaming");
        }

        internal Teaming(PortGroup pg, string pageTitle)
        {
            Init(pg, pageTitle);
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Both arguments must be non-null. The control builds and fills its own TabPage, which
        /// callers reach through Page.
        /// </summary>
        private void Init(PortGroup pg, string title)
        {
            if (pg == null) throw new ArgumentNullException("pg");
            if (title == null) throw new ArgumentNullException("title");
            _pg = pg;
            this.InitializeComponent();
            TabPage page = new TabPage(title);
            Dock = DockStyle.Fill;
            page.Controls.Add(this);
        }

        /// <summary>
        /// Gets the <see cref="TabPage"/> that this <see cref="UserControl"/>
        /// is displayed on.
        /// </summary>
        internal TabPage Page
        {
            // The TabPage created in Init, or null for the designer constructor.
            get { return (TabPage)base.Parent; }
        }

        /// <summary>
        /// Insert a handler for the VisibleChanged event.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Paired with the early return in UpdateDisplay, hidden pages skip updates and catch
            // up when shown.
            if (Visible)
            {
                UpdateDisplay();
            }
        }

        /// <summary>
        /// Update the display when the port group changes.
        /// </summary>
        internal void UpdateDisplay()
        {
            int n;
            DataGridViewRow dgrv;
            PhysicalPort pp;

            // If not visible do nothing. The update will occur when it gets shown.
            if (!Visible)
            {
                return;
            }

            // Collect the ids currently shown. Each id still in the group is struck off, leaving
            // only rows to delete. For example, with A, B and C shown and the group holding B, C
            // and D, A is removed and D is appended by UpdateRow.
            List<UInt64> portIds = new List<UInt64>();
            for (n = 0; n < portList.Rows.Count; n++)
            {
                // Every row gets a PhysicalPort Tag in UpdateRow straight after it is added.
                portIds.Add(((PhysicalPort)portList.Rows[n].Tag).PortId);
            }

            foreach (PhysicalPort port in _pg.Ports)
            {
                if (portIds.Contains(port.PortId))
                {
                    portIds.Remove(port.PortId);
                }
                UpdateRow(port, _pg.IsActivePort(port), _pg.IsStandbyPort(port), _pg.IsKeyPort(port), port.Rank);
            }

            // Remove any ports that are not in the list
            foreach (UInt64 portId in portIds)
            {
                for (int i = 0; i < portList.Rows.Count; i++)
                {
                    dgrv = portList.Rows[i];
                    pp = (PhysicalPort)dgrv.Tag;
                    if (pp.PortId == portId)
                    {
                        // At most one row per id, so breaking after RemoveAt avoids walking
                        // shifted indices.
                        portList.Rows.RemoveAt(i);
                        break;
                    }
                }
            }

            // If it was disabled because a command was executed re-enable
            // now the display is correct.
            if (!Enabled)
            {
                // add_Click and deleteAdapterMenuItem_Click disable the control before forcing a
                // refresh. It is re-enabled here once the grid reflects the group.
                Enabled = true;
            }

            // Ensure the current adapter tip displays the correct information
            DataGridViewRow row = GetCurrentRow();
            PhysicalPort port2;
            if (row != null)
            {
                port2 = GetCurrentPort();
                SetTipsAndMessages(row, port2, _pg.IsKeyPort(port2), _pg.IsActivePort(port2), _pg.IsStandbyPort(port2));
            }

            // Don't restore the buttons whilst running a test.
            if (!_testing)
            {
                // While a test runs, GetNextPort restores the buttons when the last port is
                // reached.
                RestoreButtons(true);
            }
        }

        /// <summary>
        /// Create a report about the Teaming data
        /// </summary>
        public void BuildReport(ReportBuilder rb)
        {
            rb.H2("Teaming");
            if (_pg != null)
            {
                foreach (PhysicalPort port in _pg.Ports)
                {
                    rb.TupleLine("Network Adapter", port.Name);
                    rb.Indent += 1;
                    // A port that is neither active nor standby is reported as link down when its
                    // link is down, and as disabled or missing otherwise.
                    rb.TupleLine("Role", _pg.IsActivePort(port) ? "Active adapter" :
                        _pg.IsStandbyPort(port) ? "Standby adapter" : !port.LinkUp ? "Unknown (physical link is down)" :
                        "Unknown (the adapter is disabled or missing)");
                    rb.TupleLine("Key adapter", _pg.IsKeyPort(port) ? "Yes" : "No");
                    rb.TupleLine("Team ranking", port.Rank);
                    rb.TupleLine("Current MAC address", port.CurrentMACAddress);
                    rb.TupleLine("Permanent MAC address", port.PermanentMACAddress);
                    rb.Line();
                    rb.Indent -= 1;
                }
                foreach (Vlan v in _pg.VLANs)
                {
                    rb.TupleLine("VLAN", v.Name);
                    rb.Indent += 1;
                    if (v.VLANEnabled)
                    {
                        // The tag is only reported for VLANs that have tagging enabled.
                        rb.TupleLine("VLAN tag", v.VLANTag);
                    }
                    rb.TupleLine("Priority traffic", v.Priority ? "Enabled" : "Disabled");
                    rb.TupleLine("Ethernet frame length", v.JumboPacket);
                    rb.Indent -= 1;
                }
            }
            else
            {
                // _pg is only null for the designer constructor.
                rb.Line("Details are not currently available");
            }
        }

        /// <summary>
        /// Create a report about the Teaming data
        /// </summary>
        public string Report(ReportBuilder.ReportFormat fmt)
        {
            ReportBuilder rb = new ReportBuilder("Teaming", fmt);
            rb.BeginReport();
            BuildReport(rb);
            return rb.EndReport();
        }

        #endregion

        #region Tips and messages handling

        /// <summary>
        /// Get the index of the string and image for the key cell value.
        /// </summary>
        private int KeyIndex(bool key)
        {
            // The result indexes both stateImages and the text arrays.
            if (!key) return (int)ImageIndex.Blank;
            return (int)ImageIndex.Key;
        }

        /// <summary>
        /// Set the tooltip for the key cell.
        /// </summary>
        private void SetKeyTooltip(DataGridViewRow row, bool key)
        {
            row.Cells[(int)CellIndex.Key].ToolTipText = TooltipText[KeyIndex(key)];
        }

        /// <summary>
        /// Set the tooltip for the active cell.
        /// </summary>
        private void SetActiveTooltip(DataGridViewRow row, PhysicalPort pp, bool active, bool standby)
        {
            row.Cells[(int)CellIndex.Active].ToolTipText = TooltipText[ActiveIndex(pp, active, standby)];
        }

        /// <summary>
        /// Get the index of the string and image for the active cell value.  The order of
        /// the if statements is important as pp.LinkUp is false for off-line adapters
        /// so needs to be tested after pp.Quiescent
        /// </summary>
        private int ActiveIndex(PhysicalPort pp, bool active, bool standby)
        {
            // Active takes precedence over standby. A port that is neither active nor standby and
            // not quiesced shows Missing while its link is up and LinkDown otherwise.
            if (!active)
            {
                if (!standby)
                {
                    if (pp.Quiescent != PhysicalPort.PortState.Quiescent)
                    {
                        if (pp.LinkUp)
                        {
                            return (int)ImageIndex.Missing;
                        }
                        return (int)ImageIndex.LinkDown;
                    }
                    return (int)ImageIndex.Quiesced;
                }
                return (int)ImageIndex.Standby;
            }
            return (int)ImageIndex.Active;
        }

        /// <summary>
        /// Sets the message in the currentAdapterText field based on the type of port,
        /// is it active, is it key etc.
        /// </summary>
        /// <param name="pp">The <see cref="PhysicalPort"/> object</param>
        /// <param name="key">The value of the key field</param>
        /// <param name="active">The value of the active field</param>
        /// <param name="standby">The value of the standyby field</param>
        private void SetCurrentAdapterText(PhysicalPort pp, bool key, bool active, bool standby)
        {
            int i = ActiveIndex(pp, active, standby);
            // The key part is always empty, because the Blank and Key entries of CurrentText are
            // empty. An active key port shows "This adapter is fully functional."
            currentAdapterText.Text = CurrentText[i] + CurrentText[KeyIndex(key)];
            // ActiveIndex only returns Active, Standby, Missing, LinkDown or Quiesced, so the last
            // three show in dark red.
            if (i >= (int)ImageIndex.Missing)
            {
                currentAdapterText.ForeColor = Color.DarkRed;
            }
            else
            {
                currentAdapterText.ForeColor = SystemColors.WindowText;
            }
        }

        /// <summary>
        /// Set the tips and text based on the current port etc.
        /// </summary>
        private void SetTipsAndMessages(DataGridViewRow row, PhysicalPort pp, bool key, bool active, bool standby)
        {
            SetActiveTooltip(row, pp, active, standby);
            SetKeyTooltip(row, key);
            SetCurrentAdapterText(pp, key, active, standby);
        }
        #endregion

        #region GUI initialisation

        /// <summary>
        /// Updates the <see cref="DataGridViewRow"/> with the provided information
        /// </summary>
        /// <remarks>
        /// The data grid view should already be displaying information about the port in
        /// the provided <see cref="PhysicalPort"/>. If this method encounters the <see cref="PhysicalPort"/>,
        /// (matches on port id) it will be updated. Otherwise a new row will be added
        /// to the data grid view.
        /// </remarks>
        /// <param name="pp">The <see cref="PhysicalPort"/> to add</param>
        /// <param name="active">Whether this port is the currently active port of the adapter</param>
        /// <param name="standby">Whether this port is a standby port of the team</param>
        /// <param name="key">Whether this port is the key adapter for the team (and MAC address)</param>
        /// <param name="rank">The rank value reported by the PhysicalPort object</param>
        /// <returns>True if the row was updated or added, false if it was not</returns>
        private bool UpdateRow(PhysicalPort pp, bool active, bool standby, bool key, uint rank)
        {
            foreach (DataGridViewRow row in portList.Rows)
            {
                if (row.Tag != null && row.Tag is PhysicalPort)
                {
                    PhysicalPort port = (PhysicalPort)row.Tag;
                    if (port.PortId == pp.PortId)
                    {
                        row.Cells[(int)CellIndex.Key].Value = stateImages.Images[KeyIndex(key)];
                        row.Cells[(int)CellIndex.Active].Value = stateImages.Images[ActiveIndex(pp, active, standby)];
                        row.Cells[(int)CellIndex.Rank].Value = rank;
                        SetTipsAndMessages(row, pp, key, active, standby);
                        return true;
                    }
                }
            }
            try
            {
                int rn;

                // The values are in CellIndex order.
                rn = portList.Rows.Add(
                    stateImages.Images[KeyIndex(key)],
                    stateImages.Images[ActiveIndex(pp, active, standby)],
                    rank,
                    pp.Name);

                // The Tag is set straight after adding. The rest of the class casts row tags to
                // PhysicalPort.
                portList.Rows[rn].Tag = pp;
                SetTipsAndMessages(portList.Rows[rn], pp, key, active, standby);
                return true;
            }
            // Catch known conditions/exceptions.  These should not really occur but should not 
            // kill the app if they do.
            catch (ArgumentOutOfRangeException)
            {
                return false;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }

        #endregion

        #region Event handlers

        private void portList_Resize(object sender, EventArgs e)
        {
            int pwidth = portList.ClientRectangle.Width;
            if (portList.RowHeadersVisible)
            {
                pwidth -= portList.RowHeadersWidth;  // Factor in row label
            }
            // The fixed columns keep their widths and the name column takes the rest. For example,
            // with a client width of 363 and row headers of 20, the result is 363 - 20 - 120 - 3 =
            // 220.
            pwidth -= keyPort.Width + activePort.Width + rank.Width + 3;
            port.Width = pwidth;
        }

        /// <summary>
        /// The control stays disabled until the forced refresh reaches UpdateDisplay.
        /// </summary>
        private void add_Click(object sender, EventArgs e)
        {
            if (_pg.SelectAndAddAdapter(this))
            {
                Enabled = false;
                _pg.ForceRefresh();
            }
        }

        /// <summary>
        /// With no single selection, the adapter text is cleared.
        /// </summary>
        private void portList_SelectionChanged(object sender, EventArgs e)
        {
            DataGridViewRow row = GetCurrentRow();
            PhysicalPort port = GetCurrentPort();
            if (row != null && port != null)
            {
                SetTipsAndMessages(row, port, port.Group.IsKeyPort(port), port.Group.IsActivePort(port), port.Group.IsStandbyPort(port));
            }
            else
            {
                currentAdapterText.Text = String.Empty;
            }
            RestoreButtons(true);
        }

        /// <summary>
        /// Null when there is no single selected row.
        /// </summary>
        private PhysicalPort GetCurrentPort()
        {
            DataGridViewRow row = GetCurrentRow();
            if (row == null || row.Tag == null)
            {
                return null;
            }
            else
            {
                return (PhysicalPort)row.Tag;
            }
        }

        private PhysicalPort GetFirstPort()
        {
            if (portList.Rows.Count == 0)
            {
                return null;
            }
            DataGridViewRow row = portList.Rows[0];
            if (row == null || row.Tag == null)
            {
                return null;
            }
            else
            {
                return (PhysicalPort)row.Tag;
            }
        }

        /// <summary>
        /// Null unless exactly one row is selected, so a multi-row selection counts as no
        /// selection.
        /// </summary>
        private DataGridViewRow GetCurrentRow()
        {
            if (portList.SelectedRows.Count != 1)
            {
                return null;
            }
            return portList.SelectedRows[0];
        }

        /// <summary>
        /// Only the grid cell changes here. Refresh redraws it immediately.
        /// </summary>
        private bool SetRowRank(DataGridViewRow dgrv, UInt32 rank)
        {
            if (dgrv == null)
            {
                return false;
            }
            dgrv.Cells[(int)CellIndex.Rank].Value = rank;
            portList.Refresh();
            return true;
        }

        private bool IsCurrentPortKey()
        {
            PhysicalPort port = GetCurrentPort();
            if (port == null)
            {
                return false;
            }
            return port.Group.IsKeyPort(port);

        }

        /// <summary>
        /// Key and tips are re-read from each port's group for every row.
        /// </summary>
        private void RefreshPortKey()
        {
            bool key;

            foreach (DataGridViewRow dgrv in portList.Rows)
            {
                if (dgrv.Tag != null && dgrv.Tag is PhysicalPort)
                {
                    PhysicalPort pp = (PhysicalPort)dgrv.Tag;
                    key = pp.Group.IsKeyPort(pp);
                    dgrv.Cells[(int)CellIndex.Key].Value = stateImages.Images[KeyIndex(key)];
                    SetTipsAndMessages(dgrv, pp, key, pp.Group.IsActivePort(pp), pp.Group.IsStandbyPort(pp));
                }
            }
        }

        /// <summary>
        /// With select false, only the add and test controls are updated. The cursor is always
        /// reset, undoing DisableButtonsAndWait.
        /// </summary>
        private void RestoreButtons(bool select)
        {
            bool onLogicalPort;
            bool topRank;
            bool bottomRank;
            bool notTopRank;
            bool notBottomRank;
            bool notKey;
            bool enable;

            // Add button
            @add.Enabled = _pg.Root.TeamableAdapters.Count > 0;
            addAdapterMenuItem.Enabled = @add.Enabled;

            // Test button
            enable = portList.Rows.Count > 1;
            // testMsg is only rewritten when the enabled state flips, so test results appended to
            // it survive later refreshes.
            if (enable != test.Enabled)
            {
                test.Enabled = enable;
                if (!enable)
                {
                    testMsg.Text = "It is not possible to conduct meaningful tests on a team that contains one network adapter.";
                }
                else
                {
                    testMsg.Text = String.Empty;
                }
            }

            // Rank, delete and key buttons
            if (select)
            {
                topRank = false;
                bottomRank = false;
                notTopRank = false;
                notBottomRank = false;
                notKey = false;
                onLogicalPort = false;

                PhysicalPort port = GetCurrentPort();
                if (port != null)
                {
                    // Top and bottom differ from up and down: they depend on the other rows, not
                    // just on this port's value.
                    topRank = CanBeTopRank(port);
                    bottomRank = CanBeBottomRank(port);
                    // Rank 1 is the top, and a lower value makes the port more likely to become
                    // active.
                    notTopRank = port.Rank > 1;
                    // 0xFFFFFFFF is UInt32.MaxValue, the lowest rank. One more would wrap to 0.
                    notBottomRank = port.Rank != 0xFFFFFFFF;
                    notKey = !_pg.IsKeyPort(port);
                    onLogicalPort = true;
                }

                del.Enabled = onLogicalPort;
                deleteAdapterMenuItem.Enabled = onLogicalPort;

                rankUp.Enabled = upOneMenuItem.Enabled = notTopRank;
                rankDown.Enabled = downOneMenuItem.Enabled = notBottomRank;
                rankTop.Enabled = highestRankMenuItem.Enabled = topRank;
                rankBottom.Enabled = lowestRankMenuItem.Enabled = bottomRank;
                key.Enabled = makeKeyMenuItem.Enabled = notKey;
                equalRank.Enabled = EqualMenuItem.Enabled = AreNotEqualRank();
            }
            Cursor = Cursors.Default;
        }
        #endregion

        #region Tests

        /// <summary>
        /// Starts the port testing process
        /// </summary>
        private void test_Click(object sender, EventArgs e)
        {
            // _testing stops UpdateDisplay from restoring these buttons until the test finishes.
            test.Enabled = false;
            _testing = true;
            del.Enabled = false;
            add.Enabled = false;
            rankUp.Enabled = false;
            rankDown.Enabled = false;
            _nextPortIdx = 0;
            contextMenu.Enabled = false;
            TestPort();
        }

        /// <summary>
        /// Moves onto the next port in the group by incrementing _nextPortIdx
        /// and also checks if we are finished.
        /// </summary>
        /// <returns>
        /// True if testing can continue,
        /// false if we have finished and the buttons have been restored
        /// </returns>
        private bool GetNextPort(bool inError)
        {
            // Pre-increment, so testing ends when the index reaches the row count. For example,
            // with two rows, moving past the second row gives 2 and finishes.
            if (++_nextPortIdx == portList.Rows.Count)
            {
                _testing = false;
                RestoreButtons(true);
                if (inError)
                {
                    testMsg.AppendText("Test failed.");
                }
                else
                {
                    testMsg.AppendText("Test passed.");
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// Tests the current port in the group, reporting it if its link is down.
        /// </summary>
        private void TestPort()
        {
            // Completions may arrive off the UI thread, so the call is re-posted to the control's
            // thread.
            if (InvokeRequired)
            {
                Invoke(new TestPortCallback(TestPort));
                return;
            }
            // _nextPortIdx must be below the row count, as test_Click sets it to 0 and GetNextPort
            // stops at the count.
            PhysicalPort pp = (PhysicalPort)portList.Rows[_nextPortIdx].Tag;

            if (!pp.LinkUp)
            {
                testMsg.AppendText(pp.Name + " cannot be tested as its link is down" + Environment.NewLine);
                if (!GetNextPort(true))
                {
                }
            }
        }

        /// <summary>
        /// The user data is the row selected when SetRank was called. The cell is refreshed from
        /// the port's rank as read on completion, whatever the completion code.
        /// </summary>
        private void RankCompleteHandler(uint completionCode, object userData)
        {
            if (InvokeRequired)
            {
                Invoke(new ObjectBase.DataAction.MethodCompleteNotification(RankCompleteHandler),
                    new object[] { completionCode, userData });
                return;
            }

            // userData is the row that was selected when the rank was changed
            DataGridViewRow dgrv = (DataGridViewRow)userData;
            PhysicalPort pp = (PhysicalPort)dgrv.Tag;
            SetRowRank(dgrv, pp.Rank);
            RestoreButtons(true);
        }

        #endregion

        #region Rank and Key handlers

        /// <summary>
        /// RestoreButtons, called from each completion handler, re-enables these controls and
        /// clears the wait cursor.
        /// </summary>
        private void DisableButtonsAndWait()
        {
            rankUp.Enabled = rankDown.Enabled = upOneMenuItem.Enabled = downOneMenuItem.Enabled =
                highestRankMenuItem.Enabled = lowestRankMenuItem.Enabled = rankTop.Enabled =
                rankBottom.Enabled = key.Enabled = makeKeyMenuItem.Enabled =
                equalRank.Enabled = EqualMenuItem.Enabled = false;
            Cursor = Cursors.WaitCursor;
        }

        private void SetRank(PhysicalPort pp, uint rank)
        {
            DisableButtonsAndWait();
            // Callers have already found a current port, so the row passed as user data is
            // non-null.
            pp.SetRank(rank, new DataAction.MethodCompleteNotification(RankCompleteHandler), GetCurrentRow());
        }

        private void rankUp_Click(object sender, EventArgs e)
        {
            PhysicalPort pp = GetCurrentPort();
            if (pp == null)
            {
                return;
            }
            uint current = pp.Rank;
            // Rank 1 is the top. Subtracting would give 0.
            if (current == 1) // top rank
            {
                return;
            }
            SetRank(pp, current - 1);
        }

        private void rankDown_Click(object sender, EventArgs e)
        {
            PhysicalPort pp = GetCurrentPort();
            // Guards the addition from wrapping to 0.
            if (pp == null || pp.Rank == 0xFFFFFFFF) // lowest rank
            {
                return;
            }
            SetRank(pp, pp.Rank + 1);
        }

        /// <summary>
        /// Stops at the first differing rank. For example, with ranks 2, 2 and 3 it returns true on
        /// the third row. No rows or one row gives false.
        /// </summary>
        private bool AreNotEqualRank()
        {
            UInt32 min = UInt32.MaxValue;
            UInt32 max = 0;
            foreach (DataGridViewRow dgrv in portList.Rows)
            {
                if (dgrv.Tag != null && dgrv.Tag is PhysicalPort)
                {
                    PhysicalPort pp = (PhysicalPort)dgrv.Tag;
                    min = Math.Min(min, pp.Rank);
                    max = Math.Max(max, pp.Rank);
                    if (min != max)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Lowest rank value among the rows other than pp, or among all rows when pp is null. With
        /// no rows to compare it returns 1.
        /// </summary>
        private UInt32 GetTopRank(PhysicalPort pp)
        {
            UInt32 min = UInt32.MaxValue;
            foreach (DataGridViewRow dgrv in portList.Rows)
            {
                if (dgrv.Tag != null && dgrv.Tag is PhysicalPort)
                {
                    PhysicalPort pport = (PhysicalPort)dgrv.Tag;
                    if (pp == null || pport.PortId != pp.PortId)
                    {
                        UInt32 r = ((PhysicalPort)dgrv.Tag).Rank;
                        min = Math.Min(min, r);
                    }
                }
            }
            if (min == UInt32.MaxValue)
            {
                min = 1;
            }
            return min;
        }

        /// <summary>
        /// The target is one better than the best rank in the grid, or 1 when the best is already
        /// 1. For example, with best rank 3 the target is 2, so a port at 3 qualifies. With best
        /// rank 1, only ports above 1 qualify.
        /// </summary>
        private bool CanBeTopRank(PhysicalPort pp)
        {
            uint top = GetTopRank(null);
            if (top > 1)
            {
                top--;
            }
            return pp.Rank > top;
        }

        /// <summary>
        /// Starts at 1, so with no rows to compare it returns 1.
        /// </summary>
        private UInt32 GetBottomRank(PhysicalPort pp)
        {
            UInt32 max = 1;
            foreach (DataGridViewRow dgrv in portList.Rows)
            {
                if (dgrv.Tag != null && dgrv.Tag is PhysicalPort)
                {
                    PhysicalPort pport = (PhysicalPort)dgrv.Tag;
                    if (pp == null || pport.PortId != pp.PortId)
                    {
                        UInt32 r = ((PhysicalPort)dgrv.Tag).Rank;
                        max = Math.Max(max, r);
                    }
                }
            }
            return max;
        }

        /// <summary>
        /// For example, with ranks 2 and 4 the bound is 5, so a port at 4 can still move to the
        /// bottom. At MaxValue the bound is not raised, avoiding the wrap.
        /// </summary>
        private bool CanBeBottomRank(PhysicalPort pp)
        {
            uint bottom = GetBottomRank(null);
            if (bottom != uint.MaxValue)
            {
                bottom++;
            }
            return pp.Rank < bottom;
        }

        private void highestRankMenuItem_Click(object sender, EventArgs e)
        {
            PhysicalPort pp = GetCurrentPort();
            if (pp == null || pp.Rank == 1) // highest rank
            {
                return;
            }
            // One better than the best port, for example 2 when the ranks are 3 and 5. If
            // another port is at 1, this port ties with it.
            UInt32 rank = GetTopRank(null);
            if (rank == 1)
            {
                SetRank(pp, rank);
            }
            else
            {
                SetRank(pp, rank - 1);
            }
        }

        private void lowestRankMenuItem_Click(object sender, EventArgs e)
        {
            PhysicalPort pp = GetCurrentPort();
            if (pp == null || pp.Rank == 0xFFFFFFFF) // lowest rank
            {
                return;
            }
            // One worse than the worst port, or a tie at MaxValue when another port is
            // already there.
            UInt32 rank = GetBottomRank(null);
            if (rank == 0xFFFFFFFF)
            {
                SetRank(pp, rank);
            }
            else
            {
                SetRank(pp, rank + 1);
            }
        }

        /// <summary>
        /// Every row is refreshed, because the previous key port loses its key image as well.
        /// </summary>
        private void SetKeyCompleteHandler(uint cc, object userData)
        {
            if (InvokeRequired)
            {
                Invoke(new DataAction.MethodCompleteNotification(SetKeyCompleteHandler),
                       new object[] { cc, userData });
                return;
            }
            RefreshPortKey();
            RestoreButtons(true);
        }

        private void makeKeyMenuItem_Click(object sender, EventArgs e)
        {
            PhysicalPort pp = GetCurrentPort();
            if (pp == null || pp.Group == null)
            {
                return;
            }
            DisableButtonsAndWait();
            pp.Group.SetKeyPort(pp, new ObjectBase.DataAction.MethodCompleteNotification(SetKeyCompleteHandler), GetCurrentRow());
        }

        #endregion

        #region Team modification handlers

        private void deleteAdapterMenuItem_Click(object sender, EventArgs e)
        {
            PhysicalPort pp = GetCurrentPort();
            if (pp == null || pp.Group == null)
            {
                return;
            }
            // The control stays disabled until the forced refresh reaches UpdateDisplay.
            if (_pg.RemoveAdapter(pp))
            {
                Enabled = false;
                _pg.ForceRefresh();
            }
        }
        #endregion

        #region Equal rank handlers

        /// <summary>
        /// Equalising is a chain with one request in flight at a time. Each completion scans the
        /// rows, issues a SetRank for the first port whose rank still differs and returns. The next
        /// completion continues the scan. The chain ends when every row matches or a completion
        /// code is an error, and only then are the buttons restored.
        /// </summary>
        private void EqualRankCompletionHandler(uint cc, object obj)
        {
            // The target rank travels as boxed user data on every request in the chain.
            uint rank = (uint)obj;
            if (InvokeRequired)
            {
                Invoke(new
                    DataAction.MethodCompleteNotification(EqualRankCompletionHandler),
                    new object[] { cc, obj });
                return;
            }
            if (!Velnedor.WMI.EFX.EFX.IsError(cc))
            {
                PhysicalPort pp = null;
                foreach (DataGridViewRow dgrv in portList.Rows)
                {
                    if (dgrv.Tag != null)
                    {
                        pp = (PhysicalPort)dgrv.Tag;
                        if (pp.Rank != rank)
                        {
                            // Skip to next
                            pp.SetRank(rank, new DataAction.MethodCompleteNotification(EqualRankCompletionHandler), rank);
                            return;
                        }
                        // Rows already at the target rank are redrawn each time a scan passes
                        // them.
                        UpdateRow(pp, _pg.IsActivePort(pp), _pg.IsStandbyPort(pp), _pg.IsKeyPort(pp), pp.Rank);
                    }
                }
            }
            RestoreButtons(true);
        }

        private void equalRank_Click(object sender, EventArgs e)
        {
            // Nothing to do when every row already has the same rank.
            if (!AreNotEqualRank())
            {
                return;
            }
            PhysicalPort pp = GetFirstPort();
            if (pp == null)
            {
                return;
            }
            // The common rank is the number of rows. For example, three adapters are all set to
            // rank 3. The first port is sent even if it already holds that value, because the
            // handler then moves on to the next one.
            uint rank = (uint)portList.Rows.Count;
            DisableButtonsAndWait();
            pp.SetRank(rank, new DataAction.MethodCompleteNotification(EqualRankCompletionHandler), rank);
        }

        #endregion

        #region Help handlers

        public string HelpTopic { get { return "Teaming"; } }

        #endregion
    }
}
