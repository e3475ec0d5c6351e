/*
 * Shows a checked list with one entry per given port and lets the caller read back the ticked
 * ports after the dialog closes. The constructor fills the list in port order, and CheckedPorts
 * maps ticked positions back through that same list.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Sam
{
    /// <summary>
    /// The older console's "Add adapters to team" dialog: one check box per adapter that can join
    /// the team; CheckedPorts gives the adapters ticked when OK was pressed.
    /// </summary>
    internal class AddAdapterDialog : Form
    {
        private Label _prompt;
        private CheckedListBox _adapters;
        private Button _ok;
        private Button _cancel;
        private List<PhysicalPort> _ports;

        internal AddAdapterDialog(string teamName, List<PhysicalPort> ports)
        {
            _ports = ports;
            InitializeComponent();
            _prompt.Text = string.Format("Select the adapters to add to team \"{0}\":", teamName);
            // Items are added in the same order as _ports, so item index i always refers to
            // _ports[i].
            foreach (PhysicalPort pp in ports)
            {
                _adapters.Items.Add(pp.Name, false);
            }
        }

        private void InitializeComponent()
        {
            _prompt = new Label();
            _adapters = new CheckedListBox();
            _ok = new Button();
            _cancel = new Button();
            SuspendLayout();
            _prompt.AutoSize = true;
            _prompt.Location = new Point(12, 9);
            _adapters.CheckOnClick = true;
            _adapters.Location = new Point(12, 28);
            _adapters.Size = new Size(296, 124);
            _ok.DialogResult = DialogResult.OK;
            _ok.Location = new Point(152, 162);
            _ok.Size = new Size(75, 23);
            _ok.Text = "OK";
            _cancel.DialogResult = DialogResult.Cancel;
            _cancel.Location = new Point(233, 162);
            _cancel.Size = new Size(75, 23);
            _cancel.Text = "Cancel";
            AcceptButton = _ok;
            CancelButton = _cancel;
            ClientSize = new Size(320, 197);
            Controls.Add(_prompt);
            Controls.Add(_adapters);
            Controls.Add(_ok);
            Controls.Add(_cancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add adapters";
            ResumeLayout(false);
            PerformLayout();
        }

        internal List<PhysicalPort> CheckedPorts
        {
            get
            {
                List<PhysicalPort> list = new List<PhysicalPort>();
                // If nothing is ticked, an empty list is returned.
                foreach (int i in _adapters.CheckedIndices)
                {
                    list.Add(_ports[i]);
                }
                return list;
            }
        }
    }
}
