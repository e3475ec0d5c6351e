/*
 * A WinForms panel that lists name/value details for one network object and turns that list into a
 * titled report. Init checks its arguments, builds the controls, loads the saved column widths and
 * places the panel on a new TabPage. Callers start a refill through UpdateDisplay, add rows with
 * AddLine and the Do helpers, then close the batch with EndUpdate or AbortUpdate. The Refresh
 * button clears _detailUpdated so that the next non-forced refill runs again. Column width changes
 * are saved once, three seconds after the last change.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Management;
using Microsoft.ManagementConsole;

using Velnedor.WMI.EFX;

namespace Velnedor.Sam.Detail
{
    internal class Details : UserControl, IReport
    {
        private IContainer components;
        private ListView detailList;
        private ColumnHeader colDetailName;
        private ColumnHeader colDetailValue;
        private Button btnRefresh;
        private Timer settingsTimer;

        /// <summary>
        /// Two alternating row colours; _bgIdx picks one and is reset to 0 at the start of each
        /// refill.
        /// </summary>
        private readonly Color[] _bgcs = new Color[] { Color.White, Color.WhiteSmoke };
        private int _bgIdx = 0;
        /// <summary>
        /// Set once a refill has started, so later non-forced UpdateDisplay calls return false
        /// until Refresh clears it.
        /// </summary>
        protected bool _detailUpdated;
        protected ObjectBase _obj;

        protected override void Dispose(bool disposing)
        {
            // components holds settingsTimer, so disposing it also stops and frees the timer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The column widths set here are replaced in Init by the saved settings, and
        /// ColumnWidthChanged is wired here so that user resizing starts the save timer.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            RichTextBox richTextBox3;
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Details));
            colDetailName = new ColumnHeader();
            colDetailValue = new ColumnHeader();
            btnRefresh = new Button();
            detailList = new ListView();
            settingsTimer = new Timer(components);
            richTextBox3 = new RichTextBox();
            SuspendLayout();
            // 
            // richTextBox3
            // 
            richTextBox3.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            richTextBox3.BackColor = Color.LightYellow;
            richTextBox3.Cursor = Cursors.Default;
            richTextBox3.Location = new Point(3, 210);
            richTextBox3.Name = "richTextBox3";
            richTextBox3.ReadOnly = true;
            richTextBox3.Size = new Size(353, 125);
            richTextBox3.TabIndex = 16;
            richTextBox3.TabStop = false;
            richTextBox3.Text = resources.GetString("richTextBox3.Text");
            // 
            // colDetailName
            // 
            colDetailName.Text = "Detail";
            colDetailName.Width = 175;
            // 
            // colDetailValue
            // 
            colDetailValue.Text = "Value";
            colDetailValue.Width = 167;
            // 
            // btnRefresh
            // 
            btnRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            btnRefresh.Location = new Point(276, 181);
            btnRefresh.Name = "btnRefresh";
            btnRefresh.Size = new Size(80, 23);
            btnRefresh.TabIndex = 1;
            btnRefresh.Text = "Refresh";
            btnRefresh.UseVisualStyleBackColor = true;
            btnRefresh.Click += new EventHandler(btnRefresh_Click);
            // 
            // detailList
            // 
            detailList.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            detailList.Columns.AddRange(new ColumnHeader[] { colDetailName, colDetailValue });
            detailList.FullRowSelect = true;
            detailList.Location = new Point(3, 3);
            detailList.MultiSelect = false;
            detailList.Name = "detailList";
            detailList.ShowGroups = false;
            detailList.Size = new Size(353, 172);
            detailList.TabIndex = 13;
            detailList.TabStop = false;
            detailList.UseCompatibleStateImageBehavior = false;
            detailList.View = View.Details;
            detailList.ColumnWidthChanged += new ColumnWidthChangedEventHandler(detailList_ColumnWidthChanged);
            // 
            // settingsTimer
            // 
            settingsTimer.Interval = 3000;
            settingsTimer.Tick += new EventHandler(settingsTimer_Tick);
            // 
            // Details
            // 
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            Controls.Add(btnRefresh);
            Controls.Add(richTextBox3);
            Controls.Add(detailList);
            Margin = new Padding(0);
            MinimumSize = new Size(100, 260);
            Name = "Details";
            Size = new Size(359, 338);
            VisibleChanged += new EventHandler(Details_VisibleChanged);
            ResumeLayout(false);
        }

        /// <summary>
        /// Builds no controls; only the other two constructors call Init.
        /// </summary>
        internal Details()
        {
        }
        internal Details(ObjectBase ob)
        {
            Init(ob, Velnedor.Sam.Properties.Resources.strTabPortDetail);
        }
        internal Details(ObjectBase ob, string pageTitle)
        {
            Init(ob, pageTitle);
        }
        private void Init(ObjectBase ob, string title)
        {
            // Both arguments are checked before any control is created, so a null argument leaves
            // the panel without controls.
            if (ob == null)
            {
                throw new ArgumentNullException("ob");
            }
            if (title == null)
            {
                throw new ArgumentNullException("title");
            }
            _obj = ob;
            InitializeComponent();

            SettingsManager manager = new SettingsManager();
            Velnedor.Sam.Properties.Settings settings = manager.GetCurrentSettings();
            colDetailName.Width = settings.Detail_Name_Width;
            colDetailValue.Width = settings.Detail_Value_Width;

            // The panel fills the new page and is its only control; Page returns that page through
            // Parent.
            TabPage page = new TabPage(title);
            Dock = DockStyle.Fill;
            page.Controls.Add(this);
        }

        private void SaveSettings()
        {
            SettingsManager manager = new SettingsManager();
            Velnedor.Sam.Properties.Settings settings = manager.BeginSaveSettings();
            settings.Detail_Name_Width = colDetailName.Width;
            settings.Detail_Value_Width = colDetailValue.Width;
            manager.EndSaveSettings();
        }

        private Color RowColour
        { get { return _bgcs[_bgIdx]; } }
        /// <summary>
        /// With two colours the index runs 0, 1, 0, 1, and so on; AddLine advances it only when it
        /// actually adds a row.
        /// </summary>
        private void NextRow()
        { _bgIdx = (_bgIdx = _bgIdx + 1) % _bgcs.Length; }

        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Clearing the flag lets the next UpdateDisplay refill the list even when force is
            // false.
            _detailUpdated = false;
            if (_obj != null)
            {
                _obj.ForceRefresh();
            }
        }

        internal TabPage Page
        { get { return (TabPage)Parent; } }

        protected PhysicalPort Port
        {
            get
            {
                if (_obj == null)
                {
                    return null;
                }
                // The cast is direct, so it throws InvalidCastException when _obj is some other
                // type; the same holds for PortGroup and VLAN.
                return (PhysicalPort)_obj;
            }
        }

        protected PortGroup PortGroup
        {
            get
            {
                if (_obj == null)
                {
                    return null;
                }
                return (PortGroup)_obj;
            }
        }

        protected Vlan VLAN
        {
            get
            {
                if (_obj == null)
                {
                    return null;
                }
                return (Vlan)_obj;
            }
        }

        protected void AddLine(string name, object val)
        {
            // val must not be null, and any value whose text is empty adds no row at all.
            string str = val.ToString();
            if (str.Length > 0)
            {
                ListViewItem item = new ListViewItem(new string[] { name, str });
                detailList.Items.Add(item);
                NextRow();
            }
        }

        /// <summary>
        /// When this returns true the list is left inside BeginUpdate with no rows, and the caller
        /// must add its rows and then call EndUpdate or AbortUpdate. It returns false for a null
        /// set, or when a refill has already run and force is false.
        /// </summary>
        internal virtual bool UpdateDisplay(WmiObjectSet wos, bool force)
        {
            if (wos == null || (!force && _detailUpdated))
                return false;
            _detailUpdated = true;
            detailList.BeginUpdate();
            detailList.Items.Clear();
            _bgIdx = 0;
            return true;
        }
        protected void EndUpdate()
        {
            detailList.EndUpdate();
        }
        protected void AbortUpdate()
        {
            // Marks the refill as done and still ends the batch, so the list draws whatever rows
            // were added before the abort.
            _detailUpdated = true;
            detailList.EndUpdate();
        }

        /// <summary>
        /// Each byte becomes two upper-case hex digits, joined by colons;
        /// {0x00,0x0F,0x53,0x01,0x02,0x03} gives "00:0F:53:01:02:03", and an empty array gives an
        /// empty string.
        /// </summary>
        protected static string MakeMacAddress(byte[] mac)
        {
            StringBuilder sb = new StringBuilder();
            if (mac.Length > 0)
            {
                sb.AppendFormat("{0}", mac[0].ToString("X02"));
            }
            for (int i = 1; i < mac.Length; i++)
            {
                sb.AppendFormat(":{0}", mac[i].ToString("X02"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// Two passes over IPData, so every IPv4 entry is listed before any IPv6 entry, each with
        /// its own mask and gateway rows.
        /// </summary>
        protected void DoIpAddresses()
        {
            // IPv4
            foreach (ObjectBase.AddressData ad in _obj.IPData)
            {
                if (!ad.IP6 && ad.Address.Length > 0)
                {
                    AddLine(Velnedor.Sam.Properties.Resources.strIPv4Address, ad.Address);
                    if (ad.Mask.Length > 0)
                    {
                        AddLine(Velnedor.Sam.Properties.Resources.strSubnetMask, ad.Mask);
                    }
                    if (ad.Gateway.Length > 0)
                    {
                        AddLine(Velnedor.Sam.Properties.Resources.strDefaultGateway, ad.Gateway);
                    }
                }
            }

            // IPv6
            foreach (ObjectBase.AddressData ad in _obj.IPData)
            {
                if (ad.IP6 && ad.Address.Length > 0)
                {
                    AddLine(Velnedor.Sam.Properties.Resources.strIPv6Address, ad.Address);
                    if (ad.Mask.Length > 0)
                    {
                        AddLine(Velnedor.Sam.Properties.Resources.strSubnetMask, ad.Mask);
                    }
                    if (ad.Gateway.Length > 0)
                    {
                        AddLine(Velnedor.Sam.Properties.Resources.strDefaultGateway, ad.Gateway);
                    }
                }
            }
        }

        protected void DoStatsResetTime(ulong time)
        {
            // A value of zero is shown as text; any other value is read as a Windows file time and
            // shown as local time.
            if (time == 0)
            {
                AddLine("Statistics last reset", "No resets in this session");
                return;
            }
            AddLine("Statistics last reset", DateTime.FromFileTime((long)time));
        }

        protected void DoLink(bool LinkUp, ulong LinkTransitionCount, ulong LinkLastTransitionTime, ulong LastUpdate)
        {
            AddLine("Physical link state", LinkUp ? "Up" : "Down");

            AddLine("Link transition count", LinkTransitionCount);
            AddLine("Last link transition", DateTime.FromFileTime((long)LinkLastTransitionTime));

            AddLine("Last statistics update", DateTime.FromFileTime((long)LastUpdate));

            try
            {
                // Both times are file-time ticks of 100 ns, the same unit as TimeSpan ticks; a gap
                // of 900,000,000,000 ticks is 90,000 s and shows as "1d 1h 0m 0s".
                TimeSpan te = TimeSpan.FromTicks((long)(LastUpdate - LinkLastTransitionTime));
                AddLine(LinkUp ? "Link up time" : "Link down time",
                    string.Format("{0}d {1}h {2}m {3}s", te.Days, te.Hours, te.Minutes, te.Seconds));
            }
            catch (OverflowException)
            {
            }
        }

        protected void DoMacAddresses(byte[] CurrentMacAddress, byte[] PermanentMacAddress)
        {
            // A null array adds no row, while an empty array gives an empty string, which AddLine
            // also skips.
            if (CurrentMacAddress != null)
            {
                AddLine("Current MAC address", MakeMacAddress(CurrentMacAddress));
            }
            if (PermanentMacAddress != null)
            {
                AddLine("Permanent MAC address", MakeMacAddress(PermanentMacAddress));
            }
        }

        protected void DoFlowControl(EFX_Port.FlowControlEnum ctrl)
        {
            switch (ctrl)
            {
                case EFX_Port.FlowControlEnum._NoFlowControl:
                    AddLine("Flow control", "None");
                    break;
                case EFX_Port.FlowControlEnum._GenerateOnly:
                    AddLine("Flow control", "Generate only");
                    break;
                case EFX_Port.FlowControlEnum._RespondOnly:
                    AddLine("Flow control", "Respond only");
                    break;
                case EFX_Port.FlowControlEnum._GenerateAndRespond:
                    AddLine("Flow control", "Generate and respond");
                    break;
                // Any enum value not matched above is shown as "Unknown".
                default:
                    AddLine("Flow control", "Unknown");
                    break;
            }
        }

        protected void DoFlowControl(EFX_NetworkAdapter na)
        {
            // The enum's integer value indexes Const.TxRxStrings, so a value outside that array
            // throws IndexOutOfRangeException; the other Const lookups below work the same way.
            AddLine("Flow control", Const.TxRxStrings[(int)na.FlowControl]);
        }

        protected void DoIP4Csum(EFX_NetworkAdapter na)
        {
            AddLine("IP checksum offload", Const.TxRxStrings[(int)na.IPChksumOffv4]);
        }

        protected void DoFrameLength(EFX_NetworkAdapter na)
        {
            AddLine("Ethernet frame length", na.JumboPacket);
        }

        protected void DoIP4LRO(EFX_NetworkAdapter na)
        {
            AddLine("IP large receive offload (LRO)", Utils.BoolAsEnDis(na.LROIPv4));
        }

        protected void DoIP4LSO1(EFX_NetworkAdapter na)
        {
            AddLine("IP large send offload, ver. 1", Utils.BoolAsEnDis(na.LSOv1IPv4));
        }

        protected void DoIP4LSO2(EFX_NetworkAdapter na)
        {
            AddLine("IP large send offload, ver. 2", Utils.BoolAsEnDis(na.LSOv2IPv4));
        }

        protected void DoRSS(EFX_NetworkAdapter na)
        {
            AddLine("Receive-side scaling (RSS)", Utils.BoolAsEnDis(na.RSS));
        }

        protected void DoSpeedDuplex(EFX_NetworkAdapter na)
        {
            AddLine("Speed and duplex", Const.SpeedNegStrings[(int)na.SpeedDuplex]);
        }

        protected void DoTCP4Csum(EFX_NetworkAdapter na)
        {
            AddLine("TCP checksum offload", Const.TxRxStrings[(int)na.TCPChksumOffv4]);
        }

        protected void DoUDP4Csum(EFX_NetworkAdapter na)
        {
            AddLine("UDP checksum offload", Const.TxRxStrings[(int)na.UDPChksumOffv4]);
        }

        protected void DoPriority(EFX_NetworkAdapter na)
        {
            AddLine("Priority traffic", Utils.BoolAsEnDis(na.VLANPriority));
        }

        protected void DoVLANTag(EFX_NetworkAdapter na)
        {
            // Const.TaggingDisabled marks VLAN support as off; otherwise a tag of 0 passes
            // untagged and VLAN 0 traffic, and any other tag names the one VLAN passed.
            if (na.VLANTag == Const.TaggingDisabled)
            {
                AddLine("VLAN support", "Disabled");
            }
            else
            {
                AddLine("VLAN support", "Enabled");
                if (na.VLANTag == 0)
                {
                    AddLine("  VLAN", "Pass untagged or VLAN 0 traffic");
                }
                else
                {
                    AddLine("  VLAN", "Pass traffic tagged with VLAN " + na.VLANTag.ToString());
                }
            }
        }

        public void BuildReport(ReportBuilder rb)
        {
            rb.StartTable("Detail");
            // Copies the visible rows in list order, so the table shows what the last refill put
            // in the list.
            foreach (ListViewItem item in detailList.Items)
            {
                rb.TupleLine(item.SubItems[0].Text, item.SubItems[1].Text);
            }
            rb.EndTable();
        }

        public string Report(ReportBuilder.ReportFormat fmt)
        {
            // The report title is chosen by the runtime type of _obj; for any other type no report
            // is built.
            if (_obj is PhysicalPort)
            {
                ReportBuilder rb = new ReportBuilder("Network Adapter Details", fmt);
                rb.BeginReport();
                BuildReport(rb);
                return rb.EndReport();
            }
            if (_obj is Vlan)
            {
                ReportBuilder rb = new ReportBuilder("VLAN Details", fmt);
                rb.BeginReport();
                BuildReport(rb);
                return rb.EndReport();
            }
            if (_obj is PortGroup)
            {
                ReportBuilder rb = new ReportBuilder("Team Details", fmt);
                rb.BeginReport();
                BuildReport(rb);
                return rb.EndReport();
            }
            return string.Empty;
        }

        private void detailList_Layout(object sender, LayoutEventArgs e)
        {
            detailList.SuspendLayout();
            // The value column takes the panel's width minus the name column, a vertical scrollbar
            // and 10 pixels; 359 − 175 − 17 − 10 gives 157.
            colDetailValue.Width = ClientRectangle.Width
                - colDetailName.Width
                - SystemInformation.VerticalScrollBarWidth
                - 10;
            detailList.ResumeLayout();
        }

        private void settingsTimer_Tick(object sender, EventArgs e)
        {
            // One-shot: the timer stops before saving, so each burst of width changes saves only
            // once.
            settingsTimer.Enabled = false;
            SaveSettings();
        }

        private void detailList_ColumnWidthChanged(object sender, ColumnWidthChangedEventArgs e)
        {
            // Turning the timer off and on restarts its 3000 ms count, so drags at 0 s, 1 s and 2
            // s lead to a single save at about 5 s.
            settingsTimer.Enabled = false;
            settingsTimer.Enabled = true;
        }

        private void Details_VisibleChanged(object sender, EventArgs e)
        {
            if (Visible)
            {
                // The value column is resized each time the panel becomes visible, using the
                // panel's width at that moment.
                detailList_Layout(detailList, new LayoutEventArgs(detailList, "Width"));
            }
        }
    }
}
