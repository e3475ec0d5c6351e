using System.Windows.Forms;
using System.ComponentModel;
namespace Velnedor.Sam.Controls
{
    /// <summary>
    /// Subclass of Label done to enable transparent backgrounds
    /// </summary>
    /// <remarks>
    /// Set AllPaintingInWmPaint, SupportsTransparentBackColor, and UserPaint to true before use.
    /// However, this control still functions when used this way.
    /// </remarks>
    /// Need to use this anywhere there's Color.Transparent, which should be virtually everywhere!
    public class SamLabel : System.Windows.Forms.Label
    {
		/// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion
        public SamLabel()
        {
            InitializeComponent();

            // AllPaintingInWmPaint and UserPaint make the control do all its painting in WM_PAINT,
            // skipping the separate background erase.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // Without SupportsTransparentBackColor, assigning a BackColor with alpha below 255
            // (such as Color.Transparent) throws.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.UserPaint, true);
        }
    }
}
