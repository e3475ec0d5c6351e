using System;
using System.Linq;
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
    /// VelnedorSam's offload settings window (AdapterFeatures) and statistics window
    /// (GeneralStatistics) under Xvfb with TopLevelControl's target on the simulated machine: the
    /// statistics window opened from a port's menu through TopLevelControl's own UT members, the
    /// settings window built as its callers build it; both driven through their own controls and
    /// handlers.
    /// </summary>
    [TestFixture]
    public class FeaturesStatisticsTests
    {
        Form _host;
        TopLevelControl _top;
        string _port;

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
            Assert.That(WaitFor(() => _top.UTGetAllPorts().Length > 0), "no port nodes after connecting");
            _port = _top.UTGetAllPorts().Split(new[] { Environment.NewLine }, StringSplitOptions.None)[0];
        }

        [OneTimeTearDown]
        public void Stop()
        {
            _host.Close();
        }

        EfxTarget Target { get { return Field<EfxTarget>(_top, "_target"); } }

        /// <summary>
        /// The port's menu item, as the user picks it; the window it opens.
        /// </summary>
        T Open<T>(string menuItem) where T : Form
        {
            Assert.That(WaitFor(() => !Target.IsTargetLocked), "the device lock was kept");
            Assert.That(_top.UTSelectPort(_port));
            Assert.That(_top.UTCallCurrentSelectionMenuItem(menuItem));
            T window = Application.OpenForms.OfType<T>().Single();
            ControlsTests.Shown(window);
            return window;
        }

        /// <summary>
        /// Sets the frame length and large send offload and applies them with the window's Apply.
        /// </summary>
        static void Apply(AdapterFeatures window, int jumboIndex, CheckState lso)
        {
            Field<ComboBox>(window, "_jumbo").SelectedIndex = jumboIndex;
            Field<CheckBox>(window, "_lso").CheckState = lso;
            ControlsTests.Raise(window, "apply_Click", window, EventArgs.Empty);
        }

        /// <summary>
        /// Built as PortNode.TaskOffload builds it for a port in its direct group. (The menu item
        /// itself looks for the group's adapter by VLAN tag 4095, which the simulated adapters do
        /// not carry.)
        /// </summary>
        [Test]
        public void AFrameLengthAndOffloadAppliedInTheWindowReachTheAdapter()
        {
            Assert.That(WaitFor(() => !Target.IsTargetLocked), "the device lock was kept");
            Port p = Target.KnownGroups[0].Ports[0];
            NetworkAdapter na = Target.KnownGroups[0].Adapters[0];
            AdapterFeatures.SupportedFeatures supportedFeatures =
                (p.RssSupported ? AdapterFeatures.SupportedFeatures.Rss : 0) |
                (p.VmqSupported ? AdapterFeatures.SupportedFeatures.Vmq : 0) |
                (p.IPv6OffloadsSupported ? AdapterFeatures.SupportedFeatures.IPv6 : 0) |
                (p.WakeOnSupported ? AdapterFeatures.SupportedFeatures.WakeOn : 0);
            AdapterFeatures window = new AdapterFeatures(Target, na, p, supportedFeatures,
                AdapterFeatures.VisibleGroups.All, _top.UTMainView, false);
            try
            {
                Assert.That(window.HaveLocks);
                window.Show();
                ControlsTests.Shown(window);
                Func<EFX_NetworkAdapter> fresh = () => EFX_NetworkAdapter.GetExactlyOne(
                    Target.WMIConnection, (EFX_PortGroup.GroupTypeEnum)na.GroupType, na.GroupId, na.Id, null);
                Assert.That(Field<ComboBox>(window, "_jumbo").SelectedIndex, Is.EqualTo(4), "the simulated adapter's 1514 bytes");
                Assert.That(Field<CheckBox>(window, "_lso").CheckState, Is.EqualTo(CheckState.Checked));

                Apply(window, 0, CheckState.Unchecked);
                Assert.That(fresh().JumboPacket, Is.EqualTo(9216));
                Assert.That(fresh().LSOv2IPv4, Is.False);
                Assert.That(fresh().LSOv2IPv6, Is.False, "with IPv6 offloads the box covers IPv6 too");
                Assert.That(fresh().ChangesNeedApplying, Is.False, "the changes were applied");

                Apply(window, 4, CheckState.Checked);
                Assert.That(fresh().JumboPacket, Is.EqualTo(1514));
                Assert.That(fresh().LSOv2IPv4, Is.True);
            }
            finally
            {
                window.Close();
            }
        }

        /// <summary>
        /// As NetworkAdapterNode opens it for an adapter whose team lacks RSS: the RSS group is
        /// left out while the others stay.
        /// </summary>
        [Test]
        public void AnUnsupportedFeatureGroupIsLeftOutOfTheWindow()
        {
            Assert.That(WaitFor(() => !Target.IsTargetLocked), "the device lock was kept");
            NetworkAdapter na = Target.KnownGroups[0].Adapters[0];
            AdapterFeatures window = new AdapterFeatures(Target, na,
                AdapterFeatures.SupportedFeatures.Vmq | AdapterFeatures.SupportedFeatures.IPv6 | AdapterFeatures.SupportedFeatures.WakeOn,
                AdapterFeatures.VisibleGroups.All, _top.UTMainView);
            try
            {
                Assert.That(window.HaveLocks);
                window.Show();
                ControlsTests.Shown(window);
                Assert.That(Field<GroupBox>(window, "_rssGroup").Visible, Is.False);
                Assert.That(Field<GroupBox>(window, "_vmqGroup").Visible, Is.True);
                Assert.That(Field<GroupBox>(window, "_powerGroup").Visible, Is.True);
            }
            finally
            {
                window.Close();
            }
        }

        [Test]
        public void TheStatisticsWindowShowsMacCountersThatMove()
        {
            GeneralStatistics window = Open<GeneralStatistics>(TopLevelControl.UTStatisticsMenuItem);
            try
            {
                TabControl tabs = Field<TabControl>(window, "_tabs");
                Assert.That(tabs.TabPages[0].Text, Is.EqualTo("MAC"));
                Assert.That(tabs.TabPages[1].Text, Is.EqualTo("PHY"));
                StatisticsMacPage mac = (StatisticsMacPage)tabs.TabPages[0].Controls[0];
                Label txBytes = Field<Label>(mac, "txBytes");
                string first = txBytes.Text;
                Assert.That(first, Is.Not.Empty);
                Assert.That(WaitFor(() => txBytes.Text != first), "the transmitted bytes never moved");
            }
            finally
            {
                window.Close();
            }
        }
    }
}
