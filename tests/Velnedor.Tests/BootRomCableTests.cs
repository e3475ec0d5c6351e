using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using Velnedor.Controls;
using Velnedor.Sam;
using static Velnedor.Tests.ControlsTests;

namespace Velnedor.Tests
{
    /// <summary>
    /// VelnedorSam's boot ROM and cable diagnostics windows under Xvfb, opened from a port's menu
    /// through TopLevelControl's own UT members on the simulated machine, and driven through
    /// their own controls and handlers.
    /// </summary>
    [TestFixture]
    public class BootRomCableTests
    {
        Form _host;
        TopLevelControl _top;
        Velnedor.Efx.EfxTarget _target;

        /// <summary>
        /// As the MMC host: the control in a window, then this computer's name (none) handed to it.
        /// </summary>
        [OneTimeSetUp]
        public void Start()
        {
            _host = new Form();
            _top = new TopLevelControl();
            _top.Dock = DockStyle.Fill;
            _host.Controls.Add(_top);
            _host.Show();
            ControlsTests.Raise(_top, "SetMachineName", new object[] { null });
            _target = Field<Velnedor.Efx.EfxTarget>(_top, "_target");
            Assert.That(WaitFor(() => _top.UTGetAllPorts().Length > 0), "no port nodes after connecting");
        }

        [OneTimeTearDown]
        public void Stop()
        {
            _host.Close();
        }

        /// <summary>
        /// Selects the port's node; a window's device lock is released in the background, so the
        /// next window waits for that first.
        /// </summary>
        void SelectPort(ulong portId)
        {
            Assert.That(WaitFor(() => !_target.IsTargetLocked), "the device lock was kept");
            Assert.That(WaitFor(() => _top.UTSelectPort(_target.FindPortById(portId).GetDisplayName())), "no node for the port");
        }

        /// <summary>
        /// The port's "Configure Boot ROM" menu item, as the user picks it.
        /// </summary>
        BootRomOptions OpenBootRom(ulong portId)
        {
            SelectPort(portId);
            Assert.That(_top.UTCurrentSelectionSupportBootConfig(), "the port offers the boot ROM");
            Assert.That(_top.UTCallCurrentSelectionBootConfig());
            BootRomOptions window = Application.OpenForms.OfType<BootRomOptions>().Single();
            ControlsTests.Shown(window);
            Assert.That(window.HaveLocks);
            return window;
        }

        /// <summary>
        /// Apply, then wait for its worker to finish; no error may be collected.
        /// </summary>
        static void Apply(BootRomOptions window)
        {
            Assert.That(Field<Button>(window, "applyButton").Enabled, "the change enables Apply");
            ControlsTests.Raise(window, "applyButton_Click", window, EventArgs.Empty);
            Assert.That(WaitFor(() => !window.UseWaitCursor), "the apply did not finish");
            Assert.That(Field<System.Collections.Generic.List<string>>(window, "_applyErrors"), Is.Empty);
        }

        [Test]
        public void ABootTypeChosenAndAppliedReadsBackAfterAReopen()
        {
            BootRomOptions window = OpenBootRom(1);
            Assert.That(Field<SfRadioButton>(window, "bootPxe").Checked, "the simulated port boots by PXE");
            Field<SfRadioButton>(window, "bootDisabled").Checked = true;
            Apply(window);
            window.Close();

            window = OpenBootRom(1);
            try
            {
                Assert.That(Field<SfRadioButton>(window, "bootDisabled").Checked, "boot disabled read back");
                Assert.That(Field<SfRadioButton>(window, "bootPxe").Checked, Is.False);
                Field<SfRadioButton>(window, "bootPxe").Checked = true;
                Apply(window);
            }
            finally
            {
                window.Close();
            }
        }

        [Test]
        public void AnMpioRankChangedAndAppliedReadsBackAfterAReopen()
        {
            // Ports 1 and 2 boot from iSCSI, so both are listed for MPIO, each at the stored rank 2.
            foreach (ulong id in new ulong[] { 1, 2 })
            {
                BootRomOptions w = OpenBootRom(id);
                Field<SfRadioButton>(w, "bootIscsi").Checked = true;
                Apply(w);
                w.Close();
            }
            BootRomOptions window = OpenBootRom(1);
            try
            {
                ListView list = Field<ListView>(window, "mpioList");
                Assert.That(list.Items.Count, Is.EqualTo(2));
                var second = (Velnedor.Efx.Port)list.Items[1].Tag;
                Control page = list;
                while (!(page is TabPage)) page = page.Parent;
                ((TabControl)page.Parent).SelectedTab = (TabPage)page;
                ControlsTests.Shown(window);
                list.Items[1].Selected = true;
                ControlsTests.Raise(window, "rankTop_Click", window, EventArgs.Empty);
                Apply(window);
                window.Close();

                window = OpenBootRom(1);
                Assert.That(((Velnedor.Efx.Port)Field<ListView>(window, "mpioList").Items[0].Tag).Id, Is.EqualTo(second.Id),
                            "the port moved to the top comes first after a reopen");
            }
            finally
            {
                window.Close();
                foreach (ulong id in new ulong[] { 1, 2 })
                {
                    BootRomOptions w = OpenBootRom(id);
                    Field<SfRadioButton>(w, "bootPxe").Checked = true;
                    Apply(w);
                    w.Close();
                }
            }
        }

        /// <summary>
        /// The port's "Cable diagnostics" menu item, then its online test; the four pairs' condition
        /// and description labels.
        /// </summary>
        string[] RunCableDiagnostics(ulong portId)
        {
            SelectPort(portId);
            Assert.That(_top.UTGetCurrentSelectionMenuItems().Split('\n').Select(item => item.Trim()),
                        Does.Contain(TopLevelControl.UTCableDiagnosticMenuItem), "the port offers cable diagnostics");
            Assert.That(_top.UTCallCurrentSelectionMenuItem(TopLevelControl.UTCableDiagnosticMenuItem));
            CableDiagnostics window = Application.OpenForms.OfType<CableDiagnostics>().Single();
            try
            {
                ControlsTests.Shown(window);
                ControlsTests.Raise(window, "onlineTest_Click", window, EventArgs.Empty);
                return Enumerable.Range(1, 4).Select(pair =>
                    Field<Label>(window, "pair" + pair + "Condition").Text + ": " +
                    Field<Label>(window, "pair" + pair + "Description").Text).ToArray();
            }
            finally
            {
                window.Close();
            }
        }

        [Test]
        public void CableDiagnosticsReportsTheStatusAndLengthOfEachPair()
        {
            // Port 1's simulated cable is 5 m; the PHY measures pair C one metre longer.
            string[] pairs = RunCableDiagnostics(1);
            Assert.That(pairs[0], Does.StartWith("Ok: Length measured = 5m, SNR margin = "));
            Assert.That(pairs[1], Does.StartWith("Ok: Length measured = 5m"));
            Assert.That(pairs[2], Does.StartWith("Ok: Length measured = 6m"));
            Assert.That(pairs[3], Does.StartWith("Ok: Length measured = 5m"));
        }

        [Test]
        public void CableDiagnosticsReportsOpenPairsWhenNoCableIsPlugged()
        {
            // Port 4 has no cable: every pair is open, its condition the resource string "Error".
            Assert.That(RunCableDiagnostics(4), Is.EqualTo(Enumerable.Repeat("Error: Pair is open circuit", 4).ToArray()));
        }

        [Test]
        public void AnOfflineTestThatThrowsLeavesTheButtonsUsable()
        {
            SelectPort(1);
            Assert.That(_top.UTCallCurrentSelectionMenuItem(TopLevelControl.UTCableDiagnosticMenuItem));
            CableDiagnostics window = Application.OpenForms.OfType<CableDiagnostics>().Single();
            try
            {
                ControlsTests.Shown(window);
                ControlsTests.Raise(window, "offlineWorker_RunWorkerCompleted", window,
                    new System.ComponentModel.RunWorkerCompletedEventArgs(null, new InvalidOperationException("lost"), false));
                Assert.That(Field<Button>(window, "close").Enabled, "Close is usable again");
                Assert.That(window.UseWaitCursor, Is.False);
            }
            finally
            {
                window.Close();
            }
        }
    }
}
