using System;
using System.Management;

namespace Velnedor.WMI.CIMV2
{

	/// <summary>
	/// Wraps one Win32_SystemDriver object.
	/// </summary>
	public class SystemDriver : CimObject
	{
		public SystemDriver(ManagementBaseObject mo)
			: base(mo)
		{
		}

		/// <summary>
		/// The driver file's full path.
		/// </summary>
		public String PathName {
			get { return Get<String>("PathName"); }
		}
	}
}
