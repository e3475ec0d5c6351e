namespace Velnedor.Controls
{
    partial class Wizard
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.mainSplitter = new System.Windows.Forms.SplitContainer();
            this.titleContainer = new System.Windows.Forms.SplitContainer();
            this.image = new System.Windows.Forms.PictureBox();
            this.captionLabel = new System.Windows.Forms.Label();
            this.progressSplitter = new System.Windows.Forms.SplitContainer();
            this.actionList = new System.Windows.Forms.ListBox();
            this.displaySplitter = new System.Windows.Forms.SplitContainer();
            this.cancel = new System.Windows.Forms.Button();
            this.finished = new System.Windows.Forms.Button();
            this.next = new System.Windows.Forms.Button();
            this.previous = new System.Windows.Forms.Button();
            this.mainSplitter.Panel1.SuspendLayout();
            this.mainSplitter.Panel2.SuspendLayout();
            this.mainSplitter.SuspendLayout();
            this.titleContainer.Panel1.SuspendLayout();
            this.titleContainer.Panel2.SuspendLayout();
            this.titleContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.image)).BeginInit();
            this.progressSplitter.Panel1.SuspendLayout();
            this.progressSplitter.Panel2.SuspendLayout();
            this.progressSplitter.SuspendLayout();
            this.displaySplitter.Panel2.SuspendLayout();
            this.displaySplitter.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainSplitter
            // 
            this.mainSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.mainSplitter.IsSplitterFixed = true;
            this.mainSplitter.Location = new System.Drawing.Point(0, 0);
            this.mainSplitter.Margin = new System.Windows.Forms.Padding(0);
            this.mainSplitter.Name = "mainSplitter";
            this.mainSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // mainSplitter.Panel1
            // 
            this.mainSplitter.Panel1.BackColor = System.Drawing.SystemColors.Window;
            this.mainSplitter.Panel1.Controls.Add(this.titleContainer);
            // 
            // mainSplitter.Panel2
            // 
            this.mainSplitter.Panel2.BackColor = System.Drawing.SystemColors.Window;
            this.mainSplitter.Panel2.Controls.Add(this.progressSplitter);
            this.mainSplitter.Size = new System.Drawing.Size(645, 534);
            this.mainSplitter.SplitterDistance = 93;
            this.mainSplitter.SplitterWidth = 1;
            this.mainSplitter.TabIndex = 0;
            // 
            // titleContainer
            // 
            this.titleContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.titleContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.titleContainer.IsSplitterFixed = true;
            this.titleContainer.Location = new System.Drawing.Point(0, 0);
            this.titleContainer.Name = "titleContainer";
            // 
            // titleContainer.Panel1
            // 
            this.titleContainer.Panel1.Controls.Add(this.image);
            // 
            // titleContainer.Panel2
            // 
            this.titleContainer.Panel2.Controls.Add(this.captionLabel);
            this.titleContainer.Size = new System.Drawing.Size(645, 93);
            this.titleContainer.SplitterDistance = 103;
            this.titleContainer.SplitterWidth = 1;
            this.titleContainer.TabIndex = 0;
            // 
            // image
            // 
            this.image.Dock = System.Windows.Forms.DockStyle.Fill;
            this.image.Location = new System.Drawing.Point(0, 0);
            this.image.Name = "image";
            this.image.Size = new System.Drawing.Size(103, 93);
            this.image.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.image.TabIndex = 0;
            this.image.TabStop = false;
            // 
            // captionLabel
            // 
            this.captionLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.captionLabel.Font = new System.Drawing.Font("Arial", 18F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.captionLabel.Location = new System.Drawing.Point(0, 0);
            this.captionLabel.Margin = new System.Windows.Forms.Padding(3);
            this.captionLabel.Name = "captionLabel";
            this.captionLabel.Padding = new System.Windows.Forms.Padding(2);
            this.captionLabel.Size = new System.Drawing.Size(541, 93);
            this.captionLabel.TabIndex = 0;
            this.captionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.captionLabel.UseMnemonic = false;
            // 
            // progressSplitter
            // 
            this.progressSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.progressSplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.progressSplitter.IsSplitterFixed = true;
            this.progressSplitter.Location = new System.Drawing.Point(0, 0);
            this.progressSplitter.Margin = new System.Windows.Forms.Padding(0);
            this.progressSplitter.Name = "progressSplitter";
            // 
            // progressSplitter.Panel1
            // 
            this.progressSplitter.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.progressSplitter.Panel1.Controls.Add(this.actionList);
            this.progressSplitter.Panel1.Padding = new System.Windows.Forms.Padding(6, 10, 6, 4);
            // 
            // progressSplitter.Panel2
            // 
            this.progressSplitter.Panel2.BackColor = System.Drawing.SystemColors.Window;
            this.progressSplitter.Panel2.Controls.Add(this.displaySplitter);
            this.progressSplitter.Size = new System.Drawing.Size(645, 440);
            this.progressSplitter.SplitterDistance = 193;
            this.progressSplitter.SplitterWidth = 2;
            this.progressSplitter.TabIndex = 0;
            // 
            // actionList
            // 
            this.actionList.BackColor = System.Drawing.SystemColors.Control;
            this.actionList.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.actionList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.actionList.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.actionList.Enabled = false;
            this.actionList.ForeColor = System.Drawing.SystemColors.GrayText;
            this.actionList.FormattingEnabled = true;
            this.actionList.IntegralHeight = false;
            this.actionList.ItemHeight = 22;
            this.actionList.Location = new System.Drawing.Point(6, 10);
            this.actionList.Name = "actionList";
            this.actionList.Size = new System.Drawing.Size(181, 426);
            this.actionList.TabIndex = 0;
            this.actionList.TabStop = false;
            this.actionList.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.actionList_DrawItem);
            this.actionList.MouseClick += new System.Windows.Forms.MouseEventHandler(this.actionList_MouseClick);
            this.actionList.SelectedIndexChanged += new System.EventHandler(this.actionList_SelectedIndexChanged);
            // 
            // displaySplitter
            // 
            this.displaySplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.displaySplitter.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.displaySplitter.IsSplitterFixed = true;
            this.displaySplitter.Location = new System.Drawing.Point(0, 0);
            this.displaySplitter.Margin = new System.Windows.Forms.Padding(0);
            this.displaySplitter.Name = "displaySplitter";
            this.displaySplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // displaySplitter.Panel1
            // 
            this.displaySplitter.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.displaySplitter.Panel1.Padding = new System.Windows.Forms.Padding(3);
            // 
            // displaySplitter.Panel2
            // 
            this.displaySplitter.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.displaySplitter.Panel2.Controls.Add(this.cancel);
            this.displaySplitter.Panel2.Controls.Add(this.finished);
            this.displaySplitter.Panel2.Controls.Add(this.next);
            this.displaySplitter.Panel2.Controls.Add(this.previous);
            this.displaySplitter.Size = new System.Drawing.Size(450, 440);
            this.displaySplitter.SplitterDistance = 396;
            this.displaySplitter.SplitterWidth = 2;
            this.displaySplitter.TabIndex = 0;
            // 
            // cancel
            // 
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(363, 7);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 3;
            this.cancel.Text = "Cancel";
            this.cancel.UseVisualStyleBackColor = true;
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // finished
            // 
            this.finished.Location = new System.Drawing.Point(282, 7);
            this.finished.Name = "finished";
            this.finished.Size = new System.Drawing.Size(75, 23);
            this.finished.TabIndex = 2;
            this.finished.Text = "Finish";
            this.finished.UseVisualStyleBackColor = true;
            this.finished.Click += new System.EventHandler(this.finished_Click);
            // 
            // next
            // 
            this.next.Location = new System.Drawing.Point(201, 7);
            this.next.Name = "next";
            this.next.Size = new System.Drawing.Size(75, 23);
            this.next.TabIndex = 1;
            this.next.Text = "Next >";
            this.next.UseVisualStyleBackColor = true;
            this.next.Click += new System.EventHandler(this.next_Click);
            // 
            // previous
            // 
            this.previous.Location = new System.Drawing.Point(120, 7);
            this.previous.Name = "previous";
            this.previous.Size = new System.Drawing.Size(75, 23);
            this.previous.TabIndex = 0;
            this.previous.Text = "< Previous";
            this.previous.UseVisualStyleBackColor = true;
            this.previous.Click += new System.EventHandler(this.previous_Click);
            // 
            // Wizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(645, 534);
            this.ControlBox = false;
            this.Controls.Add(this.mainSplitter);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.KeyPreview = true;
            this.Name = "Wizard";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Wizard";
            this.mainSplitter.Panel1.ResumeLayout(false);
            this.mainSplitter.Panel2.ResumeLayout(false);
            this.mainSplitter.ResumeLayout(false);
            this.titleContainer.Panel1.ResumeLayout(false);
            this.titleContainer.Panel2.ResumeLayout(false);
            this.titleContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.image)).EndInit();
            this.progressSplitter.Panel1.ResumeLayout(false);
            this.progressSplitter.Panel2.ResumeLayout(false);
            this.progressSplitter.ResumeLayout(false);
            this.displaySplitter.Panel2.ResumeLayout(false);
            this.displaySplitter.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer mainSplitter;
        private System.Windows.Forms.SplitContainer progressSplitter;
        private System.Windows.Forms.SplitContainer displaySplitter;
        private System.Windows.Forms.ListBox actionList;
        private System.Windows.Forms.Button cancel;
        private System.Windows.Forms.Button finished;
        private System.Windows.Forms.Button next;
        private System.Windows.Forms.Button previous;
        private System.Windows.Forms.SplitContainer titleContainer;
        private System.Windows.Forms.Label captionLabel;
        private System.Windows.Forms.PictureBox image;
    }
}
