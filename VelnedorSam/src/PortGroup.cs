/*
 * Keeps a local model of one network port group (a direct single-port group, a VLAN group or a
 * team) in step with its EFX_PortGroup WMI object, and forwards its members' events to the UI.
 * Each constructor either builds a group with no WMI work (third-party), wraps an existing WMI
 * object, creates a new WMI group, or wraps the direct group of a single port. Data flows from the
 * WMI object held in _wmiObj.PortGroup: SyncToWmiDataOnly fixes identity and size limits once, and
 * SyncToWmi reconciles the VLAN and port lists and the active, standby and key port ids. Changes
 * go out through Add, RemovePort, CreateVLAN, DeleteGroup and the queued _SetKeyPort. Members
 * added through AddItem get their events relayed to this group's own notifications until
 * RemoveItem unhooks them.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Drawing;
using System.Windows.Forms;
using Velnedor.WMI.EFX;

using State = Velnedor.Sam.ObjectState.State;

namespace Velnedor.Sam
{
    /// <summary>
    /// The VLAN and port lists are the group's membership, and their capacities act as the size
    /// limits that Add, the Ports and VLANs setters and MaxVLANs read.
    /// </summary>
    internal class PortGroup : ObjectBase, IReport, IEquatable<PortGroup>
    {
        /// <summary>
        /// Limits for a direct group: one VLAN adapter and one port.
        /// </summary>
        private const uint vlansPerDirectGroup = 1;
        private const uint portsPerDirectgroup = 1;

        /// <summary>
        /// Stays true for the null, temp and (through Init) other third-party groups; those groups
        /// skip every WMI call and are never enqueued or dequeued.
        /// </summary>
        private bool _isThirdParty = true;
   
        private PortGroupDetailPage _detail = null;

        /// <summary>
        /// Created by Init or a constructor, and replaced once by SyncToWmiDataOnly with capacities
        /// that match the group type.
        /// </summary>
        private List<Vlan> _vlans;
        private List<PhysicalPort> _ports;
        /// <summary>
        /// Size limits chosen by group type; SyncToWmiDataOnly uses them as list capacities on its
        /// first pass.
        /// </summary>
        private uint _maxVlans;
        private uint _maxPorts;

        // If Persistent
        private uint vlansPerGroup;
        /// <summary>
        /// SyncToWmiDataOnly copies these into the limits: portsPerVlan for VLAN groups,
        /// portsPerTeam for the three team types.
        /// </summary>
        private uint portsPerVlan;
        private uint portsPerTeam;

        /// <summary>
        /// Cleared and refilled from the WMI arrays on each SyncToWmi; IsActivePort and
        /// IsStandbyPort search them by port id.
        /// </summary>
        private List<ulong> _activePorts; // Team using this port
        private List<ulong> _standbyPorts; // Team using this port
        private ulong _keyPort; // \teaming active
        /// <summary>
        /// Driver-side group id used to look the WMI object up again; 0 means no id is known yet,
        /// which makes SyncToWmiDataOnly take it from WMI.
        /// </summary>
        private ulong _wmiId;

        /// <summary>
        /// UpdateData indexes this and the three arrays below by the same integer cast of the team
        /// status, so all four must keep the same order and the same count of entries.
        /// </summary>
        internal static readonly string[] StateTips = new string[]
        {
            "All network adapters have failed. This team is no longer functioning.",
            "Only one network adapter is operational. This team is not fault-tolerant.",
            "At least one network adapter has failed. This team is still fault-tolerant.",
            "All network adapters are operational. This team is fully fault-tolerant."
        };

        private static string[] _stateNames = new string[]
        {
            "has failed",
            "is in a critical state",
            "is in a degraded state",
            "is full operational"
        };

        /// <summary>
        /// Event log level matching each status slot, from Critical for a failed team to Always for
        /// a fully working one.
        /// </summary>
        private static EventLog.LogLevel[] _stateLL = new EventLog.LogLevel[]
        {
            EventLog.LogLevel.Critical,
            EventLog.LogLevel.Major,
            EventLog.LogLevel.Minor,
            EventLog.LogLevel.Always
        };

        /// <summary>
        /// Expando caption colour for each status slot; the last entry restores the normal text
        /// colour.
        /// </summary>
        private static Color[] fgCol = new Color[]
        {
            Color.Red,
            Color.Orange,
            Color.Yellow,
            SystemColors.ControlText
        };

        /// <summary>
        /// Set on the first pass of SyncToWmiDataOnly; after that only statistics and the name are
        /// copied from WMI.
        /// </summary>
        private bool _syncedToEfx;
        private EFX_PortGroup.GroupTypeEnum _type;
        /// <summary>
        /// Last status logged; compared with the WMI status on each UpdateData so only transitions
        /// are reported.
        /// </summary>
        private EFX_PortGroup.StatusEnum _groupState = EFX_PortGroup.StatusEnum._FullyOperational;

        private PortGroupExpando _expando;

        /// <summary>
        /// Third-party Init with one VLAN and one port: no WMI group is created and the object is
        /// registered with the managers without being enqueued.
        /// </summary>
        internal PortGroup()
        {
            // 'Null group' for adding groups and destroying groups
            Init(vlansPerDirectGroup, portsPerDirectgroup, EFX_PortGroup.GroupTypeEnum._VlanGroup, thirdParty:true);
        }

        /// <summary>
        /// The VLAN limit comes from MaxNetworkAdapterIds and the team port limit from MaxPortIds,
        /// while VLAN groups are held to one port each. The lists do not exist yet, so SyncToWmi
        /// must run with data first: SyncToWmiDataOnly creates them before the member refresh uses
        /// them. Registration and enqueueing come last, once the members are in place.
        /// </summary>
        internal PortGroup( EFX_PortGroup wpg, RootViewControl root ) : base( wpg.Name, root )
        {
            if (wpg == null)
            {
                throw new ArgumentNullException( "wpg" );
            }
            _wmiObj.PortGroup = wpg;
            _type = wpg.GroupType;
            _isThirdParty = false;

            vlansPerGroup = wpg.MaxNetworkAdapterIds;
            portsPerVlan = portsPerDirectgroup;
            portsPerTeam = wpg.MaxPortIds;

            // A configuration change only marks the group for rescan; the next UpdateData or
            // UpdateDisplay acts on it.
            ConfigurationChanged += new ConfigurationChangedNotification(this_ConfigurationChanged);

            SyncToWmi( true );
            AddToManagers( enqueue : true );
        }

        /// <summary>
        /// Non-third-party Init asks WMI to create the group, so this throws EfxException when the
        /// host is not connected or lacks the minimum EFX support.
        /// </summary>
        internal PortGroup( string name, EFX_PortGroup.GroupTypeEnum type, RootViewControl root ) : base( name, root )
        {
            // New group - with max vlans or ports
            Init( TargetHost.MaxVLANsPerGroup, TargetHost.MaxPortsPerGroup, type, false );
        }

        /// <summary>
        /// Zero VLAN capacity and one port slot, third-party, so no WMI call is made.
        /// </summary>
        internal PortGroup( string name, RootViewControl root )
            : base(name, root)
        {
            // Temp group - no max
            Init(0, portsPerDirectgroup, EFX_PortGroup.GroupTypeEnum._Direct, thirdParty:true);
        }

        /// <summary>
        /// A direct group takes its WMI id from the port id, which is what GetWmiPortGroup searches
        /// on. Because _syncedToEfx is still false, SyncToWmiDataOnly then replaces the lists, and
        /// RefreshPorts fills _ports again from the port ids WMI reports for the group.
        /// </summary>
        internal PortGroup( PhysicalPort port, RootViewControl root ) : base( string.Empty, root )
        {
            // Physical port grouped by itself with nothing else
            if (port == null)
            {
                throw new ArgumentNullException( "port" );
            }
            _type = EFX_PortGroup.GroupTypeEnum._Direct;
            _isThirdParty = false;
            _wmiId = port.PortId;
            vlansPerGroup = 1;
            portsPerVlan = 1;
            portsPerTeam = 1;
            // Lists must exist before AddItem, which appends the port and hooks its events.
            _ports = new List<PhysicalPort>( 1 );
            _vlans = new List<Vlan>();
            AddItem( port );
            GetWmiPortGroup();
            SyncToWmi( true );
            AddToManagers( enqueue : true );
        }
        
        /// <summary>
        /// Cleanup is skipped when the object is already in the Disposing state; base.Dispose runs
        /// in every case.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if (WmiState != State.Disposing)
            {
                if (disposing)
                {
                    // Only non-third-party groups were enqueued by AddToManagers, so only they are
                    // dequeued.
                    if (!ThirdParty)
                    {
                        Dequeue();
                    }
                    Root.RemoveFromExpandoList( this );
                    Root.RemoveFromGroupManager( this );
                    _vlans.Clear();
                    _ports.Clear();
                }
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Every group joins the group manager and expando list; only a non-third-party group with
        /// enqueue true also enters the update queue.
        /// </summary>
        private void AddToManagers( bool enqueue )
        {
            Root.AddToGroupManager( this );
            Root.AddToExpandoList( this );
            if (!ThirdParty)
            {
                if (enqueue)
                {
                    Enqueue();
                }
            }
        }

        /// <summary>
        /// Worked example: the null group calls this with 1 and 1, giving _maxVlans 1, _maxPorts,
        /// portsPerTeam and portsPerVlan 1, and a port list of capacity 1. A third-party group
        /// stops after creating the lists and registering. Otherwise the group is created in the
        /// driver, its WMI object fetched, named, registered and enqueued, and its state set to OK.
        /// </summary>
        private void Init( ulong maxVlans, ulong maxPorts, EFX_PortGroup.GroupTypeEnum type, bool thirdParty )
        {
            _type = type;
            _isThirdParty = thirdParty;

            _maxVlans = vlansPerGroup = (uint) maxVlans;
            // The ulong limits are narrowed to uint here and to int for the list capacities.
            _maxPorts = portsPerTeam = portsPerVlan = (uint) maxPorts;

            _ports = new List<PhysicalPort>( (int) maxPorts );

            if (ThirdParty)
            {
                _vlans = new List<Vlan>();
                AddToManagers( enqueue : false );

                return;
            }

            _vlans = new List<Vlan>( (int) maxVlans );
            _activePorts = new List<ulong>( (int) _maxPorts );
            _standbyPorts = new List<ulong>( (int) _maxPorts );

            // The lists are already built when this check throws, so a failed create still leaves
            // a usable empty object to the caller's catch.
            if (!TargetHost.SupportsMinimumEfx || !TargetHost.IsConnected)
            {
                throw new EfxException( "Not connected or no EFX. Cannot call WMI to create a new group" );
            }

            uint result;
            try
            {
                // The group type is passed as its byte value; the driver returns the new id and a
                // status code.
                TargetHost.EFXRoot.EFX_Root_CreatePortGroup( (byte) type, out _wmiId, out result );

                // A reported error or an id of 0 both count as failure; 0 is also the "no id yet"
                // value used elsewhere.
                if (EFX.IsError( result ) || _wmiId == 0)
                {
                    throw new EfxException( "Could not create a new port group. Error:" + EFX.ToCC( result ).ToString() );
                }
                GetWmiPortGroup();
                _wmiObj.PortGroup.EFX_PortGroup_SetName( Name, out result );
                AddToManagers( enqueue : true );

                ChangeWmiState( State.OK );
            }
            catch (ManagementException mex)
            {
                // WMI transport failures are rewrapped so callers only need to catch EfxException.
                throw new EfxException( "Cannot create the new group - refer to inner exception.", mex );
            }
        }

        /// <summary>
        /// Does nothing when the host does not answer a ping. Otherwise fetches the single WMI
        /// group matching the type and id, marks the state OK, or marks it NotFound and throws
        /// EfxException.
        /// </summary>
        private void GetWmiPortGroup()
        {
            if (!TargetHost.Ping())
            {
                return;
            }

            // Having no WMI object before this fetch sets Rescan, so the next UpdateData also
            // refreshes the name and caption.
            if (_wmiObj.PortGroup == null)
            {
                Rescan = true;
            }

            _wmiObj.PortGroup = EFX_PortGroup.GetExactlyOne( TargetHost.WMIConnection, _type, _wmiId, _queryExceptionHandler );

            if (_wmiObj.PortGroup != null)
            {
                ChangeWmiState( State.OK );
            }
            else
            {
                ChangeWmiState( State.NotFound );
                throw new EfxException( "Cannot get WMI group " + _wmiId.ToString() );
            }
        }

        private delegate void RefreshWmiHandler( EFX_PortGroup pg );

        // Called to update with data from an external query - i.e. efx_util.exe
        internal void RefreshWmi( EFX_PortGroup pg )
        {
            if (InvokeRequired)
            {
                RefreshWmiHandler refreshWmi = new RefreshWmiHandler( RefreshWmi );
                Invoke( refreshWmi, new object[] { pg } );
                return;
            }
            _wmiObj.PortGroup = pg;
            SyncToWmi( doData: true );
        }

        /// <summary>
        /// Statistics and the name are copied on every call. The first call fixes id, type and
        /// limits: a _Direct group gets 1 VLAN and 1 port, a VLAN group gets vlansPerGroup and
        /// portsPerVlan, and the three team types get vlansPerGroup and portsPerTeam. It then
        /// replaces all four lists, dropping any members already listed so SyncToWmi can refill
        /// them from WMI.
        /// </summary>
        private void SyncToWmiDataOnly()
        {
            if (_wmiObj.PortGroup == null)
            {
                return;
            }

            EFX_PortGroup wpg = _wmiObj.PortGroup;

            _stats.Update( wpg );

            Name = wpg.Name;
            if (_wmiId == 0 || !_syncedToEfx)
            {
                _wmiId = wpg.Id;
                _type = wpg.GroupType;
                _syncedToEfx = true;

                switch (wpg.GroupType)
                {
                case EFX_PortGroup.GroupTypeEnum._Direct:
                    _maxVlans = 1;
                    _maxPorts = 1;
                    break;
                case EFX_PortGroup.GroupTypeEnum._VlanGroup:
                    _maxVlans = vlansPerGroup;
                    _maxPorts = portsPerVlan;
                    break;

                case EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup:
                case EFX_PortGroup.GroupTypeEnum._DynamicLinkAggregation:
                case EFX_PortGroup.GroupTypeEnum._StaticLinkAggregation:
                    _maxVlans = vlansPerGroup;
                    _maxPorts = portsPerTeam;
                    break;
                }
                _activePorts = new List<ulong>( (int) _maxPorts );
                _standbyPorts = new List<ulong>( (int) _maxPorts );
                _vlans = new List<Vlan>( (int) _maxVlans );
                _ports = new List<PhysicalPort>( (int) _maxPorts );
            }
        }

        /// <summary>
        /// VLANs are reconciled before ports, and port IP addresses are refreshed only after the
        /// port list matches WMI. Passing false skips the identity and limit step, which
        /// UpdateDisplay does because UpdateData has already run it.
        /// </summary>
        private void SyncToWmi( bool doData )
        {
            if (_wmiObj.PortGroup == null)
            {
                return;
            }
            if (doData)
            {
                SyncToWmiDataOnly();
            }

            EFX_PortGroup wpg = _wmiObj.PortGroup;

            RefreshVlans();
            RefreshPorts();

            foreach (PhysicalPort pp in Ports)
            {
                // Need to update IP addresses from NDIS handle
                pp.RefreshIPAddresses();
            }

            // Only the first NumActivePortIds and NumStandbyPortIds entries of each WMI array are
            // used, so slots past those counts are ignored.
            _activePorts.Clear();
            for (uint i = 0; i < wpg.NumActivePortIds; ++i)
            {
                _activePorts.Add( wpg.ActivePortIds[i] );
            }
            _standbyPorts.Clear();
            for (uint i = 0; i < wpg.NumStandbyPortIds; ++i)
            {
                _standbyPorts.Add( wpg.StandbyPortIds[i] );
            }
            _keyPort = wpg.KeyPortId;

            ChangeWmiState( State.OK );
        }

        /// <summary>
        /// Synchronise the PortGroup's parameters with the new information provided.
        /// </summary>
        private bool RefreshPorts()
        {
            // Example: members {A, B} and WMI ids {B, C}: B is found and struck from the removal
            // copy, C is queued for adding, then A is unhooked through RemoveItem and C is fetched
            // from Root and added. Ports already present are left untouched. Always returns true.
            EFX_PortGroup wmi = _wmiObj.PortGroup;

            int numPorts = (int) wmi.NumPortIds;
            List<ulong> addPorts = new List<ulong>( numPorts );
            List<PhysicalPort> removePorts = new List<PhysicalPort>( _ports );

            for (int i = 0; i < numPorts; i++)
            {
                ulong pid = wmi.PortIds[i];
                PhysicalPort port = FindPort( pid );
                if (port == null)
                {
                    addPorts.Add(pid);
                }
                else
                {
                    removePorts.Remove( port );
                }
            }

            // removePortIDs now only contains ports no longer based per this group
            while (removePorts.Count > 0)
            {
                // Taking the first entry each time drains the copy without disturbing the loop
                // count.
                PhysicalPort port = removePorts[0];
                removePorts.RemoveAt( 0 );
                RemoveItem( port );
            }
            removePorts = null;

            // addPorts now only contains ports not currently based in this group
            foreach (ulong pp in addPorts)
            {
                // Root supplies the port object for the id; AddItem then sets its group and hooks
                // its events.
                PhysicalPort port = Root.GetPort( this, pp );
                AddItem( port );
            }

            return true;
        }

        /// <summary>
        /// Synchronise the PortGroup's parameters with the new information provided.
        /// </summary>
        private bool RefreshVlans()
        {
            // Same reconcile as RefreshPorts, keyed on NetworkAdapterId. Stale VLANs are disposed
            // rather than passed to RemoveItem, and new ones are built from this group, the WMI
            // object and the adapter id, with the result not kept here. Always returns true.
            EFX_PortGroup wmi = _wmiObj.PortGroup;
            int numVlans = (int) wmi.NumNetworkAdapterIds;
            List<ulong> addVLanIds = new List<ulong>( numVlans );
            List<Vlan> removeVLans = new List<Vlan>( _vlans );

            for (int i = 0; i < numVlans; i++)
            {
                ulong eaid = wmi.NetworkAdapterIds[i];
                Vlan vl = FindVlan( eaid );
                if (vl == null)
                {
                    addVLanIds.Add( eaid );
                }
                else
                {
                    removeVLans.Remove( vl );
                }
            }
            // removeNAIDs now only contains NAIDs no longer based per this group
            while (removeVLans.Count > 0)
            {
                Vlan vl = removeVLans[0];
                removeVLans.RemoveAt( 0 );
                vl.Dispose();
            }
            removeVLans = null;
            // addPorts now only contains ports not currently based in this group
            foreach (ulong ea in addVLanIds)
            {
                new Vlan( this, wmi, ea, Root );
            }

            return true;
        }

		/// <summary>
		/// Determine whether or not this group contains the given Vlan
		/// </summary>
		/// <param name="id">Vlan id to search for</param>
		/// <returns>True if the VLAN is a member of this PortGroup, false otherwise</returns>
        private bool ContainsVlanId( ulong id )
        {
            return (FindVlan( id ) != null);
        }

        /// <summary>
        /// Linear search; returns the first VLAN with that adapter id, or null.
        /// </summary>
        internal Vlan FindVlan( ulong id )
        {
            foreach (Vlan v in _vlans)
            {
                if (v.NetworkAdapterId == id)
                {
                    return v;
                }
            }
            return null;
        }

		/// <summary>
		/// Determine whether or not this group contains the given physical port
		/// </summary>
		/// <param name="id">Port to search for</param>
		/// <returns>True if the port is a member of this PortGroup, false otherwise</returns>
        private bool ContainsPortId( ulong id )
        {
            return (FindPort( id ) != null);
        }

        /// <summary>
        /// Find the first port with specified ID
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        private PhysicalPort FindPort( ulong id )
        {
            // Linear search by PortId; null when no member matches.
            foreach (PhysicalPort p in _ports)
            {
                if (p.PortId == id)
                {
                    return p;
                }
            }
            return null;
        }

        /// <summary>
        /// Shows the teamable adapters and returns false on cancel. For each checked port, the port
        /// is removed from its current group, that group is disposed, and the port is added here
        /// without resizing, then the group is enqueued. The expando is held in update mode around
        /// the whole batch. Returns true only when at least one port was checked.
        /// </summary>
        internal bool SelectAndAddAdapter( IWin32Window owner )
        {
            PortGroupExpando pge = Expando;
            AddAdapterDialog aad = new AddAdapterDialog( Name, Root.TeamableAdapters );
            DialogResult dr = aad.ShowDialog( owner );
            if (dr != DialogResult.OK)
            {
                return false;
            }

            pge.BeginUpdate();

            List<PhysicalPort> ports = aad.CheckedPorts;
            foreach (PhysicalPort pp in ports)
            {
                Log( EventLog.LogLevel.Info, string.Format( "Add adapter {0} to team {1}", pp.Name, Name ) );
                Root.BeginAdapterExpandoUpdate();
                PortGroup pg = pp.Group;
                // The old group is disposed after the port leaves it, so it no longer appears in
                // the managers.
                pg.RemovePort( pp );
                pg.Dispose();
                Add( pp, resize : false );
                Root.AddToExpando( this );
                Enqueue();
                Root.EndAdapterExpandoUpdate();
            }

            pge.EndUpdate();

            if (ports.Count >= 1)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The constructor that wraps an existing WMI object subscribes this_ConfigurationChanged,
        /// so raising the event marks that group for rescan.
        /// </summary>
        internal delegate void ConfigurationChangedNotification( ObjectBase sender );
        internal event ConfigurationChangedNotification ConfigurationChanged;
        internal void RaiseConfigurationChanged( ObjectBase ob )
        {
            if (ConfigurationChanged != null)
            {
                ConfigurationChanged( ob );
            }
        }

        /// <summary>
        /// Remove the adapter from this FT or VLAN team, and place it in its own new team
        /// </summary>
        /// <param name="pp">Adapter to remove</param>
        /// <returns>False if User cancelled, True for yes</returns>
        internal bool RemoveAdapter( PhysicalPort pp )
        {
            // WarnOnAdapterRemove drives the prompt. When it is 0 the dialog's "show in future"
            // choice is stored as 1 or 2, whether or not the user answers Yes; any answer other
            // than Yes returns false with nothing changed.
            SettingsManager sm = new SettingsManager();
            Properties.Settings settings = sm.GetCurrentSettings();
            if (Const.ShowWarning( settings.WarnOnAdapterRemove ))
            {
                YesNoDialog ynd = new YesNoDialog( Sam.Properties.Resources.strRemoveThisAdapterTitle, Sam.Properties.Resources.strRemoveThisAdapter, settings.WarnOnAdapterRemove );
                DialogResult dr = ynd.ShowDialog( this );

                if (settings.WarnOnAdapterRemove == 0)
                {
                    settings = sm.BeginSaveSettings();
                    settings.WarnOnAdapterRemove = ynd.ShowWarningInFuture ? 1 : 2;
                    sm.EndSaveSettings();
                }

                if (dr != DialogResult.Yes)
                {
                    return false;
                }
            }
            Log( EventLog.LogLevel.Debug, string.Format( "{0} {1} {2} {3}", Sam.Properties.Resources.strRemovingAdapter, pp.Name, (IsTeam ? Sam.Properties.Resources.strfromTeam : Sam.Properties.Resources.strfromVLAN), Name ) );

            // The port leaves this group, its expando row is removed, and Root places it back in a
            // basic group.
            pp.RemoveFromGroup();
            Expando.RemovePhysicalPort( pp );
            Root.ReturnPortToBasicGroup( pp );

            return true;
        }

        /// <summary>
        /// False when no WMI object is held, as well as when the driver reports no RSS support.
        /// </summary>
        internal bool IsRSSSupported
        {
            get
            {
                if (_wmiObj.PortGroup == null)
                {
                    return false;
                }

                return _wmiObj.PortGroup.RssSupported;
            }
        }

		/// <summary>
		/// Determine whether or not the given physical port is a member of this team
		/// </summary>
		/// <param name="pp">Port to check</param>
		/// <returns>True if the port is a member of this team, false otherwise</returns>
        internal bool IsTeamedPort( PhysicalPort pp )
        {
            // Membership is by PortId, and any non-team group answers false even if the port is in
            // it.
            if (!Utilities.IsTeamType(_type))
            { 
                return false;
            }
            return ContainsPortId( pp.PortId );
        }

		/// <summary>
		/// Determine whether or not the given physical port is the active port of this team
		/// </summary>
		/// <param name="pp">Port to check</param>
		/// <returns>True if the port is the active port, false otherwise</returns>
        internal bool IsActivePort( PhysicalPort pp )
        {
            if (!Utilities.IsTeamType(_type))
            {
                return false;
            }
            // Answers from the ids captured on the last SyncToWmi, not from a live WMI query.
            return _activePorts.Contains( pp.PortId );
        }

        /// <summary>
        /// Determine whether or not the given physical port is the standby port of this team
		/// </summary>
		/// <param name="pp">Port to check</param>
		/// <returns>True if the port is the standby port, false otherwise</returns>
        internal bool IsStandbyPort( PhysicalPort pp )
        {
            if (!Utilities.IsTeamType(_type))
            {
                return false;
            }
            return _standbyPorts.Contains( pp.PortId );
        }

        /// <summary>
        /// Determine whether or not the given physical port is the key port of this team
		/// </summary>
		/// <param name="pp">Port to check</param>
		/// <returns>True if the port is the key port, false otherwise</returns>
        internal bool IsKeyPort( PhysicalPort pp )
        {
            if (!Utilities.IsTeamType(_type))
            {
                return false;
            }
            // Compared with the key port id captured on the last SyncToWmi.
            return (_keyPort == pp.PortId);
        }

        /// <summary>
        /// Runs later as a queued action with the target port in CallData. The backing object is
        /// checked first and its error returned unchanged. After the call the WMI object is fetched
        /// again to pick up the new key port, and a failed fetch is ignored so the SetKeyPort
        /// result still reaches the caller.
        /// </summary>
        private uint _SetKeyPort( DataAction data)
        {
            PhysicalPort pp = (PhysicalPort) data.CallData;

            uint result;
            result = ValidateBackingObjectImmediate( ObjectType.FT_Team );
            if (EFX.IsError( result ))
            {
                return result;
            }

            result = 0xFFFFFFFF;
            _wmiObj.PortGroup.EFX_PortGroup_SetKeyPort( pp.PortId, out result );

            try
            {
                GetWmiPortGroup();
            }
            catch (EfxException)
            {// ignore
            }
            return result;
        }

		/// <summary>
		/// Changes the PortGroup's key port to the specified port
		/// </summary>
		/// <param name="pp">PhysicalPort in the group that should become the new key port</param>
        internal void SetKeyPort( PhysicalPort pp, DataAction.MethodCompleteNotification callback, object userData )
        {
            // For a non-team group the callback, if any, gets 0xFFFFFFFF at once and nothing is
            // queued; otherwise completion is reported by the queued action.
            if (!Utilities.IsTeamType(_type))
            {
                if (callback != null)
                {
                    callback(0xFFFFFFFF, userData);
                }
                return;
            }
            PushAction( _SetKeyPort, pp, callback, userData );
        }

        /// <summary>
        /// Example output: "Team A nPorts:2 nVlans:1".
        /// </summary>
        public override string ToString()
        {
            return string.Format( "{0} nPorts:{1} nVlans:{2}", Name, _ports.Count, _vlans.Count );
        }

        /// <summary>
        /// Always asks the base class about FT_Team, whatever type is passed, and returns false
        /// only when the base refuses. Third-party groups just clear Rescan. Others refetch the WMI
        /// object (a fetch failure leaves the last one in place), copy data, refresh the name and
        /// caption on rescan, copy the memo and log team status changes.
        /// </summary>
        internal override bool UpdateData( ObjectType type, bool force )
        {
            if (!base.UpdateData( ObjectType.FT_Team, force ))
            {
                return false;
            }
            bool result;
            
            if (!ThirdParty)
            {
                try
                {
                    GetWmiPortGroup();
                }
                catch (EfxException)
                {
                    // Can happen if we attempt to update during a change to a team
                    // ignore
                }

                SyncToWmiDataOnly();

                if (_wmiObj.PortGroup != null)
                {
                    if (Rescan)
                    {
                        SetProperty( Index.Name, _wmiObj.PortGroup.Name );
                        if (Expando != null)
                        {
                            Expando.Caption = Name;
                        }
                    }
                    Memo = _wmiObj.PortGroup.Memo;

                    // FT groups trap status changes
                    if (Utilities.IsTeamType(_wmiObj.PortGroup.GroupType))
                    {
                        // _groupState starts as _FullyOperational, so only a change away from that value is
                        // logged. Repeated updates with an unchanged status stay silent.
                        if (_wmiObj.PortGroup.Status != _groupState)
                        {
                            // Example: a status whose integer value is 2 logs at Minor with "is in
                            // a degraded state", colours the caption yellow and shows the third
                            // tooltip.
                            int i = (int) _wmiObj.PortGroup.Status;
                            Log( _stateLL[i], "Fault-tolerant team \"" + Name + "\" " + _stateNames[i] );
                            _groupState = _wmiObj.PortGroup.Status;
                            Expando.SetCaptionColor( fgCol[i] );
                            Expando.SetBarTooltip( StateTips[i] + Environment.NewLine + @"Right-click to access the team-specific menu." );
                        }
                    }
                }
            }
            result = true;

            Rescan = false;

            return result;
        }

        /// <summary>
        /// Member lists are resynced from the held WMI object without refetching it, and the detail
        /// page sees Rescan before it is cleared.
        /// </summary>
        internal override void UpdateDisplay()
        {
            SyncToWmi( doData: false);

            if (_detail != null)
            {
                _detail.UpdateDisplay( _wmiObj, Rescan );
                _detail.StateChange( ObjectType.FT_Team, WmiState );
            }
            Rescan = false;
        }

        public void BuildReport( ReportBuilder rb )
        {
            rb.H1( Name );
            if (_detail != null)
            {
                rb.Indent++;
                _detail.BuildReport( rb );
                rb.Indent--;
            }
        }

        /// <summary>
        /// Wraps BuildReport in a complete report titled "Team".
        /// </summary>
        public string Report( ReportBuilder.ReportFormat fmt )
        {
            ReportBuilder rb = new ReportBuilder( "Team", fmt );
            rb.BeginReport();
            BuildReport( rb );
            return rb.EndReport();
        }

        /// <summary>
        /// Propagates the mode to every VLAN, every port and the detail page when it exists.
        /// </summary>
        internal override bool EnhancedMode
        {
            set
            {
                foreach (Vlan vl in _vlans)
                {
                    vl.EnhancedMode = value;
                }
                foreach (PhysicalPort pp in _ports)
                {
                    pp.EnhancedMode = value;
                }
                if (_detail != null)
                {
                    _detail.EnhancedMode = value;
                }
            }
        }

        internal EFX_PortGroup.GroupTypeEnum GroupType
        {
            get
            {
                return _type;
            }
        }

        internal EFX_PortGroup.StatusEnum GroupState
        {
            get
            {
                if (_wmiObj.PortGroup == null)
                {
                    // No status: a value outside _Failed.._FullyOperational.
                    return (EFX_PortGroup.StatusEnum)byte.MaxValue;
                }
                return _wmiObj.PortGroup.Status;
            }
        }

        /// <summary>
        /// Only exact PortGroup instances go through these rules; anything else falls to the base
        /// comparison. Third-party and WMI groups never match each other. Two third-party groups
        /// match by their single ports' device ids, or by name ignoring case when either does not
        /// have exactly one port: "Temp" and "temp" with two ports each are equal. WMI groups match
        /// on group id and persistence.
        /// </summary>
        public override bool  Equals(object obj)
        {
            if (obj != null && obj.GetType() == typeof( PortGroup ))
            {
                PortGroup pg = (PortGroup)obj;
                if (pg.ThirdParty != ThirdParty)
                {
                    return false;
                }
                if (ThirdParty)
                {
                    // Unique in name and object Ids
                    if (pg.PortCount != 1 || _ports.Count != 1)
                    {
                        return string.Compare( pg.Name, Name, true ) == 0;
                    }
                    return Port0.DeviceId.Equals( pg.Port0.DeviceId );
                }
                return (pg.GroupId == _wmiId && pg.IsPersistent == IsPersistent);
            }

            return base.Equals( obj );
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal PortGroupExpando Expando
        {
            get
            {
                return _expando;
            }
            set
            {
                _expando = value;
            }
        }

        internal bool IsVLAN
        {
            get
            {
                return _type == EFX_PortGroup.GroupTypeEnum._VlanGroup;
            }
        }

        internal bool IsTeam
        {
            get
            {
                return Utilities.IsTeamType(_type);
            }
        }

        /// <summary>
        /// Every group type except _Direct is persistent, so removing a port from such a group also
        /// removes it in the driver.
        /// </summary>
        internal bool IsPersistent
        {
            get
            {
                return (_type != EFX_PortGroup.GroupTypeEnum._Direct);
            }
        }

        internal int PortCount
        {
            get
            {
                return _ports.Count;
            }
        }

        internal int VLANCount
        {
            get
            {
                return _vlans.Count;
            }
        }

        internal ulong GroupId
        {
            get
            {
                return _wmiId;
            }
        }

        /// <summary>
        /// The getter returns a copy. The setter rejects more ports than the current capacity
        /// (capacity 2 with 3 ports throws) and restores that capacity afterwards so it keeps
        /// serving as the limit.
        /// </summary>
        internal PhysicalPort[] Ports
        {
            get
            {
                return _ports.ToArray();
            }
            set
            {
                int capacity = _ports.Capacity;
                if (value.Length > capacity)
                {
                    throw new ArgumentOutOfRangeException( string.Format( "Max. ports is {0}, new set has {1}.", capacity, value.Length ) );
                }
                _ports.Clear();
                foreach (PhysicalPort pp in value)
                {
                    _ports.Add( pp );
                }
                _ports.Capacity = capacity;
            }
        }

        /// <summary>
        /// Matches by reference, unlike Contains, which compares PortId.
        /// </summary>
        internal bool IsAMember( PhysicalPort pp )
        {
            foreach (PhysicalPort p in _ports)
            {
                if (p == pp)
                {
                    return true;
                }
            }
            return false;
        }

        internal bool IsAMember( Vlan vl )
        {
            foreach (Vlan v in _vlans)
            {
                if (v == vl)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Null on an empty group; Equals and Discard rely on it for the first member.
        /// </summary>
        internal PhysicalPort Port0
        {
            get
            {
                if (_ports.Count == 0)
                {
                    return null;
                }
                return _ports[0];
            }
        }

        internal Vlan VLAN0
        {
            get
            {
                if (_vlans.Count == 0)
                {
                    return null;
                }
                return _vlans[0];
            }
        }

        /// <summary>
        /// Same copy and capacity rules as Ports, applied to the VLAN list.
        /// </summary>
        internal Vlan[] VLANs
        {
            get
            {
                return _vlans.ToArray();
            }
            set
            {
                int capacity = _vlans.Capacity;
                if (value.Length > capacity)
                {
                    throw new ArgumentOutOfRangeException( string.Format( "Max. VLANs is {0}, new set has {1}.", capacity, value.Length ) );
                }
                _vlans.Clear();
                foreach (Vlan vl in value)
                {
                    _vlans.Add( vl );
                }
                _vlans.Capacity = capacity;
            }
        }

        internal override bool ThirdParty
        {
            get
            {
                return _isThirdParty;
            }
        }

        /// <summary>
        /// The list capacity is the limit, so a full group refuses with a logged message. The port
        /// joins the local list first; third-party ports stop there with true. Otherwise the driver
        /// must answer, hand back the group and accept the port. On success ForceRefresh is called;
        /// every failure is logged and returns false.
        /// </summary>
        internal bool Add( PhysicalPort pp, bool resize )
        {
            if (_ports.Count >= _ports.Capacity)
            { 
                Log( EventLog.LogLevel.Major, "No space to add adapter \"{0}\" to team \"{1}\"", pp.Name, Name );
                return false;
            }
            AddItem( pp );
            if (pp.ThirdParty)
            {
                return true;
            }

            uint result;
            try
            {
                if (!TargetHost.Ping())
                {
                    Log( EventLog.LogLevel.Major, "Unable to access the host. Cannot add adapter \"{0}\" to team \"{1}\"", pp.Name, Name );
                    return false;
                }
                GetWmiPortGroup();
                if (_wmiObj.PortGroup == null)
                {
                    Log( EventLog.LogLevel.Major, "Cannot get team \"{0}\" information from the driver", Name );
                    return false;
                }

                _wmiObj.PortGroup.EFX_PortGroup_AddPort( pp.PortId, out result );
                if (EFX.IsError( result ))
                { 
                    Log( EventLog.LogLevel.Major, "Unable to add adapter \"{0}\" to team \"{1}\" (error: {2})", pp.Name, Name, EFX.ToCC( result ) );
                    return false;
                }
                ForceRefresh();
                return true;
            }
            catch (EfxException)
            {
                Log( EventLog.LogLevel.Major, "Cannot add port \"{0}\" to team \"{1}\" because of a WMI failure", pp.Name, Name );
                return false;
            }
            catch (ManagementException)
            {
                Log( EventLog.LogLevel.Major, "Cannot add port \"{0}\" to team \"{1}\" because of a WMI failure", pp.Name, Name );
                return false;
            }
        }

        /// <summary>
        /// Non-members return false. A missing WMI object is fetched once and, if still
        /// unavailable, the call returns false even for a direct group. Persistent groups must
        /// succeed in the driver first; direct groups only drop the port locally.
        /// </summary>
        internal bool RemovePort( PhysicalPort pp )
        {
            if (!_ports.Contains( pp ))
            {
                return false;
            }

            if (_wmiObj.PortGroup == null)
            {
                try
                {
                    GetWmiPortGroup();
                }
                catch (EfxException)
                {// ignore
                }
            }
            if (_wmiObj.PortGroup == null)
            {
                return false;
            }

            uint result;
            if (IsPersistent)
            {
                try
                {
                    _wmiObj.PortGroup.EFX_PortGroup_RemovePort( pp.PortId, out result );
                }
                catch (ManagementException)
                {
                    return false;
                }
                if (EFX.IsError( result ))
                {
                    Log( EventLog.LogLevel.Major, "Unable to remove network adapter \"{0}\" from team \"{1}\", error:{2}", pp.Name, Name, EFX.ToCC( result ) );
                    return false;
                }
            }

            RemoveItem( pp );
            return true;
        }

        /// <summary>
        /// Compares by PortId and throws on a null port.
        /// </summary>
        internal bool Contains( PhysicalPort pp )
        {
            if (pp == null)
            {
                throw new ArgumentNullException( "pp" );
            }
            for (int i = 0; i < _ports.Count; i++)
            {
                if (pp.PortId == _ports[i].PortId)
                {
                    return true;
                }
            }
            return false;
        }

        internal bool Contains( Vlan vl )
        {
            if (vl == null)
            {
                throw new ArgumentNullException( "vl" );
            }
            for (int i = 0; i < _vlans.Count; i++)
            {
                if (vl.NetworkAdapterId == _vlans[i].NetworkAdapterId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The VLAN must be a member by reference and its own Delete must succeed before it is
        /// disposed; otherwise false.
        /// </summary>
        internal bool DeleteVLAN( Vlan vl )
        {
            int i = 0;
            for (; i < _vlans.Count; i++)
            {
                if (_vlans[i] == vl)
                {
                    break;
                }
            }
            if (i == _vlans.Count)
            {
                return false;
            }
            if (!vl.Delete())
            {
                return false;
            }
            vl.Dispose();
            return true;
        }

        /// <summary>
        /// Reads the VLAN list capacity, which the constructors and SyncToWmiDataOnly set from the
        /// group limits.
        /// </summary>
        internal uint MaxVLANs
        {
            get
            {
                return ((uint) _vlans.Capacity);
            }
        }

        /// <summary>
        /// Non-displayable groups get no page. The page is built once on the owning thread, and
        /// DeleteUI clears it so a later call builds it again.
        /// </summary>
        internal override void CreateDetailPages()
        {
            if(!IsDisplayable)
                return;
            if (InvokeRequired)
            {
                Invoke( new MethodInvoker( CreateDetailPages ) );
                return;
            }
            if (_detail == null)
            {
                _detail = new PortGroupDetailPage( this );
                _detail.Dock = DockStyle.Fill;
            }
        }

        internal override void ShowDetailPage( Control parent )
        {
            CreateDetailPages();
            if (_detail != null)
            {
                SwapPages( parent, _detail );
            }
        }

        internal override bool IsSelectedDetail( Control parent )
        {
            return _detail != null && parent.Controls.Contains( _detail ) && _detail.Visible;
        }

        /// <summary>
        /// Both accessors throw, so any code reaching Group through a PortGroup-typed reference
        /// fails at run time.
        /// </summary>
        internal PortGroup Group
        {
            get
            {
                throw new InvalidOperationException( "Cannot use Group accessor from PortGroup class" );
            }
            set
            {
                throw (new InvalidOperationException( "Cannot use Group accessor from PortGroup class" ));
            }
        }

        /// <summary>
        /// Marks the group and all its current VLANs and ports busy or not busy together.
        /// </summary>
        internal void GroupBusy( bool busy )
        {
            Busy = busy;
            foreach (Vlan vl in _vlans)
            {
                vl.Busy = busy;
            }
            foreach (PhysicalPort pp in _ports)
            {
                pp.Busy = busy;
            }
        }
        
        /// <summary>
        /// Returns the new network adapter id, or 0 when the host is unreachable, the driver
        /// reports an error or WMI throws. No Vlan object is made here; RefreshVlans adds one when
        /// the id appears in NetworkAdapterIds.
        /// </summary>
        internal ulong CreateVLAN( string name, ushort tag, bool priority )
        {
            uint result;
            ulong naid = 0;
            EFX_PortGroup pg = GetPortGroup();
            if (pg == null)
            {
                return 0;
            }

            try
            {
                pg.EFX_PortGroup_CreateNetworkAdapter( priority, tag, out naid, out result );
                if (EFX.IsError( result ))
                {
                    Log( EventLog.LogLevel.Major, "Unable to create VLAN (tag={0}, priority={1})", tag, priority );
                    return 0;
                }
                return (naid);
            }
            catch (ManagementException)
            {
                Log( EventLog.LogLevel.Major, "Unable to create a VLAN for \"{0}\"", Name );
                return 0;
            }
        }       

        /// <summary>
        /// Tears down locally without deleting anything in the driver. The VLAN loop relies on
        /// disposing a Vlan taking it out of _vlans, while ports are removed explicitly and
        /// disposed.
        /// </summary>
        internal void Discard()
        {
            ChangeWmiState( State.Deleting );
            while (_vlans.Count > 0)
            {
                Vlan vl = VLAN0;
                vl.ChangeWmiState( State.Deleting );
                vl.Dispose();
            }
            while (_ports.Count > 0)
            {
                PhysicalPort pp = Port0;
                _ports.RemoveAt( 0 );
                pp.Dispose();
            }
            Dispose();
        }

        /// <summary>
        /// Returns with nothing changed when the host or WMI group cannot be reached. The group and
        /// its VLANs are marked Deleting before the driver delete. A WMI exception is only logged
        /// and the local teardown still runs; ports are unhooked through RemoveItem rather than
        /// disposed, unlike in Discard.
        /// </summary>
        internal void DeleteGroup()
        {
            EFX_PortGroup pg = GetPortGroup();
            if (pg == null)
            {
                return;
            }

            ChangeWmiState( State.Deleting );
            uint result;

            foreach (Vlan vl in VLANs)
            {
                vl.ChangeWmiState( State.Deleting );
            }
            try
            {
                pg.EFX_PortGroup_Delete( out result );
            }
            catch (ManagementException)
            {
                Log( EventLog.LogLevel.Major, "Cannot delete WMI group \"{0}\"", Name );
            }
            while (_vlans.Count > 0)
            {
                Vlan vl = VLAN0;
                vl.Dispose();
            }
            while (_ports.Count > 0)
            {
                RemoveItem( Port0 );
            }
            Dispose();
        }

        /// <summary>
        /// Because of the Conditional attribute, calls to this method are compiled only in DEBUG
        /// builds.
        /// </summary>
        [System.Diagnostics.Conditional( "DEBUG" )]
        internal void CheckGroupMembership( ObjectBase ob, bool isMember )
        {
            if (ob is Vlan)
            {
                foreach (Vlan vl in VLANs)
                {
                    if (vl == ob as Vlan)
                    {
                        return;
                    }
                }
            }
            else
            {
                foreach (PhysicalPort pp in Ports)
                {
                    if (pp == ob as PhysicalPort)
                    {
                        return;
                    }
                }
            }
        }

        internal override void Shutdown()
        {
        }

        internal override void DeleteUI()
        {
            _detail = null;
        }

        internal void AddObject( ObjectBase ob )
        {
            AddItem( ob );
        }

        internal void RemoveObject( ObjectBase ob )
        {
            RemoveItem( ob );
        }

        /// <summary>
        /// Sets the member's group to this one, adds it to the matching list and relays its four
        /// events through this group. A second call for the same object would list it twice and
        /// subscribe its handlers twice.
        /// </summary>
        private void AddItem( ObjectBase ob )
        {
            ob.Group = this;
            if (ob is PhysicalPort)
            {
                _ports.Add( ob as PhysicalPort );
            }
            else if (ob is Vlan)
            {
                _vlans.Add( ob as Vlan );
            }
            ob.UpdateComplete += new UpdateCompleteNotification( object_UpdateComplete );
            ob.StateChanged += new StateChangeNotification( object_StateChanged );
            ob.WmiError += new WmiErrorNotification( WmiErrorHandler );
            ob.EventLogEntry += new EventLogEntryNotification( object_EventLogEntry );
        }

        /// <summary>
        /// Unsubscribing with new delegates works because delegates to the same target and method
        /// compare equal. Only the first reference match is removed from the list.
        /// </summary>
        private void RemoveItem( ObjectBase ob )
        {
            ob.EventLogEntry -= new EventLogEntryNotification( object_EventLogEntry );
            ob.UpdateComplete -= new UpdateCompleteNotification( object_UpdateComplete );
            ob.StateChanged -= new StateChangeNotification( object_StateChanged );
            ob.WmiError -= new WmiErrorNotification( WmiErrorHandler );
            ob.Group = null;

            if (ob is PhysicalPort)
            {
                PortsRemove( ob as PhysicalPort );
            }
            else if (ob is Vlan)
            {
                VlansRemove( ob as Vlan );
            }
        }

        private void VlansRemove( Vlan vl )
        {
            for (int i = 0; i < _vlans.Count; i++)
            {
                if (_vlans[i] == vl)
                {
                    _vlans.RemoveAt( i );
                    return;
                }
            }
        }

        private void PortsRemove( PhysicalPort pp )
        {
            for (int i = 0; i < _ports.Count; i++)
            {
                if (_ports[i] == pp)
                {
                    _ports.RemoveAt( i );
                    return;
                }
            }
        }

        /// <summary>
        /// Passes member updates to the expando only when it exists and both this group and the
        /// member are displayable.
        /// </summary>
        void object_UpdateComplete( ObjectBase sender, ObjectBase.DataQueueStates oldValue, ObjectBase.DataQueueStates newValue )
        {
            if (_expando != null && IsDisplayable && sender.IsDisplayable)
            {
                _expando.ItemUpdated( this, sender );
            }
        }

        void object_StateChanged( ObjectBase sender, ObjectState.State prevState, ObjectState.State newState )
        {
            NotifyStateChanged( sender, prevState, newState );
        }

        private void WmiErrorHandler( ObjectBase sender, Exception ex, string query, bool noRecord )
        {
            NotifyError( sender, ex, query, noRecord );
        }

        bool object_EventLogEntry( ObjectBase sender, EventLog.LogLevel level, EventLogEntryType type, string message, out string reason )
        {
            return (NotifyEventLog( sender, level, type, message, out reason ));
        }

        /// <summary>
        /// Like GetWmiPortGroup but returns null instead of throwing, and changes neither the state
        /// nor Rescan.
        /// </summary>
        private EFX_PortGroup GetPortGroup()
        {
            if (!TargetHost.Ping())
            {
                return null;
            }
            _wmiObj.PortGroup = EFX_PortGroup.GetExactlyOne( TargetHost.WMIConnection, _type, _wmiId, _queryExceptionHandler );
            return _wmiObj.PortGroup;
        }

        private void this_ConfigurationChanged( ObjectBase sender )
        {
            Rescan = true;
        }
        #region IEquatable<PortGroup> Members

        /// <summary>
        /// Uses the object overload, so both share one set of equality rules.
        /// </summary>
        public bool Equals( PortGroup other )
        {
            return Equals( (object) other );
        }

        #endregion
    }
}
