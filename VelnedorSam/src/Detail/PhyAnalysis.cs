/*
 * A WinForms panel that shows one PHY's link statistics and writes them out as a report. Init
 * picks which groups are visible for the PHY type and puts the panel on its own tab page.
 * UpdateDisplay copies an InterfaceStats into the controls, and HandleBars colours and labels the
 * four SNR bars. While the panel is hidden, UpdateDisplay keeps only the latest stats in _stats,
 * and OnVisibleChanged applies them once it is shown. BuildReport reads the controls and the
 * snrMin/snrMax fields back, so a report reflects the last update that was displayed.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.ManagementConsole;
using Velnedor.Sam.Properties;

namespace Velnedor.Sam.Detail
{
	using System.Drawing.Drawing2D;
    
    /// <summary>
    /// The same instance acts as the tab page's content, as a report source through Report and
    /// BuildReport, and as a help target through HelpTopic.
    /// </summary>
    public class PhyAnalysis : UserControl, IReport, IHelpTopic
	{
        // This class is used to display many PHYs.  If you add something, either
        // fix the layout or construct PhyAnalysis with a PhyType and disable
        // presentation of the new stuff for all the other PHYs.

        private                      ulong[] snrMin = new ulong[4];
        private                      ulong[] snrMax = new ulong[4];

        /// <summary>
        /// Worked example: a lowest pair SNR of 25 gives the orange "may suffer data loss" state,
        /// and 26 or more gives green.
        /// </summary>
        private long                 minGoodSnr = 25;            /* These limits should perhaps come from a config file, list or function. */
        private long                 maxGrottySnr = 26;
        /// <summary>
        /// Set when zeroed figures are shown for missing stats, so repeated invalid updates do not
        /// reset the bars and tooltips again.
        /// </summary>
        private bool                 statsInvalid;

		// Visibility: altered by the params to ctor to customise for different PHYs
		private bool syncVis, errorVis, snrVis, temperatureVis, firmwareVis, signalVis;

        /// <summary>
        /// Holds the latest stats that arrived while the panel was hidden. It is null when no
        /// update is pending.
        /// </summary>
        private InterfaceStats       _stats;
        /// <summary>
        /// Index into barColour1, barColour2 and stateName. The value -1 means no colour has been
        /// applied yet.
        /// </summary>
        private int                  _lastBarColour = -1;

		/// <summary>
		/// Uses the resource PHY title as the tab caption.
		/// </summary>
		public PhyAnalysis(InterfaceStats.PhyType phyType)
		{
			Init(Resources.strPHY, phyType);
		}    

		public PhyAnalysis(string pageTitle, InterfaceStats.PhyType phyType)
		{
			Init(pageTitle, phyType);
		}

		/* Formatting stuff for the graphs. */
		// 0=BAD, 1=GROTTY, 2=GOOD
		const int _colorBad = 0, _colorGrotty = 1, _colorGood = 2;

		/// <summary>
		/// These are indexed by _colorBad, _colorGrotty and _colorGood, in that order, as is
		/// stateName.
		/// </summary>
		Color[] barColour1 = { Color.Red, Color.Orange, Color.Green };
		/// <summary>
		/// Second colour of each bar's gradient, paired by index with barColour1.
		/// </summary>
		Color[] barColour2 = { Color.Orange, Color.Yellow, Color.YellowGreen };
		/// <summary>
		/// Each entry completes the tooltip sentence "The physical link ..." for the matching
		/// colour state.
		/// </summary>
		String[] stateName = { 
			"has been lost." + Environment.NewLine + "The following figures are the last known before the link was lost",
			"may suffer data loss", 
			"is fully operational" };

		/// <summary>
		/// Every group starts hidden from InitializeComponent, so a PHY type with no case in the
		/// switch, including Unknown, shows only the name, the link LEDs and the help text. The
		/// matching *Vis flags also decide which sections BuildReport writes.
		/// </summary>
		void Init(string title, InterfaceStats.PhyType type)
		{
            // Checked before InitializeComponent, so a null title creates no controls.
            if (title == null) throw new ArgumentNullException("title");

			// This must come first, because the switch below sets the Visible property of controls
			// it creates.
			InitializeComponent();
			switch(type)
			{
				case InterfaceStats.PhyType.Pm8358:
					syncVis = syncGroup.Visible = true;
					// This replaces the help text the designer code loaded from resources.
					helpText.Text = "PM8358 TODO";
					break;
				case InterfaceStats.PhyType.Qt2022c2:
					errorVis = errorGroup.Visible = true;
					syncVis = syncGroup.Visible = true;
					helpText.Text = "QT2022C2 TODO";
					break;
				case InterfaceStats.PhyType.Sfx7101:
					snrVis = snrGroup.Visible = true;
					firmwareVis = firmwareGroup.Visible = true;
					// Strictly, these two ought to be optional:
					errorVis = errorGroup.Visible = false;
					syncVis = syncGroup.Visible = false;
					// The temperature group's visibility is decided per update, from the reading,
					// rather than here.
					temperatureVis = true;
					break;
				case InterfaceStats.PhyType.Txc43128:
					signalVis = signalGroup.Visible = true;
					syncVis = syncGroup.Visible = true;
					helpText.Text = "TXC43128 TODO";
					break;
				case InterfaceStats.PhyType.Unknown:
					helpText.Text = "UNKNOWN PHY - TODO";
					break;
			}
			// Every SNR bar shows the no-data tooltip until HandleBars receives valid figures.
			BarGraph x;
			x = snr; x.TooltipText = new String[]
				{ Resources.strSNRNoData, Resources.strSNRNoData, 
				  Resources.strSNRNoData, Resources.strSNRNoData };

			// The control puts itself on a new tab page, so Page returns that page as long as
			// nothing re-parents it.
			TabPage p = new TabPage(title);

			// Fill docking makes the panel resize with the tab page it is added to.
			this.Dock = DockStyle.Fill;
			p.Controls.Add(this);
		}

		/// <summary>
		/// The cast throws if the panel has been moved into a parent that is not a TabPage, and it
		/// returns null if the panel has no parent.
		/// </summary>
		public TabPage Page
		{
			get
			{
				return (TabPage)Parent;
			}
		}

		/// <summary>
		/// base is called first so that Visible already has its new value when it is tested.
		/// </summary>
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

            // This replays the update deferred while hidden. _stats is cleared so the same figures
            // are not applied twice.
            if (Visible && _stats != null)
            {
                UpdateDisplay(_stats);
                _stats = null;
            }
		}

        /// <summary>
        /// The array must hold at least four values; only the first four are compared.
        /// </summary>
        private long MinValue(long[] snr)
        {
            // Example: {30, 24, 28, 27} gives 24.
            return Math.Min(snr[0], Math.Min(snr[1], Math.Min(snr[2], snr[3])));
        }

        /// <summary>
        /// Must run between updates of the same panel, because the colour change is detected
        /// against _lastBarColour from the previous call.
        /// </summary>
        private void HandleBars(InterfaceStats stats)
        {
            // Reversed so that bar 0 is Pair3: the graph is numbered right to left, with index 0
            // nearest the connector.
            long[] values = { Utils.ToLong(stats.snr[(int)InterfaceStats.LaneIndex.Connector0Pair3]), 
                          Utils.ToLong(stats.snr[(int)InterfaceStats.LaneIndex.Connector0Pair2]), 
                          Utils.ToLong(stats.snr[(int)InterfaceStats.LaneIndex.Connector0Pair1]), 
                          Utils.ToLong(stats.snr[(int)InterfaceStats.LaneIndex.Connector0Pair0]) };
            bool linkUP = stats.linkUp;
            long minSNR = MinValue(values);
            // The old colour is kept so that bar colours are rewritten only on a state change.
            int oldColour = _lastBarColour;

            // A reading strictly between minGoodSnr and maxGrottySnr keeps the previous colour.
            // With 25 and 26 as whole numbers there is no such reading, so every link-up case
            // picks a colour.
            if (!linkUP)
                _lastBarColour = _colorBad;
            else if (minSNR <= minGoodSnr)
                _lastBarColour = _colorGrotty;
            else if (minSNR >= maxGrottySnr)
                _lastBarColour = _colorGood;

            // BeginUpdate and EndUpdate bracket every change to the graph below, including the
            // early colour change, so the graph repaints once.
            snr.BeginUpdate();
            // Bar colours are only reassigned when the state changes. _lastBarColour starts at
            // -1, so the first update always assigns them.
            if (oldColour != _lastBarColour)
            {
                Color c1 = barColour1[_lastBarColour], c2 = barColour2[_lastBarColour];

                snr.Color1 = new Color[] { c1, c1, c1, c1 };
                snr.Color2 = new Color[] { c2, c2, c2, c2 };
            }

            // Only Pair0's minimum is tested; InvalidSNR there is taken to mean no pair has usable
            // figures.
            if (stats.snrMin[(int)InterfaceStats.LaneIndex.Connector0Pair0] != InterfaceStats.InvalidSNR)
            {
                // Clearing the flag lets a later loss of figures zero the graph again.
                statsInvalid = false;

                // For all the graphs, index 0 means closest to the RJ45 conn.
                // Graph numbering is right to left.
                snr.Value = values;
                // These are the stats' own arrays, so BuildReport shows whatever they hold when
                // the report is built.
                snrMin = stats.snrMin;
                snrMax = stats.snrMax;

                // The bound on stats.snr.Length stops tooltips from being indexed past a shorter
                // array.
                for (int i = 0; i < snr.BarCount && i < stats.snr.Length; i++)
                {
                    // The bars hold the pairs in reverse order (see values above), so bar i shows
                    // pair BarCount-1-i. For example, with 4 bars, bar 0 is pair 3 and bar 3 is
                    // pair 0.
                    int j = snr.BarCount - 1 - i;       // for graph i get snr.snr[j]

                    snr.SetTooltipText(i, String.Format("The physical link " + stateName[_lastBarColour] + "." + Environment.NewLine +
                                          Resources.strSNRTooltip, stats.snr[j], stats.snrMin[j], stats.snrMax[j]));
                }
            }
            else if (!statsInvalid)
            {
                statsInvalid = true;

                // Zeroed bars and min/max values are shown instead of stale figures, so a report
                // built now prints zeros.
                snr.Value = new long[] {0, 0, 0, 0};
                snrMin = new ulong[] {0, 0, 0, 0};
                snrMax = new ulong[] {0, 0, 0, 0};

                for (int i = 0; i < snr.BarCount && i < stats.snr.Length; i++)
                {
                    snr.SetTooltipText(i, "There are no statistics available.");
                }
            }

            snr.EndUpdate();
        }
        
        /// <summary>
        /// Applies stats to every control whether or not its group is visible, so hidden groups
        /// still hold current values.
        /// </summary>
        public void UpdateDisplay(InterfaceStats stats)
		{
            // While hidden, only the most recent stats are kept, and OnVisibleChanged replays
            // them. Earlier deferred updates are dropped.
            if (!Visible)
            {
                _stats = stats;
                return;
            }

            phyName.Text = stats.phyName;
            FirmwareVer.Text = stats.version;
            ber.Text = stats.ber.ToString();
            blockErr.Text = stats.blockErr.ToString();

            // The designer gives linkUp a green On image, while txFault and rxFault show red when
            // On, so a fault lights red.
            linkUp.On = stats.linkUp;
            txFault.On = stats.txError;
            rxFault.On = stats.rxError;

            // Unlike the SNR bars, checkbox n shows pair n-1 in stats order and is not reversed.
            signal1.Checked = stats.signal[(int)InterfaceStats.LaneIndex.Connector0Pair0];
            signal2.Checked = stats.signal[(int)InterfaceStats.LaneIndex.Connector0Pair1];
            signal3.Checked = stats.signal[(int)InterfaceStats.LaneIndex.Connector0Pair2];
            signal4.Checked = stats.signal[(int)InterfaceStats.LaneIndex.Connector0Pair3];

            sync1.Checked = stats.sync[(int)InterfaceStats.LaneIndex.Connector0Pair0];
            sync2.Checked = stats.sync[(int)InterfaceStats.LaneIndex.Connector0Pair1];
            sync3.Checked = stats.sync[(int)InterfaceStats.LaneIndex.Connector0Pair2];
            sync4.Checked = stats.sync[(int)InterfaceStats.LaneIndex.Connector0Pair3];

            HandleBars(stats);

            // temperatureGroup is hidden here again on each update whose reading is zero or below.
            temperature.Value = new long[] { stats.temperatureC };
            tempLimit.Text = stats.tempLimitC.ToString();
			// The group is hidden while the reading is zero or below, which is taken to mean no
			// sensor value.
			if (temperatureVis)
				temperatureGroup.Visible = temperature.Value[0] > 0;
		}

		/// <summary>
		/// Wraps BuildReport in a complete document of the requested format.
		/// </summary>
		public string Report(ReportBuilder.ReportFormat fmt)
		{
			ReportBuilder rb = new ReportBuilder("Team", fmt);

			rb.BeginReport();
			BuildReport(rb);
			return rb.EndReport();
		}

		/// <summary>
		/// This reads back what the controls show, so a report made while the panel is hidden holds
		/// the last figures displayed, not any deferred stats.
		/// </summary>
		public void BuildReport(ReportBuilder rb)
		{
			// Only the PHY name is written for every type. Each other section depends on the
			// visibility flags set in Init.
			rb.H2("PHY");
			rb.TupleLine("PHY name", phyName.Text);

			if (firmwareVis)
				rb.TupleLine("Firmware version", FirmwareVer.Text);

			if (errorVis)
			{
				rb.TupleLine("Bit error rate", ber.Text);
				rb.TupleLine("Block errors", blockErr.Text);
			}

			if (snrVis)
			{
				rb.StartTable("Signal to noise ratio (deciBel)");
				// This assumes snr.Value, snrMin and snrMax each hold at least LaneIndex.MAX
				// entries.
				for (int indx = 0; indx < (int)InterfaceStats.LaneIndex.MAX; indx++)
				{
					rb.RowSpan("Pair " + (indx+1).ToString());
					rb.Indent++;
                    // snr.Value is in bar order, so the row for Pair n reads bar BarCount-n. With
                    // 4 bars, Pair 1 reads bar 3, which is pair 0. The max and min values are
                    // already in stats order.
                    rb.TupleLine("Current", snr.Value[snr.BarCount - 1 - indx]);
                    rb.TupleLine("Maximum", snrMax[indx]);
                    rb.TupleLine("Minimum", snrMin[indx]);
					rb.Indent--;
				}
				rb.EndTable();
			}
			
			if (signalVis)
			{
				rb.StartTable("Signal detection");
				// Reads the checkbox states that UpdateDisplay set, not the stats.
				rb.TupleLine("Pair 1 signal", signal1.Checked?"Ok":"BAD");
				rb.TupleLine("Pair 2 signal", signal2.Checked?"Ok":"BAD");
				rb.TupleLine("Pair 3 signal", signal3.Checked?"Ok":"BAD");
				rb.TupleLine("Pair 4 signal", signal4.Checked?"Ok":"BAD");
				rb.EndTable();
			}

			if (syncVis)
			{
				rb.StartTable("Synchronisation");
				rb.TupleLine("Pair 1", sync1.Checked?"Synchronised":"Not synchronised");
				rb.TupleLine("Pair 2", sync2.Checked?"Synchronised":"Not synchronised");
				rb.TupleLine("Pair 3", sync3.Checked?"Synchronised":"Not synchronised");
				rb.TupleLine("Pair 4", sync4.Checked?"Synchronised":"Not synchronised");
				rb.EndTable();
			}

			if (temperatureVis)
			{
				rb.StartTable("Temperature (Centigrade)");
				// Temperature is written whenever temperatureVis is set, even while the group is
				// hidden because the reading was zero or below.
				rb.TupleLine("Current", temperature.Value[0]);
				rb.TupleLine("Maximum", "TODO");
				rb.TupleLine("Minimum", "TODO");
				rb.EndTable();
			}
		}

		/// <summary>
		/// The key that the help system uses to find this panel's topic.
		/// </summary>
		public string HelpTopic
		{
			get { return "PhyAnalysis"; }
		}

		/// <summary>
		/// components is only disposed if it was created. The child controls are disposed through
		/// base.Dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region component designer generated code

		/// <summary>
		/// Nothing in the code shown assigns this field, so the null check in Dispose skips it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private RichTextBox helpText;
        private BarGraph snr;
        private TextBox ber;
		private CheckBox sync1;
		private CheckBox sync2;
		private CheckBox sync3;
        private CheckBox sync4;
		private TextBox blockErr;
		private TextBox FirmwareVer;
		private BarGraph temperature;
		private TextBox tempLimit;
		private FlowLayoutPanel flowLayoutPanel1;
		private GroupBox sfcStatusGroup;
		private GroupBox pairsGroup;
		private GroupBox temperatureGroup;
		private FlowLayoutPanel flowLayoutPanel2;
        private TableLayoutPanel snrGroup;
        private SplitContainer syncGroup;
        private FlowLayoutPanel flowLayoutPanel3;
        private Panel firmwareGroup;
        private Panel errorGroup;
        private Panel linkGroup;
        private SplitContainer signalGroup;
        private CheckBox signal1;
		private CheckBox signal2;
        private CheckBox signal4;
		private CheckBox signal3;
        private Panel nameGroup;
        private TextBox phyName;
        private Panel pairIndexPanel;
        private Panel panel1;
        private CheckBox snrCheck;
        private led rxFault;
        private led txFault;
        private led linkUp;

		#endregion

		/// <summary>
		/// Builds the control tree with layout suspended and resumes the inner containers before
		/// the panel itself. The optional groups, the firmware panel, the temperature limit and
		/// snrCheck all start with Visible set to false, and Init changes some of them after this
		/// returns.
		/// </summary>
		void InitializeComponent()
		{
            System.Windows.Forms.Label label2;
            System.Windows.Forms.Label label7;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.Label label6;
            System.Windows.Forms.Label label5;
            System.Windows.Forms.Label label4;
            System.Windows.Forms.Label label3;
            System.Windows.Forms.Label label8;
            System.Windows.Forms.Label label9;
            System.Windows.Forms.Label label10;
            System.Windows.Forms.Label tempLimitLabel;
            System.Windows.Forms.Label label11;
            System.Windows.Forms.Label label12;
            System.Windows.Forms.Label label13;
            System.Windows.Forms.Label label17;
            System.Windows.Forms.Label label14;
            System.Windows.Forms.Label label15;
            System.Windows.Forms.Label label16;
            System.Windows.Forms.Label label18;
            System.Windows.Forms.Label label19;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PhyAnalysis));
            System.Drawing.Font smallFont = new System.Drawing.Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((0x00)));
            this.sfcStatusGroup = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel3 = new System.Windows.Forms.FlowLayoutPanel();
            this.nameGroup = new System.Windows.Forms.Panel();
            this.phyName = new System.Windows.Forms.TextBox();
            this.firmwareGroup = new System.Windows.Forms.Panel();
            this.FirmwareVer = new System.Windows.Forms.TextBox();
            this.errorGroup = new System.Windows.Forms.Panel();
            this.ber = new System.Windows.Forms.TextBox();
            this.blockErr = new System.Windows.Forms.TextBox();
            this.linkGroup = new System.Windows.Forms.Panel();
            this.rxFault = new led();
            this.txFault = new led();
            this.linkUp = new led();
            this.pairsGroup = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel2 = new System.Windows.Forms.FlowLayoutPanel();
            this.snrGroup = new System.Windows.Forms.TableLayoutPanel();
            this.snr = new BarGraph();
            this.panel1 = new System.Windows.Forms.Panel();
            this.syncGroup = new System.Windows.Forms.SplitContainer();
            this.sync1 = new System.Windows.Forms.CheckBox();
            this.sync4 = new System.Windows.Forms.CheckBox();
            this.sync2 = new System.Windows.Forms.CheckBox();
            this.sync3 = new System.Windows.Forms.CheckBox();
            this.signalGroup = new System.Windows.Forms.SplitContainer();
            this.signal1 = new System.Windows.Forms.CheckBox();
            this.signal2 = new System.Windows.Forms.CheckBox();
            this.signal4 = new System.Windows.Forms.CheckBox();
            this.signal3 = new System.Windows.Forms.CheckBox();
            this.pairIndexPanel = new System.Windows.Forms.Panel();
            this.helpText = new System.Windows.Forms.RichTextBox();
            this.temperatureGroup = new System.Windows.Forms.GroupBox();
            this.temperature = new BarGraph();
            this.tempLimit = new System.Windows.Forms.TextBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.snrCheck = new System.Windows.Forms.CheckBox();
            label2 = new System.Windows.Forms.Label();
            label7 = new System.Windows.Forms.Label();
            label1 = new System.Windows.Forms.Label();
            label6 = new System.Windows.Forms.Label();
            label5 = new System.Windows.Forms.Label();
            label4 = new System.Windows.Forms.Label();
            label3 = new System.Windows.Forms.Label();
            label8 = new System.Windows.Forms.Label();
            label9 = new System.Windows.Forms.Label();
            label10 = new System.Windows.Forms.Label();
            tempLimitLabel = new System.Windows.Forms.Label();
            label11 = new System.Windows.Forms.Label();
            label12 = new System.Windows.Forms.Label();
            label13 = new System.Windows.Forms.Label();
            label17 = new System.Windows.Forms.Label();
            label14 = new System.Windows.Forms.Label();
            label15 = new System.Windows.Forms.Label();
            label16 = new System.Windows.Forms.Label();
            label18 = new System.Windows.Forms.Label();
            label19 = new System.Windows.Forms.Label();
            this.sfcStatusGroup.SuspendLayout();
            this.flowLayoutPanel3.SuspendLayout();
            this.nameGroup.SuspendLayout();
            this.firmwareGroup.SuspendLayout();
            this.errorGroup.SuspendLayout();
            this.linkGroup.SuspendLayout();
            this.pairsGroup.SuspendLayout();
            this.flowLayoutPanel2.SuspendLayout();
            this.snrGroup.SuspendLayout();
            this.panel1.SuspendLayout();
            this.syncGroup.Panel1.SuspendLayout();
            this.syncGroup.Panel2.SuspendLayout();
            this.syncGroup.SuspendLayout();
            this.signalGroup.Panel1.SuspendLayout();
            this.signalGroup.Panel2.SuspendLayout();
            this.signalGroup.SuspendLayout();
            this.pairIndexPanel.SuspendLayout();
            this.temperatureGroup.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            label2.Location = new System.Drawing.Point(3, 5);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(68, 13);
            label2.TabIndex = 14;
            label2.Text = "Bit error rate:";
            label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            label7.Location = new System.Drawing.Point(3, 28);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(68, 13);
            label7.TabIndex = 16;
            label7.Text = "Block errors:";
            label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label1
            // 
            label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label1.Location = new System.Drawing.Point(3, 2);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(36, 15);
            label1.TabIndex = 6;
            label1.Text = "Pair";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label6
            // 
            label6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label6.Location = new System.Drawing.Point(109, 3);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(16, 15);
            label6.TabIndex = 3;
            label6.Text = "4";
            label6.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label5
            // 
            label5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label5.Location = new System.Drawing.Point(90, 3);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(16, 15);
            label5.TabIndex = 3;
            label5.Text = "3";
            label5.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label4
            // 
            label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label4.Location = new System.Drawing.Point(71, 3);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(16, 15);
            label4.TabIndex = 3;
            label4.Text = "2";
            label4.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label3
            // 
            label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label3.Location = new System.Drawing.Point(50, 3);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(16, 15);
            label3.TabIndex = 3;
            label3.Text = "1";
            label3.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // label8
            // 
            label8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label8.Location = new System.Drawing.Point(1, 1);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(36, 13);
            label8.TabIndex = 6;
            label8.Text = "Sync";
            label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            label9.Location = new System.Drawing.Point(6, 6);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(65, 13);
            label9.TabIndex = 14;
            label9.Text = "Firmware:";
            label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            label10.Location = new System.Drawing.Point(4, 70);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(24, 27);
            label10.TabIndex = 14;
            label10.Text = "(°C)";
            label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // tempLimitLabel
            // 
            tempLimitLabel.Location = new System.Drawing.Point(6, 156);
            tempLimitLabel.Name = "tempLimitLabel";
            tempLimitLabel.Size = new System.Drawing.Size(33, 13);
            tempLimitLabel.TabIndex = 14;
            tempLimitLabel.Text = "Limit:";
            tempLimitLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            tempLimitLabel.Visible = false;
            // 
            // label11
            // 
            label11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label11.Location = new System.Drawing.Point(3, 4);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(36, 13);
            label11.TabIndex = 6;
            label11.Text = "Signal";
            label11.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label12
            // 
            label12.Location = new System.Drawing.Point(4, 17);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(25, 16);
            label12.TabIndex = 16;
            label12.Text = "100";
            label12.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label13
            // 
            label13.Location = new System.Drawing.Point(4, 117);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(25, 16);
            label13.TabIndex = 16;
            label13.Text = "0";
            label13.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // label17
            // 
            label17.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            label17.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            label17.Location = new System.Drawing.Point(3, 48);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(33, 33);
            label17.TabIndex = 7;
            label17.Text = "SNR\r\n(dB)";
            label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label14
            // 
            label14.Location = new System.Drawing.Point(9, -2);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(25, 16);
            label14.TabIndex = 17;
            label14.Text = "35";
            label14.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label15
            // 
            label15.Location = new System.Drawing.Point(9, 98);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(25, 16);
            label15.TabIndex = 18;
            label15.Text = "0";
            label15.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new System.Drawing.Point(26, 3);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(45, 13);
            label16.TabIndex = 3;
            label16.Text = "Link up:";
            label16.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new System.Drawing.Point(23, 22);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(48, 13);
            label18.TabIndex = 3;
            label18.Text = "Tx state:";
            label18.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Location = new System.Drawing.Point(22, 41);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(49, 13);
            label19.TabIndex = 3;
            label19.Text = "Rx state:";
            label19.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // sfcStatusGroup
            // 
            this.sfcStatusGroup.Controls.Add(this.flowLayoutPanel3);
            this.sfcStatusGroup.Location = new System.Drawing.Point(3, 3);
            this.sfcStatusGroup.Name = "sfcStatusGroup";
            this.sfcStatusGroup.Size = new System.Drawing.Size(129, 189);
            this.sfcStatusGroup.TabIndex = 22;
            this.sfcStatusGroup.TabStop = false;
            this.sfcStatusGroup.Text = "Status";
            // 
            // flowLayoutPanel3
            // 
            this.flowLayoutPanel3.Controls.Add(this.nameGroup);
            this.flowLayoutPanel3.Controls.Add(this.firmwareGroup);
            this.flowLayoutPanel3.Controls.Add(this.errorGroup);
            this.flowLayoutPanel3.Controls.Add(this.linkGroup);
            this.flowLayoutPanel3.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel3.Location = new System.Drawing.Point(3, 15);
            this.flowLayoutPanel3.Margin = new System.Windows.Forms.Padding(0);
            this.flowLayoutPanel3.Name = "flowLayoutPanel3";
            this.flowLayoutPanel3.Size = new System.Drawing.Size(122, 172);
            this.flowLayoutPanel3.TabIndex = 25;
            // 
            // nameGroup
            // 
            this.nameGroup.Controls.Add(this.phyName);
            this.nameGroup.Location = new System.Drawing.Point(3, 3);
            this.nameGroup.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.nameGroup.Name = "nameGroup";
            this.nameGroup.Size = new System.Drawing.Size(119, 23);
            this.nameGroup.TabIndex = 16;
            // 
            // phyName
            // 
            this.phyName.BackColor = System.Drawing.SystemColors.Control;
            this.phyName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.phyName.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.phyName.Location = new System.Drawing.Point(6, 2);
            this.phyName.Name = "phyName";
            this.phyName.ReadOnly = true;
            this.phyName.Size = new System.Drawing.Size(103, 13);
            this.phyName.TabIndex = 15;
            this.phyName.TabStop = false;
            this.phyName.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // firmwareGroup
            // 
            this.firmwareGroup.Controls.Add(this.FirmwareVer);
            this.firmwareGroup.Controls.Add(label9);
            this.firmwareGroup.Location = new System.Drawing.Point(3, 29);
            this.firmwareGroup.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.firmwareGroup.Name = "firmwareGroup";
            this.firmwareGroup.Size = new System.Drawing.Size(119, 23);
            this.firmwareGroup.TabIndex = 0;
            this.firmwareGroup.Visible = false;
            // 
            // FirmwareVer
            // 
            this.FirmwareVer.BackColor = System.Drawing.SystemColors.Control;
            this.FirmwareVer.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FirmwareVer.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.FirmwareVer.Location = new System.Drawing.Point(75, 6);
            this.FirmwareVer.Name = "FirmwareVer";
            this.FirmwareVer.ReadOnly = true;
            this.FirmwareVer.Size = new System.Drawing.Size(34, 13);
            this.FirmwareVer.TabIndex = 15;
            this.FirmwareVer.TabStop = false;
            // 
            // errorGroup
            // 
            this.errorGroup.Controls.Add(this.ber);
            this.errorGroup.Controls.Add(label2);
            this.errorGroup.Controls.Add(label7);
            this.errorGroup.Controls.Add(this.blockErr);
            this.errorGroup.Location = new System.Drawing.Point(3, 55);
            this.errorGroup.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.errorGroup.Name = "errorGroup";
            this.errorGroup.Size = new System.Drawing.Size(119, 47);
            this.errorGroup.TabIndex = 1;
            this.errorGroup.Visible = false;
            // 
            // ber
            // 
            this.ber.BackColor = System.Drawing.SystemColors.Control;
            this.ber.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.ber.Location = new System.Drawing.Point(75, 1);
            this.ber.Name = "ber";
            this.ber.ReadOnly = true;
            this.ber.Size = new System.Drawing.Size(34, 20);
            this.ber.TabIndex = 15;
            this.ber.TabStop = false;
            this.ber.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // blockErr
            // 
            this.blockErr.BackColor = System.Drawing.SystemColors.Control;
            this.blockErr.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.blockErr.Location = new System.Drawing.Point(75, 25);
            this.blockErr.Name = "blockErr";
            this.blockErr.ReadOnly = true;
            this.blockErr.Size = new System.Drawing.Size(34, 20);
            this.blockErr.TabIndex = 17;
            this.blockErr.TabStop = false;
            this.blockErr.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // linkGroup
            // 
            this.linkGroup.Controls.Add(label19);
            this.linkGroup.Controls.Add(label18);
            this.linkGroup.Controls.Add(label16);
            this.linkGroup.Controls.Add(this.rxFault);
            this.linkGroup.Controls.Add(this.txFault);
            this.linkGroup.Controls.Add(this.linkUp);
            this.linkGroup.Location = new System.Drawing.Point(3, 105);
            this.linkGroup.Name = "linkGroup";
            this.linkGroup.Size = new System.Drawing.Size(119, 58);
            this.linkGroup.TabIndex = 2;
            // 
            // rxFault
            // 
            this.rxFault.Location = new System.Drawing.Point(75, 43);
            this.rxFault.Name = "rxFault";
            this.rxFault.OffImage = led.StateImage.GreenOn;
            this.rxFault.On = false;
            this.rxFault.OnImage = led.StateImage.RedOn;
            this.rxFault.PeriodMS = 100;
            this.rxFault.Size = new System.Drawing.Size(12, 12);
            this.rxFault.TabIndex = 2;
            this.rxFault.TabStop = false;
            this.rxFault.Type = led.LedType.Stable;
            // 
            // txFault
            // 
            this.txFault.Location = new System.Drawing.Point(75, 24);
            this.txFault.Name = "txFault";
            this.txFault.OffImage = led.StateImage.GreenOn;
            this.txFault.On = false;
            this.txFault.OnImage = led.StateImage.RedOn;
            this.txFault.PeriodMS = 100;
            this.txFault.Size = new System.Drawing.Size(12, 12);
            this.txFault.TabIndex = 1;
            this.txFault.TabStop = false;
            this.txFault.Type = led.LedType.Stable;
            // 
            // linkUp
            // 
            this.linkUp.Location = new System.Drawing.Point(75, 5);
            this.linkUp.Name = "linkUp";
            this.linkUp.OffImage = led.StateImage.RedOn;
            this.linkUp.On = false;
            this.linkUp.OnImage = led.StateImage.GreenOn;
            this.linkUp.PeriodMS = 100;
            this.linkUp.Size = new System.Drawing.Size(12, 12);
            this.linkUp.TabIndex = 0;
            this.linkUp.TabStop = false;
            this.linkUp.Type = led.LedType.Stable;
            // 
            // pairsGroup
            // 
            this.pairsGroup.Controls.Add(this.flowLayoutPanel2);
            this.pairsGroup.Location = new System.Drawing.Point(213, 3);
            this.pairsGroup.Name = "pairsGroup";
            this.pairsGroup.Size = new System.Drawing.Size(146, 189);
            this.pairsGroup.TabIndex = 4;
            this.pairsGroup.TabStop = false;
            this.pairsGroup.Text = "Pairs";
            // 
            // flowLayoutPanel2
            // 
            this.flowLayoutPanel2.Controls.Add(this.snrGroup);
            this.flowLayoutPanel2.Controls.Add(this.syncGroup);
            this.flowLayoutPanel2.Controls.Add(this.signalGroup);
            this.flowLayoutPanel2.Controls.Add(this.pairIndexPanel);
            this.flowLayoutPanel2.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanel2.Location = new System.Drawing.Point(6, 13);
            this.flowLayoutPanel2.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.flowLayoutPanel2.Name = "flowLayoutPanel2";
            this.flowLayoutPanel2.Size = new System.Drawing.Size(137, 174);
            this.flowLayoutPanel2.TabIndex = 25;
            // 
            // snrGroup
            // 
            this.snrGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.snrGroup.ColumnCount = 2;
            this.snrGroup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 32.83582F));
            this.snrGroup.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 67.16418F));
            this.snrGroup.Controls.Add(this.snr, 1, 0);
            this.snrGroup.Controls.Add(this.panel1, 0, 0);
            this.snrGroup.Location = new System.Drawing.Point(3, 3);
            this.snrGroup.Margin = new System.Windows.Forms.Padding(3, 3, 3, 0);
            this.snrGroup.Name = "snrGroup";
            this.snrGroup.RowCount = 1;
            this.snrGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.snrGroup.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 132F));
            this.snrGroup.Size = new System.Drawing.Size(134, 132);
            this.snrGroup.TabIndex = 0;
            this.snrGroup.Visible = false;
            // 
            // snr
            // 
            this.snr.AsPercentage = false;
            this.snr.BackColor = System.Drawing.Color.Black;
            this.snr.BarCount = 4;
            this.snr.BarSpacing = ((int)(1));
            this.snr.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.snr.Color1 = new System.Drawing.Color[] {
        System.Drawing.Color.Green,
        System.Drawing.Color.Green,
        System.Drawing.Color.Green,
        System.Drawing.Color.Green};
            this.snr.Color2 = new System.Drawing.Color[] {
        System.Drawing.Color.GreenYellow,
        System.Drawing.Color.GreenYellow,
        System.Drawing.Color.GreenYellow,
        System.Drawing.Color.GreenYellow};
            this.snr.ForeColor = System.Drawing.Color.White;
            this.snr.HasBorder = true;
            this.snr.HighWatermarkColour = System.Drawing.Color.Red;
            this.snr.IntensityHi = 1F;
            this.snr.IntensityLo = 0.008F;
            this.snr.InteriorBorder = new System.Drawing.Size(0, 0);
            this.snr.Location = new System.Drawing.Point(46, 3);
            this.snr.LowWatermarkColour = System.Drawing.Color.Red;
            this.snr.Maximum = new long[] {
        ((long)(35)),
        ((long)(35)),
        ((long)(35)),
        ((long)(35))};
            this.snr.Minimum = new long[] {
        ((long)(0)),
        ((long)(0)),
        ((long)(0)),
        ((long)(0))};
            this.snr.Name = "snr";
            this.snr.PositionHi = 1F;
            this.snr.PositionLo = 0.32F;
            this.snr.ShowHighWatermark = false;
            this.snr.ShowLowWatermark = false;
            this.snr.ShowValue = true;
            this.snr.Size = new System.Drawing.Size(79, 126);
            this.snr.TabIndex = 4;
            this.snr.TabStop = false;
            this.snr.TextBackgroundColor = System.Drawing.Color.White;
            this.snr.TextColor = System.Drawing.Color.Black;
            this.snr.TextFont = smallFont;
            this.snr.TooltipAsPercentage = false;
            this.snr.TooltipText = new string[] {
        "{0}",
        "{0}",
        "{0}",
        "{0}"};
            this.snr.Value = new long[] {
        ((long)(0)),
        ((long)(0)),
        ((long)(0)),
        ((long)(0))};
            this.snr.WatermarkStyle = System.Drawing.Drawing2D.DashStyle.Solid;
            this.snr.WatermarkWidth = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(label15);
            this.panel1.Controls.Add(label14);
            this.panel1.Controls.Add(label17);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(37, 126);
            this.panel1.TabIndex = 5;
            // 
            // syncGroup
            // 
            this.syncGroup.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.syncGroup.Location = new System.Drawing.Point(3, 136);
            this.syncGroup.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.syncGroup.Name = "syncGroup";
            // 
            // syncGroup.Panel1
            // 
            this.syncGroup.Panel1.Controls.Add(label8);
            // 
            // syncGroup.Panel2
            // 
            this.syncGroup.Panel2.Controls.Add(this.sync1);
            this.syncGroup.Panel2.Controls.Add(this.sync4);
            this.syncGroup.Panel2.Controls.Add(this.sync2);
            this.syncGroup.Panel2.Controls.Add(this.sync3);
            this.syncGroup.Size = new System.Drawing.Size(134, 14);
            this.syncGroup.SplitterDistance = 40;
            this.syncGroup.TabIndex = 1;
            this.syncGroup.Visible = false;
            // 
            // sync1
            // 
            this.sync1.AutoCheck = false;
            this.sync1.AutoSize = true;
            this.sync1.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.sync1.Location = new System.Drawing.Point(6, 0);
            this.sync1.Name = "sync1";
            this.sync1.Size = new System.Drawing.Size(15, 14);
            this.sync1.TabIndex = 17;
            this.sync1.TabStop = false;
            this.sync1.UseVisualStyleBackColor = true;
            // 
            // sync4
            // 
            this.sync4.AutoCheck = false;
            this.sync4.AutoSize = true;
            this.sync4.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.sync4.Location = new System.Drawing.Point(64, 0);
            this.sync4.Name = "sync4";
            this.sync4.Size = new System.Drawing.Size(15, 14);
            this.sync4.TabIndex = 20;
            this.sync4.TabStop = false;
            this.sync4.UseVisualStyleBackColor = true;
            // 
            // sync2
            // 
            this.sync2.AutoCheck = false;
            this.sync2.AutoSize = true;
            this.sync2.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.sync2.Location = new System.Drawing.Point(26, 0);
            this.sync2.Name = "sync2";
            this.sync2.Size = new System.Drawing.Size(15, 14);
            this.sync2.TabIndex = 18;
            this.sync2.TabStop = false;
            this.sync2.UseVisualStyleBackColor = true;
            // 
            // sync3
            // 
            this.sync3.AutoCheck = false;
            this.sync3.AutoSize = true;
            this.sync3.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.sync3.Location = new System.Drawing.Point(45, 0);
            this.sync3.Name = "sync3";
            this.sync3.Size = new System.Drawing.Size(15, 14);
            this.sync3.TabIndex = 19;
            this.sync3.TabStop = false;
            this.sync3.UseVisualStyleBackColor = true;
            // 
            // signalGroup
            // 
            this.signalGroup.Location = new System.Drawing.Point(3, 152);
            this.signalGroup.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.signalGroup.Name = "signalGroup";
            // 
            // signalGroup.Panel1
            // 
            this.signalGroup.Panel1.Controls.Add(label11);
            // 
            // signalGroup.Panel2
            // 
            this.signalGroup.Panel2.Controls.Add(this.signal1);
            this.signalGroup.Panel2.Controls.Add(this.signal2);
            this.signalGroup.Panel2.Controls.Add(this.signal4);
            this.signalGroup.Panel2.Controls.Add(this.signal3);
            this.signalGroup.Size = new System.Drawing.Size(134, 21);
            this.signalGroup.SplitterDistance = 40;
            this.signalGroup.TabIndex = 25;
            this.signalGroup.Visible = false;
            // 
            // signal1
            // 
            this.signal1.AutoCheck = false;
            this.signal1.AutoSize = true;
            this.signal1.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.signal1.Location = new System.Drawing.Point(6, 3);
            this.signal1.Name = "signal1";
            this.signal1.Size = new System.Drawing.Size(15, 14);
            this.signal1.TabIndex = 17;
            this.signal1.TabStop = false;
            this.signal1.UseVisualStyleBackColor = true;
            // 
            // signal2
            // 
            this.signal2.AutoCheck = false;
            this.signal2.AutoSize = true;
            this.signal2.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.signal2.Location = new System.Drawing.Point(26, 3);
            this.signal2.Name = "signal2";
            this.signal2.Size = new System.Drawing.Size(15, 14);
            this.signal2.TabIndex = 18;
            this.signal2.TabStop = false;
            this.signal2.UseVisualStyleBackColor = true;
            // 
            // signal4
            // 
            this.signal4.AutoCheck = false;
            this.signal4.AutoSize = true;
            this.signal4.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.signal4.Location = new System.Drawing.Point(64, 3);
            this.signal4.Name = "signal4";
            this.signal4.Size = new System.Drawing.Size(15, 14);
            this.signal4.TabIndex = 20;
            this.signal4.TabStop = false;
            this.signal4.UseVisualStyleBackColor = true;
            // 
            // signal3
            // 
            this.signal3.AutoCheck = false;
            this.signal3.AutoSize = true;
            this.signal3.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.signal3.Location = new System.Drawing.Point(45, 3);
            this.signal3.Name = "signal3";
            this.signal3.Size = new System.Drawing.Size(15, 14);
            this.signal3.TabIndex = 19;
            this.signal3.TabStop = false;
            this.signal3.UseVisualStyleBackColor = true;
            // 
            // pairIndexPanel
            // 
            this.pairIndexPanel.Controls.Add(label1);
            this.pairIndexPanel.Controls.Add(label3);
            this.pairIndexPanel.Controls.Add(label6);
            this.pairIndexPanel.Controls.Add(label4);
            this.pairIndexPanel.Controls.Add(label5);
            this.pairIndexPanel.Location = new System.Drawing.Point(143, 1);
            this.pairIndexPanel.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.pairIndexPanel.Name = "pairIndexPanel";
            this.pairIndexPanel.Size = new System.Drawing.Size(130, 19);
            this.pairIndexPanel.TabIndex = 7;
            // 
            // helpText
            // 
            this.helpText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.helpText.BackColor = System.Drawing.Color.LightYellow;
            this.helpText.Cursor = System.Windows.Forms.Cursors.Default;
            this.helpText.Location = new System.Drawing.Point(3, 210);
            this.helpText.Name = "helpText";
            this.helpText.ReadOnly = true;
            this.helpText.Size = new System.Drawing.Size(366, 167);
            this.helpText.TabIndex = 13;
            this.helpText.TabStop = false;
            this.helpText.Text = resources.GetString("helpText.Text");
            // 
            // temperatureGroup
            // 
            this.temperatureGroup.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.temperatureGroup.Controls.Add(label13);
            this.temperatureGroup.Controls.Add(label12);
            this.temperatureGroup.Controls.Add(this.temperature);
            this.temperatureGroup.Controls.Add(this.tempLimit);
            this.temperatureGroup.Controls.Add(label10);
            this.temperatureGroup.Controls.Add(tempLimitLabel);
            this.temperatureGroup.Location = new System.Drawing.Point(138, 3);
            this.temperatureGroup.Name = "temperatureGroup";
            this.temperatureGroup.Size = new System.Drawing.Size(69, 188);
            this.temperatureGroup.TabIndex = 23;
            this.temperatureGroup.TabStop = false;
            this.temperatureGroup.Text = "Temp.";
            this.temperatureGroup.Visible = false;
            // 
            // temperature
            // 
            this.temperature.AsPercentage = false;
            this.temperature.BackColor = System.Drawing.Color.Black;
            this.temperature.BarCount = 1;
            this.temperature.BarSpacing = ((int)(1));
            this.temperature.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
            this.temperature.Color1 = new System.Drawing.Color[] {
        System.Drawing.Color.Turquoise};
            this.temperature.Color2 = new System.Drawing.Color[] {
        System.Drawing.Color.Red};
            this.temperature.ForeColor = System.Drawing.Color.White;
            this.temperature.HasBorder = true;
            this.temperature.HighWatermarkColour = System.Drawing.Color.WhiteSmoke;
            this.temperature.IntensityHi = 1F;
            this.temperature.IntensityLo = 0.1F;
            this.temperature.InteriorBorder = new System.Drawing.Size(0, 0);
            this.temperature.Location = new System.Drawing.Point(29, 19);
            this.temperature.LowWatermarkColour = System.Drawing.Color.Red;
            this.temperature.Maximum = new long[] {
        ((long)(120))};
            this.temperature.Minimum = new long[] {
        ((long)(0))};
            this.temperature.Name = "temperature";
            this.temperature.PositionHi = 1F;
            this.temperature.PositionLo = 0.32F;
            this.temperature.ShowHighWatermark = false;
            this.temperature.ShowLowWatermark = false;
            this.temperature.ShowValue = true;
            this.temperature.Size = new System.Drawing.Size(29, 127);
            this.temperature.TabIndex = 0;
            this.temperature.TabStop = false;
            this.temperature.TextBackgroundColor = System.Drawing.Color.White;
            this.temperature.TextColor = System.Drawing.Color.Black;
            this.temperature.TextFont = smallFont;
            this.temperature.TooltipAsPercentage = false;
            this.temperature.TooltipText = new string[] {
        "{0} °C"};
            this.temperature.Value = new long[] {
        ((long)(0))};
            this.temperature.WatermarkStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            this.temperature.WatermarkWidth = 1;
            // 
            // tempLimit
            // 
            this.tempLimit.BackColor = System.Drawing.SystemColors.Window;
            this.tempLimit.Location = new System.Drawing.Point(29, 153);
            this.tempLimit.Name = "tempLimit";
            this.tempLimit.ReadOnly = true;
            this.tempLimit.Size = new System.Drawing.Size(29, 20);
            this.tempLimit.TabIndex = 15;
            this.tempLimit.TabStop = false;
            this.tempLimit.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.tempLimit.Visible = false;
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.flowLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.flowLayoutPanel1.Controls.Add(this.sfcStatusGroup);
            this.flowLayoutPanel1.Controls.Add(this.temperatureGroup);
            this.flowLayoutPanel1.Controls.Add(this.pairsGroup);
            this.flowLayoutPanel1.Location = new System.Drawing.Point(4, 3);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(365, 196);
            this.flowLayoutPanel1.TabIndex = 24;
            // 
            // snrCheck
            // 
            this.snrCheck.AutoSize = true;
            this.snrCheck.Location = new System.Drawing.Point(223, 197);
            this.snrCheck.Name = "snrCheck";
            this.snrCheck.Size = new System.Drawing.Size(82, 17);
            this.snrCheck.TabIndex = 25;
            this.snrCheck.Text = "SNR check";
            this.snrCheck.UseVisualStyleBackColor = true;
            this.snrCheck.Visible = false;
            // 
            // PhyAnalysis
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.snrCheck);
            this.Controls.Add(this.flowLayoutPanel1);
            this.Controls.Add(this.helpText);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(100, 260);
            this.Name = "PhyAnalysis";
            this.Size = new System.Drawing.Size(372, 380);
            this.sfcStatusGroup.ResumeLayout(false);
            this.flowLayoutPanel3.ResumeLayout(false);
            this.nameGroup.ResumeLayout(false);
            this.nameGroup.PerformLayout();
            this.firmwareGroup.ResumeLayout(false);
            this.firmwareGroup.PerformLayout();
            this.errorGroup.ResumeLayout(false);
            this.errorGroup.PerformLayout();
            this.linkGroup.ResumeLayout(false);
            this.linkGroup.PerformLayout();
            this.pairsGroup.ResumeLayout(false);
            this.flowLayoutPanel2.ResumeLayout(false);
            this.snrGroup.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.syncGroup.Panel1.ResumeLayout(false);
            this.syncGroup.Panel2.ResumeLayout(false);
            this.syncGroup.Panel2.PerformLayout();
            this.syncGroup.ResumeLayout(false);
            this.signalGroup.Panel1.ResumeLayout(false);
            this.signalGroup.Panel2.ResumeLayout(false);
            this.signalGroup.Panel2.PerformLayout();
            this.signalGroup.ResumeLayout(false);
            this.pairIndexPanel.ResumeLayout(false);
            this.temperatureGroup.ResumeLayout(false);
            this.temperatureGroup.PerformLayout();
            this.flowLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

	}
}
