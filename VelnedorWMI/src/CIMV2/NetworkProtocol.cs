using System;
using System.Management;

namespace Velnedor.WMI.CIMV2
{

	/// <summary>
	/// Wraps one Win32_NetworkProtocol object bound to an adapter.
	/// </summary>
	public class NetworkProtocol : CimObject
	{
		public NetworkProtocol(ManagementBaseObject mo)
			: base(mo)
		{
		}
	}
}
