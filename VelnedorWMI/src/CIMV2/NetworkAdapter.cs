using System;
using System.Management;

namespace Velnedor.WMI.CIMV2
{

	/// <summary>
	/// Wraps one Win32_NetworkAdapter object.
	/// </summary>
	public class NetworkAdapter : CimObject
	{
		public NetworkAdapter(ManagementBaseObject mo)
			: base(mo)
		{
		}

		public String DeviceID {
			get { return Get<String>("DeviceID"); }
		}

		public String PNPDeviceID {
			get { return Get<String>("PNPDeviceID"); }
		}

		public String NetConnectionID {
			get { return Get<String>("NetConnectionID"); }
		}

		public String ServiceName {
			get { return Get<String>("ServiceName"); }
		}

		public String Name {
			get { return Get<String>("Name"); }
		}

		public String MACAddress {
			get { return Get<String>("MACAddress"); }
		}

		/// <summary>
		/// 2 means connected.
		/// </summary>
		public UInt16 NetConnectionStatus {
			get { return Get<UInt16>("NetConnectionStatus"); }
		}

		public bool IsNetConnectionStatusNull {
			get { return IsNull("NetConnectionStatus"); }
		}

		/// <summary>
		/// Bits per second.
		/// </summary>
		public UInt64 MaxSpeed {
			get { return Get<UInt64>("MaxSpeed"); }
		}

		public bool IsMaxSpeedNull {
			get { return IsNull("MaxSpeed"); }
		}

		/// <summary>
		/// The CIM datetime "yyyyMMddHHmmss.ffffff+UUU" (UUU is the offset from UTC in minutes) as
		/// local time; DateTime.MinValue when the value is null.
		/// </summary>
		public DateTime TimeOfLastReset {
			get {
				string dmtf = Get<String>("TimeOfLastReset");
				if (dmtf == null) {
					return DateTime.MinValue;
				}
				DateTime utc = new DateTime(Int32.Parse(dmtf.Substring(0, 4)), Int32.Parse(dmtf.Substring(4, 2)),
					Int32.Parse(dmtf.Substring(6, 2)), Int32.Parse(dmtf.Substring(8, 2)), Int32.Parse(dmtf.Substring(10, 2)),
					Int32.Parse(dmtf.Substring(12, 2)), DateTimeKind.Utc);
				// Microseconds, then the offset: local = UTC + offset, so UTC = local - offset.
				utc = utc.AddTicks(Int64.Parse(dmtf.Substring(15, 6)) * 10);
				int offset = Int32.Parse(dmtf.Substring(22, 3));
				if (dmtf[21] == '-') {
					offset = -offset;
				}
				return utc.AddMinutes(-offset).ToLocalTime();
			}
		}

		public bool IsTimeOfLastResetNull {
			get { return IsNull("TimeOfLastReset"); }
		}
	}
}
