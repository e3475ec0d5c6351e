/*
 * Tries to lock the host in a loop, showing a modal dialog after each failed attempt, until the
 * lock is taken or the user cancels. The dialog describes the lock holder when the lock string
 * names one. Retry and Force both close the dialog with DialogResult.Retry. Their click handlers
 * record which button was pressed in _forceLock, and the loop passes that flag to the next
 * LockHost call.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Velnedor.Efx;

namespace Velnedor.Sam
{
    /// <summary>
    /// Says why the adapters could not be locked and lets the user try again (Retry), take the
    /// lock from its holder (Force, also DialogResult.Retry) or give up (DialogResult.Abort).
    /// </summary>
    public class DeviceLockUI : Form
    {
        private PictureBox _icon;
        private TextBox _problem;
        private Button _retry;
        private Button _force;
        private Button _cancel;
        /// <summary>
        /// Set by the last click on Retry or Force; cancelling leaves it unchanged.
        /// </summary>
        private bool _forceLock;

        public DeviceLockUI()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _icon = new PictureBox();
            _problem = new TextBox();
            _retry = new Button();
            _force = new Button();
            _cancel = new Button();
            SuspendLayout();
            _icon.Image = SystemIcons.Warning.ToBitmap();
            _icon.Location = new Point(12, 12);
            _icon.Size = new Size(32, 32);
            _problem.BorderStyle = BorderStyle.None;
            _problem.BackColor = SystemColors.Control;
            _problem.Location = new Point(56, 12);
            _problem.Multiline = true;
            _problem.ReadOnly = true;
            _problem.ScrollBars = ScrollBars.Vertical;
            _problem.Size = new Size(356, 140);
            _problem.TabStop = false;
            _retry.DialogResult = DialogResult.Retry;
            _retry.Location = new Point(175, 164);
            _retry.Size = new Size(75, 23);
            _retry.Text = "&Retry";
            _retry.Click += new EventHandler(retry_Click);
            _force.DialogResult = DialogResult.Retry;
            _force.Location = new Point(256, 164);
            _force.Size = new Size(75, 23);
            _force.Text = "&Force";
            _force.Click += new EventHandler(force_Click);
            _cancel.DialogResult = DialogResult.Abort;
            _cancel.Location = new Point(337, 164);
            _cancel.Size = new Size(75, 23);
            _cancel.Text = "Cancel";
            AcceptButton = _retry;
            CancelButton = _cancel;
            ClientSize = new Size(424, 199);
            Controls.Add(_icon);
            Controls.Add(_problem);
            Controls.Add(_retry);
            Controls.Add(_force);
            Controls.Add(_cancel);
            // Closing the window means Cancel.
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Unable to lock the adapters";
            ResumeLayout(false);
            PerformLayout();
        }

        private void retry_Click(object sender, EventArgs e)
        {
            _forceLock = false;
        }

        private void force_Click(object sender, EventArgs e)
        {
            _forceLock = true;
        }

        public string ProblemText
        {
            get { return _problem.Text; }
            set { _problem.Text = value; }
        }

        /// <summary>
        /// True when the user chose Force in the last showing.
        /// </summary>
        public bool Force
        {
            get { return _forceLock; }
        }

        /// <summary>
        /// Locks the host for a task (released by EfxTarget.UnlockHost). While another user holds
        /// it, the user is shown who and may retry, force or cancel; false when cancelled.
        /// </summary>
        public static bool LockOrShowMessageBox(EfxTarget target, string task)
        {
            bool force = false;
            // One dialog is reused for every failed attempt and disposed when the loop ends,
            // whether by success or by Abort.
            using (DeviceLockUI ui = new DeviceLockUI())
            {
                while (!target.LockHost(force, task))
                {
                    string owner = target.LockString;
                    // An empty lock string gives a general message. Otherwise the holder's user,
                    // host and task are taken from the string by the EfxTarget helpers.
                    ui.ProblemText = string.IsNullOrEmpty(owner)
                        ? "It has not been possible to lock the host."
                        : "Another user is currently re-configuring the host, their details are below.\r\n\r\n"
                          + "User name:\t" + EfxTarget.LockUserName(owner) + "\r\n"
                          + "Host name:\t" + EfxTarget.LockHostName(owner) + "\r\n"
                          + "Task:\t\t" + EfxTarget.LockTask(owner) + "\r\n";
                    if (ui.ShowDialog() == DialogResult.Abort)
                    {
                        return false;
                    }
                    force = ui.Force;
                }
            }
            return true;
        }
    }
}
