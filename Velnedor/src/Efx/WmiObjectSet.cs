/*
 * Groups WMI wrapper objects from the EFX and CIMV2 namespaces into one holder whose public fields
 * callers fill in directly. The copy constructor shares references with its source rather than
 * cloning them, so two sets can point at the same objects. Dispose disposes most non-null fields
 * and each element of the list fields, then nulls every field. A repeated call therefore finds
 * nothing left to release.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;

using Velnedor.WMI.EFX;
using Velnedor.WMI.CIMV2;
using System.Management;

namespace Velnedor.Efx {
    /// <summary>
    /// Every field is public and starts null. Any field may stay null, since each Dispose step
    /// checks for null first.
    /// </summary>
    public class WmiObjectSet : IDisposable {
        public EFX_Root Root;
        public EFX_Port Port;
        public EFX_PortGroup PortGroup;
        public EFX_NetworkAdapter NetAdapter;
        public EFX_Mac Mac;
        public EFX_PciInformation PciInfo;
        public EFX_MonitorLm87 MonitorLM87;
        public EFX_MonitorMax6647 MonitorMax6647;
        /// <summary>
        /// These four list fields and CimPnPEntity are released element by element in Dispose. The
        /// list objects themselves get no Dispose call.
        /// </summary>
        public InterruptList Interrupt;
        public EventQueueList EventQ;
        public ReceiveQueueList RxQ;
        public TransmitQueueList TxQ;
        public EFX_PhyQt2022c2 PhyQt2022c2;
        public EFX_PhySfx7101 PhySfx7101;
        public EFX_PhyTxc43128 PhyTxc43128;

        /// <summary>
        /// Standard CIMV2 objects kept alongside the EFX ones above. CimPnPEntity is the only one
        /// that can hold several entries.
        /// </summary>
        public NetworkAdapter CimNetworkAdapter;
        public NetworkAdapterConfiguration CimAdapterConfig;
        public PerfRawData_Tcpip_NetworkInterface CimRawPerf;
        public SystemDriver CimSystemDriver;
        public DataFile CimDriverFile;
        public List<PnPEntity> CimPnPEntity;
        public ComputerSystem CimComputerSystem;
        public Win32OperatingSystem CimOS;
        public PhysicalMemory CimMemory;

        /// <summary>
        /// Leaves every field null, for the caller to assign whichever objects it obtains.
        /// </summary>
        public WmiObjectSet() {}

        /// <summary>
        /// Makes a shallow copy: each field refers to the same object as in src. Disposing either
        /// set therefore disposes objects the other set still holds. Passing a null src throws when
        /// the first field is read.
        /// </summary>
        public WmiObjectSet(WmiObjectSet src) {
            Root = src.Root;
            this.Port = src.Port;
            PortGroup = src.PortGroup;
            NetAdapter = src.NetAdapter;
            Mac = src.Mac;
            PciInfo = src.PciInfo;
            Interrupt = src.Interrupt;
            EventQ = src.EventQ;
            RxQ = src.RxQ;
            TxQ = src.TxQ;
            MonitorLM87 = src.MonitorLM87;
            MonitorMax6647 = src.MonitorMax6647;
            PhyQt2022c2 = src.PhyQt2022c2;
            PhySfx7101 = src.PhySfx7101;
            PhyTxc43128 = src.PhyTxc43128;

            CimNetworkAdapter = src.CimNetworkAdapter;
            CimAdapterConfig = src.CimAdapterConfig;
            CimRawPerf = src.CimRawPerf;
            CimSystemDriver = src.CimSystemDriver;
            CimDriverFile = src.CimDriverFile;
            CimPnPEntity = src.CimPnPEntity;
            CimComputerSystem = src.CimComputerSystem;
            CimOS = src.CimOS;
            CimMemory = src.CimMemory;
        }

        /// <summary>
        /// Releases the top-level EFX objects first, then the CIMV2 objects, then the remaining EFX
        /// objects, and finally the contents of each list.
        /// </summary>
        public void Dispose() {
            if (Root != null){Root.Dispose(); Root = null;}
            if (Port != null){Port.Dispose(); Port = null;}
            if (NetAdapter != null){NetAdapter.Dispose(); NetAdapter = null;}
            if (PortGroup != null){PortGroup.Dispose(); PortGroup = null;}

            if (CimDriverFile != null) { CimDriverFile.Dispose(); CimDriverFile = null; }
            if (CimAdapterConfig != null) { CimAdapterConfig.Dispose(); CimAdapterConfig = null; }
            if (CimNetworkAdapter != null) { CimNetworkAdapter = null; }
            if (CimMemory != null) { CimMemory.Dispose(); CimMemory = null; }
            if (CimOS != null) { CimOS.Dispose(); CimOS = null; }
            if (CimComputerSystem != null) { CimComputerSystem.Dispose(); CimComputerSystem = null; }
            if (CimSystemDriver != null) { CimSystemDriver.Dispose(); CimSystemDriver = null; }
            if (CimRawPerf != null) { CimRawPerf.Dispose(); CimRawPerf = null; }

            if (Mac != null){Mac.Dispose(); Mac = null;}
            if (PhyQt2022c2 != null){PhyQt2022c2.Dispose(); PhyQt2022c2 = null;}
            if (PhySfx7101 != null){PhySfx7101.Dispose(); PhySfx7101 = null;}
            if (PhyTxc43128 != null){PhyTxc43128.Dispose(); PhyTxc43128 = null;}
            if (PciInfo != null){PciInfo.Dispose(); PciInfo = null;}
            if (MonitorLM87 != null){MonitorLM87.Dispose(); MonitorLM87 = null;}
            if (MonitorMax6647 != null){MonitorMax6647.Dispose(); MonitorMax6647 = null;}

            // Each queue element is disposed before the list reference is dropped, so the elements
            // are released even if another holder still has the list.
            if (TxQ != null) {
                foreach (EFX_TransmitQueue s in TxQ) { s.Dispose(); }
                TxQ = null;
            }
            if (RxQ != null) {
                foreach (EFX_ReceiveQueue s in RxQ) { s.Dispose(); }
                RxQ = null;
            }
            if (EventQ != null) {
                foreach (EFX_EventQueue s in EventQ) { s.Dispose(); }
                EventQ = null;
            }
            if (Interrupt != null) {
                foreach (EFX_Interrupt s in Interrupt) { s.Dispose(); }
                Interrupt = null;
            }
            // The PnP entities go last and follow the same pattern as the queue lists.
            if (CimPnPEntity != null) {
                foreach (PnPEntity e in CimPnPEntity) { e.Dispose(); }
                CimPnPEntity = null;
            }
        }
    }
}
