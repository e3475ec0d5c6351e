using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Velnedor.Efx;

namespace Velnedor.Sam
{
    /// <summary>
    /// The window that picks adapters to add to a team (GroupNode.AddNetworkAdapter); the choice is
    /// read from SelectedPorts when it closes with DialogResult.OK. It takes the device lock when
    /// made; with RetainLockWhenClosed the caller, not the window, releases it.
    /// </summary>
    public class PortManager : Form
    {
        private EfxTarget _target;
        private bool _haveLocks;
        private bool _retainLock;
        /// <summary>
        /// The port ids in the order of the list's items.
        /// </summary>
        private List<ulong> _portIds = new List<ulong>();
        private Label _prompt;
        private CheckedListBox _ports;
        private Button _ok;
        private Button _cancel;

        public delegate void WindowClosingHandler(object sender);
        public event WindowClosingHandler WindowClosing;

        public PortManager(List<ulong> ports, EfxTarget target)
        {
            if (ports == null) { throw new ArgumentNullException("ports"); }
            if (target == null) { throw new ArgumentNullException("target"); }
            _target = target;

            InitializeComponent();

            // A port that has gone since the list was made is left out.
            foreach (ulong portId in ports)
            {
                Port port = _target.FindPortById(portId);
                if (port != null)
                {
                    _portIds.Add(portId);
                    _ports.Items.Add(port.GetDisplayName());
                }
            }
            Text = String.Format("Add Network Adapters ({0})", _target.IsLocal ? "local" : _target.HostName);

            TryLockDevice(false);
        }

        private void InitializeComponent()
        {
            _prompt = new Label();
            _ports = new CheckedListBox();
            _ok = new Button();
            _cancel = new Button();
            SuspendLayout();
            _prompt.Location = new Point(12, 12);
            _prompt.Size = new Size(360, 20);
            _prompt.Text = "Choose the network adapters to add to the team:";
            _ports.CheckOnClick = true;
            _ports.Location = new Point(12, 36);
            _ports.Size = new Size(360, 124);
            _ok.Location = new Point(216, 170);
            _ok.Size = new Size(75, 23);
            _ok.Text = "OK";
            _ok.Click += new EventHandler(ok_Click);
            _cancel.Location = new Point(297, 170);
            _cancel.Size = new Size(75, 23);
            _cancel.Text = "Cancel";
            _cancel.Click += new EventHandler(cancel_Click);
            AcceptButton = _ok;
            CancelButton = _cancel;
            ClientSize = new Size(384, 205);
            Controls.Add(_prompt);
            Controls.Add(_ports);
            Controls.Add(_ok);
            Controls.Add(_cancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            FormClosing += new FormClosingEventHandler(PortManager_FormClosing);
            ResumeLayout(false);
        }

        /// <summary>
        /// When set, closing the window leaves the device lock held for the caller to release.
        /// </summary>
        public bool RetainLockWhenClosed
        {
            get { return _retainLock; }
            set { _retainLock = value; }
        }

        /// <summary>
        /// The ids of the checked ports.
        /// </summary>
        public IEnumerable<ulong> SelectedPorts
        {
            get
            {
                List<ulong> selected = new List<ulong>();
                foreach (int index in _ports.CheckedIndices)
                {
                    selected.Add(_portIds[index]);
                }
                return selected;
            }
        }

        public bool HaveLocks { get { return _haveLocks && _target.IsTargetLocked; } }
        public string LockReason { get { return _target.TargetLockReason; } }

        public bool TryLockDevice(bool force)
        {
            if (HaveLocks)
            {
                return true;
            }
            _haveLocks = _target.GetTargetLock("Teaming Or VLAN", force);
            return HaveLocks;
        }

        private void ok_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// The lock is released only if this window obtained it and is not to keep it; listeners
        /// are told after that and read DialogResult and SelectedPorts.
        /// </summary>
        private void PortManager_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_haveLocks && !_retainLock)
            {
                _target.ReleaseTargetLock();
            }
            if (WindowClosing != null)
            {
                WindowClosing(this);
            }
        }
    }
}
