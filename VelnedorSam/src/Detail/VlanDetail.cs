/*
 * Displays the detail page for one VLAN adapter, filling it from a WMI object set. UpdateDisplay
 * lets the base class decide whether to proceed, then fills statistics, link, address and offload
 * fields from the set's NetAdapter and finishes with EndUpdate. A set held in _wos is applied,
 * forced, the next time the control becomes visible.
 */
namespace Velnedor.Sam.Detail
{
    #region

    using System;

    #endregion

    //
    // Adapter details for a single VLAN adapter
    //
    internal partial class VlanDetail : Details, IHelpTopic
    {
        /// <summary>
        /// Pending object set; applied with force and cleared to null once the control is shown.
        /// </summary>
        private WmiObjectSet _wos = null;

        public VlanDetail()
        { }

        public VlanDetail(Vlan vl)
            : base( vl )
        {
        }

        public VlanDetail(Vlan vl, string pageTitle)
            : base( vl, pageTitle )
        {
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged( e );

            if (Visible && _wos != null)
            {
                UpdateDisplay( _wos, true );
                _wos = null;
            }
        }

        internal override bool UpdateDisplay(WmiObjectSet wos, bool force)
        {
            // A false result from the base class ends the update here with no further steps.
            if (!base.UpdateDisplay( wos, force ))
            {
                return false;
            }
            else if (wos.NetAdapter == null)
            {
                // With no net adapter there is nothing to fill, so the update is aborted instead
                // of reaching EndUpdate.
                AbortUpdate();
                return false;
            }

            DoStatsResetTime( wos.NetAdapter.LastCleared );

            DoPriority( wos.NetAdapter );
            DoVLANTag( wos.NetAdapter );
            DoSpeedDuplex( wos.NetAdapter );
            DoFrameLength( wos.NetAdapter );
            DoFlowControl( wos.NetAdapter );
            DoRSS( wos.NetAdapter );

            DoIpAddresses();

            DoIP4Csum( wos.NetAdapter );
            DoIP4LRO( wos.NetAdapter );
            DoIP4LSO1( wos.NetAdapter );
            DoIP4LSO2( wos.NetAdapter );
            DoTCP4Csum( wos.NetAdapter );
            DoUDP4Csum( wos.NetAdapter );

            EndUpdate();
            return true;
        }

        public string HelpTopic
        {
            // Fixed help topic key for this page.
            get { return "VlanDetail"; }
        }
    }
}
