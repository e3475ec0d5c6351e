/*
 * Hosts the management view for one computer's adapters, teams and VLANs. The top splitter panel
 * shows either an ExpandoList of port groups or a message pane for the connection state, and the
 * bottom panel shows the detail page of the current selection. Setting MachineName takes a
 * per-machine named mutex and then starts a Target connection, either at once or in OnLoad. Target
 * state changes are marshalled to the UI thread. The first Connected state starts an enumeration,
 * which enumerateTimer polls until the group manager reports a finished refresh. Menu actions
 * carry ActionWrapper tags and go through DispatchMenuItem; the destructive ones are queued to
 * WorkQueues, which then triggers a rescan.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;
using Velnedor.WMI.EFX;
using Velnedor.Win32;

namespace Velnedor.Sam
{
    using Velnedor.Sam.Controls;
    using Velnedor.Sam.Wizards;
    using Microsoft.ManagementConsole;

    /// <summary>
    /// Works in two hosting modes: with an MMC SamFormView (after IFormViewControl.Initialize),
    /// where menus become actions-pane items, or without one, where a local ContextMenuStrip is
    /// used instead.
    /// </summary>
    internal class RootViewControl : UserControl, IFormViewControl, IReport
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.SplitContainer splitter;
        private InstallUtilSupport installUtilSupport1;
        private System.Windows.Forms.ImageList smallImages;
        private System.Windows.Forms.ImageList stateImages;
        /// <summary>
        /// Fires every 500 ms and drains the work queue's pending items while the target is
        /// connected.
        /// </summary>
        private System.Windows.Forms.Timer refreshTimer;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader3;
        private ExpandoList _expandoList;
        /// <summary>
        /// Fires every 1000 ms during an enumeration to poll whether the group manager has finished
        /// its refresh.
        /// </summary>
        private System.Windows.Forms.Timer enumerateTimer;

        /// <summary>
        /// Named mutex owned by this instance while it manages the machine; ReleaseProgramMutex
        /// frees it during Shutdown.
        /// </summary>
        private Mutex _mutex;
        /// <summary>
        /// True when GetProgramMutex failed. OnLoad, OnHandleCreated and the MachineName setter
        /// then skip starting connections, timers and marshalling.
        /// </summary>
        private bool _alreadyRunning;
        private ContextMenuStrip _contextMenu;
        /// <summary>
        /// Set by IFormViewControl.Initialize. When it is null, menus go to _contextMenu and
        /// selection data is not published.
        /// </summary>
        private SamFormView _formView;
        /// <summary>
        /// An empty string means the local computer, which is what IsLocal tests; a remote name is
        /// kept as entered.
        /// </summary>
        private string _machineName;
        /// <summary>
        /// Set when MachineName is assigned before OnLoad, so that OnLoad starts the connection
        /// once the work queue is running.
        /// </summary>
        private bool _deferredSetName;
        /// <summary>
        /// Guards OnLoad so the work queue and refresh timer are started only once.
        /// </summary>
        private bool _loaded;
        /// <summary>
        /// Background processing shared with the worker threads; it calls back into UpdateDisplay
        /// and UpdateOtherElements.
        /// </summary>
        private WorkQueues _workQueue;
        private Target _target;
        private EventLog _eventLog;
        private ReportViewer _masterReport;
        private GroupManager _groupManager;
        private SettingsManager _settingsManager;
        /// <summary>
        /// Created once in the constructor and handed to Target, so that query failures are logged
        /// through queryExceptionHandler.
        /// </summary>
        internal EFX.QueryExceptionHandler _queryExceptionHandler;
        /// <summary>
        /// Set first in Shutdown. Display updates, forced refreshes and the enumeration timer check
        /// it and stop doing work.
        /// </summary>
        private bool _shuttingDown;
        /// <summary>
        /// Cached delegate reused each time UpdateDisplay has to marshal itself onto the UI thread.
        /// </summary>
        private MethodInvoker _updateDisplayInvocation;
        /// <summary>
        /// When true, AddActionItem creates items disabled, and CanCreateTeams and CanCreateVlans
        /// report false.
        /// </summary>
        private bool _blockSensitiveMenuItems;
        /// <summary>
        /// Last state handled by _target_StateChangedEvent.
        /// </summary>
        private Target.ConnectionState _prevState;
        /// <summary>
        /// Enumeration flag: 0 when free and 1 while an enumeration is running. It is changed only
        /// through Interlocked in GetEnumerationLock and ReleaseEnumerationLock.
        /// </summary>
        private int _enumRef;
        /// <summary>
        /// Group manager refresh count taken when an enumeration starts; enumerateTimer_Tick passes
        /// it to HasRefreshed to detect completion.
        /// </summary>
        private ulong _lastRefresh;
        /// <summary>
        /// Created lazily by WizardTarget on the first wizard launch, then reused.
        /// </summary>
        private Velnedor.Efx.EfxTarget _wizardTarget;

        /// <summary>
        /// Exceptions from the base disposal are swallowed, so disposal always returns after the
        /// components container has been disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            try
            {
                base.Dispose(disposing);
            }
            catch (Exception)
            {
                // ignore failures while disposing
            }
        }

        /// <summary>
        /// The image lists and both timers are created with the components container, so disposing
        /// components in Dispose also disposes them. The ExpandoList sits in Panel1, which stays a
        /// fixed size when the control is resized, and its selection, menu, details, heading and
        /// height events are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ColumnHeader columnHeader1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RootViewControl));
            this.smallImages = new System.Windows.Forms.ImageList(this.components);
            this.stateImages = new System.Windows.Forms.ImageList(this.components);
            this.refreshTimer = new System.Windows.Forms.Timer(this.components);
            this.splitter = new System.Windows.Forms.SplitContainer();
            this._expandoList = new ExpandoList();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.installUtilSupport1 = new InstallUtilSupport();
            this.enumerateTimer = new System.Windows.Forms.Timer(this.components);
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.splitter.Panel1.SuspendLayout();
            this.splitter.SuspendLayout();
            this.SuspendLayout();
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "Name";
            // 
            // smallImages
            // 
            this.smallImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("smallImages.ImageStream")));
            this.smallImages.TransparentColor = System.Drawing.Color.Magenta;
            this.smallImages.Images.SetKeyName(0, "");
            this.smallImages.Images.SetKeyName(1, "");
            this.smallImages.Images.SetKeyName(2, "");
            this.smallImages.Images.SetKeyName(3, "");
            this.smallImages.Images.SetKeyName(4, "");
            this.smallImages.Images.SetKeyName(5, "");
            this.smallImages.Images.SetKeyName(6, "");
            this.smallImages.Images.SetKeyName(7, "");
            this.smallImages.Images.SetKeyName(8, "");
            this.smallImages.Images.SetKeyName(9, "");
            this.smallImages.Images.SetKeyName(10, "");
            // 
            // stateImages
            // 
            this.stateImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("stateImages.ImageStream")));
            this.stateImages.TransparentColor = System.Drawing.Color.Magenta;
            this.stateImages.Images.SetKeyName(0, "down_state.bmp");
            this.stateImages.Images.SetKeyName(1, "");
            this.stateImages.Images.SetKeyName(2, "");
            this.stateImages.Images.SetKeyName(3, "");
            this.stateImages.Images.SetKeyName(4, "");
            this.stateImages.Images.SetKeyName(5, "");
            this.stateImages.Images.SetKeyName(6, "");
            this.stateImages.Images.SetKeyName(7, "");
            this.stateImages.Images.SetKeyName(8, "");
            this.stateImages.Images.SetKeyName(9, "");
            this.stateImages.Images.SetKeyName(10, "");
            // 
            // refreshTimer
            // 
            this.refreshTimer.Interval = 500;
            this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
            // 
            // splitter
            // 
            this.splitter.BackColor = System.Drawing.SystemColors.Control;
            this.splitter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.splitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitter.Location = new System.Drawing.Point(0, 0);
            this.splitter.Name = "splitter";
            this.splitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitter.Panel1
            // 
            this.splitter.Panel1.BackColor = System.Drawing.SystemColors.Window;
            this.splitter.Panel1.Controls.Add(this._expandoList);
            // 
            // splitter.Panel2
            // 
            this.splitter.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.splitter.Size = new System.Drawing.Size(489, 440);
            this.splitter.SplitterDistance = 247;
            this.splitter.TabIndex = 0;
            this.splitter.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.splitter_MouseDoubleClick);
            this.splitter.SplitterMoved += new System.Windows.Forms.SplitterEventHandler(this.splitter_SplitterMoved);
            // 
            // _expandoList
            // 
            this._expandoList.AutoScroll = true;
            this._expandoList.BackColor = System.Drawing.SystemColors.Window;
            this._expandoList.Dock = System.Windows.Forms.DockStyle.Fill;
            this._expandoList.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._expandoList.Location = new System.Drawing.Point(0, 0);
            this._expandoList.Name = "_expandoList";
            this._expandoList.Size = new System.Drawing.Size(485, 243);
            this._expandoList.TabIndex = 0;
            this._expandoList.WrapContents = false;
            this._expandoList.SelectionChanged += new Expando.MyExpandoListSelectionEventHandler(this.expandoList_Selection);
            this._expandoList.ShowMenu += new ExpandoList.ShowMenuEventHandler(this.expandoList_ShowMenu);
            this._expandoList.ShowDetails += new Expando.HeadingClickedDelegate(this.expandoList_ShowDetails);
            this._expandoList.HeadingSelection += new Expando.HeadingClickedDelegate(this.expandoList_HeadingSelection);
            this._expandoList.RequiredHeightChanged += new ExpandoList.RequiredHeightChangedDelegate(this.expandoList_RequiredHeightChanged);
            // 
            // enumerateTimer
            // 
            this.enumerateTimer.Interval = 1000;
            this.enumerateTimer.Tick += new System.EventHandler(this.enumerateTimer_Tick);
            // 
            // RootViewControl
            // 
            this.Controls.Add(this.splitter);
            this.MinimumSize = new System.Drawing.Size(200, 200);
            this.Name = "RootViewControl";
            this.Size = new System.Drawing.Size(489, 440);
            this.splitter.Panel1.ResumeLayout(false);
            this.splitter.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The event log is created before the group manager and before InitializeComponent,
        /// because both the group manager and _expandoList.Log depend on it. The machine name
        /// starts empty, which means local. Menus start blocked until a connection reaches the
        /// Connected state.
        /// </summary>
        public RootViewControl()
        {
            // Thread.Name can be set only once, so the name is applied only when the current
            // thread has none.
            if (Thread.CurrentThread.Name == null)
            {
                Thread.CurrentThread.Name = "Display thread";
            }

            _updateDisplayInvocation = new MethodInvoker(UpdateDisplay);

            _settingsManager = new SettingsManager();

            _eventLog = new EventLog();
            _eventLog.Visible = false;
            _eventLog.VisibleChanged += new EventHandler(_child_VisibleChanged);

            // Logged at the Always level, so a start entry is written whatever log level is
            // filtered.
            _eventLog.Log(EventLog.LogLevel.Always, Properties.Resources.strNetworkManagerStarted);

            _masterReport = new ReportViewer();
            _masterReport.Visible = false;
            _masterReport.VisibleChanged += new EventHandler(_child_VisibleChanged);

            _groupManager = new GroupManager(this, _eventLog);

            InitializeComponent();
            _expandoList.Log = _eventLog;

            _machineName = "";
            
            _queryExceptionHandler = new EFX.QueryExceptionHandler(queryExceptionHandler);

            // The target raises StateChangedEvent from any thread; the handler marshals itself
            // onto the UI thread.
            _target = new Target(_queryExceptionHandler, _eventLog);
            _target.StateChangedEvent += new Target.StateEventHandler(_target_StateChangedEvent);
            _workQueue = new WorkQueues(new WorkQueues.CallbackDelegate(UpdateDisplay), new WorkQueues.UpdateOtherElementsDelegate(UpdateOtherElements));
            // Keeps the control sized to its host; see RootViewControl_ParentChanged.
            ParentChanged += new EventHandler(RootViewControl_ParentChanged);
            // Restores the splitter height that splitter_SplitterMoved saved in the settings.
            splitter.SplitterDistance = _settingsManager.GetCurrentSettings().splitterY;

            BlockMenus(true);
        }

        /// <summary>
        /// The mutex was created already owned in GetProgramMutex. It is released, closed and
        /// cleared, so calling this again does nothing.
        /// </summary>
        private void ReleaseProgramMutex()
        {
            if (_mutex != null)
            {
                _mutex.ReleaseMutex();
                _mutex.Close();
                _mutex = null;
            }
        }

        /// <summary>
        /// Returns true only when this call created the mutex and now owns it. For example, machine
        /// name "HOSTA" gives "SAM_HOSTA", and the local computer (an empty name) gives "SAM_".
        /// </summary>
        private bool GetProgramMutex()
        {
            string name = "SAM_" + _machineName;

            try
            {
                // If the name already exists the handle is closed at once and false is returned;
                // only an existing mutex is probed, not its owner.
                Mutex.OpenExisting(name).Close();
                return false;   // someone else has the mutex
            }
            catch (WaitHandleCannotBeOpenedException)
            {
                // no-one else has the mutex - but that could be because each user
                // has their own aliased copy of the mutex, so we need to create it as shared...

                bool createdNew = false;

                // The rules below apply to the current user account only.
                string who = Environment.UserDomainName + @"\" + Environment.UserName;

                System.Security.AccessControl.MutexSecurity mutexSecurity = new System.Security.AccessControl.MutexSecurity();
                // Denies Modify and Synchronize to this user. Mutex.OpenExisting(name) requests
                // those rights, so a later probe by the same user ends in
                // UnauthorizedAccessException, which the last catch turns into "already running".
                System.Security.AccessControl.MutexAccessRule rule = new System.Security.AccessControl.MutexAccessRule(
                    who,
                    System.Security.AccessControl.MutexRights.Modify | System.Security.AccessControl.MutexRights.Synchronize,
                    System.Security.AccessControl.AccessControlType.Deny);

                mutexSecurity.AddAccessRule(rule);

                // Allows reading and changing permissions, so the owner can still inspect or
                // adjust the mutex security.
                rule = new System.Security.AccessControl.MutexAccessRule(
                    who,
                    System.Security.AccessControl.MutexRights.ReadPermissions | System.Security.AccessControl.MutexRights.ChangePermissions,
                    System.Security.AccessControl.AccessControlType.Allow);
                
                mutexSecurity.AddAccessRule(rule);

                // The mutex is created owned, so createdNew is false when another instance raced
                // us to it; this instance then does not own it, so it is closed and "cannot run" returned.
                _mutex = new Mutex(true, name, out createdNew, mutexSecurity);
                // A mutex that existed already is not owned by this instance, so the handle is
                // dropped and the call reports failure.
                if (!createdNew)
                {
                    _mutex.Close();
                    _mutex = null;
                }

                return createdNew;
            }
            catch (UnauthorizedAccessException)
            {
                // this means that someone already has the mutex in question, but we don't have the
                // rights to open it (presumably because they created it with the "Global\" prefix...)
                return false;
            }
        }

        /// <summary>
        /// Subscribed to VisibleChanged of both the event log and the master report; apart from the
        /// form view check it does no further work.
        /// </summary>
        void _child_VisibleChanged(object sender, EventArgs e)
        {
            if (_formView != null)
            {
                // The older view's general menu (its SamFormView.DoMenuItems) is not part of this build.
            }
        }

        /// <summary>
        /// The cast throws InvalidCastException if the host view is not a SamFormView.
        /// </summary>
        void IFormViewControl.Initialize(FormView parent)
        {
            this._formView = (SamFormView)parent;
        }

        /// <summary>
        /// The work queue is started even for a second instance, but that instance returns before
        /// the refresh timer or any connection starts.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            if (_loaded)
            {
                return;
            }

            base.OnLoad(e);
            _workQueue.Start();
            _loaded = true;

            if (_alreadyRunning)
                return;

            refreshTimer.Start();

            // MachineName was set before the load, so the connection deferred by the setter starts
            // now.
            if (_deferredSetName)
            {
                _target.StartConnection(_machineName);
            }
            else
            {
                // this will update the display and take the other appropriate actions
                _target_StateChangedEvent(_target, Target.ConnectionState.Unknown);
            }
        }

        /// <summary>
        /// Only the instance that owns the mutex lets the work queue marshal onto this control.
        /// EnumerateObjects also refuses to run while CanInvoke is false.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);

            if (!_alreadyRunning)
            {
                _workQueue.CanInvoke = true;
            }
        }

        /// <summary>
        /// CanInvoke is cleared before the handle goes, so the work queue stops marshalling onto a
        /// control that can no longer accept Invoke calls.
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            _workQueue.CanInvoke = false;
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// Called by WorkQueues, possibly from a worker thread. It re-enters itself on the UI
        /// thread through a blocking Invoke, then moves items from the display-ready queue and
        /// builds any missing group display pages.
        /// </summary>
        private void UpdateDisplay()
        {
            if (_shuttingDown)
            {
                return;
            }

            try
            {
                if (this.InvokeRequired)
                {
                    Invoke(_updateDisplayInvocation);
                    return;
                }

                // Must run before CreateDisplayPages so that pages are built from the items just
                // made ready.
                _workQueue.ProcessDisplayReadyQueue();
                _groupManager.CreateDisplayPages();
            }
            catch (InvalidOperationException)
            {
                // this can only happen during shutdown, which is uninteresting
            }
        }

        private delegate void UpdateObjectDisplayHandler(ObjectBase ob);

        internal delegate void UpdateOtherElementsEventHandler(ObjectBase ob);

        /// <summary>
        /// Objects that are Busy in the data queue or not displayable are skipped before any thread
        /// switch. The marshalled call repeats both checks on the UI thread, then refreshes the
        /// object's own display followed by its list entry.
        /// </summary>
        internal void UpdateObjectDisplay(ObjectBase ob)
        {
            if (_shuttingDown)
            {
                return;
            }

            // if a thread has updated the display when it was busy, this bit will prevent
            // missing updates when the thread completes...
            if (ob.DataQueueState == ObjectBase.DataQueueStates.Busy || !ob.IsDisplayable)
                return;

            if (this.InvokeRequired)
            {
                Invoke(new UpdateObjectDisplayHandler(this.UpdateObjectDisplay), ob);
                return;
            }

            ob.UpdateDisplay();
            UpdateOtherElements(ob);
        }

        /// <summary>
        /// Updates the object's ExpandoList entry. For a PortGroup it also refreshes the group
        /// details pane, which UpdateObjectDisplay's ob.UpdateDisplay call does not cover for the
        /// list entry.
        /// </summary>
        private void UpdateOtherElements(ObjectBase ob)
        {
            if (_shuttingDown)
            {
                return;
            }

            // if a thread has updated the display when it was busy, this bit will prevent
            // missing updates when the thread completes...
            if (ob.DataQueueState == ObjectBase.DataQueueStates.Busy || !ob.IsDisplayable)
                return;

            _expandoList.ItemUpdated(ob);
            
            if (ob is PortGroup)
            {
                // this updates the group details pane 
                PortGroup pg = (PortGroup)ob;
                pg.UpdateDisplay();
            }
        }
        
        /// <summary>
        /// Does nothing when the target lacks minimum EFX support. The new state returned by the
        /// reset call is read into a local and then dropped.
        /// </summary>
        internal void Reset()
        {
            uint newState = 0;

            if (!_target.SupportsMinimumEfx)
                return;

            _target.EFXRoot.EFX_Root_ResetPortGroupState(out newState);
        }

        internal bool SupportsVlans
        {
            get { return _target.EFXSupportsVLANs; }
        }

        internal bool SupportsTeaming
        {
            get { return _target.EFXSupportsTeams; }
        }

        internal ulong MaxVlansPerGroup
        {
            get { return _target.MaxVLANsPerGroup; }
        }

        /// <summary>
        /// Is 1 when minimum EFX is supported and 0 otherwise.
        /// </summary>
        internal ulong MaxPortsPerVLANGroup
        {
            get { return _target.SupportsMinimumEfx ? 1UL : 0UL; }
        }

        /// <summary>
        /// Is the target's per-group port limit when minimum EFX is supported and 0 otherwise.
        /// </summary>
        internal ulong MaxPortPerFaultTolerantGroup
        {
            get { return _target.SupportsMinimumEfx ? _target.MaxPortsPerGroup : 0UL; }
        }

        private delegate PortGroup CreateGroupHandler(string groupName, EFX_PortGroup.GroupTypeEnum type);

        /// <summary>
        /// Returns null when minimum EFX is unsupported or when the PortGroup constructor throws
        /// EfxException. Off the UI thread the call is run there through Invoke, and a result that
        /// is not a PortGroup also becomes null.
        /// </summary>
        internal PortGroup CreateGroup(string groupName, EFX_PortGroup.GroupTypeEnum type)
        {
            if (!_target.SupportsMinimumEfx)
                return null;

            if (this.InvokeRequired) {
                return Invoke(new CreateGroupHandler(CreateGroup), groupName, type) as PortGroup;
            }

            PortGroup pg;
            try
            {
                pg = new PortGroup(groupName, type, this);
            }
            catch (EfxException)
            {
                pg = null;
            }

            return pg;
        }

        internal void AddToGroupManager(PortGroup pg)
        {
            _groupManager.AddGroup(pg);
        }

        internal PhysicalPort GetPort(PortGroup pg, ulong id)
        {
            return _groupManager.GetPort(pg, id);
        }

        internal void DiscardPort(PhysicalPort pp)
        {
            _groupManager.DiscardPort(pp);
        }

        private delegate void AddGroupHandler(PortGroup pg);

        /// <summary>
        /// Marshals to the UI thread before adding the group to the ExpandoList.
        /// </summary>
        internal void AddToExpandoList(PortGroup pg)
        {
            if (InvokeRequired)
            {
                Invoke(new AddGroupHandler(AddToExpandoList), pg);
                return;
            }

            _expandoList.Add(pg);
        }

        /// <summary>
        /// Const.HelpSpec turns the topic into the form view's help topic for the current
        /// selection.
        /// </summary>
        internal void SetItemHelpTopic(string topic)
        {
            // will be null when using the commandline forms
            if (_formView != null)
                _formView.SelectionData.HelpTopic = Const.HelpSpec(topic);
        }

        private delegate void BlockMenusHandler(bool block);

        /// <summary>
        /// Uses BeginInvoke rather than Invoke, so a worker thread does not wait and the flag
        /// changes only when the UI thread processes the message. Existing items are enabled or
        /// disabled in place; items created later read the flag in AddActionItem.
        /// </summary>
        internal void BlockMenus(bool block)
        {
            if (this.InvokeRequired)
            {
                BeginInvoke(new BlockMenusHandler(BlockMenus), block);
                return;
            }

            _blockSensitiveMenuItems = block;

            if (_formView != null)
            {
                // The menu only updates when there is an MMC form view; without one the flag is
                // still stored and AddActionItem applies it to items made later.
                // The older view's general menu (its SamFormView.DoMenuItems) is not part of this build.
                EnableContextMenuItems(!block);
            }
        }


        internal bool BlockMenuItems
        {
            get { return _blockSensitiveMenuItems; }
        }

        /// <summary>
        /// In MMC mode the form view shows its own context menu. Otherwise the local strip is shown
        /// at pt, which callers pass in screen coordinates, and only after ClearContextMenu has
        /// created it.
        /// </summary>
        private void expandoList_ShowMenu(Expando exp, Point pt, bool itemSelected)
        {
            if (_formView != null)
            {
                _formView.ShowContextMenu(pt, itemSelected);
            }
            else
            {
                if (_contextMenu != null)
                    _contextMenu.Show(pt.X, pt.Y);
            }
        }

        /// <summary>
        /// Each ActionItems_* method calls this first. In standalone mode that also creates
        /// _contextMenu on first use, which AddActionItem's standalone branch relies on.
        /// </summary>
        private void ClearContextMenu()
        {
            if (_formView!=null)
            {
                _formView.SelectionData.ActionsPaneHelpItems.Clear();
                _formView.SelectionData.ActionsPaneItems.Clear();
            }
            else
            {
                if (_contextMenu == null)
                    _contextMenu = new ContextMenuStrip();

                _contextMenu.Items.Clear();
            }
        }

        /// <summary>
        /// In MMC mode the changes are batched between BeginUpdates and EndUpdates so the actions
        /// pane redraws once.
        /// </summary>
        private void EnableContextMenuItems(bool enabled)
        {
            if (_formView != null)
            {
                _formView.SelectionData.BeginUpdates();
                foreach (Microsoft.ManagementConsole.Action i in _formView.SelectionData.ActionsPaneItems)
                {
                    i.Enabled = enabled;
                }

                _formView.SelectionData.EndUpdates();
            }
            else
            {
                if (_contextMenu != null)
                {
                    foreach (ToolStripItem i in _contextMenu.Items)
                    {
                        i.Enabled = enabled;
                    }
                }
            }
        }

        /// <summary>
        /// An item is enabled only when the caller asks for it and menus are not blocked. idx is
        /// the MMC image index; tag is the ActionWrapper that DispatchMenuItem later receives.
        /// Standalone items get a Click handler that does the dispatch.
        /// </summary>
        private void AddActionItem(string entry, string description, bool enabled, int idx, object tag)
        {
            if (_formView != null)
            {
                Microsoft.ManagementConsole.Action ami = new Microsoft.ManagementConsole.Action(entry, description, idx, tag);
                ami.Enabled = enabled && !BlockMenuItems;
                _formView.SelectionData.ActionsPaneItems.Add(ami);
            }
            else
            {
                ToolStripItem tsi = _contextMenu.Items.Add(entry);
                tsi.Tag = tag;
                tsi.Enabled = enabled && !BlockMenuItems;
                tsi.Click += new EventHandler(tsi_Click);
            }
        }

        /// <summary>
        /// Ignored while disposing; the Tag set in AddActionItem is cast back to an ActionWrapper.
        /// </summary>
        private void tsi_Click(object sender, EventArgs e)
        {
            if (this.Disposing)
                return;

            ToolStripItem tsi = (ToolStripItem)sender;
            DispatchMenuItem((ActionWrapper)tsi.Tag);
        }

        /// <summary>
        /// RemoveAdapter and RemoveAdapterRetainTeam both keep the team (removeTeam false); only
        /// RemoveAdapterDeleteTeam passes true. A verb without a case here is ignored.
        /// </summary>
        internal void DispatchMenuItem(ActionWrapper aw)
        {
            if (this.Disposing)
                return;

            switch (aw.Verb)
            {
                case ActionWrapper.Action.DeleteTeam:
                    ActionDeleteTeam(aw);
                    break;
                case ActionWrapper.Action.CreateVLAN:
                    ActionCreateVLAN(aw);
                    break;
                case ActionWrapper.Action.AddVLAN:
                    ActionAddVLAN(aw);
                    break;
                case ActionWrapper.Action.EditVLAN:
                    ActionEditVLAN(aw);
                    break;
                case ActionWrapper.Action.DeleteVLAN:
                    ActionDeleteVLAN(aw);
                    break;
                case ActionWrapper.Action.AddAdapter:
                    ActionAddAdapter(aw);
                    break;
                case ActionWrapper.Action.RemoveAdapter:
                    ActionRemoveAdapter(aw, false);
                    break;
                case ActionWrapper.Action.RemoveAdapterDeleteTeam:
                    ActionRemoveAdapter(aw, true);
                    break;
                case ActionWrapper.Action.RemoveAdapterRetainTeam:
                    ActionRemoveAdapter(aw, false);
                    break;
            }
        }

        /// <summary>
        /// Team entries get a remove item only when the adapter was selected outside the adapters
        /// heading. For example, a port in a team of 2 gets "remove adapter", and the last port of
        /// a team gets "remove adapter and delete team".
        /// </summary>
        private void ActionItems_VelnedorAdapter(PhysicalPort pp, bool inAdapters)
        {
            PortGroup pg = pp.Group;

            ClearContextMenu();

            if (SupportsTeaming && pg.IsTeam && ! inAdapters)
            {
                if (pg.PortCount > 1)
                {
                    AddActionItem(Properties.Resources.strRemoveAdapter, Properties.Resources.strRemoveAdapterDescription, true, 10, new ActionWrapper(ActionWrapper.Action.RemoveAdapter, pp));
                }
                else
                {
                    AddActionItem(Properties.Resources.strRemoveAdapterDeleteTeam, Properties.Resources.strRemoveAdapterDeleteTeamDescription, true, 10, new ActionWrapper(ActionWrapper.Action.RemoveAdapterDeleteTeam, pp));
                }
            }

            // VLAN items depend on the group: a plain group (neither team nor VLAN) gets Create
            // VLAN, a VLAN group gets Add VLAN, and a team gets neither.
            if (SupportsVlans)
            {
                if (!pg.IsTeam && !pg.IsVLAN)
                {
                    AddActionItem(Properties.Resources.strCreateVLAN, Properties.Resources.strCreateVLANDescription, true, 4, new ActionWrapper(ActionWrapper.Action.CreateVLAN, pp));
                }
                else if (pg.IsVLAN)
                {
                    AddActionItem(Properties.Resources.strAddVLAN, Properties.Resources.strAddVLANDescription, true, 4, new ActionWrapper(ActionWrapper.Action.AddVLAN, pp));
                }
            }
        }

        /// <summary>
        /// In a team whose only VLAN is selected, the offer is to delete the whole team.
        /// ActionDeleteTeam then resolves the team through the Vlan's Group. A group that is
        /// neither a team nor a VLAN group gets an empty menu.
        /// </summary>
        private void ActionItems_VLAN(Vlan vl)
        {
            PortGroup pg = vl.Group;

            ClearContextMenu();

            if (pg.IsTeam)
            {
                if (pg.VLANCount == 1)
                {
                    AddActionItem("Delete this VLAN and the team", Properties.Resources.strDeleteTeamDescription, true, 9, new ActionWrapper(ActionWrapper.Action.DeleteTeam, vl));
                }
                else
                {
                    AddActionItem(Properties.Resources.strDeleteVLAN, Properties.Resources.strDeleteVLANDescription, true, 6, new ActionWrapper(ActionWrapper.Action.DeleteVLAN, vl));
                }
            }
            else if (pg.IsVLAN)
            {
                AddActionItem(Properties.Resources.strDeleteVLAN, Properties.Resources.strDeleteVLANDescription, true, 6, new ActionWrapper(ActionWrapper.Action.DeleteVLAN, vl));
            }
        }

        /// <summary>
        /// Add adapter appears only while the group manager reports teamable adapters; Add VLAN and
        /// Delete team are always added.
        /// </summary>
        private void ActionItems_PortGroup(PortGroup pg)
        {
            ClearContextMenu();

            if (_groupManager.HasTeamableAdapters)
            {
                AddActionItem(Properties.Resources.strAddAdapter, Properties.Resources.strAddAdapterDescription, true, 0, new ActionWrapper(ActionWrapper.Action.AddAdapter, pg));
            }

            AddActionItem(Properties.Resources.strAddVLAN, Properties.Resources.strAddVLANDescription, true, 4, new ActionWrapper(ActionWrapper.Action.AddVLAN, pg));
            AddActionItem(Properties.Resources.strDeleteTeam, Properties.Resources.strDeleteTeamDescription, true, 9, new ActionWrapper(ActionWrapper.Action.DeleteTeam, pg));
        }

        /// <summary>
        /// Third-party adapters get only a cleared menu, so no actions are offered for them.
        /// </summary>
        private void ActionItems_OtherAdapter(ObjectBase ab)
        {
            ClearContextMenu();
        }

        /// <summary>
        /// Sizes the control to the new parent at once and then follows that parent's Resize
        /// events.
        /// </summary>
        private void RootViewControl_ParentChanged(object sender, EventArgs e)
        {
            if (Parent != null && !Disposing)
            {
                Parent_Resize(sender, e);
                Parent.Resize += new EventHandler(Parent_Resize);
            }
        }

        /// <summary>
        /// Fills the parent's client area. Because Panel1 is the fixed panel, the extra size goes
        /// to the details panel.
        /// </summary>
        void Parent_Resize(object sender, EventArgs e)
        {
            Size = new Size(Parent.ClientRectangle.Width, Parent.ClientRectangle.Height);
        }

        /// <summary>
        /// The splitter is recalculated only while connected, so the message panes keep their
        /// layout during other states.
        /// </summary>
        void expandoList_RequiredHeightChanged(ExpandoList sender, int height)
        {
            if (_target.State == Target.ConnectionState.Connected)
            {
                SetSplitter();
            }
        }

        /// <summary>
        /// A count other than exactly one clears the details panel. Deselection events are ignored.
        /// The detail page is rebuilt only when this item is not already the one shown, which
        /// avoids reloading the same page on repeated selection events.
        /// </summary>
        private void HandleSelection(Expando ex, Expando.MyExpandoListSelectionEventArgs e)
        {
            if (Disposing)
                return;

            if (ex.SelectedItemCount != 1)
            {
                splitter.Panel2.Controls.Clear();
                return;
            }

            if (!e.args.IsSelected)
                return;

            // ListView item tags hold ObjectWrapper instances whose Item is the model object.
            ObjectWrapper ow = e.args.Item.Tag as ObjectWrapper;

            if (!ow.Item.IsSelectedDetail(splitter.Panel2))
            {
                ow.Item.ShowDetailPage(splitter.Panel2);
                ow.Item.UpdateDisplay();
            }
        }

        /// <summary>
        /// Adapter and VLAN headings clear both the details panel and the MMC selection. Any other
        /// heading shows its group's details, and a right click also opens the menu at the click
        /// point converted to screen coordinates.
        /// </summary>
        private void expandoList_HeadingSelection(Expando sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Disposing)
                return;

            // The Adapter and VLAN headings do not represent something that should
            // have its details displayed - only port groups...!
            if (sender is AdapterExpando || sender is VlanExpando)
            {
                splitter.Panel2.Controls.Clear();
                if (_formView!=null)
                    _formView.SelectionData.Clear();
                return;
            }

            expandoList_ShowDetails(sender, e);

            if (e.Button == MouseButtons.Right)
            {
                expandoList_ShowMenu(sender, sender.PointToScreen(e.Location), true);
            }
        }

        /// <summary>
        /// If this group's page is already shown, nothing is done. Otherwise item selections are
        /// cleared in favour of the heading, the page is shown and refreshed, and a data refresh is
        /// forced. In MMC mode the caption, actions and help topic are then published as one batch
        /// of updates.
        /// </summary>
        private void expandoList_ShowDetails(Expando sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (Disposing)
                return;

            PortGroupExpando pge = sender as PortGroupExpando;

            // skip work if the current selection is already this one
            if (pge.Group.IsSelectedDetail(splitter.Panel2))
            {
                return;
            }

            _expandoList.ClearSelection();
            pge.HeadingFocus = true;
            pge.Group.ShowDetailPage(splitter.Panel2);
            pge.Group.UpdateDisplay();
            ForceRefresh(pge.Group);
            if (_formView != null)
            {
                _formView.SelectionData.BeginUpdates();
                _formView.SelectionData.Update(sender.Caption, false, null, null);
                _formView.SelectionData.DisplayName = sender.Caption;
                ActionItems_PortGroup(((PortGroupExpando)sender).Group);
                SetItemHelpTopic("FT_Teams_Reference");
                _formView.SelectionData.EndUpdates();
            }
        }

        /// <summary>
        /// Runs only when the ListView has selected items, so deselecting everything does not
        /// change the details or the menus here.
        /// </summary>
        void expandoList_Selection(Expando sender, Expando.MyExpandoListSelectionEventArgs e)
        {
            if (Disposing)
                return;

            // this can be called for Expando item selection, as the
            // handler is added to each Expando's exp.ListView.SelectedIndexChanged
            // event. 
            ListView lv = e.sender;

            if (lv.SelectedItems.Count != 0)
            {
                HandleSelection(sender, e);
                HandleMenus(lv, sender);
            }
        }

        /// <summary>
        /// Several selected items clear the MMC selection data and build no menu. A single item
        /// sets the caption and builds the menu for its type, inside one BeginUpdates/EndUpdates
        /// pair in MMC mode.
        /// </summary>
        private void HandleMenus(ListView lv, Expando sender)
        {
            if (Disposing)
                return;

            if (lv.SelectedItems.Count != 1)
            {
                if (_formView != null)
                {
                    _formView.SelectionData.BeginUpdates();
                    _formView.SelectionData.Clear();
                    _formView.SelectionData.EndUpdates();
                }

                return;
            }

            ListViewItem lvi = lv.SelectedItems[0];
            ObjectWrapper ow = (ObjectWrapper)lvi.Tag;

            if (_formView != null)
            {
                _formView.SelectionData.BeginUpdates();
                _formView.SelectionData.Update(lvi.Text, false, null, null);
                _formView.SelectionData.DisplayName = lvi.Text;
            }

            // Third-party adapters and this product's adapters get different menus and help
            // topics.
            if (ow.Item is PhysicalPort)
            {
                PhysicalPort pa = ToPhysicalPort(ow.Item);
                if (pa.ThirdParty)
                {
                    ActionItems_OtherAdapter(pa);
                    SetItemHelpTopic("3P_Adapter");
                }
                else
                {
                    ActionItems_VelnedorAdapter(pa, sender is AdapterExpando);
                    SetItemHelpTopic("SFC_Adapter");
                }
            }
            else if (ow.Item is Vlan)
            {
                ActionItems_VLAN(ToVLAN(ow.Item));
                SetItemHelpTopic("VLANs_Reference");
            }
            else
            {
                // Only PhysicalPort and Vlan items are expected in the lists.
                throw new InvalidOperationException("Listview item's tag isn't an expected class");
            }

            if (_formView != null)
            {
                _formView.SelectionData.EndUpdates();
            }

        }

        /// <summary>
        /// Returns null when the object is not a PhysicalPort; ToVLAN below behaves the same way
        /// for Vlan.
        /// </summary>
        private PhysicalPort ToPhysicalPort(ObjectBase ob)
        {
            return ob as PhysicalPort;
        }

        private Vlan ToVLAN(ObjectBase ob)
        {
            return ob as Vlan;
        }

        /// <summary>
        /// The timer is stopped while it works so ticks cannot overlap. It is restarted only when
        /// the control is not disposing, so once disposal begins it stays off.
        /// </summary>
        private void refreshTimer_Tick(object sender, EventArgs e)
        {
            refreshTimer.Enabled = false;
            if (!Disposing)
            {
                if (_target.IsConnected) {
                    _workQueue.ProcessPendingQueue();
                }

                refreshTimer.Enabled = true;
            }
        }

        internal SettingsManager Settings
        {
            get { return _settingsManager; }
        }

        internal Target TargetHost
        {
            get { return _target; }
        }

        /// <summary>
        /// The group manager's count is cast to ulong for comparison with target limits.
        /// </summary>
        internal ulong ExistingVlans
        {
            get
            {
                return (ulong)_groupManager.ExistingVlans;
            }
        }

        /// <summary>
        /// For example, a host limit of 64 with 63 existing VLANs gives true, and with 64 it gives
        /// false.
        /// </summary>
        internal bool HasVlanCapacity
        {
            get { return TargetHost.MaxVLANsPerHost > (ulong)_groupManager.ExistingVlans; }
        }

        private delegate void QueueItemHandler(ObjectBase item);

        /// <summary>
        /// Worker threads are marshalled onto the UI thread, so additions to the work queue happen
        /// there.
        /// </summary>
        internal void QueueItem(ObjectBase item)
        {
            if (Disposing)
                return;

            if (InvokeRequired) {
                Invoke(new QueueItemHandler(QueueItem), item);
                return;
            }

            _workQueue.AddNewItem(item);
        }

        /// <summary>
        /// Only objects whose state is not NotQueued are passed to RemoveItem, and this call is not
        /// marshalled.
        /// </summary>
        internal void DequeueItem(ObjectBase item)
        {
            if (item.DataQueueState != ObjectBase.DataQueueStates.NotQueued) {
                _workQueue.RemoveItem(item);
            }
        }

        /// <summary>
        /// Because of Conditional("DEBUG"), calls to this method, including evaluation of their
        /// arguments, are compiled only into DEBUG builds; the body is empty.
        /// </summary>
        [Conditional("DEBUG")]
        internal void CheckQueueCount(ObjectBase item, int expected)
        {
        }

        internal void RemoveFromGroupManager(PortGroup pg)
        {
            _groupManager.RemoveGroup(pg);
        }

        private delegate void DeleteFromExpandoListHandler(PhysicalPort pp);

        /// <summary>
        /// Uses the list's Delete for a port, while RemoveFromExpandoList below uses Remove for any
        /// ObjectBase. Both run on the UI thread.
        /// </summary>
        internal void DeleteFromExpandoList(PhysicalPort pp)
        {
            if (InvokeRequired)
            {
                Invoke(new DeleteFromExpandoListHandler(DeleteFromExpandoList), pp);
                return;
            }

            _expandoList.Delete(pp);
        }

        private delegate void ObjectBaseRemoveHandler(ObjectBase ob);
        
        internal void RemoveFromExpandoList(ObjectBase ob)
        {
            if (InvokeRequired)
            {
                Invoke(new ObjectBaseRemoveHandler(RemoveFromExpandoList), ob);
                return;
            }

            _expandoList.Remove(ob);
        }

        /// <summary>
        /// Ignored while disposing or shutting down, so no new refresh work reaches the queue
        /// during teardown.
        /// </summary>
        internal void ForceRefresh(ObjectBase item)
        {
            if (!Disposing && !_shuttingDown)
                _workQueue.ForceRefresh(item);
        }
       
        internal List<PhysicalPort> TeamableAdapters
        {
            get
            {
                return _groupManager.TeamableAdapters();
            }
        }

        internal bool HasTeamableAdapters
        {
            get { return _groupManager.HasTeamableAdapters; }
        }

        internal List<PhysicalPort> VlanableAdapters
        {
            get
            {
                return _groupManager.VlanableAdapters();
            }
        }

        internal bool HasVlanableAdapters
        {
            get { return _groupManager.HasVlanableAdapters; }
        }

        /// <summary>
        /// Pairs with EndAdapterExpandoUpdate to bracket a batch of changes to the adapter heading.
        /// </summary>
        internal void BeginAdapterExpandoUpdate()
        {
            _expandoList.BeginAdapterExpandoUpdate();
        }

        internal void EndAdapterExpandoUpdate()
        {
            _expandoList.EndAdapterExpandoUpdate();
        }

        private delegate void AddToExpandoHandler(PortGroup pg);

        /// <summary>
        /// Same as AddToExpandoList, except that it returns without adding when the control is
        /// disposing.
        /// </summary>
        internal void AddToExpando(PortGroup pg)
        {
            if (Disposing)
                return;

            if (InvokeRequired)
            {
                Invoke(new AddToExpandoHandler(AddToExpando), pg);
                return;
            }
            _expandoList.Add(pg);
        }

        internal delegate void ConnectionStateChangedDelegate(object sender, Target.ConnectionState newState);

        /// <summary>
        /// Raised from _target_StateChangedEvent on the UI thread, after the matching pane has been
        /// shown.
        /// </summary>
        internal event ConnectionStateChangedDelegate ConnectionStateChanged;

        internal void Log(EventLog.LogLevel ll, string msg)
        {
            if (_eventLog != null && !Disposing)
                _eventLog.Log(ll, msg);
        }

        /// <summary>
        /// The arguments go through string.Format, so fmt must be a valid format string for them.
        /// </summary>
        internal void Log(EventLog.LogLevel ll, string fmt, params object[] p)
        {
            if (_eventLog != null && !Disposing)
                _eventLog.Log(ll, string.Format(fmt, p));
        }

        /// <summary>
        /// No exception and an empty query logs nothing; a query alone is logged as is; an
        /// exception alone logs its message. When both are present, for example query "Q1" and
        /// message "Access denied", the entry is "Q1 (Access denied)". Entries are logged as
        /// warnings.
        /// </summary>
        void queryExceptionHandler(Exception ex, string query)
        {
            if (Disposing)
                return;

            string msg;
            if (ex == null)
            {
                if (String.IsNullOrEmpty(query))
                    return;

                msg = query;
            }
            else if (String.IsNullOrEmpty(query))
            {
                msg = ex.Message;
            }
            else
            {
                msg = query + " (" + ex.Message + ")";
            }

            _eventLog.Log(EventLog.LogLevel.Warning, msg);
        }

        internal string MachineName
        {
            get
            {
                return _machineName;
            }
            // Ignored while disposing or once this instance has been found to be a second one; a
            // null value throws.
            set
            {
                if (Disposing)
                    return;

                if (_alreadyRunning)
                {
                    return;
                }
                if (value == null)
                {
                    throw new ArgumentNullException("value", @"Cannot set MachineName to <null>");
                }

                // Comparison is case-insensitive. For example, on computer "HOST1" the value
                // "host1" is stored as "", so the local machine always uses the same mutex name
                // and counts as local.
                if (String.Compare(Environment.MachineName, value, true) == 0)
                {
                    // this is the local computer name, so we really are running locally
                    _machineName = "";
                }
                else
                {
                    _machineName = value;
                }

                // The mutex is taken only after the name is normalised, because the name forms
                // part of the mutex name.
                _alreadyRunning = !GetProgramMutex();

                if (_alreadyRunning)
                {
                    // the instance already running will be busy re-initialising, which we could interpret incorrectly that this instance will be busy for
                    // ages, so we'll choose to allow some other information to be displayed about the other instance by swapping to the 'busy' control
                    // later on - and here we'll just immediately disable the ability to run this one instance...
                    SwapToCannotRun();
                    return;
                }

                _eventLog.MachineName(_machineName);
                _eventLog.Log(EventLog.LogLevel.Info, string.Format("{0} {1}", Properties.Resources.strManaging, _machineName.Length==0 ? Properties.Resources.strThisComputer:_machineName));

                // A remote name never connects: menus stay blocked and the cannot-connect pane is
                // shown.
                if (!IsLocal)
                {
                    // It's a bit silly to allow a high-level destructive action
                    // such as resetting the whole thing from across a network
                    // - it certainly makes no sense for it to be 
                    // possible to shuffle adapters around...

                    BlockMenus(true);
                    SwapToCannotConnect();
                    return;
                }

                SwapToBusy();

                // Before OnLoad the work queue is not started, so the connection is deferred to
                // OnLoad through _deferredSetName.
                if (_loaded)
                {
                    _target.StartConnection(_machineName);
                }
                else
                {
                    _deferredSetName = true;
                }
            }
        }

        private delegate void TargetCompletionEvent(Target sender, Target.ConnectionState state);

        /// <summary>
        /// Off the UI thread it re-invokes itself through Invoke; on the UI thread it does nothing
        /// further.
        /// </summary>
        void _target_CompletionEvent(Target sender, Target.ConnectionState state)
        {
            if (Disposing)
                return;

            if (InvokeRequired) {
                Invoke(new TargetCompletionEvent(_target_CompletionEvent), sender, state);
            }
        }

        /// <summary>
        /// Repeat calls return at once. The flag is set first so display updates stop. Group
        /// manager and work queue shutdowns each swallow their own exceptions, and the finally
        /// block always restores the cursor and releases the mutex. max_wait bounds the work queue
        /// shutdown.
        /// </summary>
        internal void Shutdown(TimeSpan max_wait)
        {
            if (_shuttingDown)
                return;

            _shuttingDown = true;

            // things that prevent users getting carried away...
            UseWaitCursor = true;

            refreshTimer.Stop();

            try { _groupManager.Shutdown(); }
            catch (Exception) { /* continue shutdown in spite of exceptions */ }

            try { _workQueue.Shutdown(max_wait); }
            catch (Exception) { /* continue shutdown in spite of exceptions */ }
            finally
            {
                UseWaitCursor = false;

                ReleaseProgramMutex();
            }
        }

        internal bool ShuttingDown
        {
            get { return _shuttingDown; }
        }

        internal bool EventLogVisible
        {
            get { return _eventLog.Visible; }
        }

        internal bool MasterReportVisible
        {
            get { return _masterReport.Visible; }
        }

        internal Target.ConnectionState State
        {
            get { return _target.State; }
        }

        internal bool IsSelectedItem(ObjectBase ob)
        {
            return _expandoList.IsSelected(ob);
        }

        /// <summary>
        /// True only when the target reports a connection and its state is Busy, Connected or
        /// Refreshing.
        /// </summary>
        internal bool IsConnected
        {
            get { return _target.IsConnected && (
                State == Target.ConnectionState.Busy ||
                State == Target.ConnectionState.Connected ||
                State == Target.ConnectionState.Refreshing); }
        }

        internal bool IsLocal
        {
            get { return _machineName.Length == 0; }
        }

        internal int NonDirectTeams
        {
            get { return _groupManager.NonDirectTeamCount; }
        }

        /// <summary>
        /// VLAN creation below uses the same port group limit test, so both need room for another
        /// group under the target's MaxPortGroups.
        /// </summary>
        internal bool CanCreateTeams
        {
            get
            {
                return IsConnected &&
                       _target.EFXSupportsTeams &&
                       _groupManager.HasTeamableAdapters &&
                       _groupManager.HasSpaceForANewTeam(_target.MaxPortGroups) &&
                       !BlockMenuItems;
            }
        }

        internal bool CanCreateVlans
        {
            get
            {
                return IsConnected &&
                       _target.EFXSupportsVLANs &&
                       _groupManager.HasVlanableAdapters &&
                       _groupManager.HasSpaceForANewTeam(_target.MaxPortGroups) &&
                       !BlockMenuItems;
            }
        }
        /// <summary>
        /// A new PortGroup is constructed around the port and the local is not used again. The
        /// adapter heading's listing for the port is then swapped.
        /// </summary>
        internal void ReturnPortToBasicGroup(PhysicalPort pp)
        {
            PortGroup pg = new PortGroup(pp, this);

            _expandoList.SwapAdapterExpandoListingGroup(pp);
        }

        /// <summary>
        /// Sections are written in order: target, event log, then groups.
        /// </summary>
        public void BuildReport(ReportBuilder rb)
        {
            _target.BuildReport(rb);
            _eventLog.BuildReport(rb);
            _groupManager.BuildReport(rb);
        }

        public string Report(ReportBuilder.ReportFormat fmt)
        {
            ReportBuilder rb = new ReportBuilder("Master Report", fmt);
            rb.BeginReport();
            BuildReport(rb);
            return rb.EndReport();
        }

        /// <summary>
        /// Each call builds a complete text master report.
        /// </summary>
        public override string ToString()
        {
            return Report( ReportBuilder.ReportFormat.Text );
        }

        /// <summary>
        /// Clears the list selection, the details panel and the MMC selection data;
        /// refreshGeneralMenu currently adds no other work.
        /// </summary>
        private void ClearSelection(bool refreshGeneralMenu)
        {
            _expandoList.ClearSelection();

            splitter.Panel2.Controls.Clear();

            if (_formView != null)
            {
                _formView.SelectionData.BeginUpdates();

                _formView.SelectionData.Clear();

                _formView.SelectionData.EndUpdates();

                if (refreshGeneralMenu)
                {
                    // The older view's general menu (its SamFormView.DoMenuItems) is not part of this build.
                }
            }
        }

        /// <summary>
        /// The selection and details are cleared before the groups are discarded, so no detail page
        /// still shows a discarded object.
        /// </summary>
        private void ClearExistingObjects()
        {
            ClearSelection(true);

            _groupManager.DiscardAll();
        }

        void _target_RootStateChangedEvent(Target sender, Target.ConnectionState state)
        {
        }

        private delegate void TargetStateChangedEvent(Target sender, Target.ConnectionState state);

        /// <summary>
        /// Marshals with BeginInvoke, so the target's thread does not wait. On the first Connected
        /// state (no enumerator yet) an enumeration starts, and the running view appears when
        /// enumerateTimer sees it finish. Later Connected states show the list, resize it and
        /// unblock menus directly. ConnectionStateChanged is raised for every state.
        /// </summary>
        void _target_StateChangedEvent(Target sender, Target.ConnectionState state)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new TargetStateChangedEvent(_target_StateChangedEvent), sender, state);
                return;
            }

            switch (state)
            {
                case Target.ConnectionState.Busy: SwapToBusy(); break;
                case Target.ConnectionState.CannotConnect: SwapToCannotConnect(); break;
                case Target.ConnectionState.Connected:
                    if (_workQueue.Enumerator == null)
                    {
                        EnumerateObjects(true);
                    }
                    else
                    {
                        SwapToRunning();
                        _expandoList.RefreshRequiredHeight();
                        SetSplitter();
                        BlockMenus(false);
                    }
                    break;
                case Target.ConnectionState.Connecting: SwapToConnecting(); break;
                case Target.ConnectionState.ConnectionLost: SwapToConnectionLost(); break;
                case Target.ConnectionState.DataAccessError: SwapToDataAccessError(); break;
                case Target.ConnectionState.InsufficientAccessRights: SwapToInsufficientRights(); break;
                case Target.ConnectionState.Unknown: 
                    // Hides any details page first, because the objects behind it may not exist.
                    splitter.Panel2.Controls.Clear();   // hide any detail view, since the GUI objects don't exist...
                    SwapToUnknown();
                    break;
            }

            if (ConnectionStateChanged != null)
                ConnectionStateChanged(this, state);

            _prevState = state;
        }

        private delegate void SwapToHandler(string caption, string message, Icon image);

        /// <summary>
        /// Each call builds a new MessagePane that replaces whatever Panel1 holds, including the
        /// ExpandoList, which SwapToRunning puts back. The details panel is also cleared.
        /// </summary>
        private void SwapTo(string caption, string message, Icon image)
        {
            if (InvokeRequired)
            {
                Invoke(new SwapToHandler(SwapTo), caption, message, image);
                return;
            }

            MessagePane mp = new MessagePane();
            mp.Caption = caption;
            mp.Text = message;
            // The icon is turned into a bitmap because StateImage needs an Image.
            mp.StateImage = image.ToBitmap();
            mp.Dock = DockStyle.Fill;
            mp.Location = new Point(0, 0);
            mp.Width = splitter.Panel1.ClientRectangle.Width;
            mp.Height = splitter.Panel1.ClientRectangle.Height;
            splitter.Panel1.Controls.Clear();
            splitter.Panel1.Controls.Add(mp);
            splitter.Panel2.Controls.Clear();
        }

        /// <summary>
        /// Shown when another instance holds the machine's mutex.
        /// </summary>
        private void SwapToCannotRun()
        {
            SwapTo(Properties.Resources.strRootNodeName, "This version does not support running more than one instance at a time.", SystemIcons.Information);
        }

        private void SwapToLocalOnly()
        {
            SwapTo(Properties.Resources.strRootNodeName, "This version can only be used to manage the computer in which it is being run.", SystemIcons.Information);
        }

        private void SwapToBusy()
        {
            SwapTo(Properties.Resources.strBusyCaption, Properties.Resources.strBusyMessage, SystemIcons.Information);
        }

        /// <summary>
        /// Shows the same pane as SwapToCannotConnect; the remote form puts the machine name into
        /// the resource message.
        /// </summary>
        private void SwapToDataAccessError()
        {
            if (_machineName.Length == 0)
                SwapTo(Properties.Resources.strCannotConnectCaption, Properties.Resources.strCannotConnectMessageLocal, SystemIcons.Error);
            else
                SwapTo(Properties.Resources.strCannotConnectCaption, string.Format(Properties.Resources.strCannotConnectMessageRemote, _machineName), SystemIcons.Error);
        }

        private void SwapToCannotConnect()
        {
            if (_machineName.Length == 0)
                SwapTo(Properties.Resources.strCannotConnectCaption, Properties.Resources.strCannotConnectMessageLocal, SystemIcons.Error);
            else
                SwapTo(Properties.Resources.strCannotConnectCaption, string.Format(Properties.Resources.strCannotConnectMessageRemote, _machineName), SystemIcons.Error);
        }

        /// <summary>
        /// The wording differs for local and remote targets, and only the remote text names the
        /// machine.
        /// </summary>
        private void SwapToConnectionLost()
        {
            if (_machineName.Length==0)
                SwapTo(@"Connection has been lost", @"This is highly unusual.  Please contact you System Administrator.", SystemIcons.Error);
            else
                SwapTo(@"The connection has been lost", @"The connection to " + _machineName + @" has been lost.  This means that " + Branding.strGenericProductName +
                       @" is no longer able to collect information from the computer.  Please verify that the remote computer is online and that this computer is " +
                       @"able to access it (for example by running the Ping utility).", SystemIcons.Error);
        }

        private void SwapToHostNotFound()
        {
            if (_machineName.Length==0)
                SwapTo(@"Unable to locate this computer!", @"This is highly unusual.  Please contact you System Administrator.", SystemIcons.Error);
            else
                SwapTo(@"Unable to locate the remote computer",
                       @"It has not been possible to locate " + _machineName + @".  This almost certainly means that either:" + "\r\n\r\n" +
                       @" 1) the remote computer is not online (or not running)," + "\r\n\r\n" +
                       @" 2) you have entered an incorrect remote computer name," + "\r\n\r\n" +
                       @" 3) this computer is having problems accessing your network, or," + "\r\n\r\n" +
                       @" 4) your network (for example a switch or router) has a fault.", SystemIcons.Error);
        }

        /// <summary>
        /// Names "this computer" when local and the machine name otherwise.
        /// </summary>
        private void SwapToConnecting()
        {
            SwapTo(@"Establishing a connection and initialising", @"Adapter Manager is creating a connection to the data source on " + (_machineName.Length == 0 ? "this computer" : _machineName) + @" and collecting system information.  " +
                                  "This may take a short while to complete, please be patient.", SystemIcons.Information);
        }

        private void SwapToUnknown()
        {
            SwapTo(@"Initialising", @"", SystemIcons.Information);
        }

        private void SwapToInsufficientRights()
        {
            SwapTo(Properties.Resources.strInsufficientAccessRightsCaption, Properties.Resources.strNotEnoughRights, SystemIcons.Error);
        }

        /// <summary>
        /// Puts the ExpandoList back into Panel1 in place of any message pane.
        /// </summary>
        private void SwapToRunning()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(SwapToRunning));
                return;
            }

            splitter.Panel1.Controls.Clear();
            splitter.Panel1.Controls.Add(_expandoList);
        }

        /// <summary>
        /// Moves _enumRef from 0 to 1 atomically and returns true only for the caller that made
        /// that change. For example, a first call sees 0 and gets true, and a second call sees 1
        /// and gets false.
        /// </summary>
        private bool GetEnumerationLock()
        {
            return Interlocked.CompareExchange(ref _enumRef, 1, 0) == 0;
        }

        /// <summary>
        /// Moves 1 back to 0; if the lock is not held it does nothing.
        /// </summary>
        private void ReleaseEnumerationLock()
        {
            Interlocked.CompareExchange(ref _enumRef, 0, 1);
        }

        /// <summary>
        /// Going busy marks the target busy, blocks menus, shows the wait cursor, clears the
        /// selection and caps the list height at 250 px: a distance of 400 becomes 250, while 180
        /// stays 180. Leaving busy resets the expandos and recalculates the splitter from the
        /// required height.
        /// </summary>
        private void BusyState(bool enabled)
        {
            _target.Busy = enabled;
            BlockMenus(enabled);
            this.UseWaitCursor = enabled;
            if (enabled)
            {
                ClearSelection(false);
                splitter.SplitterDistance = Math.Min(250, splitter.SplitterDistance);
            }
            else
            {
                _expandoList.SetExpandoDisplayDefault();
                _expandoList.RefreshRequiredHeight();
                SetSplitter();
            }
        }

        /// <summary>
        /// Off the UI thread only reset is forwarded, through the one-argument overload, which
        /// always passes gotoBusy as true. The call does nothing unless the target is connected,
        /// the queue may invoke and the enumeration lock is free. The lock stays held until
        /// enumerateTimer_Tick sees the refresh finish.
        /// </summary>
        private void EnumerateObjects(bool reset, bool gotoBusy)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EnumerateObjectsHandler(EnumerateObjects), reset);
                return;
            }

            if (!IsConnected || !_workQueue.CanInvoke || !GetEnumerationLock())
                return;
            
            if (gotoBusy)
                BusyState(true);

            if (reset)
                ClearExistingObjects();

            // The refresh count is taken before the refresh is forced, so the timer can tell when
            // a newer refresh has finished.
            _lastRefresh = _groupManager.RefreshCount;

            enumerateTimer.Enabled = true;  // this is the timer that will detect when the refresh is complete...

            _groupManager.ForceRefresh();

            // The enumerator is installed only once; later calls only force a refresh.
            if (_workQueue.Enumerator == null)
                _workQueue.Enumerator = _groupManager.UpdateData;
        }

        private delegate void EnumerateObjectsHandler(bool reset);

        /// <summary>
        /// Always passes gotoBusy as true, so the view becomes busy during the enumeration.
        /// </summary>
        private void EnumerateObjects(bool reset)
        {
            EnumerateObjects(reset, true);
        }

        /// <summary>
        /// Re-arms itself each second until the group manager has refreshed past _lastRefresh, then
        /// leaves the busy state and frees the enumeration lock. On shutdown it returns with the
        /// timer off and the lock still held, so no further enumeration starts.
        /// </summary>
        private void enumerateTimer_Tick(object sender, EventArgs e)
        {
            // normally "the world says" stop this at once, but once in a while
            // it takes a while for the enumeration to complete, and thus the
            // timer to have to fire again...

            enumerateTimer.Enabled = false;

            if (_shuttingDown)
                return;

            if (!_groupManager.HasRefreshed(_lastRefresh))
            {
                enumerateTimer.Enabled = true;
                return;
            }

            BusyState(false);

            ReleaseEnumerationLock();
        }

        /// <summary>
        /// rh is the list's required height plus the splitter bar's height. If the current distance
        /// is smaller, rh is clamped to between 100 and the client height minus 250. For example,
        /// with a required height of 300 and a 4 px bar, rh is 304; with a distance of 247 and a
        /// height of 440 it becomes 190. A distance already at least rh is set to exactly rh.
        /// </summary>
        private void SetSplitter()
        {
            int rh = _expandoList.RequiredHeight + splitter.SplitterRectangle.Height;

            // if the splitter distance is smaller than the required height, constrain the
            // required height to the space available
            if (splitter.SplitterDistance < rh)
            {
                rh = Math.Max( 100, Math.Min(ClientRectangle.Height - 250, rh));
            }

            splitter.SplitterDistance = rh;
        }

        /// <summary>
        /// A right double click toggles expert mode, saves it and passes it to the group manager. A
        /// left double click resets the splitter to fit the list.
        /// </summary>
        private void splitter_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right && e.Clicks == 2) {
                // toggle enhanced mode
                Velnedor.Sam.Properties.Settings s = _settingsManager.BeginSaveSettings();
                s.ExpertMode = ! s.ExpertMode;
                _settingsManager.EndSaveSettings();

                _groupManager.EnhancedMode = s.ExpertMode;
            } 
            else if (e.Button == MouseButtons.Left && e.Clicks == 2) {
                // reset heights
                SetSplitter();
            }
        }
        
        /// <summary>
        /// The team/VLAN wizard works on the Velnedor.Efx object model: a target connected to this
        /// console's machine, made when a wizard is first started. The wizard is given no node to
        /// start from (this console's groups and adapters are not nodes of that model).
        /// </summary>
        private Velnedor.Efx.EfxTarget WizardTarget
        {
            // The connection uses the machine name current at first use; later changes to
            // MachineName do not reconnect it.
            get
            {
                if (_wizardTarget == null)
                {
                    _wizardTarget = new Velnedor.Efx.EfxTarget();
                    _wizardTarget.Connect(_machineName);
                }
                return _wizardTarget;
            }
        }

        /// <summary>
        /// Menus are blocked while the wizard runs. Once it is shown the target is marked busy, and
        /// wiz_CompletionEvent clears both.
        /// </summary>
        internal void ActionCreateVlanWizard()
        {
            BlockMenus(true);

            // third parameter -> isn't based on an existing group, and wire is in a suitable state...
            CreateTeamWizard wiz = new CreateTeamWizard(WizardTarget, EFX_PortGroup.GroupTypeEnum._VlanGroup, null);

            wiz.CompletionEvent += new Velnedor.Controls.Wizard.CompletionEventDelegate(wiz_CompletionEvent);

            if (!wiz.ShowWizard(this))
            {
                return;
            }

            _target.Busy = true;
        }


        /// <summary>
        /// Same flow as ActionCreateVlanWizard, but for a fault-tolerant group.
        /// </summary>
        internal void ActionCreateTeamWizard()
        {
            BlockMenus(true);

            // third parameter -> isn't based on an existing group, and wire is in a suitable state...
            CreateTeamWizard wiz = new CreateTeamWizard(WizardTarget, EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup, null);

            wiz.CompletionEvent += new Velnedor.Controls.Wizard.CompletionEventDelegate(wiz_CompletionEvent);

            if (!wiz.ShowWizard(this))
            {
                return;
            }

            _target.Busy = true;
        }

        /// <summary>
        /// Runs for every closure reason and undoes the busy flag and menu block set when the
        /// wizard was started.
        /// </summary>
        private void wiz_CompletionEvent(Velnedor.Controls.Wizard sender, Velnedor.Controls.Wizard.ClosureReason code)
        {
            _target.Busy = false;
            BlockMenus(false);
        }

        private delegate bool SwapPortToFTGroupHandler(PhysicalPort pp, PortGroup newPg);

        /// <summary>
        /// Runs synchronously on the UI thread. The port is added to the new group first, and the
        /// old group is disposed only after that succeeds; on failure the old group is left as it
        /// was and false is returned.
        /// </summary>
        internal bool SwapPortToVlanGroup(PhysicalPort pp, PortGroup newPg)
        {
            // as in SwapPortToFTGroup:
            // the Remove and the Create need to be performed while isolated
            // from the unpredictable/reentrant nature of the event-driven display code

            if (InvokeRequired)
            {
                return ((bool)Invoke(new SwapPortToFTGroupHandler(SwapPortToVlanGroup), pp, newPg));
            }

            PortGroup oldPg = pp.Group;

            // add 'pp' to the new group before it is displayed...

            if (!newPg.Add(pp, false))
            {
                return false;
            }

            oldPg.Dispose();
        
            return true;
        }

        /// <summary>
        /// Unlike SwapPortToVlanGroup, the port leaves and the old group is disposed before the
        /// add. If the add fails, false is returned with the port left without a group.
        /// </summary>
        internal bool SwapPortToFTGroup(PhysicalPort pp, PortGroup newPg)
        {
            // the remove and the create need to be performed while we're isolated from the event-driven
            // usability of the GUI controls

            if (InvokeRequired)
            {
                return ((bool)Invoke(new SwapPortToFTGroupHandler(SwapPortToFTGroup), pp, newPg));
            }

            PortGroup oldPg = pp.Group;

            oldPg.RemoveObject(pp);
            pp.Group = null;

            oldPg.Dispose();

            if (!newPg.Add(pp, false))
            {
                return false;
            }

            _eventLog.Log(EventLog.LogLevel.Info, string.Format(Properties.Resources.strCreatedTeam, newPg.Name));

            return true;
        }

        /// <summary>
        /// The team is the wrapped PortGroup or the wrapped object's group, for example the team of
        /// a Vlan from its menu. If the warning setting is still 0, the dialog's checkbox stores 1
        /// or 2. Declining unblocks menus. Otherwise the view goes busy and the deletion is queued
        /// as an EFX action.
        /// </summary>
        internal void ActionDeleteTeam(ActionWrapper aw)
        {
            BlockMenus(true);

            PortGroup pg;

            if (aw.Obj is PortGroup)
            {
                pg = (PortGroup)aw.Obj;
            }
            else
            {
                pg = aw.Obj.Group;
            }

            Velnedor.Sam.Properties.Settings s = _settingsManager.GetCurrentSettings();

            if (Const.ShowWarning(s.WarnOnTeamDelete)) {
                YesNoDialog ynd = new YesNoDialog(Properties.Resources.strDeleteThisTeamTitle, Properties.Resources.strDeleteThisTeam, s.WarnOnTeamDelete);
                DialogResult dr = ynd.ShowDialog(this);

                if (s.WarnOnTeamDelete == 0)
                {
                    s = _settingsManager.BeginSaveSettings();
                    s.WarnOnTeamDelete = ynd.ShowWarningInFuture ? 1 : 2;
                    _settingsManager.EndSaveSettings();
                }

                if (dr != DialogResult.Yes)
                {
                    BlockMenus(false);
                    return;
                }

            }

            BusyState(true);

            _workQueue.QueueEfxAction(new WorkQueues.EfxActionDelegate(ActionDeleteTeam_EfxAction), pg, null);
        }

        /// <summary>
        /// Logs while the group's name is still available, deletes it, then re-enumerates without
        /// going busy again, because the view is already busy.
        /// </summary>
        private void ActionDeleteTeam_EfxAction(ObjectBase ob, object[] data)
        {
            PortGroup pg = ob as PortGroup;
            _eventLog.Log(EventLog.LogLevel.Info, string.Format(Properties.Resources.strDeletedTeam, pg.Name));
            pg.DeleteGroup();
            EnumerateObjects(true, false);
        }

        /// <summary>
        /// The wizard is given the existing group's type. A cancelled wizard unblocks menus, and a
        /// shown one marks the target busy until completion.
        /// </summary>
        internal void ActionAddVLAN(ActionWrapper aw)
        {
            BlockMenus(true);

            PortGroup pg;

            if (aw.Obj is PortGroup)
            {
                pg = (PortGroup)aw.Obj;
            }
            else
            {
                pg = aw.Obj.Group;
            }

            // based on an existing group, so no need to check the wire... (the wizard is not given
            // the group itself: see WizardTarget)
            CreateTeamWizard wiz = new CreateTeamWizard(WizardTarget, pg.GroupType, null);

            wiz.CompletionEvent += new Velnedor.Controls.Wizard.CompletionEventDelegate(wiz_CompletionEvent);
            if (!wiz.ShowWizard(this))
            {
                BlockMenus(false);
                return;
            }

            _target.Busy = true;
        }

        /// <summary>
        /// Proceeds only when the adapter's WMI state is OK or Down; otherwise a warning is shown
        /// and menus are unblocked.
        /// </summary>
        internal void ActionCreateVLAN(ActionWrapper aw)
        {
            BlockMenus(true);

            PhysicalPort pp = (PhysicalPort)aw.Obj;

            if (pp.WmiState != ObjectState.State.OK && pp.WmiState != ObjectState.State.Down)
            {
                MessageBox.Show(this, "It is not currently possible to create a VLAN for this adapter.", "Cannot proceed", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                BlockMenus(false);
                return;
            }

            CreateTeamWizard wiz = new CreateTeamWizard(WizardTarget, EFX_PortGroup.GroupTypeEnum._VlanGroup, null);
            wiz.CompletionEvent += new Velnedor.Controls.Wizard.CompletionEventDelegate(wiz_CompletionEvent);

            if (!wiz.ShowWizard(this))
            {
                BlockMenus(false);
                return;
            }

            _target.Busy = true;
        }

        /// <summary>
        /// Has an empty body, so the EditVLAN verb takes no action.
        /// </summary>
        internal void ActionEditVLAN(ActionWrapper aw)
        {

        }

        /// <summary>
        /// Uses the same first-use warning rule as ActionDeleteTeam with WarnOnVLANDelete. Menus
        /// stay blocked until DeleteVLAN_EfxAction or the following enumeration releases them.
        /// </summary>
        internal void ActionDeleteVLAN(ActionWrapper aw)
        {
            BlockMenus(true);

            Vlan vl = (Vlan)aw.Obj;
            PortGroup pg = vl.Group;

            Velnedor.Sam.Properties.Settings s = _settingsManager.GetCurrentSettings();

            if (Const.ShowWarning(s.WarnOnVLANDelete)) {
                YesNoDialog ynd = new YesNoDialog(Properties.Resources.strDeleteThisVLANTitle, Properties.Resources.strDeleteThisVLAN, s.WarnOnVLANDelete);
                DialogResult dr = ynd.ShowDialog(this);

                if (s.WarnOnVLANDelete == 0)
                {
                    s = _settingsManager.BeginSaveSettings();
                    s.WarnOnVLANDelete = ynd.ShowWarningInFuture ? 1 : 2;
                    _settingsManager.EndSaveSettings();
                }

                if (dr != DialogResult.Yes)
                {
                    BlockMenus(false);
                    return;
                }
            }

            _eventLog.Log(EventLog.LogLevel.Info, string.Format("{0} {1} {2} {3}", Properties.Resources.strDeletingVLAN, vl.Name, pg.IsTeam ? Properties.Resources.strfromTeam : Properties.Resources.strfromVLAN, pg.Name));

            DeleteVlan(vl);
        }

        private delegate void DeleteVlanHandler(Vlan vl);

        /// <summary>
        /// Runs on the UI thread: shows the wait cursor, clears the selection so no page shows the
        /// VLAN, then queues the deletion.
        /// </summary>
        internal void DeleteVlan(Vlan vl)
        {
            if (InvokeRequired)
            {
                Invoke(new DeleteVlanHandler(DeleteVlan), vl);
                return;
            }

            UseWaitCursor = true;
            
            ClearSelection(true);

            _workQueue.QueueEfxAction(new WorkQueues.EfxActionDelegate(DeleteVLAN_EfxAction), vl, null);
        }

        /// <summary>
        /// A failed delete forces a rescan. A successful delete that leaves a non-team group with
        /// no VLANs also deletes that group and rescans. Otherwise only the cursor and menus are
        /// restored.
        /// </summary>
        private void DeleteVLAN_EfxAction(ObjectBase ob, object[] data)
        {
            Vlan vl = ob as Vlan;
            PortGroup pg = vl.Group;

            bool needsRescan = ! pg.DeleteVLAN(vl);

            if (!needsRescan && !pg.IsTeam && pg.VLANCount==0) {
                pg.DeleteGroup();
                needsRescan = true;
            }

            if ( needsRescan )
            {
                EnumerateObjects(true);
            }
            else
            {
                UseWaitCursor = false;
                BlockMenus(false);
            }
        }
        
        /// <summary>
        /// Menus are not blocked before the dialog, so declining simply returns. The log line ends
        /// with an empty fifth part when the team is kept. removeTeam travels to the queued action
        /// in the data array.
        /// </summary>
        internal void ActionRemoveAdapter(ActionWrapper aw, bool removeTeam)
        {
            PhysicalPort pp = (PhysicalPort) aw.Obj;

            Velnedor.Sam.Properties.Settings s = _settingsManager.GetCurrentSettings();

            if (Const.ShowWarning(s.WarnOnAdapterRemove)) {
                YesNoDialog ynd = new YesNoDialog(Properties.Resources.strRemoveThisAdapterTitle, Properties.Resources.strRemoveThisAdapter, s.WarnOnAdapterRemove);
                DialogResult dr = ynd.ShowDialog(this);

                if (s.WarnOnAdapterRemove == 0)
                {
                    s = _settingsManager.BeginSaveSettings();
                    s.WarnOnAdapterRemove = ynd.ShowWarningInFuture ? 1 : 2;
                    _settingsManager.EndSaveSettings();
                }

                if (dr != DialogResult.Yes)
                {
                    return;
                }
            }

            _eventLog.Log(EventLog.LogLevel.Info, string.Format("{0} {1} {2} {3} {4}", Properties.Resources.strRemovingAdapter, pp.Name, pp.Group.IsTeam ? Properties.Resources.strfromTeam : Properties.Resources.strfromVLAN, pp.Group.Name, removeTeam ? Properties.Resources.strDeletingTheTeam : ""));

            BusyState(true);

            _workQueue.QueueEfxAction(new WorkQueues.EfxActionDelegate(ActionRemoveAdapter_EfxAction), pp, new object[] { removeTeam });
        }

        /// <summary>
        /// The group is read before the port is removed so it can still be deleted afterwards when
        /// removeTeam is true.
        /// </summary>
        private void ActionRemoveAdapter_EfxAction(ObjectBase ob, object[] data)
        {
            PhysicalPort pp = ob as PhysicalPort;
            bool removeTeam = (bool) data[0];
            PortGroup pg = pp.Group;
            // gets it out of the operating pool ...
            pp.RemoveFromGroup();
            if (removeTeam) {
                pg.DeleteGroup();
            }

            EnumerateObjects(true);
        }

        /// <summary>
        /// The group selects and adds the adapter itself, given this control.
        /// </summary>
        internal void ActionAddAdapter(ActionWrapper aw)
        {
            PortGroup pg = (PortGroup) aw.Obj;
            pg.SelectAndAddAdapter(this);
        }

        /// <summary>
        /// Logs the target ("this computer" when local), then re-enumerates with a reset of
        /// existing objects.
        /// </summary>
        internal void ActionRescan()
        {
            _eventLog.Log(EventLog.LogLevel.Info, string.Format("{0} {1}", Properties.Resources.strRescan, _machineName.Length == 0 ? Properties.Resources.strThisComputer : _machineName));
            EnumerateObjects(true);
        }

        /// <summary>
        /// Refused with a message when minimum EFX is unsupported. When ask is false the dialog is
        /// built but not shown and the result stays Yes. The reset is logged as a warning and
        /// queued with no object.
        /// </summary>
        internal void ActionReset(bool ask)
        {
            if (!_target.SupportsMinimumEfx)
            {
                MessageBox.Show(Properties.Resources.strCannotReset);
                return;
            }

            DialogResult dr = DialogResult.Yes;

            YesNoDialog rd = new YesNoDialog(Properties.Resources.strConfirmAction, Properties.Resources.strProceedWithResetMessage, false);

            if (ask)
            {
                dr = rd.ShowDialog(this);
            }

            if (DialogResult.Yes == dr)
            {
                _eventLog.Log(EventLog.LogLevel.Warning, string.Format("{0} {1}", Properties.Resources.strReset, _machineName.Length == 0 ? Properties.Resources.strThisComputer : _machineName));
                BusyState(true);

                _workQueue.QueueEfxAction(new WorkQueues.EfxActionDelegate(ActionReset_EfxAction), null, null);
            }
        }

        /// <summary>
        /// Resets the target's port group state, then re-enumerates from scratch.
        /// </summary>
        void ActionReset_EfxAction(ObjectBase ob, object[] data)
        {
            Reset();

            EnumerateObjects(true);
        }

        /// <summary>
        /// Reconnects to the current machine name, with an empty name for the local computer.
        /// </summary>
        internal void ActionConnect()
        {
            _target.StartConnection(_machineName);
        }

        /// <summary>
        /// Toggling visibility raises VisibleChanged, which _child_VisibleChanged handles.
        /// </summary>
        internal void ActionToggleEventLogVisible()
        {
            _eventLog.Visible = !_eventLog.Visible;
        }

        internal void ActionToggleMasterReportVisible()
        {
            _masterReport.Visible = !_masterReport.Visible;
        }

        /// <summary>
        /// Saves the new splitter distance, which the constructor restores on the next start.
        /// </summary>
        private void splitter_SplitterMoved(object sender, SplitterEventArgs e)
        {
            Velnedor.Sam.Properties.Settings s = _settingsManager.BeginSaveSettings();

            s.splitterY = splitter.SplitterDistance;

            _settingsManager.EndSaveSettings();
        }
    }
}
