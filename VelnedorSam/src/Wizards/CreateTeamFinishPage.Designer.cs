namespace Velnedor.Sam.Wizards
{
  partial class CreateTeamFinishPage
  {
    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateTeamFinishPage));
      this.comfortLabel = new System.Windows.Forms.Label();
      this.topText = new System.Windows.Forms.Label();
      this.overallLabel = new System.Windows.Forms.Label();
      this.finishLabel = new System.Windows.Forms.Label();
      this.progressGroup = new System.Windows.Forms.GroupBox();
      this.report = new System.Windows.Forms.TextBox();
      this.comfortBar = new System.Windows.Forms.ProgressBar();
      this.progress = new System.Windows.Forms.ProgressBar();
      this.stopOnError = new System.Windows.Forms.CheckBox();
      this.progressGroup.SuspendLayout();
      this.SuspendLayout();
      // 
      // comfortLabel
      // 
      this.comfortLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.comfortLabel.Location = new System.Drawing.Point(10, 106);
      this.comfortLabel.Name = "comfortLabel";
      this.comfortLabel.Size = new System.Drawing.Size(80, 23);
      this.comfortLabel.TabIndex = 3;
      this.comfortLabel.Text = "Current action:";
      this.comfortLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // topText
      // 
      this.topText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.topText.Location = new System.Drawing.Point(25, 10);
      this.topText.Name = "topText";
      this.topText.Size = new System.Drawing.Size(351, 71);
      this.topText.TabIndex = 0;
      this.topText.Text = resources.GetString("topText.Text");
      this.topText.UseMnemonic = false;
      // 
      // overallLabel
      // 
      this.overallLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.overallLabel.Location = new System.Drawing.Point(23, 132);
      this.overallLabel.Name = "overallLabel";
      this.overallLabel.Size = new System.Drawing.Size(67, 23);
      this.overallLabel.TabIndex = 4;
      this.overallLabel.Text = "Overall:";
      this.overallLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // finishLabel
      // 
      this.finishLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.finishLabel.AutoSize = true;
      this.finishLabel.Location = new System.Drawing.Point(25, 292);
      this.finishLabel.Name = "finishLabel";
      this.finishLabel.Size = new System.Drawing.Size(283, 13);
      this.finishLabel.TabIndex = 3;
      this.finishLabel.Text = "When you are ready to proceed, press the \"Create\" button";
      // 
      // progressGroup
      // 
      this.progressGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.progressGroup.Controls.Add(this.report);
      this.progressGroup.Controls.Add(this.overallLabel);
      this.progressGroup.Controls.Add(this.comfortLabel);
      this.progressGroup.Controls.Add(this.comfortBar);
      this.progressGroup.Controls.Add(this.progress);
      this.progressGroup.Enabled = false;
      this.progressGroup.Location = new System.Drawing.Point(28, 84);
      this.progressGroup.Name = "progressGroup";
      this.progressGroup.Size = new System.Drawing.Size(348, 164);
      this.progressGroup.TabIndex = 2;
      this.progressGroup.TabStop = false;
      this.progressGroup.Text = "Progress";
      // 
      // report
      // 
      this.report.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.report.BackColor = System.Drawing.SystemColors.Window;
      this.report.CausesValidation = false;
      this.report.Location = new System.Drawing.Point(13, 20);
      this.report.Multiline = true;
      this.report.Name = "report";
      this.report.ReadOnly = true;
      this.report.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this.report.Size = new System.Drawing.Size(324, 80);
      this.report.TabIndex = 3;
      // 
      // comfortBar
      // 
      this.comfortBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.comfortBar.Location = new System.Drawing.Point(96, 108);
      this.comfortBar.Name = "comfortBar";
      this.comfortBar.Size = new System.Drawing.Size(241, 18);
      this.comfortBar.Step = 1;
      this.comfortBar.TabIndex = 2;
      // 
      // progress
      // 
      this.progress.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.progress.Location = new System.Drawing.Point(96, 135);
      this.progress.Name = "progress";
      this.progress.Size = new System.Drawing.Size(241, 18);
      this.progress.Step = 1;
      this.progress.TabIndex = 1;
      // 
      // stopOnError
      // 
      this.stopOnError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.stopOnError.AutoSize = true;
      this.stopOnError.Checked = true;
      this.stopOnError.CheckState = System.Windows.Forms.CheckState.Checked;
      this.stopOnError.Location = new System.Drawing.Point(28, 263);
      this.stopOnError.Name = "stopOnError";
      this.stopOnError.Size = new System.Drawing.Size(132, 17);
      this.stopOnError.TabIndex = 1;
      this.stopOnError.Text = "If an error occurs, stop";
      this.stopOnError.UseVisualStyleBackColor = true;
      // 
      // CreateTeamFinishPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Caption = "Create";
      this.Controls.Add(this.stopOnError);
      this.Controls.Add(this.progressGroup);
      this.Controls.Add(this.finishLabel);
      this.Controls.Add(this.topText);
      this.EnableFinish = true;
      this.EnableNext = false;
      this.Name = "CreateTeamFinishPage";
      this.Size = new System.Drawing.Size(401, 322);
      this.progressGroup.ResumeLayout(false);
      this.progressGroup.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.GroupBox progressGroup;
    private System.Windows.Forms.ProgressBar progress;
    private System.Windows.Forms.ProgressBar comfortBar;
    private System.Windows.Forms.Label finishLabel;
    private System.Windows.Forms.TextBox report;
    private System.Windows.Forms.Label topText;
    private System.Windows.Forms.Label overallLabel;
    private System.Windows.Forms.Label comfortLabel;
    private System.Windows.Forms.CheckBox stopOnError;
  }
}
