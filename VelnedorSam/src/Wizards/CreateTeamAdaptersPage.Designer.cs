namespace Velnedor.Sam.Wizards
{
  partial class CreateTeamAdaptersPage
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
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.Label label2;
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateTeamAdaptersPage));
      this.topText = new System.Windows.Forms.Label();
      this.adapterList = new System.Windows.Forms.ListView();
      this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
      label2 = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
      this.SuspendLayout();
      // 
      // label2
      // 
      label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      label2.AutoSize = true;
      label2.Location = new System.Drawing.Point(25, 332);
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size(272, 13);
      label2.TabIndex = 3;
      label2.Text = "When you are ready to proceed, press the \"next\" button";
      // 
      // topText
      // 
      this.topText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.topText.Location = new System.Drawing.Point(25, 10);
      this.topText.Name = "topText";
      this.topText.Size = new System.Drawing.Size(327, 182);
      this.topText.TabIndex = 5;
      this.topText.Text = resources.GetString("topText.Text");
      // 
      // adapterList
      // 
      this.adapterList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
      this.adapterList.CheckBoxes = true;
      this.adapterList.FullRowSelect = true;
      this.errorProvider.SetIconPadding(this.adapterList, 2);
      this.adapterList.Location = new System.Drawing.Point(50, 195);
      this.adapterList.Name = "adapterList";
      this.adapterList.ShowGroups = false;
      this.adapterList.Size = new System.Drawing.Size(277, 120);
      this.adapterList.Sorting = System.Windows.Forms.SortOrder.Ascending;
      this.adapterList.TabIndex = 4;
      this.adapterList.UseCompatibleStateImageBehavior = false;
      this.adapterList.View = System.Windows.Forms.View.List;
      this.adapterList.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.adapterList_ItemChecked);
      // 
      // errorProvider
      // 
      this.errorProvider.ContainerControl = this;
      // 
      // CreateTeamAdaptersPage
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.Caption = "Select network adapters";
      this.Controls.Add(this.topText);
      this.Controls.Add(this.adapterList);
      this.Controls.Add(label2);
      this.Name = "CreateTeamAdaptersPage";
      this.Size = new System.Drawing.Size(377, 362);
      ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private System.Windows.Forms.ListView adapterList;
    private System.Windows.Forms.ErrorProvider errorProvider;
    private System.Windows.Forms.Label topText;
  }
}
