/*
 * Exposes one network interface's raw performance counters as typed properties, each read by
 * property name through CimObject's Get or IsNull on every call.
 */
using System;
using System.Management;

namespace Velnedor.WMI.CIMV2
{

	/// <summary>
	/// Wraps one Win32_PerfRawData_Tcpip_NetworkInterface object: raw counter values, which the
	/// callers turn into rates with the Sys100NS timestamp and frequency.
	/// </summary>
	public class PerfRawData_Tcpip_NetworkInterface : CimObject
	{
		public PerfRawData_Tcpip_NetworkInterface(ManagementBaseObject mo)
			: base(mo)
		{
		}

		/// <summary>
		/// A raw value is a running count despite the "Persec" name.
		/// </summary>
		public UInt32 BytesReceivedPersec {
			get { return Get<UInt32>("BytesReceivedPersec"); }
		}

		public bool IsBytesReceivedPersecNull {
			get { return IsNull("BytesReceivedPersec"); }
		}

		public UInt32 BytesSentPersec {
			get { return Get<UInt32>("BytesSentPersec"); }
		}

		public bool IsBytesSentPersecNull {
			get { return IsNull("BytesSentPersec"); }
		}

		public UInt32 PacketsReceivedPersec {
			get { return Get<UInt32>("PacketsReceivedPersec"); }
		}

		public UInt32 PacketsSentPersec {
			get { return Get<UInt32>("PacketsSentPersec"); }
		}

		/// <summary>
		/// Bits per second.
		/// </summary>
		public UInt32 CurrentBandwidth {
			get { return Get<UInt32>("CurrentBandwidth"); }
		}

		public bool IsCurrentBandwidthNull {
			get { return IsNull("CurrentBandwidth"); }
		}

		/// <summary>
		/// Ticks per second of the timestamp. Example: BytesReceivedPersec rises from 1,000 to
		/// 51,000 while Timestamp_Sys100NS advances 5,000,000 at a frequency of 10,000,000, which
		/// is 50,000 bytes in 0.5 s, or 100,000 bytes per second.
		/// </summary>
		public UInt64 Frequency_Sys100NS {
			get { return Get<UInt64>("Frequency_Sys100NS"); }
		}

		public bool IsFrequency_Sys100NSNull {
			get { return IsNull("Frequency_Sys100NS"); }
		}

		public UInt64 Timestamp_Sys100NS {
			get { return Get<UInt64>("Timestamp_Sys100NS"); }
		}

		public bool IsTimestamp_PerfTimeNull {
			get { return IsNull("Timestamp_PerfTime"); }
		}
	}
}
