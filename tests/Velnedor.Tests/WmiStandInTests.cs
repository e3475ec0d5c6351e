/*
 * Exercises the WMI wrapper classes and the Facade helper against the simulated machine reached
 * through root\wmi and root\cimv2. Connect first deletes every group that is not Direct, so each
 * test starts with every port alone. The tests then create teams and adapters, change a Windows
 * adapter's addresses, read ports, run a diagnostic job and probe access, each undoing what it
 * changed. Values are always checked on a fresh read through GetCollection, GetExactlyOne, Refresh
 * or the Facade getters, because a fetched wrapper keeps the values it was read with.
 */
using System;
using System.Management;
using System.Threading;
using NUnit.Framework;
using Velnedor.WMI;
using Velnedor.WMI.CIMV2;
using Velnedor.WMI.EFX;

namespace Velnedor.Tests
{
	/// <summary>
	/// VelnedorWMI's wrappers, and the first commit's own Facade helper, on the simulated machine of
	/// the WMI stand-in: two boards of two ports, each port alone in its Direct group.
	/// </summary>
	[TestFixture]
	public class WmiStandInTests
	{
		Facade _efx;

		[OneTimeSetUp]
		public void Connect()
		{
			_efx = new Facade();
			// A path without a host name connects to the local machine.
			_efx.scope = new ManagementScope(@"\root\wmi");
			_efx.scope.Connect();
			_efx.cimScope = new ManagementScope(@"\root\cimv2");
			_efx.cimScope.Connect();
			_efx.Init(false);
			// Teams and VLAN groups left by other fixtures go, so every port is alone again.
			foreach (EFX_PortGroup group in EFX_PortGroup.GetCollection(_efx.scope, "DummyInstance = false AND NOT GroupType = 0"))
			{
				_efx.DeletePortGroup(group.Id);
			}
		}

		/// <summary>The Direct group (GroupType 0) that holds the port alone, or null.</summary>
		EFX_PortGroup DirectGroupOf(ulong portId)
		{
			// The query returns every single-port Direct group, and Find picks the one whose only
			// port matches, or null.
			return EFX_PortGroup.GetCollection(_efx.scope, "DummyInstance = false AND GroupType = 0 AND NumPortIds = 1")
				.Find(g => g.PortIds[0] == portId);
		}

		[Test]
		public void ATeamListsItsPortsAndItsNewWindowsAdapterAndDeletingItReturnsThePorts()
		{
			PortGroupList alone = EFX_PortGroup.GetCollection(_efx.scope, "DummyInstance = false AND GroupType = 0 AND NumPortIds = 1");
			// Any two lone ports will do; their ids are taken before they leave their Direct
			// groups.
			ulong first = alone[0].PortIds[0], second = alone[1].PortIds[0];
			EFX_PortGroup team = _efx.CreatePortGroup(EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup);
			_efx.AddPortToGroup(team, first);
			_efx.AddPortToGroup(team, second);
			// The group is read again so the adapter is created against its current state with
			// both ports.
			EFX_NetworkAdapter na = _efx.CreateNetworkAdapter(_efx.GetPortGroupById(team.Id), false, 0);

			team = _efx.GetPortGroupById(team.Id);
			_efx.CheckGroupContainsPort(team, first);
			_efx.CheckGroupContainsPort(team, second);
			_efx.CheckGroupContainsNetworkAdapter(team, na.Id);
			// Both ports must be counted, whether as active or as standby.
			Assert.That(team.NumActivePortIds + team.NumStandbyPortIds, Is.EqualTo(2));
			Assert.That(DirectGroupOf(first), Is.Null, "the port left its Direct group");
			// The PnP device id contains backslashes, so it is escaped before going into the cimv2
			// query.
			NetworkAdapter win = Utilities.GetNetworkAdapterByPnpDeviceId(_efx.cimScope, EFX.EscapeForWmiQuery(na.PnpDeviceId), null);
			Assert.That(win, Is.Not.Null, "no Windows adapter for " + na.PnpDeviceId);
			// A new Windows adapter starts on DHCP.
			Assert.That(Utilities.GetNetworkAdapterConfig(_efx.cimScope, win.DeviceID, null).DHCPEnabled, Is.True);

			// A second adapter is created and deleted by id to check adapter deletion; the first
			// one goes with the group.
			_efx.DeleteNetworkAdapter(team.Id, _efx.CreateNetworkAdapter(team, false, 0).Id);
			_efx.DeletePortGroup(team.Id);
			// Deleting the team puts each port back into a Direct group of its own, and the first
			// adapter's Windows adapter disappears.
			Assert.That(DirectGroupOf(first), Is.Not.Null);
			Assert.That(DirectGroupOf(second), Is.Not.Null);
			Assert.That(Utilities.GetNetworkAdapterByPnpDeviceId(_efx.cimScope, EFX.EscapeForWmiQuery(na.PnpDeviceId), null), Is.Null);
		}

		[Test]
		public void AStaticAddressSetOnAWindowsAdapterShowsOnTheNextRead()
		{
			NetworkAdapterConfiguration config = Utilities.GetNetworkAdapterConfig(_efx.cimScope, "3", null);
			Assert.That(config.EnableStatic(new[] { "10.1.2.3" }, new[] { "255.255.0.0" }), Is.EqualTo(0));
			// The wrapper fetched before the call still shows the old addresses; the change is
			// seen only on the fresh read below.
			Assert.That(config.IPAddress, Is.Not.EqualTo(new[] { "10.1.2.3" }), "a fetched object keeps its values");

			config = Utilities.GetNetworkAdapterConfig(_efx.cimScope, "3", null);
			Assert.That(config.DHCPEnabled, Is.False);
			Assert.That(config.IPAddress, Is.EqualTo(new[] { "10.1.2.3" }));
			// DHCP is restored so other tests find the adapter as it was.
			Assert.That(config.EnableDHCP(), Is.EqualTo(0));
		}

		[Test]
		public void APropertyTheInstanceLacksReadsAsTheWrappersDefault()
		{
			EFX_Port port = _efx.GetPortById(1);

			// The typed properties answer their defaults, an empty string and false, for a
			// property the instance lacks, while the raw indexer throws.
			Assert.That(port.McfwVersion, Is.Empty);
			Assert.That(port.TurboModeSupported, Is.False);
			Assert.Throws<ManagementException>(() => { object v = port["McfwVersion"]; });
		}

		[Test]
		public void RefreshFindsTheObjectAgainAndTheCountersHaveGrown()
		{
			EFX_Port port = _efx.GetPortById(1);
			ulong before = port.BytesReceived;
			// The counters grow over time; the short sleep lets them move before Refresh re-reads
			// the port.
			Thread.Sleep(200);

			Assert.That(port.Refresh(), Is.True);
			Assert.That(port.BytesReceived, Is.GreaterThan(before));
		}

		[Test]
		public void ADiagnosticJobRunsToCompletion()
		{
			EFX_DiagnosticTest test = EFX_DiagnosticTest.GetCollection(_efx.scope, "DummyInstance = false AND PortId = 3")
				.Find(t => !t.RequiresQuiescence);
			ulong jobId;
			uint cc;
			test.EFX_DiagnosticTest_CreateJob(out jobId, out cc);
			Assert.That(EFX.IsError(cc), Is.False);
			EFX_DiagnosticConfigurationParams config = EFX_DiagnosticConfigurationParams.GetExactlyOne(_efx.scope, jobId, null);
			// Two iterations, checked as PassCount at the end.
			config.EFX_ConfigurationParams_SetIterations(2, out cc);
			EFX_DiagnosticJob job = EFX_DiagnosticJob.GetExactlyOne(_efx.scope, jobId, null);
			job.EFX_DiagnosticJob_Start(false, out cc);
			Assert.That(EFX.IsError(cc), Is.False);

			DateTime end = DateTime.Now.AddSeconds(10);
			// Polls every 100 ms for up to 10 seconds, and stops early if Refresh no longer finds
			// the job.
			while (job.Refresh() && job.State != EFX_DiagnosticJob.StateEnum._Complete && DateTime.Now < end)
			{
				Thread.Sleep(100);
			}
			Assert.That(job.State, Is.EqualTo(EFX_DiagnosticJob.StateEnum._Complete));
			Assert.That(job.PassCount, Is.EqualTo(2));
			Assert.That(job.ReasonCode, Is.EqualTo(EFX_DiagnosticJob.ReasonCodeEnum._Success));
			Assert.That(EFX_DiagnosticResultParams.GetExactlyOne(_efx.scope, jobId, null).ResultCode,
				Is.EqualTo(EFX_DiagnosticResultParams.ResultCodeEnum._Success));
			// The finished job is deleted so it does not stay on the machine.
			job.EFX_DiagnosticJob_Delete(out cc);
		}

		[Test]
		public void AHostThatDoesNotAnswerHasNoAccessAndTheLocalOneIsAdministered()
		{
			// An unreachable host gives None, a valid local namespace gives Administrative, and a
			// namespace that does not exist gives AccessDenied.
			Assert.That(Utilities.HaveAdministrativeAccess(new ManagementScope(@"\\nosuchhost\root\cimv2"), false),
				Is.EqualTo(Utilities.AccessType.None));
			Assert.That(Utilities.HaveAdministrativeAccess(new ManagementScope(@"\\localhost\root\cimv2"), false),
				Is.EqualTo(Utilities.AccessType.Administrative));
			Assert.That(Utilities.HaveAdministrativeAccess(new ManagementScope(@"\\localhost\root\nosuch"), false),
				Is.EqualTo(Utilities.AccessType.AccessDenied));
		}
	}
}
