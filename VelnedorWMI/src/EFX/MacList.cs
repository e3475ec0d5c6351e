/*
 * Typed List of EFX_Mac instances whose three constructors pass straight through to the matching
 * List constructors.
 */
using System.Management;

using System.Collections;
using System.Collections.Generic;


namespace Velnedor.WMI.EFX {
    /// <summary>
    /// A typed list of EFX_Mac instances
    /// </summary>
    public class MacList : List<EFX_Mac> {

        public MacList(): base()
        {
        }

        public MacList(IEnumerable<EFX_Mac> coll): base(coll)
        {
        }

        public MacList(int capacity): base(capacity)
        {
        }

    }

}
