/*
 * A typed list of EFX_PhySfc92x0 that adds only constructors to the generic List.
 */
using System.Management; 

namespace Velnedor.WMI.EFX {
    #region PhySfc92x0List
    public class PhySfc92x0List: System.Collections.Generic.List<EFX_PhySfc92x0>
    {
        public PhySfc92x0List() : base() { }
        public PhySfc92x0List(System.Collections.Generic.IEnumerable<EFX_PhySfc92x0> coll) : base(coll) { }
        /// <summary>
        /// Reserves space only; the list starts empty.
        /// </summary>
        public PhySfc92x0List(int capacity) : base(capacity) { }
    }
    #endregion
}
