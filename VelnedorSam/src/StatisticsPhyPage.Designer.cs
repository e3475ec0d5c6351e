using System;
using System.Windows.Forms;

namespace Velnedor.Sam
{
	partial class StatisticsPhyPage : StatisticsPage
	{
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

		#region Windows Forms Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Windows.Forms.GroupBox txGroup;
			System.Windows.Forms.Label label7;
			System.Windows.Forms.Label label6;
			System.Windows.Forms.Label label1;
			System.Windows.Forms.Label label2;
			System.Windows.Forms.Label label11;
			System.Windows.Forms.Label label28;
			System.Windows.Forms.Label label23;
			System.Windows.Forms.Label label18;
			System.Windows.Forms.Label label16;
			System.Windows.Forms.Label label17;
			this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
			this.phyPanel = new System.Windows.Forms.Panel();
			this.phyLabel = new System.Windows.Forms.Label();
			this.phyVersion = new System.Windows.Forms.Label();
			this.phyName = new System.Windows.Forms.Label();
			this.statsPanel = new System.Windows.Forms.Panel();
			this.blockErrors = new System.Windows.Forms.Label();
			this.ber = new System.Windows.Forms.Label();
			this.faultPanel = new System.Windows.Forms.Panel();
			this.rxFault = new System.Windows.Forms.Label();
			this.txFault = new System.Windows.Forms.Label();
			this.reachPanel = new System.Windows.Forms.Panel();
			this.reach = new System.Windows.Forms.Label();
			this.pairHeadingPanel = new System.Windows.Forms.Panel();
			this.label13 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label9 = new System.Windows.Forms.Label();
			this.snrPanel = new System.Windows.Forms.Panel();
			this.min4 = new System.Windows.Forms.Label();
			this.current4 = new System.Windows.Forms.Label();
			this.max4 = new System.Windows.Forms.Label();
			this.min3 = new System.Windows.Forms.Label();
			this.current3 = new System.Windows.Forms.Label();
			this.max3 = new System.Windows.Forms.Label();
			this.min2 = new System.Windows.Forms.Label();
			this.current2 = new System.Windows.Forms.Label();
			this.max2 = new System.Windows.Forms.Label();
			this.min1 = new System.Windows.Forms.Label();
			this.current1 = new System.Windows.Forms.Label();
			this.max1 = new System.Windows.Forms.Label();
			this.lengthPanel = new System.Windows.Forms.Panel();
			this.length4 = new System.Windows.Forms.Label();
			this.length3 = new System.Windows.Forms.Label();
			this.length2 = new System.Windows.Forms.Label();
			this.length1 = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.label8 = new System.Windows.Forms.Label();
			txGroup = new System.Windows.Forms.GroupBox();
			label7 = new System.Windows.Forms.Label();
			label6 = new System.Windows.Forms.Label();
			label1 = new System.Windows.Forms.Label();
			label2 = new System.Windows.Forms.Label();
			label11 = new System.Windows.Forms.Label();
			label28 = new System.Windows.Forms.Label();
			label23 = new System.Windows.Forms.Label();
			label18 = new System.Windows.Forms.Label();
			label16 = new System.Windows.Forms.Label();
			label17 = new System.Windows.Forms.Label();
			txGroup.SuspendLayout();
			this.flowLayoutPanel1.SuspendLayout();
			this.phyPanel.SuspendLayout();
			this.statsPanel.SuspendLayout();
			this.faultPanel.SuspendLayout();
			this.reachPanel.SuspendLayout();
			this.pairHeadingPanel.SuspendLayout();
			this.snrPanel.SuspendLayout();
			this.lengthPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// txGroup
			// 
			txGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			txGroup.Controls.Add(this.flowLayoutPanel1);
			txGroup.Location = new System.Drawing.Point(3, 3);
			txGroup.Name = "txGroup";
			txGroup.Size = new System.Drawing.Size(544, 223);
			txGroup.TabIndex = 0;
			txGroup.TabStop = false;
			txGroup.Text = "PHY";
			// 
			// flowLayoutPanel1
			// 
			this.flowLayoutPanel1.Controls.Add(this.phyPanel);
			this.flowLayoutPanel1.Controls.Add(this.statsPanel);
			this.flowLayoutPanel1.Controls.Add(this.faultPanel);
			this.flowLayoutPanel1.Controls.Add(this.reachPanel);
			this.flowLayoutPanel1.Controls.Add(this.pairHeadingPanel);
			this.flowLayoutPanel1.Controls.Add(this.snrPanel);
			this.flowLayoutPanel1.Controls.Add(this.lengthPanel);
			this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
			this.flowLayoutPanel1.Location = new System.Drawing.Point(6, 19);
			this.flowLayoutPanel1.Name = "flowLayoutPanel1";
			this.flowLayoutPanel1.Size = new System.Drawing.Size(532, 201);
			this.flowLayoutPanel1.TabIndex = 8;
			// 
			// phyPanel
			// 
			this.phyPanel.Controls.Add(this.phyLabel);
			this.phyPanel.Controls.Add(label7);
			this.phyPanel.Controls.Add(this.phyVersion);
			this.phyPanel.Controls.Add(this.phyName);
			this.phyPanel.Location = new System.Drawing.Point(3, 0);
			this.phyPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.phyPanel.Name = "phyPanel";
			this.phyPanel.Size = new System.Drawing.Size(513, 19);
			this.phyPanel.TabIndex = 10;
			// 
			// phyLabel
			// 
			this.phyLabel.AutoSize = true;
			this.phyLabel.Location = new System.Drawing.Point(297, 3);
			this.phyLabel.Name = "phyLabel";
			this.phyLabel.Size = new System.Drawing.Size(45, 13);
			this.phyLabel.TabIndex = 6;
			this.phyLabel.Text = "Version:";
			this.phyLabel.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label7
			// 
			label7.AutoSize = true;
			label7.Location = new System.Drawing.Point(64, 3);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(55, 13);
			label7.TabIndex = 0;
			label7.Text = "PHY type:";
			label7.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// phyVersion
			// 
			this.phyVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.phyVersion.Location = new System.Drawing.Point(348, 3);
			this.phyVersion.Name = "phyVersion";
			this.phyVersion.Size = new System.Drawing.Size(127, 13);
			this.phyVersion.TabIndex = 7;
			// 
			// phyName
			// 
			this.phyName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.phyName.Location = new System.Drawing.Point(125, 3);
			this.phyName.Name = "phyName";
			this.phyName.Size = new System.Drawing.Size(144, 13);
			this.phyName.TabIndex = 1;
			// 
			// statsPanel
			// 
			this.statsPanel.Controls.Add(label6);
			this.statsPanel.Controls.Add(label17);
			this.statsPanel.Controls.Add(this.blockErrors);
			this.statsPanel.Controls.Add(this.ber);
			this.statsPanel.Location = new System.Drawing.Point(3, 19);
			this.statsPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.statsPanel.Name = "statsPanel";
			this.statsPanel.Size = new System.Drawing.Size(513, 19);
			this.statsPanel.TabIndex = 9;
			// 
			// label6
			// 
			label6.AutoSize = true;
			label6.Location = new System.Drawing.Point(276, 3);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(66, 13);
			label6.TabIndex = 6;
			label6.Text = "Block errors:";
			label6.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(label6, "A count of errored blocks from all blocks received.");
			// 
			// label17
			// 
			label17.AutoSize = true;
			label17.Location = new System.Drawing.Point(87, 3);
			label17.Name = "label17";
			label17.Size = new System.Drawing.Size(32, 13);
			label17.TabIndex = 0;
			label17.Text = "BER:";
			label17.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(label17, "Bit Error Rate.  A measure of confidence in a physical link. 0 is perfect, maximu" +
        "m is 63.");
			// 
			// blockErrors
			// 
			this.blockErrors.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.blockErrors.Location = new System.Drawing.Point(348, 3);
			this.blockErrors.Name = "blockErrors";
			this.blockErrors.Size = new System.Drawing.Size(127, 13);
			this.blockErrors.TabIndex = 7;
			this.toolTip.SetToolTip(this.blockErrors, "A count of errored blocks from all blocks received.");
			// 
			// ber
			// 
			this.ber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.ber.Location = new System.Drawing.Point(125, 3);
			this.ber.Name = "ber";
			this.ber.Size = new System.Drawing.Size(144, 13);
			this.ber.TabIndex = 1;
			this.toolTip.SetToolTip(this.ber, "Bit Error Rate.  A measure of confidence in a physical link. 0 is perfect, maximu" +
        "m is 63.");
			// 
			// faultPanel
			// 
			this.faultPanel.Controls.Add(label1);
			this.faultPanel.Controls.Add(label2);
			this.faultPanel.Controls.Add(this.rxFault);
			this.faultPanel.Controls.Add(this.txFault);
			this.faultPanel.Location = new System.Drawing.Point(3, 38);
			this.faultPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.faultPanel.Name = "faultPanel";
			this.faultPanel.Size = new System.Drawing.Size(513, 19);
			this.faultPanel.TabIndex = 10;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(266, 3);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(76, 13);
			label1.TabIndex = 6;
			label1.Text = "Receive state:";
			label1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			label1.Visible = false;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(43, 3);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(76, 13);
			label2.TabIndex = 0;
			label2.Text = "Transmit state:";
			label2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// rxFault
			// 
			this.rxFault.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.rxFault.Location = new System.Drawing.Point(348, 3);
			this.rxFault.Name = "rxFault";
			this.rxFault.Size = new System.Drawing.Size(127, 13);
			this.rxFault.TabIndex = 7;
			this.rxFault.Visible = false;
			// 
			// txFault
			// 
			this.txFault.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txFault.Location = new System.Drawing.Point(125, 3);
			this.txFault.Name = "txFault";
			this.txFault.Size = new System.Drawing.Size(112, 13);
			this.txFault.TabIndex = 1;
			// 
			// reachPanel
			// 
			this.reachPanel.Controls.Add(label11);
			this.reachPanel.Controls.Add(this.reach);
			this.reachPanel.Location = new System.Drawing.Point(3, 57);
			this.reachPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.reachPanel.Name = "reachPanel";
			this.reachPanel.Size = new System.Drawing.Size(513, 19);
			this.reachPanel.TabIndex = 11;
			// 
			// label11
			// 
			label11.AutoSize = true;
			label11.Location = new System.Drawing.Point(77, 3);
			label11.Name = "label11";
			label11.Size = new System.Drawing.Size(42, 13);
			label11.TabIndex = 0;
			label11.Text = "Reach:";
			label11.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(label11, "The maximum supported reach (length) of the ethernet medium.  Either 30m or 100m.");
			// 
			// reach
			// 
			this.reach.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.reach.Location = new System.Drawing.Point(125, 3);
			this.reach.Name = "reach";
			this.reach.Size = new System.Drawing.Size(101, 13);
			this.reach.TabIndex = 1;
			this.toolTip.SetToolTip(this.reach, "The maximum supported reach (length) of the ethernet medium.  Either 30m or 100m.");
			// 
			// pairHeadingPanel
			// 
			this.pairHeadingPanel.Controls.Add(this.label13);
			this.pairHeadingPanel.Controls.Add(this.label12);
			this.pairHeadingPanel.Controls.Add(this.label10);
			this.pairHeadingPanel.Controls.Add(this.label9);
			this.pairHeadingPanel.Location = new System.Drawing.Point(3, 76);
			this.pairHeadingPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.pairHeadingPanel.Name = "pairHeadingPanel";
			this.pairHeadingPanel.Size = new System.Drawing.Size(513, 35);
			this.pairHeadingPanel.TabIndex = 12;
			// 
			// label13
			// 
			this.label13.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label13.Location = new System.Drawing.Point(290, 20);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(50, 13);
			this.label13.TabIndex = 4;
			this.label13.Text = "Pair 4";
			this.label13.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label12
			// 
			this.label12.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label12.Location = new System.Drawing.Point(235, 20);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(50, 13);
			this.label12.TabIndex = 3;
			this.label12.Text = "Pair 3";
			this.label12.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label10
			// 
			this.label10.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label10.Location = new System.Drawing.Point(180, 20);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(50, 13);
			this.label10.TabIndex = 2;
			this.label10.Text = "Pair 2";
			this.label10.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// label9
			// 
			this.label9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.label9.Location = new System.Drawing.Point(125, 20);
			this.label9.Name = "label9";
			this.label9.Size = new System.Drawing.Size(50, 13);
			this.label9.TabIndex = 1;
			this.label9.Text = "Pair 1";
			this.label9.TextAlign = System.Drawing.ContentAlignment.TopRight;
			// 
			// snrPanel
			// 
			this.snrPanel.Controls.Add(label28);
			this.snrPanel.Controls.Add(label23);
			this.snrPanel.Controls.Add(label18);
			this.snrPanel.Controls.Add(this.min4);
			this.snrPanel.Controls.Add(this.current4);
			this.snrPanel.Controls.Add(this.max4);
			this.snrPanel.Controls.Add(this.min3);
			this.snrPanel.Controls.Add(this.current3);
			this.snrPanel.Controls.Add(this.max3);
			this.snrPanel.Controls.Add(this.min2);
			this.snrPanel.Controls.Add(this.current2);
			this.snrPanel.Controls.Add(this.max2);
			this.snrPanel.Controls.Add(this.min1);
			this.snrPanel.Controls.Add(this.current1);
			this.snrPanel.Controls.Add(this.max1);
			this.snrPanel.Location = new System.Drawing.Point(3, 111);
			this.snrPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.snrPanel.Name = "snrPanel";
			this.snrPanel.Size = new System.Drawing.Size(513, 49);
			this.snrPanel.TabIndex = 13;
			// 
			// label28
			// 
			label28.AutoSize = true;
			label28.Location = new System.Drawing.Point(20, 35);
			label28.Name = "label28";
			label28.Size = new System.Drawing.Size(99, 13);
			label28.TabIndex = 5;
			label28.Text = "Minimum SNR (dB):";
			label28.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(label28, "The lowest signal-to-noise ratio recorded during this session (range ±13dB).");
			// 
			// label23
			// 
			label23.AutoSize = true;
			label23.Location = new System.Drawing.Point(27, 19);
			label23.Name = "label23";
			label23.Size = new System.Drawing.Size(92, 13);
			label23.TabIndex = 5;
			label23.Text = "Current SNR (dB):";
			label23.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(label23, "The most recently gathered signal-to-noise ratio (range ±13dB).");
			// 
			// label18
			// 
			label18.AutoSize = true;
			label18.Location = new System.Drawing.Point(17, 3);
			label18.Name = "label18";
			label18.Size = new System.Drawing.Size(102, 13);
			label18.TabIndex = 5;
			label18.Text = "Maximum SNR (dB):";
			label18.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(label18, "The greatest signal-to-noise ratio recorded during the current session (range ±13" +
        "dB).");
			// 
			// min4
			// 
			this.min4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.min4.Location = new System.Drawing.Point(290, 36);
			this.min4.Name = "min4";
			this.min4.Size = new System.Drawing.Size(50, 13);
			this.min4.TabIndex = 4;
			this.min4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.min4, "The lowest signal-to-noise ratio recorded during this session (range ±13dB).");
			// 
			// current4
			// 
			this.current4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.current4.Location = new System.Drawing.Point(290, 19);
			this.current4.Name = "current4";
			this.current4.Size = new System.Drawing.Size(50, 13);
			this.current4.TabIndex = 4;
			this.current4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.current4, "The most recently gathered signal-to-noise ratio (range ±13dB).");
			// 
			// max4
			// 
			this.max4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.max4.Location = new System.Drawing.Point(290, 3);
			this.max4.Name = "max4";
			this.max4.Size = new System.Drawing.Size(50, 13);
			this.max4.TabIndex = 4;
			this.max4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.max4, "The greatest signal-to-noise ratio recorded during the current session (range ±13" +
        "dB).");
			// 
			// min3
			// 
			this.min3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.min3.Location = new System.Drawing.Point(236, 35);
			this.min3.Name = "min3";
			this.min3.Size = new System.Drawing.Size(50, 13);
			this.min3.TabIndex = 3;
			this.min3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.min3, "The lowest signal-to-noise ratio recorded during this session (range ±13dB).");
			// 
			// current3
			// 
			this.current3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.current3.Location = new System.Drawing.Point(236, 19);
			this.current3.Name = "current3";
			this.current3.Size = new System.Drawing.Size(50, 13);
			this.current3.TabIndex = 3;
			this.current3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.current3, "The most recently gathered signal-to-noise ratio (range ±13dB).");
			// 
			// max3
			// 
			this.max3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.max3.Location = new System.Drawing.Point(236, 3);
			this.max3.Name = "max3";
			this.max3.Size = new System.Drawing.Size(50, 13);
			this.max3.TabIndex = 3;
			this.max3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.max3, "The greatest signal-to-noise ratio recorded during the current session (range ±13" +
        "dB).");
			// 
			// min2
			// 
			this.min2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.min2.Location = new System.Drawing.Point(180, 35);
			this.min2.Name = "min2";
			this.min2.Size = new System.Drawing.Size(50, 13);
			this.min2.TabIndex = 2;
			this.min2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.min2, "The lowest signal-to-noise ratio recorded during this session (range ±13dB).");
			// 
			// current2
			// 
			this.current2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.current2.Location = new System.Drawing.Point(180, 19);
			this.current2.Name = "current2";
			this.current2.Size = new System.Drawing.Size(50, 13);
			this.current2.TabIndex = 2;
			this.current2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.current2, "The most recently gathered signal-to-noise ratio (range ±13dB).");
			// 
			// max2
			// 
			this.max2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.max2.Location = new System.Drawing.Point(180, 3);
			this.max2.Name = "max2";
			this.max2.Size = new System.Drawing.Size(50, 13);
			this.max2.TabIndex = 2;
			this.max2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.max2, "The greatest signal-to-noise ratio recorded during the current session (range ±13" +
        "dB).");
			// 
			// min1
			// 
			this.min1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.min1.Location = new System.Drawing.Point(125, 35);
			this.min1.Name = "min1";
			this.min1.Size = new System.Drawing.Size(50, 13);
			this.min1.TabIndex = 1;
			this.min1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.min1, "The lowest signal-to-noise ratio recorded during this session (range ±13dB).");
			// 
			// current1
			// 
			this.current1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.current1.Location = new System.Drawing.Point(125, 19);
			this.current1.Name = "current1";
			this.current1.Size = new System.Drawing.Size(50, 13);
			this.current1.TabIndex = 1;
			this.current1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.current1, "The most recently gathered signal-to-noise ratio (range ±13dB).");
			// 
			// max1
			// 
			this.max1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.max1.Location = new System.Drawing.Point(125, 3);
			this.max1.Name = "max1";
			this.max1.Size = new System.Drawing.Size(50, 13);
			this.max1.TabIndex = 1;
			this.max1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.max1, "The greatest signal-to-noise ratio recorded during the current session (range ±13" +
        "dB).");
			// 
			// lengthPanel
			// 
			this.lengthPanel.Controls.Add(label16);
			this.lengthPanel.Controls.Add(this.length4);
			this.lengthPanel.Controls.Add(this.length3);
			this.lengthPanel.Controls.Add(this.length2);
			this.lengthPanel.Controls.Add(this.length1);
			this.lengthPanel.Location = new System.Drawing.Point(3, 160);
			this.lengthPanel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
			this.lengthPanel.Name = "lengthPanel";
			this.lengthPanel.Size = new System.Drawing.Size(513, 20);
			this.lengthPanel.TabIndex = 14;
			// 
			// label16
			// 
			label16.AutoSize = true;
			label16.Location = new System.Drawing.Point(42, 3);
			label16.Name = "label16";
			label16.Size = new System.Drawing.Size(77, 13);
			label16.TabIndex = 5;
			label16.Text = "Pair length (m):";
			label16.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(label16, "The last computer length of each pair in the cable.");
			// 
			// length4
			// 
			this.length4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.length4.Location = new System.Drawing.Point(290, 3);
			this.length4.Name = "length4";
			this.length4.Size = new System.Drawing.Size(50, 13);
			this.length4.TabIndex = 4;
			this.length4.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.length4, "The last computer length of each pair in the cable.");
			// 
			// length3
			// 
			this.length3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.length3.Location = new System.Drawing.Point(235, 3);
			this.length3.Name = "length3";
			this.length3.Size = new System.Drawing.Size(50, 13);
			this.length3.TabIndex = 3;
			this.length3.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.length3, "The last computer length of each pair in the cable.");
			// 
			// length2
			// 
			this.length2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.length2.Location = new System.Drawing.Point(180, 3);
			this.length2.Name = "length2";
			this.length2.Size = new System.Drawing.Size(50, 13);
			this.length2.TabIndex = 2;
			this.length2.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.length2, "The last computer length of each pair in the cable.");
			// 
			// length1
			// 
			this.length1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.length1.Location = new System.Drawing.Point(125, 3);
			this.length1.Name = "length1";
			this.length1.Size = new System.Drawing.Size(50, 13);
			this.length1.TabIndex = 1;
			this.length1.TextAlign = System.Drawing.ContentAlignment.TopRight;
			this.toolTip.SetToolTip(this.length1, "The last computer length of each pair in the cable.");
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(3, 284);
			this.label8.Margin = new System.Windows.Forms.Padding(3, 0, 3, 3);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(185, 13);
			this.label8.TabIndex = 8;
			this.label8.Text = "Note: these statistics cannot be reset.";
			// 
			// StatisticsPhyPage
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.label8);
			this.Controls.Add(txGroup);
			this.Name = "StatisticsPhyPage";
			txGroup.ResumeLayout(false);
			this.flowLayoutPanel1.ResumeLayout(false);
			this.phyPanel.ResumeLayout(false);
			this.phyPanel.PerformLayout();
			this.statsPanel.ResumeLayout(false);
			this.statsPanel.PerformLayout();
			this.faultPanel.ResumeLayout(false);
			this.faultPanel.PerformLayout();
			this.reachPanel.ResumeLayout(false);
			this.reachPanel.PerformLayout();
			this.pairHeadingPanel.ResumeLayout(false);
			this.snrPanel.ResumeLayout(false);
			this.snrPanel.PerformLayout();
			this.lengthPanel.ResumeLayout(false);
			this.lengthPanel.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label ber;
		private System.Windows.Forms.Label blockErrors;
		private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
		private System.Windows.Forms.Panel statsPanel;
		private System.Windows.Forms.Panel phyPanel;
		private System.Windows.Forms.Label phyVersion;
		private System.Windows.Forms.Label phyName;
		private System.Windows.Forms.Panel faultPanel;
		private System.Windows.Forms.Label rxFault;
		private System.Windows.Forms.Label txFault;
		private System.Windows.Forms.Panel reachPanel;
		private System.Windows.Forms.Label reach;
		private System.Windows.Forms.Panel pairHeadingPanel;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label12;
		private System.Windows.Forms.Label label10;
		private System.Windows.Forms.Label label9;
		private System.Windows.Forms.Panel snrPanel;
		private System.Windows.Forms.Label min4;
		private System.Windows.Forms.Label current4;
		private System.Windows.Forms.Label max4;
		private System.Windows.Forms.Label min3;
		private System.Windows.Forms.Label current3;
		private System.Windows.Forms.Label max3;
		private System.Windows.Forms.Label min2;
		private System.Windows.Forms.Label current2;
		private System.Windows.Forms.Label max2;
		private System.Windows.Forms.Label min1;
		private System.Windows.Forms.Label current1;
		private System.Windows.Forms.Label max1;
		private System.Windows.Forms.Panel lengthPanel;
		private System.Windows.Forms.Label length4;
		private System.Windows.Forms.Label length3;
		private System.Windows.Forms.Label length2;
		private System.Windows.Forms.Label length1;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Label label8;
		private System.Windows.Forms.Label phyLabel;
		
		#endregion
	}
}
