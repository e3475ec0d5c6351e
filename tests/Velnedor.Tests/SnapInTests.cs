/*
 * Starts the snap-in in-process by repeating the console's start sequence through reflection. It
 * then drives TopLevelControl through its UT members and private fields to check several
 * behaviours: the first screen, a team made through the wizard, team and VLAN deletion with their
 * prompts, reset, refresh, a refresh that happens while the UI thread is busy, an unknown host and
 * the MUI cache cleanup. One Host is built for the whole fixture, so every test shares its window,
 * target and view. Each test relies on TearDown to delete leftover teams and wait until the view
 * shows five nodes and is ready again. Dialogs are answered by Windows Forms timers, which tick
 * only while the UI thread processes messages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.ManagementConsole;
using Microsoft.Win32;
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
    /// The snap-in (VelnedorSam) started as the MMC stand-in's console starts it, on the simulated machine,
    /// and driven through TopLevelControl's own UT members: the first screen, a team made through
    /// "Create a Team", "Delete this Team", "Delete all teams and VLANs", Refresh, and an unknown host.
    /// </summary>
    [TestFixture]
    public class SnapInTests
    {
        /// <summary>
        /// The group type used both to create teams and to look them up again; FindGroupById is
        /// given the same type that CreatePortGroup was given.
        /// </summary>
        const EFX_PortGroup.GroupTypeEnum FaultTolerant = EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup;

        /// <summary>
        /// Reads the snap-in assembly's own resources, so the host-not-found caption is compared
        /// with the text the program loads rather than with a copied literal.
        /// </summary>
        static readonly ResourceManager Strings =
            new ResourceManager("Velnedor.Sam.Properties.Resources", typeof(TopLevelControl).Assembly);

        /// <summary>
        /// The console's part, in its order: the snap-in, the machine name (NUL-terminated), the
        /// snap-in's OnInitialize, the view and control from the scope node's view description, the
        /// control in a window, the view's OnInitialize and OnShow; on close both OnShutdowns.
        /// </summary>
        class Host
        {
            public readonly ExtensionToComputerManagement SnapIn;
            public readonly FormView View;
            public readonly TopLevelControl Top;
            /// <summary>
            /// Parent window for Top; Close shuts it before the view and the snap-in are shut down.
            /// </summary>
            readonly Form _window = new Form();

            public Host(string machine)
            {
                SnapIn = new ExtensionToComputerManagement();
                // The machine name is written as UTF-16 with a trailing NUL, so "NOSUCHHOST"
                // becomes 11 characters, or 22 bytes. An empty name yields only the NUL, and the
                // description then reads "this computer".
                Call(SnapIn.PrimaryNode.SharedData.GetItem("MMC_SNAPIN_MACHINE_NAME"), "SetData",
                     Encoding.Unicode.GetBytes(machine + "\0"));
                // Runs after the machine name is stored, and the scope node below is read only
                // after it.
                Call(SnapIn, "OnInitialize");
                ScopeNode node = SnapIn.PrimaryNode.Children[0];
                // DefaultIndex picks the description the console would open first; its ViewType
                // and ControlType are the classes instantiated next.
                FormViewDescription description = node.ViewDescriptions[node.ViewDescriptions.DefaultIndex];
                View = (FormView)Activator.CreateInstance(description.ViewType);
                Top = (TopLevelControl)Activator.CreateInstance(description.ControlType);
                // Control and ScopeNode are set before the view's OnInitialize, so the view finds
                // both when it initializes.
                typeof(FormView).GetProperty("Control").SetValue(View, Top);
                typeof(FormView).GetProperty("ScopeNode").SetValue(View, node);
                // The fixed client size with Fill docking gives the control a real size, and Show
                // creates its handles before OnInitialize and OnShow are called.
                _window.ClientSize = new Size(900, 500);
                Top.Dock = DockStyle.Fill;
                _window.Controls.Add(Top);
                _window.Show();
                Call(View, "OnInitialize", Status<AsyncStatus>());
                Call(View, "OnShow");
            }

            public void Close()
            {
                // Shutdown runs in reverse of construction: window, then the view with a
                // SyncStatus, then the snap-in with an AsyncStatus.
                _window.Close();
                Call(View, "OnShutdown", Status<SyncStatus>());
                Call(SnapIn, "OnShutdown", Status<AsyncStatus>());
            }

            public EfxTarget Target
            {
                // Exposes the private target, so tests can create, delete and lock on the machine
                // without going through the UI.
                get { return (EfxTarget)typeof(TopLevelControl).GetField("_target", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Top); }
            }

            public MessagePane Pane
            {
                // The private message pane, used to see whether the connecting message is hidden
                // and to read the host-not-found caption and text.
                get { return (MessagePane)typeof(TopLevelControl).GetField("_messagePane", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(Top); }
            }

            public string[] Ports
            {
                // Each read calls the UT member again, so a WaitFor condition sees fresh text on
                // every poll.
                get { return Lines(Top.UTGetAllPorts()); }
            }

            public string[] Groups
            {
                get { return Lines(Top.UTGetAllGroups()); }
            }

            /// <summary>
            /// Names are returned in collection order, so an index into this list matches ElementAt
            /// on the same collection.
            /// </summary>
            public List<string> Actions(ActionsPaneItemCollection items)
            {
                List<string> names = new List<string>();
                foreach (Microsoft.ManagementConsole.Action action in items)
                {
                    // The console reads the name the snap-in gave; it is not public in MMC's API.
                    names.Add((string)typeof(Microsoft.ManagementConsole.Action)
                        .GetProperty("DisplayName", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(action));
                }
                return names;
            }
        }

        static string[] Lines(string text)
        {
            // RemoveEmptyEntries makes empty text an empty array, so Groups.Length is 0 when no
            // team exists, and a trailing newline adds no blank entry.
            return text.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        // Calls a (protected or internal) member as the console does.
        static void Call(object target, string method, params object[] args)
        {
            ControlsTests.Raise(target, method, args);
        }

        static T Status<T>()
        {
            // Passes nonPublic as true, so a status type that has only a non-public parameterless
            // constructor can still be made.
            return (T)Activator.CreateInstance(typeof(T), true);
        }

        /// <summary>
        /// Created once in Start and shared by every test in the fixture.
        /// </summary>
        Host _host;

        [OneTimeSetUp]
        public void Start()
        {
            // An empty machine name means the local machine.
            _host = new Host(string.Empty);
            // No test runs until the first rebuild has finished.
            Assert.That(WaitFor(() => _host.Top.UTReady), "UTReady after the first rebuild");
        }

        [OneTimeTearDown]
        public void Stop()
        {
            _host.Close();
        }

        /// <summary>
        /// Each test leaves the machine as it found it: a team left over is deleted through its
        /// group, and the view shows the four ports and the third-party adapter again.
        /// </summary>
        [TearDown]
        public void NoTeamLeft()
        {
            // Each team is deleted directly on the machine and its group refreshed; then a full
            // refresh lets the view rebuild.
            EfxTarget target = _host.Target;
            foreach (Group team in target.GetTeams())
            {
                uint rc;
                team.DeleteImmediate(out rc);
                target.RefreshGroupBlocking(team, false);
            }
            target.RefreshNow();
            // Five nodes are the four ports plus the third-party adapter.
            Assert.That(WaitFor(() => _host.Groups.Length == 0 && _host.Top.UTMainView.Nodes.Count == 5 && _host.Top.UTReady),
                        "no team left");
        }

        /// <summary>
        /// A fault tolerant team made on the machine the way CreateTeamWizard makes it, then shown
        /// by the program's own background refresh.
        /// </summary>
        void MakeTeam(string name, string portName)
        {
            EfxTarget target = _host.Target;
            ulong id;
            uint rc;
            // CreatePortGroup reports success as a bool and returns the new group's id through the
            // out parameter.
            Assert.That(target.CreatePortGroup(FaultTolerant, out id), "CreatePortGroup");
            Group team = target.FindGroupById(FaultTolerant, id);
            team.SetNameImmediate(name, out rc);
            foreach (Port port in target.Ports)
            {
                if (port.Name == portName)
                {
                    // The group the target reports for this port is refreshed before the port is
                    // added to the new team.
                    target.FindGroupByPortId(port.Id).RefreshNow();
                    team.AddPortImmediate(port.Id, out rc);
                    Assert.That(EFX.IsError(rc), Is.False, "AddPort");
                }
            }
            team.RefreshNow();
            // Returns only when the view lists the team and is ready, so the program's own refresh
            // has picked it up.
            Assert.That(WaitFor(() => Array.IndexOf(_host.Groups, name) >= 0 && _host.Top.UTReady), "the team is listed");
        }

        [Test]
        public void AfterStartTheSimulatedPortsAndTheThirdPartyAdapterAreListed()
        {
            Assert.That(_host.View.DescriptionBarText, Is.EqualTo("Managing Network Adapters on this computer"));
            Assert.That(_host.Pane.Visible, Is.False, "the connecting message is gone");
            // The same count and order are asserted on the nodes below; index 4 is the third-party
            // adapter, after the four ports.
            Assert.That(_host.Ports, Has.Length.EqualTo(4));
            Assert.That(_host.Ports[0], Does.StartWith("Velnedor 10GBASE-T Server Adapter"));
            ExpanderViewNode[] nodes = _host.Top.UTMainView.Nodes.ToArray();
            Assert.That(nodes, Has.Length.EqualTo(5), "four ports and one third-party adapter");
            Assert.That(nodes[4].GetType().Name, Is.EqualTo("ThirdPartyNode"));
            Assert.That(_host.Top.UTMainView.Columns.Count, Is.EqualTo(4), "Name, Interface, Tx and Rx");

            List<string> actions = _host.Actions(_host.View.ActionsPaneItems);
            Assert.That(actions, Does.Contain("System report (local only)..."));
            Assert.That(actions, Does.Contain("Options..."));
            Assert.That(actions, Does.Contain("Refresh entire display"));
            // Column visibility is offered in the mode actions, not in the main actions pane.
            Assert.That(_host.Actions(_host.View.ModeActionsPaneItems), Does.Contain("Show/hide columns..."));
        }

        [Test]
        public void SelectingAPortShowsItsActionsAndCreateATeamMakesATeam()
        {
            // This text is used both to select the port and to tick the wizard's list item whose
            // text equals it.
            string port = _host.Ports[0];
            Assert.That(_host.Top.UTSelectPort(port), "UTSelectPort");
            Assert.That(WaitFor(() => _host.Actions(_host.View.ActionsPaneItems).Contains("Create a Team...")),
                        "the selected port's actions are in the actions pane");
            Assert.That(Lines(_host.Top.UTGetCurrentSelectionMenuItems()), Does.Contain("CableDiags"));
            Assert.That(_host.Top.UTCanCreateTeam, "UTCanCreateTeam");
            Assert.That(_host.Top.UTCreateTeam(), "UTCreateTeam");
            CreateTeamWizard wizard = _host.Top.UTCreateTeamWizard;
            Assert.That(wizard, Is.Not.Null, "the wizard is shown");

            // The user's way through the wizard: a name, the selected port ticked, Next until
            // Finish, then Complete.
            for (int step = 0; step < 20 && _host.Top.UTCreateTeamWizardVisible; step++)
            {
                foreach (WizardPage page in wizard.Items)
                {
                    if (!page.Visible)
                    {
                        continue;
                    }
                    if (page is CreateTeamNamePage)
                    {
                        Field<TextBox>(page, typeof(CreateTeamNamePage), "teamName").Text = "SnapIn Team";
                    }
                    if (page.GetType().Name == "CreateTeamAdaptersPage")
                    {
                        foreach (ListViewItem item in Field<ListView>(page, page.GetType(), "adapterList").Items)
                        {
                            // Every other adapter is unticked, so the team gets exactly the
                            // selected port.
                            item.Checked = item.Text == port;
                        }
                    }
                }
                Button next = Field<Button>(wizard, typeof(Wizard), "next");
                Button finished = Field<Button>(wizard, typeof(Wizard), "finished");
                Assert.That(WaitFor(() => next.Enabled || finished.Enabled || !_host.Top.UTCreateTeamWizardVisible),
                            "a way on from the page");
                // Next is chosen whenever it is enabled; Finish is clicked only when Next is not.
                if (next.Enabled)
                {
                    ControlsTests.Raise(wizard, "next_Click", next, EventArgs.Empty);
                }
                else if (finished.Enabled)
                {
                    ControlsTests.Raise(wizard, "finished_Click", finished, EventArgs.Empty);
                }
                // Lets the page change be processed before the next pass looks at visible pages.
                Application.DoEvents();
            }
            Assert.That(WaitFor(() => !_host.Top.UTCreateTeamWizardVisible), "the wizard closed");
            Assert.That(WaitFor(() => Array.IndexOf(_host.Groups, "SnapIn Team") >= 0), "the team is listed");
        }

        /// <summary>
        /// "Create a Team..." offered while the menu was last rebuilt without a provider, then
        /// the wizard cancelled on its first page.
        /// </summary>
        [Test]
        public void CreateATeamWithoutAProviderOpensTheWizardAndCancelReleasesTheLock()
        {
            Assert.That(_host.Top.UTSelectPort(_host.Ports[0]), "UTSelectPort");
            object menu = typeof(TopLevelControl).GetProperty("MmcMenu", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(_host.Top);
            // Rebuilds the actions for the main view with null and false as its last two
            // arguments, the state that the summary above calls a menu rebuilt without a provider.
            Call(menu, "UpdateMenuItems", _host.Top.UTMainView, null, false);
            List<string> names = _host.Actions(_host.View.ActionsPaneItems);
            Microsoft.ManagementConsole.Action create = _host.View.ActionsPaneItems.Cast<Microsoft.ManagementConsole.Action>()
                .ElementAt(names.IndexOf("Create a Team..."));
            // The action is picked by the index of its name and sent through OnAction, as the
            // console would send a click.
            Call(_host.View, "OnAction", create, Status<AsyncStatus>());
            try
            {
                // The cancel is in finally, so the wizard is closed and its lock freed even if
                // this wait fails.
                Assert.That(WaitFor(() => _host.Top.UTCreateTeamWizardVisible, 10), "the wizard is shown");
            }
            finally
            {
                // The user cancels it.
                if (_host.Top.UTCreateTeamWizard != null)
                {
                    Call(_host.Top.UTCreateTeamWizard, "cancel_Click", null, EventArgs.Empty);
                }
            }
            Assert.That(WaitFor(() => !_host.Top.UTCreateTeamWizardVisible && !_host.Target.IsTargetLocked, 10),
                        "the cancelled wizard closed and gave the device lock back");
        }

        [Test]
        public void DeleteThisTeamRemovesTheTeamAndItsPortReturns()
        {
            string port = _host.Ports[1];
            MakeTeam("Team To Delete", port);
            Assert.That(_host.Top.UTSelectGroup("Team To Delete"), "UTSelectGroup");
            Assert.That(Lines(_host.Top.UTGetCurrentSelectionMenuItems()), Does.Contain("DeleteTeam"));

            // The user answers Yes to the confirmation.
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += delegate
            {
                foreach (Form form in new List<Form>(Application.OpenForms.Cast<Form>()))
                {
                    if (form is YesNoDialog)
                    {
                        // Stopped on the first dialog found, so only one confirmation is answered.
                        answer.Stop();
                        Field<Button>(form, typeof(YesNoDialog), "_yes").PerformClick();
                    }
                }
            };
            answer.Start();
            try
            {
                Assert.That(_host.Top.UTCallCurrentSelectionMenuItem("DeleteTeam"), "DeleteTeam");
                Assert.That(WaitFor(() => _host.Groups.Length == 0 && _host.Top.UTReady), "the team is gone");
            }
            finally
            {
                // Disposed in finally, so a failed test leaves no timer to click dialogs in later
                // tests.
                answer.Dispose();
            }
            // The port leaves the team and becomes a top-level node again: four ports and one
            // third-party node.
            Assert.That(WaitFor(() => _host.Top.UTMainView.Nodes.Count == 5), "the port is back at the top");
            Assert.That(_host.Ports, Does.Contain(port));
        }

        [Test]
        public void APortOffersItsBoardTemperatureGraph()
        {
            Assert.That(_host.Top.UTSelectPort(_host.Ports[0]), "UTSelectPort");
            // Polled because the graph item appears only once the port's monitor supplies it.
            Assert.That(WaitFor(() => Lines(_host.Top.UTGetCurrentSelectionMenuItems()).Contains(TopLevelControl.UTTemperatureGraphMenuItem)),
                        "the port's monitor gives the temperature graph");
        }

        /// <summary>
        /// Both delete prompts of a team's VLANs keep the user's unticked "Show this warning in
        /// future": a VLAN of two, then the last one, which takes the team with it.
        /// </summary>
        [Test]
        public void TheTeamVlanDeletePromptsKeepTheAnswerToShowThisWarningInFuture()
        {
            MakeTeam("Vlan Team", _host.Ports[3]);
            Group team = _host.Target.GetTeams().Single(g => g.Name == "Vlan Team");
            // Tags 10 and 20 give the team two VLANs.
            foreach (ushort tag in new ushort[] { 10, 20 })
            {
                ulong id;
                uint rc;
                team.CreateNetworkAdapterImmediate(false, tag, out id, out rc);
                Assert.That(EFX.IsError(rc), Is.False, "CreateNetworkAdapter");
            }
            team.RefreshNow();
            MainView view = _host.Top.UTMainView;
            // Listed in the order the prompts are asked: removing one VLAN of two, then deleting
            // the last one, which also deletes the team.
            PropertyInfo[] prompts = { typeof(MainView).GetProperty("PromptOnRemove", BindingFlags.Instance | BindingFlags.NonPublic),
                                       typeof(MainView).GetProperty("PromptOnGroupDelete", BindingFlags.Instance | BindingFlags.NonPublic) };
            int answered = 0;
            System.Windows.Forms.Timer answer = new System.Windows.Forms.Timer { Interval = 200 };
            answer.Tick += delegate
            {
                foreach (YesNoDialog form in Application.OpenForms.OfType<YesNoDialog>().ToList())
                {
                    // The box is unticked before Yes, so the matching prompt property is expected
                    // to become false.
                    Field<CheckBox>(form, typeof(YesNoDialog), "_showAgain").Checked = false;
                    Field<Button>(form, typeof(YesNoDialog), "_yes").PerformClick();
                    answered++;
                }
            };
            answer.Start();
            try
            {
                for (int i = 0; i < prompts.Length; i++)
                {
                    // A VLAN of two first, then the last one.
                    Assert.That(WaitFor(() => !_host.Target.Busy && team.NetworkAdapterIdsCount == prompts.Length - i
                                              && _host.Top.UTSelectFirstVlan("Vlan Team")), "UTSelectFirstVlan");
                    Assert.That(_host.Top.UTCallCurrentSelectionMenuItem("DeleteTeamVlan"), "DeleteTeamVlan");
                    // Counts dialogs answered so far: one after the first delete, two after the
                    // second.
                    Assert.That(WaitFor(() => answered == i + 1), "asked");
                    Assert.That(prompts[i].GetValue(view), Is.False, prompts[i].Name);
                }
                Assert.That(WaitFor(() => _host.Groups.Length == 0), "the last VLAN took the team");
            }
            finally
            {
                answer.Dispose();
                foreach (PropertyInfo prompt in prompts)
                {
                    // Both prompts are turned back on, so later tests still get the dialogs their
                    // timers answer.
                    prompt.SetValue(view, true);
                }
            }
        }

        /// <summary>
        /// A team the background refresh finds is added to the view by the UI thread: while that
        /// thread pumps no messages the refresh comes and goes and the team has no node yet.
        /// </summary>
        [Test]
        public void ANewTeamFoundByTheBackgroundRefreshIsShownByTheUiThread()
        {
            EfxTarget target = _host.Target;
            int refreshed = 0;
            // Incremented with Interlocked because the background refresh may raise the event on
            // another thread.
            EfxTarget.EfxTargetEventHandler counter = delegate { Interlocked.Increment(ref refreshed); };
            // Pausing the background and pumping for about 200 ms lets pending UI work finish
            // before the team is created.
            Assert.That(target.SuspendBackground(30), "SuspendBackground");
            for (int i = 0; i < 20; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            ulong id;
            uint rc;
            // The team is created while background refresh is paused, so only the resumed refresh
            // can find it.
            Assert.That(target.CreatePortGroup(FaultTolerant, out id), "CreatePortGroup");
            target.FindGroupById(FaultTolerant, id).SetNameImmediate("Background Team", out rc);
            target.RefreshedEvent += counter;
            try
            {
                target.ResumeBackground();
                target.RefreshNow();
                DateTime end = DateTime.Now.AddSeconds(30);
                // Sleeps without pumping messages, so the UI thread cannot add the team's node
                // while the refresh runs.
                while (refreshed == 0 && DateTime.Now < end)
                {
                    Thread.Sleep(50);
                }
                Assert.That(refreshed, Is.GreaterThan(0), "a refresh while the UI thread was busy");
                Assert.That(_host.Groups, Does.Not.Contain("Background Team"));
            }
            finally
            {
                target.RefreshedEvent -= counter;
            }
            Assert.That(WaitFor(() => Array.IndexOf(_host.Groups, "Background Team") >= 0), "shown once the UI thread runs");
        }

        [Test]
        public void DeleteAllTeamsAndVlansResetsTheMachine()
        {
            MakeTeam("Team To Reset", _host.Ports[2]);
            Assert.That(_host.Top.UTSelectGroup("Team To Reset"), "UTSelectGroup");
            Assert.That(_host.Top.UTCanReset, "UTCanReset");
            Assert.That(_host.Top.UTReset(), "UTReset");
            // Checked at once: UTReset clears readiness before the rebuild is shown.
            Assert.That(_host.Top.UTReady, Is.False, "not ready until the rebuild is shown");
            Assert.That(WaitFor(() => _host.Top.UTReady), "ready after the reset");
            Assert.That(_host.Groups, Is.Empty);
            Assert.That(_host.Target.GetTeams(), Is.Empty, "no team left on the machine");
            Assert.That(_host.Ports, Has.Length.EqualTo(4));
        }

        [Test]
        public void RefreshRebuildsTheList()
        {
            // Keeps a reference to the first node; the SameAs check below proves the nodes were
            // rebuilt, not updated in place.
            ExpanderViewNode before = _host.Top.UTMainView.Nodes[0];
            Assert.That(_host.Top.UTRefresh(), "UTRefresh");
            Assert.That(_host.Top.UTReady, Is.False);
            Assert.That(WaitFor(() => _host.Top.UTReady), "ready after the refresh");
            Assert.That(_host.Top.UTMainView.Nodes[0], Is.Not.SameAs(before), "the nodes were made again");
            Assert.That(_host.Ports, Has.Length.EqualTo(4));
        }

        [Test]
        public void AHostThatDoesNotExistShowsHostNotFound()
        {
            // A second Host with its own window and snap-in, closed in finally so it does not
            // outlive the test.
            Host host = new Host("NOSUCHHOST");
            try
            {
                Assert.That(host.View.DescriptionBarText, Is.EqualTo("Managing Network Adapters on NOSUCHHOST"));
                Assert.That(WaitFor(() => host.Pane.Caption == Strings.GetString("strHostNotFoundCaption")),
                            "the host-not-found message");
                Assert.That(host.Pane.Visible);
                Assert.That(host.Pane.Text, Does.Contain("NOSUCHHOST"));
                Assert.That(host.Top.UTReady, Is.False);
            }
            finally
            {
                host.Close();
            }
        }

        [Test]
        public void StartingTheSnapInRemovesItsMuiCacheEntriesFromTheRegistry()
        {
            SnapInAboutAttribute about = (SnapInAboutAttribute)Attribute.GetCustomAttribute(
                typeof(ExtensionToComputerManagement), typeof(SnapInAboutAttribute));
            // The prefix is "@" + the assembly's directory + "\" + the resource module + ",-", and
            // the resource id follows. For example, directory C:\x, module M.dll and id 5 give
            // "@C:\x\M.dll,-5".
            string prefix = "@" + System.IO.Path.GetDirectoryName(typeof(ExtensionToComputerManagement).Assembly.Location)
                            + "\\" + about.ResourceModule + ",-";
            // Windows with a major version of 5 or lower keeps the cache under HKCU ShellNoRoam;
            // later versions keep it under HKCR local settings.
            RegistryKey cache = Environment.OSVersion.Version.Major <= 5
                ? Registry.CurrentUser.CreateSubKey("Software\\Microsoft\\Windows\\ShellNoRoam\\MUICache")
                : Registry.ClassesRoot.CreateSubKey("local settings\\software\\Microsoft\\Windows\\Shell\\MUICache");
            cache.SetValue(prefix + about.DisplayNameId, "stale name");
            cache.SetValue(prefix + about.VersionId, "stale version");
            // A value without the snap-in's prefix must survive; the test deletes it itself at the
            // end.
            cache.SetValue("@other.dll,-101", "another program's");
            cache.Close();

            // Only the constructor runs here, without OnInitialize.
            new ExtensionToComputerManagement();

            cache = Environment.OSVersion.Version.Major <= 5
                ? Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\ShellNoRoam\\MUICache", true)
                : Registry.ClassesRoot.OpenSubKey("local settings\\software\\Microsoft\\Windows\\Shell\\MUICache", true);
            Assert.That(cache.GetValue(prefix + about.DisplayNameId), Is.Null);
            Assert.That(cache.GetValue(prefix + about.VersionId), Is.Null);
            Assert.That(cache.GetValue("@other.dll,-101"), Is.EqualTo("another program's"));
            cache.DeleteValue("@other.dll,-101");
            cache.Close();
        }
    }
}
