/*
 * Models one network adapter on an EfxTarget from a WMI adapter object, and exposes its identity,
 * link state, driver path and version, and traffic rates and load. The constructor reads the
 * adapter fields, looks up the adapter configuration and system driver, picks one statistics
 * source, then calls Refresh to take the first sample. Sources are tried in order: the .NET
 * NetworkInterface, Windows performance counters, then raw WMI performance data, and the port is
 * tombstoned if none works. Each Refresh checks the adapter still exists by PnP device id and then
 * samples the chosen source; a failing source becomes Unavailable and zeroes every statistic.
 */
namespace Velnedor.Efx {

	using System;
	using System.Diagnostics;
	using System.Net.NetworkInformation;
	using System.Net.Sockets;
	using Velnedor.WMI.CIMV2;
	using System.Management;
	using Velnedor.WMI.EFX;

	/// <summary>
	///   Represents a network adapter port on the target, providing link state, driver details and
	///   traffic statistics.
	/// </summary>
	public class ThirdPartyPort : InstanceBase, IKey {
		/// <summary>
		/// Set by GetSystemDriver only when WMI returns a driver with a non-empty path; null
		/// otherwise.
		/// </summary>
		private string _driverPath;
		private string _pnpDeviceName;
		private string _macAddress;
		private bool _sfc;
		private int _refreshPeriod;
		private PerformanceCounter _rxByteCounter;
		private PerformanceCounter _txByteCounter;
		private PerformanceCounter _bandwidthCounter;
		private ulong _bandwidth;
		/// <summary>
		/// Bytes per second equal to one percent of link bandwidth, so a byte rate divided by it
		/// gives load in percent; a 1,000,000,000 bit/s link gives 1,000,000,000 / 8 / 100 =
		/// 1,250,000.
		/// </summary>
		private float _bandwidthBytesPC;
		private ulong _rxBytes;
		private ulong _rxBytesPerSec;
		private ulong _txBytes;
		private ulong _txBytesPerSec;
		/// <summary>
		/// Peaks only grow, through Math.Max on each sample, until ResetAllStats zeroes them.
		/// </summary>
		private ulong _rxBytesPerSecPeak;
		private ulong _txBytesPerSecPeak;
		private float _rxLoadPercent;
		private float _txLoadPercent;
		private float _rxLoadPercentPeak;
		private float _txLoadPercentPeak;
		/// <summary>
		/// Latest raw WMI sample; set to null when a fetch fails.
		/// </summary>
		private PerfRawData_Tcpip_NetworkInterface _perf;
		// Cached timestamps for perf stat measurements
		public ulong _lastRawTimestamp;
		/// <summary>
		/// Byte-count baselines from the previous sample, used by both the WMI and the local path;
		/// only one path runs for a port, because the source is chosen once and can later only
		/// become Unavailable.
		/// </summary>
		public ulong _lastBytesSent;
		public ulong _lastBytesReceived;

		private DataSource _dataSource;
		/// <summary>
		/// Zero ticks marks that the local path has no earlier sample, so the first UpdateStats
		/// call only records a baseline.
		/// </summary>
		private System.DateTime _lastUpdateTimestamp = new System.DateTime(0);
		/// <summary>
		/// Set only by InitLocalInfo when the Local source is chosen.
		/// </summary>
		private System.Net.NetworkInformation.NetworkInterface _localInterface;

		public ThirdPartyPort(EfxTarget target, System.Management.ManagementBaseObject mo, bool sfc) : base(target) {
			if (mo == null) {
				throw new System.ArgumentNullException("mo");
			}

			this._refreshPeriod = target.RefreshPeriodSecs;
			this._sfc = sfc;
			// IsValid depends only on this wrapper being non-null, and the identity fields below
			// are read from it.
			this._wna = new Velnedor.WMI.CIMV2.NetworkAdapter(mo);
			if (!string.IsNullOrEmpty(this._wna.ServiceName))
                this._serviceName = this._wna.ServiceName;
            else
                this._serviceName = string.Empty;
			// The adapter name only gates InitLocalInfo; an empty name rules out the local source.
			this._pnpDeviceName = this._wna.Name;
			// The escaped name is the instance name for both performance counters and raw WMI
			// data; when it is empty both of those sources are skipped.
			this._escapedName = GetEscapedName(this._wna.Name);
			this._pnpDeviceId = this._wna.PNPDeviceID;
			this._deviceId = this._wna.DeviceID;
            if (this._wna.MACAddress != null)
			    this._macAddress = this._wna.MACAddress;
            else
                this._macAddress = string.Empty;

			// 'wnac' may not always be available - see below ...
			this.GetCimNetworkAdapterConfig();

			// Get the system driver for the device, if any
			this.GetSystemDriver();

			// Initialise the 'rx/tx bytes per second' measurement source
			// (we use local interface info or performance counters as a priority, if any negative
			// conditions are encountered then we switch to WMI electively ...)
			InitialiseStatsSource();

			// Get the initial stats
			this.Refresh();
		}

		public bool IsSfcPort {
			get {
				return this._sfc;
			}
		}

		public string Key {
			get {
				// The host name comes first despite the argument order: host HOST1 with device id
				// 7 gives HOST1_3PPORT_7.
				return string.Format("{1}_3PPORT_{0}", this.DeviceId, this.Target.HostName);
			}
		}

		public bool IsValid {
			get {
				return this._wna != null;
			}
		}

		public string CurrentMacAddress {
			get {
				if (!this.IsValid) {
					return string.Empty;
				}
				return this._macAddress;
			}
		}

		public string Name {
			get {
				if (!this.IsValid) {
					return string.Empty;
				}
				return this._wna.Name;
			}
		}

		public bool LinkState {
			get {
				if (this.Target.Is2k8ServerCore) {
					// Class "Win32_NetworkAdapterConfiguration" doesn't exist on Win 2008 core,
					// because IP address allocation is done on the domain controller.
					try {
						// However, we may still be able to determine link state by checking whether there
						// is an entry for this nic in the network adapter config WMI table.
						if (this._wnac == null) {
							return false;
						}
						// Any IP connection metric in the configuration row is taken as link up.
						return !this._wnac.IsIPConnectionMetricNull;
					} catch {
						return false;
					}
				} else {
					if (!this.IsValid) {
						return false;
					}
					// 2 = "Connected".
					return this._wna.NetConnectionStatus == 2;
				}
			}
		}

		public ulong MaximumLinkSpeed {
			get {
				if (!this.IsValid) {
					return 0;
				}
				return this._wna.MaxSpeed;
			}
		}

        public string DriverPath
        {
            get
            {
                return this._driverPath;
            }
        }

        public string DriverVersion
        {
            get
            {
                return this._driverVersion;
            }
        }

        /// <summary>
        /// Returns early when a driver path is already known or there is no service name, and
        /// leaves path and version unset if WMI finds no driver.
        /// </summary>
        private void GetSystemDriver()
        {
            // Try to find the driver path
            if (!string.IsNullOrEmpty(this._driverPath) || string.IsNullOrEmpty(this._serviceName))
                return;

            SystemDriver o = Velnedor.WMI.Utilities.GetSystemDriver(this.Target.CIMConnection, this._serviceName, this.Target.ExceptionHandler);
            if (o == null)
                return;

            if (!string.IsNullOrEmpty(o.PathName))
            {
                this._driverPath = o.PathName;

                // Utils.EscapePath doubles each backslash for use in a CIM query, so
                // C:\Windows\a.sys becomes C:\\Windows\\a.sys; the version is kept only when
                // non-empty.
                DataFile f = new DataFile(this.Target.CIMConnection, Utils.EscapePath(o.PathName));
                if (!string.IsNullOrEmpty(f.Version))
                    this._driverVersion = f.Version;
            }
        }

		/// <summary>
		/// Returns false when no raw sample could be read (RefreshPerfStats has then already
		/// tombstoned the port) or when bandwidth is null; otherwise returns true, even when
		/// required fields are missing and nothing is updated.
		/// </summary>
		public bool RefreshPerfCache() {
			this.RefreshPerfStats();
			if (this._perf == null)
				return false;

			if (this._perf.IsFrequency_Sys100NSNull ||
				this._perf.IsTimestamp_PerfTimeNull ||
				this._perf.IsBytesReceivedPersecNull ||
				this._perf.IsBytesSentPersecNull ||
				this._perf.Frequency_Sys100NS == 0) {
				return true;
			}


			if (this._perf.IsCurrentBandwidthNull)
				return false;

			this._bandwidth = this._perf.CurrentBandwidth;
			// The integer division runs before the float cast, so links under 800 bit/s give zero
			// and the load step below is skipped.
			this._bandwidthBytesPC = (float)(this._bandwidth / 8 / 100);
			this._rxBytes = this._perf.BytesReceivedPersec;
			this._txBytes = this._perf.BytesSentPersec;

			// The first sample only records a baseline; rates need two samples.
			if (this._lastRawTimestamp != 0) {
				// A zero time delta skips the rates, which would otherwise divide by zero.
				ulong timeDelta = SafeSubtract(this._lastRawTimestamp, this._perf.Timestamp_Sys100NS);
				if (timeDelta != 0) {
					// WrappedDiff reads a smaller current value under 2^32 as a 32-bit wrap:
					// previous 4,294,967,040 and current 256 give 512.
					ulong bytesReceived = Utils.WrappedDiff(this._lastBytesReceived, this._perf.BytesReceivedPersec);
					// Bytes moved times ticks per second over ticks elapsed: 2,500,000 bytes over
					// a delta of 10,000,000 at frequency 10,000,000 gives 2,500,000 bytes/sec, and
					// with 1,250,000 bytes per percent a load of 2.
					ulong rxBytesPerSec = (bytesReceived * this._perf.Frequency_Sys100NS / timeDelta);

					ulong bytesSent = Utils.WrappedDiff(this._lastBytesSent, this._perf.BytesSentPersec);
					ulong txBytesPerSec = (bytesSent * this._perf.Frequency_Sys100NS / timeDelta);

					if (this._bandwidthBytesPC != 0) {

						this._rxLoadPercent = (float)rxBytesPerSec / this._bandwidthBytesPC;
						this._rxLoadPercentPeak = Math.Max(this._rxLoadPercent, this._rxLoadPercentPeak);

						this._txLoadPercent = (float)txBytesPerSec / this._bandwidthBytesPC;
						this._txLoadPercentPeak = Math.Max(this._txLoadPercent, this._txLoadPercentPeak);
					}

					this._rxBytesPerSec = rxBytesPerSec;
					this._txBytesPerSec = txBytesPerSec;
					this._rxBytesPerSecPeak = Math.Max(this._rxBytesPerSec, this._rxBytesPerSecPeak);
					this._txBytesPerSecPeak = Math.Max(this._txBytesPerSec, this._txBytesPerSecPeak);
				}
			}

			// The baseline is replaced on every accepted sample, the first included.
			this._lastRawTimestamp = this._perf.Timestamp_Sys100NS;
			this._lastBytesReceived = this._perf.BytesReceivedPersec;
			this._lastBytesSent = this._perf.BytesSentPersec;

			return true;
		}

		/// <summary>
		/// Any exception from the WMI query becomes null, which callers treat as failure.
		/// </summary>
		private PerfRawData_Tcpip_NetworkInterface GetRawPerfStats() {
			try {
				return Velnedor.WMI.Utilities.GetRawPerformanceData(this.Target.CIMConnection, this._escapedName, null);
			} catch (System.Exception) {
				return null;
			}
		}

		/// <summary>
		/// Returns true at once if a source is already set; otherwise tries one raw WMI read by
		/// escaped name and, on success, keeps that sample and selects Wmi. With an empty escaped
		/// name it returns false.
		/// </summary>
		private bool InitRawPerfStats() {
			if (this._dataSource == DataSource.None &&
					!string.IsNullOrEmpty(this._escapedName)) {
				PerfRawData_Tcpip_NetworkInterface perf = GetRawPerfStats();
				if (perf != null) {
					this._perf = perf;
					this._dataSource = DataSource.Wmi;
				}
			} else {
				return this._dataSource != DataSource.None;
			}

			return this._dataSource == DataSource.Wmi;
		}

		/// <summary>
		/// Called on each WMI refresh; one failed query marks the source Unavailable, tombstones
		/// the port and clears stats, and InitialiseStatsSource will not choose a new source
		/// afterwards.
		/// </summary>
		private void RefreshPerfStats() {
			PerfRawData_Tcpip_NetworkInterface perf = GetRawPerfStats();

			if (perf != null) {
				this._perf = perf;
			} else {
				this._dataSource = DataSource.Unavailable;
				this._perf = null;
				this.TombStone(true);
				this.ResetAllStats();
			}
		}

		public bool ShowStats {
			get {
				// On Windows 2003 targets only the Local source is sampled; for the others
				// RefreshCounterCache returns early and the values stay as they were.
				return this.Target.IsWin2k3 ? this._dataSource == DataSource.Local : true;
			}
		}

		private void RefreshCounterCache() {
			if (!this.ShowStats) {
				return;
			}

			// None and Unavailable fall to the default and leave the stats unchanged.
			switch (_dataSource) {
			case DataSource.Performance:
				RefreshFromPerformanceCounters();
				return;
			case DataSource.Local:
				RefreshFromLocalInfo();
				return;
			case DataSource.Wmi:
				RefreshPerfCache();
				return;
			default:
				return;
			}
		}

		private void RefreshFromLocalInfo() {
			try {
				// Speed is in bits per second and feeds the same bytes-per-percent figure as the
				// other sources.
				this._bandwidth = Convert.ToUInt64(this._localInterface.Speed);
				this._bandwidthBytesPC = (float)(this._bandwidth / 8 / 100);

				UpdateStats(this._localInterface.GetIPv4Statistics());
			} catch (System.Exception) {
				this._dataSource = DataSource.Unavailable;
				this.TombStone(true);
				this.ResetAllStats();
			}
		}

		/// <summary>
		/// Derives rates from two successive cumulative byte counts and the wall-clock time between
		/// them.
		/// </summary>
		private void UpdateStats(IPv4InterfaceStatistics stats) {
			// Rebuilds bytes/sec from bytes-per-percent; if it is zero the sample is dropped
			// without moving the baseline, so the next good sample measures from the older one.
			ulong bandwidthBytesPerSecond = (ulong)this._bandwidthBytesPC * 100;

			if (bandwidthBytesPerSecond == 0) {
				return;
			}

			DateTime timestamp = DateTime.Now;

			this._txBytes = (ulong)stats.BytesSent;
			this._rxBytes = (ulong)stats.BytesReceived;

			if (this._lastUpdateTimestamp.Ticks != 0) {
				TimeSpan diff = timestamp.Subtract(this._lastUpdateTimestamp);
				// A zero or negative interval skips the rates, but the baseline below is still
				// replaced.
				if (diff.Ticks > 0) {
					// A counter that drops below the previous value has been reset, so its
					// current value is taken as the delta.
					ulong rxBytesDelta = (ulong)stats.BytesReceived >= this._lastBytesReceived ? (ulong)stats.BytesReceived - this._lastBytesReceived : (ulong)stats.BytesReceived;
					// Delta bytes times Const.Tps over elapsed DateTime ticks; under the reset
					// rule a drop from 1,000 to 300 counts as 300 bytes.
					ulong rxBytesRatePerSec = rxBytesDelta * Const.Tps / (ulong)diff.Ticks;

					ulong txBytesDelta = (ulong)stats.BytesSent >= this._lastBytesSent ? (ulong)stats.BytesSent - this._lastBytesSent : (ulong)stats.BytesSent;
					ulong txBytesRatePerSec = txBytesDelta * Const.Tps / (ulong)diff.Ticks;

					float bandwidth = this._bandwidthBytesPC;

					this._rxLoadPercent = (float)rxBytesRatePerSec / (float)bandwidth;
					this._rxLoadPercentPeak = Math.Max(this._rxLoadPercent, this._rxLoadPercentPeak);

					this._txLoadPercent = (float)txBytesRatePerSec / (float)bandwidth;
					this._txLoadPercentPeak = Math.Max(this._txLoadPercent, this._txLoadPercentPeak);

					this._rxBytesPerSec = rxBytesRatePerSec;
					this._txBytesPerSec = txBytesRatePerSec;
					this._rxBytesPerSecPeak = Math.Max(this._rxBytesPerSec, this._rxBytesPerSecPeak);
					this._txBytesPerSecPeak = Math.Max(this._txBytesPerSec, this._txBytesPerSecPeak);
				}
			}

			this._lastUpdateTimestamp = timestamp;
			this._lastBytesReceived = (ulong)stats.BytesReceived;
			this._lastBytesSent = (ulong)stats.BytesSent;
		}

		/// <summary>
		/// Each counter is optional; NextValue yields the per-second rate, while RawValue, the
		/// counter's raw accumulated count, is stored as total bytes.
		/// </summary>
		private void RefreshFromPerformanceCounters() {
			try {
				if (this._bandwidthCounter != null) {
					this._bandwidth = Convert.ToUInt64(this._bandwidthCounter.NextValue());
					// Scale down from bits to bytes, then divide by 100 so that
					// load can be expressed as a percentage.
					this._bandwidthBytesPC = (float)(this._bandwidth / 8 / 100);
				}

				if (this._rxByteCounter != null) {
					this._rxBytesPerSec = Convert.ToUInt64(this._rxByteCounter.NextValue());
					this._rxBytesPerSecPeak = Math.Max(this._rxBytesPerSecPeak, this._rxBytesPerSec);
					this._rxBytes = Convert.ToUInt64(this._rxByteCounter.RawValue);

					// With no bandwidth known, rx load is set to zero instead of being divided.
					if (this._bandwidthBytesPC != 0f) {
						this._rxLoadPercent = (float)this._rxBytesPerSec / this._bandwidthBytesPC;
					} else {
						this._rxLoadPercent = 0f;
					}

					this._rxLoadPercentPeak = Math.Max(this._rxLoadPercentPeak, this._rxLoadPercent);
				}

				if (this._txByteCounter != null) {
					this._txBytesPerSec = Convert.ToUInt64(this._txByteCounter.NextValue());
					this._txBytesPerSecPeak = Math.Max(this._txBytesPerSecPeak, this._txBytesPerSec);
					this._txBytes = Convert.ToUInt64(this._txByteCounter.RawValue);

					if (this._bandwidth != 0) {
						this._txLoadPercent = (float)this._txBytesPerSec / this._bandwidthBytesPC;
					} else {
						this._txLoadPercent = 0f;
					}

					this._txLoadPercentPeak = Math.Max(this._txLoadPercentPeak, this._txLoadPercent);
				}
			} catch (System.Exception) {
				this._dataSource = DataSource.Unavailable;
				this.TombStone(true);
				this.ResetAllStats();
			}
		}

		/// <summary>
		/// Zeroes the reported values and peaks but leaves the _last* baselines and timestamps as
		/// they are.
		/// </summary>
		private void ResetAllStats() {
			this._bandwidth = 0;
			this._bandwidthBytesPC = 0f;
			this._rxBytesPerSec = 0;
			this._rxBytesPerSecPeak = 0;
			this._rxBytes = 0;
			this._rxLoadPercent = 0;
			this._rxLoadPercentPeak = 0;
			this._txBytesPerSec = 0;
			this._txBytesPerSecPeak = 0;
			this._txBytes = 0;
			this._txLoadPercent = 0;
			this._txLoadPercentPeak = 0;
		}

		/// <summary>
		/// Acts only while no source is chosen, so the constructor's call settles the source; each
		/// Init method also returns true early once a source is set.
		/// </summary>
		private void InitialiseStatsSource() {
			if (this._dataSource != DataSource.None) {
				return;
			}

			// Priority (0) - switching of local info
			if (!InitLocalInfo()) {
				// Priority (1) - switching of performance counters
				if (!InitPerformanceCounters()) {
					// Priority (2) - switching of raw performance counters
					if (!InitRawPerfStats()) {
						this._dataSource = DataSource.Unavailable;
						this.TombStone(true);
					}
				}
			}
		}

		/// <summary>
		/// None means not chosen yet; Unavailable means no source could be set up or the chosen one
		/// failed, and sampling then stops.
		/// </summary>
		private enum DataSource {
			None,
			Unavailable,
			Local,
			Performance,
			Wmi
		}

		private bool InitPerformanceCounters() {
			if (this._dataSource == DataSource.None &&
					!string.IsNullOrEmpty(this._escapedName)) {
				try {
					string hostName;

					// An empty host name maps to ".", the local machine name that
					// PerformanceCounter accepts.
					if (string.IsNullOrEmpty(this.Target.HostName)) {
						hostName = ".";
					} else {
						hostName = this.Target.HostName;
					}

					this._rxByteCounter = new PerformanceCounter(
						"Network interface",
						"Bytes received/sec",
						this._escapedName,
						hostName);

					this._txByteCounter = new PerformanceCounter(
						"Network interface",
						"Bytes sent/sec",
						this._escapedName,
						hostName);

					this._bandwidthCounter = new PerformanceCounter(
						"Network interface",
						"Current bandwidth",
						this._escapedName, hostName);

					// Reached only when all three counters were built; an exception leaves the
					// source None, so the raw WMI source is tried next.
					this._dataSource = DataSource.Performance;
				} catch (System.Exception) {
				}
			}
			return this._dataSource != DataSource.None;
		}

		private bool InitLocalInfo() {
			// Only local targets can use NetworkInterface, which lists this machine's adapters.
			if (this._dataSource == DataSource.None && !string.IsNullOrEmpty(this._pnpDeviceName) && this.Target.IsLocal) {

				NetworkInterface[] nics = NetworkInterface.GetAllNetworkInterfaces();
				foreach (NetworkInterface nic in nics) {
					// Compares the .NET interface name with the adapter's NetConnectionID
					// case-sensitively; the first match wins, and with no match the source stays
					// None.
					if (String.Compare(nic.Name, this._wna.NetConnectionID, false) == 0) {
						this._localInterface = nic;
						this._dataSource = DataSource.Local;
						break;
					}
				}
			}
			return (this._dataSource != DataSource.None);
		}

		public ulong Bandwidth {
			get {
				return this._bandwidth;
			}
		}

		public ulong TxBytesPerSecond {
			get {
				return this._txBytesPerSec;
			}
		}

		public ulong TxBytesPerSecondPeak {
			get {
				return this._txBytesPerSecPeak;
			}
		}

		public float TxLoadPercent {
			get {
				return this._txLoadPercent;
			}
		}

		public float TxLoadPercentPeak {
			get {
				return this._txLoadPercentPeak;
			}
		}

		public ulong TxBytes {
			get {
				return this._txBytes;
			}
		}

		public ulong RxBytesPerSecond {
			get {
				return this._rxBytesPerSec;
			}
		}

		public ulong RxBytesPerSecondPeak {
			get {
				return this._rxBytesPerSecPeak;
			}
		}

		public float RxLoadPercent {
			get {
				return this._rxLoadPercent;
			}
		}

		public float RxLoadPercentPeak {
			get {
				return this._rxLoadPercentPeak;
			}
		}

		public ulong RxBytes {
			get {
				return this._rxBytes;
			}
		}

		public override string ToString() {
			return this.Name;
		}

		/// <summary>
		/// The extended form has four lines: name, driver version, driver path and device id; a
		/// null version or path prints as empty.
		/// </summary>
		public string ToString(bool extended) {
			if (!extended) {
				return this.Name;
			}

			System.Text.StringBuilder sb = new System.Text.StringBuilder();

			sb.AppendFormat("Third party: {0}" + System.Environment.NewLine, this.Name);
			sb.AppendFormat("  Driver version: {0}" + System.Environment.NewLine, this.DriverVersion);
			sb.AppendFormat("  Driver path: {0}" + System.Environment.NewLine, this.DriverPath);
			sb.AppendFormat("  Device Id: {0}", this.DeviceId);

			return sb.ToString();
		}

		public override void Refresh() {
			// A disconnected or tombstoned port only calls ConsumeRefresh and takes no sample.
			if (!Target.IsWmiConnected || IsTombStoned) {
				ConsumeRefresh();
				return;
			}
			base.Refresh();

			// Passes true to TombStone when the adapter can no longer be found by PnP device id;
			// only a found adapter goes on to re-read its configuration and counters.
			this.TombStone(!GetCimNetworkAdapterByPnpDeviceId(_pnpDeviceId));

			if (!IsTombStoned) {
				this.GetCimNetworkAdapterConfig();
				this.RefreshCounterCache();
			}

			// RefreshComplete runs on every connected path, including when the port was just
			// tombstoned.
			this.RefreshComplete();
		}
	}
}
