using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam
{
    /// <summary>
    /// Helpers of the snap-in. It extends the WMI part's Utilities, so the callers here reach both
    /// (e.g. IsBuildGreaterEqual) through one name.
    /// </summary>
    internal class Utilities : Velnedor.WMI.Utilities
    {
        /// <summary>
        /// The external tools the snap-in starts.
        /// </summary>
        internal enum ToolType
        {
            /// <summary>The firmware updater ("Manage firmware").</summary>
            Sfupdgui
        }

        internal static bool IsTeamType(EFX_PortGroup.GroupTypeEnum type)
        {
            return type == EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup
                || type == EFX_PortGroup.GroupTypeEnum._DynamicLinkAggregation
                || type == EFX_PortGroup.GroupTypeEnum._StaticLinkAggregation;
        }

        internal static bool IsTeamType(EFX_NetworkAdapter.GroupTypeEnum type)
        {
            return IsTeamType((EFX_PortGroup.GroupTypeEnum)type);
        }

        internal static bool IsVlanType(EFX_PortGroup.GroupTypeEnum type)
        {
            return type == EFX_PortGroup.GroupTypeEnum._VlanGroup;
        }

        internal static bool IsDirectType(EFX_PortGroup.GroupTypeEnum type)
        {
            return type == EFX_PortGroup.GroupTypeEnum._Direct;
        }

        /// <summary>
        /// "Enabled"/"Disabled", or in lower case for use inside a sentence.
        /// </summary>
        internal static string EnabledStr(bool enabled, bool capitalised)
        {
            string s = enabled ? Properties.Resources.strEnabled : Properties.Resources.strDisabled;
            return capitalised ? s : s.ToLower();
        }

        /// <summary>
        /// A MAC address as the nodes show it (strMacAddressFmt, two upper-case hex digits a byte).
        /// </summary>
        internal static string MacAddress(byte[] mac)
        {
            if (mac == null || mac.Length != 6)
            {
                return string.Empty;
            }
            return string.Format(Properties.Resources.strMacAddressFmt,
                mac[0].ToString("X2"), mac[1].ToString("X2"), mac[2].ToString("X2"),
                mac[3].ToString("X2"), mac[4].ToString("X2"), mac[5].ToString("X2"));
        }

        /// <summary>
        /// Orders MAC addresses byte by byte from the first; a shorter address sorts first when the
        /// common bytes are equal.
        /// </summary>
        internal static int CompareMacAddress(byte[] a, byte[] b)
        {
            int n = Math.Min(a.Length, b.Length);
            for (int i = 0; i < n; i++)
            {
                if (a[i] != b[i])
                {
                    return a[i] < b[i] ? -1 : 1;
                }
            }
            return a.Length.CompareTo(b.Length);
        }

        /// <summary>
        /// Class A to C host addresses: 1.0.0.0 to 223.255.255.255 (first octet in the top byte).
        /// </summary>
        internal static bool IsValidIPv4Address(uint address)
        {
            uint first = address >> 24;
            return first >= 1 && first <= 223;
        }

        /// <summary>
        /// The system's text for a Windows error code.
        /// </summary>
        internal static string GetWindowsError(uint error)
        {
            return new Win32Exception((int)error).Message;
        }

        internal static void MessageBoxCannotFindData()
        {
            MessageBox.Show("The data for this item can no longer be found. It may have been removed; please refresh the display.",
                "Unable to find the data", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        internal static void BrowseToSupportSite()
        {
            try
            {
                Process.Start(Branding.strSupportURL);
            }
            catch (Win32Exception)
            {
                // No browser to open the page with.
            }
        }

        /// <summary>
        /// The full path of a tool, or an empty string when it is not installed. Its place comes
        /// from the settings; a relative path is taken from the folder of this assembly.
        /// </summary>
        internal static string ToolsPath(ToolType tool)
        {
            string path = string.Empty;
            switch (tool)
            {
                case ToolType.Sfupdgui:
                    path = Properties.Settings.Default.SfupdguiPath;
                    break;
            }
            if (string.IsNullOrEmpty(path))
            {
                return string.Empty;
            }
            path = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), path);
            return File.Exists(path) ? path : string.Empty;
        }
    }
}
