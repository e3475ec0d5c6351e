/*
 * Declares PhySfc90x0List, a typed List<EFX_PhySfc90x0> whose constructors forward to List<T>'s
 * empty, copy and capacity constructors.
 */
using System.Management;
using System.Collections;
using System.Collections.Generic;

namespace Velnedor.WMI
{
	namespace EFX
	{
		public class PhySfc90x0List : List<EFX_PhySfc90x0>
		{
			public PhySfc90x0List() : base() {}
			public PhySfc90x0List(IEnumerable<EFX_PhySfc90x0> coll) : base(coll) {}
			public PhySfc90x0List(int capacity) : base(capacity) {}
		}
	}
}
