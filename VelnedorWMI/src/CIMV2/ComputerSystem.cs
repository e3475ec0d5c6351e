using System;
using System.Management;

namespace Velnedor.WMI.CIMV2
{

	/// <summary>
	/// Wraps the Win32_ComputerSystem object.
	/// </summary>
	public class ComputerSystem : CimObject
	{
		public ComputerSystem(ManagementBaseObject mo)
			: base(mo)
		{
		}

		public String Manufacturer {
			get { return Get<String>("Manufacturer"); }
		}

		public String Model {
			get { return Get<String>("Model"); }
		}

		public String Domain {
			get { return Get<String>("Domain"); }
		}

		public String Caption {
			get { return Get<String>("Caption"); }
		}

		public UInt32 NumberOfProcessors {
			get { return Get<UInt32>("NumberOfProcessors"); }
		}

		/// <summary>
		/// Older systems lack this property, so reading it there throws ManagementException.
		/// </summary>
		public UInt32 NumberOfLogicalProcessors {
			get { return Get<UInt32>("NumberOfLogicalProcessors"); }
		}

		/// <summary>
		/// Bytes.
		/// </summary>
		public UInt64 TotalPhysicalMemory {
			get { return Get<UInt64>("TotalPhysicalMemory"); }
		}

		public bool IsTotalPhysicalMemoryNull {
			get { return IsNull("TotalPhysicalMemory"); }
		}
	}
}
