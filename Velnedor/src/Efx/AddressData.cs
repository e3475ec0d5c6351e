using System;

namespace Velnedor.Efx
{
    /// <summary>
    /// Address data that may be different for each address on interface
    /// </summary>
    public class AddressData
    {
        /// <summary>
        /// Get if address is IP6
        /// </summary>
        public readonly bool IP6;
        /// <summary>
        /// Get if address is DHCP
        /// </summary>
        public readonly bool DHCP;
        /// <summary>
        /// Get the 'Address', 'Mask' and 'Gateway' values
        /// </summary>
        public readonly string Address = string.Empty;
        /// <summary>
        /// Mask and Gateway are stored as given and may be null even when Address is set; only
        /// Address is guaranteed non-null.
        /// </summary>
        public readonly string Mask = string.Empty;
        public readonly string Gateway = string.Empty;

        public AddressData(bool dhcp, string addr, string mask, string gw)
        { 
            // On null or empty address every field keeps its default: not IP6, not DHCP, empty
            // strings, so the dhcp flag is dropped too.
            if ( string.IsNullOrEmpty(addr)) // without address, there is no other info.
            {
                return;
            }
            // IP6 is inferred from a colon in the text, so no parsing or validation of the address
            // happens here.
            IP6 = addr.Contains(":");
            DHCP = dhcp;
            Address = addr;
            Mask = mask;
            Gateway = gw;
        }

        /// <summary>
        /// Copies field by field; the strings are immutable, so sharing them is harmless.
        /// </summary>
        public AddressData(AddressData src)
        {
            if (src == null)
            {
                throw new ArgumentNullException("src");
            }
            IP6 = src.IP6;
            DHCP = src.DHCP;
            Address = src.Address;
            Mask = src.Mask;
            Gateway = src.Gateway;
        }

    };
}
