namespace Velnedor.Sam.Detail
{
    partial class Teaming
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        /// <summary> 
        /// Dispose of the component
        /// </summary> 
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required initialization method
        /// </summary> 
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.RichTextBox infoText;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Teaming));
            this.del = new System.Windows.Forms.Button();
            this.stateImages = new System.Windows.Forms.ImageList(this.components);
            this.key = new System.Windows.Forms.Button();
            this.add = new System.Windows.Forms.Button();
            this.rankBottom = new System.Windows.Forms.Button();
            this.rankTop = new System.Windows.Forms.Button();
            this.rankDown = new System.Windows.Forms.Button();
            this.equalRank = new System.Windows.Forms.Button();
            this.rankUp = new System.Windows.Forms.Button();
            this.testingGroup = new System.Windows.Forms.GroupBox();
            this.testMsg = new System.Windows.Forms.RichTextBox();
            this.test = new System.Windows.Forms.Button();
            this.portList = new System.Windows.Forms.DataGridView();
            this.keyPort = new System.Windows.Forms.DataGridViewImageColumn();
            this.activePort = new System.Windows.Forms.DataGridViewImageColumn();
            this.rank = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.port = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.rankMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.highestRankMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.upOneMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.EqualMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.downOneMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lowestRankMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.makeKeyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAdapterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.addAdapterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eFXPortGroupBindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.currentAdapterText = new System.Windows.Forms.RichTextBox();
            infoText = new System.Windows.Forms.RichTextBox();
            System.Windows.Forms.GroupBox configGroup = new System.Windows.Forms.GroupBox();
            configGroup.SuspendLayout();
            this.testingGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.portList)).BeginInit();
            this.contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eFXPortGroupBindingSource)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // richTextBox3
            // 
            infoText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            infoText.BackColor = System.Drawing.SystemColors.Info;
            infoText.Cursor = System.Windows.Forms.Cursors.Default;
            infoText.Location = new System.Drawing.Point(3, 210);
            infoText.Name = "richTextBox3";
            infoText.ReadOnly = true;
            infoText.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.Vertical;
            infoText.Size = new System.Drawing.Size(438, 165);
            infoText.TabIndex = 16;
            infoText.TabStop = false;
            infoText.Text = resources.GetString("richTextBox3.Text");
            // 
            // configGroup
            // 
            configGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            configGroup.Controls.Add(this.del);
            configGroup.Controls.Add(this.key);
            configGroup.Controls.Add(this.add);
            configGroup.Controls.Add(this.rankBottom);
            configGroup.Controls.Add(this.rankTop);
            configGroup.Controls.Add(this.rankDown);
            configGroup.Controls.Add(this.equalRank);
            configGroup.Controls.Add(this.rankUp);
            configGroup.Location = new System.Drawing.Point(372, 3);
            configGroup.Name = "groupBox1";
            configGroup.Size = new System.Drawing.Size(69, 158);
            configGroup.TabIndex = 18;
            configGroup.TabStop = false;
            configGroup.Text = "Configure";
            // 
            // del
            // 
            this.del.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.del.Enabled = false;
            this.del.ImageIndex = 13;
            this.del.ImageList = this.stateImages;
            this.del.Location = new System.Drawing.Point(36, 127);
            this.del.Name = "del";
            this.del.Size = new System.Drawing.Size(27, 23);
            this.del.TabIndex = 9;
            this.toolTip.SetToolTip(this.del, "Delete the current adapter from the team.");
            this.del.UseVisualStyleBackColor = true;
            this.del.Visible = false;
            this.del.Click += new System.EventHandler(this.deleteAdapterMenuItem_Click);
            // 
            // stateImages
            // 
            this.stateImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("stateImages.ImageStream")));
            this.stateImages.TransparentColor = System.Drawing.Color.Magenta;
            this.stateImages.Images.SetKeyName(0, "run.bmp");
            this.stateImages.Images.SetKeyName(1, "pause.bmp");
            this.stateImages.Images.SetKeyName(2, "query.bmp");
            this.stateImages.Images.SetKeyName(3, "linkdown.bmp");
            this.stateImages.Images.SetKeyName(4, "Blank.bmp");
            this.stateImages.Images.SetKeyName(5, "key.bmp");
            this.stateImages.Images.SetKeyName(6, "quiesced.bmp");
            this.stateImages.Images.SetKeyName(7, "top.bmp");
            this.stateImages.Images.SetKeyName(8, "up.bmp");
            this.stateImages.Images.SetKeyName(9, "equal.bmp");
            this.stateImages.Images.SetKeyName(10, "down.bmp");
            this.stateImages.Images.SetKeyName(11, "bottom.bmp");
            this.stateImages.Images.SetKeyName(12, "new.bmp");
            this.stateImages.Images.SetKeyName(13, "del_old.bmp");
            // 
            // key
            // 
            this.key.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.key.Enabled = false;
            this.key.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.key.ImageIndex = 5;
            this.key.ImageList = this.stateImages;
            this.key.Location = new System.Drawing.Point(36, 73);
            this.key.Name = "key";
            this.key.Size = new System.Drawing.Size(27, 23);
            this.key.TabIndex = 7;
            this.toolTip.SetToolTip(this.key, "Make the current adapter the key adapter for this team.");
            this.key.UseVisualStyleBackColor = true;
            this.key.Click += new System.EventHandler(this.makeKeyMenuItem_Click);
            // 
            // add
            // 
            this.@add.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.@add.Enabled = false;
            this.@add.ImageIndex = 12;
            this.@add.ImageList = this.stateImages;
            this.@add.Location = new System.Drawing.Point(37, 100);
            this.@add.Name = "add";
            this.@add.Size = new System.Drawing.Size(27, 23);
            this.@add.TabIndex = 8;
            this.toolTip.SetToolTip(this.@add, "Add an adapter to the team.");
            this.@add.UseVisualStyleBackColor = true;
            this.@add.Visible = false;
            this.@add.Click += new System.EventHandler(this.add_Click);
            // 
            // rankBottom
            // 
            this.rankBottom.ImageIndex = 11;
            this.rankBottom.ImageList = this.stateImages;
            this.rankBottom.Location = new System.Drawing.Point(6, 127);
            this.rankBottom.Name = "rankBottom";
            this.rankBottom.Size = new System.Drawing.Size(27, 23);
            this.rankBottom.TabIndex = 6;
            this.toolTip.SetToolTip(this.rankBottom, "Make the current adapter the lowest ranked member.");
            this.rankBottom.UseVisualStyleBackColor = true;
            this.rankBottom.Click += new System.EventHandler(this.lowestRankMenuItem_Click);
            // 
            // rankTop
            // 
            this.rankTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.rankTop.ImageIndex = 7;
            this.rankTop.ImageList = this.stateImages;
            this.rankTop.Location = new System.Drawing.Point(6, 19);
            this.rankTop.Name = "rankTop";
            this.rankTop.Size = new System.Drawing.Size(27, 23);
            this.rankTop.TabIndex = 2;
            this.toolTip.SetToolTip(this.rankTop, "Make the current adapter the highest rank.");
            this.rankTop.UseVisualStyleBackColor = true;
            this.rankTop.Click += new System.EventHandler(this.highestRankMenuItem_Click);
            // 
            // rankDown
            // 
            this.rankDown.ImageIndex = 10;
            this.rankDown.ImageList = this.stateImages;
            this.rankDown.Location = new System.Drawing.Point(6, 100);
            this.rankDown.Name = "rankDown";
            this.rankDown.Size = new System.Drawing.Size(27, 23);
            this.rankDown.TabIndex = 5;
            this.toolTip.SetToolTip(this.rankDown, "Decrease the rank of the selected adapter.");
            this.rankDown.UseVisualStyleBackColor = true;
            this.rankDown.Click += new System.EventHandler(this.rankDown_Click);
            // 
            // equalRank
            // 
            this.equalRank.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.equalRank.ImageIndex = 9;
            this.equalRank.ImageList = this.stateImages;
            this.equalRank.Location = new System.Drawing.Point(6, 73);
            this.equalRank.Name = "equalRank";
            this.equalRank.Size = new System.Drawing.Size(27, 23);
            this.equalRank.TabIndex = 4;
            this.toolTip.SetToolTip(this.equalRank, "Make all adapters the same rank.");
            this.equalRank.UseVisualStyleBackColor = true;
            this.equalRank.Click += new System.EventHandler(this.equalRank_Click);
            // 
            // rankUp
            // 
            this.rankUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.rankUp.ImageIndex = 8;
            this.rankUp.ImageList = this.stateImages;
            this.rankUp.Location = new System.Drawing.Point(6, 46);
            this.rankUp.Name = "rankUp";
            this.rankUp.Size = new System.Drawing.Size(27, 23);
            this.rankUp.TabIndex = 3;
            this.toolTip.SetToolTip(this.rankUp, "Increase the rank of the selected adapter.");
            this.rankUp.UseVisualStyleBackColor = true;
            this.rankUp.Click += new System.EventHandler(this.rankUp_Click);
            // 
            // testingGroup
            // 
            this.testingGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.testingGroup.Controls.Add(this.testMsg);
            this.testingGroup.Controls.Add(this.test);
            this.testingGroup.Location = new System.Drawing.Point(368, 168);
            this.testingGroup.Name = "testingGroup";
            this.testingGroup.Size = new System.Drawing.Size(73, 36);
            this.testingGroup.TabIndex = 21;
            this.testingGroup.TabStop = false;
            this.testingGroup.Text = "Team testing";
            this.testingGroup.Visible = false;
            // 
            // testMsg
            // 
            this.testMsg.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.testMsg.BackColor = System.Drawing.SystemColors.Window;
            this.testMsg.Location = new System.Drawing.Point(7, 19);
            this.testMsg.Name = "testMsg";
            this.testMsg.ReadOnly = true;
            this.testMsg.Size = new System.Drawing.Size(40, 34);
            this.testMsg.TabIndex = 5;
            this.testMsg.TabStop = false;
            this.testMsg.Text = "";
            // 
            // test
            // 
            this.test.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.test.Location = new System.Drawing.Point(10, 18);
            this.test.Name = "test";
            this.test.Size = new System.Drawing.Size(58, 35);
            this.test.TabIndex = 4;
            this.test.Text = "Test";
            this.test.UseVisualStyleBackColor = true;
            this.test.Click += new System.EventHandler(this.test_Click);
            // 
            // portList
            // 
            this.portList.AllowDrop = true;
            this.portList.AllowUserToAddRows = false;
            this.portList.AllowUserToDeleteRows = false;
            this.portList.AllowUserToResizeRows = false;
            this.portList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.portList.ClipboardCopyMode = System.Windows.Forms.DataGridViewClipboardCopyMode.Disable;
            this.portList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.portList.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.keyPort,
            this.activePort,
            this.rank,
            this.port});
            this.portList.ContextMenuStrip = this.contextMenu;
            this.portList.Location = new System.Drawing.Point(3, 3);
            this.portList.Name = "portList";
            this.portList.RowHeadersWidth = 20;
            this.portList.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.portList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.portList.Size = new System.Drawing.Size(363, 158);
            this.portList.TabIndex = 1;
            this.toolTip.SetToolTip(this.portList, "Right-click an adapter for menu items.");
            this.portList.Resize += new System.EventHandler(this.portList_Resize);
            this.portList.SelectionChanged += new System.EventHandler(this.portList_SelectionChanged);
            // 
            // keyPort
            // 
            this.keyPort.HeaderText = "Key";
            this.keyPort.Name = "keyPort";
            this.keyPort.ReadOnly = true;
            this.keyPort.ToolTipText = "If this is the key network adapter then the team will take its MAC address from " +
                "this port.";
            this.keyPort.Width = 40;
            // 
            // activePort
            // 
            this.activePort.HeaderText = "Active";
            this.activePort.Name = "activePort";
            this.activePort.ReadOnly = true;
            this.activePort.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.activePort.ToolTipText = "Is the network adapter benig used as back-up for the active adapter?";
            this.activePort.Width = 40;
            // 
            // rank
            // 
            this.rank.HeaderText = "Rank";
            this.rank.MaxInputLength = 3;
            this.rank.Name = "rank";
            this.rank.ReadOnly = true;
            this.rank.ToolTipText = "The Rank of a port indicates the likelihood of the port becoming active.  A lower " +
                "value indicates a greater likelihood.";
            this.rank.Width = 40;
            // 
            // port
            // 
            this.port.HeaderText = "Network Adapter";
            this.port.MaxInputLength = 256;
            this.port.Name = "port";
            this.port.ReadOnly = true;
            this.port.Width = 220;
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.rankMenuItem,
            this.makeKeyMenuItem,
            this.deleteAdapterMenuItem,
            this.addAdapterMenuItem});
            this.contextMenu.Name = "contextMenu";
            this.contextMenu.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.contextMenu.ShowImageMargin = false;
            this.contextMenu.Size = new System.Drawing.Size(266, 92);
            // 
            // rankMenuItem
            // 
            this.rankMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.highestRankMenuItem,
            this.upOneMenuItem,
            this.EqualMenuItem,
            this.downOneMenuItem,
            this.lowestRankMenuItem});
            this.rankMenuItem.Name = "rankMenuItem";
            this.rankMenuItem.Size = new System.Drawing.Size(265, 22);
            this.rankMenuItem.Text = "Teaming rank";
            // 
            // highestRankMenuItem
            // 
            this.highestRankMenuItem.Name = "highestRankMenuItem";
            this.highestRankMenuItem.ShortcutKeyDisplayString = "";
            this.highestRankMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.H)));
            this.highestRankMenuItem.Size = new System.Drawing.Size(209, 22);
            this.highestRankMenuItem.Text = "Highest rank";
            this.highestRankMenuItem.Click += new System.EventHandler(this.highestRankMenuItem_Click);
            // 
            // upOneMenuItem
            // 
            this.upOneMenuItem.Name = "upOneMenuItem";
            this.upOneMenuItem.ShortcutKeyDisplayString = "";
            this.upOneMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((((System.Windows.Forms.Keys.RButton | System.Windows.Forms.Keys.MButton) 
            | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control))));
            this.upOneMenuItem.Size = new System.Drawing.Size(209, 22);
            this.upOneMenuItem.Text = "Up one";
            this.upOneMenuItem.Click += new System.EventHandler(this.rankUp_Click);
            // 
            // EqualMenuItem
            // 
            this.EqualMenuItem.Name = "EqualMenuItem";
            this.EqualMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E)));
            this.EqualMenuItem.Size = new System.Drawing.Size(209, 22);
            this.EqualMenuItem.Text = "All adapters equal";
            this.EqualMenuItem.Click += new System.EventHandler(this.equalRank_Click);
            // 
            // downOneMenuItem
            // 
            this.downOneMenuItem.Name = "downOneMenuItem";
            this.downOneMenuItem.ShortcutKeyDisplayString = "";
            this.downOneMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)(((System.Windows.Forms.Keys.Back | System.Windows.Forms.Keys.Space) 
            | System.Windows.Forms.Keys.Control)));
            this.downOneMenuItem.Size = new System.Drawing.Size(209, 22);
            this.downOneMenuItem.Text = "Down one";
            this.downOneMenuItem.Click += new System.EventHandler(this.rankDown_Click);
            // 
            // lowestRankMenuItem
            // 
            this.lowestRankMenuItem.Name = "lowestRankMenuItem";
            this.lowestRankMenuItem.ShortcutKeyDisplayString = "";
            this.lowestRankMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.L)));
            this.lowestRankMenuItem.Size = new System.Drawing.Size(209, 22);
            this.lowestRankMenuItem.Text = "Lowest rank";
            this.lowestRankMenuItem.Click += new System.EventHandler(this.lowestRankMenuItem_Click);
            // 
            // makeKeyMenuItem
            // 
            this.makeKeyMenuItem.Name = "makeKeyMenuItem";
            this.makeKeyMenuItem.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.K)));
            this.makeKeyMenuItem.Size = new System.Drawing.Size(265, 22);
            this.makeKeyMenuItem.Text = "Make this the key network adapter";
            this.makeKeyMenuItem.Click += new System.EventHandler(this.makeKeyMenuItem_Click);
            // 
            // deleteAdapterMenuItem
            // 
            this.deleteAdapterMenuItem.Name = "deleteAdapterMenuItem";
            this.deleteAdapterMenuItem.Size = new System.Drawing.Size(265, 22);
            this.deleteAdapterMenuItem.Text = "Delete this adapter from the team";
            this.deleteAdapterMenuItem.Click += new System.EventHandler(this.deleteAdapterMenuItem_Click);
            // 
            // addAdapterMenuItem
            // 
            this.addAdapterMenuItem.Name = "addAdapterMenuItem";
            this.addAdapterMenuItem.Size = new System.Drawing.Size(265, 22);
            this.addAdapterMenuItem.Text = "Add an adapter to this team";
            this.addAdapterMenuItem.Click += new System.EventHandler(this.add_Click);
            // 
            // eFXPortGroupBindingSource
            // 
            this.eFXPortGroupBindingSource.DataSource = typeof(Velnedor.WMI.EFX.EFX_PortGroup);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.currentAdapterText);
            this.groupBox2.Location = new System.Drawing.Point(3, 162);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(363, 42);
            this.groupBox2.TabIndex = 22;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Selected Adapter";
            // 
            // currentAdapterText
            // 
            this.currentAdapterText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.currentAdapterText.BackColor = System.Drawing.SystemColors.Window;
            this.currentAdapterText.Location = new System.Drawing.Point(6, 18);
            this.currentAdapterText.MaxLength = 500;
            this.currentAdapterText.Multiline = false;
            this.currentAdapterText.Name = "currentAdapterText";
            this.currentAdapterText.ReadOnly = true;
            this.currentAdapterText.Size = new System.Drawing.Size(351, 18);
            this.currentAdapterText.TabIndex = 0;
            this.currentAdapterText.TabStop = false;
            this.currentAdapterText.Text = "";
            // 
            // Teaming
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(configGroup);
            this.Controls.Add(this.portList);
            this.Controls.Add(this.testingGroup);
            this.Controls.Add(infoText);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(100, 260);
            this.Name = "Teaming";
            this.Size = new System.Drawing.Size(444, 378);
            configGroup.ResumeLayout(false);
            this.testingGroup.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.portList)).EndInit();
            this.contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.eFXPortGroupBindingSource)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.DataGridView portList;
        private System.Windows.Forms.BindingSource eFXPortGroupBindingSource;
        private System.Windows.Forms.Button rankDown;
        private System.Windows.Forms.Button rankUp;
        private System.Windows.Forms.ImageList stateImages;
        private System.Windows.Forms.Button add;
        private System.Windows.Forms.Button del;
        private System.Windows.Forms.Button test;
        private System.Windows.Forms.RichTextBox testMsg;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem rankMenuItem;
        private System.Windows.Forms.ToolStripMenuItem highestRankMenuItem;
        private System.Windows.Forms.ToolStripMenuItem upOneMenuItem;
        private System.Windows.Forms.ToolStripMenuItem downOneMenuItem;
        private System.Windows.Forms.ToolStripMenuItem lowestRankMenuItem;
        private System.Windows.Forms.ToolStripMenuItem makeKeyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteAdapterMenuItem;
        private System.Windows.Forms.ToolStripMenuItem addAdapterMenuItem;
        private System.Windows.Forms.GroupBox testingGroup;
        private System.Windows.Forms.Button rankBottom;
        private System.Windows.Forms.Button rankTop;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.DataGridViewImageColumn keyPort;
        private System.Windows.Forms.DataGridViewImageColumn activePort;
        private System.Windows.Forms.DataGridViewTextBoxColumn rank;
        private System.Windows.Forms.DataGridViewTextBoxColumn port;
        private System.Windows.Forms.Button key;
        private System.Windows.Forms.Button equalRank;
        private System.Windows.Forms.ToolStripMenuItem EqualMenuItem;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RichTextBox currentAdapterText;
    }
}
