using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text;
using System.Management;
using System.Security;

using Velnedor.Sam.Properties;
using Microsoft.ManagementConsole;
using Velnedor.Controls;

namespace Velnedor.Sam
{
    // ------------------------------------------------------------
    //
    // CLASS Velnedor.Sam.BootRomOptions
    //
    // Options dialog for setting ROM based options for hosts using
    // PC-BIOS, EFI or no firmware extensions
    //
    // ------------------------------------------------------------
    public partial class BootRomOptions : Form
    {
        /// <summary>
        /// Builds every control, layout, default value, range and event hookup for the dialog; the
        /// buttons bypass validation so they work while a field is still invalid.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BootRomOptions));
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.Label initiator_label;
            System.Windows.Forms.Label subnet_label;
            System.Windows.Forms.Label gateway_label;
            System.Windows.Forms.Label dns_label;
            System.Windows.Forms.Label ipv4_label;
            System.Windows.Forms.Label server_label;
            System.Windows.Forms.Label port_label;
            System.Windows.Forms.Label target_label;
            System.Windows.Forms.Label boolun_label;
            System.Windows.Forms.Label lun_label;
            System.Windows.Forms.Label pass_label;
            System.Windows.Forms.Label user_label;
            System.Windows.Forms.Label mpass_label;
            System.Windows.Forms.Label muser_label;
            System.Windows.Forms.Label lud_label;
            System.Windows.Forms.Label vendor_label;
            this.label15 = new System.Windows.Forms.Label();
            this.closeButton = new System.Windows.Forms.Button();
            this.tab = new System.Windows.Forms.TabControl();
            this.BiosTab = new System.Windows.Forms.TabPage();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.firmwareVariant = new Velnedor.Controls.SfComboBox();
            this.portMode = new Velnedor.Controls.SfComboBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.bootGroup = new System.Windows.Forms.GroupBox();
            this.bootDisabled = new Velnedor.Controls.SfRadioButton();
            this.bootPxe = new Velnedor.Controls.SfRadioButton();
            this.bootIscsi = new Velnedor.Controls.SfRadioButton();
            this.bannerGroup = new System.Windows.Forms.GroupBox();
            this.bannerDelay = new Velnedor.Controls.SfNumericUpDown();
            this.bootSkipDelay = new Velnedor.Controls.SfNumericUpDown();
            this.bootImageGroup = new System.Windows.Forms.GroupBox();
            this.imageAll = new Velnedor.Controls.SfRadioButton();
            this.imageNone = new Velnedor.Controls.SfRadioButton();
            this.imagePxe = new Velnedor.Controls.SfRadioButton();
            this.imageEfi = new Velnedor.Controls.SfRadioButton();
            this.generalTab = new System.Windows.Forms.TabPage();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.linkSpeedGroup = new System.Windows.Forms.GroupBox();
            this.linkAuto = new Velnedor.Controls.SfRadioButton();
            this.link100m = new Velnedor.Controls.SfRadioButton();
            this.link1g = new Velnedor.Controls.SfRadioButton();
            this.link10g = new Velnedor.Controls.SfRadioButton();
            this.linkControlGroup = new System.Windows.Forms.GroupBox();
            this.linkUpDelay = new Velnedor.Controls.SfNumericUpDown();
            this.speedLabel = new System.Windows.Forms.Label();
            this.funcMsixTab = new System.Windows.Forms.TabPage();
            this.label9 = new System.Windows.Forms.Label();
            this.vfCountGroup = new System.Windows.Forms.GroupBox();
            this.vfCount = new Velnedor.Controls.SfNumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.pfCountGroup = new System.Windows.Forms.GroupBox();
            this.pfVlans = new Velnedor.Controls.SfTextBox();
            this.label11 = new System.Windows.Forms.Label();
            this.pfCount = new Velnedor.Controls.SfNumericUpDown();
            this.msixGroup = new System.Windows.Forms.GroupBox();
            this.vfMsixLimit = new Velnedor.Controls.SfComboBox();
            this.msixLimit = new Velnedor.Controls.SfComboBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.switchMode = new Velnedor.Controls.SfComboBox();
            this.SwitchGroup = new System.Windows.Forms.GroupBox();
            this.initiatorTab = new System.Windows.Forms.TabPage();
            this.initiatorGroup = new System.Windows.Forms.GroupBox();
            this.dhcpVendorId = new Velnedor.Controls.SfTextBox();
            this.initiatorNameDhcp = new Velnedor.Controls.SfCheckBox();
            this.initiatorName = new Velnedor.Controls.SfTextBox();
            this.initiatorPrimaryDns = new Velnedor.Controls.Ip4Address();
            this.initiatorDefaultGateway = new Velnedor.Controls.Ip4Address();
            this.initiatorSubnet = new Velnedor.Controls.Ip4Address();
            this.initiatorIpAddress = new Velnedor.Controls.Ip4Address();
            this.dhcpInitiator = new Velnedor.Controls.SfCheckBox();
            this.targetTab = new System.Windows.Forms.TabPage();
            this.targetGroup = new System.Windows.Forms.GroupBox();
            this.targetError = new System.Windows.Forms.Label();
            this.lunRetryCount = new Velnedor.Controls.SfNumericUpDown();
            this.targetLun = new Velnedor.Controls.SfNumericUpDown();
            this.targetPort = new Velnedor.Controls.SfNumericUpDown();
            this.targetDeviceName = new Velnedor.Controls.SfTextBox();
            this.targetServerName = new Velnedor.Controls.SfTextBox();
            this.dhcpTarget = new Velnedor.Controls.SfCheckBox();
            this.chapTab = new System.Windows.Forms.TabPage();
            this.chapGroup = new System.Windows.Forms.GroupBox();
            this.targetMutualSecret = new Velnedor.Controls.SfTextBox();
            this.chapDisabled = new Velnedor.Controls.SfRadioButton();
            this.targetMutualUser = new Velnedor.Controls.SfTextBox();
            this.mutualChap = new Velnedor.Controls.SfRadioButton();
            this.chapAuthentication = new Velnedor.Controls.SfRadioButton();
            this.initiatorChapSecret = new Velnedor.Controls.SfTextBox();
            this.initiatorChapUser = new Velnedor.Controls.SfTextBox();
            this.mpioTab = new System.Windows.Forms.TabPage();
            this.label1 = new System.Windows.Forms.Label();
            this.mpioList = new System.Windows.Forms.ListView();
            this.adapterColumn = new System.Windows.Forms.ColumnHeader();
            this.macColumn = new System.Windows.Forms.ColumnHeader();
            this.bootTypeColumn = new System.Windows.Forms.ColumnHeader();
            this.mpioButtons = new System.Windows.Forms.GroupBox();
            this.rankTop = new System.Windows.Forms.Button();
            this.stateImages = new System.Windows.Forms.ImageList(this.components);
            this.rankBottom = new System.Windows.Forms.Button();
            this.rankDown = new System.Windows.Forms.Button();
            this.rankUp = new System.Windows.Forms.Button();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.applyButton = new System.Windows.Forms.Button();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.helpButton = new System.Windows.Forms.Button();
            this.defaultButton = new System.Windows.Forms.Button();
            this.progressText = new System.Windows.Forms.Label();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.okButton = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            label2 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            initiator_label = new System.Windows.Forms.Label();
            subnet_label = new System.Windows.Forms.Label();
            gateway_label = new System.Windows.Forms.Label();
            dns_label = new System.Windows.Forms.Label();
            ipv4_label = new System.Windows.Forms.Label();
            server_label = new System.Windows.Forms.Label();
            port_label = new System.Windows.Forms.Label();
            target_label = new System.Windows.Forms.Label();
            boolun_label = new System.Windows.Forms.Label();
            lun_label = new System.Windows.Forms.Label();
            pass_label = new System.Windows.Forms.Label();
            user_label = new System.Windows.Forms.Label();
            mpass_label = new System.Windows.Forms.Label();
            muser_label = new System.Windows.Forms.Label();
            lud_label = new System.Windows.Forms.Label();
            vendor_label = new System.Windows.Forms.Label();
            this.tab.SuspendLayout();
            this.BiosTab.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.bootGroup.SuspendLayout();
            this.bannerGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bannerDelay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bootSkipDelay)).BeginInit();
            this.bootImageGroup.SuspendLayout();
            this.generalTab.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.linkSpeedGroup.SuspendLayout();
            this.linkControlGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linkUpDelay)).BeginInit();
            this.funcMsixTab.SuspendLayout();
            this.vfCountGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vfCount)).BeginInit();
            this.pfCountGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pfCount)).BeginInit();
            this.msixGroup.SuspendLayout();
            this.initiatorTab.SuspendLayout();
            this.initiatorGroup.SuspendLayout();
            this.targetTab.SuspendLayout();
            this.targetGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lunRetryCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.targetLun)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.targetPort)).BeginInit();
            this.chapTab.SuspendLayout();
            this.chapGroup.SuspendLayout();
            this.mpioTab.SuspendLayout();
            this.mpioButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(6, 21);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(113, 13);
            label2.TabIndex = 18;
            label2.Text = "Boot skip delay (secs):";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(6, 46);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(103, 13);
            label3.TabIndex = 20;
            label3.Text = "Banner delay (secs):";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(6, 27);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(71, 13);
            label9.TabIndex = 15;
            label9.Text = "Switch mode:";
            // 
            // initiator_label
            // 
            initiator_label.AutoSize = true;
            initiator_label.Location = new System.Drawing.Point(23, 173);
            initiator_label.Name = "initiator_label";
            initiator_label.Size = new System.Drawing.Size(73, 13);
            initiator_label.TabIndex = 3;
            initiator_label.Text = "Initiator name:";
            // 
            // subnet_label
            // 
            subnet_label.AutoSize = true;
            subnet_label.Location = new System.Drawing.Point(23, 70);
            subnet_label.Name = "subnet_label";
            subnet_label.Size = new System.Drawing.Size(72, 13);
            subnet_label.TabIndex = 3;
            subnet_label.Text = "Subnet mask:";
            // 
            // gateway_label
            // 
            gateway_label.AutoSize = true;
            gateway_label.Location = new System.Drawing.Point(23, 96);
            gateway_label.Name = "gateway_label";
            gateway_label.Size = new System.Drawing.Size(87, 13);
            gateway_label.TabIndex = 3;
            gateway_label.Text = "Default gateway:";
            // 
            // dns_label
            // 
            dns_label.AutoSize = true;
            dns_label.Location = new System.Drawing.Point(23, 122);
            dns_label.Name = "dns_label";
            dns_label.Size = new System.Drawing.Size(70, 13);
            dns_label.TabIndex = 3;
            dns_label.Text = "Primary DNS:";
            // 
            // ipv4_label
            // 
            ipv4_label.AutoSize = true;
            ipv4_label.Location = new System.Drawing.Point(23, 44);
            ipv4_label.Name = "ipv4_label";
            ipv4_label.Size = new System.Drawing.Size(72, 13);
            ipv4_label.TabIndex = 3;
            ipv4_label.Text = "IPv4 address:";
            // 
            // server_label
            // 
            server_label.AutoSize = true;
            server_label.Location = new System.Drawing.Point(22, 43);
            server_label.Name = "server_label";
            server_label.Size = new System.Drawing.Size(102, 13);
            server_label.TabIndex = 3;
            server_label.Text = "Target server name:";
            this.toolTip.SetToolTip(server_label, "The IP address or full-qualified domain name of the iSCSI target server.");
            // 
            // port_label
            // 
            port_label.AutoSize = true;
            port_label.Location = new System.Drawing.Point(22, 69);
            port_label.Name = "port_label";
            port_label.Size = new System.Drawing.Size(52, 13);
            port_label.TabIndex = 3;
            port_label.Text = "TCP port:";
            // 
            // target_label
            // 
            target_label.AutoSize = true;
            target_label.Location = new System.Drawing.Point(22, 95);
            target_label.Name = "target_label";
            target_label.Size = new System.Drawing.Size(105, 13);
            target_label.TabIndex = 3;
            target_label.Text = "Target device name:";
            this.toolTip.SetToolTip(target_label, "The target name is in either IQN or EUI format (see RFC 3720).");
            // 
            // boolun_label
            // 
            boolun_label.AutoSize = true;
            boolun_label.Location = new System.Drawing.Point(22, 122);
            boolun_label.Name = "boolun_label";
            boolun_label.Size = new System.Drawing.Size(57, 13);
            boolun_label.TabIndex = 3;
            boolun_label.Text = "Boot LUN:";
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(6, 163);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(497, 70);
            label1.TabIndex = 17;
            label1.Text = resources.GetString("label1.Text");
            // 
            // lun_label
            // 
            lun_label.AutoSize = true;
            lun_label.Location = new System.Drawing.Point(6, 146);
            lun_label.Name = "lun_label";
            lun_label.Size = new System.Drawing.Size(85, 13);
            lun_label.TabIndex = 18;
            lun_label.Text = "LUN retry count:";
            // 
            // pass_label
            // 
            pass_label.AutoSize = true;
            pass_label.Location = new System.Drawing.Point(21, 111);
            pass_label.Name = "pass_label";
            pass_label.Size = new System.Drawing.Size(73, 13);
            pass_label.TabIndex = 3;
            pass_label.Text = "Target secret:";
            // 
            // user_label
            // 
            user_label.AutoSize = true;
            user_label.Location = new System.Drawing.Point(21, 85);
            user_label.Name = "user_label";
            user_label.Size = new System.Drawing.Size(93, 13);
            user_label.TabIndex = 4;
            user_label.Text = "Target user name:";
            // 
            // mpass_label
            // 
            mpass_label.AutoSize = true;
            mpass_label.Location = new System.Drawing.Point(21, 162);
            mpass_label.Name = "mpass_label";
            mpass_label.Size = new System.Drawing.Size(76, 13);
            mpass_label.TabIndex = 3;
            mpass_label.Text = "Initiator secret:";
            // 
            // muser_label
            // 
            muser_label.AutoSize = true;
            muser_label.Location = new System.Drawing.Point(21, 137);
            muser_label.Name = "muser_label";
            muser_label.Size = new System.Drawing.Size(96, 13);
            muser_label.TabIndex = 3;
            muser_label.Text = "Initiator user name:";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(6, 23);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(53, 13);
            label12.TabIndex = 13;
            label12.Text = "VF count:";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(6, 43);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(116, 13);
            label10.TabIndex = 13;
            label10.Text = "VF MSI-X interrupt limit:";
            // 
            // label4
            // 
            label4.Location = new System.Drawing.Point(6, 68);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(281, 39);
            label4.TabIndex = 1;
            label4.Text = "This is the maximum that the adapter will support.  The final number will be determ" +
                "ined by the operating system.";
            label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(6, 19);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(100, 13);
            label7.TabIndex = 13;
            label7.Text = "MSI-X interrupt limit:";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(6, 24);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(53, 13);
            label11.TabIndex = 13;
            label11.Text = "PF count:";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Location = new System.Drawing.Point(15, 117);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(43, 13);
            label15.TabIndex = 21;
            label15.Text = "VLANs:";
            // 
            // lud_label
            // 
            lud_label.AutoSize = true;
            lud_label.Location = new System.Drawing.Point(6, 21);
            lud_label.Name = "lud_label";
            lud_label.Size = new System.Drawing.Size(104, 13);
            lud_label.TabIndex = 16;
            lud_label.Text = "Link up delay (secs):";
            // 
            // vendor_label
            // 
            vendor_label.AutoSize = true;
            vendor_label.Location = new System.Drawing.Point(3, 199);
            vendor_label.Name = "vendor_label";
            vendor_label.Size = new System.Drawing.Size(88, 13);
            vendor_label.TabIndex = 19;
            vendor_label.Text = "DHCP vendor Id:";
            // 
            // closeButton
            // 
            this.closeButton.CausesValidation = false;
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Location = new System.Drawing.Point(422, 17);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new System.Drawing.Size(68, 23);
            this.closeButton.TabIndex = 103;
            this.closeButton.Text = "&Cancel";
            this.closeButton.UseVisualStyleBackColor = true;
            this.closeButton.Click += new System.EventHandler(this.close_Click);
            // 
            // tab
            // 
            this.tab.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tab.Controls.Add(this.BiosTab);
            this.tab.Controls.Add(this.generalTab);
            this.tab.Controls.Add(this.funcMsixTab);
            this.tab.Controls.Add(this.initiatorTab);
            this.tab.Controls.Add(this.targetTab);
            this.tab.Controls.Add(this.chapTab);
            this.tab.Controls.Add(this.mpioTab);
            this.tab.ImageList = this.imageList;
            this.tab.Location = new System.Drawing.Point(6, 6);
            this.tab.Name = "tab";
            this.tab.SelectedIndex = 0;
            this.tab.Size = new System.Drawing.Size(570, 263);
            this.tab.TabIndex = 1;
            this.tab.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tab_Selecting);
            // 
            // BiosTab
            // 
            this.BiosTab.Controls.Add(this.groupBox2);
            this.BiosTab.Controls.Add(this.bootGroup);
            this.BiosTab.Controls.Add(this.bannerGroup);
            this.BiosTab.Controls.Add(this.bootImageGroup);
            this.BiosTab.Location = new System.Drawing.Point(4, 23);
            this.BiosTab.Name = "BiosTab";
            this.BiosTab.Padding = new System.Windows.Forms.Padding(3);
            this.BiosTab.Size = new System.Drawing.Size(562, 236);
            this.BiosTab.TabIndex = 5;
            this.BiosTab.Text = "General";
            this.BiosTab.UseVisualStyleBackColor = true;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.firmwareVariant);
            this.groupBox2.Controls.Add(this.portMode);
            this.groupBox2.Controls.Add(this.label6);
            this.groupBox2.Controls.Add(this.label5);
            this.groupBox2.Location = new System.Drawing.Point(145, 7);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(267, 120);
            this.groupBox2.TabIndex = 11;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Adapter";
            // 
            // firmwareVariant
            // 
            this.firmwareVariant.DefaultValue = "Auto";
            this.firmwareVariant.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.firmwareVariant.FormattingEnabled = true;
            this.firmwareVariant.InitialValue = "";
            this.firmwareVariant.Location = new System.Drawing.Point(100, 39);
            this.firmwareVariant.Name = "firmwareVariant";
            this.firmwareVariant.Size = new System.Drawing.Size(145, 21);
            this.firmwareVariant.TabIndex = 7;
            this.firmwareVariant.SelectedIndexChanged += new System.EventHandler(this.FirmwareVariantChanged);
            // 
            // portMode
            // 
            this.portMode.DefaultValue = "Default";
            this.portMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.portMode.FormattingEnabled = true;
            this.portMode.InitialValue = "";
            this.portMode.Location = new System.Drawing.Point(100, 14);
            this.portMode.Name = "portMode";
            this.portMode.Size = new System.Drawing.Size(145, 21);
            this.portMode.TabIndex = 6;
            this.portMode.SelectedIndexChanged += new System.EventHandler(this.PortModeChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 43);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(87, 13);
            this.label6.TabIndex = 3;
            this.label6.Text = "Firmware variant:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 18);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(58, 13);
            this.label5.TabIndex = 3;
            this.label5.Text = "Port mode:";
            // 
            // bootGroup
            // 
            this.bootGroup.Controls.Add(this.bootDisabled);
            this.bootGroup.Controls.Add(this.bootPxe);
            this.bootGroup.Controls.Add(this.bootIscsi);
            this.bootGroup.Location = new System.Drawing.Point(6, 133);
            this.bootGroup.Name = "bootGroup";
            this.bootGroup.Size = new System.Drawing.Size(133, 91);
            this.bootGroup.TabIndex = 6;
            this.bootGroup.TabStop = false;
            this.bootGroup.Text = "Boot Type";
            // 
            // bootDisabled
            // 
            this.bootDisabled.AutoSize = true;
            this.bootDisabled.DefaultValue = true;
            this.bootDisabled.InitialValue = false;
            this.bootDisabled.Location = new System.Drawing.Point(6, 65);
            this.bootDisabled.Name = "bootDisabled";
            this.bootDisabled.Size = new System.Drawing.Size(66, 17);
            this.bootDisabled.TabIndex = 9;
            this.bootDisabled.TabStop = true;
            this.bootDisabled.Text = "Disabled";
            this.toolTip.SetToolTip(this.bootDisabled, "Network booting on this adapter will be disabled.");
            this.bootDisabled.UseVisualStyleBackColor = true;
            this.bootDisabled.CheckedChanged += new System.EventHandler(this.bootTypeChanged);
            // 
            // bootPxe
            // 
            this.bootPxe.AutoSize = true;
            this.bootPxe.DefaultValue = false;
            this.bootPxe.InitialValue = false;
            this.bootPxe.Location = new System.Drawing.Point(6, 19);
            this.bootPxe.Name = "bootPxe";
            this.bootPxe.Size = new System.Drawing.Size(46, 17);
            this.bootPxe.TabIndex = 7;
            this.bootPxe.TabStop = true;
            this.bootPxe.Text = "PXE";
            this.toolTip.SetToolTip(this.bootPxe, "The adapter will boot from PXE.");
            this.bootPxe.UseVisualStyleBackColor = true;
            this.bootPxe.CheckedChanged += new System.EventHandler(this.bootTypeChanged);
            // 
            // bootIscsi
            // 
            this.bootIscsi.AutoSize = true;
            this.bootIscsi.DefaultValue = false;
            this.bootIscsi.InitialValue = false;
            this.bootIscsi.Location = new System.Drawing.Point(6, 42);
            this.bootIscsi.Name = "bootIscsi";
            this.bootIscsi.Size = new System.Drawing.Size(51, 17);
            this.bootIscsi.TabIndex = 8;
            this.bootIscsi.TabStop = true;
            this.bootIscsi.Text = "iSCSI";
            this.toolTip.SetToolTip(this.bootIscsi, "The adapter will boot from iSCSI.");
            this.bootIscsi.UseVisualStyleBackColor = true;
            this.bootIscsi.CheckedChanged += new System.EventHandler(this.bootTypeChanged);
            // 
            // bannerGroup
            // 
            this.bannerGroup.Controls.Add(this.bannerDelay);
            this.bannerGroup.Controls.Add(label3);
            this.bannerGroup.Controls.Add(this.bootSkipDelay);
            this.bannerGroup.Controls.Add(label2);
            this.bannerGroup.Location = new System.Drawing.Point(145, 133);
            this.bannerGroup.Name = "bannerGroup";
            this.bannerGroup.Size = new System.Drawing.Size(267, 91);
            this.bannerGroup.TabIndex = 10;
            this.bannerGroup.TabStop = false;
            this.bannerGroup.Text = "Start-up";
            // 
            // bannerDelay
            // 
            this.bannerDelay.DefaultValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.errorProvider.SetIconPadding(this.bannerDelay, 2);
            this.bannerDelay.InitialValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.bannerDelay.Location = new System.Drawing.Point(120, 42);
            this.bannerDelay.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.bannerDelay.Name = "bannerDelay";
            this.bannerDelay.Size = new System.Drawing.Size(68, 20);
            this.bannerDelay.TabIndex = 0;
            this.bannerDelay.ValueChangedEx += new System.EventHandler(this.bannerDelay_ValueChangedEx);
            // 
            // bootSkipDelay
            // 
            this.bootSkipDelay.DefaultValue = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.errorProvider.SetIconPadding(this.bootSkipDelay, 2);
            this.bootSkipDelay.InitialValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.bootSkipDelay.Location = new System.Drawing.Point(120, 19);
            this.bootSkipDelay.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.bootSkipDelay.Name = "bootSkipDelay";
            this.bootSkipDelay.Size = new System.Drawing.Size(68, 20);
            this.bootSkipDelay.TabIndex = 11;
            this.bootSkipDelay.ValueChangedEx += new System.EventHandler(this.bootSkipDelay_ValueChangedEx);
            // 
            // bootImageGroup
            // 
            this.bootImageGroup.Controls.Add(this.imageAll);
            this.bootImageGroup.Controls.Add(this.imageNone);
            this.bootImageGroup.Controls.Add(this.imagePxe);
            this.bootImageGroup.Controls.Add(this.imageEfi);
            this.bootImageGroup.Location = new System.Drawing.Point(6, 6);
            this.bootImageGroup.Name = "bootImageGroup";
            this.bootImageGroup.Size = new System.Drawing.Size(133, 121);
            this.bootImageGroup.TabIndex = 1;
            this.bootImageGroup.TabStop = false;
            this.bootImageGroup.Text = "Boot Firmware";
            // 
            // imageAll
            // 
            this.imageAll.AutoSize = true;
            this.imageAll.DefaultValue = false;
            this.imageAll.InitialValue = false;
            this.imageAll.Location = new System.Drawing.Point(6, 19);
            this.imageAll.Name = "imageAll";
            this.imageAll.Size = new System.Drawing.Size(120, 17);
            this.imageAll.TabIndex = 2;
            this.imageAll.TabStop = true;
            this.imageAll.Text = "Option ROM & UEFI";
            this.toolTip.SetToolTip(this.imageAll, "All firmware images provided to host at boot.");
            this.imageAll.UseMnemonic = false;
            this.imageAll.UseVisualStyleBackColor = true;
            this.imageAll.CheckedChanged += new System.EventHandler(this.bootFirmwareChanged);
            // 
            // imageNone
            // 
            this.imageNone.AutoSize = true;
            this.imageNone.DefaultValue = true;
            this.imageNone.InitialValue = false;
            this.imageNone.Location = new System.Drawing.Point(6, 88);
            this.imageNone.Name = "imageNone";
            this.imageNone.Size = new System.Drawing.Size(105, 17);
            this.imageNone.TabIndex = 5;
            this.imageNone.TabStop = true;
            this.imageNone.Text = "No boot firmware";
            this.toolTip.SetToolTip(this.imageNone, "No firmware images provided to host at boot.");
            this.imageNone.UseVisualStyleBackColor = true;
            this.imageNone.CheckedChanged += new System.EventHandler(this.bootFirmwareChanged);
            // 
            // imagePxe
            // 
            this.imagePxe.AutoSize = true;
            this.imagePxe.DefaultValue = false;
            this.imagePxe.InitialValue = false;
            this.imagePxe.Location = new System.Drawing.Point(6, 42);
            this.imagePxe.Name = "imagePxe";
            this.imagePxe.Size = new System.Drawing.Size(84, 17);
            this.imagePxe.TabIndex = 3;
            this.imagePxe.TabStop = true;
            this.imagePxe.Text = "Option ROM";
            this.toolTip.SetToolTip(this.imagePxe, "Option ROM firmware image provided to host at boot.");
            this.imagePxe.UseVisualStyleBackColor = true;
            this.imagePxe.CheckedChanged += new System.EventHandler(this.bootFirmwareChanged);
            // 
            // imageEfi
            // 
            this.imageEfi.AutoSize = true;
            this.imageEfi.DefaultValue = false;
            this.imageEfi.InitialValue = false;
            this.imageEfi.Location = new System.Drawing.Point(6, 65);
            this.imageEfi.Name = "imageEfi";
            this.imageEfi.Size = new System.Drawing.Size(49, 17);
            this.imageEfi.TabIndex = 4;
            this.imageEfi.TabStop = true;
            this.imageEfi.Text = "UEFI";
            this.toolTip.SetToolTip(this.imageEfi, "UEFI firmware image provided to host at boot.");
            this.imageEfi.UseVisualStyleBackColor = true;
            this.imageEfi.CheckedChanged += new System.EventHandler(this.bootFirmwareChanged);
            // 
            // generalTab
            // 
            this.generalTab.Controls.Add(this.flowLayoutPanel1);
            this.generalTab.Controls.Add(this.speedLabel);
            // No error icon padding on the tab pages: no error is set on a tab page, and Mono's ErrorProvider
            // cannot attach to one (it adds its icon window to the TabControl, which takes only tab pages).
            this.generalTab.Location = new System.Drawing.Point(4, 23);
            this.generalTab.Name = "generalTab";
            this.generalTab.Padding = new System.Windows.Forms.Padding(3);
            this.generalTab.Size = new System.Drawing.Size(562, 236);
            this.generalTab.TabIndex = 0;
            this.generalTab.Text = "Link";
            this.generalTab.UseVisualStyleBackColor = true;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.linkSpeedGroup);
            this.flowLayoutPanel1.Controls.Add(this.linkControlGroup);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(200, 192);
            this.flowLayoutPanel1.TabIndex = 7;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // linkSpeedGroup
            // 
            this.linkSpeedGroup.AutoSize = true;
            this.linkSpeedGroup.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.linkSpeedGroup.Controls.Add(this.linkAuto);
            this.linkSpeedGroup.Controls.Add(this.link100m);
            this.linkSpeedGroup.Controls.Add(this.link1g);
            this.linkSpeedGroup.Controls.Add(this.link10g);
            this.linkSpeedGroup.Location = new System.Drawing.Point(3, 3);
            this.linkSpeedGroup.Name = "linkSpeedGroup";
            this.linkSpeedGroup.Padding = new System.Windows.Forms.Padding(3, 0, 3, 0);
            this.linkSpeedGroup.Size = new System.Drawing.Size(185, 121);
            this.linkSpeedGroup.TabIndex = 1;
            this.linkSpeedGroup.TabStop = false;
            this.linkSpeedGroup.Text = "Link Speed";
            // 
            // linkAuto
            // 
            this.linkAuto.DefaultValue = true;
            this.linkAuto.InitialValue = false;
            this.linkAuto.Location = new System.Drawing.Point(6, 19);
            this.linkAuto.MaximumSize = new System.Drawing.Size(173, 17);
            this.linkAuto.MinimumSize = new System.Drawing.Size(173, 17);
            this.linkAuto.Name = "linkAuto";
            this.linkAuto.Size = new System.Drawing.Size(173, 17);
            this.linkAuto.TabIndex = 2;
            this.linkAuto.TabStop = true;
            this.linkAuto.Text = "Auto-negotiated";
            this.toolTip.SetToolTip(this.linkAuto, "The link speed will be decided by the network adapter (recommended).");
            this.linkAuto.UseVisualStyleBackColor = true;
            this.linkAuto.CheckedChanged += new System.EventHandler(this.linkSpeedChanged);
            // 
            // link100m
            // 
            this.link100m.AutoSize = true;
            this.link100m.DefaultValue = false;
            this.link100m.InitialValue = false;
            this.link100m.Location = new System.Drawing.Point(6, 88);
            this.link100m.Name = "link100m";
            this.link100m.Size = new System.Drawing.Size(93, 17);
            this.link100m.TabIndex = 5;
            this.link100m.TabStop = true;
            this.link100m.Text = "100M bits/sec";
            this.toolTip.SetToolTip(this.link100m, "The link speed will be fixed at 100M bits/second.");
            this.link100m.UseVisualStyleBackColor = true;
            this.link100m.CheckedChanged += new System.EventHandler(this.linkSpeedChanged);
            // 
            // link1g
            // 
            this.link1g.AutoSize = true;
            this.link1g.DefaultValue = false;
            this.link1g.InitialValue = false;
            this.link1g.Location = new System.Drawing.Point(6, 65);
            this.link1g.Name = "link1g";
            this.link1g.Size = new System.Drawing.Size(80, 17);
            this.link1g.TabIndex = 4;
            this.link1g.TabStop = true;
            this.link1g.Text = "1G bits/sec";
            this.toolTip.SetToolTip(this.link1g, "The link speed will be fixed at 1G bits/second.");
            this.link1g.UseVisualStyleBackColor = true;
            this.link1g.CheckedChanged += new System.EventHandler(this.linkSpeedChanged);
            // 
            // link10g
            // 
            this.link10g.AutoSize = true;
            this.link10g.DefaultValue = false;
            this.link10g.InitialValue = false;
            this.link10g.Location = new System.Drawing.Point(6, 42);
            this.link10g.Name = "link10g";
            this.link10g.Size = new System.Drawing.Size(86, 17);
            this.link10g.TabIndex = 3;
            this.link10g.TabStop = true;
            this.link10g.Text = "10G bits/sec";
            this.toolTip.SetToolTip(this.link10g, "The link speed will be fixed at 10G bits/second.");
            this.link10g.UseVisualStyleBackColor = true;
            this.link10g.CheckedChanged += new System.EventHandler(this.linkSpeedChanged);
            // 
            // linkControlGroup
            // 
            this.linkControlGroup.Controls.Add(lud_label);
            this.linkControlGroup.Controls.Add(this.linkUpDelay);
            this.linkControlGroup.Location = new System.Drawing.Point(3, 130);
            this.linkControlGroup.Name = "linkControlGroup";
            this.linkControlGroup.Size = new System.Drawing.Size(185, 53);
            this.linkControlGroup.TabIndex = 6;
            this.linkControlGroup.TabStop = false;
            this.linkControlGroup.Text = "Link control";
            // 
            // linkUpDelay
            // 
            this.linkUpDelay.DefaultValue = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.errorProvider.SetIconPadding(this.linkUpDelay, 2);
            this.linkUpDelay.InitialValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.linkUpDelay.Location = new System.Drawing.Point(119, 19);
            this.linkUpDelay.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.linkUpDelay.Name = "linkUpDelay";
            this.linkUpDelay.Size = new System.Drawing.Size(56, 20);
            this.linkUpDelay.TabIndex = 7;
            this.linkUpDelay.ValueChangedEx += new System.EventHandler(this.linkUpDelay_ValueChangedEx);
            // 
            // speedLabel
            // 
            this.speedLabel.Location = new System.Drawing.Point(222, 20);
            this.speedLabel.Name = "speedLabel";
            this.speedLabel.Size = new System.Drawing.Size(334, 45);
            this.speedLabel.TabIndex = 7;
            this.speedLabel.Text = "Note: if the selected link speed is not available when the computer is booting, t" +
                "he boot firmware will select the closest available speed.";
            // 
            // funcMsixTab
            // 
            this.funcMsixTab.Controls.Add(label15);
            this.funcMsixTab.Controls.Add(label9);
            this.funcMsixTab.Controls.Add(this.vfCountGroup);
            this.funcMsixTab.Controls.Add(this.pfCountGroup);
            this.funcMsixTab.Controls.Add(this.msixGroup);
            this.funcMsixTab.Controls.Add(this.switchMode);
            this.funcMsixTab.Controls.Add(this.SwitchGroup);
            this.funcMsixTab.Location = new System.Drawing.Point(4, 23);
            this.funcMsixTab.Name = "funcMsixTab";
            this.funcMsixTab.Padding = new System.Windows.Forms.Padding(3);
            this.funcMsixTab.Size = new System.Drawing.Size(562, 236);
            this.funcMsixTab.TabIndex = 7;
            this.funcMsixTab.Text = "Functions & MSI-X";
            this.funcMsixTab.UseVisualStyleBackColor = true;
            // 
            // vfCountGroup
            // 
            this.vfCountGroup.Controls.Add(this.vfCount);
            this.vfCountGroup.Controls.Add(label12);
            this.vfCountGroup.Location = new System.Drawing.Point(311, 6);
            this.vfCountGroup.Name = "vfCountGroup";
            this.vfCountGroup.Size = new System.Drawing.Size(200, 53);
            this.vfCountGroup.TabIndex = 14;
            this.vfCountGroup.TabStop = false;
            this.vfCountGroup.Text = "Virtual Function (\"VF\")";
            // 
            // vfCount
            // 
            this.vfCount.DefaultValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vfCount.InitialValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vfCount.Location = new System.Drawing.Point(64, 21);
            this.vfCount.Maximum = new decimal(new int[] {
            240,
            0,
            0,
            0});
            this.vfCount.Name = "vfCount";
            this.vfCount.Size = new System.Drawing.Size(50, 20);
            this.vfCount.TabIndex = 16;
            this.vfCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vfCount.ValueChangedEx += new System.EventHandler(this.VfCountChanged);
            // 
            // pfCountGroup
            // 
            this.pfCountGroup.Controls.Add(this.pfVlans);
            this.pfCountGroup.Controls.Add(label11);
            this.pfCountGroup.Controls.Add(this.pfCount);
            this.pfCountGroup.Location = new System.Drawing.Point(6, 65);
            this.pfCountGroup.Name = "pfCountGroup";
            this.pfCountGroup.Size = new System.Drawing.Size(200, 115);
            this.pfCountGroup.TabIndex = 14;
            this.pfCountGroup.TabStop = false;
            this.pfCountGroup.Text = "Physical Function (\"PF\")";
            // 
            // pfVlans
            // 
            this.pfVlans.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pfVlans.DefaultValue = "None";
            this.errorProvider.SetIconPadding(this.pfVlans, 2);
            this.pfVlans.InitialValue = "";
            this.pfVlans.Location = new System.Drawing.Point(65, 49);
            this.pfVlans.MaximumSize = new System.Drawing.Size(115, 20);
            this.pfVlans.MaxLength = 48;
            this.pfVlans.MinimumSize = new System.Drawing.Size(115, 20);
            this.pfVlans.Name = "pfVlans";
            this.pfVlans.Size = new System.Drawing.Size(115, 20);
            this.pfVlans.TabIndex = 20;
            this.toolTip.SetToolTip(this.pfVlans, "Specify a unique VLAN tag in range [0..4094] for each PF in a comma-separated lis" +
                    "t. ");
            this.pfVlans.TextChanged += new System.EventHandler(this.pfVlans_TextChanged);
            // 
            // pfCount
            // 
            this.pfCount.DefaultValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.pfCount.InitialValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.pfCount.Location = new System.Drawing.Point(65, 21);
            this.pfCount.Maximum = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.pfCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.pfCount.Name = "pfCount";
            this.pfCount.Size = new System.Drawing.Size(50, 20);
            this.pfCount.TabIndex = 15;
            this.pfCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.pfCount.ValueChangedEx += new System.EventHandler(this.PfCountChanged);
            // 
            // msixGroup
            // 
            this.msixGroup.Controls.Add(this.vfMsixLimit);
            this.msixGroup.Controls.Add(this.msixLimit);
            this.msixGroup.Controls.Add(label10);
            this.msixGroup.Controls.Add(label4);
            this.msixGroup.Controls.Add(label7);
            this.msixGroup.Location = new System.Drawing.Point(212, 65);
            this.msixGroup.Name = "msixGroup";
            this.msixGroup.Size = new System.Drawing.Size(299, 115);
            this.msixGroup.TabIndex = 0;
            this.msixGroup.TabStop = false;
            this.msixGroup.Text = "MSI-X Interrupts";
            // 
            // vfMsixLimit
            // 
            this.vfMsixLimit.DefaultValue = "8";
            this.vfMsixLimit.FormattingEnabled = true;
            this.vfMsixLimit.InitialValue = "";
            this.vfMsixLimit.Location = new System.Drawing.Point(129, 40);
            this.vfMsixLimit.Name = "vfMsixLimit";
            this.vfMsixLimit.Size = new System.Drawing.Size(121, 21);
            this.vfMsixLimit.TabIndex = 15;
            this.vfMsixLimit.SelectedIndexChanged += new System.EventHandler(this.VfMsixLimitChanged);
            // 
            // msixLimit
            // 
            this.msixLimit.DefaultValue = "32";
            this.msixLimit.FormattingEnabled = true;
            this.msixLimit.InitialValue = "";
            this.msixLimit.Location = new System.Drawing.Point(129, 16);
            this.msixLimit.Name = "msixLimit";
            this.msixLimit.Size = new System.Drawing.Size(121, 21);
            this.msixLimit.TabIndex = 15;
            this.msixLimit.SelectedIndexChanged += new System.EventHandler(this.MsixLimitChanged);
            // 
            // switchMode
            // 
            this.switchMode.DefaultValue = "Default";
            this.switchMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.switchMode.FormattingEnabled = true;
            this.switchMode.InitialValue = "";
            this.switchMode.Location = new System.Drawing.Point(106, 23);
            this.switchMode.Name = "switchMode";
            this.switchMode.Size = new System.Drawing.Size(145, 21);
            this.switchMode.TabIndex = 16;
            this.switchMode.SelectedIndexChanged += new System.EventHandler(this.SwitchModeChanged);
            // 
            // SwitchGroup
            // 
            this.SwitchGroup.Location = new System.Drawing.Point(7, 4);
            this.SwitchGroup.Name = "SwitchGroup";
            this.SwitchGroup.Size = new System.Drawing.Size(293, 54);
            this.SwitchGroup.TabIndex = 17;
            this.SwitchGroup.TabStop = false;
            this.SwitchGroup.Text = "Switch";
            // 
            // initiatorTab
            // 
            this.initiatorTab.Controls.Add(this.initiatorGroup);
            this.initiatorTab.Location = new System.Drawing.Point(4, 23);
            this.initiatorTab.Name = "initiatorTab";
            this.initiatorTab.Size = new System.Drawing.Size(562, 236);
            this.initiatorTab.TabIndex = 1;
            this.initiatorTab.Text = "iSCSI Initiator";
            this.initiatorTab.UseVisualStyleBackColor = true;
            // 
            // initiatorGroup
            // 
            this.initiatorGroup.Controls.Add(this.dhcpVendorId);
            this.initiatorGroup.Controls.Add(vendor_label);
            this.initiatorGroup.Controls.Add(this.initiatorNameDhcp);
            this.initiatorGroup.Controls.Add(this.initiatorName);
            this.initiatorGroup.Controls.Add(initiator_label);
            this.initiatorGroup.Controls.Add(this.initiatorPrimaryDns);
            this.initiatorGroup.Controls.Add(dns_label);
            this.initiatorGroup.Controls.Add(this.initiatorDefaultGateway);
            this.initiatorGroup.Controls.Add(gateway_label);
            this.initiatorGroup.Controls.Add(this.initiatorSubnet);
            this.initiatorGroup.Controls.Add(subnet_label);
            this.initiatorGroup.Controls.Add(this.initiatorIpAddress);
            this.initiatorGroup.Controls.Add(ipv4_label);
            this.initiatorGroup.Controls.Add(this.dhcpInitiator);
            this.initiatorGroup.Location = new System.Drawing.Point(6, 6);
            this.initiatorGroup.Name = "initiatorGroup";
            this.initiatorGroup.Size = new System.Drawing.Size(553, 228);
            this.initiatorGroup.TabIndex = 1;
            this.initiatorGroup.TabStop = false;
            this.initiatorGroup.Text = "iSCSI Initiator Configuration";
            this.initiatorGroup.EnabledChanged += new System.EventHandler(this.initiatorGroup_EnabledChanged);
            // 
            // dhcpVendorId
            // 
            this.dhcpVendorId.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dhcpVendorId.DefaultValue = "SFCgPXE";
            this.errorProvider.SetIconPadding(this.dhcpVendorId, 2);
            this.dhcpVendorId.InitialValue = "";
            this.dhcpVendorId.Location = new System.Drawing.Point(130, 196);
            this.dhcpVendorId.MaxLength = 8;
            this.dhcpVendorId.Name = "dhcpVendorId";
            this.dhcpVendorId.Size = new System.Drawing.Size(118, 20);
            this.dhcpVendorId.TabIndex = 9;
            this.toolTip.SetToolTip(this.dhcpVendorId, "Identifies the vendor-specific configuration to be provided by a DHCP server.\r\nTh" +
                    "is value defaults to SFCgPXE and should only be changed by experienced users.");
            this.dhcpVendorId.TextChanged += new System.EventHandler(this.dhcpVendorId_TextChanged);
            // 
            // initiatorNameDhcp
            // 
            this.initiatorNameDhcp.AutoSize = true;
            this.initiatorNameDhcp.CausesValidation = false;
            this.initiatorNameDhcp.DefaultValue = true;
            this.initiatorNameDhcp.InitialValue = false;
            this.initiatorNameDhcp.Location = new System.Drawing.Point(6, 144);
            this.initiatorNameDhcp.Name = "initiatorNameDhcp";
            this.initiatorNameDhcp.Size = new System.Drawing.Size(191, 17);
            this.initiatorNameDhcp.TabIndex = 7;
            this.initiatorNameDhcp.Text = "Use DHCP to get the initiator name";
            this.toolTip.SetToolTip(this.initiatorNameDhcp, "When this is checked the initiator name will be sought from the DHCP server.");
            this.initiatorNameDhcp.UseVisualStyleBackColor = true;
            this.initiatorNameDhcp.CheckedChanged += new System.EventHandler(this.initiatorNameDhcp_CheckedChanged);
            // 
            // initiatorName
            // 
            this.initiatorName.DefaultValue = "";
            this.errorProvider.SetIconPadding(this.initiatorName, 2);
            this.initiatorName.InitialValue = "";
            this.initiatorName.Location = new System.Drawing.Point(130, 170);
            this.initiatorName.MaxLength = 48;
            this.initiatorName.Name = "initiatorName";
            this.initiatorName.Size = new System.Drawing.Size(344, 20);
            this.initiatorName.TabIndex = 8;
            this.toolTip.SetToolTip(this.initiatorName, resources.GetString("initiatorName.ToolTip"));
            this.initiatorName.TextChanged += new System.EventHandler(this.initiatorName_TextChanged);
            // 
            // initiatorPrimaryDns
            // 
            this.initiatorPrimaryDns.Address = ((uint)(0u));
            this.initiatorPrimaryDns.AllowInternalTab = false;
            this.initiatorPrimaryDns.AutoHeight = true;
            this.initiatorPrimaryDns.BackColor = System.Drawing.SystemColors.Window;
            this.initiatorPrimaryDns.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.initiatorPrimaryDns.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.initiatorPrimaryDns.DefaultValue = ((uint)(0u));
            this.errorProvider.SetIconPadding(this.initiatorPrimaryDns, 2);
            this.initiatorPrimaryDns.InitialValue = ((uint)(0u));
            this.initiatorPrimaryDns.Location = new System.Drawing.Point(130, 118);
            this.initiatorPrimaryDns.MaximumSize = new System.Drawing.Size(118, 20);
            this.initiatorPrimaryDns.MinimumSize = new System.Drawing.Size(87, 20);
            this.initiatorPrimaryDns.Name = "initiatorPrimaryDns";
            this.initiatorPrimaryDns.ReadOnly = false;
            this.initiatorPrimaryDns.Size = new System.Drawing.Size(118, 20);
            this.initiatorPrimaryDns.TabIndex = 6;
            this.initiatorPrimaryDns.Text = "...";
            this.toolTip.SetToolTip(this.initiatorPrimaryDns, "The main DNS server to be used by the booting adapter.");
            this.initiatorPrimaryDns.Validating += new System.ComponentModel.CancelEventHandler(this.ipAddress_Validating);
            // 
            // initiatorDefaultGateway
            // 
            this.initiatorDefaultGateway.Address = ((uint)(0u));
            this.initiatorDefaultGateway.AllowInternalTab = false;
            this.initiatorDefaultGateway.AutoHeight = true;
            this.initiatorDefaultGateway.BackColor = System.Drawing.SystemColors.Window;
            this.initiatorDefaultGateway.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.initiatorDefaultGateway.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.initiatorDefaultGateway.DefaultValue = ((uint)(0u));
            this.errorProvider.SetIconPadding(this.initiatorDefaultGateway, 2);
            this.initiatorDefaultGateway.InitialValue = ((uint)(0u));
            this.initiatorDefaultGateway.Location = new System.Drawing.Point(130, 92);
            this.initiatorDefaultGateway.MaximumSize = new System.Drawing.Size(118, 20);
            this.initiatorDefaultGateway.MinimumSize = new System.Drawing.Size(87, 20);
            this.initiatorDefaultGateway.Name = "initiatorDefaultGateway";
            this.initiatorDefaultGateway.ReadOnly = false;
            this.initiatorDefaultGateway.Size = new System.Drawing.Size(118, 20);
            this.initiatorDefaultGateway.TabIndex = 5;
            this.initiatorDefaultGateway.Text = "...";
            this.toolTip.SetToolTip(this.initiatorDefaultGateway, "The gateway use by the booting adapter.");
            this.initiatorDefaultGateway.Validating += new System.ComponentModel.CancelEventHandler(this.ipAddress_Validating);
            // 
            // initiatorSubnet
            // 
            this.initiatorSubnet.Address = ((uint)(0u));
            this.initiatorSubnet.AllowInternalTab = false;
            this.initiatorSubnet.AutoHeight = true;
            this.initiatorSubnet.BackColor = System.Drawing.SystemColors.Window;
            this.initiatorSubnet.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.initiatorSubnet.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.initiatorSubnet.DefaultValue = ((uint)(0u));
            this.errorProvider.SetIconPadding(this.initiatorSubnet, 2);
            this.initiatorSubnet.InitialValue = ((uint)(0u));
            this.initiatorSubnet.Location = new System.Drawing.Point(130, 66);
            this.initiatorSubnet.MaximumSize = new System.Drawing.Size(118, 20);
            this.initiatorSubnet.MinimumSize = new System.Drawing.Size(87, 20);
            this.initiatorSubnet.Name = "initiatorSubnet";
            this.initiatorSubnet.ReadOnly = false;
            this.initiatorSubnet.Size = new System.Drawing.Size(118, 20);
            this.initiatorSubnet.TabIndex = 4;
            this.initiatorSubnet.Text = "...";
            this.toolTip.SetToolTip(this.initiatorSubnet, "The sub-net mask of the booting adapter");
            this.initiatorSubnet.Validating += new System.ComponentModel.CancelEventHandler(this.initiatorSubnet_Validating);
            // 
            // initiatorIpAddress
            // 
            this.initiatorIpAddress.Address = ((uint)(0u));
            this.initiatorIpAddress.AllowInternalTab = false;
            this.initiatorIpAddress.AutoHeight = true;
            this.initiatorIpAddress.BackColor = System.Drawing.SystemColors.Window;
            this.initiatorIpAddress.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.initiatorIpAddress.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.initiatorIpAddress.DefaultValue = ((uint)(0u));
            this.errorProvider.SetIconPadding(this.initiatorIpAddress, 2);
            this.initiatorIpAddress.InitialValue = ((uint)(0u));
            this.initiatorIpAddress.Location = new System.Drawing.Point(130, 40);
            this.initiatorIpAddress.MaximumSize = new System.Drawing.Size(118, 20);
            this.initiatorIpAddress.MinimumSize = new System.Drawing.Size(87, 20);
            this.initiatorIpAddress.Name = "initiatorIpAddress";
            this.initiatorIpAddress.ReadOnly = false;
            this.initiatorIpAddress.Size = new System.Drawing.Size(118, 20);
            this.initiatorIpAddress.TabIndex = 3;
            this.initiatorIpAddress.Text = "...";
            this.toolTip.SetToolTip(this.initiatorIpAddress, "The IP address of the booting adapter");
            this.initiatorIpAddress.Leave += new System.EventHandler(this.initiatorIpAddress_Leave);
            // 
            // dhcpInitiator
            // 
            this.dhcpInitiator.AutoSize = true;
            this.dhcpInitiator.CausesValidation = false;
            this.dhcpInitiator.DefaultValue = true;
            this.dhcpInitiator.InitialValue = false;
            this.dhcpInitiator.Location = new System.Drawing.Point(6, 19);
            this.dhcpInitiator.Name = "dhcpInitiator";
            this.dhcpInitiator.Size = new System.Drawing.Size(212, 17);
            this.dhcpInitiator.TabIndex = 2;
            this.dhcpInitiator.Text = "Use DHCP to get iSCSI initiator settings";
            this.toolTip.SetToolTip(this.dhcpInitiator, "If checked, the network adapter will get all of its initiator settings from a  DH" +
                    "CP server.");
            this.dhcpInitiator.UseVisualStyleBackColor = true;
            this.dhcpInitiator.CheckedChanged += new System.EventHandler(this.dhcpInitiator_CheckedChanged);
            // 
            // targetTab
            // 
            this.targetTab.Controls.Add(this.targetGroup);
            this.targetTab.Location = new System.Drawing.Point(4, 23);
            this.targetTab.Name = "targetTab";
            this.targetTab.Size = new System.Drawing.Size(562, 236);
            this.targetTab.TabIndex = 2;
            this.targetTab.Text = "iSCSI Target";
            this.targetTab.UseVisualStyleBackColor = true;
            // 
            // targetGroup
            // 
            this.targetGroup.Controls.Add(this.targetError);
            this.targetGroup.Controls.Add(this.lunRetryCount);
            this.targetGroup.Controls.Add(lun_label);
            this.targetGroup.Controls.Add(this.targetLun);
            this.targetGroup.Controls.Add(this.targetPort);
            this.targetGroup.Controls.Add(this.targetDeviceName);
            this.targetGroup.Controls.Add(this.targetServerName);
            this.targetGroup.Controls.Add(boolun_label);
            this.targetGroup.Controls.Add(target_label);
            this.targetGroup.Controls.Add(port_label);
            this.targetGroup.Controls.Add(server_label);
            this.targetGroup.Controls.Add(this.dhcpTarget);
            this.targetGroup.Location = new System.Drawing.Point(6, 6);
            this.targetGroup.Name = "targetGroup";
            this.targetGroup.Size = new System.Drawing.Size(553, 228);
            this.targetGroup.TabIndex = 1;
            this.targetGroup.TabStop = false;
            this.targetGroup.Text = "iSCSI Target Configuration";
            this.targetGroup.EnabledChanged += new System.EventHandler(this.targetGroup_EnabledChanged);
            // 
            // targetError
            // 
            this.errorProvider.SetIconAlignment(this.targetError, System.Windows.Forms.ErrorIconAlignment.TopLeft);
            this.targetError.Location = new System.Drawing.Point(22, 174);
            this.targetError.Margin = new System.Windows.Forms.Padding(0);
            this.targetError.Name = "targetError";
            this.targetError.Size = new System.Drawing.Size(466, 47);
            this.targetError.TabIndex = 20;
            this.targetError.UseMnemonic = false;
            this.targetError.Visible = false;
            // 
            // lunRetryCount
            // 
            this.lunRetryCount.DefaultValue = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.errorProvider.SetIconPadding(this.lunRetryCount, 2);
            this.lunRetryCount.InitialValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.lunRetryCount.Location = new System.Drawing.Point(130, 144);
            this.lunRetryCount.Maximum = new decimal(new int[] {
            255,
            0,
            0,
            0});
            this.lunRetryCount.Name = "lunRetryCount";
            this.lunRetryCount.Size = new System.Drawing.Size(64, 20);
            this.lunRetryCount.TabIndex = 19;
            this.lunRetryCount.ValueChangedEx += new System.EventHandler(this.lunRetryCount_ValueChangedEx);
            // 
            // targetLun
            // 
            this.targetLun.DefaultValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.targetLun.InitialValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.targetLun.Location = new System.Drawing.Point(130, 118);
            this.targetLun.Maximum = new decimal(new int[] {
            -1,
            -1,
            0,
            0});
            this.targetLun.Name = "targetLun";
            this.targetLun.Size = new System.Drawing.Size(64, 20);
            this.targetLun.TabIndex = 6;
            this.toolTip.SetToolTip(this.targetLun, "The logical unit number of the device to which to attach.");
            this.targetLun.ValueChangedEx += new System.EventHandler(this.targetLun_ValueChangedEx);
            // 
            // targetPort
            // 
            this.targetPort.DefaultValue = new decimal(new int[] {
            3260,
            0,
            0,
            0});
            this.targetPort.InitialValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.targetPort.Location = new System.Drawing.Point(130, 66);
            this.targetPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.targetPort.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.targetPort.Name = "targetPort";
            this.targetPort.Size = new System.Drawing.Size(64, 20);
            this.targetPort.TabIndex = 4;
            this.toolTip.SetToolTip(this.targetPort, "The TCP port to which to connect.  The default is 3260.");
            this.targetPort.Value = new decimal(new int[] {
            3260,
            0,
            0,
            0});
            this.targetPort.ValueChangedEx += new System.EventHandler(this.targetPort_ValueChangedEx);
            // 
            // targetDeviceName
            // 
            this.targetDeviceName.DefaultValue = "";
            this.errorProvider.SetIconPadding(this.targetDeviceName, 2);
            this.targetDeviceName.InitialValue = "";
            this.targetDeviceName.Location = new System.Drawing.Point(130, 92);
            this.targetDeviceName.MaxLength = 223;
            this.targetDeviceName.Name = "targetDeviceName";
            this.targetDeviceName.Size = new System.Drawing.Size(343, 20);
            this.targetDeviceName.TabIndex = 5;
            this.toolTip.SetToolTip(this.targetDeviceName, resources.GetString("targetDeviceName.ToolTip"));
            this.targetDeviceName.TextChanged += new System.EventHandler(this.targetName_TextChanged);
            // 
            // targetServerName
            // 
            this.targetServerName.DefaultValue = "";
            this.errorProvider.SetIconPadding(this.targetServerName, 2);
            this.targetServerName.InitialValue = "";
            this.targetServerName.Location = new System.Drawing.Point(130, 40);
            this.targetServerName.MaxLength = 48;
            this.targetServerName.Name = "targetServerName";
            this.targetServerName.Size = new System.Drawing.Size(343, 20);
            this.targetServerName.TabIndex = 3;
            this.toolTip.SetToolTip(this.targetServerName, "The IPv4 address or a valid domain name of the iSCSI target server.");
            this.targetServerName.TextChanged += new System.EventHandler(this.targetServerName_TextChanged);
            // 
            // dhcpTarget
            // 
            this.dhcpTarget.AutoSize = true;
            this.dhcpTarget.DefaultValue = true;
            this.dhcpTarget.InitialValue = false;
            this.dhcpTarget.Location = new System.Drawing.Point(6, 19);
            this.dhcpTarget.Name = "dhcpTarget";
            this.dhcpTarget.Size = new System.Drawing.Size(206, 17);
            this.dhcpTarget.TabIndex = 2;
            this.dhcpTarget.Text = "Use DHCP to get iSCSI target settings";
            this.toolTip.SetToolTip(this.dhcpTarget, "If checked, the network adapter will get all of its iSCSI target settings from a" +
                    " DHCP server.");
            this.dhcpTarget.UseVisualStyleBackColor = true;
            this.dhcpTarget.CheckedChanged += new System.EventHandler(this.dhcpTarget_CheckedChanged);
            // 
            // chapTab
            // 
            this.chapTab.Controls.Add(this.chapGroup);
            this.chapTab.Location = new System.Drawing.Point(4, 23);
            this.chapTab.Name = "chapTab";
            this.chapTab.Size = new System.Drawing.Size(562, 236);
            this.chapTab.TabIndex = 3;
            this.chapTab.Text = "iSCSI Authentication";
            this.chapTab.UseVisualStyleBackColor = true;
            // 
            // chapGroup
            // 
            this.chapGroup.Controls.Add(this.targetMutualSecret);
            this.chapGroup.Controls.Add(mpass_label);
            this.chapGroup.Controls.Add(this.chapDisabled);
            this.chapGroup.Controls.Add(this.targetMutualUser);
            this.chapGroup.Controls.Add(this.mutualChap);
            this.chapGroup.Controls.Add(muser_label);
            this.chapGroup.Controls.Add(this.chapAuthentication);
            this.chapGroup.Controls.Add(this.initiatorChapSecret);
            this.chapGroup.Controls.Add(this.initiatorChapUser);
            this.chapGroup.Controls.Add(pass_label);
            this.chapGroup.Controls.Add(user_label);
            this.chapGroup.Location = new System.Drawing.Point(6, 6);
            this.chapGroup.Name = "chapGroup";
            this.chapGroup.Size = new System.Drawing.Size(275, 194);
            this.chapGroup.TabIndex = 1;
            this.chapGroup.TabStop = false;
            this.chapGroup.Text = "CHAP Authentication";
            this.chapGroup.EnabledChanged += new System.EventHandler(this.chapGroup_EnabledChanged);
            // 
            // targetMutualSecret
            // 
            this.targetMutualSecret.DefaultValue = "";
            this.errorProvider.SetIconPadding(this.targetMutualSecret, 2);
            this.targetMutualSecret.InitialValue = "";
            this.targetMutualSecret.Location = new System.Drawing.Point(121, 160);
            this.targetMutualSecret.MaxLength = 20;
            this.targetMutualSecret.Name = "targetMutualSecret";
            this.targetMutualSecret.Size = new System.Drawing.Size(122, 20);
            this.targetMutualSecret.TabIndex = 8;
            this.toolTip.SetToolTip(this.targetMutualSecret, "The secret/password associated with the Initiator User Name.\r\nA secret must cont" +
                    "ain from 12 to 20 characters.");
            this.targetMutualSecret.UseSystemPasswordChar = true;
            this.targetMutualSecret.TextChanged += new System.EventHandler(this.targetMutualSecret_TextChanged);
            // 
            // chapDisabled
            // 
            this.chapDisabled.AutoSize = true;
            this.chapDisabled.DefaultValue = true;
            this.chapDisabled.InitialValue = false;
            this.chapDisabled.Location = new System.Drawing.Point(6, 19);
            this.chapDisabled.Name = "chapDisabled";
            this.chapDisabled.Size = new System.Drawing.Size(66, 17);
            this.chapDisabled.TabIndex = 1;
            this.chapDisabled.TabStop = true;
            this.chapDisabled.Text = "Disabled";
            this.toolTip.SetToolTip(this.chapDisabled, "Do not use any CHAP authentication.");
            this.chapDisabled.UseVisualStyleBackColor = true;
            this.chapDisabled.CheckedChanged += new System.EventHandler(this.chapDisabled_CheckedChanged);
            // 
            // targetMutualUser
            // 
            this.targetMutualUser.DefaultValue = "";
            this.errorProvider.SetIconPadding(this.targetMutualUser, 2);
            this.targetMutualUser.InitialValue = "";
            this.targetMutualUser.Location = new System.Drawing.Point(121, 134);
            this.targetMutualUser.MaxLength = 64;
            this.targetMutualUser.Name = "targetMutualUser";
            this.targetMutualUser.Size = new System.Drawing.Size(122, 20);
            this.targetMutualUser.TabIndex = 7;
            this.toolTip.SetToolTip(this.targetMutualUser, resources.GetString("targetMutualUser.ToolTip"));
            this.targetMutualUser.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatingUsername);
            // 
            // mutualChap
            // 
            this.mutualChap.AutoSize = true;
            this.mutualChap.DefaultValue = false;
            this.mutualChap.InitialValue = false;
            this.mutualChap.Location = new System.Drawing.Point(6, 59);
            this.mutualChap.Name = "mutualChap";
            this.mutualChap.Size = new System.Drawing.Size(127, 17);
            this.mutualChap.TabIndex = 3;
            this.mutualChap.TabStop = true;
            this.mutualChap.Text = "Mutual authentication";
            this.toolTip.SetToolTip(this.mutualChap, "Both the Target and the Initiator will authenticate the connection\r\n(also known" +
                    " as two-way authentication).");
            this.mutualChap.UseVisualStyleBackColor = true;
            this.mutualChap.CheckedChanged += new System.EventHandler(this.mutualChap_CheckedChanged);
            // 
            // chapAuthentication
            // 
            this.chapAuthentication.AutoSize = true;
            this.chapAuthentication.DefaultValue = false;
            this.chapAuthentication.InitialValue = false;
            this.chapAuthentication.Location = new System.Drawing.Point(6, 39);
            this.chapAuthentication.Name = "chapAuthentication";
            this.chapAuthentication.Size = new System.Drawing.Size(124, 17);
            this.chapAuthentication.TabIndex = 2;
            this.chapAuthentication.TabStop = true;
            this.chapAuthentication.Text = "CHAP authentication";
            this.toolTip.SetToolTip(this.chapAuthentication, "Use Target-initiated CHAP authentication \r\n(also known as \"one-way\" authenticatio" +
                    "n).");
            this.chapAuthentication.UseVisualStyleBackColor = true;
            this.chapAuthentication.CheckedChanged += new System.EventHandler(this.chapAuthentication_CheckedChanged);
            // 
            // initiatorChapSecret
            // 
            this.initiatorChapSecret.DefaultValue = "";
            this.errorProvider.SetIconPadding(this.initiatorChapSecret, 2);
            this.initiatorChapSecret.InitialValue = "";
            this.initiatorChapSecret.Location = new System.Drawing.Point(121, 108);
            this.initiatorChapSecret.MaxLength = 20;
            this.initiatorChapSecret.Name = "initiatorChapSecret";
            this.initiatorChapSecret.Size = new System.Drawing.Size(122, 20);
            this.initiatorChapSecret.TabIndex = 6;
            this.toolTip.SetToolTip(this.initiatorChapSecret, "A secret/password defined in the Target and associated with the Target User Name" +
                    ".\r\nThe secret must contain from 12 to 20 characters.");
            this.initiatorChapSecret.UseSystemPasswordChar = true;
            this.initiatorChapSecret.TextChanged += new System.EventHandler(this.initiatorChapSecret_TextChanged);
            this.initiatorChapSecret.Enter += new System.EventHandler(this.chapSecret_Enter);
            this.initiatorChapSecret.Leave += new System.EventHandler(this.chapSecret_Leave);
            // 
            // initiatorChapUser
            // 
            this.initiatorChapUser.DefaultValue = "";
            this.errorProvider.SetIconPadding(this.initiatorChapUser, 2);
            this.initiatorChapUser.InitialValue = "";
            this.initiatorChapUser.Location = new System.Drawing.Point(121, 82);
            this.initiatorChapUser.MaxLength = 64;
            this.initiatorChapUser.Name = "initiatorChapUser";
            this.initiatorChapUser.Size = new System.Drawing.Size(122, 20);
            this.initiatorChapUser.TabIndex = 5;
            this.toolTip.SetToolTip(this.initiatorChapUser, "A user name defined in the Target.\r\nThe user name must contain at least one cha" +
                    "racter.");
            this.initiatorChapUser.Enter += new System.EventHandler(this.chapUser_Enter);
            this.initiatorChapUser.Leave += new System.EventHandler(this.chapUser_Leave);
            this.initiatorChapUser.Validating += new System.ComponentModel.CancelEventHandler(this.ValidatingUsername);
            // 
            // mpioTab
            // 
            this.mpioTab.Controls.Add(label1);
            this.mpioTab.Controls.Add(this.mpioList);
            this.mpioTab.Controls.Add(this.mpioButtons);
            this.mpioTab.Location = new System.Drawing.Point(4, 23);
            this.mpioTab.Name = "mpioTab";
            this.mpioTab.Padding = new System.Windows.Forms.Padding(3);
            this.mpioTab.Size = new System.Drawing.Size(562, 236);
            this.mpioTab.TabIndex = 6;
            this.mpioTab.Text = "iSCSI MPIO";
            this.mpioTab.UseVisualStyleBackColor = true;
            // 
            // mpioList
            // 
            this.mpioList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.adapterColumn,
            this.macColumn,
            this.bootTypeColumn});
            this.mpioList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.mpioList.HideSelection = false;
            this.mpioList.Location = new System.Drawing.Point(6, 6);
            this.mpioList.MultiSelect = false;
            this.mpioList.Name = "mpioList";
            this.mpioList.ShowGroups = false;
            this.mpioList.Size = new System.Drawing.Size(497, 154);
            this.mpioList.TabIndex = 1;
            this.toolTip.SetToolTip(this.mpioList, "Select a network adapter and then alter the rank using the buttons to the right.");
            this.mpioList.UseCompatibleStateImageBehavior = false;
            this.mpioList.View = System.Windows.Forms.View.Details;
            this.mpioList.SelectedIndexChanged += new System.EventHandler(this.mpioList_SelectedIndexChanged);
            this.mpioList.KeyDown += new System.Windows.Forms.KeyEventHandler(this.mpioList_KeyDown);
            // 
            // adapterColumn
            // 
            this.adapterColumn.Text = "Network Adapter";
            this.adapterColumn.Width = 276;
            // 
            // macColumn
            // 
            this.macColumn.Text = "Address";
            this.macColumn.Width = 101;
            // 
            // bootTypeColumn
            // 
            this.bootTypeColumn.Text = "Boot Type";
            this.bootTypeColumn.Width = 66;
            // 
            // mpioButtons
            // 
            this.mpioButtons.Controls.Add(this.rankTop);
            this.mpioButtons.Controls.Add(this.rankBottom);
            this.mpioButtons.Controls.Add(this.rankDown);
            this.mpioButtons.Controls.Add(this.rankUp);
            this.mpioButtons.Location = new System.Drawing.Point(509, 0);
            this.mpioButtons.Name = "mpioButtons";
            this.mpioButtons.Size = new System.Drawing.Size(47, 159);
            this.mpioButtons.TabIndex = 2;
            this.mpioButtons.TabStop = false;
            // 
            // rankTop
            // 
            this.rankTop.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.rankTop.ImageIndex = 7;
            this.rankTop.ImageList = this.stateImages;
            this.rankTop.Location = new System.Drawing.Point(10, 26);
            this.rankTop.Name = "rankTop";
            this.rankTop.Size = new System.Drawing.Size(27, 23);
            this.rankTop.TabIndex = 3;
            this.toolTip.SetToolTip(this.rankTop, "Make highest rank.  Moves the selected adapter to the top of the list.\r\n(Ctrl-T " +
                    "or Ctrl-Home will also move the adapter.)");
            this.rankTop.UseVisualStyleBackColor = true;
            this.rankTop.Click += new System.EventHandler(this.rankTop_Click);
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
            // rankBottom
            // 
            this.rankBottom.ImageIndex = 11;
            this.rankBottom.ImageList = this.stateImages;
            this.rankBottom.Location = new System.Drawing.Point(10, 116);
            this.rankBottom.Name = "rankBottom";
            this.rankBottom.Size = new System.Drawing.Size(27, 23);
            this.rankBottom.TabIndex = 7;
            this.toolTip.SetToolTip(this.rankBottom, "Make lowest rank. Moves the selected adapter to the bottom of the list.\r\n(Ctrl-B " +
                    "or Ctrl-End will also move the adapter.)");
            this.rankBottom.UseVisualStyleBackColor = true;
            this.rankBottom.Click += new System.EventHandler(this.rankBottom_Click);
            // 
            // rankDown
            // 
            this.rankDown.ImageIndex = 10;
            this.rankDown.ImageList = this.stateImages;
            this.rankDown.Location = new System.Drawing.Point(10, 86);
            this.rankDown.Name = "rankDown";
            this.rankDown.Size = new System.Drawing.Size(27, 23);
            this.rankDown.TabIndex = 6;
            this.toolTip.SetToolTip(this.rankDown, "Reduce rank. Moves the selected adapter down one row.\r\n(Ctrl-D or Ctrl-Down-Arro" +
                    "w will also move the adapter.)");
            this.rankDown.UseVisualStyleBackColor = true;
            this.rankDown.Click += new System.EventHandler(this.rankDown_Click);
            // 
            // rankUp
            // 
            this.rankUp.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.rankUp.ImageIndex = 8;
            this.rankUp.ImageList = this.stateImages;
            this.rankUp.Location = new System.Drawing.Point(10, 56);
            this.rankUp.Name = "rankUp";
            this.rankUp.Size = new System.Drawing.Size(27, 23);
            this.rankUp.TabIndex = 4;
            this.toolTip.SetToolTip(this.rankUp, "Increase rank.  Moves the selected adapter up one row.\r\n(Ctrl-U or Ctrl-Up-Arrow" +
                    " will also move the adapter.)");
            this.rankUp.UseVisualStyleBackColor = true;
            this.rankUp.Click += new System.EventHandler(this.rankUp_Click);
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            this.imageList.Images.SetKeyName(0, "blank12x12.bmp");
            this.imageList.Images.SetKeyName(1, "error16x16.bmp");
            // 
            // applyButton
            // 
            this.applyButton.CausesValidation = false;
            this.applyButton.Enabled = false;
            this.applyButton.Location = new System.Drawing.Point(274, 17);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(68, 23);
            this.applyButton.TabIndex = 101;
            this.applyButton.Text = "&Apply";
            this.applyButton.UseVisualStyleBackColor = true;
            this.applyButton.Click += new System.EventHandler(this.applyButton_Click);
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
            this.toolTip.SetToolTip(this.pictureBox1, "Double-click here to browse to the Velnedor support web-site.");
            this.pictureBox1.DoubleClick += new System.EventHandler(this.pictureBox1_DoubleClick);
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // helpButton
            // 
            this.helpButton.CausesValidation = false;
            this.helpButton.Location = new System.Drawing.Point(496, 17);
            this.helpButton.Name = "helpButton";
            this.helpButton.Size = new System.Drawing.Size(68, 23);
            this.helpButton.TabIndex = 104;
            this.helpButton.Text = "&Help";
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
            // 
            // defaultButton
            // 
            this.defaultButton.CausesValidation = false;
            this.defaultButton.Enabled = false;
            this.defaultButton.Location = new System.Drawing.Point(200, 17);
            this.defaultButton.Name = "defaultButton";
            this.defaultButton.Size = new System.Drawing.Size(68, 23);
            this.defaultButton.TabIndex = 100;
            this.defaultButton.Text = "&Default";
            this.defaultButton.UseVisualStyleBackColor = true;
            this.defaultButton.Click += new System.EventHandler(this.defaultButton_Click);
            // 
            // progressText
            // 
            this.progressText.Location = new System.Drawing.Point(64, 18);
            this.progressText.Name = "progressText";
            this.progressText.Size = new System.Drawing.Size(43, 20);
            this.progressText.TabIndex = 104;
            this.progressText.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.progressText.Visible = false;
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(94, 17);
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(100, 23);
            this.progressBar.TabIndex = 105;
            // 
            // okButton
            // 
            this.okButton.CausesValidation = false;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(348, 17);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(68, 23);
            this.okButton.TabIndex = 102;
            this.okButton.Text = "OK";
            this.okButton.UseVisualStyleBackColor = true;
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.progressBar);
            this.groupBox1.Controls.Add(this.helpButton);
            this.groupBox1.Controls.Add(this.closeButton);
            this.groupBox1.Controls.Add(this.defaultButton);
            this.groupBox1.Controls.Add(this.applyButton);
            this.groupBox1.Controls.Add(this.okButton);
            this.groupBox1.Controls.Add(this.progressText);
            this.groupBox1.Location = new System.Drawing.Point(6, 281);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(570, 51);
            this.groupBox1.TabIndex = 109;
            this.groupBox1.TabStop = false;
            // 
            // BootRomOptions
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.closeButton;
            this.ClientSize = new System.Drawing.Size(594, 344);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.tab);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "BootRomOptions";
            this.Text = "Boot ROM Options";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.BootRomOptions_FormClosing);
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.BootRomOptions_HelpRequested);
            this.tab.ResumeLayout(false);
            this.BiosTab.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.bootGroup.ResumeLayout(false);
            this.bootGroup.PerformLayout();
            this.bannerGroup.ResumeLayout(false);
            this.bannerGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.bannerDelay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bootSkipDelay)).EndInit();
            this.bootImageGroup.ResumeLayout(false);
            this.bootImageGroup.PerformLayout();
            this.generalTab.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            this.linkSpeedGroup.ResumeLayout(false);
            this.linkSpeedGroup.PerformLayout();
            this.linkControlGroup.ResumeLayout(false);
            this.linkControlGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.linkUpDelay)).EndInit();
            this.funcMsixTab.ResumeLayout(false);
            this.funcMsixTab.PerformLayout();
            this.vfCountGroup.ResumeLayout(false);
            this.vfCountGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vfCount)).EndInit();
            this.pfCountGroup.ResumeLayout(false);
            this.pfCountGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pfCount)).EndInit();
            this.msixGroup.ResumeLayout(false);
            this.msixGroup.PerformLayout();
            this.initiatorTab.ResumeLayout(false);
            this.initiatorGroup.ResumeLayout(false);
            this.initiatorGroup.PerformLayout();
            this.targetTab.ResumeLayout(false);
            this.targetGroup.ResumeLayout(false);
            this.targetGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.lunRetryCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.targetLun)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.targetPort)).EndInit();
            this.chapTab.ResumeLayout(false);
            this.chapGroup.ResumeLayout(false);
            this.chapGroup.PerformLayout();
            this.mpioTab.ResumeLayout(false);
            this.mpioButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
