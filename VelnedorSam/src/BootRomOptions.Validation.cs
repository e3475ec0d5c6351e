/*
 * Validates the boot ROM options dialog's fields and keeps an MPIO priority list of iSCSI-booting
 * ports. Each field has a Validate method that sets or clears its ShownErrors flag and then shows
 * or resets an error on the owning tab. Each control's event handler calls that method and then
 * SetButtons, so button states follow the collected flags. Handlers for the DHCP target and CHAP
 * choices change which controls are enabled and then revalidate them, because most validators
 * ignore a disabled control. The MPIO tab is rebuilt from each port's bootrom configuration
 * whenever it is selected, and each rank move exchanges both the list position and the rank stored
 * in the first subitem's Tag.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Net;
using System.Net.Sockets;
using Velnedor.Sam.Properties;
using Velnedor.WMI.EFX;
using static Velnedor.WMI.EFX.EFX_Bootrom;

namespace Velnedor.Sam
{
    public partial class BootRomOptions : Form
    {
        /// <summary>
        /// The flag is set first, from "enabled and empty", and then read back with IsError, so the
        /// tab's error text always matches the flag. A disabled name field clears any earlier
        /// error.
        /// </summary>
        private void ValidateInitiatorName()
        {
            SetError(ShownErrors.InitiatorName, initiatorName.Enabled
                                                && initiatorName.TextLength == 0);
            if (IsError(ShownErrors.InitiatorName))
            {
                SetError(initiatorTab, initiatorName, Resources.strYouMustProvideAValidInitiatorName);
            }
            else
            {
                ResetError(initiatorTab, initiatorName);
            }
        }

        private void initiatorName_TextChanged(object sender, EventArgs e)
        {
            ValidateInitiatorName();
            SetButtons();
        }

        /// <summary>
        /// HandleInitiatorControls runs before SetButtons, so the button state is computed from the
        /// control states it leaves behind.
        /// </summary>
        private void initiatorNameDhcp_CheckedChanged(object sender, EventArgs e)
        {
            HandleInitiatorControls();
            SetButtons();
        }

        /// <summary>
        /// A subnet is required only once the initiator IP address has something typed in it. With
        /// an address present, a blank octet or a mask that fails IsValidSubnet sets the error and
        /// returns early. Every other case, including a disabled subnet or a wholly blank address,
        /// clears the error.
        /// </summary>
        private void ValidateInitiatorSubnet()
        {
            if (initiatorSubnet.Enabled)
            {
                if (!initiatorIpAddress.Blank
                    && (initiatorSubnet.AnyBlank
                        || !initiatorSubnet.IsValidSubnet))
                {
                    SetError(ShownErrors.InitiatorSubnet);
                    SetError(initiatorTab, initiatorSubnet, Resources.strPleaseEnterAValidIPv4Subnet);
                    return;
                }

            }
            ClearError(ShownErrors.InitiatorSubnet);
            ResetError(initiatorTab, initiatorSubnet);
        }

        /// <summary>
        /// Runs on Validating rather than TextChanged, so the subnet is checked when the control is
        /// validated, typically on losing focus.
        /// </summary>
        private void initiatorSubnet_Validating(object sender, CancelEventArgs e)
        {
            ValidateInitiatorSubnet();
            SetButtons();
        }

        /// <summary>
        /// The control's Tag holds its ShownErrors flag, so one method serves every initiator
        /// address control. An enabled control with any blank octet is an error, except that the
        /// gateway and DNS controls may be left wholly blank. For example, a gateway reading
        /// 10.0.__.1 fails and an all-blank gateway passes, while an all-blank control with any
        /// other tag fails. Only blankness is checked here, not octet values.
        /// </summary>
        private void ValidateInitiatorIpAddress(Velnedor.Controls.Ip4Address addr)
        {
            ShownErrors er = (ShownErrors)addr.Tag;
            if (addr.Enabled && addr.AnyBlank
                             && ((er != ShownErrors.InitiatorGateway &&
                                 er != ShownErrors.InitiatorDns)
                                 || !addr.Blank))
            {
                SetError(er);
                SetError(initiatorTab, addr, Resources.strPleaseProvideAValidIPv4Address);
            }
            else
            {
                ClearError(er);
                ResetError(initiatorTab, addr);
            }
        }

        /// <summary>
        /// Shared by the initiator address controls. The same check also runs on every text change
        /// below, so the error updates while typing and again on validation.
        /// </summary>
        private void ipAddress_Validating(object sender, CancelEventArgs e)
        {
            Velnedor.Controls.Ip4Address ctrl = sender as Velnedor.Controls.Ip4Address;
            ValidateInitiatorIpAddress(ctrl);
            SetButtons();
        }

        private void ipAddress_TextChanged(object sender, EventArgs e)
        {
            Velnedor.Controls.Ip4Address ctrl = sender as Velnedor.Controls.Ip4Address;
            ValidateInitiatorIpAddress(ctrl);
            SetButtons();
        }

        /// <summary>
        /// Only emptiness is tested in this method; no upper length bound is checked here. The
        /// message quotes the control's DefaultValue so the user can restore it.
        /// </summary>
        private void ValidateDhcpVendorId()
        {
            SetError(ShownErrors.DhcpVendorId, dhcpVendorId.Enabled
                                               && (dhcpVendorId.TextLength == 0));
            if (IsError(ShownErrors.DhcpVendorId))
            {
                SetError(initiatorTab, dhcpVendorId, "The vendor id must be from 1 to 8 characters in length.\r\n" +
                                                     "This id should only be altered from its default (" + dhcpVendorId.DefaultValue + ") by experienced users.");
            }
            else
            {
                ResetError(initiatorTab, dhcpVendorId);
            }
        }

        private void dhcpVendorId_TextChanged(object sender, EventArgs e)
        {
            ValidateDhcpVendorId();
            SetButtons();
        }

        /// <summary>
        /// FindFirmwareVariantsByName maps the displayed text to an id. Ids 0, 1 and uint.MaxValue
        /// are accepted, and any other id is flagged as incompatible. For example, id 2 sets the
        /// error, and a disabled control always clears it.
        /// </summary>
        private void ValidateFirmwareVariant()
        {
            bool er = false;
            if (firmwareVariant.Enabled)
            {
                uint id = FindFirmwareVariantsByName(firmwareVariant.GetText());
                switch (id)
                {
                    case 0:
                    case 1:
                        break;
                    default:
                        if (id != uint.MaxValue)
                        {
                            er = true;
                        }
                        break;
                }
            }
            SetError(ShownErrors.FirmwareVariant, er);

            if (IsError(ShownErrors.FirmwareVariant))
            {
                SetError(BiosTab, firmwareVariant, "Firmware variant incompatible with Windows.\r\n" +
                                                   "This setting should only be altered from its default (" + firmwareVariant.DefaultValue + ") by experienced users.");
            }
            else
            {
                ResetError(BiosTab, firmwareVariant);
            }
        }

        /// <summary>
        /// The native gpxe_port_mode_valid call decides validity for the current context: a zero
        /// return means valid, and any nonzero return for the chosen mode id sets the error.
        /// </summary>
        private void ValidatePortMode()
        {
            bool er = false;
            if (portMode.Enabled)
            {
                uint id = FindPortModesByName(portMode.GetText());
                er = !(Wgpxe.gpxe_port_mode_valid(_ctxt, id) == 0);
            }
            SetError(ShownErrors.PortMode, er);

            if (IsError(ShownErrors.PortMode))
            {
                SetError(BiosTab, portMode, "Port mode incompatible with this board type.");
            }
            else
            {
                ResetError(BiosTab, portMode);
            }
        }

        /// <summary>
        /// Runs only when a bootrom context exists and the native layer reports switch-mode
        /// support; otherwise control falls through and clears the error. The rules are checked in
        /// a fixed order, and the first one broken sets the error and returns, so only one message
        /// shows at a time. Modes are told apart by their display text, partly by substring and
        /// partly by exact comparison.
        /// </summary>
        private void ValidateSwitchMode()
        {
            if (_ctxt != IntPtr.Zero && (Wgpxe.gpxe_switch_mode_supported(_ctxt) != 0))
            {
                string switchModeText = switchMode.GetText();
                int pfCountValue = (int)pfCount.Value;
                int vfCountValue = (int)vfCount.Value;
                // An empty PF VLAN box and the word none, in any letter case, both count as no
                // VLANs.
                bool pfVlansEmpty = (pfVlans.GetText().Length == 0 || 
                                     String.Compare(pfVlans.GetText(), "none", true) == 0);

                // non-partitioning switch modes currently have no support for PF VLANS
                if (!switchModeText.Contains("Partitioning") && !pfVlansEmpty)
                {
                    SetError(ShownErrors.SwitchMode, true);
                    SetError(funcMsixTab, switchMode, "Non-partitioning switch modes do not support PF VLANS.\r\n" +
                                                      "Clear PF VLANs.");
                    return;
                }

                // default switch mode must have one PF and zero VFs
                if (String.Compare(switchModeText, "Default") == 0)
                {
                    // Default mode accepts only PF count 1 with VF count 0. For example, PF count
                    // 2 with no VFs fails here.
                    if ((vfCountValue != 0) || (pfCountValue != 1))
                    {
                        SetError(ShownErrors.SwitchMode, true);
                        SetError(funcMsixTab, switchMode, "Default switch mode requires single PF and zero VFs.\r\n" +
                                                          "Change PF count and/or VF count.");
                        return;
                    }
                }
                else
                {
                    // non-default switch modes need full-feature firmware
                    if (FindFirmwareVariantsByName(firmwareVariant.GetText()) != 0)
                    {
                        // Any firmware variant id other than 0 blocks every non-default mode. So
                        // variant 1, which ValidateFirmwareVariant accepts, still fails here.
                        SetError(ShownErrors.SwitchMode, true);
                        SetError(funcMsixTab, switchMode, "Non-default switch modes require full-feature firmware.");
                        return;
                    }

                    // The substring test matches both plain SR-IOV and Partitioning with SR-IOV,
                    // so both need at least one VF. Every other non-default mode must have none.
                    if (switchModeText.Contains("SR-IOV"))
                    {
                        // SR-IOV switch mode supports VF, so there MUST be some
                        if (vfCountValue == 0)
                        {
                            SetError(ShownErrors.SwitchMode, true);
                            SetError(funcMsixTab, switchMode, "SR-IOV switch modes require at least one VF.\r\n" +
                                                              "Change VF count.");
                            return;
                        }
                    }
                    else
                    {
                        // non SR-IOV switch modes do not support VF, so there should be none
                        if (vfCountValue > 0)
                        {
                            SetError(ShownErrors.SwitchMode, true);
                            SetError(funcMsixTab, switchMode, "Non-SR-IOV switch modes require zero VFs.\r\n" +
                                                              "Change VF count.");
                            return;
                        }
                    }

                    // These exact comparisons single out plain SR-IOV and PFIOV. For example,
                    // SR-IOV with PF count 2 fails, and PFIOV with PF count 1 fails.
                    if (String.Compare(switchModeText, "SR-IOV") == 0)
                    {
                        // SR-IOV without partitioning requires single PF-capable interface
                        if (pfCountValue > 1)
                        {
                            SetError(ShownErrors.SwitchMode, true);
                            SetError(funcMsixTab, switchMode, "SR-IOV switch modes requires single PF.\r\n" +
                                                              "Change PF count.");
                            return;
                        }
                    }
                    else if (String.Compare(switchModeText, "PFIOV") == 0)
                    {
                        // PFIOV switch mode requires multiple PFs for PF-capable interface
                        if (pfCountValue == 1)
                        {
                            SetError(ShownErrors.SwitchMode, true);
                            SetError(funcMsixTab, switchMode, "PFIOV switch mode requires multiple PFs.\r\n" +
                                                              "Change PF count.");
                            return;
                        }
                    }

                    // Only the combined mode requires VLANs. This complements the earlier rule
                    // that rejects VLANs for any mode whose name lacks Partitioning.
                    if (String.Compare(switchModeText, "Partitioning with SR-IOV") == 0)
                    {
                        // Partitioning with SR-IOV requires PF VLANS
                        if (pfVlansEmpty)
                        {
                            SetError(ShownErrors.SwitchMode, true);
                            SetError(funcMsixTab, switchMode, "Partitioning with SR-IOV switch mode requires PF VLANS.\r\n" +
                                                              "Change PF VLANs.");
                            return;
                        }
                    }
                }
            }
            // Reached only when every rule passed or the switch-mode check was skipped.
            SetError(ShownErrors.SwitchMode, false);
            ResetError(funcMsixTab, switchMode);
        }

        /// <summary>
        /// The VLAN list text is passed unchanged to the native parser. A nonzero return marks an
        /// error, and a disabled box always clears it.
        /// </summary>
        private void ValidatePfVlans()
        {
            bool er = false;
            if (pfVlans.Enabled)
            {
                er = !(Wgpxe.gpxe_pf_vlans_valid(_ctxt, pfVlans.GetText()) == 0);
            }
            SetError(ShownErrors.PfVlans, er);

            if (IsError(ShownErrors.PfVlans))
            {
                SetError(funcMsixTab, pfVlans, "Bad VLAN list. Format is <PF 1 VLAN Tag>,<PF 2 VLAN Tag>...");
            }
            else
            {
                ResetError(funcMsixTab, pfVlans);
            }
        }

        private bool ValidateIpDomain(string str)
        {
            if (String.IsNullOrEmpty(str))
                return false;

            IPAddress address = new IPAddress(0) ;
            bool isValid = IPAddress.TryParse(str, out address);
            if (isValid)
            {
                // only IPv4 addresses are accepted
                if (address.AddressFamily == AddressFamily.InterNetwork)
                {
                    byte[] bytes = address.GetAddressBytes();

                    // the first octet must be non-zero and below the multicast range
                    isValid = (bytes[0] > 0 && bytes[0] < 224);
                }
                else
                {
                    isValid = false;
                }
            }

            if (!isValid)
            {
                // check if str is valid domain (cannot start with '-')
                if (str.Length > 0 && str[0] != '-')
                {
                    // Digits are counted so that a name made only of digits can be refused after
                    // the loop. The loop stops at the first character that isn't allowed.
                    // char.IsLetter and char.IsNumber also accept non-ASCII letters and digits.
                    int numDigits = 0;
                    foreach (char c in str)
                    {
                        bool isDigit = char.IsNumber(c);
                        if (isDigit) ++numDigits;
                        isValid = isDigit || char.IsLetter(c) || c == '-' || c == '.';
                        if (!isValid) break;
                    }
                    // a name made of digits only is invalid
                    isValid = isValid && (numDigits != str.Length);
                }
            }
            return isValid;
        }

        /// <summary>
        /// Checking DHCP for the target disables all four manual target fields. Only the server
        /// name and the device name are revalidated here, so their errors clear when the fields are
        /// disabled and come back if they are re-enabled while invalid.
        /// </summary>
        private void HandleTargetControls()
        {
            targetServerName.Enabled = targetPort.Enabled = 
            targetLun.Enabled = targetDeviceName.Enabled =
                                   !dhcpTarget.Checked;

            ValidateTargetServerName();
            ValidateTargetDeviceName();
        }

        private void dhcpTarget_CheckedChanged(object sender, EventArgs e)
        {
            HandleTargetControls();
            SetButtons();
        }

        private void ValidateTargetDeviceName()
        {
            SetError(ShownErrors.TargetDeviceName, targetDeviceName.Enabled &&
                                                  (targetDeviceName.TextLength == 0));
            if (IsError(ShownErrors.TargetDeviceName))
            {
                SetError(targetTab, targetDeviceName, Resources.strYouMustProvideAValidTargetDeviceName);
            }
            else
            {
                ResetError(targetTab, targetDeviceName);
            }
        }

        private void targetName_TextChanged(object sender, EventArgs e)
        {
            ValidateTargetDeviceName();
            SetButtons();
        }

        private void targetServerName_TextChanged(object sender, EventArgs e)
        {
            ValidateTargetServerName();
            SetButtons();
        }

        /// <summary>
        /// An enabled server name must pass ValidateIpDomain. An empty field therefore fails,
        /// because that method returns false for null or empty text.
        /// </summary>
        private void ValidateTargetServerName()
        {
            SetError(ShownErrors.TargetServerName, targetServerName.Enabled &&
                                                   !ValidateIpDomain(targetServerName.Text));

            if (IsError(ShownErrors.TargetServerName))
            {
                SetError(targetTab, targetServerName, Resources.strPleaseProvideNameOrIPAddress);
            }
            else
            {
                ResetError(targetTab, targetServerName);
            }
        }

        /// <summary>
        /// Acts only when this option becomes checked, so unchecking it does nothing here.
        /// _inChapChanged blocks re-entry while HandleAuthenticationControls changes states and
        /// reruns validation.
        /// </summary>
        private void chapAuthentication_CheckedChanged(object sender, EventArgs e)
        {
            if (chapAuthentication.Checked && !_inChapChanged)
            {
                _inChapChanged = true;
                HandleAuthenticationControls();
                _inChapChanged = false;
                SetButtons();
            }
        }

        /// <summary>
        /// When mutual CHAP is turned on and the mutual user name is empty, it is filled from the
        /// initiator user name before the controls are enabled and validated. So the newly enabled
        /// field doesn't start in error when an initiator name exists.
        /// </summary>
        private void mutualChap_CheckedChanged(object sender, EventArgs e)
        {
            if (mutualChap.Checked && !_inChapChanged)
            {
                _inChapChanged = true;

                if (targetMutualUser.TextLength == 0)
                {
                    targetMutualUser.Text = initiatorChapUser.Text;
                }

                HandleAuthenticationControls();
                _inChapChanged = false;
                SetButtons();
            }
        }

        /// <summary>
        /// The Tag holds the ShownErrors flag for whichever user box is passed in. A disabled box
        /// always clears its error. An enabled box passes only with at least one character and no
        /// CR or LF, so a pasted "user\r\n" fails.
        /// </summary>
        private void ValidateChapUsername(TextBox ctrl)
        {
            ShownErrors er = (ShownErrors)ctrl.Tag;
            if (!ctrl.Enabled ||
                (ctrl.TextLength > 0 && ctrl.Text.IndexOf('\r') == -1 &&
                ctrl.Text.IndexOf('\n') == -1))
            {
                ClearError(er);
                ResetError(chapTab, ctrl);
                return;
            }

            SetError(er);
            SetError(chapTab, ctrl, "A CHAP user name must contain at least one character\r\nand must not " +
                                    "contain either the carriage-return or linefeed characters.");
        }

        private void ValidateInitiatorChapUsername()
        {
            ValidateChapUsername(initiatorChapUser);
        }

        private void ValidateTargetMutualUsername()
        {
            ValidateChapUsername(targetMutualUser);
        }

        private void ValidatingUsername(object sender, CancelEventArgs e)
        {
            TextBox ctrl = sender as TextBox;
            ValidateChapUsername(ctrl);
            SetButtons();
        }

        /// <summary>
        /// Reading this property also updates the InitiatorSecret flag as a side effect. A secret
        /// shorter than _minSecretLength fails only while its box is enabled.
        /// </summary>
        private bool IsInitiatorChapSecretValid
        {
            get
            {
                SetError(ShownErrors.InitiatorSecret, initiatorChapSecret.Enabled &&
                                                      initiatorChapSecret.Text.Length < _minSecretLength);
                return !IsError(ShownErrors.InitiatorSecret);
            }
        }

        private void ValidateInitiatorChapSecret()
        {
            if (!IsInitiatorChapSecretValid)
            {
                SetError(chapTab, initiatorChapSecret, Resources.strSecretValidation);
            }
            else
            {
                ResetError(chapTab, initiatorChapSecret);
            }
        }

        private void initiatorChapSecret_TextChanged(object sender, EventArgs e)
        {
            ValidateInitiatorChapSecret();
            SetButtons();
        }

        /// <summary>
        /// Works like IsInitiatorChapSecretValid, updating the TargetSecret flag on every read.
        /// </summary>
        private bool IsTargetMutualSecretValid
        {
            get
            {
                SetError(ShownErrors.TargetSecret, targetMutualSecret.Enabled &&
                                                   targetMutualSecret.Text.Length < _minSecretLength);
                return !IsError(ShownErrors.TargetSecret);
            }
        }

        private void ValidateTargetMutualSecret()
        {
            if (!IsTargetMutualSecretValid)
            {
                SetError(chapTab, targetMutualSecret, Resources.strSecretValidation);
            }
            else
            {
                ResetError(chapTab, targetMutualSecret);
            }
        }

        private void targetMutualSecret_TextChanged(object sender, EventArgs e)
        {
            ValidateTargetMutualSecret();
            SetButtons();
        }

        private void initiatorChapUser_TextChanged(object sender, EventArgs e)
        {
            ValidateInitiatorChapUsername();
            SetButtons();
        }
        private void targetMutualUser_TextChanged(object sender, EventArgs e)
        {
            ValidateTargetMutualUsername();
            SetButtons();
        }

        private void chapDisabled_CheckedChanged(object sender, EventArgs e)
        {
            if (!_inChapChanged && chapDisabled.Checked)
            {
                _inChapChanged = true;
                HandleAuthenticationControls();
                _inChapChanged = false;
                SetButtons();
            }
        }

        /// <summary>
        /// The initiator credentials are enabled unless CHAP is disabled, and the mutual
        /// credentials only while mutual CHAP is checked. All four validators then run, so a box
        /// that becomes disabled drops its error and one that becomes enabled shows its error.
        /// </summary>
        private void HandleAuthenticationControls()
        {
            initiatorChapUser.Enabled = initiatorChapSecret.Enabled = !chapDisabled.Checked;
            targetMutualUser.Enabled = targetMutualSecret.Enabled = mutualChap.Checked;

            ValidateInitiatorChapUsername();
            ValidateInitiatorChapSecret();
            ValidateTargetMutualUsername();
            ValidateTargetMutualSecret();
        }

        /// <summary>
        /// On leaving the initiator user box with mutual CHAP on, the name is copied to the mutual
        /// user only if chapUser_Enter found the two in sync. The flag is cleared either way, so
        /// each copy needs a fresh Enter.
        /// </summary>
        private void chapUser_Leave(object sender, EventArgs e)
        {
            if (mutualChap.Checked && _syncChapUserNames)
            {
                targetMutualUser.Text = initiatorChapUser.Text;
            }
            _syncChapUserNames = false;
        }

        /// <summary>
        /// Mirrors chapUser_Leave for the secret, copying it only while _syncChapSecrets is set and
        /// then clearing that flag.
        /// </summary>
        private void chapSecret_Leave(object sender, EventArgs e)
        {
            if (mutualChap.Checked && _syncChapSecrets)
            {
                targetMutualSecret.Text = initiatorChapSecret.Text;
            }
            _syncChapSecrets = false;
        }

        /// <summary>
        /// Records, at focus time, whether the mutual user name is empty or matches the initiator
        /// user name exactly, including case. Only then does the later Leave copy the edited name
        /// across, so a deliberately different mutual name is kept. With mutual CHAP off, the flag
        /// is left unchanged.
        /// </summary>
        private void chapUser_Enter(object sender, EventArgs e)
        {
            if (mutualChap.Checked)
            {
                _syncChapUserNames = (targetMutualUser.TextLength == 0 ||
                                      String.Compare(initiatorChapUser.Text,
                                                     targetMutualUser.Text, false)
                                                     == 0 );
            }
        }

        private void chapSecret_Enter(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Turns a context's boot type byte into a display string by using the enum value as an
        /// index into the array. Any value at or past the array length is clamped to the last
        /// entry, so a raw byte of 7 becomes index 3. A context without boot-type support is
        /// treated as BootTypeEnum._Disable.
        /// </summary>
        private static string PortBootType(IntPtr ctxt)
        {
            string[] bootTypeStrings = { "PXE", "iSCSI", "Disabled", "Unknown" };
 
            BootTypeEnum v;
            if (Wgpxe.gpxe_boot_type_supported(ctxt) != 0)
            {
                byte bootType = 0;
                CheckWgpxe(Wgpxe.gpxe_boot_type_get(ctxt, ref bootType));
                v = (BootTypeEnum) bootType;
            }
            else // legacy system with no boot type in bootrom
            {
                v = BootTypeEnum._Disable;
            }

            return bootTypeStrings[(int) (v >= (BootTypeEnum) bootTypeStrings.Length
                                              ? (BootTypeEnum)(bootTypeStrings.Length - 1)
                                              : v)];
        }

        /// <summary>
        /// Returns 0 when the bootrom has no MPIO priority support, and otherwise the priority byte
        /// read from the context. Values can therefore range from 0 to 255 before SetItemRank
        /// clamps them.
        /// </summary>
        private static int PortMpioRank(IntPtr ctxt)
        {
            byte rank = 0;

            // legacy system with no MPIO priority in bootrom
            if (Wgpxe.gpxe_mpio_priority_supported(ctxt) != 0)
            {
                CheckWgpxe(Wgpxe.gpxe_mpio_priority_get(ctxt, ref rank));
            }
            return rank;
        }

        /// <summary>
        /// The MAC address used for ordering is stored in subitem 1's Tag by InsertIntoList.
        /// </summary>
        private byte[] GetItemMacAddress(ListViewItem item)
        {
            return (byte[]) item.SubItems[1].Tag;
        }

        /// <summary>
        /// Builds a three-column row of name, MAC text and boot type, and keeps per-row state in
        /// Tags. Subitem 0 holds the clamped current rank, subitem 1 a cloned permanent MAC,
        /// subitem 2 the unclamped rank, and the item itself the port. The row goes before the
        /// first row with a higher rank, or with an equal rank and a larger MAC, keeping the list
        /// sorted by rank and then MAC. For example, inserting rank 2 with a smaller MAC into ranks
        /// 1, 2, 3 places it at index 1.
        /// </summary>
        private void InsertIntoList(Efx.Port port, int rank, string bootType)
        {

            String[] labels = { port.GetDisplayName(), 
                                Utilities.MacAddress(port.PermanentMacAddress), 
                                bootType
                              };
            ListViewItem lvi = new ListViewItem(labels);
            lvi.SubItems[2].Tag = rank;
            lvi.SubItems[1].Tag = port.PermanentMacAddress.Clone() as byte[];
            SetItemRank(lvi, rank);
            lvi.Tag = port;

            for (int i = 0; i < mpioList.Items.Count; ++i)
            {
                ListViewItem sample = mpioList.Items[i];
                if (GetItemRank(sample) > rank ||
                    (GetItemRank(sample) == rank &&
                     Utilities.CompareMacAddress(port.PermanentMacAddress,
                       GetItemMacAddress(sample)) < 0))
                {
                    mpioList.Items.Insert(i, lvi);
                    return;
                }
            }
            mpioList.Items.Add(lvi);
        }

        /// <summary>
        /// Rebuilds the list from scratch. For each port of _target it reads the raw bootrom
        /// configuration, opens a silent temporary native context on it, and adds the port only if
        /// its boot type is iSCSI. The context is released once its values have been read. A read
        /// error clears the list and stops the loop, leaving the list empty.
        /// </summary>
        private void FillMpioList()
        {
            byte[] data = new byte[_blockSize];
            List<Efx.Port> portList = _target.Ports;

            mpioList.Items.Clear();
            if (data == null) return;

            foreach (Efx.Port port in portList)
            {
                uint st = 0;
                byte bootType = 0;
                // Being an out argument, data is replaced by the buffer the read returns. That
                // buffer is then handed to the native init call along with _blockSize.
                port.BootRom.EFX_Bootrom_ReadBootromCfg((UInt16)data.Length, out data, out st);
                if(EFX.IsError(st))
                {
                    mpioList.Items.Clear();
                    return;
                }

                IntPtr tmpCtxt = Wgpxe.sfgpxe_init_sam_with_subtype(port.GetVendorDeviceId(),
                                                     port.PciFunctionNumber,
                                                     port.FirmwareControllerSubType,
                                                     data, _blockSize,
                                                     null, 0, Wgpxe.LogType.sfgpxe_lt_silent);

                if (Wgpxe.gpxe_boot_type_supported(tmpCtxt) != 0)
                {
                    CheckWgpxe(Wgpxe.gpxe_boot_type_get(tmpCtxt, ref bootType));
                }
                else // legacy system with no boot type in bootrom
                {
                    bootType = (byte)BootTypeEnum._Disable;
                }

                if (bootType == (byte) BootTypeEnum._Iscsi)
                {
                    InsertIntoList(port, PortMpioRank(tmpCtxt), PortBootType(tmpCtxt));
                }
                Wgpxe.sfgpxe_fini_sam(tmpCtxt);
            }
        }

        /// <summary>
        /// When called off the UI thread, the call is re-run on that thread through Invoke, which
        /// waits for it to finish. The method then copies the row's current rank into subitem 2,
        /// which is where InitialItemRank reads from.
        /// </summary>
        private void UpdateRank(int lviIdx)
        {
            if (mpioList.InvokeRequired)
            {
                Invoke(new UpdateRankHandler(UpdateRank), new object[] { lviIdx });
                return;
            }

            ListViewItem lvi = mpioList.Items[lviIdx];
            lvi.SubItems[2].Tag = lvi.SubItems[0].Tag;
        }

        /// <summary>
        /// Once _equalityRemoved is set, this does nothing. Otherwise, if any two neighbouring rows
        /// share a rank, every row is renumbered 1, 2, 3 and so on in list order, so that later
        /// swaps exchange distinct ranks. Since the list is sorted by rank, comparing neighbours
        /// finds any tie. For example, ranks 1, 1, 5 become 1, 2, 3.
        /// </summary>
        private void RemoveEquality()
        {
            bool equality = false;
            if (_equalityRemoved) return;

            for (int i = 1; i < mpioList.Items.Count && !equality; ++i)
            {
                equality = 
                    GetItemRank(mpioList.Items[i - 1])
                    ==
                    GetItemRank(mpioList.Items[i])
                    ;
            }

            if (equality)
            {
                for (int i = 0; i < mpioList.Items.Count; ++i)
                {
                    SetItemRank(mpioList.Items[i], i + 1);
                }
            }

            _equalityRemoved = true;
        }

        /// <summary>
        /// First exchanges the two rows' ranks, then their positions. The later row is removed and
        /// inserted at the earlier index, which pushes the earlier row down one. The earlier row is
        /// then removed and put at the later index, or appended when that index is past the end.
        /// For example, rows A, B, C swapped at indexes 0 and 2 become C, B, A. The row that ends
        /// up at idx is then selected and focused.
        /// </summary>
        private void SwapRows(int idx, int idx2)
        {
            ListViewItem item1 = mpioList.Items[idx];
            ListViewItem item2 = mpioList.Items[idx2];
            int tmpRank = GetItemRank(item2);
            SetItemRank(item2, GetItemRank(item1));
            SetItemRank(item1, tmpRank);

            if (idx < idx2)
            {
                mpioList.Items.Remove(item2);
                mpioList.Items.Insert(idx, item2);
                mpioList.Items.Remove(item1);
                if (idx2 >= mpioList.Items.Count)
                {
                    mpioList.Items.Add(item1);
                }
                else
                {
                    mpioList.Items.Insert(idx2, item1);
                }
            }
            else
            {
                mpioList.Items.Remove(item1);
                mpioList.Items.Insert(idx2, item1);
                mpioList.Items.Remove(item2);
                if (idx >= mpioList.Items.Count)
                {
                    mpioList.Items.Add(item2);
                }
                else
                {
                    mpioList.Items.Insert(idx, item2);
                }
            }
            item1 = mpioList.Items[idx];
            mpioList.SelectedIndices.Clear();
            item1.Focused = item1.Selected = true;
            mpioList.Invalidate(item1.Bounds);
            mpioList.Invalidate(item2.Bounds);
        }

        /// <summary>
        /// Does nothing unless exactly one row is selected. Ties are broken first, so the rank
        /// exchange in SwapRows really changes the relative order.
        /// </summary>
        private void SwapWithCurrentRow(int idx)
        {
            if (mpioList.SelectedIndices.Count != 1) return;

            RemoveEquality();
            SwapRows(idx, mpioList.SelectedIndices[0]);
        }

        /// <summary>
        /// Top swaps the selected row with row 0 instead of shifting every row, so the former top
        /// row takes the selected row's old place. The rank controls are disabled for the move, and
        /// SetButtons then recomputes the button states.
        /// </summary>
        private void DoRankTop()
        {
            DisableRankButtons();
            SwapWithCurrentRow(0);
            SetButtons();
        }

        private void rankTop_Click(object sender, EventArgs e)
        {
            DoRankTop();
        }

        /// <summary>
        /// Swaps the selected row with the row above it. When the first row is selected, nothing
        /// moves.
        /// </summary>
        private void DoRankUp()
        {
            DisableRankButtons();
            if(mpioList.SelectedIndices[0] > 0)
            {
                SwapWithCurrentRow(mpioList.SelectedIndices[0]-1);
            }
            SetButtons();
        }

        private void rankUp_Click(object sender, EventArgs e)
        {
            DoRankUp();
        }

        /// <summary>
        /// Swaps the selected row with the row below it. When the last row is selected, nothing
        /// moves.
        /// </summary>
        private void DoRankDown()
        {
            DisableRankButtons();
            if (mpioList.SelectedIndices[0] < mpioList.Items.Count - 1)
            {
                SwapWithCurrentRow(mpioList.SelectedIndices[0] + 1);
            }
            SetButtons();
        }

        private void rankDown_Click(object sender, EventArgs e)
        {
            DoRankDown();
        }

        /// <summary>
        /// Swaps the selected row with the last row, which likewise sends the last row to the
        /// selected row's old position.
        /// </summary>
        private void DoRankBottom()
        {
            DisableRankButtons();
            if (mpioList.SelectedIndices[0] < mpioList.Items.Count - 1)
            {
                SwapWithCurrentRow(mpioList.Items.Count - 1);
            }
            SetButtons();
        }

        private void rankBottom_Click(object sender, EventArgs e)
        {
            DoRankBottom();
        }

        private void mpioList_SelectedIndexChanged(object sender, EventArgs e)
        {
            DisableRankButtons();
            SetButtons();
        }

        /// <summary>
        /// Reads the current rank from subitem 0's Tag, which InsertIntoList fills through
        /// SetItemRank.
        /// </summary>
        int GetItemRank(ListViewItem lvi)
        {
            return (int)lvi.SubItems[0].Tag;
        }

        /// <summary>
        /// For example, 150 is stored as 100 and 0 is stored as 1.
        /// </summary>
        void SetItemRank(ListViewItem lvi, int value)
        {
            // limit rank to 1 thru 0x64
            value = Math.Max(Math.Min(0x64, value), 1);
            lvi.SubItems[0].Tag = value;
        }

        /// <summary>
        /// int.MinValue signals that there isn't exactly one selected row, and the setter ignores
        /// writes in that case.
        /// </summary>
        int CurrentItemRank
        {
            get
            {
                if (mpioList.SelectedIndices.Count != 1)
                    return int.MinValue;
                return GetItemRank(mpioList.SelectedItems[0]);
            }
            set
            {
                if (mpioList.SelectedIndices.Count != 1)
                    return;
                SetItemRank(mpioList.SelectedItems[0], value);
            }
        }

        /// <summary>
        /// Subitem 2 holds the rank as first read from the bootrom, or as last copied by
        /// UpdateRank.
        /// </summary>
        int InitialItemRank(ListViewItem lvi)
        {
            return (int)lvi.SubItems[2].Tag;
        }

        /// <summary>
        /// The highest-ranked item is the one with the smallest rank number. Among equal ranks the
        /// first row wins, and an empty list gives null.
        /// </summary>
        ListViewItem HighestRankedItem
        {
            get
            {
                int best = Int32.MaxValue;
                ListViewItem ret = null;

                foreach (ListViewItem lvi in mpioList.Items)
                {
                    if (GetItemRank(lvi) < best)
                    {
                        best = GetItemRank(lvi);
                        ret = lvi;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// The lowest-ranked item is the one with the largest rank number. Among equal ranks the
        /// first row wins, and an empty list gives null.
        /// </summary>
        ListViewItem LowestRankedItem
        {
            get
            {
                int worst = Int32.MinValue;
                ListViewItem ret = null;

                foreach (ListViewItem lvi in mpioList.Items)
                {
                    if (GetItemRank(lvi) > worst)
                    {
                        worst = GetItemRank(lvi);
                        ret = lvi;
                    }
                }
                return ret;
            }
        }

        /// <summary>
        /// Disables both the list and the button group, and SetRankButtons turns them back on.
        /// </summary>
        private void DisableRankButtons()
        {
            mpioButtons.Enabled = mpioList.Enabled = false;
        }

        /// <summary>
        /// With a context and exactly one selected row, top and up are enabled unless the first row
        /// is selected, and down and bottom unless the last row is. For example, selecting the last
        /// of three rows enables only top and up. Otherwise the list stays usable but the buttons
        /// are off.
        /// </summary>
        private void SetRankButtons()
        {
            if (_ctxt != IntPtr.Zero && mpioList.SelectedItems.Count == 1)
            {
                rankTop.Enabled = rankUp.Enabled = 
                    (mpioList.SelectedIndices[0] != 0);
                rankDown.Enabled = rankBottom.Enabled =
                    (mpioList.SelectedIndices[0] < mpioList.Items.Count - 1);
                mpioList.Enabled = mpioButtons.Enabled = true;

            }
            else
            {
                mpioList.Enabled = true;
                mpioButtons.Enabled = false;
            }
        }

        /// <summary>
        /// The list is rebuilt from the bootrom contents each time the MPIO tab is chosen,
        /// replacing any order shown before.
        /// </summary>
        private void tab_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (e.TabPage == mpioTab)
            {
                DisableRankButtons();
                FillMpioList();
                SetRankButtons();
            }
        }

        /// <summary>
        /// Only Ctrl without Shift or Alt triggers a move. Ctrl with U or Up, D or Down, T or Home,
        /// and B or End each act only while the matching button is enabled, so keyboard moves obey
        /// the same limits as the buttons.
        /// </summary>
        private void mpioList_KeyDown(object sender, KeyEventArgs e)
        {
            if (!e.Control || e.Shift || e.Alt) return;

            switch (e.KeyCode)
            {
                case Keys.U:
                case Keys.Up:
                    if (rankUp.Enabled) DoRankUp();
                    break;
                case Keys.D:
                case Keys.Down:
                    if (rankDown.Enabled) DoRankDown();
                    break;
                case Keys.T:
                case Keys.Home:
                    if (rankTop.Enabled) DoRankTop();
                    break;
                case Keys.B:
                case Keys.End:
                    if(rankBottom.Enabled) DoRankBottom();
                    break;
            }
        }

        private void helpButton_Click(object sender, EventArgs e)
        {
            _view.ShowHelpTopic("10000070");
        }

        /// <summary>
        /// Opens the same topic as the help button, and setting Handled stops the request from
        /// passing on to parent controls.
        /// </summary>
        private void BootRomOptions_HelpRequested(object sender,
                                                  HelpEventArgs hlpevent)
        {
            _view.ShowHelpTopic("10000070");
            hlpevent.Handled = true;
        }

        /// <summary>
        /// OK applies and passes true to DoApply only when some control is dirty; with nothing
        /// changed it simply closes the form.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e)
        {
            int dirtyControls;
            bool isDirty = HaveDirtyControls(out dirtyControls);
            if (isDirty)
            {
                DoApply(true);
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Restoring defaults can change which controls should be enabled, so EnableGroups runs
        /// before SetButtons.
        /// </summary>
        private void defaultButton_Click(object sender, EventArgs e)
        {
            SetDefaultValues();
            EnableGroups();
            SetButtons();
        }

        private void applyButton_Click(object sender, EventArgs e)
        {
            DoApply(false);
        }

        /// <summary>
        /// Walks the control tree depth first, counting controls that implement IStateControl and
        /// are disabled yet dirty. The running count is threaded through the recursion, so a tab
        /// with one such control inside a group box returns i plus 1.
        /// </summary>
        private int DisabledAndDirtyWarning(Control ctrl, int i)
        {
            if (ctrl is Velnedor.Controls.IStateControl)
            {
                Velnedor.Controls.IStateControl stateControl =
                    ctrl as Velnedor.Controls.IStateControl;
                if (!ctrl.Enabled && stateControl.IsDirty)
                {
                    ++i;
                }
            }
            foreach (Control child in ctrl.Controls)
            {
                i = DisabledAndDirtyWarning(child, i);
            }
            return i;
        }

        /// <summary>
        /// Adds up that count over every tab page, starting from zero.
        /// </summary>
        private void DisabledAndDirtyWarning()
        {
            int i = 0;
            foreach (TabPage page in tab.TabPages)
            {
                i = DisabledAndDirtyWarning(page, i);
            }
        }

        /// <summary>
        /// Selects the first tab, in a fixed order, whose page flags report an error, so the user
        /// lands on a page that needs attention.
        /// </summary>
        private void SelectErrorTab()
        {
            if (HavePageError(ShownErrors.BiosPage))
            {
                tab.SelectedTab = BiosTab;
            }
            else if (HavePageError(ShownErrors.NoErrors))
            {
                tab.SelectedTab = generalTab;
            }
            else if (HavePageError(ShownErrors.InitiatorPage))
            {
                tab.SelectedTab = initiatorTab;
            }
            else if (HavePageError(ShownErrors.TargetPage))
            {
                tab.SelectedTab = targetTab;
            }
            else if (HavePageError(ShownErrors.AuthenticationPage))
            {
                tab.SelectedTab = chapTab;
            }
            else if (HavePageError(ShownErrors.NoErrors))
            {
                tab.SelectedTab = mpioTab;
            }
        }
    }
}
