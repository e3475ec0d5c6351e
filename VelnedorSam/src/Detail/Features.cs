using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Management;
using System.Resources;
using System.Drawing;
using Velnedor.WMI.EFX;
using Velnedor.Sam.Properties;

namespace Velnedor.Sam.Detail
{
    /// <summary>
    /// Control to display features associated with a particular item.
    /// </summary>
    internal class Features : UserControl, IHelpTopic
    {
        #region Spin-related data

        /// <summary>
        /// These are the characters allowed to be typed into some controls
        /// </summary>
        private const string allowedChars = "1234567890" + "\b" + "\x7F";

        /// <summary>
        /// This is the initial message code to give out until the object settles down
        /// </summary>
        private const uint InitialMessageCode = uint.MaxValue - 4;
        #endregion

        /// <summary>
        /// Container that owns the tool tip, so Dispose releases it together with the control.
        /// </summary>
        System.ComponentModel.IContainer components;
        /// <summary>
        /// Preset frame-length choices of JumboInfo; its last entry is always the Custom one that
        /// enables bytesPerFrame.
        /// </summary>
        private System.Windows.Forms.ComboBox jumbo;

        private Button apply;
        private Button undo;
        private CheckBox rss;
        private ComboBox flowControl;
        private ComboBox udpSum;
        private ComboBox tcpSum;
        private ComboBox ipSum;
        private CheckBox lso;
        private CheckBox lro;
        private GroupBox offloadGroup;
        private GroupBox otherGroup;
        private NumericUpDown interruptModeration;
        private Label interruptModerationLabel;
        /// <summary>
        /// Free-form frame length in bytes; MaxLength 4 limits it to at most 9999 and KeyPress
        /// filters what can be typed.
        /// </summary>
        private TextBox bytesPerFrame;
        private ToolTip toolTip;
        private SplitContainer splitContainer1;
        private SplitContainer splitContainer2;
        /// <summary>
        /// Holds RssModeInfo entries and is only enabled while RSS is supported and ticked.
        /// </summary>
        private ComboBox rssMode;
        private Button factoryDefault;

        /// <summary>
        /// Created lazily by ShowMessagePane (first from Init) and docked over the whole control to
        /// cover the feature groups.
        /// </summary>
        private MessagePane _message;

        /// <summary>
        /// Disposes the designer container before the base class so the tool tip is released with
        /// the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: splitContainer1 holds otherGroup on the left (flow control, frame
        /// length preset and custom text box inside splitContainer2, RSS, RSS mode and a hidden
        /// interrupt moderation spinner limited to 0..1000) and offloadGroup on the right
        /// (IP/TCP/UDP checksum drop-downs, LSO, LRO), with a warning label, a read-only help text
        /// loaded from resources and the Default, Apply and Undo buttons below. Apply, Undo,
        /// Default, RSS and LRO start disabled, and every editable control is wired to a handler
        /// that updates the _diff mask.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label5;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.Label label9;
            System.Windows.Forms.RichTextBox richTextBox3;
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(Features));
            label5 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            richTextBox3 = new System.Windows.Forms.RichTextBox();
            System.Windows.Forms.Label label8;
            System.Windows.Forms.Label label2;
            this.offloadGroup = new System.Windows.Forms.GroupBox();
            this.lso = new System.Windows.Forms.CheckBox();
            this.lro = new System.Windows.Forms.CheckBox();
            this.udpSum = new System.Windows.Forms.ComboBox();
            this.tcpSum = new System.Windows.Forms.ComboBox();
            this.ipSum = new System.Windows.Forms.ComboBox();
            this.jumbo = new System.Windows.Forms.ComboBox();
            label8 = new System.Windows.Forms.Label();
            this.otherGroup = new System.Windows.Forms.GroupBox();
            this.splitContainer2 = new System.Windows.Forms.SplitContainer();
            this.bytesPerFrame = new System.Windows.Forms.TextBox();
            this.interruptModeration = new System.Windows.Forms.NumericUpDown();
            this.rssMode = new System.Windows.Forms.ComboBox();
            this.flowControl = new System.Windows.Forms.ComboBox();
            this.rss = new System.Windows.Forms.CheckBox();
            this.interruptModerationLabel = new System.Windows.Forms.Label();
            this.apply = new System.Windows.Forms.Button();
            this.undo = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.factoryDefault = new System.Windows.Forms.Button();
            label2 = new System.Windows.Forms.Label();
            this.offloadGroup.SuspendLayout();
            this.otherGroup.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.interruptModeration)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label5
            // 
            label5.AutoSize = false;
            label5.Location = new System.Drawing.Point(4, 74);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(90, 13);
            label5.TabIndex = 1;
            label5.Text = "UDP sum offload:";
            label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            label5.UseMnemonic = false;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(5, 47);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(88, 13);
            label4.TabIndex = 1;
            label4.Text = "TCP sum offload:";
            label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            label4.UseMnemonic = false;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(16, 21);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(77, 13);
            label3.TabIndex = 1;
            label3.Text = "IP sum offload:";
            label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            label3.UseMnemonic = false;
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(13, 48);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(71, 13);
            label8.TabIndex = 1;
            label8.Text = "Frame length:";
            // 
            // label1
            // 
            System.Windows.Forms.Label label1 = new System.Windows.Forms.Label();
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(17, 21);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(67, 13);
            label1.TabIndex = 1;
            label1.Text = "Flow control:";
            label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(23, 95);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(61, 13);
            label2.TabIndex = 1;
            label2.Text = "RSS mode:";
            label2.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label9
            // 
            label9.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            label9.AutoSize = false;
            label9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label9.Location = new System.Drawing.Point(3, 160);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(228, 47);
            label9.TabIndex = 23;
            label9.Text = "Altering these features may affect network performance.";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // richTextBox3
            // 
            richTextBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            richTextBox3.BackColor = System.Drawing.Color.LightYellow;
            richTextBox3.Cursor = System.Windows.Forms.Cursors.Default;
            richTextBox3.Location = new System.Drawing.Point(0, 210);
            richTextBox3.Name = "richTextBox3";
            richTextBox3.ReadOnly = true;
            richTextBox3.Size = new System.Drawing.Size(473, 142);
            richTextBox3.TabIndex = 24;
            richTextBox3.TabStop = false;
            richTextBox3.Text = resources.GetString("richTextBox3.Text");
            // 
            // offloadGroup
            // 
            this.offloadGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.offloadGroup.Controls.Add(this.lso);
            this.offloadGroup.Controls.Add(this.lro);
            this.offloadGroup.Controls.Add(this.udpSum);
            this.offloadGroup.Controls.Add(label5);
            this.offloadGroup.Controls.Add(this.tcpSum);
            this.offloadGroup.Controls.Add(label4);
            this.offloadGroup.Controls.Add(this.ipSum);
            this.offloadGroup.Controls.Add(label3);
            this.offloadGroup.Location = new System.Drawing.Point(3, 3);
            this.offloadGroup.MinimumSize = new System.Drawing.Size(131, 0);
            this.offloadGroup.Name = "offloadGroup";
            this.offloadGroup.Size = new System.Drawing.Size(238, 154);
            this.offloadGroup.TabIndex = 18;
            this.offloadGroup.TabStop = false;
            this.offloadGroup.Text = "TCP, UDP, IP features";
            // 
            // lso
            // 
            this.lso.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lso.Location = new System.Drawing.Point(8, 98);
            this.lso.Name = "lso";
            this.lso.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lso.Size = new System.Drawing.Size(104, 17);
            this.lso.TabIndex = 10;
            this.lso.Text = "LSOv1:";
            this.lso.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lso.UseVisualStyleBackColor = true;
            this.lso.CheckedChanged += new System.EventHandler(this.lso_CheckedChanged);
            // 
            // lro
            // 
            this.lro.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lro.Enabled = false;
            this.lro.Location = new System.Drawing.Point(7, 120);
            this.lro.Name = "lro";
            this.lro.Size = new System.Drawing.Size(105, 17);
            this.lro.TabIndex = 11;
            this.lro.Text = "LRO:";
            this.lro.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lro.UseVisualStyleBackColor = true;
            this.lro.CheckedChanged += new System.EventHandler(this.lro_CheckedChanged);
            // 
            // udpSum
            // 
            this.udpSum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.udpSum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.udpSum.DropDownWidth = 120;
            this.udpSum.FormattingEnabled = true;
            this.udpSum.Location = new System.Drawing.Point(98, 71);
            this.udpSum.MinimumSize = new System.Drawing.Size(20, 0);
            this.udpSum.Name = "udpSum";
            this.udpSum.Size = new System.Drawing.Size(134, 21);
            this.udpSum.TabIndex = 9;
            this.udpSum.SelectedIndexChanged += new System.EventHandler(this.udpSum_SelectedIndexChanged);
            // 
            // tcpSum
            // 
            this.tcpSum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tcpSum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.tcpSum.DropDownWidth = 120;
            this.tcpSum.FormattingEnabled = true;
            this.tcpSum.Location = new System.Drawing.Point(98, 44);
            this.tcpSum.MinimumSize = new System.Drawing.Size(20, 0);
            this.tcpSum.Name = "tcpSum";
            this.tcpSum.Size = new System.Drawing.Size(134, 21);
            this.tcpSum.TabIndex = 8;
            this.tcpSum.SelectedIndexChanged += new System.EventHandler(this.tcpSum_SelectedIndexChanged);
            // 
            // ipSum
            // 
            this.ipSum.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.ipSum.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ipSum.DropDownWidth = 120;
            this.ipSum.FormattingEnabled = true;
            this.ipSum.Location = new System.Drawing.Point(98, 18);
            this.ipSum.MinimumSize = new System.Drawing.Size(20, 0);
            this.ipSum.Name = "ipSum";
            this.ipSum.Size = new System.Drawing.Size(134, 21);
            this.ipSum.TabIndex = 7;
            this.ipSum.SelectedIndexChanged += new System.EventHandler(this.ipSum_SelectedIndexChanged);
            // 
            // jumbo
            // 
            this.jumbo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                | System.Windows.Forms.AnchorStyles.Right)));
            this.jumbo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.jumbo.DropDownWidth = 80;
            this.jumbo.FormattingEnabled = true;
            this.jumbo.Location = new System.Drawing.Point(1, 0);
            this.jumbo.MinimumSize = new System.Drawing.Size(20, 0);
            this.jumbo.Name = "jumbo";
            this.jumbo.Size = new System.Drawing.Size(79, 21);
            this.jumbo.TabIndex = 2;
            this.jumbo.SelectedIndexChanged += new System.EventHandler(this.jumbo_SelectedIndexChanged);
            // 
            // otherGroup
            // 
            this.otherGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.otherGroup.Controls.Add(this.splitContainer2);
            this.otherGroup.Controls.Add(this.interruptModeration);
            this.otherGroup.Controls.Add(this.rssMode);
            this.otherGroup.Controls.Add(this.flowControl);
            this.otherGroup.Controls.Add(this.rss);
            this.otherGroup.Controls.Add(this.interruptModerationLabel);
            this.otherGroup.Controls.Add(label2);
            this.otherGroup.Controls.Add(label8);
            this.otherGroup.Controls.Add(label1);
            this.otherGroup.Location = new System.Drawing.Point(2, 3);
            this.otherGroup.MaximumSize = new System.Drawing.Size(360, 172);
            this.otherGroup.MinimumSize = new System.Drawing.Size(116, 0);
            this.otherGroup.Name = "otherGroup";
            this.otherGroup.Size = new System.Drawing.Size(226, 154);
            this.otherGroup.TabIndex = 20;
            this.otherGroup.TabStop = false;
            this.otherGroup.Text = "Features";
            // 
            // splitContainer2
            // 
            this.splitContainer2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer2.IsSplitterFixed = true;
            this.splitContainer2.Location = new System.Drawing.Point(87, 46);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.Controls.Add(this.jumbo);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.bytesPerFrame);
            this.splitContainer2.Size = new System.Drawing.Size(137, 24);
            this.splitContainer2.SplitterDistance = 86;
            this.splitContainer2.SplitterWidth = 2;
            this.splitContainer2.TabIndex = 6;
            // 
            // bytesPerFrame
            // 
            this.bytesPerFrame.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bytesPerFrame.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.bytesPerFrame.Location = new System.Drawing.Point(3, 0);
            this.bytesPerFrame.MaxLength = 4;
            this.bytesPerFrame.MinimumSize = new System.Drawing.Size(20, 4);
            this.bytesPerFrame.Name = "bytesPerFrame";
            this.bytesPerFrame.Size = new System.Drawing.Size(42, 20);
            this.bytesPerFrame.TabIndex = 3;
            this.bytesPerFrame.WordWrap = false;
            this.bytesPerFrame.TextChanged += new System.EventHandler(this.bytesPerFrame_TextChanged);
            this.bytesPerFrame.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.bytesPerFrame_KeyPress);
            this.bytesPerFrame.Validating += new System.ComponentModel.CancelEventHandler(this.bytesPerFrame_Validating);
            // 
            // interruptModeration
            // 
            this.interruptModeration.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.interruptModeration.Location = new System.Drawing.Point(88, 119);
            this.interruptModeration.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.interruptModeration.MaximumSize = new System.Drawing.Size(60, 0);
            this.interruptModeration.MinimumSize = new System.Drawing.Size(20, 0);
            this.interruptModeration.Name = "interruptModeration";
            this.interruptModeration.Size = new System.Drawing.Size(55, 20);
            this.interruptModeration.TabIndex = 6;
            this.interruptModeration.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.interruptModeration.Visible = false;
            this.interruptModeration.ValueChanged += new System.EventHandler(this.interruptModeration_ValueChanged);
            // 
            // rssMode
            // 
            this.rssMode.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.rssMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.rssMode.DropDownWidth = 120;
            this.rssMode.FormattingEnabled = true;
            this.rssMode.Location = new System.Drawing.Point(88, 92);
            this.rssMode.MinimumSize = new System.Drawing.Size(20, 0);
            this.rssMode.Name = "rssMode";
            this.rssMode.Size = new System.Drawing.Size(132, 21);
            this.rssMode.TabIndex = 5;
            this.rssMode.SelectedIndexChanged += new System.EventHandler(this.rssMode_SelectedIndexChanged);
            // 
            // flowControl
            // 
            this.flowControl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.flowControl.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.flowControl.DropDownWidth = 120;
            this.flowControl.FormattingEnabled = true;
            this.flowControl.Location = new System.Drawing.Point(88, 18);
            this.flowControl.MinimumSize = new System.Drawing.Size(20, 0);
            this.flowControl.Name = "flowControl";
            this.flowControl.Size = new System.Drawing.Size(132, 21);
            this.flowControl.TabIndex = 1;
            this.flowControl.SelectedIndexChanged += new System.EventHandler(this.flowControl_SelectedIndexChanged);
            // 
            // rss
            // 
            this.rss.AutoSize = true;
            this.rss.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.rss.Enabled = false;
            this.rss.Location = new System.Drawing.Point(51, 73);
            this.rss.Name = "rss";
            this.rss.Size = new System.Drawing.Size(51, 17);
            this.rss.TabIndex = 4;
            this.rss.Text = "RSS:";
            this.rss.UseVisualStyleBackColor = true;
            this.rss.CheckedChanged += new System.EventHandler(this.rss_CheckedChanged);
            // 
            // interruptModerationLabel
            // 
            this.interruptModerationLabel.AutoSize = true;
            this.interruptModerationLabel.Location = new System.Drawing.Point(4, 121);
            this.interruptModerationLabel.Name = "interruptModerationLabel";
            this.interruptModerationLabel.Size = new System.Drawing.Size(80, 13);
            this.interruptModerationLabel.TabIndex = 1;
            this.interruptModerationLabel.Text = "Int. moderation:";
            this.interruptModerationLabel.Visible = false;
            // 
            // apply
            // 
            this.apply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.apply.Enabled = false;
            this.apply.Location = new System.Drawing.Point(317, 172);
            this.apply.Name = "apply";
            this.apply.Size = new System.Drawing.Size(75, 23);
            this.apply.TabIndex = 12;
            this.apply.Text = "Apply";
            this.apply.UseVisualStyleBackColor = true;
            this.apply.Click += new System.EventHandler(this.apply_Click);
            // 
            // undo
            // 
            this.undo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.undo.Enabled = false;
            this.undo.Location = new System.Drawing.Point(398, 172);
            this.undo.Name = "undo";
            this.undo.Size = new System.Drawing.Size(75, 23);
            this.undo.TabIndex = 13;
            this.undo.Text = "Undo";
            this.undo.UseVisualStyleBackColor = true;
            this.undo.Click += new System.EventHandler(this.undo_Click);
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            this.toolTip.ToolTipIcon = System.Windows.Forms.ToolTipIcon.Error;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.otherGroup);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.offloadGroup);
            this.splitContainer1.Size = new System.Drawing.Size(476, 162);
            this.splitContainer1.SplitterDistance = 231;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 28;
            // 
            // factoryDefault
            // 
            this.factoryDefault.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.factoryDefault.Enabled = false;
            this.factoryDefault.Location = new System.Drawing.Point(237, 172);
            this.factoryDefault.Name = "factoryDefault";
            this.factoryDefault.Size = new System.Drawing.Size(75, 23);
            this.factoryDefault.TabIndex = 12;
            this.factoryDefault.Text = "Default";
            this.factoryDefault.UseVisualStyleBackColor = true;
            this.factoryDefault.Visible = false;
            this.factoryDefault.Click += new System.EventHandler(this.factoryDefault_Click);
            // 
            // Features
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(label9);
            this.Controls.Add(richTextBox3);
            this.Controls.Add(this.undo);
            this.Controls.Add(this.factoryDefault);
            this.Controls.Add(this.apply);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MaximumSize = new System.Drawing.Size(600, 600);
            this.MinimumSize = new System.Drawing.Size(0, 258);
            this.Name = "Features";
            this.Size = new System.Drawing.Size(476, 355);
            this.offloadGroup.ResumeLayout(false);
            this.offloadGroup.PerformLayout();
            this.otherGroup.ResumeLayout(false);
            this.otherGroup.PerformLayout();
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.Panel2.PerformLayout();
            this.splitContainer2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.interruptModeration)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #region Local data

        // These are in case MC behaviour changes - for example if support is added for jumbo packets
        // smaller than the default Ethernet frame length.  They are in "bytes". 
        private uint _minFrameLen = Const.EthernetFrame; // Magic number - do not change without meaning it!
        /// <summary>
        /// Upper bound for the custom frame length, checked by bytesPerFrame_TextChanged and
        /// bytesPerFrame_Validating; the lower bound is replaced from the VLAN in UpdateDisplay.
        /// </summary>
        private uint _maxFrameLen = Const.EthernetMaxJumboFrame;

        /// <summary>
        /// This is a mask of the features that have been altered from the default ones
        /// </summary>
        private AlteredFeatures _diff;

        /// <summary>
        /// Bit mask of pending changes. Every feature value except IntModeration is the Apply bit
        /// 0x40000000 plus one low bit of its own, so marking any of them also marks that an Apply
        /// step is needed; IntModeration (0x10000) carries no Apply bit and is applied through the
        /// port alone.
        /// </summary>
        private enum AlteredFeatures : uint
        {
            None = 0,
            Apply = 0x40000000,
            FrameLength = 0x40000001,
            FlowControl = 0x40000002,
            SpeedDuplex = 0x40000004,
            RSS = 0x40000008,
            RxBuffers = 0x40000010,
            TxBuffers = 0x40000020,
            IPOffload = 0x40000040,
            TCPOffload = 0x40000080,
            UDPOffload = 0x40000100,
            LRO = 0x40000200,
            LSOv1 = 0x40000400,
            LSOv2 = 0x40000800,
            RssMode = 0x40001000,
            IntModeration = 0x10000,
        }

        /// <summary>
        /// Signature used to re-invoke vl_BackingStateChanged on the UI thread when the
        /// notification arrives on another thread.
        /// </summary>
        private delegate void BackingStateChangedHandler(Vlan sender, EFX_NetworkAdapter.StateEnum oldState);

        /// <summary>
        /// Consolidated LSO.
        /// </summary>
        private AlteredFeatures _lsoType;

        /// <summary>
        /// Set once UpdateDisplay has loaded defaults and filled the controls; while true, later
        /// UpdateDisplay calls leave the controls alone. shortDelay_Tick clears it to force a
        /// reload.
        /// </summary>
        private bool _haveInitialised;

        // Desired features, local copy
        private Vlan _vl;
        /// <summary>
        /// Port of a single-port port group; it stays null when the control is built from a VLAN,
        /// and interrupt moderation is only read and set through it.
        /// </summary>
        private PhysicalPort _pp;
        /// <summary>
        /// Baseline values below are the ones last read from the adapter or confirmed by a
        /// successful set; handlers compare controls against them to decide whether a feature is
        /// altered.
        /// </summary>
        private uint _frameLength;
        private EFX_NetworkAdapter.FlowControlEnum _fctrl;
        private EFX_NetworkAdapter.SpeedDuplexEnum _sd;
        private bool _rss;

        private EFX_NetworkAdapter.IPChksumOffv4Enum _ipOff;
        private EFX_NetworkAdapter.TCPChksumOffv4Enum _tcpOff;
        private EFX_NetworkAdapter.UDPChksumOffv4Enum _udpOff;

        private bool _lro;
        private bool _lso;
        private uint _intMod;
        private uint _rssMode;

        /// <summary>
        /// True while the control waits for the adapter to report Running; the next Running
        /// notification then wakes the display.
        /// </summary>
        private bool _waitingForRunning;
        /// <summary>
        /// Set by QuiesceDisplay and cleared by AwakenDisplay; UpdateDisplay reads it to catch a
        /// Running state that arrived while hidden.
        /// </summary>
        private bool _isDisplayQuiesced;

        /// <summary>
        /// Non-null only between StartProgress and EndProgress; ProgressStep writes to it during
        /// the apply chain.
        /// </summary>
        private ProgressDlg progressDlg;
        #endregion

        #region Structure used as items for combo boxes

        /// <summary>
        /// Information about jumbo frame dropdown.
        /// </summary>
        internal struct JumboInfo
        {
            /// <summary>
            /// Frame length of the Custom entry, which tells jumbo_SelectedIndexChanged to enable
            /// the free-form text box instead of filling it.
            /// </summary>
            internal const int InvalidLength = (-1);

            private string _name;
            private int _length;

            /// <summary>
            /// Pairs the display text with the frame length in bytes that SetControls and
            /// jumbo_SelectedIndexChanged compare and copy.
            /// </summary>
            internal JumboInfo(string n, int v)
            {
                _name = n;
                _length = v;
            }

            /// <summary>
            /// Frame length associated with this option.
            /// </summary>
            internal int FrameLength
            {
                get
                {
                    return _length;
                }
            }

            public override string ToString()
            {
                return _name;
            }
        }

        /// <summary>
        /// Information about the method to implement RSS.
        /// </summary>
        internal struct RssModeInfo
        {
            private string _name;
            private uint _mode;

            /// <summary>
            /// Names the entry "Dynamic" only for the exact combination not-custom plus optimised;
            /// any other mode value is shown as "Static".
            /// </summary>
            internal RssModeInfo(uint mode)
            {
                if (mode == (Const.IrqBalanceNotCustom | Const.IrqBalanceEnableOptimised))
                {
                    _name = "Dynamic";
                }
                else
                {
                    _name = "Static";
                }
                _mode = mode;
            }

            /// <summary>
            /// Methodof implementing RSS (static/dynamic).
            /// </summary>
            internal uint Mode
            {
                get
                {
                    return (_mode);
                }
            }

            public override string ToString()
            {
                return (_name);
            }
        }

        /// <summary>
        /// Information about offload capabilities.
        /// </summary>
        /// <remarks>
        /// Obsoleted January 2009 in favour of drop-downs.</remarks>
        internal struct OffloadInfo
        {
            private string _name;
            private OffloadFeatures.Features _features;

            internal OffloadInfo(string n, OffloadFeatures.Features f)
            {
                _name = n;
                _features = f;
            }

            /// <summary>
            /// Offload feature associated with this option.
            /// </summary>
            internal OffloadFeatures.Features Feature
            {
                get
                {
                    return (_features);
                }
            }

            public override string ToString()
            {
                return (_name);
            }
        }

        /// <summary>
        /// Information about speed/duplex options.
        /// </summary>
        /// <remarks>
        /// Obsoleted Jan 2009 in favour of text labels defined in Const.SpeedNegStrings
        /// </remarks>
        internal struct SpeedNegInfo
        {
            /// <summary>
            /// Speed and duplex setting whose integer value indexes the display strings.
            /// </summary>
            private EFX_NetworkAdapter.SpeedDuplexEnum _value;

            internal SpeedNegInfo(EFX_NetworkAdapter.SpeedDuplexEnum v)
            {
                _value = v;
            }

            /// <summary>
            /// Protocol offload feature associated with this drop-down option.
            /// </summary>
            internal EFX_NetworkAdapter.SpeedDuplexEnum Feature
            {
                get
                {
                    return _value;
                }
            }

            public override string ToString()
            {
                // Uses the enum's integer value as the index into Const.SpeedNegStrings, so the
                // enum values and the array order must match.
                return Const.SpeedNegStrings[(int)_value];
            }
        }

        /// <summary>
        /// Information about bits of offload drop-down.
        /// </summary>
        internal struct TxRxInfo
        {
            /// <summary>
            /// One struct serves the four drop-downs by storing whichever enum it was built from as
            /// an int; the caller must read it back through the getter matching its combo box.
            /// </summary>
            private int _value;

            /// <summary>
            /// Four overloads, one per enum type, each casting the enum to int so flow control and
            /// the three checksum offloads share this item type.
            /// </summary>
            internal TxRxInfo(EFX_NetworkAdapter.FlowControlEnum fv)
            {
                _value = (int)fv;
            }

            internal TxRxInfo(EFX_NetworkAdapter.TCPChksumOffv4Enum v)
            {
                _value = (int)v;
            }

            internal TxRxInfo(EFX_NetworkAdapter.UDPChksumOffv4Enum v)
            {
                _value = (int)v;
            }

            internal TxRxInfo(EFX_NetworkAdapter.IPChksumOffv4Enum v)
            {
                _value = (int)v;
            }

            /// <summary>
            /// Offload feature associated with this drop-down option.
            /// </summary>
            internal int Value
            {
                get
                {
                    return _value;
                }
            }

            /// <summary>
            /// Casts the stored int back to the flow-control enum; only meaningful for items in the
            /// flowControl combo.
            /// </summary>
            internal EFX_NetworkAdapter.FlowControlEnum FlowValue
            {
                get
                {
                    return (EFX_NetworkAdapter.FlowControlEnum)_value;
                }
            }

            internal EFX_NetworkAdapter.TCPChksumOffv4Enum TCPValue
            {
                get
                {
                    return (EFX_NetworkAdapter.TCPChksumOffv4Enum)_value;
                }
            }

            internal EFX_NetworkAdapter.UDPChksumOffv4Enum UDPValue
            {
                get
                {
                    return (EFX_NetworkAdapter.UDPChksumOffv4Enum)_value;
                }
            }

            internal EFX_NetworkAdapter.IPChksumOffv4Enum IPValue
            {
                get
                {
                    return (EFX_NetworkAdapter.IPChksumOffv4Enum)_value;
                }
            }

            /// <summary>
            /// Indexes Const.TxRxStrings by the stored value, so the four enums must share the same
            /// integer ordering of Disabled, Rx, Tx and TxRx.
            /// </summary>
            public override string ToString()
            {
                return (Const.TxRxStrings[_value]);
            }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Passes neither a VLAN nor a port group, so Init rejects it with ArgumentException.
        /// </summary>
        internal Features()
            : base()
        {
            Init(null, null, Velnedor.Sam.Properties.Resources.strTabPortControl);
        }
        internal Features(Vlan vl)
            : base()
        {
            Init(vl, null, "Features");
        }

        internal Features(Vlan vl, string title)
            : base()
        {
            Init(vl, null, title);
        }

        internal Features(PortGroup pg)
            : base()
        {
            Init(null, pg, "Features");
        }

        internal Features(PortGroup pg, string pageTitle)
            : base()
        {
            Init(null, pg, pageTitle);
        }

        /// <summary>
        /// Validates the arguments, builds the controls, fills the fixed drop-downs, subscribes to
        /// state changes and places the control inside a new TabPage. A port group must be Direct
        /// or VlanGroup, not third party, and hold exactly one VLAN and one port; its VLAN then
        /// replaces vl and its port is kept for interrupt moderation.
        /// </summary>
        private void Init(Vlan vl, PortGroup pg, string title)
        {
            if (title == null)
            {
                throw new ArgumentNullException("title");
            }

            if ((vl == null) && (pg == null))
            {
                throw new ArgumentException("Constructors must be given either a valid VLAN or PortGroup");
            }

            if (pg != null)
            {
                if ((pg.GroupType != EFX_PortGroup.GroupTypeEnum._Direct)
                            && (pg.GroupType != EFX_PortGroup.GroupTypeEnum._VlanGroup))
                {
                    throw new ArgumentException("Port group must be of type \"Direct\" or \"VLANGroup\"");
                }
                if (pg.ThirdParty)
                {
                    throw new ArgumentException("Port group must not be for a third party adapter");
                }
                if (pg.VLANCount != 1)
                {
                    throw new ArgumentOutOfRangeException(
                        string.Format("Port group must contain 1 VLAN (it contains {0})", pg.VLANCount));
                }
                if (pg.PortCount != 1)
                {
                    throw new ArgumentOutOfRangeException(
                        string.Format("Port group must contain 1 port (it contains {0})", pg.PortCount));
                }
                vl = pg.VLAN0;
                _pp = pg.Port0;
            }
            _vl = vl;

            // Controls must exist before the drop-downs are filled below; the jumbo list is filled
            // later in UpdateDisplay because it depends on the VLAN's minimum frame length.
            this.InitializeComponent();
            // Each list holds Disabled, Rx, Tx and TxRx in that order; SetControls selects the
            // item whose value equals the baseline read from the adapter.
            flowControl.Items.AddRange(new object[] {
                            new TxRxInfo(EFX_NetworkAdapter.FlowControlEnum._Disabled),
                            new TxRxInfo(EFX_NetworkAdapter.FlowControlEnum._RxEnabled),
                            new TxRxInfo(EFX_NetworkAdapter.FlowControlEnum._TxEnabled),
                            new TxRxInfo(EFX_NetworkAdapter.FlowControlEnum._TxRxEnabled) });
            tcpSum.Items.AddRange(new object[] {
                            new TxRxInfo(EFX_NetworkAdapter.TCPChksumOffv4Enum._Disabled),
                            new TxRxInfo(EFX_NetworkAdapter.TCPChksumOffv4Enum._RxEnabled),
                            new TxRxInfo(EFX_NetworkAdapter.TCPChksumOffv4Enum._TxEnabled),
                            new TxRxInfo(EFX_NetworkAdapter.TCPChksumOffv4Enum._TxRxEnabled) });
            udpSum.Items.AddRange(new object[] {
                            new TxRxInfo(EFX_NetworkAdapter.UDPChksumOffv4Enum._Disabled),
                            new TxRxInfo(EFX_NetworkAdapter.UDPChksumOffv4Enum._RxEnabled),
                            new TxRxInfo(EFX_NetworkAdapter.UDPChksumOffv4Enum._TxEnabled),
                            new TxRxInfo(EFX_NetworkAdapter.UDPChksumOffv4Enum._TxRxEnabled) });
            ipSum.Items.AddRange(new object[] {
                            new TxRxInfo(EFX_NetworkAdapter.IPChksumOffv4Enum._Disabled),
                            new TxRxInfo(EFX_NetworkAdapter.IPChksumOffv4Enum._RxEnabled),
                            new TxRxInfo(EFX_NetworkAdapter.IPChksumOffv4Enum._TxEnabled),
                            new TxRxInfo(EFX_NetworkAdapter.IPChksumOffv4Enum._TxRxEnabled) });
            // Both branches list the same two IRQ balance modes, the first shown as Dynamic and
            // the second as Static.
            if (vl.Root.TargetHost.IsWin2k3)
            {
                rssMode.Items.AddRange(new object[] {
                                new RssModeInfo(Const.IrqBalanceNotCustom | Const.IrqBalanceEnableOptimised),
                                new RssModeInfo(Const.IrqBalanceNotCustom | Const.IrqBalanceEnableMicrosoft) });
            }
            else {
                rssMode.Items.AddRange(new object[] {
                                new RssModeInfo(Const.IrqBalanceNotCustom | Const.IrqBalanceEnableOptimised),
                                new RssModeInfo(Const.IrqBalanceNotCustom | Const.IrqBalanceEnableMicrosoft) });                
            }

            // The handler checks InvokeRequired itself, so the notification may be raised on any
            // thread.
            _vl.BackingStateChanged += new Vlan.BackingStateChangedNotification(vl_BackingStateChanged);

            //Initially not show valid data
            QuiesceDisplay(false);

            // Undefined -> valid
            ShowMessagePane(InitialMessageCode);
            // The control adds itself to a new tab page docked to fill it; the Page property later
            // returns that page through Parent.
            TabPage page = new TabPage(title);
            this.Dock = DockStyle.Fill;
            page.Controls.Add(this);
            // Ensures the first Running notification wakes the display quiesced a few lines above.
            _waitingForRunning = true;
        }

        #endregion

        #region Property functions

        /// <summary>
        /// Returns the TabPage created in Init; the cast throws if the control has been moved to
        /// another kind of parent.
        /// </summary>
        internal TabPage Page
        {
            get
            {
                return (TabPage)Parent;
            }
        }

        #endregion

        #region Behaviour

        // Overrides

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Loads data lazily the first time the control becomes visible, since UpdateDisplay
            // does nothing while hidden.
            base.OnVisibleChanged(e);

            if (Visible)
            {
                UpdateDisplay(true);
            }
        }
        #endregion

        #region Internal utilities

        /// <summary>
        /// Update information displayed.
        /// </summary>
        /// <param name="force">Force even if not visible or dirty</param>
        internal void UpdateDisplay(bool force)
        {
            // Hidden controls are skipped; OnVisibleChanged calls again when the tab is shown.
            if (!Visible)
            {
                return;
            }

            // Have been waiting for the adapter to restart - if so 
            // force an emit of a display state
            if (IsDisplayQuiesced && _waitingForRunning && _vl.BackingState == EFX_NetworkAdapter.StateEnum._Running)
            {
                vl_BackingStateChanged(_vl, _vl.BackingState);
            }

            // Stops here once data is loaded or while the user has pending changes, so their edits
            // are never overwritten by a reload.
            if ((_haveInitialised) || (IsDirty))
            {
                return;
            }

            // MC running?
            if (!_vl.IsEfxNetAdapterAvailable)
            {
                Enabled = false;
                return;
            }

            // Set before the controls are filled so the change events raised by SetControls cannot
            // re-enter the load.
            _haveInitialised = true;

            InitDefaults();
            // The minimum comes from the VLAN and decides whether the 1514 preset is offered and
            // where range checks start.
            _minFrameLen = _vl.MinimumJumboPacketLength;
            jumbo.Items.Clear();
            jumbo.Items.AddRange(new object[] {
                            new JumboInfo(Velnedor.Sam.Properties.Resources.strJumbo9216, 9216),
                            new JumboInfo(Velnedor.Sam.Properties.Resources.strJumbo9018, 9018),
                            new JumboInfo(Velnedor.Sam.Properties.Resources.strJumbo8192, 8192),
                            new JumboInfo(Velnedor.Sam.Properties.Resources.strJumbo1518, 1518)});
            // Example: with a minimum of 1518 the list is 9216, 9018, 8192, 1518 and Custom; with
            // 1514 the 1514 preset is added before Custom.
            if (_minFrameLen == 1514)
            {
                jumbo.Items.Add(new JumboInfo(Velnedor.Sam.Properties.Resources.strJumbo1514, 1514));
            }
            // Custom must stay last, because SetControls selects index Count - 1 when the frame
            // length matches no preset.
            jumbo.Items.Add(new JumboInfo(Velnedor.Sam.Properties.Resources.strCustomDotDotDot, JumboInfo.InvalidLength));
            // The single LSO check box stands for v1 or v2, and _lsoType records which bit
            // lso_CheckedChanged and the apply chain use.
            if (_vl.IsLSOv1Supported)
            {
                lso.Text = "LSOv1";
                _lsoType = AlteredFeatures.LSOv1;
            }
            else {
                lso.Text = "LSOv2";
                _lsoType = AlteredFeatures.LSOv2;
            }
            if (_vl.IsRSSSupported)
            {
                rssMode.Enabled = rss.Enabled = true;
            }
            else {
                rssMode.Enabled = rss.Enabled = false;
            }
            // LRO can only be edited when the reported NDIS version is 6.0 or higher.
            if (_vl.NDISVersion >= 6.0)
            {
                // NDIS version greater than 6
                lro.Enabled = true;
            }
            else
            {
                lro.Enabled = false;
            }

            // Copies the freshly read baselines into the controls and clears _diff.
            SetControls();
            if (!Enabled)
            {
                Enabled = true;
            }
            // Replays the current backing state so a Running adapter wakes the display and hides
            // the message pane.
            vl_BackingStateChanged(_vl, _vl.BackingState);
        }

        #endregion

        #region Utility functions - defaults

        /// <summary>
        /// Reads the current adapter values into the baseline fields. When the WMI adapter object
        /// is null the fields keep their previous values, and interrupt moderation is read only
        /// when a port is known.
        /// </summary>
        private void InitDefaults()
        {
            WmiObjectSet wmiObjects = _vl.WMIObjects;

            if (wmiObjects.NetAdapter != null)
            {
                _lro = wmiObjects.NetAdapter.LROIPv4;
                // Reads the same LSO generation that UpdateDisplay shows in the check box.
                if (_vl.IsLSOv1Supported)
                {
                    _lso = wmiObjects.NetAdapter.LSOv1IPv4;
                }
                else {
                    _lso = wmiObjects.NetAdapter.LSOv2IPv4;
                }

                _udpOff = wmiObjects.NetAdapter.UDPChksumOffv4;
                _tcpOff = wmiObjects.NetAdapter.TCPChksumOffv4;
                _ipOff = wmiObjects.NetAdapter.IPChksumOffv4;

                _sd = wmiObjects.NetAdapter.SpeedDuplex;

                _rss = wmiObjects.NetAdapter.RSS;
                _rssMode = wmiObjects.NetAdapter.IRQBalance;

                _fctrl = wmiObjects.NetAdapter.FlowControl;

                _frameLength = wmiObjects.NetAdapter.JumboPacket;
            }

            if (_pp != null)
            {
                _intMod = _pp.InterruptModeration;
            }
        }

        /// <summary>
        /// Selects the controls that match the baselines, then clears _diff. Setting the controls
        /// fires their change handlers, and the final reset discards any marks those handlers
        /// leave.
        /// </summary>
        private void SetControls()
        {
            bool found = false;

            // Two consecutive bogus values returned by UEFI MIB 9.0.1.7042 - there's no way to alter
            // the frame size any more!
            
            uint showMe = _frameLength;
            // A frame length below the minimum is shown as the minimum.
            if (showMe < _minFrameLen)
            {
                showMe = _minFrameLen;
                TwiddleDiffAlteredFeatures(AlteredFeatures.FrameLength, true);
            }

            // Example: a baseline of 9018 selects the 9018 preset and locks the text box; 9000
            // matches nothing, so Custom is selected and the text box shows 9000 and stays
            // editable.
            foreach (JumboInfo i in jumbo.Items)
            {
                if (showMe == i.FrameLength)
                {
                    found = true;
                    jumbo.SelectedItem = i;
                    bytesPerFrame.Enabled = false;
                    break;
                }
            }

            if (!found)
            {
                jumbo.SelectedIndex = (jumbo.Items.Count - 1);
                bytesPerFrame.Enabled = true;
            }

            bytesPerFrame.Text = showMe.ToString();

            foreach (TxRxInfo i in flowControl.Items)
            {
                if (i.FlowValue == _fctrl)
                {
                    flowControl.SelectedItem = i;
                    break;
                }
            }

            foreach (TxRxInfo i in tcpSum.Items)
            {
                if (i.TCPValue == _tcpOff)
                {
                    tcpSum.SelectedItem = i;
                    break;
                }
            }

            foreach (TxRxInfo i in udpSum.Items)
            {
                if ((i.UDPValue) == _udpOff)
                {
                    udpSum.SelectedItem = i;
                    break;
                }
            }

            foreach (TxRxInfo i in ipSum.Items)
            {
                if ((i.IPValue) == _ipOff)
                {
                    ipSum.SelectedItem = i;
                    break;
                }
            }

            foreach (RssModeInfo i in rssMode.Items)
            {
                if (i.Mode == _rssMode)
                {
                    rssMode.SelectedItem = i;
                    break;
                }
            }

            rss.Checked = _rss;
            // RSS mode is editable only when RSS is both supported (rss enabled) and ticked.
            rssMode.Enabled = (rss.Enabled && rss.Checked);

            lro.Checked = _lro;
            lso.Checked = _lso;

            // The value must fall within the spinner's 0..1000 range set in the designer, since
            // NumericUpDown rejects values outside Minimum..Maximum.
            interruptModeration.Value = _intMod;

            _diff = AlteredFeatures.None;
            // With _diff cleared and the groups enabled, this leaves Apply and Undo disabled.
            HandleButtons();
        }

        #endregion

        #region Utility functions - bit mask

        /// <summary>
        /// True whenever any change is pending; UpdateDisplay uses it to avoid reloading over the
        /// user's edits.
        /// </summary>
        private bool IsDirty
        {
            get
            {
                return (_diff != AlteredFeatures.None);
            }
        }

        /// <summary>
        /// Requires every bit of the value, so for feature values both the Apply bit and the
        /// feature's own bit. Example: _diff 0x40000003 passes for FlowControl (0x40000002) and
        /// FrameLength (0x40000001) but not for RSS (0x40000008).
        /// </summary>
        private bool IsSet(AlteredFeatures bit)
        {
            return ((_diff & bit) == bit);
        }
        private static void TwiddleBit(AlteredFeatures mask, AlteredFeatures bit, bool set)
        {
            mask = (mask & ~bit) | (set ? bit : 0);
        }

        /// <summary>
        /// Twiddle bits in the struct
        /// </summary>
        /// <param name="bit">The bit to twiddle</param>
        /// <param name="set">Value to set that bit to</param>
        private void TwiddleDiffAlteredFeatures(AlteredFeatures bit, bool set)
        {
            // For a member that carries the Apply bit, setting adds 0x40000000 to _diff and
            // clearing removes it along with the feature's own bit. Apply is kept while another
            // feature that carries it is still altered.
            _diff = (_diff & ~bit) | (set ? bit : 0);
            // Example: _diff is FlowControl|FrameLength = 0x40000003; clearing FlowControl leaves
            // 0x00000001, and since a feature bit remains, Apply is restored to give 0x40000001. A
            // lone IntModeration change (0x10000) never gains the Apply bit.
            if ((_diff & ~(AlteredFeatures.Apply | AlteredFeatures.IntModeration)) != 0)
            {
                _diff |= AlteredFeatures.Apply;
            }
        }

        /// <summary>
        /// Used by the apply chain after a set succeeds. It clears only the feature's own bit and
        /// keeps Apply, so the final Apply step still runs.
        /// </summary>
        private void TwiddleDiffFeatureBit(AlteredFeatures bit, bool set)
        {
            // Example: FrameLength 0x40000001 becomes 0x1, so _diff 0x40000003 becomes 0x40000002
            // with Apply still set.
            bit &= ~AlteredFeatures.Apply;
            _diff = (_diff & ~bit) | (set ? bit : 0);
        }
        #endregion

        #region Utility functions - yoke GUI to values
        /// <summary>
        /// Returns 0 for empty or non-numeric text, which every range check then treats as below
        /// the minimum.
        /// </summary>
        private uint GetFrameLengthValue()
        {
            uint len;
            bool parsed = uint.TryParse(bytesPerFrame.Text, out len);
            if (!parsed)
            {
                len = 0; // Invalid
            }
            return len;
        }
        #endregion

        #region Event handling - setting changes

        /// <summary>
        /// Update dialog after possible configuration changes.
        /// </summary>
        private void HandleButtons()
        {
            // Disable Undo and Apply when offloadGroup is disabled (ie when an apply is in progress)
            apply.Enabled = undo.Enabled = ((_diff != 0) && offloadGroup.Enabled);
        }

        /// <summary>
        /// A preset writes its length into the text box and marks the frame length altered if it
        /// differs from the baseline. Custom only unlocks the text box and leaves the value for the
        /// user to type.
        /// </summary>
        private void jumbo_SelectedIndexChanged(object sender, EventArgs e)
        {
            JumboInfo info = (JumboInfo)jumbo.SelectedItem;
            bytesPerFrame.Enabled = (info.FrameLength == JumboInfo.InvalidLength);
            if (info.FrameLength != JumboInfo.InvalidLength)
            {
                // Setting Text also raises bytesPerFrame_TextChanged, which repeats the comparison
                // with a range check.
                bytesPerFrame.Text = info.FrameLength.ToString();
                TwiddleDiffAlteredFeatures(AlteredFeatures.FrameLength, (GetFrameLengthValue() != _frameLength));
                HandleButtons();
            }
        }

        private void flowControl_CheckedChanged(object sender, EventArgs e)
        {
            if (flowControl.SelectedIndex >= 0)
            {
                TxRxInfo info = (TxRxInfo)flowControl.SelectedItem;
                TwiddleDiffAlteredFeatures(AlteredFeatures.FlowControl, (info.FlowValue != _fctrl));
                HandleButtons();
            }
        }

        /// <summary>
        /// rssMode follows the tick directly; the check box can only be ticked while RSS is
        /// supported.
        /// </summary>
        private void rss_CheckedChanged(object sender, EventArgs e)
        {
            TwiddleDiffAlteredFeatures(AlteredFeatures.RSS, (rss.Checked != _rss));
            rssMode.Enabled = rss.Checked;
            HandleButtons();
        }

        /// <summary>
        /// Restores every control from the baselines and clears all pending changes.
        /// </summary>
        private void undo_Click(object sender, EventArgs e)
        {
            SetControls();
            HandleButtons();
        }

        private void lso_CheckedChanged(object sender, EventArgs e)
        {
            // Uses the LSO generation chosen in UpdateDisplay, so the mark matches the set call
            // the apply chain will make.
            TwiddleDiffAlteredFeatures(_lsoType, (lso.Checked != _lso));
            HandleButtons();
        }

        /// <summary>
        /// Locks the groups with a wait cursor, opens the progress dialog sized from the current
        /// _diff, then starts the chain. Each step's completion calls ApplyCompletionHandler again
        /// until no bit is left.
        /// </summary>
        private void apply_Click(object sender, EventArgs e)
        {
            // Disable all but Help
            QuiesceDisplay(true);
            StartProgress();
            // None makes the switch record nothing before the handler issues the first pending
            // setting.
            ApplyCompletionHandler(0, AlteredFeatures.None);
        }

        #endregion

        #region Property change handling

        /// <summary>
        /// Reacts to the adapter's state. Deleting or Restarting quiesces the display and waits,
        /// and Running wakes a waiting display and hides any message pane; other states change
        /// nothing.
        /// </summary>
        void vl_BackingStateChanged(Vlan sender, EFX_NetworkAdapter.StateEnum oldState)
        {
            if (InvokeRequired)
            {
                // Re-enters this method on the UI thread, because the controls below may only be
                // touched there.
                BackingStateChangedHandler handler = new BackingStateChangedHandler(vl_BackingStateChanged);
                Invoke(handler, new object[] { sender, oldState } );
            }
            else {

                // If the backing store is busy show progress
                if ((sender.BackingState == EFX_NetworkAdapter.StateEnum._Deleting)
                            || (sender.BackingState == EFX_NetworkAdapter.StateEnum._Restarting))
                {
                    // Quiesces without the wait cursor; the next running state wakes the display.
                    QuiesceDisplay(false);
                    _waitingForRunning = true;
                }
                else if (sender.BackingState == EFX_NetworkAdapter.StateEnum._Running)
                {
                    // Only the first Running after a wait wakes the display; later Running
                    // notifications just hide the message pane.
                    if (_waitingForRunning)
                    {
                        _waitingForRunning = false;
                        AwakenDisplay();
                    }

                    if ((_message != null) && _message.Visible)
                    {
                        _message.Visible = false;
                    }
                } // else if ((sender.BackingState == EFX_NetworkAdapter.StateEnum._Running)
            } // else !InvokeRequired
        }

        #endregion

        #region Quiescence

        private bool IsDisplayQuiesced
        {
            get
            {
                return _isDisplayQuiesced;
            }
        }

        /// <summary>
        /// Acts only if the offload group is still enabled, so repeated calls are harmless.
        /// HandleButtons runs after the groups are disabled, which turns Apply and Undo off.
        /// </summary>
        private void QuiesceDisplay(bool doCursor)
        {
            if (offloadGroup.Enabled)
            {
                offloadGroup.Enabled = false;
                otherGroup.Enabled = offloadGroup.Enabled = false;
                if (doCursor)
                {
                    this.UseWaitCursor = true;
                }
                HandleButtons();
                _isDisplayQuiesced = true;
            }
        }

        /// <summary>
        /// Re-enables both groups, closes the progress dialog, clears the wait cursor and
        /// re-evaluates the buttons, so any bits still in _diff make Apply and Undo available
        /// again.
        /// </summary>
        private void AwakenDisplay()
        {
            try
            {
                if (!offloadGroup.Enabled)
                {
                    offloadGroup.Enabled = otherGroup.Enabled = offloadGroup.Enabled = true;
                    EndProgress();
                    this.UseWaitCursor = false;
                    HandleButtons();
                    _isDisplayQuiesced = false;
                }
            }
            catch (InvalidOperationException)
            {
                // Thrown if we are already invalidated
            }
        }

        #endregion

        #region Progress stuff

        /// <summary>
        /// Start the progress bar.
        /// </summary>
        void StartProgress()
        {
            // The step count is 2 plus the number of set bits in _diff. Example:
            // FlowControl|FrameLength = 0x40000003 has three bits, giving 5.
            progressDlg = new ProgressDlg();
            int i = 2;
            // Walks all 32 bits from bit 31 down to bit 0.
            for (uint j = 1u << 31; j != 0; j >>= 1)
            {
                if ((((uint)_diff) & j) != 0)
                {
                    i++;
                }
            }
            progressDlg.SetProgress(i);
            progressDlg.AppendLine("Setting features");
            progressDlg.AppendLine(string.Format("Configuring {0}", _vl.Name));
            progressDlg.Show(this);
        }

        /// <summary>
        /// Close down the progress bar.
        /// </summary>
        void EndProgress()
        {
            // Safe to call repeatedly; AwakenDisplay and shortDelay_Tick may both reach it.
            if (progressDlg == null)
            {
                return;
            }
            progressDlg.Close();
            progressDlg.Dispose();
            progressDlg = null;
        }



        /// <summary>
        /// Take a step - show the user something is (or is not) happening
        /// </summary>
        /// <param name="msg">The message to write to the progress bar</param>
        void ProgressStep(string msg)
        {
            // Called only from the apply chain, after StartProgress has created the dialog.
            progressDlg.Step();
            progressDlg.AppendLine(msg);
        }

        #endregion

        #region Message pane

        /// <summary>
        /// Picks a caption and text from the code: uint.MaxValue means WMI could not be reached,
        /// uint.MaxValue - 2 means the VLAN could not be reached, InitialMessageCode is the waiting
        /// message shown at construction, and any other code is an unexpected device state.
        /// </summary>
        private void ShowMessagePane(uint cc)
        {
            StringBuilder m = new StringBuilder();

            string title;
            if (cc == uint.MaxValue)
            {
                title = "Unable to access WMI";
                m.AppendLine("This problem may be caused by the Adapter Manager or host being shutdown. If you believe that the host and this program were not being shutdown and the problem persists, please advise your System Administrator or supplier.");
                SystemIcons.Exclamation.ToBitmap();
            }
            else if (cc == uint.MaxValue - 2)
            {
                title = "Unable to access the VLAN";
                m.AppendLine("This problem may be caused by devices being disabled or uninstalled in Device Manager. If this is the case then please shutdown Adapter Manager now and, if appropriate, re-enable or install the network adapter then re-start Adapter Manager. If you believe that the system should be operating normally and the problem persists, please advise your System Administrator or supplier.");
                SystemIcons.Exclamation.ToBitmap();
            }
            else if (cc == InitialMessageCode)
            {
                title = "Waiting for data";
                m.AppendLine("Waiting for configuration data and confirmation that the device is running.\r\n\r\nIf this message does not clear then please check in Device Manager whether the device is disabled or has been uninstalled.");
                SystemIcons.Information.ToBitmap();
            }
            else
            {
                title = "Unexpected device state";
                m.AppendLine("This problem may be caused by devices being disabled or uninstalled in Device Manager. If this is the case then please shutdown and restart Adapter Manager now. If you believe that the system should be operating normally and the problem persists after restarting Adapter Manager, then please advise your System Administrator or supplier.");
                SystemIcons.Exclamation.ToBitmap();
            }

            // Created once and kept; later calls reuse the same pane.
            if (_message == null)
            {
                _message = new MessagePane();
                _message.Location = new System.Drawing.Point(0, 0);
                this.Controls.Add(_message);
                _message.Dock = DockStyle.Fill;
            }

            _message.Visible = false;

            _message.Caption = title;
            _message.Text = m.ToString();

            _message.StateImage = SystemIcons.Exclamation.ToBitmap();

            _message.Width = DisplayRectangle.Width;
            _message.Height = DisplayRectangle.Height;
            // Index 0 brings the pane to the front so it covers the feature groups.
            Controls.SetChildIndex(_message, 0);
            _message.Visible = true;

            if (progressDlg != null)
            {
                // Hides the progress dialog so it does not sit over the message.
                progressDlg.Visible = false;
            }
        }

        /// <summary>
        /// Requires the pane created in Init; it only hides it and keeps it for reuse.
        /// </summary>
        private void HideMessagePane()
        {
            _message.Visible = false;
        }

        #endregion

        #region Completion handling

        /// <summary>
        /// Handle completion from apply action
        /// </summary>
        /// <param name="cc">Exit code</param>
        /// <param name="userData">Identifier of action related to completion</param>
        private void ApplyCompletionHandler(uint cc, object userData)
        {
            // Completions can arrive off the UI thread; the call is replayed there through Invoke
            // and this invocation returns.
            if (InvokeRequired)
            {
                ObjectBase.DataAction.MethodCompleteNotification handler =
                    new ObjectBase.DataAction.MethodCompleteNotification(ApplyCompletionHandler);
                Invoke(handler, new object[] { cc, userData });
                return;
            }

            // The user data is always the AlteredFeatures value passed with the set call, or None
            // from apply_Click.
            AlteredFeatures action = (AlteredFeatures)userData;

            // On failure the chain stops with the failed bit and all later bits still in _diff. If
            // the adapter is Running, the display wakes at once; otherwise the control waits for
            // Running, refreshes the VLAN and drops the wait cursor.
            if (EFX.IsError(cc))
            {
                ShowMessagePane(cc);
                if (_vl.BackingState == EFX_NetworkAdapter.StateEnum._Running)
                {
                    AwakenDisplay();
                }
                else  {
                    _waitingForRunning = true;
                    _vl.ForceRefresh();
                    this.UseWaitCursor = false;
                }
                return;
            }

            // Records the value just confirmed as the new baseline and clears that feature's bit,
            // then falls through to None. The Apply case clears the Apply bit itself, so an empty
            // _diff ends the chain below.
            switch (action)
            {
                case AlteredFeatures.FlowControl:
                    _fctrl = ((TxRxInfo)flowControl.SelectedItem).FlowValue;
                    TwiddleDiffFeatureBit(AlteredFeatures.FlowControl, false);
                    goto case AlteredFeatures.None;
                case AlteredFeatures.FrameLength:
                    _frameLength = GetFrameLengthValue();
                    TwiddleDiffFeatureBit(AlteredFeatures.FrameLength, false);
                    goto case AlteredFeatures.None;
                case AlteredFeatures.IntModeration:
                    _intMod = (uint)interruptModeration.Value;
                    TwiddleDiffFeatureBit(AlteredFeatures.IntModeration, false);
                    goto case AlteredFeatures.None;
                case AlteredFeatures.IPOffload:
                    _ipOff = ((TxRxInfo)ipSum.SelectedItem).IPValue;
                    TwiddleDiffFeatureBit(AlteredFeatures.IPOffload, false);
                    goto case AlteredFeatures.None;
                case AlteredFeatures.LRO:
                    _lro = lro.Checked;
                    TwiddleDiffFeatureBit(AlteredFeatures.LRO, false);
                    goto case AlteredFeatures.None;
                case AlteredFeatures.LSOv1:
                    _lso = lso.Checked;
                    TwiddleDiffFeatureBit(AlteredFeatures.LSOv1, false);
                    goto case AlteredFeatures.None;
                case AlteredFeatures.LSOv2:
                    _lso = lso.Checked;
                    TwiddleDiffFeatureBit(AlteredFeatures.LSOv2, false);
                    goto case AlteredFeatures.None;
                case AlteredFeatures.RSS:
                    _rss = rss.Checked;
                    TwiddleDiffFeatureBit(AlteredFeatures.RSS, false);
                    goto case AlteredFeatures.None;
                case AlteredFeatures.RssMode:
                    _rssMode = ((RssModeInfo)rssMode.SelectedItem).Mode;
                    TwiddleDiffFeatureBit(AlteredFeatures.RssMode, false);
                    goto case AlteredFeatures.None;
                case AlteredFeatures.TCPOffload:
                    _tcpOff = ((TxRxInfo)tcpSum.SelectedItem).TCPValue;
                    TwiddleDiffFeatureBit(AlteredFeatures.TCPOffload, false);
                    goto case AlteredFeatures.None;
                case AlteredFeatures.UDPOffload:
                    _udpOff = ((TxRxInfo)udpSum.SelectedItem).UDPValue;
                    TwiddleDiffFeatureBit(AlteredFeatures.UDPOffload, false);
                    goto case AlteredFeatures.None;
                case AlteredFeatures.Apply:
                    TwiddleDiffAlteredFeatures(AlteredFeatures.Apply, false);
                    goto case AlteredFeatures.None;
                // Any value without a case, including a combined mask, throws; case order does not
                // matter in C#.
                default:
                    throw new ArgumentOutOfRangeException(string.Format("Unhandled altered feature {0}", action));
                case AlteredFeatures.None:
                    break;
            }


            // Issues at most one set per call in a fixed order: flow control, frame length,
            // interrupt moderation, IP, LRO, LSOv1, LSOv2, RSS, RSS mode, TCP, UDP, then Apply.
            // Each passes this method as the callback and its own bit as the user data.
            if (IsSet(AlteredFeatures.FlowControl))
            {
                _vl.SetFlowControl(
                    ((TxRxInfo)flowControl.SelectedItem).FlowValue,
                                    new ObjectBase.DataAction.MethodCompleteNotification(ApplyCompletionHandler),
                    AlteredFeatures.FlowControl);
                ProgressStep("Flow control : " + ((TxRxInfo)flowControl.SelectedItem).ToString());
                // Refreshes the VLAN after each set call.
                _vl.ForceRefresh();
            }
            else if (IsSet(AlteredFeatures.FrameLength))
            {
                _vl.SetJumboPacket(
                                GetFrameLengthValue(),
                                new ObjectBase.DataAction.MethodCompleteNotification(ApplyCompletionHandler),
                    AlteredFeatures.FrameLength, false);
                ProgressStep("Frame length : " + GetFrameLengthValue().ToString() + " bytes");
                _vl.ForceRefresh();
            }
            else if (IsSet(AlteredFeatures.IntModeration))
            {
                // Interrupt moderation goes to the port, not the VLAN, and carries no Apply bit.
                // Example: with only it changed, _diff is 0x10000, and after it completes _diff is
                // 0, so the chain skips Apply and goes straight to waiting.
                _pp.SetInterruptModeration(
                                (uint)interruptModeration.Value,
                                 new ObjectBase.DataAction.MethodCompleteNotification(ApplyCompletionHandler),
                    AlteredFeatures.IntModeration);
                ProgressStep(
                    "Interrupt moderation : "
                                    + interruptModeration.Value.ToString() + " microseconds");
                _pp.ForceRefresh();
            }
            else if (IsSet(AlteredFeatures.IPOffload))
            {
                _vl.SetIpChecksumOffloadv4(
                    ((TxRxInfo)ipSum.SelectedItem).IPValue,
                                    new ObjectBase.DataAction.MethodCompleteNotification(ApplyCompletionHandler),
                    AlteredFeatures.IPOffload);
                ProgressStep("IP offload : " + ((TxRxInfo)ipSum.SelectedItem).ToString());
                _vl.ForceRefresh();
            }
            else if (IsSet(AlteredFeatures.LRO))
            {
                _vl.SetLROIPv4(
                    lro.Checked,
                                 new ObjectBase.DataAction.MethodCompleteNotification(ApplyCompletionHandler),
                    AlteredFeatures.LRO);
                ProgressStep("LRO : " + (lro.Checked ? "enabled" : "disabled"));
                _vl.ForceRefresh();
            }
            else if (IsSet(AlteredFeatures.LSOv1))
            {
                _vl.SetLSOv1IPv4(
                    lso.Checked,
                                 new ObjectBase.DataAction.MethodCompleteNotification(ApplyCompletionHandler),
                    AlteredFeatures.LSOv1);
                ProgressStep("LSO v1 : " + (lso.Checked ? "enabled" : "disabled"));
                _vl.ForceRefresh();
            }
            else if (IsSet(AlteredFeatures.LSOv2))
            {
                _vl.SetLSOv2IPv4(
                    lso.Checked,
                                 new ObjectBase.DataAction.MethodCompleteNotification(ApplyCompletionHandler),
                    AlteredFeatures.LSOv2);
                ProgressStep("LSO v2 : " + (lso.Checked ? "enabled" : "disabled"));
                _vl.ForceRefresh();
            }
            else if (IsSet(AlteredFeatures.RSS))
            {
                _vl.SetRSS(
                    rss.Checked,
                                 new ObjectBase.DataAction.MethodCompleteNotification(ApplyCompletionHandler),
                    AlteredFeatures.RSS);
                ProgressStep("RSS : " + (rss.Checked ? "enabled" : "disabled"));
                _vl.ForceRefresh();
            }
            else if (IsSet(AlteredFeatures.RssMode))
            {
                _vl.SetIRQBalance(
                    ((RssModeInfo)rssMode.SelectedItem).Mode,
                                 new ObjectBase.DataAction.MethodCompleteNotification(ApplyCompletionHandler),
                    AlteredFeatures.RssMode);
                ProgressStep(
                                "RSS mode : " + ((RssModeInfo)rssMode.SelectedItem).ToString());
                _vl.ForceRefresh();
            }
            else if (IsSet(AlteredFeatures.TCPOffload))
            {
                _vl.SetTCPChksumOffv4(
                    ((TxRxInfo)tcpSum.SelectedItem).TCPValue,
                                 new ObjectBase.DataAction.MethodCompleteNotification(ApplyCompletionHandler),
                    AlteredFeatures.TCPOffload);
                ProgressStep("TCP offload : " + ((TxRxInfo)tcpSum.SelectedItem).ToString());
                _vl.ForceRefresh();
            }
            else if (IsSet(AlteredFeatures.UDPOffload))
            {
                _vl.SetUDPChksumOffv4(
                    ((TxRxInfo)udpSum.SelectedItem).UDPValue,
                                 new ObjectBase.DataAction.MethodCompleteNotification(ApplyCompletionHandler),
                    AlteredFeatures.UDPOffload);
                ProgressStep("UDP offload : " + ((TxRxInfo)udpSum.SelectedItem).ToString());
                _vl.ForceRefresh();
            }
            else if (IsSet(AlteredFeatures.Apply))
            {
                _vl.Apply(new ObjectBase.DataAction.MethodCompleteNotification(ApplyCompletionHandler),
                    AlteredFeatures.Apply);
                ProgressStep("Apply changes to running configuration");
                _vl.ForceRefresh();
            }
            else {
                ProgressStep("Waiting for confirmation ...");
                if (_vl.BackingState == EFX_NetworkAdapter.StateEnum._Running)
                {
                    AwakenDisplay();
                }
                else   {
                    _waitingForRunning = true;
                    _vl.ForceRefresh();
                }
            }
        }
        #endregion

        #region Handle timeouts

        /// <summary>
        /// Handles a one-shot timer: stops and disposes it, clears _haveInitialised so the next
        /// visible UpdateDisplay reloads the adapter values, and closes any progress dialog.
        /// </summary>
        private void shortDelay_Tick(object sender, EventArgs e)
        {
            Timer timer = (Timer)sender;
            timer.Enabled = false;
            timer.Dispose();

            _haveInitialised = false;   // Go round again
            EndProgress();
        }
        #endregion

        #region Event handling

        /// <summary>
        /// Ignores index -1, which has no item; otherwise marks flow control altered only when the
        /// choice differs from the baseline.
        /// </summary>
        private void flowControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (flowControl.SelectedIndex >= 0)
            {
                TxRxInfo info = (TxRxInfo)flowControl.SelectedItem;
                TwiddleDiffAlteredFeatures(AlteredFeatures.FlowControl, (info.FlowValue != _fctrl));
                HandleButtons();
            }
        }

        /// <summary>
        /// Marks IP checksum offload altered only when the selected value differs from the
        /// baseline.
        /// </summary>
        private void ipSum_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (ipSum.SelectedIndex >= 0)
            {
                TxRxInfo info = (TxRxInfo)ipSum.SelectedItem;
                TwiddleDiffAlteredFeatures(AlteredFeatures.IPOffload, (info.IPValue != _ipOff));
                HandleButtons();
            }
        }

        private void tcpSum_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (tcpSum.SelectedIndex >= 0)
            {
                TxRxInfo info = (TxRxInfo)tcpSum.SelectedItem;
                TwiddleDiffAlteredFeatures(AlteredFeatures.TCPOffload, (info.TCPValue != _tcpOff));
                HandleButtons();
            }
        }

        private void udpSum_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (udpSum.SelectedIndex >= 0)
            {
                TxRxInfo info = (TxRxInfo)udpSum.SelectedItem;
                TwiddleDiffAlteredFeatures(AlteredFeatures.UDPOffload, (info.UDPValue != _udpOff));
                HandleButtons();
            }
        }

        /// <summary>
        /// Compares the spinner value, truncated to uint, with the port's baseline.
        /// </summary>
        private void interruptModeration_ValueChanged(object sender, EventArgs e)
        {
            TwiddleDiffAlteredFeatures(AlteredFeatures.IntModeration, ((uint)interruptModeration.Value != _intMod));
            HandleButtons();
        }

        private void lro_CheckedChanged(object sender, EventArgs e)
        {
            TwiddleDiffAlteredFeatures(AlteredFeatures.LRO, (lro.Checked != _lro));
            HandleButtons();
        }

        /// <summary>
        /// Escape restores the baseline text and clears the frame-length mark. Any other key is
        /// dropped unless it is a digit, backspace or delete.
        /// </summary>
        private void bytesPerFrame_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Escape)
            {
                e.Handled = true;
                bytesPerFrame.Text = _frameLength.ToString();
                TwiddleDiffAlteredFeatures(AlteredFeatures.FrameLength, false);
                HandleButtons();
            }
            else {

                // Handled = true suppresses the character; allowedChars holds only the digits,
                // backspace and DEL.
                e.Handled = !allowedChars.Contains(e.KeyChar.ToString());
            }
        }

        /// <summary>
        /// Keeps focus in the text box while the value is out of range and shows an error balloon
        /// for 5 seconds. Example: with a minimum of 1518, "1200" or an empty box (read as 0) is
        /// refused.
        /// </summary>
        private void bytesPerFrame_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if ((GetFrameLengthValue() < _minFrameLen) || (GetFrameLengthValue() > _maxFrameLen))
            {
                e.Cancel = true;
            }
            if (e.Cancel)
            {
                string msg = string.Format(
                    "The frame length must be in the range {0} to {1} inclusive.  To continue either press escape or alter the value.",
                    _minFrameLen, _maxFrameLen);
                toolTip.Show(
                                msg, bytesPerFrame, 5000);
            }
        }

        private void bytesPerFrame_TextChanged(object sender, EventArgs e)
        {
            uint val = GetFrameLengthValue();
            // Only an in-range value different from the baseline is marked. Example: with a 1518
            // minimum, typing "9" then "90" leaves no mark while the value is still below the
            // minimum.
            bool change = ((val >= _minFrameLen) && (val <= _maxFrameLen) && (val != _frameLength));
            TwiddleDiffAlteredFeatures(AlteredFeatures.FrameLength, change);
            HandleButtons();
        }

        private void rssMode_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (rssMode.SelectedIndex >= 0)
            {
                RssModeInfo info = (RssModeInfo)rssMode.SelectedItem;
                TwiddleDiffAlteredFeatures(AlteredFeatures.RssMode, (info.Mode != _rssMode));
                HandleButtons();
            }
        }

        #endregion

        #region IHelpTopic Members
        /// <summary>
        /// Topic name the hosting UI reads through IHelpTopic to open help for this page.
        /// </summary>
        public string HelpTopic
        {
            get
            {
                return "Features";
            }
        }

        #endregion

        private void factoryDefault_Click(object sender, EventArgs e)
        {

        }
    }
}
