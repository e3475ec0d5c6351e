/*
 * A list view with one row for each MAC counter, received and transmitted side by side, rebuilt in
 * full on every visible UpdateDisplay. Because the control is parented to its own tab page,
 * callers put Page into their tab control, not the control itself. BuildReport and Report turn the
 * rows now on screen into a report through ReportBuilder. A report made before any visible update
 * therefore has only its heading and an empty table.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam.Detail
{
    /// <summary>
    /// The traffic counters of a port's MAC: packets by kind and by size, each way. An update that
    /// arrives while the page is hidden is held back and shown when it is next visible.
    /// </summary>
    public class PortAnalysis : UserControl, IReport, IHelpTopic
    {
        private ListView detailList;
        /// <summary>
        /// MAC data that arrived while the page was hidden; OnVisibleChanged draws it and clears
        /// it, and a later hidden update replaces it.
        /// </summary>
        private EFX_MacXmac _mac;

        public PortAnalysis()
        {
            detailList = new ListView();
            detailList.Dock = DockStyle.Fill;
            detailList.View = View.Details;
            detailList.Columns.Add("Counter", 220);
            detailList.Columns.Add("Received", 90);
            detailList.Columns.Add("Transmitted", 90);
            Controls.Add(detailList);
            // The control places itself in a new TabPage, which Page returns.
            TabPage p = new TabPage("Analysis");
            Dock = DockStyle.Fill;
            p.Controls.Add(this);
        }

        public TabPage Page
        {
            // Parent is cast directly, so this holds only while the control stays inside the tab
            // page the constructor made.
            get { return (TabPage)Parent; }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible && _mac != null)
            {
                UpdateDisplay(_mac);
                _mac = null;
            }
        }

        private void AddLine(string name, ulong rx, ulong tx)
        {
            // Values go through plain ToString, so no thousands separators or unit scaling apply
            // here.
            detailList.Items.Add(new ListViewItem(new string[] { name, rx.ToString(), tx.ToString() }));
        }

        public void UpdateDisplay(EFX_MacXmac mac)
        {
            // A null update is ignored and leaves any held update in place.
            if (mac == null)
                return;
            if (!Visible)
            {
                _mac = mac;
                return;
            }

            // BeginUpdate and EndUpdate keep the list from repainting for each of the thirteen
            // rows.
            detailList.BeginUpdate();
            detailList.Items.Clear();
            AddLine("Bytes", mac.RxOctets, mac.TxOctets);
            AddLine("Packets", mac.RxPkts, mac.TxPkts);
            AddLine("Unicast packets", mac.RxUnicastPkts, mac.TxUnicastPkts);
            AddLine("Multicast packets", mac.RxMulticastPkts, mac.TxMulticastPkts);
            AddLine("Broadcast packets", mac.RxBroadcastPkts, mac.TxBroadcastPkts);
            AddLine("Pause frames", mac.RxPausePkts, mac.TxPausePkts);
            AddLine("Packets of 64 bytes", mac.RxPkts64Octets, mac.TxPkts64Octets);
            AddLine("Packets of 65 to 127 bytes", mac.RxPkts65To127Octets, mac.TxPkts65To127Octets);
            AddLine("Packets of 128 to 255 bytes", mac.RxPkts128To255Octets, mac.TxPkts128To255Octets);
            AddLine("Packets of 256 to 511 bytes", mac.RxPkts256To511Octets, mac.TxPkts256To511Octets);
            AddLine("Packets of 512 to 1023 bytes", mac.RxPkts512To1023Octets, mac.TxPkts512To1023Octets);
            AddLine("Packets of 1024 to 15xx bytes", mac.RxPkts1024To15xxOctets, mac.TxPkts1024To15xxOctets);
            AddLine("Packets of more than 15xx bytes", mac.RxPkts15xxToMaxOctets, mac.TxPkts15xxToMaxOctets);
            detailList.EndUpdate();
        }

        /// <summary>
        /// Reads the rows last displayed.
        /// </summary>
        public void BuildReport(ReportBuilder rb)
        {
            rb.H2("Network Adapter Traffic Analysis");
            rb.StartTable("Received / transmitted");
            // Each row becomes one pair: Packets with 120 received and 80 transmitted gives the
            // value "120 / 80".
            foreach (ListViewItem li in detailList.Items)
            {
                rb.TupleLine(li.SubItems[0].Text, li.SubItems[1].Text + " / " + li.SubItems[2].Text);
            }
            rb.EndTable();
        }

        public string Report(ReportBuilder.ReportFormat fmt)
        {
            // Report adds its own begin and end around BuildReport, so BuildReport can also serve
            // as one section of a larger report.
            ReportBuilder rb = new ReportBuilder("Network Adapter Analysis", fmt);
            rb.BeginReport();
            BuildReport(rb);
            return rb.EndReport();
        }

        public string HelpTopic
        {
            get { return "PortAnalysis"; }
        }
    }
}
