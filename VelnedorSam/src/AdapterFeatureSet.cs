/*
 * Holds one snapshot of a network adapter's settings: checksum and large send/receive offload,
 * flow control, frame length, speed/duplex, wake and power-management offload, interrupt
 * moderation, RSS and VMQ. A snapshot is filled from an Efx.NetworkAdapter, copied from another
 * AdapterFeatureSet, or reset to the EFX_NetworkAdapter NDIS 6 default constants. The
 * SupportedFeatures mask given to the constructor, together with NDIS version flags worked out
 * during refresh, decides which settings count in IsDefault, Equals and Differences, and which the
 * gated properties expose. Those three checks walk the same settings through one-field comparison
 * helpers. The CheckState properties fold pairs of related settings into one Windows Forms
 * checkbox state, and the matching string properties describe the mixed case. The mask must be set
 * before refreshing from an adapter, because Refresh uses it to choose between RSC and LRO values.
 */
using System.Text;
using Velnedor.WMI.EFX;
using Efx = Velnedor.Efx;
using Velnedor.Sam.Properties;
namespace Velnedor.Sam
{
    public class AdapterFeatureSet
    {
        #region Ipv4 to AdaptiveModeration

        // adapter features
        public EFX_NetworkAdapter.IPChksumOffv4Enum Ipv4Offload;
        /// <summary>
        /// Checksum offload modes use the adapter's own enums. The CheckState properties treat only
        /// _Disabled and _TxRxEnabled as definite states; any partial mode reads as Indeterminate.
        /// </summary>
        public EFX_NetworkAdapter.TCPChksumOffv4Enum Tcpv4Offload;
        public EFX_NetworkAdapter.UDPChksumOffv4Enum Udpv4Offload;
        public EFX_NetworkAdapter.TCPChksumOffv6Enum Tcpv6Offload;
        public EFX_NetworkAdapter.UDPChksumOffv6Enum Udpv6Offload;
        /// <summary>
        /// When SupportsRsc is true this pair holds RSC values instead of LRO values, both after
        /// Refresh and after SetToDefault. LroStr labels the pair to match.
        /// </summary>
        public bool LroIpv4;
        public bool LroIpv6;
        /// <summary>
        /// Lsov1Ipv4 is used by Equals, Differences and LsoState only when Ndis6 is false. The
        /// Lsov2 fields are used only when Ndis6 is true.
        /// </summary>
        public bool Lsov1Ipv4;
        public bool Lsov2Ipv4;
        public bool Lsov2Ipv6;
        /// <summary>
        /// Private so that callers go through FlowControlAutoNegotiation, which hides the stored
        /// value when the mask lacks FlowControlAutoneg. Refresh and SetToDefault still write this
        /// field whether or not the feature is supported.
        /// </summary>
        bool _flowControlAutoNegotiation;
        public EFX_NetworkAdapter.FlowControlEnum FlowControl;
        /// <summary>
        /// Filled from the adapter's JumboPacket value narrowed to ushort, and compared directly
        /// with JumboPacketNdis6Default.
        /// </summary>
        public ushort FrameLength;
        public EFX_NetworkAdapter.SpeedDuplexEnum SpeedDuplex;
        public bool WakeOnMagicPacket;
        public bool WakeOnPattern;
        public bool Rss;
        /// <summary>
        /// Raw mode word taken from the adapter's IRQBalance value. The default check passes it
        /// through IsIrqBalanceDefault rather than a plain comparison with the default constant.
        /// </summary>
        public uint RssMode;
        public bool InterruptModeration;
        /// <summary>
        /// Private for the same reason as _flowControlAutoNegotiation. It is exposed through
        /// AdaptiveModeration and gated by SupportsAdaptiveModeration.
        /// </summary>
        bool _adaptiveModeration;
        /// <summary>
        /// Narrowed to ushort from the adapter's InterruptModerationTime and compared directly with
        /// InterruptModerationTimeNdis6Default.
        /// </summary>
        public ushort ModerationTime;
        public bool DeviceSleepOnDisconnect;
        public bool PMARPOffload;
        public bool PMNSOffload;
        /// <summary>
        /// Read through NumaNodeId, which returns 0xffff cast to the enum instead of this field
        /// when NUMA node support is absent.
        /// </summary>
        EFX_NetworkAdapter.NumaNodeIdEnum _numaNodeId;
        /// <summary>
        /// Set in Refresh from NdisMajorVersion and NdisMinorVersion. _ndis6 is true only for major
        /// version 6 exactly, while the "plus" flags are also true for any later major version.
        /// </summary>
        bool _ndis6;
        bool _ndis62;
        bool _ndis63;
        bool _ndis62plus;
        bool _ndis63plus;
        /// <summary>
        /// True whenever the adapter's VLANTag is anything other than 0xfff.
        /// </summary>
        bool _vlan;
        /// <summary>
        /// Adapter version held as one 64-bit number, so Efx3_2_10_OrLater can order versions with
        /// a single comparison.
        /// </summary>
        ulong _efxVersion;
        /// <summary>
        /// Vmq and VmqFilter are compared together as one setting by VmqModeEqual.
        /// </summary>
        public bool Vmq;
        public bool VmqSplit;
        public bool VmqFilter;
        /// <summary>
        /// The RSS fields from here down are each checked only when their own mask bit is set, for
        /// example RssProfile by SupportsRssProfile.
        /// </summary>
        public EFX_NetworkAdapter.RssAlgorithmEnum RssAlgorithm;
        public EFX_NetworkAdapter.RssQueueCountEnum RssQueueCount;
        public ushort MaxRssProcessors;
        public EFX_NetworkAdapter.RssProfileEnum RssProfile;
        public ushort RssBaseProcGroup;
        public ushort RssBaseProcNumber;
        public ushort RssMaxProcGroup;
        public ushort RssMaxProcNumber;
        public ushort NumRssQueues;
        /// <summary>
        /// Bit mask of optional features, passed in by the constructor. Every Supports* property
        /// tests it, and neither Refresh overload changes it.
        /// </summary>
        AdapterFeatures.SupportedFeatures _supportedFeatures;

        #endregion

        #region properties

        public bool Ndis6 { get { return _ndis6; } }

        public bool Ndis6_2 { get { return _ndis62; } }

        public bool Ndis6_3 { get { return _ndis63; } }

        public bool Ndis6_2plus { get { return _ndis62plus; } }

        public bool Ndis6_3plus { get { return _ndis63plus; } }

        /// <summary>
        /// The constant holds 3, 2, 10 and 0 in its four 16-bit fields. For example, a version
        /// whose third field is 9 (0x0003000200090000) compares lower and gives false, and any
        /// later value gives true.
        /// </summary>
        public bool Efx3_2_10_OrLater { get { return _efxVersion >= 0x00030002000A0000UL; } }

        public bool Vlan { get { return _vlan; } }

        /// <summary>
        /// True only when every bit of the argument is present in the mask. For example, with a
        /// mask of Rss|Vmq, asking for Rss gives true but asking for Rss|NumaNodeId gives false.
        /// </summary>
        private bool Supports(AdapterFeatures.SupportedFeatures features)
        {
            return (_supportedFeatures & features) == features;
        }

        /// <summary>
        /// SupportsIPv6, SupportsWakeOn and SupportsPM6_2 also need an NDIS version flag. With the
        /// IPv6 bit set but NdisMajorVersion 7, SupportsIPv6 is false, because Ndis6 requires major
        /// version 6 exactly.
        /// </summary>
        public bool SupportsIPv6 { get { return Ndis6 && Supports(AdapterFeatures.SupportedFeatures.IPv6); } }

        public bool SupportsWakeOn { get { return Ndis6 && Supports(AdapterFeatures.SupportedFeatures.WakeOn); } }

        /// <summary>
        /// Tests the same WakeOn bit as SupportsWakeOn but needs NDIS 6.20 or later. It gates
        /// DeviceSleepOnDisconnect and the ARP and NS offload settings in the checks below.
        /// </summary>
        public bool SupportsPM6_2 { get { return Ndis6_2plus && Supports(AdapterFeatures.SupportedFeatures.WakeOn); } }

        /// <summary>
        /// This and the following feature properties depend on the mask alone, with no NDIS version
        /// condition.
        /// </summary>
        public bool SupportsRss { get { return Supports(AdapterFeatures.SupportedFeatures.Rss); } }

        public bool SupportsNumaNodeId { get { return Supports(AdapterFeatures.SupportedFeatures.NumaNodeId); } }

        public bool SupportsAdaptiveModeration { get { return Supports(AdapterFeatures.SupportedFeatures.AdaptiveModeration); } }

        public bool SupportsFlowControlAutoNegotiation
        {
            get { return Supports(AdapterFeatures.SupportedFeatures.FlowControlAutoneg); }
        }

        public bool SupportsVmq { get { return Supports(AdapterFeatures.SupportedFeatures.Vmq); } }

        public bool SupportsMaxRssProcessors { get { return Supports(AdapterFeatures.SupportedFeatures.MaxRssProcessors); } }

        public bool SupportsRssQueueCount { get { return Supports(AdapterFeatures.SupportedFeatures.RssQueueCount); } }

        public bool SupportsNumRssQueues { get { return Supports(AdapterFeatures.SupportedFeatures.NumRssQueues); } }

        public bool SupportsRssAlgorithm { get { return Supports(AdapterFeatures.SupportedFeatures.RssAlgorithm); } }

        public bool SupportsRssProfile { get { return Supports(AdapterFeatures.SupportedFeatures.RssProfile); } }

        public bool SupportsRssMinProc { get { return Supports(AdapterFeatures.SupportedFeatures.RssMinProc); } }

        public bool SupportsRssMaxProc { get { return Supports(AdapterFeatures.SupportedFeatures.RssMaxProc); } }

        public bool SupportsRssMode { get { return Supports(AdapterFeatures.SupportedFeatures.RssMode); } }

        /// <summary>
        /// Also decides whether Refresh and SetNdis6Default fill LroIpv4/LroIpv6 from RSC or LRO
        /// values, and which of those two default pairs IsNdis6Default compares against.
        /// </summary>
        public bool SupportsRsc { get { return Supports(AdapterFeatures.SupportedFeatures.Rsc); } }

        #endregion

        #region constructors

        /// <summary>
        /// Construct an AdapterFeatureSet object from a NetworkAdapter object.
        /// </summary>
        /// <param name="na"></param>
        /// <param name="features"></param>
        public AdapterFeatureSet(Efx.NetworkAdapter na, AdapterFeatures.SupportedFeatures features)
        {
            // The null check comes first because na.EfxVersion is read on the next statement.
            if (na == null)
            {
                throw new System.ArgumentNullException("na");
            }
            _efxVersion = na.EfxVersion;
            // The mask must be in place before Refresh runs, since Refresh reads SupportsRsc to
            // pick between RSC and LRO values. Refresh then writes _efxVersion again from the same
            // adapter.
            _supportedFeatures = features;
            Refresh(na);
        }

        #endregion

        #region refreshing

        /// <summary>
        /// Copies the settings of another snapshot field by field. The feature mask and _efxVersion
        /// stay this object's own, so later support checks still reflect this instance. A null src
        /// throws ArgumentNullException before any field changes.
        /// </summary>
        public void Refresh(AdapterFeatureSet src)
        {
            if(src == null)
            {
                throw new System.ArgumentNullException("src");
            }

            Ipv4Offload = src.Ipv4Offload;
            Tcpv4Offload = src.Tcpv4Offload;
            Udpv4Offload = src.Udpv4Offload;
            Tcpv6Offload = src.Tcpv6Offload;
            Udpv6Offload = src.Udpv6Offload;
            LroIpv4 = src.LroIpv4;
            LroIpv6 = src.LroIpv6;
            Lsov1Ipv4 = src.Lsov1Ipv4;
            Lsov2Ipv4 = src.Lsov2Ipv4;
            Lsov2Ipv6 = src.Lsov2Ipv6;
            _flowControlAutoNegotiation = src._flowControlAutoNegotiation;
            FlowControl = src.FlowControl;
            FrameLength = src.FrameLength;
            SpeedDuplex = src.SpeedDuplex;
            WakeOnMagicPacket = src.WakeOnMagicPacket;
            WakeOnPattern = src.WakeOnPattern;
            Rss = src.Rss;
            RssMode = src.RssMode;
            RssAlgorithm = src.RssAlgorithm;
            _adaptiveModeration = src._adaptiveModeration;
            InterruptModeration = src.InterruptModeration;
            ModerationTime = src.ModerationTime;
            DeviceSleepOnDisconnect = src.DeviceSleepOnDisconnect;
            PMARPOffload = src.PMARPOffload;
            PMNSOffload = src.PMNSOffload;
            _numaNodeId = src._numaNodeId;
            // The NDIS and VLAN flags of src are read through its public properties, which return
            // its private fields unchanged.
            _ndis6 = src.Ndis6;
            _ndis62 = src.Ndis6_2;
            _ndis63 = src.Ndis6_3;
            _vlan = src.Vlan;
            Vmq = src.Vmq;
            VmqFilter = src.VmqFilter;
            VmqSplit = src.VmqSplit;
            MaxRssProcessors = src.MaxRssProcessors;
            RssQueueCount = src.RssQueueCount;
            RssProfile = src.RssProfile;
            RssBaseProcGroup = src.RssBaseProcGroup;
            RssBaseProcNumber = src.RssBaseProcNumber;
            RssMaxProcGroup = src.RssMaxProcGroup;
            RssMaxProcNumber = src.RssMaxProcNumber;
            NumRssQueues = src.NumRssQueues;
       }

        /// <summary>
        /// Refresh the fields of this AdapterFeatureSet from the given NetworkAdapter object.
        /// </summary>
        /// <param name="src"></param>
        public void Refresh(Efx.NetworkAdapter src)
        {
            // A null src throws before any field changes, so a failed call leaves the snapshot
            // intact.
            if (src == null)
            {
                throw new System.ArgumentNullException("src");
            }

            // Checksum modes are copied as they are; no folding into checkbox states happens here.
            Ipv4Offload = src.IPChksumOffv4;
            Tcpv4Offload = src.TCPChksumOffv4;
            Udpv4Offload = src.UDPChksumOffv4;
            Tcpv6Offload = src.TCPChksumOffv6;
            Udpv6Offload = src.UDPChksumOffv6;

            // Both branches write the same two fields, so callers see one large-receive pair
            // whichever name the adapter uses for it.
            if (SupportsRsc)
            {
                LroIpv4 = src.RSCIPv4;
                LroIpv6 = src.RSCIPv6;
            }
            else
            {
                LroIpv4 = src.LROIPv4;
                LroIpv6 = src.LROIPv6;
            }

            Lsov1Ipv4 = src.LSOv1IPv4;
            Lsov2Ipv4 = src.LSOv2IPv4;
            Lsov2Ipv6 = src.LSOv2IPv6;
            // The raw auto-negotiation flag is stored even when the feature is unsupported. The
            // gated property and the comparisons decide whether it matters.
            _flowControlAutoNegotiation = src.FlowControlAutoNegotiation;
            FlowControl = src.FlowControl;
            // The narrowed value is what IsNdis6Default later compares with
            // JumboPacketNdis6Default.
            FrameLength = (ushort)src.JumboPacket;
            SpeedDuplex = src.SpeedDuplex;
            WakeOnMagicPacket = src.WakeOnMagicPacket;
            WakeOnPattern = src.WakeOnPattern;
            DeviceSleepOnDisconnect = src.DeviceSleepOnDisconnect;
            Rss = src.RSS;
            RssMode = src.IRQBalance;
            _adaptiveModeration = src.AdaptiveModeration;
            InterruptModeration = src.InterruptModeration;
            ModerationTime = (ushort)src.InterruptModerationTime;
            _numaNodeId = src.NumaNodeId;
            // For example, major 6 and minor 20 set _ndis6, _ndis62 and _ndis62plus, and leave
            // _ndis63 and _ndis63plus false. Major 6 and minor 30 set both plus flags and _ndis63.
            // Major 7 sets only the plus flags and leaves _ndis6 false.
            _ndis6 = src.NdisMajorVersion == 6;
            _ndis62 = (src.NdisMajorVersion == 6 && src.NdisMinorVersion == 20);
            _ndis62plus = (src.NdisMajorVersion > 6) || (src.NdisMajorVersion == 6 && src.NdisMinorVersion >= 20);
            _ndis63 = (src.NdisMajorVersion == 6 && src.NdisMinorVersion == 30);
            _ndis63plus = (src.NdisMajorVersion > 6) || (src.NdisMajorVersion == 6 && src.NdisMinorVersion >= 30);
            // Any tag other than 0xfff makes Vlan true.
            _vlan = src.VLANTag != 0xfff;
            _efxVersion = src.EfxVersion;
            PMARPOffload = src.PMARPOffload;
            PMNSOffload = src.PMNSOffload;
            Vmq = src.Vmq;
            VmqFilter = src.VmqFilter;
            VmqSplit = src.VmqSplit;
            RssAlgorithm = src.RssAlgorithm;
            MaxRssProcessors = src.MaxRssProcessors;
            RssQueueCount = src.RssQueueCount;
            RssProfile = src.RssProfile;
            RssBaseProcGroup = src.RssBaseProcGroup;
            RssBaseProcNumber = src.RssBaseProcNumber;
            RssMaxProcGroup = src.RssMaxProcGroup;
            RssMaxProcNumber = src.RssMaxProcNumber;
            NumRssQueues = src.NumRSSQueues;
       }

        #endregion

        # region defaults

        /// <summary>
        /// Resets only the setting fields to the NDIS 6 default constants. The NDIS flags, Vlan,
        /// the version and the feature mask are left as they are.
        /// </summary>
        public void SetToDefault()
        {
            SetNdis6Default();
        }

        private void SetNdis6Default()
        {
            Ipv4Offload = EFX_NetworkAdapter.IPChksumOffv4Ndis6Default;
            Tcpv4Offload = EFX_NetworkAdapter.TCPChksumOffv4Ndis6Default;
            Udpv4Offload = EFX_NetworkAdapter.UDPChksumOffv4Ndis6Default;
            Tcpv6Offload = EFX_NetworkAdapter.TCPChksumOffv6Ndis6Default;
            Udpv6Offload = EFX_NetworkAdapter.UDPChksumOffv6Ndis6Default;
            // Makes the same RSC/LRO choice as Refresh, so the default written matches the kind of
            // value these fields hold for this adapter.
            if (SupportsRsc)
            {
                LroIpv4 = EFX_NetworkAdapter.RSCIPv4Ndis6Default;
                LroIpv6 = EFX_NetworkAdapter.RSCIPv6Ndis6Default;
            }
            else
            {
                LroIpv4 = EFX_NetworkAdapter.LROIPv4Ndis6Default;
                LroIpv6 = EFX_NetworkAdapter.LROIPv6Ndis6Default;
            }
            Lsov1Ipv4 = EFX_NetworkAdapter.LSOv1IPv4Ndis6Default;
            Lsov2Ipv4 = EFX_NetworkAdapter.LSOv2IPv4Ndis6Default;
            Lsov2Ipv6 = EFX_NetworkAdapter.LSOv2IPv6Ndis6Default;
            _flowControlAutoNegotiation = EFX_NetworkAdapter.FlowControlAutoNegotiationNdis6Default;
            FlowControl = EFX_NetworkAdapter.FlowControlNdis6Default;
            // IsNdis6Default compares FrameLength against the same JumboPacketNdis6Default.
            FrameLength = (ushort)EFX_NetworkAdapter.JumboPacketNdis6Default;
            SpeedDuplex = EFX_NetworkAdapter.SpeedDuplexNdis6Default;
            WakeOnMagicPacket = EFX_NetworkAdapter.WakeOnMagicPacketNdis6Default;
            WakeOnPattern = EFX_NetworkAdapter.WakeOnPatternNdis6Default;
            DeviceSleepOnDisconnect = EFX_NetworkAdapter.DeviceSleepOnDisconnectNdis6Default;
            Rss = EFX_NetworkAdapter.RSSNdis6Default;
            // RssMode receives the default word itself. IsNdis6Default later judges RssMode
            // through IsIrqBalanceDefault, not by plain equality.
            RssMode = EFX_NetworkAdapter.IRQBalanceNdis6Default;
            RssAlgorithm = EFX_NetworkAdapter.RssAlgorithmNdis6Default;
            _adaptiveModeration = EFX_NetworkAdapter.AdaptiveInterruptModerationNdis6Default;
            InterruptModeration = EFX_NetworkAdapter.InterruptModerationNdis6Default;
            ModerationTime = (ushort)EFX_NetworkAdapter.InterruptModerationTimeNdis6Default;
            _numaNodeId = EFX_NetworkAdapter.NumaNodeIdNdis6Default;
            PMARPOffload = EFX_NetworkAdapter.PMARPOffloadNdis6Default;
            PMNSOffload = EFX_NetworkAdapter.PMNSOffloadNdis6Default;
            Vmq = EFX_NetworkAdapter.VMQNdis6Default;
            VmqSplit = EFX_NetworkAdapter.VMQLookaheadSplitNdis6Default;
            VmqFilter = EFX_NetworkAdapter.VMQVlanFilteringNdis6Default;
            RssQueueCount = EFX_NetworkAdapter.RssQueueCountNdis6Default;
            MaxRssProcessors = (ushort)EFX_NetworkAdapter.MaxRssProcessorsNdis6Default;
            RssProfile = EFX_NetworkAdapter.RssProfileNdis6Default;
            RssBaseProcGroup = (ushort)EFX_NetworkAdapter.RssBaseProcGroupNdis6Default;
            RssBaseProcNumber = (ushort)EFX_NetworkAdapter.RssBaseProcNumberNdis6Default;
            RssMaxProcGroup = (ushort)EFX_NetworkAdapter.RssMaxProcGroupNdis6Default;
            RssMaxProcNumber = (ushort)EFX_NetworkAdapter.RssMaxProcNumberNdis6Default;
            NumRssQueues = (ushort)EFX_NetworkAdapter.NumRSSQueuesNdis6Default;
        }

        /// <summary>
        /// Treats a stored mode word as default only for two fixed (default, stored) pairs: 49152
        /// with 16665, and 32768 with 586. Every other pair returns false. For example, (32768,
        /// 586) gives true, and (49152, 49152) gives false.
        /// </summary>
        private bool IsIrqBalanceDefault(uint mkconfigDef, uint config)
        {
            if ((mkconfigDef == 49152u) &&
                (config == 16665u))
            {
                return true;
            }
            else if ((mkconfigDef == 32768u) &&
                (config == 586u))
            {
                return true;
            }
            else return false;
        }

        /// <summary>
        /// Recomputed on every read; no result is cached.
        /// </summary>
        public bool IsDefault { get { return IsNdis6Default(); } }

        /// <summary>
        /// First ANDs together the settings that are always compared. It then adds each
        /// feature-gated group only when this object's mask supports it, so a setting of an
        /// unsupported feature can hold any value without changing the result.
        /// </summary>
        private bool IsNdis6Default()
        {
            bool ret;

            // These settings are checked whatever features are present. Frame length must be
            // exactly JumboPacketNdis6Default (1518), the value that SetNdis6Default writes.
            ret = (Ipv4Offload == EFX_NetworkAdapter.IPChksumOffv4Ndis6Default) &&
                (Tcpv4Offload == EFX_NetworkAdapter.TCPChksumOffv4Ndis6Default) &&
                (Udpv4Offload == EFX_NetworkAdapter.UDPChksumOffv4Ndis6Default) &&
                (Tcpv6Offload == EFX_NetworkAdapter.TCPChksumOffv6Ndis6Default) &&
                (Udpv6Offload == EFX_NetworkAdapter.UDPChksumOffv6Ndis6Default) &&
                (Lsov2Ipv4 == EFX_NetworkAdapter.LSOv2IPv4Ndis6Default) &&
                (Lsov2Ipv6 == EFX_NetworkAdapter.LSOv2IPv6Ndis6Default) &&
                (FlowControl == EFX_NetworkAdapter.FlowControlNdis6Default) &&
                (FrameLength == EFX_NetworkAdapter.JumboPacketNdis6Default) &&
                (SpeedDuplex == EFX_NetworkAdapter.SpeedDuplexNdis6Default) &&
                (InterruptModeration == EFX_NetworkAdapter.InterruptModerationNdis6Default) &&
                (ModerationTime == EFX_NetworkAdapter.InterruptModerationTimeNdis6Default);
            // The LRO fields are compared with whichever default pair SetNdis6Default would have
            // written for this adapter.
            if (SupportsRsc)
            {
                ret = ret && (LroIpv4 == EFX_NetworkAdapter.RSCIPv4Ndis6Default) &&
                    (LroIpv6 == EFX_NetworkAdapter.RSCIPv6Ndis6Default);
            }
            else
            {
                ret = ret && (LroIpv4 == EFX_NetworkAdapter.LROIPv4Ndis6Default) &&
                    (LroIpv6 == EFX_NetworkAdapter.LROIPv6Ndis6Default);
            }
            // Compares the raw field, not the gated property, but only when the feature is
            // supported.
            if (SupportsFlowControlAutoNegotiation)
            {
                ret = ret &&
                      (_flowControlAutoNegotiation == EFX_NetworkAdapter.FlowControlAutoNegotiationNdis6Default);
            }
            // SupportsWakeOn already requires Ndis6, so wake settings never affect the result on
            // an adapter that is not NDIS 6.
            if (SupportsWakeOn)
            {
                ret = ret &&
                      (WakeOnMagicPacket == EFX_NetworkAdapter.WakeOnMagicPacketNdis6Default) &&
                      (WakeOnPattern == EFX_NetworkAdapter.WakeOnPatternNdis6Default);
            }
            // Requires NDIS 6.20 or later, so on 6.0 or 6.10 the sleep and PM offload settings are
            // ignored.
            if (SupportsPM6_2)
            {
                ret = ret &&
                    (DeviceSleepOnDisconnect == EFX_NetworkAdapter.DeviceSleepOnDisconnectNdis6Default) &&
                    (PMARPOffload == EFX_NetworkAdapter.PMARPOffloadNdis6Default) &&
                    (PMNSOffload == EFX_NetworkAdapter.PMNSOffloadNdis6Default);
            }
            if (SupportsRss)
            {
                ret = ret &&
                    (Rss == EFX_NetworkAdapter.RSSNdis6Default);
            }
            if (SupportsRssAlgorithm)
            {
                ret = ret &&
                    (RssAlgorithm == EFX_NetworkAdapter.RssAlgorithmNdis6Default);
            }
            // Compares the private field directly. The NumaNodeId property would return 0xffff
            // when unsupported, but this branch runs only when the feature is supported.
            if (SupportsNumaNodeId)
            {
                ret = ret && (_numaNodeId == EFX_NetworkAdapter.NumaNodeIdNdis6Default);
            }
            if (SupportsAdaptiveModeration)
            {
                ret = ret && (_adaptiveModeration == EFX_NetworkAdapter.AdaptiveInterruptModerationNdis6Default);
            }
            // Vmq and VmqFilter are checked as one group behind the single Vmq mask bit.
            if (SupportsVmq)
            {
                ret = ret && (Vmq == EFX_NetworkAdapter.VMQNdis6Default) &&
                    (VmqFilter == EFX_NetworkAdapter.VMQVlanFilteringNdis6Default);
            }
            if (SupportsRssQueueCount)
            {
                ret = ret && (RssQueueCount == EFX_NetworkAdapter.RssQueueCountNdis6Default);
            }
            if (SupportsMaxRssProcessors)
            {
                ret = ret && (MaxRssProcessors == EFX_NetworkAdapter.MaxRssProcessorsNdis6Default);
            }
            // Only the fixed pairs listed in IsIrqBalanceDefault count as default here.
            if (SupportsRssMode)
            {
                ret = ret && IsIrqBalanceDefault(EFX_NetworkAdapter.IRQBalanceNdis6Default, RssMode);
            }
            if (SupportsRssProfile)
            {
                ret = ret && (RssProfile == EFX_NetworkAdapter.RssProfileNdis6Default);
            }
            // The RssMinProc bit gates the base processor group and the base processor number
            // together, and both must match their defaults.
            if (SupportsRssMinProc)
            {
                ret = ret &&
                      (RssBaseProcGroup == EFX_NetworkAdapter.RssBaseProcGroupNdis6Default) &&
                      (RssBaseProcNumber == EFX_NetworkAdapter.RssBaseProcNumberNdis6Default);
            }
            if (SupportsRssMaxProc)
            {
                ret = ret && (RssMaxProcGroup == EFX_NetworkAdapter.RssMaxProcGroupNdis6Default) &&
                      (RssMaxProcNumber == EFX_NetworkAdapter.RssMaxProcNumberNdis6Default);
            }
            if (SupportsNumRssQueues)
            {
                ret = ret &&
                    (NumRssQueues == EFX_NetworkAdapter.NumRSSQueuesNdis6Default);
            }

            return ret;
        }

        #endregion

        #region get and set universal conditional controls

        /// <summary>
        /// Reading returns false when the feature is unsupported, whatever the field holds. Writing
        /// is ignored when unsupported, so a value set on such an adapter is silently dropped.
        /// </summary>
        public bool FlowControlAutoNegotiation
        {
            get
            {
                if (!SupportsFlowControlAutoNegotiation)
                {
                    return false;
                }
                return _flowControlAutoNegotiation;
            }
            set
            {
                if (SupportsFlowControlAutoNegotiation)
                {
                    _flowControlAutoNegotiation = value;
                }
            }
        }

        /// <summary>
        /// Follows the same gating rule as FlowControlAutoNegotiation: false on read and no change
        /// on write when adaptive moderation is unsupported.
        /// </summary>
        public bool AdaptiveModeration
        {
            get
            {
                if (!SupportsAdaptiveModeration)
                {
                    return false;
                }
                return _adaptiveModeration;
            }
            set
            {
                if (SupportsAdaptiveModeration)
                {
                    _adaptiveModeration = value;
                }
            }
        }

        /// <summary>
        /// When NUMA node support is absent, reading returns 0xffff cast to the enum and writes are
        /// discarded.
        /// </summary>
        public EFX_NetworkAdapter.NumaNodeIdEnum NumaNodeId
        {
            get
            {
                if (!SupportsNumaNodeId)
                {
                    return (EFX_NetworkAdapter.NumaNodeIdEnum)0xffff;
                }
                return _numaNodeId;
            }
            set
            {
                if (SupportsNumaNodeId)
                {
                    _numaNodeId = value;
                }
            }
        }

        #endregion

        #region per field equality testing code

        /// <summary>
        /// Each helper from here down compares one setting with no support check and reads af
        /// directly, so a null af throws NullReferenceException. Equals and Differences decide
        /// which helpers apply.
        /// </summary>
        public bool Ipv4Equal(AdapterFeatureSet af)
        {
            return af.Ipv4Offload == this.Ipv4Offload;
        }

        public bool Tcpv4Equal(AdapterFeatureSet af)
        {
            return af.Tcpv4Offload == this.Tcpv4Offload;
        }

        public bool Udpv4Equal(AdapterFeatureSet af)
        {
            return af.Udpv4Offload == this.Udpv4Offload;
        }

        public bool Tcpv6Equal(AdapterFeatureSet af)
        {
            return af.Tcpv6Offload == this.Tcpv6Offload;
        }

        public bool Udpv6Equal(AdapterFeatureSet af)
        {
            return af.Udpv6Offload == this.Udpv6Offload;
        }

        public bool LroIpv4Equal(AdapterFeatureSet af)
        {
            return af.LroIpv4 == this.LroIpv4;
        }

        public bool LroIpv6Equal(AdapterFeatureSet af)
        {
            return af.LroIpv6 == this.LroIpv6;
        }

        public bool Lsov1Ipv4Equal(AdapterFeatureSet af)
        {
            return af.Lsov1Ipv4 == this.Lsov1Ipv4;
        }

        public bool Lsov2Ipv4Equal(AdapterFeatureSet af)
        {
            return af.Lsov2Ipv4 == this.Lsov2Ipv4;
        }

        public bool Lsov2Ipv6Equal(AdapterFeatureSet af)
        {
            return af.Lsov2Ipv6 == this.Lsov2Ipv6;
        }

        /// <summary>
        /// Compares the raw fields and so bypasses the gate in the FlowControlAutoNegotiation
        /// property. Equals and Differences call it only when the feature is supported.
        /// </summary>
        public bool FlowControlAutoNegotiationEqual(AdapterFeatureSet af)
        {
            return af._flowControlAutoNegotiation == this._flowControlAutoNegotiation;
        }

        public bool FlowControlEqual(AdapterFeatureSet af)
        {
            return af.FlowControl == this.FlowControl;
        }

        public bool FrameLengthEqual(AdapterFeatureSet af)
        {
            return af.FrameLength == this.FrameLength;
        }

        public bool SpeedDuplexEqual(AdapterFeatureSet af)
        {
            return af.SpeedDuplex == this.SpeedDuplex;
        }

        public bool WakeOnMagicPacketEqual(AdapterFeatureSet af)
        {
            return af.WakeOnMagicPacket == this.WakeOnMagicPacket;
        }

        public bool WakeOnPatternEqual(AdapterFeatureSet af)
        {
            return af.WakeOnPattern == this.WakeOnPattern;
        }

        public bool DeviceSleepOnDisconnectEqual(AdapterFeatureSet af)
        {
            return af.DeviceSleepOnDisconnect == this.DeviceSleepOnDisconnect;
        }

        public bool RssEqual(AdapterFeatureSet af)
        {
            return af.Rss == Rss;
        }

        /// <summary>
        /// Compares only two bits of the mode word: bit 16384 and bit 8. Both bits must match for
        /// the modes to count as equal. For example, 16392 and 16384 share bit 16384 but differ in
        /// bit 8, so they are not equal. No other bit of
        /// RssMode is ever looked at here.
        /// </summary>
        public bool RssModeEqual(AdapterFeatureSet af)
        {
            // For example, 16392 (16384+8) and 24584 (16384+8192+8) count as equal, because both
            // have bits 16384 and 8 set and bit 8192 is ignored.
            return ((af.RssMode & 16384u) ==
                    (RssMode & 16384u)) &&
                   ((af.RssMode & 8u) ==
                    (RssMode & 8u));
        }

        /// <summary>
        /// Two settings form one comparison here, so a mismatch in either or both adds only one to
        /// Differences.
        /// </summary>
        public bool VmqModeEqual(AdapterFeatureSet af)
        {
            return af.Vmq == Vmq && af.VmqFilter == VmqFilter;
        }

        public bool MaxRssProcessorEqual(AdapterFeatureSet af)
        {
            return af.MaxRssProcessors == MaxRssProcessors;
        }

        public bool RssQueueCountEqual(AdapterFeatureSet af)
        {
            return af.RssQueueCount == RssQueueCount;
        }

        public bool NumRssQueuesEqual(AdapterFeatureSet af)
        {
            return af.NumRssQueues == NumRssQueues;
        }

        public bool AdaptiveModerationEqual(AdapterFeatureSet af)
        {
            // Compares the raw fields, like FlowControlAutoNegotiationEqual; callers apply the
            // SupportsAdaptiveModeration gate.
            return af._adaptiveModeration == this._adaptiveModeration;
        }

        public bool InterruptModerationEqual(AdapterFeatureSet af)
        {
            return af.InterruptModeration == this.InterruptModeration;
        }

        public bool ModerationTimeEqual(AdapterFeatureSet af)
        {
            return af.ModerationTime == this.ModerationTime;
        }

        public bool NumaNodeIdEqual(AdapterFeatureSet af)
        {
            // Compares the raw fields, so the 0xffff value reported by the NumaNodeId property
            // never takes part.
            return af._numaNodeId == this._numaNodeId;
        }

        public bool PMARPOffloadEqual(AdapterFeatureSet af)
        {
            return af.PMARPOffload == this.PMARPOffload;
        }

        public bool PMNSOffloadEqual(AdapterFeatureSet af)
        {
            return af.PMNSOffload == this.PMNSOffload;
        }

        public bool RssProfileEqual(AdapterFeatureSet af)
        {
            return af.RssProfile == RssProfile;
        }

        public bool RssAlgorithmEqual(AdapterFeatureSet af)
        {
            return af.RssAlgorithm == RssAlgorithm;
        }

        public bool RssBaseProcGroupEqual(AdapterFeatureSet af)
        {
            return af.RssBaseProcGroup == RssBaseProcGroup;
        }

        public bool RssBaseProcNumberEqual(AdapterFeatureSet af)
        {
            return af.RssBaseProcNumber == RssBaseProcNumber;
        }

        public bool RssMaxProcGroupEqual(AdapterFeatureSet af)
        {
            return af.RssMaxProcGroup == RssMaxProcGroup;
        }

        public bool RssMaxProcNumberEqual(AdapterFeatureSet af)
        {
            return af.RssMaxProcNumber == RssMaxProcNumber;
        }

        #endregion

        #region equality testing

        /// <summary>
        /// Only the type of obj is checked. Which groups are compared is decided by this object's
        /// Ndis6 flag and feature mask, never by obj's.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || !(obj is Velnedor.Sam.AdapterFeatureSet))
            {
                return false;
            }

            // After the type test above, this cast cannot produce null.
            AdapterFeatureSet af = obj as Velnedor.Sam.AdapterFeatureSet;
            bool ret = true;

            // On NDIS 6 this block compares the IPv6 group, LSOv2 for IPv4, and the wake and PM
            // groups where supported. Otherwise it compares only LSOv1 for IPv4.
            if (Ndis6)
            {
                if (SupportsIPv6)
                {
                    ret = ret && Tcpv6Equal(af) &&
                        Udpv6Equal(af) &&
                        LroIpv6Equal(af) &&
                        Lsov2Ipv6Equal(af);
                }
                ret = ret &&
                    Lsov2Ipv4Equal(af);
                if (SupportsWakeOn)
                {
                    ret = ret &&
                        WakeOnMagicPacketEqual(af) &&
                        WakeOnPatternEqual(af);
                }
                if (SupportsPM6_2)
                {
                    // In Equals the PM group covers the ARP and NS offload flags.
                    ret = ret && (PMARPOffloadEqual(af) && PMNSOffloadEqual(af));
                }
            }
            else
            {
                ret = ret &&
                    Lsov1Ipv4Equal(af);
            }
            // Each optional group is ANDed in only when this object supports it, in the same
            // pattern as IsNdis6Default.
            if (SupportsRss)
            {
                ret = ret && RssEqual(af);
            }
            if (SupportsRssAlgorithm)
            {
                ret = ret && RssAlgorithmEqual(af);
            }
            if (SupportsAdaptiveModeration)
            {
                ret = ret && AdaptiveModerationEqual(af);
            }
            if (SupportsFlowControlAutoNegotiation)
            {
                ret = ret && FlowControlAutoNegotiationEqual(af);
            }
            if (SupportsNumaNodeId)
            {
                ret = ret && NumaNodeIdEqual(af);
            }
            if (SupportsVmq)
            {
                ret = ret && VmqModeEqual(af);
            }
            if (SupportsMaxRssProcessors)
            {
                ret = ret && MaxRssProcessorEqual(af);
            }
            if (SupportsRssQueueCount)
            {
                ret = ret && RssQueueCountEqual(af);
            }
            if (SupportsRssMode)
            {
                ret = ret && RssModeEqual(af);
            }
            if (SupportsRssProfile)
            {
                ret = ret && RssProfileEqual(af);
            }
            if (SupportsRssMinProc)
            {
                ret = ret && RssBaseProcGroupEqual(af) && RssBaseProcNumberEqual(af);
            }
            if (SupportsRssMaxProc)
            {
                ret = ret && RssMaxProcGroupEqual(af) && RssMaxProcNumberEqual(af);
            }
            if (SupportsNumRssQueues)
            {
                ret = ret && NumRssQueuesEqual(af);
            }
            // The ungated settings come last. Because && short-circuits, once ret is false none of
            // the remaining helpers run.
            ret = ret &&
                Ipv4Equal(af) &&
                Tcpv4Equal(af) &&
                Udpv4Equal(af) &&
                LroIpv4Equal(af) &&
                FlowControlEqual(af) &&
                FrameLengthEqual(af) &&
                SpeedDuplexEqual(af) &&
                InterruptModerationEqual(af) &&
                ModerationTimeEqual(af);

            return ret;
        }

        #endregion

        #region differences counting

        /// <summary>
        /// Turns a comparison into 0 when equal and 1 when not, so each helper adds at most one to
        /// the count.
        /// </summary>
        private int CountIfNot(bool b)
        {
            if (!b)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Count the total number of differences between this AdapterFeatureSet object vs. the given one.
        /// </summary>
        /// <param name="af">against the given one</param>
        /// <returns>number of differences</returns>
        public int Differences(AdapterFeatureSet af)
        {
            // Each gated group is counted only when this object's mask supports it. For example,
            // with SupportsRssMode set, two snapshots that differ in FrameLength and in bit 8 of
            // RssMode give 2. If they differ only in RssMode bits other than 16384 and 8, they
            // give 0.
            int ret = 0;

            ret = ret + CountIfNot(Ipv4Equal(af));
            ret = ret + CountIfNot(Tcpv4Equal(af));
            ret = ret + CountIfNot(Udpv4Equal(af));
            // SupportsIPv6 already requires Ndis6, so these four settings are counted only on NDIS
            // 6 adapters.
            if (SupportsIPv6)
            {
                ret = ret + CountIfNot(Tcpv6Equal(af));
                ret = ret + CountIfNot(Udpv6Equal(af));
                ret = ret + CountIfNot(LroIpv6Equal(af));
                ret = ret + CountIfNot(Lsov2Ipv6Equal(af));
            }
            // Exactly one of the two IPv4 LSO flags is counted, chosen by this object's Ndis6
            // flag.
            if (!Ndis6)
            {
                ret = ret + CountIfNot(Lsov1Ipv4Equal(af));
            }
            else
            {
                ret = ret + CountIfNot(Lsov2Ipv4Equal(af));
            }
            ret = ret + CountIfNot(LroIpv4Equal(af));
            if (SupportsFlowControlAutoNegotiation)
            {
                ret = ret + CountIfNot(FlowControlAutoNegotiationEqual(af));
            }
            ret = ret + CountIfNot(FlowControlEqual(af));
            ret = ret + CountIfNot(FrameLengthEqual(af));
            ret = ret + CountIfNot(SpeedDuplexEqual(af));
            if (SupportsWakeOn)
            {
                ret = ret + CountIfNot(WakeOnMagicPacketEqual(af));
                ret = ret + CountIfNot(WakeOnPatternEqual(af));
            }
            // The PM group counts three settings: DeviceSleepOnDisconnect, ARP offload and NS
            // offload.
            if (SupportsPM6_2)
            {
                ret = ret + CountIfNot(DeviceSleepOnDisconnectEqual(af));
                ret = ret + CountIfNot(PMARPOffloadEqual(af));
                ret = ret + CountIfNot(PMNSOffloadEqual(af));
            }
            if (SupportsRss)
            {
                ret = ret + CountIfNot(RssEqual(af));
            }
            if (SupportsRssAlgorithm)
            {
                ret = ret + CountIfNot(RssAlgorithmEqual(af));
            }
            if (SupportsAdaptiveModeration)
            {
                ret = ret + CountIfNot(AdaptiveModerationEqual(af));
            }
            ret = ret + CountIfNot(InterruptModerationEqual(af));
            ret = ret + CountIfNot(ModerationTimeEqual(af));
            if (SupportsNumaNodeId)
            {
                ret = ret + CountIfNot(NumaNodeIdEqual(af));
            }
            // VmqModeEqual covers Vmq and VmqFilter together, so they add at most one.
            if (SupportsVmq)
            {
                ret = ret + CountIfNot(VmqModeEqual(af));
            }
            if (SupportsRssQueueCount)
            {
                ret = ret + CountIfNot(RssQueueCountEqual(af));
            }
            if (SupportsMaxRssProcessors)
            {
                ret = ret + CountIfNot(MaxRssProcessorEqual(af));
            }
            if (SupportsRssMode)
            {
                ret = ret + CountIfNot(RssModeEqual(af));
            }
            if (SupportsRssProfile)
            {
                ret = ret + CountIfNot(RssProfileEqual(af));
            }
            // The base group and number are counted separately, so this group can add 0, 1 or 2.
            // The same holds for the maximum processor pair below.
            if (SupportsRssMinProc)
            {
                ret = ret + CountIfNot(RssBaseProcGroupEqual(af)) + CountIfNot(RssBaseProcNumberEqual(af));
            }
            if (SupportsRssMaxProc)
            {
                ret = ret + CountIfNot(RssMaxProcGroupEqual(af)) + CountIfNot(RssMaxProcNumberEqual(af));
            }
            if (SupportsNumRssQueues)
            {
                ret = ret + CountIfNot(NumRssQueuesEqual(af));
            }

            return ret;
        }

        #endregion

        #region GetHashCode

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

        #region Wake-on-LAN and PM offload on AdapterFeatureSet

        /// <summary>
        /// Folds the two wake flags into one checkbox state: both on gives Checked, both off gives
        /// Unchecked, and one of each gives Indeterminate.
        /// </summary>
        public System.Windows.Forms.CheckState WakeOnState
        {
            get
            {
                if ((WakeOnMagicPacket == true) && (WakeOnPattern == true))
                {
                    return System.Windows.Forms.CheckState.Checked;
                }
                else if ((WakeOnMagicPacket == false) && (WakeOnPattern == false))
                {
                    return System.Windows.Forms.CheckState.Unchecked;
                }
                else
                {
                    return System.Windows.Forms.CheckState.Indeterminate;
                }
            }
            set
            {
                // Setting Indeterminate changes nothing. Checked or Unchecked writes the same
                // value to both flags, so the next read returns a definite state.
                if (value != System.Windows.Forms.CheckState.Indeterminate)
                {
                    WakeOnMagicPacket = WakeOnPattern = (value == System.Windows.Forms.CheckState.Checked);
                }
            }
        }

        /// <summary>
        /// Folds ARP and NS offload into one state in the same way; DeviceSleepOnDisconnect is not
        /// part of it.
        /// </summary>
        public System.Windows.Forms.CheckState PMOffloadState
        {
            get
            {
                if ((PMARPOffload == true) && (PMNSOffload == true))
                {
                    return System.Windows.Forms.CheckState.Checked;
                }
                else if ((PMARPOffload == false) && (PMNSOffload == false))
                {
                    return System.Windows.Forms.CheckState.Unchecked;
                }
                else
                {
                    return System.Windows.Forms.CheckState.Indeterminate;
                }
            }
            set
            {
                if (value != System.Windows.Forms.CheckState.Indeterminate)
                {
                    PMARPOffload = PMNSOffload = (value == System.Windows.Forms.CheckState.Checked);
                }
            }
        }

        /// <summary>
        /// Empty unless the two wake flags differ. Then it is one header line plus one line per
        /// flag, with each flag's wording taken from Utilities.EnabledStr.
        /// </summary>
        public string WakeOnStr
        {
            get
            {
                if (WakeOnState != System.Windows.Forms.CheckState.Indeterminate)
                {
                    return string.Empty;
                }
                StringBuilder sb = new StringBuilder();

                sb.AppendLine("Standby state");
                sb.AppendLine(" \"Wake on magic packet\" is " +
                    Utilities.EnabledStr(WakeOnMagicPacket, false));
                sb.AppendLine(" \"Wake on pattern\" is " +
                    Utilities.EnabledStr(WakeOnPattern, false));
                return sb.ToString();
            }
        }

        /// <summary>
        /// Empty unless ARP and NS offload differ. Otherwise it is built the same way as WakeOnStr.
        /// </summary>
        public string PMOffloadStr
        {
            get
            {
                if (PMOffloadState != System.Windows.Forms.CheckState.Indeterminate)
                {
                    return string.Empty;
                }
                StringBuilder sb = new StringBuilder();

                sb.AppendLine("PM offload state");
                sb.AppendLine(" \"ARP offload\" is " +
                    Utilities.EnabledStr(PMARPOffload, false));
                sb.AppendLine(" \"NS offload\" is " +
                    Utilities.EnabledStr(PMNSOffload, false));
                return sb.ToString();
            }
        }

        #endregion

        #region checksum and TCP/UDP large send offload on AdapterFeatureSet

        /// <summary>
        /// _Disabled maps to Unchecked and _TxRxEnabled maps to Checked. A partial mode such as
        /// _RxEnabled reads as Indeterminate.
        /// </summary>
        public System.Windows.Forms.CheckState IpOffloadState
        {
            get
            {
                if (Ipv4Offload == EFX_NetworkAdapter.IPChksumOffv4Enum._Disabled)
                {
                    return System.Windows.Forms.CheckState.Unchecked;
                }
                else if (Ipv4Offload == EFX_NetworkAdapter.IPChksumOffv4Enum._TxRxEnabled)
                {
                    return System.Windows.Forms.CheckState.Checked;
                }
                else
                {
                    return System.Windows.Forms.CheckState.Indeterminate;
                }
            }
            set
            {
                // Only the two full modes can be written here, and setting Indeterminate leaves
                // any partial mode already stored in place.
                if (value != System.Windows.Forms.CheckState.Indeterminate)
                {
                    Ipv4Offload = (value == System.Windows.Forms.CheckState.Checked) ?
                        EFX_NetworkAdapter.IPChksumOffv4Enum._TxRxEnabled :
                        EFX_NetworkAdapter.IPChksumOffv4Enum._Disabled;
                }
            }
        }

        /// <summary>
        /// Built only in the Indeterminate case. The header format is filled with the IP name.
        /// _RxEnabled then gets the receive-only wording, and every other partial value gets the
        /// transmit-only wording.
        /// </summary>
        public string IpOffloadStr
        {
            get
            {
                if (IpOffloadState != System.Windows.Forms.CheckState.Indeterminate)
                {
                    return string.Empty;
                }

                StringBuilder sb = new StringBuilder();

                sb.AppendFormat(Resources.strChecksumOffloadState, Resources.strIP);
                if (Ipv4Offload == EFX_NetworkAdapter.IPChksumOffv4Enum._RxEnabled)
                {
                    sb.AppendFormat(Resources.strChecksumsAreVerifiedOnReceiptButNotGeneratedOnTransmitFmt, Resources.strIPv4);
                }
                else
                {
                    sb.AppendFormat(Resources.strChecksumsAreGeneratedOnTransmitButNotVerifiedOnReceiptFmt, Resources.strIPv4);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Without IPv6 support only Tcpv4Offload counts. With it, both protocols must be _Disabled
        /// for Unchecked or both _TxRxEnabled for Checked. For example, v4 _TxRxEnabled with v6
        /// _Disabled gives Indeterminate.
        /// </summary>
        public System.Windows.Forms.CheckState TcpOffloadState
        {
            get
            {
                if (!SupportsIPv6)
                {
                    if (Tcpv4Offload == EFX_NetworkAdapter.TCPChksumOffv4Enum._Disabled)
                    {
                        return System.Windows.Forms.CheckState.Unchecked;
                    }
                    else if (Tcpv4Offload == EFX_NetworkAdapter.TCPChksumOffv4Enum._TxRxEnabled)
                    {
                        return System.Windows.Forms.CheckState.Checked;
                    }
                    else
                    {
                        return System.Windows.Forms.CheckState.Indeterminate;
                    }
                }
                if ((Tcpv4Offload == EFX_NetworkAdapter.TCPChksumOffv4Enum._Disabled) &&
                    (Tcpv6Offload == EFX_NetworkAdapter.TCPChksumOffv6Enum._Disabled))
                {
                    return System.Windows.Forms.CheckState.Unchecked;
                }
                else if ((Tcpv4Offload == EFX_NetworkAdapter.TCPChksumOffv4Enum._TxRxEnabled) &&
                    (Tcpv6Offload == EFX_NetworkAdapter.TCPChksumOffv6Enum._TxRxEnabled))
                {
                    return System.Windows.Forms.CheckState.Checked;
                }
                else
                {
                    return System.Windows.Forms.CheckState.Indeterminate;
                }
            }
            set
            {
                if (value == System.Windows.Forms.CheckState.Indeterminate)
                {
                    return;
                }
                // Tcpv6Offload is written only when IPv6 is supported and is otherwise left
                // untouched.
                Tcpv4Offload = (value == System.Windows.Forms.CheckState.Checked) ?
                    EFX_NetworkAdapter.TCPChksumOffv4Enum._TxRxEnabled :
                    EFX_NetworkAdapter.TCPChksumOffv4Enum._Disabled;
                if (SupportsIPv6)
                {
                    Tcpv6Offload = (value == System.Windows.Forms.CheckState.Checked) ?
                        EFX_NetworkAdapter.TCPChksumOffv6Enum._TxRxEnabled :
                        EFX_NetworkAdapter.TCPChksumOffv6Enum._Disabled;
                }
            }
        }

        /// <summary>
        /// Appends the header, then one line for TCPv4 and, with IPv6 support, one line for TCPv6.
        /// A value outside the four listed cases appends nothing for that protocol.
        /// </summary>
        public string TcpOffloadStr
        {
            get
            {
                if (TcpOffloadState != System.Windows.Forms.CheckState.Indeterminate)
                {
                    return string.Empty;
                }

                StringBuilder sb = new StringBuilder();

                sb.AppendFormat(Resources.strChecksumOffloadState, Resources.strTCP);
                switch (Tcpv4Offload)
                {
                    case EFX_NetworkAdapter.TCPChksumOffv4Enum._Disabled:
                        sb.AppendFormat(Resources.strChecksumOffloadingIsDisabledFmt, Resources.strTCPv4);
                        break;
                    case EFX_NetworkAdapter.TCPChksumOffv4Enum._RxEnabled:
                        sb.AppendFormat(Resources.strChecksumsAreVerifiedOnReceiptButNotGeneratedOnTransmitFmt, Resources.strTCPv4);
                        break;
                    case EFX_NetworkAdapter.TCPChksumOffv4Enum._TxEnabled:
                        sb.AppendFormat(Resources.strChecksumsAreGeneratedOnTransmitButNotVerifiedOnReceiptFmt, Resources.strTCPv4);
                        break;
                    case EFX_NetworkAdapter.TCPChksumOffv4Enum._TxRxEnabled:
                        sb.AppendFormat(Resources.strChecksumsAreGeneratedOnTransmitAndVerifiedOnReceiptFmt, Resources.strTCPv4);
                        break;
                }
                if (SupportsIPv6)
                {
                    switch (Tcpv6Offload)
                    {
                        case EFX_NetworkAdapter.TCPChksumOffv6Enum._Disabled:
                            sb.AppendFormat(Resources.strChecksumOffloadingIsDisabledFmt, Resources.strTCPv6);
                            break;
                        case EFX_NetworkAdapter.TCPChksumOffv6Enum._RxEnabled:
                            sb.AppendFormat(Resources.strChecksumsAreVerifiedOnReceiptButNotGeneratedOnTransmitFmt, Resources.strTCPv6);
                            break;
                        case EFX_NetworkAdapter.TCPChksumOffv6Enum._TxEnabled:
                            sb.AppendFormat(Resources.strChecksumsAreGeneratedOnTransmitButNotVerifiedOnReceiptFmt, Resources.strTCPv6);
                            break;
                        case EFX_NetworkAdapter.TCPChksumOffv6Enum._TxRxEnabled:
                            sb.AppendFormat(Resources.strChecksumsAreGeneratedOnTransmitAndVerifiedOnReceiptFmt, Resources.strTCPv6);
                            break;
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Follows the same rules as TcpOffloadState, applied to the UDP checksum modes.
        /// </summary>
        public System.Windows.Forms.CheckState UdpOffloadState
        {
            get
            {
                if (!SupportsIPv6)
                {
                    if (Udpv4Offload == EFX_NetworkAdapter.UDPChksumOffv4Enum._Disabled)
                    {
                        return System.Windows.Forms.CheckState.Unchecked;
                    }
                    else if (Udpv4Offload == EFX_NetworkAdapter.UDPChksumOffv4Enum._TxRxEnabled)
                    {
                        return System.Windows.Forms.CheckState.Checked;
                    }
                    else
                    {
                        return System.Windows.Forms.CheckState.Indeterminate;
                    }
                }
                if ((Udpv4Offload == EFX_NetworkAdapter.UDPChksumOffv4Enum._Disabled) &&
                    (Udpv6Offload == EFX_NetworkAdapter.UDPChksumOffv6Enum._Disabled))
                {
                    return System.Windows.Forms.CheckState.Unchecked;
                }
                else if ((Udpv4Offload == EFX_NetworkAdapter.UDPChksumOffv4Enum._TxRxEnabled) &&
                    (Udpv6Offload == EFX_NetworkAdapter.UDPChksumOffv6Enum._TxRxEnabled))
                {
                    return System.Windows.Forms.CheckState.Checked;
                }
                else
                {
                    return System.Windows.Forms.CheckState.Indeterminate;
                }
            }
            set
            {
                if (value == System.Windows.Forms.CheckState.Indeterminate)
                {
                    return;
                }
                Udpv4Offload = (value == System.Windows.Forms.CheckState.Checked) ?
                    EFX_NetworkAdapter.UDPChksumOffv4Enum._TxRxEnabled :
                    EFX_NetworkAdapter.UDPChksumOffv4Enum._Disabled;
                // Udpv6Offload is written only when IPv6 is supported, matching the fields the
                // getter reads.
                if (SupportsIPv6)
                {
                    Udpv6Offload = (value == System.Windows.Forms.CheckState.Checked) ?
                        EFX_NetworkAdapter.UDPChksumOffv6Enum._TxRxEnabled :
                        EFX_NetworkAdapter.UDPChksumOffv6Enum._Disabled;
                }
            }
        }

        /// <summary>
        /// Built like TcpOffloadStr: a header, a UDPv4 line, and a UDPv6 line only when IPv6 is
        /// supported.
        /// </summary>
        public string UdpOffloadStr
        {
            get
            {
                if (UdpOffloadState != System.Windows.Forms.CheckState.Indeterminate)
                {
                    return string.Empty;
                }

                StringBuilder sb = new StringBuilder();

                sb.AppendFormat(Resources.strChecksumOffloadState, Resources.strUDP);
                switch (Udpv4Offload)
                {
                    case EFX_NetworkAdapter.UDPChksumOffv4Enum._Disabled:
                        sb.AppendFormat(Resources.strChecksumOffloadingIsDisabledFmt, Resources.strUDPv4);
                        break;
                    case EFX_NetworkAdapter.UDPChksumOffv4Enum._RxEnabled:
                        sb.AppendFormat(Resources.strChecksumsAreVerifiedOnReceiptButNotGeneratedOnTransmitFmt, Resources.strUDPv4);
                        break;
                    case EFX_NetworkAdapter.UDPChksumOffv4Enum._TxEnabled:
                        sb.AppendFormat(Resources.strChecksumsAreGeneratedOnTransmitButNotVerifiedOnReceiptFmt, Resources.strUDPv4);
                        break;
                    case EFX_NetworkAdapter.UDPChksumOffv4Enum._TxRxEnabled:
                        sb.AppendFormat(Resources.strChecksumsAreGeneratedOnTransmitAndVerifiedOnReceiptFmt, Resources.strUDPv4);
                        break;
                }
                if (SupportsIPv6)
                {
                    switch (Udpv6Offload)
                    {
                        case EFX_NetworkAdapter.UDPChksumOffv6Enum._Disabled:
                            sb.AppendFormat(Resources.strChecksumOffloadingIsDisabledFmt, Resources.strUDPv6);
                            break;
                        case EFX_NetworkAdapter.UDPChksumOffv6Enum._RxEnabled:
                            sb.AppendFormat(Resources.strChecksumsAreVerifiedOnReceiptButNotGeneratedOnTransmitFmt, Resources.strUDPv6);
                            break;
                        case EFX_NetworkAdapter.UDPChksumOffv6Enum._TxEnabled:
                            sb.AppendFormat(Resources.strChecksumsAreGeneratedOnTransmitButNotVerifiedOnReceiptFmt, Resources.strUDPv6);
                            break;
                        case EFX_NetworkAdapter.UDPChksumOffv6Enum._TxRxEnabled:
                            sb.AppendFormat(Resources.strChecksumsAreGeneratedOnTransmitAndVerifiedOnReceiptFmt, Resources.strUDPv6);
                            break;
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// Which fields count depends on this object's flags. On NDIS 6 with IPv6 both LSOv2 flags
        /// count; on NDIS 6 without IPv6 only LSOv2 for IPv4; otherwise only LSOv1 for IPv4. Only
        /// the first case can give Indeterminate.
        /// </summary>
        public System.Windows.Forms.CheckState LsoState
        {
            get
            {
                if (Ndis6)
                {
                    if (SupportsIPv6)
                    {
                        if ((Lsov2Ipv4 == true) && (Lsov2Ipv6 == true))
                        {
                            return System.Windows.Forms.CheckState.Checked;
                        }
                        else if ((Lsov2Ipv4 == false) && (Lsov2Ipv6 == false))
                        {
                            return System.Windows.Forms.CheckState.Unchecked;
                        }
                        else
                        {
                            return System.Windows.Forms.CheckState.Indeterminate;
                        }
                    }
                    else
                    {
                        if (Lsov2Ipv4 == false)
                        {
                            return System.Windows.Forms.CheckState.Unchecked;
                        }
                        else
                        {
                            return System.Windows.Forms.CheckState.Checked;
                        }
                    }
                }
                else
                {
                    if (Lsov1Ipv4 == false)
                    {
                        return System.Windows.Forms.CheckState.Unchecked;
                    }
                    else
                    {
                        return System.Windows.Forms.CheckState.Checked;
                    }
                }
            }
            set
            {
                if (value == System.Windows.Forms.CheckState.Indeterminate)
                {
                    return;
                }
                // The setter writes the same fields the getter reads, so reading right after
                // setting Checked returns Checked.
                bool state = (value == System.Windows.Forms.CheckState.Checked);
                if (Ndis6)
                {
                    if (SupportsIPv6)
                    {
                        Lsov2Ipv6 = state;
                    }
                    Lsov2Ipv4 = state;
                }
                else
                {
                    Lsov1Ipv4 = state;
                }
            }
        }

        /// <summary>
        /// Returns text only when LsoState is Indeterminate, which happens on NDIS 6 with IPv6
        /// support when the two LSOv2 flags differ.
        /// </summary>
        public string LsoStr
        {
            get
            {
                if (LsoState != System.Windows.Forms.CheckState.Indeterminate)
                {
                    return string.Empty;
                }
                StringBuilder sb = new StringBuilder();

                sb.AppendLine("LSO state");
                if (!Ndis6)
                {
                    sb.AppendLine(" LSOv1 for IPv4 is " +
                        Utilities.EnabledStr(Lsov1Ipv4, false));
                }
                else
                {
                    sb.AppendLine(" LSOv2 for IPv4 is " +
                        Utilities.EnabledStr(Lsov2Ipv4, false));

                    if (SupportsIPv6)
                    {
                        sb.AppendLine(" LSOv2 for IPv6 is " +
                            Utilities.EnabledStr(Lsov2Ipv6, false));
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// With IPv6 support the two flags must agree for a definite state. Without it, LroIpv4
        /// alone decides and the result is never Indeterminate.
        /// </summary>
        public System.Windows.Forms.CheckState LroState
        {
            get
            {
                if (SupportsIPv6)
                {
                    if ((LroIpv4 == true) && (LroIpv6 == true))
                    {
                        return System.Windows.Forms.CheckState.Checked;
                    }
                    else if ((LroIpv4 == false) && (LroIpv6 == false))
                    {
                        return System.Windows.Forms.CheckState.Unchecked;
                    }
                    else
                    {
                        return System.Windows.Forms.CheckState.Indeterminate;
                    }
                }
                else
                {
                    if (LroIpv4 == false)
                    {
                        return System.Windows.Forms.CheckState.Unchecked;
                    }
                    else
                    {
                        return System.Windows.Forms.CheckState.Checked;
                    }
                }
            }
            set
            {
                if (value == System.Windows.Forms.CheckState.Indeterminate)
                {
                    return;
                }
                bool state = (value == System.Windows.Forms.CheckState.Checked);
                // LroIpv6 is written only when IPv6 is supported, mirroring the getter.
                if (SupportsIPv6)
                {
                    LroIpv6 = state;
                }
                LroIpv4 = state;
            }
        }

        public string LroStr
        {
            get
            {
                if (LroState != System.Windows.Forms.CheckState.Indeterminate)
                {
                    return string.Empty;
                }
                StringBuilder sb = new StringBuilder();
                string pfx;

                // The label follows SupportsRsc, matching whichever adapter values Refresh stored
                // in these fields.
                pfx = SupportsRsc ? "RSC" : "LRO";

                sb.AppendLine(pfx + " state");
                sb.AppendLine(pfx + " for IPv4 is " +
                    Utilities.EnabledStr(LroIpv4, false));

                if (SupportsIPv6)
                {
                    sb.AppendLine(pfx + " for IPv6 is " +
                        Utilities.EnabledStr(LroIpv6, false));
                }
                return sb.ToString();
            }
        }

        #endregion
    }
}
