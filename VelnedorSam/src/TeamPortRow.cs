using System;
using System.Collections.Generic;
using Velnedor.WMI.EFX;
using Velnedor.Efx;
using System.Threading;

namespace Velnedor.Sam
{
    /// <summary>
    /// Encapsulates a single packaged **row** in a supported team configuration
    /// </summary>
    public class TeamPortRow
    {
        public enum BracketingType { None, Start, Intermediate, End };

        /// <summary>
        /// Maximum time to wait for a refresh transaction to complete before bailing out.
        /// </summary>
    	private const long _refreshTimeoutTicks = 1000000L;

        /// <summary>
        /// Target NIC that contains the port.
        /// </summary>
        private Velnedor.Efx.EfxTarget _target;

        /// <summary>
        /// The ID of the group, to which this port belongs.
        /// </summary>
        private ulong _groupId;

        /// <summary>
        /// The type of group.
        /// </summary>
        private EFX_PortGroup.GroupTypeEnum _groupType;

        /// <summary>
        /// The team port's ID.
        /// </summary>
        private ulong _portId;

        /// <summary>
        /// True if this port is the designated key port of its group.
        /// </summary>
        private bool _keyPort;

        /// <summary>
        /// True if the person editing these lines has requested this port is once again the team's key
        /// port (but the person has not yet clicked Apply or OK).
        /// </summary>
        private bool _requestedKeyPort;

        /// <summary>
        /// Port's rank.
        /// </summary>
        private uint _rank;

        /// <summary>
        /// Port's rank, as chosen by the person (but the person has not yet clicked Apply or OK).
        /// </summary>
        private uint _requestedRank;

        /// <summary>
        /// The port's name.
        /// </summary>
        private string _name;

        /// <summary>
        /// The entire port record is valid or not.
        /// </summary>
        private bool _valid;

        /// <summary>
        /// My position in the list view.
        /// </summary>
        private int _listIdx;

        /// <summary>
        /// The port's visual styles, to set up the layout in the pair/multiset configuration form.
        /// </summary>
        private BracketingType _bracketing = BracketingType.None;

        /// <summary>
        /// The port's MAC address.
        /// </summary>
        private byte[] _macAddress;

        /// <summary>
        /// The port's order.
        /// </summary>
        private int _order = 0;

        /// <summary>
        /// The port's state (active, standby etc.)
        /// </summary>
        private TeamManagement.ImageIndex _state;

        /// <summary>
        /// Construct by reference.
        /// </summary>
        /// <param name="target">NIC that contains the port.</param>
        /// <param name="groupType">Group type: package or bonding team</param>
        /// <param name="groupId">Group's ID</param>
        /// <param name="portId">Port's ID</param>
        /// <param name="listViewIndex">Position in the list view</param>
        /// <exception cref="System.ArgumentNullException">target is null.</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// 	<para>1. groupId is 0.</para>
        /// 	<para>2. portId is 0.</para>
        /// 	<para>3. listViewIndex is negative.</para>
        /// </exception>
        public TeamPortRow(Velnedor.Efx.EfxTarget target, EFX_PortGroup.GroupTypeEnum groupType, UInt64 groupId, UInt64 portId, Int32 listViewIndex)
        {
        	#region Check parameters
        	// All arguments are checked before any field is set or Refresh is called, because
        	// Refresh uses the target and the IDs straight away.
        	if (target == null)
        	{
        		throw new ArgumentNullException("target");
        	}
        	if (groupId == 0)
        	{
        		throw new ArgumentOutOfRangeException("groupId");
        	}
        	if (portId == 0)
        	{
        		throw new ArgumentOutOfRangeException("portId");
        	}
        	if (listViewIndex < 0)
        	{
        		throw new ArgumentOutOfRangeException("listViewIndex");
        	}
        	#endregion

            _groupId = groupId;
            _groupType = groupType;
            _portId = portId;
            _listIdx = listViewIndex;
            _target = target;
            // The buffer must exist before Refresh, which copies the permanent MAC address into
            // it.
            _macAddress = new byte[6];
            Refresh();
        }

        #region Collect port's characteristics

        /// <summary>
        /// Retrieve the port's housing group. 
        /// </summary>
        /// <returns>Group object or null</returns>
        private Velnedor.Efx.Group GetGroup()
        {
            // The lookup result is returned without a check, and callers must handle null.
            return _target.FindGroupById(_groupType, _groupId);
        }

        /// <summary>
        /// Find the port on its NIC.
        /// </summary>
        /// <returns>Port object or null</returns>
        private Velnedor.Efx.Port GetPort()
        {
            return _target.FindPortById(_portId);
        }

        /// <summary>
        /// Re-synchronise the list view with settings that the port has recently advertised 
        /// to its management daemon's MIB table.
        /// </summary>
        public void Refresh()
        {
            // The record is marked invalid before any lookup. An early return then leaves Name and
            // State showing their fallback values instead of stale data.
            _valid = false;

            Velnedor.Efx.Port port = GetPort();
            if (port == null) { // Safety belt only
        		return;
        	}

            Velnedor.Efx.Group grp = GetGroup(); // The group that houses this port.
            if (grp == null) { // Safety belt only
            	return;
            }

            // Force a broadcast of group information to kick in
            UInt64 genBefore = grp.RefreshGeneration;
            // TimeSpan ticks are 100 ns each, so 1,000,000 ticks gives a wait of at most 0.1
            // second after the refresh request.
            DateTime abortTime = DateTime.Now.Add(new TimeSpan(_refreshTimeoutTicks));
            grp.RefreshNow();
            // This polls every 50 ms until the group's generation counter moves or the deadline
            // passes. With a 0.1 second limit that is about two sleeps, and the method then
            // carries on with whatever the group holds.
            while (genBefore == grp.RefreshGeneration && DateTime.Now < abortTime)
            {
            	Thread.Sleep(50); // Wait until mgmt. daemon detects the refresh operation
            }
            UInt64 genAfter = grp.RefreshGeneration;

            // The applied baseline and the user's request are both reset to what the adapter
            // reports, so NeedsUpdate is false straight after a refresh.
            _keyPort = _requestedKeyPort = (grp.KeyPortId == _portId);
            _rank =_requestedRank = port.Rank;
            _name = port.GetDisplayName();
            // The order decides precedence. A down link shows Missing even when the port is
            // quiescent or standby. A port found in neither the active nor the standby list falls
            // through to Active.
            _state = !port.LinkUp ? TeamManagement.ImageIndex.Missing
                	  : port.Quiescent ? TeamManagement.ImageIndex.Warning
                	  : IsStandbyAdapter(grp) ? TeamManagement.ImageIndex.Standby
                	  : TeamManagement.ImageIndex.Active;
            // The MAC is copied into the existing 6-byte buffer, so the array returned by
            // MacAddress is the same instance across refreshes and reflects the latest values.
            port.PermanentMacAddress.CopyTo(_macAddress, 0);
            _valid = true;
        }
        #endregion

        /// <summary>
        /// Port's MAC address.
        /// </summary>
        public byte[] MacAddress
        {
            get { return _macAddress; }
        }

        public string MacAddressStr
        {
            get { return Utilities.MacAddress(_macAddress); }
        }

        public int CompareMacAddress(TeamPortRow row)
        {
            return Utilities.CompareMacAddress(this.MacAddress, row.MacAddress);
        }

        /// <summary>
        /// Compare one port and another. Rank ascends, MAC addresses then ascend alphanumerically.
        /// </summary>
        /// <param name="row">Port to compare against</param>
        /// <returns>
        ///  1 if _this_ port has a higher rank than the other port
        /// -1 if _this_ port has a lower rank than the other port
        ///  1 if _this_ port has a higher MAC address than the other port
        /// -1 if _this_ port has a lower MAC address than the other port
        /// </returns>
        public int ComparePriority(TeamPortRow row)
        {
            // This compares the requested ranks, not the applied ones, so the list order follows
            // the user's pending edits. For example, ranks 2 and 5 give -1.
            int difference = (int)(Rank - row.Rank);
            if (difference != 0)
            {
                return Math.Sign(difference);
            }

            // Equal ranks.
            // Rank determines the order in which team ports get promoted to active status.
            // Equal ranks create an unpredictable (random) order which means that the Active status image can move around.
            // Just using MAC addresses isn't ideal, but equal ranks are already a broken configuration
            return CompareMacAddress(row);
        }

        /// <summary>
        /// Is the port marked active in the supplied team descriptor?
        /// NOTE: A port should be marked either active or standby in the descriptor. This function assumes that; if
        /// the team is inconsistent then the caller gets what it deserves.
        /// </summary>
        /// <param name="grp">The group (bonding team/package) that houses this port.</param>
        /// <returns>TRUE, if the port is an active team member; FALSE, if it is a standby port.</returns>
        public bool IsActiveAdapter(Velnedor.Efx.Group grp)
        {
            // This scans the first ActivePortIdsCount entries. A count of zero means the port is
            // never reported active.
            for (UInt32 idx = 0; idx < grp.ActivePortIdsCount; idx++) {
                if (grp.ActivePortIds[idx] == _portId) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Is the port marked standby in the supplied group descriptor?
        /// NOTE: A port should be marked either standby or active in the descriptor. This function assumes that; if
        /// the team is inconsistent then the caller gets what it deserves.
        /// </summary>
        /// <param name="grp">The group (bonding team/package) that houses this port.</param>
        /// <returns>TRUE, if the port is a standby team member; FALSE, if it is an active port.</returns>
        public bool IsStandbyAdapter(Velnedor.Efx.Group grp)
        {
            // This scans the first StandbyPortIdsCount entries. Refresh uses the result to pick
            // the Standby image.
            for (UInt32 idx = 0; idx < grp.StandbyPortIdsCount; idx++) {
                if (grp.StandbyPortIds[idx] == _portId) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Is the entire port record complete and valid?
        /// </summary>
        public bool IsValid
        {
            get { return _valid; }
        }

        /// <summary>
        /// Get the port's position in the list view.
        /// </summary>
        public int ListViewIndex
        {
            get { return _listIdx; }
        }

        /// <summary>
        /// Get the port's name that should appear in the list view.
        /// 
        /// This function also protects the list view against an invalid port record
        /// by replacing the name with one standard label.
        /// </summary>
        public String Name
        {
        	get
        	{
				// An invalid record gets a fixed label, so the list never shows a name left over
				// from an earlier refresh.
				if (!IsValid) {
					return "<Cannot access adapter record>";
				}
				return _name;
        	}
        }

        /// <summary>
        /// Report the port's status: missing, inactive etc.
        /// </summary>
        internal TeamManagement.ImageIndex State
        {
        	get
        	{
				// An invalid record always shows as Missing, whatever state was last stored.
				if (!IsValid) {
					return TeamManagement.ImageIndex.Missing;
				}
				return _state;
        	}
        }

        /// <summary>
        /// Report the port's status: missing, inactive etc.
        /// </summary>
        public Int32 StateAsInt
        {
            get { return (int)State; }
        }

        /// <summary>
        /// Is this an association's key port?
        /// </summary>
        public bool IsKey
        {
            // This reports the pending key choice, not the value last read from the group.
            get { return KeyPort; }
        }

        /// <summary>
        /// Order of adapters in the cache.
        /// </summary>
        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }

        /// <summary>
        /// Rank.
        /// </summary>
        public UInt32 Rank
        {
            // The getter and setter act on the requested rank. The applied rank changes only
            // through Refresh or a successful SetRank.
            get { return _requestedRank; }
            set { _requestedRank = value; }
        }

        /// <summary>
        /// Port's appearance in a Pair or Multiset configuration form.
        /// </summary>
        public BracketingType Bracketing
        {
            get { return _bracketing; }
            set { _bracketing = value; }
        }

        /// <summary>
        /// Change the rank by a specified amount.
        /// 
        /// A resulting rank of 0 is replaced by 1.
        /// </summary>
        /// <param name="delta">
        /// Positive to increase the rank and lower priority, negative to decrease the rank and improve priority
        /// </param>
        public void RankChangeDelta(int delta)
        {
            try {
                // The delta is cast to UInt32 and added. For example, rank 3 with delta -1 gives 3
                // + 0xFFFFFFFF, which wraps to 2. Rank 1 with delta -1 wraps to 0, and the next
                // line turns that into 1.
                _requestedRank += (UInt32)delta;
                if (_requestedRank == 0) {
                    _requestedRank = 1; // Ranks are one-based
                }
            }
            catch (OverflowException) {
                // Cannot change rank; just stop.
            }
        }

        /// <summary>
        /// Has the rank or key port been changed since the list view was last reset to reality?
        /// </summary>
        public bool NeedsUpdate
        {
            // This compares the user's requests with the last values read from or applied to the
            // adapter.
            get { return _requestedRank != _rank || _keyPort != _requestedKeyPort; }
        }

        /// <summary>
        /// Make this team port the association's key port.
        /// </summary>
        /// <param name="result">A set of messages, explaining any problems.</param>
        private void MakeKey(ref List<String> result)
        {
            // Meaning of states: RequestedKeyPort = key adapter what the person wants, KeyPort is what we have in the MIB table.
            bool saveState = _keyPort;
            // The baseline takes the requested value before anything is sent, whatever the outcome
            // of the call below.
            _keyPort = _requestedKeyPort;
            if (_keyPort == saveState) { // key adapter unchanged
            	return;
            }

            // Only setting a port as key is sent to the adapter. Clearing the request on this row
            // sends nothing.
            if (!_keyPort) { // key adapter never becomes mere followership.
            	return;
            }

            Group grp = GetGroup();
            UInt32 status = 0;
            // The status stays 0 when the group cannot be found. The null check below reports that
            // case.
            if (grp != null) grp.SetKeyPortImmediate(_portId, out status);
            if (grp == null) {
                result.Add(String.Format("Unable to access the team; cannot set the key adapter"));
                return;
            }
            if (EFX.IsError(status)) {
                result.Add(String.Format("Unable to set the key network adapter (error = {0})", status));
            }
        }

        /// <summary>
        /// Set the team port's rank only if it has differed from the last known rank.
        /// </summary>
        /// <param name="result">A set of messages, explaining any problems.</param>
        private void SetRank(ref List<String> result)
        {
            if (_requestedRank == _rank) { // Rank unchanged
            	return;
            }

            Velnedor.Efx.Port port = GetPort();
            UInt32 rv = 0;
            if (port != null) port.SetRankImmediate(_requestedRank, out rv);
            if (EFX.IsError(rv)) {
                result.Add(String.Format("Unable to set the rank for \"{0}\" (error = {1})", port.Name, rv));
                return;
            }
            if (port == null) {
                result.Add(String.Format("Unable to find port; cannot set the rank"));
                return;
            }
            // The baseline only advances after a successful call. A failed rank change therefore
            // stays pending, NeedsUpdate stays true, and the next Update retries it.
            _rank = _requestedRank; // Update the baseline
        }

        /// <summary>
        /// Update the port's network characteristics (rank, key port indicator) if the user has modified them. 
        /// </summary>
        /// <param name="result">A set of messages, explaining any problems.</param>
        internal void Update(ref List<String> result)
        {
            // The key port is applied before the rank. Both steps append to the same message list,
            // so one call can report both failures.
            MakeKey(ref result);
            SetRank(ref result);
        }

        /// <summary>
        /// Can the port's rank be decremented without falling below the lower rank limit (i.e. can the port be
        /// promoted up the list by using progressively lower ranks)?
        /// </summary>
        internal bool CanDecrementRank
        {
            // This tests the pending rank, so the limit follows edits made before Apply.
            get { return !Const.IsTopmostRank(_requestedRank); }
        }

        /// <summary>
        /// Can the port's rank be incremented without exceeding the upper rank limit (i.e. can the port be
        /// demoted down the list by using progressively higher ranks)?
        /// </summary>
        internal bool CanIncrementRank
        {
            // As above, this tests the pending rank rather than the applied one.
            get { return !Const.IsBottommostRank(_requestedRank); }
        }

        /// <summary>
        /// Proposed state of the key port indicator, as curated by somebody currently using interactive controls.
        /// </summary>
        internal bool KeyPort
        {
            // This is the pending choice. MakeKey compares it with the value last read from the
            // group.
            get { return _requestedKeyPort; }
            set { _requestedKeyPort = value; }
        }

    }
}
