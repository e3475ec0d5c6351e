/*
 * Wraps the EFX WMI classes in helper calls for NUnit tests: it finds and checks ports, port
 * groups, network adapters, PCI data and bootroms, and creates, changes and deletes them. Every
 * query goes through the public scope, which must be set before any call. Init must run next: it
 * loads the single EFX_Root into theRoot, reads the driver limits into the max fields, resets
 * port-group state and caches the port list. CreatePortGroup and the capacity checks rely on that
 * state. Most failures raise NUnit assertion exceptions, and the single-item lookups return null
 * when nothing matches. Changes made through WMI are confirmed by polling with sleeps until a
 * deadline.
 */
using System;
using System.Management;
using System.Collections.Generic;
using Velnedor.WMI.EFX;
using NUnit.Framework;
using System.Text;

namespace Velnedor.WMI.EFX
{
	/// <summary>
	/// Keeps shared state between calls (theRoot, the cached port list and driver limits), so one
	/// instance should be set up by Init and then reused.
	/// </summary>
	public class Facade
	{
		# region constants
		/// <summary>
		/// Has the same shape as Console.WriteLine(string, params object[]), so a format string and
		/// its arguments can be passed straight through.
		/// </summary>
		protected delegate void LogHandler( string fmt, params object[] p );
		/// <summary>
		/// TimeSpan ticks are 100 ns each, so 10000 ticks make one millisecond and oneSec is
		/// 10,000,000 ticks.
		/// </summary>
		protected const long oneMillisec = 10000;
		protected const long oneSec      = oneMillisec * 1000;
		/// <summary>
		/// Given in seconds. DoApply multiplies it by oneSec to build its polling deadline.
		/// </summary>
		protected long applyWait	     = 10;
		protected long stateWaitDelayMs  = 180000;
		/// <summary>
		/// Given in milliseconds and turned into ticks with oneMillisec; 30000 ms gives a 30-second
		/// deadline for the WMI query retry loops.
		/// </summary>
		protected long rootResetWaitMs   = 30000;
		#endregion constants
		#region members
		public ManagementScope scope = null;
		public ManagementScope cimScope = null;
		protected List< EFX_Root > objRoot = null;
		protected List< EFX_Port > objPort = null;
		protected List< EFX_PortGroup > objPortGroup = null;
		protected EFX_Root theRoot = null;
		protected EFX_Port aPort = null;
		protected ulong maxGroups = 0;
		protected ulong maxPorts = 0;
		protected ulong maxVLANs = 0;
		protected ulong maxPortsPerGroup = 0;
		protected ulong maxVLANsPerGroup = 0;
		protected string version = null;
		/// <summary>
		/// Counts calls to GetCapabilities, so the driver details are printed only on the first
		/// call.
		/// </summary>
		protected int accessCount = 0;
		public bool DebugDimensions = false;
		public bool DebugTestStart = false;
		protected LogHandler LogLine = new LogHandler( Console.WriteLine );
		#endregion members

		public enum FalconType
		{
			A1 = 1,
			B0 = 2
		}
		/// <summary>
		/// Default timeout used by the one-argument QuiescePort and AwakenPort overloads.
		/// </summary>
		private int _quiesceWaitSecs = 10;

		/// <summary>
		/// Asserts that PCI information exists for the port, then compares its DeviceId: A1 matches
		/// only 0x0703, and any other FalconType value is checked against 0x0710.
		/// </summary>
		public bool IsPortFalconXx( ulong id, FalconType ft )
		{
			EFX_PciInformation pi = GetPciInfoByPortId( id );
			Assert.IsNotNull( pi );
			if ( ft == FalconType.A1 )
				return ( pi.DeviceId == 0x0703 );
			else return ( pi.DeviceId == 0x0710 );
		}

		public enum PortType
		{
			Unknown = 0,
			Falcon = 1,
			Siena = 2,
			Huntington = 3
		}

		public EFX_PciInformation GetPciInfoByPortId( ulong id )
		{
			// The filter leaves out dummy instances. A port with no PCI record gives null; more
			// than one record fails the assertion.
			List< EFX_PciInformation > objPci = EFX_PciInformation.GetCollection( scope, "DummyInstance = false AND PortId = " + id );
			if ( objPci.Count == 0 )
				return null;
			Assert.That( objPci.Count == 1,
				"Expected 1 PciInformation instance when looking for port={0}, found {1}",
				id, objPci.Count );

			return objPci[ 0 ];
		}

		public EFX_Port GetPortById( ulong id )
		{
			// Same pattern as the PCI lookup: zero matches gives null, exactly one is returned,
			// and more than one fails the assertion.
			PortList objPort = EFX_Port.GetCollection( scope,
				"DummyInstance = false AND Id = " + id );
			if ( objPort.Count == 0 )
				return null;
			Assert.That( objPort.Count == 1,
				"Expected 1 instance when looking for port={0}, found {1}",
				id, objPort.Count );

			return objPort[ 0 ];
		}

		public void QuiescePorts( )
		{
			// Walks the port list cached by Init, not a fresh query, so ports that appeared after
			// Init are not covered.
			Assert.IsNotNull( objPort );
			foreach ( EFX_Port pp in objPort )
				QuiescePort( pp );
		}

		public void QuiescePort( EFX_Port pp )
		{
			Assert.IsNotNull( pp );
			// Refreshes first so an already quiescent port is skipped; the two-argument overload
			// would fail its assertion on such a port.
			pp.Refresh();
			if ( !pp.Quiescent )
				QuiescePort( pp, _quiesceWaitSecs );
		}

		public void QuiescePort( EFX_Port pp, int waitForSecs )
		{
			pp.Refresh();
			// Callers must pass a port that is still active, or this assertion fails before any
			// WMI call is made.
			Assert.That( !pp.Quiescent,
						 "Trying to quiesce port \"{0}\" which is already quiesced",
						 pp.Name );
			uint cc;
			pp.EFX_Port_Quiesce( out cc );
			Assert.That( !EFX.IsError( cc ), "Error {0} while trying to quiesce port \"{1}\"",
				cc, pp.Name );

			// The deadline is waitForSecs from now. The loop always sleeps at least once, then
			// polls every second until the port reports Quiescent or the deadline passes. With 10
			// seconds that is about ten polls.
			DateTime toLong = DateTime.Now.Add( new TimeSpan( 0, 0, waitForSecs ) );
			do
			{
				System.Threading.Thread.Sleep( 1000 ); // 1 sec
				pp.Refresh();
			}
			while ( !pp.Quiescent && DateTime.Now < toLong );
			// A timeout only shows up here, as an assertion failure naming the port and the wait.
			Assert.That( pp.Quiescent,
				"Failed to quiesce \"{0}\" after \"{1}\" seconds",
				pp.Name, waitForSecs );
			LogLine( " - Port {0}, \"{1}\" has been quiesced", pp.Id, pp.Name );
		}

		public void AwakenPorts( )
		{
			// Unlike QuiescePorts, this walks a fresh WMI query of all ports rather than the
			// cached list.
			PortList ports = EFX_Port.GetCollection( scope );
			Assert.IsNotNull( objPort );
			foreach ( EFX_Port pp in ports )
				AwakenPort( pp );
		}

		public void AwakenPort( EFX_Port pp )
		{
			// Only ports that are quiescent now are awakened, so calling this on an active port
			// does nothing.
			pp.Refresh();
			if ( pp.Quiescent )
				AwakenPort( pp, _quiesceWaitSecs );
		}

		public void AwakenPort( EFX_Port pp, int waitForSecs )
		{
			pp.Refresh();
			Assert.That( pp.Quiescent,
						 "Trying to awaken port \"{0}\" which is already awake",
						 pp.Name );
			uint cc;
			pp.EFX_Port_Awaken( out cc );
			Assert.That( !EFX.IsError( cc ), "Error {0} while trying to awaken port \"{1}\"",
				cc, pp.Name );

			// Mirrors the quiesce loop: one-second polls until the port is no longer quiescent or
			// waitForSecs have passed.
			DateTime toLong = DateTime.Now.Add( new TimeSpan( 0, 0, waitForSecs ) );
			do
			{
				System.Threading.Thread.Sleep( 1000 ); // 1 sec
				pp.Refresh();
			}
			while ( pp.Quiescent && DateTime.Now < toLong );
			Assert.That( !pp.Quiescent,
				"Failed to awaken \"{0}\" after \"{1}\" seconds",
				pp.Name, waitForSecs );
		}

		protected void DisableBootRoms( )
		{
			BootromList bootroms = EFX_Bootrom.GetCollection( scope );
			if ( bootroms.Count == 0 )
				return;

			foreach ( EFX_Bootrom br in bootroms )
			{
				// Read-only bootroms are skipped. ApplyChanges runs only when SetBootType
				// succeeded, and any other error is ignored without stopping the loop.
				if ( br.ReadOnly )
					continue;
				uint cc;
				br.SetBootType( EFX_Bootrom.BootTypeEnum._Disable, out cc );
				if ( !EFX.IsError( cc ) )
					br.EFX_Bootrom_ApplyChanges( out cc );
			}
		}

		protected EFX_PortGroup CreatePortGroup(
			EFX_PortGroup.GroupTypeEnum type,
			int nPorts, int nAdapters )
		{
			// Creates an empty group first (this needs theRoot from Init), then adds adapters and
			// ports to it.
			EFX_PortGroup pg = CreatePortGroup( type );
			List< EFX_Port > portList = EFX_Port.GetCollection( scope );
			// A negative nPorts skips this check. -1 later means "all ports" and is resolved
			// further down.
			if ( nPorts >= 0 && portList.Count < nPorts )
				throw new UTException( string.Format( "Asking for {0} ports, but we only have {1}",
					nPorts, portList.Count ) );
			// maxVLANsPerGroup comes from GetCapabilities, so Init must have run. A -1 passes this
			// check and is then raised to the limit; for example, with a limit of 4, -1 creates
			// four adapters.
			if ( nAdapters > (int)maxVLANsPerGroup )
				throw new UTException( string.Format( "Asking for {0} NetworkAdapters, but we have a limit of {1}",
					nAdapters, maxVLANsPerGroup ) );
			if (nAdapters == -1)
				nAdapters = (int)maxVLANsPerGroup;

			for ( int n = 0 ; n < nAdapters ; ++n )
			{
				ulong naid;
				uint cc;
				// Adapters are created without priority and with tags 1..nAdapters, so a later
				// call that reuses those tags in the same group may collide.
				pg.EFX_PortGroup_CreateNetworkAdapter( false, (ushort)(n + 1), out naid, out cc );
				Assert.That( !EFX.IsError( cc ),
					 "EFX_PortGroup_CreateNetworkAdapter failed with completion code {0}",
					 EFX.ToCC( cc ) );
				Assert.That( naid != 0,
					"EFX_PortGroup_CreateNetworkAdapter returned new id=0" );
			}

			// With -1, every port from the query is added. Otherwise the first nPorts ports in
			// query order are used, so which ports are chosen depends on WMI ordering.
			if (nPorts == -1)
				nPorts = portList.Count;
			Assert.That( nPorts <= portList.Count );

			for ( int n = 0; n < nPorts; ++n )
			{
				uint cc;
				Assert.IsNotNull( portList[ n ] );
				pg.EFX_PortGroup_AddPort( portList[ n ].Id, out cc );
				Assert.That( !EFX.IsError( cc ),
					 "EFX_PortGroup_AddPort failed with completion code {0}",
					 EFX.ToCC( cc ) );
			}

			// Reads the group again so the logged port and adapter counts reflect what was added,
			// not the empty object created at the start.
			pg = GetPortGroupById( pg.Id );
			LogLine( "Created a {0} group with {1} ports and {2} adapters",
				type, pg.NumPortIds, pg.NumNetworkAdapterIds );
			return pg;
		}

		public void CreateMaxPortGroups( EFX_PortGroup.GroupTypeEnum type, int nAdapters )
		{
			List< EFX_PortGroup > portGroups = EFX_PortGroup.GetCollection( scope );
			// Only the shortfall is created, and the count is taken without a filter. For example,
			// with maxGroups 8 and 3 existing groups, five new groups are made, each with no
			// ports.
			for ( ulong i = (ulong)portGroups.Count; i < maxGroups; ++i )
				CreatePortGroup( type, 0, nAdapters );
		}

		public string MakePortGroupQuery( ulong id )
		{
			// Builds a WQL filter for one real group. Dummy instances and GroupType 0 are left
			// out. For id 5 the filter ends "AND Id = 5".
			return "DummyInstance = false AND NOT GroupType = 0 AND Id = " + id;
		}

		public EFX_PortGroup CreatePortGroup( EFX_PortGroup.GroupTypeEnum type )
		{
			// Takes a snapshot of the existing non-zero-type groups before creating one, so the
			// new id can be checked for reuse.
			List< EFX_PortGroup > objPreGroup = EFX_PortGroup.GetCollection( scope, "not GroupType = 0" );
			ulong id;
			uint cc;
			// The enum value is cast to byte because the WMI method takes the group type as a
			// byte.
			theRoot.EFX_Root_CreatePortGroup( (byte)type, out id, out cc );
			Assert.That( !EFX.IsError( cc ), "EFX_Root_CreatePortGroup returned completion code {0}",
				EFX.ToCC( cc ) );
			Assert.That( 0 != id, "The new group id is unexpectedly 0" );
			foreach ( EFX_PortGroup pg in objPreGroup )
				Assert.That( pg.Id != id,
				"Newly created port group {0} appears to be already in existence", id );

			return GetPortGroupById( id );
		}

		public void DeletePortGroup( ulong id )
		{
			EFX_PortGroup pg = GetPortGroupById( id );
			uint cc;
			pg.EFX_PortGroup_Delete( out cc );
			Assert.That( !EFX.IsError( cc ), "EFX_PortGroup_Delete returned completion code {0}",
				EFX.ToCC( cc ) );
			// Checks with a fresh query that no group with that id is left after the delete.
			List< EFX_PortGroup > list = EFX_PortGroup.GetCollection( scope, MakePortGroupQuery( id ) );
			Assert.That( 0 == list.Count, "The port group has not been deleted (or the id got reused really quickly)" );
		}

		public void CheckPortGroupDoesNotExist( ulong id )
		{
			List< EFX_PortGroup > list = EFX_PortGroup.GetCollection( scope, MakePortGroupQuery( id ) );
			Assert.That( list.Count == 0, "Unexpectedly found group {0}", id );
		}

		public EFX_PortGroup GetPortGroupById( ulong id )
		{
			List< EFX_PortGroup > objPortGroup =
				EFX_PortGroup.GetCollection( scope, MakePortGroupQuery(id) );
			if ( objPortGroup.Count == 0 )
				return null;

			// Several matches for one id are logged before the assertion fails, so the test output
			// shows which instances clashed.
			if ( objPortGroup.Count != 1 )
			{
				LogLine( "In response to :" + MakePortGroupQuery( id ) );
				foreach ( EFX_PortGroup pg in objPortGroup )
					LogLine( " PG {0} dummy={2} id={1} path=" + pg.Path, pg.Name, pg.Id );

				Assert.That( objPortGroup.Count == 1,
					" Expected 1 instance when looking for group={0}, found {1}",
					id, objPortGroup.Count );
			}
			return objPortGroup[ 0 ];
		}

		public void CheckGroupContainsPort( EFX_PortGroup group, ulong portId )
		{
			Assert.IsNotNull( group );
			Assert.That( 0 != portId, "Invalid port id (0)" );
			// Linear scan of the first NumPortIds entries. Returning early means success; falling
			// out of the loop reaches a failing assertion.
			for ( uint n = 0; n < group.NumPortIds; ++n )
				if ( group.PortIds[ n ] == portId )
					return;
			Assert.That( false, "Port {0} is not a member of group {1}", portId, group.Id );
		}

		public void CheckGroupDoesNotContainPort( EFX_PortGroup group, ulong portId )
		{
			Assert.IsNotNull( group );
			Assert.That( 0 != portId, "Invalid port id (0)" );
			// Asserts on every entry, so any occurrence of portId fails.
			for ( uint n = 0; n < group.NumPortIds; ++n )
				Assert.That(group.PortIds[ n ] != portId,
					"Port {0} is unexpectedly not a member of group {1}", portId, group.Id );
		}

		public void CheckGroupContainsNetworkAdapter( EFX_PortGroup group, ulong adapterId )
		{
			Assert.IsNotNull( group );
			Assert.That( 0 != adapterId, "Invalid adapter id (0)" );
			// Same scan as CheckGroupContainsPort, over the adapter id array.
			for ( uint n = 0; n < group.NumNetworkAdapterIds; ++n )
				if ( group.NetworkAdapterIds[ n ] == adapterId )
					return;
			Assert.That( false, "Adapter {0} is not a member of group {1}", adapterId, group.Id );
		}

		public void CheckGroupDoesNotContainNetworkAdapter( EFX_PortGroup group, ulong adapterId )
		{
			Assert.IsNotNull( group );
			Assert.That( 0 != adapterId, "Invalid adapter id (0)" );
			for ( uint n = 0; n < group.NumNetworkAdapterIds; ++n )
				Assert.That( group.NetworkAdapterIds[ n ] != adapterId,
					"Adapter {0} is unexpectedly a member of group {1}", adapterId, group.Id );
		}

		public void AddPortToGroup( EFX_PortGroup group, ulong portId )
		{
			Assert.IsNotNull( group );
			Assert.That( portId != 0, "Invalid (0) port id" );
			uint cc;
			// The group passed in is not refreshed; only the assertion below re-reads it. Callers
			// that need the new port list must fetch the group again.
			group.EFX_PortGroup_AddPort( portId, out cc );
			Assert.That( !EFX.IsError( cc ),
			"EFX_PortGroup_addPort returned completion code {0}",
			EFX.ToCC( cc ) );
			// Confirms the group is still found by its id after the add.
			EFX_PortGroup new_pg = GetPortGroupById( group.Id );
			Assert.IsNotNull( new_pg );
		}

		/// <summary>
		/// Looks the group up by id first, so an unknown id makes the overload's non-null assertion
		/// fail.
		/// </summary>
		public void AddPortToGroup( ulong groupId, ulong portId )
		{
			AddPortToGroup( GetPortGroupById( groupId ), portId );
		}

		/// <summary>
		/// The group must hold exactly one port; that single port is taken to be the adapter's
		/// port. adapterId is used only in messages.
		/// </summary>
		public EFX_Port GetPortForNetworkAdapter(
			EFX_NetworkAdapter.GroupTypeEnum type, ulong groupId, ulong adapterId )
		{
			// The filter includes GroupType, so a group id that exists under another type gives
			// zero matches and fails the count assertion.
			string query = "DummyInstance = false AND GroupType = " + (byte)type + " AND Id = " + groupId;
			List< EFX_PortGroup > objPortGroup = EFX_PortGroup.GetCollection( scope, query );
			Assert.IsNotNull( objPortGroup );
			Assert.That( objPortGroup.Count == 1,
				"Expected 1 instance when looking for group type={2} group={0}, found {1}" +
				Environment.NewLine +
				" - query = {3}",
				groupId, objPortGroup.Count, type, query );

			// Walk down the path
			EFX_PortGroup pgroup = objPortGroup[ 0 ];
			Assert.That( pgroup.NumPortIds == 1,
				"To associate a port with NetworkAdapter {0} the group must have 1 port - group {1} has {2} ports",
				adapterId, groupId, pgroup.NumPortIds );
			Assert.That( pgroup.PortIds[ 0 ] != 0,
				"PortGroup with 1 port unexpectedly has PortIds[0] = 0" );
			List< EFX_Port > objPort = EFX_Port.GetCollection( scope,
				"DummyInstance = false AND Id = " + pgroup.PortIds[ 0 ] );
			Assert.IsNotNull( objPort );
			Assert.That( objPort.Count == 1, "Expected 1 instance when looking for port={0}, found {1}",
				pgroup.PortIds[ 0 ], objPort.Count );
			return objPort[ 0 ];
		}

		public bool IsNetworkAdapterFalconXx(
			EFX_NetworkAdapter.GroupTypeEnum type,
			ulong groupId, ulong adapterId, FalconType ft )
		{
			// Resolves the adapter to the single port of its group, then checks that port's PCI
			// DeviceId.
			EFX_Port p = GetPortForNetworkAdapter( type, groupId, adapterId );
			Assert.IsNotNull( p );
			return IsPortFalconXx( p.Id, ft );
		}

		public PortType GetNetworkAdapterPortType(
			EFX_NetworkAdapter.GroupTypeEnum type, ulong groupId, ulong adapterId )
		{
			EFX_Port p = GetPortForNetworkAdapter( type, groupId, adapterId );
			Assert.IsNotNull( p );
			EFX_PciInformation pci = GetPciInfoByPortId( p.Id );
			Assert.IsNotNull( pci );
			// Each family is matched on the high byte of DeviceId. For example, 0x0703 & 0xff00 =
			// 0x0700 gives Falcon, 0x0803 gives Siena, 0x0903 gives Huntington, and anything else
			// gives Unknown.
			const int FALCON_MASK  = 0xff00;
			const int FALCON_VALUE = 0x0700;
			const int SIENA_MASK   = 0xff00;
			const int SIENA_VALUE  = 0x0800;
			const int EF10_MASK    = 0xff00;
            const int EF10_VALUE   = 0x0900;
			const int MEDFORD_INF_VALUE = 0x6703;
			// 0x6703 is also treated as Falcon, and this test runs before the Siena and EF10
			// checks.
			if ( pci.DeviceId == MEDFORD_INF_VALUE || ( ( pci.DeviceId & FALCON_MASK ) == FALCON_VALUE && pci.DeviceId != 30586 ) )
				return PortType.Falcon;
			if ( (pci.DeviceId & SIENA_MASK) == SIENA_VALUE )
				return PortType.Siena;
			if ( ( pci.DeviceId & EF10_MASK ) == EF10_VALUE )
				return PortType.Huntington;
			return PortType.Unknown;
		}

		public bool SupportingTcpConnOffload(
			EFX_NetworkAdapter.GroupTypeEnum type, ulong groupId, ulong adapterId )
		{
			EFX_Port p = GetPortForNetworkAdapter( type, groupId, adapterId );
			Assert.IsNotNull( p );
			// The answer comes from the group's single port, read through
			// GetPortForNetworkAdapter, not from the adapter object.
			return p.TcpConnectionOffloadSupported;
		}

		public bool SupportingPowerStates(
			EFX_NetworkAdapter.GroupTypeEnum type, ulong groupId, ulong adapterId )
		{
			EFX_Port p = GetPortForNetworkAdapter( type, groupId, adapterId );
			Assert.IsNotNull( p );
			return p.WakeOnSupported;
		}

		public bool DoApply( EFX_NetworkAdapter na, string helps, out string err )
		{
			// Works on a freshly fetched copy, not on na, which is used only for its GroupId and
			// Id.
			EFX_NetworkAdapter objCurrent = GetNetworkAdapterById( na.GroupId, na.Id );
			if ( null == objCurrent )
			{
				err = "Object not found: " + helps;
				return false;
			}

			// When nothing is pending, the call returns false with a message instead of calling
			// ApplyChanges.
			if ( !objCurrent.ChangesNeedApplying )
			{
				err = "Changes do not need to be applied: " + helps;
				return false;
			}

			uint cc;
			objCurrent.EFX_NetworkAdapter_ApplyChanges( out cc );
			// An error from ApplyChanges raises an assertion rather than returning false. Only the
			// state checks afterwards report failure through err.
			Assert.That( !EFX.IsError( cc ),
				"EFX_NetworkAdapter_ApplyChanges returned completion code {0}",
				EFX.ToCC( cc ) );

			DateTime start = DateTime.Now;
			// The deadline is oneSec * applyWait ticks; 10,000,000 * 10 gives 10 seconds, polled
			// every 100 ms.
			DateTime end   = start.Add( new TimeSpan( oneSec * applyWait ) );
			while ( end > DateTime.Now )
			{
				objCurrent = GetNetworkAdapterById( na.GroupId, na.Id );
				if ( null == objCurrent )
				{
					err = "Object not found while polling: " + helps;
					return false;
				}

				// Pending changes seen on any poll fail at once rather than being retried.
				if ( objCurrent.ChangesNeedApplying )
				{
					err = "Changes still need to be applied after \"apply\": " + helps;
					return false;
				}

				// Success requires the Running state. The elapsed time is logged and err is set to
				// empty.
				if ( objCurrent.State == EFX_NetworkAdapter.StateEnum._Running )
				{
					LogLine( "Applied: {0} after {1}",
						helps,
						DateTime.Now.Subtract( start ) );
					err = string.Empty;
					return true;
				}
				System.Threading.Thread.Sleep( 100 );
			}

			err = string.Format( "Timed out after {0} secs while waiting for Running state: {1}",
				applyWait, helps );
			return false;
		}

		public EFX_NetworkAdapter CreateNetworkAdapter( EFX_PortGroup group, bool priority, ushort tag )
		{
			string query = "GroupId = " + group.Id;
			// Takes a snapshot of the group's adapters before creation so the returned id can be
			// checked for reuse.
			List< EFX_NetworkAdapter > lna = EFX_NetworkAdapter.GetCollection( scope, query );

			ulong id = 25555;
			uint cc;
			group.EFX_PortGroup_CreateNetworkAdapter( priority, tag, out id, out cc );
			Assert.That( !EFX.IsError( cc ), "EFX_PortGroup_CreateNetworkAdapter returned completion code {0}",
				EFX.ToCC( cc ) );
			Assert.That( 0 != id, "EFX_PortGroup_CreateNetworkAdapter returned new Id = 0" );
			Assert.That( id != 25555 );
			foreach ( EFX_NetworkAdapter na in lna )
				Assert.That( na.Id != id, "Newly created NetworkAdapter {0} seems to already exist in group {1}",
					id, group.Id );

			// Returns a fresh lookup, which is null if the new adapter cannot be found.
			return GetNetworkAdapterById( group.Id, id );
		}

		/// <summary>
		/// Both ids must be non-zero. The group is read again after the delete, so the
		/// membership check runs on the post-delete state.
		/// </summary>
		public void DeleteNetworkAdapter( ulong groupId, ulong adapterId )
		{
			Assert.That( 0 != groupId, "the group id is invalid (0)" );
			Assert.That( 0 != adapterId, "the adapter id is invalid (0)" );
			EFX_NetworkAdapter objCurrent = GetNetworkAdapterById( groupId, adapterId );
			EFX_PortGroup group = GetPortGroupById( objCurrent.GroupId );
			uint cc;
			objCurrent.EFX_NetworkAdapter_Delete( out cc );
			Assert.That( !EFX.IsError( cc ), "EFX_NetworkAdapter_Delete returned completion code {0}",
				EFX.ToCC( cc ) );
			CheckGroupDoesNotContainNetworkAdapter( GetPortGroupById( group.Id ), adapterId );
		}

		public EFX_NetworkAdapter GetNetworkAdapterById( ulong groupId, ulong adapterId )
		{
			// Both ids are needed: the filter matches GroupId and Id together and leaves out dummy
			// instances.
			NetworkAdapterList objNA =
				EFX_NetworkAdapter.GetCollection( scope,
				"DummyInstance = false" +
				" AND GroupId = " + groupId +
				" AND Id = " + adapterId );
			if ( objNA.Count == 0 )
				return null;
			Assert.That( objNA.Count == 1,
				"Expected 1 instance when looking for group=" + groupId +
				" apapter=" + adapterId +
				" found " + objNA.Count );
			return objNA[ 0 ];
		}

		public EFX_Bootrom GetBootromById( ulong portId )
		{
			// The argument is matched against PortId, so this finds the bootrom attached to a
			// port, not one with that id.
			BootromList objBootrom = EFX_Bootrom.GetCollection( scope,
				"DummyInstance = false AND PortId = " + portId );
			if ( objBootrom.Count == 0 )
				return null;
			Assert.That( objBootrom.Count == 1,
				"Expected 1 instance when looking for EFX_Bootrom.portId=" + portId.ToString() +
				" but found " + objBootrom.Count );
			return objBootrom[ 0 ];
		}

		public void GetCapabilities( )
		{
			Assert.IsNotNull( theRoot );
			// maxPorts is set to 64 rather than read from the root. The other limits and the
			// driver build come from theRoot.
			maxGroups		= theRoot.MaxPortGroups;
			maxPorts		= 64;
			maxVLANs		= theRoot.MaxVlansPerHost;
			maxPortsPerGroup = theRoot.MaxPortsPerGroup;
			maxVLANsPerGroup = theRoot.MaxVlansPerGroup;
			version			= theRoot.DriverBuild;

			// The post-increment makes only the first call compare equal to zero, so the details
			// print once and only when DebugDimensions is set.
			if ( 0 == accessCount++ && DebugDimensions )
			{
				LogLine( "-- Driver details --" );
				LogLine( "Version: " + version );
				LogLine( "Max. groups: {0}", maxGroups );
				LogLine( "Max. ports: {0}", maxPorts );
				LogLine( "Max. VLANs per host: {0}", maxVLANs );
				LogLine( "Max. ports per group: {0}", maxPortsPerGroup );
				LogLine( "Max. VLANs per group: {0}", maxVLANsPerGroup );
			}
		}

		public void Init( bool reset )
		{
			// Exactly one EFX_Root must exist. The capability read and the reset below both depend
			// on theRoot being set here.
			objRoot = EFX_Root.GetCollection( scope );
			Assert.That( objRoot.Count == 1, "Failed to find one EFX_Root" );
			theRoot = objRoot[ 0 ];

			GetCapabilities();

			uint cc;
			theRoot.EFX_Root_ResetPortGroupState( out cc );
			Assert.That( !EFX.IsError( cc ), "EFX_Root_ResetPortGroupState returned completion code {0}",
				EFX.ToCC( cc ) );

			// After a reset, port-group queries can fail for a while. With reset true, the caller
			// waits until one succeeds before the port list is read.
			if ( reset )
				WaitForPortGroupQuery();

			objPort = EFX_Port.GetCollection( scope );
			Assert.That( objRoot.Count == 1, "Failed to find at least one EFX_Port" );

			// aPort stays null when there are no ports.
			if ( objPort.Count > 0 )
				aPort = objPort[ 0 ];
		}

		public void WaitForPortGroupQuery( )
		{
			// rootResetWaitMs * oneMillisec ticks; 30000 * 10000 ticks is a 30-second deadline.
			// Each attempt comes after a half-second sleep.
			DateTime toLong = DateTime.Now.Add( new TimeSpan( rootResetWaitMs * oneMillisec ) );
			do
			{
				System.Threading.Thread.Sleep( 500 ); // 0.5 sec

			} while ( !LookForPortGroups( toLong.Subtract( DateTime.Now ) ) && DateTime.Now <= toLong );
			// Only the time is checked, so a query that first succeeds after the deadline still
			// fails here.
			Assert.That( ( DateTime.Now <= toLong ), "Wot, no PortGroups?" );
		}

		/// <summary>
		/// Fills objPortGroup on success. Only ManagementException counts as a retryable failure;
		/// ts is used only in the log line, and any other exception propagates.
		/// </summary>
		public bool LookForPortGroups( TimeSpan ts )
		{
			try
			{
				objPortGroup = EFX_PortGroup.GetCollection( scope );
				return true;
			}
			catch ( ManagementException )
			{
				// Swallow  -- not inappropriate because we will re-try
				LogLine( "Time remaining {0} : query PortGroups failed, this should succeed eventually!",
					ts );
			}
			return false;
		}

		public NetworkAdapterList WaitForNetworkAdapterQuery( string filter )
		{
			DateTime toLong = DateTime.Now.Add( new TimeSpan( rootResetWaitMs * oneMillisec ) );
			NetworkAdapterList pers = null;
			do
			{
				System.Threading.Thread.Sleep( 500 ); // 0.5 sec
				pers = LookForNetworkAdapters(  toLong.Subtract( DateTime.Now ), filter );

			} while ( ( pers == null || pers.Count == 0 ) && DateTime.Now <= toLong );
			Assert.That( pers != null, "Network adapter query " + filter + " returned null so failed to produce any matches after repeating for " + rootResetWaitMs + "ms" );
			Assert.That( pers.Count != 0, "Network adapter query " + filter + " returned empty list so failed to produce any matches after repeating for " + rootResetWaitMs + "ms" );
			return pers;
		}

		public NetworkAdapterList LookForNetworkAdapters( TimeSpan ts, string filter )
		{
			try
			{
				// Returns null rather than an empty list when the query throws
				// ManagementException, so callers can tell the two apart.
				return EFX_NetworkAdapter.GetCollection( scope, filter );
			}
			catch ( ManagementException )
			{
				// Swallow  -- not inappropriate because we will re-try
				LogLine( "Time remaining {0} : query network adapters failed, this should succeed eventually!", ts );
			}
			return null;
		}

		public bool CompareNetworkAddress( byte[] a1, byte[] a2 )
		{
			// False for a null array, for a2 shorter than a1, or for a1 not 6 bytes long and a
			// different length from a2. Otherwise the first a1.Length bytes must match, so a
			// 6-byte a1 matches an 8-byte a2 that starts with the same six bytes.
			if ( a1 == null || a2 == null || ( a1.Length != 6 && a1.Length != a2.Length ) || a2.Length < a1.Length )
				return false;
			// N.B. A MAC address has 6 bytes but a local WWN can have up to 8
			for ( int n = 0; n < a1.Length; ++n )
				if ( a1[ n ] != a2[ n ] )
					return false;
			return true;
		}

		public string NetworkAddressStr( byte[] addr )
		{
			if ( addr == null || addr.Length == 0 )
				return string.Empty;
			// Uppercase hex pairs joined by hyphens; for example, bytes 00, 1A, 2B give
			// "00-1A-2B". Empty or null input gives an empty string.
			StringBuilder sb = new StringBuilder( addr[ 0 ].ToString( "X2" ) );
			for ( int n = 1; n < addr.Length; ++n )
				sb.AppendFormat( "-{0}", addr[ n ].ToString( "X2" ) );
			return sb.ToString();
		}

		/// <summary>
		/// Splits on single backslashes, so "a\b" gives "a" and "b".
		/// </summary>
		public static string[ ] GetPathTokens( string path )
		{
			if ( path == null )
				throw new NullReferenceException( "Path must be valid" );
			return path.Split( new Char[ ] { '\\' } );
		}

		public static string EscapePath( string path )
		{
			if ( path == null )
				throw new NullReferenceException( "Path must be valid" );
			return EscapePath( GetPathTokens( path ) );
		}

		/// <summary>
		/// Joins the tokens with two backslashes, so every single separator in the path is doubled.
		/// For example, a\b\c becomes a\\b\\c, as WMI object path strings need in queries.
		/// </summary>
		public static string EscapePath( string[ ] toks )
		{
			string s = "";
			if ( toks == null )
				throw new NullReferenceException( "Token array must be valid" );
			if ( toks.Length > 0 )
				s = toks[ 0 ];

			if ( toks.Length > 1 )
				for ( int n = 1; n < toks.Length; ++n )
					s += "\\\\" + toks[ n ];
			return s;
		}
	}
}
