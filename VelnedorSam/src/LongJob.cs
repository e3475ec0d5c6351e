using System;
using System.Drawing;
using System.Windows.Forms;
using Velnedor.Efx;

namespace Velnedor.Sam
{
    /// <summary>
    /// The modeless "please wait" window shown while a long job (releasing device locks, deleting
    /// VLANs) runs. The user may close it only once AllowClose(true) says so, and closing then
    /// only hides it.
    /// </summary>
    public class LongJob : Form, ILongJob
    {
        private Label _message;
        private ProgressBar _progress;
        private bool _allowClose;

        public LongJob()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _message = new Label();
            _progress = new ProgressBar();
            SuspendLayout();
            _message.Location = new Point(12, 12);
            _message.Size = new Size(296, 32);
            _message.Text = "Please wait while the operation completes...";
            _progress.Location = new Point(12, 50);
            _progress.Size = new Size(296, 16);
            _progress.Style = ProgressBarStyle.Marquee;
            ClientSize = new Size(320, 80);
            Controls.Add(_message);
            Controls.Add(_progress);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Please wait";
            FormClosing += new FormClosingEventHandler(LongJob_FormClosing);
            ResumeLayout(false);
        }

        private void LongJob_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The window is reused: a user's close hides it, and only when closing is allowed.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                if (_allowClose)
                {
                    Hide();
                }
            }
        }

        public void ShowMessage()
        {
            Show();
        }

        public void HideMessage()
        {
            Hide();
        }

        public void AllowClose(bool allow)
        {
            _allowClose = allow;
        }
    }
}
