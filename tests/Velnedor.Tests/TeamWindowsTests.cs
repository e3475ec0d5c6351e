using System;
using System.Collections.Generic;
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
    /// VelnedorSam's team and port windows (TeamManagement, PortManager, LedFlash) under Xvfb, each
    /// built and shown as GroupNode and PortNode build them, with the real EfxTarget on the
    /// simulated machine; their own handlers are driven as the user would.
    /// </summary>
    [TestFixture]
    public class TeamWindowsTests
    {
        const EFX_PortGroup.GroupTypeEnum FaultTolerant = EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup;

        EfxTarget _target;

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

        static EfxTarget Connected()
        {
            EfxTarget target = new EfxTarget();
            target.LongJob = new Console();
            ManualResetEvent refreshed = new ManualResetEvent(false);
            target.RefreshedEvent += delegate { refreshed.Set(); };
            target.Connect(string.Empty);
            Assert.That(refreshed.WaitOne(TimeSpan.FromSeconds(90)), "no refresh after connecting");
            return target;
        }

        [OneTimeSetUp]
        public void Connect()
        {
            _target = Connected();
        }

        [OneTimeTearDown]
        public void Disconnect()
        {
            _target.Shutdown = true;
        }

        /// <summary>
        /// Each window's lock is released in the background; the next test waits for that.
        /// </summary>
        [TearDown]
        public void LockReleased()
        {
            Assert.That(WaitFor(() => !_target.IsTargetLocked), "the device lock was kept");
        }

        /// <summary>
        /// A fault tolerant team of the given ports, made as CreateTeamWizard makes it.
        /// </summary>
        Group MakeTeam(string name, params ulong[] portIds)
        {
            ulong id;
            uint rc;
            Assert.That(_target.CreatePortGroup(FaultTolerant, out id), "CreatePortGroup");
            Group team = _target.FindGroupById(FaultTolerant, id);
            team.SetNameImmediate(name, out rc);
            foreach (ulong portId in portIds)
            {
                team.AddPortImmediate(portId, out rc);
                Assert.That(EFX.IsError(rc), Is.False, "AddPort");
            }
            _target.RefreshGroupBlocking(team, true);
            return team;
        }

        void DeleteTeam(Group team)
        {
            uint rc;
            team.DeleteImmediate(out rc);
            _target.RefreshGroupBlocking(team, true);
        }

        [Test]
        public void RenamingATeamThroughTeamManagementRenamesTheGroupOnTheMachine()
        {
            Group team = MakeTeam("Team W", _target.GetUncommittedPorts()[0]);
            try
            {
                TeamManagement window = new TeamManagement(_target, FaultTolerant, team.Id, new MainView());
                Assert.That(window.HaveLocks, "the window took the device lock");
                window.Show();
                ControlsTests.Shown(window);
                TextBox name = Field<TextBox>(window, "_name");
                Assert.That(name.Text, Is.EqualTo("Team W"));

                name.Text = "Team Renamed";
                ControlsTests.Raise(window, "ok_Click", window, EventArgs.Empty);
                Assert.That(window.IsDisposed || !window.Visible, "OK closes the window");

                EFX_PortGroup pg = EFX_PortGroup.GetExactlyOne(_target.WMIConnection, FaultTolerant, team.Id, null);
                Assert.That(pg.Name, Is.EqualTo("Team Renamed"));
            }
            finally
            {
                WaitFor(() => !_target.IsTargetLocked);
                DeleteTeam(team);
            }
        }

        [Test]
        public void TeamManagementCannotLockWhileAnotherConsoleHoldsTheDevice()
        {
            Group team = MakeTeam("Team L", _target.GetUncommittedPorts()[0]);
            EfxTarget other = Connected();
            try
            {
                Assert.That(other.GetTargetLock("Diagnostics", false), "the other console locks first");
                TeamManagement window = new TeamManagement(_target, FaultTolerant, team.Id, new MainView());
                Assert.That(window.HaveLocks, Is.False);
                Assert.That(window.TryLockDevice(false), Is.False, "a retry fails while the lock is held");
                Assert.That(window.LockReason, Is.Not.Empty);

                // GroupNode's retry loop: once the other console lets go, the retry takes the
                // lock, and closing the shown window gives it back (see TearDown).
                other.ReleaseTargetLock();
                Assert.That(WaitFor(() => !other.IsTargetLocked));
                Assert.That(window.TryLockDevice(false), "the lock is free again");
                window.Show();
                window.Close();
            }
            finally
            {
                other.Shutdown = true;
                WaitFor(() => !_target.IsTargetLocked);
                DeleteTeam(team);
            }
        }

        /// <summary>
        /// As GroupNode.AddNetworkAdapter and its worker: the ports the window hands back on OK are
        /// added to the team, and the lock kept for that is released afterwards.
        /// </summary>
        [Test]
        public void ThePortChosenInPortManagerJoinsTheTeam()
        {
            List<ulong> ports = _target.GetUncommittedPorts();
            Group team = MakeTeam("Team P", ports[0]);
            try
            {
                Assert.That(WaitFor(() => !_target.GetUncommittedPorts().Contains(ports[0])));
                List<ulong> offered = _target.GetUncommittedPorts();
                PortManager window = new PortManager(offered, _target);
                window.RetainLockWhenClosed = true;
                List<ulong> chosen = null;
                window.WindowClosing += delegate
                {
                    if (window.DialogResult == DialogResult.OK)
                    {
                        chosen = new List<ulong>(window.SelectedPorts);
                    }
                };
                Assert.That(window.HaveLocks);
                window.Show();
                ControlsTests.Shown(window);
                CheckedListBox list = Field<CheckedListBox>(window, "_ports");
                Assert.That(list.Items.Count, Is.EqualTo(offered.Count));
                list.SetItemChecked(0, true);
                ControlsTests.Raise(window, "ok_Click", window, EventArgs.Empty);

                Assert.That(chosen, Is.EqualTo(new List<ulong> { offered[0] }));
                Assert.That(_target.IsTargetLocked, "the lock is kept for the caller");
                foreach (ulong portId in chosen)
                {
                    uint rc;
                    team.AddPortImmediate(portId, out rc);
                    Assert.That(EFX.IsError(rc), Is.False);
                }
                _target.ReleaseTargetLock();
                _target.RefreshGroupBlocking(team, true);
                Assert.That(WaitFor(() => team.GetPortById(offered[0]) != null), "the chosen port is not in the team");
            }
            finally
            {
                WaitFor(() => !_target.IsTargetLocked);
                DeleteTeam(team);
            }
        }

        /// <summary>
        /// As PortNode.FlashLeds: showing the window starts the flashing, closing it stops it.
        /// </summary>
        [Test]
        public void LedFlashFlashesThePortUntilClosed()
        {
            ulong portId = _target.GetUnteamedPorts()[0];
            Func<bool> flashing = delegate
            {
                return (bool)EFX_Port.GetExactlyOne(_target.WMIConnection, portId, null).BaseObject["LedFlashing"];
            };
            LedFlash window = new LedFlash(_target, portId);
            bool closed = false;
            window.WindowClosing += delegate { closed = true; };
            window.Show();
            ControlsTests.Shown(window);
            Assert.That(flashing(), "flashing after Show");

            window.Close();
            Assert.That(closed);
            Assert.That(flashing(), Is.False, "still flashing after Close");
        }
    }
}
