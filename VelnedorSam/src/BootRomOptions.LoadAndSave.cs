/*
 * Reads boot ROM settings through a native gpxe context handle, loads them into the dialog's
 * state-aware controls, and then tracks defaults, unsaved changes and validation errors to decide
 * which buttons are enabled. LoadBootRomContext creates `_ctxt` only when needed: it reads the raw
 * configuration block over WMI, reads the dynamic NVRAM block when an NVRAM object exists, and
 * passes both to `sfgpxe_init_sam_with_subtype`. UnloadBootRom releases the handle when the form
 * closes. Each Efx property first asks the context whether its setting is supported and reads it
 * only then; otherwise it yields 0, false, an empty string or auto. SetFromEfxConfiguration copies
 * those values into each control's InitialValue while `_blockSetButtons` holds off button updates.
 * Recursive walks over the tab pages then apply changes, reset to defaults, count non-default,
 * dirty or erroneous controls, and skip disabled subtrees when counting.
 */
namespace Velnedor.Sam
{
    using Velnedor.Controls;
    using System;
    using System.Management;
    using System.Text;
    using System.Windows.Forms;
    using Velnedor;
    using Velnedor.WMI.EFX;

    public partial class BootRomOptions : Form
    {
        //
        // =================================================================
        //  Code to populate and save bootrom form
        // =================================================================
        //

        private bool EfxBootPxe
        {
            get
            {
                // True only when BootType holds the PXE enum member; any other boot type,
                // including disabled or iSCSI, gives false.
                return (BootType == EFX_Bootrom.BootTypeEnum._Pxe);
            }
        }

        private byte EfxBootSkipDelay
        {
            get
            {
                // The getters from here on share one pattern. The `_supported` call is tested
                // against 0 before the matching `_get` call runs, so a ROM without the field never
                // has that field read and yields a neutral value instead. The status code from
                // each read is passed to CheckWgpxe.
                if (Wgpxe.gpxe_bootskip_delay_supported(_ctxt) != 0)
                {
                    byte delay = 0;
                    // The native call writes the delay into the local byte by reference; the zero
                    // it starts with is only the initial value of the slot.
                    CheckWgpxe(Wgpxe.gpxe_bootskip_delay_get(_ctxt, ref delay));
                    return delay;
                }
                else
                {
                    return 0;
                }
            }
        }

        private byte EfxBannerDelay
        {
            get
            {
                if (Wgpxe.gpxe_banner_delay_supported(_ctxt) != 0)
                {
                    byte delay = 0;
                    CheckWgpxe(Wgpxe.gpxe_banner_delay_get(_ctxt, ref delay));
                    return delay;
                }
                else
                {
                    return 0;
                }
            }
        }

        private EFX_Bootrom.LinkSpeedEnum LinkSpeed
        {
            get
            {
                if (Wgpxe.gpxe_link_speed_supported(_ctxt) != 0)
                {
                    byte speed = 0;
                    CheckWgpxe(Wgpxe.gpxe_link_speed_get(_ctxt, ref speed));
                    // The raw byte is cast directly to LinkSpeedEnum. A byte matching none of
                    // auto, 10g, 1g or 100m makes all four EfxLink properties false, so none of
                    // the link radio buttons starts checked.
                    return (EFX_Bootrom.LinkSpeedEnum) speed;
                }
                else
                {
                    // An unsupported link speed reports auto, so the auto radio button becomes the
                    // initially checked one.
                    return EFX_Bootrom.LinkSpeedEnum._Auto;
                }
            }
        }

        private bool EfxLinkAuto
        {
            get
            {
                // Each EfxLink property calls LinkSpeed afresh, so loading the four link buttons
                // queries the context four separate times.
                return (LinkSpeed == EFX_Bootrom.LinkSpeedEnum._Auto);
            }
        }

        private bool EfxLink10g
        {
            get
            {
                return (LinkSpeed == EFX_Bootrom.LinkSpeedEnum._10g);
            }
        }

        private bool EfxLink1g
        {
            get
            {
                return (LinkSpeed == EFX_Bootrom.LinkSpeedEnum._1g);
            }
        }

        private bool EfxLink100m
        {
            get
            {
                return (LinkSpeed == EFX_Bootrom.LinkSpeedEnum._100m);
            }
        }

        private bool EfxInitiatorDhcp
        {
            get
            {
                if (Wgpxe.gpxe_initiator_dhcp_supported(_ctxt) != 0)
                {
                    byte valid = 0;
                    CheckWgpxe(Wgpxe.gpxe_initiator_dhcp_get(_ctxt, ref valid));
                    // Only a stored byte of exactly 1 counts as enabled; 0, 2 or any other value
                    // reads as false.
                    return (valid == 1);
                }
                else
                {
                    return false;
                }
            }
        }

        private uint EfxInitiatorIpAddress
        {
            get
            {
                if (Wgpxe.gpxe_ip_supported(_ctxt) != 0)
                {
                    // The address struct is filled by reference and its InAddr field is returned
                    // as a raw uint. An unsupported field returns 0, and so does a stored address
                    // of all zeros.
                    GpxeInAddr addr = new GpxeInAddr();
                    CheckWgpxe(Wgpxe.gpxe_ip_get(_ctxt, ref addr));
                    return addr.InAddr;
                }
                else
                {
                    return 0;
                }
            }
        }

        private uint EfxInitiatorSubnet
        {
            get
            {
                if (Wgpxe.gpxe_netmask_supported(_ctxt) != 0)
                {
                    GpxeInAddr addr = new GpxeInAddr();
                    CheckWgpxe(Wgpxe.gpxe_netmask_get(_ctxt, ref addr));
                    return addr.InAddr;
                }
                else
                {
                    return 0;
                }
            }
        }

        private uint EfxInitiatorGateway
        {
            get
            {
                if (Wgpxe.gpxe_gateway_supported(_ctxt) != 0)
                {
                    GpxeInAddr addr = new GpxeInAddr();
                    CheckWgpxe(Wgpxe.gpxe_gateway_get(_ctxt, ref addr));
                    return addr.InAddr;
                }
                else
                {
                    return 0;
                }
            }
        }

        private uint EfxInitiatorPrimaryDns
        {
            get
            {
                if (Wgpxe.gpxe_dns_supported(_ctxt) != 0)
                {
                    GpxeInAddr addr = new GpxeInAddr();
                    CheckWgpxe(Wgpxe.gpxe_dns_get(_ctxt, ref addr));
                    return addr.InAddr;
                }
                else
                {
                    return 0;
                }
            }
        }

        private bool EfxInitiatorNameDhcp
        {
            get
            {
                if (Wgpxe.gpxe_initiator_iqn_dhcp_supported(_ctxt) != 0)
                {
                    byte valid = 0;
                    CheckWgpxe(Wgpxe.gpxe_initiator_iqn_dhcp_get(_ctxt, ref valid));
                    return (valid == 1);
                }
                else
                {
                    return false;
                }
            }
        }

        private string EfxInitiatorName
        {
            get
            {
                if (Wgpxe.gpxe_initiator_iqn_supported(_ctxt) != 0)
                {
                    // The builder is created with capacity `_gpxeMaxStringLength`, which gives the
                    // native call a buffer of that size to write the name into; ToString returns
                    // the text it wrote.
                    StringBuilder iqn = new StringBuilder(_gpxeMaxStringLength);
                    CheckWgpxe(Wgpxe.gpxe_initiator_iqn_get(_ctxt, iqn));
                    return iqn.ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        private bool EfxTargetDhcp
        {
            get
            {
                if (Wgpxe.gpxe_target_dhcp_supported(_ctxt) != 0)
                {
                    byte valid = 0;
                    CheckWgpxe(Wgpxe.gpxe_target_dhcp_get(_ctxt, ref valid));
                    return (valid == 1);
                }
                else
                {
                    return false;
                }
            }
        }

        private string EfxTargetServer
        {
            get
            {
                if (Wgpxe.gpxe_server_name_supported(_ctxt) != 0)
                {
                    StringBuilder server = new StringBuilder(_gpxeMaxStringLength);
                    CheckWgpxe(Wgpxe.gpxe_server_name_get(_ctxt, server));
                    return server.ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        private string EfxTargetName
        {
            get
            {
                if (Wgpxe.gpxe_target_name_supported(_ctxt) != 0)
                {
                    StringBuilder name = new StringBuilder(_gpxeMaxStringLength);
                    CheckWgpxe(Wgpxe.gpxe_target_name_get(_ctxt, name));
                    return name.ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// The native port is a ushort that widens to decimal, so values run from 0 to 65535; 0 is
        /// returned when the port is unsupported.
        /// </summary>
        private decimal EfxTargetPort
        {
            get
            {
                if (Wgpxe.gpxe_port_supported(_ctxt) != 0)
                {
                    ushort port = 0;
                    CheckWgpxe(Wgpxe.gpxe_port_get(_ctxt, ref port));
                    return port;
                }
                else
                {
                    return 0;
                }
            }
        }

        private ulong EfxTargetLun
        {
            get
            {
                if (Wgpxe.gpxe_lun_supported(_ctxt) != 0)
                {
                    ulong lun = 0;
                    // The LUN is read into a 64-bit value and returned unchanged, with no
                    // narrowing.
                    CheckWgpxe(Wgpxe.gpxe_lun_get(_ctxt, ref lun));
                    return lun;
                }
                else
                {
                    return 0;
                }
            }
        }

        private bool Chap
        {
            get
            {
                if (Wgpxe.gpxe_chap_supported(_ctxt) != 0)
                {
                    byte valid = 0;
                    CheckWgpxe(Wgpxe.gpxe_chap_get(_ctxt, ref valid));
                    // As with the other flag reads, only a stored byte of exactly 1 turns CHAP on.
                    return (valid == 1);
                }
                else
                {
                    return false;
                }
            }
        }

        private bool MutualChap
        {
            get
            {
                if (Wgpxe.gpxe_chap_target_supported(_ctxt) != 0)
                {
                    byte valid = 0;
                    CheckWgpxe(Wgpxe.gpxe_chap_target_get(_ctxt, ref valid));
                    return (valid == 1);
                }
                else
                {
                    return false;
                }
            }
        }

        private bool EfxChapAuthenticationDisabled
        {
            get
            {
                // Chap and MutualChap combine into the three radio states. Neither set gives
                // disabled, Chap alone gives one-way, and both set gives mutual. MutualChap set
                // without Chap makes disabled, one-way and mutual all false, so no CHAP radio
                // button starts checked.
                return (!Chap && !MutualChap);
            }
        }

        private bool EfxChapAuthenticationOneWay
        {
            get
            {
                return (Chap && !MutualChap);
            }
        }

        private string EfxChapUsername
        {
            get
            {
                if (Wgpxe.gpxe_username_supported(_ctxt) != 0)
                {
                    StringBuilder username = new StringBuilder(_gpxeMaxStringLength);
                    CheckWgpxe(Wgpxe.gpxe_username_get(_ctxt, username));
                    return username.ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        private string EfxChapSecret
        {
            get
            {
                if (Wgpxe.gpxe_password_supported(_ctxt) != 0)
                {
                    StringBuilder password = new StringBuilder(_gpxeMaxStringLength);
                    // The secret is read into a plain string of up to `_gpxeMaxStringLength`
                    // characters, in the same way as the user name.
                    CheckWgpxe(Wgpxe.gpxe_password_get(_ctxt, password));
                    return password.ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        private bool EfxChapAuthenticationMutual
        {
            get
            {
                // Both flag reads go to the context again, so this property costs two more native
                // round trips on top of the ones made by the disabled and one-way properties.
                return (MutualChap && Chap);
            }

        }

        private string EfxMutualChapUsername
        {
            get
            {
                if (Wgpxe.gpxe_reverse_username_supported(_ctxt) != 0)
                {
                    StringBuilder username = new StringBuilder(_gpxeMaxStringLength);
                    CheckWgpxe(Wgpxe.gpxe_reverse_username_get(_ctxt, username));
                    return username.ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        private string EfxMutualChapSecret
        {
            get
            {
                if (Wgpxe.gpxe_reverse_password_supported(_ctxt) != 0)
                {
                    StringBuilder password = new StringBuilder(_gpxeMaxStringLength);
                    CheckWgpxe(Wgpxe.gpxe_reverse_password_get(_ctxt, password));
                    return password.ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        private bool EfxMpioDisabled
        {
            get
            {
                // Example: a stored priority of 2 gives true, while 0 or 1 gives false. An
                // unsupported priority reads as 0 and so also gives false.
                return (EfxMpioPriority == 2);
            }
        }

        private byte EfxMpioPriority
        {
            get
            {
                if (Wgpxe.gpxe_mpio_priority_supported(_ctxt) != 0)
                {
                    byte priority = 0;
                    CheckWgpxe(Wgpxe.gpxe_mpio_priority_get(_ctxt, ref priority));
                    return priority;
                }
                else
                {
                    return 0;
                }
            }
        }
        
        /// <summary>
        /// The link-up delay and the LUN retry count are single bytes widened to decimal, so both
        /// can only range from 0 to 255.
        /// </summary>
        private decimal EfxLinkUpDelay
        {
            get
            {
                if (Wgpxe.gpxe_linkup_delay_supported(_ctxt) != 0)
                {
                    byte timeout = 0;
                    CheckWgpxe(Wgpxe.gpxe_linkup_delay_get(_ctxt, ref timeout));
                    return timeout;
                }
                else
                {
                    return 0;
                }
            }
        }

        private decimal EfxLunRetryCount
        {
            get
            {
                if (Wgpxe.gpxe_lun_retries_supported(_ctxt) != 0)
                {
                    byte count = 0;
                    CheckWgpxe(Wgpxe.gpxe_lun_retries_get(_ctxt, ref count));
                    return count;
                }
                else
                {
                    return 0;
                }
            }
        }

        private string EfxVendorId
        {
            get
            {
                if (Wgpxe.gpxe_dhcp_vendor_class_supported(_ctxt) != 0)
                {
                    StringBuilder DhcpVendorId = new StringBuilder(_gpxeMaxStringLength);
                    // The DHCP vendor class string uses the same fixed-capacity buffer and falls
                    // back to an empty string when unsupported.
                    CheckWgpxe(Wgpxe.gpxe_dhcp_vendor_class_get(_ctxt, DhcpVendorId));
                    return DhcpVendorId.ToString();
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Walks every tab page so that each IStateControl, at any depth, runs Apply. The MPIO list
        /// is rebuilt afterwards so it reflects the values just applied.
        /// </summary>
        private void ApplyControlChanges()
        {
            foreach (TabPage page in tab.TabPages)
            {
                DoControlApply(page);
            }

            FillMpioList();
        }

        /// <summary>
        /// The walk recurses into every child. A control that is itself an IStateControl is applied
        /// first, and its children are still visited afterwards. Disabled controls are applied too.
        /// </summary>
        private void DoControlApply(Control parent)
        {
            if (parent is IStateControl)
            {
                ((IStateControl)parent).Apply();
            }

            foreach (Control child in parent.Controls)
            {
                DoControlApply(child);
            }
        }

        /// <summary>
        /// Clears the target-tab error marker first, then asks every state control to take its
        /// default value. Disabled controls are reset here as well, unlike in the counting walks.
        /// </summary>
        private void SetDefaultValues()
        {
            ResetRootError();
            foreach (TabPage page in tab.TabPages)
            {
                DoSetDefault(page);
            }
        }

        private void DoSetDefault(Control parent)
        {
            if (parent is IStateControl)
            {
                ((IStateControl) parent).UseDefault();
            }

            foreach (Control child in parent.Controls)
            {
                DoSetDefault(child);
            }
        }

        /// <summary>
        /// The result is true exactly when at least one enabled, visited state control reports a
        /// non-default value; otherwise the accumulated count stays 0.
        /// </summary>
        private bool HaveNonDefaultControls()
        {
            int count = 0;
            foreach (TabPage page in tab.TabPages)
            {
                count += GetNonDefaultControlCount(page, count);
            }
            return !(count == 0);
        }

        /// <summary>
        /// A disabled control and everything inside it are skipped, so a changed value inside a
        /// greyed-out group does not enable the Default button. Each enabled IStateControl whose
        /// IsDefault is false adds 1.
        /// </summary>
        private int GetNonDefaultControlCount(Control parent, int initialCount)
        {
            if (!parent.Enabled)
            {
                return initialCount;
            }

            if (parent is IStateControl)
            {
                initialCount += IsDefault(parent) ? 0 : 1;
            }

            foreach (Control child in parent.Controls)
            {
                initialCount = GetNonDefaultControlCount(child, initialCount);
            }

            return initialCount;
        }

        /// <summary>
        /// Casts without checking the type. In this code it is only reached after the caller has
        /// already tested the control with `is IStateControl`, and IsDirty below is used the same
        /// way.
        /// </summary>
        private bool IsDefault(Control c)
        {
            return ((IStateControl)c).IsDefault;
        }

        private bool IsDirty(Control c)
        {
            return ((IStateControl)c).IsDirty;
        }

        /// <summary>
        /// Counts the MPIO list rows whose current rank differs from their initial rank. Example:
        /// swapping two rows that started at ranks 1 and 2 gives a count of 2.
        /// </summary>
        private int GetDirtyMpioRows()
        {
            if (InvokeRequired)
            {
                // When called from another thread, the method re-enters itself on the form's
                // thread through Invoke and returns that result, because ListView items must be
                // read on the thread that owns them.
                return (int)Invoke(new GetDirtyMpioRowsHandler(this.GetDirtyMpioRows));
            }
            int dirtyCount = 0;
            for (int i = 0; i < mpioList.Items.Count; i++)
            {
                ListViewItem item = mpioList.Items[i];
                if (GetItemRank(item) != InitialItemRank(item))
                {
                    dirtyCount++;
                }
            }
            return dirtyCount;
        }

        public int DirtyMpioRows
        {
            get
            {
                return GetDirtyMpioRows();
            }
        }

        /// <summary>
        /// The out value counts only dirty, enabled state controls. MPIO rows are added just for
        /// the returned bool, so one reordered row with no dirty controls still returns true while
        /// dirtyCount stays 0.
        /// </summary>
        private bool HaveDirtyControls(out int dirtyCount)
        {
            dirtyCount = 0;
            foreach (TabPage page in tab.TabPages)
            {
                dirtyCount += GetDirtyControlCount(page, dirtyCount);
            }

            return (dirtyCount + DirtyMpioRows != 0);
        }

        /// <summary>
        /// Uses the same skip-disabled recursion as the non-default count; each enabled
        /// IStateControl whose IsDirty is set adds 1.
        /// </summary>
        private int GetDirtyControlCount(Control parent, int initialCount)
        {
            if (!parent.Enabled)
            {
                return initialCount;
            }

            if (parent is IStateControl)
            {
                initialCount += (IsDirty(parent) ? 1 : 0);
            }

            foreach (Control child in parent.Controls)
            {
                initialCount = GetDirtyControlCount(child, initialCount);
            }

            return initialCount;
        }

        /// <summary>
        /// The validity value, cast to int, indexes the message table. Entries 0 and 1 are empty,
        /// so those states show no message, and entries 2 through 6 all show the same text. A value
        /// of 7 or more would throw IndexOutOfRangeException.
        /// </summary>
        private string DecodeIqnValidity(IqnEuiValidity val)
        {
            string[] messages = new string[]{
                "",
                "",
                "Must be a valid name of at least one character",
                "Must be a valid name of at least one character",
                "Must be a valid name of at least one character",
                "Must be a valid name of at least one character",
                "Must be a valid name of at least one character"
            };
            return messages[(int)val];
        }

        /// <summary>
        /// Indexed the same way over five entries: values 0 and 1 give an empty message, 2 to 4
        /// give their specific text, and 5 or more would throw.
        /// </summary>
        private string DecodeIpValidity(IpDomainValidity val)
        {
            string[] messages = new string[]{
                "",
                "",
                "The IPv6 address is either mal-formed or incomplete.",
                "The IPv4 address is either mal-formed or incomplete.",
                "The domain name is incomplete"
            };
            return messages[(int)val];
        }

        /// <summary>
        /// While the flag is raised, any SetButtons call returns at once, so the many assignments
        /// made during loading do not recompute the buttons part way through. The flag is lowered
        /// and SetButtons runs once at the end, including when the context failed to load.
        /// </summary>
        private void SetFromEfxBootRomDeferSetButtons()
        {
            _blockSetButtons = true;
            if (LoadBootRomContext())
            {
                SetFromEfxConfiguration();
            }
            _blockSetButtons = false;
            SetButtons();

        }

        /// <summary>
        /// Disables the whole tab control and the Default, Apply and OK buttons, leaving Close
        /// usable. A non-zero status code is turned into Windows error text and appended on a new
        /// line.
        /// </summary>
        private void ErrorNotBlock(uint err)
        {
            tab.Enabled = defaultButton.Enabled = applyButton.Enabled =
            okButton.Enabled = false;
            string message = "The network adapter does not fully support the boot ROM option API.";
            if (err != 0)
            {
                message += "\nError: " + Utilities.GetWindowsError(err);
            }
            MessageBox.Show(this, message, "Unable to re-configure the boot ROM", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Builds a native context from the adapter's stored configuration. It returns IntPtr.Zero
        /// without any message when no device id is set. Every other failure path ends in
        /// ErrorNotBlock before returning IntPtr.Zero.
        /// </summary>
        private IntPtr LoadBootRomBlock()
        {
            uint err = 0;
            try
            {
                if (_deviceid == 0)
                {
                    return IntPtr.Zero;
                }

                byte[] cfg = new byte[_blockSize];
                byte[] dynCfg = new byte[_dynBlockSize];
                // The static block is requested with the length of a `_blockSize` buffer, and the
                // out parameter replaces `cfg` with the array returned by the WMI call.
                _boot.EFX_Bootrom_ReadBootromCfg(
                    (ushort)cfg.Length,
                    out cfg,
                    out err);

                if (!EFX.IsError(err))
                {
                    if (_nvram != null)
                    {
                        _nvram.EFX_Nvram_ReadDynamicCfg(
                            (uint)dynCfg.Length,
                            out dynCfg,
                            out err);
                    }

                    // `_noNvramRead` records whether the dynamic block is missing, either because
                    // there is no NVRAM object or because its read returned a non-zero status.
                    // Without an NVRAM object, the freshly allocated `dynCfg` buffer is passed on
                    // unchanged.
                    _noNvramRead = (_nvram == null || err != 0);

                    // The context is created only when the static read succeeded. The returned
                    // handle is what every gpxe call in this form receives as `_ctxt`.
                    return Wgpxe.sfgpxe_init_sam_with_subtype(
                        _deviceid,
                        _portNumber,
                        _subType,
                        cfg,
                        _blockSize,
                        dynCfg,
                        _dynBlockSize,
                        Wgpxe.LogType.sfgpxe_lt_normal);
                }
            }
            catch (ManagementException)
            {
                //Ignore
            }
            catch (OutOfMemoryException)
            {
                // Disables every top-level control and re-enables only Close, then falls through
                // to the error message below.
                foreach (var control in this.Controls)
                {
                    ((Control)control).Enabled = false;
                }
                closeButton.Enabled = true;
            }

            // This is reached after a failed static read, a ManagementException or an
            // out-of-memory condition. `err` holds the last status seen, so when it is still 0 the
            // message appears without an error line.
            ErrorNotBlock(err);

            return IntPtr.Zero;
        }

        /// <summary>
        /// Creates the context at most once. Later calls reuse the existing handle until
        /// UnloadBootRomContext clears it, and the result tells callers whether any Efx property
        /// can be read.
        /// </summary>
        private bool LoadBootRomContext()
        {
            if (_ctxt == IntPtr.Zero)
            {
                _ctxt = LoadBootRomBlock();
            }

            return _ctxt != IntPtr.Zero;
        }

        private void UnloadBootRom(IntPtr ctxt)
        {
            if (ctxt != IntPtr.Zero)
            {
                // Passing a zero handle to the native fini call is avoided, so releasing an
                // unloaded context does nothing.
                Wgpxe.sfgpxe_fini_sam(ctxt);
            }
        }

        private void UnloadBootRomContext()
        {
            UnloadBootRom(_ctxt);
            // Zeroing the field after release lets the next LoadBootRomContext build a fresh
            // context instead of reusing a freed handle.
            _ctxt = IntPtr.Zero;
        }

        /// <summary>
        /// Expects a loaded `_ctxt`, since every Efx property and support check here passes it to
        /// native calls. Its only caller in this document runs it after LoadBootRomContext
        /// succeeds.
        /// </summary>
        private void SetFromEfxConfiguration()
        {
            this.SuspendLayout();

            // We check for Wgpxe.gpxe_switch_mode_supported (a GBE feature)
            // or Wgpxe.gpxe_sriov_supported (a 10SFP+ feature).
            switchMode.Enabled = Wgpxe.gpxe_switch_mode_supported(_ctxt) != 0
                              || Wgpxe.gpxe_sriov_supported(_ctxt) != 0;
            // The switch-mode list is bound before its InitialValue is set below, so the value
            // looked up by FindSwitchModesByValue can be matched against the bound items.
            switchMode.DataSource = SwitchModesDataSource();

            // Boot flash options
            imageAll.InitialValue = EfxBootImagePxeUefi;
            imageEfi.InitialValue = EfxBootImageUefi;
            imagePxe.InitialValue = EfxBootImagePxe;
            imageNone.InitialValue = EfxBootImageDisabled;

            // Func Controls
            msixLimit.InitialValue = EfxMsixInterrupts.ToString();
            vfMsixLimit.InitialValue = EfxVfMsixInterrupts.ToString();

            // BIOS options
            switchMode.InitialValue = FindSwitchModesByValue(EfxSwitchMode);
            portMode.InitialValue = FindPortModesByValue(EfxPortMode);
            firmwareVariant.InitialValue = FindFirmwareVariantsByValue(EfxFirmwareVariant);
            bootSkipDelay.InitialValue = EfxBootSkipDelay;
            bannerDelay.InitialValue = EfxBannerDelay;
            pfVlans.InitialValue = EfxPfVlans;
            // Enables the port-mode and firmware-variant controls by support and runs their
            // validations. It follows the BIOS assignments so that validation sees the loaded
            // values.
            SetupBiosControls();

            // Boot memory options
            linkAuto.InitialValue = EfxLinkAuto;
            link10g.InitialValue = EfxLink10g;
            link1g.InitialValue = EfxLink1g;
            link100m.InitialValue = EfxLink100m;
            // Clamps the stored count into the control's range. Example: with Minimum 1 and
            // Maximum 16, a stored 20 becomes 16 and a stored 0 becomes 1.
            pfCount.InitialValue = Math.Max(Math.Min(pfCount.Maximum, EfxPfCount), pfCount.Minimum);
            vfCount.InitialValue = Math.Max(Math.Min(vfCount.Maximum, EfxVfCount), vfCount.Minimum);
            msixLimit.InitialValue = FindMsixLimitByValue(EfxMsixInterrupts);
            vfMsixLimit.InitialValue = FindVfMsixLimitByValue(EfxVfMsixInterrupts);
            // Runs after the function-count and MSI-X values are set, so enabling by support does
            // not alter the values just loaded.
            SetupFuncMsixControls();


            // Initiator
            dhcpInitiator.InitialValue = EfxInitiatorDhcp;
            initiatorIpAddress.InitialValue = EfxInitiatorIpAddress;
            initiatorSubnet.InitialValue = EfxInitiatorSubnet;
            initiatorDefaultGateway.InitialValue = EfxInitiatorGateway;
            initiatorPrimaryDns.InitialValue = EfxInitiatorPrimaryDns;
            initiatorNameDhcp.InitialValue = EfxInitiatorNameDhcp;
            initiatorName.InitialValue = EfxInitiatorName;
            // Runs after all the initiator values are in place, because it enables fields
            // according to the loaded DHCP flags and validates the loaded addresses and name.
            HandleInitiatorControls();

            // Target
            dhcpTarget.InitialValue = EfxTargetDhcp;
            targetServerName.InitialValue = EfxTargetServer;
            targetPort.InitialValue = EfxTargetPort;
            targetDeviceName.InitialValue = EfxTargetName;
            targetLun.InitialValue = EfxTargetLun;
            // Target, authentication and other dependent controls are handled the same way: values
            // first, then enablement and validation.
            HandleTargetControls();

            // Authentication
            chapDisabled.InitialValue = EfxChapAuthenticationDisabled;
            chapAuthentication.InitialValue = EfxChapAuthenticationOneWay;
            mutualChap.InitialValue = EfxChapAuthenticationMutual;
            initiatorChapUser.InitialValue = EfxChapUsername;
            initiatorChapSecret.InitialValue = EfxChapSecret;
            targetMutualUser.InitialValue = EfxMutualChapUsername;
            targetMutualSecret.InitialValue = EfxMutualChapSecret;
            HandleAuthenticationControls();

            // Network Memory
            linkUpDelay.InitialValue = EfxLinkUpDelay;
            lunRetryCount.InitialValue = EfxLunRetryCount;
            dhcpVendorId.InitialValue = EfxVendorId;


            // Boot memory types
            bootDisabled.InitialValue = EfxBootDisabled;
            bootPxe.InitialValue = EfxBootPxe;
            bootIscsi.InitialValue = EfxBootIscsi;
            FillMpioList();

            // The freshly loaded values become the baseline, so the form starts clean.
            // EnableGroups then shows or hides the iSCSI tabs to match the loaded boot type.
            _dirty = false;
            EnableGroups();
            this.ResumeLayout();
        }

        private ShownErrors GetErrorSet(TabPage page)
        {
            // Each tab page's Tag must hold its ShownErrors set; the cast throws if the Tag holds
            // anything else.
            return (ShownErrors)page.Tag;
        }

        /// <summary>
        /// Returns 1 and shows image index 1 with a tooltip when the page's error set has an error.
        /// Otherwise it clears the image and tooltip and returns 0, so callers can sum the results
        /// across pages.
        /// </summary>
        private int ValidatePage(TabPage page)
        {
            int results = 0;
            ShownErrors es = GetErrorSet(page);
            if (HavePageError(es))
            {
                page.ImageIndex = 1;
                page.ToolTipText = "This tab page contains at least one error.";
                results = 1;
            }
            else
            {
                page.ImageIndex = -1;
                page.ToolTipText = String.Empty;
            }
            return results;
        }

        private void ResetRootError()
        {
            //
            // Clear root error indicator
            //
            ResetError(targetTab, targetError);
            targetError.Visible = false;
        }

        /// <summary>
        /// Counts the control itself and all its descendants that carry an error-provider message.
        /// A disabled control contributes nothing, and neither do its children.
        /// </summary>
        private int CountErrors(Control ctrl, int initialValue)
        {
            if (!ctrl.Enabled)
            {
                return initialValue;
            }

            if (HasError(ctrl))
            {
                initialValue++;
            }

            foreach (Control ch in ctrl.Controls)
            {
                initialValue = CountErrors(ch, initialValue);
            }

            return initialValue;
        }

        private bool HasError(Control c)
        {
            try
            {
                // Any exception from the error provider is treated as no error rather than being
                // passed on.
                return (errorProvider.GetError(c).Length > 0);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Searches depth-first with a case-insensitive name match, checking each control before
        /// its children. It returns the first match in collection order, or null when nothing
        /// matches.
        /// </summary>
        private Control FindControl(Control.ControlCollection ctrls, string name)
        {
            if (ctrls == null)
            {
                return null;
            }

            foreach (Control c in ctrls)
            {
                if (String.Compare(c.Name, name, true) == 0)
                {
                    return c;
                }
                Control f = FindControl(c.Controls, name);
                if (f != null)
                {
                    return f;
                }
            }

            return null;
        }

        public bool HasError(string controlName)
        {
            try
            {
                // Any exception raised by the lookup or by GetError, for an unknown name or
                // otherwise, ends in false.
                Control c = FindControl(this.Controls, controlName);
                return (errorProvider.GetError(c) != String.Empty);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The provider is cleared and the page revalidated only when an error was actually set, so
        /// clearing an error-free control leaves the tab marker as it is.
        /// </summary>
        private void ResetError(TabPage page, Control c)
        {
            if (HasError(c))
            {
                errorProvider.SetError(c, String.Empty);
                if (page != null)
                {
                    ValidatePage(page);
                }
            }
        }

        private void SetError(TabPage page, Control c, string err)
        {
            // Passing a null page here skips revalidating before the new message is set; the page
            // is revalidated once, after it.
            ResetError(null, c);
            errorProvider.SetError(c, err);

            if (page != null)
            {
                ValidatePage(page);
            }
        }

        /// <summary>
        /// Apply requires both unsaved changes, including reordered MPIO rows, and no errors. OK
        /// requires only a loaded context, and Close is always re-enabled.
        /// </summary>
        private void SetButtons()
        {
            if (_blockSetButtons)
            {
                return;
            }

            SetRankButtons();
            defaultButton.Enabled = HaveNonDefaultControls();
            int dirtyCount;
            _dirty = HaveDirtyControls(out dirtyCount);
            applyButton.Enabled = _dirty && !HaveErrors;
            okButton.Enabled = (_ctxt != IntPtr.Zero);
            closeButton.Enabled = true;
        }

        private void DisableButtons()
        {
            defaultButton.Enabled = applyButton.Enabled = okButton.Enabled =
            closeButton.Enabled = false;
        }

        private void EnableGroups()
        {
            // Example: with bootIscsi checked but imageNone checked, `iscsi` is false, so the
            // initiator, target and CHAP groups are disabled and their tabs are removed below.
            bool iscsi = (!bootDisabled.Checked && !imageNone.Checked)
                && bootIscsi.Checked;

            bootGroup.Enabled = bannerGroup.Enabled =
            linkSpeedGroup.Enabled = linkControlGroup.Enabled =
            speedLabel.Enabled = !imageNone.Checked;

            // The iSCSI option's enabled state comes from `_allowIscsi` alone, independent of the
            // current boot image.
            bootIscsi.Enabled = _allowIscsi;
            initiatorGroup.Enabled = targetGroup.Enabled = chapGroup.Enabled =
                iscsi;

            // Older version of EFX do not support 
            // DHCP when the target is manually supplied
            if (!Velnedor.WMI.Utilities.IsBuildGreaterEqual(_target.EFXVersion(), Const.MinimumBuildForComplete2319BootConfig))
            {
                // On EFX builds below the minimum, name-by-DHCP stays disabled whatever
                // EnableGroups or the DHCP handler set earlier.
                initiatorNameDhcp.Enabled = false;
            }

            // Add or remove the iSCSI configuration tabs - remove
            // if iSCSI boot is disabled, which is the case for EFI
            // controllers that don't support iSCSI EFI boot (while
            // PXE/EFI does).
            if (iscsi)
            {
                // The Contains checks keep a tab from being added or removed twice. Tabs added
                // back are appended after the pages already present.
                if (!tab.Controls.Contains(initiatorTab))
                {
                    tab.Controls.Add(initiatorTab);
                }
                if (!tab.Controls.Contains(targetTab))
                {
                    tab.Controls.Add(targetTab);
                }
                if (!tab.Controls.Contains(chapTab))
                {
                    tab.Controls.Add(chapTab);
                }
                // Only present MPIO tab for BootIscsi
                if (!tab.Controls.Contains(mpioTab))
                {
                    tab.Controls.Add(mpioTab);
                }
            }
            else
            {
                if (tab.Controls.Contains(initiatorTab))
                {
                    tab.Controls.Remove(initiatorTab);
                }
                if (tab.Controls.Contains(targetTab))
                {
                    tab.Controls.Remove(targetTab);
                }
                if (tab.Controls.Contains(chapTab))
                {
                    tab.Controls.Remove(chapTab);
                }
                if (tab.Controls.Contains(mpioTab))
                {
                    tab.Controls.Remove(mpioTab);
                }
            }
        }

        //
        // =================================================================
        //  Code to handle events
        // =================================================================
        //
        public delegate void WindowClosingHandler(BootRomOptions sender);
        /// <summary>
        /// Raised from the FormClosing handler after the native context has been released.
        /// </summary>
        public event WindowClosingHandler WindowClosing;

        private void BootRomOptions_FormClosing(object sender,
            System.Windows.Forms.FormClosingEventArgs e)
        {
            // Releases the target lock when one is held, frees the native context and zeroes the
            // handle, then tells subscribers the window is closing.
            if (HaveLocks)
            {
                _target.ReleaseTargetLock();
            }
            UnloadBootRom(_ctxt);
            _ctxt = IntPtr.Zero;
            if (WindowClosing != null)
            {
                WindowClosing(this);
            }
        }

        private void close_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void SetupFuncMsixControls()
        {
            // The support checks need a context. Without one, the current enabled state of these
            // controls is left as it is.
            if (_ctxt != IntPtr.Zero)
            {
                pfCount.Enabled = (Wgpxe.gpxe_pf_count_supported(_ctxt) != 0);
                vfCount.Enabled = (Wgpxe.gpxe_vf_count_supported(_ctxt) != 0);
                msixLimit.Enabled =
                    (Wgpxe.gpxe_msix_limit_supported(_ctxt) != 0);
                vfMsixLimit.Enabled =
                    (Wgpxe.gpxe_vf_msix_limit_supported(_ctxt) != 0);
                pfVlans.Enabled = (Wgpxe.gpxe_pf_vlans_supported(_ctxt) != 0);
            }
        }

        private void SetupBiosControls()
        {
            if (_ctxt != IntPtr.Zero)
            {
                portMode.Enabled = (Wgpxe.gpxe_port_mode_supported(_ctxt) != 0);
                firmwareVariant.Enabled =
                    (Wgpxe.gpxe_firmware_variant_supported(_ctxt) != 0);

                // Runs validation of the firmware variant, then the port mode, then the switch
                // mode, once their enabled state has been set.
                ValidateFirmwareVariant();
                ValidatePortMode();
                ValidateSwitchMode();
            }
        }

        private void bootFirmwareChanged(object sender, EventArgs e)
        {
            // Radio button change events fire for both the button losing its check and the one
            // gaining it. Acting only on the checked one recomputes the groups and buttons once
            // per switch.
            if (((SfRadioButton)sender).Checked)
            {
                EnableGroups();
                SetButtons();
            }
        }

        private void bootTypeChanged(object sender, EventArgs e)
        {
            if (((SfRadioButton)sender).Checked)
            {
                EnableGroups();
                SetButtons();
            }
        }

        private void linkSpeedChanged(object sender, EventArgs e)
        {
            SetButtons();
        }

        /// <summary>
        /// The address fields are editable only when the initiator does not use DHCP. On EFX builds
        /// below the minimum, the name field follows dhcpInitiator; on newer builds it follows
        /// initiatorNameDhcp. The address, subnet, gateway, DNS, name and vendor id validations all
        /// rerun afterwards.
        /// </summary>
        private void HandleInitiatorControls()
        {
            initiatorIpAddress.Enabled = initiatorSubnet.Enabled =
            initiatorDefaultGateway.Enabled = initiatorPrimaryDns.Enabled =
                !dhcpInitiator.Checked;

            if (!Velnedor.WMI.Utilities.IsBuildGreaterEqual(_target.EFXVersion(), Const.MinimumBuildForComplete2319BootConfig))
            {
                initiatorName.Enabled = !dhcpInitiator.Checked;
            }
            else{
                initiatorName.Enabled = !initiatorNameDhcp.Checked;
            }
            ValidateInitiatorIpAddress(initiatorIpAddress);
            ValidateInitiatorSubnet();
            ValidateInitiatorIpAddress(initiatorDefaultGateway);
            ValidateInitiatorIpAddress(initiatorPrimaryDns);
            ValidateInitiatorName();
            ValidateDhcpVendorId();
        }

        private void dhcpInitiator_CheckedChanged(object sender, EventArgs e)
        {
         // Name-by-DHCP is cleared when initiator DHCP is turned off, and then it is enabled only
         // while initiator DHCP is on.
         if (!dhcpInitiator.Checked && initiatorNameDhcp.Checked)
            {
                initiatorNameDhcp.Checked = false;
            }

            initiatorNameDhcp.Enabled = dhcpInitiator.Checked;

            // Only when DHCP is on, the name is blank and name-by-DHCP is already checked does
            // this handler skip HandleInitiatorControls and SetButtons; every other state
            // refreshes both.
            if (dhcpInitiator.Checked && initiatorName.TextLength == 0 && initiatorNameDhcp.Checked)
            {
                initiatorNameDhcp.Checked = true;
            }
            else
            {
                HandleInitiatorControls();
                SetButtons();
            }
        }

        private void initiatorIpAddress_Leave(object sender, EventArgs e)
        {
            ValidateInitiatorIpAddress(initiatorIpAddress);

            // When the address just left is valid and the subnet is still blank, the subnet is
            // filled with the mask suggested by the address, then the buttons are recomputed.
            if (!IsError(ShownErrors.InitiatorAddress) &&
                initiatorSubnet.Blank)
            {
                initiatorSubnet.Text = initiatorIpAddress.SuggestedIPv4Mask;
            }
            SetButtons();
        }
    }
}
