/*
 * Shows one port as a node in an expandable tree view, keeping its summary columns, its
 * XmlRenderer detail text and a strip of bar graphs current from port data that Refresh pulls from
 * the target. Refresh looks the port up by group and port id and follows it when it moves to
 * another group. It also tracks timeout and initialising states, caches the counters that painting
 * reads, and for VLAN groups queues new adapter child nodes that Paint later adds on the UI
 * thread. Menu callbacks open per-port windows that must first take device locks, and toggle
 * graphs whose visibility Shutdown saves and InitialiseGraphs reads back. VLAN-group deletion and
 * port removal run on background workers and finish only when the target next raises its refreshed
 * event.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Velnedor.Win32;
using Velnedor.WMI.EFX;
using Velnedor.Controls;
using Velnedor.Efx;
using Velnedor.Sam.Properties;
using Velnedor.Sam.Wizards;

namespace Velnedor.Sam
{
    /// <summary>
    /// Implements both the detail-provider and menu-callback interfaces, so the owning view sends
    /// painting, mouse moves and context-menu queries for this node back into the members below.
    /// </summary>
    internal class PortNode : NodeBase, IExpanderViewDetailProvider, IMenuCallback
    {
        /// <summary>
        /// Sentinel written into _adapterId at the start of every AssociatedAdapter call, so an id
        /// from an earlier successful lookup never survives a later failed one.
        /// </summary>
        private const UInt64 _noAdapter = 0;

        /// <summary>
        /// _groupType, _groupId and _portId together locate the port on the target. Refresh
        /// rewrites the first two when the port turns up in a different group, but the key built in
        /// CommonInit keeps the values from construction.
        /// </summary>
        EFX_PortGroup.GroupTypeEnum _groupType;
        UInt64 _groupId;
        UInt64 _portId;
        /// <summary>
        /// Written only by AssociatedAdapter, as a side effect of each lookup; holds _noAdapter
        /// whenever that lookup fails before an id is read.
        /// </summary>
        UInt64 _adapterId;

        /// <summary>
        /// The detail block added to this node in CommonInit; its DetailProvider points back here,
        /// so its painting and mouse events arrive through the interface members below.
        /// </summary>
        ExpanderViewNodeDetail _detail;
        /// <summary>
        /// Draw records _visible and _displayRect on every paint, even when it then draws nothing.
        /// The mouse handler, DisplayRectangle and SupportGraphs read them.
        /// </summary>
        bool _visible = false;
        Rectangle _displayRect;
        /// <summary>
        /// One renderer per graph. InitialiseGraphs creates and styles all seven, and every
        /// Refresh* method and Draw assumes it has already run.
        /// </summary>
        BarGraphRenderer _load;
        BarGraphRenderer _txUmb;
        BarGraphRenderer _rxUmb;
        BarGraphRenderer _txSize;
        BarGraphRenderer _rxSize;
        BarGraphRenderer _temperature;
        BarGraphRenderer _pairs;
        /// <summary>
        /// Graph visibility flags. These initial values are the defaults used when the saved
        /// configuration has no entry for this node, and Shutdown writes the current values back
        /// under the node key.
        /// </summary>
        Boolean _showLoad = true;
        Boolean _showTxUmb = true;
        Boolean _showRxUmb = true;
        Boolean _showTxSize = false;
        Boolean _showRxSize = false;
        Boolean _showPairs = false;
        Boolean _showTemperature = false;
        /// <summary>
        /// Copies of the port's load and throughput counters made by RefreshCache. Paint and Draw
        /// work from these last known figures without needing a port object.
        /// </summary>
        Single _txBytesPC = 0.0F;
        Single _txBytesPCPeak = 0.0F;
        Single _rxBytesPC = 0.0F;
        Single _rxBytesPCPeak = 0.0F;
        UInt64 _txBytes = 0;
        UInt64 _txBytesPeak = 0;
        UInt64 _rxBytes = 0;
        UInt64 _rxBytesPeak = 0;
        /// <summary>
        /// Backing fields for the link overrides below. When the port can no longer be found,
        /// Refresh sets the link down and the current speed to zero but leaves the maximum speed as
        /// it was.
        /// </summary>
        UInt64 _linkSpeed = 0;
        UInt64 _maxLinkSpeed = 0;
        Boolean _linkUp;
        /// <summary>
        /// Capability flags reset on each full refresh. They decide whether Draw shows the
        /// temperature graph and whether the temperature and SNR menu items appear at all.
        /// </summary>
        bool _hasTemperature = false;
        bool _hasSNR = false;

        /// <summary>
        /// Whether the previous mouse event fell inside the visible detail rectangle; comparing it
        /// with the new position detects the moment the pointer leaves.
        /// </summary>
        bool _inRect = false;

        /// <summary>
        /// Tool windows opened from the menu. Each is non-null only while its window is open and is
        /// cleared by its closing handler or its Close method; several of them grey menus through
        /// BlockMenus.
        /// </summary>
        AdapterFeatures _features;
        /// <summary>
        /// Passed to AdapterFeatures when it is created; exposed through DontShowRebootWarning.
        /// </summary>
        bool _dontShowRebootWarning = false;
        BootRomOptions _bootRom;
        LedFlash _ledFlash;
        PortDiagnostics _diagsWin;
        CableDiagnostics _cableDiagsWin;
        CreateTeamWizard _wizard;
        /// <summary>
        /// Progress window for VLAN-group deletion. DeleteVlanGroup creates it, ShowLongJob shows
        /// it if the work is slow, and removeWorker_RunWorkerCompleted closes and disposes it.
        /// </summary>
        LongJob _longJob;
        /// <summary>
        /// Set while a delete or remove operation is pending. A cancelled prompt, a failed delete,
        /// or Target_RefreshedEvent after the worker finishes clears it; until then it greys
        /// several menus.
        /// </summary>
        bool _removing = false;
        GeneralStatistics _statsWin;

        /// <summary>
        /// Adapters found by EnumerateVlansData that have no child node yet. Refresh fills it and
        /// EnumerateVlansUI drains it on the UI thread, and both sides lock the list, so the two
        /// can run on different threads.
        /// </summary>
        List<Efx.NetworkAdapter> _newChildren = new List<NetworkAdapter>();

        /// <summary>
        /// Checks that target and port are present, copies the port's group identity and display
        /// name, then hands over to CommonInit, which builds the key and performs a first Refresh
        /// with this same port.
        /// </summary>
        internal PortNode (ExpanderView owner,
                           EfxTarget target,
                           SerialRead config,
                           Efx.Port port,
                           NodeBase parent
                         ) : base (owner, target, config, String.Empty)
        {
            if (target == null)
                throw new ArgumentNullException ("target");
            if (port == null)
                throw new ArgumentNullException ("port");

            // Parent must be set before CommonInit, because the first Refresh reaches
            // RefreshDetails, which casts Parent to GroupNode for team ports.
            this.Parent = parent;

            _groupType = port.ParentGroup.GroupType;
            _groupId = port.ParentGroup.Id;
            _portId = port.Id;
            this.Name = port.GetDisplayName ();

            CommonInit (port);
        } /* PortNode */

        /// <summary>
        /// Shared setup: builds the configuration key, creates the summary cells and detail block,
        /// loads graph settings, fills everything from the port and finally picks up any VLAN
        /// children.
        /// </summary>
        private void CommonInit (Efx.Port port)
        {
            // The key combines host, group type, group id and port id. For host SRV1, group type
            // _Direct, group 3 and port 5 it is SRV1_PORT__Direct.3.5, and Shutdown and
            // InitialiseGraphs both use it as the configuration section name.
            _key = String.Format ("{3}_PORT_{0}.{1}.{2}", this._groupType, this._groupId,
                                  this._portId, this.Target.HostName
                                  );
            // The loop runs for i = 1, 2 and 3, so it appends three cells; RefreshSummary later
            // writes Items[1] to Items[3].
            for (int i = 1; i < 4; i++)
            {
                Items.Add (new ExpanderViewNodeItem (this));
            }

            // A starting icon only; Paint recomputes IconIndex on every paint from link, team and
            // state information.
            this.IconIndex = GetIconIndex (IconType.Regular, _groupType == EFX_PortGroup.GroupTypeEnum._Direct);

            // The count passed is 4, or 5 when the port does not support quiescence. Not
            // supporting quiescence is also the condition under which RefreshDetails can add its
            // boot-device note row.
            _detail = new ExpanderViewNodeDetail (this, 4 + (port.QuiescenceSupported
                                                             ? 0
                                                             : 1
                                                            )
                                                  );
            // Making this node the provider routes the detail's PaintHandler, MenuHandler and
            // MouseHandler calls to the explicit interface members below.
            _detail.DetailProvider = this;
            this.AddDetails (_detail);
            // Order matters. The graphs must exist, and their saved visibility must be read under
            // the key built above, before Refresh writes values into them. EnumerateVlans then
            // adds child nodes for VLAN adapters that are already present.
            InitialiseGraphs (port);
            Refresh (port);
            EnumerateVlans ();
        } /* CommonInit */

        /// <summary>
        /// Saves the seven graph visibility flags under this node's key and then shuts down each
        /// child. The value names must match those InitialiseGraphs reads, or the saved choices
        /// will not be picked up again.
        /// </summary>
        internal override void Shutdown ()
        {
            Owner.ConfigWriter.StartAdapter (Key);
            Owner.ConfigWriter.PutValue    ("LoadGraph",        this._showLoad);
            Owner.ConfigWriter.PutValue    ("RxUmbGraph",       this._showRxUmb);
            Owner.ConfigWriter.PutValue    ("TxUmbGraph",       this._showTxUmb);
            Owner.ConfigWriter.PutValue    ("RxSizeGraph",      this._showRxSize);
            Owner.ConfigWriter.PutValue    ("TxSizeGraph",      this._showTxSize);
            Owner.ConfigWriter.PutValue    ("SnrGraph",         this._showPairs);
            Owner.ConfigWriter.PutValue    ("TemperatureGraph", this._showTemperature);
            Owner.ConfigWriter.EndAdapter  ();
            // Children write their own settings after this node's EndAdapter, so their sections do
            // not nest inside this one.
            foreach (NodeBase n in Children)
            {
                n.Shutdown ();
            }
        } /* Shutdown */

        /// <summary>
        /// Returns the group's network adapter only when the group still exists, lists exactly one
        /// adapter id, that adapter can be fetched, and it has VLAN tagging disabled. In every
        /// other case it returns null. _adapterId is left holding the single id even when the
        /// adapter then turns out to be tagged or missing.
        /// </summary>
        Efx.NetworkAdapter AssociatedAdapter ()
        {
            _adapterId = _noAdapter;
            Efx.Group group = Target.FindGroupById (_groupType, _groupId);
            if (group == null)
                return null;

            if (group.NetworkAdapterIdsCount != 1)
                return null;        // 0 is spurious; 2+ is a team

            _adapterId = group.NetworkAdapterIds [0];
            Efx.NetworkAdapter na = group.GetAdapterById (this._adapterId);
            if ((na == null) || (na.VLANTag != Const.TaggingDisabled))
                return null;        // Team of more than 1 adapter, or port is part of a VLAN
            return na;
        } /* AssociatedAdapter */

        /// <summary>
        /// Both steps in order: gather adapters that lack a node, then create nodes for them, which
        /// EnumerateVlansUI does only on the UI thread.
        /// </summary>
        void EnumerateVlans ()
        {
            EnumerateVlansData ();
            EnumerateVlansUI ();
        } /* EnumerateVlans */

        /// <summary>
        /// Turns pending adapters into NetworkAdapterNode children, inserted in name order through
        /// Sorter. It must run on the UI thread; Paint calls it directly, and refresh paths reach
        /// it through EnumerateVlans.
        /// </summary>
        void EnumerateVlansUI ()
        {
            // With nothing pending it returns at once, so the common case costs no marshalling.
            if (_newChildren.Count == 0)
                return;

            // Off the UI thread it marshals a call to EnumerateVlans, which gathers the data again
            // on the UI thread before adding nodes. Any exception thrown by Invoke is discarded,
            // and the pending list is then left for the next paint.
            if (InvokeRequired)
            {
                try {
                    Invoke (new MethodInvoker (EnumerateVlans));
                }
                catch (Exception)
                {
                }
                return;
            }

            // Nodes are created and added under the same lock EnumerateVlansData takes, and the
            // list is cleared afterwards, so each pending adapter produces a node at most once.
            lock (_newChildren)
            {
                foreach (NetworkAdapter na in _newChildren)
                {
                    NetworkAdapterNode node = new NetworkAdapterNode (Owner, Target,
                                                                      this.Configuration, na, this
                                                                     );
                    AddChild (node, Sorter);
                }
                _newChildren.Clear ();
            }
        } /* EnumerateVlansUI */

        /// <summary>
        /// Insertion comparer for AddChild. It returns the index of the first existing child whose
        /// name sorts at or after the new node's name, or -1 when none does. For example, with
        /// children A and C, adding B returns 1; adding D returns -1.
        /// </summary>
        int Sorter (ExpanderViewNode[] list, ExpanderViewNode add)
        {
            NodeBase any = add as NodeBase;
            Int32 i = -1;
            for (Int32 l = 0; l < list.Length && i == -1; l++)
            {
                NodeBase n2 = list [l] as NodeBase;
                if (n2.Name.CompareTo (any.Name) >= 0)
                     i = l;
            }
            return i;
        } /* Sorter */

        /// <summary>
        /// For VLAN groups only, records which of the group's adapters still need a child node and
        /// removes child nodes that CheckGroupMembership reports as no longer in the group. It
        /// touches nodes only through RemoveChild and leaves creating nodes to EnumerateVlansUI.
        /// </summary>
        void EnumerateVlansData ()
        {
            // Direct and team ports never have VLAN children, so they return before any lookup.
            if (_groupType != EFX_PortGroup.GroupTypeEnum._VlanGroup)
                return;

            ExpanderViewNode[] children = this.Children;

            Efx.Group group = Target.FindGroupById (_groupType, _groupId);
            // If the group is missing or not valid, both the children and the pending list stay as
            // they are until a later refresh.
            if ((group == null) || !group.IsValid)
                return;

            List <Efx.NetworkAdapter> adapter = group.Adapters;

            lock (_newChildren)
            {
                // The list is rebuilt from scratch on each pass, so it holds only adapters that
                // still have no node. An adapter already shown is skipped by IsChild, so no
                // duplicate node is queued.
                _newChildren.Clear ();
                foreach (Efx.NetworkAdapter na in adapter)
                {
                    if (!IsChild (na))
                    {
                        _newChildren.Add (na);
                    }
                }
            }

            children = this.Children;

            // Nodes to drop are collected first and removed afterwards, so RemoveChild never
            // alters the collection that is being enumerated.
            List<NetworkAdapterNode> remove = new List <NetworkAdapterNode> ();
            foreach (ExpanderViewNode ev in children)
            {
                NetworkAdapterNode node = ev as NetworkAdapterNode;
                if (!node.CheckGroupMembership (group))
                    remove.Add (node);
            }
            foreach (NetworkAdapterNode node in remove)
            {
                RemoveChild (node);
            }
        } /* EnumerateVlansData */

        /// <summary>
        /// Matches by adapter id against each child's Id. Every child is treated as a
        /// NetworkAdapterNode; an empty child list gives false.
        /// </summary>
        bool IsChild (Efx.NetworkAdapter na)
        {
            foreach (ExpanderViewNode ev in Children)
            {
                NetworkAdapterNode child = ev as NetworkAdapterNode;
                if (child.Id == na.Id)
                    return true;
            }
            return false;
        } /* IsChild */

        /// <summary>
        /// The three link overrides return values cached by RefreshCache, so they stay answerable
        /// between refreshes and after the port disappears.
        /// </summary>
        internal override UInt64 CurrentLinkSpeed
        {
            get { return this._linkSpeed; }
        }

        internal override UInt64 MaximumLinkSpeed
        {
            get { return this._maxLinkSpeed; }
        }

        internal override Boolean LinkState
        {
            get { return this._linkUp; }
        }

        /// <summary>
        /// Flags the port object for reload, if it can still be found by id, before the base reload
        /// runs; a missing port does not stop the base reload.
        /// </summary>
        public override void Reload ()
        {
            Efx.Port port = Target.FindPortById (_portId);

            if (port != null)
                port.Reload = true;
            base.Reload ();
        }

        /// <summary>
        /// Passing null makes Refresh look the port up itself by group and port id.
        /// </summary>
        public override void Refresh ()
        {
            Refresh (null);
        }

        internal ulong Id
        {
            get { return _portId; }
        }

        internal EFX_PortGroup.GroupTypeEnum GroupType
        {
            get { return _groupType; }
        }

        /// <summary>
        /// Marks this node tombstoned when its port id does not appear in the group's port list,
        /// including when that list is empty. It only ever sets the flag; clearing it is left to
        /// Refresh after a group migration.
        /// </summary>
        internal void CheckGroupMembership (Efx.Group group)
        {
            foreach (ulong portId in group.PortIds)
            {
                if (portId == Id)
                    return;
            }

            // Thumbs down or missing.
            TombStoned = true;
            return;
        }

        /// <summary>
        /// A fresh lookup on every get, so it reflects the group's current state and can return
        /// null once the group is gone.
        /// </summary>
        internal override Efx.Group Group
        {
            get
            {
                return Target.FindGroupById (_groupType, _groupId);
            }
        }

        /// <summary>
        /// Fills the summary cells: the name, then the interface name in Items[1], then transmitted
        /// and received byte totals in Items[2] and Items[3].
        /// </summary>
        void RefreshSummary (Efx.Port port)
        {
            this.Name = port.GetDisplayName ();
            if (_groupType == EFX_PortGroup.GroupTypeEnum._Direct)
            {
                Items [1].Text = port.InterfaceName;
            }
            else
            {
                // Not really good design for port.InterfaceName to be internally dependent on
                // adapter name; on the other hand, it is possible for VLANs to be removed into
                // non-VLANdom.

                Efx.Group group = Target.FindGroupById (_groupType, _groupId);
                // hasAllVlans stays true only when the group exists and none of its adapters
                // carries a VLAN tag. A group with no adapters at all also leaves it true, while a
                // missing group makes it false and blanks the cell.
                Boolean hasAllVlans = true;

                if (group != null)
                {
                    foreach (Efx.NetworkAdapter adapter in group.Adapters)
                    {
                        if (adapter.VLANTag != Const.TaggingDisabled)
                        {
                            hasAllVlans = false;
                            break;
                        }
                    }
                }
                else
                {
                    hasAllVlans = false;
                }

                if (hasAllVlans)
                {
                    Items [1].Text = port.InterfaceName;
                }
                else
                    Items [1].Text = String.Empty;
            }
            // Byte totals go through CommaNumber together with the owner's CommaNumbers setting,
            // so digit grouping follows the view's option.
            Items [2].Text = CommaNumber (port.BytesTransmitted,
                                          Owner.CommaNumbers
                                         );
            Items [3].Text = CommaNumber (port.BytesReceived,
                                          Owner.CommaNumbers
                                         );
        } /* RefreshSummary */

        /// <summary>
        /// Rebuilds the first detail's text as XmlRenderer rows: an optional boot-device note, then
        /// one row for address or team state, then the MAC address. A null port or an unsafe node
        /// instead gets a fixed two-row warning.
        /// </summary>
        void RefreshDetails (Efx.Port port)
        {
            // The order is significant: the index is 1 when the port is active plus 2 when it is
            // the key port, so positions 0 to 3 are standby, active, standby key and active key.
            String [] TeamStates = {
                                       Resources.strStandbyAdapter,
                                       Resources.strActiveAdapter,
                                       Resources.strStandbyAndKeyAdapter,
                                       Resources.strActiveAndKeyAdapter
                                   };
            ExpanderViewNodeDetail detail = this.Details [0];
            System.Text.StringBuilder sb = new System.Text.StringBuilder (XmlRenderer.Start);

            // In this case the whole detail text is replaced by the warning, whose wording depends
            // on whether the port is direct; the builder started above is never used.
            if ((port == null) || IsUnsafe)
            {
                detail.Text = (_groupType == EFX_PortGroup.GroupTypeEnum._Direct
                               ? XmlRenderer.Start
                               + Row (Resources.strPleaseCheckTheDeviceInDeviceManager, Color.Red, true)
                               + Row (Resources.strTheInformationBelowIsFromTheLastAvailableData, Color.Black, false)
                               + XmlRenderer.End
                               : XmlRenderer.Start
                               + Row (Resources.strPleaseCheckTheDeviceInDeviceManagerSystemDevices, Color.Red, true)
                               + Row (Resources.strTheInformationBelowIsFromTheLastAvailableData, Color.Black, false)
                               + XmlRenderer.End
                              );
                return;
            }
            // The note row appears only in the normal state, so it does not sit alongside the
            // initialising warning below.
            if (port.QuiescenceSupported == false && IsNormalState)
            {
                sb.Append (Row (Resources.strNote,
                                Color.Black,
                                Resources.strThisAdapterIsAnISCSIBootDevice,
                                true
                               )
                          );
            }

            String statesRow;
            // The cases are tried in order, so an initialising port shows the red warning whatever
            // its group type. The remaining cases are direct ports with an IP address, VLAN ports
            // that refer to their VLANs, team ports with a state, and anything else as unknown.
            if (IsInitialisingState)
            {
                statesRow = (_groupType == EFX_PortGroup.GroupTypeEnum._Direct
                             ? Row (Resources.strPleaseCheckTheDeviceInDeviceManager, Color.Red, true)
                             : Row (Resources.strPleaseCheckTheDeviceInDeviceManagerSystemDevices, Color.Red, true)
                            );
            }
            else if (Utilities.IsDirectType (_groupType))
            {
                statesRow = Row (Resources.strIPAddress, Color.Black, IPAddressStr (port), true);
            }
            else if (Utilities.IsVlanType (_groupType))
            {
                statesRow = Row (Resources.strIPAddress, Color.Black, Resources.strReferToVLANs, true);
            }
            else if (Utilities.IsTeamType (_groupType))
            {
                if (Parent == null)
                {
                    statesRow = Row (Resources.strState, Color.Black, Resources.strUnknown, true);
                }
                else
                {
                    // For example, a port that is both active in its team and the key port gives 1
                    // + 2 = 3, the active-and-key text; a standby non-key port gives 0.
                    Boolean isKey = port.ParentGroup.KeyPortId == port.Id;
                    Int32 iState = ((((GroupNode)Parent).IsActivePort (_portId)) ? 1 : 0)
                                 + (isKey ? 2 : 0)
                                 ;
                    statesRow = Row (Resources.strState, Color.Black, TeamStates [iState], true);
                }
            }
            else
            {
                statesRow = Row (Resources.strState, Color.Black, Resources.strUnknown, true);
            }

            String macRow;
            // The address is formatted only when exactly six bytes are present; each byte becomes
            // two uppercase hex digits, so 10 becomes 0A. A null or other-length value shows not
            // available.
            if ((port.CurrentMacAddress != null) && (port.CurrentMacAddress.Length == 6))
            {
                macRow = Row (Resources.strMACAddress,
                              Color.Black,
                              String.Format (Resources.strMacAddressFmt,
                                             port.CurrentMacAddress [0].ToString ("X2"),
                                             port.CurrentMacAddress [1].ToString ("X2"),
                                             port.CurrentMacAddress [2].ToString ("X2"),
                                             port.CurrentMacAddress [3].ToString ("X2"),
                                             port.CurrentMacAddress [4].ToString ("X2"),
                                             port.CurrentMacAddress [5].ToString ("X2")
                                            ),
                              false
                             );
            }
            else
            {
                macRow = Row (Resources.strMACAddress,
                              Color.Black,
                              Resources.strNotAvailable,
                              false
                             );
            }
            // The state row goes before the MAC row, after any note already in the builder, and
            // the closing tag comes last.
            sb.Append (statesRow);
            sb.Append (macRow);
            sb.Append (XmlRenderer.End);
            detail.Text = sb.ToString ();
        } /* RefreshDetails */

        /// <summary>
        /// Pushes the cached transmit and receive load percentages into the load graph and rebuilds
        /// its caption, top label and tooltip from the graph's current Scalar.
        /// </summary>
        void RefreshLoad ()
        {
            _load.SetValues (new Double [] {_txBytesPC, _rxBytesPC}
                            );
            // The caption gains the scalar text only when the graph has auto-scaled away from 1.0.
            _load.Caption         = String.Format (Resources.strLoadFmt,
                                                   ((_load.Scalar != 1.0)
                                                    ? _load.ScalarString
                                                    : String.Empty)
                                                  );
            // The top label shows the full-scale percentage after scaling; with a Scalar of 4, for
            // example, it reads 25.
            _load.MaximumLabel    = String.Format ("{0}", 100.0 / _load.Scalar);
            _load.TooltipText     = LoadStrs (_load.Scalar,
                                              _txBytes,      _txBytesPC, _txBytesPeak, _txBytesPCPeak,
                                              _rxBytes,      _rxBytesPC, _rxBytesPeak, _rxBytesPCPeak
                                             );
        } /* RefreshLoad */

        /// <summary>
        /// Formats one bar tooltip from a format string with three arguments: the share of max as a
        /// percentage with three decimals, the raw count, and the preformatted total. For val 25
        /// and max 200 the first argument is 12.500.
        /// </summary>
        String FormatTootipString (String fmt, UInt64 val, Double max, String strMax)
        {
            return String.Format (fmt,
                                  (val * 100.0 / (Single) max).ToString ("F3"),
                                  FormatNumber (val),
                                  strMax
                                 );
        } /* FormatTootipString */

        /// <summary>
        /// Updates the receive and transmit unicast, multicast and broadcast graphs. Each bar's
        /// maximum is the direction's total packet count, so a bar and its tooltip show that packet
        /// type's share of all packets in that direction.
        /// </summary>
        void RefreshUmb (Port port)
        {
            Double max = 0.0;

            try
            {
                max =   (Double) port.MacRxUnicastPkts
                      + (Double) port.MacRxMulticastPkts
                      + (Double) port.MacRxBroadcastPkts;
            }
            catch (OverflowException)
            {
                max = Double.MaxValue;
            }
            // The total text is taken before clamping, so tooltips report a real total of 0. The
            // clamp to at least 1.0 then keeps the percentage division away from zero, giving
            // 0.000 for every bar when no packets have been seen.
            String strMax = FormatNumber (max);
            max = Math.Max (1.0, max);
            // All three bars share one maximum. With 60, 30 and 10 unicast, multicast and
            // broadcast packets the total is 100, and the tooltips read 60.000, 30.000 and 10.000.
            _rxUmb.Maximum     = new Double [] {max, max, max};
            _rxUmb.Value       = new Double [] {port.MacRxUnicastPkts,
                                                port.MacRxMulticastPkts,
                                                port.MacRxBroadcastPkts
                                               };
            _rxUmb.TooltipText = new String [] {FormatTootipString (Resources.strUnicastPacketsReceivedFmt,
                                                                    port.MacRxUnicastPkts,
                                                                    max,
                                                                    strMax
                                                                   ),
                                                FormatTootipString (Resources.strMulticastPacketsReceivedFmt,
                                                                    port.MacRxMulticastPkts,
                                                                    max,
                                                                    strMax
                                                                   ),
                                                FormatTootipString (Resources.strBroadcastPacketsReceivedFmt,
                                                                    port.MacRxBroadcastPkts,
                                                                    max,
                                                                    strMax
                                                                   )
                                               };
            // The transmit side repeats the same steps with the transmit counters, reusing max and
            // strMax.
            try
            {
                max =   (Double) port.MacTxUnicastPkts
                      + (Double) port.MacTxMulticastPkts
                      + (Double) port.MacTxBroadcastPkts;
            }
            catch (OverflowException)
            {
                max = Double.MaxValue;
            }
            strMax = FormatNumber (max);
            max = Math.Max (1.0, max);
            _txUmb.Maximum     = new Double [] {max, max, max};
            _txUmb.Value       = new Double [] {port.MacTxUnicastPkts,
                                                port.MacTxMulticastPkts,
                                                port.MacTxBroadcastPkts
                                               };
            _txUmb.TooltipText = new String [] {FormatTootipString (Resources.strUnicastPacketsTransmittedFmt,
                                                                    port.MacTxUnicastPkts,
                                                                    max,
                                                                    strMax
                                                                   ),
                                                FormatTootipString (Resources.strMulticastPacketsTransmittedFmt,
                                                                    port.MacTxMulticastPkts,
                                                                    max,
                                                                    strMax
                                                                   ),
                                                FormatTootipString (Resources.strBroadcastPacketsTransmittedFmt,
                                                                    port.MacTxBroadcastPkts,
                                                                    max,
                                                                    strMax
                                                                   )
                                               };
        } /* RefreshUmb */

        /// <summary>
        /// Same scheme as RefreshUmb for the seven packet-size buckets: each direction's total is
        /// the shared maximum, so bars show the share of packets in each size range. The bucket
        /// order must match the seven horizontal labels set in InitialiseGraphs.
        /// </summary>
        void RefreshSize (Port port)
        {
            Double max = 0.0;

            try
            {
                max =   (Double) port.MacRx0To64Pkts
                      + (Double) port.MacRx65To127Pkts
                      + (Double) port.MacRx128To255Pkts
                      + (Double) port.MacRx256To511Pkts
                      + (Double) port.MacRx512To1023Pkts
                      + (Double) port.MacRx1024To15xxPkts
                      + (Double) port.MacRxGe15xxPkts;
            }
            catch (OverflowException)
            {
                max = Double.MaxValue;
            }

            String strMax = FormatNumber (max);
            max = Math.Max (1.0, max);
            _rxSize.Maximum     = new Double [] {max, max, max, max, max, max, max};
            _rxSize.Value       = new Double [] {port.MacRx0To64Pkts,
                                                 port.MacRx65To127Pkts,
                                                 port.MacRx128To255Pkts,
                                                 port.MacRx256To511Pkts,
                                                 port.MacRx512To1023Pkts,
                                                 port.MacRx1024To15xxPkts,
                                                 port.MacRxGe15xxPkts
                                                };
            _rxSize.TooltipText = new String [] {FormatTootipString (Resources.strPacketsContainingUpTo64BytesReceivedFmt,
                                                                     port.MacRx0To64Pkts,
                                                                     max,
                                                                     strMax
                                                                    ),
                                                 FormatTootipString (Resources.strPacketsContainingFrom65To127BytesReceivedFmt,
                                                                     port.MacRx65To127Pkts,
                                                                     max,
                                                                     strMax
                                                                    ),
                                                 FormatTootipString (Resources.strPacketsContainingFrom128To255BytesReceivedFmt,
                                                                     port.MacRx128To255Pkts,
                                                                     max,
                                                                     strMax
                                                                    ),
                                                 FormatTootipString (Resources.strPacketsContainingFrom256To511BytesReceivedFmt,
                                                                     port.MacRx256To511Pkts,
                                                                     max,
                                                                     strMax
                                                                    ),
                                                 FormatTootipString (Resources.strPacketsContainingFrom512To1023BytesReceivedFmt,
                                                                     port.MacRx512To1023Pkts,
                                                                     max,
                                                                     strMax
                                                                    ),
                                                 FormatTootipString (Resources.strPacketsContainingFrom1024To15xxBytesReceivedFmt,
                                                                     port.MacRx1024To15xxPkts,
                                                                     max,
                                                                     strMax
                                                                    ),
                                                 FormatTootipString (Resources.strPacketsContainingMoreThan15xxBytesReceivedFmt,
                                                                     port.MacRxGe15xxPkts,
                                                                     max,
                                                                     strMax
                                                                    ),
                                                };
            // The transmit side again reuses max and strMax.
            try
            {
                max =   (Double) port.MacTx0to64Pkts
                      + (Double) port.MacTx65To127Pkts
                      + (Double) port.MacTx128To255Pkts
                      + (Double) port.MacTx256To511Pkts
                      + (Double) port.MacTx512To1023Pkts
                      + (Double) port.MacTx1024To15xxPkts
                      + (Double) port.MacTxGe15xxPkts;
            }
            catch (OverflowException)
            {
                max = Double.MaxValue;
            }
            strMax = FormatNumber (max);
            max = Math.Max (1.0, max);
            _txSize.Maximum     = new Double [] {max, max, max, max, max, max, max};
            _txSize.Value       = new Double [] {port.MacTx0to64Pkts,
                                                 port.MacTx65To127Pkts,
                                                 port.MacTx128To255Pkts,
                                                 port.MacTx256To511Pkts,
                                                 port.MacTx512To1023Pkts,
                                                 port.MacTx1024To15xxPkts,
                                                 port.MacTxGe15xxPkts
                                                };
            _txSize.TooltipText = new String [] {FormatTootipString (Resources.strPacketsContainingUpTo64BytesTransmittedFmt,
                                                                     port.MacTx0to64Pkts,
                                                                     max,
                                                                     strMax
                                                                    ),
                                                 FormatTootipString (Resources.strPacketsContainingFrom65To127BytesTransmittedFmt,
                                                                     port.MacTx65To127Pkts,
                                                                     max,
                                                                     strMax
                                                                    ),
                                                 FormatTootipString (Resources.strPacketsContainingFrom128To255BytesTransmittedFmt,
                                                                     port.MacTx128To255Pkts,
                                                                     max,
                                                                     strMax
                                                                    ),
                                                 FormatTootipString (Resources.strPacketsContainingFrom256To511BytesTransmittedFmt,
                                                                     port.MacTx256To511Pkts,
                                                                     max,
                                                                     strMax
                                                                    ),
                                                 FormatTootipString (Resources.strPacketsContainingFrom512To1023BytesTransmittedFmt,
                                                                     port.MacTx512To1023Pkts,
                                                                     max,
                                                                     strMax
                                                                    ),
                                                 FormatTootipString (Resources.strPacketsContainingFrom1024To15xxBytesTransmittedFmt,
                                                                     port.MacTx1024To15xxPkts,
                                                                     max,
                                                                     strMax
                                                                    ),
                                                 FormatTootipString (Resources.strPacketsContainingMoreThan15xxBytesTransmittedFmt,
                                                                     port.MacTxGe15xxPkts,
                                                                     max,
                                                                     strMax
                                                                    ),
                                                };
        } /* RefreshSize */

        /// <summary>
        /// True while the pair tooltips hold per-pair values, so the no-data texts in RefreshSnr
        /// are written only once each time the port switches from valid to invalid readings.
        /// </summary>
        Boolean _snrTooltips = true;

        /// <summary>
        /// Updates the four pair bars from the PHY's signal-to-noise readings when they are valid,
        /// and records in _hasSNR whether they are, which also decides whether the SNR menu item is
        /// shown.
        /// </summary>
        void RefreshSnr (Port port)
        {
            _hasSNR = port.Phy.AreSnrValid;
            if (_hasSNR)
            {
                _pairs.TooltipText = new String [] {String.Format (Resources.strPairAtDbFmt,
                                                                   1, port.Phy.Snr [0]
                                                                  ),
                                                    String.Format (Resources.strPairAtDbFmt,
                                                                   2, port.Phy.Snr [1]
                                                                  ),
                                                    String.Format (Resources.strPairAtDbFmt,
                                                                   3, port.Phy.Snr [2]
                                                                  ),
                                                    String.Format (Resources.strPairAtDbFmt,
                                                                   4, port.Phy.Snr [3]
                                                                  )
                                                   };
                _snrTooltips = true;

                _pairs.Value = new Double [] {port.Phy.Snr [0],
                                              port.Phy.Snr [1],
                                              port.Phy.Snr [2],
                                              port.Phy.Snr [3]
                                             };
                // The colours are dark green and green normally, red shades when the link is down,
                // and orange and yellow when the link is up but any pair reads below zero.
                Color color1 = Color.DarkGreen;
                Color color2 = Color.Green;
                if (!LinkState)
                {
                    color1 = Color.DarkRed;
                    color2 = Color.Red;
                }
                else
                {
                    // Clamping with 0 makes minimum at most zero, so it is negative only when some
                    // pair is. Readings of 5, 3, -1 and 4 give -1 and switch to the warning
                    // colours; 5, 3, 2 and 4 give 0 and keep green.
                    Single minimum = Math.Min (0.0F, Math.Min (port.Phy.Snr [0],
                                               Math.Min (port.Phy.Snr [1],
                                               Math.Min (port.Phy.Snr [2], port.Phy.Snr [3]))));
                    if (minimum < 0.0F)
                    {
                        color1 = Color.Orange;
                        color2 = Color.Yellow;
                    }
                }
                // The colour arrays are replaced only when the first bar's colour differs from the
                // new one, so steady refreshes allocate nothing. The green set in InitialiseGraphs
                // differs from dark green, so the first valid reading always applies the colours.
                if (_pairs.Color1 [0] != color1)
                {
                    _pairs.Color1 = new Color [] {color1, color1, color1, color1};
                    _pairs.Color2 = new Color [] {color2, color2, color2, color2};
                }
            }
            else
            {
                // Without valid readings every bar drops to its minimum, which is -13 as set in
                // InitialiseGraphs, so the graph shows empty rather than stale values.
                _pairs.Value = new Double [] {_pairs.Minimum [0],
                                              _pairs.Minimum [1],
                                              _pairs.Minimum [2],
                                              _pairs.Minimum [3]
                                             };
                if (_snrTooltips)
                {
                    _pairs.TooltipText = new String [] {Resources.strNoDataAvailable,
                                                        Resources.strNoDataAvailable,
                                                        Resources.strNoDataAvailable,
                                                        Resources.strNoDataAvailable
                                                       };
                    _snrTooltips = false;
                }
            }
        } /* RefreshSnr */

        /// <summary>
        /// Records whether the port has a hardware monitor and, only if it does, sets the single
        /// bar from the monitor reading. Otherwise the old value stays, but Draw skips the graph
        /// and the menu item is hidden.
        /// </summary>
        void RefreshTemperature (Port port)
        {
            _hasTemperature = port.HasMonitor;
            if (_hasTemperature)
            {
                _temperature.Value = new Double [] {port.MonitorRlts};
            }
        } /* RefreshTemperature */

        /// <summary>
        /// Sets StrangeState from the associated adapter and returns true while in the timed-out
        /// state, which tells Refresh to stop after the details. Entering the timeout needs an
        /// _Initializing or _Deleting adapter; leaving it needs _Running or _Dormant, so an adapter
        /// moving between other states does not make the display flicker.
        /// </summary>
        bool HandleStrangeStates (Efx.Port port)
        {
            Efx.NetworkAdapter on = AssociatedAdapter ();
            StrangeStates state = StrangeState;

            if (on != null)
            {
                if (IsTimeoutState == false)
                {
                    state = (on.State == EFX_NetworkAdapter.StateEnum._Initializing)
                            || (on.State == EFX_NetworkAdapter.StateEnum._Deleting)
                            ? StrangeStates.TimedOut
                            : StrangeStates.None;           // Don't flicker state
                }
                else
                {
                    if ((on.State == EFX_NetworkAdapter.StateEnum._Running)
                        || (on.State == EFX_NetworkAdapter.StateEnum._Dormant))
                    {
                        state = StrangeStates.None;
                    }
                    // else remain timed out
                }
            }
            else
            {
                Efx.Group group = Target.FindGroupById (_groupType, _groupId);
                state = group == null ? StrangeStates.Initialising : state;
            }
            if (state == StrangeStates.None && StrangeState != StrangeStates.None)  // Recovering from a strange state
            {
                port.ReloadIpAddresses ();
            }
            StrangeState = state;
            return IsTimeoutState;
        } /* HandleStrangeStates */

        /// <summary>
        /// Snapshots the port's load, throughput and link figures into fields. RefreshLoad, Draw,
        /// Paint and the link properties all read these fields instead of the port.
        /// </summary>
        void RefreshCache (Efx.Port port)
        {
            _txBytesPC      = port.BytesTransmittedPercentLoad;
            _txBytesPCPeak  = port.BytesTransmittedPercentLoadPeak;
            _rxBytesPC      = port.BytesReceivedPercentLoad;
            _rxBytesPCPeak  = port.BytesReceivedPercentLoadPeak;
            _txBytes        = port.BytesTransmittedPerSec;
            _txBytesPeak    = port.BytesTransmittedPerSecPeak;
            _rxBytes        = port.BytesReceivedPerSec;
            _rxBytesPeak    = port.BytesReceivedPerSecPeak;
            _linkSpeed      = port.LinkCurrentSpeed;
            _maxLinkSpeed   = port.LinkMaximumSpeed;
            _linkUp         = port.LinkUp;
        } /* RefreshCache */

        /// <summary>
        /// Main update path, called with a port or with null for a lookup. It handles a lost
        /// connection, a vanished or moved port and timeout states, then refreshes every display
        /// section and the VLAN children before the base refresh.
        /// </summary>
        public void Refresh (Efx.Port port)
        {
            // Without a WMI connection nothing can be read, so the node is only marked tombstoned
            // and left as it was.
            if (!Target.IsWmiConnected)
            {
                TombStoned = true;
                return;
            }
            if (port == null)
                port = Target.FindPortById (_groupType, _groupId, _portId);

            // A port that is missing or tombstoned in its recorded group may have moved, so the
            // node is first marked tombstoned and then the port is looked up again by id alone.
            if ((port == null) || port.IsTombStoned)
            {
                TombStoned = true;
                // The second lookup sorts the cases. If the port is not found anywhere, the link
                // is cleared, the warning details are shown and stale VLAN children are pruned. If
                // it is found in the same group, Refresh returns at once with the node still
                // tombstoned. If it is found elsewhere, the node adopts the new group.
                port = Target.FindPortById (_portId);
                if (port == null)           // Can't find port
                {
                    _linkUp    = false;
                    _linkSpeed = 0;
                    RefreshDetails (null);
                    EnumerateVlansData ();
                    base.Refresh ();
                    return;
                }
                else if ((_groupId == port.ParentGroup.Id) && (_groupType == port.ParentGroup.GroupType))
                {
                    return;     // False alarm
                }

                // Migrated to a different group
                _groupType  = port.ParentGroup.GroupType;
                _groupId    = port.ParentGroup.Id;

                // For team groups the owner may move this node under the new team's node. A false
                // result means the node was taken out, so nothing more is updated here.
                if (Utilities.IsTeamType (_groupType))
                {
                    if (Owner.MovePortToNewGroup (this) == false)
                    {
                        return;     // We've been pulled, teamless from a group
                    }
                }
                // The tombstone is cleared only on the migration path, once the node has been
                // re-homed.
                TombStoned = false;
            }

            // HandleStrangeStates runs first so that RefreshDetails already sees the new
            // StrangeState when it chooses between warning and normal rows.
            Boolean hideRest = HandleStrangeStates (port);
            RefreshDetails (port);
            if (hideRest)     // Port has disappeared.  Closedown items
            {
                return;
            }

            // RefreshCache must come before RefreshLoad, which reads only the cached fields; the
            // graph updates follow, with VLAN child pruning last before the base refresh.
            RefreshCache   (port);
            RefreshSummary (port);
            RefreshLoad    ();
            RefreshUmb     (port);
            RefreshSize    (port);
            RefreshSnr     (port);
            RefreshTemperature (port);
            EnumerateVlansData ();

            base.Refresh ();
        } /* Refresh */

        /// <summary>
        /// Creates the seven renderers, reads their saved visibility under this node's key, and
        /// sets fixed styling. All start hidden; Draw decides what appears according to the show
        /// flags.
        /// </summary>
        internal void InitialiseGraphs (Port port)
        {
            // Each graph's width is graphpad + slant per bar: 32 + 22 * 2 = 76 pixels for the
            // two-bar load graph, 98 for three bars, 186 for seven, 120 for four and 54 for one.
            Int32 slant    = 22;
            Int32 graphpad = 32;

            _load        = new BarGraphRenderer (Owner);
            _txUmb       = new BarGraphRenderer (Owner);
            _rxUmb       = new BarGraphRenderer (Owner);
            _txSize      = new BarGraphRenderer (Owner);
            _rxSize      = new BarGraphRenderer (Owner);
            _temperature = new BarGraphRenderer (Owner);
            _pairs       = new BarGraphRenderer (Owner);

            // Each saved flag is read with the field's current value as its default, so a node
            // with no saved settings starts with load and both U/M/B graphs shown and the rest
            // hidden.
            Owner.ConfigReader.MoveToAdapter (Key);
            _showLoad         = Owner.ConfigReader.GetValue ("LoadGraph",        _showLoad);
            _showRxUmb        = Owner.ConfigReader.GetValue ("RxUmbGraph",       _showRxUmb);
            _showTxUmb        = Owner.ConfigReader.GetValue ("TxUmbGraph",       _showTxUmb);
            _showRxSize       = Owner.ConfigReader.GetValue ("RxSizeGraph",      _showRxSize);
            _showTxSize       = Owner.ConfigReader.GetValue ("TxSizeGraph",      _showTxSize);
            _showPairs        = Owner.ConfigReader.GetValue ("SnrGraph",         _showPairs);
            _showTemperature  = Owner.ConfigReader.GetValue ("TemperatureGraph", _showTemperature);

            // The load graph has two bars, transmit then receive, matching the order RefreshLoad
            // passes values in. AutoScale is why RefreshLoad has to read Scalar back.
            _load.Caption              = "Load";
            _load.VerticalLegend       = "%";
            _load.Font                 = new Font("Tahoma", 7.0F, FontStyle.Regular);
            _load.BarCount             = 2;
            _load.HorizontalLabels     = new String [] {"Tx", "Rx"};
            _load.BorderStyle          = Border3DStyle.Flat;
            _load.Color1               = new Color [] {Color.SteelBlue, Color.DarkGoldenrod};
            _load.Color2               = new Color [] {Color.LightBlue, Color.Cornsilk};
            _load.HasBorder            = true;
            _load.InteriorBorder       = new Size (1, 0);
            _load.Location             = new Point (10, 100);
            _load.Name                 = "load";
            _load.ShowHighWatermark    = true;
            _load.Size                 = new Size (graphpad + slant * _load.BarCount, 100);
            _load.Visible              = false;
            _load.WatermarkStyle       = System.Drawing.Drawing2D.DashStyle.Dot;
            _load.AutoScale            = true;

            _txUmb.BarCount            = 3;
            _txUmb.Font                = new Font("Tahoma", 7.0F, FontStyle.Regular);
            _txUmb.Caption             = Resources.strTxPackets;
            _txUmb.VerticalLegend      = "%";
            _txUmb.HorizontalLabels    = new String [] {"U", "M", "B"};
            _txUmb.BorderStyle         = Border3DStyle.Flat;
            _txUmb.Color1              = new Color [] {Color.SteelBlue, Color.SteelBlue, Color.SteelBlue};
            _txUmb.Color2              = new Color [] {Color.LightBlue, Color.LightBlue, Color.LightBlue};
            _txUmb.HasBorder           = true;
            _txUmb.InteriorBorder      = new Size (1, 0);
            _txUmb.Location            = new Point (10, 100);
            _txUmb.Name                = "txumb";
            _txUmb.Size                = new Size (graphpad + slant * _txUmb.BarCount, 100);
            // These tooltips are only placeholders until the first RefreshUmb replaces them with
            // per-bar texts.
            _txUmb.TooltipText         = new String [] {Resources.strSentUnicastPacketsFmt,
                                                        Resources.strSentMulticastPacketsFmt,
                                                        Resources.strSentBroadcastPacketsFmt
                                                       };
            _txUmb.Visible             = false;

            _rxUmb.BarCount            = 3;
            _rxUmb.Font                = new Font("Tahoma", 7.0F, FontStyle.Regular);
            _rxUmb.Caption             = Resources.strRxPackets;
            _rxUmb.VerticalLegend      = "%";
            _rxUmb.HorizontalLabels    = new String [] {"U", "M", "B"};
            _rxUmb.BorderStyle         = Border3DStyle.Flat;
            _rxUmb.Color1              = new Color [] {Color.DarkGoldenrod, Color.DarkGoldenrod, Color.DarkGoldenrod};
            _rxUmb.Color2              = new Color [] {Color.Cornsilk, Color.Cornsilk, Color.Cornsilk};
            _rxUmb.HasBorder           = true;
            _rxUmb.InteriorBorder      = new Size (1, 0);
            _rxUmb.Location            = new Point (10, 100);
            _rxUmb.Name                = "rxumb";
            _rxUmb.Size                = new Size (graphpad + slant * _rxUmb.BarCount, 100);
            _rxUmb.TooltipText         = new String [] {Resources.strReceivedUnicastPacketsFmt,
                                                        Resources.strReceivedMulticastPackets,
                                                        Resources.strReceivedBroadcastPacketsFmt
                                                       };
            _rxUmb.Visible             = false;

            // Seven bars whose labels line up, left to right, with the seven size counters
            // RefreshSize passes, from the smallest bucket to the largest.
            _txSize.BarCount           = 7;
            _txSize.Font               = new Font("Tahoma", 7.0F, FontStyle.Regular);
            _txSize.Caption            = "Tx Packet Size";
            _txSize.VerticalLegend     = "%";
            _txSize.LeftAlignHorizontalLabels = true;
            _txSize.HorizontalLabels   = new String [] {"64", "65", "128", "256", "512", "1024", "1500"};
            _txSize.BorderStyle        = Border3DStyle.Flat;
            _txSize.Color1             = new Color [] {Color.SteelBlue, Color.SteelBlue, Color.SteelBlue,
                                                       Color.SteelBlue, Color.SteelBlue, Color.SteelBlue,
                                                       Color.SteelBlue }
                                                     ;
            _txSize.Color2             = new Color [] {Color.LightBlue, Color.LightBlue, Color.LightBlue,
                                                       Color.LightBlue, Color.LightBlue, Color.LightBlue,
                                                       Color.LightBlue }
                                                     ;
            _txSize.HasBorder          = true;
            _txSize.InteriorBorder     = new Size (1, 0);
            _txSize.Location           = new Point (10, 100);
            _txSize.Name               = "txsize";
            _txSize.Size               = new Size (graphpad + slant * _txSize.BarCount, 100);
            _txSize.Visible            = false;

            _rxSize.BarCount           = 7;
            _rxSize.Font               = new Font("Tahoma", 7.0F, FontStyle.Regular);
            _rxSize.Caption            = Resources.strRxPacketSize;
            _rxSize.VerticalLegend     = "%";
            _rxSize.LeftAlignHorizontalLabels = true;
            _rxSize.HorizontalLabels   = new String [] {"64", "65", "128", "256", "512", "1024", "1500"};
            _rxSize.BorderStyle        = Border3DStyle.Flat;
            _rxSize.Color1             = new Color [] {Color.DarkGoldenrod, Color.DarkGoldenrod, Color.DarkGoldenrod,
                                                       Color.DarkGoldenrod, Color.DarkGoldenrod, Color.DarkGoldenrod,
                                                       Color.DarkGoldenrod}
                                                     ;
            _rxSize.Color2             = new Color [] {Color.Cornsilk, Color.Cornsilk, Color.Cornsilk,
                                                       Color.Cornsilk, Color.Cornsilk, Color.Cornsilk,
                                                       Color.Cornsilk }
                                                     ;
            _rxSize.HasBorder          = true;
            _rxSize.InteriorBorder     = new Size (1, 0);
            _rxSize.Location           = new Point (10, 100);
            _rxSize.Name               = "rxsize";
            _rxSize.Size               = new Size (graphpad + slant * _rxSize.BarCount, 100);
            _rxSize.Visible            = false;

            // The temperature graph shows a raw value rather than a percentage, on one bar with a
            // high watermark.
            _temperature.AsPercentage      = false;
            _temperature.Caption           = Resources.strTempTrunc;
            _temperature.VerticalLegend    = "°C";
            _temperature.HorizontalLabels  = new String [] {" "};
            _temperature.Font              = new Font("Tahoma", 7.0F, FontStyle.Regular);
            _temperature.BarCount          = 1;
            _temperature.BarSpacing        = 1;
            _temperature.BorderStyle       = Border3DStyle.Flat;
            _temperature.Color1            = new Color [] {Color.SteelBlue};
            _temperature.Color2            = new Color [] {Color.Violet};
            _temperature.HasBorder         = true;
            _temperature.InteriorBorder    = new Size (1, 0);
            _temperature.Location          = new Point (10, 100);
            _temperature.Name              = "temp";
            _temperature.ShowHighWatermark = true;
            _temperature.Size              = new Size (graphpad + slant * _temperature.BarCount, 100);
            _temperature.TooltipText       = new String [] {Resources.strTemperatureCFmt};
            _temperature.Visible           = false;
            _temperature.WatermarkStyle    = System.Drawing.Drawing2D.DashStyle.Dot;

            // The pair graph is fixed from -13 to 13 dB with both watermarks. RefreshSnr relies on
            // Minimum here for its no-data value and on this green differing from dark green.
            _pairs.AsPercentage            = false;
            _pairs.Font                    = new Font("Tahoma", 7.0F, FontStyle.Regular);
            _pairs.BarCount                = 4;
            _pairs.Caption                 = Resources.strSignalQuality;
            _pairs.VerticalLegend          = "dB";
            _pairs.MaximumLabel            = "13";
            _pairs.MinimumLabel            = "-13";
            _pairs.Maximum                 = new Double [] {13.0, 13.0, 13.0, 13.0};
            _pairs.Minimum                 = new Double [] {-13.0, -13.0, -13.0, -13.0};
            _pairs.HorizontalLabels        = new String [] {"1", "2", "3", "4"};
            _pairs.BorderStyle             = Border3DStyle.Flat;
            _pairs.Color1                  = new Color [] {Color.Green, Color.Green, Color.Green, Color.Green};
            _pairs.Color2                  = new Color [] {Color.GreenYellow, Color.GreenYellow,
                                                           Color.GreenYellow, Color.GreenYellow
                                                          };
            _pairs.HasBorder               = true;
            _pairs.InteriorBorder          = new Size (1, 0);
            _pairs.Location                = new Point (10, 100);
            _pairs.Name                    = "pairs";
            _pairs.ShowHighWatermark       = true;
            _pairs.ShowLowWatermark        = true;
            _pairs.Size                    = new Size (graphpad + slant * _pairs.BarCount,
                                                       100
                                                      );
            _pairs.TooltipText             = new String [] {Resources.strPair1AtDBFmt,
                                                            Resources.strPair2AtDBFmt,
                                                            Resources.strPair3AtDBFmt,
                                                            Resources.strPair4AtDBFmt
                                                           };
            _pairs.Visible                 = false;
            _pairs.WatermarkStyle          = System.Drawing.Drawing2D.DashStyle.Dot;
        } /* InitialiseGraphs */

        /// <summary>
        /// True as soon as the node has any child, since only VLAN adapter nodes are ever added as
        /// children here.
        /// </summary>
        internal bool Vlan
        {
            get { return Children.Length > 0; }
        }

        /// <summary>
        /// Closes every open tool window when the node is unsafe, adds any queued VLAN children,
        /// then sets the icon and paints the node itself through the base class.
        /// </summary>
        public override void Paint (Graphics graphics,
                                    Rectangle clientRect,
                                    int iconSpace,
                                    int indentSize,
                                    int indent
                                   )
        {
            if (IsUnsafe)
            {
                CloseAllWindowsNow ();
            }

            // Painting runs on the UI thread, so this is where adapters queued by a background
            // refresh become child nodes without any marshalling.
            EnumerateVlansUI ();

            // Now paint the adapter node as if unexpanded
            {
                // The link state picks the regular or link-down icon. For a team port whose link
                // is up and which has a parent, the team node's active-port check picks active or
                // standby instead.
                IconType state = _linkUp ? IconType.Regular : IconType.LinkDown;

                if (Utilities.IsTeamType (_groupType))
                {
                    if (_linkUp && (Parent != null))
                    {
                         state = ((GroupNode)Parent).IsActivePort (_portId)
                                 ? IconType.TeamActive
                                 : IconType.TeamStandby
                                 ;
                    }
                }
                // The priority is an unsafe node first, then an initialising one, then the link or
                // team state above; the second argument tells GetIconIndex whether the port is
                // direct.
                IconIndex = GetIconIndex (IsUnsafe
                                          ? IconType.MissingPort
                                          : IsInitialisingState
                                            ? IconType.Timeout
                                            : state,
                                          _groupType == EFX_PortGroup.GroupTypeEnum._Direct
                                         );
                base.Paint (graphics, clientRect, iconSpace, indentSize, indent);
            }
        } /* Paint */

        /// <summary>
        /// Paints the detail area either as a one-block load text or as the link LED followed by a
        /// row of graphs, depending on the height available.
        /// </summary>
        internal void Draw (ExpanderViewNodeDetail node, ExpanderView view,
                            Graphics graphics, Rectangle displayRect, bool visible
                           )
        {
            GetDisplayOffset (graphics);
            // The transformed rectangle and visibility are stored before the early returns, so
            // hit-testing and DisplayRectangle follow the latest layout even when nothing is
            // drawn.
            _displayRect = ExpanderViewNodeDetail.WorldTransform (graphics, displayRect);
            _visible = visible;

            if ((displayRect.Width < 1) || (displayRect.Height < 1))
                return;

            if (!visible)
                return;

            Int32 x      = displayRect.X;
            Int32 y      = displayRect.Y;
            Int32 height = displayRect.Size.Height;

            // When the area is no taller than four detail rows (64 pixels, for example, with
            // 16-pixel rows) only the load figures are rendered as text; taller areas get the
            // graphs.
            if (height <= node.RowHeight * 4)
            {
                XmlRenderer render1 = new XmlRenderer ();
                render1.Text = XmlRenderer.Start + LoadXml (_txBytes, _txBytesPC, _rxBytes, _rxBytesPC, false) + XmlRenderer.End;
                render1.Render (graphics, new Rectangle (x, y, displayRect.Width, height));
            }
            else
            {
                y      += GraphVerticalDisplacement;
                height -= GraphVerticalDisplacement;

                // The LED is drawn first and the graphs start right after its width.
                Size ledSize = DoLinkLed (graphics, x, y, displayRect.Width - x, height);
                x += ledSize.Width;

                // DoGraph is given each graph's show flag and returns the x where the next graph
                // starts, so graphs line up left to right in this fixed order. The temperature
                // graph is added only when the port has a monitor.
                x = DoGraph (graphics, _load,        x, y, 6, height, _showLoad,        _visible);
                x = DoGraph (graphics, _txUmb,       x, y, 6, height, _showTxUmb,       _visible);
                x = DoGraph (graphics, _rxUmb,       x, y, 6, height, _showRxUmb,       _visible);
                x = DoGraph (graphics, _txSize,      x, y, 6, height, _showTxSize,      _visible);
                x = DoGraph (graphics, _rxSize,      x, y, 6, height, _showRxSize,      _visible);
                x = DoGraph (graphics, _pairs,       x, y, 6, height, _showPairs,       _visible);
                if (_hasTemperature)
                {
                    x = DoGraph (graphics, _temperature, x, y, 6, height, _showTemperature, _visible);
                }
            }
        } /* Draw */

        /// <summary>
        /// After normal click handling, a right click that hit this node itself and not another
        /// element opens the context menu at the click point.
        /// </summary>
        protected override bool HandleClick (ExpanderView view, Point location,
                                             MouseButtons buttonState, bool otherHit
                                            )
        {
            bool result = base.HandleClick (view, location, buttonState, otherHit);

            if (result && !otherHit && (buttonState == MouseButtons.Right))
            {
                ((IExpanderViewDetailProvider) this).MenuHandler (view, null, location);
            }
            return result;
        } /* HandleClick */

        /// <summary>
        /// Detail painting is forwarded to Draw with the owning view.
        /// </summary>
        void IExpanderViewDetailProvider.PaintHandler (ExpanderViewNodeDetail detail, Graphics graphics,
                                                      Rectangle displayRect, bool visible
                                                     )
        {
            Draw (detail, Owner, graphics, displayRect, visible);
        } /* IExpanderViewDetailProvider.PaintHandler */

        /// <summary>
        /// The detail's menu request, and a right click through HandleClick, both show the owner's
        /// menu for this node at the given location.
        /// </summary>
        void IExpanderViewDetailProvider.MenuHandler (ExpanderView view, ExpanderViewNodeDetail detail,
                                                     Point location
                                                    )
        {
            Owner.ShowMenu (this, location, true);
        } /* IExpanderViewDetailProvider.MenuHandler */

        /// <summary>
        /// Tracks whether the pointer is over the detail area and, on plain mouse moves, shows the
        /// tooltip of the first graph under the pointer. It always returns false, so the event is
        /// never reported as consumed.
        /// </summary>
        bool IExpanderViewDetailProvider.MouseHandler (ExpanderView view, ExpanderViewNodeDetail detail,
                                                      Point location, MouseButtons buttonState,
                                                      MouseEvent ev
                                                     )
        {
            bool oldInRect = _inRect;
            _inRect = _visible && _displayRect.Contains (location);
            // On a Leave event, or when the pointer has just left the rectangle, every graph drops
            // its hover state and the tooltip is hidden, whichever graph owned it.
            if (ev == MouseEvent.Leave || (oldInRect && oldInRect != _inRect))
            {
                _load       .MouseLeave ();
                _txUmb      .MouseLeave ();
                _rxUmb      .MouseLeave ();
                _txSize     .MouseLeave ();
                _rxSize     .MouseLeave ();
                _pairs      .MouseLeave ();
                _temperature.MouseLeave ();
                Owner.HideTooltip ();
            }

            if (!_visible)
                return false;

            // Only moves matter here, and only with no mouse button held.
            if (ev != MouseEvent.Move)
                return false;   // We're not interested

            // The location is shifted by the display offset recorded at paint time, so it is in
            // the same coordinates the graphs were drawn in.
            location = this.ApplyDisplayOffset (location);
            // Graphs are tested in drawing order and the first hit wins. If none is hit, the
            // tooltip is hidden.
            if ((buttonState == MouseButtons.None) && _load.MouseMove (location))
            {
                Owner.SetTooltip (_load.GetTooltipText ());
            }
            else if ((buttonState == MouseButtons.None) && _showTxUmb && _txUmb.MouseMove (location))
            {
                Owner.SetTooltip (_txUmb.GetTooltipText ());
            }
            else if ((buttonState == MouseButtons.None) && _showRxUmb && _rxUmb.MouseMove (location))
            {
                Owner.SetTooltip (_rxUmb.GetTooltipText ());
            }
            else if ((buttonState == MouseButtons.None) && _showTxSize && _txSize.MouseMove (location))
            {
                Owner.SetTooltip (_txSize.GetTooltipText ());
            }
            else if ((buttonState == MouseButtons.None) && _showRxSize && _rxSize.MouseMove (location))
            {
                Owner.SetTooltip (_rxSize.GetTooltipText ());
            }
            else if ((buttonState == MouseButtons.None) && _showPairs && _pairs.MouseMove (location))
            {
                Owner.SetTooltip (_pairs.GetTooltipText ());
            }
            else if ((buttonState == MouseButtons.None) && _showTemperature && _temperature.MouseMove (location))
            {
                Owner.SetTooltip (_temperature.GetTooltipText ());
            }
            else
            {
                Owner.HideTooltip ();
            }
            return false;
        } /* IExpanderViewDetailProvider.MouseHandler  */

        /// <summary>
        /// An empty rectangle when the detail is hidden, so the view does not route events to an
        /// area that is not showing.
        /// </summary>
        Rectangle IExpanderViewDetailProvider.DisplayRectangle
        {
            get
            {
                return _visible ? _displayRect : Rectangle.Empty;
            }
        }

        /// <summary>
        /// Task offload is hidden for VLAN ports and for anything that is neither direct nor team.
        /// Direct ports get it directly; team ports get it only when their group exists and holds a
        /// single untagged adapter. When shown, it is greyed while menus are blocked.
        /// </summary>
        MenuItemState IMenuCallback.SupportTaskOffload
        {
            get
            {
                if (Utilities.IsVlanType (_groupType))
                    return MenuItemState.Hide;
                if (Utilities.IsDirectType (_groupType))
                    return BlockMenus ? MenuItemState.Grey : MenuItemState.Show;
                if (!Utilities.IsTeamType (_groupType))
                    return MenuItemState.Hide;
                Efx.Group group = Target.FindGroupById (_groupType, _groupId);
                if (group == null)
                    return MenuItemState.Hide;

                Efx.NetworkAdapter na = AssociatedAdapter ();
                if (na == null)
                    return MenuItemState.Hide;
                return BlockMenus ? MenuItemState.Grey : MenuItemState.Show;
            }
        }

        private bool ShowingFeatures
        {
            get { return _features != null; }
        }

        /// <summary>
        /// Closes the features window if open and returns how many windows it closed, 0 or 1, so
        /// CloseAllWindowsNow can add up the counts.
        /// </summary>
        private int CloseFeatures ()
        {
            int result = 0;
            if (ShowingFeatures != false)
            {
                _features.Close ();
                _features = null;
                result = 1;
            }
            return result;
        } /* CloseFeatures */

        /// <summary>
        /// Opens the adapter features window for this port's single untagged adapter after checking
        /// that adapter, group and port still exist and that the adapter runs NDIS 6 or later.
        /// Device locks are taken before the window is shown.
        /// </summary>
        void IMenuCallback.TaskOffload ()
        {
            Efx.NetworkAdapter na = AssociatedAdapter ();
            Efx.Group          g  = Target.FindGroupById (_groupType, _groupId);
            Efx.Port           p  = Target.FindPortById  (_portId);
            if ((na == null) || (g == null) || (p == null))
            {
                Utilities.MessageBoxCannotFindData ();
                return;
            }

            if (!na.RunningNdis6OrLater)
            {
                MessageBox.Show (Resources.strAdapterDoesNotSupportNdis6,
                                 Resources.strUnableToConfigure,
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Warning
                                );
                return;
            }

            // The feature set is built from the port's capabilities; a port with only RSS and wake
            // support, for example, yields Rss | WakeOn.
            AdapterFeatures.SupportedFeatures supportedFeatures =
                                              ((p.RssSupported ? AdapterFeatures.SupportedFeatures.Rss : 0) |
                                               (p.VmqSupported ? AdapterFeatures.SupportedFeatures.Vmq : 0) |
                                               (p.IPv6OffloadsSupported ? AdapterFeatures.SupportedFeatures.IPv6 : 0) |
                                               (p.WakeOnSupported ? AdapterFeatures.SupportedFeatures.WakeOn : 0)
                                              );
            _features = new AdapterFeatures (Target, na, p,
                                             supportedFeatures,
                                             AdapterFeatures.VisibleGroups.All,
                                             Owner, DontShowRebootWarning
                                            );
            _features.TopMost = Owner.KeepOnTop;
            _features.WindowClosing += new AdapterFeatures.WindowClosingHandler (_features_WindowClosing);
            // Until the window holds its locks, the lock dialog shows the reason and retries,
            // forcing the lock if the user chose to. Abort closes the half-built window and leaves
            // _features null.
            if (_features.HaveLocks == false)
            {
                DeviceLockUI dlui = new DeviceLockUI ();
                do
                {
                    dlui.ProblemText = _features.LockReason;
                    DialogResult dr = dlui.ShowDialog ();
                    if (dr == DialogResult.Abort)
                    {
                        CloseFeatures ();
                        return;
                    }
                    _features.TryLockDevice (dlui.Force);
                }
                while (_features.HaveLocks == false);
            }

            // Menus are updated after _features is set, so BlockMenus already counts this window
            // as open.
            Owner.UpdateMenuItems (this);
            _features.Show ();
        } /* TaskOffload */

        /// <summary>
        /// Clearing the reference unblocks the menus, and the update makes that visible at once.
        /// </summary>
        private void _features_WindowClosing (object sender)
        {
            _features = null;
            Owner.UpdateMenuItems (this);
        }

        public Boolean DontShowRebootWarning
        {
            get { return _dontShowRebootWarning; }
            set { _dontShowRebootWarning = value; }
        }

        /// <summary>
        /// Greyed while menus are blocked; otherwise shown only when the port can still be found
        /// and reports a boot ROM.
        /// </summary>
        MenuItemState IMenuCallback.SupportBootRom
        {
            get
            {
                if (BlockMenus)
                    return MenuItemState.Grey;
                Efx.Port p = Target.FindPortById (_portId);
                if ((p != null) && p.HasBootRom)
                    return MenuItemState.Show;
                return MenuItemState.Grey;
            }
        }

        private bool ShowingBootRom
        {
            get
            { return _bootRom != null; }
        }

        private int CloseBootRom ()
        {
            int result = 0;
            if (ShowingBootRom != false)
            {
                _bootRom.Close ();
                _bootRom = null;
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Same lock-then-show sequence as TaskOffload, for the boot ROM options window, which is
        /// owned by the view.
        /// </summary>
        void IMenuCallback.BootRom ()
        {
            _bootRom = new BootRomOptions (Target, _portId, Owner);
            _bootRom.TopMost = Owner.KeepOnTop;
            _bootRom.WindowClosing += new BootRomOptions.WindowClosingHandler (_bootRom_WindowClosing);
            if (_bootRom.HaveLocks == false)
            {
                DeviceLockUI dlui = new DeviceLockUI ();
                do
                {
                    dlui.ProblemText = _bootRom.LockReason;
                    DialogResult dr = dlui.ShowDialog ();
                    if (dr == DialogResult.Abort)
                    {
                        CloseBootRom ();
                        return;
                    }
                    _bootRom.TryLockDevice (dlui.Force);
                }
                while (_bootRom.HaveLocks == false);
            }

            Owner.UpdateMenuItems (this);
            _bootRom.Show (Owner);
        } /* BootRom */

        private void _bootRom_WindowClosing (object sender)
        {
            _bootRom = null;
            Owner.UpdateMenuItems (this);
        }

        /// <summary>
        /// LED flashing is offered only for a live node whose port supports it, with no flash
        /// window already open, no removal pending and full access rights; otherwise it is greyed.
        /// </summary>
        MenuItemState IMenuCallback.SupportLedFlashing
        {
            get
            {
                Efx.Port p = Target.FindPortById (_portId);
                return ((TombStoned == false)
                        && (p != null) && p.LedFlashSupported
                        && (_ledFlash == null) && _removing == false
                        && !Target.LimitedAccessRights)
                       ? MenuItemState.Show : MenuItemState.Grey;
            }
        }

        /// <summary>
        /// Opens the LED flash window without any lock step and refreshes the menu, whose state
        /// depends on _ledFlash now being set.
        /// </summary>
        void IMenuCallback.FlashLeds ()
        {
            _ledFlash = new LedFlash (Target, _portId);
            _ledFlash.TopMost = Owner.KeepOnTop;
            _ledFlash.WindowClosing += new LedFlash.WindowClosingHandler (_ledFlash_WindowClosing);
            Owner.RefreshMmcMenu ();
            _ledFlash.Show (Owner);
        } /* FlashLeds */

        private void _ledFlash_WindowClosing (object sender)
        {
            _ledFlash = null;
            Owner.RefreshMmcMenu ();
        }

        private int CloseLedFlash ()
        {
            int result = 0;
            if (_ledFlash != null)
            {
                _ledFlash.Close ();
                _ledFlash = null;
                result = 1;
            }
            return result;
        } /* CloseLedFlash */

        /// <summary>
        /// Graph items are greyed when the detail area is hidden or the node is tombstoned.
        /// </summary>
        MenuItemState IMenuCallback.SupportGraphs
        {
            get
            {
                return ((_visible == false) || TombStoned)
                       ? MenuItemState.Grey
                       : MenuItemState.Show;
            }
        }

        MenuItemState IMenuCallback.SupportLoadGraph
        {
            get { return MenuItemState.Show; }
        }

        Boolean IMenuCallback.CheckLoadGraph
        {
            get
            { return _showLoad; }
        }

        /// <summary>
        /// Each graph toggle flips its flag and invalidates the view so Draw repaints with the new
        /// layout; the flag is saved at Shutdown.
        /// </summary>
        void IMenuCallback.LoadGraph ()
        {
            _showLoad = !_showLoad;
            Owner.InvalidateDisplay ();
        }

        MenuItemState IMenuCallback.SupportRxUmbGraph
        {
            get { return MenuItemState.Show; }
        }

        bool IMenuCallback.CheckRxUmbGraph
        {
            get
            { return _showRxUmb; }
        }

        void IMenuCallback.RxUmbGraph ()
        {
            _showRxUmb = !_showRxUmb;
            Owner.InvalidateDisplay ();
        }

        MenuItemState IMenuCallback.SupportTxUmbGraph
        {
            get { return MenuItemState.Show; }
        }

        Boolean IMenuCallback.CheckTxUmbGraph
        {
            get
            { return _showTxUmb; }
        }

        void IMenuCallback.TxUmbGraph ()
        {
            _showTxUmb = !_showTxUmb;
            Owner.InvalidateDisplay ();
        }

        MenuItemState IMenuCallback.SupportRxPacketSizeGraph
        {
            get { return MenuItemState.Show; }
        }

        Boolean IMenuCallback.CheckRxPacketSizeGraph
        {
            get
            { return _showRxSize; }
        }

        void IMenuCallback.RxPacketSizeGraph ()
        {
            _showRxSize = !_showRxSize;
            Owner.InvalidateDisplay ();
        }

        MenuItemState IMenuCallback.SupportTxPacketSizeGraph
        {
            get { return MenuItemState.Show; }
        }

        Boolean IMenuCallback.CheckTxPacketSizeGraph
        {
            get
            { return _showTxSize; }
        }

        void IMenuCallback.TxPacketSizeGraph ()
        {
            _showTxSize = !_showTxSize;
            Owner.InvalidateDisplay ();
        }

        /// <summary>
        /// Hidden until a refresh has found valid SNR readings, and hidden again once they stop
        /// being valid.
        /// </summary>
        MenuItemState IMenuCallback.SupportSnrGraph
        {
            get
            {
                return _hasSNR ? MenuItemState.Show : MenuItemState.Hide;
            }
        }

        Boolean IMenuCallback.CheckSnrGraph
        {
            get
            { return _showPairs; }
        }

        void IMenuCallback.SnrGraph ()
        {
            _showPairs = !_showPairs;
            Owner.InvalidateDisplay ();
        }

        /// <summary>
        /// Follows whether the last refresh found a hardware monitor.
        /// </summary>
        MenuItemState IMenuCallback.SupportTemperatureGraph
        {
            get
            {
                return _hasTemperature ? MenuItemState.Show : MenuItemState.Hide;
            }
        }

        Boolean IMenuCallback.CheckTemperatureGraph
        {
            get
            { return _showTemperature; }
        }

        void IMenuCallback.TemperatureGraph ()
        {
            _showTemperature = !_showTemperature;
            Owner.InvalidateDisplay ();
        }

        private bool ShowingDiags
        {
            get { return _diagsWin != null; }
        }

        private int CloseDiags ()
        {
            int result = 0;
            if (ShowingDiags != false)
            {
                _diagsWin.Close ();
                _diagsWin = null;
                result = 1;
            }
            return result;
        } /* CloseDiags */

        /// <summary>
        /// Driver diagnostics need an unrestricted, idle target that supports diagnostics, a live
        /// node and a port that can still be found and supports quiescence; otherwise the item is
        /// greyed.
        /// </summary>
        MenuItemState IMenuCallback.SupportDriverDiags
        {
            get
            {
                Efx.Port p = Target.FindPortById (_portId);
                return (((Target.IsLimitedOrBusy == false)
                         && Target.EFXSupportsDiagnostics) && (TombStoned == false) && (p != null)
                         && p.QuiescenceSupported)
                       ? MenuItemState.Show
                       : MenuItemState.Grey;
            }
        }

        /// <summary>
        /// Same lock-then-show sequence as TaskOffload, for the port diagnostics window.
        /// </summary>
        void IMenuCallback.DriverDiags ()
        {
            _diagsWin = new PortDiagnostics (Target, _portId, Owner);
            _diagsWin.TopMost = Owner.KeepOnTop;
            _diagsWin.WindowClosing += new PortDiagnostics.WindowClosingHandler (_diagsWin_WindowClosing);
            if (_diagsWin.HaveLocks == false)
            {
                DeviceLockUI dlui = new DeviceLockUI ();
                do
                {
                    dlui.ProblemText = _diagsWin.LockReason;
                    DialogResult dr = dlui.ShowDialog ();
                    if (dr == DialogResult.Abort)
                    {
                        CloseDiags ();
                        return;
                    }
                    _diagsWin.TryLockDevice (dlui.Force);
                }
                while (_diagsWin.HaveLocks == false);
            }

            Owner.UpdateMenuItems (this);
            _diagsWin.Show (Owner);
        } /* Diagnostics */

        private void _diagsWin_WindowClosing (object sender)
        {
            _diagsWin = null;
            Owner.UpdateMenuItems (this);
        }

        /// <summary>
        /// Greyed unless the target and the port's PHY both support cable diagnostics, the node is
        /// live and the port supports quiescence; even then it is greyed while menus are blocked.
        /// </summary>
        MenuItemState IMenuCallback.SupportCableDiags
        {
            get
            {
                Efx.Port p = Target.FindPortById (_portId);

                if ((Target.SupportsCableDiags == false) || (p == null) || (p.Phy.SupportsCableDiagnostics == false)
                    || TombStoned || !p.QuiescenceSupported)
                    return MenuItemState.Grey;

                return BlockMenus ? MenuItemState.Grey : MenuItemState.Show;
            }
        }

        private bool ShowingCableDiags
        {
            get { return _cableDiagsWin != null; }
        }

        private int CloseCableDiags ()
        {
            int result = 0;
            if (ShowingCableDiags != false)
            {
                _cableDiagsWin.Close ();
                _cableDiagsWin = null;
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Same lock-then-show sequence, for the cable diagnostics window, which also receives this
        /// node.
        /// </summary>
        void IMenuCallback.CableDiags ()
        {
            _cableDiagsWin = new CableDiagnostics (Target, this, _portId);
            _cableDiagsWin.TopMost = Owner.KeepOnTop;
            _cableDiagsWin.WindowClosing += new CableDiagnostics.WindowClosingHandler (_cableDiagsWin_WindowClosing);
            if (_cableDiagsWin.HaveLocks == false)
            {
                DeviceLockUI dlui = new DeviceLockUI ();
                do
                {
                    dlui.ProblemText = _cableDiagsWin.LockReason;
                    DialogResult dr = dlui.ShowDialog ();
                    if (dr == DialogResult.Abort)
                    {
                        CloseCableDiags ();
                        return;
                    }
                    _cableDiagsWin.TryLockDevice (dlui.Force);
                }
                while (_cableDiagsWin.HaveLocks == false);
            }

            Owner.UpdateMenuItems (this);
            _cableDiagsWin.Show (Owner);
        } /* CableDiagnostics */

        private void _cableDiagsWin_WindowClosing (object sender)
        {
            _cableDiagsWin = null;
            Owner.UpdateMenuItems (this);
        }

        private bool ShowingWizard
        {
            get { return _wizard != null; }
        }

        /// <summary>
        /// Returns 1 when a wizard existed and was asked to close. Unlike the other Close helpers,
        /// it leaves the reference for wiz_WindowClosing to clear.
        /// </summary>
        private int CloseWizard ()
        {
            if (_wizard != null)
            {
                _wizard.Close ();
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Adding a VLAN is offered only on direct and VLAN-group ports, and is greyed unless the
        /// target is free, the node is safe, the port supports teaming and its group still has
        /// VLANs available.
        /// </summary>
        MenuItemState IMenuCallback.SupportAddVlan
        {
            get
            {
                if ((_groupType != EFX_PortGroup.GroupTypeEnum._Direct) &&
                     (_groupType != EFX_PortGroup.GroupTypeEnum._VlanGroup))
                    return MenuItemState.Hide;
                Efx.Port port = Target.FindPortById (_portId);
                Efx.Group group = Target.FindGroupByPortId (_portId);
                return ((Target.IsLimitedOrBusy == false) && (IsUnsafe == false) && (port != null) &&
                        port.TeamingSupported && (group != null) &&
                        (group.VlansAvailable != 0))
                       ? MenuItemState.Show
                       : MenuItemState.Grey;
            }
        }

        /// <summary>
        /// Starts the VLAN wizard for this port. If the wizard lacks its locks or ShowWizard
        /// returns false, the wizard is closed; on success the node is expanded so new VLAN
        /// children will be visible.
        /// </summary>
        void IMenuCallback.AddVlan ()
        {
            _wizard = new CreateTeamWizard(Target, EFX_PortGroup.GroupTypeEnum._VlanGroup, this);
            _wizard.Owner = Owner.FindForm ();
            _wizard.TopMost = Owner.KeepOnTop;
            _wizard.WindowClosing += new CreateTeamWizard.WindowClosingHandler (wiz_WindowClosing);
            if (_wizard.HaveLocks && _wizard.ShowWizard (Owner))
            {
                this.Expanded = true;
                Owner.UpdateMenuItems (this);
            }
            else
            {
                _wizard.Close ();
            }
        }

        private void wiz_WindowClosing (object sender)
        {
            _wizard = null;
            Owner.UpdateMenuItems (this);
        }

        /// <summary>
        /// Offered only on VLAN-group ports, and greyed while the target is restricted or busy, a
        /// removal is pending or the node is tombstoned.
        /// </summary>
        MenuItemState IMenuCallback.SupportDeleteAllVlans
        {
            get
            {
                if (_groupType != EFX_PortGroup.GroupTypeEnum._VlanGroup)
                    return MenuItemState.Hide;
                return ((!Target.IsLimitedOrBusy) && (!_removing) && !TombStoned)
                       ? MenuItemState.Show : MenuItemState.Grey;
            }
        }

        /// <summary>
        /// The busy flag is raised first. A false return means no deletion started, so it is
        /// lowered again here; otherwise Target_RefreshedEvent lowers it after the background work.
        /// </summary>
        void IMenuCallback.DeleteAllVlans ()
        {
            SetBusy (true);
            if (DeleteVlanGroup (true) == false)
                SetBusy (false);
        } /* DeleteAllVlans */

        /// <summary>
        /// Deletes this port's whole VLAN group on a background worker after locking the host and,
        /// if enabled, asking for confirmation. It returns true only when the worker has been
        /// started.
        /// </summary>
        public Boolean DeleteVlanGroup(Boolean prompt)
        {
            Efx.Group group = Target.FindGroupById(_groupType, _groupId);
            // If the group has already gone, the UI is refreshed and a warning shown, and nothing
            // is locked or flagged.
            if (group == null)
            {
                Owner.RefreshUI();
                MessageBox.Show(Owner,
                                Resources.strUnableToDeleteVLANsRefreshing,
                                Resources.strMissingVLANs,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Warning);
                return false;
            }
            // The host lock must be taken before _removing is set, so a failed lock leaves no
            // state to undo.
            if (DeviceLockUI.LockOrShowMessageBox(Target, "Teaming Or VLAN") == false)
            {
                return false;
            }
            _removing = true;

            // The confirmation appears only when both the owner setting and the caller's prompt
            // argument allow it. Its checkbox updates the owner setting, and No undoes the flag
            // and the host lock.
            if (Owner.PromptOnGroupDelete)
            {
                if (prompt)
                {
                    YesNoDialog querydlg;
                    querydlg = new YesNoDialog(Resources.strConfirmAction,
                                               Resources.strConfirmDeleteVLANs,
                                               true);
                    querydlg.ShowDialog();
                    Owner.PromptOnGroupDelete = querydlg.ShowWarningInFuture;
                    if (querydlg.DialogResult == DialogResult.No)
                    {
                        _removing = false;
                        Target.UnlockHost();
                        return false;
                    }
                }
            }
 
            Owner.UseWaitCursor = true;

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler (removeWorker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler (removeWorker_RunWorkerCompleted);
            // The progress window is created now but only shown by ShowLongJob if the work turns
            // out to be slow.
            _longJob = new LongJob();
            worker.RunWorkerAsync (group);
            return true;
        } /* DeleteVlanGroup */

        /// <summary>
        /// Signature used by Target_RefreshedEvent to marshal itself onto the UI thread with
        /// BeginInvoke.
        /// </summary>
        private delegate void RefreshedEventHandler (EfxTarget sender);

        /// <summary>
        /// Shows the progress window on the owner's thread, marshalling if needed, and only if it
        /// is not already visible, so repeated calls from the worker loops are harmless.
        /// </summary>
        private void ShowLongJob ()
        {
            if (Owner.InvokeRequired)
            {
                Owner.Invoke ((MethodInvoker) ShowLongJob);
                return;
            }

            if (_longJob.Visible == false)
            {
                _longJob.Show (Owner);
            }
        }

        /// <summary>
        /// Subscribes to the target's next refresh, which finishes the operation in
        /// Target_RefreshedEvent, then releases the host lock and the suspension taken in
        /// removeWorker_DoWork and disposes the progress window.
        /// </summary>
        private void removeWorker_RunWorkerCompleted (object sender, RunWorkerCompletedEventArgs e)
        {
            Target.RefreshedEvent += new EfxTarget.EfxTargetEventHandler(Target_RefreshedEvent);
            Target.UnlockHost();
            Target.ResumeBackground();
            _longJob.Close ();
            _longJob.Dispose ();
            _longJob = null;
        }

        /// <summary>
        /// Background part of VLAN-group deletion. It suspends background target activity, records
        /// the adapters' device ids, deletes the group, and on success tombstones and removes the
        /// child nodes and removes the devices.
        /// </summary>
        private void removeWorker_DoWork (object sender, DoWorkEventArgs e)
        {
            // Deadline six seconds after the start: the loops below show the progress window only
            // once the work runs past it.
            DateTime timeME = DateTime.Now.Add(new TimeSpan(0, 0, 6));
            Efx.Group group = e.Argument as Efx.Group;
            Target.SuspendBackground (Int32.MaxValue);
            UInt32 err;
            List<string> winNames = new List<string>();

            // Device ids are collected from the group's adapters before the group is deleted, and
            // only when the target is local, since they are used later to remove the local
            // devices.
            if (Target.IsLocal)
            {
                foreach (Efx.NetworkAdapter na in group.Adapters)
                {
                    winNames.Add (na.Win32DeviceId);

                    if (DateTime.Now > timeME)
                        ShowLongJob ();     // Look: busy, busy, busy
                }
            }
            group.DeleteImmediate (out err);
  
            // On failure the warning is shown and _removing is cleared here, while the children
            // are left in place.
            if (EFX.IsError (err))
            {
                MessageBox.Show (Resources.strUnableToDeleteTheVLANs,
                                 Resources.strMissingVLANs,
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Warning
                                );
                _removing = false;
            }
            else
            {
                // On success every child is tombstoned before the devices are removed, so nothing
                // treats them as live in the meantime.
                foreach (NodeBase n in Children)
                {
                    n.TombStoned = true;
                }
                foreach (string dev in winNames)
                {
                    if (DateTime.Now > timeME)
                        ShowLongJob ();     // Look: busy, busy, busy

                    Devcon.RemoveAll (dev);
                }
                // All child nodes are removed once the device loop has finished.
                RemoveChildren  ();
            }

            // Asks the target to re-read its network adapters whether or not the delete succeeded.
            Target.ForceWin32NetworkAdapterRefresh ();
        } /* removeWorker_DoWork */

        /// <summary>
        /// Shown only for team ports, and greyed while menus are blocked.
        /// </summary>
        MenuItemState IMenuCallback.SupportRemoveAdapter
        {
            get
            {
                return Utilities.IsTeamType (_groupType)
                       ? (BlockMenus ? MenuItemState.Grey : MenuItemState.Show)
                       : MenuItemState.Hide;
            }
        }

        /// <summary>
        /// Removes this port from its team on a background worker after confirmation. When it is
        /// the team's last port, the whole team is deleted through the parent node instead.
        /// </summary>
        void IMenuCallback.RemoveAdapter ()
        {
            Efx.Group group = Target.FindGroupById (_groupType, _groupId);
            if (group == null)
            {
                Owner.RefreshUI ();
                MessageBox.Show (Owner,
                                 Resources.strUnableToRemoveThisAdapter,
                                 Resources.strMissingNetworkAdapter,
                                 MessageBoxButtons.OK,
                                 MessageBoxIcon.Warning);
                return;
            }

            // _removing and busy are set before any dialog, so menus stay blocked while the user
            // decides; every early exit below resets both.
            _removing = true;
            SetBusy (true);
            // When this is the team's only port, removing it means deleting the team. Both flags
            // are reset before the parent's DoDeleteTeam takes over.
            if (Utilities.IsTeamType (_groupType) && (group.PortIdsCount == 1))
            {
                GroupNode parent = Parent as GroupNode;

                if (Owner.PromptOnRemove)
                {
                    YesNoDialog qd;

                    qd = new YesNoDialog (Resources.strConfirmAction,
                                          Resources.strDeletingTheLastNetworkAdapterFromItsTeam,
                                          true);
                    DialogResult answer = qd.ShowDialog ();
                    Owner.PromptOnRemove = qd.ShowWarningInFuture;
                    if (answer == DialogResult.No)
                    {
                        _removing = false;
                        SetBusy (false);
                        return;
                    }
                }
                _removing = false;
                SetBusy (false);
                parent.DoDeleteTeam (false);
                return;
            }

            // The wording depends on whether this is the group's only port. The checkbox updates
            // the owner setting, and No undoes both flags.
            if (Owner.PromptOnRemove)
            {
                YesNoDialog qd;

                if (group.PortIdsCount == 1)
                {
                    qd = new YesNoDialog (Resources.strConfirmAction,
                                          Resources.strThisAdapterIsTheOnlyAdapterInTheTeam,
                                          true);
                }
                else
                {
                    qd = new YesNoDialog (Resources.strConfirmAction,
                                          Resources.strDoYouReallyWantToRemoveThisAdapter,
                                          true);
                }
                qd.ShowDialog ();
                Owner.PromptOnRemove = qd.ShowWarningInFuture;
                if (qd.DialogResult == DialogResult.No)
                {
                    _removing = false;
                    SetBusy (false);
                    return;
                }
            }
 
            Owner.UseWaitCursor = true;
            // The selection moves to the parent, or is cleared, before the worker can detach this
            // node.
            if (Parent != null)
            {
                Owner.Nodes.SelectNode (Parent);
            }
            else
            {
                Owner.ClearSelection ();
            }

            BackgroundWorker worker = new BackgroundWorker();
            worker.DoWork += new DoWorkEventHandler(worker_DoWork);
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
            worker.RunWorkerAsync (group);
            return;
        } /* RemoveAdapter */

        /// <summary>
        /// Final step of delete and remove operations, run once on the UI thread after the target
        /// refreshes. It unsubscribes itself, lowers busy and _removing, refreshes the menu and
        /// restores the cursor.
        /// </summary>
        private void Target_RefreshedEvent (EfxTarget sender)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke (new RefreshedEventHandler (Target_RefreshedEvent), sender);
                return;
            }

            // Removing a newly built delegate for the same instance and method takes off the
            // subscription added by the completion handler, so later refreshes no longer call this
            // method.
            Target.RefreshedEvent -= new EfxTarget.EfxTargetEventHandler (Target_RefreshedEvent);
            SetBusy (false);
            _removing = false;
            Owner.RefreshMmcMenu ();
            Owner.UseWaitCursor = false;
        } /* Target_RefreshedEvent */

        /// <summary>
        /// Arranges for Target_RefreshedEvent to finish the removal on the next refresh, and
        /// resumes the background activity suspended in worker_DoWork.
        /// </summary>
        private void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Target.RefreshedEvent += new EfxTarget.EfxTargetEventHandler(Target_RefreshedEvent);
            Target.ResumeBackground();
        } /* worker_RunWorkerCompleted */

        /// <summary>
        /// Background part of port removal. It suspends background activity and removes this port
        /// from the group; on an error status it shows a warning and leaves the node in place.
        /// </summary>
        private void worker_DoWork (object sender, DoWorkEventArgs e)
        {
            Efx.Group group = e.Argument as Efx.Group;
            Target.SuspendBackground();
            UInt32 status;
            group.RemovePortImmediate (_portId, out status);

            if (EFX.IsError (status))
            {
                MessageBox.Show (Resources.strUnableToRemoveThisAdapter_Removed,
                                 Resources.strMissingNetworkAdapter,
                                 MessageBoxButtons.OK, MessageBoxIcon.Warning
                                );
                return;
            }
            // On success the node detaches itself from its parent and the target re-reads its
            // network adapters.
            this.Parent.RemoveChild (this);
            Target.ForceWin32NetworkAdapterRefresh ();
        }

        MenuItemState IMenuCallback.SupportShowGraphs
        {
            get { return MenuItemState.Show; }
        }

        /// <summary>
        /// The graphs item is checked when the node is not fully expanded.
        /// </summary>
        bool IMenuCallback.CheckShowGraphs
        {
            get
            { return !FullyExpanded; }
        }

        void IMenuCallback.ShowGraphsToggle ()
        {
            ToggleGraphs ();
        }

        MenuItemState IMenuCallback.SupportConfiguration
        {
            get { return MenuItemState.Show; }
        }

        MenuItemState IMenuCallback.SupportTeamingSubMenu
        {
            get { return TombStoned ? MenuItemState.Grey : MenuItemState.Show; }
        }

        MenuItemState IMenuCallback.ShowTeamingUpperSeparator
        {
            get { return Utilities.IsTeamType(_groupType) ? MenuItemState.Show : MenuItemState.Hide; }
        }

        /// <summary>
        /// The VLAN submenu exists only for VLAN-group and direct ports, and is greyed on a
        /// tombstoned node.
        /// </summary>
        MenuItemState IMenuCallback.SupportVlanSubMenu
        {
            get
            {
                if ((_groupType == EFX_PortGroup.GroupTypeEnum._VlanGroup) ||
                    (_groupType == EFX_PortGroup.GroupTypeEnum._Direct))
                {
                    return TombStoned ? MenuItemState.Grey : MenuItemState.Show;
                }
                return MenuItemState.Hide;
            }
        }

        private bool ShowingStats
        {
            get { return _statsWin != null; }
        }

        private int CloseStats ()
        {
            int result = 0;
            if (ShowingStats != false)
            {
                _statsWin.Close ();
                _statsWin = null;
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Only one statistics window per node: the item greys while it is open, while the node is
        /// tombstoned, or while a removal is pending.
        /// </summary>
        MenuItemState IMenuCallback.SupportStatistics
        {
            get
            {
                return ((ShowingStats == false) && (TombStoned == false) && _removing==false) ? MenuItemState.Show
                                                                                           : MenuItemState.Grey;
            }
        }

        /// <summary>
        /// The real group id is passed only when the group holds exactly one untagged adapter;
        /// otherwise 0 is passed in its place.
        /// </summary>
        void IMenuCallback.Statistics ()
        {
            Efx.Group group = Target.FindGroupById(_groupType, _groupId);
            if ((group != null) && (group.Adapters.Count == 1) && (group.Adapters [0].VLANTag == Const.TaggingDisabled))
            {
                _statsWin = new GeneralStatistics (Target, this, _portId, _groupType, _groupId);
            }
            else
            {
                _statsWin = new GeneralStatistics (Target, this, _portId, _groupType, 0);
            }
            _statsWin.TopMost = Owner.KeepOnTop;
            _statsWin.WindowClosing += new GeneralStatistics.WindowClosingHandler(stats_OnClosing);
            Owner.RefreshMmcMenu();
            _statsWin.Show (Owner);
        } /* Statistics */

        private void stats_OnClosing (object sender)
        {
            _statsWin = null;
            Owner.RefreshMmcMenu();
        }

        /// <summary>
        /// Closes every window this node and its children have open and returns how many were
        /// closed; Paint calls it when the node becomes unsafe.
        /// </summary>
        internal override int CloseAllWindowsNow ()
        {
            int result = CloseWizard ();
            result += CloseAllChildWindowsNow ();
            result += CloseBootRom ();
            result += CloseCableDiags ();
            result += CloseDiags ();
            result += CloseFeatures ();
            result += CloseStats ();
            result += CloseLedFlash ();
            return result;
        }

        /// <summary>
        /// Sets the target's busy flag and updates menus at once, since BlockMenus depends on it
        /// through IsLimitedOrBusy.
        /// </summary>
        private void SetBusy (Boolean busy)
        {
            Target.Busy = busy;
            Owner.UpdateMenuItems (this);
        }

        /// <summary>
        /// Menus grey when the target is restricted or busy, when the wizard, features, diagnostics
        /// or boot ROM window is open, when a removal is pending, or when the node is unsafe.
        /// </summary>
        protected Boolean BlockMenus
        {
            get
            {
                return ((Target.IsLimitedOrBusy != false)
                        || ShowingWizard || ShowingFeatures || ShowingDiags
                        || ShowingBootRom || _removing != false || IsUnsafe);
            }
        }
    } /* class PortNode */
} /* Velnedor.Sam */
