/*
 * Edits one existing team in a modeless window: its name, its aggregation mode for link
 * aggregation teams, which member is the key adapter, and the members' ranks. The constructor
 * stores the target and ids and tries to take the target lock. Load looks the team up, builds one
 * TeamPortRow per member port and lists them. Up, Down and Key change only the rows and relist
 * them through ShowRows. ApplyChanges sends the name, the mode and the row changes to the team on
 * Apply or OK, and closing releases a lock this window took before raising WindowClosing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Velnedor.Efx;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam
{
    /// <summary>
    /// The "Configure this Team" window GroupNode opens (modeless, holds a device lock while open):
    /// the team's name, its aggregation mode (link aggregation teams), its key adapter and the
    /// ranks of its adapters. Changes are kept in the window (TeamPortRow) until Apply or OK.
    /// </summary>
    public class TeamManagement : Form
    {
        /// <summary>
        /// State image of a team member row (TeamPortRow.State).
        /// </summary>
        internal enum ImageIndex
        {
            Active,
            Standby,
            Warning,
            Missing
        }

        /// <summary>
        /// Indexed by ImageIndex.
        /// </summary>
        private readonly string[] TooltipText =
        {
            "This is an active adapter, it is fully operational.",
            "This is a standby adapter, it is fully operational and idle.",
            "This adapter is running diagnostic tests and therefore not functioning.",
            "This adapter's link is down or the adapter is missing, attention is required."
        };

        /// <summary>
        /// The aggregation modes offered, in the order of the mode list's items.
        /// </summary>
        private static readonly EFX_PortGroup.RequestedAggregationModeEnum[] Modes =
        {
            EFX_PortGroup.RequestedAggregationModeEnum._Automatic,
            EFX_PortGroup.RequestedAggregationModeEnum._FavorBandwidth,
            EFX_PortGroup.RequestedAggregationModeEnum._FavorKeyPort
        };

        private EfxTarget _target;
        private EFX_PortGroup.GroupTypeEnum _groupType;
        private ulong _groupId;
        private MainView _owner;
        /// <summary>
        /// Holds the result of this window's own GetTargetLock call; HaveLocks also requires the
        /// target to still report itself locked.
        /// </summary>
        private bool _haveLocks;
        /// <summary>
        /// Member rows in display order; ShowRows re-sorts this list in place, so positions in it
        /// change after every relist.
        /// </summary>
        private List<TeamPortRow> _rows = new List<TeamPortRow>();

        private Label _nameLabel;
        private TextBox _name;
        private Label _modeLabel;
        private ComboBox _mode;
        private ListView _ports;
        private ImageList _stateImages;
        private Button _up;
        private Button _down;
        private Button _key;
        private Button _ok;
        private Button _apply;
        private Button _cancel;
        private Button _help;

        public delegate void WindowClosingHandler(object sender);
        public event WindowClosingHandler WindowClosing;

        public TeamManagement(EfxTarget target, EFX_PortGroup.GroupTypeEnum groupType, ulong groupId, MainView owner)
        {
            if (target == null) { throw new ArgumentNullException("target"); }
            _target = target;
            _groupType = groupType;

            if (groupId == 0) { throw new ArgumentOutOfRangeException("groupId", "must not be 0"); }
            _groupId = groupId;

            if (owner == null) { throw new ArgumentNullException("owner"); }
            _owner = owner;

            InitializeComponent();

            // Takes the lock without forcing; the caller retries with TryLockDevice.
            TryLockDevice(false);
        }

        private void InitializeComponent()
        {
            _nameLabel = new Label();
            _name = new TextBox();
            _modeLabel = new Label();
            _mode = new ComboBox();
            _ports = new ListView();
            _stateImages = new ImageList();
            _up = new Button();
            _down = new Button();
            _key = new Button();
            _ok = new Button();
            _apply = new Button();
            _cancel = new Button();
            _help = new Button();
            SuspendLayout();
            _nameLabel.Location = new Point(12, 15);
            _nameLabel.Size = new Size(110, 20);
            _nameLabel.Text = "Team &name:";
            _name.Location = new Point(128, 12);
            _name.Size = new Size(280, 20);
            _modeLabel.Location = new Point(12, 43);
            _modeLabel.Size = new Size(110, 20);
            _modeLabel.Text = "&Aggregation mode:";
            _mode.DropDownStyle = ComboBoxStyle.DropDownList;
            _mode.Items.AddRange(new object[] { "Automatic", "Favor bandwidth", "Favor key adapter" });
            _mode.Location = new Point(128, 40);
            _mode.Size = new Size(280, 21);
            // Blank placeholders, one per ImageIndex value.
            for (int i = 0; i < TooltipText.Length; i++)
            {
                _stateImages.Images.Add(new Bitmap(16, 16));
            }
            _ports.Columns.Add("Network adapter", 200);
            _ports.Columns.Add("Key", 40);
            _ports.Columns.Add("Rank", 50);
            _ports.Columns.Add("MAC address", 120);
            _ports.FullRowSelect = true;
            _ports.HideSelection = false;
            _ports.Location = new Point(12, 72);
            _ports.MultiSelect = false;
            _ports.ShowItemToolTips = true;
            _ports.Size = new Size(426, 150);
            _ports.SmallImageList = _stateImages;
            _ports.View = System.Windows.Forms.View.Details;
            _ports.SelectedIndexChanged += new EventHandler(ports_SelectedIndexChanged);
            _up.Location = new Point(12, 230);
            _up.Size = new Size(90, 23);
            _up.Text = "Move &up";
            _up.Click += new EventHandler(up_Click);
            _down.Location = new Point(108, 230);
            _down.Size = new Size(90, 23);
            _down.Text = "Move &down";
            _down.Click += new EventHandler(down_Click);
            _key.Location = new Point(204, 230);
            _key.Size = new Size(110, 23);
            _key.Text = "Make &key adapter";
            _key.Click += new EventHandler(key_Click);
            _ok.Location = new Point(120, 270);
            _ok.Size = new Size(75, 23);
            _ok.Text = "OK";
            _ok.Click += new EventHandler(ok_Click);
            _apply.Location = new Point(201, 270);
            _apply.Size = new Size(75, 23);
            _apply.Text = "&Apply";
            _apply.Click += new EventHandler(apply_Click);
            _cancel.Location = new Point(282, 270);
            _cancel.Size = new Size(75, 23);
            _cancel.Text = "Cancel";
            _cancel.Click += new EventHandler(cancel_Click);
            _help.Location = new Point(363, 270);
            _help.Size = new Size(75, 23);
            _help.Text = "&Help";
            _help.Click += new EventHandler(help_Click);
            AcceptButton = _ok;
            CancelButton = _cancel;
            ClientSize = new Size(450, 305);
            Controls.AddRange(new Control[] { _nameLabel, _name, _modeLabel, _mode, _ports, _up, _down, _key, _ok, _apply, _cancel, _help });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            Text = "Configure this Team";
            Load += new EventHandler(TeamManagement_Load);
            FormClosing += new FormClosingEventHandler(TeamManagement_FormClosing);
            HelpRequested += new HelpEventHandler(TeamManagement_HelpRequested);
            ResumeLayout(false);
        }

        /// <summary>
        /// Both conditions must hold, so a lock this window took counts as not held once the target
        /// no longer reports it.
        /// </summary>
        public bool HaveLocks { get { return _haveLocks && _target.IsTargetLocked; } }
        public string LockReason { get { return _target.TargetLockReason; } }

        /// <summary>
        /// Returns true at once when the lock is already held. Otherwise force is passed to
        /// GetTargetLock under the reason "Teaming Or VLAN", and the result is read back through
        /// HaveLocks rather than returned directly.
        /// </summary>
        public bool TryLockDevice(bool force)
        {
            if (HaveLocks)
            {
                return true;
            }
            _haveLocks = _target.GetTargetLock("Teaming Or VLAN", force);
            return HaveLocks;
        }

        /// <summary>
        /// The team as the target knows it now, or null (after a message) when it has gone.
        /// </summary>
        private Group GetGroup()
        {
            // The team is looked up afresh on every call, so a team deleted while the window is
            // open is caught here.
            Group grp = _target.FindGroupById(_groupType, _groupId);
            if (grp == null)
            {
                MessageBox.Show(this,
                    Properties.Resources.strUnableToAccessThisTeam,
                    Properties.Resources.strCannotAccessTheTeam,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return grp;
        }

        private void TeamManagement_Load(object sender, EventArgs e)
        {
            Group grp = GetGroup();
            if (grp == null)
            {
                // Close is posted so that it runs after Load returns; the user has already seen
                // GetGroup's message.
                BeginInvoke(new MethodInvoker(Close));
                return;
            }

            Text = String.Format("Configure {0} ({1})", grp.Name, _target.IsLocal ? "local" : _target.HostName);
            _name.Text = grp.Name;
            // The mode only applies to link aggregation teams; no choice means no change.
            _modeLabel.Visible = _mode.Visible =
                (_groupType == EFX_PortGroup.GroupTypeEnum._DynamicLinkAggregation ||
                 _groupType == EFX_PortGroup.GroupTypeEnum._StaticLinkAggregation);

            // Row i receives the member's position i along with its port id from grp.PortIds.
            for (uint i = 0; i < grp.PortIdsCount; i++)
            {
                _rows.Add(new TeamPortRow(_target, _groupType, _groupId, grp.PortIds[i], (int)i));
            }
            ShowRows(null);
        }

        /// <summary>
        /// Lists the rows in priority order (rank, then MAC address) and reselects a row.
        /// </summary>
        private void ShowRows(TeamPortRow select)
        {
            // Sorting before every relist is what moves a row to its new place after Up, Down or a
            // key change; ComparePriority decides the order.
            _rows.Sort(delegate (TeamPortRow a, TeamPortRow b) { return a.ComparePriority(b); });
            _ports.BeginUpdate();
            _ports.Items.Clear();
            foreach (TeamPortRow row in _rows)
            {
                ListViewItem item = new ListViewItem(new string[] {
                    row.Name, row.IsKey ? "Yes" : String.Empty, row.Rank.ToString(), row.MacAddressStr });
                // StateAsInt indexes both the image list and TooltipText, so it must stay within
                // the four ImageIndex values.
                item.ImageIndex = row.StateAsInt;
                item.ToolTipText = TooltipText[row.StateAsInt];
                item.Tag = row;
                _ports.Items.Add(item);
                // Comparing by reference restores the selection on the rebuilt items; passing null
                // leaves nothing selected and the three buttons disabled.
                item.Selected = (row == select);
            }
            _ports.EndUpdate();
            UpdateButtons();
        }

        private TeamPortRow SelectedRow
        {
            get
            {
                // Null unless exactly one item is selected; with MultiSelect off, that means null
                // when nothing is selected.
                return (_ports.SelectedItems.Count == 1) ? (TeamPortRow)_ports.SelectedItems[0].Tag : null;
            }
        }

        private void UpdateButtons()
        {
            TeamPortRow row = SelectedRow;
            // Each button is enabled only when the row allows that move, and the click handlers
            // check only that a row is selected.
            _up.Enabled = (row != null) && row.CanDecrementRank;
            _down.Enabled = (row != null) && row.CanIncrementRank;
            _key.Enabled = (row != null) && !row.IsKey;
        }

        private void ports_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateButtons();
        }

        private void up_Click(object sender, EventArgs e)
        {
            TeamPortRow row = SelectedRow;
            if (row != null)
            {
                // Move up lowers the rank value by one; ShowRows then re-sorts the list and keeps
                // this row selected.
                row.RankChangeDelta(-1);
                ShowRows(row);
            }
        }

        private void down_Click(object sender, EventArgs e)
        {
            TeamPortRow row = SelectedRow;
            if (row != null)
            {
                row.RankChangeDelta(1);
                ShowRows(row);
            }
        }

        /// <summary>
        /// One key adapter per team: the others give the request up.
        /// </summary>
        private void key_Click(object sender, EventArgs e)
        {
            TeamPortRow selected = SelectedRow;
            if (selected == null)
            {
                return;
            }
            foreach (TeamPortRow row in _rows)
            {
                // Every row is written, so the previous key choice is cleared in the same pass and
                // exactly one row is marked.
                row.KeyPort = (row == selected);
            }
            ShowRows(selected);
        }

        /// <summary>
        /// Sends the name, the chosen aggregation mode and each row's key and rank changes to the
        /// team, then reports every failure in one message. True when all succeeded.
        /// </summary>
        private bool ApplyChanges()
        {
            Group grp = GetGroup();
            if (grp == null)
            {
                return false;
            }

            List<string> errors = new List<string>();
            uint rc;
            // An unchanged name sends nothing.
            if (_name.Text != grp.Name)
            {
                grp.SetNameImmediate(_name.Text, out rc);
                if (EFX.IsError(rc))
                {
                    errors.Add(String.Format("Unable to rename the team (error = {0})", rc));
                }
            }
            // The list index maps through Modes, whose order must match the list items; index 1,
            // for example, sends _FavorBandwidth.
            if (_mode.Visible && _mode.SelectedIndex >= 0)
            {
                grp.SetAggregationModeImmediate(Modes[_mode.SelectedIndex], out rc);
                if (EFX.IsError(rc))
                {
                    errors.Add(String.Format("Unable to set the aggregation mode (error = {0})", rc));
                }
            }
            foreach (TeamPortRow row in _rows)
            {
                // Each row sends its own pending key and rank changes and adds any failure text to
                // the shared list.
                row.Update(ref errors);
            }
            // The team is refreshed after all the calls, whether or not any of them failed.
            grp.RefreshNow();

            // All failures are gathered before one warning is shown, so a failed rename does not
            // stop the mode or rank changes from being sent.
            if (errors.Count > 0)
            {
                MessageBox.Show(this, String.Join(Environment.NewLine, errors.ToArray()),
                    "Unable to apply all the changes", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            return true;
        }

        private void apply_Click(object sender, EventArgs e)
        {
            // The result is ignored: the window stays open either way, and the list is redrawn
            // with the current selection kept.
            ApplyChanges();
            ShowRows(SelectedRow);
        }

        private void ok_Click(object sender, EventArgs e)
        {
            // The window closes only when every change went through; after a failure the user has
            // seen the warning and can correct or cancel.
            if (ApplyChanges())
            {
                Close();
            }
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            // Cancel sends nothing, and pending row changes are dropped with the window.
            Close();
        }

        private void help_Click(object sender, EventArgs e)
        {
            _owner.ShowHelpTopic(Const.TeamManagementHelpTopic);
        }

        private void TeamManagement_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            _owner.ShowHelpTopic(Const.TeamManagementHelpTopic);
            // Marking the request handled stops F1 help from travelling on to parent controls.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// The lock is released only if this window obtained it; listeners are told after that.
        /// </summary>
        private void TeamManagement_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The raw field is used rather than HaveLocks, so a lock this window took is released
            // even when the target no longer reports it locked.
            if (_haveLocks)
            {
                _target.ReleaseTargetLock();
            }
            if (WindowClosing != null)
            {
                WindowClosing(this);
            }
        }
    }
}
