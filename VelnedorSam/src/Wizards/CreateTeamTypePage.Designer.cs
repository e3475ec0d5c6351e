namespace Velnedor.Sam.Wizards
{
  partial class CreateTeamTypePage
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
      System.Windows.Forms.Label label2;
      System.Windows.Forms.Label label1;
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateTeamTypePage));
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.staticLag = new System.Windows.Forms.RadioButton();
      this.dynamicLag = new System.Windows.Forms.RadioButton();
      this.faultTolerant = new System.Windows.Forms.RadioButton();
      label2 = new System.Windows.Forms.Label();
      label1 = new System.Windows.Forms.Label();
      this.groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // label2
      // 
      label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      label2.AutoSize = true;
      label2.Location = new System.Drawing.Point(25, 340);
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size(272, 13);
      label2.TabIndex = 3;
      label2.Text = "When you are ready to proceed, press the \"next\" button";
      // 
      // label1
      // 
      label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      label1.Location = new System.Drawing.Point(25, 10);
      label1.Name = "label1";
      label1.Size = new System.Drawing.Size(360, 197);
      label1.TabIndex = 0;
      label1.Text = resources.GetString("label1.Text");
      label1.UseMnemonic = false;
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.staticLag);
      this.groupBox1.Controls.Add(this.dynamicLag);
      this.groupBox1.Controls.Add(this.faultTolerant);
      this.groupBox1.Location = new System.Drawing.Point(28, 220);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(357, 98);
      this.groupBox1.TabIndex = 4;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Team type";
      // 
      // staticLag
      // 
      this.staticLag.AutoSize = true;
      this.staticLag.Location = new System.Drawing.Point(8, 67);
      this.staticLag.Name = "staticLag";
      this.staticLag.Size = new System.Drawing.Size(130, 17);
      this.staticLag.TabIndex = 0;
      this.staticLag.Text = "&Static link aggregation";
      this.staticLag.UseVisualStyleBackColor = true;
      this.staticLag.CheckedChanged += new System.EventHandler(this.staticLag_CheckedChanged);
      // 
      // dynamicLag
      // 
      this.dynamicLag.AutoSize = true;
      this.dynamicLag.Location = new System.Drawing.Point(8, 44);
      this.dynamicLag.Name = "dynamicLag";
      this.dynamicLag.Size = new System.Drawing.Size(238, 17);
      this.dynamicLag.TabIndex = 0;
      this.dynamicLag.Text = "&Dynamic link aggregation (802.3ad/802.1AX)";
      this.dynamicLag.UseVisualStyleBackColor = true;
      this.dynamicLag.CheckedChanged += new System.EventHandler(this.dynamicLag_CheckedChanged);
      // 
      // faultTolerant
      // 
      this.faultTolerant.AutoSize = true;
      this.faultTolerant.Location = new System.Drawing.Point(8, 21);
      this.faultTolerant.Name = "faultTolerant";
      this.faultTolerant.Size = new System.Drawing.Size(86, 17);
      this.faultTolerant.TabIndex = 0;
      this.faultTolerant.Text = "&Fault tolerant";
      this.faultTolerant.UseVisualStyleBackColor = true;
      this.faultTolerant.CheckedChanged += new System.EventHandler(this.faultTolerant_CheckedChanged);
      // 
      // CreateTeamTypePage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Caption = "Select team type";
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(label2);
      this.Controls.Add(label1);
      this.Name = "CreateTeamTypePage";
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton staticLag;
    private System.Windows.Forms.RadioButton dynamicLag;
    private System.Windows.Forms.RadioButton faultTolerant;
  }
}
