/*
 * A strongly typed list of EFX_NetworkAdapter items with no added behaviour; each constructor
 * passes straight through to List<T>.
 */
using System.Collections.Generic;


namespace Velnedor.WMI.EFX
{
    public class NetworkAdapterList : System.Collections.Generic.List<EFX_NetworkAdapter>
    {
        public NetworkAdapterList() : base() { }
        public NetworkAdapterList(System.Collections.Generic.
            IEnumerable<EFX_NetworkAdapter> coll) : base(coll) { }
        /// <summary>
        /// Capacity only presizes storage, so the list still starts empty; a negative value makes
        /// List&lt;T&gt; throw.
        /// </summary>
        public NetworkAdapterList(int capacity) : base(capacity) { }
    }
}    
