using System;
using System.Windows.Forms;
using Velnedor.Efx;

namespace Velnedor.Sam
{
    /// <summary>
    /// The "Adapter diagnostics" window PortNode opens for a port.
    /// Declaration shell: written by issue 8.
    /// </summary>
    public class PortDiagnostics : Form
    {
        public delegate void WindowClosingHandler(object sender);
        public event WindowClosingHandler WindowClosing;

        public PortDiagnostics(EfxTarget target, ulong portId, MainView owner)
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
