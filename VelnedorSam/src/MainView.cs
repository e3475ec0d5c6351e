/*
 * Hosts the main expander view of ports, teams and third-party adapters, and drives both its
 * right-click context menu and the MMC menu from whichever IMenuCallback provider is current.
 * ShowMenu stores the provider in _provider, SetupMenus turns that provider's MenuItemState
 * answers and the target's state into each item's availability, enablement and check mark, and the
 * Click handlers then forward to the same provider. The view is itself a provider for clicks on
 * empty space, and it answers generic actions such as refresh, options, the system report, team
 * reset and firmware management directly from target state. Team reset runs on a BackgroundWorker
 * with the target's background activity suspended, and firmware management starts an external
 * process that is tidied up when it exits. All target state comes from the TopLevelControl given
 * to the constructor, and the target's Busy flag is raised around reset and firmware work so that
 * dependent items grey.
 */
namespace Velnedor.Sam
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using Efx = Velnedor.Efx;
    using System.Windows.Forms;
    using System.Drawing;
    using Velnedor;
    using Velnedor.Controls;
    using Velnedor.WMI;
    using EFX = Velnedor.WMI.EFX;
    using Velnedor.Win32;
    using Velnedor.Sam.Wizards;
    using System.ComponentModel;

	/// <summary>
	///	The main control for the interface.
	/// </summary>
	public class MainView : ExpanderView, IMenuCallback, IGenericMenuCallback
    {
        /// <summary>
        /// Set only by the constructor that takes a TopLevelControl; menu setup, help, reset,
        /// firmware and column code all go through TopControl to reach it.
        /// </summary>
        private TopLevelControl _top;
        /// <summary>
        /// Created on first use by ShowFullDiags and reused afterwards; while it is visible, both
        /// the context-menu system report item and SupportFullDiags grey, so one report window is
        /// shown at a time.
        /// </summary>
        private ReportViewer _diagReport = null;

        /// <summary>
        /// Constructors
        /// </summary>
        public MainView()
        {
            // Builds the designer controls only; _top stays null and no target event is
            // subscribed.
            InitializeComponent();
        }

        public MainView(TopLevelControl top)
        {
            // Rejects null at once, because OnLoad, SetupMenus and the target subscription below
            // all dereference the control.
            if (top == null)
            {
                throw new ArgumentNullException("top");
            }
            _top = top;
            this.InitializeComponent();

            // Each completed lock release on the target recomputes the MMC menu through
            // TargetLockReleased and RefreshMmcMenu, using the node selected at that moment.
            _top.Target.ReleaseTargetLockComplete += new Efx.EfxTarget.ReleaseTargetLockCompleteHandler(TargetLockReleased);
        }

        protected override void OnLoad(EventArgs e)
        {
            // The base load runs first; InitContextMenu then reads TopControl.Target, so loading
            // needs the constructor that takes a TopLevelControl.
            base.OnLoad(e);

            this.InitContextMenu();
        }

        internal TopLevelControl TopControl { 
            get { return _top; } }

        protected override void OnPaint(PaintEventArgs e)
        {
            // DisplayRefreshed is raised after every paint, including repaints caused by the
            // option setters' Invalidate calls, so subscribers hear about each redraw of the base
            // view.
            base.OnPaint(e);

            OnDisplayRefreshed();
        }

        #region Events
        /// <summary>
        /// The handler receives the view that painted, so one handler can serve several views.
        /// </summary>
        public delegate void DisplayRefreshedHandler(MainView sender);
        public event DisplayRefreshedHandler DisplayRefreshed;
        private void OnDisplayRefreshed()
        {
            // With no subscribers the event field is null and nothing is raised.
            if (DisplayRefreshed != null)
            {
                DisplayRefreshed(this);
            }
        }
        #endregion

        #region Actions

        // Load the child nodes
        internal void ReloadNodes()
        {
            // Only top-level nodes are visited here; anything beneath them is left to each node's
            // own Reload.
            foreach (NodeBase child in Nodes)
                child.Reload();
        }
        #endregion

        #region User Options Properties

        /// <summary>
        /// The three prompt options default to true and are plain stored flags; setting them has no
        /// effect on the display.
        /// </summary>
        private bool _promptOnRemove = true;
        internal bool PromptOnRemove
        {
            get { return _promptOnRemove; }
            set { _promptOnRemove = value; }
        }
        private bool _promptOnGroupDelete = true;
        internal bool PromptOnGroupDelete
        {
            get { return _promptOnGroupDelete; }
            set { _promptOnGroupDelete = value; }
        }
        private bool _promptOnReset = true;
        internal bool PromptOnReset
        {
            get { return _promptOnReset; }
            set { _promptOnReset = value; }
        }
        /// <summary>
        /// Unlike the prompt flags, the number-display options invalidate the view only when the
        /// value actually changes, so assigning the current value again causes no repaint.
        /// </summary>
        private bool _formattedNumbers;
        internal bool FormattedNumbers
        {
            get { return _formattedNumbers; }
            set
            {
                if (_formattedNumbers != value)
                {
                    _formattedNumbers = value;
                    // Redraw the window
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Defaults to true, while FormattedNumbers and ValuesInBitsPerSecond default to false.
        /// </summary>
        private bool _commaNumbers = true;
        internal bool CommaNumbers
        {
            get { return _commaNumbers; }
            set
            {
                if (_commaNumbers != value)
                {
                    _commaNumbers = value;
                    // Redraw the window
                    this.Invalidate();
                }
            }
        }
        private bool _showBitsPerSec;
        internal bool ValuesInBitsPerSecond
        {
            get { return _showBitsPerSec; }
            set
            {
                if (_showBitsPerSec != value)
                {
                    _showBitsPerSec = value;
                    // Redraw the window
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Always reads false and ignores assignments, so CreateTeam always sets the wizard's
        /// TopMost to false.
        /// </summary>
        internal bool KeepOnTop { get { return false; } set { } }
        #endregion

        #region serial readers/writers
        /// <summary>
        /// Stored for other code to set and read; this view only holds the reader and writer and
        /// never calls them.
        /// </summary>
        private SerialRead _serialRead;
        internal SerialRead ConfigReader 
        { 
            get { return _serialRead; } 
            set { _serialRead = value; }
        }
        private SerialWrite _serialWrite;
        internal SerialWrite ConfigWriter 
        { 
            get { return _serialWrite; } 
            set { _serialWrite = value; }
        }
        #endregion

        // Refresh the Menu.
        private void TargetLockReleased()
        {
            // Rebuilds the MMC menu from the node selected when the release completes.
            RefreshMmcMenu();
        }

        #region NodeSelected
        public override void NodeSelected(ExpanderViewNode node)
        {
            // Base selection handling runs first, then the MMC menu is rebuilt for the new node
            // before the help topic is set.
            base.NodeSelected(node);

            this.UpdateMenuItems(node as NodeBase);

            // Node types are tested in order, and a node matching none of them falls to the final
            // branch.
            if (node is PortNode)
            {
                this.SetHelpTopic("wfeat.4.001.htm");
            }
            else if (node is GroupNode)
            {
                this.SetHelpTopic("wfeat.4.001.htm");
            }
            else if (node is NetworkAdapterNode)
            {
                this.SetHelpTopic("wfeat.4.001.htm");
            }
            else if (node is ThirdPartyNode)
            {
                this.SetHelpTopic("wfeat.4.001.htm");
            }
            else
            {
                this.SetHelpTopic("wfeat.4.001.htm");
            }
        }
        #endregion

        #region UpdateMenuItems
        /// <summary>
        /// A null node passes a null provider; the third argument is false only for a
        /// ThirdPartyNode and true for null, because null is not a ThirdPartyNode, so a null node
        /// gives (null, true).
        /// </summary>
        internal void UpdateMenuItems(NodeBase node)
        {
            try
            {
                if (this.TopControl.UsingMMC)
                {
                    IMenuCallback provider = null;
                    if (node != null)
                    {
                        provider = node;
                    }
                    // An AccessViolationException from the MMC menu is swallowed by the catch
                    // below, so a failed update leaves the menu as it was.
                    this.TopControl.MmcMenu.UpdateMenuItems(this, provider, !(node is ThirdPartyNode));
                }
            }
            catch (AccessViolationException) { /* Work around for MMC crashes on exit. */ }
        }
        /// <summary>
        /// Differs from the NodeBase overload on null: a null provider passes false as the third
        /// argument here, whereas that overload passes true.
        /// </summary>
        internal void UpdateMenuItems(IMenuCallback provider)
        {
            try
            {
                if (this.TopControl.UsingMMC)
                {
                    if (provider != null)
                    {
                        this.TopControl.MmcMenu.UpdateMenuItems(this, provider, !(provider is ThirdPartyNode));
                    }
                    else
                    {
                        this.TopControl.MmcMenu.UpdateMenuItems(this, null, false);
                    }
                }
            }
            catch (AccessViolationException) { /* Work around for MMC crashes on exit. */ }
        }
        /// <summary>
        /// Does nothing when not running inside MMC.
        /// </summary>
        internal void SetHelpTopic(string topicName)
        {
            if (this.TopControl.UsingMMC)
            {
                this.TopControl.SetMmcHelpTopic(topicName);
            }
        }
        /// <summary>
        /// Shows help directly through Const whether or not MMC is in use.
        /// </summary>
        internal void ShowHelpTopic(string topicName)
        {
            Const.ShowHelp(this, topicName);
        }
        /// <summary>
        /// Passes no provider and false, the same call RefreshUI makes, so the MMC menu carries no
        /// node-specific items.
        /// </summary>
        internal void UpdateMenuItems()
        {
            if (this.TopControl.UsingMMC)
            {
                this.TopControl.MmcMenu.UpdateMenuItems(this, null, false);
            }
        }
        internal void RefreshMmcMenu()
        {
            // A null selection casts to a null NodeBase and so reaches the NodeBase overload as a
            // null provider.
            UpdateMenuItems((NodeBase)this.Nodes.GetSelectedNode());
        }
        #endregion

        #region ClearSelection
        internal void ClearSelection()
        {
            // The selection is cleared first so that RefreshMmcMenu sees no selected node and
            // rebuilds the menu with a null provider.
            this.Nodes.ClearSelection();
            RefreshMmcMenu();
        }
        #endregion

        #region Context menu dealings

        /// <summary>
        /// Provider the context menu was last set up for; SetupMenus reads it and every provider
        /// Click handler forwards to it, so ShowMenu must set it before the menu opens.
        /// </summary>
        private IMenuCallback _provider;

        #region ShowMenu
        internal void ShowMenu(IMenuCallback provider, Point location, bool sfc)
        {
            // The provider is stored before SetupMenus runs, because SetupMenus reads _provider
            // rather than a parameter.
            _provider = provider;

            // The sfc flag only changes the reset item: true ties it to the target's non-direct
            // groups, false hides it.
            SetupMenus(sfc);

            // Default direction is to right, but check it will fit.
            ToolStripDropDownDirection direction = ToolStripDropDownDirection.BelowRight;
            // Only the primary screen's bounds are used.
            Rectangle screen = Screen.PrimaryScreen.Bounds;
            // Compares where the menu's right edge would fall in screen coordinates; for example,
            // on a screen 1920 wide a click at screen X 1800 with a menu 218 wide reaches 2018,
            // past 1920, so the menu opens to the left.
            if (screen.Right < PointToScreen(location).X + contextMenu.DisplayRectangle.Width)
            {
                direction = ToolStripDropDownDirection.BelowLeft;
            }

            contextMenu.Show(this, location, direction);
        }
        #endregion

        #region menu coding
        #region local routines
        // Update the state of the MenuItem according to the return state
        private void DoItem(ToolStripMenuItem item, MenuItemState state, Efx.EfxTarget target)
        {
            // Available is set rather than Visible, because Visible reads false whenever the menu
            // itself is closed, while Available records the intended state.
            item.Available = (state != MenuItemState.Hide);
            // Show on a limited or busy target leaves the item visible but disabled; Grey disables
            // it regardless of the target.
            item.Enabled = ((state != MenuItemState.Grey) && !target.IsLimitedOrBusy);
        }

        /// <summary>
        /// Same mapping without a target: Hide sets Available false, Grey disables, Show enables.
        /// </summary>
        private void DoItem(ToolStripMenuItem item, MenuItemState state)
        {
            item.Available = (state != MenuItemState.Hide);
            item.Enabled = (state != MenuItemState.Grey);
        }
        /// <summary>
        /// Separators take the same mapping, so a provider can hide a separator together with the
        /// items around it.
        /// </summary>
        private void DoItem(ToolStripSeparator item, MenuItemState state)
        {
            item.Available = (state != MenuItemState.Hide);
            item.Enabled = (state != MenuItemState.Grey);
        }
        // Update the state of the MenuItem according to the return state and set check mark optionally.
        private void DoItem(ToolStripMenuItem item, MenuItemState state, bool check)
        {
            // The check mark is written only when the item is not hidden, so a hidden item keeps
            // whatever Checked value it had from an earlier showing.
            DoItem(item, state);
            if (state != MenuItemState.Hide)
            {
                item.Checked = check;
            }
        }
        private void DoItem(ToolStripMenuItem item, MenuItemState state, bool check, Efx.EfxTarget target)
        {
            // Combines the target-aware enablement with the optional check mark; a hidden item
            // again keeps its old Checked value.
            DoItem(item, state, target);
            if (state != MenuItemState.Hide)
            {
                item.Checked = check;
            }
        }
        #endregion
        #region SetupMenus
        /// <summary>
        /// Recomputes every item from _provider and the target before each display, so nothing from
        /// an earlier showing carries over except Checked on items that are now hidden.
        /// </summary>
        private void SetupMenus(bool sfc)
        {
            // Connect is hidden for a local target; for a remote one it is greyed when WMI is
            // already connected or the target cannot be connected, and shown otherwise.
            DoItem(this.connectMenuItem,
                state: TopControl.Target.IsLocal
                        ? MenuItemState.Hide
                        : TopControl.Target.IsWmiConnected || ! TopControl.Target.IsConnectable
                            ? MenuItemState.Grey
                            : MenuItemState.Show);

            DoItem(this.graphsSubMenu, _provider.SupportGraphs);
            DoItem(this.showGraphMenuItem, _provider.SupportShowGraphs);
            // The check flag drives the label rather than a check mark: CheckShowGraphs true gives
            // "Show graphs", false gives "Hide graphs".
            this.showGraphMenuItem.Text = (_provider.CheckShowGraphs ? "Show graphs" : "Hide graphs");
            DoItem(this.loadGraphMenuItem, _provider.SupportLoadGraph, _provider.CheckLoadGraph);
            DoItem(this.txUmbMenuItem, _provider.SupportTxUmbGraph, _provider.CheckTxUmbGraph);
            DoItem(this.rxUmbMenuItem, _provider.SupportRxUmbGraph, _provider.CheckRxUmbGraph);
            DoItem(this.txPacketSizeMenuItem, _provider.SupportTxPacketSizeGraph, _provider.CheckTxPacketSizeGraph);
            DoItem(this.rxPacketSizeMenuItem, _provider.SupportRxPacketSizeGraph, _provider.CheckRxPacketSizeGraph);
            DoItem(this.snrMenuItem, _provider.SupportSnrGraph, _provider.CheckSnrGraph);
            DoItem(this.temperatureMenuItem, _provider.SupportTemperatureGraph, _provider.CheckTemperatureGraph);
            // Fast refresh depends on the target, not the provider: it is shown for a local
            // target, greyed for a remote one, and ticked from the target's current FastRefresh
            // flag.
            DoItem(this.fastRefreshMenuItem, (TopControl.Target.IsLocal) ? MenuItemState.Show : MenuItemState.Grey, TopControl.Target.FastRefresh);
            DoItem(this.configurationSubMenu, _provider.SupportConfiguration);
            // Items passed the target also grey while the target is limited or busy, even when the
            // provider answers Show.
            DoItem(this.taskMenuItem, _provider.SupportTaskOffload, TopControl.Target);
            DoItem(this.bootRomMenuItem, _provider.SupportBootRom, TopControl.Target);
            // Diagnostics currently always on - available for sfc or sfn.
            this.diagnosticsMenuItem.Visible = true;
            DoItem(this.driverDiagnosticsMenuItem, _provider.SupportDriverDiags);
            DoItem(this.cableDiagnosticsMenuItem, _provider.SupportCableDiags);
            // The system report is enabled only for a local target with no report window currently
            // visible; a report created but later hidden counts as not visible.
            DoItem(this.fullDiagReportMenuItem, (TopControl.Target.IsLocal && (_diagReport == null || ! _diagReport.Visible)) ? MenuItemState.Show : MenuItemState.Grey);
            DoItem(this.statisticsMenuItem, _provider.SupportStatistics);
            DoItem(this.flashLedMenuItem, _provider.SupportLedFlashing);
            DoItem(this.teamingSubMenu, _provider.SupportTeamingSubMenu);
            DoItem(this.teamingSubMenuSeparator1, _provider.ShowTeamingUpperSeparator);
            DoItem(this.teamingSubMenuSeparator2, _provider.ShowTeamingLowerSeparator);
            // Create team depends on the target having uncommitted ports, not on the provider, but
            // it still sits inside the teaming submenu that the provider controls.
            DoItem(this.createTeamMenuItem, (TopControl.Target.HasUncommitedPorts) ? MenuItemState.Show : MenuItemState.Grey, TopControl.Target);
            DoItem(this.deleteTeamMenuItem, _provider.SupportDeleteTeam, TopControl.Target);
            DoItem(this.manageTeamMenuItem, _provider.SupportManageTeam, TopControl.Target);
            DoItem(this.addAdapterMenuItem, _provider.SupportAddNetworkAdapter, TopControl.Target);
            DoItem(this.removeMenuItem, _provider.SupportRemoveAdapter, TopControl.Target);
            DoItem(this.addVlansToTeamMenuItem, _provider.SupportAddTeamVlan, TopControl.Target);
            DoItem(this.deleteTeamVlanMenuItem, _provider.SupportDeleteTeamVlan, TopControl.Target);
            DoItem(this.vlanSubMenu, _provider.SupportVlanSubMenu);
            DoItem(this.addVlanMenuItem, _provider.SupportAddVlan, TopControl.Target);
            DoItem(this.deleteVlanMenuItem, _provider.SupportDeleteVlan, TopControl.Target);
            DoItem(this.deleteAllVlansMenuItem, _provider.SupportDeleteAllVlans, TopControl.Target);
            DoItem(this.menuSeparator1, _provider.SupportSeparator1);
            if (sfc)
            {
                // Sfc adapter - allow SFT/LACP network adapters to be reset
                DoItem(this.resetMenuItem, ((TopControl.Target.HasNonDirectGroups)) ? MenuItemState.Show : MenuItemState.Grey, TopControl.Target);
            }
            else
            {
                // Sfn adapter
                DoItem(this.resetMenuItem, MenuItemState.Hide);
            }
            // Refresh greys only on Busy, so it stays disabled while a reset or the firmware tool
            // is running.
            DoItem(this.refreshMenuItem, (!TopControl.Target.Busy) ? MenuItemState.Show : MenuItemState.Grey);
            DoItem(this.optionsMenuItem, MenuItemState.Show);
        }
        #endregion
        #region menu selections
        private void showGraphMenuItem_Click(object sender, EventArgs e)
        {
            // After toggling, the MMC menu is rebuilt for the same provider so that it reflects
            // the new graph state.
            _provider.ShowGraphsToggle();
            UpdateMenuItems((NodeBase)_provider);
        }

        private void statisticsMenuItem_Click(object sender, EventArgs e)
        {
            _provider.Statistics();
        }

        private void fastRefreshMenuItem_Click(object sender, EventArgs e)
        {
            // Toggles the target-wide flag directly; the item's check mark follows at the next
            // SetupMenus.
            TopControl.Target.FastRefresh = ! TopControl.Target.FastRefresh;
        }

        private void loadGraphMenuItem_Click(object sender, EventArgs e)
        {
            _provider.LoadGraph();
        }

        private void txUmbMenuItem_Click(object sender, EventArgs e)
        {
            _provider.TxUmbGraph();
        }

        private void rxUmbMenuItem_Click(object sender, EventArgs e)
        {
            _provider.RxUmbGraph();
        }

        private void txPacketSizeMenuItem_Click(object sender, EventArgs e)
        {
            _provider.TxPacketSizeGraph();
        }

        private void rxPacketSizeMenuItem_Click(object sender, EventArgs e)
        {
            _provider.RxPacketSizeGraph();
        }

        private void snrMenuItem_Click(object sender, EventArgs e)
        {
            _provider.SnrGraph();
        }

        private void temperatureMenuItem_Click(object sender, EventArgs e)
        {
            _provider.TemperatureGraph();
        }

        private void taskOffloadAndEthernetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _provider.TaskOffload();
        }

        private void bootROMToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _provider.BootRom();
        }

        private void driverDiagnosticsMenuItem_Click(object sender, EventArgs e)
        {
            _provider.DriverDiags();
        }

        private void cableDiagnosticsMenuItem_Click(object sender, EventArgs e)
        {
            _provider.CableDiags();
        }

        private void manageTeamMenuItem_Click(object sender, EventArgs e)
        {
            _provider.ManageTeam();
        }

        private void addVlanMenuItem_Click(object sender, EventArgs e)
        {
            _provider.AddVlan();
        }

        private void deleteAllVlansMenuItem_Click(object sender, EventArgs e)
        {
            _provider.DeleteAllVlans();
        }

        private void removeMenuItem_Click(object sender, EventArgs e)
        {
            _provider.RemoveAdapter();
        }

        private void deleteMenuItem_Click(object sender, EventArgs e)
        {
            _provider.DeleteTeamVlan();
        }

        #endregion

        #region Close management wizard - call before closing down
        private int CloseWizard()
        {
            // Returns 1 when a wizard is open and 0 otherwise, so that CloseAllWindowsNow can
            // count it; _wizard is not cleared here but in wiz_WindowClosing.
            if (_wizard != null)
            {
                _wizard.Close();
                return 1;
            }
            else
            {
                return 0;
            }
        }
        #endregion

        #region create team
        private void CreateTeam(IMenuCallback prov)
        {
            // The provider may be null; the team is made on the view's target.
            NodeBase node = prov as NodeBase;
  
            // The wizard is built for a Direct group type on the view's target, and the provider
            // goes into Tag so wiz_WindowClosing can later rebuild the menu for it.
            _wizard = new CreateTeamWizard(TopControl.Target, EFX.EFX_PortGroup.GroupTypeEnum._Direct, null);
            _wizard.Tag = prov;
            _wizard.TopMost = (KeepOnTop);
            // The closing handler is attached before ShowWizard, so the close in the failure
            // branch below is handled the same way as any other close.
            _wizard.WindowClosing += new CreateTeamWizard.WindowClosingHandler(wiz_WindowClosing);
            // ShowWizard is attempted only when the wizard holds its locks; short-circuit
            // evaluation means a wizard without locks is never shown and is closed at once.
            if (_wizard.HaveLocks && _wizard.ShowWizard(this))
            {
                this.UpdateMenuItems(node);
            }
            else
            {
                _wizard.Close();
            }
        }
        /// <summary>
        /// Non-null while a teaming wizard is open; CloseWizard counts it and wiz_WindowClosing
        /// resets it.
        /// </summary>
        private CreateTeamWizard _wizard = null;
        internal CreateTeamWizard TeamingWizard { get { return _wizard; } }
        void wiz_WindowClosing(object sender)
        {
            // Tag is read before _wizard is cleared, and the provider then goes to the
            // IMenuCallback overload, where null gives a menu without provider items.
            IMenuCallback provider = (IMenuCallback)_wizard.Tag;
            _wizard = null;
            this.UpdateMenuItems(provider);
        }
        private void createTeamMenuItem_Click(object sender, EventArgs e)
        {
            CreateTeam(_provider);
        }

        private void resetMenuItem_Click(object sender, EventArgs e)
        {
            ResetTeams();
        }
        #endregion

        /// <summary>
        /// Set by TopLevelControl.UTReset around its Reset call, so the reset confirmation is not shown.
        /// </summary>
        internal bool UTNoResetPrompt
        {
            get;
            set;
        }
        // Delete all teams and VLANs on the target, after confirmation.
        private void ResetTeams()
        {
            // Busy is raised before the prompt, so items that check the busy state grey while the
            // dialog is up; a cancel lowers it and rebuilds the menu again.
            TopControl.Target.Busy = true;
            RefreshMmcMenu();

            bool cancel = false;
            if (!UTNoResetPrompt)
            {
                YesNoDialog dlg = new YesNoDialog(Velnedor.Sam.Properties.Resources.strConfirmAction, Velnedor.Sam.Properties.Resources.strProceedWithResetMessage, false);
                dlg.ShowDialog(this);
                // Any result other than Yes, including closing the dialog, is taken as cancel.
                cancel = (dlg.DialogResult != DialogResult.Yes);
            }
            if (cancel)
            {
                TopControl.Target.Busy = false;
                RefreshMmcMenu();
                return;
            }

            // Past this point there is no cancel path; Busy stays raised until the worker's
            // completion handler runs.
            UseWaitCursor = true;
            TopControl.ShowRefreshing();

            // Clear selection
            ClearSelection();
            // Close all dialogs and wizards 
            CloseAllWindowsNow();
            if (TopControl.UsingMMC)
            {
                // The MMC menu is emptied before the background work starts.
                TopControl.MmcMenu.Clear();
            }
            // Do the work in an background thread, using a worker to manage
            // access to the GUI.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(resetWorker_DoWork);
            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(resetWorker_RunWorkerCompleted);
            bw.RunWorkerAsync();
        }
        void resetWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Cursor, Busy and a full refresh are restored whether the reset succeeded or not.
            UseWaitCursor = false;
            TopControl.Target.Busy = false;
            TopControl.Refresh();
            // An exception thrown in DoWork arrives here as e.Error and its message is shown to
            // the user; on success nothing is reported.
            if (e.Error != null)
            {
                MessageBox.Show(this, "It has not been possible to delete all Teams and VLANs." + "\n" +
                                e.Error.Message, "Unable to delete all Teams and VLANs",
                                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }
        void resetWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Background activity on the target is suspended for the longest period an int allows,
            // and is resumed explicitly once the reset ends, whether or not it succeeded.
            TopControl.Target.SuspendBackground(Int32.MaxValue);
            try
            {
                // Only a local target also removes device entries; a remote target just has its
                // groups reset.
                if (TopControl.Target.IsLocal)
                {
                    // Collect the PnP ids while we can, for the Win32 remove all that comes afterwards
                    List<string> pnpDeviceIds = new List<string>();
                    GatherPnpIds(pnpDeviceIds, Nodes);

                    // Groups are reset before the device entries are removed, using ids gathered
                    // while the adapters were still in the tree.
                    TopControl.Target.ResetGroups();
                    // Remove all the network adapters from devman
                    foreach (string pnpId in pnpDeviceIds)
                    {
                        // Ids are removed in the order gathered; an exception from any call stops
                        // the loop, the finally still resumes background activity, and the
                        // exception surfaces as e.Error.
                        Devcon.RemoveAll(pnpId);
                    }
                }
                else
                {
                    TopControl.Target.ResetGroups();
                }
            }
            finally
            {
                TopControl.Target.ResumeBackground();
            }
        }
        /// <summary>
        /// Depth-first walk of the whole tree: each NetworkAdapterNode's id is added and its
        /// children are searched too, so adapters nested under groups are included; for example, a
        /// group holding two adapters yields two ids, and duplicates are not filtered.
        /// </summary>
        void GatherPnpIds(List<string> pnpDeviceIds, IEnumerable<ExpanderViewNode> nodes)
        {
            foreach (ExpanderViewNode node in nodes)
            {
                if (node is NetworkAdapterNode)
                {
                    NetworkAdapterNode child = node as NetworkAdapterNode;
                    pnpDeviceIds.Add(child.Win32PnpDeviceId);
                }
                GatherPnpIds(pnpDeviceIds, node.Children);
            }
        }
        // Refresh the presented diagnostics.
        private void refreshMenuItem_Click(object sender, EventArgs e)
        {
            RefreshUI();
        }
        // Show the configuration dialog
        private void optionsMenuItem_Click(object sender, EventArgs e)
        {
            // Modal dialog that receives this view; the option properties above are what it can
            // reach.
            Configuration dlg = new Configuration(this);
            dlg.ShowDialog(this);
        }

        private void addAdapterMenuItem_Click(object sender, EventArgs e)
        {
            _provider.AddNetworkAdapter();
        }

        private void removeAllMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void fullDiagReportMenuItem_Click(object sender, EventArgs e)
        {
            ShowFullDiags();
        }

        private void ShowFullDiags()
        {
            // A single ReportViewer is reused, so VisibleChanged is subscribed once at creation
            // and not again on later calls.
            if (_diagReport == null)
            {
                _diagReport = new ReportViewer();
                _diagReport.VisibleChanged += new EventHandler(_diagReport_VisibleChanged);
            }
            // Showing with this view as owner raises VisibleChanged, which rebuilds the MMC menu
            // so the full-diagnostics item greys while the report is up.
            _diagReport.Show(this);
        }

        private void _diagReport_VisibleChanged(object sender, EventArgs e)
        {
            // Fires on both show and hide, so the system report item returns once the window is
            // hidden.
            this.RefreshMmcMenu();
        }

        private void deleteTeamMenuItem_Click(object sender, EventArgs e)
        {
            _provider.DeleteTeam();
        }

        private void deleteTeamVlanMenuItem_Click(object sender, EventArgs e)
        {
            _provider.DeleteTeamVlan();
        }

        private void addVlansToTeamMenuItem_Click(object sender, EventArgs e)
        {
            _provider.AddTeamVlan();
        }

        private void deleteVlanMenuItem_Click(object sender, EventArgs e)
        {
            _provider.DeleteVlan();
        }

        private void connectMenuItem_Click(object sender, EventArgs e)
        {
        }

        private void flashLedMenuItem_Click(object sender, EventArgs e)
        {
            _provider.FlashLeds();
        }
        #endregion
        #endregion

        public override void NodeResized(ExpanderViewNode node)
        {
            base.NodeResized(node);
            // The MMC menu is rebuilt from the current selection after each resize.
            RefreshMmcMenu();
        }

        #region Window and device tree handling.
        #region close everything
        /// <summary>
        /// Close the teaming wizard, the firmware management tool and all windows
        /// opened by the nodes.
        /// </summary>
        /// <returns>A count of the number of windows that were open</returns>
        internal int CloseAllWindowsNow()
        {
            // The counts add up; for example, an open wizard, a running firmware tool and child
            // nodes reporting 2 give 1 + 1 + 2 = 4.
            int total = CloseWizard();
            total += CloseFirmwareManagement();
            foreach (NodeBase child in Nodes)
            {
                // Close all the children, this is an unknown tree structure.
                total += child.CloseAllWindowsNow();
            }
            return total;
        }
        #endregion
        #region Discovery and device tree handling.
        // A full refresh of the device tree and all managed aspects.
        internal void RefreshUI()
        {
            // The selection is cleared and the MMC menu reset to no provider before
            // TopControl.Refresh runs, so the menu no longer points at a selected node during the
            // refresh.
            Nodes.ClearSelection();
            if (TopControl.UsingMMC)
            {
                TopControl.MmcMenu.UpdateMenuItems(this, null, false);
            }

            TopControl.Refresh();
        }

        // Move a port to a new group. Return true if done, false if no
        // matching entry in the UI
        internal bool MovePortToNewGroup(PortNode pn)
        {
            // Only top-level GroupNodes are searched, and the first group that the target reports
            // as holding this port id wins.
            foreach (NodeBase n in Nodes)
            {
                if (n is GroupNode)
                {
                    GroupNode gn = n as GroupNode;
                    // The target's own model decides membership: the lookup is by the group's type
                    // and id plus the port's id, not by the nodes currently in the tree.
                    if (TopControl.Target.FindPortById(gn.GroupType, gn.Id, pn.Id) != null)
                    {
                        // The port is detached from its old parent, or from the top-level list
                        // when it has none, before it is added to the group and given the new
                        // Parent.
                        if (pn.Parent != null)
                        {
                            pn.Parent.RemoveChild(pn);
                        }
                        else
                        {
                            Nodes.Remove(pn);
                        }
                        gn.AddChild(pn);
                        pn.Parent = gn;
                        return true;
                    }
                }
            }
            // No matching group leaves the tree unchanged.
            return false;
        }
        #endregion

        #region iteration and query handling
        #region iteration
        internal List<PortNode> UnteamedPorts
        {
            get
            {
                // A new list is built on each read from top-level PortNodes only; ports inside
                // groups are not included, and changing the list does not change Nodes.
                List<PortNode> rtn = new List<PortNode>();
                foreach (NodeBase n in Nodes)
                {
                    if (n is PortNode)
                    {
                        rtn.Add((PortNode)n);
                    }
                }
                return rtn;
            }
        }

        internal List<GroupNode> Teams
        {
            get
            {
                // Top-level GroupNodes only, in tree order, as a new list on each read.
                List<GroupNode> rtn = new List<GroupNode>();
                foreach (NodeBase n in Nodes)
                {
                    if (n is GroupNode)
                    {
                        rtn.Add((GroupNode)n);
                    }
                }
                return rtn;
            }
        }

        internal List<ThirdPartyNode> ThirdPartyPorts
        {
            get
            {
                // Top-level ThirdPartyNodes only, in tree order, as a new list on each read.
                List<ThirdPartyNode> rtn = new List<ThirdPartyNode>();
                foreach (NodeBase n in Nodes)
                {
                    if (n is ThirdPartyNode)
                    {
                        rtn.Add((ThirdPartyNode)n);
                    }
                }
                return rtn;
            }
        }
        #endregion

        #region Knowns
        internal bool IsUnteamedPortKnown(Efx.Port port)
        {
            // A port whose parent group is of a team type is never reported as known, so
            // port.ParentGroup must be set; otherwise only top-level PortNodes are compared by Id.
            if (Utilities.IsTeamType(port.ParentGroup.GroupType))
            {
                return false;
            }

            foreach (NodeBase n in Nodes)
            {
                if (n is PortNode)
                {
                    PortNode pn = (PortNode)n;
                    if (pn.Id == port.Id)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        internal bool IsFaultTolerantTeamKnown(Efx.Group group)
        {
            if (! Utilities.IsTeamType(group.GroupType))
            {
                return false;
            }

            foreach (NodeBase n in Nodes)
            {
                if (n is GroupNode)
                {
                    GroupNode gn = (GroupNode)n;
                    // Both Id and GroupType must match, so two groups of different types that
                    // share an Id count as different groups.
                    if (gn.Id == group.Id && gn.GroupType == group.GroupType)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        internal bool IsThirdPartyAdapterKnown(Efx.ThirdPartyPort tpp)
        {
            // Only top-level ThirdPartyNodes are compared, by Key alone.
            foreach (NodeBase n in Nodes)
            {
                if (n is ThirdPartyNode)
                {
                    ThirdPartyNode tpn = (ThirdPartyNode)n;
                    if (tpn.Key == tpp.Key)
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion
        #endregion
        #endregion

        #region context menu for headers

        /// <summary>
        /// Header menu for showing and hiding columns 1 to 3; each item's Tag holds the column
        /// index that MenuItem_Click toggles.
        /// </summary>
        ToolStripMenuItem _interfaceMenuItem;
        ToolStripMenuItem _txMenuItem;
        ToolStripMenuItem _rxMenuItem;
        ContextMenuStrip _menu;

        // Initialise the menu - only need to do this once
        private void InitContextMenu()
        {
            _interfaceMenuItem = new ToolStripMenuItem(Velnedor.Sam.Properties.Resources.strNetworkInterface);
            // Tags are boxed ints, matching the int unboxing in MenuItem_Click.
            _interfaceMenuItem.Tag = 1;
            _interfaceMenuItem.Click += new EventHandler(MenuItem_Click);
            _txMenuItem = new ToolStripMenuItem(Velnedor.Sam.Properties.Resources.strColumnTransmitBytes);
            _txMenuItem.Tag = 2;
            _txMenuItem.Click += new EventHandler(MenuItem_Click);
            _rxMenuItem = new ToolStripMenuItem(Velnedor.Sam.Properties.Resources.strColumnReceiveBytes);
            _rxMenuItem.Tag = 3;
            _rxMenuItem.Click += new EventHandler(MenuItem_Click);
            _menu = new ContextMenuStrip();
            _menu.Items.AddRange(new ToolStripItem[] { _interfaceMenuItem, _txMenuItem, _rxMenuItem});
            // Right-clicks on the column headers go to ColumnMenuHandler rather than to the main
            // context menu.
            this.Columns.OnRightClick += new ExpanderViewColumnCollection.OnRightClickHandler(ColumnMenuHandler);

            // On targets where IsVistaOr2k8 is false, these images replace the ones set in
            // InitializeComponent.
            if (!TopControl.Target.IsVistaOr2k8)
            {
                this.addAdapterMenuItem.Image = Properties.Resources.nic2k3_cr;
                this.removeMenuItem.Image = Properties.Resources.nic2k3_del;
                this.deleteTeamVlanMenuItem.Image = Properties.Resources.vlan2k3_del;
                this.addVlansToTeamMenuItem.Image = Properties.Resources.vlan2k3_cr;
                this.addVlanMenuItem.Image = Properties.Resources.vlan2k3_cr;
                this.deleteVlanMenuItem.Image = Properties.Resources.vlan2k3_del;
                this.deleteAllVlansMenuItem.Image = Properties.Resources.vlan2k3_del;
                this.driverDiagnosticsMenuItem.Image = Properties.Resources.Diags2k3;
            }
        }

        // Change the state of a column (hide/show) depending on the caller ToolStripMenuItem.Tag
        private void MenuItem_Click(object sender, EventArgs e)
        {
            // The Tag must hold a boxed int; for example, the transmit item carries 2, so a click
            // flips the visibility of column 2.
            int column = (int)((ToolStripMenuItem)sender).Tag;

            this.Columns[column].Visible = !this.Columns[column].Visible;

            // Columns are laid out again before the full invalidate so the repaint uses the new
            // widths.
            this.Columns.LayoutColumns();
            this.Invalidate(true);
        }

        // Update the checked state of the column menu items, then show the menu
        private void ColumnMenuHandler(ExpanderView owner, Point location)
        {
            // Check marks are read from the columns just before each show, so they stay correct
            // after ShowHideColumns changes visibility.
            _interfaceMenuItem.Checked = this.Columns[1].Visible;
            _txMenuItem.Checked = this.Columns[2].Visible;
            _rxMenuItem.Checked = this.Columns[3].Visible;
            _menu.Show(owner, location);
        }

        #endregion

        #region IMenuCallback Members

        /// <summary>
        /// As a provider, the view answers Hide for every Support member, so when it opens the menu
        /// for itself the provider-driven items are hidden and only target-driven items, such as
        /// the system report, reset, refresh, firmware and options, can appear.
        /// </summary>
        MenuItemState IMenuCallback.SupportShowGraphs { get { return MenuItemState.Hide; } }

        bool IMenuCallback.CheckShowGraphs
        {
            get { return false; }
        }

        void IMenuCallback.ShowGraphsToggle()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        MenuItemState IMenuCallback.SupportStatistics { get { return MenuItemState.Hide; } }

        void IMenuCallback.Statistics()
        {
        }

        MenuItemState IMenuCallback.SupportTaskOffload { get { return MenuItemState.Hide; } }

        void IMenuCallback.TaskOffload()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        MenuItemState IMenuCallback.SupportBootRom { get { return MenuItemState.Hide; } }

        void IMenuCallback.BootRom()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        MenuItemState IMenuCallback.SupportGraphs
        {
            get { return MenuItemState.Hide; }
        }

        MenuItemState IMenuCallback.SupportLoadGraph
        {
            get { return MenuItemState.Hide; }
        }

        bool IMenuCallback.CheckLoadGraph
        {
            get { return false; }
        }

        void IMenuCallback.LoadGraph()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        MenuItemState IMenuCallback.SupportRxUmbGraph
        {
            get { return MenuItemState.Hide; }
        }

        bool IMenuCallback.CheckRxUmbGraph
        {
            get { return false; }
        }

        void IMenuCallback.RxUmbGraph()
        {
        }

        MenuItemState IMenuCallback.SupportTxUmbGraph
        {
            get { return MenuItemState.Hide; }
        }

        bool IMenuCallback.CheckTxUmbGraph
        {
            get { return false; }
        }

        void IMenuCallback.TxUmbGraph()
        {
        }

        MenuItemState IMenuCallback.SupportRxPacketSizeGraph
        {
            get { return MenuItemState.Hide; }
        }

        bool IMenuCallback.CheckRxPacketSizeGraph
        {
            get { return false; }
        }

        void IMenuCallback.RxPacketSizeGraph()
        {
        }

        MenuItemState IMenuCallback.SupportTxPacketSizeGraph
        {
            get { return MenuItemState.Hide; }
        }

        bool IMenuCallback.CheckTxPacketSizeGraph
        {
            get { return false; }
        }

        void IMenuCallback.TxPacketSizeGraph()
        {
        }

        MenuItemState IMenuCallback.SupportSnrGraph
        {
            get { return MenuItemState.Hide; }
        }

        bool IMenuCallback.CheckSnrGraph
        {
            get { return false; }
        }

        void IMenuCallback.SnrGraph()
        {
        }

        MenuItemState IMenuCallback.SupportTemperatureGraph
        {
            get { return MenuItemState.Hide; }
        }

        bool IMenuCallback.CheckTemperatureGraph
        {
            get { return false; }
        }

        void IMenuCallback.TemperatureGraph()
        {
        }

        MenuItemState IMenuCallback.SupportConfiguration
        {
            get { return MenuItemState.Hide; }
        }

        MenuItemState IMenuCallback.SupportDriverDiags
        {
            get { return MenuItemState.Hide; }
        }

        void IMenuCallback.DriverDiags()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        MenuItemState IMenuCallback.SupportCableDiags
        {
            get { return MenuItemState.Hide; }
        }

        void IMenuCallback.CableDiags()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        MenuItemState IMenuCallback.SupportAddVlan
        {
            get { return MenuItemState.Hide; }
        }

        void IMenuCallback.AddVlan()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        MenuItemState IMenuCallback.SupportAddNetworkAdapter
        {
            get { return MenuItemState.Hide; }
        }

        void IMenuCallback.AddNetworkAdapter()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        MenuItemState IMenuCallback.SupportManageTeam
        {
            get { return MenuItemState.Hide; }
        }

        void IMenuCallback.ManageTeam()
        {
        }

        MenuItemState IMenuCallback.SupportDeleteTeamVlan
        {
            get { return MenuItemState.Hide; }
        }

        void IMenuCallback.DeleteTeamVlan()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        MenuItemState IMenuCallback.SupportDeleteAllVlans
        {
            get { return MenuItemState.Hide; }
        }

        void IMenuCallback.DeleteAllVlans()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        MenuItemState IMenuCallback.SupportRemoveAdapter
        {
            get { return MenuItemState.Hide; }
        }

        void IMenuCallback.RemoveAdapter()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        MenuItemState IMenuCallback.SupportSeparator1
        {
            get { return MenuItemState.Hide; }
        }

        MenuItemState IMenuCallback.SupportAddTeamVlan
        {
            get { return MenuItemState.Hide; }
        }

        void IMenuCallback.AddTeamVlan()
        {
        }

        MenuItemState IMenuCallback.SupportDeleteTeam
        {
            get { return MenuItemState.Hide; }
        }

        void IMenuCallback.DeleteTeam()
        {
        }

        MenuItemState IMenuCallback.SupportDeleteVlan
        {
            get { return MenuItemState.Hide; }
        }

        void IMenuCallback.DeleteVlan()
        {
        }

        bool IMenuCallback.IsATeam
        {
            get { return true; }
        }

        MenuItemState IMenuCallback.SupportTeamingSubMenu
        {
            get { return MenuItemState.Hide; }
        }

        MenuItemState IMenuCallback.ShowTeamingUpperSeparator
        {
            get { return MenuItemState.Hide; }
        }

        MenuItemState IMenuCallback.ShowTeamingLowerSeparator
        {
            get { return MenuItemState.Hide; }
        }

        MenuItemState IMenuCallback.SupportVlanSubMenu
        {
            get { return MenuItemState.Hide; }
        }

        MenuItemState IMenuCallback.SupportLedFlashing { get { return MenuItemState.Hide; } } 
        void IMenuCallback.FlashLeds()
        { 
            throw new NotSupportedException("Flash LEDs");
        }

        #endregion

        #region IGenericMenuCallback Members

        /// <summary>
        /// Generic actions answered by the view from target state rather than from a node; fast
        /// refresh is always offered here.
        /// </summary>
        MenuItemState IGenericMenuCallback.SupportFastRefresh { get { return MenuItemState.Show; } }

        void IGenericMenuCallback.FastRefresh()
        {
            // Same toggle as fastRefreshMenuItem_Click.
            TopControl.Target.FastRefresh = ! TopControl.Target.FastRefresh;
        }

        MenuItemState IGenericMenuCallback.SupportRefresh { get 
        { 
            // Stricter than the context-menu refresh item, which checks only Busy: here an
            // inconsistent target also greys refresh.
            if (! TopControl.Target.IsConsistent
                || TopControl.Target.Busy)
            {
                return MenuItemState.Grey;
            }
            else 
            {
                return MenuItemState.Show; 
            }
        } }

        void IGenericMenuCallback.Refresh()
        {
            RefreshUI();
        }

        MenuItemState IGenericMenuCallback.SupportOptions { get { return MenuItemState.Show; } }

        void IGenericMenuCallback.Options()
        {
            Configuration dlg = new Configuration(this);
            dlg.ShowDialog(this);
        }

        MenuItemState IGenericMenuCallback.SupportFullDiags { get 
        { 
            // Same rule as the context-menu system report item, plus the requirement for a
            // consistent target.
            if (! TopControl.Target.IsConsistent 
                || ! TopControl.Target.IsLocal
                || (_diagReport != null && _diagReport.Visible))
            {
                return MenuItemState.Grey;
            }
            else
            {
                return MenuItemState.Show; 
            }
        } }

        void IGenericMenuCallback.FullDiags()
        {
            ShowFullDiags();
        }

        MenuItemState IGenericMenuCallback.SupportConnect { get { return MenuItemState.Hide; } }

        void IGenericMenuCallback.Connect()
        {
        }

        MenuItemState IGenericMenuCallback.SupportReset { get 
        {
            // Hidden when nothing is selected or a third-party node is selected; a non-NodeBase
            // selection also casts to null and hides.
            NodeBase node = Nodes.GetSelectedNode() as NodeBase;
            if (node == null
                || node is ThirdPartyNode
               )
            {
                return MenuItemState.Hide;
            }

            // Adds a consistency check that the context-menu reset item does not make; that item
            // checks non-direct groups and the limited or busy state.
            if (!TopControl.Target.IsConsistent
                || !TopControl.Target.HasNonDirectGroups
                || TopControl.Target.IsLimitedOrBusy
                )
            {
                return MenuItemState.Grey;
            }
            else
            {
                return MenuItemState.Show; 
            }
        } }

        void IGenericMenuCallback.Reset()
        {
            // Goes through the same prompt, Busy handling and background worker as the
            // context-menu reset, honouring UTNoResetPrompt.
            ResetTeams();
        }

        // Show option for the Virgin Ports OR the nonDirectGroups
        MenuItemState IGenericMenuCallback.SupportCreateTeam { get 
        {
            NodeBase node = Nodes.GetSelectedNode() as NodeBase;
            if (node == null
                || node is ThirdPartyNode
               )
            {
                return MenuItemState.Hide;
            }

            // Every condition must hold to show; for example, a connected target with uncommitted
            // ports but a CreateableGroupsCount of 0 gives Grey.
            if (! TopControl.Target.IsConnectedState
                || ! TopControl.Target.HasUncommitedPorts
                || (TopControl.Target.CreateableGroupsCount <= 0)
                || TopControl.Target.IsLimitedOrBusy
                )
            {
                return MenuItemState.Grey;
            }
            else
            {
                return MenuItemState.Show; 
            }
        } }

        void IGenericMenuCallback.CreateTeam(IMenuCallback provider)
        {
            // Creates the team through the same wizard path as the context menu, keeping the given
            // provider for the menu rebuild on close.
            CreateTeam(provider);
        }

        MenuItemState IGenericMenuCallback.SupportManageFirmware 
        { 
            get 
            {
                // Must have a port selected, be connected and have ports whose
                // firmware can be updated.
                NodeBase node = Nodes.GetSelectedNode() as NodeBase;
                if (node == null)
                {
                    return MenuItemState.Hide;
                }
                if (!(node is PortNode))
                {
                    return MenuItemState.Hide;
                }
                // _blockFirmwareUpdate is set only after a failed launch and never cleared in this
                // class, so one launch failure greys the item for the rest of the view's life.
                if (_blockFirmwareUpdate 
                    || !TopControl.Target.IsConnectedState
                    || ShowingFirmwareManagement
                    || TopControl.Target.IsLimitedOrBusy
                    || !TopControl.Target.HasFirmwareUpdateablePorts()
                    ) 
                {
                    return MenuItemState.Grey;
                }
                else
                {
                    return MenuItemState.Show; 
                }
            } 
        }
 
        /// <summary>
        /// Handles any mix of process and shared memory being set: a running process is killed,
        /// both are disposed and cleared, Busy is lowered only when a process existed, then the MMC
        /// menu is rebuilt for the launching provider and that provider is forgotten.
        /// </summary>
        private void TidyUpSfupdgui()
        {
            if (_sfupdgui != null)
            {
                try
                {
                    // HasExited and Kill throw InvalidOperationException when no process is
                    // associated, as after a failed Start; the finally still disposes it and
                    // lowers Busy.
                    if (!_sfupdgui.HasExited)
                    {
                        _sfupdgui.Kill();
                    }
                }
                catch (InvalidOperationException)
                {
                    // We don't care.
                }
                finally
                {
                    _sfupdgui.Dispose();
                    _sfupdgui = null;
                    TopControl.Target.Busy = false;
                }
            }
            if (_sm != null)
            {
                _sm.Dispose();
                _sm = null;
            }
            // Uses the IMenuCallback overload, so a null launching provider passes false as the
            // third argument.
            UpdateMenuItems(_sfupdguiProv);
            _sfupdguiProv = null;
        }

        /// <summary>
        /// The external firmware process, the shared memory object passed to it, and the provider
        /// it was launched for; all three are cleared together in TidyUpSfupdgui.
        /// </summary>
        private Process _sfupdgui = null;
        private Velnedor.Efx.SharedMemory _sm = null;
        private IMenuCallback _sfupdguiProv = null;
        /// <summary>
        /// True while either the process or the shared memory is held, including the gap between
        /// creating the shared memory and starting the process.
        /// </summary>
        private bool ShowingFirmwareManagement
        {
            get
            {
                return (_sfupdgui != null || _sm != null);
            }
        }

        void IGenericMenuCallback.ManageFirmware(IMenuCallback provider)
        {
            // Launch the firmware management tool from the path related to this one.
            // The tool is in a harmonised location.
            string path = Utilities.ToolsPath(Utilities.ToolType.Sfupdgui);
            string sharedMem = string.Empty;

            // An empty tool path returns before any state is touched.
            if (path.Length == 0)
            {
                return;
            }

            // Shared memory is optional: when the target returns none, no /pm argument is passed;
            // when it returns one that is not valid, everything is tidied and the launch is
            // abandoned.
            _sm = TopControl.Target.CreateSharedMemory();
            if (_sm != null)
            {
                if (!_sm.IsValid)
                {
                    TidyUpSfupdgui();
                    return;
                }
                sharedMem = "/pm " + _sm.SharedMemoryFileName + " ";
            }

            // Double quotes are stripped so the host name cannot end the quoted argument early;
            // for example, a host name srv"x becomes /computer "srvx", and a null host name gives
            // an empty quoted name.
            string cnx = TopControl.Target.IsLocal ? "" : "/computer \"" + (TopControl.Target.HostName ?? string.Empty).Replace("\"", string.Empty) + "\"";

            // /noprompt suppresses the Flash action confirmation
            // /pm is the shared memory for firmware management progress
            // /computer allows remote connection
            string args = "/noprompt " + sharedMem + cnx;

            try
            {
                // Busy is raised, Exited is subscribed and EnableRaisingEvents is set before
                // Start, so even a very short-lived process has its exit observed.
                TopControl.Target.Busy = true;
                _sfupdgui = new Process();
                _sfupdgui.StartInfo = new ProcessStartInfo(path, args);
                _sfupdgui.Exited += new EventHandler(proc_Exited);
                _sfupdgui.EnableRaisingEvents = true;
                _sfupdguiProv = provider;
                // The menu is rebuilt while Busy is set and _sfupdgui is non-null, so firmware and
                // busy-dependent items grey before the tool starts.
                this.UpdateMenuItems(provider);
                _sfupdgui.Start();
            }
            catch (Exception)
            {
                // Any exception in the block blocks further launches, tidies up (which disposes
                // the process and lowers Busy) and reports to the user.
                _blockFirmwareUpdate = true;
                TidyUpSfupdgui();
                MessageBox.Show(this, "It has not been possible to show the firmware management window." + "\n" +
                                "This is probably because of an installation issue.  Please re-run" + "\n" +
                                "the installer to repair the installation.", "Unable to manage the firmware",
                                MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        private void proc_Exited(object sender, EventArgs e)
        {
            // Exited is raised on a thread-pool thread when no synchronizing object is set, so the
            // handler re-posts itself to the UI thread before touching any state.
            if (InvokeRequired)
            {
                // With no handle, for example once the view is gone, the exit is dropped.
                try
                {
                    BeginInvoke(new EventHandler(proc_Exited), sender, e);
                }
                catch (InvalidOperationException)
                {
                }
                return;
            }
            // Exits from a process that has already been tidied or replaced are ignored, because
            // the sender no longer matches _sfupdgui.
            if (sender == _sfupdgui)
            {
                TidyUpSfupdgui();
            }
        }

        /// <summary>
        /// Set after a failed launch; SupportManageFirmware then greys the item.
        /// </summary>
        private bool _blockFirmwareUpdate = false;

        private int CloseFirmwareManagement()
        {
            // Counts 1 when either the tool or its shared memory is held; tidying kills a process
            // that is still running.
            if (ShowingFirmwareManagement)
            {
                TidyUpSfupdgui();
                return 1;
            }
            else
            {
                return 0;
            }
        }

        private void manageFirmwareMenuItem_Click(object sender, EventArgs e)
        {
            // A null selection, or one that is not a NodeBase, passes null as the provider.
            ExpanderViewNode node =  Nodes.GetSelectedNode() as NodeBase;
            NodeBase prov = null;
            if (node != null)
            {
                prov = node as NodeBase;
            }
            ((IGenericMenuCallback)this).ManageFirmware(prov);
        }

        MenuItemState IGenericMenuCallback.SupportShowHideColumns { get { return MenuItemState.Show; } }

        void IGenericMenuCallback.ShowHideColumns()
        {
            // Columns 1 to 3 are offered with their current visibility, the same indexes the
            // header menu toggles.
            ColumnSelect cs = new ColumnSelect();
            cs.Add(Properties.Resources.strNetworkInterface, 1, this.Columns[1].Visible);
            cs.Add(Properties.Resources.strColumnTransmitBytes, 2, this.Columns[2].Visible);
            cs.Add(Properties.Resources.strColumnReceiveBytes, 3, this.Columns[3].Visible);
            DialogResult dialogResult = cs.ShowDialog(TopControl);
            // Any result other than OK leaves the columns untouched.
            if (dialogResult != DialogResult.OK)
            {
                return;
            }

            // Every returned pair is applied, then layout and repaint run as in MenuItem_Click.
            foreach (KeyValuePair<int, bool> kvp in cs.ColumnVisibility)
            {
                this.Columns[kvp.Key].Visible = kvp.Value;
            }

            this.Columns.LayoutColumns();
            this.Invalidate(true);
        }

        #endregion

        public override void UnhandledDisplayRightClick(MouseEventArgs e)
        {
            // Right-clicks outside any node open the context menu with the view as provider and
            // sfc true, so the reset item follows the target's non-direct groups.
            if (e.Button == MouseButtons.Right)
            {
                ShowMenu(this, e.Location, true);
            }
        }

        protected override void OnFocusChangedEvent(bool got)
        {
            base.OnFocusChangedEvent(got);
            // Only losing focus while the menu is open closes it; gaining focus does nothing
            // extra.
            if (!got && contextMenu.Visible)
            {
                // Focus changed. Ensure this happens if the MMC focus is changed without
                // selecting a different tab
                contextMenu.Close(ToolStripDropDownCloseReason.AppFocusChange);
            }
        }

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the container, which holds the context menu and the tooltip created with it in
        /// InitializeComponent.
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
        /// Builds the context menu tree of top-level items plus the Graphs, Teaming, VLANs,
        /// Configuration and Diagnostics submenus, each item wired to its Click handler; SetupMenus
        /// later overrides availability at each display, and Connect starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.graphsSubMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.loadGraphMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.txUmbMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rxUmbMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.txPacketSizeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rxPacketSizeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.snrMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.temperatureMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.fastRefreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showGraphMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.teamingSubMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.createTeamMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteTeamMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manageTeamMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.teamingSubMenuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.addAdapterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.removeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.teamingSubMenuSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteTeamVlanMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addVlansToTeamMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.vlanSubMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.addVlanMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteVlanMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAllVlansMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.configurationSubMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.taskMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bootRomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.diagnosticsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.driverDiagnosticsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.cableDiagnosticsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fullDiagReportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flashLedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statisticsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.connectMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.manageFirmwareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.optionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.graphsSubMenu,
            this.showGraphMenuItem,
            this.teamingSubMenu,
            this.vlanSubMenu,
            this.configurationSubMenu,
            this.diagnosticsMenuItem,
            this.statisticsMenuItem,
            this.menuSeparator1,
            this.connectMenuItem,
            this.resetMenuItem,
            this.refreshMenuItem,
            this.manageFirmwareToolStripMenuItem,
            this.toolStripSeparator2,
            this.optionsMenuItem});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.Size = new System.Drawing.Size(218, 302);
            // 
            // graphsSubMenu
            // 
            this.graphsSubMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.loadGraphMenuItem,
            this.txUmbMenuItem,
            this.rxUmbMenuItem,
            this.txPacketSizeMenuItem,
            this.rxPacketSizeMenuItem,
            this.snrMenuItem,
            this.temperatureMenuItem,
            this.toolStripSeparator1,
            this.fastRefreshMenuItem});
            this.graphsSubMenu.Name = "graphsSubMenu";
            this.graphsSubMenu.Size = new System.Drawing.Size(217, 22);
            this.graphsSubMenu.Text = "Graphs";
            // 
            // loadGraphMenuItem
            // 
            this.loadGraphMenuItem.Name = "loadGraphMenuItem";
            this.loadGraphMenuItem.Size = new System.Drawing.Size(223, 22);
            this.loadGraphMenuItem.Text = "Transmit and receive Load";
            this.loadGraphMenuItem.Click += new System.EventHandler(this.loadGraphMenuItem_Click);
            // 
            // txUmbMenuItem
            // 
            this.txUmbMenuItem.Name = "txUmbMenuItem";
            this.txUmbMenuItem.Size = new System.Drawing.Size(223, 22);
            this.txUmbMenuItem.Text = "Transmit packet type";
            this.txUmbMenuItem.Click += new System.EventHandler(this.txUmbMenuItem_Click);
            // 
            // rxUmbMenuItem
            // 
            this.rxUmbMenuItem.Name = "rxUmbMenuItem";
            this.rxUmbMenuItem.Size = new System.Drawing.Size(223, 22);
            this.rxUmbMenuItem.Text = "Receive packet type";
            this.rxUmbMenuItem.Click += new System.EventHandler(this.rxUmbMenuItem_Click);
            // 
            // txPacketSizeMenuItem
            // 
            this.txPacketSizeMenuItem.Name = "txPacketSizeMenuItem";
            this.txPacketSizeMenuItem.Size = new System.Drawing.Size(223, 22);
            this.txPacketSizeMenuItem.Text = "Transmit packet size";
            this.txPacketSizeMenuItem.Click += new System.EventHandler(this.txPacketSizeMenuItem_Click);
            // 
            // rxPacketSizeMenuItem
            // 
            this.rxPacketSizeMenuItem.Name = "rxPacketSizeMenuItem";
            this.rxPacketSizeMenuItem.Size = new System.Drawing.Size(223, 22);
            this.rxPacketSizeMenuItem.Text = "Receive packet size";
            this.rxPacketSizeMenuItem.Click += new System.EventHandler(this.rxPacketSizeMenuItem_Click);
            // 
            // snrMenuItem
            // 
            this.snrMenuItem.Name = "snrMenuItem";
            this.snrMenuItem.Size = new System.Drawing.Size(223, 22);
            this.snrMenuItem.Text = "Signal quality";
            this.snrMenuItem.Click += new System.EventHandler(this.snrMenuItem_Click);
            // 
            // temperatureMenuItem
            // 
            this.temperatureMenuItem.Name = "temperatureMenuItem";
            this.temperatureMenuItem.Size = new System.Drawing.Size(223, 22);
            this.temperatureMenuItem.Text = "Board temperature";
            this.temperatureMenuItem.Click += new System.EventHandler(this.temperatureMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(220, 6);
            // 
            // fastRefreshMenuItem
            // 
            this.fastRefreshMenuItem.Name = "fastRefreshMenuItem";
            this.fastRefreshMenuItem.Size = new System.Drawing.Size(223, 22);
            this.fastRefreshMenuItem.Text = "Fast refresh (local host only)";
            this.fastRefreshMenuItem.Click += new System.EventHandler(this.fastRefreshMenuItem_Click);
            // 
            // showGraphMenuItem
            // 
            this.showGraphMenuItem.Image = Properties.Resources.ShowGraph;
            this.showGraphMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.showGraphMenuItem.Name = "showGraphMenuItem";
            this.showGraphMenuItem.Size = new System.Drawing.Size(217, 22);
            this.showGraphMenuItem.Text = "Show graphs";
            this.showGraphMenuItem.Click += new System.EventHandler(this.showGraphMenuItem_Click);
            // 
            // teamingSubMenu
            // 
            this.teamingSubMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.createTeamMenuItem,
            this.deleteTeamMenuItem,
            this.manageTeamMenuItem,
            this.teamingSubMenuSeparator1,
            this.addAdapterMenuItem,
            this.removeMenuItem,
            this.teamingSubMenuSeparator2,
            this.deleteTeamVlanMenuItem,
            this.addVlansToTeamMenuItem});
            this.teamingSubMenu.Name = "teamingSubMenu";
            this.teamingSubMenu.Size = new System.Drawing.Size(217, 22);
            this.teamingSubMenu.Text = "Teaming";
            // 
            // createTeamMenuItem
            // 
            this.createTeamMenuItem.Image = Properties.Resources.team_cr;
            this.createTeamMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.createTeamMenuItem.Name = "createTeamMenuItem";
            this.createTeamMenuItem.Size = new System.Drawing.Size(258, 22);
            this.createTeamMenuItem.Text = "Create a Team";
            this.createTeamMenuItem.Click += new System.EventHandler(this.createTeamMenuItem_Click);
            // 
            // deleteTeamMenuItem
            // 
            this.deleteTeamMenuItem.Image = Properties.Resources.team_del;
            this.deleteTeamMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteTeamMenuItem.Name = "deleteTeamMenuItem";
            this.deleteTeamMenuItem.Size = new System.Drawing.Size(258, 22);
            this.deleteTeamMenuItem.Text = "Delete this Team";
            this.deleteTeamMenuItem.Click += new System.EventHandler(this.deleteTeamMenuItem_Click);
            // 
            // manageTeamMenuItem
            // 
            this.manageTeamMenuItem.Image = Properties.Resources.team_ed;
            this.manageTeamMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.manageTeamMenuItem.Name = "manageTeamMenuItem";
            this.manageTeamMenuItem.Size = new System.Drawing.Size(258, 22);
            this.manageTeamMenuItem.Text = "Configure this Team ...";
            this.manageTeamMenuItem.Click += new System.EventHandler(this.manageTeamMenuItem_Click);
            // 
            // teamingSubMenuSeparator1
            // 
            this.teamingSubMenuSeparator1.Name = "teamingSubMenuSeparator1";
            this.teamingSubMenuSeparator1.Size = new System.Drawing.Size(255, 6);
            // 
            // addAdapterMenuItem
            // 
            this.addAdapterMenuItem.Image = Properties.Resources.nic2k8_cr;
            this.addAdapterMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addAdapterMenuItem.Name = "addAdapterMenuItem";
            this.addAdapterMenuItem.Size = new System.Drawing.Size(258, 22);
            this.addAdapterMenuItem.Text = "Add one or more adapters ...";
            this.addAdapterMenuItem.Click += new System.EventHandler(this.addAdapterMenuItem_Click);
            // 
            // removeMenuItem
            // 
            this.removeMenuItem.Image = Properties.Resources.nic2k8_del;
            this.removeMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.removeMenuItem.Name = "removeMenuItem";
            this.removeMenuItem.Size = new System.Drawing.Size(258, 22);
            this.removeMenuItem.Text = "Remove this adapter from the Team";
            this.removeMenuItem.Click += new System.EventHandler(this.removeMenuItem_Click);
            // 
            // teamingSubMenuSeparator2
            // 
            this.teamingSubMenuSeparator2.Name = "teamingSubMenuSeparator2";
            this.teamingSubMenuSeparator2.Size = new System.Drawing.Size(255, 6);
            // 
            // deleteTeamVlanMenuItem
            // 
            this.deleteTeamVlanMenuItem.Image = Properties.Resources.vlan2k8_del;
            this.deleteTeamVlanMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteTeamVlanMenuItem.Name = "deleteTeamVlanMenuItem";
            this.deleteTeamVlanMenuItem.Size = new System.Drawing.Size(258, 22);
            this.deleteTeamVlanMenuItem.Text = "Delete this VLAN";
            this.deleteTeamVlanMenuItem.Click += new System.EventHandler(this.deleteTeamVlanMenuItem_Click);
            // 
            // addVlansToTeamMenuItem
            // 
            this.addVlansToTeamMenuItem.Image = Properties.Resources.vlan2k8_cr;
            this.addVlansToTeamMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addVlansToTeamMenuItem.Name = "addVlansToTeamMenuItem";
            this.addVlansToTeamMenuItem.Size = new System.Drawing.Size(258, 22);
            this.addVlansToTeamMenuItem.Text = "Add one or more VLANs ...";
            this.addVlansToTeamMenuItem.Click += new System.EventHandler(this.addVlansToTeamMenuItem_Click);
            // 
            // vlanSubMenu
            // 
            this.vlanSubMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addVlanMenuItem,
            this.deleteVlanMenuItem,
            this.deleteAllVlansMenuItem});
            this.vlanSubMenu.Name = "vlanSubMenu";
            this.vlanSubMenu.Size = new System.Drawing.Size(217, 22);
            this.vlanSubMenu.Text = "VLANs";
            // 
            // addVlanMenuItem
            // 
            this.addVlanMenuItem.Image = Properties.Resources.vlan2k8_cr;
            this.addVlanMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.addVlanMenuItem.Name = "addVlanMenuItem";
            this.addVlanMenuItem.Size = new System.Drawing.Size(213, 22);
            this.addVlanMenuItem.Text = "Add one or more VLANs ...";
            this.addVlanMenuItem.Click += new System.EventHandler(this.addVlanMenuItem_Click);
            // 
            // deleteVlanMenuItem
            // 
            this.deleteVlanMenuItem.Image = Properties.Resources.vlan2k8_del;
            this.deleteVlanMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteVlanMenuItem.Name = "deleteVlanMenuItem";
            this.deleteVlanMenuItem.Size = new System.Drawing.Size(213, 22);
            this.deleteVlanMenuItem.Text = "Delete this VLAN";
            this.deleteVlanMenuItem.Click += new System.EventHandler(this.deleteVlanMenuItem_Click);
            // 
            // deleteAllVlansMenuItem
            // 
            this.deleteAllVlansMenuItem.Image = Properties.Resources.vlan2k8_del;
            this.deleteAllVlansMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.deleteAllVlansMenuItem.Name = "deleteAllVlansMenuItem";
            this.deleteAllVlansMenuItem.Size = new System.Drawing.Size(213, 22);
            this.deleteAllVlansMenuItem.Text = "Delete all VLANs";
            this.deleteAllVlansMenuItem.Click += new System.EventHandler(this.deleteAllVlansMenuItem_Click);
            // 
            // configurationSubMenu
            // 
            this.configurationSubMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.taskMenuItem,
            this.bootRomMenuItem});
            this.configurationSubMenu.Name = "configurationSubMenu";
            this.configurationSubMenu.Size = new System.Drawing.Size(217, 22);
            this.configurationSubMenu.Text = "Configuration";
            // 
            // taskMenuItem
            // 
            this.taskMenuItem.Image = Properties.Resources.Features;
            this.taskMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.taskMenuItem.Name = "taskMenuItem";
            this.taskMenuItem.Size = new System.Drawing.Size(263, 22);
            this.taskMenuItem.Text = "Configure Offload tasks, Ethernet ...";
            this.taskMenuItem.Click += new System.EventHandler(this.taskOffloadAndEthernetToolStripMenuItem_Click);
            // 
            // bootRomMenuItem
            // 
            this.bootRomMenuItem.Image = Properties.Resources.boot;
            this.bootRomMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.bootRomMenuItem.Name = "bootRomMenuItem";
            this.bootRomMenuItem.Size = new System.Drawing.Size(263, 22);
            this.bootRomMenuItem.Text = "Configure Boot ROM ...";
            this.bootRomMenuItem.Click += new System.EventHandler(this.bootROMToolStripMenuItem_Click);
            // 
            // diagnosticsMenuItem
            // 
            this.diagnosticsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.driverDiagnosticsMenuItem,
            this.cableDiagnosticsMenuItem,
            this.fullDiagReportMenuItem,
            this.flashLedMenuItem});
            this.diagnosticsMenuItem.Name = "diagnosticsMenuItem";
            this.diagnosticsMenuItem.Size = new System.Drawing.Size(217, 22);
            this.diagnosticsMenuItem.Text = "Diagnostics";
            // 
            // driverDiagnosticsMenuItem
            // 
            this.driverDiagnosticsMenuItem.Image = Properties.Resources.Diags2k8;
            this.driverDiagnosticsMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.driverDiagnosticsMenuItem.Name = "driverDiagnosticsMenuItem";
            this.driverDiagnosticsMenuItem.Size = new System.Drawing.Size(208, 22);
            this.driverDiagnosticsMenuItem.Text = "Adapter diagnostics";
            this.driverDiagnosticsMenuItem.Click += new System.EventHandler(this.driverDiagnosticsMenuItem_Click);
            // 
            // cableDiagnosticsMenuItem
            // 
            this.cableDiagnosticsMenuItem.Image = Properties.Resources.cablediag;
            this.cableDiagnosticsMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cableDiagnosticsMenuItem.Name = "cableDiagnosticsMenuItem";
            this.cableDiagnosticsMenuItem.Size = new System.Drawing.Size(208, 22);
            this.cableDiagnosticsMenuItem.Text = "Cable diagnostics";
            this.cableDiagnosticsMenuItem.Click += new System.EventHandler(this.cableDiagnosticsMenuItem_Click);
            // 
            // fullDiagReportMenuItem
            // 
            this.fullDiagReportMenuItem.Image = Properties.Resources.page;
            this.fullDiagReportMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.fullDiagReportMenuItem.Name = "fullDiagReportMenuItem";
            this.fullDiagReportMenuItem.Size = new System.Drawing.Size(208, 22);
            this.fullDiagReportMenuItem.Text = "System report (local only)";
            this.fullDiagReportMenuItem.Click += new System.EventHandler(this.fullDiagReportMenuItem_Click);
            // 
            // flashLedMenuItem
            // 
            this.flashLedMenuItem.Image = Properties.Resources.FlashLeds;
            this.flashLedMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.flashLedMenuItem.Name = "flashLedMenuItem";
            this.flashLedMenuItem.Size = new System.Drawing.Size(208, 22);
            this.flashLedMenuItem.Text = "Flash external LEDs";
            this.flashLedMenuItem.Click += new System.EventHandler(this.flashLedMenuItem_Click);
            // 
            // statisticsMenuItem
            // 
            this.statisticsMenuItem.Image = Properties.Resources.Stats;
            this.statisticsMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.statisticsMenuItem.Name = "statisticsMenuItem";
            this.statisticsMenuItem.Size = new System.Drawing.Size(217, 22);
            this.statisticsMenuItem.Text = "Statistics and State ...";
            this.statisticsMenuItem.Click += new System.EventHandler(this.statisticsMenuItem_Click);
            // 
            // menuSeparator1
            // 
            this.menuSeparator1.Name = "menuSeparator1";
            this.menuSeparator1.Size = new System.Drawing.Size(214, 6);
            // 
            // connectMenuItem
            // 
            this.connectMenuItem.Image = Properties.Resources.Connect;
            this.connectMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.connectMenuItem.Name = "connectMenuItem";
            this.connectMenuItem.Size = new System.Drawing.Size(217, 22);
            this.connectMenuItem.Text = "Connect ...";
            this.connectMenuItem.Visible = false;
            this.connectMenuItem.Click += new System.EventHandler(this.connectMenuItem_Click);
            // 
            // resetMenuItem
            // 
            this.resetMenuItem.Image = Properties.Resources.reset;
            this.resetMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.resetMenuItem.Name = "resetMenuItem";
            this.resetMenuItem.Size = new System.Drawing.Size(217, 22);
            this.resetMenuItem.Text = "Delete all Teams and VLANs";
            this.resetMenuItem.Click += new System.EventHandler(this.resetMenuItem_Click);
            // 
            // refreshMenuItem
            // 
            this.refreshMenuItem.Image = Properties.Resources.Rescan;
            this.refreshMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.refreshMenuItem.Name = "refreshMenuItem";
            this.refreshMenuItem.Size = new System.Drawing.Size(217, 22);
            this.refreshMenuItem.Text = "Refresh entire display";
            this.refreshMenuItem.Click += new System.EventHandler(this.refreshMenuItem_Click);
            // 
            // manageFirmwareToolStripMenuItem
            // 
            this.manageFirmwareToolStripMenuItem.Image = Properties.Resources.Firmware;
            this.manageFirmwareToolStripMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.manageFirmwareToolStripMenuItem.Name = "manageFirmwareToolStripMenuItem";
            this.manageFirmwareToolStripMenuItem.Size = new System.Drawing.Size(217, 22);
            this.manageFirmwareToolStripMenuItem.Text = "Manage firmware";
            this.manageFirmwareToolStripMenuItem.Click += new System.EventHandler(this.manageFirmwareMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(214, 6);
            // 
            // optionsMenuItem
            // 
            this.optionsMenuItem.Image = Properties.Resources.EditConfig;
            this.optionsMenuItem.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.optionsMenuItem.Name = "optionsMenuItem";
            this.optionsMenuItem.Size = new System.Drawing.Size(217, 22);
            this.optionsMenuItem.Text = "Options ...";
            this.optionsMenuItem.Click += new System.EventHandler(this.optionsMenuItem_Click);
            // 
            // MainView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Name = "MainView";
            this.contextMenu.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.ToolTip ToolTip;
        /// <summary>
        /// The main context menu that ShowMenu positions and OnFocusChangedEvent closes; its items
        /// are the fields below.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripSeparator menuSeparator1;
        private System.Windows.Forms.ToolStripMenuItem refreshMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem graphsSubMenu;
        private System.Windows.Forms.ToolStripMenuItem loadGraphMenuItem;
        private System.Windows.Forms.ToolStripMenuItem txUmbMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rxUmbMenuItem;
        private System.Windows.Forms.ToolStripMenuItem txPacketSizeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem rxPacketSizeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem snrMenuItem;
        private System.Windows.Forms.ToolStripMenuItem temperatureMenuItem;
        private System.Windows.Forms.ToolStripMenuItem configurationSubMenu;
        private System.Windows.Forms.ToolStripMenuItem taskMenuItem;
        private System.Windows.Forms.ToolStripMenuItem bootRomMenuItem;
        private System.Windows.Forms.ToolStripMenuItem diagnosticsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addVlanMenuItem;
        private System.Windows.Forms.ToolStripMenuItem manageTeamMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createTeamMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetMenuItem;
        private System.Windows.Forms.ToolStripMenuItem driverDiagnosticsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem cableDiagnosticsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addAdapterMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteAllVlansMenuItem;
        private System.Windows.Forms.ToolStripMenuItem fullDiagReportMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem fastRefreshMenuItem;
        private System.Windows.Forms.ToolStripMenuItem teamingSubMenu;
        private System.Windows.Forms.ToolStripMenuItem vlanSubMenu;
        private System.Windows.Forms.ToolStripMenuItem deleteTeamMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteTeamVlanMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteVlanMenuItem;
        private System.Windows.Forms.ToolStripMenuItem connectMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator teamingSubMenuSeparator1;
        private System.Windows.Forms.ToolStripSeparator teamingSubMenuSeparator2;
        private System.Windows.Forms.ToolStripMenuItem addVlansToTeamMenuItem;
        private System.Windows.Forms.ToolStripMenuItem statisticsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem flashLedMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showGraphMenuItem;
        private System.Windows.Forms.ToolStripMenuItem manageFirmwareToolStripMenuItem;

        #endregion
    }
}
