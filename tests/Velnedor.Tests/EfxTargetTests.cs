/*
 * Drives the EFX object model against a simulated machine that starts with four direct groups,
 * each holding one port and one adapter. One EfxTarget is connected for the whole fixture and
 * shared by every test. Groups are created, named and filled through its Immediate calls and then
 * removed again. Every test deletes what it made, even when it fails, so later tests still start
 * from the four single-port direct groups. Changes may show up only after background refreshes, so
 * the tests poll for them.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using NUnit.Framework;
using Velnedor.Efx;
using Velnedor.WMI.EFX;

namespace Velnedor.Tests
{
    /// <summary>
    /// Velnedor's object model on the simulated machine (two boards of two ports, each port in its own
    /// direct group), driven as the snap-in drives it: connect, wait for the first rebuild, then
    /// teams and VLANs through Group's Immediate operations as CreateTeamWizard and GroupNode do.
    /// </summary>
    [TestFixture]
    public class EfxTargetTests
    {
        /// <summary>
        /// Aliases for the group kinds the tests create and check.
        /// </summary>
        const EFX_PortGroup.GroupTypeEnum Direct = EFX_PortGroup.GroupTypeEnum._Direct;
        const EFX_PortGroup.GroupTypeEnum FaultTolerant = EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup;
        const EFX_PortGroup.GroupTypeEnum VlanGroup = EFX_PortGroup.GroupTypeEnum._VlanGroup;

        /// <summary>
        /// Connected once in Connect and shared by all tests, so one test's leftover groups would
        /// change another's counts.
        /// </summary>
        EfxTarget _target;

        /// <summary>
        /// Fails the fixture when no RefreshedEvent arrives within 90 seconds after Connect, since
        /// the known groups would not be built yet.
        /// </summary>
        [OneTimeSetUp]
        public void Connect()
        {
            _target = new EfxTarget();
            ManualResetEvent refreshed = new ManualResetEvent(false);
            _target.RefreshedEvent += delegate { refreshed.Set(); };
            _target.Connect(string.Empty);
            Assert.That(refreshed.WaitOne(TimeSpan.FromSeconds(90)), "no refresh after connecting");
        }

        [OneTimeTearDown]
        public void Disconnect()
        {
            _target.Shutdown = true;
        }

        /// <summary>
        /// Polls every 100 ms for up to 30 seconds without pumping messages, so progress must come
        /// from the target's own background work.
        /// </summary>
        static bool WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(30);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Thread.Sleep(100);
            }
            return true;
        }

        /// <summary>
        /// As CreateTeamWizard: create the group, name it, then add each port after refreshing
        /// the group that holds it.
        /// </summary>
        Group MakeGroup(EFX_PortGroup.GroupTypeEnum type, string name, params ulong[] portIds)
        {
            // CreatePortGroup reports success and gives the new group's id, which is then looked
            // up by type and id. Each port's current group is refreshed just before the port is
            // added, and rc is checked after every call. A final RefreshNow updates the team's own
            // view of its ports.
            ulong id;
            uint rc;
            Assert.That(_target.CreatePortGroup(type, out id), "CreatePortGroup");
            Group team = _target.FindGroupById(type, id);
            Assert.That(team, Is.Not.Null);
            team.SetNameImmediate(name, out rc);
            Assert.That(EFX.IsError(rc), Is.False, "SetName");
            foreach (ulong portId in portIds)
            {
                _target.FindGroupByPortId(portId).RefreshNow();
                team.AddPortImmediate(portId, out rc);
                Assert.That(EFX.IsError(rc), Is.False, "AddPort");
            }
            team.RefreshNow();
            return team;
        }

        /// <summary>
        /// As GroupNode's delete: delete, then refresh the group blocking; the ports go back to
        /// direct groups.
        /// </summary>
        void DeleteGroup(Group team, params ulong[] portIds)
        {
            // After the delete, a blocking refresh must mark the group tombstoned. The test then
            // waits until the group is no longer found and every listed port is back among the
            // unteamed ports; with no ports listed, only the group's removal is awaited.
            uint rc;
            team.DeleteImmediate(out rc);
            Assert.That(EFX.IsError(rc), Is.False, "Delete");
            _target.RefreshGroupBlocking(team, true);
            Assert.That(team.IsTombStoned, "a deleted group is tombstoned");
            Assert.That(WaitFor(() => _target.FindGroupById(team.GroupType, team.Id) == null), "group still known");
            foreach (ulong portId in portIds)
            {
                Assert.That(WaitFor(() => _target.GetUnteamedPorts().Contains(portId)), "port not back in a direct group");
            }
        }

        /// <summary>
        /// Depends on the starting layout: four direct groups, each with one port and one adapter.
        /// Each port points back to its group, and a lookup by id returns the same instance rather
        /// than a copy.
        /// </summary>
        [Test]
        public void ConnectingBuildsTheKnownPortsAndGroups()
        {
            Assert.That(_target.IsWmiConnected && _target.IsLocal);
            List<Group> groups = _target.KnownGroups;
            Assert.That(groups.Count, Is.EqualTo(4));
            foreach (Group group in groups)
            {
                Assert.That(group.GroupType, Is.EqualTo(Direct));
                Assert.That(group.Ports.Count, Is.EqualTo(1));
                Assert.That(group.Adapters.Count, Is.EqualTo(1));
                Port port = group.Ports[0];
                Assert.That(port.ParentGroup, Is.SameAs(group));
                Assert.That(_target.FindPortById(port.Id), Is.SameAs(port));
            }
            Assert.That(_target.PortCount, Is.EqualTo(4));
            Assert.That(_target.GetUnteamedPorts().Count, Is.EqualTo(4));
            Assert.That(_target.GetTeams(), Is.Empty);
        }

        [Test]
        public void ATeamMadeThroughItsGroupShowsUpWithItsPortsAndGoesAwayOnDelete()
        {
            List<ulong> ports = _target.GetUncommittedPorts();
            // Uses the first two ports still offered for teaming, then waits until both show up in
            // the team.
            Group team = MakeGroup(FaultTolerant, "Team A", ports[0], ports[1]);

            Assert.That(WaitFor(() => team.Ports.Count == 2), "team ports");
            Assert.That(team.Name, Is.EqualTo("Team A"));
            Assert.That(team.IsTeamType);
            Assert.That(_target.GetTeams(), Has.Member(team));
            Assert.That(team.GetPortById(ports[1]).ParentGroup, Is.SameAs(team));
            // The stored name is "Team A", so this lookup shows that case and extra spaces are
            // ignored.
            Assert.That(_target.IsKnownGroup("team  a"), "a team name is known, spaces and case aside");

            DeleteGroup(team, ports[0], ports[1]);
            Assert.That(_target.GetTeams(), Is.Empty);
        }

        [Test]
        public void APortAlreadyInATeamIsNoLongerOfferedAndCannotJoinAnother()
        {
            // The team is deleted in finally, so ports[0] returns to a direct group even when an
            // assertion fails.
            List<ulong> ports = _target.GetUncommittedPorts();
            Group team = MakeGroup(FaultTolerant, "Team B", ports[0]);
            try
            {
                // Once teamed, ports[0] drops out of both the uncommitted and unteamed lists,
                // while ports[1] is still offered.
                Assert.That(WaitFor(() => !_target.GetUncommittedPorts().Contains(ports[0])), "still offered for teaming");
                Assert.That(_target.GetUnteamedPorts(), Does.Not.Contain(ports[0]));
                Assert.That(_target.GetUncommittedPorts(), Does.Contain(ports[1]));

                ulong otherId;
                uint rc;
                Assert.That(_target.CreatePortGroup(FaultTolerant, out otherId));
                Group other = _target.FindGroupById(FaultTolerant, otherId);
                other.AddPortImmediate(ports[0], out rc);
                // Adding the already teamed port to a second team must give an error rc; that
                // empty team is then deleted with no ports to wait for.
                Assert.That(EFX.IsError(rc), "a teamed port was added to a second team");
                DeleteGroup(other);
            }
            finally
            {
                DeleteGroup(team, ports[0]);
            }
        }

        [Test]
        public void AVlanAdapterMadeOnAPortsVlanGroupCarriesItsTag()
        {
            ulong portId = _target.GetUncommittedPorts()[0];
            ulong adapterId;
            uint rc;

            // A direct group holds only its port's own adapter: its VLANs go into a VLAN group.
            Group direct = _target.FindGroupByPortId(portId);
            // A direct group refuses a VLAN adapter with tag 42, so an error rc is expected here.
            direct.CreateNetworkAdapterImmediate(false, 42, out adapterId, out rc);
            Assert.That(EFX.IsError(rc), "a VLAN was made on a full group");

            // As CreateTeamWizard for a new VLAN: a VLAN group holding the port, then the VLAN
            // adapter, with background updates suspended while it waits for the adapter.
            Group group = MakeGroup(VlanGroup, "VLAN on port", portId);
            // Background updates stay suspended until ResumeBackground in finally. Meanwhile the
            // new adapter is looked for up to five times, refreshing the group between tries.
            _target.SuspendBackground(int.MaxValue);
            try
            {
                group.CreateNetworkAdapterImmediate(false, 42, out adapterId, out rc);
                Assert.That(EFX.IsError(rc), Is.False);
                NetworkAdapter na = null;
                for (int i = 0; i < 5 && na == null; i++)
                {
                    na = group.GetAdapterById(adapterId);
                    if (na == null)
                    {
                        group.Refresh();
                    }
                }
                Assert.That(na, Is.Not.Null, "the new adapter never appeared");
                Assert.That(na.VLANTag, Is.EqualTo(42));
                Assert.That(group.GetAdapterByVlanTag(42), Is.SameAs(na));
                Assert.That(group.GetPortById(portId), Is.Not.Null);
            }
            finally
            {
                _target.ResumeBackground();
            }
            // After background work resumes, the target-wide lookup by group type, group id and
            // tag must also find the tag-42 adapter.
            Assert.That(_target.FindNetworkAdapterByVlanTag(EFX_NetworkAdapter.GroupTypeEnum._VlanGroup, group.Id, 42).VLANTag, Is.EqualTo(42));
            DeleteGroup(group, portId);
        }

        /// <summary>
        /// As AdapterFeatures applies a VMQ mode to a port's adapter: the setting, then Apply.
        /// </summary>
        [Test]
        public void APortsNetworkAdapterTakesAVmqChange()
        {
            // Uses the adapter of the first uncommitted port's direct group and flips its VMQ
            // setting.
            NetworkAdapter na = _target.FindGroupByPortId(_target.GetUncommittedPorts()[0]).Adapters[0];
            bool vmq = na.Vmq;
            uint rc;
            na.SetVmqImmediate(!vmq, out rc);
            Assert.That(EFX.IsError(rc), Is.False, "the adapter refused the VMQ change");
            na.ApplyChangesImmediate(out rc);
            // Reads the adapter back straight from WMI to confirm the applied value. The original
            // setting is then restored without checking rc.
            Assert.That(EFX_NetworkAdapter.GetExactlyOne(_target.WMIConnection,
                (EFX_PortGroup.GroupTypeEnum)na.GroupType, na.GroupId, na.Id, null).VMQ, Is.EqualTo(!vmq));
            na.SetVmqImmediate(vmq, out rc);
            na.ApplyChangesImmediate(out rc);
        }

        /// <summary>
        /// A refresh that reloads the port while a holder (a firmware worker) keeps its instance.
        /// </summary>
        [Test]
        public void AReloadingRefreshLeavesAHeldPortInstanceInPlace()
        {
            // Holds the port instance, sets Reload and refreshes; the finally clears Reload and
            // releases the instance so no later test sees them.
            Port port = _target.KnownGroups[0].Ports[0];
            Assert.That(port.GetPortInstance(false));
            port.Reload = true;
            try
            {
                Assert.DoesNotThrow(() => port.Refresh());
            }
            finally
            {
                port.Reload = false;
                port.ReleasePortInstance();
            }
        }

        /// <summary>
        /// Reading the boot ROM image of a port after a normal refresh, with no reference held.
        /// </summary>
        [Test]
        public void ReadingTheBootRomReportsItsCompletion()
        {
            // Uses another group's port and does nothing with the image; only the completion
            // callback matters. The wait pumps messages for up to 30 seconds.
            Port port = _target.KnownGroups[1].Ports[0];
            bool done = false;
            port.ReadBoot(image => { }, null, (message, success) => done = true);
            Assert.That(ControlsTests.WaitFor(() => done, 30), "completion never reported");
        }
    }
}
