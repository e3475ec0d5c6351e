using System;
using System.Windows.Forms;
using Velnedor.Efx;

namespace Velnedor.Sam
{
    /// <summary>
    /// The "Flash external LEDs" window of a port.
    /// Declaration shell: written by issue 8.
    /// </summary>
    public class LedFlash : Form
    {
        public delegate void WindowClosingHandler(object sender);
        public event WindowClosingHandler WindowClosing;

        public LedFlash(EfxTarget target, ulong portId)
        {
            throw new NotImplementedException(); // SHELL: issue 8
        }
    }
}
