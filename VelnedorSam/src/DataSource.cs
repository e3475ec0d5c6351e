using System;
namespace Velnedor.Sam
{
	/// <summary>
	/// Data source for Wizards.
	/// </summary>
	internal class DataSource
	{
		private PortGroup group;
		private PortGroup[] adapters;
		private Vlan vlan;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="na">Array of network adapters</param>
		/// <param name="grp">Port group for which to show settings</param>
		/// <param name="vl">Vlan instance, or null if N/A</param>
		internal DataSource(PortGroup[] na, PortGroup grp, Vlan vl)
		{
			if(na == null)
			{
				throw new ArgumentNullException("na");
			}
			if(grp == null)
			{
				throw new ArgumentNullException("grp");
			}
			// The array is cloned so later changes to the caller's array do not alter the adapter
			// count; the PortGroup objects themselves are shared.
			adapters = (PortGroup[])na.Clone();
			group = grp;
			vlan = vl;
		}

		/// <summary>
		/// Returns addresses for the VLAN.
		/// </summary>
		/// <param name="ip6">Whether to return IPv6 addresses</param>
		private string[] GetAddresses(bool ip6)
		{
			if(vlan != null)
			{
				ObjectBase.AddressData[] list = vlan.IPAddress;
				string[] results = new string[list.Length];
				// j counts matches only, and the result is trimmed to j entries. Example: two IPv4
				// and one IPv6 entry, asking for IPv6, gives
				// one address.
				int j = 0;
				for(int i = 0; i < list.Length; ++i)
				{
					if(list[i].IP6 == ip6)
					{
						results[j++] = list[i].Address;
					}
				}
				Array.Resize(ref results, j);
				return results;
			}
			else
			{
				// Without a VLAN this returns a single empty string rather than an empty array.
				return new string[] {String.Empty};
			}
		}

		#region Internal Properties
		/// <summary>
		/// Returns a list of zero or more IPv4 addresses
		/// </summary>
		internal string[] IP4Address
		{
			get
			{
				return GetAddresses(false);
			}
		}
		/// <summary>
		/// Returns a list of zero or more IPv6 addresses
		/// </summary>
		internal string[] IP6Address
		{
			get
			{
				return GetAddresses(true);
			}
		}
		/// <summary>
		/// Gets or sets the vlan Id.  If there is no vlan then a generic
		/// value of 0 is returned.  This is used by the wizard
		/// when the add VLAN page is left incomplete.
		/// </summary>
		internal ulong VLANId
		{
			get
			{
				if(vlan != null)
				{
					return vlan.NetworkAdapterId;
				}
				else
				{
					return 0;
				}
			}
			set
			{
				// Without a VLAN the assignment is dropped and the getter keeps returning 0.
				if(vlan != null)
				{
					vlan.NetworkAdapterId = value;
				}
			}
		}

		/// <summary>
		/// Gets whether priority is enabled for a specific VLAN
		/// </summary>
		internal bool Priority
		{
			get
			{
				return (vlan != null && vlan.Priority == true);
			}
		}

		/// <summary>
		/// Returns an array with one entry per network adapter
		/// indicating whether it is being used.
		/// </summary>
		internal bool[] Ports
		{
			get
			{
				// Every entry is always false, one per adapter passed to the constructor.
				return new bool[adapters.Length];
			}
		}
		#endregion
	}
}
