/*
 * Typed list of EFX_MonitorSfc90x0 wrappers whose three constructors simply forward to List<T>.
 */
namespace Velnedor.WMI.EFX
{
    public class MonitorSfc90x0List : System.Collections.Generic.List<EFX_MonitorSfc90x0>
    {
        public MonitorSfc90x0List() : base() { }
        public MonitorSfc90x0List(System.Collections.Generic.IEnumerable<EFX_MonitorSfc90x0> coll) : base(coll) { }
        public MonitorSfc90x0List(int capacity) : base(capacity) { }
    }
}
