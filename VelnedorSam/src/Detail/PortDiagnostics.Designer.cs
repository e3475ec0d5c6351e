namespace Velnedor.Sam.Detail
{
    partial class PortDiagnostics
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
            global::System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PortDiagnostics));
            System.Windows.Forms.RichTextBox instructionTitle;
            System.Windows.Forms.Label label2;
            System.Windows.Forms.ColumnHeader columnHead1;
            System.Windows.Forms.ColumnHeader columnHead3;
            System.Windows.Forms.ColumnHeader columnHead4;
            this.start = new System.Windows.Forms.Button();
            this.abort = new System.Windows.Forms.Button();
            this.iterations = new System.Windows.Forms.NumericUpDown();
            this.testDescription = new System.Windows.Forms.RichTextBox();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.resume = new System.Windows.Forms.Button();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.resumeColorTimer = new System.Windows.Forms.Timer(this.components);
            this.progressText = new System.Windows.Forms.RichTextBox();
            this.columnTimer = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tests = new Velnedor.Sam.SamListView();
            instructionTitle = new System.Windows.Forms.RichTextBox();
            label2 = new System.Windows.Forms.Label();
            columnHead1 = new System.Windows.Forms.ColumnHeader();
            columnHead3 = new System.Windows.Forms.ColumnHeader();
            columnHead4 = new System.Windows.Forms.ColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.iterations)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // instructionTitle
            // 
            instructionTitle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            instructionTitle.BackColor  = System.Drawing.Color.LightYellow;
            instructionTitle.Cursor = System.Windows.Forms.Cursors.Default;
            instructionTitle.Location = new System.Drawing.Point(2, 3);
            instructionTitle.Name = "richTextBox3";
            instructionTitle.ReadOnly = true;
            instructionTitle.Size = new System.Drawing.Size(145, 161);
            instructionTitle.TabIndex = 16;
            instructionTitle.TabStop = false;
            instructionTitle.Text = resources.GetString("richTextBox3.Text");
            // 
            // label2
            // 
            label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(42, 179);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(53, 13);
            label2.TabIndex = 23;
            label2.Text = "Iterations:";
            // 
            // columnHead1
            // 
            columnHead1.Text = "Test";
            columnHead1.Width = 138;
            // 
            // columnHead3
            // 
            columnHead3.Text = "Complete";
            columnHead3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // columnHead4
            // 
            columnHead4.Text = "Failed";
            columnHead4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            columnHead4.Width = 43;
            // 
            // start
            // 
            this.start.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.start.Enabled = false;
            this.start.Location = new System.Drawing.Point(152, 177);
            this.start.Name = "start";
            this.start.Size = new System.Drawing.Size(62, 23);
            this.start.TabIndex = 3;
            this.start.Text = "Start";
            this.start.UseVisualStyleBackColor = true;
            this.start.Click += new System.EventHandler(this.start_Click);
            // 
            // abort
            // 
            this.abort.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.abort.Enabled = false;
            this.abort.Location = new System.Drawing.Point(288, 177);
            this.abort.Name = "abort";
            this.abort.Size = new System.Drawing.Size(62, 23);
            this.abort.TabIndex = 5;
            this.abort.Text = "Abort";
            this.abort.UseVisualStyleBackColor = true;
            this.abort.Click += new System.EventHandler(this.abort_Click);
            // 
            // iterations
            // 
            this.iterations.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.iterations.Location = new System.Drawing.Point(101, 177);
            this.iterations.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.iterations.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.iterations.Name = "iterations";
            this.iterations.Size = new System.Drawing.Size(45, 20);
            this.iterations.TabIndex = 2;
            this.iterations.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // testDescription
            // 
            this.testDescription.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.testDescription.BackColor  = System.Drawing.Color.LightYellow ;
            this.testDescription.Cursor = System.Windows.Forms.Cursors.Default;
            this.testDescription.Location = new System.Drawing.Point(3, 3);
            this.testDescription.Name = "testDescription";
            this.testDescription.ReadOnly = true;
            this.testDescription.Size = new System.Drawing.Size(197, 161);
            this.testDescription.TabIndex = 16;
            this.testDescription.TabStop = false;
            this.testDescription.Text = "";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList1.Images.SetKeyName(0, "Blank.bmp");
            this.imageList1.Images.SetKeyName(1, "Run.bmp");
            // 
            // resume
            // 
            this.resume.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.resume.BackColor = System.Drawing.SystemColors.Control;
            this.resume.Enabled = false;
            this.resume.ForeColor = System.Drawing.SystemColors.ControlText;
            this.resume.Location = new System.Drawing.Point(220, 177);
            this.resume.Name = "resume";
            this.resume.Size = new System.Drawing.Size(62, 23);
            this.resume.TabIndex = 4;
            this.resume.Text = "Resume";
            this.resume.UseVisualStyleBackColor = true;
            this.resume.Click += new System.EventHandler(this.resume_Click);
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "State";
            this.columnHeader2.Width = 57;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Result";
            this.columnHeader5.Width = 106;
            // 
            // resumeColorTimer
            // 
            this.resumeColorTimer.Tick += new System.EventHandler(this.resumeColorTimer_Tick);
            // 
            // progressText
            // 
            this.progressText.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.progressText.BackColor = System.Drawing.SystemColors.Control;
            this.progressText.Location = new System.Drawing.Point(45, 151);
            this.progressText.MaxLength = 200;
            this.progressText.Multiline = false;
            this.progressText.Name = "progressText";
            this.progressText.ReadOnly = true;
            this.progressText.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            this.progressText.Size = new System.Drawing.Size(305, 20);
            this.progressText.TabIndex = 24;
            this.progressText.TabStop = false;
            this.progressText.Text = "";
            this.progressText.WordWrap = false;
            // 
            // columnTimer
            // 
            this.columnTimer.Interval = 4000;
            this.columnTimer.Tick += new System.EventHandler(this.columnTimer_Tick);
            // 
            // tests
            // 
            this.tests.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tests.CheckBoxes = true;
            this.tests.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHead1,
            this.columnHeader2,
            columnHead3,
            columnHead4,
            this.columnHeader5});
            this.tests.FullRowSelect = true;
            this.tests.Location = new System.Drawing.Point(3, 3);
            this.tests.MultiSelect = false;
            this.tests.Name = "tests";
            this.tests.NoImages = false;
            this.tests.ShowGroups = false;
            this.tests.ShowItemToolTips = true;
            this.tests.Size = new System.Drawing.Size(347, 142);
            this.tests.TabIndex = 1;
            this.tests.UseCompatibleStateImageBehavior = false;
            this.tests.View = System.Windows.Forms.View.Details;
            this.tests.ItemChecked += new System.Windows.Forms.ItemCheckedEventHandler(this.tests_ItemChecked);
            this.tests.ColumnWidthChanged += new System.Windows.Forms.ColumnWidthChangedEventHandler(this.tests_ColumnWidthChanged);
            this.tests.SelectedIndexChanged += new System.EventHandler(this.tests_SelectedIndexChanged);
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.Location = new System.Drawing.Point(0, 210);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.testDescription);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(instructionTitle);
            this.splitContainer1.Size = new System.Drawing.Size(354, 167);
            this.splitContainer1.SplitterDistance = 203;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 25;
            // 
            // PortDiagnostics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.progressText);
            this.Controls.Add(this.tests);
            this.Controls.Add(this.iterations);
            this.Controls.Add(label2);
            this.Controls.Add(this.abort);
            this.Controls.Add(this.resume);
            this.Controls.Add(this.start);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(100, 260);
            this.Name = "PortDiagnostics";
            this.Size = new System.Drawing.Size(354, 377);
            ((System.ComponentModel.ISupportInitialize)(this.iterations)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button start;
        private System.Windows.Forms.Button abort;
        private System.Windows.Forms.NumericUpDown iterations;
        private SamListView tests;
        private System.Windows.Forms.ColumnHeader columnHeader2;
        private System.Windows.Forms.ColumnHeader columnHeader5;
        private System.Windows.Forms.RichTextBox testDescription;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button resume;
        private System.Windows.Forms.Timer resumeColorTimer;
        private System.Windows.Forms.RichTextBox progressText;
        private System.Windows.Forms.Timer columnTimer;
        private System.Windows.Forms.SplitContainer splitContainer1;
    }
}
