namespace Velnedor.Sam.Controls
{
    partial class Intro
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Intro));
            this.dontShow = new System.Windows.Forms.CheckBox();
            this.createTeam = new System.Windows.Forms.LinkLabel();
            this.createVlans = new System.Windows.Forms.LinkLabel();
            this.deleteAll = new System.Windows.Forms.LinkLabel();
            this.showReport = new System.Windows.Forms.LinkLabel();
            this.showDisplay = new System.Windows.Forms.LinkLabel();
            this.optionsPanel = new System.Windows.Forms.FlowLayoutPanel();
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label2;
            label1 = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            this.optionsPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // dontShow
            // 
            this.dontShow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.dontShow.AutoSize = true;
            this.dontShow.Location = new System.Drawing.Point(14, 264);
            this.dontShow.Name = "dontShow";
            this.dontShow.Size = new System.Drawing.Size(206, 17);
            this.dontShow.TabIndex = 0;
            this.dontShow.Text = "Do not show this welcome page again";
            this.dontShow.UseVisualStyleBackColor = true;
            this.dontShow.CheckedChanged += new System.EventHandler(this.dontShow_CheckedChanged);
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
            // createTeam
            // 
            this.createTeam.ActiveLinkColor = System.Drawing.Color.Black;
            this.createTeam.AutoSize = true;
            this.createTeam.BackColor = System.Drawing.Color.Transparent;
            this.createTeam.LinkColor = System.Drawing.Color.Blue;
            this.createTeam.Location = new System.Drawing.Point(0, 0);
            this.createTeam.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.createTeam.Name = "createTeam";
            this.createTeam.Size = new System.Drawing.Size(224, 13);
            this.createTeam.TabIndex = 2;
            this.createTeam.TabStop = true;
            this.createTeam.Text = "I would like to create a new fault-tolerant team";
            this.createTeam.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.createTeam_LinkClicked);
            // 
            // createVlans
            // 
            this.createVlans.AutoSize = true;
            this.createVlans.BackColor = System.Drawing.Color.Transparent;
            this.createVlans.LinkColor = System.Drawing.Color.Blue;
            this.createVlans.Location = new System.Drawing.Point(0, 29);
            this.createVlans.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.createVlans.Name = "createVlans";
            this.createVlans.Size = new System.Drawing.Size(200, 13);
            this.createVlans.TabIndex = 3;
            this.createVlans.TabStop = true;
            this.createVlans.Text = "I would like to create one or more VLANs";
            this.createVlans.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.createVlans_LinkClicked);
            // 
            // deleteAll
            // 
            this.deleteAll.AutoSize = true;
            this.deleteAll.BackColor = System.Drawing.Color.Transparent;
            this.deleteAll.LinkColor = System.Drawing.Color.Blue;
            this.deleteAll.Location = new System.Drawing.Point(0, 58);
            this.deleteAll.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.deleteAll.Name = "deleteAll";
            this.deleteAll.Size = new System.Drawing.Size(205, 13);
            this.deleteAll.TabIndex = 4;
            this.deleteAll.TabStop = true;
            this.deleteAll.Text = "I would like to delete all teams and VLANs";
            this.deleteAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.deleteAll_LinkClicked);
            // 
            // showReport
            // 
            this.showReport.AutoSize = true;
            this.showReport.BackColor = System.Drawing.Color.Transparent;
            this.showReport.Location = new System.Drawing.Point(0, 87);
            this.showReport.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.showReport.Name = "showReport";
            this.showReport.Size = new System.Drawing.Size(174, 13);
            this.showReport.TabIndex = 5;
            this.showReport.TabStop = true;
            this.showReport.Text = "I would like to see the master report";
            this.showReport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.showReport_LinkClicked);
            // 
            // showDisplay
            // 
            this.showDisplay.AutoSize = true;
            this.showDisplay.BackColor = System.Drawing.Color.Transparent;
            this.showDisplay.Location = new System.Drawing.Point(0, 116);
            this.showDisplay.Margin = new System.Windows.Forms.Padding(0, 0, 0, 16);
            this.showDisplay.Name = "showDisplay";
            this.showDisplay.Size = new System.Drawing.Size(245, 13);
            this.showDisplay.TabIndex = 6;
            this.showDisplay.TabStop = true;
            this.showDisplay.Text = "I would like to see the adapters, teams and VLANs";
            this.showDisplay.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.showDisplay_LinkClicked);
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.BackColor = System.Drawing.Color.Transparent;
            label2.Location = new System.Drawing.Point(34, 39);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(136, 26);
            label2.TabIndex = 7;
            label2.Text = "Welcome.\r\nWhat would you like to do?";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // optionsPanel
            // 
            this.optionsPanel.BackColor = System.Drawing.Color.Transparent;
            this.optionsPanel.Controls.Add(this.createTeam);
            this.optionsPanel.Controls.Add(this.createVlans);
            this.optionsPanel.Controls.Add(this.deleteAll);
            this.optionsPanel.Controls.Add(this.showReport);
            this.optionsPanel.Controls.Add(this.showDisplay);
            this.optionsPanel.Location = new System.Drawing.Point(34, 86);
            this.optionsPanel.MaximumSize = new System.Drawing.Size(249, 151);
            this.optionsPanel.MinimumSize = new System.Drawing.Size(249, 151);
            this.optionsPanel.Name = "optionsPanel";
            this.optionsPanel.Size = new System.Drawing.Size(249, 151);
            this.optionsPanel.TabIndex = 8;
            // 
            // Intro
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.Controls.Add(this.optionsPanel);
            this.Controls.Add(label2);
            this.Controls.Add(label1);
            this.Controls.Add(this.dontShow);
            this.MinimumSize = new System.Drawing.Size(285, 293);
            this.Name = "Intro";
            this.Size = new System.Drawing.Size(285, 293);
            this.optionsPanel.ResumeLayout(false);
            this.optionsPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox dontShow;
        private System.Windows.Forms.LinkLabel createTeam;
        private System.Windows.Forms.LinkLabel createVlans;
        private System.Windows.Forms.LinkLabel deleteAll;
        private System.Windows.Forms.LinkLabel showReport;
        private System.Windows.Forms.LinkLabel showDisplay;
        private System.Windows.Forms.FlowLayoutPanel optionsPanel;
    }
}
