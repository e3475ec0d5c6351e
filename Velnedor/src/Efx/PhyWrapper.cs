/*
 * Wraps the PHY of one network port, read through WMI, and keeps its identity, capability flags,
 * latest counters, SNR history and cable diagnostics in public fields and properties. Refresh
 * looks up the port's WMI object and dispatches on its WMI class name to one of the Set overloads,
 * each of which copies that record's values into this object. A shared once-flag means only the
 * first Set call ever fills in the PHY type, name, version and the Supports flags. Later calls
 * only update the live values, and some of those updates depend on the Supports flags.
 * RunCableDiagnostics invokes a WMI method on the PHY and then calls Refresh, so the cable lengths
 * and statuses it leaves behind come from that re-read.
 */
using System;
using System.Threading;
using System.Management;
using Velnedor.WMI;
using Velnedor.WMI.EFX;

namespace Velnedor.Efx
{
    public class PhyWrapper
    {
        /// <summary>
        /// The numeric values double as indexes into _statusStr, so the order of the enum and of
        /// that array must stay in step.
        /// </summary>
        public enum CableStatusEnum : int
        {
            Ok         = 0,
            Invalid    = 1,
            Open       = 2,
            Intrapairshort = 3,
            Interpairshort = 4,
            Busy      = 5
        };

        /// <summary>
        /// Result of RunCableDiagnostics: CannotComplete when the PHY reports no diagnostics
        /// support, BadPhy when the PHY type has no diagnostics method, WmiError when the call
        /// fails or its completion code is an error.
        /// </summary>
        public enum CableDiagsCompletionCode
        {
            Ok          = 0,
            BadPhy      = 1,
            CannotComplete = 2,
            WmiError     = 3
        }

        /// <summary>
        /// Sentinel one above SnrUpperBound, so SetSnr never accepts it as a raw reading. Stored
        /// SNR values are raw divided by 10, within -20 to 20, so they never equal SnrInvalidFloat
        /// either.
        /// </summary>
        public const short SnrInvalid = 201;
        public const float SnrInvalidFloat = SnrInvalid;

        /// <summary>
        /// Inclusive range for raw SNR readings. SetSnr drops a whole four-lane sample if any lane
        /// falls outside it.
        /// </summary>
        public const short SnrUpperBound = 200;
        public const short SnrLowerBound = 0 - 200;
        /// <summary>
        /// Zero until the first Set call, then 1. Interlocked.Exchange in each Set reads the old
        /// value and sets it in one step, so only one call runs the identity block.
        /// </summary>
        private int _setOnce; 
        private ulong _portId;
        private EfxTarget _target;
        private bool _fullReach;

        public bool SupportsSNR;
        public bool SupportsFaultStates;
        public bool SupportsStatistics;
        public bool SupportsCableDiagnostics;

        /// <summary>
        /// Copied from each record on every Set, whatever the capability flags say.
        /// </summary>
        public UInt64 TimeNow;
        public UInt64 LastUpdate;

        public bool RxFault;
        public bool TxFault;

        public string Version;
        public string Name;

        public UInt64 Ber;
        public UInt64 BlockErrors;

        private enum PhyType
        {
            Other,
            Sfx7101,
            Sft9001,
            sfc90x0
        }
 

        /// <summary>
        /// Stays at its default, Other, until the first Set call assigns it.
        /// </summary>
        private PhyType _phyType;

        /// <summary>
        /// All three arrays start at the sentinel. The Snr, SnrMinima and SnrMaxima getters report
        /// the defaults until one sample has been accepted.
        /// </summary>
        private float[] _snr ={ SnrInvalidFloat, SnrInvalidFloat, SnrInvalidFloat, SnrInvalidFloat };
        private float[] _snrMin ={ SnrInvalidFloat, SnrInvalidFloat, SnrInvalidFloat, SnrInvalidFloat };
        private float[] _snrMax ={ SnrInvalidFloat, SnrInvalidFloat, SnrInvalidFloat, SnrInvalidFloat };

        /// <summary>
        /// One slot per cable pair A to D. Only SetCableDiags writes these arrays, and the Sft9001,
        /// Sfc90x0 and Sfc91x0 paths are the only ones that call it.
        /// </summary>
        public UInt16[] CableLength = { 0, 0, 0, 0 };
        public CableStatusEnum[] CableStatus = { CableStatusEnum.Invalid, CableStatusEnum.Invalid, CableStatusEnum.Invalid, CableStatusEnum.Invalid };

        // Match string in CableStatusEnum
        private readonly string[] _statusStr =
            {
                "Ok",
                "Invalid",
                "Open circuit",
                "Pair short",
                "Shorted to another pair",
                "Busy"
            };

        /// <summary>
        /// Checks target before portId, so a null target with a zero port reports the target. A
        /// zero port id is rejected because it is what the WMI lookup in Refresh and
        /// CableDiagnosticsRun uses.
        /// </summary>
        public PhyWrapper(EfxTarget target, UInt64 portId)
        {
            if (target == null)
                throw new ArgumentNullException("target");
            _target = target;

            if (portId == 0)
                throw new ArgumentOutOfRangeException("portId");
            _portId = portId;
        }

        /// <summary>
        /// Returns false whenever the PHY has no cable diagnostics support, even if the stored
        /// status is Ok. idx must be 0 to 3.
        /// </summary>
        public bool IsCableStatusOk(int idx)
        {
            return SupportsCableDiagnostics && CableStatus[idx] == CableStatusEnum.Ok;
        }

        /// <summary>
        /// Maps the status at pair idx (0 to 3) by its numeric value to the matching text, for the
        /// six defined enum values.
        /// </summary>
        public string CableStatusString(int idx)
        {
            return _statusStr[(int)CableStatus[idx]];
        }

        public bool IsSfc90x0 
        { 
            get {
                return _phyType == PhyType.sfc90x0;
            }
        }

        public bool IsSft9001
        {
            get
            {
                return _phyType == PhyType.Sft9001;
            }
        }

        public bool IsSfx7101
        {
            get
            {
                return _phyType == PhyType.Sfx7101;
            }
        }

        /// <summary>
        /// True for the three named PHY types. The Sfc91x0 path also sets the sfc90x0 type.
        /// </summary>
        public bool IsVelnedorPhy
        {
            get
            {
                return _phyType != PhyType.Other;
            }
        }

        public bool IsBaseT
        {
            get
            {
                return IsVelnedorPhy;
            }
        }

        /// <summary>
        /// Are SNR values valid?
        /// </summary>
        public bool AreSnrValid
        {
            // Since Snr substitutes defaults for invalid data, this is true only when SNR is
            // supported and a sample has been stored.
            get
            {
                return SupportsSNR && IsSnrValid(Snr);
            }
        }

        public bool FullReach
        {
            get
            {
                return _fullReach;
            }
            set
            {
                _fullReach = value;
            }
        }

        /// <summary>
        /// Returns false if any element equals the sentinel, and true for an empty array.
        /// </summary>
        private bool IsSnrValid(float[] ar)
        {
            foreach (float f in ar) 
            {
                if (f == SnrInvalidFloat)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a fresh sentinel array on each read, so callers never share or change a default
        /// instance.
        /// </summary>
        private float[] SnrDefault
        {
            get { return new float[] { SnrInvalidFloat, SnrInvalidFloat, SnrInvalidFloat, SnrInvalidFloat }; }
        }

        //
        // Get SNR, modified to be a float
        //
        public float[] Snr
        {
            // Returns the stored array once valid. _snr is replaced by a new array on each
            // accepted sample, while _snrMin and _snrMax are changed in place.
            get { 
                if (IsSnrValid(_snr))
                    return _snr;
                return SnrDefault;
            }
        }

        public float[] SnrMaxima
        {
            get
            {
                if (IsSnrValid(_snrMax))
                    return _snrMax;
                return SnrDefault;
            }
        }

        public float[] SnrMinima
        {
            get 
            {
                if (IsSnrValid(_snrMin))
                    return _snrMin;
                return SnrDefault;
            }
        }

        /// <summary>
        /// Raw readings are in tenths. For example 153 gives 15.3 and -45 gives -4.5.
        /// </summary>
        private float ToSnr(short v) 
        {
            return v / 10f;
        }

        /// <summary>
        /// Records one sample of four lanes and widens the per-lane minima and maxima to include
        /// it.
        /// </summary>
        private void SetSnr(short a, short b, short c, short d)
        {
            // If any lane is out of range, the whole sample is ignored and the current, minimum
            // and maximum values stay as they were.
            if (a > SnrUpperBound  || b > SnrUpperBound  || c > SnrUpperBound || d > SnrUpperBound || 
                a < SnrLowerBound || b < SnrLowerBound || c < SnrLowerBound || d < SnrLowerBound)
            {
                return;
            }
            
            // All four lanes are replaced together, so _snr never mixes two samples.
            _snr = new float[] { ToSnr(a), ToSnr(b), ToSnr(c), ToSnr(d) };

            // An unset slot takes the first reading as both minimum and maximum. For example,
            // samples 150 then 120 on lane A leave min 12.0, max 15.0 and current 12.0.
            for (int i = 0; i < _snr.Length; i++)
            {
                if (_snrMin[i] == SnrInvalidFloat || _snrMin[i] > _snr[i])
                    _snrMin[i] = _snr[i];
                if (_snrMax[i] == SnrInvalidFloat || _snrMax[i] < _snr[i])
                    _snrMax[i] = _snr[i];
            }

        }

        /// <summary>
        /// Lengths are written before the try, so a failure in the status block resets only the
        /// statuses.
        /// </summary>
        private void SetCableDiags(EFX_PhySft9001 phy)
        {
            CableLength[0] = phy.CableLengthIndication_A;
            CableLength[1] = phy.CableLengthIndication_B;
            CableLength[2] = phy.CableLengthIndication_C;
            CableLength[3] = phy.CableLengthIndication_D;

            // Any exception while reading the four statuses sets all four to Invalid, even those
            // already written, so the array never holds a partly updated set.
            try
            {
                CableStatus[0] = (CableStatusEnum)phy.CableStatus_A;
                CableStatus[1] = (CableStatusEnum)phy.CableStatus_B;
                CableStatus[2] = (CableStatusEnum)phy.CableStatus_C;
                CableStatus[3] = (CableStatusEnum)phy.CableStatus_D;
            }
            catch(Exception)
            {
                CableStatus[0] = CableStatusEnum.Invalid;
                CableStatus[1] = CableStatusEnum.Invalid;
                CableStatus[2] = CableStatusEnum.Invalid;
                CableStatus[3] = CableStatusEnum.Invalid;

            }
        }

        private void Set(EFX_PhySfx7101 phy)
        {
            // Only the first Set call of any overload sees 0 here. After that the PHY type and
            // Supports flags stay fixed, even if a later record is of another class.
            int once = Interlocked.Exchange(ref _setOnce, 1);
            if (once == 0)
            {
                _phyType = PhyType.Sfx7101;
                SupportsCableDiagnostics = false;
                SupportsFaultStates = true;
                Version = String.Format("{0}.{1}.{2}", phy.PmaPmdRevMajor, phy.PmaPmdRevMinor, phy.PmaPmdRevMicro);
                Name = "10Xpress SFX7101";
                SupportsStatistics = true;
                try
                {
                    // SNR support is decided by comparing the target's build with a minimum build.
                    // If the version cannot be read or compared, SNR support is turned off.
                    SupportsSNR = Utilities.IsBuildGreaterEqual(_target.EFXVersion(), Const.MinimumRelativeSnrBuild);
                }
                catch
                {
                    SupportsSNR = false;
                }
            }

            TimeNow = phy.TimeNow;
            LastUpdate = phy.LastUpdate;
            // SupportsSNR was fixed by the first Set call, so SNR is read on every refresh or
            // never.
            if (SupportsSNR)
            {
                SetSnr(phy.SignalToNoiseRatio_A, phy.SignalToNoiseRatio_B, phy.SignalToNoiseRatio_C, phy.SignalToNoiseRatio_D);
            }

            // A fault from either the PCS or the PHY XS layer counts as a fault in that direction.
            RxFault = phy.PcsRxFault != 0 || phy.PhyXsRxFault != 0;
            TxFault = phy.PcsTxFault != 0 || phy.PhyXsTxFault != 0;

            Ber = phy.PcsBer;
            BlockErrors = phy.PcsBlockErrors;
        }

        /// <summary>
        /// Like the Sfx7101 path, but it also enables cable diagnostics and refreshes lengths and
        /// statuses on every call.
        /// </summary>
        private void Set(EFX_PhySft9001 phy)
        {
            int once = Interlocked.Exchange(ref _setOnce, 1);
            if (once == 0)
            {
                _phyType = PhyType.Sft9001;
                // Same build comparison as the Sfx7101 path, without a try around it, so an
                // exception here leaves Set.
                SupportsSNR = Utilities.IsBuildGreaterEqual(_target.EFXVersion(), Const.MinimumRelativeSnrBuild);
                SupportsFaultStates = true;
                Version = String.Format("{0}.{1}.{2}.{3}", phy.PmaPmdRevA, phy.PmaPmdRevB, phy.PmaPmdRevC, phy.PmaPmdRevD);
                Name = "10Xpress SFT9001";
                SupportsStatistics = true;
                SupportsCableDiagnostics = true;
            }

            TimeNow = phy.TimeNow;
            LastUpdate = phy.LastUpdate;
            if (SupportsSNR)
            {
                SetSnr(phy.SignalToNoiseRatio_A, phy.SignalToNoiseRatio_B, phy.SignalToNoiseRatio_C, phy.SignalToNoiseRatio_D);
            }

            RxFault = phy.PcsRxFault != 0 || phy.PhyXsRxFault != 0;
            TxFault = phy.PcsTxFault != 0 || phy.PhyXsTxFault != 0;

            Ber = phy.PcsBer;
            BlockErrors = phy.PcsBlockErrors;

            // Runs after the counters, so those are already updated if the cable readout fails.
            SetCableDiags(phy);
        }

        /// <summary>
        /// Same pattern as the Sft9001 overload: lengths first, then all four statuses or all
        /// Invalid.
        /// </summary>
        private void SetCableDiags(Velnedor.WMI.EFX.EFX_PhySfc91x0 phy)
        {
            CableLength[0] = phy.CableLengthIndication_A;
            CableLength[1] = phy.CableLengthIndication_B;
            CableLength[2] = phy.CableLengthIndication_C;
            CableLength[3] = phy.CableLengthIndication_D;

            try
            {
                CableStatus[0] = (CableStatusEnum)phy.CableStatus_A;
                CableStatus[1] = (CableStatusEnum)phy.CableStatus_B;
                CableStatus[2] = (CableStatusEnum)phy.CableStatus_C;
                CableStatus[3] = (CableStatusEnum)phy.CableStatus_D;
            }
            catch (Exception)
            {
                CableStatus[0] = CableStatusEnum.Invalid;
                CableStatus[1] = CableStatusEnum.Invalid;
                CableStatus[2] = CableStatusEnum.Invalid;
                CableStatus[3] = CableStatusEnum.Invalid;
            }
        }

        private void SetCableDiags(EFX_PhySfc90x0 phy)
        {
            CableLength[0] = phy.CableLengthIndication_A;
            CableLength[1] = phy.CableLengthIndication_B;
            CableLength[2] = phy.CableLengthIndication_C;
            CableLength[3] = phy.CableLengthIndication_D;

            try
            {
                CableStatus[0] = (CableStatusEnum)phy.CableStatus_A;
                CableStatus[1] = (CableStatusEnum)phy.CableStatus_B;
                CableStatus[2] = (CableStatusEnum)phy.CableStatus_C;
                CableStatus[3] = (CableStatusEnum)phy.CableStatus_D;
            }
            catch (Exception)
            {
                CableStatus[0] = CableStatusEnum.Invalid;
                CableStatus[1] = CableStatusEnum.Invalid;
                CableStatus[2] = CableStatusEnum.Invalid;
                CableStatus[3] = CableStatusEnum.Invalid;
            }
        }

        /// <summary>
        /// Capabilities come from the record's own supported flags rather than from the PHY type.
        /// Live values are copied only for supported groups, and the rest keep their last or
        /// default values.
        /// </summary>
        public void Set(EFX_PhySfc90x0 phy)
        {
            int once = Interlocked.Exchange(ref _setOnce, 1);
            if (once == 0)
            {
                _phyType = PhyType.sfc90x0;
                Version = phy.Revision;
                Name = phy.Name.Trim() + " (SFC90x0)";

                // Each capability group has its own try, so an unreadable flag turns off only its
                // own group. SNR needs all four lanes to report support.
                try
                {
                    SupportsSNR =
                        Convert.ToBoolean(phy.PmaPmdSignalASupported) && 
                        Convert.ToBoolean(phy.PmaPmdSignalBSupported) &&
                        Convert.ToBoolean(phy.PmaPmdSignalCSupported) &&
                        Convert.ToBoolean(phy.PmaPmdSignalDSupported);
                }
                catch 
                {
                    SupportsSNR = false;
                }

                try
                {
                    SupportsFaultStates =
                        Convert.ToBoolean(phy.PcsRxFaultSupported) &&
                        Convert.ToBoolean(phy.PcsTxFaultSupported);
                }
                catch
                {
                    SupportsFaultStates = false;
                }

                try
                {
                    SupportsStatistics =
                        Convert.ToBoolean(phy.PcsBerSupported) &&
                        Convert.ToBoolean(phy.PcsBlockErrorsSupported);
                }
                catch 
                {
                    SupportsStatistics = false;
                }

                try
                {
                    SupportsCableDiagnostics =
                        Convert.ToBoolean(phy.CableDiagnosticsSupported);
                }
                catch
                {
                    SupportsCableDiagnostics = false;
                }
            }

            // Timestamps are copied on every call, whatever the capability flags say.
            TimeNow = phy.TimeNow;
            LastUpdate = phy.LastUpdate;

            // Raw lane values are cast to short before SetSnr applies its range check.
            if (SupportsSNR)
            {
                SetSnr(
                    (short)phy.PmaPmdSignalA,
                    (short)phy.PmaPmdSignalB,
                    (short)phy.PmaPmdSignalC,
                    (short)phy.PmaPmdSignalD);
            }
            // Only the PCS layer is read here, unlike the Sfx7101 and Sft9001 paths, which also
            // include PHY XS faults.
            if (SupportsFaultStates)
            {
                RxFault = phy.PcsRxFault != 0;
                TxFault = phy.PcsTxFault != 0;
            }
            
            if (SupportsStatistics)
            {
                Ber = phy.PcsBer;
                BlockErrors = phy.PcsBlockErrors;
            }

            // Cable lengths and statuses are touched only when the PHY reports support, so
            // otherwise they stay at zero and Invalid.
            if (SupportsCableDiagnostics)
            {
                SetCableDiags(phy);
            }
        
        }

        /// <summary>
        /// Same flow as the Sfc90x0 overload, reading the Sfc91x0 record.
        /// </summary>
        public void Set(EFX_PhySfc91x0 phy)
        {
            int once = Interlocked.Exchange(ref _setOnce, 1);
            if (once == 0)
            {
                // Uses the sfc90x0 type, so IsSfc90x0 is true and RunCableDiagnostics calls the
                // Sfc90x0 method name for this record class too.
                _phyType = PhyType.sfc90x0;
                Version = phy.Revision;
                Name = phy.Name.Trim() + " (SFC91x0)";

                try
                {
                    SupportsSNR =
                        Convert.ToBoolean(phy.PmaPmdSignalASupported) && 
                        Convert.ToBoolean(phy.PmaPmdSignalBSupported) &&
                        Convert.ToBoolean(phy.PmaPmdSignalCSupported) &&
                        Convert.ToBoolean(phy.PmaPmdSignalDSupported);
                }
                catch 
                {
                    SupportsSNR = false;
                }

                try
                {
                    SupportsFaultStates =
                        Convert.ToBoolean(phy.PcsRxFaultSupported) &&
                        Convert.ToBoolean(phy.PcsTxFaultSupported);
                }
                catch
                {
                    SupportsFaultStates = false;
                }

                try
                {
                    SupportsStatistics =
                        Convert.ToBoolean(phy.PcsBerSupported) &&
                        Convert.ToBoolean(phy.PcsBlockErrorsSupported);
                }
                catch 
                {
                    SupportsStatistics = false;
                }

                try
                {
                    SupportsCableDiagnostics =
                        Convert.ToBoolean(phy.CableDiagnosticsSupported);
                }
                catch
                {
                    SupportsCableDiagnostics = false;
                }
            }

            TimeNow = phy.TimeNow;
            LastUpdate = phy.LastUpdate;

            if (SupportsSNR)
            {
                SetSnr(
                    (short)phy.PmaPmdSignalA,
                    (short)phy.PmaPmdSignalB,
                    (short)phy.PmaPmdSignalC,
                    (short)phy.PmaPmdSignalD);
            }
            if (SupportsFaultStates)
            {
                RxFault = phy.PcsRxFault != 0;
                TxFault = phy.PcsTxFault != 0;
            }
            
            if (SupportsStatistics)
            {
                Ber = phy.PcsBer;
                BlockErrors = phy.PcsBlockErrors;
            }

            if (SupportsCableDiagnostics)
            {
                SetCableDiags(phy);
            }
        
        }

        /// <summary>
        /// Fixed capabilities: faults and statistics, no SNR, no cable diagnostics. Faults come
        /// from the PCS layer only.
        /// </summary>
        private void Set(EFX_PhyQt2022c2 phy)
        {
            int once = Interlocked.Exchange(ref _setOnce, 1);
            if (once == 0)
            {
                // Other marks a chip that is not a Velnedor part, so IsVelnedorPhy and IsBaseT are
                // false for it.
                _phyType = PhyType.Other;
                SupportsCableDiagnostics = false;
                SupportsSNR = false;
                SupportsFaultStates = true;
                Version = "Not available";
                Name = "AMCC QT2022";
                SupportsStatistics = true;
            }

            TimeNow = phy.TimeNow;
            LastUpdate = phy.LastUpdate;
            RxFault = phy.PcsRxFault != 0;
            TxFault = phy.PcsTxFault != 0;

            Ber = phy.PcsBer;
            BlockErrors = phy.PcsBlockErrors;
        }

        private void Set(EFX_PhyQt2025c phy)
        {
            int once = Interlocked.Exchange(ref _setOnce, 1);
            if (once == 0)
            {
                _phyType = PhyType.Other;
                SupportsSNR = false;
                SupportsFaultStates = true;
                SupportsCableDiagnostics = false;
                Version = "Not available";
                Name = "AMCC QT2025";
                SupportsStatistics = true;
            }

            TimeNow = phy.TimeNow;
            LastUpdate = phy.LastUpdate;
            RxFault = phy.PcsRxFault != 0;
            TxFault = phy.PcsTxFault != 0;

            Ber = phy.PcsBer;
            BlockErrors = phy.PcsBlockErrors;
        }

        /// <summary>
        /// Statistics are marked unsupported, so Ber and BlockErrors are never written on this path
        /// and keep their earlier values.
        /// </summary>
        private void Set(EFX_PhyTxc43128 phy)
        {
            int once = Interlocked.Exchange(ref _setOnce, 1);
            if (once == 0)
            {
                _phyType = PhyType.Other;
                SupportsSNR = false;
                SupportsFaultStates = true;
                SupportsCableDiagnostics = false;
                Version = "Not available";
                Name = "TransPHY-CX4";
                SupportsStatistics = false;
            }

            // Only timestamps and PCS fault flags change on refresh.
            TimeNow = phy.TimeNow;
            LastUpdate = phy.LastUpdate;
            RxFault = phy.PcsRxFault != 0;
            TxFault = phy.PcsTxFault != 0;
        }

        /// <summary>
        /// Entry point for updating all values from the live PHY. It must be called at least once
        /// before the type, name and Supports flags mean anything.
        /// </summary>
        public void Refresh()
        {
            // Refresh inner structures
            ManagementObject moPhy = Utilities.GetPhy(_target.WMIConnection, _portId, _target.ExceptionHandler);
            // With no PHY object found, the call returns quietly and every value stays as it was.
            if (moPhy == null)
                return;

            Refresh(moPhy);
        }

        /// <summary>
        /// Dispatches on the WMI class name to build the matching typed record with the target's
        /// property accessor. An unknown class changes nothing.
        /// </summary>
        private void Refresh(ManagementObject mo)
        {
            try
            {
                // String.Compare here is case-sensitive, so the class name must match exactly.
                string cls = (string)mo["__CLASS"];
                if (string.Compare(cls, "EFX_PhySfx7101") == 0)
                {
                    Set(new EFX_PhySfx7101(mo, _target.PropertyAccessor));
                }
                else if (string.Compare(cls, "EFX_PhySft9001") == 0)
                {
                    Set(new EFX_PhySft9001(mo, _target.PropertyAccessor));
                }
                else if (string.Compare(cls, "EFX_PhyTxc43128") == 0)
                {
                    Set(new EFX_PhyTxc43128(mo, _target.PropertyAccessor));
                }
                else if (string.Compare(cls, "EFX_PhyQt2022c2") == 0)
                {
                    Set(new EFX_PhyQt2022c2(mo, _target.PropertyAccessor));
                }
                else if (string.Compare(cls, "EFX_PhyQt2025c") == 0)
                {
                    Set(new EFX_PhyQt2025c(mo, _target.PropertyAccessor));
                }
                else if (string.Compare(cls, "EFX_PhySfc90x0") == 0)
                {
                    Set(new EFX_PhySfc90x0(mo, _target.PropertyAccessor));
                }
                else if (string.Compare(cls, "EFX_PhySfc91x0") == 0)
                {
                    Set(new EFX_PhySfc91x0(mo, _target.PropertyAccessor));
                }
            }
            catch (ManagementException me)
            {
                // Only ManagementException is passed to the target's handler, with an empty
                // message. Other exceptions from the Set calls reach the caller.
                _target.ExceptionHandler(me, string.Empty);
            }
        }

        /// <summary>
        /// Invokes the named WMI method with a BreakLink argument. True only means the call went
        /// through; the device's own result is in completionCode.
        /// </summary>
        private bool CableDiagnosticsRun(string methodName, bool breakLink, out uint completionCode)
        {
            // Set first so the out value is 0 on every path that returns false.
            completionCode = 0;

            try
            {
                ManagementObject moPhy = Utilities.GetPhy(_target.WMIConnection, _portId, _target.ExceptionHandler);
                if (moPhy == null)
                    return false;

                ManagementBaseObject inParams = null;
                inParams = moPhy.GetMethodParameters(methodName);
                inParams["BreakLink"] = breakLink;

                // The third argument, null, means the call runs with default invocation options.
                ManagementBaseObject outParams = moPhy.InvokeMethod(methodName, inParams, null);
                completionCode = (uint)outParams["CompletionCode"];
            }
            catch (ManagementException)
            {
                return false;
            }

            // A ManagementException from lookup, parameters or invocation turns into false instead
            // of propagating. Other exceptions are not caught here.
            return true;
        }

        /// <summary>
        /// Order matters: check support, pick the method by PHY type, invoke, re-read the PHY, then
        /// judge the completion code.
        /// </summary>
        public CableDiagsCompletionCode RunCableDiagnostics(bool breakLink)
        {
            // Supports flags are set only by the first Set call, so before any Refresh this always
            // returns CannotComplete.
            if (!SupportsCableDiagnostics)
                return CableDiagsCompletionCode.CannotComplete;

            uint completionCode;

            // Only the Sft9001 and sfc90x0 types have a diagnostics method. Any other type gets
            // BadPhy even when SupportsCableDiagnostics is true.
            if (IsSft9001)
            {
                if (!CableDiagnosticsRun("EFX_PhySft9001_Cable_Diagnostics_Run", breakLink, out completionCode))
                    return CableDiagsCompletionCode.WmiError;
            }
            else if (IsSfc90x0)
            {
                if(!CableDiagnosticsRun("EFX_PhySfc90x0_Cable_Diagnostics_Run", breakLink, out completionCode))
                    return CableDiagsCompletionCode.WmiError;
            }
            else
                return CableDiagsCompletionCode.BadPhy;

            // Refresh runs before the completion code is checked, so cable lengths and statuses
            // are re-read even when the code then reports an error.
            Refresh();

            // A completion code that EFX.IsError treats as an error is also reported as WmiError,
            // so callers cannot tell it from a failed WMI call.
            if (EFX.IsError(completionCode))
                return CableDiagsCompletionCode.WmiError;

            
            return CableDiagsCompletionCode.Ok;
        }
    }
}
