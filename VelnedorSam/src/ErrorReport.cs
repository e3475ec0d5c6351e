/*
 * A resizable dialog that shows a caption, a message and a read-only, unwrapped box of error
 * lines; OK and Escape both close it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Sam
{
    /// <summary>
    /// Lists the problems met while changes were applied (the boot ROM dialog), one a line.
    /// </summary>
    public class ErrorReport : Form
    {
        private PictureBox _icon;
        private Label _message;
        private TextBox _errors;
        private Button _ok;

        public ErrorReport(string caption, string message, IEnumerable<string> errors)
        {
            InitializeComponent();
            Text = caption;
            _message.Text = message;
            // The sequence is enumerated once into an array; an empty sequence leaves the box
            // blank.
            _errors.Lines = new List<string>(errors).ToArray();
        }

        private void InitializeComponent()
        {
            _icon = new PictureBox();
            _message = new Label();
            _errors = new TextBox();
            _ok = new Button();
            SuspendLayout();
            _icon.Image = SystemIcons.Error.ToBitmap();
            _icon.Location = new Point(12, 12);
            _icon.Size = new Size(32, 32);
            _message.Location = new Point(56, 12);
            _message.Size = new Size(376, 32);
            _errors.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _errors.Location = new Point(12, 52);
            _errors.Multiline = true;
            _errors.ReadOnly = true;
            _errors.ScrollBars = ScrollBars.Both;
            _errors.Size = new Size(420, 160);
            _errors.WordWrap = false;
            _ok.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _ok.DialogResult = DialogResult.OK;
            _ok.Location = new Point(357, 222);
            _ok.Size = new Size(75, 23);
            _ok.Text = "OK";
            AcceptButton = _ok;
            CancelButton = _ok;
            ClientSize = new Size(444, 257);
            Controls.Add(_icon);
            Controls.Add(_message);
            Controls.Add(_errors);
            Controls.Add(_ok);
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
