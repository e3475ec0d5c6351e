/*
 * Holds EFX_DiagnosticTest objects in a generic List, and each constructor passes straight to the
 * matching List form: empty, copied from a collection, or with a set capacity.
 */
using System.Collections;
using System.Management;
using System.Collections.Generic;

namespace Velnedor.WMI.EFX
{
	public class DiagnosticTestList : System.Collections.Generic.List<EFX_DiagnosticTest>
	{
		public DiagnosticTestList()
			: base()
		{}
		public DiagnosticTestList(IEnumerable<EFX_DiagnosticTest> coll)
			: base(coll)
		{}
		public DiagnosticTestList(int capacity)
			: base(capacity)
		{}
	}
}
