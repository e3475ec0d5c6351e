using System;
using System.Management;

namespace Velnedor.WMI.CIMV2
{

	/// <summary>
	/// Wraps the Win32_OperatingSystem object.
	/// </summary>
	public class Win32OperatingSystem : CimObject
	{
		public Win32OperatingSystem(ManagementBaseObject mo)
			: base(mo)
		{
		}

		/// <summary>
		/// For example "6.1.7601".
		/// </summary>
		public String Version {
			get { return Get<String>("Version"); }
		}

		public String Caption {
			get { return Get<String>("Caption"); }
		}

		public String BuildNumber {
			get { return Get<String>("BuildNumber"); }
		}

		public String BuildType {
			get { return Get<String>("BuildType"); }
		}

		public String CSDVersion {
			get { return Get<String>("CSDVersion"); }
		}

		/// <summary>
		/// Older systems lack this property, so reading it there throws ManagementException.
		/// </summary>
		public String OSArchitecture {
			get { return Get<String>("OSArchitecture"); }
		}

		/// <summary>
		/// Kilobytes.
		/// </summary>
		public UInt64 FreePhysicalMemory {
			get { return Get<UInt64>("FreePhysicalMemory"); }
		}

		/// <summary>
		/// Kilobytes.
		/// </summary>
		public UInt64 FreeVirtualMemory {
			get { return Get<UInt64>("FreeVirtualMemory"); }
		}

		public UInt32 OperatingSystemSKU {
			get { return Get<UInt32>("OperatingSystemSKU"); }
		}
	}
}
