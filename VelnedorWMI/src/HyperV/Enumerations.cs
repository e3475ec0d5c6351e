/*
 * Named constants for Hyper-V virtual machine states, a resource type label and method return
 * codes, held as plain const fields rather than enums so raw values can be compared without casts.
 */
using System;

namespace Velnedor.WMI.HyperV
{
    /// <summary>
    /// Values 0–11 form one block. The rest start at 32768 (0x8000) and skip 32774 and 32775.
    /// </summary>
    static public class VmState
    {
        public const ushort Unknown = 0;
        public const ushort Enabled = 2;
        public const ushort Disabled = 3;
        public const ushort Reboot = 10;
        public const ushort Reset = 11;
        public const ushort Paused = 32768;
        public const ushort Suspended = 32769;
        public const ushort Starting = 32770;
        public const ushort Snapshotting = 32771;
        public const ushort Saving = 32772;
        public const ushort Stopping = 32773;
        public const ushort Pausing = 32776;
        public const ushort Resuming = 32777;
    }

    static public class OtherResourceType
    {
        public const string DisketteController = "Microsoft Virtual Diskette Controller";
    }

    /// <summary>
    /// Completed (0) and Started (0x1000, 4096) are the only codes below 0x8000. Every code from
    /// Failed to AlreadyShuttingDown lies in 0x8000–0x800E, so each has bit 0x8000 set; for
    /// example, FileNotFound is 0x800B, or 32779.
    /// </summary>
    static public class ReturnCode
    {
        public const UInt32 Completed = 0;
        public const UInt32 Started = 0x1000;
        public const UInt32 Failed = 0x8000;
        public const UInt32 AccessDenied = 0x8001;

        public const UInt32 NotSupported = 0x8002;
        public const UInt32 Unknown = 0x8003;
        public const UInt32 Timeout = 0x8004;
        public const UInt32 InvalidParameter = 0x8005;
        public const UInt32 SystemInUser = 0x8006;

        public const UInt32 InvalidState = 0x8007;
        public const UInt32 IncorrectDataType = 0x8008;
        public const UInt32 SystemNotAvailable = 0x8009;
        public const UInt32 OutofMemory = 0x800A;
        public const UInt32 FileNotFound = 0x800B;

        public const UInt32 NotReady = 0x800C;
        public const UInt32 LockedMustForce = 0x800D;
        public const UInt32 AlreadyShuttingDown = 0x800E;
    }
}
