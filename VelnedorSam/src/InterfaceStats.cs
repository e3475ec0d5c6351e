/*
 * Gathers a network interface's counters, link state, PHY lane status and board temperatures from
 * several WMI and performance-counter sources into one object of public fields. A caller clears
 * SupportedFeatures with NewStatSet, then passes whichever sources exist to the Update overloads.
 * Each overload returns at once on null; otherwise it ORs in the Support flags for the fields it
 * filled, so Supports and SupportsAnyOf later tell which fields hold data from this round. The
 * counter sources turn two successive samples into byte rates and load figures. Each keeps its own
 * timestamp, but they all share one pair of previous byte counts and the running peaks.
 */
using System;

using Velnedor.WMI.EFX;
using Velnedor.WMI.CIMV2;


namespace Velnedor.Sam
{
	public class InterfaceStats
	{
		public enum PhyType
		{
			Unknown = 0,
			Pm8358 = 1,
			Qt2022c2 = 2,
			Sfx7101 = 3,
			Txc43128 = 4
		}
		/// <summary>
		/// Index into the per-lane arrays (snr, snrMin, snrMax, sync, signal): lane A to D of the
		/// connector's four pairs; MAX is their number.
		/// </summary>
		public enum LaneIndex
		{
			Connector0Pair0,
			Connector0Pair1,
			Connector0Pair2,
			Connector0Pair3,
			MAX
		}
		/// <summary>
		/// PhyFlags covers the low 16 bits, so it also takes in LinkUp, LinkSpeed and LinkTransit.
		/// MacFlags covers bits 20 to 27, which hold Transfer and Load but not DriverState at bit
		/// 28.
		/// </summary>
		[Flags]
		public enum Support
		{
			None = 0,
			PhyFlags = 0xffff,

			LinkUp = 1,
			SNR = 2,//PHY
			Temperature = 4,//PHY
			BER = 8,//PHY
			Sync = 16,//PHY
			Signal = 32, //PHY

			LinkSpeed = 64,
			LinkTransit = 128,

			MacFlags = 0xff << 20,

			Transfer = 1 << 20,
			Load = 1 << 21,
			DriverState = 1 << 28
		}
		/// <summary>
		/// Default for linkReason; no method of this class writes linkReason.
		/// </summary>
		static public readonly UInt16 NoReason = 0xffff;
		/// <summary>
		/// Starting value of snr and snrMin. It lies outside the 1 to 255 range the Sfx7101 update
		/// accepts, so it marks a lane with no reading yet.
		/// </summary>
		static public UInt64 InvalidSNR = 0x10000;

		/// <summary>
		/// Divisor for the load figures. Every source that sets it uses linkSpeed / 800, and the
		/// default equals that for the default linkSpeed of 10000000000. With that divisor,
		/// 625000000 bytes per second gives a load of 50, so a rate of linkSpeed / 8 bytes per
		/// second reads as 100.
		/// </summary>
		public float BytesPer10ms = (float)(1.250e+7);
		
		// values for  tx/rx AVG
		public UInt64 rxBytes;
		public UInt64 txBytes;
		public UInt64 rxPackets;
		public UInt64 txPackets;
		public UInt64 rxBadPackets;// rx_pkts - rx_pkts_ok = bad packets
		public UInt64 txBadPackets;
		public UInt64 rxBytesPerSec;
		public UInt64 txBytesPerSec;
		public UInt64 rxBytesPerSecPeak;
		public UInt64 txBytesPerSecPeak;
		public float rxLoadPC;
		public float txLoadPC;
		public float rxLoadPCPeak;
		public float txLoadPCPeak;

		// last timestamps of each data source
		public UInt64 lastMacTimestamp;
		public UInt64 lastRawTimestamp;
		public UInt64 lastAdapterTimestamp;
		/// <summary>
		/// Shared by the port and port-group updates.
		/// </summary>
		public UInt64 lastPortTimestamp;

		/// <summary>
		/// Byte counts from the last counter sample. They are shared by the raw, MAC, port,
		/// port-group and adapter updates, so each rate is measured against whichever of these ran
		/// last.
		/// </summary>
		public UInt64 lastBytesReceived;
		public UInt64 lastBytesSent;
		
		// values for link up, max speed or flags
		public UInt64 linkSpeed = 10000000000;
		public bool linkUp = true;
		public UInt16 linkReason = NoReason;

		public Support SupportedFeatures;
		public bool driverEnabled = true;

		// value for fiber/phy info
		public PhyType phyType = PhyType.Unknown;
		public string phyName = String.Empty;
		/// <summary>
		/// Per-lane arrays indexed by LaneIndex, 0 to 3 for lanes A to D.
		/// </summary>
		public bool[] sync = new bool[4];
		public UInt64[] snr = new UInt64[] {InvalidSNR, InvalidSNR, InvalidSNR, InvalidSNR};
		/// <summary>
		/// snrMax starts at 0 and snrMin at InvalidSNR, so the first accepted reading becomes both
		/// the maximum and the minimum.
		/// </summary>
		public UInt64[] snrMax = new UInt64[4];
		public UInt64[] snrMin = new UInt64[] { InvalidSNR, InvalidSNR, InvalidSNR, InvalidSNR };
		public UInt64 ber;
		public UInt64 blockErr;
		public bool txError;
		public bool rxError;
		public bool[] signal = new bool[4];

		// temperature in C and F
		public int falconTemperatureC;//cpu temp
		public int falconTemperatureF = 32;
		public int temperatureC;//pcb temp
		public int temperatureF = 32;
		public int tempLimitC;
		public int tempLimitF = 32;

		public string version = String.Empty;

		public InterfaceStats()
		{
		}

		/// <summary>
		/// True only when every bit of flags is set; Supports(Support.None) is always true.
		/// </summary>
		public bool Supports(Support flags)
		{
			return (SupportedFeatures & flags) == flags;
		}

		/// <summary>
		/// True when at least one bit of flags is set; SupportsAnyOf(Support.None) is always false.
		/// </summary>
		public bool SupportsAnyOf(Support flags)
		{
			return ((SupportedFeatures & flags) != (Support)0);
		}

		/// <summary>
		/// With a timestamp at 0, the next update from that source only stores a baseline. Peaks
		/// and the previous byte counts are left as they are.
		/// </summary>
		public void Reset()
		{
			lastMacTimestamp = 0;
			lastRawTimestamp = 0;
			lastPortTimestamp = 0;
			lastAdapterTimestamp = 0;
		}

		/// <summary>
		/// Call before each round of updates. Most Update overloads only OR flags in, so a source
		/// that stops reporting would otherwise keep its flags.
		/// </summary>
		public void NewStatSet()
		{
			SupportedFeatures = Support.None;
		}

		public void Update(NetworkAdapter wna)
		{
			if (wna == null)
				return;

			// A null status leaves both linkUp and the LinkUp flag unchanged; any status other
			// than 2 counts as link down.
			if (!wna.IsNetConnectionStatusNull)
			{
				SupportedFeatures |= Support.LinkUp;
				linkUp = (wna.NetConnectionStatus == 2);
			}
		}
		
		/// <summary>
		/// If current is less than previous, 0 is returned and the rate step is skipped.
		/// </summary>
		private UInt64 SafeSubtract(UInt64 previous, UInt64 current)
		{
			try
			{
				// The checked context turns an unsigned underflow into an OverflowException
				// instead of a wrap. Equal timestamps also give 0, and callers skip a 0
				// difference, so their later division never sees 0.
				return checked(current - previous);
			}
			catch(OverflowException)
			{
				return (0);
			}
		}

		public void Update(System.Diagnostics.PerformanceCounter bandwidth, System.Diagnostics.PerformanceCounter rxb, System.Diagnostics.PerformanceCounter txb, System.Diagnostics.PerformanceCounter rxp, System.Diagnostics.PerformanceCounter txp, out UInt64 currentRxBytes, out UInt64 currentTxBytes)
		{
			// If any counter is missing, both out values are 0 and no field or flag changes.
			if (bandwidth == null || rxb == null || txb == null || rxp == null || txp == null)
			{
				currentTxBytes = currentRxBytes = 0;
				return;
			}
			
			SupportedFeatures |= Support.LinkSpeed | Support.Transfer | Support.Load;
			
			linkSpeed = Utils.ToUlong(bandwidth.RawValue);
			// The UInt64 speed is divided as an integer before conversion to float, so any
			// remainder below 800 is dropped.
			BytesPer10ms = linkSpeed / 800;
			currentRxBytes = rxBytes = Utils.ToUlong(rxb.RawValue);
			currentTxBytes = txBytes = Utils.ToUlong(txb.RawValue);
			rxPackets = Utils.ToUlong(rxp.RawValue);
			txPackets = Utils.ToUlong(txp.RawValue);

			// The calculated values of the byte counters are taken directly as bytes per second.
			// Unlike the WMI sources, this path keeps no timestamp baseline of its own.
			float rx = rxb.NextValue();
			float tx = txb.NextValue();

			// A link speed under 800 makes the divisor 0. The loads then keep their last values,
			// while the rates below still update.
			if (BytesPer10ms != 0)
			{
				rxLoadPC = rx / BytesPer10ms;
				rxLoadPCPeak = Math.Max(rxLoadPC, rxLoadPCPeak);
				txLoadPC = tx / BytesPer10ms;
				txLoadPCPeak = Math.Max(txLoadPC, txLoadPCPeak);
			}
			rxBytesPerSec = Utils.ToUlong(rx);
			txBytesPerSec = Utils.ToUlong(tx);
			rxBytesPerSecPeak = Math.Max(rxBytesPerSec, rxBytesPerSecPeak);
			txBytesPerSecPeak = Math.Max(txBytesPerSec, txBytesPerSecPeak);
		}

		public void Update(PerfRawData_Tcpip_NetworkInterface raw)
		{
			if (raw == null)
				return;
			
			// All of these fields must be present and the frequency nonzero. Otherwise the call
			// returns before touching any field, including the baseline.
			if (raw.IsFrequency_Sys100NSNull || raw.IsTimestamp_PerfTimeNull || raw.IsBytesReceivedPersecNull || raw.IsBytesSentPersecNull || raw.Frequency_Sys100NS == 0)
				return;
			
			SupportedFeatures |= Support.LinkSpeed | Support.Transfer | Support.Load;

			linkSpeed = raw.CurrentBandwidth;
			BytesPer10ms = (linkSpeed / 800);
			rxBytes = raw.BytesReceivedPersec;
			txBytes = raw.BytesSentPersec;
			rxPackets = raw.PacketsReceivedPersec;
			txPackets = raw.PacketsSentPersec;

			// The first sample after construction or Reset only records the baseline below.
			if (lastRawTimestamp != 0)
			{
				UInt64 diff = this.SafeSubtract(lastRawTimestamp, raw.Timestamp_Sys100NS);
				if (diff != 0)
				{
					UInt64 bytesInc = Utils.WrappedDiff(lastBytesReceived, raw.BytesReceivedPersec);
					// Multiplying before dividing keeps precision. With Frequency_Sys100NS
					// 10000000 and a timestamp gap of 20000000, an increase of 5000 bytes gives
					// 5000 * 10000000 / 20000000 = 2500 bytes per second.
					UInt64 br = bytesInc * raw.Frequency_Sys100NS / diff;
	
					UInt64 bytesIncS = Utils.WrappedDiff(lastBytesSent, raw.BytesSentPersec);
					UInt64 bs = bytesIncS * raw.Frequency_Sys100NS / diff;

					if (BytesPer10ms != 0)
					{
						rxLoadPC = (float)br / BytesPer10ms;
						rxLoadPCPeak = Math.Max(rxLoadPC, rxLoadPCPeak);
						txLoadPC = (float)bs / BytesPer10ms;
						txLoadPCPeak = Math.Max(txLoadPC, txLoadPCPeak);
					}

					rxBytesPerSec = br;
					txBytesPerSec = bs;
					rxBytesPerSecPeak = Math.Max(rxBytesPerSec, rxBytesPerSecPeak);
					txBytesPerSecPeak = Math.Max(txBytesPerSec, txBytesPerSecPeak);
				}
			}
			// The baseline is stored even when diff was 0, so a timestamp that went backward
			// restarts measurement from this sample.
			lastRawTimestamp = raw.Timestamp_Sys100NS;
			lastBytesReceived = raw.BytesReceivedPersec;
			lastBytesSent = raw.BytesSentPersec;
		}

		public void Update(EFX_MacXmac mac)
		{
			if (mac == null)
				return;
			
			// This source gives no link speed, so the load uses whatever BytesPer10ms an earlier
			// update left.
			SupportedFeatures |= Support.Transfer | Support.Load;
			
			rxBytes = mac.RxOctets;
			txBytes = mac.TxOctets;
			rxPackets = mac.RxPkts;
			txPackets = mac.TxPkts;
			rxBadPackets = (mac.RxPkts - mac.RxPktsOk);
			// This source gives no transmit error count, so it is reported as 0.
			txBadPackets = 0;
			
			if (lastMacTimestamp != 0)
			{
				UInt64 diff = this.SafeSubtract(lastMacTimestamp, mac.LastUpdate);
				if (diff != 0)
				{
					UInt64 bytesInc	= Utils.WrappedDiff(lastBytesReceived, rxBytes);
					// Same rate scheme as the raw update, with Const.tps in place of the frequency
					// and mac.LastUpdate as the timestamp.
					UInt64 br	= bytesInc * Const.tps / diff;
	
					UInt64 bytesIncS = Utils.WrappedDiff(lastBytesSent, txBytes);
					UInt64 bs = bytesIncS * Const.tps / diff;

					if (BytesPer10ms != 0)
					{
						rxLoadPC = (float)br / BytesPer10ms;
						rxLoadPCPeak = Math.Max(rxLoadPC, rxLoadPCPeak);
						txLoadPC = (float)bs / BytesPer10ms;
						txLoadPCPeak = Math.Max(txLoadPC, txLoadPCPeak);
					}

					rxBytesPerSec = br;
					txBytesPerSec = bs;
					rxBytesPerSecPeak = Math.Max(rxBytesPerSec, rxBytesPerSecPeak);
					txBytesPerSecPeak = Math.Max(txBytesPerSec, txBytesPerSecPeak);
				}
			}
			
			lastMacTimestamp = mac.LastUpdate;
			lastBytesReceived = rxBytes;
			lastBytesSent = txBytes;
		}

		public void Update(EFX_PortGroup group)
		{
			if (group == null)
				return;
			
			// Unlike the MAC and adapter sources, this one also supplies link state and speed, so
			// BytesPer10ms is refreshed before the rate step.
			SupportedFeatures |= Support.LinkUp | Support.LinkSpeed | Support.Transfer | Support.Load;
			
			rxBytes = group.BytesReceived;
			txBytes = group.BytesTransmitted;
			rxPackets = group.FramesReceived;
			txPackets = group.FramesTransmitted;
			rxBadPackets = group.ReceiveErrors;
			txBadPackets = group.TransmitErrors;
			linkUp = group.LinkUp;
			linkSpeed = group.LinkCurrentSpeed;
			BytesPer10ms = linkSpeed / 800;
			
			// lastPortTimestamp and the byte baseline are also written by the single-port update.
			// If a group sample and a port sample are read in turn, each is measured against the
			// other.
			if (lastPortTimestamp != 0)
			{
				UInt64 diff = this.SafeSubtract(lastPortTimestamp, group.LastUpdate);
				if (diff != 0)
				{
					UInt64 bytesInc	= Utils.WrappedDiff(lastBytesReceived, rxBytes);
					UInt64 br = bytesInc * Const.tps / diff;
	
					UInt64 bytesIncS = Utils.WrappedDiff(lastBytesSent, txBytes);
					UInt64 bs = bytesIncS * Const.tps / diff;

					if (BytesPer10ms != 0)
					{
						rxLoadPC = (float)br / BytesPer10ms;
						rxLoadPCPeak = Math.Max(rxLoadPC, rxLoadPCPeak);
						txLoadPC = (float)bs / BytesPer10ms;
						txLoadPCPeak = Math.Max(txLoadPC, txLoadPCPeak);
					}

					rxBytesPerSec = br;
					txBytesPerSec = bs;
					rxBytesPerSecPeak = Math.Max(rxBytesPerSec, rxBytesPerSecPeak);
					txBytesPerSecPeak = Math.Max(txBytesPerSec, txBytesPerSecPeak);
				}
			}

			lastPortTimestamp = group.LastUpdate;
			lastBytesReceived = rxBytes;
			lastBytesSent = txBytes;
		}

		public void Update(EFX_Port port)
		{
			if (port == null)
				return;
			
			SupportedFeatures |= Support.LinkUp | Support.LinkSpeed | Support.Transfer | Support.Load;
			
			rxBytes = port.BytesReceived;
			txBytes = port.BytesTransmitted;
			rxPackets = port.FramesReceived;
			txPackets = port.FramesTransmitted;
			rxBadPackets = port.ReceiveErrors;
			txBadPackets = port.TransmitErrors;
			linkUp = port.LinkUp;
			linkSpeed = port.LinkCurrentSpeed;
			BytesPer10ms = linkSpeed / 800;
			
			if (lastPortTimestamp != 0)
			{
				UInt64 diff = this.SafeSubtract(lastPortTimestamp, port.LastUpdate);
				if (diff != 0)
				{
					UInt64 bytesInc	= Utils.WrappedDiff(lastBytesReceived, rxBytes);
					UInt64 br = bytesInc * Const.tps / diff;
	
					UInt64 bytesIncS = Utils.WrappedDiff(lastBytesSent, txBytes);
					UInt64 bs = bytesIncS * Const.tps / diff;

					if (BytesPer10ms != 0)
					{
						SupportedFeatures |= Support.Load;
						
						rxLoadPC = (float)br / BytesPer10ms;
						rxLoadPCPeak = Math.Max(rxLoadPC, rxLoadPCPeak);
						txLoadPC = (float)bs / BytesPer10ms;
						txLoadPCPeak = Math.Max(txLoadPC, txLoadPCPeak);
					}

					rxBytesPerSec = br;
					txBytesPerSec = bs;
					rxBytesPerSecPeak = Math.Max(rxBytesPerSec, rxBytesPerSecPeak);
					txBytesPerSecPeak = Math.Max(txBytesPerSec, txBytesPerSecPeak);
				}
			}
			lastPortTimestamp = port.LastUpdate;
			lastBytesReceived = rxBytes;
			lastBytesSent = txBytes;
		}
		
		public void Update(EFX_NetworkAdapter vlan)
		{
			if (vlan == null)
				return;
			
			SupportedFeatures |= Support.Transfer | Support.Load;

			rxBytes = vlan.BytesReceived;
			txBytes = vlan.BytesTransmitted;
			rxPackets = vlan.FramesReceived;
			txPackets = vlan.FramesTransmitted;
			rxBadPackets = vlan.ReceiveErrors;
			txBadPackets = vlan.TransmitErrors;

			// A timestamp behind the baseline skips the rate step before SafeSubtract is reached;
			// the baseline is still replaced below.
			if (lastAdapterTimestamp != 0 && vlan.LastUpdate >= lastAdapterTimestamp)
			{
				UInt64 diff = this.SafeSubtract(lastAdapterTimestamp, vlan.LastUpdate);
				if (diff != 0)
				{
					UInt64 bytesInc	= Utils.WrappedDiff(lastBytesReceived, rxBytes);
					UInt64 br	= bytesInc * Const.tps / diff;
	
					UInt64 bytesIncS = Utils.WrappedDiff(lastBytesSent, txBytes);
					UInt64 bs = bytesIncS * Const.tps / diff;

					// This source gives no link speed, so the load uses BytesPer10ms from an
					// earlier update.
					if (((SupportedFeatures & Support.Load) != 0) && BytesPer10ms != 0)
					{
						rxLoadPC = (float)br / BytesPer10ms;
						rxLoadPCPeak = Math.Max(rxLoadPC, rxLoadPCPeak);
						txLoadPC = (float)bs / BytesPer10ms;
						txLoadPCPeak = Math.Max(txLoadPC, txLoadPCPeak);
					}

					rxBytesPerSec = br;
					txBytesPerSec = bs;
					rxBytesPerSecPeak = Math.Max(rxBytesPerSec, rxBytesPerSecPeak);
					txBytesPerSecPeak = Math.Max(txBytesPerSec, txBytesPerSecPeak);
				}
			}

			lastAdapterTimestamp = vlan.LastUpdate;
			lastBytesReceived = rxBytes;
			lastBytesSent = txBytes;
		}

		public void Update(EFX_PhyPm8358 phy)
		{
			if (phy == null)
				return;
			
			SupportedFeatures |= Support.Sync;
			phyName = "Pm8358";
			phyType = PhyType.Pm8358;
			// Refreshes the divisor from the current linkSpeed, which this update does not change.
			BytesPer10ms = linkSpeed / 800;

			// Each lane's sync is true for any nonzero register value.
			sync[0] = phy.DteXsSyncA != 0;
			sync[1] = phy.DteXsSyncB != 0;
			sync[2] = phy.DteXsSyncC != 0;
			sync[3] = phy.DteXsSyncD != 0;
		}
		
		public void Update(EFX_PhyQt2022c2 phy)
		{
			if (phy == null)
				return;
			
			SupportedFeatures |= Support.BER | Support.Sync;
			phyName = "Qt2022c2";
			phyType = PhyType.Qt2022c2;
			ber = phy.PcsBer;
			sync[0] = phy.PhyXsSyncA != 0;
			sync[1] = phy.PhyXsSyncB != 0;
			sync[2] = phy.PhyXsSyncC != 0;
			sync[3] = phy.PhyXsSyncD != 0;
		}
		
		public void Update(EFX_PhySfx7101 phy)
		{
			if (phy == null)
				return;
			
			SupportedFeatures |= (Support.SNR | Support.BER | Support.Sync);
			phyName = "10Xpress";
			phyType = PhyType.Sfx7101;
			// Built as major.minor, for example "2.5" for revisions 2 and 5.
			version = String.Format("{0}.{1}", phy.PmaPmdRevMajor, phy.PmaPmdRevMinor);
			ber = phy.PcsBer;
			blockErr = phy.PcsBlockErrors;
			// A fault bit from either the PCS or the PHY XS marks that direction as in error.
			txError = (phy.PcsTxFault != 0) || (phy.PhyXsTxFault != 0);
			rxError = (phy.PcsRxFault != 0) || (phy.PhyXsRxFault != 0);
			sync[0] = phy.PhyXsSyncA != 0;
			sync[1] = phy.PhyXsSyncB != 0;
			sync[2] = phy.PhyXsSyncC != 0;
			sync[3] = phy.PhyXsSyncD != 0;

			// Only readings from 1 to 255 are accepted; otherwise snr, snrMin and snrMax keep
			// their earlier values. For example, readings 40 then 35 leave snr at 35, snrMin at 35
			// and snrMax at 40.
			if ((UInt64)phy.SignalToNoiseRatio_A > 0 && (UInt64)phy.SignalToNoiseRatio_A < 256)
			{
				snr[0] = (UInt64)phy.SignalToNoiseRatio_A;
				snrMax[0] = snrMax[0] > (UInt64)phy.SignalToNoiseRatio_A ? snrMax[0] : (UInt64)phy.SignalToNoiseRatio_A;
				snrMin[0] = snrMin[0] < (UInt64)phy.SignalToNoiseRatio_A ? snrMin[0] : (UInt64)phy.SignalToNoiseRatio_A;
			}
			if ((UInt64)phy.SignalToNoiseRatio_B > 0 && (UInt64)phy.SignalToNoiseRatio_B < 256)
			{
				snr[1] = (UInt64)phy.SignalToNoiseRatio_B;
				snrMax[1] = snrMax[1] > (UInt64)phy.SignalToNoiseRatio_B ? snrMax[1] : (UInt64)phy.SignalToNoiseRatio_B;
				snrMin[1] = snrMin[1] < (UInt64)phy.SignalToNoiseRatio_B ? snrMin[1] : (UInt64)phy.SignalToNoiseRatio_B;
			}
			if ((UInt64)phy.SignalToNoiseRatio_C > 0 && (UInt64)phy.SignalToNoiseRatio_C < 256)
			{
				snr[2] = (UInt64)phy.SignalToNoiseRatio_C;
				snrMax[2] = snrMax[2] > (UInt64)phy.SignalToNoiseRatio_C ? snrMax[2] : (UInt64)phy.SignalToNoiseRatio_C;
				snrMin[2] = snrMin[2] < (UInt64)phy.SignalToNoiseRatio_C ? snrMin[2] : (UInt64)phy.SignalToNoiseRatio_C;
			}
			if ((UInt64)phy.SignalToNoiseRatio_D > 0 && (UInt64)phy.SignalToNoiseRatio_D < 256)
			{
				snr[3] = (UInt64)phy.SignalToNoiseRatio_D;
				snrMax[3] = snrMax[3] > (UInt64)phy.SignalToNoiseRatio_D ? snrMax[3] : (UInt64)phy.SignalToNoiseRatio_D;
				snrMin[3] = snrMin[3] < (UInt64)phy.SignalToNoiseRatio_D ? snrMin[3] : (UInt64)phy.SignalToNoiseRatio_D;
			}
		}
		
		public void Update(EFX_PhyTxc43128 phy)
		{
			if (phy == null)
				return;
			
			SupportedFeatures |= Support.Sync | Support.Signal;
			phyName = "Txc43128";
			phyType = PhyType.Txc43128;
			sync[0] = phy.PhyXsSyncA != 0;
			sync[1] = phy.PhyXsSyncB != 0;
			sync[2] = phy.PhyXsSyncC != 0;
			sync[3] = phy.PhyXsSyncD != 0;
			signal[0] = phy.PmaPmdSignalA != 0;
			signal[1] = phy.PmaPmdSignalB != 0;
			signal[2] = phy.PmaPmdSignalC != 0;
			signal[3] = phy.PmaPmdSignalD != 0;
		}
		
		public void Update(EFX_MonitorLm87 mon)
		{
			if (mon == null)
				return;
			
			// The flag is set first, then cleared if either reading is 0 or above 100, so it
			// survives only when both readings are in range. A valid internal reading is still
			// stored when the external one fails, and the reverse also holds.
			SupportedFeatures |= Support.Temperature;
			if (mon.ValueIntTemp == 0 || mon.ValueIntTemp > 100)
			{
				SupportedFeatures &= ~Support.Temperature;
			}
			else
			{
				temperatureC = (int)mon.ValueIntTemp;
				// Integer Fahrenheit conversion with fractions truncated: 45 gives 45 * 180 / 100
				// + 32 = 113.
				temperatureF = temperatureC * 180 / 100 + 32;
			}
			if (mon.ValueExtTemp == 0 || mon.ValueExtTemp > 100)
			{
				SupportedFeatures &= ~(Support.Temperature);
				// Returning here leaves the previous falcon temperatures in place.
				return;
			}
			falconTemperatureC = (int)mon.ValueExtTemp;
			falconTemperatureF = falconTemperatureC * 180 / 100 + 32;
		}

		public void Update(EFX_MonitorMax6647 mon)
		{
			// A zero Rrte skips the whole update, leaving the flag and all temperatures as they
			// were. Past this check, neither reading is range-checked.
			if (mon == null || mon.Rrte == 0)
				return;

			SupportedFeatures |= Support.Temperature;
			temperatureC = (int)mon.Rlts;
			temperatureF = temperatureC * 180 / 100 + 32;
			falconTemperatureC = (int)mon.Rrte;
			falconTemperatureF = falconTemperatureC * 180 / 100 + 32;
			// This source gives no limit; tempLimitC is set to 0, which gives tempLimitF 32.
			tempLimitC = 0;
			tempLimitF = tempLimitC * 180 / 100 + 32;
		}
	}
}
