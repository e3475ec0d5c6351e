/*
 * A typed list of EFX_Root wrappers whose constructors forward to List<EFX_Root>, giving an empty
 * list, a copy, or a preset capacity.
 */
namespace Velnedor.WMI.EFX
{
using System.Management;
using System.Collections;
using System.Collections.Generic;
// Contains a collection of EFX_Root objects.
//
public class RootList : System.Collections.Generic.List<EFX_Root> {
    public RootList() { }
    public RootList(System.Collections.Generic.IEnumerable<EFX_Root> coll) : base(coll) { }
    public RootList(int capacity) : base(capacity) { }
}

}   // namespace
