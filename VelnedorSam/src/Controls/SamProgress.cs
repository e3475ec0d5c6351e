/*
 * Draws a one-pixel frame in the system window-frame colour around a standard progress bar. The
 * base class handles WM_PAINT and paints the native bar first. WndProc then opens a Graphics over
 * the control and calls OnPaint, which runs base painting and adds the rectangle on top.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Velnedor.Sam.Properties;

namespace Velnedor.Sam.Controls
{
    /// <summary>
    /// The progress control as per the sam spec ... required because there are things we can't change on the 
    /// standard control.
    /// </summary>
    public class SamProgress : ProgressBar
    {
        private IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Name = "SamProgress";
            this.ResumeLayout(false);

        }
        #endregion

        public SamProgress()
        {
            InitializeComponent();
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        }

        protected override void WndProc(ref Message m)
        {
            base.WndProc(ref m);
            // The frame is drawn only after base.WndProc has finished the native paint, so the
            // bar's own drawing cannot cover it.
            if (m.Msg == 0x000F) // WM_PAINT
            {
                using (Graphics g = CreateGraphics())
                using (PaintEventArgs pe = new PaintEventArgs(g, ClientRectangle))
                {
                    OnPaint(pe);
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawRectangle(SystemPens.WindowFrame, ClientRectangle);
        }


    }
}
