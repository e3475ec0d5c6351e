using System;
using System.Management;

namespace Velnedor.WMI.CIMV2
{

	/// <summary>
	/// Wraps one Win32_PingStatus object, the result of one ping.
	/// </summary>
	public class PingStatus : CimObject
	{
		public PingStatus(ManagementBaseObject mo)
			: base(mo)
		{
		}

		public enum StatusCodeValues : uint
		{
			Success = 0,
		}

		/// <summary>
		/// A null value throws here, which Utilities.Ping reports as an unreachable host.
		/// </summary>
		public StatusCodeValues StatusCode {
			get { return (StatusCodeValues)(UInt32)cimObj["StatusCode"]; }
		}
	}
}
