/*
 * Typed list of EFX_PhyQt2022c2 wrappers, exposing the empty, copy-from-sequence and
 * initial-capacity constructors of List.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Diagnostics.CodeAnalysis;

namespace Velnedor.WMI.EFX
{
    public class PhyQt2022c2List : List<EFX_PhyQt2022c2>
    {
        public PhyQt2022c2List() : base() { }
        public PhyQt2022c2List(IEnumerable<EFX_PhyQt2022c2> coll) : base(coll) { }
        public PhyQt2022c2List(Int32 capacity) : base(capacity) { }
    }
}
