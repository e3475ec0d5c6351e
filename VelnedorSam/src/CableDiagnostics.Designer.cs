using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Velnedor.Controls;
namespace Velnedor.Sam
{
	public partial class CableDiagnostics
	{
		private System.Windows.Forms.Label portName;
		private System.Windows.Forms.Label macAddress;
		private Velnedor.Controls.Led linkState;
		private System.Windows.Forms.Label linkSpeed;

                private System.Windows.Forms.Label label12;
                private System.Windows.Forms.Label label10;
                private System.Windows.Forms.Label pair1Condition;
		private System.Windows.Forms.Label pair4Description;
		private System.Windows.Forms.Label pair4Condition;
		private System.Windows.Forms.Label pair3Description;
		private System.Windows.Forms.Label pair3Condition;
		private System.Windows.Forms.Label pair2Description;
		private System.Windows.Forms.Label pair2Condition;
		private System.Windows.Forms.Label pair1Description;

                private Button close;
                private Button onlineTest;
                private Button offlineTest;

		private System.Windows.Forms.Button helpButton;
		private System.Windows.Forms.ImageList imageList;
		private System.Windows.Forms.PictureBox p4Img;
		private System.Windows.Forms.PictureBox p3Img;
		private System.Windows.Forms.PictureBox p2Img;
		private System.Windows.Forms.PictureBox p1Img;
		private Label pressAButton;
		private Label noOffline;
		private GroupBox groupBox4;
		private PictureBox pictureBox1;
		private ToolTip toolTip1;

		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.GroupBox groupBox3;
		private System.Windows.Forms.Label label14;
		private System.Windows.Forms.Label label13;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label11;
		private System.Windows.Forms.Label label7;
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

                #region Windows Form Designer generated code

                /// <summary>
                /// Required method for Designer support - do not modify
                /// the contents of this method with the code editor.
                /// </summary>
                private void InitializeComponent()
                {
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CableDiagnostics));
			this.portName = new System.Windows.Forms.Label();
			this.macAddress = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.linkState = new Velnedor.Controls.Led();
			this.label4 = new System.Windows.Forms.Label();
			this.label2 = new System.Windows.Forms.Label();
			this.linkSpeed = new System.Windows.Forms.Label();
                        this.groupBox3 = new System.Windows.Forms.GroupBox();
			this.pressAButton = new System.Windows.Forms.Label();
			this.p4Img = new System.Windows.Forms.PictureBox();
			this.p3Img = new System.Windows.Forms.PictureBox();
			this.p2Img = new System.Windows.Forms.PictureBox();
			this.p1Img = new System.Windows.Forms.PictureBox();
			this.label14 = new System.Windows.Forms.Label();
			this.label13 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label11 = new System.Windows.Forms.Label();
			this.label12 = new System.Windows.Forms.Label();
			this.label10 = new System.Windows.Forms.Label();
			this.label7 = new System.Windows.Forms.Label();
			this.pair4Description = new System.Windows.Forms.Label();
			this.pair4Condition = new System.Windows.Forms.Label();
                        this.pair3Description = new System.Windows.Forms.Label();
			this.pair3Condition = new System.Windows.Forms.Label();
                        this.pair2Description = new System.Windows.Forms.Label();
			this.pair2Condition = new System.Windows.Forms.Label();
                        this.pair1Description = new System.Windows.Forms.Label();
                        this.pair1Condition = new System.Windows.Forms.Label();
                        this.close = new System.Windows.Forms.Button();
                        this.onlineTest = new System.Windows.Forms.Button();
                        this.offlineTest = new System.Windows.Forms.Button();
			this.helpButton = new System.Windows.Forms.Button();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.noOffline = new System.Windows.Forms.Label();
			this.groupBox4 = new System.Windows.Forms.GroupBox();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.groupBox1.SuspendLayout();
			this.groupBox2.SuspendLayout();
			this.groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.p4Img)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.p3Img)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.p2Img)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.p1Img)).BeginInit();
			this.groupBox4.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			// 
			// portName
			// 
			this.portName.Location = new System.Drawing.Point(92, 20);
			this.portName.Name = "portName";
			this.portName.Size = new System.Drawing.Size(454, 20);
			this.portName.TabIndex = 4;
			// 
			// macAddress
			// 
			this.macAddress.Location = new System.Drawing.Point(92, 39);
			this.macAddress.Name = "macAddress";
			this.macAddress.Size = new System.Drawing.Size(454, 20);
			this.macAddress.TabIndex = 4;
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(12, 20);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(74, 20);
			this.label1.TabIndex = 4;
			this.label1.Text = "Name:";
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(12, 39);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(74, 20);
			this.label3.TabIndex = 4;
			this.label3.Text = "MAC Address:";
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.portName);
			this.groupBox1.Controls.Add(this.macAddress);
			this.groupBox1.Location = new System.Drawing.Point(12, 12);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(554, 64);
			this.groupBox1.TabIndex = 5;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Adapter details";
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.linkState);
			this.groupBox2.Controls.Add(this.label4);
			this.groupBox2.Controls.Add(this.label2);
			this.groupBox2.Controls.Add(this.linkSpeed);
			this.groupBox2.Location = new System.Drawing.Point(12, 82);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(554, 64);
			this.groupBox2.TabIndex = 6;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Physical link";
			// 
			// linkState
			// 
			this.linkState.Location = new System.Drawing.Point(95, 21);
			this.linkState.Name = "linkState";
			this.linkState.OffImage = Velnedor.Controls.LedRenderer.StateImage.Off;
			this.linkState.On = false;
			this.linkState.OnImage = Velnedor.Controls.LedRenderer.StateImage.Yellow;
			this.linkState.PeriodMS = 100;
			this.linkState.Size = new System.Drawing.Size(12, 12);
			this.linkState.TabIndex = 5;
			this.linkState.Type = Velnedor.Controls.LedRenderer.LedType.OnOff;
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point(12, 39);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(74, 20);
			this.label4.TabIndex = 4;
			this.label4.Text = "Link speed:";
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(12, 20);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(74, 20);
			this.label2.TabIndex = 4;
			this.label2.Text = "Link state:";
			// 
			// linkSpeed
			// 
			this.linkSpeed.Location = new System.Drawing.Point(92, 39);
			this.linkSpeed.Name = "linkSpeed";
			this.linkSpeed.Size = new System.Drawing.Size(454, 20);
			this.linkSpeed.TabIndex = 4;
			// 
			// groupBox3
			// 
			this.groupBox3.Controls.Add(this.pressAButton);
			this.groupBox3.Controls.Add(this.noOffline);
			this.groupBox3.Controls.Add(this.p4Img);
			this.groupBox3.Controls.Add(this.p3Img);
			this.groupBox3.Controls.Add(this.p2Img);
			this.groupBox3.Controls.Add(this.p1Img);
			this.groupBox3.Controls.Add(this.label14);
			this.groupBox3.Controls.Add(this.label13);
			this.groupBox3.Controls.Add(this.label6);
			this.groupBox3.Controls.Add(this.label11);
			this.groupBox3.Controls.Add(this.label12);
			this.groupBox3.Controls.Add(this.label10);
			this.groupBox3.Controls.Add(this.label7);
                        this.groupBox3.Controls.Add(this.pair4Description);
			this.groupBox3.Controls.Add(this.pair4Condition);
                        this.groupBox3.Controls.Add(this.pair3Description);
			this.groupBox3.Controls.Add(this.pair3Condition);
                        this.groupBox3.Controls.Add(this.pair2Description);
			this.groupBox3.Controls.Add(this.pair2Condition);
                        this.groupBox3.Controls.Add(this.pair1Description);
                        this.groupBox3.Controls.Add(this.pair1Condition);
                        this.groupBox3.Location = new System.Drawing.Point(12, 152);
                        this.groupBox3.Name = "groupBox3";
                        this.groupBox3.Size = new System.Drawing.Size(554, 146);
                        this.groupBox3.TabIndex = 6;
                        this.groupBox3.TabStop = false;
                        this.groupBox3.Text = "Per-pair state";
			// 
			// pressAButton
			// 
			this.pressAButton.Location = new System.Drawing.Point(108, 36);
			this.pressAButton.Name = "pressAButton";
			this.pressAButton.Size = new System.Drawing.Size(438, 75);
			this.pressAButton.TabIndex = 0;
			this.pressAButton.Text = "To update these details please run either the offline or online tests.";
			this.pressAButton.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// p4Img
			// 
			this.p4Img.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.p4Img.Location = new System.Drawing.Point(11, 95);
			this.p4Img.Name = "p4Img";
			this.p4Img.Size = new System.Drawing.Size(32, 16);
                        this.p4Img.TabIndex = 7;
                        this.p4Img.TabStop = false;
			// 
			// p3Img
			// 
			this.p3Img.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.p3Img.Location = new System.Drawing.Point(11, 76);
			this.p3Img.Name = "p3Img";
			this.p3Img.Size = new System.Drawing.Size(32, 16);
                        this.p3Img.TabIndex = 7;
                        this.p3Img.TabStop = false;
			// 
			// p2Img
			// 
			this.p2Img.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.p2Img.Location = new System.Drawing.Point(11, 57);
			this.p2Img.Name = "p2Img";
			this.p2Img.Size = new System.Drawing.Size(32, 16);
                        this.p2Img.TabIndex = 7;
                        this.p2Img.TabStop = false;
			// 
			// p1Img
			// 
			this.p1Img.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.p1Img.Location = new System.Drawing.Point(11, 36);
			this.p1Img.Name = "p1Img";
			this.p1Img.Size = new System.Drawing.Size(32, 16);
                        this.p1Img.TabIndex = 6;
                        this.p1Img.TabStop = false;
			// 
			// label14
			// 
			this.label14.Location = new System.Drawing.Point(41, 95);
			this.label14.Name = "label14";
			this.label14.Size = new System.Drawing.Size(38, 20);
                        this.label14.TabIndex = 5;
                        this.label14.Text = "4";
                        this.label14.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label13
			// 
			this.label13.Location = new System.Drawing.Point(41, 76);
			this.label13.Name = "label13";
			this.label13.Size = new System.Drawing.Size(38, 20);
                        this.label13.TabIndex = 5;
                        this.label13.Text = "3";
                        this.label13.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label6
			// 
			this.label6.Location = new System.Drawing.Point(41, 57);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(38, 20);
                        this.label6.TabIndex = 5;
                        this.label6.Text = "2";
                        this.label6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label11
			// 
			this.label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label11.Location = new System.Drawing.Point(44, 20);
			this.label11.Name = "label11";
			this.label11.Size = new System.Drawing.Size(35, 20);
			this.label11.TabIndex = 4;
			this.label11.Text = "Pair";
			this.label11.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// label12
			// 
			this.label12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label12.Location = new System.Drawing.Point(184, 20);
			this.label12.Name = "label12";
			this.label12.Size = new System.Drawing.Size(80, 20);
			this.label12.TabIndex = 4;
			this.label12.Text = "Description";
			// 
			// label10
			// 
			this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label10.Location = new System.Drawing.Point(108, 20);
			this.label10.Name = "label10";
			this.label10.Size = new System.Drawing.Size(70, 20);
			this.label10.TabIndex = 4;
			this.label10.Text = "Condition";
			// 
			// label7
			// 
			this.label7.Location = new System.Drawing.Point(41, 37);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(38, 20);
			this.label7.TabIndex = 4;
			this.label7.Text = "1";
			this.label7.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			// 
			// pair4Description
			// 
			this.pair4Description.Location = new System.Drawing.Point(184, 95);
                        this.pair4Description.Name = "pair4Description";
			this.pair4Description.Size = new System.Drawing.Size(353, 20);
			this.pair4Description.TabIndex = 4;
			// 
			// pair4Condition
			// 
			this.pair4Condition.Location = new System.Drawing.Point(108, 95);
                        this.pair4Condition.Name = "pair4Condition";
			this.pair4Condition.Size = new System.Drawing.Size(70, 20);
			this.pair4Condition.TabIndex = 4;
			// 
			// pair3Description
			// 
			this.pair3Description.Location = new System.Drawing.Point(184, 76);
                        this.pair3Description.Name = "pair3Description";
			this.pair3Description.Size = new System.Drawing.Size(353, 20);
			this.pair3Description.TabIndex = 4;
			// 
			// pair3Condition
			// 
			this.pair3Condition.Location = new System.Drawing.Point(108, 76);
                        this.pair3Condition.Name = "pair3Condition";
			this.pair3Condition.Size = new System.Drawing.Size(70, 20);
			this.pair3Condition.TabIndex = 4;
			// 
			// pair2Description
			// 
			this.pair2Description.Location = new System.Drawing.Point(184, 57);
                        this.pair2Description.Name = "pair2Description";
			this.pair2Description.Size = new System.Drawing.Size(353, 20);
			this.pair2Description.TabIndex = 4;
			// 
			// pair2Condition
			// 
			this.pair2Condition.Location = new System.Drawing.Point(108, 57);
                        this.pair2Condition.Name = "pair2Condition";
			this.pair2Condition.Size = new System.Drawing.Size(70, 20);
			this.pair2Condition.TabIndex = 4;
			// 
			// pair1Description
			// 
			this.pair1Description.Location = new System.Drawing.Point(184, 38);
                        this.pair1Description.Name = "pair1Description";
			this.pair1Description.Size = new System.Drawing.Size(353, 20);
			this.pair1Description.TabIndex = 4;
			// 
			// pair1Condition
			// 
			this.pair1Condition.Location = new System.Drawing.Point(108, 38);
			this.pair1Condition.Name = "pair1Condition";
			this.pair1Condition.Size = new System.Drawing.Size(70, 20);
			this.pair1Condition.TabIndex = 4;
			// 
			// close
			// 
			this.close.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.close.Location = new System.Drawing.Point(390, 17);
                        this.close.Name = "close";
                        this.close.Size = new System.Drawing.Size(75, 23);
                        this.close.TabIndex = 3;
                        this.close.Text = "&Close";
                        this.close.UseVisualStyleBackColor = true;
			this.close.Click += new System.EventHandler(this.close_Click);
			// 
			// onlineTest
			// 
			this.onlineTest.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.onlineTest.Location = new System.Drawing.Point(280, 17);
			this.onlineTest.Name = "onlineTest";
			this.onlineTest.Size = new System.Drawing.Size(104, 23);
			this.onlineTest.TabIndex = 2;
                        this.onlineTest.Text = "Run o&nline test";
			this.onlineTest.UseVisualStyleBackColor = true;
			this.onlineTest.Click += new System.EventHandler(this.onlineTest_Click);
			// 
			// offlineTest
			// 
			this.offlineTest.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.offlineTest.Location = new System.Drawing.Point(170, 17);
			this.offlineTest.Name = "offlineTest";
			this.offlineTest.Size = new System.Drawing.Size(104, 23);
			this.offlineTest.TabIndex = 1;
                        this.offlineTest.Text = "Run o&ffline test";
			this.offlineTest.UseVisualStyleBackColor = true;
			this.offlineTest.Click += new System.EventHandler(this.offlineTest_Click);
			// 
			// helpButton
			// 
			this.helpButton.Location = new System.Drawing.Point(471, 17);
			this.helpButton.Name = "helpButton";
			this.helpButton.Size = new System.Drawing.Size(75, 23);
			this.helpButton.TabIndex = 4;
			this.helpButton.Text = "&Help";
			this.helpButton.UseVisualStyleBackColor = true;
			this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Magenta;
			this.imageList.Images.SetKeyName(0, "blue_pair.bmp");
			this.imageList.Images.SetKeyName(1, "orange_pair.bmp");
			this.imageList.Images.SetKeyName(2, "green_pair.bmp");
			this.imageList.Images.SetKeyName(3, "brown_pair.bmp");
			// 
			// noOffline
			// 
			this.noOffline.ForeColor = System.Drawing.Color.Brown;
			this.noOffline.Location = new System.Drawing.Point(167, 115);
			this.noOffline.Name = "noOffline";
			this.noOffline.Size = new System.Drawing.Size(223, 23);
			this.noOffline.TabIndex = 7;
			this.noOffline.Text = "iSCSI boot device: off-line tests not available";
			this.noOffline.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.noOffline.Visible = false;
			// 
			// groupBox4
			// 
			this.groupBox4.Controls.Add(this.pictureBox1);
			this.groupBox4.Controls.Add(this.helpButton);
			this.groupBox4.Controls.Add(this.close);
			this.groupBox4.Controls.Add(this.onlineTest);
			this.groupBox4.Controls.Add(this.offlineTest);
			this.groupBox4.Location = new System.Drawing.Point(12, 304);
			this.groupBox4.Name = "groupBox4";
			this.groupBox4.Size = new System.Drawing.Size(554, 51);
			this.groupBox4.TabIndex = 109;
			this.groupBox4.TabStop = false;
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.White;
			this.pictureBox1.BackgroundImage = global::Velnedor.Sam.Properties.Resources.sflogob_80x34;
			this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
			this.pictureBox1.Location = new System.Drawing.Point(4, 9);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(84, 38);
			this.pictureBox1.TabIndex = 107;
			this.pictureBox1.TabStop = false;
			this.toolTip1.SetToolTip(this.pictureBox1, "Double-click to browse to the Velnedor support web-site.");
			this.pictureBox1.DoubleClick += new System.EventHandler(this.pictureBox1_DoubleClick);
			// 
			// CableDiagnostics
			// 
			this.AcceptButton = this.close;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                        this.CancelButton = this.close;
			this.ClientSize = new System.Drawing.Size(579, 367);
			this.ControlBox = false;
			this.Controls.Add(this.groupBox4);
			this.Controls.Add(this.groupBox3);
			this.Controls.Add(this.groupBox2);
			this.Controls.Add(this.groupBox1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "CableDiagnostics";
			this.Text = "Cable Diagnostics";
			this.Load += new System.EventHandler(this.CableDiagnostics_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.CableDiagnostics_FormClosing);
			this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.CableDiagnostics_HelpRequested);
			this.groupBox1.ResumeLayout(false);
			this.groupBox2.ResumeLayout(false);
			this.groupBox3.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.p4Img)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.p3Img)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.p2Img)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.p1Img)).EndInit();
			this.groupBox4.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);

                }

                #endregion
        }
}
