/*
 * Lets the user edit an adapter's offload, Ethernet, moderation, RSS, VMQ and power settings, and
 * sends only the changed ones. The constructor builds two identical AdapterFeatureSets, lays out
 * the controls from their Supports flags, then takes the target lock; only with the lock does
 * ReadAdapter fill both sets and the controls. SetControls copies _edit into the controls with
 * _loading set, and ReadControls copies them back. ApplySettings compares _edit with _current
 * setting by setting, stops at the first failure and rereads the adapter either way. Closing
 * releases the lock this window took, then raises WindowClosing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Velnedor.Efx;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam
{
    /// <summary>
    /// The "Configure Offload tasks, Ethernet" window of a port or a VLAN/team adapter. It holds
    /// the device lock while open. The settings are kept as two AdapterFeatureSets, the adapter's
    /// (_current) and the window's (_edit); Apply sends each setting that differs through the
    /// adapter's Set...Immediate methods, then ApplyChangesImmediate, and reads the adapter back.
    /// Groups of settings the adapter does not support are left out of the window.
    /// </summary>
    public class AdapterFeatures : Form
    {
        /// <summary>
        /// Optional features the adapter supports (the names AdapterFeatureSet tests). The
        /// callers pass the first four; the window adds the adapter's own.
        /// </summary>
        [Flags]
        public enum SupportedFeatures : uint
        {
            Rss = 1 << 0,
            Vmq = 1 << 1,
            IPv6 = 1 << 2,
            WakeOn = 1 << 3,
            NumaNodeId = 1 << 4,
            AdaptiveModeration = 1 << 5,
            FlowControlAutoneg = 1 << 6,
            MaxRssProcessors = 1 << 7,
            RssQueueCount = 1 << 8,
            NumRssQueues = 1 << 9,
            RssAlgorithm = 1 << 10,
            RssProfile = 1 << 11,
            RssMinProc = 1 << 12,
            RssMaxProc = 1 << 13,
            RssMode = 1 << 14,
            Rsc = 1 << 15
        }

        /// <summary>
        /// Which groups of settings the window shows.
        /// </summary>
        public enum VisibleGroups
        {
            All
        }

        /// <summary>
        /// A choice of the VMQ combo box (also read by StatisticsTaskOffloadPage).
        /// </summary>
        public class VmqComboItem
        {
            /// <summary>
            /// Bit 0 is VMQ, bit 1 lookahead split and bit 2 VLAN filtering, as
            /// StatisticsTaskOffloadPage.VmqStr reads them; other combinations have no name.
            /// </summary>
            public enum VmqMode
            {
                Disabled = 0,
                MacFilteringOnly = 1,
                WithoutVlanFiltering = 3,
                WithoutLookaheadSplit = 5,
                Enabled = 7
            }

            private VmqMode _mode;
            private string _text;

            public VmqComboItem(VmqMode mode, string text)
            {
                _mode = mode;
                _text = text;
            }

            public VmqMode Mode { get { return _mode; } }

            public override string ToString()
            {
                return _text;
            }

            internal static VmqMode ToMode(bool vmq, bool split, bool filter)
            {
                // With VMQ off the result is Disabled, whatever split and filter hold. With VMQ on
                // the bits add up: split false and filter true give 1 | 4 = 5,
                // WithoutLookaheadSplit. Only 0, 1, 3, 5 and 7 can result, and each is a VmqMode
                // member.
                return vmq ? (VmqMode)(1 | (split ? 2 : 0) | (filter ? 4 : 0)) : VmqMode.Disabled;
            }

            public static VmqMode ToMode(Efx.NetworkAdapter adapter)
            {
                return ToMode(adapter.Vmq, adapter.VmqSplit, adapter.VmqFilter);
            }

            /// <summary>
            /// This order is the order of the combo box entries. SetControls and ReadControls go by
            /// each item's Mode, so the order need not follow the enum values.
            /// </summary>
            public static IEnumerable<KeyValuePair<VmqMode, string>> Options()
            {
                yield return new KeyValuePair<VmqMode, string>(VmqMode.Disabled, "Disabled");
                yield return new KeyValuePair<VmqMode, string>(VmqMode.Enabled, "Enabled");
                yield return new KeyValuePair<VmqMode, string>(VmqMode.WithoutLookaheadSplit, "Enabled (without Lookahead split)");
                yield return new KeyValuePair<VmqMode, string>(VmqMode.WithoutVlanFiltering, "Enabled (without VLAN filtering)");
                yield return new KeyValuePair<VmqMode, string>(VmqMode.MacFilteringOnly, "Enabled (MAC address filtering only)");
            }
        }

        // The combo boxes list these in enum order, so an index is the enum's value.
        private static readonly string[] _flowStr = new[] { "Disabled", "Generate", "Respond", "Generate and respond" };
        /// <summary>
        /// The frame lengths of the frame length choices; the custom choice follows them.
        /// </summary>
        private static readonly int[] _jumboLengths = new[] { 9216, 9018, 8192, 1518, 1514 };
        /// <summary>
        /// Indexed by SpeedDuplexEnum value; for a value of 8 or more, SetControls selects nothing.
        /// </summary>
        private static readonly string[] _speedDuplexStr = new[] { "Auto-negotiated", "10M bits/sec, half duplex", "10M bits/sec, full duplex", "100M bits/sec, half duplex", "100M bits/sec, full duplex", "1G bits/sec, half duplex", "1G bits/sec, full duplex", "10G bits/sec, full duplex" };
        private const int MinFrameLength = 1514;
        private const int MaxFrameLength = 9216;

        /// <summary>
        /// Each setter wraps one Set...Immediate call and hands back its completion code, which
        /// Change tests with EFX.IsError.
        /// </summary>
        private delegate void Setter(out uint completionCode);

        private EfxTarget _target;
        private Efx.NetworkAdapter _adapter;
        private MainView _owner;
        private bool _dontShowRebootWarning;
        private bool _haveLocks;
        /// <summary>
        /// Set while SetControls fills the controls, so the change events it raises do nothing.
        /// </summary>
        private bool _loading;
        /// <summary>
        /// _current holds what the adapter last reported and _edit what the window would send.
        /// ApplySettings sends a setting only where the two differ.
        /// </summary>
        private AdapterFeatureSet _current;
        private AdapterFeatureSet _edit;
        /// <summary>
        /// Names the first setting whose setter failed in the current ApplySettings run, and is
        /// null when none has failed. Once it is set, Change skips every later setter.
        /// </summary>
        private string _failed;
        /// <summary>
        /// True once any setter in the current run has succeeded; ApplyChangesImmediate is called
        /// only then.
        /// </summary>
        private bool _changed;

        private FlowLayoutPanel _panel;
        private ToolTip _toolTip;
        private CheckBox _ipChecksum;
        private CheckBox _tcpChecksum;
        private CheckBox _udpChecksum;
        private CheckBox _lso;
        private CheckBox _lro;
        private ComboBox _jumbo;
        private NumericUpDown _frameLength;
        private ComboBox _flowControl;
        private ComboBox _speedDuplex;
        private CheckBox _interruptModeration;
        private NumericUpDown _moderationTime;
        private CheckBox _adaptiveModeration;
        private GroupBox _rssGroup;
        private CheckBox _rss;
        private ComboBox _rssQueueCount;
        private NumericUpDown _maxRssProcessors;
        private GroupBox _vmqGroup;
        private ComboBox _vmq;
        private GroupBox _powerGroup;
        private CheckBox _wakeOn;
        private CheckBox _sleepOnDisconnect;
        private CheckBox _pmOffload;
        private Button _default;
        private Button _help;
        private Button _ok;
        private Button _cancel;
        private Button _apply;

        public delegate void WindowClosingHandler(object sender);
        public event WindowClosingHandler WindowClosing;

        /// <summary>
        /// A port's adapter (PortNode); the title names the port.
        /// </summary>
        public AdapterFeatures(EfxTarget target, Efx.NetworkAdapter adapter, Port port, SupportedFeatures features,
                               VisibleGroups groups, MainView owner, bool dontShowRebootWarning)
        {
            // port may be null, as the VLAN/team constructor passes it; the title then uses the
            // adapter's name.
            if (target == null) { throw new ArgumentNullException("target"); }
            if (adapter == null) { throw new ArgumentNullException("adapter"); }
            if (owner == null) { throw new ArgumentNullException("owner"); }
            _target = target;
            _adapter = adapter;
            _owner = owner;
            _dontShowRebootWarning = dontShowRebootWarning;

            // What the adapter itself reports adds to what the caller found on the port or team.
            features |= (adapter.SupportsAdaptiveModeration ? SupportedFeatures.AdaptiveModeration : 0) |
                        (adapter.SupportsFlowControlAutoNegotiation ? SupportedFeatures.FlowControlAutoneg : 0) |
                        (adapter.SupportsRssQueueCount ? SupportedFeatures.RssQueueCount : 0) |
                        (adapter.SupportsMaxRssProcessors ? SupportedFeatures.MaxRssProcessors : 0) |
                        (adapter.SupportsRsc ? SupportedFeatures.Rsc : 0);
            // Both sets start from the same adapter and features. _edit must exist before
            // InitializeComponent, which reads its Supports flags to decide which groups and rows
            // to show.
            _current = new AdapterFeatureSet(adapter, features);
            _edit = new AdapterFeatureSet(adapter, features);

            InitializeComponent();
            Text = String.Format("Configure Offload Tasks and Ethernet Settings of {0} ({1})",
                                 port != null ? port.GetDisplayName() : adapter.Name,
                                 _target.IsLocal ? "local" : _target.HostName);

            // Without the lock ReadAdapter never runs, so the controls stay empty with nothing
            // selected. A later TryLockDevice call that gets the lock fills them.
            TryLockDevice(false);
        }

        /// <summary>
        /// A VLAN or team adapter (NetworkAdapterNode).
        /// </summary>
        public AdapterFeatures(EfxTarget target, Efx.NetworkAdapter adapter, SupportedFeatures features,
                               VisibleGroups groups, MainView owner)
            : this(target, adapter, null, features, groups, owner, false)
        {
        }

        /// <summary>
        /// True only while this window took the lock and the target still reports it held. If the
        /// target has lost the lock, TryLockDevice asks for it again.
        /// </summary>
        public bool HaveLocks { get { return _haveLocks && _target.IsTargetLocked; } }
        public string LockReason { get { return _target.TargetLockReason; } }

        /// <summary>
        /// Takes the target lock and, once held, reads the adapter's settings afresh. A lock
        /// already held is not requested again.
        /// </summary>
        public bool TryLockDevice(bool force)
        {
            if (HaveLocks)
            {
                return true;
            }
            // force is passed on to GetTargetLock. The result is kept so that FormClosing releases
            // only a lock this window got.
            _haveLocks = _target.GetTargetLock("Configuration", force);
            if (HaveLocks)
            {
                ReadAdapter();
            }
            return HaveLocks;
        }

        #region Form components

        /// <summary>
        /// Every group and row is created whether shown or not, so SetControls and ReadControls can
        /// use every field without null checks. Groups stack top-down in the flow panel, and the
        /// buttons sit below it on the form. The flow-control combo gets a fifth entry, at index
        /// _flowStr.Length, only when auto-negotiation is supported. The RSS queue count entries
        /// are the RssQueueCountEnum names in Enum.GetValues order with leading underscores
        /// trimmed, which is the order SetControls and ReadControls rely on.
        /// </summary>
        private void InitializeComponent()
        {
            _panel = new FlowLayoutPanel();
            _toolTip = new ToolTip();
            _default = new Button();
            _help = new Button();
            _ok = new Button();
            _cancel = new Button();
            _apply = new Button();
            SuspendLayout();
            _panel.FlowDirection = FlowDirection.TopDown;
            _panel.Location = new Point(6, 6);
            _panel.Size = new Size(560, 412);

            GroupBox offload = NewGroup("Task offloads", true);
            _ipChecksum = Add(offload, null, NewCheck("IP checksum offload", true), true);
            _tcpChecksum = Add(offload, null, NewCheck("TCP checksum offload", true), true);
            _udpChecksum = Add(offload, null, NewCheck("UDP checksum offload", true), true);
            _lso = Add(offload, null, NewCheck("Large send offload (LSO)", true), true);
            _lro = Add(offload, null, NewCheck(_edit.SupportsRsc ? "Receive segment coalescing (RSC)" : "Large receive offload (LRO)", true), true);
            // With IPv6 offloads each box covers IPv4 and IPv6 together.
            Add(offload, null, new Label(), _edit.SupportsIPv6).Text = "These settings apply to IPv4 and IPv6.";

            GroupBox ethernet = NewGroup("Ethernet", true);
            _jumbo = Add(ethernet, "Frame length:", NewCombo(), true);
            _jumbo.Items.AddRange(new object[] {
                Properties.Resources.strJumbo9216, Properties.Resources.strJumbo9018, Properties.Resources.strJumbo8192,
                Properties.Resources.strJumbo1518, Properties.Resources.strJumbo1514, Properties.Resources.strCustomDotDotDot });
            _frameLength = Add(ethernet, "Custom length:", NewNumber(MinFrameLength, MaxFrameLength), true);
            _flowControl = Add(ethernet, "Flow control:", NewCombo(), true);
            _flowControl.Items.AddRange(_flowStr);
            if (_edit.SupportsFlowControlAutoNegotiation)
            {
                _flowControl.Items.Add("Auto-negotiated");
            }
            _speedDuplex = Add(ethernet, "Speed and duplex:", NewCombo(), true);
            _speedDuplex.Items.AddRange(_speedDuplexStr);

            GroupBox moderation = NewGroup("Interrupt moderation", true);
            _interruptModeration = Add(moderation, null, NewCheck("Interrupt moderation", false), true);
            _moderationTime = Add(moderation, "Time (micro-seconds):", NewNumber(0, 1000), true);
            _adaptiveModeration = Add(moderation, null, NewCheck("Adaptive moderation", false), _edit.SupportsAdaptiveModeration);

            _rssGroup = NewGroup("Receive side scaling (RSS)", _edit.SupportsRss);
            _rss = Add(_rssGroup, null, NewCheck("RSS", false), true);
            _rssQueueCount = Add(_rssGroup, "RSS queue count:", NewCombo(), _edit.SupportsRssQueueCount);
            foreach (EFX_NetworkAdapter.RssQueueCountEnum count in Enum.GetValues(typeof(EFX_NetworkAdapter.RssQueueCountEnum)))
            {
                _rssQueueCount.Items.Add(count.ToString().TrimStart('_'));
            }
            _maxRssProcessors = Add(_rssGroup, "Max. RSS processors:", NewNumber(1, 64), _edit.SupportsMaxRssProcessors);

            _vmqGroup = NewGroup("Virtual machine queues (VMQ)", _edit.SupportsVmq);
            _vmq = Add(_vmqGroup, "Mode:", NewCombo(), true);
            foreach (KeyValuePair<VmqComboItem.VmqMode, string> option in VmqComboItem.Options())
            {
                _vmq.Items.Add(new VmqComboItem(option.Key, option.Value));
            }

            _powerGroup = NewGroup("Standby and power management", _edit.SupportsWakeOn);
            _wakeOn = Add(_powerGroup, null, NewCheck("May wake the computer", true), true);
            _sleepOnDisconnect = Add(_powerGroup, null, NewCheck("Sleep on link down", false), _edit.SupportsPM6_2);
            _pmOffload = Add(_powerGroup, null, NewCheck("Offload ARP and NS", true), _edit.SupportsPM6_2);

            NewButton(_default, Properties.Resources.strDefault, 6, new EventHandler(default_Click));
            NewButton(_help, "&Help", 249, new EventHandler(help_Click));
            NewButton(_ok, "OK", 330, new EventHandler(ok_Click));
            NewButton(_cancel, "Cancel", 411, new EventHandler(cancel_Click));
            NewButton(_apply, "&Apply", 492, new EventHandler(apply_Click));
            AcceptButton = _ok;
            CancelButton = _cancel;
            ClientSize = new Size(572, 455);
            Controls.Add(_panel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            FormClosing += new FormClosingEventHandler(AdapterFeatures_FormClosing);
            HelpRequested += new HelpEventHandler(AdapterFeatures_HelpRequested);
            ResumeLayout(false);
        }

        /// <summary>
        /// A group that is not shown is still made, so its settings go round unchanged.
        /// </summary>
        private GroupBox NewGroup(string text, bool shown)
        {
            GroupBox g = new GroupBox();
            g.Text = text;
            g.Size = new Size(272, 24);
            g.Visible = shown;
            _panel.Controls.Add(g);
            return g;
        }

        /// <summary>
        /// Adds a row to a group, with its label on the left if it has one. A control that is not
        /// shown stays out of the group but still carries its value.
        /// </summary>
        private T Add<T>(GroupBox g, string label, T c, bool shown) where T : Control
        {
            // A hidden row is returned unplaced and outside any container, so it leaves the
            // group's height unchanged.
            if (!shown)
            {
                return c;
            }
            // Each row sits 4 pixels above the group's current bottom and then grows the group to
            // 30 past it. A new group is 24 high, so its first row lands at y 20 and the group
            // becomes 50; the second row lands at 46 and the group becomes 76.
            int y = g.Height - 4;
            // A labelled row puts the label at x 8, three pixels lower so it lines up with the
            // control's text, and a 128-wide control at x 136. An unlabelled row gets the full 256
            // width inside the 272-wide group.
            if (label != null)
            {
                Label l = new Label();
                l.Location = new Point(8, y + 3);
                l.AutoSize = true;
                l.Text = label;
                g.Controls.Add(l);
                c.Location = new Point(136, y);
                c.Width = 128;
            }
            else
            {
                c.Location = new Point(8, y);
                c.Width = 256;
            }
            g.Controls.Add(c);
            g.Height = y + 30;
            return c;
        }

        private CheckBox NewCheck(string text, bool threeState)
        {
            CheckBox c = new CheckBox();
            c.Text = text;
            // Three-state boxes are the ones read back through CheckState, where the mixed state
            // can stand. Two-state boxes are read through Checked.
            c.ThreeState = threeState;
            c.CheckStateChanged += new EventHandler(setting_Changed);
            return c;
        }

        private ComboBox NewCombo()
        {
            ComboBox c = new ComboBox();
            // DropDownList forbids typed text, so SelectedIndex is always -1 or a listed entry,
            // which ReadControls relies on.
            c.DropDownStyle = ComboBoxStyle.DropDownList;
            c.SelectedIndexChanged += new EventHandler(setting_Changed);
            return c;
        }

        private NumericUpDown NewNumber(int min, int max)
        {
            NumericUpDown n = new NumericUpDown();
            n.Minimum = min;
            n.Maximum = max;
            n.ValueChanged += new EventHandler(setting_Changed);
            return n;
        }

        private void NewButton(Button b, string text, int x, EventHandler click)
        {
            // Buttons go on the form, not the panel, in one row at y 424 below the 412-high panel.
            b.Location = new Point(x, 424);
            b.Size = new Size(75, 23);
            b.Text = text;
            b.Click += click;
            Controls.Add(b);
        }

        #endregion

        #region Settings and controls

        /// <summary>
        /// Reads the adapter and shows what it holds.
        /// </summary>
        private void ReadAdapter()
        {
            // The order matters. The adapter is refreshed first, _current is rebuilt from it, and
            // _edit is copied from _current so the two compare equal; only then are the controls
            // filled. This runs on getting the lock and at the end of every ApplySettings, so
            // unsent edits are discarded.
            _adapter.Refresh();
            _current.Refresh(_adapter);
            _edit.Refresh(_current);
            SetControls();
        }

        private static decimal Clamp(NumericUpDown n, decimal v)
        {
            // NumericUpDown.Value throws when set outside Minimum..Maximum, so adapter values are
            // pulled into range first. For the frame length, 9600 shows as 9216 and 1000 as 1514.
            return Math.Max(n.Minimum, Math.Min(n.Maximum, v));
        }

        private void SetControls()
        {
            // Every assignment below raises the controls' change events; _loading makes
            // setting_Changed ignore them.
            _loading = true;
            _ipChecksum.CheckState = _edit.IpOffloadState;
            _tcpChecksum.CheckState = _edit.TcpOffloadState;
            _udpChecksum.CheckState = _edit.UdpOffloadState;
            _lso.CheckState = _edit.LsoState;
            _lro.CheckState = _edit.LroState;
            // A box in the mixed state says which parts are on.
            _toolTip.SetToolTip(_ipChecksum, _edit.IpOffloadStr);
            _toolTip.SetToolTip(_tcpChecksum, _edit.TcpOffloadStr);
            _toolTip.SetToolTip(_udpChecksum, _edit.UdpOffloadStr);
            _toolTip.SetToolTip(_lso, _edit.LsoStr);
            _toolTip.SetToolTip(_lro, _edit.LroStr);

            // A length with no preset selects the custom entry, which is last.
            int preset = Array.IndexOf(_jumboLengths, (int)_edit.FrameLength);
            // 9018 is at index 1, so that preset is selected and the custom length is disabled.
            // 4000 gives -1, so index 5, the custom entry, is selected, and the spin box shows
            // 4000 and is enabled.
            _jumbo.SelectedIndex = preset >= 0 ? preset : _jumboLengths.Length;
            _frameLength.Value = Clamp(_frameLength, _edit.FrameLength);
            _frameLength.Enabled = preset < 0;
            // Auto-negotiation selects the entry after the four _flowStr entries. Otherwise the
            // enum value is the index, for example 3 for Generate and respond.
            _flowControl.SelectedIndex = _edit.FlowControlAutoNegotiation ? _flowStr.Length : Index(_flowControl, (int)_edit.FlowControl);
            _speedDuplex.SelectedIndex = Index(_speedDuplex, (int)_edit.SpeedDuplex);

            _interruptModeration.Checked = _edit.InterruptModeration;
            _moderationTime.Value = Clamp(_moderationTime, _edit.ModerationTime);
            _moderationTime.Enabled = _edit.InterruptModeration;
            _adaptiveModeration.Checked = _edit.AdaptiveModeration;

            _rss.Checked = _edit.Rss;
            // Finds the value's position in Enum.GetValues, the order the entries were added in. A
            // value not in the enum gives -1, so nothing is selected.
            _rssQueueCount.SelectedIndex = Array.IndexOf(Enum.GetValues(typeof(EFX_NetworkAdapter.RssQueueCountEnum)), _edit.RssQueueCount);
            _maxRssProcessors.Value = Clamp(_maxRssProcessors, _edit.MaxRssProcessors);

            VmqComboItem.VmqMode mode = VmqComboItem.ToMode(_edit.Vmq, _edit.VmqSplit, _edit.VmqFilter);
            _vmq.SelectedIndex = -1;
            // ToMode only yields 0, 1, 3, 5 or 7, and each has an item, so the loop selects
            // exactly one.
            foreach (VmqComboItem item in _vmq.Items)
            {
                if (item.Mode == mode)
                {
                    _vmq.SelectedItem = item;
                }
            }

            _wakeOn.CheckState = _edit.WakeOnState;
            _toolTip.SetToolTip(_wakeOn, _edit.WakeOnStr);
            _sleepOnDisconnect.Checked = _edit.DeviceSleepOnDisconnect;
            _pmOffload.CheckState = _edit.PMOffloadState;
            _toolTip.SetToolTip(_pmOffload, _edit.PMOffloadStr);
            _loading = false;
        }

        /// <summary>
        /// The custom entry is last, at index 5, one past the presets.
        /// </summary>
        private bool CustomFrameLength { get { return _jumbo.SelectedIndex == _jumboLengths.Length; } }

        /// <summary>
        /// The index of a value in a combo box listed in enum order, or -1 when it has no entry.
        /// </summary>
        private static int Index(ComboBox c, int value)
        {
            // With the eight speed and duplex entries, for example, 7 gives 7 and 8 gives -1.
            return value < c.Items.Count ? value : -1;
        }

        /// <summary>
        /// Copies the controls into _edit. A mixed check box, or a combo box showing nothing, leaves
        /// its settings as they were.
        /// </summary>
        private void ReadControls()
        {
            _edit.IpOffloadState = _ipChecksum.CheckState;
            _edit.TcpOffloadState = _tcpChecksum.CheckState;
            _edit.UdpOffloadState = _udpChecksum.CheckState;
            _edit.LsoState = _lso.CheckState;
            _edit.LroState = _lro.CheckState;

            // Once SetControls has run an entry is always selected, so the index is 0 to 5. Index
            // 2 gives 8192; index 5 gives the spin box value, for example 4000.
            _edit.FrameLength = (ushort)(CustomFrameLength ? _frameLength.Value : _jumboLengths[_jumbo.SelectedIndex]);
            if (_flowControl.SelectedIndex >= 0)
            {
                // Index 4 turns auto-negotiation on and leaves FlowControl as it was. Indices 0 to
                // 3 turn it off and set FlowControl to that value.
                _edit.FlowControlAutoNegotiation = _flowControl.SelectedIndex == _flowStr.Length;
                if (_flowControl.SelectedIndex < _flowStr.Length)
                {
                    _edit.FlowControl = (EFX_NetworkAdapter.FlowControlEnum)_flowControl.SelectedIndex;
                }
            }
            if (_speedDuplex.SelectedIndex >= 0)
            {
                _edit.SpeedDuplex = (EFX_NetworkAdapter.SpeedDuplexEnum)_speedDuplex.SelectedIndex;
            }

            _edit.InterruptModeration = _interruptModeration.Checked;
            // The spin boxes' ranges (0 to 1000, 1 to 64, 1514 to 9216) all fit in a ushort, so
            // these casts keep the value.
            _edit.ModerationTime = (ushort)_moderationTime.Value;
            _edit.AdaptiveModeration = _adaptiveModeration.Checked;

            _edit.Rss = _rss.Checked;
            if (_rssQueueCount.SelectedIndex >= 0)
            {
                // Maps the index back through the same Enum.GetValues order that was used to fill
                // the list.
                _edit.RssQueueCount = (EFX_NetworkAdapter.RssQueueCountEnum)Enum.GetValues(typeof(EFX_NetworkAdapter.RssQueueCountEnum)).GetValue(_rssQueueCount.SelectedIndex);
            }
            _edit.MaxRssProcessors = (ushort)_maxRssProcessors.Value;

            // Only a new choice rewrites the three flags. ToMode reports Disabled whenever Vmq is
            // off, so a set holding Vmq off with split on shows Disabled; leaving that selection
            // untouched keeps split on instead of clearing it. Choosing "Enabled (without VLAN
            // filtering)" gives 3: Vmq and VmqSplit on, VmqFilter off.
            if (_vmq.SelectedIndex >= 0 && ((VmqComboItem)_vmq.SelectedItem).Mode != VmqComboItem.ToMode(_edit.Vmq, _edit.VmqSplit, _edit.VmqFilter))
            {
                int bits = (int)((VmqComboItem)_vmq.SelectedItem).Mode;
                _edit.Vmq = (bits & 1) != 0;
                _edit.VmqSplit = (bits & 2) != 0;
                _edit.VmqFilter = (bits & 4) != 0;
            }

            _edit.WakeOnState = _wakeOn.CheckState;
            _edit.DeviceSleepOnDisconnect = _sleepOnDisconnect.Checked;
            _edit.PMOffloadState = _pmOffload.CheckState;
        }

        /// <summary>
        /// Runs one setter when its setting has changed and no earlier one failed.
        /// </summary>
        private void Change(bool same, string what, Setter set)
        {
            // A setting equal to _current is skipped, and after a failure so is every later one,
            // so _failed names the first setting that failed.
            if (same || _failed != null)
            {
                return;
            }
            uint cc;
            set(out cc);
            if (EFX.IsError(cc))
            {
                _failed = what;
            }
            else
            {
                _changed = true;
            }
        }

        /// <summary>
        /// Sends each changed setting to the adapter, in turn, then applies them. The first
        /// failure stops the rest, and nothing is applied. Either way the window then shows what
        /// the adapter holds. Returns true when every change took.
        /// </summary>
        private bool ApplySettings()
        {
            // The controls go into _edit first, so the comparisons below see the user's choices.
            ReadControls();
            AdapterFeatureSet e = _edit;
            AdapterFeatureSet c = _current;
            Efx.NetworkAdapter na = _adapter;
            // Both flags are reset on each run, since Change reads them.
            _failed = null;
            _changed = false;
            UseWaitCursor = true;

            Change(e.Ipv4Equal(c), "IP checksum offload", delegate(out uint cc) { na.SetIPChksumOffv4Immediate(e.Ipv4Offload, out cc); });
            Change(e.Tcpv4Equal(c), "TCP checksum offload", delegate(out uint cc) { na.SetTCPChksumOffv4Immediate(e.Tcpv4Offload, out cc); });
            Change(e.Udpv4Equal(c), "UDP checksum offload", delegate(out uint cc) { na.SetUDPChksumOffv4Immediate(e.Udpv4Offload, out cc); });
            // The IPv4 checksum settings are always compared; the IPv6 ones only when the adapter
            // supports IPv6.
            if (e.SupportsIPv6)
            {
                Change(e.Tcpv6Equal(c), "TCP checksum offload (IPv6)", delegate(out uint cc) { na.SetTCPChksumOffv6Immediate(e.Tcpv6Offload, out cc); });
                Change(e.Udpv6Equal(c), "UDP checksum offload (IPv6)", delegate(out uint cc) { na.SetUDPChksumOffv6Immediate(e.Udpv6Offload, out cc); });
                Change(e.Lsov2Ipv6Equal(c), "Large send offload (IPv6)", delegate(out uint cc) { na.SetLSOv2IPv6Immediate(e.Lsov2Ipv6, out cc); });
            }
            // Ndis6 picks LSOv2 or LSOv1 for IPv4; only one of the two is sent.
            if (e.Ndis6)
            {
                Change(e.Lsov2Ipv4Equal(c), "Large send offload", delegate(out uint cc) { na.SetLSOv2IPv4Immediate(e.Lsov2Ipv4, out cc); });
            }
            else
            {
                Change(e.Lsov1Ipv4Equal(c), "Large send offload", delegate(out uint cc) { na.SetLSOv1IPv4Immediate(e.Lsov1Ipv4, out cc); });
            }
            // RSC and LRO share the set's Lro fields; SupportsRsc says which the adapter has.
            if (e.SupportsRsc)
            {
                Change(e.LroIpv4Equal(c), "Receive segment coalescing", delegate(out uint cc) { na.SetRSCIPv4Immediate(e.LroIpv4, out cc); });
                // The leading !Supports... term makes same true, so the setter is skipped for an
                // adapter without that feature. The same pattern recurs below.
                Change(!e.SupportsIPv6 || e.LroIpv6Equal(c), "Receive segment coalescing (IPv6)", delegate(out uint cc) { na.SetRSCIPv6Immediate(e.LroIpv6, out cc); });
            }
            else
            {
                Change(e.LroIpv4Equal(c), "Large receive offload", delegate(out uint cc) { na.SetLROIPv4Immediate(e.LroIpv4, out cc); });
                Change(!e.SupportsIPv6 || e.LroIpv6Equal(c), "Large receive offload (IPv6)", delegate(out uint cc) { na.SetLROIPv6Immediate(e.LroIpv6, out cc); });
            }
            Change(e.FrameLengthEqual(c), "Frame length", delegate(out uint cc) { na.SetJumboPacketImmediate(e.FrameLength, out cc); });
            Change(!e.SupportsFlowControlAutoNegotiation || e.FlowControlAutoNegotiationEqual(c), "Flow control auto-negotiation", delegate(out uint cc) { na.SetFlowControlAutoNegotiationImmediate(e.FlowControlAutoNegotiation, out cc); });
            Change(e.FlowControlEqual(c), "Flow control", delegate(out uint cc) { na.SetFlowControlImmediate(e.FlowControl, out cc); });
            Change(e.SpeedDuplexEqual(c), "Speed and duplex", delegate(out uint cc) { na.SetSpeedDuplexImmediate(e.SpeedDuplex, out cc); });
            Change(e.InterruptModerationEqual(c), "Interrupt moderation", delegate(out uint cc) { na.SetInterruptModerationImmediate(e.InterruptModeration, out cc); });
            Change(e.ModerationTimeEqual(c), "Interrupt moderation time", delegate(out uint cc) { na.SetInterruptModerationTimeImmediate(e.ModerationTime, out cc); });
            Change(!e.SupportsAdaptiveModeration || e.AdaptiveModerationEqual(c), "Adaptive moderation", delegate(out uint cc) { na.SetAdaptiveModerationImmediate(e.AdaptiveModeration, out cc); });
            if (e.SupportsRss)
            {
                Change(e.RssEqual(c), "RSS", delegate(out uint cc) { na.SetRSSImmediate(e.Rss, out cc); });
                Change(!e.SupportsRssQueueCount || e.RssQueueCountEqual(c), "RSS queue count", delegate(out uint cc) { na.SetRssQueueCountImmediate(e.RssQueueCount, out cc); });
                Change(!e.SupportsMaxRssProcessors || e.MaxRssProcessorEqual(c), "Max. RSS processors", delegate(out uint cc) { na.SetMaxRssProcessorsImmediate(e.MaxRssProcessors, out cc); });
            }
            if (e.SupportsVmq)
            {
                // The three VMQ flags are compared directly and each is sent on its own, in this
                // order.
                Change(e.Vmq == c.Vmq, "VMQ", delegate(out uint cc) { na.SetVmqImmediate(e.Vmq, out cc); });
                Change(e.VmqSplit == c.VmqSplit, "VMQ lookahead split", delegate(out uint cc) { na.SetVmqSplitImmediate(e.VmqSplit, out cc); });
                Change(e.VmqFilter == c.VmqFilter, "VMQ VLAN filtering", delegate(out uint cc) { na.SetVmqFilterImmediate(e.VmqFilter, out cc); });
            }
            if (e.SupportsWakeOn)
            {
                Change(e.WakeOnMagicPacketEqual(c), "Wake on magic packet", delegate(out uint cc) { na.SetWakeOnMagicPacketImmediate(e.WakeOnMagicPacket, out cc); });
                Change(e.WakeOnPatternEqual(c), "Wake on pattern", delegate(out uint cc) { na.SetWakeOnPatternImmediate(e.WakeOnPattern, out cc); });
            }
            if (e.SupportsPM6_2)
            {
                Change(e.DeviceSleepOnDisconnectEqual(c), "Sleep on link down", delegate(out uint cc) { na.SetDeviceSleepOnDisconnectImmediate(e.DeviceSleepOnDisconnect, out cc); });
                Change(e.PMARPOffloadEqual(c), "ARP offload", delegate(out uint cc) { na.SetPMARPOffloadImmediate(e.PMARPOffload, out cc); });
                Change(e.PMNSOffloadEqual(c), "NS offload", delegate(out uint cc) { na.SetPMNSOffloadImmediate(e.PMNSOffload, out cc); });
            }

            // applied starts as Success, so a run that sends nothing, or fails, cannot bring up
            // the restart notice.
            uint applied = (uint)EFX.CompletionCode.Success;
            // ApplyChangesImmediate runs only when something was sent and nothing failed. Its own
            // failure is reported as "Apply changes".
            if (_changed && _failed == null)
            {
                na.ApplyChangesImmediate(out applied);
                if (EFX.IsError(applied))
                {
                    _failed = "Apply changes";
                }
            }
            ReadAdapter();
            UseWaitCursor = false;

            if (_failed != null)
            {
                MessageBox.Show(this, String.Format("The setting \"{0}\" could not be changed; the settings shown are those the adapter holds.", _failed),
                                Properties.Resources.strUnableToConfigure, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            // Only the code from ApplyChangesImmediate can ask for a restart.
            // _dontShowRebootWarning, which is false for VLAN and team adapters, silences the
            // notice.
            if (applied == (uint)EFX.CompletionCode.RebootRequiredByDriver && !_dontShowRebootWarning)
            {
                MessageBox.Show(this, "The changes take effect when the computer is restarted.", Text,
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            return true;
        }

        #endregion

        #region Event handling

        private void setting_Changed(object sender, EventArgs e)
        {
            // Nothing is selected until the adapter's settings are first shown.
            if (_loading || _jumbo.SelectedIndex < 0)
            {
                return;
            }
            // Keeps the custom length editable only while the custom entry is selected, and the
            // time only while moderation is on; SetControls sets both directly.
            _frameLength.Enabled = CustomFrameLength;
            _moderationTime.Enabled = _interruptModeration.Checked;
        }

        private void default_Click(object sender, EventArgs e)
        {
            // Only _edit changes, and nothing reaches the adapter until Apply or OK. There the
            // defaults that differ from _current are sent.
            _edit.SetToDefault();
            SetControls();
        }

        private void apply_Click(object sender, EventArgs e)
        {
            // The window stays open whether or not the changes took.
            ApplySettings();
        }

        private void ok_Click(object sender, EventArgs e)
        {
            // A failed change keeps the window open to show what the adapter holds.
            if (ApplySettings())
            {
                Close();
            }
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            // Unsent edits are dropped; FormClosing still releases the lock.
            Close();
        }

        private void help_Click(object sender, EventArgs e)
        {
            _owner.ShowHelpTopic(Const.AdapterFeaturesHelpTopic);
        }

        private void AdapterFeatures_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            _owner.ShowHelpTopic(Const.AdapterFeaturesHelpTopic);
            // Marked handled so the help request is not passed on to a parent.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// The lock is released only if this window obtained it; listeners are told after that.
        /// </summary>
        private void AdapterFeatures_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Tests the field, not HaveLocks, so a lock this window got is released even when the
            // target no longer reports it held.
            if (_haveLocks)
            {
                _target.ReleaseTargetLock();
            }
            if (WindowClosing != null)
            {
                WindowClosing(this);
            }
        }

        #endregion
    }
}
