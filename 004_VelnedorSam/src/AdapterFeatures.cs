using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velnedor.Efx;

namespace Velnedor.Sam
{
    /// <summary>
    /// The "Configure Offload tasks, Ethernet" window of a port or a VLAN/team adapter.
    /// Declaration shell: written by issue 8.
    /// </summary>
    public class AdapterFeatures : Form
    {
        /// <summary>
        /// Optional features the adapter supports (the names AdapterFeatureSet tests).
        /// </summary>
        [Flags]
        public enum SupportedFeatures : uint
        {
            Rss = 1 << 0,
            Vmq = 1 << 1,
            IPv6 = 1 << 2,
            WakeOn = 1 << 3,
            NumaNodeId = 1 << 4,
            AdaptiveModeration = 1 << 5,
            FlowControlAutoneg = 1 << 6,
            MaxRssProcessors = 1 << 7,
            RssQueueCount = 1 << 8,
            NumRssQueues = 1 << 9,
            RssAlgorithm = 1 << 10,
            RssProfile = 1 << 11,
            RssMinProc = 1 << 12,
            RssMaxProc = 1 << 13,
            RssMode = 1 << 14,
            Rsc = 1 << 15
        }

        /// <summary>
        /// Which groups of settings the window shows.
        /// </summary>
        public enum VisibleGroups
        {
            All
        }

        /// <summary>
        /// The VMQ mode choices (also read by StatisticsTaskOffloadPage).
        /// </summary>
        public class VmqComboItem
        {
            public enum VmqMode
            {
            }

            public static VmqMode ToMode(Efx.NetworkAdapter adapter)
            {
                throw new NotImplementedException(); // SHELL: issue 8
            }

            public static IEnumerable<KeyValuePair<VmqMode, string>> Options()
            {
                throw new NotImplementedException(); // SHELL: issue 8
            }
        }

        public delegate void WindowClosingHandler(object sender);
        public event WindowClosingHandler WindowClosing;

        public AdapterFeatures(EfxTarget target, Efx.NetworkAdapter adapter, Port port, SupportedFeatures features,
                               VisibleGroups groups, MainView owner, bool dontShowRebootWarning)
        {
            throw new NotImplementedException(); // SHELL: issue 8
        }

        public AdapterFeatures(EfxTarget target, Efx.NetworkAdapter adapter, SupportedFeatures features,
                               VisibleGroups groups, MainView owner)
        {
            throw new NotImplementedException(); // SHELL: issue 8
        }

        public bool HaveLocks { get { throw new NotImplementedException(); } } // SHELL: issue 8
        public string LockReason { get { throw new NotImplementedException(); } } // SHELL: issue 8

        public bool TryLockDevice(bool force)
        {
            throw new NotImplementedException(); // SHELL: issue 8
        }
    }
}
