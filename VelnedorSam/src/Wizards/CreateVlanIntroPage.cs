/*
 * Builds the welcome page of the VLAN wizard, putting one of three texts into the middle label.
 * The text is chosen by which constructor is used and by the adding flag, and each ends with the
 * shared Footer. InitializeComponent must run first because it creates topText, which the
 * constructors then fill. The heading and the bottom prompt never change.
 */
using System;
using Velnedor.Controls;

namespace Velnedor.Sam.Wizards
{
    /// <summary>
    /// First page of the create-VLANs wizard, for a new VLAN group or for the node it was started
    /// from, laid out as the generic welcome page (Controls/Intro).
    /// </summary>
    public class CreateVlanIntroPage : WizardPage
    {
        private System.Windows.Forms.Label topText;

        /// <summary>
        /// Started without a node: the next page picks the network adapter.
        /// </summary>
        public CreateVlanIntroPage()
        {
            InitializeComponent();
            topText.Text = "This wizard creates one or more VLANs on a network adapter that is not in a team.\r\n\r\n" +
                "The following pages ask for:\r\n" +
                "  - the network adapter that will carry the VLANs,\r\n" +
                "  - the tag and name of each VLAN,\r\n" +
                "  - the IP address settings of each VLAN." + Footer;
        }

        /// <summary>
        /// Started from a node: adding, the VLANs join the node's existing group (where existing
        /// VLANs may also be deleted); otherwise a new VLAN group is made for the node's adapter.
        /// </summary>
        public CreateVlanIntroPage(NodeBase createFor, bool adding)
        {
            InitializeComponent();
            // createFor.Name goes into either text, so createFor must not be null. The label has
            // UseMnemonic off, so an ampersand in the name shows as typed.
            topText.Text = adding
                ? string.Format("This wizard adds VLANs to \"{0}\" and may delete its existing VLANs.\r\n\r\n" +
                    "The following pages ask for:\r\n" +
                    "  - the tag and name of each new VLAN, and the existing VLANs to delete,\r\n" +
                    "  - the IP address settings of each new VLAN.", createFor.Name)
                : string.Format("This wizard creates one or more VLANs on the network adapter \"{0}\".\r\n\r\n" +
                    "The following pages ask for:\r\n" +
                    "  - the tag and name of each VLAN,\r\n" +
                    "  - the IP address settings of each VLAN.", createFor.Name);
            // Appended after the choice so both branches share one footer, whose two leading line
            // breaks leave a blank line before it.
            topText.Text += Footer;
        }

        private const string Footer = "\r\n\r\nNothing is changed until you press the \"Create\" button on the last page.";

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label3;
            label1 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            this.topText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(25, 10);
            label1.Name = "label1";
            label1.TabIndex = 0;
            label1.Text = Branding.strGenericProductName;
            // 
            // topText
            // 
            this.topText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.topText.Location = new System.Drawing.Point(25, 40);
            this.topText.Name = "topText";
            this.topText.Size = new System.Drawing.Size(360, 280);
            this.topText.TabIndex = 1;
            this.topText.UseMnemonic = false;
            // 
            // label3
            // 
            label3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(25, 340);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(272, 13);
            label3.TabIndex = 2;
            label3.Text = "When you are ready to proceed, press the \"next\" button";
            // 
            // CreateVlanIntroPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Caption = "Introduction";
            this.Controls.Add(label1);
            this.Controls.Add(this.topText);
            this.Controls.Add(label3);
            this.Name = "CreateVlanIntroPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
