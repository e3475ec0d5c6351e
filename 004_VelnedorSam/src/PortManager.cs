using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velnedor.Efx;

namespace Velnedor.Sam
{
    /// <summary>
    /// The window that picks adapters to add to a team (GroupNode.AddNetworkAdapter); the choice is
    /// read from SelectedPorts when it closes with DialogResult.OK.
    /// Declaration shell: written by issue 8.
    /// </summary>
    public class PortManager : Form
    {
        public delegate void WindowClosingHandler(object sender);
        public event WindowClosingHandler WindowClosing;

        public PortManager(List<ulong> ports, EfxTarget target)
        {
            throw new NotImplementedException(); // SHELL: issue 8
        }

        public bool RetainLockWhenClosed
        {
            get { throw new NotImplementedException(); } // SHELL: issue 8
            set { throw new NotImplementedException(); } // SHELL: issue 8
        }

        public IEnumerable<ulong> SelectedPorts { get { throw new NotImplementedException(); } } // SHELL: issue 8

        public bool HaveLocks { get { throw new NotImplementedException(); } } // SHELL: issue 8
        public string LockReason { get { throw new NotImplementedException(); } } // SHELL: issue 8

        public bool TryLockDevice(bool force)
        {
            throw new NotImplementedException(); // SHELL: issue 8
        }
    }
}
