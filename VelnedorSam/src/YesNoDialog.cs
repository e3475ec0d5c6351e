using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Sam
{
    /// <summary>
    /// A Yes/No confirmation. With warnSetting true it also offers "Show this warning in future",
    /// checked at first; ShowWarningInFuture tells whether the prompt should be shown again.
    /// </summary>
    public class YesNoDialog : Form
    {
        private PictureBox _icon;
        private Label _text;
        private CheckBox _showAgain;
        private Button _yes;
        private Button _no;

        public YesNoDialog(string caption, string text, bool warnSetting)
        {
            Text = caption;
            InitializeComponent();
            _text.Text = text;
            _showAgain.Visible = warnSetting;
        }

        /// <summary>
        /// The older callers' form: warnSetting is a WarnOn* setting (Const.ShowWarning), and the
        /// check box is offered while the user has not chosen yet (0).
        /// </summary>
        public YesNoDialog(string caption, string text, int warnSetting)
            : this(caption, text, warnSetting == 0)
        {
        }

        private void InitializeComponent()
        {
            _icon = new PictureBox();
            _text = new Label();
            _showAgain = new CheckBox();
            _yes = new Button();
            _no = new Button();
            SuspendLayout();
            _icon.Image = SystemIcons.Question.ToBitmap();
            _icon.Location = new Point(12, 12);
            _icon.Size = new Size(32, 32);
            _text.Location = new Point(56, 12);
            _text.Size = new Size(316, 76);
            _showAgain.AutoSize = true;
            _showAgain.Checked = true;
            _showAgain.Location = new Point(56, 96);
            _showAgain.Text = "Show this warning in future";
            _yes.DialogResult = DialogResult.Yes;
            _yes.Location = new Point(216, 124);
            _yes.Size = new Size(75, 23);
            _yes.Text = "&Yes";
            _no.DialogResult = DialogResult.No;
            _no.Location = new Point(297, 124);
            _no.Size = new Size(75, 23);
            _no.Text = "&No";
            AcceptButton = _yes;
            CancelButton = _no;
            ClientSize = new Size(384, 159);
            Controls.Add(_icon);
            Controls.Add(_text);
            Controls.Add(_showAgain);
            Controls.Add(_yes);
            Controls.Add(_no);
            // Without a close box the answer is always Yes or No.
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }

        public bool ShowWarningInFuture
        {
            get { return _showAgain.Checked; }
        }
    }
}
