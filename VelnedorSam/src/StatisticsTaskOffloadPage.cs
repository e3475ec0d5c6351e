/*
 * Shows a read-only summary of one network adapter's offload, Ethernet, RSS, interrupt, VMQ and
 * power settings. The constructor stores a port group type, group id and adapter id and then calls
 * OnRefresh. Each refresh looks the adapter up through Target, turns its flags and enum values
 * into text, and writes that text into labels built by InitializeComponent. Most of the text comes
 * from small helpers that combine two flags into an index from 0 to 3 in a four-entry string
 * array, or that cast an enum straight to an index. A refresh from a worker thread is posted back
 * to the UI thread before any label is touched.
 */
#region

using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Velnedor.Efx;

using Velnedor.WMI.EFX;

#endregion

namespace Velnedor.Sam {
    /// <summary>
    /// A labels-only page: nothing here writes settings back to the adapter, and every value is
    /// read again on each refresh.
    /// </summary>
    public class StatisticsTaskOffloadPage : StatisticsPage {

        #region Task Offload Management

        /// <summary>
        /// The values run from 0 to 3 in the same order as the entries of _taskStr.
        /// </summary>
        private enum OffloadTask {
            _Disabled,
            _TxEnabled,
            _RxEnabled,
            _TxRxEnabled
        }

        /// <summary>
        /// Indexed by casting an adapter checksum-offload value to int, so only the values 0 to 3
        /// have text; anything else throws IndexOutOfRangeException.
        /// </summary>
        private readonly string[] _taskStr = new[]{"Disabled","Transmit only","Receive only","Transmit and receive"};
        /// <summary>
        /// Indexed by the flow-control value cast to int. Auto-negotiation is handled separately in
        /// OnRefresh and never reaches this array.
        /// </summary>
        private readonly string[] _flowStr = new[]{"Disabled","Generate","Respond","Generate and respond"};
        private readonly string[] _lroStr = new[] { "Disabled", "Enabled for IPv4", "Enabled for IPv6", "Enabled" };
        /// <summary>
        /// Uses the same bit layout as _lroStr: bit 0 is IPv4 and bit 1 is IPv6, with 3 meaning
        /// both.
        /// </summary>
        private readonly string[] _lsoStr = new[] {"Disabled","Enabled for IPv4","Enabled for IPv6","Enabled"};
        /// <summary>
        /// Bit 0 is wake on pattern and bit 1 is wake on magic packet, so both together give index
        /// 3, "Enabled".
        /// </summary>
        private readonly string[] _wakeOnStr = new[]{"Disabled","Wake on pattern","Wake on packet","Enabled"};
        /// <summary>
        /// Holds eight entries, one for each SpeedDuplexEnum value from 0 to 7, in enum order.
        /// </summary>
        private readonly string[] _speedDuplex = new[]{"Auto-negotiated","10M bits/sec, half duplex","10M bits/sec, full duplex","100M bits/sec, half duplex","100M bits/sec, full duplex","1G bits/sec, half duplex","1G bits/sec, full duplex","10G bits/sec, full duplex"};
        private readonly string[] _arpNs = new[] {"Disabled","Only ARP","Only NS","Enabled"};

        /// <summary>
        /// Does no range check of its own; an out-of-range cast value throws from the array lookup.
        /// </summary>
        private string TaskStr(int idx) {
            return _taskStr[idx];
        }

        private string FlowStr(int idx) {
            return _flowStr[idx];
        }

        /// <summary>
        /// Used where only one flag exists: pre-NDIS 6 LSO and LRO, and sleep on disconnect.
        /// </summary>
        private string EnableStr(bool b) {
            return b ? "Enabled" : "Disabled";
        }

        private string LroStr(bool v4,bool v6) {
            // Bit 0 is IPv4 and bit 1 is IPv6, which matches the array order: v4 only gives 1, v6
            // only gives 2, and both give 3, "Enabled".
            int idx = (v4 ? 1 : 0) + (v6 ? 2 : 0);
            return _lroStr[idx];
        }

        private string LroStr(bool v4) {
            // Use this overload when there is only one flag. It gives either index 0 or index 3,
            // never one of the single-protocol entries.
            int idx = v4 ? 3 : 0;
            return _lroStr[idx];
        }

        /// <summary>
        /// For example, v4 false and v6 true gives 0 + 2 = 2, "Enabled for IPv6".
        /// </summary>
        private string LsoStr(bool v4,bool v6) {
            int idx = (v4 ? 1 : 0) + (v6 ? 2 : 0);
            return _lsoStr[idx];
        }

        /// <summary>
        /// Used when only the IPv4 flag is considered, so the result is always "Disabled" or
        /// "Enabled".
        /// </summary>
        private string LsoStr(bool v4) {
            int idx = v4 ? 3 : 0;
            return _lsoStr[idx];
        }

        /// <summary>
        /// For example, pattern true and packet false gives 1, "Wake on pattern".
        /// </summary>
        private string WakeOnStr(bool pattern,bool packet) {
            int idx = (pattern ? 1 : 0) + (packet ? 2 : 0);
            return _wakeOnStr[idx];
        }

        private string SpeedDuplexStr(EFX_NetworkAdapter.SpeedDuplexEnum sd) {
            // Each enum value is used directly as an index into _speedDuplex, so the array order
            // must match the enum order. A value of 8 or higher will throw.
            return _speedDuplex[(int)sd];
        }

        /// <summary>
        /// OnRefresh calls this last, so its text is what vmqMode finally shows. Any exception from
        /// the adapter properties is caught here and never reaches the caller.
        /// </summary>
        public string VmqStr(NetworkAdapter na) {
            try {
                // An adapter without VMQ support throws here so that the catch below returns the
                // "not supported" text. Any other exception raised while reading the properties
                // ends up with that same text.
                if (!na.SupportsVmq) throw new Exception();
                // Bit 0 is Vmq, bit 1 is VmqSplit, bit 2 is VmqFilter. For example, Vmq and
                // VmqFilter set without VmqSplit gives 1|4 = 5, shown as "without Lookahead
                // split". Any combination without bit 0, such as 6, falls to the default and reads
                // "Disabled".
                var modelbits = (na.Vmq?1:0) | (na.VmqSplit?2:0) | (na.VmqFilter?4:0);
                switch (modelbits) {
                    case 0x7:
                        return "Enabled";
                    case 0x5:
                        return "Enabled (without Lookahead split)";
                    case 0x3:
                        return "Enabled (without VLAN filtering)";
                    case 0x1:
                        return "Enabled (MAC address filtering only)";
                    case 0x0:
                    default:
                        return "Disabled";
                }
            } catch {
                return "VMQ not supported";
            }
        }

        /// <summary>
        /// Reads both power-management flags from the adapter itself instead of taking them as
        /// booleans like the other helpers.
        /// </summary>
        private string OffloadArpNsStr(NetworkAdapter adapter) {
            // Bit 0 is ARP and bit 1 is NS, which lines up with the order of _arpNs.
            int idx = (adapter.PMARPOffload ? 1 : 0) + (adapter.PMNSOffload ? 2 : 0);
            return _arpNs[idx];
        }

        #endregion

        /// <summary>
        /// Leaves all three ids at 0, so OnRefresh returns before any lookup until ids are set.
        /// </summary>
        public StatisticsTaskOffloadPage() {
            InitializeComponent();
        }

        /// <summary>
        /// Set only by the full constructor and read on every refresh to find the adapter again; a
        /// nonzero value is required for a refresh to do anything.
        /// </summary>
        private ulong _groupId=0;
        private ulong _adapterId=0;
        private EFX_PortGroup.GroupTypeEnum _groupType = EFX_PortGroup.GroupTypeEnum._Direct;

        /// <summary>
        /// InitializeComponent runs before the id checks, so the labels exist by the time OnRefresh
        /// writes to them.
        /// </summary>
        public StatisticsTaskOffloadPage(Efx.EfxTarget target, NodeBase node, TabControl tab, EFX_PortGroup.GroupTypeEnum groupType, ulong groupId,ulong adapterId)
            : base(target, node, tab, "Features", -1) {
            InitializeComponent();
            // Zero ids are rejected because OnRefresh treats a zero id as meaning nothing to show.
            if (groupId == 0) throw new ArgumentOutOfRangeException("Group id cannot be 0");
            if (adapterId == 0) throw new ArgumentOutOfRangeException("Adapter id cannot be 0");
            _groupType = groupType;
            _groupId = groupId;
            _adapterId = adapterId;
            // The page is filled in right away so that it does not start out with empty labels.
            OnRefresh();
        }

        /// <summary>
        /// Each step writes only its own labels, so a step that returns early or skips a label
        /// leaves that label's old text in place.
        /// </summary>
        protected override void OnRefresh() {
            const string notsupportedStr = "Not supported";
            const string disabledStr = "Disabled";
            const string enabledStr = "Enabled";

            // This guard applies to an instance built with the parameterless constructor, which
            // has zero ids and so has no adapter to look up.
            if ((_groupId == 0) || (_adapterId == 0)) return;
            // Labels may only be set on the UI thread. A refresh coming from another thread is
            // posted back to the UI thread and this call returns straight away.
            if (InvokeRequired) {
                BeginInvoke(new MethodInvoker(OnRefresh));
                return;
            }

            // The adapter object is fetched again on every refresh by group type, group id and
            // adapter id, so each refresh shows current values rather than a cached copy.
            var na = Target.FindNetworkAdapterById(_groupType, _groupId, _adapterId);
            // If the adapter is not found, the labels keep the values from the previous refresh.
            if (na == null) return;   

            // Checksum, LSO stuff
            ipv4Offload.Text = TaskStr((int)na.IPChksumOffv4);
            tcpv4Offload.Text = TaskStr((int)na.TCPChksumOffv4);
            udpv4Offload.Text = TaskStr((int)na.UDPChksumOffv4);
            
            // The IPv6 checksum rows are greyed out and cleared when the adapter is not running
            // IPv6.
            tcpv6Offload.Enabled = tcpv6Label.Enabled = udpv6Offload.Enabled = udpv6Label.Enabled = na.RunningIPv6;
            if (na.RunningIPv6) {
                tcpv6Offload.Text = TaskStr((int)na.TCPChksumOffv6);
                udpv6Offload.Text = TaskStr((int)na.UDPChksumOffv6);
            }
            else {
                tcpv6Offload.Text = string.Empty;
                udpv6Offload.Text = string.Empty;
            }
            
            // On NDIS 6.30 or later the receive offload text comes from the RSC flags; on earlier
            // NDIS 6 it comes from the LRO flags. Without IPv6, or before NDIS 6, only the IPv4
            // flag is shown.
            if (na.RunningNdis6OrLater) {
                // The NDIS 6.30 branch reads both IPv6 flags even when the adapter is not running
                // IPv6; only the pre-6.30 branch checks RunningIPv6.
                if (na.RunningNdis630OrLater) {
                    lso.Text = LsoStr(na.LSOv2IPv4, na.LSOv2IPv6);
                    lro.Text = LroStr(na.RSCIPv4, na.RSCIPv6);
                }
                else if (na.RunningIPv6) {
                    lso.Text = LsoStr(na.LSOv2IPv4, na.LSOv2IPv6);
                    lro.Text = LroStr(na.LROIPv4, na.LROIPv6);
                }
                else {
                    lso.Text = LsoStr(na.LSOv2IPv4);
                    lro.Text = LroStr(na.LROIPv4);
                }
            }
            else {
                // Before NDIS 6 the LSOv1 flag is used, and each row shows only "Enabled" or
                // "Disabled".
                lso.Text = EnableStr(na.LSOv1IPv4);
                lro.Text = EnableStr(na.LROIPv4);
            }

            // Auto-negotiation takes priority only when the adapter both supports it and has it
            // turned on; in every other case the FlowControl index is used.
            flowControl.Text = (na.SupportsFlowControlAutoNegotiation && na.FlowControlAutoNegotiation) ? "Auto-negotiated" : FlowStr((int)na.FlowControl);
            // JumboPacket is shown with a unit added, so 9014 reads "9014 bytes".
            frameLength.Text = na.JumboPacket + " bytes";
            // Throws for any speed/duplex value outside 0 to 7, because the array lookup does no
            // range check.
            speedDuplex.Text = SpeedDuplexStr(na.SpeedDuplex);

            // When RSS is off the label reads "Disabled", and oldRssPanel's visibility is left
            // unchanged.
            if (na.RSS) {
                // A zero balance value hides the whole RSS row. The rss label keeps whatever text
                // it had before, and the panel is never made visible again on a later refresh.
                if (na.IRQBalance == 0)
                    oldRssPanel.Visible = false;
                else if ((na.IRQBalance & 0x08) == 0x08) {
                    // Bit 0x08 selects a named balancing mode, and inside that mode bit 0x4000
                    // picks the Microsoft variant. Any other nonzero value is shown in hex, so
                    // 0x12 reads "Custom mode (0x12)".
                    if ((na.IRQBalance & 0x4000) == 0x4000)
                        rss.Text = "Microsoft balancing mode";
                    else
                        rss.Text = "Optimized balancing mode";
                }
                else
                    rss.Text = string.Format("Custom mode (0x{0})", na.IRQBalance.ToString("X"));
            }
            else
                rss.Text = disabledStr;

            // The adaptive moderation row is hidden whenever moderation is off, and nothing here
            // shows it again once moderation is turned back on.
            if (!na.InterruptModeration) {
                adaptiveModerationPanel.Visible = false;
                interruptModeration.Text = disabledStr;
            }
            else
                interruptModeration.Text = string.Format("{0} micro-seconds", na.InterruptModerationTime);

            // Runs whether or not moderation is on, so the label is still written while its row is
            // hidden.
            if (na.SupportsAdaptiveModeration)
                adaptiveModeration.Text = na.AdaptiveModeration ? enabledStr : disabledStr;
            else
                adaptiveModeration.Text = notsupportedStr;

            // TrimStart removes leading underscores from the text ToString gives for the value.
            if (na.SupportsRssQueueCount)
                rssQueueCount.Text = na.RssQueueCount.ToString().TrimStart('_');
            else
                rssQueueCount.Text = notsupportedStr;

            // Unlike the queue count and NUMA node id, this value's text is not trimmed.
            if (na.SupportsMaxRssProcessors)
                maxRssProcessors.Text = na.MaxRssProcessors.ToString();
            else
                maxRssProcessors.Text = notsupportedStr;

            if (na.SupportsNumaNodeId)
                numaNodeId.Text = na.NumaNodeId.ToString().TrimStart('_');
            else
                numaNodeId.Text = notsupportedStr;

            vmq.Enabled = na.SupportsVmq;
            if (na.SupportsVmq) {
                vmqMode.Text = string.Empty;
                // The mode from ToMode is checked against each option pair in turn, and the first
                // pair whose key matches supplies the text.
                var mode = AdapterFeatures.VmqComboItem.ToMode(na);
                foreach (KeyValuePair<AdapterFeatures.VmqComboItem.VmqMode, string> option in AdapterFeatures.VmqComboItem.Options()) {
                    if (mode == option.Key) {
                        vmqMode.Text = option.Value;
                        break;
                    }
                }
                // If the mode matches none of the options, the page shows "Disabled" rather than
                // leaving the label blank.
                if (vmqMode.Text.Length == 0) vmqMode.Text = disabledStr;
            }
            else vmqMode.Text = string.Empty;
           
            // Power Management stuff
            powerManagement.Enabled = na.SupportsWakeOn;
            // Without wake-on support the group box is disabled and all three power rows are
            // cleared, so the ARP/NS row also depends on wake-on support.
            if (na.SupportsWakeOn) {
                outOfStandby.Text = WakeOnStr(na.WakeOnPattern, na.WakeOnMagicPacket);
                disconnectSleep.Text = EnableStr(na.DeviceSleepOnDisconnect);
                offloadArpNs.Text = OffloadArpNsStr(na);
            }
            else {
                // One chained assignment sets all three labels to the empty string.
                outOfStandby.Text = disconnectSleep.Text = offloadArpNs.Text = string.Empty;
            }

            // This runs after the mode lookup above and overwrites vmqMode with the VmqStr text,
            // so on every refresh the value from VmqStr is the one shown.
            vmq.Enabled = na.SupportsVmq;
            if (vmq.Enabled) vmqMode.Text = VmqStr(na);
            else vmqMode.Text = string.Empty;
        }
        #region Form components

        /// <summary>
        /// The components container owns the tooltip created in InitializeComponent, so disposing
        /// it releases the tooltip before the base class disposes the controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null)
                    components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Created first in InitializeComponent and passed to the ToolTip constructor so the
        /// tooltip is added to this container.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The label fields receive their text in OnRefresh; the literal captions beside them are
        /// locals inside InitializeComponent and are never changed after setup.
        /// </summary>
        private Label lro;
        private Label lso;
        private Label udpv4Offload;
        private Label ipv4Offload;
        private Label tcpv4Offload;
        private Label speedDuplex;
        private Label frameLength;
        private Label flowControl;
        private Label interruptModeration;
        private Label rss;
        private ToolTip toolTip;
        private Label udpv6Offload;
        private Label tcpv6Offload;
        private Label outOfStandby;
        private Label disconnectSleep;
        private GroupBox powerManagement;
        private Label udpv6Label;
        private Label tcpv6Label;
        private Label adaptiveModeration;
        private GroupBox vmq;
        private Label vmqMode;
        private Label numaNodeId;
        private Label maxRssProcessors;
        private Label rssQueueCount;
        private Label offloadArpNs;
        /// <summary>
        /// Stacks the RSS and interrupt rows from top to bottom; a hidden row is left out of the
        /// layout, so the rows below it move up.
        /// </summary>
        private FlowLayoutPanel flowLayoutPanel1;
        /// <summary>
        /// Hidden by OnRefresh when the IRQ balance value is zero.
        /// </summary>
        private FlowLayoutPanel oldRssPanel;
        private FlowLayoutPanel flowLayoutPanel3;
        private FlowLayoutPanel flowLayoutPanel4;
        /// <summary>
        /// Hidden by OnRefresh whenever interrupt moderation is off.
        /// </summary>
        private FlowLayoutPanel adaptiveModerationPanel;
        private FlowLayoutPanel flowLayoutPanel6;
        private FlowLayoutPanel flowLayoutPanel7;
        private FlowLayoutPanel flowLayoutPanel8;

        // NOTE: The following procedure is required by the Component Designer
        // It can be modified using the Component Designer.
        // Do not modify it using the code editor.
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.lro = new System.Windows.Forms.Label();
            this.lso = new System.Windows.Forms.Label();
            this.udpv6Offload = new System.Windows.Forms.Label();
            this.udpv4Offload = new System.Windows.Forms.Label();
            this.ipv4Offload = new System.Windows.Forms.Label();
            this.tcpv6Offload = new System.Windows.Forms.Label();
            this.tcpv4Offload = new System.Windows.Forms.Label();
            this.udpv6Label = new System.Windows.Forms.Label();
            this.tcpv6Label = new System.Windows.Forms.Label();
            this.speedDuplex = new System.Windows.Forms.Label();
            this.frameLength = new System.Windows.Forms.Label();
            this.flowControl = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.oldRssPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.rss = new System.Windows.Forms.Label();
            this.flowLayoutPanel7 = new System.Windows.Forms.FlowLayoutPanel();
            this.maxRssProcessors = new System.Windows.Forms.Label();
            this.flowLayoutPanel8 = new System.Windows.Forms.FlowLayoutPanel();
            this.rssQueueCount = new System.Windows.Forms.Label();
            this.flowLayoutPanel4 = new System.Windows.Forms.FlowLayoutPanel();
            this.interruptModeration = new System.Windows.Forms.Label();
            this.adaptiveModerationPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.adaptiveModeration = new System.Windows.Forms.Label();
            this.flowLayoutPanel6 = new System.Windows.Forms.FlowLayoutPanel();
            this.numaNodeId = new System.Windows.Forms.Label();
            this.powerManagement = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.offloadArpNs = new System.Windows.Forms.Label();
            this.outOfStandby = new System.Windows.Forms.Label();
            this.disconnectSleep = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.vmq = new System.Windows.Forms.GroupBox();
            this.vmqMode = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox txGroup = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label4 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label3 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label17 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox1 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label14 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label11 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label12 = new System.Windows.Forms.Label();
            System.Windows.Forms.GroupBox groupBox2 = new System.Windows.Forms.GroupBox();
            System.Windows.Forms.Label label10 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label15 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label6 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label9 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label5 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label18 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label7 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label8 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label19 = new System.Windows.Forms.Label();
            System.Windows.Forms.Label label21 = new System.Windows.Forms.Label();
            txGroup.SuspendLayout();
            groupBox1.SuspendLayout();
            groupBox2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.oldRssPanel.SuspendLayout();
            this.flowLayoutPanel7.SuspendLayout();
            this.flowLayoutPanel8.SuspendLayout();
            this.flowLayoutPanel4.SuspendLayout();
            this.adaptiveModerationPanel.SuspendLayout();
            this.flowLayoutPanel6.SuspendLayout();
            this.powerManagement.SuspendLayout();
            this.vmq.SuspendLayout();
            this.SuspendLayout();
            // 
            // txGroup
            // 
            txGroup.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            txGroup.Controls.Add(this.lro);
            txGroup.Controls.Add(this.lso);
            txGroup.Controls.Add(this.udpv6Offload);
            txGroup.Controls.Add(this.udpv4Offload);
            txGroup.Controls.Add(this.ipv4Offload);
            txGroup.Controls.Add(this.tcpv6Offload);
            txGroup.Controls.Add(this.tcpv4Offload);
            txGroup.Controls.Add(label4);
            txGroup.Controls.Add(label3);
            txGroup.Controls.Add(label17);
            txGroup.Controls.Add(this.udpv6Label);
            txGroup.Controls.Add(this.tcpv6Label);
            txGroup.Controls.Add(label2);
            txGroup.Controls.Add(label1);
            txGroup.Location = new System.Drawing.Point(3, 3);
            txGroup.Name = "txGroup";
            txGroup.Size = new System.Drawing.Size(544, 100);
            txGroup.TabIndex = 1;
            txGroup.TabStop = false;
            txGroup.Text = "Checksum and Segmentation Offload";
            // 
            // lro
            // 
            this.lro.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.lro.Location = new System.Drawing.Point(147, 77);
            this.lro.Name = "lro";
            this.lro.Size = new System.Drawing.Size(114, 13);
            this.lro.TabIndex = 1;
            this.toolTip.SetToolTip(this.lro, "Controls whether large inbound messages are re-assembled by the network adapter.");
            // 
            // lso
            // 
            this.lso.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.lso.Location = new System.Drawing.Point(408, 77);
            this.lso.Name = "lso";
            this.lso.Size = new System.Drawing.Size(114, 13);
            this.lso.TabIndex = 1;
            this.toolTip.SetToolTip(this.lso, "Controls whether large outbound messages are split by the network adapter.");
            // 
            // udpv6Offload
            // 
            this.udpv6Offload.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.udpv6Offload.Location = new System.Drawing.Point(408, 58);
            this.udpv6Offload.Name = "udpv6Offload";
            this.udpv6Offload.Size = new System.Drawing.Size(120, 13);
            this.udpv6Offload.TabIndex = 1;
            // 
            // udpv4Offload
            // 
            this.udpv4Offload.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.udpv4Offload.Location = new System.Drawing.Point(408, 39);
            this.udpv4Offload.Name = "udpv4Offload";
            this.udpv4Offload.Size = new System.Drawing.Size(120, 13);
            this.udpv4Offload.TabIndex = 1;
            this.toolTip.SetToolTip(this.udpv4Offload, "Controls whether/how UDPv4 checksums are offloaded to the network adapter.");
            // 
            // ipv4Offload
            // 
            this.ipv4Offload.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.ipv4Offload.Location = new System.Drawing.Point(147, 20);
            this.ipv4Offload.Name = "ipv4Offload";
            this.ipv4Offload.Size = new System.Drawing.Size(120, 13);
            this.ipv4Offload.TabIndex = 1;
            this.toolTip.SetToolTip(this.ipv4Offload, "Controls whether/how IPv4 checksums are offloaded to the network adapter.");
            // 
            // tcpv6Offload
            // 
            this.tcpv6Offload.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.tcpv6Offload.Location = new System.Drawing.Point(147, 58);
            this.tcpv6Offload.Name = "tcpv6Offload";
            this.tcpv6Offload.Size = new System.Drawing.Size(120, 13);
            this.tcpv6Offload.TabIndex = 1;
            // 
            // tcpv4Offload
            // 
            this.tcpv4Offload.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.tcpv4Offload.Location = new System.Drawing.Point(147, 39);
            this.tcpv4Offload.Name = "tcpv4Offload";
            this.tcpv4Offload.Size = new System.Drawing.Size(120, 13);
            this.tcpv4Offload.TabIndex = 1;
            this.toolTip.SetToolTip(this.tcpv4Offload, "Controls whether/how TCPv4 checksums are offloaded to the network adapter.");
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(24, 77);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(117, 13);
            label4.TabIndex = 0;
            label4.Text = "Large Receive Offload:";
            label4.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip.SetToolTip(label4, "Controls whether large inbound messages are re-assembled by the network adapter.");
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(300, 77);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(102, 13);
            label3.TabIndex = 0;
            label3.Text = "Large Send Offload:";
            label3.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip.SetToolTip(label3, "Controls whether large outbound messages are split by the network adapter.");
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new System.Drawing.Point(22, 20);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(119, 13);
            label17.TabIndex = 0;
            label17.Text = "IPv4 checksum offload:";
            label17.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip.SetToolTip(label17, "Controls whether/how IPv4 checksums are offloaded to the network adapter.");
            // 
            // udpv6Label
            // 
            this.udpv6Label.AutoSize = true;
            this.udpv6Label.Location = new System.Drawing.Point(270, 58);
            this.udpv6Label.Name = "udpv6Label";
            this.udpv6Label.Size = new System.Drawing.Size(132, 13);
            this.udpv6Label.TabIndex = 0;
            this.udpv6Label.Text = "UDPv6 checksum offload:";
            this.udpv6Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // tcpv6Label
            // 
            this.tcpv6Label.AutoSize = true;
            this.tcpv6Label.Location = new System.Drawing.Point(11, 58);
            this.tcpv6Label.Name = "tcpv6Label";
            this.tcpv6Label.Size = new System.Drawing.Size(130, 13);
            this.tcpv6Label.TabIndex = 0;
            this.tcpv6Label.Text = "TCPv6 checksum offload:";
            this.tcpv6Label.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(270, 39);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(132, 13);
            label2.TabIndex = 0;
            label2.Text = "UDPv4 checksum offload:";
            label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip.SetToolTip(label2, "Controls whether/how UDPv4 checksums are offloaded to the network adapter.");
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(11, 39);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(130, 13);
            label1.TabIndex = 0;
            label1.Text = "TCPv4 checksum offload:";
            label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip.SetToolTip(label1, "Controls whether/how TCPv4 checksums are offloaded to the network adapter.");
            // 
            // groupBox1
            // 
            groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            groupBox1.Controls.Add(this.speedDuplex);
            groupBox1.Controls.Add(label14);
            groupBox1.Controls.Add(this.frameLength);
            groupBox1.Controls.Add(this.flowControl);
            groupBox1.Controls.Add(label11);
            groupBox1.Controls.Add(label12);
            groupBox1.Location = new System.Drawing.Point(3, 107);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(267, 80);
            groupBox1.TabIndex = 2;
            groupBox1.TabStop = false;
            groupBox1.Text = "Ethernet";
            // 
            // speedDuplex
            // 
            this.speedDuplex.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.speedDuplex.Location = new System.Drawing.Point(147, 39);
            this.speedDuplex.Name = "speedDuplex";
            this.speedDuplex.Size = new System.Drawing.Size(114, 13);
            this.speedDuplex.TabIndex = 3;
            this.toolTip.SetToolTip(this.speedDuplex, "The speed and type of ethernet connection");
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(45, 39);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(96, 13);
            label14.TabIndex = 2;
            label14.Text = "Speed and duplex:";
            label14.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip.SetToolTip(label14, "The speed and type of ethernet connection");
            // 
            // frameLength
            // 
            this.frameLength.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.frameLength.Location = new System.Drawing.Point(147, 58);
            this.frameLength.Name = "frameLength";
            this.frameLength.Size = new System.Drawing.Size(114, 13);
            this.frameLength.TabIndex = 1;
            this.toolTip.SetToolTip(this.frameLength, "The largest ethernet frame that can be sent or received by the network adapter.")
                        ;
            // 
            // flowControl
            // 
            this.flowControl.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.flowControl.Location = new System.Drawing.Point(147, 20);
            this.flowControl.Name = "flowControl";
            this.flowControl.Size = new System.Drawing.Size(114, 13);
            this.flowControl.TabIndex = 1;
            this.toolTip.SetToolTip(this.flowControl, "Controls whether/how ethernet flow control is used.");
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(70, 58);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(71, 13);
            label11.TabIndex = 0;
            label11.Text = "Frame length:";
            label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip.SetToolTip(label11, "The largest ethernet frame that can be sent or received by the network adapter.")
                        ;
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(74, 20);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(67, 13);
            label12.TabIndex = 0;
            label12.Text = "Flow control:";
            label12.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip.SetToolTip(label12, "Controls whether/how ethernet flow control is used.");
            // 
            // groupBox2
            // 
            groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            groupBox2.Controls.Add(this.flowLayoutPanel1);
            groupBox2.Location = new System.Drawing.Point(276, 107);
            groupBox2.Name = "groupBox2";
            groupBox2.Size = new System.Drawing.Size(271, 144);
            groupBox2.TabIndex = 2;
            groupBox2.TabStop = false;
            groupBox2.Text = "RSS and Interrupts";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.oldRssPanel);
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel7);
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel8);
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel4);
            this.flowLayoutPanel1.Controls.Add(this.adaptiveModerationPanel);
            this.flowLayoutPanel1.Controls.Add(this.flowLayoutPanel6);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 20);
            this.flowLayoutPanel1.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(259, 116);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // oldRssPanel
            // 
            this.oldRssPanel.Controls.Add(label10);
            this.oldRssPanel.Controls.Add(this.rss);
            this.oldRssPanel.Location = new System.Drawing.Point(3, 0);
            this.oldRssPanel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.oldRssPanel.Name = "oldRssPanel";
            this.oldRssPanel.Size = new System.Drawing.Size(252, 19);
            this.oldRssPanel.TabIndex = 2;
            // 
            // label10
            // 
            label10.Location = new System.Drawing.Point(3, 0);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(117, 13);
            label10.TabIndex = 0;
            label10.Text = "RSS:";
            label10.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip.SetToolTip(label10, "Controls how interrupts generated by the network adapter are handled by the host CPUs.");
            // 
            // rss
            // 
            this.rss.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.rss.Location = new System.Drawing.Point(126, 0);
            this.rss.Name = "rss";
            this.rss.Size = new System.Drawing.Size(123, 13);
            this.rss.TabIndex = 1;
            this.toolTip.SetToolTip(this.rss, "Controls how interrupts generated by the network adapter are handled by the host CPUs.");
            // 
            // flowLayoutPanel7
            // 
            this.flowLayoutPanel7.Controls.Add(label15);
            this.flowLayoutPanel7.Controls.Add(this.maxRssProcessors);
            this.flowLayoutPanel7.Location = new System.Drawing.Point(3, 19);
            this.flowLayoutPanel7.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.flowLayoutPanel7.Name = "flowLayoutPanel7";
            this.flowLayoutPanel7.Size = new System.Drawing.Size(252, 19);
            this.flowLayoutPanel7.TabIndex = 6;
            // 
            // label15
            // 
            label15.Location = new System.Drawing.Point(3, 0);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(117, 13);
            label15.TabIndex = 0;
            label15.Text = "Max. RSS processors:";
            label15.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // maxRssProcessors
            // 
            this.maxRssProcessors.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.maxRssProcessors.Location = new System.Drawing.Point(126, 0);
            this.maxRssProcessors.Name = "maxRssProcessors";
            this.maxRssProcessors.Size = new System.Drawing.Size(123, 13);
            this.maxRssProcessors.TabIndex = 1;
            // 
            // flowLayoutPanel8
            // 
            this.flowLayoutPanel8.Controls.Add(label6);
            this.flowLayoutPanel8.Controls.Add(this.rssQueueCount);
            this.flowLayoutPanel8.Location = new System.Drawing.Point(3, 38);
            this.flowLayoutPanel8.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.flowLayoutPanel8.Name = "flowLayoutPanel8";
            this.flowLayoutPanel8.Size = new System.Drawing.Size(252, 19);
            this.flowLayoutPanel8.TabIndex = 7;
            // 
            // label6
            // 
            label6.Location = new System.Drawing.Point(3, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(117, 13);
            label6.TabIndex = 0;
            label6.Text = "RSS queue count:";
            label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // rssQueueCount
            // 
            this.rssQueueCount.Location = new System.Drawing.Point(126, 0);
            this.rssQueueCount.Name = "rssQueueCount";
            this.rssQueueCount.Size = new System.Drawing.Size(123, 13);
            this.rssQueueCount.TabIndex = 1;
            // 
            // flowLayoutPanel4
            // 
            this.flowLayoutPanel4.Controls.Add(label9);
            this.flowLayoutPanel4.Controls.Add(this.interruptModeration);
            this.flowLayoutPanel4.Location = new System.Drawing.Point(3, 57);
            this.flowLayoutPanel4.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.flowLayoutPanel4.Name = "flowLayoutPanel4";
            this.flowLayoutPanel4.Size = new System.Drawing.Size(252, 19);
            this.flowLayoutPanel4.TabIndex = 3;
            // 
            // label9
            // 
            label9.Location = new System.Drawing.Point(3, 0);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(117, 13);
            label9.TabIndex = 0;
            label9.Text = "Interrupt moderation:";
            label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.toolTip.SetToolTip(label9, "Specifies the minimum period of time, in micro-seconds, between the presentation" +
                        " of interrupts from the network adapter to the host CPUs.");
            // 
            // interruptModeration
            // 
            this.interruptModeration.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.interruptModeration.Location = new System.Drawing.Point(126, 0);
            this.interruptModeration.Name = "interruptModeration";
            this.interruptModeration.Size = new System.Drawing.Size(123, 13);
            this.interruptModeration.TabIndex = 1;
            this.toolTip.SetToolTip(this.interruptModeration, "Specifies the minimum period of time, in micro-seconds, between the presentation" +
                        " of interrupts from the network adapter to the host CPUs.");
            // 
            // adaptiveModerationPanel
            // 
            this.adaptiveModerationPanel.Controls.Add(label5);
            this.adaptiveModerationPanel.Controls.Add(this.adaptiveModeration);
            this.adaptiveModerationPanel.Location = new System.Drawing.Point(3, 76);
            this.adaptiveModerationPanel.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.adaptiveModerationPanel.Name = "adaptiveModerationPanel";
            this.adaptiveModerationPanel.Size = new System.Drawing.Size(252, 19);
            this.adaptiveModerationPanel.TabIndex = 4;
            // 
            // label5
            // 
            label5.Location = new System.Drawing.Point(3, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(117, 13);
            label5.TabIndex = 0;
            label5.Text = "Adaptive moderation:";
            label5.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // adaptiveModeration
            // 
            this.adaptiveModeration.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.adaptiveModeration.Location = new System.Drawing.Point(126, 0);
            this.adaptiveModeration.Name = "adaptiveModeration";
            this.adaptiveModeration.Size = new System.Drawing.Size(123, 13);
            this.adaptiveModeration.TabIndex = 1;
            // 
            // flowLayoutPanel6
            // 
            this.flowLayoutPanel6.Controls.Add(label18);
            this.flowLayoutPanel6.Controls.Add(this.numaNodeId);
            this.flowLayoutPanel6.Location = new System.Drawing.Point(3, 95);
            this.flowLayoutPanel6.Margin = new System.Windows.Forms.Padding(3, 0, 0, 0);
            this.flowLayoutPanel6.Name = "flowLayoutPanel6";
            this.flowLayoutPanel6.Size = new System.Drawing.Size(252, 19);
            this.flowLayoutPanel6.TabIndex = 5;
            // 
            // label18
            // 
            label18.Location = new System.Drawing.Point(3, 0);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(117, 13);
            label18.TabIndex = 0;
            label18.Text = "NUMA node id:";
            label18.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // numaNodeId
            // 
            this.numaNodeId.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.numaNodeId.Location = new System.Drawing.Point(126, 0);
            this.numaNodeId.Name = "numaNodeId";
            this.numaNodeId.Size = new System.Drawing.Size(123, 13);
            this.numaNodeId.TabIndex = 1;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(17, 39);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(124, 13);
            label7.TabIndex = 0;
            label7.Text = "May wake the computer:";
            label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(41, 20);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(100, 13);
            label8.TabIndex = 0;
            label8.Text = "Sleep on link down:";
            label8.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Location = new System.Drawing.Point(92, 18);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(37, 13);
            label19.TabIndex = 0;
            label19.Text = "Mode:";
            label19.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new System.Drawing.Point(33, 58);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(108, 13);
            label21.TabIndex = 0;
            label21.Text = "Offload ARP and NS:";
            label21.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // powerManagement
            // 
            this.powerManagement.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.powerManagement.Controls.Add(this.flowLayoutPanel3);
            this.powerManagement.Controls.Add(this.offloadArpNs);
            this.powerManagement.Controls.Add(this.outOfStandby);
            this.powerManagement.Controls.Add(label21);
            this.powerManagement.Controls.Add(this.disconnectSleep);
            this.powerManagement.Controls.Add(label7);
            this.powerManagement.Controls.Add(label8);
            this.powerManagement.Location = new System.Drawing.Point(3, 191);
            this.powerManagement.Name = "powerManagement";
            this.powerManagement.Size = new System.Drawing.Size(267, 103);
            this.powerManagement.TabIndex = 2;
            this.powerManagement.TabStop = false;
            this.powerManagement.Text = "Standby and Power Management";
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Location = new System.Drawing.Point(1, -30);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(272, 31);
            this.flowLayoutPanel3.TabIndex = 3;
            // 
            // offloadArpNs
            // 
            this.offloadArpNs.Location = new System.Drawing.Point(147, 58);
            this.offloadArpNs.Name = "offloadArpNs";
            this.offloadArpNs.Size = new System.Drawing.Size(114, 13);
            this.offloadArpNs.TabIndex = 1;
            // 
            // outOfStandby
            // 
            this.outOfStandby.Location = new System.Drawing.Point(147, 39);
            this.outOfStandby.Name = "outOfStandby";
            this.outOfStandby.Size = new System.Drawing.Size(114, 13);
            this.outOfStandby.TabIndex = 1;
            // 
            // disconnectSleep
            // 
            this.disconnectSleep.Location = new System.Drawing.Point(147, 20);
            this.disconnectSleep.Name = "disconnectSleep";
            this.disconnectSleep.Size = new System.Drawing.Size(114, 13);
            this.disconnectSleep.TabIndex = 1;
            // 
            // vmq
            // 
            this.vmq.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            this.vmq.Controls.Add(this.vmqMode);
            this.vmq.Controls.Add(label19);
            this.vmq.Location = new System.Drawing.Point(276, 254);
            this.vmq.Name = "vmq";
            this.vmq.Size = new System.Drawing.Size(271, 40);
            this.vmq.TabIndex = 2;
            this.vmq.TabStop = false;
            this.vmq.Text = "VMQ";
            // 
            // vmqMode
            // 
            this.vmqMode.Location = new System.Drawing.Point(135, 18);
            this.vmqMode.Name = "vmqMode";
            this.vmqMode.Size = new System.Drawing.Size(130, 13);
            this.vmqMode.TabIndex = 1;
            // 
            // StatisticsTaskOffloadPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vmq);
            this.Controls.Add(groupBox2);
            this.Controls.Add(txGroup);
            this.Controls.Add(this.powerManagement);
            this.Controls.Add(groupBox1);
            this.Name = "StatisticsTaskOffloadPage";
            txGroup.ResumeLayout(false);
            txGroup.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            groupBox2.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.oldRssPanel.ResumeLayout(false);
            this.flowLayoutPanel7.ResumeLayout(false);
            this.flowLayoutPanel8.ResumeLayout(false);
            this.flowLayoutPanel4.ResumeLayout(false);
            this.adaptiveModerationPanel.ResumeLayout(false);
            this.flowLayoutPanel6.ResumeLayout(false);
            this.powerManagement.ResumeLayout(false);
            this.powerManagement.PerformLayout();
            this.vmq.ResumeLayout(false);
            this.vmq.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

    }
}
