/*
 * Lets the user build the list of VLANs the wizard will create or delete by editing a
 * VLANDataCollection shared with the other wizard pages. The list view mirrors the collection:
 * each row's Tag holds its VLANData, RefreshList rebuilds the rows and picks one, and
 * SelectionChanged makes that item the collection's SelectedItem, which SetControls loads into the
 * details box. Edits in the details go back through the collection's SelectedItem properties.
 * ItemChanged then recomputes tag conflicts, rewrites every row, reloads the details and re-checks
 * whether Next is allowed. Any code that sets a control must set _loading around it, or the change
 * handlers write the loaded values back.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velnedor.Controls;
using Velnedor.Efx;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam.Wizards
{
    /// <summary>
    /// The wizard page that lists the VLANs to create (tag and name). New VLANs are added to the
    /// collection and edited here; when adding to an existing group its VLANs are listed too and
    /// may be marked for deletion. A team may also keep or drop its own untagged adapter
    /// ("Default", tag 4095). Next is allowed once something is to be created or deleted and no
    /// tag or name clashes.
    /// </summary>
    public class DefineVLANsPage : WizardPage
    {
        /// <summary>
        /// Supplies HostVlansAvailable, the limit that SetControls compares with the number of new
        /// VLANs before it enables Add.
        /// </summary>
        EfxTarget _target;
        VLANDataCollection _vdc;
        /// <summary>
        /// When false, Add stays disabled whatever the host count says.
        /// </summary>
        bool _vlansAvailable;
        /// <summary>
        /// When false, marking any VLAN for deletion makes remoteWarning visible (see CheckPage).
        /// </summary>
        bool _isLocal;
        /// <summary>
        /// Gates the name field here and again in SetControls.
        /// </summary>
        bool _supportsNames;
        /// <summary>
        /// Set while SetControls loads the selected item, so the change handlers don't write back.
        /// </summary>
        bool _loading;

        private System.ComponentModel.IContainer components;
        private Label topText;
        private ListView vlanList;
        private ColumnHeader vlanCol;
        private ColumnHeader nameCol;
        private ColumnHeader actionCol;
        private Button addButton;
        private Button removeButton;
        private CheckBox includeDefault;
        private GroupBox details;
        private NumericUpDown tag;
        private TextBox name;
        private CheckBox priority;
        private CheckBox delete;
        private Label knownTags;
        private Label remoteWarning;
        private ErrorProvider errorProvider;

        /// <summary>
        /// Throws ArgumentNullException for a null target or collection; otherwise it only sets the
        /// top text and which controls are enabled or visible, and the list stays empty until the
        /// page is first shown.
        /// </summary>
        internal DefineVLANsPage(EfxTarget target, VLANDataCollection vdc, EFX_PortGroup.GroupTypeEnum type, bool vlansAvailable,
                                 bool isLocal, bool supportsCreateNetworkAdapterEx, bool adding)
        {
            if (target == null)
                throw new ArgumentNullException("target");
            if (vdc == null)
                throw new ArgumentNullException("vdc");

            _target = target;
            _vdc = vdc;
            _vlansAvailable = vlansAvailable;
            _isLocal = isLocal;
            _supportsNames = supportsCreateNetworkAdapterEx;

            InitializeComponent();

            // Adding to an existing group takes precedence over the team case when the text is
            // chosen.
            if (adding)
                topText.Text = "The VLANs that already exist are listed below. Tick \"Delete\" for any you want to remove, and add the new VLANs you want to create.";
            else if (Utilities.IsTeamType(type))
                topText.Text = "The team has its own adapter for traffic without a VLAN tag (\"Default\"). Add a VLAN for each tag the team should also carry.";
            else
                topText.Text = "Add a VLAN for each tag the network adapter should carry.";
            // Appended rather than assigned, so the text chosen above stays.
            if (!vlansAvailable)
                topText.Text += "\r\nNo more VLANs may be created on this computer.";

            // The name is passed on only by CreateNetworkAdapterEx; without it the system names
            // the new adapter.
            name.Enabled = _supportsNames;
            // The spinner keeps its default minimum of 0, so tags range from 0 to Const.MaxTag.
            tag.Maximum = Const.MaxTag;
            includeDefault.Visible = _vdc.AllowDefault;
            // Only when adding does the list hold existing VLANs, so only then is Delete shown.
            delete.Visible = adding;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            // The collection may have been changed by an earlier page (a new adapter choice clears
            // it), so the list is rebuilt each time the page is shown.
            if (Visible)
            {
                RefreshList(null);
                CheckPage();
            }
        }

        /// <summary>
        /// Rebuilds every row in collection order and selects the row for select, or the first row
        /// when select is null; with an empty collection nothing is selected and the details are
        /// disabled.
        /// </summary>
        void RefreshList(VLANDataCollection.VLANData select)
        {
            vlanList.Items.Clear();
            foreach (VLANDataCollection.VLANData data in _vdc.Items)
            {
                ListViewItem item = new ListViewItem(new[] { data.ToString(), NameText(data), ActionText(data) });
                item.Tag = data;
                vlanList.Items.Add(item);
                // The comparison is by reference, so select must be the same object that is in the
                // collection; MultiSelect is off, so at most one row ends up selected.
                if (data == select || (select == null && vlanList.Items.Count == 1))
                    item.Selected = true;
            }

            // Guarded so that setting the checkbox does not run includeDefault_CheckedChanged and
            // add or delete the default item again.
            _loading = true;
            includeDefault.Checked = _vdc.ContainsDefault;
            _loading = false;
            knownTags.Text = _vdc.KnownTags(true, "Tags in use");
            // Called directly so that the selected item and the details match the rebuilt rows,
            // whether or not the ListView raised SelectedIndexChanged.
            SelectionChanged();
        }

        string NameText(VLANDataCollection.VLANData data)
        {
            return data.IsDefault ? "(the team's name)" : data.Name;
        }

        static string ActionText(VLANDataCollection.VLANData data)
        {
            // New items always read Create, and existing ones read Keep or Delete according to
            // their flag.
            return data.Existing ? (data.Delete ? "Delete" : "Keep") : "Create";
        }

        void SelectionChanged()
        {
            // Anything other than exactly one selected row clears the selected item, including the
            // moment between deselecting one row and selecting another.
            _vdc.SelectedItem = vlanList.SelectedItems.Count == 1
                ? (VLANDataCollection.VLANData)vlanList.SelectedItems[0].Tag
                : null;
            SetControls();
        }

        /// <summary>
        /// Loads the selected item into the details. Existing VLANs can only be kept or deleted;
        /// the default item keeps its tag.
        /// </summary>
        void SetControls()
        {
            VLANDataCollection.VLANData data = _vdc.SelectedItem;
            details.Enabled = data != null;
            removeButton.Enabled = data != null && !data.Existing;
            // Example: with HostVlansAvailable 3 and two new items, 2 < 3, so Add is enabled;
            // after a third item is added it is disabled. NewVlanCount is widened to ulong for the
            // comparison.
            addButton.Enabled = _vlansAvailable && (ulong)_vdc.NewVlanCount < _target.HostVlansAvailable;
            // With nothing selected the details keep their last values and are only disabled.
            if (data == null)
                return;

            _loading = true;
            tag.Enabled = !data.Existing && !_vdc.IsSelectedItemDefault;
            // The default item shows 0 in the spinner instead of its own tag.
            tag.Value = _vdc.IsSelectedItemDefault ? 0 : _vdc.SelectedItemTag;
            name.Text = NameText(data);
            // This narrows what the constructor set: names can be edited only for new, non-default
            // items, and only when names are supported.
            name.Enabled = _supportsNames && !data.Existing && !data.IsDefault;
            priority.Checked = _vdc.SelectedItemPriority;
            priority.Enabled = !data.Existing;
            delete.Checked = _vdc.SelectedItemDeletion;
            delete.Enabled = _vdc.SelectedItemExists;
            _loading = false;

            // The error marks are set after _loading is cleared; an empty message removes the
            // mark.
            errorProvider.SetError(tag, data.TagConflict ? "This tag is already in use" : string.Empty);
            errorProvider.SetError(name, _vdc.NameInUse(data.Name) ? "This name is already in use" : string.Empty);
        }

        /// <summary>
        /// A new VLAN clashes with any other item of its tag, unless that item is an existing VLAN
        /// about to be deleted (the wizard deletes before it creates).
        /// </summary>
        void UpdateConflicts()
        {
            foreach (VLANDataCollection.VLANData data in _vdc.Items)
            {
                // Only new items have TagConflict recomputed. Example: a new item with tag 10 does
                // not conflict while an existing tag 10 is marked for deletion, but it does once
                // Delete is cleared.
                if (!data.Existing)
                    data.TagConflict = _vdc.IsTagInUse(data) && !_vdc.IsTagMarkedForDeletion(data.Tag);
            }
        }

        /// <summary>
        /// Reports true when two items not marked for deletion share a non-empty name, ignoring
        /// case: "Data" and "DATA" clash, while two empty names do not.
        /// </summary>
        bool NamesClash()
        {
            HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (VLANDataCollection.VLANData data in _vdc.Items)
            {
                // HashSet.Add returns false for the second occurrence of a name, which ends the
                // scan early.
                if (!data.Delete && data.Name.Length > 0 && !seen.Add(data.Name))
                    return true;
            }
            return false;
        }

        void CheckPage()
        {
            // deleting is true if any item has Delete set, and the warning then shows only on a
            // computer that is not local.
            bool deleting = false;
            foreach (VLANDataCollection.VLANData data in _vdc.Items)
                deleting |= data.Delete;
            remoteWarning.Visible = deleting && !_isLocal;

            AllowNext(_vdc.FinalVlanCount > 0 && !_vdc.HaveTagConflict() && !NamesClash());
        }

        /// <summary>
        /// Shows the selected item's new values in its row, then re-checks the page.
        /// </summary>
        void ItemChanged()
        {
            // Conflicts are recomputed first so that the rows and error marks below show the new
            // state.
            UpdateConflicts();
            // Rows are updated in place instead of rebuilt, so the current selection is kept.
            foreach (ListViewItem item in vlanList.Items)
            {
                VLANDataCollection.VLANData data = (VLANDataCollection.VLANData)item.Tag;
                item.SubItems[0].Text = data.ToString();
                item.SubItems[1].Text = NameText(data);
                item.SubItems[2].Text = ActionText(data);
            }
            knownTags.Text = _vdc.KnownTags(true, "Tags in use");
            // SetControls runs under _loading, so reloading the details does not call back into
            // this method.
            SetControls();
            CheckPage();
        }

        private void vlanList_SelectedIndexChanged(object sender, EventArgs e)
        {
            SelectionChanged();
        }

        private void addButton_Click(object sender, EventArgs e)
        {
            // The new item starts with the collection's lowest available tag and is selected once
            // the list is rebuilt.
            VLANDataCollection.VLANData data = new VLANDataCollection.VLANData(_vdc.LowestAvailableTag(), false, null);
            _vdc.Add(data);
            RefreshList(data);
            CheckPage();
        }

        private void removeButton_Click(object sender, EventArgs e)
        {
            // Remove is enabled only for a selected new item, so existing VLANs are never removed
            // here, only marked for deletion.
            _vdc.Remove(_vdc.SelectedItem);
            // Removing an item can free its tag, so the remaining new items' conflicts are
            // recomputed before the rows are rebuilt, and selection returns to the first row.
            UpdateConflicts();
            RefreshList(null);
            CheckPage();
        }

        private void includeDefault_CheckedChanged(object sender, EventArgs e)
        {
            if (_loading)
                return;
            // Adding or deleting the default item can change which tags clash, hence the conflict
            // pass that follows.
            if (includeDefault.Checked)
                _vdc.AddDefault();
            else
                _vdc.DeleteDefault();
            UpdateConflicts();
            RefreshList(null);
            CheckPage();
        }

        private void tag_ValueChanged(object sender, EventArgs e)
        {
            if (_loading)
                return;
            _vdc.SelectedItemTag = (ushort)tag.Value;
            ItemChanged();
        }

        private void name_TextChanged(object sender, EventArgs e)
        {
            if (_loading)
                return;
            // The text is trimmed before it is stored, so a name of only spaces becomes empty and
            // NamesClash ignores it.
            _vdc.SelectedItemName = name.Text.Trim();
            ItemChanged();
        }

        private void priority_CheckedChanged(object sender, EventArgs e)
        {
            if (_loading)
                return;
            _vdc.SelectedItemPriority = priority.Checked;
            ItemChanged();
        }

        private void delete_CheckedChanged(object sender, EventArgs e)
        {
            if (_loading)
                return;
            _vdc.SelectedItemDeletion = delete.Checked;
            ItemChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout that builds the controls and wires each one's change event to its
        /// handler above; text and limits that depend on the wizard's state are set afterwards in
        /// the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.Label tagLabel;
            System.Windows.Forms.Label nameLabel;
            System.Windows.Forms.Label label2;
            this.topText = new System.Windows.Forms.Label();
            this.vlanList = new System.Windows.Forms.ListView();
            this.vlanCol = new System.Windows.Forms.ColumnHeader();
            this.nameCol = new System.Windows.Forms.ColumnHeader();
            this.actionCol = new System.Windows.Forms.ColumnHeader();
            this.addButton = new System.Windows.Forms.Button();
            this.removeButton = new System.Windows.Forms.Button();
            this.includeDefault = new System.Windows.Forms.CheckBox();
            this.details = new System.Windows.Forms.GroupBox();
            this.tag = new System.Windows.Forms.NumericUpDown();
            this.name = new System.Windows.Forms.TextBox();
            this.priority = new System.Windows.Forms.CheckBox();
            this.delete = new System.Windows.Forms.CheckBox();
            this.knownTags = new System.Windows.Forms.Label();
            this.remoteWarning = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            tagLabel = new System.Windows.Forms.Label();
            nameLabel = new System.Windows.Forms.Label();
            label2 = new System.Windows.Forms.Label();
            this.details.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tag)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // topText
            // 
            this.topText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.topText.Location = new System.Drawing.Point(25, 10);
            this.topText.Name = "topText";
            this.topText.Size = new System.Drawing.Size(385, 52);
            this.topText.TabIndex = 0;
            this.topText.UseMnemonic = false;
            // 
            // vlanList
            // 
            this.vlanList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.vlanCol,
            this.nameCol,
            this.actionCol});
            this.vlanList.FullRowSelect = true;
            this.vlanList.HideSelection = false;
            this.vlanList.Location = new System.Drawing.Point(25, 65);
            this.vlanList.MultiSelect = false;
            this.vlanList.Name = "vlanList";
            this.vlanList.Size = new System.Drawing.Size(300, 110);
            this.vlanList.TabIndex = 1;
            this.vlanList.UseCompatibleStateImageBehavior = false;
            this.vlanList.View = System.Windows.Forms.View.Details;
            this.vlanList.SelectedIndexChanged += new System.EventHandler(this.vlanList_SelectedIndexChanged);
            // 
            // vlanCol
            // 
            this.vlanCol.Text = "VLAN";
            this.vlanCol.Width = 160;
            // 
            // nameCol
            // 
            this.nameCol.Text = "Name";
            this.nameCol.Width = 80;
            // 
            // actionCol
            // 
            this.actionCol.Text = "Action";
            this.actionCol.Width = 55;
            // 
            // addButton
            // 
            this.addButton.Location = new System.Drawing.Point(335, 65);
            this.addButton.Name = "addButton";
            this.addButton.Size = new System.Drawing.Size(75, 23);
            this.addButton.TabIndex = 2;
            this.addButton.Text = "&Add";
            this.addButton.UseVisualStyleBackColor = true;
            this.addButton.Click += new System.EventHandler(this.addButton_Click);
            // 
            // removeButton
            // 
            this.removeButton.Location = new System.Drawing.Point(335, 94);
            this.removeButton.Name = "removeButton";
            this.removeButton.Size = new System.Drawing.Size(75, 23);
            this.removeButton.TabIndex = 3;
            this.removeButton.Text = "&Remove";
            this.removeButton.UseVisualStyleBackColor = true;
            this.removeButton.Click += new System.EventHandler(this.removeButton_Click);
            // 
            // includeDefault
            // 
            this.includeDefault.AutoSize = true;
            this.includeDefault.Location = new System.Drawing.Point(25, 181);
            this.includeDefault.Name = "includeDefault";
            this.includeDefault.Size = new System.Drawing.Size(300, 17);
            this.includeDefault.TabIndex = 4;
            this.includeDefault.Text = "The team has its own adapter for untagged traffic (\"Default\")";
            this.includeDefault.UseVisualStyleBackColor = true;
            this.includeDefault.CheckedChanged += new System.EventHandler(this.includeDefault_CheckedChanged);
            // 
            // details
            // 
            this.details.Controls.Add(tagLabel);
            this.details.Controls.Add(this.tag);
            this.details.Controls.Add(nameLabel);
            this.details.Controls.Add(this.name);
            this.details.Controls.Add(this.priority);
            this.details.Controls.Add(this.delete);
            this.details.Location = new System.Drawing.Point(25, 202);
            this.details.Name = "details";
            this.details.Size = new System.Drawing.Size(300, 100);
            this.details.TabIndex = 5;
            this.details.TabStop = false;
            this.details.Text = "Selected VLAN";
            // 
            // tagLabel
            // 
            tagLabel.AutoSize = true;
            tagLabel.Location = new System.Drawing.Point(8, 22);
            tagLabel.Name = "tagLabel";
            tagLabel.Size = new System.Drawing.Size(29, 13);
            tagLabel.Text = "&Tag:";
            // 
            // tag
            // 
            this.errorProvider.SetIconPadding(this.tag, 2);
            this.tag.Location = new System.Drawing.Point(60, 19);
            this.tag.Name = "tag";
            this.tag.Size = new System.Drawing.Size(60, 20);
            this.tag.TabIndex = 1;
            this.tag.ValueChanged += new System.EventHandler(this.tag_ValueChanged);
            // 
            // nameLabel
            // 
            nameLabel.AutoSize = true;
            nameLabel.Location = new System.Drawing.Point(8, 48);
            nameLabel.Name = "nameLabel";
            nameLabel.Size = new System.Drawing.Size(38, 13);
            nameLabel.Text = "&Name:";
            // 
            // name
            // 
            this.errorProvider.SetIconPadding(this.name, 2);
            this.name.Location = new System.Drawing.Point(60, 45);
            this.name.MaxLength = 60;
            this.name.Name = "name";
            this.name.Size = new System.Drawing.Size(200, 20);
            this.name.TabIndex = 3;
            this.name.TextChanged += new System.EventHandler(this.name_TextChanged);
            // 
            // priority
            // 
            this.priority.AutoSize = true;
            this.priority.Location = new System.Drawing.Point(11, 73);
            this.priority.Name = "priority";
            this.priority.Size = new System.Drawing.Size(130, 17);
            this.priority.TabIndex = 4;
            this.priority.Text = "Handle &priority (802.1p)";
            this.priority.UseVisualStyleBackColor = true;
            this.priority.CheckedChanged += new System.EventHandler(this.priority_CheckedChanged);
            // 
            // delete
            // 
            this.delete.AutoSize = true;
            this.delete.Location = new System.Drawing.Point(170, 73);
            this.delete.Name = "delete";
            this.delete.Size = new System.Drawing.Size(60, 17);
            this.delete.TabIndex = 5;
            this.delete.Text = "&Delete";
            this.delete.UseVisualStyleBackColor = true;
            this.delete.CheckedChanged += new System.EventHandler(this.delete_CheckedChanged);
            // 
            // knownTags
            // 
            this.knownTags.Location = new System.Drawing.Point(25, 305);
            this.knownTags.Name = "knownTags";
            this.knownTags.Size = new System.Drawing.Size(385, 13);
            this.knownTags.TabIndex = 6;
            // 
            // remoteWarning
            // 
            this.remoteWarning.ForeColor = System.Drawing.Color.Red;
            this.remoteWarning.Location = new System.Drawing.Point(25, 320);
            this.remoteWarning.Name = "remoteWarning";
            this.remoteWarning.Size = new System.Drawing.Size(385, 16);
            this.remoteWarning.TabIndex = 7;
            this.remoteWarning.Text = "Deleting the VLAN that carries the connection to this computer will end it.";
            this.remoteWarning.Visible = false;
            // 
            // label2
            // 
            label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(25, 340);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(272, 13);
            label2.TabIndex = 8;
            label2.Text = "When you are ready to proceed, press the \"next\" button";
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // DefineVLANsPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Caption = "Define VLANs";
            this.Controls.Add(this.topText);
            this.Controls.Add(this.vlanList);
            this.Controls.Add(this.addButton);
            this.Controls.Add(this.removeButton);
            this.Controls.Add(this.includeDefault);
            this.Controls.Add(this.details);
            this.Controls.Add(this.knownTags);
            this.Controls.Add(this.remoteWarning);
            this.Controls.Add(label2);
            this.Name = "DefineVLANsPage";
            this.Size = new System.Drawing.Size(438, 370);
            this.details.ResumeLayout(false);
            this.details.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tag)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
