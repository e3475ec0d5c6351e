/*
 * Wraps one adapter's IP configuration: the properties read the held object through CimObject's
 * Get, and EnableDHCP, EnableStatic and SetGateways invoke WMI methods on that same object and
 * hand back their ReturnValue.
 */
using System;
using System.Management;

namespace Velnedor.WMI.CIMV2
{

	/// <summary>
	/// Wraps one Win32_NetworkAdapterConfiguration object. The methods act on the live instance
	/// and return the method's ReturnValue (0 is success); the properties here keep the values of
	/// the moment the object was fetched.
	/// </summary>
	public class NetworkAdapterConfiguration : CimObject
	{
		/// <summary>
		/// Holds the same object as cimObj, typed as ManagementObject because only that type offers
		/// InvokeMethod and GetMethodParameters; the base Dispose clears cimObj only.
		/// </summary>
		private ManagementObject wmiObj;

		public NetworkAdapterConfiguration(ManagementObject mo)
			: base(mo)
		{
			wmiObj = mo;
		}

		public bool DHCPEnabled {
			get { return Get<bool>("DHCPEnabled"); }
		}

		public bool IPEnabled {
			get { return Get<bool>("IPEnabled"); }
		}

		/// <summary>
		/// When WMI reports no addresses the property reads as null, not an empty array.
		/// </summary>
		public String[] IPAddress {
			get { return Get<String[]>("IPAddress"); }
		}

		public String[] IPSubnet {
			get { return Get<String[]>("IPSubnet"); }
		}

		public String[] DefaultIPGateway {
			get { return Get<String[]>("DefaultIPGateway"); }
		}

		public String Description {
			get { return Get<String>("Description"); }
		}

		public String ServiceName {
			get { return Get<String>("ServiceName"); }
		}

		public bool IsIPConnectionMetricNull {
			get { return IsNull("IPConnectionMetric"); }
		}

		public UInt32 EnableDHCP()
		{
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EnableDHCP", null, null);
			// The ReturnValue is a boxed UInt32, so this cast unboxes it.
			return (UInt32)outParams.Properties["ReturnValue"].Value;
		}

		public UInt32 EnableStatic(String[] IPAddress, String[] SubnetMask)
		{
			// The arrays pair by index: IPAddress[i] goes with SubnetMask[i].
			ManagementBaseObject inParams = wmiObj.GetMethodParameters("EnableStatic");
			inParams["IPAddress"] = IPAddress;
			inParams["SubnetMask"] = SubnetMask;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EnableStatic", inParams, null);
			return (UInt32)outParams.Properties["ReturnValue"].Value;
		}

		public UInt32 SetGateways(String[] DefaultIPGateway, UInt16[] GatewayCostMetric)
		{
			ManagementBaseObject inParams = wmiObj.GetMethodParameters("SetGateways");
			inParams["DefaultIPGateway"] = DefaultIPGateway;
			// DefaultIPGateway[i] goes with GatewayCostMetric[i].
			inParams["GatewayCostMetric"] = GatewayCostMetric;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("SetGateways", inParams, null);
			return (UInt32)outParams.Properties["ReturnValue"].Value;
		}
	}
}
