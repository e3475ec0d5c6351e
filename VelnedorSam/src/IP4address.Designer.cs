namespace Velnedor.Sam {
    partial class IP4address {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.by3 = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.by2 = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.by1 = new System.Windows.Forms.TextBox();
            this.by0 = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // by3
            // 
            this.by3.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.by3.Location = new System.Drawing.Point(5, 3);
            this.by3.MaxLength = 3;
            this.by3.Name = "by3";
            this.by3.Size = new System.Drawing.Size(18, 13);
            this.by3.TabIndex = 0;
            this.by3.TabStop = false;
            this.by3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.by3.TextChanged += new System.EventHandler(this.by_TextChanged);
            this.by3.KeyDown += new System.Windows.Forms.KeyEventHandler(this.by_KeyDown);
            this.by3.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.by_KeyPress);
            this.by3.Enter += new System.EventHandler(this.by3_Enter);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(24, 3);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(8, 20);
            this.label1.TabIndex = 1;
            this.label1.Text = ".";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(53, 3);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(8, 20);
            this.label2.TabIndex = 3;
            this.label2.Text = ".";
            // 
            // by2
            // 
            this.by2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.by2.Location = new System.Drawing.Point(34, 3);
            this.by2.MaxLength = 3;
            this.by2.Name = "by2";
            this.by2.Size = new System.Drawing.Size(18, 13);
            this.by2.TabIndex = 1;
            this.by2.TabStop = false;
            this.by2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.by2.TextChanged += new System.EventHandler(this.by_TextChanged);
            this.by2.KeyDown += new System.Windows.Forms.KeyEventHandler(this.by_KeyDown);
            this.by2.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.by_KeyPress);
            this.by2.Enter += new System.EventHandler(this.by2_Enter);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(82, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(8, 20);
            this.label3.TabIndex = 5;
            this.label3.Text = ".";
            // 
            // by1
            // 
            this.by1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.by1.Location = new System.Drawing.Point(63, 3);
            this.by1.MaxLength = 3;
            this.by1.Name = "by1";
            this.by1.Size = new System.Drawing.Size(18, 13);
            this.by1.TabIndex = 2;
            this.by1.TabStop = false;
            this.by1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.by1.TextChanged += new System.EventHandler(this.by_TextChanged);
            this.by1.KeyDown += new System.Windows.Forms.KeyEventHandler(this.by_KeyDown);
            this.by1.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.by_KeyPress);
            this.by1.Enter += new System.EventHandler(this.by1_Enter);
            // 
            // by0
            // 
            this.by0.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.by0.Location = new System.Drawing.Point(92, 3);
            this.by0.MaxLength = 3;
            this.by0.Name = "by0";
            this.by0.Size = new System.Drawing.Size(18, 13);
            this.by0.TabIndex = 3;
            this.by0.TabStop = false;
            this.by0.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.by0.TextChanged += new System.EventHandler(this.by_TextChanged);
            this.by0.KeyDown += new System.Windows.Forms.KeyEventHandler(this.by_KeyDown);
            this.by0.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.by_KeyPress);
            this.by0.Enter += new System.EventHandler(this.by0_Enter);
            // 
            // IP4address
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.by0);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.by1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.by2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.by3);
            this.MaximumSize = new System.Drawing.Size(118, 20);
            this.MinimumSize = new System.Drawing.Size(118, 20);
            this.Name = "IP4address";
            this.Size = new System.Drawing.Size(114, 16);
            this.Enter += new System.EventHandler(this.IP4address_Enter);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox by3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox by2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox by1;
        private System.Windows.Forms.TextBox by0;
    }
}
