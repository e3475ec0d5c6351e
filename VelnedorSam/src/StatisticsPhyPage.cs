/*
 * Shows PHY readings for one port. The constructor rejects port id 0, stores the id and calls
 * OnRefresh. OnRefresh re-posts itself to the UI thread when needed, looks the port up on the
 * target, and copies the PHY's name, version, error counts, fault states, reach, per-pair SNR and
 * pair lengths into the labels that InitializeComponent builds. The PHY's support flags decide
 * which panels are visible.
 */
using System;
using System.Windows.Forms;
using Velnedor.Efx;

namespace Velnedor.Sam
{
	public partial class StatisticsPhyPage : StatisticsPage
	{
		/// <summary>
		/// Zero means no port is set, so OnRefresh returns early, as it does for a page built with
		/// the parameterless constructor.
		/// </summary>
		private ulong _portId;
		
		public StatisticsPhyPage()
		{
			InitializeComponent();
		}

		public StatisticsPhyPage(EfxTarget target, NodeBase node, TabControl tab, ulong portId)
			: base(target, node, tab, Properties.Resources.strPHY, -1)
		{
			InitializeComponent();
			
			if (portId == 0)
			{
				throw new ArgumentOutOfRangeException("port id cannot be 0");
			}
			
			_portId = portId;
			
			OnRefresh();
		}
		
		/// <summary>
		/// A reading of exactly 201 shows as a dash. Other values get one decimal place, so 12.345
		/// becomes "12.3".
		/// </summary>
		private string SnrVal(float val)
		{
			if (val == 201)
			{
				return "-";
			}
			
			return val.ToString("N1");
		}
		
		/// <summary>
		/// Any pair whose cable status is not Ok shows "Fault" instead of its length.
		/// </summary>
		private string PairLength(PhyWrapper phy, int idx)
		{
			if (phy.CableStatus[idx] != PhyWrapper.CableStatusEnum.Ok)
			{
				return "Fault";
			}
			
			return phy.CableLength[idx].ToString();
		}
		
		protected override void OnRefresh()
		{
			// Not started refreshing yet
			if (_portId == 0)
			{
				return;
			}

			// BeginInvoke runs the refresh later on the control's thread without blocking the
			// calling thread.
			if (InvokeRequired)
			{
				// Call later
				BeginInvoke((MethodInvoker) OnRefresh);
				return;
			}

			Port port = Target.FindPortById(_portId);
			// If the port is not found, the labels keep their previous text.
			if (port == null)
			{
				return;
			}
			
			phyLabel.Visible = phyVersion.Visible = port.Phy.Version.Length > 0;
			phyName.Text = port.Phy.Name;
			phyVersion.Text = port.Phy.Version;

			statsPanel.Visible = port.Phy.SupportsStatistics;

			ber.Text = port.Phy.Ber.ToString();
			blockErrors.Text = port.Phy.BlockErrors.ToString();

			faultPanel.Visible = port.Phy.SupportsFaultStates;

			txFault.Text = port.Phy.TxFault ? "Fault" : "Ok";
			rxFault.Text = port.Phy.RxFault ? "Fault" : "Ok";
			
			reachPanel.Visible = port.Phy.IsSft9001;
			
			reach.Text = port.Phy.FullReach ? "100m" : "30m";
			pairHeadingPanel.Visible = port.Phy.AreSnrValid;
			snrPanel.Visible = port.Phy.AreSnrValid;

			// SNR labels are rewritten only when the readings are valid. Otherwise they keep their
			// old text inside the hidden panel.
			if (port.Phy.AreSnrValid)
			{
				max1.Text = SnrVal(port.Phy.SnrMaxima[0]);
				current1.Text = SnrVal(port.Phy.Snr[0]);
				min1.Text = SnrVal(port.Phy.SnrMinima[0]);

				max2.Text = SnrVal(port.Phy.SnrMaxima[1]);
				current2.Text = SnrVal(port.Phy.Snr[1]);
				min2.Text = SnrVal(port.Phy.SnrMinima[1]);

				max3.Text = SnrVal(port.Phy.SnrMaxima[2]);
				current3.Text = SnrVal(port.Phy.Snr[2]);
				min3.Text = SnrVal(port.Phy.SnrMinima[2]);

				max4.Text = SnrVal(port.Phy.SnrMaxima[3]);
				current4.Text = SnrVal(port.Phy.Snr[3]);
				min4.Text = SnrVal(port.Phy.SnrMinima[3]);
			}

			lengthPanel.Visible = false;
			
			length1.Text = PairLength(port.Phy, 0);
			length2.Text = PairLength(port.Phy, 1);
			length3.Text = PairLength(port.Phy, 2);
			length4.Text = PairLength(port.Phy, 3);
		}
	}
}
