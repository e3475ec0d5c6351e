/*
 * Holds, in public fields, one set of management objects: device objects from the EFX namespace,
 * including per-queue and per-interrupt collections, and standard Win32 CIMV2 objects for the
 * network adapter, its driver and the host. The set does no querying of its own. Callers assign
 * the fields, may duplicate a set with the copy constructor, and finally call Dispose, which
 * releases each non-null object and clears its field. Copies share the same object references, so
 * disposing any one set disposes the objects that the others still point to.
 */
using System;
using System.Collections.Generic;
using System.Management;

using Velnedor.WMI;
using Velnedor.WMI.EFX;
using Velnedor.WMI.CIMV2;

namespace Velnedor.Sam
{
    /// <summary>
    /// Every field starts null and may stay null; Dispose skips null fields.
    /// </summary>
    public class WmiObjectSet : IDisposable
    {
        // Core EFX objects
        public EFX_Root Root;
        public EFX_Port Port;
        public EFX_PortGroup PortGroup;
        public EFX_NetworkAdapter NetAdapter;
        public EFX_MacXmac XMac;
        public EFX_PciInformation PciInfo;
        public EFX_MonitorLm87 MonitorLM87;
        public EFX_MonitorMax6647 MonitorMax6647;
        /// <summary>
        /// The four queue and interrupt lists are enumerated in Dispose, and each element is
        /// disposed on its own.
        /// </summary>
        public InterruptList Interrupt;
        public EventQueueList EventQ;
        public ReceiveQueueList RxQ;
        public TransmitQueueList TxQ;
        public EFX_PhyPm8358 PhyPm8358;
        public EFX_PhyQt2022c2 PhyQt2022c2;
        public EFX_PhySfx7101 PhySfx7101;
        public EFX_PhyTxc43128 PhyTxc43128;

        // Microsoft CIMV2 objects
        public NetworkAdapter CimNetworkAdapter;
        public NetworkAdapterConfiguration CimAdapterConfig;
        public PerfRawData_Tcpip_NetworkInterface CimRawPerf;
        public SystemDriver CimSystemDriver;
        public DataFile CimDriverFile;
        /// <summary>
        /// CIMV2 lists hold one object per entry; Dispose disposes each entry before dropping the
        /// list.
        /// </summary>
        public List<PnPEntity> CimPnPEntity;
        public ComputerSystem CimComputerSystem;
        public Win32OperatingSystem CimOS;
        public PhysicalMemory CimMemory;
        public List<Processor> CimProcessor;

        /// <summary>
        /// Leaves all fields null for the caller to fill.
        /// </summary>
        public WmiObjectSet()
        {
        }

        /// <summary>
        /// Copies field by field, so the new set and src refer to the same objects and the same
        /// list instances; nothing is cloned. Disposing either set disposes those shared objects,
        /// while the other set's fields still hold them.
        /// </summary>
        public WmiObjectSet(WmiObjectSet src)
        {
            // Core EFX objects
            this.Root = src.Root;
            this.Port = src.Port;
            this.PortGroup = src.PortGroup;
            this.NetAdapter = src.NetAdapter;
            this.XMac = src.XMac;
            this.PciInfo = src.PciInfo;
            this.Interrupt = src.Interrupt;
            this.EventQ = src.EventQ;
            this.RxQ = src.RxQ;
            this.TxQ = src.TxQ;
            this.MonitorLM87 = src.MonitorLM87;
            this.MonitorMax6647 = src.MonitorMax6647;
            this.PhyPm8358 = src.PhyPm8358;
            this.PhyQt2022c2 = src.PhyQt2022c2;
            this.PhySfx7101 = src.PhySfx7101;
            this.PhyTxc43128 = src.PhyTxc43128;

            // CIMV2 objects
            this.CimNetworkAdapter = src.CimNetworkAdapter;
            this.CimAdapterConfig = src.CimAdapterConfig;
            this.CimRawPerf = src.CimRawPerf;
            this.CimSystemDriver = src.CimSystemDriver;
            this.CimDriverFile = src.CimDriverFile;
            this.CimPnPEntity = src.CimPnPEntity;
            this.CimComputerSystem = src.CimComputerSystem;
            this.CimOS = src.CimOS;
            this.CimMemory = src.CimMemory;
            this.CimProcessor = src.CimProcessor;
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes every field that is not null and sets it to null, so a second call finds only
        /// nulls and does nothing. Single objects are handled first, then the six lists.
        /// </summary>
        public void Dispose()
        {
            // Core EFX objects
            if (this.Root != null)
            {
                this.Root.Dispose();
                this.Root = null;
            }
            if (this.Port != null)
            {
                this.Port.Dispose();
                this.Port = null;
            }
            if (this.NetAdapter != null)
            {
                this.NetAdapter.Dispose();
                this.NetAdapter = null;
            }
            if (this.PortGroup != null)
            {
                this.PortGroup.Dispose();
                this.PortGroup = null;
            }

            // CIMV2 objects
            if (this.CimDriverFile != null)
            {
                this.CimDriverFile.Dispose();
                this.CimDriverFile = null;
            }
            if (this.CimAdapterConfig != null)
            {
                this.CimAdapterConfig.Dispose();
                this.CimAdapterConfig = null;
            }
            if (this.CimNetworkAdapter != null)
            {
                this.CimNetworkAdapter.Dispose();
                this.CimNetworkAdapter = null;
            }
            if (this.CimMemory != null)
            {
                this.CimMemory.Dispose();
                this.CimMemory = null;
            }
            if (this.CimOS != null)
            {
                this.CimOS.Dispose();
                this.CimOS = null;
            }
            if (this.CimComputerSystem != null)
            {
                this.CimComputerSystem.Dispose();
                this.CimComputerSystem = null;
            }
            if (this.CimSystemDriver != null)
            {
                this.CimSystemDriver.Dispose();
                this.CimSystemDriver = null;
            }
            if (this.CimRawPerf != null)
            {
                this.CimRawPerf.Dispose();
                this.CimRawPerf = null;
            }
            if (this.XMac != null)
            {
                this.XMac.Dispose();
                this.XMac = null;
            }
            if (this.PhyPm8358 != null)
            {
                this.PhyPm8358.Dispose();
                this.PhyPm8358 = null;
            }
            if (this.PhyQt2022c2 != null)
            {
                this.PhyQt2022c2.Dispose();
                this.PhyQt2022c2 = null;
            }
            if (this.PhySfx7101 != null)
            {
                this.PhySfx7101.Dispose();
                this.PhySfx7101 = null;
            }
            if (this.PhyTxc43128 != null)
            {
                this.PhyTxc43128.Dispose();
                this.PhyTxc43128 = null;
            }
            if (this.PciInfo != null)
            {
                this.PciInfo.Dispose();
                this.PciInfo = null;
            }
            if (this.MonitorLM87 != null)
            {
                this.MonitorLM87.Dispose();
                this.MonitorLM87 = null;
            }
            if (this.MonitorMax6647 != null)
            {
                this.MonitorMax6647.Dispose();
                this.MonitorMax6647 = null;
            }
            // For each list the elements are disposed and the field is dropped, but the list
            // itself is not emptied, so a copy sharing it still sees the disposed elements.
            if (this.TxQ != null)
            {
                foreach (EFX_TransmitQueue b in this.TxQ)
                    b.Dispose();
                this.TxQ = null;
            }
            if (this.RxQ != null)
            {
                foreach (EFX_ReceiveQueue b in this.RxQ)
                    b.Dispose();
                this.RxQ = null;
            }
            if (this.EventQ != null)
            {
                foreach (EFX_EventQueue b in this.EventQ)
                    b.Dispose();
                this.EventQ = null;
            }
            if (this.Interrupt != null)
            {
                foreach (EFX_Interrupt b in this.Interrupt)
                    b.Dispose();
                this.Interrupt = null;
            }
            // CimProcessor and CimPnPEntity are List instances, so foreach visits their entries in
            // list order.
            if (this.CimProcessor != null)
            {
                foreach (Processor b in this.CimProcessor)
                    b.Dispose();
                this.CimProcessor = null;
            }
            if (this.CimPnPEntity != null)
            {
                foreach (PnPEntity b in this.CimPnPEntity)
                    b.Dispose();
                this.CimPnPEntity = null;
            }
        }

        #endregion
    }
}
