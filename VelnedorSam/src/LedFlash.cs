/*
 * Flashes one port's external LEDs for as long as its window is open. The constructor checks and
 * stores the target and port id. Load looks the port up by id, starts flashing and shows the
 * outcome. Closing the window by Stop, Enter, Escape or the title bar stops the flash and then
 * raises WindowClosing. The port is looked up again on close rather than kept, and _flashing
 * records whether the start call succeeded, so a stop call is sent only for a flash that actually
 * started.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Velnedor.Efx;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam
{
    /// <summary>
    /// The "Flash external LEDs" window of a port: the port's LEDs flash from the time the window
    /// is shown until it closes. No device lock is taken.
    /// </summary>
    public class LedFlash : Form
    {
        private EfxTarget _target;
        private ulong _portId;
        /// <summary>
        /// True only between a successful start in Load and the stop in FormClosing; it decides
        /// whether closing sends a stop call.
        /// </summary>
        private bool _flashing;
        private Label _message;
        private Button _stop;

        public delegate void WindowClosingHandler(object sender);
        public event WindowClosingHandler WindowClosing;

        public LedFlash(EfxTarget target, ulong portId)
        {
            if (target == null) { throw new ArgumentNullException("target"); }
            _target = target;

            // A port id of 0 is refused here, so FindPortById is never asked for it.
            if (portId == 0) { throw new ArgumentOutOfRangeException("portId", "must not be 0"); }
            _portId = portId;

            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _message = new Label();
            _stop = new Button();
            SuspendLayout();
            _message.Location = new Point(12, 12);
            _message.Size = new Size(300, 48);
            _stop.Location = new Point(237, 68);
            _stop.Size = new Size(75, 23);
            _stop.Text = "&Stop";
            _stop.Click += new EventHandler(stop_Click);
            AcceptButton = _stop;
            CancelButton = _stop;
            ClientSize = new Size(324, 103);
            Controls.Add(_message);
            Controls.Add(_stop);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Text = "Flash external LEDs";
            Load += new EventHandler(LedFlash_Load);
            FormClosing += new FormClosingEventHandler(LedFlash_FormClosing);
            ResumeLayout(false);
        }

        /// <summary>
        /// Flashing starts when the window is shown; a port that cannot flash says so instead.
        /// </summary>
        private void LedFlash_Load(object sender, EventArgs e)
        {
            Port port = _target.FindPortById(_portId);
            // The port may have gone since the window was made; _flashing stays false, so closing
            // will send no stop call.
            if (port == null)
            {
                _message.Text = "Unable to find the adapter.";
                return;
            }

            Text = String.Format("Flash LEDs of {0} ({1})",
                port.GetDisplayName(), _target.IsLocal ? "local" : _target.HostName);

            uint rc;
            port.FlashLedsImmediate(true, out rc);
            // EFX.IsError judges the return code; on failure that code is shown in the message
            // text.
            _flashing = !EFX.IsError(rc);
            _message.Text = _flashing
                ? String.Format("The LEDs of \"{0}\" are flashing. Press Stop to end.", port.GetDisplayName())
                : String.Format("Unable to flash the LEDs of \"{0}\" (error = {1})", port.GetDisplayName(), rc);
        }

        private void stop_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Flashing is turned off before listeners are told.
        /// </summary>
        private void LedFlash_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_flashing)
            {
                Port port = _target.FindPortById(_portId);
                if (port != null)
                {
                    uint rc;
                    port.FlashLedsImmediate(false, out rc);
                }
                // Cleared whether or not the port was still found, so a repeated close sends no
                // second stop.
                _flashing = false;
            }
            if (WindowClosing != null)
            {
                WindowClosing(this);
            }
        }
    }
}
