/*
 * A startup panel that shows the product name, a fixed wait message and an animated progress bar
 * while adapter, team and VLAN details are collected. It holds no state beyond its controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Sam.Controls
{
    /// <summary>
    /// This control shows a startup message and a progress bar while the details of network adapters, teams and VLANs are collected.
    /// </summary>
    public class Startup : UserControl
    {

        private IContainer components;
        /// <summary>
        /// Marquee style animates on its own, so no progress value is ever set.
        /// </summary>
        private ProgressBar progress;

        /// <summary>
        /// Constructor.
        /// </summary>
        public Startup()
        {
            // The heading comes from Branding.strGenericProductName and the background image from the
            // resource file, so both are read here when the control is built.
            InitializeComponent();
        }

        private void createTeam_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void createVlans_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void deleteAll_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void showReport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void showDisplay_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
        }

        private void dontShow_CheckedChanged(object sender, EventArgs e)
        {
        }

        #region Component Designer generated code
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only disposes the container when called from Dispose(true) and one was created,
            // before the base control releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label2;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Startup));
            this.progress = new System.Windows.Forms.ProgressBar();
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(11, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(196, 17);
            label1.TabIndex = 1;
            label1.Text = Branding.strGenericProductName;
            // 
            // label2
            // 
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.Location = new System.Drawing.Point(14, 39);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(271, 100);
            label2.TabIndex = 7;
            label2.Text = "Starting.\r\n\r\nPlease wait while the details of network adapters, fault-tolerant team" +
                "s and VLANs are collected.  \r\n\r\nThis may take a short while to complete, thank you" +
                " for your patience.";
            // 
            // progress
            // 
            this.progress.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.progress.Location = new System.Drawing.Point(17, 256);
            this.progress.Name = "progress";
            this.progress.Size = new System.Drawing.Size(255, 12);
            this.progress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progress.TabIndex = 8;
            // 
            // Startup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.Controls.Add(this.progress);
            this.Controls.Add(label2);
            this.Controls.Add(label1);
            this.MinimumSize = new System.Drawing.Size(285, 293);
            this.Name = "Startup";
            this.Size = new System.Drawing.Size(285, 293);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }

}
