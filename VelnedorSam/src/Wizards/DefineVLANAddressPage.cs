/*
 * Lets the user give each VLAN or team entry of a shared VLANDataCollection a DHCP or static IPv4
 * address, mask and gateway, and reports through AllowNext whether every entry is valid. Each list
 * row's Tag holds its entry, and the selection is copied into _items.SelectedItem. The fields read
 * and write that item through the SelectedItem* properties. Showing the page rebuilds the list,
 * and changing the selection or the DHCP box reloads the fields. Leaving a field stores its value,
 * its Validating handler then sets an error or info icon, and SetValidity turns the icons into the
 * item's valid flag, row icon and Next state.
 */
namespace Velnedor.Sam.Wizards {
    using System;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Text;
    using Velnedor;

    public class DefineVLANAddressPage : Velnedor.Controls.WizardPage {
        const int BlankImageIndex = 0;
        const int ErrorImageIndex = 1;

        /// <summary>
        /// Set once in Init and never replaced. Every handler reads and writes the selected entry
        /// through it, so its SelectedItem must track the list's selection.
        /// </summary>
        VLANDataCollection _items;
        System.ComponentModel.IContainer components;
        private CheckBox dhcp;
        private ImageList buttonImages;
        private ToolTip toolTip;
        private Velnedor.Controls.Ip4Address address;
        private Velnedor.Controls.Ip4Address subnet;
        private Label subnetLabel;
        private Label addressLabel;
        private GroupBox details;
        private ListView vlanList;
        private ColumnHeader nameCol;
        /// <summary>
        /// Two providers split the icons: addressError marks bad or incomplete values, and
        /// addressInfo, with its own icon, marks a blank field awaiting input. SetError and SetInfo
        /// keep at most one of them on any control.
        /// </summary>
        private ErrorProvider addressError;
        private Velnedor.Controls.Ip4Address gateway;
        private Label gatewayLabel;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label topText;
        private Label label3;
        private ErrorProvider addressInfo;
        private ImageList vlanListImages;
        private Button debugStatic;

        /// <summary>
        /// One-shot flag: it is cleared the first time a duplicate address is reported, so later
        /// duplicates show no message box.
        /// </summary>
        bool _showWarning = true;
    
        public DefineVLANAddressPage() {
            Init(null);
        }

        internal DefineVLANAddressPage(VLANDataCollection coll) {
            Init(coll);
        }

        void Init(VLANDataCollection coll) {
            // The collection is required. A null collection always throws here, before any
            // controls are created.
            if(coll == null)
                throw new ArgumentNullException("coll");

            // The controls exist only after this call, so it must come before the debugStatic and
            // field-range lines below.
            InitializeComponent();

            // The button is also taken out of the page's own collection, so the user never sees
            // it.
            debugStatic.Visible = false;
            Controls.Remove(debugStatic);

            _items = coll;

            // any IP address but our own network configuration class will reject class E network addresses
            address.SetFieldRange(0, 1, 223);
            gateway.SetFieldRange(0, 1, 223);
        }

        /// <summary>
        /// Builds the list once the page loads; OnVisibleChanged rebuilds it on every later
        /// showing.
        /// </summary>
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            RefreshList();
        }

        protected override void OnVisibleChanged(EventArgs e) {
            base.OnVisibleChanged(e);

            // The list is rebuilt each time the page is shown, so it reflects the collection's
            // current contents.
            if(Visible) {
                // Rebuilding also selects the first row again, so a selection made on an earlier
                // visit is not kept.
                RefreshList();
                // Loads the detail fields for the row that RefreshList just selected.
                SetControls();
            }
        }

        int ListSelection {
            get {
                // Zero or several selected rows both give -1. With MultiSelect off, -1 means that
                // no row is selected.
                if(vlanList.SelectedIndices.Count != 1)
                    return -1;

                return vlanList.SelectedIndices[0];
            }

            // Every item is deselected first, so at most one item ends up selected. Passing -1
            // clears the collection's selected item as well.
            set {
                foreach(ListViewItem item in vlanList.Items)
                    item.Selected = false;

                // The value must be -1 or a valid row index; any other number makes the Items
                // indexer throw ArgumentOutOfRangeException.
                if(value != -1) {
                    vlanList.Items[value].Selected = true;
                    _items.SelectedItem = (VLANDataCollection.VLANData)vlanList.Items[value].Tag;
                }
                else {
                    _items.SelectedItem = null;
                }
            }
        }

        /// <summary>
        /// Rebuilds the rows from the collection, selects the first row, and rewrites the intro
        /// text and group title to match how many rows are shown. Example: with three rows shown,
        /// the intro reads "The VLANs may each be assigned a static IP address by you, ..." and the
        /// group is titled for the selected VLAN. With no rows, the list stays visible and the
        /// plural wording is used.
        /// </summary>
        void RefreshList() {
            vlanList.Items.Clear();

            foreach(VLANDataCollection.VLANData data in _items.Items) {
                if(data.Delete)
                    continue;

                // Existing items are shown only if they are the default (team) item. Deleted items
                // are never shown.
                if(data.Existing && data.IsDefault == false)
                    continue;

                // The Tag carries the entry itself, so ListSelection and the selection handler can
                // map a row back to its entry.
                ListViewItem item = new ListViewItem(data.ToString());
                item.Tag = data;
                // These indices must match the image order in vlanListImages: 0 is blank, 1 is
                // error.
                item.ImageIndex = data.IsValid ? BlankImageIndex : ErrorImageIndex;
                item.ToolTipText = data.IsValid ? string.Empty : "The IP addresses and/or subnet mask require attention.";
                vlanList.Items.Add(item);
            }

            // Selecting the first item stores it as the collection's selection, so the details box
            // has an item to show.
            if(vlanList.Items.Count > 0)
                ListSelection = 0;

            // hide the list when there is just a single item
            vlanList.Visible = vlanList.Items.Count != 1;

            StringBuilder text = new StringBuilder();

            if(vlanList.Items.Count == 1) {
                if(_items.Items[0].IsDefault) {
                    text.Append("The team may");
                    details.Text = "Team IP address settings";
                }
                else {
                    text.Append("The VLAN may");
                    details.Text = "VLAN IP address settings";
                }
            }
            else {
                text.Append("The VLANs may each");
                details.Text = "Selected VLAN IP address settings";
            }

            text.Append(" be assigned a static IP address by you, or you may leave it to the system to dynamically assign the address.");

            topText.Text = text.ToString();
        }

        void SetControls() {
            // the details box is disabled while no single item is selected
            if(ListSelection == -1) {
                // Disabling the group box also disables every field inside it. The fields keep
                // whatever they last showed.
                details.Enabled = false;
                return;
            }
            else {
                details.Enabled = true;
            }

            // Setting Checked to a different value raises CheckedChanged, so dhcp_CheckedChanged
            // runs here, stores the same value back and calls SetControls again. That nested call
            // finds Checked unchanged and raises no further event.
            dhcp.Checked = _items.SelectedItemDHCP;
            // Static address fields are editable only when DHCP is off. The Enabled state is then
            // used below to decide whether to load values or clear them.
            addressLabel.Enabled = address.Enabled = subnetLabel.Enabled = subnet.Enabled = gateway.Enabled = gatewayLabel.Enabled = !dhcp.Checked;

            // Because details was just enabled, a field's Enabled here equals !dhcp.Checked.
            if(address.Enabled) {
                address.Address = _items.SelectedItemIPv4AddressValue;
                // This re-runs validation on the newly loaded value, so the icons match the item
                // just selected and not the previous one.
                address.DoValidation();
            }
            else {
                // Fields of a DHCP item are cleared and their icons removed, so stale static
                // values are not shown.
                address.Clear();
                ResetError(address);
            }

            if(subnet.Enabled) {
                subnet.Address = _items.SelectedItemIPv4SubnetValue;
                subnet.DoValidation();
            }
            else {
                subnet.Clear();
                ResetError(subnet);
            }

            if(gateway.Enabled) {
                gateway.Address = _items.SelectedItemIPv4GatewayValue;
                gateway.DoValidation();
            }
            else {
                gateway.Clear();
                ResetError(gateway);
            }
        }

        private void vlanList_SelectedIndexChanged(object sender, EventArgs e) {
            // With MultiSelect off, at most one index is selected. An empty selection clears the
            // collection's selected item.
            if(vlanList.SelectedIndices.Count == 0)
                _items.SelectedItem = null;
            else
                _items.SelectedItem = (VLANDataCollection.VLANData)vlanList.Items[vlanList.SelectedIndices[0]].Tag;
            // Reloads the fields, or disables the details box when the selection was cleared.
            SetControls();
        }

        private void dhcp_CheckedChanged(object sender, EventArgs e) {
            // Store the choice before SetControls, because SetControls reads SelectedItemDHCP back
            // to set the checkbox.
            _items.SelectedItemDHCP = dhcp.Checked;

            SetControls();
            // SetValidity runs after SetControls, because it reads the icons that SetControls has
            // just cleared or revalidated.
            SetValidity();
        }

        /// <summary>
        /// Leave fires before Validating, so the typed value is stored in the collection even when
        /// validation then flags it.
        /// </summary>
        private void address_Leave(object sender, EventArgs e) {
            // make a reasonable guess for the subnet mask to give the user a head start
            if(subnet.Blank && !address.AnyBlank)
                subnet.Text = address.SuggestedIPv4Mask;

            // Store the value before the duplicate check, which compares against the values held
            // in the collection.
            _items.SelectedItemIPv4AddressValue = address.Address;

            ShowDuplicateWarning(address.Address);
        }

        /// <summary>
        /// The gateway is stored as it stands, blank or not. gateway_Validating runs after this and
        /// only sets icons.
        /// </summary>
        private void gateway_Leave(object sender, EventArgs e) {
            _items.SelectedItemIPv4GatewayValue = gateway.Address;
        }

        /// <summary>
        /// ErrorProvider.GetError returns the message set for the control; an empty message means
        /// no icon is shown.
        /// </summary>
        bool HasError(Control c) {
            return string.IsNullOrEmpty(addressError.GetError(c)) == false;
        }

        bool HasInfo(Control c) {
            return string.IsNullOrEmpty(addressInfo.GetError(c)) == false;
        }

        bool HasIcon(Control c) {
            return HasError(c) || HasInfo(c);
        }

        /// <summary>
        /// Setting an empty message removes a provider's icon. Both providers are checked, because
        /// a control may carry either icon.
        /// </summary>
        void ResetError(Control c) {
            if(HasError(c))
                addressError.SetError(c, string.Empty);
            if(HasInfo(c))
                addressInfo.SetError(c, string.Empty);
        }

        void SetError(Control c, string msg) {
            // The error and info providers are mutually exclusive per control: setting one always
            // clears both first. An empty message leaves the control with no icon.
            ResetError(c);

            if(string.IsNullOrEmpty(msg) == false) {
                addressError.SetError(c, msg);
            }
        }

        /// <summary>
        /// Works like SetError but uses the info provider, so the control ends with only the info
        /// icon, or with no icon for an empty message.
        /// </summary>
        void SetInfo(Control c, string msg) {
            ResetError(c);

            if(string.IsNullOrEmpty(msg) == false)
                addressInfo.SetError(c, msg);
        }

        void SetValidity() {
            // A DHCP item is always valid. Otherwise the address and mask must show no icon at
            // all: the blank-field info prompt counts as invalid just as an error does. A blank
            // gateway is accepted even if it still shows an icon. With no VLAN selected, as when
            // the wizard closes before this page is shown, there is no item to mark.
            if(_items.SelectedItem != null)
                _items.SelectedItemValid = ( dhcp.Checked ||
                                        (HasIcon(address) == false && HasIcon(subnet) == false &&
                                        ( gateway.Blank || HasIcon(gateway) == false)));

            // Only the selected row's icon and tooltip are updated here. Other rows keep the ones
            // RefreshList gave them.
            if(vlanList.SelectedIndices.Count == 1) {
                if(_items.SelectedItemValid) {
                    vlanList.SelectedItems[0].ImageIndex = BlankImageIndex;
                    vlanList.SelectedItems[0].ToolTipText = string.Empty;
                }
                else {
                    vlanList.SelectedItems[0].ImageIndex = ErrorImageIndex;
                    vlanList.SelectedItems[0].ToolTipText = "The IP addresses and/or subnet mask require attention.";
                }
            }

            // The whole collection, not just the selected entry, decides the value passed to
            // AllowNext.
            AllowNext(AllItemsValid());
        }

        void ShowDuplicateWarning(uint addr) {
            if(_showWarning == false)
                return;

            int matching = 0;

            foreach(VLANDataCollection.VLANData data in _items.Items) {
                if(data.IPAddressValue == addr)
                    matching++;
            }

            // The count includes the item itself and deleted items, so 2 means one other entry
            // shares the address. The warning shows at most once for the life of the page, because
            // _showWarning is never set back to true.
            if(matching >= 2) {
                _showWarning = false;
                MessageBox.Show(this, "You have defined two VLANs with the same IP address. This is usually an error which should be corrected.", "Possible IP Address Problem", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        /// <summary>
        /// An empty collection counts as valid. Deleted and hidden existing items are also checked,
        /// so they can still block Next.
        /// </summary>
        bool AllItemsValid() {
            // are all the VLANs valid
            bool allItemsValid = true;

            foreach(VLANDataCollection.VLANData data in _items.Items) {
                if(data.IsValid == false)
                    allItemsValid = false;
            }

            return allItemsValid;
        }

        /// <summary>
        /// A blank field gets an info icon rather than an error icon. SetValidity still treats it
        /// as invalid, because HasIcon checks both providers.
        /// </summary>
        void ValidateAddress(Velnedor.Controls.Ip4Address addr, bool subnet) {

            // The checks run in order, and the first failure sets its icon and returns. Only a
            // value that passes all of them reaches ResetError at the end.
            if(addr.Blank) {
                SetInfo(addr, subnet ? "Please provide a valid mask" : "Please provide a valid address\r\nValid IP addresses are in the range 1.0.0.0 to 223.255.255.255.");
                return;
            }

            // Blank is tested first, so this error applies only to values that are not Blank.
            if(addr.AnyBlank) {
                SetError(addr, subnet ? "Please complete the mask" : "Please complete the address");
                return;
            }

            // the mask is more involved
            if(subnet == false) {
                uint addrValue = addr.Address;

                // check it only uses class A => C
                if(Utilities.IsValidIPv4Address(addrValue) == false) {
                    SetError(addr, "Valid IP addresses are in the range 1.0.0.0 to 223.255.255.255");
                    return;
                }
            }
            else {
                if(addr.IsValidSubnet == false) {
                    SetError(addr, "This is not a valid subnet mask.\r\nExamples of valid masks are:\r\n 255.0.0.0, 255.255.0.0, 255.255.255.0");
                    return;
                }
            }

            ResetError(addr);
        }

        /// <summary>
        /// e.Cancel is never set, so focus always moves on. The icon and SetValidity report any
        /// problem instead.
        /// </summary>
        private void address_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            ValidateAddress(address, false);
            SetValidity();
        }

        private void subnet_Leave(object sender, EventArgs e) {
            _items.SelectedItemIPv4SubnetValue = subnet.Address;
        }

        private void vlanList_SizeChanged(object sender, EventArgs e) {
            // Leave room for a vertical scrollbar so the single column never forces a horizontal
            // one.
            nameCol.Width = vlanList.Width - SystemInformation.VerticalScrollBarWidth;
        }

        /// <summary>
        /// Like the other Validating handlers it never cancels, and SetValidity runs even when the
        /// mask check is skipped.
        /// </summary>
        private void subnet_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            // don't check the subnet if there is no address present
            if(address.Blank == false)
                ValidateAddress(subnet, true);

            SetValidity();
        }

        /// <summary>
        /// A filled-in gateway is checked by the same rules as the address, since ValidateAddress
        /// gets false for subnet.
        /// </summary>
        private void gateway_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            // gateway can be empty
            if (gateway.Blank)
                ResetError(gateway);
            else
                ValidateAddress(gateway, false);

            SetValidity();
        }

        private void debugStatic_Click(object sender, EventArgs e) {

        }

        /// <summary>
        /// components owns the image lists, the tooltip and both error providers created with it in
        /// InitializeComponent. The base call disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if(disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls and wires every event handler above. The flow panel
        /// stacks vlanList above details from the top down, so hiding the list in RefreshList moves
        /// the details box up. vlanListImages loads the blank image at index 0 and the error image
        /// at index 1, matching BlankImageIndex and ErrorImageIndex.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label label2;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DefineVLANAddressPage));
            this.topText = new System.Windows.Forms.Label();
            this.buttonImages = new System.Windows.Forms.ImageList(this.components);
            this.details = new System.Windows.Forms.GroupBox();
            this.debugStatic = new System.Windows.Forms.Button();
            this.gateway = new Velnedor.Controls.Ip4Address();
            this.gatewayLabel = new System.Windows.Forms.Label();
            this.subnet = new Velnedor.Controls.Ip4Address();
            this.subnetLabel = new System.Windows.Forms.Label();
            this.address = new Velnedor.Controls.Ip4Address();
            this.addressLabel = new System.Windows.Forms.Label();
            this.dhcp = new System.Windows.Forms.CheckBox();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.vlanList = new System.Windows.Forms.ListView();
            this.nameCol = new System.Windows.Forms.ColumnHeader();
            this.vlanListImages = new System.Windows.Forms.ImageList(this.components);
            this.addressError = new System.Windows.Forms.ErrorProvider(this.components);
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.label3 = new System.Windows.Forms.Label();
            this.addressInfo = new System.Windows.Forms.ErrorProvider(this.components);
            label2 = new System.Windows.Forms.Label();
            this.details.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addressError)).BeginInit();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addressInfo)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(25, 340);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(272, 13);
            label2.TabIndex = 4;
            label2.Text = "When you are ready to proceed, press the \"next\" button";
            // 
            // topText
            // 
            this.topText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.topText.Location = new System.Drawing.Point(25, 10);
            this.topText.Name = "topText";
            this.topText.Size = new System.Drawing.Size(388, 39);
            this.topText.TabIndex = 4;
            // 
            // buttonImages
            // 
            this.buttonImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("buttonImages.ImageStream")));
            this.buttonImages.TransparentColor = System.Drawing.Color.Magenta;
            this.buttonImages.Images.SetKeyName(0, "vlan_cr.bmp");
            this.buttonImages.Images.SetKeyName(1, "vlan_del.bmp");
            // 
            // details
            // 
            this.details.Controls.Add(this.debugStatic);
            this.details.Controls.Add(this.gateway);
            this.details.Controls.Add(this.gatewayLabel);
            this.details.Controls.Add(this.subnet);
            this.details.Controls.Add(this.subnetLabel);
            this.details.Controls.Add(this.address);
            this.details.Controls.Add(this.addressLabel);
            this.details.Controls.Add(this.dhcp);
            this.details.Location = new System.Drawing.Point(3, 100);
            this.details.Name = "details";
            this.details.Size = new System.Drawing.Size(328, 125);
            this.details.TabIndex = 8;
            this.details.TabStop = false;
            this.details.Text = "Details of the selected item";
            // 
            // debugStatic
            // 
            this.debugStatic.Location = new System.Drawing.Point(238, 42);
            this.debugStatic.Name = "debugStatic";
            this.debugStatic.Size = new System.Drawing.Size(75, 23);
            this.debugStatic.TabIndex = 10;
            this.debugStatic.Text = "Dbg: Static";
            this.debugStatic.UseVisualStyleBackColor = true;
            this.debugStatic.Click += new System.EventHandler(this.debugStatic_Click);
            // 
            // gateway
            // 
            this.gateway.Address = ((uint)(0u));
            this.gateway.AllowInternalTab = false;
            this.gateway.AutoHeight = true;
            this.gateway.BackColor = System.Drawing.SystemColors.Window;
            this.gateway.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.gateway.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.gateway.DefaultValue = ((uint)(0u));
            this.addressError.SetIconPadding(this.gateway, 2);
            this.addressInfo.SetIconPadding(this.gateway, 2);
            this.gateway.InitialValue = ((uint)(0u));
            this.gateway.Location = new System.Drawing.Point(104, 94);
            this.gateway.MaximumSize = new System.Drawing.Size(118, 20);
            this.gateway.MinimumSize = new System.Drawing.Size(87, 20);
            this.gateway.Name = "gateway";
            this.gateway.ReadOnly = false;
            this.gateway.Size = new System.Drawing.Size(118, 20);
            this.gateway.TabIndex = 8;
            this.gateway.Text = "...";
            this.gateway.Validating += new System.ComponentModel.CancelEventHandler(this.gateway_Validating);
            this.gateway.Leave += new System.EventHandler(this.gateway_Leave);
            // 
            // gatewayLabel
            // 
            this.gatewayLabel.AutoSize = true;
            this.gatewayLabel.Location = new System.Drawing.Point(26, 99);
            this.gatewayLabel.Name = "gatewayLabel";
            this.gatewayLabel.Size = new System.Drawing.Size(52, 13);
            this.gatewayLabel.TabIndex = 7;
            this.gatewayLabel.Text = "&Gateway:";
            // 
            // subnet
            // 
            this.subnet.Address = ((uint)(0u));
            this.subnet.AllowInternalTab = false;
            this.subnet.AutoHeight = true;
            this.subnet.BackColor = System.Drawing.SystemColors.Window;
            this.subnet.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.subnet.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.subnet.DefaultValue = ((uint)(0u));
            this.addressInfo.SetIconPadding(this.subnet, 2);
            this.addressError.SetIconPadding(this.subnet, 2);
            this.subnet.InitialValue = ((uint)(0u));
            this.subnet.Location = new System.Drawing.Point(104, 68);
            this.subnet.MaximumSize = new System.Drawing.Size(118, 20);
            this.subnet.MinimumSize = new System.Drawing.Size(87, 20);
            this.subnet.Name = "subnet";
            this.subnet.ReadOnly = false;
            this.subnet.Size = new System.Drawing.Size(118, 20);
            this.subnet.TabIndex = 6;
            this.subnet.Text = "...";
            this.subnet.Validating += new System.ComponentModel.CancelEventHandler(this.subnet_Validating);
            this.subnet.Leave += new System.EventHandler(this.subnet_Leave);
            // 
            // subnetLabel
            // 
            this.subnetLabel.AutoSize = true;
            this.subnetLabel.Location = new System.Drawing.Point(26, 73);
            this.subnetLabel.Name = "subnetLabel";
            this.subnetLabel.Size = new System.Drawing.Size(72, 13);
            this.subnetLabel.TabIndex = 5;
            this.subnetLabel.Text = "&Subnet mask:";
            // 
            // address
            // 
            this.address.Address = ((uint)(0u));
            this.address.AllowInternalTab = false;
            this.address.AutoHeight = true;
            this.address.BackColor = System.Drawing.SystemColors.Window;
            this.address.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.address.Cursor = System.Windows.Forms.Cursors.IBeam;
            this.address.DefaultValue = ((uint)(0u));
            this.addressError.SetIconPadding(this.address, 2);
            this.addressInfo.SetIconPadding(this.address, 2);
            this.address.InitialValue = ((uint)(0u));
            this.address.Location = new System.Drawing.Point(104, 42);
            this.address.MaximumSize = new System.Drawing.Size(118, 20);
            this.address.MinimumSize = new System.Drawing.Size(87, 20);
            this.address.Name = "address";
            this.address.ReadOnly = false;
            this.address.Size = new System.Drawing.Size(118, 20);
            this.address.TabIndex = 4;
            this.address.Text = "...";
            this.address.Validating += new System.ComponentModel.CancelEventHandler(this.address_Validating);
            this.address.Leave += new System.EventHandler(this.address_Leave);
            // 
            // addressLabel
            // 
            this.addressLabel.AutoSize = true;
            this.addressLabel.Location = new System.Drawing.Point(26, 47);
            this.addressLabel.Name = "addressLabel";
            this.addressLabel.Size = new System.Drawing.Size(61, 13);
            this.addressLabel.TabIndex = 3;
            this.addressLabel.Text = "&IP Address:";
            // 
            // dhcp
            // 
            this.dhcp.AutoSize = true;
            this.dhcp.Location = new System.Drawing.Point(8, 19);
            this.dhcp.Name = "dhcp";
            this.dhcp.Size = new System.Drawing.Size(287, 17);
            this.dhcp.TabIndex = 2;
            this.dhcp.Text = "The address will be &dynamically allocated (using DHCP)";
            this.dhcp.UseVisualStyleBackColor = true;
            this.dhcp.CheckedChanged += new System.EventHandler(this.dhcp_CheckedChanged);
            // 
            // vlanList
            // 
            this.vlanList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.nameCol});
            this.vlanList.FullRowSelect = true;
            this.vlanList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.vlanList.HideSelection = false;
            this.vlanList.Location = new System.Drawing.Point(3, 3);
            this.vlanList.MultiSelect = false;
            this.vlanList.Name = "vlanList";
            this.vlanList.ShowGroups = false;
            this.vlanList.ShowItemToolTips = true;
            this.vlanList.Size = new System.Drawing.Size(328, 91);
            this.vlanList.SmallImageList = this.vlanListImages;
            this.vlanList.TabIndex = 1;
            this.vlanList.UseCompatibleStateImageBehavior = false;
            this.vlanList.View = System.Windows.Forms.View.Details;
            this.vlanList.SelectedIndexChanged += new System.EventHandler(this.vlanList_SelectedIndexChanged);
            this.vlanList.SizeChanged += new System.EventHandler(this.vlanList_SizeChanged);
            // 
            // nameCol
            // 
            this.nameCol.Width = 240;
            // 
            // vlanListImages
            // 
            this.vlanListImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("vlanListImages.ImageStream")));
            this.vlanListImages.TransparentColor = System.Drawing.Color.Magenta;
            this.vlanListImages.Images.SetKeyName(0, "blank12x12.bmp");
            this.vlanListImages.Images.SetKeyName(1, "error16x16.bmp");
            // 
            // addressError
            // 
            this.addressError.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.addressError.ContainerControl = this;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.vlanList);
            this.flowLayoutPanel1.Controls.Add(this.details);
            this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(25, 107);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(342, 230);
            this.flowLayoutPanel1.TabIndex = 9;
            this.flowLayoutPanel1.WrapContents = false;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(25, 59);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(385, 43);
            this.label3.TabIndex = 10;
            this.label3.Text = "To assign IPv6 or additional IP addresses please use \"Network And Sharing Center\" or \"Network Connections\" from the Control Panel.";
            // 
            // addressInfo
            // 
            this.addressInfo.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.addressInfo.ContainerControl = this;
            this.addressInfo.Icon = ((System.Drawing.Icon)(resources.GetObject("addressInfo.Icon")));
            // 
            // DefineVLANAddressPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Caption = "Enter IP addresses";
            this.Controls.Add(this.label3);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.topText);
            this.Controls.Add(label2);
            this.Name = "DefineVLANAddressPage";
            this.Size = new System.Drawing.Size(438, 370);
            this.details.ResumeLayout(false);
            this.details.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.addressError)).EndInit();
            this.flowLayoutPanel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.addressInfo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
