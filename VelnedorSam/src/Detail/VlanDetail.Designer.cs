namespace Velnedor.Sam.Detail
{
    #region

    using System.ComponentModel;

    #endregion
    
    internal partial class VlanDetail
    {
        /// <summary>
        ///   Clean up any resources being used.
        /// </summary>
        /// <param name = "disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        ///   Required method for Designer support - do not modify
        ///   the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // VlanDetail
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Control;
            Margin = new System.Windows.Forms.Padding(0);
            MinimumSize = new System.Drawing.Size(330, 260);
            Name = "VLANDetail";
            Size = new System.Drawing.Size(439, 344);
            ResumeLayout(false);
        }
        #endregion

        private IContainer components;
    }
}
