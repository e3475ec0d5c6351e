using System;
using System.Windows.Forms;
using Velnedor.Efx;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam
{
    /// <summary>
    /// The "Statistics and State" window of a port, a team or a VLAN adapter; its tabs are
    /// StatisticsPage pages.
    /// Declaration shell: written by issue 8.
    /// </summary>
    public class GeneralStatistics : Form
    {
        public delegate void WindowClosingHandler(object sender);
        public event WindowClosingHandler WindowClosing;

        /// <summary>A port (PortNode).</summary>
        public GeneralStatistics(EfxTarget target, NodeBase node, ulong portId, EFX_PortGroup.GroupTypeEnum groupType, ulong groupId)
        {
            throw new NotImplementedException(); // SHELL: issue 8
        }

        /// <summary>A VLAN or team adapter (NetworkAdapterNode).</summary>
        public GeneralStatistics(EfxTarget target, NodeBase node, EFX_NetworkAdapter.GroupTypeEnum groupType, ulong groupId, ulong adapterId)
        {
            throw new NotImplementedException(); // SHELL: issue 8
        }

        /// <summary>A team (GroupNode).</summary>
        public GeneralStatistics(EfxTarget target, NodeBase node, EFX_PortGroup.GroupTypeEnum groupType, ulong groupId)
        {
            throw new NotImplementedException(); // SHELL: issue 8
        }
    }
}
