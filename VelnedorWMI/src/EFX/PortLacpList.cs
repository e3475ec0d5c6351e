/*
 * Typed list of EFX_PortLacp items whose three constructors forward to the matching List<T>
 * constructors and add no behavior.
 */
namespace Velnedor.WMI.EFX
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Management;

    public class PortLacpList : List<EFX_PortLacp>
    {
        public PortLacpList(): base()
        {}
        public PortLacpList(IEnumerable<EFX_PortLacp> coll) : base(coll)
        {
        }
        public PortLacpList(int capacity): base(capacity)
        {}
    }
}
