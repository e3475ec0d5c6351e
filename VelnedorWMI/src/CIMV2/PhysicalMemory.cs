using System;
using System.Management;

namespace Velnedor.WMI.CIMV2
{

	/// <summary>
	/// Wraps one Win32_PhysicalMemory object.
	/// </summary>
	public class PhysicalMemory : CimObject
	{
		public PhysicalMemory(ManagementBaseObject mo)
			: base(mo)
		{
		}
	}
}
