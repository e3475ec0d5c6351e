namespace Velnedor.Efx
{
    /// <summary>
    /// Ethernet MAC address sizes.
    /// </summary>
    static class MacAddress
    {
        /// <summary>
        /// Bytes in an Ethernet (EUI-48) address.
        /// </summary>
        public const int EtherAddrSize = 6;
    }
}
