using System.Collections.Generic;

namespace Velnedor.WMI.EFX
{
    /// <summary>
    /// Strongly typed EFX_Bootrom collection.
    /// </summary>
    public class BootromList : List<EFX_Bootrom>
    {
        /// <summary>
        /// Constructs an empty list.
        /// </summary>
        public BootromList()
        {
        }

        /// <summary>
        /// Constructs a list containing elements of the supplied collection.
        /// </summary>
        /// <param name="coll">Items to add to the list</param>
        public BootromList(IEnumerable<EFX_Bootrom> coll) : base(coll)
        {
        }

        /// <summary>
        /// Constructs an empty list with at least the specified capacity.
        /// </summary>
        /// <param name="capacity">Minimum initial buffer size</param>
        public BootromList(int capacity) : base(capacity)
        {
        }
    }
}
