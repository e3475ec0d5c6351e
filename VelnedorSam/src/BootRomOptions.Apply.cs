/*
 * Applies the boot ROM options dialog's edited settings to the adapter and then reports the
 * outcome. DoApply runs on the UI thread: it checks for validation errors and a usable port, takes
 * a snapshot of changed MPIO ranks, sizes the progress bar and starts a BackgroundWorker.
 * applyWorker_DoWork writes each dirty setting into a block loaded by LoadBootRomBlock, skipping
 * any setting the supported checks reject. It then exports and writes the boot and dynamic
 * configurations, writes the MPIO ranks port by port, and updates the port's cached boot state.
 * Every outcome passes through HandleCC, which collects failure text in _applyErrors and advances
 * the progress bar through ProgressInc. applyWorker_RunWorkerCompleted refreshes the cached data,
 * shows any collected errors, and then either closes the form or re-enables its buttons.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using Velnedor.Controls;
using Velnedor.Efx;

namespace Velnedor.Sam
{
    public partial class BootRomOptions : Form
    {
        /// <summary>
        /// Starts an apply and returns true once the worker has been launched, before any setting
        /// is written; false means nothing was started. isOkButton travels to the worker as its
        /// argument and decides whether the form closes after a successful run.
        /// </summary>
        private bool DoApply(bool isOkButton)
        {
            // Buttons are disabled first, and each early-return path below calls SetButtons to
            // restore them before returning false.
            DisableButtons();

            // When any control is invalid, the first tab page holding an error is brought to the
            // front before the message box explains what to do.
            if (HaveErrors)
            {
                SelectErrorTab();
                MessageBox.Show(this, "One or more of the settings are invalid.\r\n" +
                    "The first tab page that contains an error is now visible,\r\n" +
                    "please review it, and all other tabs that are displaying the red error icon.",
                    "Unable to apply changes",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                SetButtons();
                return false;
            }

            // The port is looked up again by _portId; if it is gone or has no boot ROM, the apply
            // stops here before any worker exists.
            var port = _target.FindPortById(_portId);
            if (port == null || !port.HasBootRom)
            {
                MessageBox.Show(this, "There has been a problem accessing the adapter.\r\n" +
                    "Please verify that the adapter has not been disabled, if this fault persists\r\n" +
                    "please contact a system administrator.",
                    "Unable to apply changes",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
                SetButtons();
                return false;
            }

            DisabledAndDirtyWarning();

            // A new worker is created for each apply, and both handlers are attached before
            // RunWorkerAsync is called, so the completion handler cannot be missed.
            var bw = new BackgroundWorker();
            UseWaitCursor = true;
            bw.DoWork += applyWorker_DoWork;
            bw.RunWorkerCompleted += applyWorker_RunWorkerCompleted;

            // Snapshot of the MPIO rank edits, taken on the UI thread; WriteMpioToPorts later
            // walks this list from the worker instead of reading the list view.
            _mpioChanges = new List<MpioData>();
            for (int i = 0; i < mpioList.Items.Count; i++)
            {
                var lvi = mpioList.Items[i];
                // Only rows whose current rank differs from their initial rank are recorded. For
                // example, row 3 moved from rank 2 to rank 1 gives MpioData(3, port, 1), with the
                // port taken from the item's Tag.
                if (GetItemRank(lvi) != InitialItemRank(lvi))
                    _mpioChanges.Add(new MpioData(i, (Efx.Port)lvi.Tag, GetItemRank(lvi)));
            }

            int numDirty;
            HaveDirtyControls(out numDirty);

            // Each dirty setting normally advances the bar twice in DoWork: once before its
            // supported check, and once in HandleCC or in the unsupported branch. The extra unit
            // is for the final "apply changes" step. For example, 3 dirty controls give a maximum
            // of 7. Any further steps are clamped by ProgressInc.
            progressBar.Maximum = 2 * numDirty + 1;
            progressBar.Value = 0;
            progressText.Text = "Applying changes";

            // Cleared before the worker starts, so the error report at completion lists only
            // failures from this run.
            _applyErrors.Clear();

            // isOkButton becomes e.Argument in applyWorker_DoWork and is passed on unchanged as
            // e.Result.
            bw.RunWorkerAsync(isOkButton);

            return true;
        }

        /// <summary>
        /// Advances the progress bar by one step and leaves the status text as it is.
        /// </summary>
        private void ProgressInc()
        {
            ProgressInc(null);
        }

        private delegate void ProgressIncHandler(string text);

        /// <summary>
        /// Callable from the worker thread; a null text advances the bar without changing the
        /// label.
        /// </summary>
        private void ProgressInc(string text)
        {
            if (InvokeRequired)
            {
                // BeginInvoke queues the update on the UI thread and returns at once, so the
                // worker does not wait for the UI to repaint.
                BeginInvoke(new ProgressIncHandler(ProgressInc), new object[] {text});
                return;
            }

            if (text != null)
                progressText.Text = text;

            // Clamped to Maximum because the worker can call this more often than the bar was
            // sized for. With Maximum 7 and Value 7, the value stays 7 instead of going out of
            // range.
            progressBar.Value = Math.Min(progressBar.Maximum, progressBar.Value + 1);
        }

        private delegate void applyWorkerRunWorkerCompletedHandler(object sender, RunWorkerCompletedEventArgs e); 
        /// <summary>
        /// Finishes an apply on the UI thread. It drops the MPIO snapshot, reloads cached state,
        /// reports errors, and decides whether the dialog closes.
        /// </summary>
        private void applyWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {  
            if (InvokeRequired)
            {
                // Invoke is synchronous, so the handler below runs completely on the UI thread
                // before the marshalled call returns.
                Invoke(new applyWorkerRunWorkerCompletedHandler(applyWorker_RunWorkerCompleted), new object[] { sender, e });
                return;
            }

            _mpioChanges = null;
            // Refresh runs after all writes, so the boot ROM object (and the NVRAM object, when
            // one exists) is reloaded after the changes.
            _boot.Refresh();
            if (_nvram != null)
                _nvram.Refresh();

            // The bar is reset to zero and the label shows the completion text once the worker has
            // finished.
            progressText.Text = Sam.Properties.Resources.strComplete;
            progressBar.Value = 0;

            ApplyControlChanges();

            // The collected HandleCC messages are shown together in one modal report, which the
            // using block disposes after it closes.
            if (_applyErrors.Count > 0)
            {
                using (var err = new ErrorReport("Boot ROM Configuration",
                    "A problem occurred while the configuration changes were being applied. ",
                    _applyErrors))
                {
                    err.ShowDialog();
                }
            }

            UseWaitCursor = false;

            // The order matters: e.Result is read only when e.Error is null, because
            // RunWorkerCompletedEventArgs.Result throws when the worker ended with an exception. A
            // true result is the isOkButton value passed into the worker.
            bool isOk = e.Error == null && (bool) e.Result;
            // After an exception, or for an apply that was not started by the OK button, the
            // dialog stays open with its buttons and Close re-enabled. A successful OK run closes
            // the form.
            if (!isOk)
            {
                SetButtons();
                closeButton.Enabled = true;
            }
            else
                Close();
        }

        /// <summary>
        /// Records a failure only when WMI.EFX.EFX.IsError reports one for cc. The message has the
        /// numeric value and the trimmed text from Utilities.GetWindowsError appended. The progress
        /// bar advances whether or not an error was recorded.
        /// </summary>
        private void HandleCC(uint cc, string errText)
        {
            if (WMI.EFX.EFX.IsError(cc))
                _applyErrors.Add(errText + String.Format(" (error {0}, {1})", cc, Utilities.GetWindowsError(cc).Trim()));
            ProgressInc();
        }

        /// <summary>
        /// Records failures from the Wgpxe calls. 0 adds nothing; -1 adds errText on its own; any
        /// other value adds errText, with " (error N)" appended unless noErrNum is set. For
        /// example, icc 5 gives "Failed to set the PF count (error 5)".
        /// </summary>
        private void HandleCC(int icc, string errText, bool noErrNum=false)
        {
            if (icc == -1)
                _applyErrors.Add(errText);
            else if (icc != 0)
                if (noErrNum)
                    _applyErrors.Add(errText);
                else
                    _applyErrors.Add(errText + string.Format(" (error {0})", icc));
            // The step is counted even on success; this is the second of the two steps each dirty
            // setting is sized for.
            ProgressInc();
        }

        /// <summary>
        /// Computes the boot image to write from the four image radio buttons and reports whether
        /// any of them changed. The type is set even when nothing is dirty.
        /// </summary>
        private bool IsImageTypeDirty(out Wgpxe.boot_image type)
        {
            // The checks run in a fixed order and the first checked button wins. If none of the
            // three is checked, the result is the disabled image.
            if (imageAll.GetChecked()) type = Wgpxe.boot_image._UEFI_OptionROM;
            else if (imagePxe.GetChecked()) type = Wgpxe.boot_image._OptionROM;
            else if (imageEfi.GetChecked()) type = Wgpxe.boot_image._UEFI;
            else type = Wgpxe.boot_image._DISABLED;

            // All four radios are tested, so selecting "none" in place of another choice also
            // counts as a change.
            return IsDirty(imageAll) || IsDirty(imagePxe) || IsDirty(imageEfi) || IsDirty(imageNone);
        }

        /// <summary>
        /// Same pattern as the image type. iSCSI is tested before PXE, and anything else maps to a
        /// disabled boot type.
        /// </summary>
        private bool IsBootTypeDirty(out WMI.EFX.EFX_Bootrom.BootTypeEnum type)
        {
            if (bootIscsi.GetChecked()) type = WMI.EFX.EFX_Bootrom.BootTypeEnum._Iscsi;
            else if (bootPxe.GetChecked()) type = WMI.EFX.EFX_Bootrom.BootTypeEnum._Pxe;
            else type = WMI.EFX.EFX_Bootrom.BootTypeEnum._Disable;

            return IsDirty(bootDisabled) || IsDirty(bootPxe) || IsDirty(bootIscsi);
        }

        /// <summary>
        /// 10G, 1G and 100M are tested in that order; if none is checked, the speed is Auto.
        /// </summary>
        private bool IsLinkSpeedDirty(out WMI.EFX.EFX_Bootrom.LinkSpeedEnum speed)
        {
            if (link10g.GetChecked()) speed = WMI.EFX.EFX_Bootrom.LinkSpeedEnum._10g;
            else if (link1g.GetChecked()) speed = WMI.EFX.EFX_Bootrom.LinkSpeedEnum._1g;
            else if (link100m.GetChecked()) speed = WMI.EFX.EFX_Bootrom.LinkSpeedEnum._100m;
            else speed = WMI.EFX.EFX_Bootrom.LinkSpeedEnum._Auto;

            return IsDirty(linkAuto) || IsDirty(link10g) || IsDirty(link1g) || IsDirty(link100m);
        }

        private bool IsChapDirty(out WMI.EFX.EFX_Bootrom.ChapEnum initChap, out WMI.EFX.EFX_Bootrom.MutualChapEnum targetChap)
        {
            // One-way and mutual CHAP both turn initiator CHAP on; only mutual turns on target CHAP.
            initChap = chapDisabled.GetChecked() ? WMI.EFX.EFX_Bootrom.ChapEnum._No : WMI.EFX.EFX_Bootrom.ChapEnum._Yes;
            targetChap = mutualChap.GetChecked() ? WMI.EFX.EFX_Bootrom.MutualChapEnum._Yes : WMI.EFX.EFX_Bootrom.MutualChapEnum._No;

            // Dirty when any of the three CHAP radios changed. Moving between one-way and mutual
            // CHAP therefore counts as a change, and both CHAP values get rewritten.
            return IsDirty(chapDisabled) || IsDirty(chapAuthentication) || IsDirty(mutualChap);
        }

        /// <summary>
        /// True when any of the switch mode, PF/VF count, PF VLAN or MSI-X limit controls reports a
        /// change.
        /// </summary>
        private bool IsFunctionMsixDirty()
        {
            return IsDirty(switchMode) ||
                   IsDirty(pfCount) ||
                   IsDirty(pfVlans) ||
                   IsDirty(vfCount) ||
                   IsDirty(msixLimit) ||
                   IsDirty(vfMsixLimit);
        }

        /// <summary>
        /// True when the port mode or firmware variant selection has changed.
        /// </summary>
        private bool IsAdapterDirty()
        {
            return IsDirty(portMode) ||
                    IsDirty(firmwareVariant);
        }

        private delegate bool GetPortAndRankHandler(ListViewItem lvi, out Efx.Port port, out int newRank);
        /// <summary>
        /// Reads the port and current rank of a list view row, and reports whether the rank differs
        /// from the initial one. It may be called from any thread.
        /// </summary>
        private bool GetPortAndRank(ListViewItem lvi, out Efx.Port port, out int newRank)
        {
            // From a non-UI thread, the call is re-issued on the list view's thread. The out
            // values come back through the args array, which is why elements 1 and 2 are read
            // after Invoke returns.
            if (mpioList.InvokeRequired)
            {
                port = null;
                newRank = 0;
                // port and newRank are given placeholder values first so they can be packed into
                // the argument array; the marshalled call overwrites them.
                var args = new object[] {lvi, port, newRank};
                var changed = (bool) mpioList.Invoke(new GetPortAndRankHandler(GetPortAndRank), args);
                port = (Efx.Port)args[1];
                newRank = (int)args[2];
                return changed;
            }
            port = (Efx.Port)lvi.Tag;
            newRank = GetItemRank(lvi);
            // Same comparison as the one DoApply uses to build _mpioChanges.
            return (GetItemRank(lvi) != InitialItemRank(lvi));
        }

        /// <summary>
        /// Changes one port's MPIO rank. It reads that port's boot ROM configuration, edits it
        /// through a separate Wgpxe context, and writes the whole buffer back. The result is true
        /// only when the final write reports no error.
        /// </summary>
        private bool UpdatePortMpio(Efx.Port port, int newRank)
        {
            // The rank is narrowed to a byte in an unchecked context, so a value of 300 would
            // become 44.
            var iRank = (byte)newRank;
            ProgressInc();
            var mpioArray = new byte[_blockSize];

            // The port's boot ROM data is refreshed immediately before use. If the port then
            // reports no boot ROM, the failure is recorded with the -1 form of HandleCC, so it
            // appears without an error number.
            port.RefreshBootRomImmediate();
            if (!port.HasBootRom)
            {
                HandleCC(-1, "Unable to access the boot ROM configuration of " + port.Name);
                return false;
            }

            UInt32 cc;
            // The read passes mpioArray as an out argument, so the buffer used from here on is
            // whatever the read returns, not the freshly allocated one.
            port.BootRom.EFX_Bootrom_ReadBootromCfg((ushort)mpioArray.Length, out mpioArray, out cc);
            if (WMI.EFX.EFX.IsError(cc))
            {
                HandleCC(cc, "Unable to update the MPIO rank of " + port.Name);
                return false;
            }

            int icc;
            // The context is built from the port's own vendor/device id, PCI function and firmware
            // subtype, uses the configuration just read, and has logging silenced.
            var ctxt = Wgpxe.sfgpxe_init_sam_with_subtype(port.GetVendorDeviceId(),
                port.PciFunctionNumber, port.FirmwareControllerSubType,
                mpioArray, mpioArray.Length, null, 0, Wgpxe.LogType.sfgpxe_lt_silent);

            // When the supported check returns 0, the rank is not set and icc is forced to 1. The
            // port is then reported as a failure with "(error 1)" and nothing is written.
            if (Wgpxe.gpxe_mpio_priority_supported(_ctxt) != 0)            
                icc = Wgpxe.gpxe_mpio_priority_set(ctxt, iRank);
            else icc = 1;
            // The edited configuration is exported back into mpioArray only after a successful
            // set. A nonzero export result is turned into failure code 1.
            if (icc == 0 && Wgpxe.sfgpxe_get_expcfg(ctxt, mpioArray, mpioArray.Length) != 0)
                icc = 1;

            // The rank is exported into mpioArray, then the context is released before the write.
            // mpioArray is what gets written back.
            Wgpxe.sfgpxe_fini_sam(ctxt);
            // Reaching this point advances the progress bar even on failure. Any nonzero icc stops
            // the method before the write.
            HandleCC(icc, "Failed to update the MPIO rank of " + port.Name);
            if (icc != 0)
                return false;
            
            port.BootRom.EFX_Bootrom_WriteBootromCfg((ushort)mpioArray.Length, mpioArray, out cc);
            HandleCC(cc, "Failed to write MPIO rank changes to " + port.Name);
            // The success result controls whether WriteMpioToPorts updates that row's rank.
            return !WMI.EFX.EFX.IsError(cc);
        }

        /// <summary>
        /// Applies each recorded rank change in order. A failure on one port does not stop the
        /// others.
        /// </summary>
        private void WriteMpioToPorts()
        {
            foreach (var port in _mpioChanges)
            {
                // UpdateRank is called for a row's list view index only when that port's write
                // succeeded.
                if (UpdatePortMpio(port.Port, port.NewRank))
                    UpdateRank(port.ListViewIndex);
            }
        }

        /// <summary>
        /// Worker body. Each dirty control is written into the in-memory block, and the block is
        /// written to the adapter in one go near the end. Every write is skipped when its supported
        /// check on _ctxt returns 0.
        /// </summary>
        private void applyWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            UInt32 cc;
            bool isOk = (bool)e.Argument;
            // The result defaults to the OK-button flag. Setting failures do not change it; they
            // are only collected in _applyErrors.
            e.Result = isOk;

            // Every *_set call below writes into this block, not directly to the adapter.
            var block = LoadBootRomBlock();
            try
            {
                Wgpxe.boot_image type;
                if (IsImageTypeDirty(out type))
                {
                    // Common pattern for each setting: one step before the supported check, then a
                    // second step from HandleCC or from the else branch. This keeps the bar in
                    // line with the two steps per dirty control counted in DoApply.
                    ProgressInc();
                    if (Wgpxe.gpxe_boot_image_supported(_ctxt) != 0) {
                        HandleCC(Wgpxe.gpxe_boot_image_set(block, (byte)type), "Failed to set the boot image", false);
                    } else {
                        ProgressInc();
                    }
                }

                WMI.EFX.EFX_Bootrom.BootTypeEnum btyp;
                if (IsBootTypeDirty(out btyp))
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_boot_type_supported(_ctxt) != 0) {
                        HandleCC(Wgpxe.gpxe_boot_type_set(block, (byte)btyp), "Failed to set the boot type", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (switchMode.IsDirty)
                {
                    ProgressInc();
                    // The selected switch mode name is mapped to a value once and used by either
                    // branch below.
                    var swt = FindSwitchModesByName(switchMode.GetText());
                    if (Wgpxe.gpxe_switch_mode_supported(_ctxt) != 0) {
                        HandleCC(Wgpxe.gpxe_switch_mode_set(block, swt), "Failed to set the switch mode", false);
                    } else if (Wgpxe.gpxe_sriov_supported(_ctxt) != 0) {
                        HandleCC(Wgpxe.gpxe_sriov_set(block, Convert.ToByte(swt != 0 ? 1 : 0)), "Failed to set the SR-IOV mode", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (portMode.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_port_mode_supported (_ctxt) != 0) {
                        uint pmt = FindPortModesByName(portMode.GetText());
                        HandleCC(Wgpxe.gpxe_port_mode_set(block, pmt), "Failed to set the port mode", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (firmwareVariant.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_firmware_variant_supported (_ctxt) != 0) {
                        uint ftp = FindFirmwareVariantsByName(firmwareVariant.GetText());
                        HandleCC(Wgpxe.gpxe_firmware_variant_set(block, ftp), "Failed to set the firmware variant", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (pfCount.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_pf_count_supported (_ctxt) != 0) {
                        HandleCC(Wgpxe.gpxe_pf_count_set(block, (ushort) pfCount.Value), "Failed to set the PF count", false);
                    } else {
                        ProgressInc();
                    }
                }

                // The PF VLANs are written only while their control is enabled as well as dirty.
                if (pfVlans.Enabled && pfVlans.IsDirty)
                {
                    var icc = 0;
                    // An exception here is swallowed and icc stays 0. The same happens when the
                    // setting is unsupported: HandleCC then records nothing and supplies the
                    // second step.
                    try {
                        ProgressInc();
                        if (Wgpxe.gpxe_pf_vlans_supported(_ctxt) != 0) {
                            icc = Wgpxe.gpxe_pf_vlans_set(block, pfVlans.GetText());
                        }

                    } catch (Exception ) {
                    }
                    HandleCC(icc, "Failed to set the PF VLANs", false);
                }

                if (vfCount.Enabled && vfCount.IsDirty)
                {
                    var icc = 0;
                    try {
                        ProgressInc();
                        if (Wgpxe.gpxe_vf_count_supported(_ctxt) != 0) {
                            icc = Wgpxe.gpxe_vf_count_set(block, (byte)vfCount.Value);
                        }
                    } catch (Exception ) {
                    }
                    // -129 from the VF count setter gets its own message without an error number,
                    // and the control is reset to its initial value.
                    if (icc == -129) {
                        HandleCC(icc, "To alter the VF count please disable PFIOV.", true);
                        vfCount.SetValue(vfCount.InitialValue);
                    }
                    else {
                        HandleCC(icc, "Failed to set the VF count", false);
                    }
                }

                // The selected limit name is mapped to a value and narrowed to ushort before it is
                // written.
                if (msixLimit.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_msix_limit_supported (_ctxt) != 0) {
                        HandleCC(Wgpxe.gpxe_msix_limit_set(block, (ushort)FindMsixLimitByName(msixLimit.GetText())), "Failed to set the MSI-X interrupt limit", false);
                    } else {
                        ProgressInc();
                    }
                }
                if (vfMsixLimit.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_vf_msix_limit_supported (_ctxt) != 0) {
                        HandleCC(Wgpxe.gpxe_vf_msix_limit_set(block, (ushort)FindVfMsixLimitByName(vfMsixLimit.GetText())), "Failed to set the VF MSI-X interrupt limit", false);
                    } else {
                        ProgressInc();
                    }
                }

                WMI.EFX.EFX_Bootrom.LinkSpeedEnum speed;
                if (IsLinkSpeedDirty(out speed))
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_link_speed_supported(_ctxt) != 0) {
                        HandleCC(Wgpxe.gpxe_link_speed_set(block, (byte)speed), "Failed to set the link speed", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (bootSkipDelay.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_bootskip_delay_supported(_ctxt) != 0) {
                        // The numeric control's value is cast to byte, matching the setter's byte
                        // argument.
                        var val = bootSkipDelay.GetValue();
                        var ival = (byte)val;
                        HandleCC(Wgpxe.gpxe_bootskip_delay_set(block, ival), "Failed to set the boot skip delay", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (bannerDelay.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_banner_delay_supported(_ctxt) != 0) {
                        var val = bannerDelay.GetValue();
                        var ival = (byte)val;
                        HandleCC(Wgpxe.gpxe_banner_delay_set(block, ival), "Failed to set the banner delay", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (dhcpInitiator.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_initiator_dhcp_supported(_ctxt) != 0) {
                        var val = dhcpInitiator.GetChecked() ? WMI.EFX.EFX_Bootrom.InitiatorDhcpEnum._Yes : WMI.EFX.EFX_Bootrom.InitiatorDhcpEnum._No;
                        HandleCC(Wgpxe.gpxe_initiator_dhcp_set(block, (byte)val), "Failed to set the iSCSI initiator DHCP setting", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (initiatorIpAddress.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_ip_supported(_ctxt) != 0) {
                        // Each address control's Address is wrapped in a GpxeInAddr before it is
                        // written; the subnet, gateway and DNS blocks below follow the same
                        // pattern.
                        var val = new GpxeInAddr(initiatorIpAddress.Address);
                        HandleCC(Wgpxe.gpxe_ip_set(block, val), "Failed to change the iSCSI initiator IP address", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (initiatorSubnet.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_netmask_supported(_ctxt) != 0) {
                        var val = new GpxeInAddr(initiatorSubnet.Address);
                        HandleCC(Wgpxe.gpxe_netmask_set(block, val), "Failed to change the iSCSI initiator subnet mask", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (initiatorDefaultGateway.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_gateway_supported(_ctxt) != 0) {
                        var val = new GpxeInAddr(initiatorDefaultGateway.Address);
                        HandleCC(Wgpxe.gpxe_gateway_set(block, val), "Failed to change the iSCSI initiator default gateway", false);
                    } else {
                        ProgressInc();
                    }             
                }

                if (initiatorPrimaryDns.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_dns_supported(_ctxt) != 0) {
                        var val = new GpxeInAddr(initiatorPrimaryDns.Address);
                        HandleCC(Wgpxe.gpxe_dns_set(block, val), "Failed to change iSCSI initiator primary DNS", false);
                    } else {
                        ProgressInc();
                    }
                }

                // The initiator-name DHCP setting is applied only when the target's EFX build is
                // at least Const.MinimumBuildForComplete2319BootConfig. On older builds it is
                // skipped even when dirty, and no progress steps are taken.
                if (WMI.Utilities.IsBuildGreaterEqual(_target.EFXVersion(), Const.MinimumBuildForComplete2319BootConfig) && initiatorNameDhcp.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_initiator_iqn_dhcp_supported(_ctxt) != 0) {
                        var idhcp = initiatorNameDhcp.GetChecked() ? WMI.EFX.EFX_Bootrom.InitiatorIqnDhcpEnum._Yes : WMI.EFX.EFX_Bootrom.InitiatorIqnDhcpEnum._No;
                        HandleCC(Wgpxe.gpxe_initiator_iqn_dhcp_set(block, (byte)idhcp), "Failed to change iSCSI initiator name DHCP setting", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (initiatorName.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_initiator_iqn_supported(_ctxt) != 0) {
                        string val = initiatorName.GetText();
                        // An empty name is not written, so the block keeps its loaded value and
                        // the bar advances only once. The server name, target name, CHAP user
                        // names, secrets and vendor id below behave the same way.
                        if (!string.IsNullOrEmpty(val)) {
                            HandleCC(Wgpxe.gpxe_initiator_iqn_set(block, val), "Failed to change iSCSI initiator name", false);
                        }
                    } else {
                        ProgressInc();
                    }
                }

                if (dhcpTarget.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_target_dhcp_supported(_ctxt) != 0) {                   
                        var val = dhcpTarget.GetChecked() ? WMI.EFX.EFX_Bootrom.TargetDhcpEnum._Yes : WMI.EFX.EFX_Bootrom.TargetDhcpEnum._No;
                        HandleCC(Wgpxe.gpxe_target_dhcp_set(block, (byte)val), "Failed to change iSCSI target DHCP setting", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (targetServerName.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_server_name_supported(_ctxt) != 0) {
                        string val = targetServerName.GetText();
                        if (!string.IsNullOrEmpty(val))
                        {
                            HandleCC(Wgpxe.gpxe_server_name_set(block, val), "Failed to change iSCSI target server setting", false);
                        }
                    } else {
                        ProgressInc();
                    }
                }

                if (targetPort.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_port_supported(_ctxt) != 0) {
                        var val = (ushort)targetPort.GetValue();
                        HandleCC(Wgpxe.gpxe_port_set(block, val), "Failed to change iSCSI target port setting", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (targetLun.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_lun_supported(_ctxt) != 0) {
                        var val = (ulong)targetLun.GetValue();
                        HandleCC(Wgpxe.gpxe_lun_set(block, val), "Failed to change iSCSI target LUN setting", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (targetDeviceName.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_target_name_supported(_ctxt) != 0) {
                        var val = targetDeviceName.GetText();
                        if (!string.IsNullOrEmpty(val))
                        {
                            HandleCC(Wgpxe.gpxe_target_name_set(block, val), "Failed to change iSCSI target name setting", false);
                        }
                    } else {
                        ProgressInc();
                    }
                }

                WMI.EFX.EFX_Bootrom.MutualChapEnum targetChap;
                WMI.EFX.EFX_Bootrom.ChapEnum initChap;
                // A CHAP change writes two values: initiator CHAP and then mutual (target) CHAP.
                // Each has its own supported check and its own pair of progress steps.
                if (IsChapDirty(out initChap, out targetChap))
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_chap_supported(_ctxt) != 0) {
                        // The enum value computed by IsChapDirty is converted to a byte for the
                        // setter.
                        var val = Convert.ToByte(initChap);
                        HandleCC(Wgpxe.gpxe_chap_set(block, val), "Failed to change CHAP authentication setting", false);
                    } else {
                        ProgressInc();
                    }

                    ProgressInc();
                    if (Wgpxe.gpxe_chap_target_supported(_ctxt) != 0) {
                        var val = Convert.ToByte(targetChap);
                        HandleCC(Wgpxe.gpxe_chap_target_set(block, val), "Failed to change mutual CHAP authentication setting", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (initiatorChapUser.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_username_supported(_ctxt) != 0) {
                        var val = initiatorChapUser.GetText();
                        if (!string.IsNullOrEmpty(val))
                        {
                            HandleCC(Wgpxe.gpxe_username_set(block, val), "Failed to change user name", false);
                        }
                    } else {
                        ProgressInc();
                    }
                }

                if (initiatorChapSecret.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_password_supported(_ctxt) != 0) {
                        var val = initiatorChapSecret.GetText();
                        if (!string.IsNullOrEmpty(val))
                        {
                            HandleCC(Wgpxe.gpxe_password_set(block, val), "Failed to change iSCSI initiator secret", false);
                        }
                    } else {
                        ProgressInc();
                    }
                }

                if (targetMutualUser.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_reverse_username_supported(_ctxt) != 0) {
                        var val = targetMutualUser.GetText();
                        if (!string.IsNullOrEmpty(val))
                        {
                            HandleCC(Wgpxe.gpxe_reverse_username_set(block, val), "Failed to change iSCSI target user name", false);
                        }
                    } else {
                        ProgressInc();
                    }
                }

                if (targetMutualSecret.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_reverse_password_supported(_ctxt) != 0) {
                        var val = targetMutualSecret.GetText();
                        if (!string.IsNullOrEmpty(val))
                        {
                            HandleCC(Wgpxe.gpxe_reverse_password_set(block, val), "Failed to change iSCSI target secret", false);
                        }
                    } else {
                        ProgressInc();
                    }
                }

                if (linkUpDelay.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_linkup_delay_supported(_ctxt) != 0) {
                        // Convert.ToByte turns the decimal delay into the byte the setter takes.
                        decimal linkup = linkUpDelay.GetValue();
                        byte link = Convert.ToByte(linkup);
                        HandleCC(Wgpxe.gpxe_linkup_delay_set(block, link), "Failed to change iSCSI link up delay", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (lunRetryCount.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_lun_retries_supported(_ctxt) != 0) {
                        decimal lunretries = lunRetryCount.GetValue();
                        byte count = Convert.ToByte(lunretries);
                        HandleCC(Wgpxe.gpxe_lun_retries_set(block, count), "Failed to change LUN retry count", false);
                    } else {
                        ProgressInc();
                    }
                }

                if (dhcpVendorId.IsDirty)
                {
                    ProgressInc();
                    if (Wgpxe.gpxe_dhcp_vendor_class_supported(_ctxt) != 0) {
                        string val = dhcpVendorId.GetText();
                        if (!string.IsNullOrEmpty(val))
                        {
                            HandleCC(Wgpxe.gpxe_dhcp_vendor_class_set(block, val), "Failed to change the DHCP vendor Id", false);
                        }
                    } else {
                        ProgressInc();
                    }
                }

                // This is the extra progress step reserved by DoApply; it also relabels the bar
                // for the final write.
                ProgressInc(Properties.Resources.strApplyChanges);
                var bootArray = new byte[_blockSize];
                // When the block exports into a _blockSize buffer, the whole boot configuration is
                // written from that buffer. Otherwise the boot ROM object is asked to apply its
                // changes directly.
                if (Wgpxe.sfgpxe_get_expcfg(block, bootArray, bootArray.Length) == 0)
                {
                    _boot.EFX_Bootrom_WriteBootromCfg((ushort) bootArray.Length, bootArray, out cc);
                }
                else
                {
                    _boot.EFX_Bootrom_ApplyChanges(out cc);
                }
                // A single check covers whichever of the two write paths ran.
                HandleCC(cc, "Cannot apply the changes to the boot configuration.");

                // The dynamic configuration is written only when an NVRAM object exists,
                // _noNvramRead is false, and the export into a _dynBlockSize buffer returns 0; no
                // error is recorded when that export fails.
                if (_nvram != null && !_noNvramRead)
                {
                    var dynArray = new byte[_dynBlockSize];
                    if (Wgpxe.sfgpxe_get_dyncfg(block, dynArray, dynArray.Length) == 0)
                    {
                        _nvram.EFX_Nvram_WriteDynamicCfg((uint) dynArray.Length, dynArray, out cc);
                        HandleCC(cc, "Cannot apply the changes to the dynamic configuration.");
                    }
                }

                // The block is released here, after both configuration writes.
                UnloadBootRom(block);

            }
            catch (Exception ex)
            {
                throw ex;
            }

            // MPIO ranks are written after the boot configuration, each through its own port's
            // boot ROM.
            WriteMpioToPorts();

            // The port is looked up again; if it has disappeared, the cached boot flags are simply
            // not updated.
            Efx.Port port = _target.FindPortById(_portId);
            if (port != null)
            {
                // The cached flags follow the dialog's radios. Choosing no image makes the port
                // non-iSCSI-bootable with a disabled boot type, whatever boot type is selected.
                // For example, a PXE image with iSCSI boot gives IscsiBootable true and boot type
                // iSCSI.
                port.IscsiBootable = bootIscsi.GetChecked() && !imageNone.GetChecked();
                port.BootType = !imageNone.GetChecked() ?
                    (bootIscsi.GetChecked() ? WMI.EFX.EFX_Bootrom.BootTypeEnum._Iscsi :
                    (bootPxe.GetChecked() ? WMI.EFX.EFX_Bootrom.BootTypeEnum._Pxe : WMI.EFX.EFX_Bootrom.BootTypeEnum._Disable))
                    : WMI.EFX.EFX_Bootrom.BootTypeEnum._Disable;
            }
        }

        /// <summary>
        /// Walks up the parent chain to the nearest containing TabPage. If no ancestor is a tab
        /// page, the loop ends with c null and null is returned.
        /// </summary>
        private TabPage FindPage(Control c)
        {
            while (c != null)
            {
                if (c is TabPage) break;
                c = c.Parent;
            }
            try
            {
                return (TabPage)c;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// When a group box's enabled state changes, the controls that depend on it are updated
        /// through the matching Handle method.
        /// </summary>
        private void initiatorGroup_EnabledChanged(object sender, EventArgs e)
        {
            HandleInitiatorControls();
        }

        private void targetGroup_EnabledChanged(object sender, EventArgs e)
        {
            HandleTargetControls();
        }

        private void chapGroup_EnabledChanged(object sender, EventArgs e)
        {
            HandleAuthenticationControls();
        }

        /// <summary>
        /// Changes to the numeric delay, port, LUN and retry controls only re-evaluate the dialog
        /// buttons through SetButtons.
        /// </summary>
        private void bootSkipDelay_ValueChangedEx(object sender, EventArgs e)
        {
            SetButtons();
        }

        private void bannerDelay_ValueChangedEx(object sender, EventArgs e)
        {
            SetButtons();
        }

        private void linkUpDelay_ValueChangedEx(object sender, EventArgs e)
        {
            SetButtons();
        }

        private void targetPort_ValueChangedEx(object sender, EventArgs e)
        {
            SetButtons();
        }

        private void targetLun_ValueChangedEx(object sender, EventArgs e)
        {
            SetButtons();
        }

        private void lunRetryCount_ValueChangedEx(object sender, EventArgs e)
        {
            SetButtons();
        }

        private void pictureBox1_DoubleClick(object sender, EventArgs e)
        {
            Utilities.BrowseToSupportSite();
        }

        private void SriovChanged(object sender, EventArgs e)
        {
            SetButtons();
        }

        private void PfIovChanged(object sender, EventArgs e)
        {
            SetButtons();
        }

        /// <summary>
        /// In each of these handlers, validation runs first and SetButtons is called afterwards.
        /// </summary>
        private void SwitchModeChanged(object sender, EventArgs e)
        {
            ValidateSwitchMode();
            SetButtons();
        }
        private void PortModeChanged(object sender, EventArgs e)
        {
            ValidatePortMode();
            SetButtons();
        }

        /// <summary>
        /// A firmware variant change validates both the variant and the switch mode.
        /// </summary>
        private void FirmwareVariantChanged(object sender, EventArgs e)
        {
            ValidateFirmwareVariant();
            ValidateSwitchMode();
            SetButtons();
        }

        /// <summary>
        /// PF and VF count changes re-run switch mode validation before the buttons are updated.
        /// </summary>
        private void PfCountChanged(object sender, EventArgs e)
        {
            ValidateSwitchMode();
            SetButtons();
        }

        private void VfCountChanged(object sender, EventArgs e)
        {
            ValidateSwitchMode();
            SetButtons();
        }

        private void MsixLimitChanged(object sender, EventArgs e)
        {
            SetButtons();
        }

        private void VfMsixLimitChanged(object sender, EventArgs e)
        {
            SetButtons();
        }

        /// <summary>
        /// VLAN text edits validate the VLAN list and then the switch mode before the buttons are
        /// updated.
        /// </summary>
        private void pfVlans_TextChanged(object sender, EventArgs e)
        {
            ValidatePfVlans();
            ValidateSwitchMode();
            SetButtons();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The components container is disposed only on an explicit Dispose, not during
            // finalization; base.Dispose runs in both cases.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
