/*
 * Reads processor details by property name from the wrapped WMI object on each access, returning
 * the types and units WMI reports without conversion.
 */
using System;
using System.Management;

namespace Velnedor.WMI.CIMV2
{

	/// <summary>
	/// Wraps one Win32_Processor object.
	/// </summary>
	public class Processor : CimObject
	{
		public Processor(ManagementBaseObject mo)
			: base(mo)
		{
		}

		public String Caption {
			get { return Get<String>("Caption"); }
		}

		public String Manufacturer {
			get { return Get<String>("Manufacturer"); }
		}

		/// <summary>
		/// Address and data widths are counts of bits.
		/// </summary>
		public UInt16 AddressWidth {
			get { return Get<UInt16>("AddressWidth"); }
		}

		public UInt16 DataWidth {
			get { return Get<UInt16>("DataWidth"); }
		}

		/// <summary>
		/// MHz, as are CurrentClockSpeed and L2CacheSpeed.
		/// </summary>
		public UInt32 MaxClockSpeed {
			get { return Get<UInt32>("MaxClockSpeed"); }
		}

		public UInt32 CurrentClockSpeed {
			get { return Get<UInt32>("CurrentClockSpeed"); }
		}

		/// <summary>
		/// Kilobytes.
		/// </summary>
		public UInt32 L2CacheSize {
			get { return Get<UInt32>("L2CacheSize"); }
		}

		public UInt32 L2CacheSpeed {
			get { return Get<UInt32>("L2CacheSpeed"); }
		}

		/// <summary>
		/// A percentage of processor capacity, from 0 to 100.
		/// </summary>
		public UInt16 LoadPercentage {
			get { return Get<UInt16>("LoadPercentage"); }
		}

		public UInt16 CpuStatus {
			get { return Get<UInt16>("CpuStatus"); }
		}
	}
}
