/*
 * Builds a modeless window of statistics tabs for one of three kinds of node. Each public
 * constructor first runs the private one, which checks its arguments and lays out the tab control
 * and buttons, then adds the pages that kind of node needs. Pages are given the shared tab control
 * and are not stored by this form. Help from the button or from F1 opens the node's statistics
 * topic. Closing the window for any reason raises WindowClosing with the form as sender.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Velnedor.Efx;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam
{
    /// <summary>
    /// The "Statistics and State" window of a port, a team or a VLAN adapter. Each tab is a
    /// StatisticsPage, which refreshes itself on a timer while the window is open. The window
    /// takes no device lock: it only reads.
    /// </summary>
    public class GeneralStatistics : Form
    {
        private NodeBase _node;
        private TabControl _tabs;
        private Button _help;
        private Button _close;

        public delegate void WindowClosingHandler(object sender);
        /// <summary>
        /// Raised from FormClosing, before the window closes; handlers get no way to cancel the
        /// close.
        /// </summary>
        public event WindowClosingHandler WindowClosing;

        /// <summary>
        /// A port (PortNode): its MAC and PHY, and the features of its group's adapter. A group id
        /// of 0 means the group has no single untagged adapter, so no features are shown.
        /// </summary>
        public GeneralStatistics(EfxTarget target, NodeBase node, ulong portId, EFX_PortGroup.GroupTypeEnum groupType, ulong groupId)
            : this(target, node)
        {
            new StatisticsMacPage(target, node, _tabs, portId);
            new StatisticsPhyPage(target, node, _tabs, portId);
            // With groupId 0 the lookup is skipped. A group that is not found, or that has no
            // adapters, also gives no features tab; otherwise the first adapter in the group's
            // list supplies the adapter id.
            Group group = groupId != 0 ? target.FindGroupById(groupType, groupId) : null;
            if (group != null && group.Adapters.Count > 0)
            {
                new StatisticsTaskOffloadPage(target, node, _tabs, groupType, groupId, group.Adapters[0].Id);
            }
        }

        /// <summary>A VLAN or team adapter (NetworkAdapterNode): its traffic and its features.</summary>
        public GeneralStatistics(EfxTarget target, NodeBase node, EFX_NetworkAdapter.GroupTypeEnum groupType, ulong groupId, ulong adapterId)
            : this(target, node)
        {
            // If the adapter is not found, the Traffic tab is left out, but the features tab is
            // still added with the given ids.
            NetworkAdapter na = target.FindNetworkAdapterById(groupType, groupId, adapterId);
            if (na != null)
            {
                new AdapterPage(target, node, _tabs, "Traffic", na);
            }
            // The cast converts by numeric value, so it relies on the two enums giving each group
            // type the same number.
            new StatisticsTaskOffloadPage(target, node, _tabs, (EFX_PortGroup.GroupTypeEnum)groupType, groupId, adapterId);
        }

        /// <summary>
        /// A team (GroupNode): the traffic of each of its adapters, and the features of its
        /// untagged adapter if it has one.
        /// </summary>
        public GeneralStatistics(EfxTarget target, NodeBase node, EFX_PortGroup.GroupTypeEnum groupType, ulong groupId)
            : this(target, node)
        {
            Group group = target.FindGroupById(groupType, groupId);
            if (group == null)
            {
                // A group that cannot be found leaves the window with no tabs at all.
                return;
            }
            NetworkAdapter untagged = null;
            foreach (NetworkAdapter na in group.Adapters)
            {
                // Each adapter gets a traffic tab, titled as untagged or by its VLAN tag. If
                // several adapters are untagged, the last one found supplies the features tab.
                bool isUntagged = na.VLANTag == Const.TaggingDisabled;
                new AdapterPage(target, node, _tabs,
                                isUntagged ? Properties.Resources.strUntagged : String.Format(Properties.Resources.strVLANTag, na.VLANTag),
                                na);
                if (isUntagged)
                {
                    untagged = na;
                }
            }
            if (untagged != null)
            {
                new StatisticsTaskOffloadPage(target, node, _tabs, groupType, groupId, untagged.Id);
            }
        }

        private GeneralStatistics(EfxTarget target, NodeBase node)
        {
            // Both arguments are checked before any control is built; target is used here only for
            // the title, and node is kept for help.
            if (target == null) { throw new ArgumentNullException("target"); }
            if (node == null) { throw new ArgumentNullException("node"); }
            _node = node;

            _tabs = new TabControl();
            _help = new Button();
            _close = new Button();
            SuspendLayout();
            _tabs.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _tabs.Location = new Point(12, 12);
            _tabs.Size = new Size(564, 336);
            _help.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _help.Location = new Point(420, 356);
            _help.Size = new Size(75, 23);
            _help.Text = "&Help";
            _help.Click += new EventHandler(help_Click);
            _close.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _close.Location = new Point(501, 356);
            _close.Size = new Size(75, 23);
            _close.Text = "Close";
            _close.Click += new EventHandler(close_Click);
            CancelButton = _close;
            // Scaling from a 6 by 13 font base lets the fixed pixel layout grow with larger system
            // fonts.
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(588, 391);
            Controls.Add(_tabs);
            Controls.Add(_help);
            Controls.Add(_close);
            MinimizeBox = false;
            ShowInTaskbar = false;
            // A remote host shows its host name, as in "Statistics and State of Port 1 (server2)";
            // the local host shows "local".
            Text = String.Format("Statistics and State of {0} ({1})", node.Name, target.IsLocal ? "local" : target.HostName);
            FormClosing += new FormClosingEventHandler(GeneralStatistics_FormClosing);
            HelpRequested += new HelpEventHandler(GeneralStatistics_HelpRequested);
            ResumeLayout(false);
        }

        private void close_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void help_Click(object sender, EventArgs e)
        {
            _node.ShowHelpTopic(Const.StatisticsHelpTopic);
        }

        private void GeneralStatistics_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            _node.ShowHelpTopic(Const.StatisticsHelpTopic);
            // Marking the event handled keeps it from being passed on to parent controls.
            hlpevent.Handled = true;
        }

        private void GeneralStatistics_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (WindowClosing != null)
            {
                WindowClosing(this);
            }
        }

        /// <summary>
        /// The traffic counters of one network adapter.
        /// </summary>
        private class AdapterPage : StatisticsPage
        {
            /// <summary>
            /// The order matches the counts array built in OnRefresh, so label i shows counts[i].
            /// </summary>
            private static readonly string[] _names = new string[] {
                "Frames transmitted:", "Bytes transmitted:", "Transmit errors:",
                "Frames received:", "Bytes received:", "Receive errors:" };

            private EFX_NetworkAdapter.GroupTypeEnum _groupType;
            private ulong _groupId;
            private ulong _adapterId;
            /// <summary>
            /// Sized from _names, so there is one value label per name.
            /// </summary>
            private Label[] _values = new Label[_names.Length];

            internal AdapterPage(EfxTarget target, NodeBase node, TabControl tab, string title, NetworkAdapter na)
                : base(target, node, tab, title, -1)
            {
                // Only the ids are kept, so each refresh looks the adapter up again by id.
                _groupType = na.GroupType;
                _groupId = na.GroupId;
                _adapterId = na.Id;
                for (int i = 0; i < _names.Length; i++)
                {
                    Label name = new Label();
                    // Rows are 19 pixels apart from y 20, so row 0 sits at 20 and row 5 at 115.
                    name.Location = new Point(3, 20 + 19 * i);
                    name.AutoSize = true;
                    name.Text = _names[i];
                    name.TextAlign = ContentAlignment.TopRight;
                    _values[i] = new Label();
                    _values[i].Location = new Point(129, 20 + 19 * i);
                    _values[i].AutoSize = true;
                    _values[i].TextAlign = ContentAlignment.TopRight;
                    Controls.Add(name);
                    Controls.Add(_values[i]);
                }
                // Filling the values here lets the page show numbers as soon as it is built,
                // without waiting for the first refresh.
                OnRefresh();
            }

            protected override void OnRefresh()
            {
                // An adapter that has gone keeps its last values on the page.
                NetworkAdapter na = Target.FindNetworkAdapterById(_groupType, _groupId, _adapterId);
                if (na == null)
                {
                    return;
                }
                // Must keep the order of _names: transmit counters first, then receive counters.
                ulong[] counts = new ulong[] {
                    na.FramesTransmitted, na.BytesTransmitted, na.TransmitErrors,
                    na.FramesReceived, na.BytesReceived, na.ReceiveErrors };
                for (int i = 0; i < counts.Length; i++)
                {
                    _values[i].Text = Node.CommaNumber(counts[i]);
                }
            }
        }
    }
}
