/*
 * Tracks the adapter groups found on a target host and keeps them in step with WMI. UpdateData
 * runs at most once per refresh interval. It copies the current groups into a working list and
 * walks the EFX port groups, then the ordinary Ethernet adapters, taking each matched group off
 * that list. Whatever is left on the list at the end is deleted. AddGroup and RemoveGroup change
 * _groups and wire or unwire the handlers that write to the shared event log. The same list drives
 * the team and VLAN queries, the report and the detail pages.
 */
using System;
using System.Management;
using System.Collections.Generic;
using Velnedor.WMI;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam {
	internal class GroupManager : IReport {
		const int refreshIntervalSeconds = 60;
		EventLog _eventLog;
		List<PhysicalPort> _ports;
		List<PortGroup> _groups;
		/// <summary>
		/// Non-null only between BeginGroupRefresh and EndGroupRefresh; matches are removed during
		/// a refresh, so it ends up holding the groups that were not seen.
		/// </summary>
		List<PortGroup> _knownGroups; // used while refreshing data
		bool _shuttingDown;
		RootViewControl _root;
		/// <summary>
		/// Starts at DateTime.MinValue, so the first UpdateData call refreshes at once.
		/// </summary>
		DateTime _nextRefresh;
		ulong _refreshCount;

		#region Initialization
		internal GroupManager(RootViewControl root, EventLog log) {
			if (root == null) {
				throw new ArgumentNullException("root");
			}
			if (log == null) {
				throw new ArgumentNullException("log");
			}
			_root = root;
			_eventLog = log;
			_groups = new List<PortGroup>();
			_ports = new List<PhysicalPort>();
		}

		internal void Shutdown() {
			_shuttingDown = true;
			// Iterating a copy keeps the loop valid if _groups changes while groups shut down.
			PortGroup[] copy = _groups.ToArray();
			foreach (PortGroup pg in copy) {
				pg.Shutdown();
			}
		}

		internal bool EnhancedMode {
			set {
				foreach (PortGroup pg in _groups) {
					pg.EnhancedMode = value;
				}
			}
		}
		
		/// <summary>
		/// Collects ports from plain groups (not third-party, VLAN or team) whose WMI state is OK,
		/// Down or Busy; ports in any other state are skipped.
		/// </summary>
		internal List<PhysicalPort> TeamableAdapters() {
			List<PhysicalPort> list = new List<PhysicalPort>();
			foreach (PortGroup pg in _groups) {
				if (!pg.ThirdParty && !pg.IsVLAN && !pg.IsTeam) {
					foreach (PhysicalPort pp in pg.Ports) {
						if ( (pp.WmiState == ObjectState.State.OK) ||
							(pp.WmiState == ObjectState.State.Down) ||
							(pp.WmiState == ObjectState.State.Busy) )
						{
							list.Add(pp);
						}
					}
				}
			}
			return list;
		}
		
		/// <summary>
		/// Same as TeamableAdapters except VLAN groups are allowed, so their ports can take further
		/// VLANs.
		/// </summary>
		internal List<PhysicalPort> VlanableAdapters() {
			List<PhysicalPort> list = new List<PhysicalPort>();
			foreach (PortGroup pg in _groups) {
				if (!pg.ThirdParty && !pg.IsTeam) {
					foreach (PhysicalPort pp in pg.Ports) {
						if ((pp.WmiState == ObjectState.State.OK) ||
							(pp.WmiState == ObjectState.State.Down) ||
							(pp.WmiState == ObjectState.State.Busy)) {
							list.Add(pp);
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// True as soon as one plain group exists; port states are not checked, so this can be true
		/// while TeamableAdapters returns an empty list.
		/// </summary>
		internal bool HasTeamableAdapters {
			get {
				foreach (PortGroup pg in _groups) {
					if (!pg.ThirdParty && !pg.IsTeam && !pg.IsVLAN) {
						return true;
					}
				}
				return false;
			}
		}

		internal bool HasVlanableAdapters {
			get {
				foreach (PortGroup pg in _groups) {
					if (!pg.ThirdParty && !pg.IsTeam) {
						return true;
					}
				}
				return false;
			}
		}
		internal int ExistingVlans {
			get {
				int count = 0;
				foreach (PortGroup pg in _groups) {
					count += pg.VLANCount;
				}
				return count;
			}
		}

		internal int NonDirectTeamCount {
			get {
				int count = 0;
				foreach(PortGroup pg in _groups) {
					if (pg.GroupType != EFX_PortGroup.GroupTypeEnum._Direct) count++;
				}
				return count;
			}
		}

		/// <summary>
		/// With max 4 and four non-direct groups, 4 &lt; 4 gives false.
		/// </summary>
		internal bool HasSpaceForANewTeam(ulong max) {
			return NonDirectTeamCount < ((int)max);
		}

		/// <summary>
		/// Reads _knownGroups, so it is only valid during a refresh. Only third-party ports are
		/// matched, by device ID, and null comes back early once shutdown starts.
		/// </summary>
		internal PortGroup GetExistingGroupForPort(Velnedor.WMI.CIMV2.NetworkAdapter wna) {
			foreach (PortGroup pg in _knownGroups) {
				foreach (PhysicalPort pp in pg.Ports) {
					if (_shuttingDown) {
						return null;
					}
					if (pp.ThirdParty && wna.DeviceID.CompareTo(pp.DeviceId) == 0) {
						return pg;
					}
				}
			}
			return null;
		}
		#endregion
		#region Group Updates
		void BeginGroupRefresh() {
			_knownGroups = new List<PortGroup>(_groups);
		}

		void EndGroupRefresh() {
			_knownGroups = null;
		}

		/// <summary>
		/// A group matches only when both its id and its type agree.
		/// </summary>
		PortGroup GetExistingGroup(EFX_PortGroup.GroupTypeEnum type, ulong groupId) {
			foreach (PortGroup pg in _knownGroups) {
				if (pg.GroupId == groupId && pg.GroupType == type) {
					return pg;
				}
			}
			return null;
		}

		/// <summary>
		/// Read after both enumerations, this lists the groups that no longer appeared on the host.
		/// </summary>
		List<PortGroup> MissingGroups {
			get {
				return _knownGroups;
			}
		}
		void FoundExistingGroup(PortGroup pg) {
			_knownGroups.Remove(pg);
		}

		internal void AddGroup(PortGroup pg) {
			// Removing a fresh delegate in RemoveGroup works because delegate equality compares
			// target and method.
			pg.WmiError += new ObjectBase.WmiErrorNotification(WmiErrorHandler);
			pg.StateChanged += new ObjectBase.StateChangeNotification(GroupStateChanged);
			pg.EventLogEntry += new ObjectBase.EventLogEntryNotification(GroupEventLogEntry);
			_groups.Add(pg);
			// Ports of third-party groups stay out of _ports, which matches DiscardPort ignoring
			// them.
			if(!pg.ThirdParty) {
				foreach (PhysicalPort pp in pg.Ports) {
					if (!_ports.Contains(pp)) {
						_ports.Add(pp);
					}
				}
			}
		}
		internal void RemoveGroup(PortGroup pg) {
			// Groups not in the list are ignored, so a repeated call does nothing; the group's
			// entries in _ports are left as they are.
			if (!_groups.Contains(pg)) return;
			pg.WmiError -= new ObjectBase.WmiErrorNotification(WmiErrorHandler);
			pg.StateChanged -= new ObjectBase.StateChangeNotification(GroupStateChanged);
			pg.EventLogEntry -= new ObjectBase.EventLogEntryNotification(GroupEventLogEntry);
			_groups.Remove(pg);
		}

		internal void ForceRefresh() {
			// The next UpdateData call then passes its time check.
			_nextRefresh = DateTime.Now;
		}

		internal ulong RefreshCount {
			get {
				return _refreshCount;
			}
		}

		/// <summary>
		/// Callers keep the last count they saw; any difference means at least one refresh finished
		/// since then.
		/// </summary>
		internal bool HasRefreshed(ulong last) {
			return !(RefreshCount == last);
		}

		internal void UpdateData() {
			// Nothing happens if the interval has not passed, shutdown began, or the host fails
			// ping or is not connected. _nextRefresh advances only after these checks pass, so a
			// failed ping is retried on the next call.
			if (_nextRefresh > DateTime.Now || _shuttingDown || !_root.TargetHost.Ping() || !_root.TargetHost.IsConnected) return;
			_nextRefresh = DateTime.Now.Add(new TimeSpan(0,0,refreshIntervalSeconds));

			BeginGroupRefresh();
			// EnumerateSFAdapters returns false only when the host lacks minimum EFX support. In
			// that case SFCNDIS adapters are taken from the ordinary enumeration; otherwise they
			// are skipped there so they are not listed twice.
			bool includesSfcElements = EnumerateSFAdapters();
			EnumerateOtherAdapters(!includesSfcElements);
			// Discard any groups that weren't included
			foreach(PortGroup pg in MissingGroups) {
				pg.DeleteGroup();
			}
			EndGroupRefresh();
			// A ulong increment wraps to 0 silently in an unchecked context; the reset to 1
			// applies only when overflow throws.
			try {
				_refreshCount++;
			} catch {
				_refreshCount = 1;
			}
		}

		private bool EnumerateSFAdapters() {
			if (!_root.TargetHost.SupportsMinimumEfx) {
				return false;
			}
			PortGroupList groups = EFX_PortGroup.GetCollection(_root.TargetHost.WMIConnection);
			foreach(EFX_PortGroup wmiGroup in groups) {
				// Check each refresh cycle
				if (_shuttingDown) {
					return true;
				}

				// Skip direct connections that have no ports
				if (wmiGroup.GroupType == EFX_PortGroup.GroupTypeEnum._Direct && wmiGroup.NumPortIds == 0) {
					continue;
				}
				
				// A group not seen before gets a new PortGroup; a known one is taken off the
				// missing list.
				PortGroup pg = GetExistingGroup(wmiGroup.GroupType, wmiGroup.Id);
				if (pg == null) {
					pg = new PortGroup(wmiGroup, _root);
				} else {
					FoundExistingGroup(pg);
				}
			}
			return true;
		}

		private void queryExceptionHandler(Exception ex, string query) {
		}

		private void EnumerateOtherAdapters(bool includeSFC) {
			try {
				// A null collection returns early, and exceptions are swallowed. Groups not
				// matched before either case are then deleted by UpdateData.
				ManagementObjectCollection mgc = Utilities.GetNetworkAdapterByEthernet(_root.TargetHost.CIMConnection, queryExceptionHandler);
				if (mgc == null) return;
				foreach (ManagementObject mo in mgc) {
					if (_shuttingDown) return;
					Velnedor.WMI.CIMV2.NetworkAdapter na = new Velnedor.WMI.CIMV2.NetworkAdapter(mo);
					// Check if SFCNDIS or not
					if(na.ServiceName == null || !na.ServiceName.StartsWith("SFCNDIS") || includeSFC) {
						AddOtherAdapter(mo);
					}
				}
			} catch (ManagementException) {
			} catch (Exception) {
			}
		}

		void AddOtherAdapter(ManagementObject mo) {
			Velnedor.WMI.CIMV2.NetworkAdapter wna = new Velnedor.WMI.CIMV2.NetworkAdapter(mo);
			// With no matching third-party port, a new group named after the adapter is created
			// and given a port for it.
			PortGroup pg = GetExistingGroupForPort(wna);
			if(pg == null) {
				// No existing item found, so add a new one
				pg = new PortGroup(wna.Name, _root);
				new PhysicalPort(wna, pg, _root);
				return;
			} 
			// Found an existing item, so don't delete it
			FoundExistingGroup(pg);
		}
		#endregion
		#region Ports
		/// <summary>
		/// Matches by PortId across every tracked port. For team-type groups, the found port is
		/// also added to the group through Expando.
		/// </summary>
		internal PhysicalPort GetPort(PortGroup pg, ulong id) {
			// Find and update a port with the given ID
			foreach (PhysicalPort pp in _ports) {
				if (pp.PortId == id) {
					// Add a port to the group if necessary
					if (Utilities.IsTeamType(pg.GroupType)) {
						pg.Expando.AddPort(pp, true);
					}
					return pp;
				}
			}

			// Create a temporary port with the correct ID.  This will be deleted the next refresh.
			PhysicalPort newPort = new PhysicalPort(id, pg, pg.Root);
			_ports.Add(newPort);
			return newPort;
		}
		/// <summary>
		/// Third-party ports never enter _ports through AddGroup, so they have nothing to remove.
		/// </summary>
		internal void DiscardPort(PhysicalPort pp) {
			// Ignore third party adapters
			if (pp.ThirdParty) return;

			if (_ports.Contains(pp)) _ports.Remove(pp);
		}

		#endregion
		
		#region Groups
		internal PortGroup this[int index] {
			get {
				return _groups[index];
			}
		}

		internal int Count {
			get {
				return _groups.Count;
			}
		}
		internal void DiscardAll() {
			// These loops end only if Discard removes the group from _groups and Dispose removes
			// the port from _ports.
			while(_groups.Count > 0) {
				PortGroup pg = _groups[0];
				pg.Discard();
			}
			while(_ports.Count > 0) {
				_ports[0].Dispose();
			}
		}
		#endregion

		#region Reporting

		/// <summary>
		/// Each group writes its own section, followed by indented VLAN and adapter headings;
		/// Indent is restored after each group.
		/// </summary>
		public void BuildReport(ReportBuilder rb) {
			foreach(PortGroup pg in _groups) {
				pg.BuildReport(rb);
				rb.Indent++;
				rb.H1("VLANs");
				foreach (Vlan v in pg.VLANs) {
					v.BuildReport(rb);
				}
				rb.H1("Network Adapters");
				foreach (PhysicalPort pp in pg.Ports) {
					pp.BuildReport(rb);
				}
				rb.Indent--;
			}
		}
		public string Report(ReportBuilder.ReportFormat fmt) {
			ReportBuilder rb = new ReportBuilder("Teams", fmt);

			rb.BeginReport();
			BuildReport(rb);
			return rb.EndReport();
		}

		#endregion

		#region Display Pages
		public void CreateDisplayPages() {
			foreach (PortGroup pg in _groups) {
				pg.CreateDetailPages();
				foreach (PhysicalPort pp in pg.Ports) {
					pp.CreateDetailPages();
				}
				foreach (Vlan v in pg.VLANs) {
					v.CreateDetailPages();
				}
			}
		}
		#endregion

		/// <summary>
		/// Every entry is logged first. For NameChanged from a PortGroup, the result is true only
		/// if no other group compares equal by name; a clash returns false with a reason. Other
		/// entry types and non-group senders return false with an empty reason.
		/// </summary>
		bool GroupEventLogEntry(ObjectBase sender, EventLog.LogLevel level, ObjectBase.EventLogEntryType type, string message, out string reason) {
			reason = string.Empty;
			_eventLog.Log(level, message);

			if (!(sender is PortGroup)) return false;
			PortGroup newPg = sender as PortGroup;

			switch (type) {
				case ObjectBase.EventLogEntryType.NameChanged:
					foreach (PortGroup pg in _groups) {
						if (pg.Equals(newPg)) continue;
						if (pg.Name.CompareTo(newPg.Name) == 0) {
							reason = Sam.Properties.Resources.strTeamNameInUse;
							_eventLog.Log(EventLog.LogLevel.Warning, reason);
							return false;
						}
					}
					return true;
				default:
					return false;
			}
		}

		/// <summary>
		/// Order matters: leaving Down always logs link-up and returns, so Down to NotFound logs
		/// only link-up, never the not-found message.
		/// </summary>
		void GroupStateChanged(ObjectBase sender, ObjectState.State prevState, ObjectState.State newState) {
			// Check link states first
			if(prevState == ObjectState.State.Down) {
				_eventLog.Log(EventLog.LogLevel.Info, string.Format(Sam.Properties.Resources.strStateLinkUp, sender.Name));
				return;
			} 
			if(newState == ObjectState.State.Down) {
				_eventLog.Log(EventLog.LogLevel.Warning, string.Format(Sam.Properties.Resources.strStateLinkDown, sender.Name));
				return;
			}
			// Connectivity states now
			if(newState == ObjectState.State.NotFound) {
				_eventLog.Log(EventLog.LogLevel.Major, string.Format(Sam.Properties.Resources.strStateNotFound, sender.Name));
				return;
			} 
			if(prevState == ObjectState.State.NotFound && newState == ObjectState.State.OK) {
				_eventLog.Log(EventLog.LogLevel.Info, string.Format(Sam.Properties.Resources.strStateConnectionReestablished, sender.Name));
				return;
			}
		}

		// Errors
		void WmiErrorHandler(ObjectBase sender, Exception ex, string query, bool noRecord) {
			// With an exception, the message is logged at Error level, followed by optional
			// no-record text and the query. Without one, it is logged at Minor level with only
			// those two parts.
			if (ex != null) {
				_eventLog.Log(EventLog.LogLevel.Error, string.Format("{0} - {1}{2}{3}", sender.Name, ex.Message, noRecord ? Sam.Properties.Resources.strNoRecord + " " : string.Empty, query != null ? query : string.Empty));
			} else {
				_eventLog.Log(EventLog.LogLevel.Minor, string.Format("{0} - {1}{2}", sender.Name, noRecord ? Sam.Properties.Resources.strNoRecord + " " : string.Empty, query != null ? query : string.Empty));
			}
		}
	}
}
