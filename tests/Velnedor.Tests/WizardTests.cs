/*
 * Runs the team and VLAN wizard end to end against the simulated machine and then checks the
 * groups it left on the device. Start hosts one TopLevelControl for the whole fixture and keeps
 * its private target, which every test reads and changes directly. Each test selects a port, opens
 * the wizard, advances it by calling the wizard's private click handlers, and deletes any group it
 * made in a finally block so the next test finds its ports ungrouped. SelectPort waits for the
 * device lock first, and Finish clicks Create twice: once to run the worker and once to close the
 * finished wizard.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using Velnedor.Controls;
using Velnedor.Efx;
using Velnedor.Sam;
using Velnedor.Sam.Wizards;
using Velnedor.WMI.EFX;
using static Velnedor.Tests.ControlsTests;

namespace Velnedor.Tests
{
    /// <summary>
    /// VelnedorSam's team/VLAN wizard (CreateTeamWizard and its pages) under Xvfb, opened from the
    /// menus through TopLevelControl's own UT members on the simulated machine and driven page by
    /// page through the wizard's own Next and Finish handlers.
    /// </summary>
    [TestFixture]
    public class WizardTests
    {
        /// <summary>
        /// Short names for the two group types the assertions compare against; VlanGroup is what a
        /// lone port's group becomes once a VLAN is added to it.
        /// </summary>
        const EFX_PortGroup.GroupTypeEnum FaultTolerant = EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup;
        const EFX_PortGroup.GroupTypeEnum VlanGroup = EFX_PortGroup.GroupTypeEnum._VlanGroup;

        /// <summary>
        /// The program's own resource strings, read from the assembly that holds TopLevelControl,
        /// so report endings are compared with the text the program itself loads.
        /// </summary>
        static readonly ResourceManager Strings =
            new ResourceManager("Velnedor.Sam.Properties.Resources", typeof(TopLevelControl).Assembly);

        /// <summary>
        /// Set once in Start and shared by every test; _target is the control's private device
        /// object, used to inspect and change the machine beneath the UI.
        /// </summary>
        Form _host;
        TopLevelControl _top;
        EfxTarget _target;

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
            // Wrapping null in an array passes it as the single machine-name argument rather than
            // as a null argument list.
            ControlsTests.Raise(_top, "SetMachineName", new object[] { null });
            // Connecting completes asynchronously, so the port list is polled for up to 30 seconds
            // until it splits into four lines.
            Assert.That(WaitFor(() => _top.UTGetAllPorts().Split('\n').Length == 4, 30), "no port nodes after connecting");
            _target = Field<EfxTarget>(_top, typeof(TopLevelControl), "_target");
        }

        [OneTimeTearDown]
        public void Stop()
        {
            // Closing the shown host form closes the control with it; wizards are closed by each
            // test's own finally block.
            _host.Close();
        }

        static WizardPage Current(Wizard wizard)
        {
            // The page is looked up through the wizard's private index, so it is the page the
            // handlers actually moved to, not the one a test expects.
            return wizard.Items[Field<int>(wizard, typeof(Wizard), "_currentPage")];
        }

        /// <summary>
        /// The wizard's Next button, as the user presses it; answers the page it moved to.
        /// </summary>
        static WizardPage Next(Wizard wizard)
        {
            Button next = Field<Button>(wizard, typeof(Wizard), "next");
            // Asserting before the click makes a page that blocks advancing fail here, named by
            // its caption, instead of leaving the test on the same page.
            Assert.That(next.Enabled, "Next is enabled on " + Current(wizard).Caption);
            // A click moves the focus to the button, validating the control that had it.
            next.Select();
            // The handler is called directly, and DoEvents then runs the messages the page change
            // queued before the new page is read.
            ControlsTests.Raise(wizard, "next_Click", next, EventArgs.Empty);
            Application.DoEvents();
            return Current(wizard);
        }

        /// <summary>
        /// Finish ("Create"), then wait for the worker to complete the wizard; answers the report.
        /// </summary>
        static string Finish(Wizard wizard, CreateTeamFinishPage page)
        {
            Button finished = Field<Button>(wizard, typeof(Wizard), "finished");
            Assert.That(finished.Enabled, "Create is enabled");
            finished.Select();
            // The first click starts the creation. Completion is taken to be the button's Tag
            // becoming non-null, and the report so far goes into the failure message if that takes
            // longer than 60 seconds.
            ControlsTests.Raise(wizard, "finished_Click", finished, EventArgs.Empty);
            Assert.That(WaitFor(() => finished.Tag != null, 60), "the wizard did not complete: " + Field<TextBox>(page, "report").Text);
            // The worker's last report lines arrive through BeginInvoke: one second of messages.
            WaitFor(() => false, 1);
            string report = Field<TextBox>(page, "report").Text;
            // Once the wizard is complete, the same button closes it, which the next assertion
            // confirms through IsDisposed.
            ControlsTests.Raise(wizard, "finished_Click", finished, EventArgs.Empty);
            Assert.That(wizard.IsDisposed, "Complete closes the wizard");
            return report;
        }

        /// <summary>
        /// The VLANs page: a new VLAN through Add, then its tag and name typed in.
        /// </summary>
        static void AddVlan(DefineVLANsPage page, ushort tag, string name)
        {
            // The page is passed as the sender. The row that Add creates is then given its tag and
            // name through the page's edit fields, the ushort tag widening to the NumericUpDown's
            // decimal.
            ControlsTests.Raise(page, "addButton_Click", page, EventArgs.Empty);
            Field<NumericUpDown>(page, "tag").Value = tag;
            Field<TextBox>(page, "name").Text = name;
        }

        void SelectPort(ulong portId)
        {
            // Waiting for the lock first keeps the selection from racing a wizard that is still
            // releasing it. The port is found by id and selected by the display name the tree
            // shows.
            Assert.That(WaitFor(() => !_target.IsTargetLocked, 30), "the device lock was kept");
            Assert.That(_top.UTSelectPort(_target.FindPortById(portId).GetDisplayName()), "UTSelectPort");
        }

        /// <summary>
        /// The program's Refresh, once it is ready for one.
        /// </summary>
        void Refresh()
        {
            // The refresh is asked for only when the control reports it is ready, and the test
            // waits until it is ready again, so later tree queries see the refreshed nodes.
            Assert.That(WaitFor(() => _top.UTReady, 30), "ready for a refresh");
            Assert.That(_top.UTRefresh(), "UTRefresh");
            Assert.That(WaitFor(() => _top.UTReady, 30), "ready after the refresh");
        }

        void Delete(Group group)
        {
            uint rc;
            // The group is deleted on the device at once, then refreshed blocking and through the
            // UI, so the tree and the target both stop listing it.
            group.DeleteImmediate(out rc);
            _target.RefreshGroupBlocking(group, true);
            Refresh();
        }

        /// <summary>
        /// A wizard a failed step left open is closed, as Cancel would.
        /// </summary>
        static void CloseIfOpen(Form wizard)
        {
            // Finish already closes the wizard on success, so this only matters when an assertion
            // failed partway through the pages.
            if (Application.OpenForms.OfType<Form>().Contains(wizard))
            {
                wizard.Close();
            }
        }

        /// <summary>
        /// Walks the fault-tolerant path through intro, name, type, adapters, VLANs, address and
        /// finish, then reads the result back through WMI and the adapter objects.
        /// </summary>
        [Test]
        public void TheWizardMakesAFaultTolerantTeamOfTwoPortsWithAVlanAndAStaticAddress()
        {
            SelectPort(1);
            Assert.That(_top.UTCreateTeam(), "UTCreateTeam");
            CreateTeamWizard wizard = _top.UTCreateTeamWizard;
            Group team = null;
            try
            {
                // The wizard holds the device locks while open; after Finish the test checks that
                // they are released.
                Assert.That(wizard.HaveLocks);
                ControlsTests.Shown(wizard);
                Assert.That(Current(wizard), Is.InstanceOf<CreateTeamIntroPage>());

                CreateTeamNamePage name = (CreateTeamNamePage)Next(wizard);
                Field<TextBox>(name, "teamName").Text = "Wizard Team";
                // The type page is left at its default, which the skipped mode page and the final
                // group type show to be fault tolerant.
                Assert.That(Next(wizard), Is.InstanceOf<CreateTeamTypePage>());

                WizardPage adapters = Next(wizard);
                Assert.That(adapters.GetType().Name, Is.EqualTo("CreateTeamAdaptersPage"), "fault tolerant skips the mode page");
                ListView list = Field<ListView>(adapters, "adapterList");
                foreach (ListViewItem item in list.Items)
                {
                    // Each row's Tag carries its Port. Only ports 1 and 2 end up checked, and
                    // every other row is explicitly unchecked.
                    ulong id = ((Port)item.Tag).Id;
                    item.Checked = id == 1 || id == 2;
                }

                DefineVLANsPage vlans = (DefineVLANsPage)Next(wizard);
                // With the default VLAN unticked and no VLAN added, the page has nothing to create
                // and Next is disabled; adding VLAN 10 gives it one.
                Field<CheckBox>(vlans, "includeDefault").Checked = false;
                Assert.That(Field<Button>(wizard, typeof(Wizard), "next").Enabled, Is.False, "nothing to create");
                AddVlan(vlans, 10, "Wizard VLAN");

                DefineVLANAddressPage address = (DefineVLANAddressPage)Next(wizard);
                // Unticking DHCP is what makes the static address, subnet and gateway apply.
                Field<CheckBox>(address, "dhcp").Checked = false;
                foreach (string field in new[] { "address", "subnet", "gateway" })
                {
                    Ip4Address box = Field<Ip4Address>(address, field);
                    box.Text = field == "address" ? "192.168.10.5" : field == "subnet" ? "255.255.255.0" : "192.168.10.1";
                    // Leave and then Validating are raised in the order a focus change would raise
                    // them, each with its own CancelEventArgs.
                    ControlsTests.Raise(address, field + "_Leave", box, EventArgs.Empty);
                    ControlsTests.Raise(address, field + "_Validating", box, new System.ComponentModel.CancelEventArgs());
                }

                // A mistyped gateway blocks Next; cleared (a gateway is optional) it no longer does.
                Ip4Address gateway = Field<Ip4Address>(address, "gateway");
                foreach (string text in new[] { "192.168..1", "", "192.168.10.1" })
                {
                    gateway.Text = text;
                    ControlsTests.Raise(address, "gateway_Leave", gateway, EventArgs.Empty);
                    ControlsTests.Raise(address, "gateway_Validating", gateway, new System.ComponentModel.CancelEventArgs());
                    Assert.That(Field<Button>(wizard, typeof(Wizard), "next").Enabled, Is.EqualTo(text != "192.168..1"), "gateway " + text);
                }

                CreateTeamFinishPage finish = (CreateTeamFinishPage)Next(wizard);
                string report = Finish(wizard, finish);
                Assert.That(report.TrimEnd(), Does.EndWith(Strings.GetString("strCompletedSuccessfully")), report);
                Assert.That(WaitFor(() => !_target.IsTargetLocked, 30), "closing the wizard releases the lock");

                // The machine: the team holds both ports and one adapter, tagged 10, named and
                // statically addressed as entered.
                team = _target.FindGroupByPortId(1);
                Assert.That(team.GroupType, Is.EqualTo(FaultTolerant));
                EFX_PortGroup pg = EFX_PortGroup.GetExactlyOne(_target.WMIConnection, FaultTolerant, team.Id, null);
                Assert.That(pg.Name, Is.EqualTo("Wizard Team"));
                // Only the first NumPortIds entries of PortIds are compared, in any order.
                Assert.That(pg.PortIds.Take((int)pg.NumPortIds), Is.EquivalentTo(new ulong[] { 1, 2 }));
                Assert.That(pg.NumNetworkAdapterIds, Is.EqualTo(1));
                // The team is refreshed before its adapter is looked up, and the adapter's IP data
                // is refreshed before it is read. Single then requires exactly one IPv4 entry.
                team.RefreshNow();
                NetworkAdapter na = team.GetAdapterById(pg.NetworkAdapterIds[0]);
                Assert.That(na.VLANTag, Is.EqualTo(10));
                Assert.That(na.Name, Is.EqualTo("Wizard VLAN"));
                na.RefreshIp();
                AddressData ip = na.IpAddresses.Single(a => !a.IP6);
                Assert.That(ip.DHCP, Is.False);
                Assert.That(ip.Address, Is.EqualTo("192.168.10.5"));
                Assert.That(ip.Mask, Is.EqualTo("255.255.255.0"));
                Assert.That(ip.Gateway, Is.EqualTo("192.168.10.1"));

                // A later wizard loads the adapter with its gateway.
                object existing = Activator.CreateInstance(typeof(DefineVLANsPage).Assembly.GetType("Velnedor.Sam.Wizards.VLANDataCollection"), true);
                ControlsTests.Raise(existing, "AddExistingTags", team);
                object loaded = Field<System.Collections.IList>(existing, "list")[0];
                Assert.That(loaded.GetType().GetProperty("Gateway", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(loaded),
                            Is.EqualTo("192.168.10.1"));
            }
            finally
            {
                CloseIfOpen(wizard);
                // team is assigned only after Finish succeeded, so a failure on an earlier page
                // deletes nothing.
                if (team != null)
                {
                    Delete(team);
                }
            }
        }

        /// <summary>
        /// "Create a Team..." leaves the type open: dynamic link aggregation picked on the type page
        /// brings the mode page, and the ports are ticked by the names the adapters page lists.
        /// </summary>
        [Test]
        public void TheWizardMakesALinkAggregationTeamInTheModeChosen()
        {
            SelectPort(1);
            Assert.That(_top.UTCreateTeam(), "UTCreateTeam");
            CreateTeamWizard wizard = _top.UTCreateTeamWizard;
            Group team = null;
            try
            {
                ControlsTests.Shown(wizard);
                // Each Next returns the page it moved to: first the name page, then the type page,
                // where dynamic link aggregation is picked.
                Field<TextBox>(Next(wizard), "teamName").Text = "Lag Team";
                Field<RadioButton>(Next(wizard), "dynamicLag").Checked = true;
                CreateTeamLagModePage mode = (CreateTeamLagModePage)Next(wizard);
                Field<RadioButton>(mode, "bandwidthMode").Checked = true;
                ListView list = Field<ListView>(Next(wizard), "adapterList");
                string[] names = { _target.FindPortById(1).GetDisplayName(), _target.FindPortById(2).GetDisplayName() };
                foreach (ListViewItem item in list.Items)
                {
                    // Rows are matched by the text they show against the two ports' display names,
                    // so this checks the listing as well as the selection.
                    item.Checked = names.Contains(item.Text);
                }
                Assert.That(list.CheckedItems.Count, Is.EqualTo(2), "the ports are listed by name");
                // These two steps pass the VLANs and address pages at their defaults before Next
                // reaches the finish page.
                Next(wizard);
                Next(wizard);
                string report = Finish(wizard, (CreateTeamFinishPage)Next(wizard));
                // The report names port 2's display name, so progress lines refer to ports by the
                // same names the list shows.
                Assert.That(report, Does.Contain(names[1]), "the progress names the ports");
                Assert.That(report.TrimEnd(), Does.EndWith(Strings.GetString("strCompletedSuccessfully")), report);

                team = _target.FindGroupByPortId(1);
                Assert.That(team.GroupType, Is.EqualTo(EFX_PortGroup.GroupTypeEnum._DynamicLinkAggregation));
                EFX_PortGroup pg = EFX_PortGroup.GetExactlyOne(_target.WMIConnection, team.GroupType, team.Id, null);
                Assert.That(pg.RequestedAggregationMode, Is.EqualTo(EFX_PortGroup.RequestedAggregationModeEnum._FavorBandwidth));
                Assert.That(pg.PortIds.Take((int)pg.NumPortIds), Is.EquivalentTo(new ulong[] { 1, 2 }));
            }
            finally
            {
                CloseIfOpen(wizard);
                if (team != null)
                {
                    Delete(team);
                }
            }
        }

        [Test]
        public void AVlanAddedToASinglePortAppearsUnderIt()
        {
            // Port 3's node name is kept because the port is reselected by it after the refresh,
            // once it sits in a VLAN group.
            SelectPort(3);
            string port = _top.UTGetSelectedNodeName();
            Assert.That(_top.UTCallCurrentSelectionMenuItem(TopLevelControl.UTAddVlanMenuItem), "AddVlan");
            // The menu item opens the wizard without UTCreateTeamWizard, so it is found among the
            // open forms, and Single requires exactly one.
            CreateTeamWizard wizard = Application.OpenForms.OfType<CreateTeamWizard>().Single();
            Group group = null;
            try
            {
                ControlsTests.Shown(wizard);
                Assert.That(Current(wizard), Is.InstanceOf<CreateVlanIntroPage>());
                DefineVLANsPage vlans = (DefineVLANsPage)Next(wizard);
                AddVlan(vlans, 20, "Port VLAN");
                // With no address changes, Next still reaches the address page, whose DHCP default
                // is then finished unchanged.
                Assert.That(Next(wizard), Is.InstanceOf<DefineVLANAddressPage>(), "DHCP is the default");
                string report = Finish(wizard, (CreateTeamFinishPage)Next(wizard));
                Assert.That(report.TrimEnd(), Does.EndWith(Strings.GetString("strCompletedSuccessfully")), report);

                group = _target.FindGroupByPortId(3);
                Assert.That(group.GroupType, Is.EqualTo(VlanGroup), "the port moved into a VLAN group");
                Refresh();
                Assert.That(_top.UTSelectPort(port), "the port is still listed");
                Assert.That(_top.UTGetSelectedNodeChildVlanCount(), Is.EqualTo(1), "the VLAN is under the port");
            }
            finally
            {
                CloseIfOpen(wizard);
                // The group is deleted only if it became a VLAN group, so a port whose group did
                // not change is left as it is.
                if (group != null && group.GroupType == VlanGroup)
                {
                    Delete(group);
                }
            }
        }

        /// <summary>
        /// Port 4 is offered and ticked, then teamed elsewhere before Create: the wizard's step
        /// that adds it to the new team is refused, reported, and the port stays where it went.
        /// </summary>
        [Test]
        public void AddingAPortAlreadyTeamedIsRefused()
        {
            SelectPort(4);
            Assert.That(_top.UTCreateTeam(), "UTCreateTeam");
            CreateTeamWizard wizard = _top.UTCreateTeamWizard;
            List<Group> made = new List<Group>();
            try
            {
                ControlsTests.Shown(wizard);
                Field<TextBox>(Next(wizard), "teamName").Text = "Late Team";
                Next(wizard);
                foreach (ListViewItem item in Field<ListView>(Next(wizard), "adapterList").Items)
                {
                    // Only port 4 is checked; the following two steps pass the VLANs and address
                    // pages at their defaults.
                    item.Checked = ((Port)item.Tag).Id == 4;
                }
                Next(wizard);
                Next(wizard);

                // Meanwhile the port joins another team.
                ulong id;
                uint rc;
                // After the pages are done and before Create, a second fault-tolerant group is
                // made on the device, port 4 is added to it, and the group is refreshed, so the
                // wizard's add step meets a port that is already teamed.
                Assert.That(_target.CreatePortGroup(FaultTolerant, out id));
                Group other = _target.FindGroupById(FaultTolerant, id);
                made.Add(other);
                other.AddPortImmediate(4, out rc);
                Assert.That(EFX.IsError(rc), Is.False);
                _target.RefreshGroupBlocking(other, true);

                string report = Finish(wizard, (CreateTeamFinishPage)Next(wizard));
                // The run ends with the cannot-add message, and port 4 is still in the group made
                // here, with id id.
                Assert.That(report.TrimEnd(), Does.EndWith(Strings.GetString("strFailedCannotAddAdapter")), report);
                Assert.That(_target.FindGroupByPortId(4).Id, Is.EqualTo(id), "the port stays in the other team");
                // The wizard's own team, made before the refused step, is looked up at the id
                // after the other group's. Both are queued for deletion, and a null lookup is
                // skipped in the finally block.
                made.Add(_target.FindGroupById(FaultTolerant, id + 1));
            }
            finally
            {
                CloseIfOpen(wizard);
                // Groups are deleted only after the wizard has released the device lock, so the
                // deletes do not meet a locked target.
                Assert.That(WaitFor(() => !_target.IsTargetLocked, 30), "the device lock was kept");
                foreach (Group group in made.Where(g => g != null))
                {
                    Delete(group);
                }
            }
        }
    }
}
