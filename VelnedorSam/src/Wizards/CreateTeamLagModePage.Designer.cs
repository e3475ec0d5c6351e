namespace Velnedor.Sam.Wizards
{
  partial class CreateTeamLagModePage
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateTeamLagModePage));
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.keyAdapterMode = new System.Windows.Forms.RadioButton();
      this.bandwidthMode = new System.Windows.Forms.RadioButton();
      this.automaticMode = new System.Windows.Forms.RadioButton();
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
      this.groupBox1.Controls.Add(this.keyAdapterMode);
      this.groupBox1.Controls.Add(this.bandwidthMode);
      this.groupBox1.Controls.Add(this.automaticMode);
      this.groupBox1.Location = new System.Drawing.Point(28, 220);
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.Size = new System.Drawing.Size(357, 98);
      this.groupBox1.TabIndex = 4;
      this.groupBox1.TabStop = false;
      this.groupBox1.Text = "Selection mode";
      // 
      // keyAdapterMode
      // 
      this.keyAdapterMode.AutoSize = true;
      this.keyAdapterMode.Location = new System.Drawing.Point(8, 67);
      this.keyAdapterMode.Name = "keyAdapterMode";
      this.keyAdapterMode.Size = new System.Drawing.Size(129, 17);
      this.keyAdapterMode.TabIndex = 0;
      this.keyAdapterMode.Text = "Favor the &key adapter";
      this.keyAdapterMode.UseVisualStyleBackColor = true;
      this.keyAdapterMode.CheckedChanged += new System.EventHandler(this.keyAdapterMode_CheckedChanged);
      // 
      // bandwidthMode
      // 
      this.bandwidthMode.AutoSize = true;
      this.bandwidthMode.Location = new System.Drawing.Point(8, 44);
      this.bandwidthMode.Name = "bandwidthMode";
      this.bandwidthMode.Size = new System.Drawing.Size(106, 17);
      this.bandwidthMode.TabIndex = 0;
      this.bandwidthMode.Text = "Favor &throughput";
      this.bandwidthMode.UseVisualStyleBackColor = true;
      this.bandwidthMode.CheckedChanged += new System.EventHandler(this.bandwidthMode_CheckedChanged);
      // 
      // automaticMode
      // 
      this.automaticMode.AutoSize = true;
      this.automaticMode.Location = new System.Drawing.Point(8, 21);
      this.automaticMode.Name = "automaticMode";
      this.automaticMode.Size = new System.Drawing.Size(187, 17);
      this.automaticMode.TabIndex = 0;
      this.automaticMode.Text = "Allow the &driver to select the mode";
      this.automaticMode.UseVisualStyleBackColor = true;
      this.automaticMode.CheckedChanged += new System.EventHandler(this.automatic_CheckedChanged);
      // 
      // CreateTeamLagModePage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Caption = "Select aggregation mode";
      this.Controls.Add(this.groupBox1);
      this.Controls.Add(label2);
      this.Controls.Add(label1);
      this.Name = "CreateTeamLagModePage";
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.RadioButton keyAdapterMode;
    private System.Windows.Forms.RadioButton bandwidthMode;
    private System.Windows.Forms.RadioButton automaticMode;
  }
}
