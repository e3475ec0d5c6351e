/*
 * A List of EFX_Port with three constructors: empty, copied from a sequence, or with a starting
 * capacity.
 */
using System.Management;
using System.Collections.Generic;
using System.Collections;
using Velnedor.WMI.EFX;

namespace Velnedor.WMI.EFX
{
    public class PortList : System.Collections.Generic.List<EFX_Port>
    {
        public PortList() { }
        public PortList(System.Collections.Generic.IEnumerable<EFX_Port> coll) : base(coll) { }
        public PortList(int capacity) : base(capacity) { }
    }

} // WMI
