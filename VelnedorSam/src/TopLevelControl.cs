/*
 * Hosts the adapter manager. It builds a MainView of port, team and third-party nodes from an
 * EfxTarget, shows a MessagePane in place of that view while the target connects, refreshes or
 * fails, and loads and saves view options through SerialRead and SerialWrite. Target events can
 * arrive off the UI thread, so handlers re-post themselves with Invoke or BeginInvoke before
 * touching controls. A refresh either rebuilds the node list or reconciles it in place, and both
 * paths resume the background work suspended when the refresh event arrived. A _shutdown flag,
 * guarded by _shutdownLock, lets Shutdown run once and turns later callbacks into no-ops. The
 * second half is a test interface: it selects nodes by name, lists and calls menu callbacks by
 * reflection, and reports readiness through UTReady.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;
using Velnedor.Efx;
using Velnedor.Controls;
using Microsoft.Win32;
using System.Drawing;
using System.Collections.Generic;
using System.Threading;
using Velnedor.Sam.Wizards;
using System.Text;
using Velnedor.Sam.Properties;

namespace Velnedor.Sam {
    /// <summary>
    /// The TopLevelControl is the top-level user control which contains all of the elements which make up
    /// the adapter manager.
    /// 
    /// It can be seen as the views controller in the Model-View-Controller paradigm, but its true purpose is
    /// to enforce hierarchy.
    /// </summary>
    public class TopLevelControl : UserControl, ILongJob {

        #region Nested classes
        /// <summary>
        /// Describes one menu item for the menu trial run. Method is the base name, and the two
        /// properties derive member names from it. For example, Method "BootRom" gives Support
        /// "SupportBootRom" and Close "CloseBootRom". CanClose picks between calling that Close
        /// method and closing every window of the node.
        /// </summary>
        private struct UTSandM {

            /// <summary>
            /// Called by UTTryNodeMenu with the node, after the item's window has been opened and a
            /// one-second pause has passed.
            /// </summary>
            public delegate void ExerciseHandler(NodeBase node);

            public readonly string Method;
            public readonly bool CanClose;
            public readonly ExerciseHandler Exerciser;

            /// <summary>
            /// With this constructor CanClose is false, so the trial closes the item with
            /// CloseAllWindowsNow, and no exerciser runs.
            /// </summary>
            public UTSandM(string meth) {
                Method = meth;
                CanClose = false;
                Exerciser = null;
            }

            public UTSandM(string meth, bool canClose) {
                Method = meth;
                CanClose = canClose;
                Exerciser = null;
            }

            public UTSandM(string meth, bool canClose, ExerciseHandler handler) {
                Method = meth;
                CanClose = canClose;
                Exerciser = handler;
            }

            public UTSandM(string meth, ExerciseHandler handler) {
                Method = meth;
                CanClose = false;
                Exerciser = handler;
            }

            /// <summary>
            /// Names the IMenuCallback property that UTTryNodeMenu reads with GetProperty; only a
            /// value of Show lets the item be opened or closed. A value that does not match a
            /// declared property makes InvokeMember throw.
            /// </summary>
            public string Support { get { return _supportAccessorPfx + Method; } }
            /// <summary>
            /// Invoked on the node's own runtime type, not on the interface, and only when CanClose
            /// is true.
            /// </summary>
            public string Close { get { return "Close" + Method; } }
        };

        /// <summary>
        /// Carries a search target into a UTEnumerateNodes callback and carries the result back
        /// out. The callback sets Located and Node; the caller reads them once the walk returns.
        /// SelectNode decides whether a match is also made the current selection.
        /// </summary>
        private class UTSelectData {
            internal bool Located;
            internal readonly string Name;
            internal NodeBase Node;
            internal readonly bool SelectNode;
            internal readonly string GroupName;

            /// <summary>
            /// SelectNode defaults to true and GroupName stays null, so this form is only for
            /// searches that match on Name alone.
            /// </summary>
            internal UTSelectData(string name) {
                Name = name;
                Located = false;
                Node = null;
                SelectNode = true;
            }

            /// <summary>
            /// Passing false finds a node without changing the current selection; UTGetGroupId
            /// relies on this.
            /// </summary>
            internal UTSelectData(string name, bool select) {
                Name = name;
                Located = false;
                Node = null;
                SelectNode = select;
            }
            /// <summary>
            /// Used for VLAN lookups: GroupName is matched against the parent team and Name against
            /// one of its children.
            /// </summary>
            internal UTSelectData(string name, string groupName, bool select) {
                Name = name;
                GroupName = groupName;
                Located = false;
                Node = null;
                SelectNode = select;
            }
        }

        /// <summary>
        /// Input and output for UTGetMenuCallback: Name is the node to find, and Items is filled
        /// only when Located becomes true; otherwise it stays null.
        /// </summary>
        private class GetMenuData {
            internal readonly string Name;
            internal bool Located;
            internal string[] Items;
            internal GetMenuData(string name) {
                Name = name;
            }
        }
        #endregion

        #region private constants

        /// <summary>
        /// In reflection, a property's getter appears as a method named get_ followed by the
        /// property name. This prefix therefore selects the getters of the Support properties, and
        /// removing it leaves the base name: get_SupportReset becomes Reset.
        /// </summary>
        private const string _supportPfx = "get_Support";
        /// <summary>
        /// Joined to a base name to form the property name that InvokeMember reads with
        /// BindingFlags.GetProperty. For example, "Statistics" becomes "SupportStatistics".
        /// </summary>
        private const string _supportAccessorPfx = "Support";

        #endregion

        #region public constants

        /// <summary>
        /// Base names of menu items. Each value is used verbatim to build IMenuCallback member
        /// names, so it has to match a declared Support property and method exactly. A mismatch
        /// throws inside UTTryNodeMenu, and UTTryAllMenuItems reports that as a failed run.
        /// </summary>
        public const string UTCableDiagnosticMenuItem = "CableDiags";
        public const string UTDriverDiagnosticsMenuItem = "DriverDiags";
        public const string UTLedFlashMenuItem = "LedFlashing";
        public const string UTStatisticsMenuItem = "Statistics";
        public const string UTConfigurationMenuItem = "TaskOffload";
        public const string UTBootRomConfigurationMenuItem = "BootRom";
        public const string UTShowGraphsMenuItem = "ShowGraphs";
        public const string UTReceiveUmbGraphMenuItem = "RxUmbGraph";
        public const string UTTransmitUmbGraphMenuItem = "TxUmbGraph";
        public const string UTReceivePacketSizeGraphMenuItem = "RxPacketSizeGraph";
        public const string UTTransmitPacketSizeGraphMenuItem = "TxPacketSizeGraph";
        public const string UTSnrGraphMenuItem = "SnrGraph";
        public const string UTTemperatureGraphMenuItem = "TemperatureGraph";
        public const string UTAddVlanMenuItem = "AddVlan";
        public const string UTDeleteVlanMenuItem = "DeleteVlan";
        public const string UTDeleteTeamMenuItem = "DeleteTeam";
        public const string UTAddNetworkAdapterMenuItem = "AddNetworkAdapter";
        public const string UTManageTeamMenuItem = "ManageTeam";
        public const string UTDeleteAllVlansMenuItem = "DeleteAllVlans";
        public const string UTAddTeamVlanMenuItem = "AddTeamVlan";
        public const string UTRemoveAdapterMenuItem = "RemoveAdapter";

        #endregion

        #region internal types
        /// <summary>
        /// Type of method which is called when the display is refreshed
        /// </summary>
        /// <param name="sender">The TopLevelControl whose display is being refreshed</param>
        public delegate void DisplayRefreshedHandler(TopLevelControl sender);

        /// <summary>
        /// The delegate types below mirror the signatures of methods that re-post themselves
        /// through Control.Invoke or BeginInvoke. Invoke needs a delegate whose parameters match
        /// the argument array it is given.
        /// </summary>
        private delegate void ShowLongJobHandler(bool show);
        private delegate void StateChangedEventHandler(EfxTarget sender, EfxTarget.ConnectionState state);
        private delegate bool UTConfigureTeamHandler();
        private delegate bool UTCreateTeamHandler();
        private delegate bool UTDeleteCurrentTeamHandler();
        /// <summary>
        /// The ref parameter comes back through the argument array passed to Invoke, and
        /// UTGetGroupId copies args[1] out of it after the call.
        /// </summary>
        private delegate UInt64 UTGetGroupIdHandler(string name, ref uint groupType);
        private delegate Int32 UTGetSelectedNodeChildCountHandler(ChildCountType type);
        private delegate String UTGetSelectedNodeNameHandler();
        private delegate bool UTSelectFirstAdapterHandler(string groupName);
        private delegate bool UTSelectFirstVlanHandler(string groupName);
        private delegate bool UTSelectGroupHandler(string name);
        private delegate bool UTSelectPortHandler(string name);
        private delegate bool UTSelectVlanHandler(string groupName, string name);
        /// <summary>
        /// The out parameter is passed as an array slot for the same reason; UTSelectionTest reads
        /// args[0] after Invoke returns.
        /// </summary>
        private delegate bool UTSelectionTestHandler(out string result);
        private delegate void UTTrySupportHandler(NodeBase node, UTSandM sm, bool close);
        #endregion

        #region Private fields
        //The component containing all of the "entry point" UI element, too.
        private MainView _expanderView;

        //The MmcMessagePane has a number of states, selected by its various "Show" methods, which
        //display an error and explain how to correct it.
        private MessagePane _messagePane;

        //The main means of data access...
        private SerialRead _serialRead;

        //If (and only if) running in MMC, the SAM display is hosted in an MMC FormView.
        private SamFormView _formView;

        //All access to actual device control and data is done through this object.
        private EfxTarget _target;

        //True when shutting down; only done once.
        private bool _shutdown;

        //This object controls the looks, contents, and actions associated with the SAM's MMC Result menu.
        private MmcMenu _mmcMenu;

        //Instance of a dialog to cover any long-running jobs.
        private LongJob _longJob;

        //Guards the shutdown flag.
        private object _shutdownLock;

        /// <summary>
        /// Owns both image lists created in InitializeComponent, and Dispose disposes it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ImageList nodeIcons2k3;
        private System.Windows.Forms.ImageList nodeIcons2k8;

        /// <summary>
        /// Backing store for UTReadyFlag. UTReset and UTRefresh clear it, and FillExpanderView sets
        /// it when a rebuild finishes.
        /// </summary>
        private bool _utReady;
        private string _domainUser = string.Empty;
        #endregion

        #region Constructor and Form Initialization

        /// <summary>
        /// Constructor for TopLevelControl, instantiated in either SAM.exe or SAM.msc.
        /// Gets everything going, setting up the various UI elements.
        /// </summary>
        public TopLevelControl() {
            // Created first, because Shutdown and RefreshMmcMenu lock on it and Shutdown can be
            // triggered by HandleDestroyed.
            _shutdownLock = new object();
            _serialRead = new SerialRead();
            InitializeComponent();
            _longJob = new LongJob();
            // The target reports long-running work back through this control's ILongJob methods,
            // so the progress dialog is owned by this control.
            _target = new EfxTarget();
            _target.LongJob = this;
            // Both subscriptions exist before any connect request is made in SetMachineName, so no
            // state change or refresh is lost. The handlers marshal to the UI thread themselves.
            _target.StateChangedEvent += _target_StateChangedEvent;
            _target.RefreshedEvent += _target_RefreshedEvent;
            // The message pane is added first and held at child index 0, the front of the z-order.
            // InitExpanderView then moves the view to the last index, behind the pane.
            InitMessagePane();
            InitExpanderView();

            // Losing the window handle triggers Shutdown, which saves options and column sizes.
            // The _shutdown flag makes a second call return at once.
            HandleDestroyed += TopLevelControl_HandleDestroyed;
        }
        private void TopLevelControl_HandleDestroyed(object sender, EventArgs e) {
            Shutdown();
        }

        #region Initialization
        /// <summary>
        /// Create the Velnedor.Controls.ExpanderView UI which views the driver.
        /// </summary>
        private void InitExpanderView() {
            //First, create the view.
            _expanderView = new MainView(this);
            // Setting the child index to Count - 1 places the view at the back, so the message
            // pane at index 0 covers it whenever both are visible.
            Controls.Add(_expanderView);
            Controls.SetChildIndex(_expanderView, Controls.Count - 1);

            //Now the options/configuration
            //First global
            _serialRead.MoveToGlobal();
            // Each option is read under the same key that Shutdown writes it back with. Renaming a
            // key on one side only means the saved value is never read back.
            _expanderView.FormattedNumbers = _serialRead.GetValue("FormattedValues", true);
            _expanderView.ValuesInBitsPerSecond = _serialRead.GetValue("BitsPerSecond", true);
            _expanderView.CommaNumbers = _serialRead.GetValue("CommaNumbers", true);
            _expanderView.PromptOnGroupDelete = _serialRead.GetValue("PromptOnGroupDelete", true);
            _expanderView.PromptOnReset = _serialRead.GetValue("PromptOnReset", true);
            _expanderView.PromptOnRemove = _serialRead.GetValue("PromptOnRemove", true);
            _expanderView.KeepOnTop = _serialRead.GetValue("KeepOnTop", true);

            //and the locals
            _expanderView.ConfigReader = _serialRead;

            //Indicate that there should be no BorderStyle, so only our down selected "flat" border should be shown
            _expanderView.BorderStyle = BorderStyle.None;
            //Fill in the columns
            var caption_InterfaceName = new ExpanderViewColumn(Resources.strNetworkInterface,
                                                        _serialRead.GetValue("InterfaceNameColumnWidth", 160));
            caption_InterfaceName.Visible = _serialRead.GetValue("InterfaceNameColumnVisible", true);
            var caption_Transmit = new ExpanderViewColumn(Resources.strColumnTransmitBytes,
                                                        _serialRead.GetValue("TransmitColumnWidth", 100));
            caption_Transmit.Alignment = ExpanderViewColumn.ExpanderViewColumnAlignment.ALIGN_RIGHT;
            caption_Transmit.Visible = _serialRead.GetValue("TransmitColumnVisible", true);
            var caption_Receive = new ExpanderViewColumn(Resources.strColumnReceiveBytes,
                                                         _serialRead.GetValue("ReceiveColumnWidth", 100));
            caption_Receive.Alignment = ExpanderViewColumn.ExpanderViewColumnAlignment.ALIGN_RIGHT;
            caption_Receive.Visible = _serialRead.GetValue("ReceiveColumnVisible", true);
            // Column order is fixed here as Name, Interface, Transmit, Receive. Shutdown saves
            // widths and visibility by index 0 to 3, so a new column has to go after these or the
            // saved keys shift onto the wrong columns.
            _expanderView.Columns.AddRange(new[] {
                    new ExpanderViewColumn(Resources.strColumnName,
                        _serialRead.GetValue("NameColumnWidth", 300)),
                    caption_InterfaceName,
                    caption_Transmit,
                    caption_Receive,
                });

            // The detail text is gray and the expanded nodes get a border. The colours below give
            // a light top-to-bottom gradient, 248 fading to 228 on each channel.
            _expanderView.ExpandedBorder = true;
            _expanderView.DetailForeColor = Color.Gray;

            Color barColor = _expanderView.BorderColor;
            _expanderView.BorderColor = Color.FromArgb(255, 214, 211, 214);
            int greyTop = 248;
            int greyBtm = 228;
            _expanderView.BackColorTop = Color.FromArgb(255, greyTop, greyTop, greyTop);
            _expanderView.BackColorBottom = Color.FromArgb(255, greyBtm, greyBtm, greyBtm);

            // Placed at the origin, sized to the client area and anchored on all four sides, so
            // the view grows and shrinks with this control.
            _expanderView.Parent = this;
            _expanderView.Location = new Point(0, 0);
            _expanderView.Size = ClientRectangle.Size;
            _expanderView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _expanderView.Visible = true;
        }

        //Initialize the message pane
        private void InitMessagePane() {
            _messagePane = new MessagePane();
            Controls.Add(_messagePane);
            // Index 0 keeps the pane in front of the view, and DockStyle.Fill makes it cover the
            // whole control while it is shown.
            Controls.SetChildIndex(_messagePane, 0);
            _messagePane.Parent = this;
            _messagePane.Dock = DockStyle.Fill;
            _messagePane.Visible = true;
        }
        #endregion
        #endregion

        #region Access to underlying data structures
        internal SamFormView FormView {
            get {
                try {
                    return _formView;
                } catch (System.IO.FileNotFoundException) {
                    //Silly bug with MMC help requestor. Eat it.
                    return null;
                }
            }
            // Each assignment builds a new MmcMenu for the given view and refreshes it right away.
            // UsingMMC becomes true as soon as this value is non-null.
            set {
                _formView = value;
                _mmcMenu = new MmcMenu(_formView);
                RefreshMmcMenu();
            }
        }
        /// <summary>
        /// Runs on any thread. Off the UI thread it re-posts itself with BeginInvoke and ignores a
        /// failure to post. On the UI thread it checks _shutdown again inside the lock, because
        /// Shutdown may have set the flag after the outer check.
        /// </summary>
        private void RefreshMmcMenu() {
            if (UsingMMC && !_shutdown) {
                if (InvokeRequired) {
                    try {
                        BeginInvoke((MethodInvoker)(RefreshMmcMenu));
                    } catch (Exception) {
                    }
                } else {
                    //Lock ... if the race with shutdown pops up again, fix it this way.
                    lock (_shutdownLock) {
                        if (!_shutdown) {
                            _expanderView.RefreshMmcMenu();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Also false while the control is disposing, so MMC menu and help calls stop during
        /// teardown.
        /// </summary>
        internal bool UsingMMC {
            get {
                return FormView != null && !Disposing;
            }
        }
        internal MmcMenu MmcMenu {
            get {
                return _mmcMenu;
            }
        }

        /// <summary>
        /// Set the 'F1' help topic.
        /// </summary>
        /// <param name="topicName"></param>
        internal void SetMmcHelpTopic(string topicName) {
            // The same topic string is given to both the scope node and the result node, so F1
            // resolves the same way in either pane. A FileNotFoundException from these calls is
            // swallowed.
            try {
                if (UsingMMC) {
                    string topic = Const.HelpSpec(topicName);
                    // Scope node:
                    FormView.ScopeNode.HelpTopic = topic;
                    // Result node:
                    FormView.SelectionData.HelpTopic = topic;
                }
            } catch (System.IO.FileNotFoundException) {
            }
        }

        internal EfxTarget Target {
            get {
                return _target;
            }
        }

        /// <summary>
        /// A thread's Name can only be assigned once in .NET, so it is set only while empty. That
        /// keeps repeated calls from throwing.
        /// </summary>
        internal void SetMachineName(string name) {
            if (string.IsNullOrEmpty(Thread.CurrentThread.Name)) {
                Thread.CurrentThread.Name = "TopLevel_" + name;
            }

            if (!_shutdown && !Disposing) {
                // A name equal to this machine's name, compared without regard to case, is
                // replaced by null, so a local connection is requested the same way whether or not
                // a name was given.
                if (name != null && String.Compare(name, System.Environment.MachineName, true) == 0) {
                    name = null;
                }
                _target.Connect(name);
            }

        }
        /// <summary>
        /// Returns an empty string when _target is null.
        /// </summary>
        internal string MachineName {
            get {
                //target may be null as MMC "enters" after a Shutdown() has been called
                // and _target disposed.
                return _target == null ? string.Empty : _target.HostName;
            }
        }

        /// <summary>
        /// Shows nothing when count is zero. connLost picks between the lost-connection text and
        /// the nodes-not-found text.
        /// </summary>
        private void ExplainAboutClosedWindows(bool connLost, int count) {
            if (count != 0) {
                string why, what;
                if (connLost) {
                    why = "The connection has been lost and as a result all open windows have been closed.";
                    what = "Connection Lost";
                } else {
                    why = "At least one node can no longer be found. All relevant windows have been closed.";
                    what = "Nodes Not Found";
                }
                MessageBox.Show(why, what, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        #endregion

        #region Event handlers
        /// <summary>
        /// Returns at once after shutdown. Off the UI thread it re-posts itself with BeginInvoke,
        /// so the target's thread never waits on the UI, and a failed post is ignored.
        /// </summary>
        private void _target_StateChangedEvent(EfxTarget sender, EfxTarget.ConnectionState state) {
            if (_shutdown) {
                return;
            }

            if (InvokeRequired) {
                // We are in a non-UI thread - have to invoke the sync-ing routine on the UI thread.
                try {
                    BeginInvoke(new StateChangedEventHandler(_target_StateChangedEvent), sender, state);
                } catch (Exception) {
                }
            } else {
                // Each state selects one message pane; Refreshed brings the node view back. A
                // state not listed here changes nothing but still refreshes the MMC menu below.
                switch (state) {
                    case EfxTarget.ConnectionState.Connecting:
                        ShowConnecting();
                        break;
                    // The reestablishing pane goes up first. The node list is cleared and the
                    // closed-window count is reported only after the windows have been closed.
                    case EfxTarget.ConnectionState.ConnectionLost:
                        ShowReestablishing();
                        //We have to close them because even if we're successful at establishing the
                        //connection we won't have any way to know what (if anything) has changed.
                        var closedCount = _expanderView.CloseAllWindowsNow();
                        _expanderView.Nodes.Clear();
                        ExplainAboutClosedWindows(true, closedCount);
                        break;
                    case EfxTarget.ConnectionState.Refreshing:
                        ShowRefreshing();
                        break;
                    case EfxTarget.ConnectionState.HostNotFound:
                        ShowHostNotFound();
                        break;
                    case EfxTarget.ConnectionState.LogonAccessDenied:
                        ShowAccessDenied();
                        ((SamScopeNode)FormView.ScopeNode).ShowAccessDenied();
                        break;
                    case EfxTarget.ConnectionState.CannotConnect:
                        ShowCannotConnect();
                        break;
                    case EfxTarget.ConnectionState.Refreshed:
                        ShowReady();
                        break;
                }
                // Runs after every state change, so the MMC menu follows the new state.
                RefreshMmcMenu();
            }
        }
        #endregion

        #region Connection Management
        /// <summary>
        /// Determine whether to propagate CanConnect property.
        /// </summary>
        internal bool CanOfferConnect {
            get {
                return false;
            }
        }

        /// <summary>
        /// Handler for Connect button.
        /// Hook this up to a button in the user interface.
        /// </summary>
        internal void Connect() {

        }

        /// <summary>
        /// Caption and message are both formatted with the same arguments, so a message containing
        /// {0} receives NiceHostName. Literal braces in these strings would need doubling. The pane
        /// is shown and the node view hidden.
        /// </summary>
        private void DoShow(Icon icon, string caption, string message, params object[] p) {
            _messagePane.StateImage = icon.ToBitmap();
            _messagePane.Caption = string.Format(caption, p);
            _messagePane.Text = string.Format(message, p);
            _messagePane.Visible = true;
            _expanderView.Visible = false;
        }
        /// <summary>
        /// A local target is shown as the resource text for this computer; a remote one by its
        /// HostName.
        /// </summary>
        private string NiceHostName {
            get {
                if (_target.IsLocal) {
                    return Resources.strThisComputer;
                } else {
                    return _target.HostName;
                }
            }
        }

        /// <summary>
        /// The local variant passes no format arguments, so its resource strings are not expected
        /// to contain placeholders.
        /// </summary>
        private void ShowConnecting() {
            if (_target.IsLocal) {
                DoShow(SystemIcons.Information, Resources.strConnectingLocalCaption, Resources.strConnectingLocalMessage);
            } else {
                DoShow(SystemIcons.Information, Resources.strConnectingCaption, Resources.strConnectingMessage, NiceHostName);
            }
        }


        private void ShowAccessDenied() {
            DoShow(SystemIcons.Error,
                "Connection Refused",
                "{0} has refused the connection. It is very likely that the account with which you are logged-in does not have sufficient privilege to access WMI.",
                NiceHostName);
        }

        private void ShowCannotConnect() {
            DoShow(SystemIcons.Error,
                Resources.strCannotConnectCaption,
                "The remote computer is accessible but is not accepting the connection request.  This may indicate a remote DCOM or WMI configuration problem.",
                NiceHostName);
        }

        private void ShowHostNotFound() {
            DoShow(SystemIcons.Error, Resources.strHostNotFoundCaption, Resources.strHostNotFoundMessage, NiceHostName);
        }

        /// <summary>
        /// Refreshes the MMC menu before the pane appears.
        /// </summary>
        internal void ShowRefreshing() {
            //We're doing this even sooner than doCallBackLater() because
            //otherwise the icon isn't hidden and so the pause seems to drag on.
            RefreshMmcMenu();
            DoShow(SystemIcons.Information, Resources.strRefreshingCaption, Resources.strRefreshingMessage);
        }

        /// <summary>
        /// The MMC menu is refreshed first so its Refresh item reflects the lost connection.
        /// </summary>
        private void ShowReestablishing() {
            RefreshMmcMenu(); //To change the "Refresh" handling while it's disabled
            DoShow(SystemIcons.Warning, Resources.strReestablishingCaption, Resources.strReestablishingMessage, NiceHostName);
        }

        /// <summary>
        /// Acts only when the message pane is showing: it ends with the node view visible and the
        /// pane hidden. If the pane is already hidden, nothing changes.
        /// </summary>
        private void ShowReady() {
            if (_messagePane.Visible) {
                Controls.SetChildIndex(_messagePane, 0);
                _messagePane.Visible = true;
                _expanderView.Visible = true;
                _messagePane.Visible = false;
            }
        }
        #endregion

        #region Refresh
        //Get the list of NICs from the driver.
        internal void Refresh() {
            // Unlike the other handlers this uses the blocking Invoke, so a worker thread that
            // calls Refresh waits until the rebuild request has been made.
            if (_shutdown) {
                return;
            }
            if (InvokeRequired) {
                // We are in a non-UI thread - have to invoke the sync-ing routine on the UI thread.
                try {
                    Invoke((MethodInvoker)Refresh);
                } catch (Exception) {
                }
            } else {
                // Background work is suspended only while the rebuild is requested and is resumed
                // at the end of this method, whatever BeginRebuild returns.
                _target.SuspendBackground(Int32.MaxValue);
                _target.ForceWin32NetworkAdapterRefresh();
                // The view is cleared and the refreshing pane shown only when the target accepted
                // the rebuild; otherwise the current nodes stay as they are.
                if (_target.BeginRebuild()) {
                    ShowRefreshing();
                    _expanderView.Clear();
                }
                _target.ResumeBackground();
            }
        }
        #endregion

        #region Display refreshing
        /// <summary>
        /// Rebuilt selects the path: a full reload of the node list, or an in-place reconcile
        /// followed by a repaint. Both paths end by resuming the background work suspended here.
        /// When that work is posted with BeginInvoke, DisplayRefreshed fires before it has run.
        /// </summary>
        private void _target_RefreshedEvent(EfxTarget sender) {
            if (_shutdown) {
                return;
            }
            _target.SuspendBackground(); // It will be resumed after the callback. This is so
                                         // that it doesn't hurry off and do another rebuild before
                                         // we're done here!
            if (_target.Rebuilt) {
                FillExpanderView();
            } else {
                SyncUiToTarget();
                RefreshUI();
            }
            OnDisplayRefreshed();
        }

        /// <summary>
        /// Event can report to listening methods the display which has been refreshed.
        /// </summary>
        public event DisplayRefreshedHandler DisplayRefreshed;

        /// <summary>
        /// Raise an event notifying that the display has been refreshed.
        /// </summary>
        private void OnDisplayRefreshed() {
            // Skipped when there are no subscribers. Handlers run on whichever thread raised
            // RefreshedEvent.
            if (DisplayRefreshed != null) {
                DisplayRefreshed(this);
            }
        }

        private void RefreshUI() {
            if (_shutdown) {
                return;
            }
            if (InvokeRequired) {
                // We are in a non-UI thread - have to invoke the sync-ing routine on the UI thread.
                try {
                    BeginInvoke((MethodInvoker)RefreshUI);
                } catch (Exception) {
                }
            } else {
                // Node values are refreshed first, then background work resumes, then the whole
                // view, children included, is repainted.
                _expanderView.RefreshNodes();
                _target.ResumeBackground();
                _expanderView.Invalidate(true);
            }
        }
        #endregion

        #region Rebuild
        /// <summary>
        /// Ends a rebuild: loads the nodes, hides the message pane, resumes the background work
        /// suspended in _target_RefreshedEvent, clears Busy and sets UTReadyFlag, which UTReady reads.
        /// </summary>
        private void FillExpanderView() {
            if (_shutdown) {
                return;
            }
            if (InvokeRequired) {
                // We are in a non-UI thread - have to invoke the sync-ing routine on the UI thread.
                try {
                    BeginInvoke((MethodInvoker)FillExpanderView);
                } catch (Exception) {
                }
            } else {
                //Always hide the scary message box
                EnumNodesIntoUI();
                ShowReady();
                _target.ResumeBackground();
                _target.Busy = false;
                // Set last, after Busy is cleared, so UTReady turns true only once the new nodes
                // are in place.
                UTReadyFlag = true;
            }
        }


        /// <summary>
        /// Reloads the node list from scratch. Unteamed ports go in first, then teams, then
        /// third-party adapters, each placed by its own sorter. A port or adapter whose lookup
        /// returns null is skipped.
        /// </summary>
        private void EnumNodesIntoUI() {
            if (_shutdown) {
                return;
            }
            _expanderView.Nodes.Clear();

            //Okay, add the nodes.
            List<UInt64> unteamedPorts = _target.GetUnteamedPorts();
            foreach (UInt64 portId in unteamedPorts) {
                //Find the corresponding node
                Port port = _target.FindPortById(portId);
                if (port != null) {
                    var newPortNode = new PortNode(_expanderView, _target, _serialRead, port, null /* no parent */);
                    _expanderView.Nodes.Add(newPortNode, PortSorter);
                    // Only unteamed port nodes get an immediate Refresh here; team and third-party
                    // nodes are added without one.
                    newPortNode.Refresh();
                }
            }

            foreach (Group group in _target.GetTeams()) {
                var newTeamNode = new GroupNode(_expanderView, _target, _serialRead, group);
                _expanderView.Nodes.Add(newTeamNode, TeamSorter);
            }

            foreach (string key in _target.GetThirdPartyAdapters()) {
                ThirdPartyPort port = _target.FindThirdPartyById(key);
                if (port != null) {
                    var newPortNode = new ThirdPartyNode(_expanderView, _target, _serialRead, port);
                    _expanderView.Nodes.Add(newPortNode, ThirdPartySorter);
                }
            }
        }

        /// <summary>
        /// Reconciles the existing nodes with the target instead of rebuilding. It adds nodes for
        /// new ports, teams and third-party adapters, marks vanished ones as tombstoned, and
        /// removes port and team nodes that must leave the top level, closing their windows.
        /// </summary>
        private void SyncUiToTarget() {
            if (_shutdown) {
                return;
            }
            if (InvokeRequired) {
                // We are in a non-UI thread - have to invoke the sync-ing routine on the UI thread.
                // BeginInvoke, so RefreshUI is queued behind it and resumes the background work.
                try {
                    // Posted with BeginInvoke, so RefreshUI, which _target_RefreshedEvent posts
                    // right after this, is queued behind it and resumes the background work only
                    // after the reconcile.
                    BeginInvoke((MethodInvoker)SyncUiToTarget);
                } catch (Exception) {
                }
                return;
            }
            int closed = 0;
            var tombstonedItems = new List<PortNode>();

            //Add new unteamed ports ...
            List<ulong> unteamedPorts = _target.GetUnteamedPorts();
            foreach (UInt64 portId in unteamedPorts) {
                Port port = _target.FindPortById(portId);
                if (port != null) {
                    // Only ports with no existing top-level node get one, so repeated syncs do not
                    // add duplicates.
                    if (!_expanderView.IsUnteamedPortKnown(port)) {
                        //create if needed
                        var newPortNode = new PortNode(_expanderView, _target, _serialRead, port, null /* no parent */);
                        _expanderView.Nodes.Add(newPortNode, PortSorter);
                    }
                }
            }

            //Tombstone removed unteamed ports, delete/move newly teamed ports.
            foreach (PortNode portNode in _expanderView.UnteamedPorts) {
                bool found = false;
                foreach (UInt64 portId in unteamedPorts) {
                    found = portNode.Id == portId;
                    //if we've found the item, it's not a tombstone.
                    if (found) {
                        break;
                    }
                }
                //set tombstone appropriately
                portNode.TombStoned = !found;

                // Two outcomes. If FindPortById returns null, the node stays in place as a
                // tombstone. If the port now has a parent team group, the node is queued for
                // removal. For example, port 5 joining team T is missing from the unteamed list,
                // yet its lookup succeeds, so its top-level node is removed while T's node shows
                // it.
                if (!found) {
                    // If the port is not found, the line below returns null, which flags that the port no longer exists at
                    // all, which then means it should be tombstoned.
                    Port port = _target.FindPortById(portNode.Id);

                    if (port == null) {
                        portNode.TombStoned = true;
                    } else {
                        // Not found among the unteamed ports; see if it has moved into a team.
                        if ((port.ParentGroup != null) && port.ParentGroup.IsTeamType) {
                            tombstonedItems.Add(portNode);
                        }
                    }
                }
            }

            //Remove tombstones (may have been swapped with a team)
            foreach (PortNode portNode in tombstonedItems) {
                closed += portNode.CloseAllWindowsNow();
                _expanderView.Nodes.Remove(portNode);
            }
            {
                //Do the teams tandem
                var tombstonedTeams = new List<GroupNode>();

                List<Group> teams = _target.GetTeams();
                foreach (Group groupBase in teams) {
                    // Teams are matched by IsFaultTolerantTeamKnown; only teams without a node get
                    // a new GroupNode.
                    if (!_expanderView.IsFaultTolerantTeamKnown(groupBase)) {
                        //create if needed
                        var newTeamNode =
                            new GroupNode(_expanderView, _target, _serialRead, groupBase);
                        _expanderView.Nodes.Add(newTeamNode, TeamSorter);
                    }
                }

                //Tombstone removed teams
                foreach (GroupNode groupNode in _expanderView.Teams) {
                    bool found = false;
                    // The loop does not break on a match, but it stops updating found once a match
                    // is seen, so a later team cannot clear the flag.
                    foreach (Group tTeam in teams) {
                        if (!found) {
                            found = tTeam.Id == groupNode.Id;
                        }
                    }
                    //set tombstone appropriately
                    groupNode.TombStoned = !found;
                    // Every team node not found in GetTeams is both tombstoned and removed, unlike
                    // the third-party nodes below.
                    if (groupNode.TombStoned) {
                        tombstonedTeams.Add(groupNode);
                    }
                }

                //Remove tombstones
                foreach (GroupNode teamNode in tombstonedTeams) {
                    closed += teamNode.CloseAllWindowsNow();
                    _expanderView.Nodes.Remove(teamNode);
                }

                //Third party entries
                foreach (string key in _target.GetThirdPartyAdapters()) {
                    ThirdPartyPort port = _target.FindThirdPartyById(key);
                    if (port != null) {
                        //create if needed
                        if (!_expanderView.IsThirdPartyAdapterKnown(port)) {
                            var newPortNode =
                                new ThirdPartyNode(_expanderView, _target, _serialRead, port);
                            _expanderView.Nodes.Add(newPortNode, ThirdPartySorter);
                        }
                    }
                }

                //Tombstone removed unknown ports
                foreach (ThirdPartyNode thirdPartyPort in _expanderView.ThirdPartyPorts) {
                    bool found = false;
                    foreach (string key in _target.GetThirdPartyAdapterKeys()) {
                        if (key == thirdPartyPort.Key) {
                            found = true;
                            break;
                        }
                    }
                    //set tombstone appropriately
                    thirdPartyPort.TombStoned = !found;
                }

                RefreshMmcMenu();
                // Reports closed windows as nodes-not-found, not as a lost connection; nothing is
                // shown when none were closed.
                ExplainAboutClosedWindows(false, closed);
            }
        }

        /// <summary>
        /// Returns the index to insert a new unteamed port at: the first entry that is not a
        /// PortNode, or the first port whose name sorts at or after the new one. It returns -1 when
        /// neither is found. For example, with [eth1, eth3, team T], adding eth2 gives 1, and
        /// adding eth9 gives 2, before the team.
        /// </summary>
        int PortSorter(ExpanderViewNode[] list, ExpanderViewNode add) {
            var portAdd = add as PortNode;
            int res = -1;//insert here
            for (int i = 0; i < list.Length && res == -1; i++) {
                if (list[i] is PortNode) {
                    var p = list[i] as PortNode;
                    if (String.Compare(p.Name, portAdd.Name) >= 0) {
                        res = i;
                    }
                } else {
                    res = i;
                }
            }
            return res;
        }
        /// <summary>
        /// Skips leading entries until the first team or third-party node, then returns the first
        /// third-party node's index or the first team whose name sorts at or after the new one. For
        /// example, with [port a, team B, team D, third-party X], adding C gives 2 and adding Z
        /// gives 3. It returns -1 when the end is reached without a match.
        /// </summary>
        int TeamSorter(ExpanderViewNode[] list, ExpanderViewNode add) {
            var teamAdd = add as GroupNode;
            int res = -1;//insert here

            // Teams before third party adapters
            int i = 0;

            // Find first team or third party adapter
            for (i = 0; (i < list.Length) && !(list[i] is GroupNode) && !(list[i] is ThirdPartyNode); i++) {
            }

            // Sort Teams
            for (; (i < list.Length) && (res == -1); i++) {
                if (list[i] is ThirdPartyNode) {
                    res = i;
                } else {
                    var p = (GroupNode)list[i];
                    if (String.Compare(p.Name, teamAdd.Name) >= 0) {
                        res = i;
                    }
                }
            }
            return res;
        }
        /// <summary>
        /// Skips to the first ThirdPartyNode and then casts every later entry to ThirdPartyNode.
        /// This relies on the other two sorters keeping all third-party nodes at the end of the
        /// list. It returns the first name that sorts at or after the new one, or -1.
        /// </summary>
        int ThirdPartySorter(ExpanderViewNode[] list, ExpanderViewNode add) {
            var addPort = add as ThirdPartyNode;
            int res = -1;//insert here

            // If we are adding an adapter - Skip over the Teams
            int i = 0;

            // Find first Adapter
            for (i = 0; (i < list.Length) && !(list[i] is ThirdPartyNode); i++) {
            }

            // Sort each other alpha
            for (; (i < list.Length) && (res == -1); i++) {
                var p = (ThirdPartyNode)list[i];
                if (String.Compare(p.Name, addPort.Name) >= 0) {
                    res = i;
                }
            }
            return res;
        }


        #endregion

        #region Shutdown
        /// <summary>
        /// Always runs on the UI thread, using the blocking Invoke. The flag is tested and set
        /// inside the lock, so only the first caller saves settings and shuts the nodes down; later
        /// calls return at once.
        /// </summary>
        internal void Shutdown() {
            if (InvokeRequired) {
                Invoke((MethodInvoker)Shutdown);
                return;
            }
            lock (_shutdownLock) {
                if (_shutdown) {
                    return;
                }
                _shutdown = true;
            }

            // Writes back every key that InitExpanderView reads. Column widths and visibility are
            // saved by index in the order the columns were added; the Name column's visibility is
            // neither saved nor read.
            _expanderView.ConfigWriter = new SerialWrite();
            _expanderView.ConfigWriter.StartGlobal();
            _expanderView.ConfigWriter.PutValue("FormattedValues", _expanderView.FormattedNumbers);
            _expanderView.ConfigWriter.PutValue("BitsPerSecond", _expanderView.ValuesInBitsPerSecond);
            _expanderView.ConfigWriter.PutValue("CommaNumbers", _expanderView.CommaNumbers);
            _expanderView.ConfigWriter.PutValue("PromptOnGroupDelete", _expanderView.PromptOnGroupDelete);
            _expanderView.ConfigWriter.PutValue("PromptOnReset", _expanderView.PromptOnReset);
            _expanderView.ConfigWriter.PutValue("PromptOnRemove", _expanderView.PromptOnRemove);
            _expanderView.ConfigWriter.PutValue("KeepOnTop", _expanderView.KeepOnTop);
            //save sizes for next instance
            _expanderView.ConfigWriter.PutValue("NameColumnWidth", _expanderView.Columns[0].VisibleWidth);
            _expanderView.ConfigWriter.PutValue("InterfaceNameColumnWidth", _expanderView.Columns[1].VisibleWidth);
            _expanderView.ConfigWriter.PutValue("TransmitColumnWidth", _expanderView.Columns[2].VisibleWidth);
            _expanderView.ConfigWriter.PutValue("ReceiveColumnWidth", _expanderView.Columns[3].VisibleWidth);

            //Save visibility
            _expanderView.ConfigWriter.PutValue("InterfaceNameColumnVisible", _expanderView.Columns[1].Visible);
            _expanderView.ConfigWriter.PutValue("TransmitColumnVisible", _expanderView.Columns[2].Visible);
            _expanderView.ConfigWriter.PutValue("ReceiveColumnVisible", _expanderView.Columns[3].Visible);
            _expanderView.ConfigWriter.EndGlobal();

            // The target is flagged before the nodes are shut down.
            _target.Shutdown = true;
            foreach (NodeBase nodeBase in _expanderView.Nodes) {
                nodeBase.Shutdown();
            }

            // The writer is closed only after every node's Shutdown has run, so it stays open
            // while they run.
            _expanderView.ConfigWriter.Close();
        }
        #endregion

        #region Background query methods
        /// <summary>
        /// Paired with ViewHidden. Background work resumes only if it is currently suspended, and
        /// neither method does anything after shutdown.
        /// </summary>
        internal void ViewShown() {
            if (_shutdown) {
                return;
            }

            if (_target.IsSuspended) {
                _target.ResumeBackground();
            }
        }

        internal void ViewHidden() {
            if (_shutdown) {
                return;
            }

            _target.SuspendBackground();
        }
        #endregion

        #region Long-running job animation
        /// <summary>
        /// Helper function which takes a value to show or hide the long-job message pane.
        /// </summary>
        /// <param name="show"></param>
        private void ShowLongJob(bool show) {
            // Throws if the dialog was never created. Off the UI thread it uses the blocking
            // Invoke, so the caller waits until the dialog has actually been shown or hidden.
            if (_longJob == null) {
                throw new ArgumentNullException("_longJob");
            }
            if (InvokeRequired) {
                // We're not in the UI thread, so we need to call Invoke
                Invoke(new ShowLongJobHandler(ShowLongJob), show);
            } else {
                // We're in the UI thread; it's safe to touch the control 
                if (show) {
                    // Show the dialog owned by this control.
                    _longJob.Show(this);
                } else {
                    // Close permission is reset to false before hiding, so the dialog starts from
                    // that state when it is next shown.
                    _longJob.AllowClose(false);
                    _longJob.Hide();
                }
            }
        }
        /// <summary>
        /// Implementation of ILongJob interface methods.
        /// </summary>
        void ILongJob.ShowMessage() {
            // ShowMessage and HideMessage both go through ShowLongJob, which marshals to the UI
            // thread. AllowClose below calls the dialog directly on the caller's thread.
            ShowLongJob(true);
        }

        void ILongJob.HideMessage() {
            ShowLongJob(false);
        }

        void ILongJob.AllowClose(bool allow) {
            if (_longJob == null) {
                throw new ArgumentNullException("_longJob");
            }
            _longJob.AllowClose(allow);
        }
        #endregion

        #region Hosted Component Designer Support

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // Disposes the container that owns the image lists, then lets the base class release
            // the control.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(TopLevelControl));
            this.nodeIcons2k3 = new System.Windows.Forms.ImageList(this.components);
            this.nodeIcons2k8 = new System.Windows.Forms.ImageList(this.components);
            this.SuspendLayout();
            //
            // nodeIcons2k3
            //
            this.nodeIcons2k3.ImageStream =
                ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("nodeIcons2k3.ImageStream")));
            this.nodeIcons2k3.TransparentColor = System.Drawing.Color.Magenta;
            this.nodeIcons2k3.Images.SetKeyName(0, "nic2k3.bmp");
            this.nodeIcons2k3.Images.SetKeyName(1, "nic2k3missing.bmp");
            this.nodeIcons2k3.Images.SetKeyName(2, "nic2k3down.bmp");
            this.nodeIcons2k3.Images.SetKeyName(3, "nic2k3.bmp");
            this.nodeIcons2k3.Images.SetKeyName(4, "nic2k3.bmp");
            this.nodeIcons2k3.Images.SetKeyName(5, "nic2k3.bmp");
            this.nodeIcons2k3.Images.SetKeyName(6, "nic2k3critical.bmp");
            this.nodeIcons2k3.Images.SetKeyName(7, "cable.bmp");
            this.nodeIcons2k3.Images.SetKeyName(8, "cablemissing.bmp");
            this.nodeIcons2k3.Images.SetKeyName(9, "cabledown.bmp");
            this.nodeIcons2k3.Images.SetKeyName(10, "cablepause.bmp");
            this.nodeIcons2k3.Images.SetKeyName(11, "cablerun.bmp");
            this.nodeIcons2k3.Images.SetKeyName(12, "cabledegraded.bmp");
            this.nodeIcons2k3.Images.SetKeyName(13, "cablecritical.bmp");
            this.nodeIcons2k3.Images.SetKeyName(14, "team.bmp");
            this.nodeIcons2k3.Images.SetKeyName(15, "teammissing.bmp");
            this.nodeIcons2k3.Images.SetKeyName(16, "teamdown.bmp");
            this.nodeIcons2k3.Images.SetKeyName(17, "team.bmp");
            this.nodeIcons2k3.Images.SetKeyName(18, "team.bmp");
            this.nodeIcons2k3.Images.SetKeyName(19, "teamdegraded.bmp");
            this.nodeIcons2k3.Images.SetKeyName(20, "teamcritical.bmp");
            //
            // nodeIcons2k8
            //
            this.nodeIcons2k8.ImageStream =
                ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("nodeIcons2k8.ImageStream")));
            this.nodeIcons2k8.TransparentColor = System.Drawing.Color.Magenta;
            this.nodeIcons2k8.Images.SetKeyName(0, "nic2k8.bmp");
            this.nodeIcons2k8.Images.SetKeyName(1, "nic2k8missing.bmp");
            this.nodeIcons2k8.Images.SetKeyName(2, "nic2k8down.bmp");
            this.nodeIcons2k8.Images.SetKeyName(3, "nic2k8.bmp");
            this.nodeIcons2k8.Images.SetKeyName(4, "nic2k8.bmp");
            this.nodeIcons2k8.Images.SetKeyName(5, "nic2k8.bmp");
            this.nodeIcons2k8.Images.SetKeyName(6, "nic2k8critical.bmp");
            this.nodeIcons2k8.Images.SetKeyName(7, "cable.bmp");
            this.nodeIcons2k8.Images.SetKeyName(8, "cablemissing.bmp");
            this.nodeIcons2k8.Images.SetKeyName(9, "cabledown.bmp");
            this.nodeIcons2k8.Images.SetKeyName(10, "cablepause.bmp");
            this.nodeIcons2k8.Images.SetKeyName(11, "cablerun.bmp");
            this.nodeIcons2k8.Images.SetKeyName(12, "cabledegraded.bmp");
            this.nodeIcons2k8.Images.SetKeyName(13, "cablecritical.bmp");
            this.nodeIcons2k8.Images.SetKeyName(14, "team.bmp");
            this.nodeIcons2k8.Images.SetKeyName(15, "teammissing.bmp");
            this.nodeIcons2k8.Images.SetKeyName(16, "teamdown.bmp");
            this.nodeIcons2k8.Images.SetKeyName(17, "team.bmp");
            this.nodeIcons2k8.Images.SetKeyName(18, "team.bmp");
            this.nodeIcons2k8.Images.SetKeyName(19, "teamdegraded.bmp");
            this.nodeIcons2k8.Images.SetKeyName(20, "teamcritical.bmp");
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TopLevelControl";
            this.ResumeLayout(false);

        }

        #endregion

        #endregion

        #region Unit test interface
        #region Constants
        /// <summary>
        /// The items UTTryAllMenuItems tries, in this order. All are built with the one-argument
        /// constructor, so each has CanClose false and no exerciser, and each is closed with
        /// CloseAllWindowsNow.
        /// </summary>
        private readonly List<UTSandM> _utimenu = new List<UTSandM>(new[] {
                                        new UTSandM(
                                           UTCableDiagnosticMenuItem),
                                        new UTSandM(
                                           UTDriverDiagnosticsMenuItem),
                                        new UTSandM(
                                           UTStatisticsMenuItem),
                                        new UTSandM(
                                           UTConfigurationMenuItem),
                                        new UTSandM(
                                           UTBootRomConfigurationMenuItem),
                                        new UTSandM(
                                           UTReceiveUmbGraphMenuItem),
                                        new UTSandM(
                                           UTTransmitUmbGraphMenuItem),
                                        new UTSandM(
                                           UTReceivePacketSizeGraphMenuItem),
                                        new UTSandM(
                                           UTTransmitPacketSizeGraphMenuItem),
                                        new UTSandM(
                                           UTSnrGraphMenuItem),
                                        new UTSandM(
                                           UTTemperatureGraphMenuItem),
                                        new UTSandM(
                                           UTAddVlanMenuItem),
                                        new UTSandM(
                                           UTDeleteVlanMenuItem),
                                        new UTSandM(
                                           UTDeleteTeamMenuItem),
                                        new UTSandM(
                                           UTAddNetworkAdapterMenuItem),
                                        new UTSandM(
                                           UTManageTeamMenuItem),
                                        new UTSandM(
                                           UTDeleteAllVlansMenuItem),
                                        new UTSandM(
                                           UTAddTeamVlanMenuItem),
                                        new UTSandM(
                                           UTRemoveAdapterMenuItem)
                                     });
        #endregion

        #region Accessors
        public MainView UTMainView {
            get {
                return _expanderView;
            }
        }

        /// <summary>
        /// Shorthand for the view's node collection, used by the test methods below.
        /// </summary>
        private ExpanderViewNodeCollection Nodes {
            get {
                return UTMainView.Nodes;
            }
        }

        /// <summary>
        /// UTReady combines this flag with the target's Busy state. Setting it directly does not
        /// touch Busy.
        /// </summary>
        internal bool UTReadyFlag {
            get {
                return _utReady;
            }
            set {
                _utReady = value;
            }
        }
        #endregion

        #region Support methods
        /// <summary>
        /// Sleeps secs * 1000 milliseconds on the calling thread; UTPause(2) blocks for 2000 ms.
        /// </summary>
        private void UTPause(int secs) {
            System.Threading.Thread.Sleep(secs * 1000);
        }
        private void UTPause() {
            UTPause(1);
        }

        /// <summary>
        /// Appends msg to the buffer only on failure and returns the tested value, so callers can
        /// stop at the first failed check and still keep its text.
        /// </summary>
        private bool UTCheck(bool expr, StringBuilder buffer, string msg) {
            if (!expr) {
                buffer.AppendLine(msg);
            }
            return expr;
        }

        /// <summary>
        /// The message is formatted even when the check passes.
        /// </summary>
        private bool UTCheck(bool expr, StringBuilder buffer, string fmt, params object[] p) {
            return UTCheck(expr, buffer, string.Format(fmt, p));
        }

        private string UTFindDescriptionAttribute(object[] attrib) {
            // Returns the description only when exactly one DescriptionAttribute is present;
            // anything else gives an empty string.
            if (attrib == null || attrib.Length != 1 || !(attrib[0] is DescriptionAttribute)) {
                return string.Empty;
            }
            return ((DescriptionAttribute)attrib[0]).Description;
        }

        private string UTGetDescription(object obj) {
            if (obj == null) {
                return string.Empty;
            }
            return UTFindDescriptionAttribute(obj.GetType().GetCustomAttributes(typeof(DescriptionAttribute), false));
        }

        private string UTGetDescription(MethodInfo mi) {
            if (mi == null) {
                return string.Empty;
            }

            return UTFindDescriptionAttribute(mi.GetCustomAttributes(typeof(DescriptionAttribute), false));
        }
        #endregion

        #region Node enumeration
        private delegate bool UTEnumCallback(ExpanderViewNode node, object data);

        /// <summary>
        /// Walks the whole tree from the top-level nodes, starting the count at 0.
        /// </summary>
        private int UTEnumerateNodes(UTEnumCallback callback, Type nodeType, object data) {
            return UTEnumerateNodes(0, Nodes.ToArray(), nodeType, callback, data);
        }
        /// <summary>
        /// Depth-first, parent before children. A hidden node's whole subtree is skipped. The type
        /// must match exactly, since subclasses do not count, but children of non-matching nodes
        /// are still visited. A callback returning false ends the walk of that node's list and
        /// returns the count so far. For example, one team with two visible PortNode children
        /// counts 2 for typeof(PortNode).
        /// </summary>
        private int UTEnumerateNodes(int n, ExpanderViewNode[] nodes, Type type, UTEnumCallback callback, object data) {
            foreach (ExpanderViewNode node in nodes) {
                if (!node.Hidden) {
                    if (type == null || node.GetType().Equals(type)) {
                        ++n;
                        if (callback != null) {
                            if (!callback(node, data)) {
                                return n;
                            }
                        }
                    }
                    n = UTEnumerateNodes(n, node.Children, type, callback, data);
                }
            }
            return n;
        }
        #endregion

        #region State query methods
        /// <summary>
        /// Answer whether a class supports a Support method/callback and, if so,
        /// return the value returned in "state" argument.
        /// </summary>
        /// <param name="type">Type which implements the Support callback.</param>
        /// <param name="node">Node on which the callback is being invoked.</param>
        /// <param name="baseName">Base name of Support callback.</param>
        /// <param name="state">Storage to receive Support state, valid only if method returns true.</param>
        /// <returns>True if the method name exists in the type's metadata, false otherwise. If and only
        /// if true was returned, state is valid.</returns>
        private bool UTCallbackSupported(Type type, object node, string baseName, out MenuItemState state) {
            // Starts at Hide, so a caller that gets false also sees Hide.
            state = MenuItemState.Hide;
            try {
                var parms = new object[] { };
                string name = _supportAccessorPfx + baseName;
                // DeclaredOnly limits the search to members declared on the given interface type
                // itself, not on the node's class.
                const BindingFlags bFlags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public |
                                            BindingFlags.NonPublic | BindingFlags.GetProperty;

                // Any exception is treated as unsupported: a member that does not exist, a null
                // node, a value that is not a MenuItemState, or an exception thrown by the getter.
                var nState = (MenuItemState)type.InvokeMember(name, bFlags, null, node, parms);
                state = nState;
                return true;
            } catch (Exception) {
                return false;
            }
        }
        /// <summary>
        /// Delegation of UTCallbackSupported to Node.
        /// </summary>
        private bool UTIMenuCallbackSupported(NodeBase node, string baseName, out MenuItemState state) {
            return UTCallbackSupported(typeof(IMenuCallback), node, baseName, out state);
        }
        /// <summary>
        /// Delegation of UTCallbackSupported to Generic.
        /// </summary>
        private bool UTIGenericMenuCallbackSupported(string baseName, out MenuItemState state) {
            // The generic lookup always queries the main view instead of a node.
            return UTCallbackSupported(typeof(IGenericMenuCallback), UTMainView, baseName, out state);
        }

        /// <summary>
        /// Answer whether a class supports a method/callback and, if so,
        /// invoke it. No attempt is made to reference any properties.
        /// </summary>
        /// <param name="type">Type which implements the Support callback.</param>
        /// <param name="node">Node on which the callback is being invoked.</param>
        /// <param name="baseName">Name of method.</param>
        /// <returns>True if the method name exists and was successfully called, false otherwise.</returns>
        private bool UTCallbackInvoke(Type type, object node, string baseName) {
            // Calls a parameterless method by name. Any exception, including one thrown by the
            // menu action itself (delivered as TargetInvocationException), becomes a false return.
            try {
                var parms = new object[] { };

                const BindingFlags bFlags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public |
                                            BindingFlags.NonPublic | BindingFlags.InvokeMethod;

                type.InvokeMember(baseName, bFlags, null, node, parms);
                return true;
            } catch (Exception) {
                return false;
            }
        }

        /// <summary>
        /// Delegation of UTCallbackInvoke to Node.
        /// </summary>
        private bool UTIMenuCallbackInvoke(NodeBase node, string baseName) {
            return UTCallbackInvoke(typeof(IMenuCallback), node, baseName);
        }

        /// <summary>
        /// Delegation of UTCallbackInvoke to Generic
        /// </summary>
        private bool UTIGenericMenuCallbackInvoke(string baseName) {
            return UTCallbackInvoke(typeof(IGenericMenuCallback), UTMainView, baseName);
        }

        /// <summary>
        /// Answer the menu item names in a certain state given a node to query.
        /// </summary>
        /// <param name="node">Subject node to query, if NULL only generic queried.</param>
        /// <param name="state">State to look for.</param>
        /// <returns>Zero or more names suitable for Invoke call.</returns>
        private string[] UTGetMenuItemsInState(NodeBase node, MenuItemState state) {
            // Lists every getter on IMenuCallback whose name starts with get_Support, strips that
            // prefix and asks the node for the property's state. For example, get_SupportBootRom
            // gives BootRom, which is kept when its state equals the requested one. With a null
            // node every lookup fails, so the result is empty.
            var sl = new List<string>();
            const BindingFlags gFlags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public |
                                        BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.GetProperty;

            try {
                var mia = typeof(IMenuCallback).GetMethods(gFlags);
                foreach (var mi in mia) {
                    if (mi.Name.StartsWith(_supportPfx)) {
                        UTGetDescription(mi);
                        // Replace removes the prefix wherever it occurs, which for these names is
                        // only at the start.
                        string name = mi.Name.Replace(_supportPfx, "");

                        MenuItemState ds;
                        if (UTIMenuCallbackSupported(node, name, out ds)) {
                            if (state == ds) {
                                sl.Add(name);
                            }
                        }
                    }
                }
                return sl.ToArray();
            } catch (Exception) {
                // Any failure while listing gives an empty array instead of a partial list.
                return new string[0];
            }
        }

        /// <summary>
        /// Answer the menu item names in a certain state given NO node for Generic.
        /// </summary>
        /// <param name="state">State to look for.</param>
        /// <returns>Zero or more names suitable for Invoke call.</returns>
        private string[] UTGetGenericMenuItemsInState(MenuItemState state) {
            var sl = new List<string>();
            const BindingFlags gFlags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public
                                        | BindingFlags.NonPublic | BindingFlags.InvokeMethod | BindingFlags.GetProperty;

            try {
                // Same listing as UTGetMenuItemsInState, but over IGenericMenuCallback and queried
                // against the main view.
                var mia = typeof(IGenericMenuCallback).GetMethods(gFlags);
                foreach (var mi in mia) {
                    if (mi.Name.StartsWith(_supportPfx)) {
                        UTGetDescription(mi);
                        string name = mi.Name.Replace(_supportPfx, string.Empty);

                        MenuItemState ds;
                        if (UTIGenericMenuCallbackSupported(name, out ds)) {
                            if (state == ds) {
                                sl.Add(name);
                            }
                        }
                    }
                }
                return sl.ToArray();
            } catch (Exception) {
                return new string[0];
            }
        }

        private string[] UTGetAvailableMenuItems(NodeBase node) {
            return UTGetMenuItemsInState(node, MenuItemState.Show);
        }
        #endregion

        #region Selection test...via expansion test.
        /// <summary>
        /// Checks the node and all its descendants, hidden ones included, and stops at the first
        /// mismatch, whose message names the node's text and the expected state.
        /// </summary>
        private bool UTCheckExpansion(StringBuilder buffer, ExpanderViewNode node, bool expanded) {
            if (!UTCheck(expanded == node.Expanded, buffer, "Expected {0} expansion to be {1}", node.Text, expanded)) {
                return false;
            }

            foreach (ExpanderViewNode c in node.Children) {
                if (!UTCheckExpansion(buffer, c, expanded)) {
                    return false;
                }
            }
            return true;
        }
        private bool UTCheckExpansion(StringBuilder buffer, bool expanded) {
            foreach (ExpanderViewNode node in Nodes) {
                if (!UTCheckExpansion(buffer, node, expanded)) {
                    return false;
                }
            }
            return true;
        }
        #endregion

        #region Selection test
        /// <summary>
        /// Selects the node and checks that the collection reports exactly that node as selected.
        /// It then recurses into each visible child, pausing 2 seconds after each child's subtree.
        /// </summary>
        private bool UTSelectTest(StringBuilder buffer, ExpanderViewNode node) {
            node.Selected = true;

            if (!UTCheck(node == Nodes.GetSelectedNode(), buffer, "Selection Test: Expected \"{0}\" to be selected, but \"{1}\" was instead", node, Nodes.GetSelectedNode()))
                return false;

            foreach (ExpanderViewNode c in node.Children) {
                if (!c.Hidden) {
                    if (!UTSelectTest(buffer, c)) {
                        return false;
                    }
                    // Allow to see selections.
                    UTPause(2);
                }
            }
            return true;
        }

        /// <summary>
        /// Off the UI thread it re-runs itself through Invoke, passing the out value as an array
        /// slot and reading it back afterwards. Failure text gathers in a StringBuilder and is
        /// returned only when the test fails.
        /// </summary>
        public bool UTSelectionTest(out string result) {
            if (InvokeRequired) {
                var utsth = new UTSelectionTestHandler(UTSelectionTest);
                var args = new object[] { string.Empty };
                var passed = (Boolean)Invoke(utsth, args);
                result = (string)args[0];
                return passed;
            }
            var res = new StringBuilder();
            // The test first clears every selection and checks that nothing is selected; if that
            // check fails, no node is walked.
            UTMainView.ClearAllSelections(null);

            if (UTCheck(Nodes.GetSelectedNode() == null, res, "Error: node \"{0}\" selected when none should be.",
                Nodes.GetSelectedNode())) {
                bool passed = true;
                foreach (ExpanderViewNode node in Nodes) {
                    if (!node.Hidden) {
                        if (!UTSelectTest(res, node)) {
                            passed = false;
                            break;
                        }
                    }
                }
                if (passed) {
                    result = string.Empty;
                    return true;
                }
            }

            result = res.ToString();
            return false;
        }
        #endregion

        #region Menu functions
        /// <summary>
        /// Marshals to the UI thread with the blocking Invoke. Both opening and closing are skipped
        /// unless the item's Support property reads Show.
        /// </summary>
        private void UTTryNodeMenu(NodeBase node, UTSandM sm, bool close) {
            if (InvokeRequired) {
                var uttsh = new UTTrySupportHandler(UTTryNodeMenu);
                Invoke(uttsh, node, sm, close);
                return;
            }

            var parms = new object[] { };
            // The node must implement IMenuCallback; otherwise this cast throws and the trial run
            // stops.
            var iMenu = (IMenuCallback)node;
            const BindingFlags bFlags = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public
                                        | BindingFlags.NonPublic;

            var supported = (MenuItemState)typeof(IMenuCallback).InvokeMember(sm.Support, bFlags | BindingFlags.GetProperty, null, iMenu, parms);

            // Skip if not supported
            if (supported != MenuItemState.Show) {
                return;
            }

            // Opening invokes the item's method and then pauses 1 second before running the
            // exerciser, if one is set.
            if (!close) {
                // This will launch the window asychronously
                typeof(IMenuCallback).InvokeMember(sm.Method, bFlags | BindingFlags.InvokeMethod, null, iMenu, parms);
                UTPause();
                if (sm.Exerciser != null) {
                    sm.Exerciser(node);
                }
                return;
            }

            // Closing uses the item's own Close method when CanClose is set, found on the node's
            // runtime type; otherwise it closes every window the node has open.
            if (sm.CanClose) {
                node.GetType().InvokeMember(sm.Close, bFlags | BindingFlags.InvokeMethod, null, node, parms);
            } else {
                node.CloseAllWindowsNow();
            }
        }

        /// <summary>
        /// Opens and closes each item in turn with a 1-second pause after each. A supported item
        /// adds one more pause when opened, so 19 items take at least 38 seconds. The first
        /// exception stops the run and is reported as its type name and message.
        /// </summary>
        private bool UTTryAllMenuItems(NodeBase node, out string result) {
            try {
                foreach (var sm in _utimenu) {
                    // Bring it up
                    UTTryNodeMenu(node, sm, false);

                    // Pause to see what happened
                    UTPause();

                    // Then close it.
                    UTTryNodeMenu(node, sm, true);

                    // Pause to see it was closed.
                    UTPause();
                }
                result = string.Empty;
                return true;
            } catch (Exception ex) {
                result = string.Format("Exception {0} : {1}", ex.GetType().Name, ex.Message);
                return false;
            }
        }
        #endregion

        #region More node manpulations
        /// <summary>
        /// Both expand and collapse marshal to the UI thread with the blocking Invoke.
        /// </summary>
        public void UTExpandAll() {
            if (InvokeRequired) {
                Invoke((MethodInvoker)UTExpandAll);
                return;
            }

            _expanderView.Nodes.ExpandAll();
        }

        public void UTCollapseAll() {
            if (InvokeRequired) {
                Invoke((MethodInvoker)UTCollapseAll);
                return;
            }

            _expanderView.Nodes.CollapseAll();
        }
        #endregion

        #region Handy flags
        /// <summary>
        /// Answer whether the instance state is ready and the target is not busy.
        /// </summary>
        public bool UTReady {
            // True only after a rebuild has finished and while the target is not busy. Test code
            // polls this after UTReset or UTRefresh.
            get {
                return (_utReady && !_target.Busy);
            }
        }

        public bool UTConnecting {
            get { return _target.State == EfxTarget.ConnectionState.Connecting; }
        }

        /// <summary>
        /// Both Refreshed and Refreshing count as connected.
        /// </summary>
        public bool UTConnected {
            // Refreshing counts as connected as well as Refreshed, so UTConnected is true during a
            // refresh.
            get {
                return _target.State == EfxTarget.ConnectionState.Refreshed ||
                       _target.State == EfxTarget.ConnectionState.Refreshing;
            }
        }

        public bool UTLoginPending {
            get {
                return false;
            }
        }

        // Indicate whether Reset is ready to launch
        public bool UTCanReset {
            get {
                // Reads the generic Reset support state from the main view, on the caller's
                // thread.
                return UTReady && (((IGenericMenuCallback)UTMainView).SupportReset == MenuItemState.Show);
            }
        }

        /// <summary>
        /// Issue a reset and return its issue status. It is blocking, it
        /// runs on a UI thread.
        /// </summary>
        /// <returns>True if driver was ready, false if it was busy..</returns>
        public bool UTReset() {
            // The ready flag is cleared before the reset, so a caller polling UTReady waits until
            // a rebuild sets it again. UTNoResetPrompt is true only for the duration of the Reset
            // call.
            if (!UTReady) {
                return false;
            }
            UTReadyFlag = false;
            UTMainView.UTNoResetPrompt = true;
            ((IGenericMenuCallback)UTMainView).Reset();
            UTMainView.UTNoResetPrompt = false;
            return true;
        }

        // Indicate whether CreateTeam is ready to launch
        public bool UTCanCreateTeam {
            get {
                // A current selection is also required, even though UTCreateTeam accepts a null
                // node.
                return UTReady && ((IGenericMenuCallback)UTMainView).SupportCreateTeam == MenuItemState.Show && Nodes.GetSelectedNode() != null;
            }
        }

        /// <summary>
        /// Runs the Team Wizard, selecting nothing or a selected Port only.
        /// </summary>
        /// <returns>True if it could launch, false if it was ineligible to do so.</returns>
        public bool UTCreateTeam() {
            // UTReady is checked on the caller's thread before marshalling. A selection that is
            // not a NodeBase reaches CreateTeam as null.
            if (!UTReady) {
                return false;
            }
            if (InvokeRequired) {
                var utctmh = new UTCreateTeamHandler(UTCreateTeam);
                return (Boolean)Invoke(utctmh);
            }

            var node = Nodes.GetSelectedNode() as NodeBase;
            ((IGenericMenuCallback)UTMainView).CreateTeam(node);
            return true;
        }

        /// <summary>
        /// Runs the Team Configuration Wizard, selecting nothing or a selected Port only.
        /// </summary>
        /// <returns>True if it could launch, false if it was ineligible to do so.</returns>
        public bool UTConfigureTeam() {
            if (!UTReady) {
                return false;
            }
            if (InvokeRequired) {
                var handler = new UTConfigureTeamHandler(UTConfigureTeam);
                return (Boolean)Invoke(handler);
            }

            // Needs a selected node and calls ManageTeam on it without reading its Support state
            // first.
            var node = Nodes.GetSelectedNode() as NodeBase;
            if (node == null) {
                return false;
            }
            ((IMenuCallback)node).ManageTeam();
            return true;
        }

        /// <summary>
        /// Deletes the currently selected team, if deleting it is supported.
        /// </summary>
        /// <returns>True if it could delete, false if it was ineligible to do so.</returns>
        public bool UTDeleteCurrentTeam() {
            if (!UTReady) {
                return false;
            }
            if (InvokeRequired) {
                var handler = new UTDeleteCurrentTeamHandler(UTDeleteCurrentTeam);
                return (Boolean) Invoke(handler);
            }

            var node = Nodes.GetSelectedNode() as NodeBase;
            // Deletes only when the selected node reports SupportDeleteTeam as Show; in every
            // other case it returns false without acting.
            if (node == null || ((IMenuCallback)node).SupportDeleteTeam != MenuItemState.Show) {
                return false;
            }
            ((IMenuCallback)node).DeleteTeam();
            return true;
        }

        #endregion

        #region Wizards
        /// <summary>
        /// Answer the currently running team wizard, if any.
        /// </summary>
        public CreateTeamWizard UTCreateTeamWizard {
            get {
                // Null when the view has no teaming wizard, which is what
                // UTCreateTeamWizardVisible tests.
                return UTMainView.TeamingWizard;
            }
        }

        /// <summary>
        /// Answer whether its currently running.
        /// </summary>
        public bool UTCreateTeamWizardVisible {
            get {
                return UTCreateTeamWizard != null;
            }
        }
        #endregion

        #region Refresh
        /// <summary>
        /// Issue a refresh asynchronously..
        /// </summary>
        /// <returns>True if driver was ready, false if it as busy.</returns>
        public bool UTRefresh() {
            // Clears the ready flag before asking the view to refresh, so UTReady stays false
            // until a rebuild finishes.
            if (!UTReady) {
                return false;
            }
            UTReadyFlag = false;
            ((IGenericMenuCallback)UTMainView).Refresh();
            return true;
        }
        #endregion

        #region Port selections
        /// <summary>
        /// Reset row count to enumerate from.
        /// </summary>
        public bool UTSelectFirstUnteamedPort() {
            // Returns false at once when the target reports no ports; otherwise it resets the row
            // cursor before selecting.
            if (_target.PortCount == 0) {
                return false;
            } else {
                _lastPortRow = -1;
                return UTSelectNextUnteamedPort();
            }
        }
        /// <summary>
        /// Row index of the port node last selected by UTSelectNextUnteamedPort; -1 means none yet.
        /// </summary>
        private int _lastPortRow = -1;
        /// <summary>
        /// Select next unteamed port.
        /// </summary>
        /// <returns>True if an unteamed node was found, false if enumeration is complete.</returns>
        private bool UTSelectNextUnteamedPort() {
            int nRow = 0;

            foreach (NodeBase node in UTMainView.Nodes) {
                if (node is PortNode) {
                    if (nRow > _lastPortRow) {
                        // Save row number for next call...
                        _lastPortRow = nRow;

                        // Now select it
                        UTMainView.Nodes.SelectNode(node);
                        return true;
                    }
                }
            }
            return false;
        }

        public bool UTSelectFirstVelnedorNode() {
            // Looks only at top-level nodes and selects the first one that is not third-party,
            // whatever its type. It returns false when the list is empty or holds only third-party
            // nodes.
            foreach (NodeBase node in UTMainView.Nodes) {
                // Skip theThird Party entries at the bottom of the
                // list.
                if (node is ThirdPartyNode) {
                    continue;
                }
                UTMainView.Nodes.SelectNode(node);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Collects the names of every visible PortNode, including ports nested under teams, one
        /// per line.
        /// </summary>
        public string UTGetAllPorts() {
            var names = new List<string>();
            UTEnumerateNodes(UTGetCallback, typeof(PortNode), names);
            return string.Join(Environment.NewLine, names.ToArray());
        }

        /// <summary>
        /// Always returns true, so the walk visits every matching node.
        /// </summary>
        private bool UTGetCallback(ExpanderViewNode node, object data) {
            var names = (List<string>)data;
            names.Add(((NodeBase)node).Name);
            return true;
        }

        public string UTGetAllGroups() {
            var names = new List<string>();
            UTEnumerateNodes(UTGetCallback, typeof(GroupNode), names);
            return string.Join(Environment.NewLine, names.ToArray());
        }

        /// <summary>
        /// The name has to match exactly, compared with CompareTo. The first matching visible
        /// PortNode in walk order is selected.
        /// </summary>
        public bool UTSelectPort(string name) {
            if (InvokeRequired) {
                var utsph = new UTSelectPortHandler(UTSelectPort);
                return (Boolean)Invoke(utsph, name);
            }
            var ptData = new UTSelectData(name);
            UTEnumerateNodes(UTSelectCallback, typeof(PortNode), ptData);
            return ptData.Located;
        }

        /// <summary>
        /// On a match it records the node, selects it if requested, and returns false to end the
        /// walk of that list.
        /// </summary>
        private bool UTSelectCallback(ExpanderViewNode node, object data) {
            var selData = (UTSelectData)data;
            if (((NodeBase)node).Name.CompareTo(selData.Name) == 0) {
                //Client will do

                selData.Located = true;
                if (selData.SelectNode) {
                    Nodes.SelectNode(node);
                }
                selData.Node = (NodeBase)node;
                return false;
            }
            return true;
        }

        public bool UTSelectGroup(string name) {
            if (InvokeRequired) {
                var ustgh = new UTSelectGroupHandler(UTSelectGroup);
                return (Boolean)Invoke(ustgh, name);
            }
            // Client code don't need to mess directly with nodes and invoke...
            var grpData = new UTSelectData(name);
            UTEnumerateNodes(UTSelectCallback, typeof(GroupNode), grpData);
            return grpData.Located;
        }

        // Find the entry and as a side effect give the client the data
        // accessed by the group type.
        public UInt64 UTGetGroupId(string name, ref uint groupType) {
            // Finds the group without changing the selection. It returns 0 and leaves groupType
            // unchanged when no visible GroupNode has that name. Off the UI thread, groupType
            // travels through the Invoke argument array and is copied back.
            if (InvokeRequired) {
                var handler = new UTGetGroupIdHandler(UTGetGroupId);
                var args = new object[] { name, groupType };
                var id = (UInt64)Invoke(handler, args);
                groupType = (uint)args[1];
                return id;
            }
            // Client code don't need to mess directly with nodes and invoke...
            var data = new UTSelectData(name, false);
            UTEnumerateNodes(UTSelectCallback, typeof(GroupNode), data);
            if (!data.Located) {
                return 0;
            }
            groupType = (uint)((GroupNode)data.Node).GroupType;
            return ((GroupNode)data.Node).Id;
        }

        /// <summary>
        /// Matches the team by groupName, then one of its direct children by name. Node is set to
        /// the team, not the selected child.
        /// </summary>
        public bool UTSelectVlan(string groupName, string name) {
            if (InvokeRequired) {
                var usvh = new UTSelectVlanHandler(UTSelectVlan);
                return (Boolean)Invoke(usvh, groupName, name);
            }
            // Client code don't need to mess directly with nodes and invoke...
            var vlanData = new UTSelectData(name, groupName, true);
            UTEnumerateNodes(UTSelectVlanCallback, typeof(GroupNode), vlanData);
            return vlanData.Located;
        }
        /// <summary>
        /// Returns false, ending the walk, only when the child is found. A team with the right name
        /// but no such child lets the walk go on.
        /// </summary>
        private bool UTSelectVlanCallback(ExpanderViewNode node, object data) {
            bool cont = true;
            var selData = (UTSelectData)data;
            if (((NodeBase)node).Name.CompareTo(selData.GroupName) == 0) {
                foreach (ExpanderViewNode child in node.Children) {
                    if (((NodeBase)child).Name.CompareTo(selData.Name) == 0) {
                        //Located it. Call all done
                        selData.Located = true;
                        if (selData.SelectNode) {
                            Nodes.SelectNode(child);
                        }
                        //Client will use this to select other stuff
                        selData.Node = (NodeBase)node;
                        cont = false;
                        break;
                    }
                }
            }
            return cont;
        }

        public bool UTSelectFirstVlan(string groupName) {
            if (InvokeRequired) {
                var usfvh = new UTSelectFirstVlanHandler(UTSelectFirstVlan);
                return (Boolean)Invoke(usfvh, groupName);
            }
            // Client code don't need to mess directly with nodes and invoke...
            var grpData = new UTSelectData(groupName, true);
            UTEnumerateNodes(UTSelectFirstVlanCallback, typeof(GroupNode), grpData);
            return grpData.Located;
        }
        /// <summary>
        /// The first NetworkAdapterNode child of the named team is taken as its first VLAN.
        /// </summary>
        private bool UTSelectFirstVlanCallback(ExpanderViewNode node, object data) {
            bool cont = true;
            var selData = (UTSelectData)data;
            if (((NodeBase)node).Name.CompareTo(selData.Name) == 0) {
                foreach (ExpanderViewNode child in node.Children) {
                    if (child is NetworkAdapterNode) {
                        //Located it. Call all done
                        selData.Located = true;
                        if (selData.SelectNode) {
                            Nodes.SelectNode(child);
                        }
                        //Client will use this to select other stuff
                        selData.Node = (NodeBase)node;
                        cont = false;
                        break;
                    }
                }
            }
            return cont;
        }

        public bool UTSelectFirstAdapter(string groupName) {
            if (InvokeRequired) {
                var usfah = new UTSelectFirstAdapterHandler(UTSelectFirstAdapter);
                return (Boolean)Invoke(usfah, groupName);
            }
            // Client code don't need to mess directly with nodes and invoke...
            var grpData = new UTSelectData(groupName, true);
            UTEnumerateNodes(UTSelectFirstAdapterCallback, typeof(GroupNode), grpData);
            return grpData.Located;
        }
        /// <summary>
        /// The first PortNode child of the named team is taken as its first adapter.
        /// </summary>
        private bool UTSelectFirstAdapterCallback(ExpanderViewNode node, object data) {
            bool cont = true;
            var selData = (UTSelectData)data;
            if (((NodeBase)node).Name.CompareTo(selData.Name) == 0) {
                foreach (ExpanderViewNode child in node.Children) {
                    if (child is PortNode) {
                        //Located it. Call all done
                        selData.Located = true;
                        if (selData.SelectNode) {
                            Nodes.SelectNode(child);
                        }
                        //Client will use this to select other stuff
                        selData.Node = (NodeBase)node;
                        cont = false;
                        break;
                    }
                }
            }
            return cont;
        }

        /// <summary>
        /// Returns an empty string when nothing is selected.
        /// </summary>
        public string UTGetSelectedNodeName() {
            if (InvokeRequired) {
                var unnh = new UTGetSelectedNodeNameHandler(UTGetSelectedNodeName);
                return (String)Invoke(unnh);
            }
            var rSelNode = Nodes.GetSelectedNode();
            if (rSelNode == null) {
                return string.Empty;
            } else {
                return ((NodeBase)rSelNode).Name;
            }
        }

        private delegate Int32 GetSelectedNodeTypeHandler();
        /// <summary>
        /// Codes: -1 for no selection, 1 for PortNode, 2 for NetworkAdapterNode, 3 for GroupNode, 4
        /// for ThirdPartyNode, 0 for any other type. The tests run in that order, so the first
        /// matching type wins.
        /// </summary>
        public Int32 GetSelectedNodeType() {
            if (InvokeRequired) {
                var gsnth = new GetSelectedNodeTypeHandler(GetSelectedNodeType);
                return (Int32)Invoke(gsnth);
            } else {
                var rSelNode = Nodes.GetSelectedNode();
                if (rSelNode == null) {
                    return -1;
                }
                if (rSelNode is PortNode) {
                    return 1;
                }
                if (rSelNode is NetworkAdapterNode) {
                    return 2;
                }
                if (rSelNode is GroupNode) {
                    return 3;
                }
                if (rSelNode is ThirdPartyNode) {
                    return 4;
                }
                return 0;
            }
        }

        public Int32 UTGetSelectedNodeChildCount() {
            return UTGetSelectedNodeChildCount(ChildCountType.All);
        }
        public Int32 UTGetSelectedNodeChildVlanCount() {
            return UTGetSelectedNodeChildCount(ChildCountType.Vlans);
        }
        public Int32 UTGetSelectedNodeChildAdapterCount() {
            return UTGetSelectedNodeChildCount(ChildCountType.Adapters);
        }
        private enum ChildCountType {
            All = 0,
            Vlans = 1,
            Adapters = 2
        }
        /// <summary>
        /// Counts only direct children of the selection, hidden ones included. Vlans counts
        /// NetworkAdapterNode children and Adapters counts PortNode children. It returns -1 when
        /// nothing is selected.
        /// </summary>
        private Int32 UTGetSelectedNodeChildCount(ChildCountType type) {
            if (InvokeRequired) {
                var gsnccObj = new UTGetSelectedNodeChildCountHandler(UTGetSelectedNodeChildCount);
                return (Int32)Invoke(gsnccObj, type);
            } else {
                var rSelNode = Nodes.GetSelectedNode();
                if (rSelNode == null) {
                    return -1;
                }
                if (type == ChildCountType.All) {
                    return rSelNode.Children.Length;
                }
                if (type == ChildCountType.Vlans) {
                    Int32 count = 0;
                    foreach (var node in rSelNode.Children) {
                        if (node is NetworkAdapterNode) {
                            ++count;
                        }
                    }
                    return count;
                }
                if (type == ChildCountType.Adapters) {
                    Int32 count = 0;
                    foreach (var node in rSelNode.Children) {
                        if (node is PortNode) {
                            ++count;
                        }
                    }
                    return count;
                }
                return -1;
            }
        }

        private delegate bool UTExpandCurrentSelectionHandler(bool expanded);
        /// <summary>
        /// Returns false when nothing is selected; otherwise sets only that node's Expanded state.
        /// </summary>
        public bool UTExpandCurrentSelection(bool expanded) {
            if (InvokeRequired) {
                var uecsh = new UTExpandCurrentSelectionHandler(UTExpandCurrentSelection);
                return (Boolean)Invoke(uecsh, expanded);
            }

            var rSelNode = Nodes.GetSelectedNode();
            if (rSelNode == null) {
                return false;
            }
            rSelNode.Expanded = expanded;
            return true;
        }

        /// <summary>
        /// A node with the right name that is not selected ends the walk without Located being set,
        /// so UTGetPortAvailableMenuItems returns an empty string. The port must be selected first.
        /// </summary>
        private bool UTGetMenuCallback(ExpanderViewNode node, object data) {
            var menuData = (GetMenuData)data;
            //Its the Port/VLAN/Team that we're looking for
            if (((NodeBase)node).Name.CompareTo(menuData.Name) == 0) {
                //Select it only if shown
                if (!node.Selected) {
                    return false;
                }

                //Look our selve up and return the menu. That'll be tricky.
                menuData.Items = UTGetMenuItemsInState(node as NodeBase, MenuItemState.Show);
                menuData.Located = true;
                //Done
                return false;
            }
            return true;
        }

        private delegate String UTGetAvailableMenuItemsHandler(string portName);
        /// <summary>
        /// Returns the port's Show items one per line, or an empty string when the port is not
        /// found or not selected.
        /// </summary>
        public string UTGetPortAvailableMenuItems(string portName) {
            if (InvokeRequired) {
                var uguamih = new UTGetAvailableMenuItemsHandler(UTGetPortAvailableMenuItems);
                return (String)Invoke(uguamih, portName);
            }
            var gmData = new GetMenuData(portName);
            UTEnumerateNodes(UTGetMenuCallback, typeof(PortNode), gmData);
            if (!gmData.Located) {
                return string.Empty;
            } else {
                return string.Join(Environment.NewLine, gmData.Items);
            }
        }

        /// <summary>
        /// Runs on the caller's thread and lists the Show items of the current selection, one per
        /// line.
        /// </summary>
        public string UTGetCurrentSelectionMenuItems() {
            var rSelNode = Nodes.GetSelectedNode();
            if (rSelNode == null) {
                return string.Empty;
            } else {
                var items = UTGetMenuItemsInState(rSelNode as NodeBase, MenuItemState.Show);
                return string.Join(Environment.NewLine, items);
            }
        }

        /// <summary>
        /// item is a base name such as one returned by UTGetCurrentSelectionMenuItems, for example
        /// BootRom. It returns false when nothing is selected or the call fails.
        /// </summary>
        public bool UTCallCurrentSelectionMenuItem(string item) {
            var rSelNode = Nodes.GetSelectedNode();
            if (rSelNode == null) {
                return false;
            } else {
                return UTIMenuCallbackInvoke(rSelNode as NodeBase, item);
            }
        }

        /// <summary>
        /// True only for a selected PortNode whose SupportBootRom reads Show.
        /// </summary>
        public Boolean UTCurrentSelectionSupportBootConfig() {
            Velnedor.Controls.ExpanderViewNode selected = Nodes.GetSelectedNode();
            if ((selected == null) || !(selected is PortNode)) {
                return false;
            }
            return (((IMenuCallback)selected).SupportBootRom == MenuItemState.Show);
        }

        public Boolean UTCallCurrentSelectionBootConfig() {
            Velnedor.Controls.ExpanderViewNode selected = Nodes.GetSelectedNode();
            // Applies the same three conditions as UTCurrentSelectionSupportBootConfig before
            // opening the boot ROM configuration.
            if ((selected == null) || !(selected is PortNode) || (((IMenuCallback)selected).SupportBootRom != MenuItemState.Show)) {
                return false;
            }
            ((IMenuCallback)selected).BootRom();
            return true;
        }

        /// <summary>
        /// Names come from the get_Support getters on IGenericMenuCallback, as read from the main
        /// view.
        /// </summary>
        public string UTGetGeneralMenuItems() {
            var items = UTGetGenericMenuItemsInState(MenuItemState.Show);
            return string.Join(Environment.NewLine, items);
        }

        public bool UTCallGeneralMenuItem(string item) {
            return UTIGenericMenuCallbackInvoke(item);
        }

        public string UTVersions {
            get {
                StringBuilder sb = new StringBuilder();
                string versMsg = "MMC version: {0}"
                                 + Environment.NewLine
                                 + "SAM version: {8}"
                                 + Environment.NewLine
                                 + "Driver Version: {1}.{2}.{3}.{4}"
                                 + Environment.NewLine + "Local OS: {5}"
                                 + Environment.NewLine + "Target OS: {6}"
                                 + Environment.NewLine + "Target computer: {9}"
                                 + Environment.NewLine + "Local CLR version: {7}"
                                 + Environment.NewLine;

                // Placeholders are numbered by argument position, not by order in the text: {8} is
                // this assembly's version and {9} is the target computer. After this header, each
                // port adds a line with its name and a MAC line of six two-digit uppercase hex
                // bytes, so a byte of 10 prints as 0A.
                sb.AppendFormat(versMsg,
                    Application.ProductVersion,
                    _target.EFXVersion()[0],
                    _target.EFXVersion()[1],
                    _target.EFXVersion()[2],
                    _target.EFXVersion()[3],
                    System.Environment.OSVersion.VersionString,
                    _target.TargetOperatingSystem,
                    Environment.Version,
                    System.Reflection.Assembly.GetExecutingAssembly().GetName().Version,
                    _target.Computer);


                //
                // Get the firmware version strings
                //
                foreach (Velnedor.Efx.Port port in _target.Ports) {
                    // First print the Port Name, followed by the permanent Mac address
                    sb.AppendFormat("Port {0}" + Environment.NewLine + " MAC {1}:{2}:{3}:{4}:{5}:{6}" + Environment.NewLine,
                                    port.Name,
                                    port.PermanentMacAddress[0].ToString("X2"),
                                    port.PermanentMacAddress[1].ToString("X2"),
                                    port.PermanentMacAddress[2].ToString("X2"),
                                    port.PermanentMacAddress[3].ToString("X2"),
                                    port.PermanentMacAddress[4].ToString("X2"),
                                    port.PermanentMacAddress[5].ToString("X2")

                        );

                    // Refresh the Firmware component versions while we are here..
                    if (!port.HasFirmwareDetails) {
                        // Firmware details are fetched only for ports that do not have them yet.
                        // The lines below appear only for the firmware parts a port reports
                        // having.
                        port.RefreshFirmwareDetailsImmediate();
                    }

                    if (port.HasControllerFirmware) {
                        sb.AppendFormat("  Controller: {0} {1}" + Environment.NewLine, port.FirmwareControllerVersion, port.FirmwareControllerSubType);
                    }

                    if (port.HasPhyFirmware) {
                        sb.AppendFormat(" PHY: {0} {1}" + Environment.NewLine, port.FirmwarePhyType, port.FirmwarePhyVersion);
                    }

                    if (port.HasBootFirmware) {
                        sb.AppendFormat(" Boot ROM: {0}" + Environment.NewLine, port.FirmwareBootRomVersion);
                    }
                }

                return sb.ToString();
            }
        }

        /// <summary>
        /// Makes the rank translation to be checked outside SAM.
        /// </summary>
        /// <param name="rank">Rank to be checked</param>
        /// <returns></returns>
        public bool UtIsTopmostRank(uint rank) {
            // Both rank helpers pass straight through to Const, so outside code can check a rank
            // without referencing it.
            return Const.IsTopmostRank(rank);
        }

        /// <summary>
        /// Makes the rank translation to be checked outside SAM.
        /// </summary>
        /// <param name="rank">Rank to be checked</param>
        /// <returns></returns>
        public bool UtIsBottommostRank(uint rank) {
            return Const.IsBottommostRank(rank);
        }
        #endregion
        #endregion
    }
}
