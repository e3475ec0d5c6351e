/*
 * Builds the detail view for one physical network port, and turns an adapter's IPv4 offload
 * settings into a flag mask that can be shown as text. OffloadFeatures reads six two-bit settings
 * from an EFX_NetworkAdapter and places each in its own pair of bits, then matches the whole mask
 * against preset modes. PhysicalPortDetailPage creates its tab objects once in ConstructTabPages.
 * UpdateDisplay then shows or hides tabs and passes fresh WMI data to them; while the page is
 * hidden, it keeps only the latest data set and applies it when the page becomes visible. Report
 * wraps BuildReport between BeginReport and EndReport.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Velnedor.Sam.Properties;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam
{
	internal class OffloadFeatures
	{
		/// <summary>
		/// Each protocol has two adjacent bits, with transmit in the lower bit and receive in the
		/// higher one. The combined members mean both directions. Custom sits in the top bit,
		/// outside every pair, so the constructor can never produce it.
		/// </summary>
		[Flags]
		internal enum Features : uint
		{
			None                = 0,

			IP4ChecksumTx        = 1,
			IP4ChecksumRx        = 2,
			IP4Checksum             = IP4ChecksumTx | IP4ChecksumRx,

			TCPv4ChecksumTx     = 4,
			TCPv4ChecksumRx     = 8,
			TCP4Checksum         = TCPv4ChecksumTx | TCPv4ChecksumRx,

			UDPv4ChecksumTx     = 16,
			UDPv4ChecksumRx     = 32,
			UDP4Checksum         = UDPv4ChecksumTx | UDPv4ChecksumRx,
				
			IP4LROTx             = 64,
			IP4LRORx            = 128,
			IP4LRO             = IP4LROTx | IP4LRORx,
				
			IP4LSOv1Tx             = 256,
			IP4LSOv1Rx            = 512,
			IP4LSOv1             = IP4LSOv1Tx | IP4LSOv1Rx,
				
			IP4LSOv2Tx             = 1024,
			IP4LSOv2Rx            = 2048,
			IP4LSOv2             = IP4LSOv2Tx | IP4LSOv2Rx,
				
			PartiallyEnabled     = IP4Checksum | TCP4Checksum | UDP4Checksum,
			FullyEnabled         = IP4Checksum | TCP4Checksum | UDP4Checksum | IP4LRO | IP4LSOv1 | IP4LSOv2,
			Disabled             = None,
			Custom             = 0x80000000
		}

		/// <summary>
		/// These are shift amounts into Features. They step by 2 so the pairs never overlap. For
		/// example, UDPv4ChecksumBS = 4 maps a setting into bits 4–5, which are UDPv4ChecksumTx
		/// (16) and UDPv4ChecksumRx (32).
		/// </summary>
		private enum OffloadFeatureBS
		{
			IPv4ChecksumBS = 0,
			TCPv4ChecksumBS = 2,
			UDPv4ChecksumBS = 4,
			IPv4LROBS = 6,
			IPv4LSOv1BS = 8,
			IPv4LSOv2BS = 10
		}

		private Features _mask;

		/// <summary>
		/// Each adapter value is cut to its low two bits and ORed into the mask, which starts at
		/// None. The LRO and LSO values go through Convert.ToUInt32 instead of a cast.
		/// </summary>
		internal OffloadFeatures(EFX_NetworkAdapter na)
		{
			_mask |= ShiftIntoPlace((uint)na.IPChksumOffv4, OffloadFeatureBS.IPv4ChecksumBS);
			_mask |= ShiftIntoPlace((uint)na.TCPChksumOffv4, OffloadFeatureBS.TCPv4ChecksumBS);
			_mask |= ShiftIntoPlace((uint)na.UDPChksumOffv4, OffloadFeatureBS.UDPv4ChecksumBS);
				
			_mask |= ShiftIntoPlace(Convert.ToUInt32(na.LROIPv4), OffloadFeatureBS.IPv4LROBS);
			_mask |= ShiftIntoPlace(Convert.ToUInt32(na.LSOv1IPv4), OffloadFeatureBS.IPv4LSOv1BS);
			_mask |= ShiftIntoPlace(Convert.ToUInt32(na.LSOv2IPv4), OffloadFeatureBS.IPv4LSOv2BS);
		}

		private Features ShiftIntoPlace(uint val, OffloadFeatureBS enumBS)
		{
			// Example with the TCP shift of 2: val 3 gives 3<<2 = 12, which is TCP4Checksum; val 2
			// gives 8, which is TCPv4ChecksumRx. Higher bits are dropped, so val 5 behaves like 1.
			return (Features)((val & 3u) << (int)enumBS);
		}

		/// <summary>
		/// This is the inverse of ShiftIntoPlace. For example, a mask of 12 with shift 2 yields 3.
		/// </summary>
		private static uint ShiftIntoConfig(Features feat, OffloadFeatureBS enumBS)
		{
			return (((uint)feat) >> (int)enumBS) & 3u;
		}

		private static bool IsSet(Features val, Features test)
		{
			// This is true only when every bit of test is present. A combined flag such as
			// IP4Checksum therefore needs both Tx and Rx set.
			return ((val & test) == test);
		}

		private static string SupportType(Features val, Features full, Features rx, Features tx)
		{
			// The full pair must be tested first, because a mask holding both bits would also pass
			// the rx and tx tests. Checking rx first would report a fully enabled feature as
			// receive-only.
			if (IsSet(val, full))
				return Resources.strEnabled;
			if (IsSet(val, rx))
				return Resources.strReceiveOnly;
			if (IsSet(val, tx))
				return Resources.strTransmitOnly;

			return Resources.strDisabled;
		}

		/// <summary>
		/// This overload only separates all-or-nothing. A pair with just one direction set is
		/// reported as disabled.
		/// </summary>
		private static string SupportType(Features val, Features full)
		{
			if (IsSet(val, full))
				return Resources.strEnabled;

			return Resources.strDisabled;
		}

		internal Features OffloadMode
		{
			get
			{
				// The comparisons are exact equality on the whole mask. Any mix that matches no
				// preset, such as only IP4ChecksumTx (1), returns Custom.
				if (IsFullyEnabled)
					return Features.FullyEnabled;
				if (IsPartiallyEnabled)
					return Features.PartiallyEnabled;
				if (IsDisabled)
					return Features.None;
				return Features.Custom;
			}
		}

		internal Features ExtendedffloadMode
		{
			get { return _mask; }
		}

		internal bool IsFullyEnabled
		{
			get { return _mask == Features.FullyEnabled; }
		}

		internal bool IsPartiallyEnabled
		{
			get { return _mask == Features.PartiallyEnabled; }
		}

		internal bool IsDisabled
		{
			get { return _mask == Features.None; }
		}

		public static string AsString(Features val)
		{
			// The builder's maximum capacity is 200 characters. An append that would go past it
			// throws ArgumentOutOfRangeException.
			StringBuilder bldr = new StringBuilder(64, 200);
			bldr.AppendFormat("IP checksum:\t{0}{1}", SupportType(val, Features.IP4Checksum, Features.IP4ChecksumRx, Features.IP4ChecksumTx),
			                  Environment.NewLine);
			bldr.AppendFormat("TCP checksum:\t{0}{1}", SupportType(val, Features.TCP4Checksum, Features.TCPv4ChecksumRx, Features.TCPv4ChecksumTx),
			                  Environment.NewLine);
			bldr.AppendFormat("UDP checksum:\t{0}{1}", SupportType(val, Features.UDP4Checksum, Features.UDPv4ChecksumRx, Features.UDPv4ChecksumTx),
			                  Environment.NewLine);
			bldr.AppendFormat("IP LRO:\t{0}{1}", SupportType(val, Features.IP4LRO), Environment.NewLine);
			bldr.AppendFormat("IP LSO v1:\t{0}{1}", SupportType(val, Features.IP4LSOv1), Environment.NewLine);
			bldr.AppendFormat("IP LSO v2:\t{0}{1}", SupportType(val, Features.IP4LSOv2), Environment.NewLine);
			return bldr.ToString();
		}

		public override string ToString()
		{
			return AsString(_mask);
		}
	}

	/// <summary>
	/// Holds one bool and one int, each behind a plain get/set. The class itself does no locking.
	/// </summary>
	internal class StateLock
	{
		private bool _boolState;
		private int _intState;

		internal StateLock()
		{
		}

		internal StateLock(bool state)
		{
			_boolState = state;
		}

		internal StateLock(int state)
		{
			_intState = state;
		}

		internal bool BoolState
		{
			get { return _boolState; }
			set { _boolState = value; }
		}

		internal int IntState
		{
			get { return _intState; }
			set { _intState = value; }
		}
	}

	internal class PhysicalPortDetailPage : DetailPageBase, IReport
	{
		private const int OffloadIdx = 3;

		private PhysicalPort _pp;
		private string nodeName;

		private Detail.Health _health;
		private Detail.PortDetail _detail;
		private Detail.PortAnalysis _analysis;
		private Detail.PortError _error;
		private Detail.PhyAnalysis _phy;
		private Detail.Features _features;
		private WmiObjectSet _wos;

		private bool _rescan;
        
		private IContainer components;

		internal PhysicalPortDetailPage()
		{
			Init(null);
		}

		internal PhysicalPortDetailPage(PhysicalPort pp)
			: base(pp.Root)
		{
			Init(pp);
		}

		private void Init(PhysicalPort pp)
		{
			// The parameterless constructor builds a page without a port; it gets no tabs.
			InitializeComponent();
			_pp = pp;
			if (pp != null)
				nodeName = pp.Name;
		}

		protected override void ConstructTabPages()
		{
			// No tabs are built without a port, or while the root is shutting down.
			if (_pp == null || _pp.Root.ShuttingDown)
				return;

			new Settings();

			BeginConstructTabPages();

			// Each tab object is created only on the first call and reused afterwards. Later calls
			// only add its page again.
			if (_health == null)
				_health = new Detail.Health(_pp, Resources.strTabPortHealth, (_pp.ThirdParty ? 10u : 10000u), 10000u);

			AddTabPage(_health.Page);

			if (_detail == null)
				_detail = new Detail.PortDetail(_pp);
			AddTabPage(_detail.Page);

			// The Features tab appears only for ports that are not third-party and belong to a
			// dynamic link aggregation group.
			if (!_pp.ThirdParty && _pp.Group.GroupType == EFX_PortGroup.GroupTypeEnum._DynamicLinkAggregation)
			{
				if (_features == null)
					_features = new Detail.Features(_pp.Group);
				AddTabPage(_features.Page);
			}

			if (!_pp.ThirdParty)
			{
				if (_analysis == null)
					_analysis = new Detail.PortAnalysis();
				AddTabPage(_analysis.Page);

				if (_error == null)
					_error = new Detail.PortError();
				AddTabPage(_error.Page);

				// The PHY analysis tab exists only when the port's PHY type is Sfx7101.
				if (_phy == null && _pp.Stats.phyType == InterfaceStats.PhyType.Sfx7101)
					_phy = new Detail.PhyAnalysis(_pp.Stats.phyType);
				if (_phy != null)
					AddTabPage(_phy.Page);
			}

			EndConstructTabPages();
		}

		internal void SetMaxSpeed(ulong speed)
		{
			// The speed is divided by 1,000,000 before narrowing to uint. For example,
			// 10,000,000,000 becomes 10000.
			if (_health != null) _health.SetMaxSpeed((uint) (speed/1000000));
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);

			// Applies the data set saved while the page was hidden, then clears it so it is not
			// applied twice.
			if (Visible && _wos != null)
			{
				UpdateDisplay(_wos, false);
				_wos = null;
			}
		}

		internal void UpdateDisplay(WmiObjectSet wos, bool force)
		{
			// Only the newest deferred set is kept; any earlier one is overwritten. This early
			// return also leaves Rescan unchanged.
			if (!Visible || BlockUpdateDisplay)
			{
				_wos = wos;
				return;
			}

			if (_health != null)
			{
				// The health tab follows HasPerformanceStats. It is removed when stats disappear
				// and put back at index 0 when they return.
				if (ContainsTab(_health.Page) && !_pp.HasPerformanceStats)
					RemoveTabPage(_health.Page);
				else if (!ContainsTab(_health.Page) && _pp.HasPerformanceStats)
					AddTabPage(0, _health.Page);

				if (ContainsTab(_health.Page))
					_health.UpdateDisplay(_pp.Stats);
			}

			if (_detail != null)
				_detail.UpdateDisplay(wos, force);

			// The analysis and error tabs are refreshed only when the set carries XMac data.
			if (wos.XMac != null)
			{
				if (_analysis != null)
					_analysis.UpdateDisplay(wos.XMac);

				if (_error != null)
					_error.UpdateDisplay(wos.XMac);
			}

			UpdateObjectDisplay(wos);

			if (!_pp.ThirdParty)
			{
				// The PHY tab can appear here later if the PHY type becomes Sfx7101 after the tabs
				// were built.
				if (_phy == null && _pp.Stats.phyType == InterfaceStats.PhyType.Sfx7101)
				{
					_phy = new Detail.PhyAnalysis(_pp.Stats.phyType);
					AddTabPage(_phy.Page);
				}

				if (_phy != null)
					_phy.UpdateDisplay(_pp.Stats);
			}

			if (!_pp.ThirdParty)
			{
				// Add the Features tab for LACP ports only
				if (_pp.Group.GroupType == EFX_PortGroup.GroupTypeEnum._DynamicLinkAggregation)
				{
					if (_features == null)
						_features = new Detail.Features(_pp.Group);

					// The tab is inserted at index 2, after the health and detail tabs.
					AddTabPage(2, _features.Page);
				}
				else if (_features != null)
					RemoveTabPage(_features.Page);

				if (_features != null && ContainsTab(_features.Page))
					_features.UpdateDisplay(force);
			}

			// Rescan is cleared only after a full update has run.
			Rescan = false;
		}

		internal bool Rescan
		{
			get { return _rescan; }
			set { _rescan = value; }
		}

		public void BuildReport(ReportBuilder rb)
		{
			// The health section is reported only while its tab is shown. The other sections are
			// reported whenever their objects exist.
			if (_health != null && ContainsTab(_health.Page))
				_health.BuildReport(rb);
			if (_detail != null)
				_detail.BuildReport(rb);

			if (_analysis != null)
				_analysis.BuildReport(rb);
			if (_error != null)
				_error.BuildReport(rb);
			if (_phy != null)
				_phy.BuildReport(rb);
			BuildObjectReport(rb);
		}

		public string Report(ReportBuilder.ReportFormat fmt)
		{
			ReportBuilder rb = new ReportBuilder("Network Adapter Detail", fmt);
			rb.BeginReport();
			BuildReport(rb);
			return rb.EndReport();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// PhysicalPortDetailPage
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Name = "PhysicalPortDetailPage";
			this.Size = new Size(520, 388);
			this.ResumeLayout(false);

		}
	}
}
