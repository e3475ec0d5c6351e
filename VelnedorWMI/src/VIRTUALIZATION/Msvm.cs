using System;
using System.Management;
using Velnedor.WMI.CIMV2;

namespace Velnedor.WMI.VIRTUALIZATION
{

	/// <summary>
	/// Thin wrappers over the root\virtualization Msvm_* classes, each holding one fetched object.
	/// </summary>
	public class VirtualSwitch : CimObject
	{
		public VirtualSwitch(ManagementObject mo) : base(mo) { }
	}

	public class SwitchPort : CimObject
	{
		public SwitchPort(ManagementObject mo) : base(mo) { }
	}

	public class ExternalEthernetPort : CimObject
	{
		public ExternalEthernetPort(ManagementObject mo) : base(mo) { }
	}

	public class SwitchLANEndpoint : CimObject
	{
		public SwitchLANEndpoint(ManagementObject mo) : base(mo) { }
	}

	public class VmLANEndpoint : CimObject
	{
		public VmLANEndpoint(ManagementObject mo) : base(mo) { }
	}

	public class SyntheticEthernetPort : CimObject
	{
		public SyntheticEthernetPort(ManagementObject mo) : base(mo) { }
	}

	public class SyntheticEthernetPortSettingData : CimObject
	{
		public SyntheticEthernetPortSettingData(ManagementObject mo) : base(mo) { }

		/// <summary>
		/// Two parts split by one backslash; the second names the port's device.
		/// </summary>
		public String InstanceID {
			get { return Get<String>("InstanceID"); }
		}
	}

	/// <summary>
	/// Msvm_ComputerSystem: the host or one virtual machine.
	/// </summary>
	public class ComputerSystem : CimObject
	{
		public ComputerSystem(ManagementObject mo) : base(mo) { }

		/// <summary>
		/// The machine's unique name, not its display (element) name.
		/// </summary>
		public String Name {
			get { return Get<String>("Name"); }
		}
	}

	public class ShutdownComponent : CimObject
	{
		public ShutdownComponent(ManagementObject mo) : base(mo) { }
	}

	public class KvpExchangeComponent : CimObject
	{
		public KvpExchangeComponent(ManagementObject mo) : base(mo) { }
	}

	public class VirtualSwitchManagementService : CimObject
	{
		public VirtualSwitchManagementService(ManagementObject mo) : base(mo) { }
	}

	public class VirtualSystemSettingData : CimObject
	{
		public VirtualSystemSettingData(ManagementObject mo) : base(mo) { }
	}

	public class VirtualSystemManagementService : CimObject
	{
		public VirtualSystemManagementService(ManagementObject mo) : base(mo) { }
	}
}
