namespace Velnedor.Sam.Detail
{
	partial class GroupControl
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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

		#region Component Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.RichTextBox richTextBox2;
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GroupControl));
			this.teamGroup = new System.Windows.Forms.GroupBox();
			this.txtName = new System.Windows.Forms.TextBox();
			this.charsFree = new System.Windows.Forms.Label();
			this.txtMemo = new System.Windows.Forms.TextBox();
			this.jumboGroup = new System.Windows.Forms.GroupBox();
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this.customLengths = new System.Windows.Forms.ComboBox();
			this.frameLength = new System.Windows.Forms.NumericUpDown();
			this.frameNote = new System.Windows.Forms.Label();
			this.customFrame = new System.Windows.Forms.RadioButton();
			this.defFrame = new System.Windows.Forms.RadioButton();
			this.Apply = new System.Windows.Forms.Button();
			this.undo = new System.Windows.Forms.Button();
			this.lengthDescriptorBindingSource = new System.Windows.Forms.BindingSource(this.components);
			this.nameError = new System.Windows.Forms.ErrorProvider(this.components);
			richTextBox2 = new System.Windows.Forms.RichTextBox();
			System.Windows.Forms.Label label2 = new System.Windows.Forms.Label();
			System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
			this.teamGroup.SuspendLayout();
			this.jumboGroup.SuspendLayout();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.frameLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.lengthDescriptorBindingSource)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nameError)).BeginInit();
			this.SuspendLayout();
			// 
			// richTextBox2
			// 
			richTextBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
			| System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			richTextBox2.BackColor = System.Drawing.Color.LightYellow;
			richTextBox2.Cursor = System.Windows.Forms.Cursors.Default;
			richTextBox2.Location = new System.Drawing.Point(3, 210);
			richTextBox2.Name = "richTextBox2";
			richTextBox2.ReadOnly = true;
			richTextBox2.Size = new System.Drawing.Size(352, 80);
			richTextBox2.TabIndex = 13;
			richTextBox2.TabStop = false;
			richTextBox2.Text = resources.GetString("richTextBox2.Text");
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(6, 51);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(54, 13);
			label2.TabIndex = 0;
			label2.Text = "Comment:";
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(6, 22);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(68, 13);
			label1.TabIndex = 0;
			label1.Text = "Team Name:";
			// 
			// teamGroup
			// 
			this.teamGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.teamGroup.Controls.Add(this.txtName);
			this.teamGroup.Controls.Add(this.charsFree);
			this.teamGroup.Controls.Add(this.txtMemo);
			this.teamGroup.Controls.Add(label2);
			this.teamGroup.Controls.Add(label1);
			this.teamGroup.Location = new System.Drawing.Point(3, 3);
			this.teamGroup.MinimumSize = new System.Drawing.Size(140, 24);
			this.teamGroup.Name = "teamGroup";
			this.teamGroup.Size = new System.Drawing.Size(273, 124);
			this.teamGroup.TabIndex = 14;
			this.teamGroup.TabStop = false;
			this.teamGroup.Text = "Team Details";
			// 
			// txtName
			// 
			this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtName.BackColor = System.Drawing.SystemColors.Window;
			this.nameError.SetIconPadding(this.txtName, 2);
			this.txtName.Location = new System.Drawing.Point(83, 19);
			this.txtName.MaxLength = 60;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(164, 20);
			this.txtName.TabIndex = 1;
			this.txtName.WordWrap = false;
			this.txtName.TextChanged += new System.EventHandler(this.txtName_TextChanged);
			// 
			// charsFree
			// 
			this.charsFree.ForeColor = System.Drawing.SystemColors.ControlText;
			this.charsFree.Location = new System.Drawing.Point(11, 66);
			this.charsFree.Name = "charsFree";
			this.charsFree.Size = new System.Drawing.Size(71, 52);
			this.charsFree.TabIndex = 4;
			// 
			// txtMemo
			// 
			this.txtMemo.AcceptsReturn = true;
			this.txtMemo.AcceptsTab = true;
			this.txtMemo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtMemo.Location = new System.Drawing.Point(83, 48);
			this.txtMemo.MaxLength = 250;
			this.txtMemo.Multiline = true;
			this.txtMemo.Name = "txtMemo";
			this.txtMemo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
			this.txtMemo.Size = new System.Drawing.Size(184, 70);
			this.txtMemo.TabIndex = 2;
			this.txtMemo.TextChanged += new System.EventHandler(this.txtMemo_TextChanged);
			// 
			// jumboGroup
			// 
			this.jumboGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.jumboGroup.Controls.Add(this.splitContainer1);
			this.jumboGroup.Controls.Add(this.frameNote);
			this.jumboGroup.Controls.Add(this.customFrame);
			this.jumboGroup.Controls.Add(this.defFrame);
			this.jumboGroup.Location = new System.Drawing.Point(4, 133);
			this.jumboGroup.MinimumSize = new System.Drawing.Size(140, 71);
			this.jumboGroup.Name = "jumboGroup";
			this.jumboGroup.Size = new System.Drawing.Size(273, 71);
			this.jumboGroup.TabIndex = 15;
			this.jumboGroup.TabStop = false;
			this.jumboGroup.Text = "Ethernet frame";
			// 
			// splitContainer1
			// 
			this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.splitContainer1.IsSplitterFixed = true;
			this.splitContainer1.Location = new System.Drawing.Point(76, 36);
			this.splitContainer1.MaximumSize = new System.Drawing.Size(190, 29);
			this.splitContainer1.Name = "splitContainer1";
			// 
			// splitContainer1.Panel1
			// 
			this.splitContainer1.Panel1.Controls.Add(this.customLengths);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this.frameLength);
			this.splitContainer1.Size = new System.Drawing.Size(190, 29);
			this.splitContainer1.SplitterDistance = 126;
			this.splitContainer1.SplitterWidth = 1;
			this.splitContainer1.TabIndex = 7;
			// 
			// customLengths
			// 
			this.customLengths.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.customLengths.Enabled = false;
			this.customLengths.FormattingEnabled = true;
			this.customLengths.Location = new System.Drawing.Point(6, 6);
			this.customLengths.MaximumSize = new System.Drawing.Size(117, 0);
			this.customLengths.Name = "customLengths";
			this.customLengths.Size = new System.Drawing.Size(117, 21);
			this.customLengths.TabIndex = 5;
			this.customLengths.SelectedValueChanged += new System.EventHandler(this.customLengths_SelectedValueChanged);
			// 
			// frameLength
			// 
			this.frameLength.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.frameLength.Enabled = false;
			this.frameLength.Location = new System.Drawing.Point(3, 7);
			this.frameLength.Maximum = new decimal(new int[] {
			9216,
			0,
			0,
			0});
			this.frameLength.MaximumSize = new System.Drawing.Size(57, 0);
			this.frameLength.Minimum = new decimal(new int[] {
			1514,
			0,
			0,
			0});
			this.frameLength.Name = "frameLength";
			this.frameLength.Size = new System.Drawing.Size(57, 20);
			this.frameLength.TabIndex = 6;
			this.frameLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.frameLength.Value = new decimal(new int[] {
			1518,
			0,
			0,
			0});
			this.frameLength.ValueChanged += new System.EventHandler(this.frameLength_ValueChanged);
			// 
			// frameNote
			// 
			this.frameNote.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.frameNote.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.frameNote.Location = new System.Drawing.Point(82, 17);
			this.frameNote.Name = "frameNote";
			this.frameNote.Size = new System.Drawing.Size(181, 23);
			this.frameNote.TabIndex = 6;
			this.frameNote.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// customFrame
			// 
			this.customFrame.AutoSize = true;
			this.customFrame.Location = new System.Drawing.Point(11, 43);
			this.customFrame.Name = "customFrame";
			this.customFrame.Size = new System.Drawing.Size(56, 17);
			this.customFrame.TabIndex = 4;
			this.customFrame.Text = "Jumbo";
			this.customFrame.UseVisualStyleBackColor = true;
			this.customFrame.CheckedChanged += new System.EventHandler(this.customFrame_CheckedChanged);
			// 
			// defFrame
			// 
			this.defFrame.AutoSize = true;
			this.defFrame.Checked = true;
			this.defFrame.Location = new System.Drawing.Point(11, 20);
			this.defFrame.Name = "defFrame";
			this.defFrame.Size = new System.Drawing.Size(59, 17);
			this.defFrame.TabIndex = 2;
			this.defFrame.TabStop = true;
			this.defFrame.Text = "Default";
			this.defFrame.UseVisualStyleBackColor = true;
			this.defFrame.CheckedChanged += new System.EventHandler(this.defFrame_CheckedChanged);
			// 
			// Apply
			// 
			this.Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.Apply.Enabled = false;
			this.Apply.Location = new System.Drawing.Point(280, 152);
			this.Apply.Name = "Apply";
			this.Apply.Size = new System.Drawing.Size(75, 23);
			this.Apply.TabIndex = 7;
			this.Apply.Text = "Apply";
			this.Apply.UseVisualStyleBackColor = true;
			this.Apply.Click += new System.EventHandler(this.Apply_Click);
			// 
			// undo
			// 
			this.undo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.undo.Enabled = false;
			this.undo.Location = new System.Drawing.Point(280, 181);
			this.undo.Name = "undo";
			this.undo.Size = new System.Drawing.Size(75, 23);
			this.undo.TabIndex = 8;
			this.undo.Text = "Undo";
			this.undo.UseVisualStyleBackColor = true;
			this.undo.Click += new System.EventHandler(this.Cancel_Click);
			// 
			// nameError
			// 
			this.nameError.ContainerControl = this;
			// 
			// GroupControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.jumboGroup);
			this.Controls.Add(this.teamGroup);
			this.Controls.Add(richTextBox2);
			this.Controls.Add(this.Apply);
			this.Controls.Add(this.undo);
			this.Margin = new System.Windows.Forms.Padding(0);
			this.MinimumSize = new System.Drawing.Size(230, 260);
			this.Name = "GroupControl";
			this.Size = new System.Drawing.Size(360, 293);
			this.teamGroup.ResumeLayout(false);
			this.teamGroup.PerformLayout();
			this.jumboGroup.ResumeLayout(false);
			this.jumboGroup.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			this.splitContainer1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.frameLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.lengthDescriptorBindingSource)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nameError)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button Apply;
		private System.Windows.Forms.Button undo;
		private System.Windows.Forms.TextBox txtMemo;
		private System.Windows.Forms.Label charsFree;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.ComboBox customLengths;
		private System.Windows.Forms.RadioButton customFrame;
		private System.Windows.Forms.RadioButton defFrame;
		private System.Windows.Forms.BindingSource lengthDescriptorBindingSource;
		private System.Windows.Forms.NumericUpDown frameLength;
		private System.Windows.Forms.Label frameNote;
		private System.Windows.Forms.GroupBox jumboGroup;
		private System.Windows.Forms.SplitContainer splitContainer1;
		private System.Windows.Forms.GroupBox teamGroup;
		private System.Windows.Forms.ErrorProvider nameError;
	}
}
