using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Sam
{
    /// <summary>
    /// A small modeless window that shows how far an apply has got: a bar of SetProgress steps and
    /// the lines written so far.
    /// </summary>
    internal class ProgressDlg : Form
    {
        private ProgressBar _bar;
        private TextBox _lines;

        internal ProgressDlg()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _bar = new ProgressBar();
            _lines = new TextBox();
            SuspendLayout();
            _bar.Dock = DockStyle.Top;
            _bar.Height = 20;
            _lines.Dock = DockStyle.Fill;
            _lines.Multiline = true;
            _lines.ReadOnly = true;
            _lines.ScrollBars = ScrollBars.Vertical;
            ClientSize = new Size(300, 140);
            Controls.Add(_lines);
            Controls.Add(_bar);
            ControlBox = false;
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Progress";
            ResumeLayout(false);
        }

        /// <summary>
        /// Starts the bar again with max steps.
        /// </summary>
        internal void SetProgress(int max)
        {
            _bar.Minimum = 0;
            _bar.Maximum = max;
            _bar.Value = 0;
        }

        internal void Step()
        {
            if (_bar.Value < _bar.Maximum)
                _bar.Value++;
        }

        internal void AppendLine(string text)
        {
            _lines.AppendText(text + Environment.NewLine);
        }
    }
}
