/*
 * Provides a dialog that reads and edits one port's boot ROM and NVRAM settings on a target. The
 * full constructor checks its arguments, builds the controls, links pages and address boxes to
 * ShownErrors flags through their Tag, fills the combo boxes from name/value tables, and then
 * tries to take the target lock. Once the lock is held, TryLockDevice refreshes the port, checks
 * that the boot ROM read and write methods exist, records the device identity and loads the
 * current settings into the form. Each setting property asks Wgpxe through _ctxt whether the
 * feature is supported and returns a fallback value when it is not. Non-zero return codes become
 * exceptions through CheckWgpxe. Validation state is kept as a set of ShownErrors bits in _errors.
 */
using Velnedor.Controls;
using Velnedor.Efx;
using Velnedor.WMI.EFX;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Management;
using System.Security.AccessControl;
using System.Text;
using System.Windows.Forms;

namespace Velnedor.Sam
{
    public partial class BootRomOptions : Form
    {
        /* RFC 3720 (iSCSI) specifies that CHAP secrets are from 12 bytes
         * up to 16 bytes. CHAP_SECRET fields in EF1000 are 20 bytes long,
         * hence 20 bytes and 12 bytes minimum ensures compliancy to RFC
         * 3720 and allows entry of 20 byte CHAP secrets
         */
        private const int _minSecretLength = 12;

        /* EEPROM_BLOCK_SIZE as defined in
         * SWDK\linux-sfc\include\ifcfg\mcdi_mon.h
         */
        private const int _blockSize = 4096;

        /* EEPROM_PCOL_DYN_BLOCK_SIZE as defined in
         * SWDK\linux-sfc\include\ifcfg\mcdi_mon.h
         */
        private const int _dynBlockSize = 65536;

        /* GPXE_CONFIG_STRING_LENGTH as defined in
         * SWDK\uefi\drivers\snp\gpxe-1.0.0\src\firmware\gpxe_nvo.h
         */
        private const int _gpxeMaxStringLength = 255;

        /// <summary>
        /// Column indexes for the current rank, MAC address and initial rank entries of the MPIO
        /// list rows.
        /// </summary>
        private const int _mpioCurrentRankColumn = 0;
        private const int _mpioMacAddressColumn = 1;
        private const int _mpioInitialRankColumn = 2;
        // Lock representation (false means no lock held)
        private bool _haveLocks = false;
        /// <summary>
        /// Target that gives the lock and finds the port from _portId; the full constructor rejects
        /// null here.
        /// </summary>
        private EfxTarget _target;

        // Whether the device is permanently modified
        private bool _dirty = false;

        /// <summary>
        /// Never 0 after the full constructor, which throws ArgumentOutOfRangeException for 0;
        /// TryLockDevice uses it to find the port.
        /// </summary>
        private ulong _portId;
        /// <summary>
        /// Set together with _nvram only after the lock is obtained and the port has refreshed its
        /// boot ROM and NVRAM.
        /// </summary>
        private EFX_Bootrom _boot;
        private EFX_Nvram _nvram;

        private bool _noNvramRead;

        private MainView _view;

        /// <summary>
        /// Reset to false each time TryLockDevice obtains the lock and finds the port, before the
        /// settings are loaded.
        /// </summary>
        private bool _allowIscsi;

        /// <summary>
        /// Used to disable OnChange events which would update the grid with changes from methods that
        /// attach their events before calling SetFromEfxBootRom.
        /// </summary>
        private bool _blockSetButtons;

        /// <summary>
        /// These three are read from the port only after both boot ROM method checks pass; if a
        /// check throws, they keep their earlier values.
        /// </summary>
        private uint _deviceid;
        private uint _subType;
        private uint _portNumber;

        /// <summary>
        /// Bit set of ShownErrors flags, so one field can record errors for several controls and
        /// pages at once.
        /// </summary>
        private ShownErrors _errors;

        /// <summary>
        /// ORs the flags in, so passing a combined value sets every bit it has, and setting a bit
        /// that is already set changes nothing.
        /// </summary>
        private void SetError(ShownErrors err)
        {
            _errors |= err;
        }

        /// <summary>
        /// Clears only the bits in err and leaves other recorded errors alone.
        /// </summary>
        private void ClearError(ShownErrors err)
        {
            _errors &= ~err;
        }

        private void SetError(ShownErrors err, bool set)
        {
            // The & binds tighter than |, so err's bits are cleared and then set again only when
            // set is true; the literal 0 converts to the enum. Example: with A|B recorded,
            // SetError(B, false) leaves A and SetError(C, true) gives A|B|C.
            _errors = _errors & ~err | (set ? err : 0);
        }

        private bool IsError(ShownErrors err)
        {
            // True if any bit of err is set, so a combined value tests for any of its flags, not
            // all of them.
            return (_errors & err) != 0;
        }

        private bool HaveErrors
        {
            // Compares with NoErrors rather than testing bits, so any recorded flag counts.
            get { return _errors != ShownErrors.NoErrors; }
        }

        private void ClearErrors()
        {
            _errors = ShownErrors.NoErrors;
        }

        /// <summary>
        /// Same bit test as IsError, meant for the page-level flags that DoInit stores in the tab
        /// pages' Tag.
        /// </summary>
        private bool HavePageError(ShownErrors page)
        {
            return (_errors & page) != 0;
        }

        /// <summary>
        /// Context handle passed to every Wgpxe call in the setting properties and in SwitchModes.
        /// </summary>
        private IntPtr _ctxt;

        private bool _inChapChanged;
        private bool _syncChapUserNames;
        private bool _syncChapSecrets;

        // whether the user has ever pressed the defaults or apply button
        private bool _equalityRemoved;

        /// <summary>
        /// Contains all the mpio changes since they need to be applied at the same time as other
        /// configuration for it to have an effect on the ROM.
        /// Structure:
        /// MAC Address,
        /// boot type,
        /// initial boot rank,
        /// should be saved
        /// </summary>
        private List<MpioData> _mpioChanges;

        /// <summary>
        /// Holds strings representing errors when applying changes.
        /// </summary>
        private List<string> _applyErrors;

        /// <summary>
        /// Designer-created fields; InitializeComponent must have run before DoInit or any other
        /// code touches them.
        /// </summary>
        private IContainer components;
        private Button closeButton;
        private TabControl tab;
        private TabPage generalTab;
        private TabPage initiatorTab;
        private TabPage targetTab;
        private TabPage chapTab;
        private SfRadioButton linkAuto;
        private SfRadioButton link1g;
        private SfRadioButton link10g;
        private SfRadioButton link100m;
        private SfCheckBox dhcpInitiator;
        private Button applyButton;
        private Ip4Address initiatorPrimaryDns;
        private Ip4Address initiatorDefaultGateway;
        private Ip4Address initiatorSubnet;
        private Ip4Address initiatorIpAddress;
        private SfTextBox initiatorName;
        private SfCheckBox dhcpTarget;
        private SfTextBox targetServerName;
        private ToolTip toolTip;
        private SfTextBox initiatorChapSecret;
        private SfTextBox initiatorChapUser;
        private SfTextBox targetMutualSecret;
        private SfTextBox targetMutualUser;
        private GroupBox linkSpeedGroup;
        private GroupBox initiatorGroup;
        private GroupBox targetGroup;
        private GroupBox chapGroup;
        private SfNumericUpDown targetLun;
        private SfNumericUpDown targetPort;
        private SfTextBox targetDeviceName;
        private ErrorProvider errorProvider;
        private Button helpButton;
        private Button defaultButton;
        private ProgressBar progressBar;
        private Label progressText;
        private Button okButton;
        private SfCheckBox initiatorNameDhcp;
        private SfRadioButton chapDisabled;
        private SfRadioButton mutualChap;
        private SfRadioButton chapAuthentication;
        private ImageList imageList;
        private GroupBox linkControlGroup;
        private SfNumericUpDown linkUpDelay;
        private TabPage BiosTab;
        private GroupBox bannerGroup;
        private GroupBox bootImageGroup;
        private SfRadioButton imageAll;
        private SfRadioButton imageNone;
        private SfRadioButton imagePxe;
        private SfRadioButton imageEfi;
        private GroupBox bootGroup;
        private SfRadioButton bootDisabled;
        private SfRadioButton bootPxe;
        private SfRadioButton bootIscsi;
        private TabPage mpioTab;
        private GroupBox mpioButtons;
        private Button rankTop;
        private Button rankBottom;
        private Button rankDown;
        private Button rankUp;
        private ImageList stateImages;
        private ListView mpioList;
        private ColumnHeader adapterColumn;
        private Label label1;
        private ColumnHeader bootTypeColumn;
        private ColumnHeader macColumn;
        private SfNumericUpDown bannerDelay;
        private SfNumericUpDown bootSkipDelay;
        private SfTextBox dhcpVendorId;
        private SfNumericUpDown lunRetryCount;
        private FlowLayoutPanel flowLayoutPanel1;
        private Label targetError;
        private Label speedLabel;
        private GroupBox groupBox1;
        private PictureBox pictureBox1;
        private GroupBox groupBox2;
        private Label label6;
        private Label label5;
        private TabPage funcMsixTab;
        private Label label7;
        private GroupBox msixGroup;
        private Label label4;
        private Label label11;
        private Label label10;
        private GroupBox vfCountGroup;
        private Label label12;
        private GroupBox pfCountGroup;
        private SfComboBox firmwareVariant;
        private SfComboBox portMode;
        private SfComboBox vfMsixLimit;
        private SfComboBox msixLimit;
        private SfNumericUpDown vfCount;
        private SfNumericUpDown pfCount;
        private SfComboBox switchMode;
        private Label label9;
        private GroupBox SwitchGroup;
        private SfTextBox pfVlans;
        private Label label15;

        /// <summary>
        /// Has been split into a function to enable easier unit testing
        /// </summary>
        private void DoInit()
        {
            // Links each page and address or CHAP control to its ShownErrors flag through Tag; the
            // general and MPIO pages get NoErrors because they have no error flag of their own.
            BiosTab.Tag = ShownErrors.BiosPage;
            generalTab.Tag = ShownErrors.NoErrors;
            funcMsixTab.Tag = ShownErrors.FuncMsixPage;
            initiatorTab.Tag = ShownErrors.InitiatorPage;
            initiatorPrimaryDns.Tag = ShownErrors.InitiatorDns;
            initiatorDefaultGateway.Tag = ShownErrors.InitiatorGateway;
            initiatorSubnet.Tag = ShownErrors.InitiatorSubnet;
            initiatorIpAddress.Tag = ShownErrors.InitiatorAddress;
            targetTab.Tag = ShownErrors.TargetPage;
            chapTab.Tag = ShownErrors.AuthenticationPage;
            // The mutual CHAP boxes carry the Initiator flags and the initiator CHAP boxes carry
            // the Target flags, so any code that maps errors through Tag follows these pairings.
            targetMutualSecret.Tag = ShownErrors.InitiatorSecret;
            targetMutualUser.Tag = ShownErrors.InitiatorUserName;
            initiatorChapSecret.Tag = ShownErrors.TargetSecret;
            initiatorChapUser.Tag = ShownErrors.TargetUserName;
            mpioTab.Tag = ShownErrors.NoErrors;

            // Combo boxes are bound to display names only; the stored number is found again with
            // the matching Find...ByName method. switchMode is not bound here because its list
            // depends on what _ctxt supports.
            portMode.DataSource = this.PortModesDataSource();
            firmwareVariant.DataSource = this.FirmwareVariantsDataSource();
            msixLimit.DataSource = this.MsixLimitsDataSource();
            vfMsixLimit.DataSource = this.VfMsixLimitsDataSource();
        }

        /// <summary>
        /// Just to make design view happy
        /// </summary>
        public BootRomOptions()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // Design-time constructor: no target or lock, so the controls are built but left
            // inert.
            DoInit();
            // Enables only a top-level control that is the form's CancelButton and disables every
            // other top-level control.
            foreach (Control c in Controls)
            {
                c.Enabled = c == CancelButton;
            }
        }

        /// <summary>
        /// All three arguments are checked before InitializeComponent, so bad input throws before
        /// any control is created.
        /// </summary>
        public BootRomOptions(EfxTarget target,
                              ulong portId, MainView view)
        {
            if (target == null)
            {
                throw new ArgumentNullException("target");
            }
            _target = target;

            if (portId == 0)
            {
                throw new ArgumentOutOfRangeException("portId", "must not be 0");
            }
            _portId = portId;

            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            _view = view;

            // This call is required by the Windows Form Designer.
            InitializeComponent();
            DoInit();

            // The same field range is set on the address, gateway and DNS boxes; the subnet box
            // keeps its default range.
            initiatorIpAddress.SetFieldRange(0, 1, 223);
            initiatorDefaultGateway.SetFieldRange(0, 1, 223);
            initiatorPrimaryDns.SetFieldRange(0, 1, 223);
            // CHAP user names for both directions are limited to 64 characters.
            initiatorChapUser.MaxLength = 64;
            targetMutualUser.MaxLength = 64;

            // Initialise apply error list since, in the case where it has an error when first being opened, it will
            // be used without being initialised from OkButton_Click()
            _applyErrors = new List<string>();

            // A non-forced attempt whose result is ignored; callers can read HaveLocks and
            // LockReason afterwards and call TryLockDevice(true) to force it.
            TryLockDevice(false);
        }

        /// <summary>
        /// Returns true at once if the lock is still held, so repeated calls do not reload the
        /// settings; otherwise it requests the lock under the name "Diagnostics".
        /// </summary>
        public bool TryLockDevice(bool force)
        {
            if (HaveLocks)
            {
                return true;
            }
            _haveLocks = _target.GetTargetLock("Diagnostics", force);
            if (HaveLocks)
            {
                // If the port has gone, the lock just taken is released and false is returned
                // without loading anything.
                Port port = _target.FindPortById(_portId);
                if (port == null)
                {
                    _target.ReleaseTargetLock();
                    return false;
                }

                _allowIscsi = false;
                // Firmware details, boot ROM and NVRAM are refreshed before the BootRom and Nvram
                // objects are read from the port.
                port.RefreshFirmwareDetailsImmediate();
                port.RefreshBootRomImmediate();
                port.RefreshNvramImmediate();
                _boot = port.BootRom;
                _nvram = port.Nvram;

                try
                {
                    // Check we have required methods (i.e. no old firmware).
                    // Read the existing configuration.
                    _boot.BaseObject.GetMethodParameters("EFX_Bootrom_ReadBootromCfg");
                    _boot.BaseObject.GetMethodParameters("EFX_Bootrom_WriteBootromCfg");

                    _deviceid = port.GetVendorDeviceId();
                    _subType = port.FirmwareControllerSubType;
                    _portNumber = port.PciFunctionNumber;

                    // Loading runs inside the same try, so a failure while filling the form
                    // reaches the same handler as a missing method.
                    SetFromEfxBootRomDeferSetButtons();
                }
                catch (Exception)
                {
                    // Every exception type is caught here and handled the same way.
                    ErrorNotBlock(0);
                }
                // The title is set whether or not loading failed, showing "local" or the target's
                // host name.
                this.Text = String.Format("Configure Boot ROM of {0} ({1})",
                                          port.GetDisplayName(),
                                          _target.IsLocal ? "local" : _target.HostName);
            }
            // Returns HaveLocks rather than _haveLocks, so the target's current lock state decides
            // the result.
            return HaveLocks;
        }

        public bool HaveLocks
        {
            get
            {
                // Needs both the local flag and the target's live state, so a lock that the target
                // no longer holds reads as false even if this form took it.
                return _haveLocks && _target.IsTargetLocked;
            }
        }

        public string LockReason
        {
            get
            {
                return _target.TargetLockReason;
            }
        }

        // Handle wgpxe return code to exceptions

        private static void CheckWgpxe(int cc)
        {
            // 0 returns normally, 22 throws ArgumentException, 129 throws NotSupportedException,
            // and any other code throws SystemException.
            switch (cc)
            {
                case 22:
                    throw new ArgumentException();
                case 129:
                    throw new NotSupportedException();
                case 0:
                    return;
                default:
                    throw new SystemException();
            }
        }

        /// <summary>
        /// Returns _DISABLED both when the feature is unsupported and when it is disabled, so
        /// callers cannot tell the two apart. The raw byte is cast to the enum without a range
        /// check.
        /// </summary>
        private Wgpxe.boot_image BootImage
        {
            get
            {
                if (Wgpxe.gpxe_boot_image_supported(_ctxt) != 0)
                {
                    byte v = 0;
                    CheckWgpxe(Wgpxe.gpxe_boot_image_get(_ctxt, ref v));
                    return (Wgpxe.boot_image)v;
                }
                return Wgpxe.boot_image._DISABLED;
            }
        }

        /// <summary>
        /// Each of these flags reads BootImage again, so every call queries Wgpxe afresh.
        /// </summary>
        private bool EfxBootImageDisabled
        {
            get
            {
                return BootImage == Wgpxe.boot_image._DISABLED;
            }
        }

        private bool EfxBootImagePxe
        {
            get
            {
                return BootImage == Wgpxe.boot_image._OptionROM;
            }
        }

        private bool EfxBootImageUefi
        {
            get
            {
                return BootImage == Wgpxe.boot_image._UEFI;
            }
        }

        private bool EfxBootImagePxeUefi
        {
            get
            {
                return BootImage == Wgpxe.boot_image._UEFI_OptionROM;
            }
        }

        /// <summary>
        /// Gives 0 when unsupported; 0 is not in MsixLimits, so passing it to FindMsixLimitByValue
        /// would make First throw InvalidOperationException.
        /// </summary>
        private ushort EfxMsixInterrupts
        {
            get
            {
                if (Wgpxe.gpxe_msix_limit_supported(_ctxt) != 0)
                {
                    ushort v = 0;
                    CheckWgpxe(Wgpxe.gpxe_msix_limit_get(_ctxt, ref v));
                    return v;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gives 0 when unsupported; 0 is not in VfMsixLimits either.
        /// </summary>
        private ushort EfxVfMsixInterrupts
        {
            get
            {
                if (Wgpxe.gpxe_vf_msix_limit_supported(_ctxt) != 0)
                {
                    ushort v = 0;
                    CheckWgpxe(Wgpxe.gpxe_vf_msix_limit_get(_ctxt,
                                                            ref v));
                    return v;
                }
                return 0;
            }
        }

        /// <summary>
        /// PF count, or 0 when the feature is unsupported.
        /// </summary>
        private ushort EfxPfCount
        {
            get
            {
                if (Wgpxe.gpxe_pf_count_supported(_ctxt) != 0)
                {
                    ushort v = 0;
                    CheckWgpxe(Wgpxe.gpxe_pf_count_get(_ctxt, ref v));
                    return v;
                }
                return 0;
            }
        }

        /// <summary>
        /// VF count is a single byte, or 0 when the feature is unsupported.
        /// </summary>
        private byte EfxVfCount
        {
            get
            {
                if (Wgpxe.gpxe_vf_count_supported(_ctxt) != 0)
                {
                    byte v = 0;
                    CheckWgpxe(Wgpxe.gpxe_vf_count_get(_ctxt, ref v));
                    return v;
                }
                return 0;
            }
        }

        /// <summary>
        /// When switch mode is unsupported, the SR-IOV byte is widened to uint and used instead. It
        /// lines up with SwitchModes' two-item list: a byte of 1 gives 1, shown as "SR-IOV".
        /// </summary>
        private uint EfxSwitchMode
        {
            get
            {
                if (Wgpxe.gpxe_switch_mode_supported(_ctxt) != 0)
                {
                    uint v = 0;
                    CheckWgpxe(Wgpxe.gpxe_switch_mode_get(_ctxt, ref v));
                    return v;
                }
                if (Wgpxe.gpxe_sriov_supported(_ctxt) != 0)
                {
                    byte v = 0;
                    CheckWgpxe(Wgpxe.gpxe_sriov_get(_ctxt, ref v));
                    return v;
                }
                return 0;
            }
        }

        /// <summary>
        /// uint.MaxValue when unsupported, which is the value of the "Default" entry in PortModes.
        /// </summary>
        private uint EfxPortMode
        {
            get
            {
                uint v = 0;
                if (Wgpxe.gpxe_port_mode_supported(_ctxt) != 0)
                {
                    CheckWgpxe(Wgpxe.gpxe_port_mode_get(_ctxt, ref v));
                }
                else
                {
                    v = uint.MaxValue;
                }
                return v;
            }
        }

        /// <summary>
        /// Buffer capacity is _gpxeMaxStringLength; it stays empty when the feature is unsupported,
        /// so the result is an empty string. A supported read is also echoed to the console.
        /// </summary>
        private String EfxPfVlans
        {
            get
            {
                StringBuilder v = new StringBuilder(_gpxeMaxStringLength);
                if (Wgpxe.gpxe_pf_vlans_supported(_ctxt) != 0)
                {
                    CheckWgpxe(Wgpxe.gpxe_pf_vlans_get(_ctxt, v));
                    Console.WriteLine("  pfvlans = {0}", v.ToString());
                }
                return v.ToString();
            }
        }

        /// <summary>
        /// uint.MaxValue when unsupported, which is the value of the "Auto" entry in
        /// FirmwareVariants.
        /// </summary>
        private uint EfxFirmwareVariant
        {
            get
            {
                uint v = 0;
                if (Wgpxe.gpxe_firmware_variant_supported(_ctxt) != 0)
                {
                    CheckWgpxe(Wgpxe.gpxe_firmware_variant_get(_ctxt, ref v));
                }
                else
                {
                    v = uint.MaxValue;
                }
                return v;
            }
        }

        /// <summary>
        /// _Disable when unsupported, so EfxBootDisabled is true both for an unsupported and a
        /// disabled boot type.
        /// </summary>
        private EFX_Bootrom.BootTypeEnum BootType
        {
            get
            {
                if (Wgpxe.gpxe_boot_type_supported(_ctxt) != 0)
                {
                    byte v = 0;
                    CheckWgpxe(Wgpxe.gpxe_boot_type_get(_ctxt, ref v));
                    return (EFX_Bootrom.BootTypeEnum)v;
                }
                return EFX_Bootrom.BootTypeEnum._Disable;
            }
        }

        private bool EfxBootDisabled
        {
            get
            {
                return BootType == EFX_Bootrom.BootTypeEnum._Disable;
            }
        }

        private bool EfxBootIscsi
        {
            get
            {
                return BootType == EFX_Bootrom.BootTypeEnum._Iscsi;
            }
        }

        /// <summary>
        /// Powers of two from 8 to 1024. A new list is built on every call, so the lookups below
        /// rebuild it each time.
        /// </summary>
        public static IEnumerable<NameValuePair<int>> MsixLimits()
        {
            return new List<NameValuePair<int>>{
                new NameValuePair<int>(8, "8"),
                new NameValuePair<int>(16, "16"),
                new NameValuePair<int>(32, "32"),
                new NameValuePair<int>(64, "64"),
                new NameValuePair<int>(128, "128"),
                new NameValuePair<int>(256, "256"),
                new NameValuePair<int>(512, "512"),
                new NameValuePair<int>(1024, "1024")
            };
        }

        public List<String> MsixLimitsDataSource()
        {
            // Display names in table order, used as the combo box data source.
            return MsixLimits().Select(c => c.Name).ToList();
        }

        /// <summary>
        /// Case-insensitive match on the display name; First throws InvalidOperationException when
        /// nothing matches. Example: "256" gives 256.
        /// </summary>
        public static int FindMsixLimitByName(String name)
        {
            return MsixLimits().Where(c => String.Compare(
                                           c.Name,
                                           name,
                                           true) == 0).Select(c => c.Value).First();
        }

        /// <summary>
        /// Exact value match; a value not in the table, such as 0, throws from First.
        /// </summary>
        public static String FindMsixLimitByValue(int val)
        {
            return MsixLimits().Where(c => c.Value == val).Select(c=> c.Name).First();
        }

        /// <summary>
        /// Powers of two from 1 to 256, a lower range than the PF table.
        /// </summary>
        public static IEnumerable<NameValuePair<int>> VfMsixLimits()
        {
            return new List<NameValuePair<int>>
            {
                new NameValuePair<int>(1, "1"),
                new NameValuePair<int>(2, "2"),
                new NameValuePair<int>(4, "4"),
                new NameValuePair<int>(8, "8"),
                new NameValuePair<int>(16, "16"),
                new NameValuePair<int>(32, "32"),
                new NameValuePair<int>(64, "64"),
                new NameValuePair<int>(128, "128"),
                new NameValuePair<int>(256, "256")
            };
        }

        public List<String> VfMsixLimitsDataSource()
        {
            return VfMsixLimits().Select(c => c.Name).ToList();
        }

        /// <summary>
        /// Same case-insensitive lookup as FindMsixLimitByName, over the VF table.
        /// </summary>
        public static int FindVfMsixLimitByName(String name)
        {
            return VfMsixLimits().Where(c => String.Compare(
                                           c.Name,
                                           name,
                                           true) == 0).Select(c => c.Value).First();
        }

        /// <summary>
        /// Throws from First for any value outside 1 to 256 or not a power of two.
        /// </summary>
        public static String FindVfMsixLimitByValue(int val)
        {
            return VfMsixLimits().Where(c => c.Value == val).Select(c => c.Name).First();
        }

        /// <summary>
        /// Values are 0, 1, 2, 4 and 5 plus uint.MaxValue for "Auto"; 3 has no entry, so
        /// FindFirmwareVariantsByValue(3) throws.
        /// </summary>
        public static IEnumerable<NameValuePair<uint>> FirmwareVariants()
        {
            return new List<NameValuePair<uint>>
            {
                new NameValuePair<uint>(
                    UInt32.MaxValue,
                    "Auto"),
                new NameValuePair<uint>(
                    0,
                    "Full feature / virtualization"),
                new NameValuePair<uint>(
                    1,
                    "Ultra low latency"),
                new NameValuePair<uint>(
                    2,
                    "Capture packed stream"),
                new NameValuePair<uint>(
                    4,
                    "Capture packed stream hash 1"),
                new NameValuePair<uint>(
                    5,
                    "Rules engine")
            };
        }

        public List<String> FirmwareVariantsDataSource()
        {
            return FirmwareVariants().Select(c => c.Name).ToList();
        }

        /// <summary>
        /// Example: "auto" matches "Auto" because the comparison ignores case, giving
        /// uint.MaxValue.
        /// </summary>
        public static uint FindFirmwareVariantsByName(String name)
        {
            return FirmwareVariants().Where(c => String.Compare(
                                                   c.Name,
                                                   name,
                                                   true) == 0).Select(c => c.Value).First();
        }

        public static String FindFirmwareVariantsByValue(uint val)
        {
            return FirmwareVariants().Where(c => c.Value == val).Select(c => c.Name).First();
        }

        /// <summary>
        /// uint.MaxValue means "Default", matching what EfxPortMode gives when the feature is
        /// unsupported; 5 has no entry.
        /// </summary>
        public static IEnumerable<NameValuePair<uint>> PortModes()
        {
            return new List<NameValuePair<uint>>
            {
                new NameValuePair<uint>(UInt32.MaxValue, "Default"),
                new NameValuePair<uint>(
                    0,
                    "4x10G"),
                new NameValuePair<uint>(
                    1,
                    "2x40G"),
                new NameValuePair<uint>(
                    2,
                    "1x10G"),
                new NameValuePair<uint>(
                    3,
                    "2x10G"),
                new NameValuePair<uint>(
                    4,
                    "1x40G"),
                new NameValuePair<uint>(
                    6,
                    "4x10G Cage 1"),
                new NameValuePair<uint>(
                    7,
                    "4x10G Cage 2")
            };
        }

        public List<String> PortModesDataSource()
        {
            return PortModes().Select(c => c.Name).ToList();
        }

        public static uint FindPortModesByName(String name)
        {
            return PortModes().Where(c => String.Compare(
                                            c.Name,
                                            name,
                                            true) == 0).Select(c => c.Value).First();
        }

        /// <summary>
        /// A port mode value read from the device that is not in this table throws
        /// InvalidOperationException from First.
        /// </summary>
        public static String FindPortModesByValue(uint val)
        {
            return PortModes().Where(c => c.Value == val).Select(c => c.Name).First();
        }

        /// <summary>
        /// Instance method because it queries _ctxt: five entries when switch mode is supported,
        /// otherwise the two entries that the SR-IOV fallback in EfxSwitchMode can produce.
        /// </summary>
        public IEnumerable<NameValuePair<uint>> SwitchModes()
        {
            if (Wgpxe.gpxe_switch_mode_supported(_ctxt) != 0)
            {
                return new List<NameValuePair<uint>>
                {
                    new NameValuePair<uint>(
                        0,
                        "Default"),
                    new NameValuePair<uint>(
                        1,
                        "SR-IOV"),
                    new NameValuePair<uint>(
                        2,
                        "Partitioning"),
                    new NameValuePair<uint>(
                        3,
                        "Partitioning with SR-IOV"),
                    new NameValuePair<uint>(
                        4,
                        "PFIOV")
                };
            }
            else
            {
                return new List<NameValuePair<uint>>
                {
                    new NameValuePair<uint>(
                        0,
                        "Default"),
                    new NameValuePair<uint>(
                        1,
                        "SR-IOV")
                };
            }
        }

        public List<String> SwitchModesDataSource()
        {
            // Calls SwitchModes, which makes a Wgpxe support call on _ctxt, so this can only give
            // the right list once _ctxt is usable.
            return SwitchModes().Select(c => c.Name).ToList();
        }

        /// <summary>
        /// Each lookup rebuilds the list and asks Wgpxe about support again; a name found only in
        /// the five-entry list, such as "PFIOV", throws when switch mode is unsupported.
        /// </summary>
        public uint FindSwitchModesByName(String name)
        {
            return SwitchModes().Where(c=> 
                String.Compare(c.Name, name, true) == 0)
                .Select(c => c.Value).First();
        }

        public String FindSwitchModesByValue(uint val)
        {
            // With the two-entry list, any value above 1 throws InvalidOperationException from
            // First.
            return SwitchModes().Where(c => c.Value == val)
                .Select(c => c.Name).First();
        }
    }
}
