/*
 * Both public methods go through ForEachDevice, which builds a SetupAPI device information set
 * over every device class, walks it by index, passes each device whose instance id matches pnpId
 * to a callback, and destroys the set afterwards. PropertyChange attaches property-change
 * parameters to the matched device before it calls the class installer. RemoveAll calls the
 * installer with DIF_REMOVE directly. Neither method tells its caller whether a device matched or
 * whether a SetupAPI call succeeded.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Velnedor.Win32
{
    /// <summary>
    /// Device manager work on the local host through SetupAPI, as devcon does it: restart a device
    /// after a property change, and remove the device nodes a deleted adapter leaves behind.
    /// </summary>
    public static class Devcon
    {
        private const uint DIGCF_PRESENT = 0x00000002;
        private const uint DIGCF_ALLCLASSES = 0x00000004;
        private const uint DIF_REMOVE = 0x00000005;
        private const uint DIF_PROPERTYCHANGE = 0x00000012;
        private const uint DICS_PROPCHANGE = 0x00000003;
        private const uint DICS_FLAG_CONFIGSPECIFIC = 0x00000002;
        private const int MAX_DEVICE_ID_LEN = 200;
        private static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        [StructLayout(LayoutKind.Sequential)]
        private struct SP_DEVINFO_DATA
        {
            /// <summary>
            /// Must hold Marshal.SizeOf of this struct before any SetupAPI call. Reserved is
            /// pointer sized, so the size is 28 in a 32-bit process and 32 in a 64-bit one; that is
            /// why it is computed rather than written as a constant.
            /// </summary>
            public uint cbSize;
            public Guid ClassGuid;
            public uint DevInst;
            public IntPtr Reserved;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct SP_PROPCHANGE_PARAMS
        {
            /// <summary>
            /// The first two fields lay out SP_CLASSINSTALL_HEADER inline. Its cbSize is the
            /// header's size only, while the whole struct's size goes separately to
            /// SetupDiSetClassInstallParams.
            /// </summary>
            public uint cbSize;             // SP_CLASSINSTALL_HEADER
            public uint InstallFunction;    // SP_CLASSINSTALL_HEADER
            public uint StateChange;
            public uint Scope;
            public uint HwProfile;
        }

        [DllImport("setupapi.dll", EntryPoint = "SetupDiGetClassDevsW", CharSet = CharSet.Unicode)]
        private static extern IntPtr SetupDiGetClassDevs(IntPtr ClassGuid, string Enumerator, IntPtr hwndParent, uint Flags);

        [DllImport("setupapi.dll")]
        private static extern bool SetupDiEnumDeviceInfo(IntPtr DeviceInfoSet, uint MemberIndex, ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport("setupapi.dll", EntryPoint = "SetupDiGetDeviceInstanceIdW", CharSet = CharSet.Unicode)]
        private static extern bool SetupDiGetDeviceInstanceId(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData,
                                                              StringBuilder DeviceInstanceId, int DeviceInstanceIdSize, IntPtr RequiredSize);

        [DllImport("setupapi.dll", EntryPoint = "SetupDiSetClassInstallParamsW")]
        private static extern bool SetupDiSetClassInstallParams(IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData,
                                                                ref SP_PROPCHANGE_PARAMS ClassInstallParams, int ClassInstallParamsSize);

        [DllImport("setupapi.dll")]
        private static extern bool SetupDiCallClassInstaller(uint InstallFunction, IntPtr DeviceInfoSet, ref SP_DEVINFO_DATA DeviceInfoData);

        [DllImport("setupapi.dll")]
        private static extern bool SetupDiDestroyDeviceInfoList(IntPtr DeviceInfoSet);

        /// <summary>
        /// Restarts the present device whose instance id is pnpId, so that it takes up a changed
        /// property (its name, for one).
        /// </summary>
        public static void PropertyChange(string pnpId)
        {
            // DIGCF_PRESENT limits the set to devices now present, so a non-present node with the
            // same id is not touched.
            ForEachDevice(pnpId, DIGCF_ALLCLASSES | DIGCF_PRESENT, (devs, dev) =>
            {
                SP_PROPCHANGE_PARAMS pcp = new SP_PROPCHANGE_PARAMS();
                pcp.cbSize = 8; // the size of SP_CLASSINSTALL_HEADER
                pcp.InstallFunction = DIF_PROPERTYCHANGE;
                pcp.StateChange = DICS_PROPCHANGE;
                pcp.Scope = DICS_FLAG_CONFIGSPECIFIC;
                // The installer reads the parameters from the device in the set, so they must be
                // attached first; if attaching fails, the installer is not called.
                if (SetupDiSetClassInstallParams(devs, ref dev, ref pcp, Marshal.SizeOf(pcp)))
                {
                    SetupDiCallClassInstaller(DIF_PROPERTYCHANGE, devs, ref dev);
                }
            });
        }

        /// <summary>
        /// Removes every device node whose instance id is pnpId, present or not.
        /// </summary>
        public static void RemoveAll(string pnpId)
        {
            // Without DIGCF_PRESENT the set also holds the devices that are no longer there.
            ForEachDevice(pnpId, DIGCF_ALLCLASSES, (devs, dev) => SetupDiCallClassInstaller(DIF_REMOVE, devs, ref dev));
        }

        private delegate void DeviceAction(IntPtr devs, SP_DEVINFO_DATA dev);

        private static void ForEachDevice(string pnpId, uint flags, DeviceAction action)
        {
            // A null class GUID and enumerator with DIGCF_ALLCLASSES list devices of every class
            // on the local machine.
            IntPtr devs = SetupDiGetClassDevs(IntPtr.Zero, null, IntPtr.Zero, flags);
            if (devs == INVALID_HANDLE_VALUE)
            {
                return;
            }

            try
            {
                SP_DEVINFO_DATA dev = new SP_DEVINFO_DATA();
                dev.cbSize = (uint)Marshal.SizeOf(dev);
                // Holds 200 characters. An id that does not fit makes SetupDiGetDeviceInstanceId
                // fail, and that device is skipped.
                StringBuilder id = new StringBuilder(MAX_DEVICE_ID_LEN);
                // SetupDiEnumDeviceInfo returns false past the last member, which ends the loop;
                // indices start at 0 and run consecutively.
                for (uint i = 0; SetupDiEnumDeviceInfo(devs, i, ref dev); i++)
                {
                    // The comparison is ordinal and ignores case, so a pnpId in other letter case
                    // still matches. Every match gets the action, not just the first.
                    if (SetupDiGetDeviceInstanceId(devs, ref dev, id, id.Capacity, IntPtr.Zero) &&
                        string.Compare(id.ToString(), pnpId, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        action(devs, dev);
                    }
                }
            }
            finally
            {
                // The set is destroyed even when the action throws, so its handle is not left
                // open.
                SetupDiDestroyDeviceInfoList(devs);
            }
        }
    }
}
