using System;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using Velnedor.Efx;
using Velnedor.Sam;
using Velnedor.WMI.EFX;
using static Velnedor.Tests.ControlsTests;

namespace Velnedor.Tests
{
    /// <summary>
    /// VelnedorSam's PortDiagnostics window under Xvfb, built and shown as PortNode.DriverDiags builds
    /// it, with the real EfxTarget on the simulated machine; its own handlers are driven as the
    /// user would, and the WinForms message loop is pumped while its timer and workers run.
    /// </summary>
    [TestFixture]
    public class PortDiagnosticsTests
    {
        EfxTarget _target;
        Port _port;
        PortDiagnostics _window;

        /// <summary>
        /// Stands where TopLevelControl stands as the target's LongJob: the release of a device
        /// lock reports to it.
        /// </summary>
        class Console : ILongJob
        {
            public void ShowMessage() { }
            public void HideMessage() { }
            public void AllowClose(bool allow) { }
        }

        [OneTimeSetUp]
        public void Connect()
        {
            _target = new EfxTarget();
            _target.LongJob = new Console();
            ManualResetEvent refreshed = new ManualResetEvent(false);
            _target.RefreshedEvent += delegate { refreshed.Set(); };
            _target.Connect(string.Empty);
            Assert.That(refreshed.WaitOne(TimeSpan.FromSeconds(90)), "no refresh after connecting");
            _port = _target.FindPortById(_target.GetUnteamedPorts()[0]);
            Assert.That(WaitFor(() => _port.Tests.Count == 2), "the port's tests were not read");
        }

        [OneTimeTearDown]
        public void Disconnect()
        {
            _target.Shutdown = true;
        }

        /// <summary>
        /// As PortNode.DriverDiags: the window takes the device lock, then is shown.
        /// </summary>
        [SetUp]
        public void Open()
        {
            _window = new PortDiagnostics(_target, _port.Id, new MainView());
            Assert.That(_window.HaveLocks, "the window took the device lock");
            _window.Show();
            ControlsTests.Shown(_window);
        }

        [TearDown]
        public void Close()
        {
            _window.Close();
            Assert.That(WaitFor(() => !_target.IsTargetLocked), "the device lock was kept");
        }

        /// <summary>
        /// Checks the named test's row and presses Start.
        /// </summary>
        ListViewItem Run(string testName, int iterations)
        {
            ListView tests = Field<ListView>(_window, "_tests");
            Assert.That(tests.Items.Count, Is.EqualTo(2));
            ListViewItem row = null;
            foreach (ListViewItem lvi in tests.Items)
            {
                if (lvi.Text == testName)
                {
                    row = lvi;
                }
            }
            row.Checked = true;
            Field<NumericUpDown>(_window, "_iterations").Value = iterations;
            ControlsTests.Raise(_window, "start_Click", _window, EventArgs.Empty);
            return row;
        }

        /// <summary>
        /// The run ends when the port is awake again and the window is idle.
        /// </summary>
        bool RunEnded()
        {
            return Field<Label>(_window, "_progressText").Text.Contains("restarted");
        }

        /// <summary>
        /// The loopback test needs the port quiesced, so it passes only if the window quiesced it;
        /// afterwards the port is awake and the run's jobs are gone from the machine.
        /// </summary>
        [Test]
        public void ATestRunThroughTheWindowCompletesWithItsResultShown()
        {
            ListViewItem row = Run("MAC loopback test", 1);

            Assert.That(WaitFor(RunEnded), "the run did not end");
            Assert.That(row.SubItems[1].Text, Is.EqualTo("Done"));
            Assert.That(row.SubItems[2].Text, Is.EqualTo("1/1"));
            Assert.That(row.SubItems[3].Text, Is.EqualTo("0"));
            Assert.That(row.SubItems[4].Text, Is.EqualTo("Successful"));
            Assert.That(_port.Quiescent, Is.False, "the port was not awakened");
            Assert.That(EFX_DiagnosticJob.GetCollection(_target.WMIConnection, "DummyInstance = false AND PortId = " + _port.Id), Is.Empty);
        }

        [Test]
        public void AbortStopsARunningJobAndAwakensThePort()
        {
            ListViewItem row = Run("MAC loopback test", 10);
            Assert.That(WaitFor(() => Field<bool>(_window, "_started") && row.SubItems[1].Text.EndsWith("%")), "the job did not run");

            ControlsTests.Raise(_window, "abort_Click", _window, EventArgs.Empty);

            Assert.That(WaitFor(RunEnded), "the run did not end");
            Assert.That(row.SubItems[4].Text, Is.EqualTo("Aborted at user's request"));
            Assert.That(row.SubItems[2].Text, Is.Not.EqualTo("10/10"));
            Assert.That(_port.Quiescent, Is.False, "the port was not awakened");
        }
    }
}
