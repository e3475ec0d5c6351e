using System;
using System.Management;

namespace Velnedor.WMI.CIMV2
{

	/// <summary>
	/// Wraps one MSNdis_MediaConnectStatus object (root\wmi).
	/// </summary>
	public class MediaConnectStatus : CimObject
	{
		public MediaConnectStatus(ManagementBaseObject mo)
			: base(mo)
		{
		}
	}
}
