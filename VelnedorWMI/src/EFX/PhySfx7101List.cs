/*
 * Declares a typed List<EFX_PhySfx7101> whose three constructors forward to the matching List<T>
 * constructors.
 */
namespace Velnedor.WMI.EFX
{
	using System.Management;
	using System.Collections;
	using System.Collections.Generic;

	public class PhySfx7101List : List<EFX_PhySfx7101>
	{
		public PhySfx7101List() {}
		public PhySfx7101List(IEnumerable<EFX_PhySfx7101> coll) : base(coll) {}
		public PhySfx7101List(int capacity) : base(capacity) {}
	}
}
