/*
 * Builds a fixed welcome page: a bold product name from Branding, a set description of the team
 * wizard's steps, and a prompt anchored at the bottom. It sets the page Caption and keeps no
 * state.
 */
using System;
using Velnedor.Controls;

namespace Velnedor.Sam.Wizards
{
    /// <summary>
    /// First page of the create-a-team wizard: the product heading and a welcome that lists the
    /// steps the following pages take, laid out as the generic welcome page (Controls/Intro).
    /// </summary>
    public class CreateTeamIntroPage : WizardPage
    {
        public CreateTeamIntroPage()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label3;
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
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
            // label2
            // 
            label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            label2.Location = new System.Drawing.Point(25, 40);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(360, 280);
            label2.TabIndex = 1;
            label2.Text = "Welcome.\r\n\r\n" +
                "This wizard creates a team: two or more network adapters that act as one, so that the " +
                "team keeps working when an adapter or its link fails, or shares the traffic between them.\r\n\r\n" +
                "The following pages ask for:\r\n" +
                "  - a name for the team,\r\n" +
                "  - the type of team (fault tolerant or link aggregation) and its mode,\r\n" +
                "  - the network adapters that will be members of the team,\r\n" +
                "  - any VLANs to create on the team,\r\n" +
                "  - the IP address settings of the team and of each VLAN.\r\n\r\n" +
                "Nothing is changed until you press the \"Create\" button on the last page.";
            label2.UseMnemonic = false;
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
            // CreateTeamIntroPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Caption = "Introduction";
            this.Controls.Add(label1);
            this.Controls.Add(label2);
            this.Controls.Add(label3);
            this.Name = "CreateTeamIntroPage";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
