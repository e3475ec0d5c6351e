/*
 * Shows a state image, a bold caption and a longer message on a window-coloured background. The
 * three properties pass straight through to the child controls, so nothing is stored in the pane
 * itself and callers set everything after construction.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Sam
{
    /// <summary>
    /// The pane TopLevelControl lays over the list while it connects or refreshes, or when the
    /// connection fails: a state image, a caption and an explanation.
    /// </summary>
    public class MessagePane : UserControl
    {
        private PictureBox _image;
        private Label _caption;
        private Label _message;

        public MessagePane()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _image = new PictureBox();
            _caption = new Label();
            _message = new Label();
            SuspendLayout();
            _image.Location = new Point(16, 16);
            _image.Size = new Size(32, 32);
            _image.SizeMode = PictureBoxSizeMode.CenterImage;
            _caption.AutoSize = true;
            _caption.Location = new Point(56, 20);
            _caption.Font = new Font("Tahoma", 12F, FontStyle.Bold);
            _message.Location = new Point(56, 52);
            _message.Size = new Size(400, 200);
            _message.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            _message.Font = new Font("Tahoma", 8.25F);
            BackColor = SystemColors.Window;
            Controls.Add(_image);
            Controls.Add(_caption);
            Controls.Add(_message);
            Name = "MessagePane";
            Size = new Size(480, 280);
            ResumeLayout(false);
            PerformLayout();
        }

        public string Caption
        {
            get { return _caption.Text; }
            set { _caption.Text = value; }
        }

        /// <summary>
        /// The explanation below the caption.
        /// </summary>
        public override string Text
        {
            get { return _message.Text; }
            set { _message.Text = value; }
        }

        public Image StateImage
        {
            get { return _image.Image; }
            set { _image.Image = value; }
        }
    }
}
