using System;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using Velnedor.Efx;
using Velnedor.Sam;
using Velnedor.WMI.EFX;

namespace Velnedor.Tests
{
    /// <summary>
    /// The native stand-ins (stubs/native) as Velnedor reaches them on the simulated machine: the
    /// device lock DeviceLock takes through kernel32 CreateFile, and the boot ROM configuration
    /// read and written through sfgpxe and EFX_Bootrom.
    /// </summary>
    [TestFixture]
    public class NativeStandInTests
    {
        static EfxTarget Connect()
        {
            EfxTarget target = new EfxTarget();
            ManualResetEvent refreshed = new ManualResetEvent(false);
            target.RefreshedEvent += delegate { refreshed.Set(); };
            target.Connect(string.Empty);
            Assert.That(refreshed.WaitOne(TimeSpan.FromSeconds(90)), "no refresh after connecting");
            return target;
        }

        static void Release(EfxTarget target)
        {
            ManualResetEvent released = new ManualResetEvent(false);
            target.ReleaseTargetLockComplete += delegate { released.Set(); };
            target.ReleaseTargetLock();
            Assert.That(released.WaitOne(TimeSpan.FromSeconds(30)), "lock not released");
        }

        /// <summary>
        /// As two boot ROM dialogs on this host: the second, even forcing the host lock, cannot
        /// open the teaming driver while the first holds it, and can once it is released.
        /// </summary>
        [Test]
        public void ASecondDeviceLockOnTheHostFailsUntilTheFirstIsReleased()
        {
            EfxTarget first = Connect();
            EfxTarget second = Connect();
            try
            {
                Assert.That(first.GetTargetLock("Diagnostics", false), "first lock");
                Assert.That(second.GetTargetLock("Diagnostics", true), Is.False, "second lock");
                Assert.That(second.TargetLockReason, Does.Contain("teaming driver"));

                Release(first);
                Assert.That(second.GetTargetLock("Diagnostics", true), "lock after the first is released");
                Release(second);
            }
            finally
            {
                first.Shutdown = true;
                second.Shutdown = true;
            }
        }

        /// <summary>
        /// As the boot ROM dialog applies a change: read the configuration, set the boot type
        /// through sfgpxe, export it and write it back; a fresh connection then finds the port
        /// booting from iSCSI, as Port.IscsiBootable reads it through sfgpxe.
        /// </summary>
        [Test]
        public void ABootTypeSetThroughGpxeAndWrittenComesBackOnAFreshRead()
        {
            EfxTarget target = Connect();
            Port port = target.Ports.First(p => p.HasBootRom);
            byte[] saved;
            uint cc;
            port.BootRom.EFX_Bootrom_ReadBootromCfg(4096, out saved, out cc);
            Assert.That(EFX.IsError(cc), Is.False, "ReadBootromCfg");
            try
            {
                Assert.That(port.IscsiBootable, Is.False);
                IntPtr ctxt = Wgpxe.sfgpxe_init_sam_with_subtype(port.GetVendorDeviceId(), port.PciFunctionNumber,
                    port.FirmwareControllerSubType, saved, saved.Length, null, 0, Wgpxe.LogType.sfgpxe_lt_normal);
                Assert.That(ctxt, Is.Not.EqualTo(IntPtr.Zero));
                Assert.That(Wgpxe.gpxe_boot_type_set(ctxt, (byte)EFX_Bootrom.BootTypeEnum._Iscsi), Is.EqualTo(0));
                byte[] changed = new byte[4096];
                Assert.That(Wgpxe.sfgpxe_get_expcfg(ctxt, changed, changed.Length), Is.EqualTo(0));
                Wgpxe.sfgpxe_fini_sam(ctxt);
                port.BootRom.EFX_Bootrom_WriteBootromCfg((ushort)changed.Length, changed, out cc);
                Assert.That(EFX.IsError(cc), Is.False, "WriteBootromCfg");

                EfxTarget fresh = Connect();
                Port again = fresh.FindPortById(port.Id);
                Assert.That(again.IscsiBootable);
                Assert.That(again.BootType, Is.EqualTo(EFX_Bootrom.BootTypeEnum._Iscsi));
                fresh.Shutdown = true;
            }
            finally
            {
                port.BootRom.EFX_Bootrom_WriteBootromCfg((ushort)saved.Length, saved, out cc);
                target.Shutdown = true;
            }
        }
    }
}
