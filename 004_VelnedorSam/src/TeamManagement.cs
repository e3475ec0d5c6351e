using System;
using System.Windows.Forms;
using Velnedor.Efx;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam
{
    /// <summary>
    /// The "Configure this Team" window GroupNode opens (modeless, holds a device lock while open).
    /// Declaration shell: written by issue 8.
    /// </summary>
    public class TeamManagement : Form
    {
        /// <summary>
        /// State image of a team member row (TeamPortRow.State).
        /// </summary>
        internal enum ImageIndex
        {
            Active,
            Standby,
            Warning,
            Missing
        }

        public delegate void WindowClosingHandler(object sender);
        public event WindowClosingHandler WindowClosing;

        public TeamManagement(EfxTarget target, EFX_PortGroup.GroupTypeEnum groupType, ulong groupId, MainView owner)
        {
            throw new NotImplementedException(); // SHELL: issue 8
        }

        public bool HaveLocks { get { throw new NotImplementedException(); } } // SHELL: issue 8
        public string LockReason { get { throw new NotImplementedException(); } } // SHELL: issue 8

        public bool TryLockDevice(bool force)
        {
            throw new NotImplementedException(); // SHELL: issue 8
        }
    }
}
