/*
 * Shared constants and small helpers for the snap-in: registry key paths built from the
 * manufacturer key, VLAN tag and Ethernet frame limits, IRQ balance bit flags, WMI namespace
 * paths, list column indices and help topics. ShowHelp finds the help file next to the running
 * assembly and picks a navigator from the form of the topic string. String tables map enum or
 * setting values to display text by index, and rank helpers test the bounds of adapter ranks.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Reflection;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam
{
    static class Const
    {
        public const int MinimumBuildForComplete2319BootConfig = 1055;
        public const ushort MinimumBuildForMpioRankSupport = 1080;

        private const string SoftwareKey = @"software\";
        public const string Manufacturer = @"Velnedor Communications";
        /// <summary>
        /// Evaluates to "software\Velnedor Communications\", ending in a backslash so subkey names
        /// append directly.
        /// </summary>
        public static string ManufacturerKey { get => SoftwareKey + Manufacturer + @"\"; }

        public const string SnapinGuid = "{CB3AA8F1-A744-4619-A446-B1E5D7C44EC7}";
        public const string RootSnapinGuid = "{750D93D2-607D-460b-9E7A-0711823EFAD1}";

        public const string SnapInAboutDll = "sfres-en.dll";

        public const string DiagnosticsKey = @"Diagnostics";
        public const string DiagnosticScriptKey = @"Path";                  
        /// <summary>
        /// Gives "software\Velnedor Communications\Diagnostics" with no trailing backslash;
        /// DiagnosticScriptKey is a separate name, not part of this path.
        /// </summary>
        public static string DiagnosticScriptKeyRegistryPath { get 
        { return 
            Const.ManufacturerKey + Const.DiagnosticsKey; } }

        /// <summary>
        /// Gives "software\Velnedor Communications\Velnedor Adapter Manager\Debug".
        /// </summary>
        public static string SamDebugKeyPath
        {
            get
            {
                return Const.ManufacturerKey + @"Velnedor Adapter Manager\Debug";
            }
        }

        /// <summary>
        /// Gives "software\Velnedor Communications\Command Line Tools".
        /// </summary>
        public static string CommandLineToolsKey { get { return Const.ManufacturerKey + @"Command Line Tools"; } }

        private const string AdapterKey = @"Adapter\Firmware Management";
        public const string FirmwareManagementKey = @"Path";                // name of the reg key for the firmware management utility
        // Full path to the reg key for firmware management utility 
        public static string FirmwareManagementKeyRegistryPath              // relative path in hklm under which e.g. firmware management is stored
        {
            get
            {
                // Built from Manufacturer directly rather than ManufacturerKey, giving
                // "Software\Velnedor Communications\Adapter\Firmware Management".
                return @"Software\" + Manufacturer + @"\" + AdapterKey;
            }
        }
   
        public const string HistoryFileName = "installation.history";

        /// <summary>
        /// These are the 100 ns ticks used by DateTime and TimeSpan, so dividing a tick count by
        /// tps gives seconds.
        /// </summary>
        public const long tps = 10000000L;  // ticks per second

        internal const string DiagScriptStr = "solarstorm-diagnostics.vbs";

        #region MTU constants
        internal const ushort Untagged = 0;

        /* Solar Structure supports tags 1-4094 */
        internal const ushort DefaultTag = 1;
        internal const ushort MinTag = 1;
        internal const ushort MaxTag = 4094;
        internal const ushort ReservedTag = 4095;
        /// <summary>
        /// TaggingDisabled is 0x0FFF, which is 4095, the same value as ReservedTag.
        /// </summary>
        internal const ushort TaggingDisabled = 0x0FFF;

        /// <summary>
        /// 4096 is one past the largest 12-bit 802.1Q VLAN ID, so no real tag can have this value.
        /// </summary>
        internal const ushort InvalidTag = 4096;

        /// <summary>
        /// Each size includes the 14-byte Ethernet header: 1500 + 14 = 1514 and 9000 + 14 = 9014;
        /// the VLAN forms add the 4-byte tag, giving 1518 and 9018.
        /// </summary>
        internal const uint EthernetFrame = 1514;
        internal const uint EthernetVlanFrame = 1518;
        internal const uint EthernetJumboFrame = 9014;
        internal const uint EthernetVlanJumboFrame = 9018;
        internal const uint EthernetMaxJumboFrame = 9216;
        #endregion

        #region IRQ Balance constants
        /// <summary>
        /// Bit 14 picks the Microsoft scheme when set and the optimised one when clear, and bit 15
        /// enables balancing; so EnableMicrosoft is 49152 and EnableOptimised is 32768.
        /// IrqBalanceOptimised is 0, so a bitwise AND with it cannot detect it: test whether bit 14
        /// is clear instead.
        /// </summary>
        internal const uint IrqBalanceMicrosoft       = 0x0001 << 14;  //  16384
        internal const uint IrqBalanceOptimised       = 0x0000 << 14;  //      0
        internal const uint IrqBalanceEnable          = 0x0001 << 15;  //  32768
        internal const uint IrqBalanceEnableMicrosoft = IrqBalanceMicrosoft | IrqBalanceEnable;
        internal const uint IrqBalanceEnableOptimised = IrqBalanceOptimised | IrqBalanceEnable;
        internal const uint IrqBalanceNotCustom       = 0x0001 << 3;   //      8
        /// <summary>
        /// All bits set, a value that differs from every combination of the flags above.
        /// </summary>
        internal const uint IrqBalanceDisabled        = 0xffffffff;
        #endregion

        #region UserControlService constants
        /* 10000 MHz = 10Gbps */
        internal const int FalconMaxMHz = 10000;

        #endregion


        #region Namespace constants
        /// <summary>
        /// Each path begins with a backslash; the first two carry the "\root" prefix and the last
        /// two do not.
        /// </summary>
        internal const string RootCimv2 = @"\root\cimv2";
        internal const string RootWmi = @"\root\wmi";
        internal const string Cimv2 = @"\cimv2";
        internal const string Wmi = @"\wmi";
        #endregion

        #region Column definitions
        /// <summary>
        /// Indices 0 to 3 of the list columns; NumColumns is their count.
        /// </summary>
        internal const int NameColumn = 0;
        internal const int InterfaceColumn = 1;
        internal const int TxColumn = 2;
        internal const int RxColumn = 3;
        internal const int NumColumns = 4;
        #endregion

        #region Helpfile constants
        internal const string HelpFileName = @"sfc_guide.chm";
        internal const string OverviewHelpTopic = "wfeat.4.001.htm";
        internal const string AdapterNodeHelpTopic = "wfeat.4.001.htm";
        internal const string VlanNodeHelpTopic = "wfeat.4.001.htm";
        internal const string TeamNodeHelpTopic = "wfeat.4.001.htm";
        internal const string ThirdPartyHelpTopic = "wfeat.4.001.htm";
        /// <summary>
        /// These topics are numeric strings while the ones above are page names; ShowHelp uses that
        /// difference to choose how it opens them.
        /// </summary>
        internal const string AdapterFeaturesHelpTopic = "10000020";
        internal const string TeamManagementHelpTopic = "10000030";
        internal const string StatisticsHelpTopic = "10000040";
        internal const string DriverDiagsHelpTopic = "10000050";
        internal const string CableDiagsHelpTopic = "10000060";
        internal const string BootRomHelpTopic = "10000070";
        private const string SpecSep = "::/";
        /// <summary>
        /// Gives "sfc_guide.chm::/wfeat.4.001.htm", the help file and page joined by "::/".
        /// </summary>
        internal const string DefaultHelpTopicSpec = HelpFileName + SpecSep + OverviewHelpTopic;

        internal static string HelpSpec(string topic)
        {
            return HelpFileName + SpecSep + topic;
        }

        /// <summary>
        /// Builds the path from the running assembly's folder, not the current directory.
        /// </summary>
        private static string HelpFile()
        {
            string location = Assembly.GetExecutingAssembly().Location;
            return Path.Combine(Path.GetDirectoryName(location), HelpFileName);
        }

        /// <summary>
        /// Takes a bare topic, not a spec from HelpSpec. For example "10000070" parses as a number
        /// and opens by TopicId, while "wfeat.4.001.htm" fails to parse and opens by Topic.
        /// </summary>
        internal static void ShowHelp(MainView view, string topic)
        {
            string file = HelpFile();
            int num;

            bool ok = Int32.TryParse(topic, out num);

            if (ok)
            {
                // topic is a number, so we use the HelpTopicId navigator
                Help.ShowHelp(view, file, HelpNavigator.TopicId, topic);
            }
            else
            {
                // show by topic, name is the spec
                Help.ShowHelp(view, file, HelpNavigator.Topic, topic);
            }
        }

        #endregion

        #region Port/group types
        private static readonly string[] GroupTypeStr = { "Direct", "VLAN group", "Fault-tolerant team", "Dynamically link-aggregated team (802.3ad or 802.1AX)", "Statically link-aggregated team" };
        /// <summary>
        /// Indexes the table by the enum's integer value, so only the values 0 to 4 are valid; any
        /// other value throws IndexOutOfRangeException.
        /// </summary>
        internal static string GroupType(EFX_PortGroup.GroupTypeEnum type)
        {
            return GroupTypeStr[(int)type];
        }

        /// <summary>
        /// The older detail pages' texts, indexed by the adapter's transmit/receive setting
        /// (flow control and checksum offloads: 0 off, 1 transmit, 2 receive, 3 both) and by its
        /// SpeedDuplexEnum value.
        /// </summary>
        internal static readonly string[] TxRxStrings = { "Disabled", "Transmit only", "Receive only", "Transmit and receive" };
        /// <summary>
        /// A WarnOn* setting: 0 the user has not chosen yet, 1 keep warning, 2 do not warn again.
        /// </summary>
        internal static bool ShowWarning(int warnSetting)
        {
            // Settings 0 and 1 both return true, so the warning keeps showing until the setting
            // becomes 2.
            return warnSetting != 2;
        }

        /// <summary>
        /// Ten entries, indexed 0 to 9.
        /// </summary>
        internal static readonly string[] SpeedNegStrings = { "Auto-negotiated", "10M bits/sec, half duplex", "10M bits/sec, full duplex", "100M bits/sec, half duplex", "100M bits/sec, full duplex", "1G bits/sec, half duplex", "1G bits/sec, full duplex", "10G bits/sec, full duplex", "", "40G bits/sec, full duplex" };
        #endregion

        #region Invalid value constants
        /// <summary>
        /// All three use 0, so an ID of 0 means none for ports, groups and network adapters alike.
        /// </summary>
        internal const ulong InvalidPortId = 0UL;
        internal const ulong InvalidGroupId = 0UL;
        internal const ulong InvalidNetworkAdapterId = 0UL;
        #endregion

        #region Misc settings

        internal const int InterGraphGap = 6;

        /// <summary>
        /// 3260 is the well-known TCP port for iSCSI.
        /// </summary>
        internal const decimal DefIscsiPort = 3260m;

        internal static bool IsBottommostRank(uint rank)
        {
            // True only for 99, one below MaximumAdapterRank, so rank 100 itself does not count as
            // bottommost.
            return rank + 1 == MaximumAdapterRank;
        }

        internal static bool IsTopmostRank(uint rank)
        {
            // True only for rank 1.
            return rank == MinimumAdapterRank;
        }

        internal const uint MaximumAdapterRank = 100;
        internal const uint MinimumAdapterRank = 1;
        /// <summary>
        /// 30000 ms is 30 seconds; it is a static field, not a const, so it can be changed at run
        /// time.
        /// </summary>
        internal static long StrangeStateTimeoutMs = 30000;
        #endregion


        /// <summary>
        /// The numbers match the settings read by ShowWarning: No, with value 2, is the only one
        /// for which it returns false.
        /// </summary>
        public enum PromptState
        {
            Ask = 0,
            Yes = 1,
            No = 2
        }
    }
}
