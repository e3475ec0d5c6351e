/*
 * Fills a details page with a port group's properties through the line helpers of the Details
 * base: name, memo, status, adapter counts, MAC addresses, statistics reset time, link state, line
 * rate and IP addresses. An update that arrives while the page is hidden is stored and drawn,
 * forced, the next time the page becomes visible. Only the latest stored update is kept.
 */
namespace Velnedor.Sam.Detail
{
    #region

    using System;
    using Velnedor.WMI.EFX;

    #endregion

    //
    // Details of a team or VLAN group
    //
    internal class GroupDetail : Details, IHelpTopic
    {
        /// <summary>
        /// Data received while the page was hidden, or null when nothing is waiting; each hidden
        /// update replaces the last one.
        /// </summary>
        private WmiObjectSet _wos = null;

        public GroupDetail(PortGroup pg)
            : base( pg )
        {
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged( e );

            // Data saved while the page was hidden is drawn once the page becomes visible.
            if (Visible && _wos != null)
            {
                UpdateDisplay( _wos, true );
                _wos = null;
            }
        }

        /// <summary>
        /// Returns true only when the page was redrawn. It returns false when the page is hidden,
        /// when the base declines the update, or when the data has no port group.
        /// </summary>
        internal override bool UpdateDisplay(WmiObjectSet wos, bool force)
        {
            if (!Visible)
            {
                _wos = wos;
                return false;
            }
            if (!base.UpdateDisplay( wos, force ))
            {
                return false;
            }
            else if (wos.PortGroup == null)
            {
                // With no port group there is nothing to show, so the update begun by the base is
                // aborted rather than ended.
                AbortUpdate();
                return false;
            }

            EFX_PortGroup g = wos.PortGroup;
            AddLine( "Name", g.Name );
            AddLine( "Memo", g.Memo );
            AddLine( "Status", g.Status );
            AddLine( "Network adapters", g.NumPortIds );
            AddLine( "  Active", g.NumActivePortIds );
            AddLine( "  Standby", g.NumStandbyPortIds );
            AddLine( "VLANs", g.NumNetworkAdapterIds );
            DoMacAddresses( g.CurrentMacAddress, g.PermanentMacAddress );
            DoStatsResetTime( g.LastCleared );
            DoLink( g.LinkUp, g.LinkTransitionCount, g.LinkLastTransitionTime, g.LastUpdate );
            // Speeds are in bits per second; integer division truncates to Mbps.
            AddLine( "Current line rate (Mbps)", g.LinkCurrentSpeed / 1000000UL );
            // For example, a LinkCurrentSpeed of 2,500,000,000 is shown as 2500, and 999,999 is
            // shown as 0.
            DoIpAddresses();

            EndUpdate();
            return true;
        }

        public string HelpTopic
        {
            get { return "GroupDetail"; }
        }
    }
}
