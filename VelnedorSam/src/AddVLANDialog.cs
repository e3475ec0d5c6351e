/*
 * Collects the settings for a new VLAN on a team: a name, a tag or untagged mode, a priority flag,
 * and a DHCP or static IPv4 address. Init takes the caller's existing tags, removes duplicates
 * into a sorted set, shows them in a label and proposes a free tag. The tag box, radio buttons and
 * name box handlers keep _VLANTag and the default name in step, and most of them end in
 * CheckControlStates, which enables OK only when every required field is valid. After the dialog
 * closes with OK, the caller reads the results through the internal properties, and GetTagSet
 * builds the exclusion list from Vlan models.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using static Velnedor.Sam.Utils;

namespace Velnedor.Sam
{
    /// <summary>
    /// Dialog used to visually add a new VLAN to a team.
    /// </summary>
    internal class AddVLANDialog : Form
    {
        /// <summary>
        /// Each member is a separate bit, so CheckControlStates can OR together one bit per failing
        /// field and test the total against zero.
        /// </summary>
        [Flags]
        enum ValidFlags
        {
            None = 0,
            VLANName = 1,
            TeamName = 2,
            VLANTag  = 4,
            Address  = 8,
        }

        private bool isTesting;

        /// <summary>
        /// Used as a sorted set, with the key equal to the value, so the gap search and the label
        /// list both walk tags in ascending order; it stays null when the caller gave no existing
        /// tags.
        /// </summary>
        private SortedList<ushort, ushort> _existingTags;
        /// <summary>
        /// The tag that will be returned, where 0 means untagged; it starts at 1 and Init may
        /// replace it with the first free tag.
        /// </summary>
        private ushort _VLANTag = 1;

        
        #region Constructors
        /// <summary>
        /// Convenient empty constructor used for initialising the Windows Designer, should never be called from user code
        /// </summary>
        internal AddVLANDialog()
        {
            // A null group name is allowed here only because this path skips the public
            // constructor's checks.
            Init(null, false, null);
        }

        /// <summary>
        /// Constructs the dialog given a list of existing VLAN tags that we don't want to add again.
        /// </summary>
        /// <param name="exists">A collection of existing VLAN tags in the group, or null if there are no existing configured vlans</param>
        /// <param name="max">The maximum number of VLANs the group supports</param>
        /// <param name="forceVlanEnabled">True to force VLAN awareness on</param>
        /// <param name="groupName">The name of the group</param>
        internal AddVLANDialog(System.Collections.ICollection exists, ulong max, bool forceVlanEnabled, string groupName)
        {
            if (groupName == null)
            {
                throw new ArgumentNullException("groupName");
            }
            // Duplicates count toward the limit because Count is taken before Init removes them;
            // for example, with max 4, any four entries throw.
            if ((exists!= null) && (exists.Count >= (int)max))
            {
                throw new ArgumentOutOfRangeException("exists", exists.Count, string.Format("Can only support up to {0} VLANs - we're full!", max));
            }
            Init(exists, forceVlanEnabled, groupName);
        }

        void Init(System.Collections.ICollection exists, bool force, string groupName)
        {
            // Must run first, because every later step reads or writes the controls it creates.
            InitializeComponent();
            useDHCP.Checked = true;
            if (force)
            {
                // Forcing VLAN awareness ticks the box and locks it so the user cannot turn it
                // off.
                vlanEnabled.Checked = true;
                vlanEnabled.Enabled = false;
            }
            vlanName.TextChanged += new EventHandler(vlanName_TextChanged);
            vlanTagBox.TextChanged += new EventHandler(vlanId_TextChanged);

            // Populate the list of VLAN tags currently in place
            if ((exists != null) && (exists.Count > 0))
            {
                StringBuilder list = new StringBuilder(Properties.Resources.strExistingVLANs, 150);
                _existingTags = new SortedList<ushort, ushort>(exists.Count);
                foreach (ushort tag in exists)
                {
                    // Duplicate tags in the input are skipped, and an existing tag 0 disables
                    // untagged mode because that slot is taken.
                    if (_existingTags.ContainsKey(tag) == false)
                    {
                        _existingTags.Add(tag, tag);
                        if (tag == 0)
                        {
                            radUntagged.Enabled = false;
                        }
                    }
                }
                ushort lasttag = 1;
                int i = 0;
                // InvalidTag marks that no free tag has been found yet; the first gap found
                // replaces it, and later gaps are ignored.
                _VLANTag = Const.InvalidTag;
                foreach(KeyValuePair<ushort, ushort> o in _existingTags)
                {
                    if (i > 0)
                    {
                        list.Append(Properties.Resources.strListSeparator);
                    }
                    if (o.Key == 0)
                    {
                        list.Append(Properties.Resources.strUntagged);
                    }
                    else
                    {
                        list.Append(o.Key);
                    }
                    // The subtraction is done in int, so a leading tag 0 gives -1 and is never
                    // treated as a gap; for tags {1,2,5}, the gap between 2 and 5 yields 3, and
                    // for {5}, lasttag starting at 1 yields 2.
                    if ((_VLANTag == Const.InvalidTag) && ((o.Key - lasttag) > 1))
                    {
                        _VLANTag = (ushort)(lasttag+1);
                    }
                    lasttag = o.Key;
                    i++;
                }

                // With no gap, such as for {0,1,2}, the proposal is one above the highest tag,
                // which is 3 here.
                if (_VLANTag == Const.InvalidTag)
                {
                    _VLANTag = (ushort)(lasttag+1);
                }
                lblExistingVlans.Text = list.ToString();
            }

            // Writing the box text raises vlanId_TextChanged, which validates the proposed tag
            // against the range and the existing set.
            vlanTagBox.Text = _VLANTag.ToString();
            // Forced, so the name box always starts with the default name for the proposed tag.
            SetVLANName(true);
            CheckControlStates();
        }

        /// <summary>
        /// Rewrites the name to the default for tag i only when forced, when the name box is in
        /// error, or when the name still equals the default for the current _VLANTag, so a name the
        /// user typed survives tag changes; returns true when it rewrote.
        /// </summary>
        bool SetVLANName(string i, bool f)
        {
            string name = string.Format(Properties.Resources.strVLANTag, _VLANTag);
            if ((f) || (!vlanName.IsGood) || (string.Compare(name, vlanName.Text.Trim()) == 0))
            {
                vlanName.Text = string.Format(Properties.Resources.strVLANTag, i);
                return true;
            }
            return false;
        }

        bool SetVLANName(ulong id, bool f)
        {
            return SetVLANName(id.ToString(), f);
        }

        bool SetVLANName(bool f)
        {
            return SetVLANName(_VLANTag, f);
        }

        /// <summary>
        /// Check the states of the controls and enable or disable the OK button.
        /// </summary>
        void CheckControlStates()
        {
            // Every failing check below adds its bit, and OK is enabled only when none are set.
            ValidFlags flags = ValidFlags.None;

            // check if name is not empty
            if (! vlanName.IsGood) flags |= ValidFlags.VLANName;
            
            // check if tag is valid
            if (! vlanTagBox.IsGood) flags |= ValidFlags.VLANTag;

            // check address details if we are setting a static address
            if (useDHCP.Checked == false)
            {
                // The address and mask are checked only for a static address; the gateway is never
                // checked.
                if ((address.IsValid == false) || (mask.IsValid == false))
                {
                    flags |= ValidFlags.Address;
                }
            }
            
            // check if there are no flags set for validation - if so, the control is good.
            if (flags != 0) ok.Enabled = false;
            else ok.Enabled = true;
        }
        #endregion
    
        #region Form Events
        void vlanName_TextChanged(object sender, EventArgs e)
        {
            // Not forced, so text the user typed is kept unless the box is in error or still holds
            // the default name.
            SetVLANName(false);
            CheckControlStates();
        }

        /// <summary>
        /// An event handler for validation events of the VLAN tag text box.
        /// </summary>
        void vlanId_TextChanged(object sender, EventArgs e)
        {
            string tag = vlanTagBox.Text.Trim();
            ushort t = 0;
            bool f = ushort.TryParse(tag, out t);
            // A tag that parses is still rejected when it is out of range or already in use.
            if (f) f = IsValidTag(t);

            if (f)
            {
                // Must run before _VLANTag changes, because SetVLANName compares the name with the
                // default for the old tag to decide whether the user customised it.
                SetVLANName(t, false);                
                _VLANTag = t;
                vlanTagBox.ForceError = false;
            }
            else
            {
                // An invalid entry leaves _VLANTag at its last valid value and only marks the box
                // as an error.
                vlanTagBox.ForceError = true;
            }
            CheckControlStates();
        }

        #endregion

        #region Properties and static helpers
        /// <summary>
        /// Obtain the VLAN tag id
        /// </summary>
        internal ushort VLANTag
        {
            get 
            {
                return _VLANTag;
            }
        }

        /// <summary>
        /// Obtain the VLAN name
        /// </summary>
        internal string VLANName
        { 
            get
            {
                // Returned untrimmed, although the default-name comparison trims it.
                return vlanName.Text; 
            }
        }

        internal bool VLANEnabled
        {
            get
            {
                return vlanEnabled.Checked;
            }
        }

        internal bool Priority
        {
            get
            {
                return priorityEnabled.Checked;
            }
        }

        internal bool UseDHCP
        {
            get
            {
                return useDHCP.Checked;
            }
        }

        /// <summary>
        /// These three read the address fields whether or not UseDHCP is set.
        /// </summary>
        internal string IPAddress
        {
            get
            {
                return this.address.DottedAddress;
            }
        }
        internal string IPMask
        {
            get
            {
                return this.mask.DottedAddress;
            }
        }
        internal string IPGateway
        {
            get
            {
                return this.gateway.DottedAddress;
            }
        }

        /// <summary>
        /// Helper method to extract a list of VLAN tags from the given array of models.
        /// The typical use case is to use this to produce a list of excluded values when adding a new VLAN,
        /// so that duplicate VLAN's can be identified earlier.
        /// </summary>
        /// <param name="vlans"> A collection of Vlan models.</param>
        /// <returns> An array of VLAN tags extracted from the Vlans</returns>
        internal static ushort[] GetTagSet(Vlan[] vlans)
        {
            // A null input gives an empty array; otherwise order and duplicates are kept, and Init
            // removes the duplicates later.
            if (vlans == null)
            {
                return new ushort[0];
            }
            ushort[] retval = new ushort[vlans.Length];
            for (int i = 0; i < vlans.Length; i++)
            {
                retval[i] = vlans[i].VLANTag;
            }
            return retval;
        }

        #endregion

        #region Event Handlers

        void ok_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        void radTagID_CheckedChanged(object sender, EventArgs e)
        {
            // Re-reads the box when tagged mode is chosen, because selecting untagged set _VLANTag
            // to 0.
            vlanTagBox.Enabled = radTagID.Checked;
            if (radTagID.Checked)
            {
                vlanTagBox.Focus();
                string tag = vlanTagBox.Text.Trim();
                ushort t;
                if (!ushort.TryParse(tag, out t) || !IsValidTag(t))
                {
                    vlanTagBox.ForceError = true;
                }
                else
                {
                    _VLANTag = t;
                    vlanTagBox.ForceError = false;
                }
                CheckControlStates();
            }
        }

        void radUntagged_CheckedChanged(object sender, EventArgs e)
        {
            // Only the checked transition sets 0; switching back to tagged is handled by
            // radTagID_CheckedChanged.
            if (radUntagged.Checked)
            {
                _VLANTag = 0;
            }
        }

        /// <summary>
        /// Tag 0 always fails this range check, so untagged mode is chosen only through its radio
        /// button.
        /// </summary>
        bool IsValidTag(ushort id)
        {
            // Tags must be in the range 1..4094
            if ((id < Const.MinTag) || (id > Const.MaxTag)) return false;

            // The tag must not already be in use
            if (_existingTags != null)
            {
                return (! _existingTags.ContainsKey(id));
            }
            else
            {
                return true;
            }
        }

        void vlanEnabled_CheckedChanged(object sender, EventArgs e)
        {
            bool chk = vlanEnabled.Checked;
            if (_existingTags != null)
            {
                // Untagged mode needs VLAN awareness on and tag 0 not already used by the group.
                radUntagged.Enabled = chk && !_existingTags.ContainsKey(0);
            }
            else
            {
                radUntagged.Enabled = chk;
            }
            radTagID.Enabled = chk;
            vlanTagBox.Enabled = chk;
            CheckControlStates();
        }
    
        void vlanTagText_Enter(object sender, EventArgs e)
        {
            // Entering the box selects tagged mode, which raises radTagID_CheckedChanged to
            // revalidate the tag.
            radTagID.Checked = true;
            CheckControlStates();
        }

        private void vlanName_TextChanged_1(object sender, EventArgs e)
        {
            CheckControlStates();
        }

        bool vlanTagBox_EscapePressed(SamTextBox sender, bool error)
        {
            return false;
        }

        private void useDHCP_CheckedChanged(object sender, EventArgs e)
        {
            // The static address fields are usable only while automatic addressing is unchecked.
            bool chk = !useDHCP.Checked;
            this.address.Enabled = chk;
            this.mask.Enabled = chk;
            this.gateway.Enabled = chk;
        }

        private void address_Leave(object sender, EventArgs e)
        {
            // Fills in the suggested mask only if an address was entered and the mask is still
            // empty, so a mask the user typed is never replaced.
            if (this.address.Address != 0 && this.mask.Address == 0)
            {
                this.mask.Address = address.SuggestedMask;
            }
            this.CheckControlStates();
        }
        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button ok;
        private System.Windows.Forms.Button cancel;
        private SamTextBox vlanTagBox;
        private System.Windows.Forms.GroupBox vlanOptionBox;
        private System.Windows.Forms.RadioButton radUntagged;
        private System.Windows.Forms.RadioButton radTagID;
        private SamTextBox vlanName;
        private System.Windows.Forms.CheckBox vlanEnabled;
        private System.Windows.Forms.CheckBox priorityEnabled;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label adapterName;
        private System.Windows.Forms.GroupBox vlanNameBox;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label lblExistingVlans;
        /// <summary>
        /// Its Tick is wired to ok_Click, so once started it closes the dialog with OK after 1000
        /// ms.
        /// </summary>
        private System.Windows.Forms.Timer testingTimer;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.CheckBox useDHCP;
        private IP4address address;
        private System.Windows.Forms.Label gatewayLabel;
        private IP4address mask;
        private System.Windows.Forms.Label maskLabel;
        private IP4address gateway;
        private System.Windows.Forms.Label addressLabel;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is released here; the controls are disposed
            // through the base form.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.RichTextBox richTextBox1;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddVLANDialog));
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.vlanOptionBox = new System.Windows.Forms.GroupBox();
            this.lblExistingVlans = new System.Windows.Forms.Label();
            this.vlanEnabled = new System.Windows.Forms.CheckBox();
            this.radTagID = new System.Windows.Forms.RadioButton();
            this.radUntagged = new System.Windows.Forms.RadioButton();
            this.vlanTagBox = new SamTextBox();
            this.priorityEnabled = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.adapterName = new System.Windows.Forms.Label();
            this.vlanNameBox = new System.Windows.Forms.GroupBox();
            this.vlanName = new SamTextBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.testingTimer = new System.Windows.Forms.Timer(this.components);
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.useDHCP = new System.Windows.Forms.CheckBox();
            this.address = new IP4address();
            this.gatewayLabel = new System.Windows.Forms.Label();
            this.mask = new IP4address();
            this.addressLabel = new System.Windows.Forms.Label();
            this.maskLabel = new System.Windows.Forms.Label();
            this.gateway = new IP4address();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            richTextBox1 = new System.Windows.Forms.RichTextBox();
            System.Windows.Forms.PictureBox pictureBox1 = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).BeginInit();
            this.vlanOptionBox.SuspendLayout();
            this.vlanNameBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // richTextBox1
            // 
            richTextBox1.BackColor = System.Drawing.SystemColors.Control;
            richTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            richTextBox1.Location = new System.Drawing.Point(124, 349);
            richTextBox1.Name = "richTextBox1";
            richTextBox1.ReadOnly = true;
            richTextBox1.Size = new System.Drawing.Size(418, 81);
            richTextBox1.TabIndex = 17;
            richTextBox1.TabStop = false;
            richTextBox1.Text = resources.GetString("richTextBox1.Text");
            // 
            // pictureBox1
            // 
            pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            pictureBox1.Image = Branding.DialogImagePlaceholder100x420;
            pictureBox1.Location = new System.Drawing.Point(11, 11);
            pictureBox1.Name = "pictureBox1";
            pictureBox1.Size = new System.Drawing.Size(100, 420);
            pictureBox1.TabIndex = 20;
            pictureBox1.TabStop = false;
            // 
            // ok
            // 
            this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok.Enabled = false;
            this.ok.Location = new System.Drawing.Point(388, 437);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 23);
            this.ok.TabIndex = 11;
            this.ok.Text = "Ok";
            this.ok.UseVisualStyleBackColor = true;
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // cancel
            // 
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Location = new System.Drawing.Point(469, 437);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 12;
            this.cancel.Text = "Cancel";
            this.cancel.UseVisualStyleBackColor = true;
            // 
            // vlanOptionBox
            // 
            this.vlanOptionBox.Controls.Add(this.lblExistingVlans);
            this.vlanOptionBox.Controls.Add(this.vlanEnabled);
            this.vlanOptionBox.Controls.Add(this.radTagID);
            this.vlanOptionBox.Controls.Add(this.radUntagged);
            this.vlanOptionBox.Controls.Add(this.vlanTagBox);
            this.vlanOptionBox.Location = new System.Drawing.Point(0, 215);
            this.vlanOptionBox.Margin = new System.Windows.Forms.Padding(0, 3, 0, 0);
            this.vlanOptionBox.Name = "vlanOptionBox";
            this.vlanOptionBox.Size = new System.Drawing.Size(418, 119);
            this.vlanOptionBox.TabIndex = 11;
            this.vlanOptionBox.TabStop = false;
            this.vlanOptionBox.Text = "Do you want to support VLAN tagging?";
            // 
            // lblExistingVlans
            // 
            this.lblExistingVlans.Location = new System.Drawing.Point(53, 92);
            this.lblExistingVlans.Name = "lblExistingVlans";
            this.lblExistingVlans.Size = new System.Drawing.Size(345, 19);
            this.lblExistingVlans.TabIndex = 6;
            // 
            // vlanEnabled
            // 
            this.vlanEnabled.AutoSize = true;
            this.vlanEnabled.Checked = true;
            this.vlanEnabled.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vlanEnabled.Location = new System.Drawing.Point(17, 22);
            this.vlanEnabled.Name = "vlanEnabled";
            this.vlanEnabled.Size = new System.Drawing.Size(144, 17);
            this.vlanEnabled.TabIndex = 7;
            this.vlanEnabled.Text = "Enable VLAN awareness";
            this.vlanEnabled.UseVisualStyleBackColor = true;
            this.vlanEnabled.CheckedChanged += new System.EventHandler(this.vlanEnabled_CheckedChanged);
            // 
            // radTagID
            // 
            this.radTagID.AutoSize = true;
            this.radTagID.Checked = true;
            this.radTagID.Location = new System.Drawing.Point(35, 68);
            this.radTagID.Name = "radTagID";
            this.radTagID.Size = new System.Drawing.Size(169, 17);
            this.radTagID.TabIndex = 9;
            this.radTagID.TabStop = true;
            this.radTagID.Text = "Pass traffic tagged with VLAN ";
            this.radTagID.UseVisualStyleBackColor = true;
            this.radTagID.CheckedChanged += new System.EventHandler(this.radTagID_CheckedChanged);
            // 
            // radUntagged
            // 
            this.radUntagged.AutoSize = true;
            this.radUntagged.Location = new System.Drawing.Point(35, 45);
            this.radUntagged.Name = "radUntagged";
            this.radUntagged.Size = new System.Drawing.Size(287, 17);
            this.radUntagged.TabIndex = 8;
            this.radUntagged.Text = "Only pass traffic without a VLAN tag or with VLAN tag 0";
            this.radUntagged.UseVisualStyleBackColor = true;
            this.radUntagged.CheckedChanged += new System.EventHandler(this.radUntagged_CheckedChanged);
            // 
            // vlanTagBox
            // 
            this.vlanTagBox.BackColor = System.Drawing.SystemColors.Window;
            this.vlanTagBox.BadChar = new char[] { '\'', '"', '!', '\\', '/', '#', '*', '&', '%' };
            this.vlanTagBox.EmptyIsError = true;
            this.vlanTagBox.ForceError = false;
            this.vlanTagBox.Location = new System.Drawing.Point(210, 67);
            this.vlanTagBox.Name = "vlanTagBox";
            this.vlanTagBox.Size = new System.Drawing.Size(37, 20);
            this.vlanTagBox.TabIndex = 10;
            this.vlanTagBox.Text = "1";
            this.vlanTagBox.Enter += new System.EventHandler(this.vlanTagText_Enter);
            this.vlanTagBox.TextChanged += new System.EventHandler(this.vlanId_TextChanged);
            // 
            // priorityEnabled
            // 
            this.priorityEnabled.AutoSize = true;
            this.priorityEnabled.ImageAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.priorityEnabled.Location = new System.Drawing.Point(17, 22);
            this.priorityEnabled.Name = "priorityEnabled";
            this.priorityEnabled.Size = new System.Drawing.Size(175, 17);
            this.priorityEnabled.TabIndex = 6;
            this.priorityEnabled.Text = "Enable traffic priority awareness";
            this.priorityEnabled.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.priorityEnabled.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(33, 370);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 9;
            this.label1.Text = "Adapter:";
            this.label1.Visible = false;
            // 
            // adapterName
            // 
            this.adapterName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.adapterName.Location = new System.Drawing.Point(12, 370);
            this.adapterName.Name = "adapterName";
            this.adapterName.Size = new System.Drawing.Size(68, 21);
            this.adapterName.TabIndex = 14;
            this.adapterName.Text = "some name";
            this.adapterName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.adapterName.Visible = false;
            // 
            // vlanNameBox
            // 
            this.vlanNameBox.Controls.Add(this.vlanName);
            this.vlanNameBox.Location = new System.Drawing.Point(0, 3);
            this.vlanNameBox.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.vlanNameBox.Name = "vlanNameBox";
            this.vlanNameBox.Size = new System.Drawing.Size(418, 54);
            this.vlanNameBox.TabIndex = 15;
            this.vlanNameBox.TabStop = false;
            this.vlanNameBox.Text = "What do you want to call the VLAN?";
            // 
            // vlanName
            // 
            this.vlanName.BackColor = System.Drawing.Color.Salmon;
            this.vlanName.BadChar = new char[] { '\'', '"', '!', '\\', '/', '#', '*', '&', '%' };
            this.vlanName.EmptyIsError = true;
            this.vlanName.ForceError = false;
            this.vlanName.Location = new System.Drawing.Point(17, 22);
            this.vlanName.Name = "vlanName";
            this.vlanName.Size = new System.Drawing.Size(380, 20);
            this.vlanName.TabIndex = 1;
            this.vlanName.TextChanged += new System.EventHandler(this.vlanName_TextChanged_1);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.priorityEnabled);
            this.groupBox1.Location = new System.Drawing.Point(0, 160);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(418, 49);
            this.groupBox1.TabIndex = 16;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Would you like support for priority traffic?";
            // 
            // testingTimer
            // 
            this.testingTimer.Interval = 1000;
            this.testingTimer.Tick += new System.EventHandler(this.ok_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.useDHCP);
            this.groupBox2.Controls.Add(this.address);
            this.groupBox2.Controls.Add(this.gatewayLabel);
            this.groupBox2.Controls.Add(this.mask);
            this.groupBox2.Controls.Add(this.addressLabel);
            this.groupBox2.Controls.Add(this.maskLabel);
            this.groupBox2.Controls.Add(this.gateway);
            this.groupBox2.Location = new System.Drawing.Point(0, 63);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(0, 3, 0, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(418, 91);
            this.groupBox2.TabIndex = 22;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "IP Address";
            this.groupBox2.Visible = false;
            // 
            // useDHCP
            // 
            this.useDHCP.AutoSize = true;
            this.useDHCP.Checked = true;
            this.useDHCP.CheckState = System.Windows.Forms.CheckState.Checked;
            this.useDHCP.Location = new System.Drawing.Point(17, 19);
            this.useDHCP.Name = "useDHCP";
            this.useDHCP.Size = new System.Drawing.Size(185, 17);
            this.useDHCP.TabIndex = 2;
            this.useDHCP.Text = "IP address automatically assigned";
            this.useDHCP.UseVisualStyleBackColor = true;
            this.useDHCP.CheckedChanged += new System.EventHandler(this.useDHCP_CheckedChanged);
            // 
            // address
            // 
            this.address.Address = 0u;
            this.address.BackColor = System.Drawing.SystemColors.Window;
            this.address.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.address.DottedAddress = "0.0.0.0";
            this.address.Enabled = false;
            this.address.FaultColor = System.Drawing.Color.LightSalmon;
            this.address.IsSubnetMask = false;
            this.address.Location = new System.Drawing.Point(90, 39);
            this.address.MaximumSize = new System.Drawing.Size(112, 20);
            this.address.MinimumSize = new System.Drawing.Size(112, 20);
            this.address.Name = "address";
            this.address.Size = new System.Drawing.Size(112, 20);
            this.address.TabIndex = 3;
            this.address.Leave += new System.EventHandler(this.address_Leave);
            // 
            // gatewayLabel
            // 
            this.gatewayLabel.AutoSize = true;
            this.gatewayLabel.Enabled = false;
            this.gatewayLabel.Location = new System.Drawing.Point(34, 67);
            this.gatewayLabel.Name = "gatewayLabel";
            this.gatewayLabel.Size = new System.Drawing.Size(52, 13);
            this.gatewayLabel.TabIndex = 4;
            this.gatewayLabel.Text = "Gateway:";
            // 
            // mask
            // 
            this.mask.Address = 0u;
            this.mask.BackColor = System.Drawing.SystemColors.Window;
            this.mask.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.mask.DottedAddress = "0.0.0.0";
            this.mask.Enabled = false;
            this.mask.FaultColor = System.Drawing.Color.LightSalmon;
            this.mask.IsSubnetMask = true;
            this.mask.Location = new System.Drawing.Point(258, 39);
            this.mask.MaximumSize = new System.Drawing.Size(112, 20);
            this.mask.MinimumSize = new System.Drawing.Size(112, 20);
            this.mask.Name = "mask";
            this.mask.Size = new System.Drawing.Size(112, 20);
            this.mask.TabIndex = 4;
            // 
            // addressLabel
            // 
            this.addressLabel.AutoSize = true;
            this.addressLabel.Enabled = false;
            this.addressLabel.Location = new System.Drawing.Point(34, 45);
            this.addressLabel.Name = "addressLabel";
            this.addressLabel.Size = new System.Drawing.Size(48, 13);
            this.addressLabel.TabIndex = 4;
            this.addressLabel.Text = "Address:";
            // 
            // maskLabel
            // 
            this.maskLabel.AutoSize = true;
            this.maskLabel.Enabled = false;
            this.maskLabel.Location = new System.Drawing.Point(211, 45);
            this.maskLabel.Name = "maskLabel";
            this.maskLabel.Size = new System.Drawing.Size(44, 13);
            this.maskLabel.TabIndex = 4;
            this.maskLabel.Text = "Subnet:";
            // 
            // gateway
            // 
            this.gateway.Address = 0u;
            this.gateway.BackColor = System.Drawing.SystemColors.Window;
            this.gateway.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gateway.DottedAddress = "0.0.0.0";
            this.gateway.Enabled = false;
            this.gateway.FaultColor = System.Drawing.Color.LightSalmon;
            this.gateway.IsSubnetMask = false;
            this.gateway.Location = new System.Drawing.Point(90, 63);
            this.gateway.MaximumSize = new System.Drawing.Size(112, 20);
            this.gateway.MinimumSize = new System.Drawing.Size(112, 20);
            this.gateway.Name = "gateway";
            this.gateway.Size = new System.Drawing.Size(112, 20);
            this.gateway.TabIndex = 5;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.vlanNameBox);
            this.flowLayoutPanel1.Controls.Add(this.groupBox2);
            this.flowLayoutPanel1.Controls.Add(this.groupBox1);
            this.flowLayoutPanel1.Controls.Add(this.vlanOptionBox);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(124, 11);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(421, 335);
            this.flowLayoutPanel1.TabIndex = 23;
            // 
            // AddVLANDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(554, 466);
            this.ControlBox = false;
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(pictureBox1);
            this.Controls.Add(richTextBox1);
            this.Controls.Add(this.adapterName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.cancel);
            this.Controls.Add(this.ok);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "AddVLANDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Add a new VLAN to a team";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(pictureBox1)).EndInit();
            this.vlanOptionBox.ResumeLayout(false);
            this.vlanOptionBox.PerformLayout();
            this.vlanNameBox.ResumeLayout(false);
            this.vlanNameBox.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
