/*
 * Shows a network port's details as name/value lines, built through the base Details helpers from
 * a WmiObjectSet. UpdateDisplay asks the base first. It then adds lines for the driver file, the
 * adapter, the port's teaming and link settings and the PCIe data, each group only when its source
 * object is present, and finishes with EndUpdate. A refresh that arrives while the control is
 * hidden is parked in _wos. OnVisibleChanged replays it with force set once the control is shown,
 * so a hidden page does no formatting work.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam.Detail
{
    internal class PortDetail : Details, IHelpTopic
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Holds the data from the latest refresh that arrived while the control was hidden; null
        /// means nothing is pending. Only the newest set is kept, because each hidden call
        /// overwrites it.
        /// </summary>
        private WmiObjectSet _wos;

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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PortDetail));
            this.SuspendLayout();
            // 
            // PortDetail
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(330, 260);
            this.Name = "PortDetail";
            this.Size = new System.Drawing.Size(439, 344);
            this.ResumeLayout(false);
        }

        public PortDetail() {
        }

        public PortDetail(PhysicalPort pp)
            : base(pp) {
        }

        public PortDetail(PhysicalPort pp, string pageTitle)
            : base(pp, pageTitle) {
        }

        protected override void OnVisibleChanged(EventArgs e) {
            base.OnVisibleChanged(e);
            if (Visible && _wos != null) {
                // If we are becoming visible and we have a pending request to update the display, then we must
                // do so now, because we ignored the request earlier, because we weren't visible.
                UpdateDisplay(_wos, true);
                // Cleared after the replay so that a later visibility change does not draw the
                // same set again.
                _wos = null;
            }
        }

        internal override bool UpdateDisplay(WmiObjectSet wos, bool force) {
            // The base call runs even while the control is hidden, so its effects happen before
            // the visibility test. A false result from either check ends the update and returns
            // false.
            if (!base.UpdateDisplay(wos, force) || !Visible) {
                // We either don't need to update the display, or we aren't visible, so don't bother doing
                // all the work below.
                if (!Visible) {
                    // We are not visible, so we must offer to update the display when we become visible.
                    _wos = wos;
                }
                return false;
            }

            if (Port != null) {
                AddLine(Properties.Resources.strAdapterName, Port.Name);
            }
            if (wos.CimDriverFile != null) {
                AddLine(Properties.Resources.strAdapterManufacturer, wos.CimDriverFile.Manufacturer);
                AddLine(Properties.Resources.strDriverFilePath, wos.CimDriverFile.Caption);
                AddLine(Properties.Resources.strDriverVersion, wos.CimDriverFile.Version);
            }
            if (wos.CimNetworkAdapter != null) {
                if (!wos.CimNetworkAdapter.IsTimeOfLastResetNull) {
                    AddLine(Properties.Resources.strLastReset, wos.CimNetworkAdapter.TimeOfLastReset);
                }
                // The adapter's single MAC address is shown only when there is no port object.
                // When there is one, DoMacAddresses below shows both the current and the permanent
                // address instead.
                if (wos.CimNetworkAdapter.MACAddress != null && wos.Port == null) {
                    AddLine(Properties.Resources.strMACAddress, wos.CimNetworkAdapter.MACAddress);
                }
            }

            DoIpAddresses();
            if (wos.Port != null) {
                AddLine("Teaming rank", wos.Port.Rank);
                DoMacAddresses(wos.Port.CurrentMacAddress, wos.Port.PermanentMacAddress);
                AddLine("Frame size (bytes)", wos.Port.FrameSize);
                DoFlowControl(wos.Port.FlowControl);
                AddLine("Promiscuous mode", wos.Port.Promiscuous ? "Enabled" : "Disabled");
                AddLine("Quiesced for diagnostics", wos.Port.Quiescent ? "Yes" : "No");
                AddLine("RSS supported", wos.Port.RssSupported ? "Yes" : "No");
                DoStatsResetTime(wos.Port.LastCleared);
                DoLink(wos.Port.LinkUp, wos.Port.LinkTransitionCount, wos.Port.LinkLastTransitionTime, wos.Port.TimeNow);
                // Any duplex value other than full, including an unrecognised one, is shown as
                // half.
                AddLine("Link duplex", wos.Port.LinkDuplex == EFX_Port.LinkDuplexEnum._FullDuplex ? "Full" : "Half");
                // Speeds are in bits per second. Integer division by one million gives whole Mbps,
                // so 10000000000 becomes 10000 and 2500000 is truncated to 2.
                AddLine("Maximum line rate (Mbps)", wos.Port.LinkMaximumSpeed / 1000000UL);
                AddLine("Current line rate (Mbps)", wos.Port.LinkCurrentSpeed / 1000000UL);
            }
            if (wos.PciInfo != null) {
                AddLine("PCIe link speed (Mbps)", wos.PciInfo.LinkSpeed / 1000000UL);
                AddLine("PCIe lanes used", wos.PciInfo.LinkWidth);
                AddLine("PCIe location", "Bus " + wos.PciInfo.BusNumber.ToString() + ", device " + wos.PciInfo.DeviceNumber.ToString() + ", function " + wos.PciInfo.FunctionNumber.ToString());
            }

            // Reached only on the path that added lines; the early return above skips it.
            EndUpdate();
            return true;
        }

        public string HelpTopic {
            get {
                return "PortDetail";
            }
        }
    }
}
