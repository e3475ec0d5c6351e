/*
 * A list of EFX_PortGroup items that only forwards the List<T> constructors.
 */
using System.Collections.Generic;

namespace Velnedor.WMI.EFX
{
    public class PortGroupList : List<EFX_PortGroup>
    {
        public PortGroupList() : base() { }
        /// <summary>
        /// Copies coll in enumeration order; a null coll throws ArgumentNullException.
        /// </summary>
        public PortGroupList( IEnumerable<EFX_PortGroup> coll ) : base( coll ) { }
        public PortGroupList( int capacity ) : base( capacity ) { }
    }
}
