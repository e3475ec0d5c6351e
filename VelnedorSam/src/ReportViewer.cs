/*
 * Builds a text report of this computer and its network adapters and shows it in an embedded
 * Detail.Report control, which calls back through IReport. Report wraps BuildReport between
 * BeginReport and EndReport and returns the finished text in the requested format. BuildReport
 * reads operating system and computer details from the CIMv2 namespace, then each adapter from the
 * EFX WMI classes. Each of the two sections catches its own exceptions, so a failure in one still
 * leaves the other in the report.
 */
using System;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using Velnedor.WMI.CIMV2;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam
{
    /// <summary>
    /// The system report of this computer (the computer and its adapters), shown in the report
    /// control with Refresh and Save. Closing only hides the window, which MainView shows again.
    /// </summary>
    public class ReportViewer : Form, IReport
    {
        private Detail.Report _report;

        public ReportViewer()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _report = new Detail.Report(this);
            SuspendLayout();
            _report.Dock = DockStyle.Fill;
            ClientSize = new Size(560, 480);
            Controls.Add(_report);
            MinimumSize = new Size(280, 300);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "System report";
            FormClosing += new FormClosingEventHandler(ReportViewer_FormClosing);
            ResumeLayout(false);
        }

        private void ReportViewer_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user becomes a hide; closes for any other reason, such as
            // application exit, go through.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        public string Report(ReportBuilder.ReportFormat fmt)
        {
            ReportBuilder rb = new ReportBuilder("System Report", fmt);
            rb.BeginReport();
            BuildReport(rb);
            return rb.EndReport();
        }

        public void BuildReport(ReportBuilder rb)
        {
            rb.H1("Computer");
            rb.TupleLine("Computer Name", Environment.MachineName);
            try
            {
                // Connecting explicitly makes a connection failure land in the catch below as a
                // single Unavailable line.
                ManagementScope cim = new ManagementScope(Const.RootCimv2);
                cim.Connect();
                Win32OperatingSystem os = Utilities.GetOperatingSystem(cim, null);
                if (os != null)
                {
                    rb.TupleLine("Operating System", os.Caption);
                    rb.TupleLine("  Version", os.Version);
                }
                ComputerSystem cs = Utilities.GetComputerSystem(cim, null);
                if (cs != null)
                {
                    rb.TupleLine("Computer manufacturer", cs.Manufacturer);
                    rb.TupleLine("Computer model", cs.Model);
                    rb.TupleLine("Processors", cs.NumberOfProcessors);
                    // Total physical memory is written only when WMI supplies a value for it.
                    if (!cs.IsTotalPhysicalMemoryNull)
                    {
                        rb.TupleLine("Total physical memory", cs.TotalPhysicalMemory);
                    }
                }
            }
            catch (Exception e)
            {
                rb.TupleLine("Unavailable", e.Message);
            }

            rb.Line();
            rb.H1("Network Adapters");
            try
            {
                // Adapters come from the root WMI namespace, a scope separate from the CIMv2
                // connection above. An exception partway through keeps the adapters already listed
                // and adds an Unavailable line after them.
                foreach (EFX_Port port in EFX_Port.GetCollection(new ManagementScope(Const.RootWmi)))
                {
                    rb.H2(port.Name);
                    rb.TupleLine("MAC address", Utilities.MacAddress(port.PermanentMacAddress));
                    rb.TupleLine("Link", port.LinkUp ? "Up" : "Down");
                    rb.Line();
                }
            }
            catch (Exception e)
            {
                rb.TupleLine("Unavailable", e.Message);
            }
        }
    }
}
