/*
 * Strongly typed list of EFX_PhyTxc43128 wrappers, exposing the three standard List constructors
 * unchanged.
 */
using System.Collections.Generic;

// EFX_PhyTxc43128
namespace Velnedor.WMI.EFX
{
	public class PhyTxc43128List : List<EFX_PhyTxc43128>
	{
		public PhyTxc43128List()
			: base()
		{
		}
		public PhyTxc43128List(IEnumerable<EFX_PhyTxc43128> coll)
			: base(coll)
		{
		}
		public PhyTxc43128List(int capacity)
			: base(capacity)
		{
		}
	}
}
