/*
 * Copies the view's current options into check boxes when it is built, and writes every box back
 * to the view in the OK click handler. Cancel, Escape or closing the window leave the view
 * untouched. Box makes each check box at a fixed offset within whatever container it is added to.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Sam
{
    /// <summary>
    /// The Options dialog: how numbers are shown, which actions ask first, and whether windows
    /// stay on top. The view's options change only on OK.
    /// </summary>
    public class Configuration : Form
    {
        private MainView _view;
        private GroupBox _numbers;
        private CheckBox _formattedValues;
        private CheckBox _bitsPerSecond;
        private CheckBox _commaNumbers;
        private GroupBox _prompts;
        private CheckBox _promptOnRemove;
        private CheckBox _promptOnGroupDelete;
        private CheckBox _promptOnReset;
        private CheckBox _keepOnTop;
        private Button _ok;
        private Button _cancel;

        public Configuration(MainView view)
        {
            InitializeComponent();
            _view = view;
            _formattedValues.Checked = view.FormattedNumbers;
            _bitsPerSecond.Checked = view.ValuesInBitsPerSecond;
            _commaNumbers.Checked = view.CommaNumbers;
            _promptOnRemove.Checked = view.PromptOnRemove;
            _promptOnGroupDelete.Checked = view.PromptOnGroupDelete;
            _promptOnReset.Checked = view.PromptOnReset;
            _keepOnTop.Checked = view.KeepOnTop;
        }

        /// <summary>
        /// Only the text and the vertical offset differ between boxes. Because y is relative to the
        /// parent, the two group boxes can both use 20, 43 and 66, while the box placed straight on
        /// the form uses 202.
        /// </summary>
        private static CheckBox Box(string text, int y)
        {
            CheckBox b = new CheckBox();
            b.AutoSize = true;
            b.Location = new Point(12, y);
            b.Text = text;
            return b;
        }

        private void InitializeComponent()
        {
            _numbers = new GroupBox();
            _formattedValues = Box("Show values with units (K, M, G)", 20);
            _bitsPerSecond = Box("Show rates in bits per second", 43);
            _commaNumbers = Box("Separate thousands with commas", 66);
            _prompts = new GroupBox();
            _promptOnRemove = Box("Ask before removing adapters or VLANs", 20);
            _promptOnGroupDelete = Box("Ask before deleting teams or VLAN groups", 43);
            _promptOnReset = Box("Ask before deleting all teams and VLANs", 66);
            _keepOnTop = Box("Keep windows on top", 202);
            _ok = new Button();
            _cancel = new Button();
            SuspendLayout();
            _numbers.Location = new Point(12, 6);
            _numbers.Size = new Size(300, 92);
            _numbers.Text = "Numbers";
            _numbers.Controls.AddRange(new Control[] { _formattedValues, _bitsPerSecond, _commaNumbers });
            _prompts.Location = new Point(12, 104);
            _prompts.Size = new Size(300, 92);
            _prompts.Text = "Prompts";
            _prompts.Controls.AddRange(new Control[] { _promptOnRemove, _promptOnGroupDelete, _promptOnReset });
            _keepOnTop.Left = 24;
            _ok.DialogResult = DialogResult.OK;
            _ok.Location = new Point(156, 232);
            _ok.Size = new Size(75, 23);
            _ok.Text = "OK";
            _ok.Click += new EventHandler(ok_Click);
            _cancel.DialogResult = DialogResult.Cancel;
            _cancel.Location = new Point(237, 232);
            _cancel.Size = new Size(75, 23);
            _cancel.Text = "Cancel";
            AcceptButton = _ok;
            CancelButton = _cancel;
            ClientSize = new Size(324, 267);
            Controls.AddRange(new Control[] { _numbers, _prompts, _keepOnTop, _ok, _cancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Options";
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// Every option is assigned, changed or not, so each of the view's setters is called once
        /// per OK.
        /// </summary>
        private void ok_Click(object sender, EventArgs e)
        {
            _view.FormattedNumbers = _formattedValues.Checked;
            _view.ValuesInBitsPerSecond = _bitsPerSecond.Checked;
            _view.CommaNumbers = _commaNumbers.Checked;
            _view.PromptOnRemove = _promptOnRemove.Checked;
            _view.PromptOnGroupDelete = _promptOnGroupDelete.Checked;
            _view.PromptOnReset = _promptOnReset.Checked;
            _view.KeepOnTop = _keepOnTop.Checked;
        }
    }
}
