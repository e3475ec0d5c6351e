namespace Velnedor.Sam.Detail
{
    partial class VlanSettings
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
            this.memoGroup = new System.Windows.Forms.GroupBox();
            this.space = new System.Windows.Forms.Label();
            this.txtMemo = new System.Windows.Forms.TextBox();
            this.Undo = new System.Windows.Forms.Button();
            this.Apply = new System.Windows.Forms.Button();
            System.Windows.Forms.RichTextBox richTextBox3 = new System.Windows.Forms.RichTextBox();
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            this.memoGroup.SuspendLayout();
            this.SuspendLayout();
            // 
            // richTextBox3
            // 
            richTextBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            richTextBox3.BackColor = System.Drawing.Color.LightYellow;
            richTextBox3.Cursor = System.Windows.Forms.Cursors.Default;
            richTextBox3.Location = new System.Drawing.Point(3, 210);
            richTextBox3.Name = "richTextBox3";
            richTextBox3.ReadOnly = true;
            richTextBox3.Size = new System.Drawing.Size(293, 119);
            richTextBox3.TabIndex = 16;
            richTextBox3.TabStop = false;
            richTextBox3.Text = "This comment allows you to enter a short memorandum message.  The message may con" +
                "tain up to 250 characters.";
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(11, 20);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(82, 33);
            label1.TabIndex = 3;
            label1.Text = "Characters used/available:";
            // 
            // memoGroup
            // 
            this.memoGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.memoGroup.Controls.Add(this.space);
            this.memoGroup.Controls.Add(label1);
            this.memoGroup.Controls.Add(this.txtMemo);
            this.memoGroup.Enabled = false;
            this.memoGroup.Location = new System.Drawing.Point(3, 3);
            this.memoGroup.Name = "memoGroup";
            this.memoGroup.Size = new System.Drawing.Size(293, 172);
            this.memoGroup.TabIndex = 18;
            this.memoGroup.TabStop = false;
            this.memoGroup.Text = "Comment";
            // 
            // space
            // 
            this.space.Location = new System.Drawing.Point(11, 53);
            this.space.Name = "space";
            this.space.Size = new System.Drawing.Size(82, 77);
            this.space.TabIndex = 4;
            this.space.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // txtMemo
            // 
            this.txtMemo.AcceptsReturn = true;
            this.txtMemo.AcceptsTab = true;
            this.txtMemo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtMemo.Location = new System.Drawing.Point(99, 19);
            this.txtMemo.MaxLength = 250;
            this.txtMemo.Multiline = true;
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtMemo.Size = new System.Drawing.Size(187, 147);
            this.txtMemo.TabIndex = 1;
            this.txtMemo.TextChanged += new System.EventHandler(this.txtMemo_TextChanged);
            // 
            // Undo
            // 
            this.Undo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Undo.Enabled = false;
            this.Undo.Location = new System.Drawing.Point(224, 181);
            this.Undo.Name = "Undo";
            this.Undo.Size = new System.Drawing.Size(72, 23);
            this.Undo.TabIndex = 3;
            this.Undo.Text = "Undo";
            this.Undo.UseVisualStyleBackColor = true;
            this.Undo.Click += new System.EventHandler(this.Undo_Click);
            // 
            // Apply
            // 
            this.Apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.Apply.Enabled = false;
            this.Apply.Location = new System.Drawing.Point(143, 181);
            this.Apply.Name = "Apply";
            this.Apply.Size = new System.Drawing.Size(75, 23);
            this.Apply.TabIndex = 2;
            this.Apply.Text = "Apply";
            this.Apply.UseVisualStyleBackColor = true;
            this.Apply.Click += new System.EventHandler(this.Apply_Click);
            // 
            // VlanSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.memoGroup);
            this.Controls.Add(this.Undo);
            this.Controls.Add(this.Apply);
            this.Controls.Add(richTextBox3);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(100, 260);
            this.Name = "VlanSettings";
            this.Size = new System.Drawing.Size(299, 332);
            this.memoGroup.ResumeLayout(false);
            this.memoGroup.PerformLayout();
            this.ResumeLayout(false);

        }

		#endregion

		private System.Windows.Forms.Button Undo;
		private System.Windows.Forms.Button Apply;
		private System.Windows.Forms.TextBox txtMemo;
		private System.Windows.Forms.Label space;
		private System.Windows.Forms.GroupBox memoGroup;
	}
}
