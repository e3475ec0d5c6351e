/*
 * A list of EFX_PhySfc91x0 items that adds only constructors, each passing straight to the
 * matching List constructor.
 */
namespace Velnedor.WMI.EFX {
    using System.Collections;
    using System.Collections.Generic;
    
    public class PhySfc91x0List : List<EFX_PhySfc91x0> {
        
        public PhySfc91x0List() {
        }

        /// <summary>
        /// Copies the items of coll in order; a null coll makes the base constructor throw
        /// ArgumentNullException.
        /// </summary>
        public PhySfc91x0List(IEnumerable<EFX_PhySfc91x0> coll) : base(coll) {
        }

        /// <summary>
        /// A negative capacity throws ArgumentOutOfRangeException.
        /// </summary>
        public PhySfc91x0List(int capacity) : base(capacity) {
        }
    }
}
