/*
 * Nested helper types for the BootRomOptions form: a name/value holder that shows its name as
 * text, a record tying a list view row to a port and a new rank, a flags enum whose bits mark
 * field errors and whose page masks group them, result codes for domain and IQN/EUI name checks,
 * and two delegate signatures.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Management;
using Velnedor.WMI.EFX;
using Velnedor.Efx;

namespace Velnedor.Sam
{
    public partial class BootRomOptions : Form
    {
        /// <summary>
        /// Pairs a typed value with a display name; ToString returns Name, so anything that shows
        /// the object by its string form shows the name while Value carries the data.
        /// </summary>
        public class NameValuePair<T>
        {
            public NameValuePair(T val, string name)
            {
                // Null and empty names are both rejected, but the fields are public and can be set
                // to null later, which is why ToString still falls back to an empty string.
                if (String.IsNullOrEmpty(name))
                {
                    throw new ArgumentException("Name must be valid.");
                }
                Name = name;
                Value = val;
            }

            public override string ToString()
            {
                return Name ?? String.Empty;
            }

            public string Name;
            public T Value;
        }


        /// <summary>
        /// Value of property to indicate Link MPIO ordering
        /// </summary>
        private struct MpioData
        {
            /// <summary>
            /// Holds one pending MPIO change: the list view row it came from, its port and the rank
            /// to give that port.
            /// </summary>
            internal MpioData(int lviIndex, Port port, int newRank)
            {
                ListViewIndex = lviIndex;
                Port = port;
                NewRank = newRank;
            }
            internal int ListViewIndex;
            internal Port Port;
            internal int NewRank;
        }

        [Flags]
        private enum ShownErrors
        {
            NoErrors = 0,
            /// <summary>
            /// LinkPage shares the value 0 with NoErrors, so it has no bits of its own; MpioPage
            /// below equals it.
            /// </summary>
            LinkPage = 0,

            InitiatorAddress = 1 << 0,
            InitiatorSubnet = 1 << 1,
            InitiatorGateway = 1 << 2,
            InitiatorDns = 1 << 3,
            InitiatorName = 1 << 4,
            DhcpVendorId = 1 << 5,
            /// <summary>
            /// The six initiator bits 0 to 5 combined give 0x3F, so masking an error set with
            /// InitiatorPage is non-zero if any initiator field has an error.
            /// </summary>
            InitiatorPage = (1 << 0) | (1 << 1) | (1 << 2) | (1 << 3) | (1 << 4) | (1 << 5),

            TargetServerName = 1 << 6,
            TargetDeviceName = 1 << 7,
            TargetPage = TargetServerName | TargetDeviceName,

            TargetUserName = 1 << 8,
            TargetSecret = 1 << 9,
            InitiatorUserName = 1 << 10,
            InitiatorSecret = 1 << 11,
            /// <summary>
            /// Bits 8 to 11 combined give 0xF00, the four credential fields.
            /// </summary>
            AuthenticationPage = (1 << 8) | (1 << 9) | (1 << 10) | (1 << 11),

            FirmwareVariant = 1 << 12,

            PortMode = 1 << 13,

            /// <summary>
            /// FirmwareVariant and PortMode combined give 0x3000.
            /// </summary>
            BiosPage = ShownErrors.FirmwareVariant | ShownErrors.PortMode,

            SwitchMode = 1 << 14,
            PfVlans = 1 << 15,
            /// <summary>
            /// Bits 14 and 15 combined give 0xC000.
            /// </summary>
            FuncMsixPage = (1 << 14) | (1 << 15),

            MpioPage = ShownErrors.LinkPage
        }

        /// <summary>
        /// Validity of IQN domain name.
        /// </summary>
        private enum IpDomainValidity
        {
            Ok,
            Null,
            InvalidIpv6Address,
            InvalidIpv4Address,
            IncompleteDomainName
        }

        /// <summary>
        /// Results of checking an IQN or EUI name; Ok is first, so it has the value 0.
        /// </summary>
        private enum IqnEuiValidity
        {
            Ok,
            Null,
            NotKnown,
            Incomplete,
            EuiHexInvalid,
            BadIqnDate,
            MissingIqnDomain,
            IncompleteIqnDomain,
        }
        // called to update the rank of a table row
        private delegate void UpdateRankHandler(int lviIdx);
        private delegate int GetDirtyMpioRowsHandler();
    }
}
