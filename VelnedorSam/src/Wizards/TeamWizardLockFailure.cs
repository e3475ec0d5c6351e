/*
 * Shows a fixed-size warning dialog with the reason held in a read-only, scrollable box. OK
 * returns DialogResult.OK and is both the accept and the cancel button, so Enter and Escape also
 * close the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Sam.Wizards
{
    /// <summary>
    /// Tells the user why the wizard could not lock the host: ProblemText is the target's lock
    /// reason, shown beneath a fixed explanation. The wizard shows it modally and then stops.
    /// </summary>
    public class TeamWizardLockFailure : Form
    {
        private Label topText;
        private TextBox problem;
        private Button ok;

        public TeamWizardLockFailure()
        {
            InitializeComponent();
        }

        public string ProblemText
        {
            get { return problem.Text; }
            set { problem.Text = value; }
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.Windows.Forms.PictureBox icon;
            icon = new System.Windows.Forms.PictureBox();
            this.topText = new System.Windows.Forms.Label();
            this.problem = new System.Windows.Forms.TextBox();
            this.ok = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(icon)).BeginInit();
            this.SuspendLayout();
            // 
            // icon
            // 
            icon.Image = SystemIcons.Warning.ToBitmap();
            icon.Location = new System.Drawing.Point(12, 12);
            icon.Name = "icon";
            icon.Size = new System.Drawing.Size(32, 32);
            icon.TabIndex = 0;
            icon.TabStop = false;
            // 
            // topText
            // 
            this.topText.Location = new System.Drawing.Point(56, 12);
            this.topText.Name = "topText";
            this.topText.Size = new System.Drawing.Size(320, 42);
            this.topText.TabIndex = 1;
            this.topText.Text = "The wizard cannot start because it could not lock the network adapters of this computer for its own use:";
            // 
            // problem
            // 
            this.problem.Location = new System.Drawing.Point(56, 60);
            this.problem.Multiline = true;
            this.problem.Name = "problem";
            this.problem.ReadOnly = true;
            this.problem.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.problem.Size = new System.Drawing.Size(320, 60);
            this.problem.TabIndex = 2;
            // 
            // ok
            // 
            this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok.Location = new System.Drawing.Point(301, 130);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 23);
            this.ok.TabIndex = 3;
            this.ok.Text = "OK";
            this.ok.UseVisualStyleBackColor = true;
            // 
            // TeamWizardLockFailure
            // 
            this.AcceptButton = this.ok;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ok;
            this.ClientSize = new System.Drawing.Size(388, 165);
            this.Controls.Add(icon);
            this.Controls.Add(this.topText);
            this.Controls.Add(this.problem);
            this.Controls.Add(this.ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "TeamWizardLockFailure";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Unable to start the wizard";
            ((System.ComponentModel.ISupportInitialize)(icon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
