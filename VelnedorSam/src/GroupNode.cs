/*
 * Shows one team of ports on a target host as a node in an expander view tree. It keeps child
 * nodes for the team's member ports and network adapters in step with the group data, and draws a
 * load bar graph and status text in its detail pane. The constructor builds the key, display rows
 * and graph, then Refresh and EnumerateMembers look the group up on the target by type and id,
 * tombstoning the node when it is gone. Paint drops tombstoned children and picks the icon from
 * the status that Refresh stored. Context menu callbacks open a wizard, a port manager, a team
 * management window or a statistics window, tracked in fields that grey the menus, and run port
 * addition and team deletion on background workers that restore busy and lock state only after the
 * target reports a refresh.
 */
using Microsoft.ManagementConsole;
using Velnedor.Controls;
using Velnedor.Efx;
using Velnedor.WMI.EFX;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Management;
using System.Text;
using System.Windows.Forms;

namespace Velnedor.Sam
{

    /// <summary>
    /// Node for a single group: it is the detail provider that paints and handles the mouse in its
    /// own detail pane, and the menu callback that decides which context menu entries are shown,
    /// greyed or checked.
    /// </summary>
    internal class GroupNode : NodeBase, IExpanderViewDetailProvider, IMenuCallback
    {

        #region Fields

        /// <summary>
        /// Starts true, is replaced in InitialiseGraphs by the value saved under this node's Key,
        /// is flipped by the LoadGraph menu entry and is written back in Shutdown.
        /// </summary>
        private bool _showLoad = true;

        private ExpanderViewNodeDetail _detail;

        /// <summary>
        /// Id and type together identify the group; every Target.FindGroupById call here passes
        /// both, and the node re-queries the group each time rather than holding a Group reference.
        /// </summary>
        private ulong _groupId;
        private EFX_PortGroup.GroupTypeEnum _groupType;

        /// <summary>
        /// Load graph with two bars, transmit and receive, built in InitialiseGraphs and fed in
        /// Refresh.
        /// </summary>
        private BarGraphRenderer _load;
        /// <summary>
        /// Set on every Draw call, before its early returns, and read by MouseHandler,
        /// DisplayRectangle and SupportGraphs.
        /// </summary>
        private bool _visible;
        /// <summary>
        /// Detail rectangle after the world transform, used for mouse hit testing in MouseHandler.
        /// </summary>
        private Rectangle _displayRect;

        /// <summary>
        /// Indexed by the integer value of _status in Refresh, in step with _stateStr; both hold
        /// four entries, so a status value outside 0 to 3 throws inside Refresh's try block and the
        /// state row is not appended.
        /// </summary>
        readonly private Color[] _stateColour =
            { 
                Color.Red, 
                Color.OrangeRed, 
                Color.Orange, 
                Color.Green 
            };
        /// <summary>
        /// Team state text shown next to the matching _stateColour entry.
        /// </summary>
        readonly private string[] _stateStr =
            { 
                "This team is not passing data", 
                "This team is not fault-tolerant", 
                "At least one adapter is non-operational", 
                "The team is fully operational" 
            };

        // Array of port nodes that form the active team (order may be different 
        // from above array due to port node refresh re-ordering).
        private Dictionary<ulong,PortNode> _activePort;

        // We need a constant reference point to the wild card vlan
        // (otherwise the colours used by the graphs get changed
        // when we re-order the members).
        private NetworkAdapterNode _defaultVlan;

        /// <summary>
        /// Copied from the group in each Refresh; the two current percentages drive the bar graph,
        /// and all eight values feed the tooltip and the short text drawn when the pane is too
        /// small for the graph.
        /// </summary>
        private float _txBytesPC = 0.0f;          // Percent of max speed.
        private float _txBytesPCPeak = 0.0f;      // Peak percent to display on tooltip etc.
        private float _rxBytesPC = 0.0f;
        private float _rxBytesPCPeak = 0.0f;
        private ulong _txBytes = 0;               // Absolute bytes.
        private ulong _txBytesPeak = 0;           // Peak to display on tooltip etc.
        private ulong _rxBytes = 0;
        private ulong _rxBytesPeak = 0;

        /// <summary>
        /// True only when the group has exactly one network adapter id and its first adapter has
        /// VLANTag 0xfff; Paint passes it as the second argument to GetIconIndex.
        /// </summary>
        private bool _ndis;
        /// <summary>
        /// Set when AddNetworkAdapter starts and cleared in CleanupAfterPortManager; it is one of
        /// the conditions in BlockMenus.
        /// </summary>
        private bool _modifying;
        /// <summary>
        /// Team status stored by Refresh; Paint maps it to an icon, and Refresh uses it to pick the
        /// state colour and text.
        /// </summary>
        private EFX_PortGroup.StatusEnum _status;
        /// <summary>
        /// Team type captions indexed by the integer value of _groupType; filled in CommonInit.
        /// </summary>
        private string[] _teamTypeStr;

        /// <summary>
        /// Format string with {0} and {1} slots for transmit and receive values, built in
        /// InitStrings.
        /// </summary>
        private string _shortTextFmt;

        /// <summary>
        /// Whether the previous mouse event fell inside _displayRect, so MouseHandler can detect
        /// the pointer leaving the pane.
        /// </summary>
        private bool _inRect;

        /// <summary>
        /// Each window field is non-null only while its window is open; the Showing properties and
        /// BlockMenus test them, and the closing handlers set them back to null.
        /// </summary>
        private Wizards.CreateTeamWizard _wizard;
        private PortManager _portMgr;
        private TeamManagement _teamMgmtWin;

        /// <summary>
        /// Set when a delete is committed and cleared in DisplayRefreshedEvent or when the delete
        /// reports an error.
        /// </summary>
        private bool _deleting;

        /// <summary>
        /// Open statistics window, or null; SupportStatistics greys the entry while it is set so
        /// only one opens.
        /// </summary>
        private GeneralStatistics _statsWindow;

        #endregion


        #region Constructors


        /// <summary>
        /// Used except for the local host default TEAM (ie all physical 
        /// devices in a loose arrangement). See root node.
        /// </summary>
        internal GroupNode(
            ExpanderView owner,
            EfxTarget target,
            SerialRead config,
            Group group)
            : base(owner, target, config, String.Empty)
        {
            // The group is needed for its id, type, name and initial members, so a null group is
            // rejected before anything is read from it.
            if (group == null)
            {
                throw new ArgumentNullException("Must provide a group");
            }

            // Id and type must be stored before CommonInit, because the key built there embeds
            // them.
            _groupId = group.Id;
            _groupType = group.GroupType;

            Name = group.Name;

            // CommonInit allocates _activePort, the display items, the detail pane and the graph,
            // all of which Refresh and EnumerateMembers use, so it has to come first.
            CommonInit(group);
            // Refresh returns early when the target is not connected or the group is tombstoned;
            // the EnumerateMembers call that follows still fills the children from the group
            // passed in.
            Refresh(group);
            EnumerateMembers(group);
        }


        /// <summary>
        /// One-time setup shared by the refresh paths; it must run before the first Refresh.
        /// </summary>
        private void CommonInit(
            Group group)
        {
            // Builds the key from host name, type name and id; for example host "HOSTA", type
            // _FaultTolerantGroup and id 7 give "HOSTA_FTGROUP__FaultTolerantGroup.7".
            // InitialiseGraphs and Shutdown use it as the configuration section.
            _key = String.Format(
                "{2}_FTGROUP_{0}.{1}",       // Must be dot or extension - need to be able to exclude
                _groupType, _groupId,
                Target.HostName);

            // The value from Target.MaxPortsPerGroup only sets the dictionary's starting capacity;
            // it still grows past that if more ports are active.
            _activePort = new Dictionary<ulong, PortNode>((int) Target.MaxPortsPerGroup);

            // Starting icon: the second flag is true when the group has no network adapter ids.
            // Paint recalculates the icon from _status and _ndis later.
            IconIndex = GetIconIndex(NodeBase.IconType.Regular, (group.NetworkAdapterIdsCount == 0));

            // InitialiseGraphs reads the saved LoadGraph setting from the configuration section
            // named by Key, so the key must already be set.
            InitialiseGraphs();
            InitStrings();

            // Allocate 3 display lines (one is the title).
            for (int i = 1; i < 4; ++i)
            {
                // Three extra display items are added; Refresh writes the transmitted and received
                // byte totals into Items[2] and Items[3].
                Items.Add(new ExpanderViewNodeItem(this));
            }

            // The detail pane is registered with the node, and this node becomes its provider, so
            // PaintHandler, MenuHandler and MouseHandler below are called for it.
            _detail = new ExpanderViewNodeDetail(this, 5);
            AddDetails(_detail);
            _detail.DetailProvider = this;

            // Five slots indexed by group type; _Direct and _VlanGroup get empty captions, and the
            // three team kinds get resource strings.
            _teamTypeStr = new String[5];
            _teamTypeStr[(int)EFX_PortGroup.GroupTypeEnum._Direct] = String.Empty;
            _teamTypeStr[(int)EFX_PortGroup.GroupTypeEnum._VlanGroup] = String.Empty;
            _teamTypeStr[(int)EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup] = Properties.Resources.strFaultTolerant;
            _teamTypeStr[(int)EFX_PortGroup.GroupTypeEnum._DynamicLinkAggregation] = Properties.Resources.strDynamicLinkAggregation8023ad;
            _teamTypeStr[(int)EFX_PortGroup.GroupTypeEnum._StaticLinkAggregation] = Properties.Resources.strStaticLinkAggregation;
        }

        // ----------------------------------------------------------------------------------------


        private void RefreshPorts(Group group)
        {
            // Adds a PortNode for each group port not already a child, and passes the group to
            // each existing port child to check its membership; this method removes no port
            // children.
            List<Port> gPorts = group.Ports;

            // New ports are gathered before any are added, so the membership pass below runs only
            // over children that existed before this call.
            List<Port> addPorts = new List<Port>();

            foreach (Port port in gPorts)
            {
                if (!IsChild(port))
                {
                    addPorts.Add(port);
                }
            }

            foreach (ExpanderViewNode child in Children)
            {
                if (child is PortNode)
                {
                    ((PortNode)child).CheckGroupMembership(group);
                }
            }

            foreach (Port port in addPorts)
            {
                // Each new PortNode gets this node as its parent and is placed at the index
                // PortSorter returns.
                PortNode portnode = new PortNode(Owner, Target, Configuration, port, this);
                AddChild(
                    portnode, 
                    new ExpanderViewNodeCollection.NodeSorter(PortSorter)
                    );
            }
        }


        private void RefreshNetworkAdapters(Group group)
        {
            // Same add pattern as RefreshPorts, but any adapter child whose CheckGroupMembership
            // returns false is also removed.
            List<NetworkAdapter> adaptersToAdd = group.Adapters;

            // Must differentiate between team members and child VLANs!
            List<NetworkAdapter> addAdapters = new List<NetworkAdapter>();

            foreach (NetworkAdapter adapter in adaptersToAdd)
            {
                if (!IsChild(adapter))
                {
                    addAdapters.Add(adapter);
                }
            }

            // Children that fail the check are gathered during the scan and removed only after it
            // ends.
            List<NetworkAdapterNode> removeList = new List<NetworkAdapterNode>();

            foreach (ExpanderViewNode child in Children)
            {
                if (child is NetworkAdapterNode)
                {
                    NetworkAdapterNode netnode = child as NetworkAdapterNode;
                    if (!netnode.CheckGroupMembership(group))
                    {
                        removeList.Add(netnode);
                    }
                }
            }

            foreach (NetworkAdapterNode netnode in removeList)
            {
                base.RemoveChild(netnode);
            }
            removeList = null;

            foreach (NetworkAdapter adapter in addAdapters)
            {
                // New adapter nodes are placed by AdapterSorter, which keeps them after the ports
                // and ordered by name.
                NetworkAdapterNode iface = new NetworkAdapterNode(Owner, Target, Configuration, adapter, this);
                AddChild(
                    iface, 
                    new ExpanderViewNodeCollection.NodeSorter(AdapterSorter)
                    );
            }
        }

        // ----------------------------------------------------------------------------------------


        private delegate void EnumerateMembersHandler(Group group);
        /// <summary>
        /// Brings the child list and _activePort in line with the group, then finds the wild card
        /// VLAN child. A null group means the group is looked up; if it cannot be found, nothing
        /// changes.
        /// </summary>
        private void EnumerateMembers(Group group)
        {
            // Cross thread calls cause mayhem
            if (InvokeRequired)
            {
                // Invoke is synchronous, so the caller returns only after the UI thread has
                // rebuilt the children. An exception from Invoke is caught and the method returns
                // without updating.
                try
                {
                    Invoke(
                        new EnumerateMembersHandler(EnumerateMembers),
                        new object[] { group }
                        );
                }
                catch (Exception)
                {
                    // Dispose error - no problem.
                }
                // The marshalled call has already done the work; returning stops it from also
                // running on the calling thread.
                return;
            }


            // Update the members list.
            if (group == null)
            {
                // Lets callers pass null and have the current group fetched by type and id.
                group = Target.FindGroupById(_groupType, _groupId);
                if (group == null)
                {
                    return;
                }
            }


            // Ports are refreshed before _activePort is rebuilt so that newly created PortNodes
            // can be counted as active.
            RefreshPorts(group);

            // We have ports but maybe not the same ones
            // - refresh the list of members that form the active team.
            _activePort.Clear();
            // Only the first ActivePortIdsCount entries of ActivePortIds are searched; for example
            // ids {4, 9, 2, 0} with a count of 3 make ports 4, 9 and 2 active but not port 0.
            // RefreshPorts adds a port only when IsChild finds no child with that id, which keeps
            // the keys added here unique.
            foreach (ExpanderViewNode child in Children)
            {
                NodeBase node = (NodeBase)child;

                if (node is PortNode &&        // node only made if it don't exist.
                     Array.IndexOf(group.ActivePortIds, ((PortNode)node).Id, 0, (int)group.ActivePortIdsCount)
                        >= 0)
                {
                    PortNode portnode = node as PortNode;
                    _activePort.Add(portnode.Id, portnode);
                }
            }

            RefreshNetworkAdapters(group);
            
            // Cleared first so that, if no wild card child remains, Refresh falls back to the
            // other IP address texts.
            _defaultVlan = null;
            foreach (ExpanderViewNode child in Children)
            {
                NodeBase node = (NodeBase)child;

                if (node is NetworkAdapterNode)
                {
                    NetworkAdapterNode iface = (NetworkAdapterNode)node;
                    // If more than one child is a wild card VLAN, the last one in child order is
                    // kept.
                    if (iface.IsWildCardVlan)
                    {
                        _defaultVlan = iface;

                        // May have already photographed this one:- explicitly hide it.
                        iface.Hidden = true;
                    }
                }
            }
        }

        // ----------------------------------------------------------------------------------------


        int PortSorter(
            ExpanderViewNode[] list,
            ExpanderViewNode add
            )
        {
            // Returns the insert index for a new PortNode: the first port whose name compares at
            // or after the new name, or else the first entry that is not a port. For example, with
            // [eth1, eth3, adapter v1], adding "eth2" gives 1 and adding "eth9" gives 2, just
            // above the adapter. An empty list gives -1.
            PortNode newnode = add as PortNode;
            int insertAt = -1;

            for (int i = 0; i < list.Length && insertAt == -1; ++i)
            {
                if (list[i] is PortNode)
                {
                    PortNode node = list[i] as PortNode;
                    if (String.Compare(node.Name, newnode.Name) >= 0)
                    {
                        insertAt = i;
                    }
                }
                else
                {
                    // Vlans are always bottom of list; above Ports
                    insertAt = i;
                }
            }

            return insertAt;
        }


        /// <summary>
        /// Skips to the first NetworkAdapterNode, then returns the index of the first adapter whose
        /// name compares at or after the new one, or -1. For example, with [port p1, adapter a,
        /// adapter c], adding "b" gives 2 and adding "z" gives -1. A list with no adapters also
        /// gives -1.
        /// </summary>
        int AdapterSorter(
            ExpanderViewNode[] list,
            ExpanderViewNode add
            )
        {
            NetworkAdapterNode newnode = add as NetworkAdapterNode;
            int insertAt = -1;
            int i = 0;

            for (; i < list.Length; ++i)
            {
                if (list[i] is NetworkAdapterNode)
                {
                    break;
                }
            }

            while (i < list.Length && insertAt == -1)
            {
                // The cast assumes every entry after the first adapter is also an adapter; a port
                // there would throw. PortSorter keeps this true by always placing ports before the
                // first adapter.
                NetworkAdapterNode node = (NetworkAdapterNode)list[i];
                if (String.Compare(node.Name, newnode.Name) >= 0)
                {
                    insertAt = i;
                }
                ++i;
            }

            return insertAt;
        }

        // ----------------------------------------------------------------------------------------


        /// <summary>
        /// Is the group a child - check NetworkAdapterId.
        /// </summary>
        private bool IsChild(NetworkAdapter na)
        {
            // Matches on Id only; returns false when no adapter child has the same id.
            foreach (ExpanderViewNode child in Children)
            {
                if (child is NetworkAdapterNode)
                {
                    NetworkAdapterNode dt = child as NetworkAdapterNode;

                    if (dt.Id == na.Id)
                        return true;
                }
            }

            return false;
        }


        /// <summary>
        /// Is the group a child - check NetworkAdapterId & VLANTag.
        /// </summary>
        private bool IsChild(Port port)
        {
            // Compares only the port Id; no VLAN tag is involved.
            foreach (ExpanderViewNode child in Children)
            {
                if (child is PortNode)
                {
                    PortNode dt = child as PortNode;

                    if (dt.Id == port.Id)
                        return true;
                }
            }

            return false;
        }

        #endregion // Constructors


        #region ExpanderViewNode


        /// <summary>
        /// Saves this node's LoadGraph setting in its own section, bracketed by StartAdapter and
        /// EndAdapter, then shuts down every child in turn.
        /// </summary>
        internal override void Shutdown()
        {
            // UI is independent.
            Owner.ConfigWriter.StartAdapter(Key);

            Owner.ConfigWriter.PutValue(
                "LoadGraph",
                _showLoad
                );

            Owner.ConfigWriter.EndAdapter();

            // Each child is assumed to be a NodeBase.
            foreach (ExpanderViewNode child in Children)
            {
                (child as NodeBase).Shutdown();
            }
        }


        #endregion // ExpanderViewNode


        #region Properties

        internal ulong Id
        {
            get
            {
                return _groupId;
            }
        }

        internal EFX_PortGroup.GroupTypeEnum GroupType
        {
            get
            {
                return _groupType;
            }
        }

        /// <summary>
        /// Builds a new list on each call holding every NetworkAdapterNode child, including the
        /// hidden wild card VLAN.
        /// </summary>
        internal List<NetworkAdapterNode> Vlans
        {
            get
            {
                List<NetworkAdapterNode> vlans = new List<NetworkAdapterNode>();

                foreach (ExpanderViewNode child in Children)
                {
                    if (child is NetworkAdapterNode)
                    {
                        vlans.Add(child as NetworkAdapterNode);
                    }
                }

                return vlans;
            }
        }
        
        /// <summary>
        /// Counts the port children afresh on each call.
        /// </summary>
        internal int PortCount
        {
            get
            {
                int c = 0;
                foreach (ExpanderViewNode child in Children)
                {
                    if (child is PortNode)
                    {
                        ++c;
                    }
                }

                return c;
            }
        }


        /// <summary>
        /// Name of the first port child in child order, which PortSorter keeps sorted by name; an
        /// empty string when the team has no ports.
        /// </summary>
        internal string Port0Name
        {
            get
            {
                foreach (ExpanderViewNode child in Children)
                {
                    if (child is PortNode)
                    {
                        return (((PortNode) child).Name);
                    }
                }

                return String.Empty;
            }
        }

        #endregion // Properties


        #region Graphs


        /// <summary>
        /// Sets up the two-bar load graph and reads the saved LoadGraph flag. The graph starts
        /// hidden; Draw places and shows it through DoGraph.
        /// </summary>
        internal void InitialiseGraphs()
        {
            int barWidth = 22;    // Load - need to know this to remove constraints
            int barScaleWidth = 32;  // in the resize handler (ie if load != 2)
                                                                                

            // Load graph.
            _load = new BarGraphRenderer(Owner);
            Owner.ConfigReader.MoveToAdapter(Key);
            // The current field value, true unless already changed, is the default when no setting
            // is saved.
            _showLoad = Owner.ConfigReader.GetValue("LoadGraph", _showLoad);
            _load.Caption = "Load";
            _load.VerticalLegend = "%";
            _load.Font = new Font("Tahoma", 7, FontStyle.Regular);
            _load.BarCount = 2;
            _load.HorizontalLabels = new String[]{ "Tx", "Rx" };
            _load.BorderStyle = Border3DStyle.Flat;
            _load.Color1 = new Color [] {Color.SteelBlue, Color.DarkGoldenrod};
            _load.Color2 = new Color [] {Color.LightBlue, Color.Cornsilk};
            _load.HasBorder = true;
            _load.InteriorBorder = new Size(1, 0);
            _load.Location = new Point(10, 100);
            _load.Name = "load";
            _load.ShowHighWatermark = true;
            // Width is the scale plus one bar width per bar: 32 + 22 × 2 = 76 pixels, with a
            // height of 100.
            _load.Size = new Size(barScaleWidth + (barWidth * _load.BarCount), 100);
            _load.Visible = false;
            _load.WatermarkStyle = DashStyle.Dot;

        }

        /// <summary>
        /// Builds the short load text as one renderer block, with the transmit and receive labels
        /// followed by the {0} and {1} slots and separated by non-breaking spaces.
        /// </summary>
        private void InitStrings()
        {
            _shortTextFmt =      // Shown when too small for graph.
                XmlRenderer.Start           // IP in Iface node if team has but 1.
                + Properties.Resources.strTransmitLoad
                + XmlRenderer.Nbsp + "{0}" + XmlRenderer.Nbsp
                + Properties.Resources.strReceiveLoad
                + XmlRenderer.Nbsp + "{1}" + XmlRenderer.End;
        }

        #endregion


        /// <summary>
        /// Support limited data - no network adapter information provided.
        /// </summary>
        internal override ulong MaximumLinkSpeed
        {
            // Re-queries the group on each read and returns 0 when the group cannot be found.
            get
            {
                Group group = Target.FindGroupById(_groupType, _groupId);
                return group != null
                    ? group.LinkMaximumSpeed
                    : 0;
            }
        }

        internal override ulong CurrentLinkSpeed
        {
            get
            {
                Group group = Target.FindGroupById(_groupType, _groupId);
                return group != null
                    ? group.LinkCurrentSpeed
                    : 0;
            }
        }


        internal override bool LinkState
        {
            get
            {
                // Reports the link as down when the group cannot be found.
                Group group = Target.FindGroupById(_groupType, _groupId);
                return group != null
                    ? group.LinkUp
                    : false;
            }
        }


        /// <summary>
        /// Answers from the set built by the latest EnumerateMembers.
        /// </summary>
        internal bool IsActivePort(
            ulong portId)
        {
            return _activePort.ContainsKey(portId);
        }


        /// <summary>
        /// Flags the group for reload when it can still be found, then runs the base reload either
        /// way.
        /// </summary>
        public override void Reload()
        {
            Group group = Target.FindGroupById(_groupType, _groupId);
            if (group != null)
            {
                group.Reload = true;
            }

            base.Reload();
        }


        /// <summary>
        /// A null group makes the overload look the group up by type and id.
        /// </summary>
        public override void Refresh()
        {
            Refresh(null);
        }


        /// <summary>
        /// Pulls status, load figures, totals and detail text from the group into this node. A
        /// disconnected target tombstones only this node; a missing or tombstoned group tombstones
        /// this node and every child, which the next Paint call then removes from the children.
        /// </summary>
        public void Refresh(Group grp)
        {
            if (!Target.IsWmiConnected)
            {
                TombStoned = true;
                return;
            }

            if (grp == null)
            {
                grp = Target.FindGroupById(_groupType, _groupId);
            }

            if (grp == null || grp.IsTombStoned)
            {
                // Our time has come.
                TombStoned = true;
                foreach (ExpanderViewNode child in Children)
                {
                    NodeBase node = (NodeBase)child;
                    node.TombStoned = true;
                }
                return;
            }


            // Runs before the IP address is chosen because it sets _defaultVlan.
            EnumerateMembers(grp);

            _status = grp.Status;   // As efx group object shared between nodes.

            _txBytesPC = grp.BytesTransmittedPercentLoad;
            _txBytesPCPeak = grp.BytesTransmittedPercentLoadPeak;
            _rxBytesPC = grp.BytesReceivedPercentLoad;
            _rxBytesPCPeak = grp.BytesReceivedPercentLoadPeak;
            _txBytes = grp.BytesTransmittedPerSec;
            _txBytesPeak = grp.BytesTransmittedPerSecPeak;
            _rxBytes = grp.BytesReceivedPerSec;
            _rxBytesPeak = grp.BytesReceivedPerSecPeak;

            Name = grp.Name;
            // Byte totals are formatted by CommaNumber according to the owner's CommaNumbers
            // setting.
            Items[2].Text = CommaNumber(grp.BytesTransmitted, Owner.CommaNumbers);
            Items[3].Text = CommaNumber(grp.BytesReceived, Owner.CommaNumbers);

            StringBuilder txt = new StringBuilder(XmlRenderer.Start);

            String ipaddress;
            // The IP row shows the wild card VLAN adapter's address when there is one; otherwise
            // "Refer to VLAN members" if the group has any adapter ids, or else "Not available".
            if (_defaultVlan != null &&
                _defaultVlan.Adapter != null)
            {
                ipaddress = IPAddressStr(_defaultVlan.Adapter);
            }
            else
                if (grp.NetworkAdapterIdsCount > 0)
                {
                    ipaddress = "Refer to VLAN members";
                }
                else
                {
                    ipaddress = "Not available";
                }

                txt.Append(
                    Row(Properties.Resources.strIPAddress,
                        Color.Black, ipaddress, true)
                    );

            // An out-of-range type or status index throws here and is caught. Any row appended
            // before the throw stays, and the detail text is still closed and shown.
            try
            {
                txt.Append(
                    Row("Team type",
                    Color.Black, _teamTypeStr[(int)_groupType], true)
                    );
                txt.Append(
                    Row("Team state",
                        _stateColour[(int)_status],
                        _stateStr[(int)_status], false)
                    );
            }
            catch (Exception)
            {
            }

            txt.Append(XmlRenderer.End);

            List<NetworkAdapter> adapters = grp.Adapters;
            if (adapters.Count > 0)
            {
                // For example, one adapter id whose first adapter has VLANTag 0xfff gives true,
                // while two ids give false whatever the tags are.
                _ndis = (grp.NetworkAdapterIdsCount == 1 &&
                          adapters[0].VLANTag == 0xfff);
            }
            else
            {
                _ndis = false;
            }

            _detail.Text = txt.ToString();

            // Scalar is read after SetValues, and the caption and top label follow it; for example
            // a Scalar of 4 adds ScalarString to the caption and sets the maximum label to "25".
            _load.SetValues(new double[] { _txBytesPC, _rxBytesPC });
            _load.Caption = "Load" +
                (_load.Scalar != 1.0d ? _load.ScalarString : String.Empty);
            _load.MaximumLabel = String.Format("{0}", 100.0d / _load.Scalar);


            // The tooltip combines current and peak values, in bytes per second and as
            // percentages, for both directions.
            _load.TooltipText = LoadStrs(
                                     _load.Scalar,
                                     _txBytes, _txBytesPC,
                                     _txBytesPeak, _txBytesPCPeak,
                                     _rxBytes, _rxBytesPC,
                                     _rxBytesPeak, _rxBytesPCPeak
                                     );            

            // The base refresh runs last so it sees the updated name, items and detail text.
            base.Refresh();
        }


        public override void Paint(
            Graphics graphics,
            Rectangle clientRect,
            int iconSpace,
            int indentSize,
            int indent)
        {
            // Tombstoned children are gathered first and removed after the scan, so the child list
            // is not changed while it is being read.
            List<NodeBase> removeList = new List<NodeBase>();
            NodeBase node;
            foreach (ExpanderViewNode child in Children)
            {
                node = child as NodeBase;
                if (node.TombStoned)
                {
                    removeList.Add(node);
                }
            }

            // Won't co-exist with prev block (since we reallocate)
            foreach (NodeBase r in removeList)
            {
                base.RemoveChild(r);
            }


            // Chooses the icon for the stored status, with _ndis as the second flag; a status that
            // matches no case leaves the icon as it was.
            switch (_status)
            {
                case EFX_PortGroup.StatusEnum._Failed:
                    IconIndex = GetIconIndex(NodeBase.IconType.Down, _ndis);
                    break;

                case EFX_PortGroup.StatusEnum._Critical:
                    IconIndex = GetIconIndex(NodeBase.IconType.Critical, _ndis);
                    break;

                case EFX_PortGroup.StatusEnum._Degraded:
                    IconIndex = GetIconIndex(NodeBase.IconType.Degraded, _ndis);
                    break;

                case EFX_PortGroup.StatusEnum._FullyOperational:
                    IconIndex = GetIconIndex(NodeBase.IconType.Regular, _ndis);
                    break;
            }

            base.Paint(graphics, clientRect, iconSpace, indentSize, indent);
        }


        /// <summary>
        /// Paints the detail pane: a one-line text summary when the pane is three rows high or
        /// less, or else the link LED followed by the load graph. For example, with a RowHeight of
        /// 16, any height up to 48 gets the text.
        /// </summary>
        internal void Draw(
            ExpanderViewNodeDetail node,
            ExpanderView view,
            Graphics graphics,
            Rectangle displayRect,
            bool visible)
        {
            GetDisplayOffset(graphics);
            // The transformed rectangle and the visibility flag are stored before the early
            // returns, so hit testing always uses the latest values.
            _displayRect = ExpanderViewNodeDetail.WorldTransform(
                                graphics,
                                displayRect);


            _visible = visible;

            // An empty rectangle or a hidden pane draws nothing.
            if (displayRect.Width < 1 || displayRect.Height < 1)
            {
                return;
            }

            if (!visible)
            {
                return;
            }

            int x = displayRect.X;
            int graphSpacing = 6;
            int y = displayRect.Y;

            int fullHeight = displayRect.Size.Height;


            if (fullHeight <= node.RowHeight * 3)
            {
                // We've run out of space - fall back to short data.
                XmlRenderer renderer = new XmlRenderer();

                // The short form passes only the current transmit and receive values, with false
                // as the last argument to LoadXml.
                renderer.Text =
                    XmlRenderer.Start +
                    LoadXml(
                        _txBytes, _txBytesPC, 
                        _rxBytes, _rxBytesPC,
                    false) +
                    XmlRenderer.End;

                renderer.Render(graphics, new Rectangle(
                                                x, y,
                                                displayRect.Width, fullHeight));
                return;
            }

            // The graph area starts GraphVerticalDisplacement lower and loses the same amount of
            // height.
            y += GraphVerticalDisplacement;
            fullHeight -= GraphVerticalDisplacement;
            Size ledSpace = DoLinkLed(graphics, x, y, displayRect.Width - x, fullHeight);
            // The width the LED used moves the graph start to the right.
            x += ledSpace.Width;

            x = DoGraph(graphics, _load, x, y, graphSpacing, fullHeight, _showLoad, _visible);
        }

        // ----------------------------------------------------------------------------------------


        protected override bool HandleClick(
            ExpanderView view,
            Point location,
            MouseButtons buttonState,
            bool otherHit
            )
        {
            // The context menu opens only on a right click that the base handler accepted and that
            // hit nothing else.
            bool ret = base.HandleClick(view, location, buttonState, otherHit);

            if (ret && !otherHit)
            {
                if (buttonState == MouseButtons.Right)
                {
                    ((IExpanderViewDetailProvider)this).MenuHandler(view, null, location);
                }
            }

            return ret;
        }

        // ----------------------------------------------------------------------------------------

        #region IUIHandler


        void IExpanderViewDetailProvider.PaintHandler(
            ExpanderViewNodeDetail detail,
            Graphics graphics,
            Rectangle displayRect,
            bool visible)
        {
            Draw(detail, Owner, graphics, displayRect, visible);
        }

        void IExpanderViewDetailProvider.MenuHandler(
            ExpanderView view,
            ExpanderViewNodeDetail detail,
            Point location)
        {
            // Shows the owner's menu for this node, which then queries the IMenuCallback members
            // below.
            Owner.ShowMenu(this, location, true);

            return;
        }

        void OnMenuClick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Tracks whether the pointer is in the pane and shows or hides the load graph tooltip. It
        /// always returns false.
        /// </summary>
        bool IExpanderViewDetailProvider.MouseHandler(
            ExpanderView view,
            ExpanderViewNodeDetail detail,
            Point location,
            MouseButtons buttonState,
            MouseEvent ev)
        {
            // The earlier inside state is kept so a move from inside to outside can be spotted.
            bool rect = _inRect;

            _inRect = _visible && _displayRect.Contains(location);

            // _load.MouseLeave (etc) can fail if there is no count data: return value isn't checked.

            // Allow for no detail render till after update.
            if (ev == MouseEvent.Leave || (rect && rect != _inRect))
            {
                // Runs on a Leave event, or when the pointer was inside before and is now outside.
                _load.MouseLeave();
                Owner.HideTooltip();
            }

            // A hidden pane has no graph to test against.
            if (!_visible)
            {
                return false;
            }

            if (ev == MouseEvent.Move)
            {
                // The location is adjusted by ApplyDisplayOffset before the graph tests it.
                location = ApplyDisplayOffset(location);
                // The tooltip is set only when no button is held and the graph reports the pointer
                // over a bar; otherwise it is hidden.
                if (buttonState == MouseButtons.None && _load.MouseMove(location))
                {
                    Owner.SetTooltip(_load.GetTooltipText());
                }
                else
                {
                    Owner.HideTooltip();
                }
            }

            return false;
        }

        Rectangle IExpanderViewDetailProvider.DisplayRectangle
        {
            get
            {
                // An empty rectangle is reported while the pane is hidden.
                return _visible ? _displayRect : Rectangle.Empty;
            }
        }

        #endregion


        #region IMenuCallback


        MenuItemState IMenuCallback.SupportGraphs
        {
            get
            {
                // Graph entries are greyed while the pane is hidden or the node is tombstoned.
                return !_visible || TombStoned
                    ? MenuItemState.Grey
                    : MenuItemState.Show;
            }
        }

        // ----------------------------------------------------------------------------------------

        MenuItemState IMenuCallback.SupportLoadGraph
        {
            get
            {
                return MenuItemState.Show;
            }
        }
        bool IMenuCallback.CheckLoadGraph
        {
            get
            {
                return _showLoad;
            }
        }
        void IMenuCallback.LoadGraph()
        {
            // The new value is saved by Shutdown; the display is invalidated so Draw picks it up.
            _showLoad = !_showLoad;
            Owner.InvalidateDisplay();
        }

        // ----------------------------------------------------------------------------------------


        MenuItemState IMenuCallback.SupportAddTeamVlan
        {
            get
            {
                // Every child counts toward the group limit, ports as well as VLANs. For example,
                // 2 ports and 3 VLANs give 5, which is under a group limit of 64, so the entry
                // shows when the host is below its own limit and menus are not blocked.
                return ((ulong)Children.Length < Target.MaxVLANsPerGroup &&
                    Target.ExistingNetworkAdapters < Target.MaxVLANsPerHost &&
                    !BlockMenus)
                    ? MenuItemState.Show
                    : MenuItemState.Grey;
            }
        }


        /// <summary>
        /// Returns how many windows it closed, for CloseAllWindowsNow. _wizard is not cleared here;
        /// wiz_WindowClosing clears it.
        /// </summary>
        private int CloseWizard()
        {
            if (ShowingWizard)
            {
                _wizard.Close();
                return 1;
            }

            return 0;
        }

        private bool ShowingWizard
        {
            get
            {
                return (_wizard != null);
            }
        }


        void IMenuCallback.AddTeamVlan()
        {
            // The closing handler is attached before the wizard is shown, so every close path
            // clears _wizard and refreshes the menus.
            _wizard = new Wizards.CreateTeamWizard(Target, _groupType, this);
            _wizard.Owner = Owner.FindForm();
            _wizard.TopMost = Owner.KeepOnTop; ;
            _wizard.WindowClosing += new Wizards.CreateTeamWizard.WindowClosingHandler(wiz_WindowClosing);

            // Without locks, or when ShowWizard returns false, the wizard is closed at once;
            // otherwise the menus are refreshed so BlockMenus greys the entries while it is open.
            if (_wizard.HaveLocks && _wizard.ShowWizard(Owner))
            {
                Owner.UpdateMenuItems(this);
            }
            else
            {
                _wizard.Close();
            }
        }

        private void wiz_WindowClosing(object sender)
        {
            _wizard = null;
            Owner.UpdateMenuItems(this);
        }


        // ----------------------------------------------------------------------------------------


        MenuItemState IMenuCallback.SupportAddNetworkAdapter
        {
            get
            {
                // The entry shows only when the target has uncommitted ports and menus are not
                // blocked.
                return Target.HasUncommitedPorts && !BlockMenus
                    ? MenuItemState.Show
                    : MenuItemState.Grey;
            }
        }

        private bool ShowingPortMgr
        {
            get
            {
                return (_portMgr != null);
            }
        }

        /// <summary>
        /// Unlike CloseWizard, this clears the field itself, and returns 1 if a window was closed.
        /// </summary>
        private int ClosePortMgr()
        {
            int closed = 0;
            if (ShowingPortMgr)
            {
                _portMgr.Close();
                _portMgr = null;
                closed = 1;
            }

            return closed;
        }

        /// <summary>
        /// Marks the target busy and this node as modifying, then opens the port manager modelessly
        /// once it holds its locks. The rest of the work happens in _portMgr_WindowClosing.
        /// </summary>
        void IMenuCallback.AddNetworkAdapter()
        {
            if (!Target.HasUncommitedPorts)
            {
                MessageBox.Show(Owner,
                    "There are no adapters that can be added to the team", 
                    "Cannot continue",
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            _modifying = true;
            Target.Busy = true;
            Owner.UseWaitCursor = true;
            Owner.RefreshMmcMenu();
            _portMgr = new PortManager(Target.GetUncommittedPorts(), Target);
            _portMgr.TopMost = Owner.KeepOnTop;
            _portMgr.WindowClosing += new PortManager.WindowClosingHandler(_portMgr_WindowClosing);
            // The lock is kept past the window's close so it still holds while the background add
            // runs; CleanupAfterPortManager(true) releases it later.
            _portMgr.RetainLockWhenClosed = true;

            if (!_portMgr.HaveLocks)
            {
                DeviceLockUI deviceLockUI = new DeviceLockUI();
                // Asks the user about the lock problem until the manager holds its locks; Abort
                // closes the manager and undoes the busy state without releasing the target lock.
                do
                {
                    deviceLockUI.ProblemText = _portMgr.LockReason;
                    DialogResult result = deviceLockUI.ShowDialog();
                    if (result == DialogResult.Abort)
                    {
                        ClosePortMgr();
                        CleanupAfterPortManager(false);
                        return;
                    }

                    _portMgr.TryLockDevice(deviceLockUI.Force);


                } while (!_portMgr.HaveLocks);
            }

            // Show is modeless, so this method returns while the window is still open.
            _portMgr.Show(Owner);
        }

        private void _portMgr_WindowClosing(object sender)
        {
            // OK starts the background add; any other result undoes the busy state and releases
            // the lock right away.
            if (_portMgr.DialogResult == DialogResult.OK)
            {
                BackgroundWorker addPortWorker = new BackgroundWorker();
                addPortWorker.DoWork += new DoWorkEventHandler(addPort_DoWork);
                addPortWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(addPort_RunWorkerCompleted);
                // The selection is copied before _portMgr is set to null, so the worker owns its
                // own list.
                List<ulong> localSelectedPorts = new List<ulong>(_portMgr.SelectedPorts);
                addPortWorker.RunWorkerAsync(localSelectedPorts);
            }
            else
            {
                CleanupAfterPortManager(true);
            }
            _portMgr = null;
        }


        private delegate void RefreshedEventHandler(EfxTarget sender);
        /// <summary>
        /// Runs once: it moves itself onto the UI thread with the asynchronous BeginInvoke, then
        /// unsubscribes. A new delegate works for removal because delegates compare equal when they
        /// have the same target and method.
        /// </summary>
        private void Target_RefreshedEvent(EfxTarget sender)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new RefreshedEventHandler(Target_RefreshedEvent), new object[] { sender });
                return;
            }

            Target.RefreshedEvent -= new EfxTarget.EfxTargetEventHandler(Target_RefreshedEvent);
            CleanupAfterPortManager(true);
        }


        /// <summary>
        /// Reverses the busy, modifying, wait cursor and menu state set by AddNetworkAdapter; the
        /// target lock is released only when dropLock is true.
        /// </summary>
        private void CleanupAfterPortManager(bool dropLock)
        {
            if (dropLock)
            {
                Target.ReleaseTargetLock();
            }
            Target.Busy = false;
            _modifying = false;
            Owner.UseWaitCursor = false;
            Owner.RefreshMmcMenu();
        }


        private void addPort_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Subscribes before resuming background work, so the cleanup waits for the first
            // target refresh after the ports were added.
            Target.RefreshedEvent += new EfxTarget.EfxTargetEventHandler(Target_RefreshedEvent);
            Target.ResumeBackground();
        }


        /// <summary>
        /// Runs on the worker thread: it pauses background work with Int32.MaxValue and adds each
        /// selected port to the group in turn; a failed add shows a warning and the loop moves on
        /// to the next port. If the group cannot be found, it returns before pausing.
        /// </summary>
        private void addPort_DoWork(object sender, DoWorkEventArgs e)
        {
            List<ulong> localSelectedPorts = e.Argument as List<ulong>;
            Group group = Target.FindGroupById(_groupType, _groupId);

            if (group == null)
            {
                MessageBox.Show(Owner,
                    Properties.Resources.strUnableToAccessThisTeam, 
                    Properties.Resources.strCannotAccessTheTeam,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            Target.SuspendBackground(Int32.MaxValue);

            foreach (ulong portId in localSelectedPorts)
            {
                Group grp = Target.FindGroupByPortId(portId);
                uint errorId;
                group.AddPortImmediate(portId, out errorId);

                if (EFX.IsError(errorId))
                {
                    // The port is looked up again only to choose between the named and the unnamed
                    // warning.
                    Port port = Target.FindPortById(portId);

                    if (port == null)
                    {
                        MessageBox.Show(
                            "Unable to find an adapter.\r\n\r\n" +
                            "Has the host been rebooted, been taken off-line " +
                            "or might some other user have disabled or uninstalled the adapter?",
                            "Cannot Access An Adapter",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                    else
                    {
                        MessageBox.Show(String.Format(
                            "Unable to add \"{0}\".\r\n\r\n" +
                            "Has the host been rebooted, been taken off-line " +
                            "or might some other user have disabled or uninstalled the adapter?",
                            port.Name),
                            "Cannot Access An Adapter",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                    }
                }
            }
        }


        // ----------------------------------------------------------------------------------------


        private bool ShowingTeamMgmt
        {
            get
            {
                return (_teamMgmtWin != null);
            }
        }

        /// <summary>
        /// Closes and clears the team management window, returning 1 if one was open.
        /// </summary>
        private int CloseTeamMgmt()
        {
            int closed = 0;
            if (ShowingTeamMgmt)
            {
                _teamMgmtWin.Close();
                _teamMgmtWin = null;
                closed = 1;
            }
            return closed;
        }


        MenuItemState IMenuCallback.SupportManageTeam
        {
            get
            {
                return !BlockMenus
                    ? MenuItemState.Show
                    : MenuItemState.Grey;
            }
        }

        /// <summary>
        /// Opens the team management window once it holds its locks, retrying through the lock
        /// dialog; Abort closes the window and returns before the menus are refreshed.
        /// </summary>
        void IMenuCallback.ManageTeam()
        {
            _teamMgmtWin = new TeamManagement(Target, _groupType, _groupId, Owner);
            _teamMgmtWin.TopMost = Owner.KeepOnTop;
            _teamMgmtWin.WindowClosing += new TeamManagement.WindowClosingHandler(teamMgmtWin_WindowClosing);


            if (!_teamMgmtWin.HaveLocks)
            {
                DeviceLockUI deviceLockUI = new DeviceLockUI();
                do
                {
                    deviceLockUI.ProblemText = _teamMgmtWin.LockReason;
                    DialogResult result = deviceLockUI.ShowDialog();
                    if (result == DialogResult.Abort)
                    {
                        CloseTeamMgmt();
                        return;
                    }

                    _teamMgmtWin.TryLockDevice(deviceLockUI.Force);


                } while (!_teamMgmtWin.HaveLocks);
            }

            // The menus are refreshed before showing, so BlockMenus sees ShowingTeamMgmt and greys
            // the team entries.
            Owner.UpdateMenuItems(this);

            _teamMgmtWin.Show(Owner);
        }

        private void teamMgmtWin_WindowClosing(object sender)
        {
            _teamMgmtWin = null;
            Owner.UpdateMenuItems(this);
        }


        // ----------------------------------------------------------------------------------------


        MenuItemState IMenuCallback.SupportSeparator1
        {
            get
            {
                return MenuItemState.Show;
            }
        }


        MenuItemState IMenuCallback.SupportDeleteTeam
        {
            get
            {
                return !BlockMenus
                    ? MenuItemState.Show
                    : MenuItemState.Grey;
            }
        }

        void IMenuCallback.DeleteTeam()
        {
            DoDeleteTeam(true);
        }


        /// <summary>
        /// Deletes the team after taking the host lock and, when allowed, asking the user. The
        /// group is removed on a worker thread; the completion handler removes this node and asks
        /// the target to refresh. After that refresh, the first display refresh unlocks the host
        /// and clears the busy, wait cursor and deleting state.
        /// </summary>
        internal void DoDeleteTeam(
            bool showMessages)
        {
            Group group = Target.FindGroupById(_groupType, _groupId);
            if (group == null)
            {
                // The group is already gone, so the display is refreshed; showMessages only
                // controls the warning.
                Owner.RefreshUI();
                if (showMessages)
                {
                    MessageBox.Show(Owner,
                        "Unable to remove this team. The display is being refreshed.",
                        "Missing Team",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                return;
            }

            // When the lock cannot be taken, the user has already seen a message, so the method
            // just returns.
            if (!DeviceLockUI.LockOrShowMessageBox(Target, "Teaming Or VLAN"))
            {
                // Don't prompt if problems acquiring lock - 
                // already given options in previous code
                return;
            }

            Target.Busy = true;
            Owner.RefreshMmcMenu();

            // The confirmation appears only when the owner's prompt setting is on and messages are
            // allowed; otherwise the delete goes ahead without asking.
            if (Owner.PromptOnGroupDelete)
            {
                if (showMessages)
                {
                    YesNoDialog dialog = new YesNoDialog(
                        Properties.Resources.strConfirmAction,
                        "Deleting this team will cause any VLANs to be deleted and all of the team's network adapters to return to their default configuration. Do you really want to delete the team?",
                        true);

                    dialog.ShowDialog();
                    // The dialog's "show in future" choice is stored whichever answer was given.
                    Owner.PromptOnGroupDelete = dialog.ShowWarningInFuture;

                    // Only No cancels; it undoes the busy state and unlocks the host. Any other
                    // result goes on to delete.
                    if (dialog.DialogResult == DialogResult.No)
                    {
                        Target.Busy = false;
                        Owner.RefreshMmcMenu();
                        Target.UnlockHost();
                        return;
                    }
                }
            }
            _deleting = true;
            Owner.UseWaitCursor = true;
            Owner.ClearSelection();

            BackgroundWorker removeWorker = new BackgroundWorker();
            removeWorker.DoWork += new DoWorkEventHandler(removeWorker_DoWork);
            removeWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(removeWorker_RunWorkerCompleted);
            
            // The group object is handed to the worker, which deletes that instance.
            removeWorker.RunWorkerAsync(group);
        }

        private void removeWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Subscribes before RefreshNow, so the handler catches that refresh.
            Target.RefreshedEvent += new EfxTarget.EfxTargetEventHandler(TargetRefreshed);
            Owner.Nodes.Remove(this);
            Owner.ReloadNodes();
            Target.RefreshNow();
        }

        /// <summary>
        /// Runs once: it swaps the target refresh subscription for a display refresh subscription,
        /// so cleanup waits until the display has redrawn.
        /// </summary>
        private void TargetRefreshed(EfxTarget sender)
        {
            Target.RefreshedEvent -= new EfxTarget.EfxTargetEventHandler(TargetRefreshed);
            Owner.DisplayRefreshed += new MainView.DisplayRefreshedHandler(DisplayRefreshedEvent);
        }

        delegate void Target_RefreshedEventHandler(MainView sender);
        /// <summary>
        /// Runs once on the UI thread, reached through BeginInvoke when needed, and ends the delete
        /// by unlocking the host and clearing the busy, cursor and deleting state.
        /// </summary>
        private void DisplayRefreshedEvent(MainView sender)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Target_RefreshedEventHandler(DisplayRefreshedEvent), new object[] { sender });
                return;
            }
            Owner.DisplayRefreshed -= new MainView.DisplayRefreshedHandler(DisplayRefreshedEvent);
            Target.UnlockHost();
            Target.Busy = false;
            Owner.UseWaitCursor = false;
            _deleting = false;
        }

        /// <summary>
        /// Pauses background work for the delete; the finally block resumes it even if the delete
        /// or the refresh throws.
        /// </summary>
        private void removeWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            Group group = e.Argument as Group;

            Target.SuspendBackground(Int32.MaxValue);
            try
            {
                uint errorId;

                // We must read the underlying instances, and
                // delete using devcon after deleting the group...
                List<string> win32Devices = new List<string>();

                // Device ids are gathered only for a local target, so Devcon.RemoveAll runs only
                // there.
                if (Target.IsLocal)
                {
                    foreach (NetworkAdapter na in group.Adapters)
                    {
                        win32Devices.Add(na.Win32DeviceId);
                    }
                }

                group.DeleteImmediate(out errorId);

                // On error the deleting flag is cleared here and the Devcon step is skipped; the
                // group refresh below still runs.
                if (EFX.IsError(errorId))
                {
                    MessageBox.Show("Unable to delete this team - could it have been removed by another user?",
                        "Missing Team",
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    _deleting = false;
                }
                else
                {
                    // Use DEVCON to delete lingering adapter info.
                    foreach (string id in win32Devices)
                    {
                        Velnedor.Win32.Devcon.RemoveAll(id);
                    }
                }

                // The group is refreshed in either case, so its state reflects what the delete
                // did.
                Target.RefreshGroupBlocking(group, true);
            }
            finally
            {
                Target.ResumeBackground();
            }
            // Runs after background work has resumed.
            Target.ForceWin32NetworkAdapterRefresh();
        }


        // ----------------------------------------------------------------------------------------

        bool IMenuCallback.IsATeam
        {
            get
            {
                return true;
            }
        }

        MenuItemState IMenuCallback.SupportTeamingSubMenu
        {
            get
            {
                // Greyed when the node is tombstoned or the target has limited access rights.
                return !TombStoned && !Target.LimitedAccessRights
                    ? MenuItemState.Show
                    : MenuItemState.Grey;
            }
        }


        MenuItemState IMenuCallback.ShowTeamingUpperSeparator
        {
            get
            {
                return MenuItemState.Show;
            }
        }

        MenuItemState IMenuCallback.ShowTeamingLowerSeparator
        {
            get
            {
                return MenuItemState.Show;
            }
        }

        // ----------------------------------------------------------------------------------------

        private bool ShowingStats
        {
            get
            {
                return (_statsWindow != null);
            }
        }

        /// <summary>
        /// Closes and clears the statistics window, returning 1 if one was open.
        /// </summary>
        private int CloseStats()
        {
            int closed = 0;

            if (ShowingStats)
            {
                _statsWindow.Close();
                _statsWindow = null;
                closed = 1;
            }

            return closed;
        }


        MenuItemState IMenuCallback.SupportStatistics
        {
            get
            {
                // Greyed while statistics are already open, so only one window can exist at a
                // time.
                return (!ShowingStats && !TombStoned && !BlockMenus)
                    ? MenuItemState.Show
                    : MenuItemState.Grey;
            }
        }

        void IMenuCallback.Statistics()
        {
            _statsWindow = new GeneralStatistics(Target, this, _groupType, _groupId);
            _statsWindow.TopMost = Owner.KeepOnTop;
            _statsWindow.WindowClosing += new GeneralStatistics.WindowClosingHandler(stats_OnClosing);

            // The menu is refreshed after _statsWindow is set, so the Statistics entry greys at
            // once.
            Owner.RefreshMmcMenu();
            _statsWindow.Show(Owner);
        }

        private void stats_OnClosing(object sender)
        {
            _statsWindow = null;
            Owner.RefreshMmcMenu();
        }
        // ----------------------------------------------------------------------------------------

        MenuItemState IMenuCallback.SupportShowGraphs
        {
            get
            {
                return MenuItemState.Show;
            }
        }


        bool IMenuCallback.CheckShowGraphs
        {
            get
            {
                // Shown checked while the node is not fully expanded.
                return !FullyExpanded;
            }
        }

        void IMenuCallback.ShowGraphsToggle()
        {
            ToggleGraphs();
        }


        /// <summary>
        /// True while the target is limited or busy, any of the wizard, team or port windows is
        /// open, a delete or port change is in progress, or the node is tombstoned.
        /// </summary>
        private bool BlockMenus
        {
            get
            {
                return Target.IsLimitedOrBusy ||
                    ShowingWizard ||
                    ShowingTeamMgmt ||
                    ShowingPortMgr ||
                    _deleting ||
                    TombStoned ||
                    _modifying;
            }
        }

        /// <summary>
        /// Adds up the windows closed by this node and its children; for example an open wizard,
        /// two child windows and open statistics give 1 + 2 + 1 = 4.
        /// </summary>
        internal override int CloseAllWindowsNow()
        {
            int closed = CloseWizard();
            closed += CloseAllChildWindowsNow();
            closed += CloseStats();
            closed += CloseTeamMgmt();
            closed += ClosePortMgr();

            return closed;
        }
        #endregion
    }
}
