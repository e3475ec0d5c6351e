/*
 * Wraps one unsigned 32-bit address value in a value type.
 */
using System;

namespace Velnedor
{
    public struct GpxeInAddr
    {
        public UInt32 InAddr;

        public GpxeInAddr(UInt32 addr)
        {
            this.InAddr = addr;
        }
    }
}
