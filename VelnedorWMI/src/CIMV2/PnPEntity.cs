/*
 * Gives typed access to a Plug and Play device's caption and manufacturer, read by name from the
 * wrapped WMI object.
 */
using System;
using System.Management;

namespace Velnedor.WMI.CIMV2
{

	/// <summary>
	/// Wraps one Win32_PnPEntity object.
	/// </summary>
	public class PnPEntity : CimObject
	{
		public PnPEntity(ManagementBaseObject mo)
			: base(mo)
		{
		}

		public String Caption {
			get { return Get<String>("Caption"); }
		}

		public String Manufacturer {
			get { return Get<String>("Manufacturer"); }
		}
	}
}
