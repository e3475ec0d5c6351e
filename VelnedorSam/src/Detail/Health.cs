/*
 * Shows the health of a port, VLAN or team as a WinForms control: link state, driver state, link
 * speed band, transfer counters and load, plus a team-state LED for teams. The constructor picks
 * an ObjectType and help text from the runtime type of the object. Init then sets the enabled
 * speed range through DoSpeed and places the control in a new TabPage. Callers push InterfaceStats
 * through UpdateDisplay, and while the page is hidden only the latest pair is kept and replayed by
 * OnVisibleChanged. The Reset button asks the object to reset its statistics asynchronously and is
 * re-enabled on the UI thread when the completion arrives, while BuildReport reads the shown
 * values back from the controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Windows.Forms;

using AccessControl = System.Security.AccessControl;
using Management = System.Management;

using Velnedor.WMI.EFX;

namespace Velnedor.Sam.Detail
{
  /// <summary>
  /// Summary description for Health.
  /// </summary>
  internal class Health : UserControl, Velnedor.Sam.IReport, IHelpTopic
  {
    /// <summary>
    /// Starts at 255 in Init, outside the 0..3 range SetGroupState accepts, so the first valid
    /// state always differs and repaints the team LED.
    /// </summary>
    private Velnedor.WMI.EFX.EFX_PortGroup.StatusEnum _groupState;

    /// <summary>
    /// Equals the number of strings Init puts into connReasons.
    /// </summary>
    private const int reasonCount = 8;
    /// <summary>
    /// Last link speed shown, in Mb/s. UpdateLinkSpeed compares each new reading against it to skip
    /// repeated LED writes, and BuildReport prints it.
    /// </summary>
    private uint _linkSpeed;

    // Item indices within the list box.
    private const int SubRx = 1;
    /// <summary>
    /// Sub-item indices select columns: 0 holds the row name, 1 the received value and 2 the
    /// transmitted value, matching the colName, colRx, colTx order and the itemParams header row.
    /// </summary>
    private const int SubTx = 2;
    /// <summary>
    /// Row 0 is the bold header row, so the data rows start at 1.
    /// </summary>
    private const int ItemBytes = 1;
    private const int ItemPkts = 2;
    private const int ItemErrPkts = 3;
    /// <summary>
    /// Rows 4 and 5 are the blank row and the bold "Performance" heading, so the numbers jump to 6.
    /// These indices must match the AddRange order in InitializeComponent.
    /// </summary>
    private const int ItemBytesSec = 6;
    private const int ItemLoad = 7;
    /// <summary>
    /// Row 8 is itemLast, the "Peak (%)" row built from explicit sub-items in InitializeComponent.
    /// </summary>
    private const int ItemLoadMax = 8;

    /// <summary>
    /// Set by the constructor from the object's runtime type and passed to ResetStatistics when
    /// Reset is clicked.
    /// </summary>
    private ObjectType _objType;
    /// <summary>
    /// The object whose statistics this page shows. It is never null after construction, because
    /// the constructor throws on null.
    /// </summary>
    private ObjectBase _ob;

    private string[] connReasons;

    /// <summary>
    /// Dispose releases this container only when it has been set.
    /// </summary>
    private IContainer components;

    // Stats held back until the page becomes visible.
    private InterfaceStats _is;
    /// <summary>
    /// Stored and cleared together with _is, but OnVisibleChanged tests only _is before replaying
    /// both.
    /// </summary>
    private InterfaceStats _linkStats;

    /// <summary>
    /// Makes the first UpdateLinkState write the label even when the LED already matches, since the
    /// LED starts off.
    /// </summary>
    private bool mustUpdateLinkState = true;

    /// <summary>
    /// Always throws, so only the four-argument constructor can build a page.
    /// </summary>
    internal Health()
    {
      throw new NotSupportedException("Don't use the default Ctor.");
    }

    /// <summary>
    /// Accepts a PhysicalPort, Vlan or PortGroup; the type tests run in that order and the first
    /// match wins.
    /// </summary>
    internal Health(
      ObjectBase ob,
      string pageTitle,
      uint minLineSpeed,
      uint maxLineSpeed)
    {
      // Must run before the type checks, which set properties on resetStats and helpText.
      InitializeComponent();

      if (ob == null)
      {
        throw new ArgumentNullException("ob");
      }

      _ob = ob;

      if (ob is PhysicalPort)
      {
        var port = (PhysicalPort)ob;

        _objType = ObjectType.Port;

        // A hidden Reset button is never enabled by UpdateDisplay, so third-party ports offer no
        // reset.
        if (port.ThirdParty)
        {
          resetStats.Visible = false;
        }

        helpText.Text = Velnedor.Sam.Properties.Resources.strHealthAdapter;
      }
      else if (ob is Vlan)
      {
        _objType = ObjectType.VLAN;

        helpText.Text = Velnedor.Sam.Properties.Resources.strHealthVLAN;
      }
      else if (ob is PortGroup)
      {
        _objType = ObjectType.FT_Team;

        helpText.Text = Velnedor.Sam.Properties.Resources.strHealthGroup;
      }
      else
      {
        // Any other subtype is rejected here, so Init only ever runs with _objType set.
        throw new InvalidOperationException(
          String.Format("Can't construct a health page for {0}", ob.GetType()));
      }

      // Runs last, after the help text and _objType are in place.
      Init(pageTitle, minLineSpeed, maxLineSpeed);
    }

    /// <summary>
    /// Parallel tables indexed by the team status value 0..3. All five must keep the same order and
    /// length.
    /// </summary>
    private static string[] labels = new string[] { "Failed", "Critical", "Degraded", "Ok" };
    private static led.StateImage[] onImg = new led.StateImage[] { led.StateImage.RedOn, led.StateImage.AmberOn, led.StateImage.YellowOn, led.StateImage.GreenOn };
    /// <summary>
    /// "Ok" uses GreenOn for both images, so its stable LED shows green whether on or off.
    /// </summary>
    private static led.StateImage[] offImg = new led.StateImage[] { led.StateImage.RedOff, led.StateImage.AmberOff, led.StateImage.YellowOff, led.StateImage.GreenOn };
    /// <summary>
    /// Failed and Critical flash (at 250 and 500 ms); Degraded and Ok are stable.
    /// </summary>
    private static led.LedType[] type = new led.LedType[] { led.LedType.Flashing, led.LedType.Flashing, led.LedType.Stable, led.LedType.Stable };
    /// <summary>
    /// Flash period in milliseconds; 0 for the stable entries.
    /// </summary>
    private static double[] period = new double[] { 250, 500, 0, 0 };

    /// <summary>
    /// Thresholds are cumulative: a call enables every LED from the given speed up to 10000. With
    /// max set, the LED one step above is given a gray off image. Example: DoSpeed(1000, true)
    /// enables s10000 and s1000, with s10000 gray-off and s1000 green-off. Speeds above 10000
    /// enable nothing.
    /// </summary>
    private void DoSpeed(uint speed, bool max)
    {
      if (speed <= 10000)
      {
        s10000.Enabled = true;
        s10000.OffImage = led.StateImage.GreenOff;
        l10000.Enabled = true;
      }

      if (speed <= 1000)
      {
        if (max)
        {
          s10000.OffImage = led.StateImage.GrayOff;
        }

        s1000.OffImage = led.StateImage.GreenOff;
        s1000.Enabled = true;
        l1000.Enabled = true;
      }

      if (speed <= 100)
      {
        // With max set, each lower block grays the LED above after an earlier block made it green.
        // For example, DoSpeed(100, true) leaves s10000 and s1000 gray-off and only s100
        // green-off.
        if (max)
        {
          s1000.OffImage = led.StateImage.GrayOff;
        }

        s100.OffImage = led.StateImage.GreenOff;
        s100.Enabled = true;
        l100.Enabled = true;
      }

      if (speed <= 10)
      {
        if (max)
        {
          s100.OffImage = led.StateImage.GrayOff;
        }

        s10.OffImage = led.StateImage.GreenOff;
        s10.Enabled = true;
        l10.Enabled = true;
      }
    }

    private void Init(
      string title,
      uint minSpeed,
      uint maxSpeed)
    {
      if (title == null)
      {
        throw new ArgumentNullException("title");
      }

      #region local variables
      TabPage healthTab;
      #endregion

      _groupState = (Velnedor.WMI.EFX.EFX_PortGroup.StatusEnum)255;

      connReasons = new string[]{
        Properties.Resources.strConnDisconnected,
        Properties.Resources.strConnConnecting,
        Properties.Resources.strConnConnected,
        Properties.Resources.strConnDisconnecting,
        Properties.Resources.strConnHwNotPresent,
        Properties.Resources.strConnHwDisabled,
        Properties.Resources.strConnHwMalfunction,
        Properties.Resources.strConnMediaDisconnected};


      xferInfoList.NoImages = true;

      // Replaces the designer text with the resource string, so the label reads the same as later
      // updates.
      linkStateLabel.Text = Velnedor.Sam.Properties.Resources.strLinkDown;

      // The min call runs second, so its green off images are the last ones written.
      DoSpeed(maxSpeed, true);
      // Example: max 1000 and min 100 end with s10000, s1000 and s100 enabled and green-off, and
      // s10 still disabled.
      DoSpeed(minSpeed, false);

      // The control adds itself to a new tab. Page returns this tab through Parent.
      healthTab = new TabPage(title);
      this.Dock = DockStyle.Fill;
      healthTab.Controls.Add(this);
    }

    internal void SetMaxSpeed(uint max)
    {
      // DoSpeed only enables LEDs and sets off images, so a later call never disables an LED that
      // is already enabled.
      DoSpeed(max, true);
    }

    internal TabPage Page
    {
      get
      {
        // Returns null when the control has no parent, and the cast throws if the parent is not a
        // TabPage.
        return (TabPage)Parent;
      }
    }

    internal bool ForAGroup
    {
      set
      {
        // Teams show the team state instead of the driver state. UpdateDriverState still shows
        // driverGroup again if the stats support DriverState.
        driverGroup.Visible = !value;
        groupStateGroup.Visible = value;
      }
    }

    internal void SetGroupState(Velnedor.WMI.EFX.EFX_PortGroup.StatusEnum state)
    {
      int index = (int)state;

      // Values outside 0..3 are ignored and the last shown state stays.
      if (index < 0 || index > 3)
      {
        return;
      }

      // Repeating the current state writes nothing to the label or LED.
      if (state != _groupState)
      {
        _groupState = state;
        // Example: state 1 gives "Critical" with an amber LED flashing at a 500 ms period.
        stateLabel.Text = labels[index];
        stateLed.OffImage = offImg[index];
        stateLed.OnImage = onImg[index];
        stateLed.PeriodMS = period[index];
        stateLed.Type = type[index];
      }
    }

    // Update the dynamic info
    private void UpdateLinkState(InterfaceStats stats)
    {
      // The three status groups follow the same pattern: the group is hidden when the stats lack
      // that feature, and visibility is written only when it changes.
      if (!stats.Supports(InterfaceStats.Support.LinkUp))
      {
        if (linkStateGroup.Visible)
          linkStateGroup.Visible = false;
        return;
      }
      else if (!linkStateGroup.Visible)
      {
        linkStateGroup.Visible = true;
      }

      // The label is rewritten only when the link state changes, apart from the first pass.
      if (mustUpdateLinkState || linkLED.On != stats.linkUp)
      {
        linkLED.On = stats.linkUp;
        mustUpdateLinkState = false;

        if (stats.linkUp)
        {
          linkStateLabel.Text = Velnedor.Sam.Properties.Resources.strLinkUp;
        }
        else
        {
          linkStateLabel.Text = Velnedor.Sam.Properties.Resources.strLinkDown;
        }
      }
    }

    private void UpdateDriverState(InterfaceStats stats)
    {
      if (!stats.Supports(InterfaceStats.Support.DriverState))
      {
        if (driverGroup.Visible)
          driverGroup.Visible = false;
        return;
      }
      else if (!driverGroup.Visible)
      {
        driverGroup.Visible = true;
      }

      // The designer starts this LED off with "Disabled", so a disabled first report needs no
      // write.
      if (driverLed.On != stats.driverEnabled)
      {
        driverLed.On = stats.driverEnabled;
        driverLabel.Text = stats.driverEnabled ? Velnedor.Sam.Properties.Resources.strEnabled : Velnedor.Sam.Properties.Resources.strDisabled;
      }
    }

    private void UpdateLinkSpeed(InterfaceStats stats)
    {
      if (!stats.Supports(InterfaceStats.Support.LinkSpeed))
      {
        if (linkSpeedGroup.Visible)
          linkSpeedGroup.Visible = false;
        return;
      }
      else if (!linkSpeedGroup.Visible)
      {
        linkSpeedGroup.Visible = true;
      }

      uint speed;

      try
      {
        // Bits per second to Mb/s, e.g. 1,000,000,000 becomes 1000. If the conversion throws an
        // ArithmeticException, the speed shows as 0.
        speed = (uint)(stats.linkSpeed / 1000000);
      }
      catch (ArithmeticException)
      {
        speed = 0;
      }

      // _linkSpeed starts at 0, so a first reading of 0 leaves all speed LEDs as the designer set
      // them (off).
      if (speed == _linkSpeed)
      {
        return;
      }

      _linkSpeed = speed;

      // Exactly one LED is lit: the highest band at or below the speed. For example, 2500 lights
      // s1000. Below 10, none is lit.
      if (speed >= 10000)
      {
        s10000.On = true;
        s1000.On = false;
        s100.On = false;
        s10.On = false;
      }
      else
      {
        s10000.On = false;
        if (speed >= 1000)
        {
          s1000.On = true;
          s100.On = false;
          s10.On = false;
        }
        else
        {
          s1000.On = false;
          if (speed >= 100)
          {
            s100.On = true;
            s10.On = false;
          }
          else
          {
            s100.On = false;
            if (speed >= 10)
            {
              s10.On = true;
            }
            else
            {
              s10.On = false;
            }
          }
        }
      }
    }

    // Update the data transfer info

    private void UpdateTransferStats(InterfaceStats stats)
    {
      // When transfer counters are unsupported, the previous text stays in the list rather than
      // being cleared.
      if (!stats.Supports(InterfaceStats.Support.Transfer))
      {
        return;
      }

      // Example: rxBytes goes to row 1 (Bytes), column 1 (Received).
      xferInfoList.Items[ItemBytes].SubItems[SubRx].Text = stats.rxBytes.ToString();
      xferInfoList.Items[ItemPkts].SubItems[SubRx].Text = stats.rxPackets.ToString();
      xferInfoList.Items[ItemErrPkts].SubItems[SubRx].Text = stats.rxBadPackets.ToString();
      xferInfoList.Items[ItemBytes].SubItems[SubTx].Text = stats.txBytes.ToString();
      xferInfoList.Items[ItemPkts].SubItems[SubTx].Text = stats.txPackets.ToString();
      xferInfoList.Items[ItemErrPkts].SubItems[SubTx].Text = stats.txBadPackets.ToString();
    }

    // Update the graphs

    private void UpdateActivityGraph(InterfaceStats stats)
    {
      if (!stats.Supports(InterfaceStats.Support.Load))
      {
        return;
      }

      // BeginUpdate and EndUpdate make the six cell writes below repaint the list once.
      xferInfoList.BeginUpdate();

      xferInfoList.Items[ItemBytesSec].SubItems[SubRx].Text = stats.rxBytesPerSec.ToString();
      xferInfoList.Items[ItemBytesSec].SubItems[SubTx].Text = stats.txBytesPerSec.ToString();
      xferInfoList.Items[ItemLoad].SubItems[SubRx].Text = String.Format("{0:F3}", stats.rxLoadPC);
      xferInfoList.Items[ItemLoad].SubItems[SubTx].Text = String.Format("{0:F3}", stats.txLoadPC);
      xferInfoList.Items[ItemLoadMax].SubItems[SubRx].Text = String.Format("{0:F3}", stats.rxLoadPCPeak);
      xferInfoList.Items[ItemLoadMax].SubItems[SubTx].Text = String.Format("{0:F3}", stats.txLoadPCPeak);

      xferInfoList.EndUpdate();

      // Convert.ToInt64 rounds halves to even, so a load of 12.5 shows as 12 and 13.5 as 14. Bar 0
      // is received and bar 1 is transmitted, matching the tooltip indices below.
      xferGraph.BeginUpdate();

      // Convert.ToInt64 rounds rather than truncates. The graph's range is 0..100 for both bars.
      xferGraph.Value = new long[] 
      {
        Convert.ToInt64(stats.rxLoadPC), 
        Convert.ToInt64(stats.txLoadPC) 
      };

      xferGraph.SetTooltipText(
        0,
        String.Format(Properties.Resources.strRxPerformance, stats.rxLoadPC, stats.rxLoadPCPeak));

      xferGraph.SetTooltipText(
        1,
        String.Format(Properties.Resources.strTxPerformance, stats.txLoadPC, stats.txLoadPCPeak));

      xferGraph.EndUpdate();
    }

    protected override void OnVisibleChanged(System.EventArgs e)
    {
      // The base call runs first, so the Visible event is raised before any replay.
      base.OnVisibleChanged(e);

      // Replays only the latest stashed stats, then clears them so they are not shown twice.
      if (Visible && _is != null)
      {
        UpdateDisplay(_is, _linkStats);
        _is = null;
        _linkStats = null;
      }
    }

    internal void UpdateDisplay(InterfaceStats stats)
    {
      // Passes the same object for both roles, so link, driver, speed, counters and load all come
      // from one set of stats.
      UpdateDisplay(stats, stats);
    }

    internal void UpdateDisplay(
        InterfaceStats stats,
        InterfaceStats linkStats)
    {
      // While hidden, only the most recent stats are kept. OnVisibleChanged shows them later.
      if (!Visible)
      {
        // Each hidden call overwrites the previous stash, so earlier updates made while hidden are
        // dropped.
        _is = stats;
        _linkStats = linkStats;

        return;
      }

      // Link, driver and speed come from linkStats; counters and load come from stats. The
      // one-argument overload passes the same object for both.
      UpdateDriverState(linkStats);
      UpdateLinkState(linkStats);
      UpdateLinkSpeed(linkStats);
      UpdateTransferStats(stats);
      UpdateActivityGraph(stats);

      // Every update re-enables the reset button, even while a reset is still pending. A hidden
      // button (third-party ports) is never enabled.
      if (resetStats.Visible)
      {
        resetStats.Enabled = true;
      }
    }

    #region IReport Interface
    public string Report(ReportBuilder.ReportFormat fmt)
    {
      // Report builds its own complete report around BuildReport. BuildReport writes into whatever
      // builder it is given, so this section can also go inside a larger report.
      var rb = new ReportBuilder("Health", fmt);
      rb.BeginReport();
      BuildReport(rb);
      return rb.EndReport();
    }

    public void BuildReport(ReportBuilder rb)
    {
      rb.H2("Health");

      // Values are read back from the controls, so the report shows what was last displayed. It
      // does not include stats stashed while the page was hidden.
      rb.TupleLine("Link Speed (Mb/s)", _linkSpeed);
      // When the stats do not support LinkUp, the LED stays off, so the report shows DOWN.
      rb.TupleLine("Link state", linkLED.On ? "Up" : "DOWN");
      rb.TupleLine("Driver", driverLed.On ? "Enabled" : "Disabled");

      rb.StartTable("Transmitted Data");
      // Cells read here hold their designer values until the first Load or Transfer update writes
      // them.
      rb.TupleLine("Current load (%)", xferInfoList.Items[ItemLoad].SubItems[SubTx].Text);
      rb.TupleLine("Peak load (%)", xferInfoList.Items[ItemLoadMax].SubItems[SubTx].Text);
      rb.TupleLine("Bytes per second", xferInfoList.Items[ItemBytesSec].SubItems[SubTx].Text);
      rb.TupleLine("Total bytes", xferInfoList.Items[ItemBytes].SubItems[SubTx].Text);
      rb.TupleLine("Total packets", xferInfoList.Items[ItemPkts].SubItems[SubTx].Text);
      rb.TupleLine("Total error packets", xferInfoList.Items[ItemErrPkts].SubItems[SubTx].Text);
      rb.EndTable();

      rb.StartTable("Received Data");
      rb.TupleLine("Current load (%)", xferInfoList.Items[ItemLoad].SubItems[SubRx].Text);
      rb.TupleLine("Peak load (%)", xferInfoList.Items[ItemLoadMax].SubItems[SubRx].Text);
      rb.TupleLine("Bytes per second", xferInfoList.Items[ItemBytesSec].SubItems[SubRx].Text);
      rb.TupleLine("Total bytes", xferInfoList.Items[ItemBytes].SubItems[SubRx].Text);
      rb.TupleLine("Total packets", xferInfoList.Items[ItemPkts].SubItems[SubRx].Text);
      rb.TupleLine("Total error packets", xferInfoList.Items[ItemErrPkts].SubItems[SubRx].Text);
      rb.EndTable();
    }
    #endregion

    /// <summary>
    /// Example: client width 278, first column 80 gives (278 - 80 + 1) / 2 = 99 for each of Rx and
    /// Tx.
    /// </summary>
    private void PortHealth_SizeChanged(object sender, System.EventArgs e)
    {
      // Width of the info pane minus the width of the fixed column
      int w = (xferInfoList.ClientRectangle.Width
        - xferInfoList.Columns[0].Width + 1);
      // The added 1 rounds an odd remainder up; for example, a width of 279 with a first column of
      // 80 gives 200 / 2 = 100 per column.
      w /= 2; // Half the width of the column for each of Tx and Rx.

      xferInfoList.Columns[1].Width = w;
      xferInfoList.Columns[2].Width = w;
    }

    private void resetStats_Click(object sender, EventArgs e)
    {
      // Stays disabled until ResetCompleteHandler runs or the next UpdateDisplay.
      resetStats.Enabled = false;
      // Passes null user data. The button is re-enabled by the completion handler or by the next
      // UpdateDisplay, whichever comes first.
      _ob.ResetStatistics(
        _objType,
        new ObjectBase.DataAction.MethodCompleteNotification(ResetCompleteHandler),
        null);
    }

    private void ResetCompleteHandler(uint completionCode, object userData)
    {
      // The completion can arrive on another thread. Invoke moves it to the UI thread before the
      // button is touched.
      if (InvokeRequired)
      {
        // Invoke waits for the UI thread to run the handler again, and on that pass InvokeRequired
        // is false.
        Invoke(new ObjectBase.DataAction.MethodCompleteNotification(ResetCompleteHandler),
          new object[] { completionCode, userData });
        return;
      }

      // The completion code is not inspected, so any completion re-enables the button.
      resetStats.Enabled = true;
    }

    #region IHelpTopic Interface
    public string HelpTopic
    {
      get
      {
        // Fixed key returned for every health page, whatever the object type.
        return "Health";
      }
    }
    #endregion

    #region Component Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Designer stuff

    /// <summary>
    /// Rows are added as header, bytes, packets, errors, blank, performance, bytes/sec, load and
    /// peak; these positions are the Item constants. The update methods rely on the starting states
    /// set here: all LEDs off, speed LEDs and labels disabled with gray off images, Reset disabled
    /// until the first UpdateDisplay, and the team-state group hidden.
    /// </summary>
    private void InitializeComponent()
    {
      this.xferInfoList = new Velnedor.Sam.SamListView();
      this.linkStateGroup = new System.Windows.Forms.GroupBox();
      this.linkLED = new Velnedor.Sam.led();
      this.linkStateLabel = new System.Windows.Forms.Label();
      this.l10 = new System.Windows.Forms.Label();
      this.s10 = new Velnedor.Sam.led();
      this.l100 = new System.Windows.Forms.Label();
      this.s100 = new Velnedor.Sam.led();
      this.l1000 = new System.Windows.Forms.Label();
      this.s1000 = new Velnedor.Sam.led();
      this.l10000 = new System.Windows.Forms.Label();
      this.s10000 = new Velnedor.Sam.led();
      this.groupStateGroup = new System.Windows.Forms.GroupBox();
      this.stateLabel = new System.Windows.Forms.Label();
      this.stateLed = new Velnedor.Sam.led();
      this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
      this.linkSpeedGroup = new System.Windows.Forms.GroupBox();
      this.driverGroup = new System.Windows.Forms.GroupBox();
      this.driverLabel = new System.Windows.Forms.Label();
      this.driverLed = new Velnedor.Sam.led();
      var label29 = new System.Windows.Forms.Label();
      var label28 = new System.Windows.Forms.Label();
      var groupBox2 = new System.Windows.Forms.GroupBox();
      this.resetStats = new System.Windows.Forms.Button();
      this.xferGraph = new Velnedor.Sam.BarGraph();
      this.colName = new System.Windows.Forms.ColumnHeader();
      this.colRx = new System.Windows.Forms.ColumnHeader();
      this.colTx = new System.Windows.Forms.ColumnHeader();
      this.helpText = new System.Windows.Forms.RichTextBox();

      var itemParams = new string[]
      {
        "",
        "Received", // SubRx
        "Transmitted" // SubTx
      };

      var itemBytes = new string[3];
      itemBytes[0] = "Bytes"; // ItemBytes
      var itemPackets = new string[3];
      itemPackets[0] = "Packets"; // ItemPkts
      var itemErrPackets = new string[3];
      itemErrPackets[0] = "Errors"; // ItemErrPkts
      var itemPerformance = new string[1];
      itemPerformance[0] = "Performance";
      var itemByteSec = new string[3];
      itemByteSec[0] = "Bytes/sec"; // ItemBytesSec
      var itemLoad = new string[3];
      itemLoad[0] = "Load (%)"; // ItemLoad

      var headerRow = new ListViewItem(itemParams, -1, Color.Empty, Color.Empty, new
        System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold,
        System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))));

      var bytesRow = new ListViewItem(itemBytes, -1, Color.Empty, Color.LightGoldenrodYellow, new
        System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular,
        System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))));


      var packetsRow = new ListViewItem(itemPackets, -1, Color.Empty, Color.LightYellow, new
        System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular,
        System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))));

      var errorsRow = new ListViewItem(itemErrPackets, -1, Color.Empty, Color.LightGoldenrodYellow, new
        System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular,
        System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))));
      errorsRow.ToolTipText = "The error count is in packets.";

      var blankRow = new ListViewItem("");

      var performanceRow = new ListViewItem(itemPerformance, -1, Color.Empty, Color.Empty, new
        System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold,
        System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))));

      var byteSecRow = new ListViewItem(itemByteSec, -1, Color.Empty, Color.LightGoldenrodYellow, null);

      var loadRow = new ListViewItem(itemLoad, -1, Color.Empty, Color.LightYellow, null);

      var itemPeak = new ListViewItem.ListViewSubItem[3];
      itemPeak[0] = new ListViewItem.ListViewSubItem(null, "Peak (%)", SystemColors.WindowText, Color.LightGoldenrodYellow, new
        System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular,
        System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))));
      itemPeak[1] = new ListViewItem.ListViewSubItem(null, "", SystemColors.WindowText, Color.LightGoldenrodYellow, new
        System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular,
        System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))));
      itemPeak[2] = new ListViewItem.ListViewSubItem(null, "", SystemColors.WindowText, Color.LightGoldenrodYellow, new
        System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular,
        System.Drawing.GraphicsUnit.Point, ((System.Byte)(0))));

      var itemLast = new ListViewItem(itemPeak, -1);

      groupBox2.SuspendLayout();
      this.linkStateGroup.SuspendLayout();
      this.groupStateGroup.SuspendLayout();
      this.flowLayoutPanel1.SuspendLayout();
      this.linkSpeedGroup.SuspendLayout();
      this.driverGroup.SuspendLayout();
      this.SuspendLayout();
      // 
      // label29
      // 
      label29.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      label29.Location = new System.Drawing.Point(31, 169);
      label29.Name = "label29";
      label29.Size = new System.Drawing.Size(20, 15);
      label29.TabIndex = 11;
      label29.Text = "Tx";
      label29.TextAlign = System.Drawing.ContentAlignment.TopCenter;

      // 
      // label28
      // 
      label28.Font = new System.Drawing.Font("Microsoft Sans Serif", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
      label28.Location = new System.Drawing.Point(11, 169);
      label28.Name = "label28";
      label28.Size = new System.Drawing.Size(20, 15);
      label28.TabIndex = 10;
      label28.Text = "Rx";
      label28.TextAlign = System.Drawing.ContentAlignment.TopCenter;

      // 
      // groupBox2
      // 
      groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      groupBox2.Controls.Add(this.resetStats);
      groupBox2.Controls.Add(this.xferGraph);
      groupBox2.Controls.Add(this.xferInfoList);
      groupBox2.Controls.Add(label29);
      groupBox2.Controls.Add(label28);
      groupBox2.Location = new System.Drawing.Point(112, 3);
      groupBox2.MinimumSize = new System.Drawing.Size(140, 188);
      groupBox2.Name = "groupBox2";
      groupBox2.Size = new System.Drawing.Size(344, 201);
      groupBox2.TabIndex = 13;
      groupBox2.TabStop = false;
      groupBox2.Text = "Data transfer";
      // 
      // resetStats
      // 
      this.resetStats.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.resetStats.Enabled = false;
      this.resetStats.Location = new System.Drawing.Point(261, 169);
      this.resetStats.Name = "resetStats";
      this.resetStats.Size = new System.Drawing.Size(75, 23);
      this.resetStats.TabIndex = 1;
      this.resetStats.Text = "Reset";
      this.resetStats.UseVisualStyleBackColor = true;
      this.resetStats.Click += new System.EventHandler(this.resetStats_Click);
      // 
      // xferGraph
      // 
      this.xferGraph.AsPercentage = false;
      this.xferGraph.BackColor = System.Drawing.Color.Black;
      this.xferGraph.BarCount = 2;
      this.xferGraph.BarSpacing = 1;
      this.xferGraph.BorderStyle = System.Windows.Forms.Border3DStyle.Sunken;
      this.xferGraph.Color1 = new System.Drawing.Color[] {
            System.Drawing.Color.SteelBlue,
            System.Drawing.Color.DarkViolet};
      this.xferGraph.Color2 = new System.Drawing.Color[] {
            System.Drawing.Color.LightSteelBlue,
            System.Drawing.Color.Violet};
      this.xferGraph.ForeColor = System.Drawing.Color.White;
      this.xferGraph.HasBorder = true;
      this.xferGraph.HighWatermarkColour = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
      this.xferGraph.IntensityHi = 1F;
      this.xferGraph.IntensityLo = 0.008F;
      this.xferGraph.InteriorBorder = new System.Drawing.Size(0, 0);
      this.xferGraph.Location = new System.Drawing.Point(10, 19);
      this.xferGraph.LowWatermarkColour = System.Drawing.Color.Red;
      this.xferGraph.Maximum = new long[] {
            ((long)(100)),
            ((long)(100))};
      this.xferGraph.Minimum = new long[] {
            ((long)(0)),
            ((long)(0))};
      this.xferGraph.Name = "xferGraph";
      this.xferGraph.PositionHi = 1F;
      this.xferGraph.PositionLo = 0.32F;
      this.xferGraph.ShowHighWatermark = false;
      this.xferGraph.ShowLowWatermark = false;
      this.xferGraph.ShowValue = true;
      this.xferGraph.Size = new System.Drawing.Size(41, 143);
      this.xferGraph.TabIndex = 13;
      this.xferGraph.TabStop = false;
      this.xferGraph.TextBackgroundColor = System.Drawing.Color.White;
      this.xferGraph.TextColor = System.Drawing.Color.Black;
      this.xferGraph.TextFont = new System.Drawing.Font("Courier New", 6F);
      this.xferGraph.TooltipAsPercentage = false;
      this.xferGraph.TooltipText = new string[] {
            "{0}",
            "{0}"};
      this.xferGraph.Value = new long[] {
            ((long)(0)),
            ((long)(0))};
      this.xferGraph.WatermarkStyle = System.Drawing.Drawing2D.DashStyle.Dot;
      this.xferGraph.WatermarkWidth = 1;
      // 
      // xferInfoList
      // 
      this.xferInfoList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.xferInfoList.BackColor = System.Drawing.Color.LightYellow;
      this.xferInfoList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.colName,
            this.colRx,
            this.colTx});
      this.xferInfoList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
      this.xferInfoList.Items.AddRange(new System.Windows.Forms.ListViewItem[] {
            headerRow,
            bytesRow,
            packetsRow,
            errorsRow,
            blankRow,
            performanceRow,
            byteSecRow,
            loadRow,
            itemLast});
      this.xferInfoList.Location = new System.Drawing.Point(59, 18);
      this.xferInfoList.MinimumSize = new System.Drawing.Size(4, 144);
      this.xferInfoList.MultiSelect = false;
      this.xferInfoList.Name = "xferInfoList";
      this.xferInfoList.NoImages = true;
      this.xferInfoList.Size = new System.Drawing.Size(278, 144);
      this.xferInfoList.TabIndex = 12;
      this.xferInfoList.TabStop = false;
      this.xferInfoList.UseCompatibleStateImageBehavior = false;
      this.xferInfoList.View = System.Windows.Forms.View.Details;
      // 
      // colName
      // 
      this.colName.Width = 80;
      // 
      // colRx
      // 
      this.colRx.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.colRx.Width = 94;
      // 
      // colTx
      // 
      this.colTx.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
      this.colTx.Width = 94;
      // 
      // helpText
      // 
      this.helpText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.helpText.BackColor = System.Drawing.Color.LightYellow;
      this.helpText.Cursor = System.Windows.Forms.Cursors.Default;
      this.helpText.Location = new System.Drawing.Point(3, 210);
      this.helpText.MinimumSize = new System.Drawing.Size(4, 4);
      this.helpText.Name = "helpText";
      this.helpText.ReadOnly = true;
      this.helpText.Size = new System.Drawing.Size(453, 113);
      this.helpText.TabIndex = 14;
      this.helpText.TabStop = false;
      this.helpText.Text = "";

      // 
      // linkStateGroup
      // 
      this.linkStateGroup.Controls.Add(linkLED);
      this.linkStateGroup.Controls.Add(linkStateLabel);
      this.linkStateGroup.Location = new System.Drawing.Point(3, 3);
      this.linkStateGroup.Name = "linkStateGroup";
      this.linkStateGroup.Size = new System.Drawing.Size(103, 36);
      this.linkStateGroup.TabIndex = 12;
      this.linkStateGroup.TabStop = false;
      this.linkStateGroup.Text = "Link state";
      // 
      // linkLED
      // 
      this.linkLED.Location = new System.Drawing.Point(8, 18);
      this.linkLED.Name = "linkLED";
      this.linkLED.OffImage = Velnedor.Sam.led.StateImage.RedOn;
      this.linkLED.On = false;
      this.linkLED.OnImage = Velnedor.Sam.led.StateImage.GreenOn;
      this.linkLED.PeriodMS = 100D;
      this.linkLED.Size = new System.Drawing.Size(12, 12);
      this.linkLED.TabIndex = 3;
      this.linkLED.TabStop = false;
      this.linkLED.Type = Velnedor.Sam.led.LedType.Stable;
      // 
      // linkStateLabel
      // 
      this.linkStateLabel.Location = new System.Drawing.Point(24, 15);
      this.linkStateLabel.Name = "linkStateLabel";
      this.linkStateLabel.Size = new System.Drawing.Size(60, 17);
      this.linkStateLabel.TabIndex = 2;
      this.linkStateLabel.Text = "Link Down";
      this.linkStateLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // l10
      // 
      this.l10.AutoSize = true;
      this.l10.Enabled = false;
      this.l10.Location = new System.Drawing.Point(25, 79);
      this.l10.Name = "l10";
      this.l10.Size = new System.Drawing.Size(64, 13);
      this.l10.TabIndex = 5;
      this.l10.Text = "10 Mbit/sec";
      this.l10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // s10
      // 
      this.s10.Enabled = false;
      this.s10.Location = new System.Drawing.Point(9, 80);
      this.s10.Name = "s10";
      this.s10.OffImage = Velnedor.Sam.led.StateImage.GrayOff;
      this.s10.On = false;
      this.s10.OnImage = Velnedor.Sam.led.StateImage.GreenOn;
      this.s10.PeriodMS = 100D;
      this.s10.Size = new System.Drawing.Size(12, 12);
      this.s10.TabIndex = 4;
      this.s10.TabStop = false;
      this.s10.Type = Velnedor.Sam.led.LedType.Stable;
      // 
      // l100
      // 
      this.l100.AutoSize = true;
      this.l100.Enabled = false;
      this.l100.Location = new System.Drawing.Point(25, 59);
      this.l100.Name = "l100";
      this.l100.Size = new System.Drawing.Size(70, 13);
      this.l100.TabIndex = 5;
      this.l100.Text = "100 Mbit/sec";
      this.l100.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // s100
      // 
      this.s100.Enabled = false;
      this.s100.Location = new System.Drawing.Point(9, 60);
      this.s100.Name = "s100";
      this.s100.OffImage = Velnedor.Sam.led.StateImage.GrayOff;
      this.s100.On = false;
      this.s100.OnImage = Velnedor.Sam.led.StateImage.GreenOn;
      this.s100.PeriodMS = 100D;
      this.s100.Size = new System.Drawing.Size(12, 12);
      this.s100.TabIndex = 4;
      this.s100.TabStop = false;
      this.s100.Type = Velnedor.Sam.led.LedType.Stable;
      // 
      // l1000
      // 
      this.l1000.AutoSize = true;
      this.l1000.Enabled = false;
      this.l1000.Location = new System.Drawing.Point(25, 39);
      this.l1000.Name = "l1000";
      this.l1000.Size = new System.Drawing.Size(57, 13);
      this.l1000.TabIndex = 5;
      this.l1000.Text = "1 Gbit/sec";
      this.l1000.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // s1000
      // 
      this.s1000.Enabled = false;
      this.s1000.Location = new System.Drawing.Point(9, 40);
      this.s1000.Name = "s1000";
      this.s1000.OffImage = Velnedor.Sam.led.StateImage.GrayOff;
      this.s1000.On = false;
      this.s1000.OnImage = Velnedor.Sam.led.StateImage.GreenOn;
      this.s1000.PeriodMS = 100D;
      this.s1000.Size = new System.Drawing.Size(12, 12);
      this.s1000.TabIndex = 4;
      this.s1000.TabStop = false;
      this.s1000.Type = Velnedor.Sam.led.LedType.Stable;
      // 
      // l10000
      // 
      this.l10000.AutoSize = true;
      this.l10000.Enabled = false;
      this.l10000.Location = new System.Drawing.Point(25, 19);
      this.l10000.Name = "l10000";
      this.l10000.Size = new System.Drawing.Size(63, 13);
      this.l10000.TabIndex = 5;
      this.l10000.Text = "10 Gbit/sec";
      this.l10000.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // s10000
      // 
      this.s10000.Enabled = false;
      this.s10000.Location = new System.Drawing.Point(9, 20);
      this.s10000.Name = "s10000";
      this.s10000.OffImage = Velnedor.Sam.led.StateImage.GrayOff;
      this.s10000.On = false;
      this.s10000.OnImage = Velnedor.Sam.led.StateImage.GreenOn;
      this.s10000.PeriodMS = 100D;
      this.s10000.Size = new System.Drawing.Size(12, 12);
      this.s10000.TabIndex = 4;
      this.s10000.TabStop = false;
      this.s10000.Type = Velnedor.Sam.led.LedType.Stable;
      // 
      // groupStateGroup
      // 
      this.groupStateGroup.Controls.Add(stateLabel);
      this.groupStateGroup.Controls.Add(stateLed);
      this.groupStateGroup.Location = new System.Drawing.Point(3, 151);
      this.groupStateGroup.Name = "groupStateGroup";
      this.groupStateGroup.Size = new System.Drawing.Size(102, 36);
      this.groupStateGroup.TabIndex = 15;
      this.groupStateGroup.TabStop = false;
      this.groupStateGroup.Text = "Team state";
      this.groupStateGroup.Visible = false;
      // 
      // stateLabel
      // 
      this.stateLabel.Location = new System.Drawing.Point(24, 15);
      this.stateLabel.Name = "stateLabel";
      this.stateLabel.Size = new System.Drawing.Size(72, 17);
      this.stateLabel.TabIndex = 2;
      this.stateLabel.Text = "Unknown";
      // 
      // stateLed
      // 
      this.stateLed.Location = new System.Drawing.Point(8, 16);
      this.stateLed.Name = "stateLed";
      this.stateLed.OffImage = Velnedor.Sam.led.StateImage.GrayOff;
      this.stateLed.On = false;
      this.stateLed.OnImage = Velnedor.Sam.led.StateImage.GreenOn;
      this.stateLed.PeriodMS = 100;
      this.stateLed.Size = new System.Drawing.Size(12, 12);
      this.stateLed.TabIndex = 3;
      this.stateLed.TabStop = false;
      this.stateLed.Type = Velnedor.Sam.led.LedType.Stable;
      // 
      // flowLayoutPanel1
      // 
      this.flowLayoutPanel1.Controls.Add(this.linkStateGroup);
      this.flowLayoutPanel1.Controls.Add(this.linkSpeedGroup);
      this.flowLayoutPanel1.Controls.Add(this.groupStateGroup);
      this.flowLayoutPanel1.Controls.Add(this.driverGroup);
      this.flowLayoutPanel1.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
      this.flowLayoutPanel1.Location = new System.Drawing.Point(0, 1);
      this.flowLayoutPanel1.Name = "flowLayoutPanel1";
      this.flowLayoutPanel1.Size = new System.Drawing.Size(109, 203);
      this.flowLayoutPanel1.TabIndex = 16;
      // 
      // linkSpeedGroup
      // 
      this.linkSpeedGroup.Controls.Add(l10);
      this.linkSpeedGroup.Controls.Add(l10000);
      this.linkSpeedGroup.Controls.Add(s10);
      this.linkSpeedGroup.Controls.Add(s10000);
      this.linkSpeedGroup.Controls.Add(l100);
      this.linkSpeedGroup.Controls.Add(s1000);
      this.linkSpeedGroup.Controls.Add(s100);
      this.linkSpeedGroup.Controls.Add(l1000);
      this.linkSpeedGroup.Location = new System.Drawing.Point(3, 45);
      this.linkSpeedGroup.Name = "linkSpeedGroup";
      this.linkSpeedGroup.Size = new System.Drawing.Size(102, 100);
      this.linkSpeedGroup.TabIndex = 17;
      this.linkSpeedGroup.TabStop = false;
      this.linkSpeedGroup.Text = "Link speed";
      // 
      // driverGroup
      // 
      this.driverGroup.Controls.Add(driverLabel);
      this.driverGroup.Controls.Add(driverLed);
      this.driverGroup.Location = new System.Drawing.Point(112, 3);
      this.driverGroup.Name = "driverGroup";
      this.driverGroup.Size = new System.Drawing.Size(102, 36);
      this.driverGroup.TabIndex = 16;
      this.driverGroup.TabStop = false;
      this.driverGroup.Text = "Driver";
      // 
      // driverLabel
      // 
      this.driverLabel.Location = new System.Drawing.Point(24, 15);
      this.driverLabel.Name = "driverLabel";
      this.driverLabel.Size = new System.Drawing.Size(60, 17);
      this.driverLabel.TabIndex = 2;
      this.driverLabel.Text = "Disabled";
      // 
      // driverLed
      // 
      this.driverLed.Location = new System.Drawing.Point(8, 16);
      this.driverLed.Name = "driverLed";
      this.driverLed.OffImage = Velnedor.Sam.led.StateImage.RedOn;
      this.driverLed.On = false;
      this.driverLed.OnImage = Velnedor.Sam.led.StateImage.GreenOn;
      this.driverLed.PeriodMS = 250D;
      this.driverLed.Size = new System.Drawing.Size(12, 12);
      this.driverLed.TabIndex = 3;
      this.driverLed.TabStop = false;
      this.driverLed.Type = Velnedor.Sam.led.LedType.Stable;
      // 
      // Health
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.BackColor = System.Drawing.SystemColors.Control;
      this.Controls.Add(flowLayoutPanel1);
      this.Controls.Add(groupBox2);
      this.Controls.Add(this.helpText);
      this.Margin = new System.Windows.Forms.Padding(0, 0, 0, 0);
      this.MinimumSize = new System.Drawing.Size(100, 260);
      this.Name = "Health";
      this.Size = new System.Drawing.Size(459, 326);
      groupBox2.ResumeLayout(false);
      this.linkStateGroup.ResumeLayout(false);
      this.groupStateGroup.ResumeLayout(false);
      this.flowLayoutPanel1.ResumeLayout(false);
      this.linkSpeedGroup.ResumeLayout(false);
      this.linkSpeedGroup.PerformLayout();
      this.driverGroup.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
    /// <summary>
    /// Each speed band pairs a label lN with an LED sN. DoSpeed enables each pair together, and
    /// UpdateLinkSpeed lights at most one of the LEDs.
    /// </summary>
    private System.Windows.Forms.Label l10000;
    private System.Windows.Forms.Button resetStats;
    private System.Windows.Forms.Label l1000;
    private System.Windows.Forms.Label l100;
    private System.Windows.Forms.Label l10;
    private System.Windows.Forms.Label stateLabel;
    /// <summary>
    /// Its cells are addressed by the Item row constants and the SubRx and SubTx column constants.
    /// </summary>
    private SamListView xferInfoList;
    private led s10000;
    private led s1000;
    private led s100;
    private led s10;
    private led stateLed;
    private led linkLED;
    private System.Windows.Forms.Label linkStateLabel;
    private System.Windows.Forms.ColumnHeader colName;
    private System.Windows.Forms.ColumnHeader colRx;
    private System.Windows.Forms.ColumnHeader colTx;
    /// <summary>
    /// Has two bars, 0 for received and 1 for transmitted, each with a range of 0..100 set in
    /// InitializeComponent.
    /// </summary>
    private BarGraph xferGraph;
    private System.Windows.Forms.GroupBox linkStateGroup;
    /// <summary>
    /// Hidden by the designer; it becomes visible only when ForAGroup is set to true.
    /// </summary>
    private System.Windows.Forms.GroupBox groupStateGroup;
    private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
    private System.Windows.Forms.GroupBox linkSpeedGroup;
    private System.Windows.Forms.GroupBox driverGroup;
    private System.Windows.Forms.Label driverLabel;
    private led driverLed;
    private System.Windows.Forms.RichTextBox helpText;
    #endregion
  }
}
