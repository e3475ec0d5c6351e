/*
 * Shows one network port as an expandable tree node, with link status, byte totals, an address
 * summary and a two-bar transmit/receive load graph. The constructor builds the rows and graph,
 * then fills them through Refresh, which also runs on later updates and loads values into the
 * fields that Draw and the tooltip read. Draw records the drawn rectangle and visibility, which
 * MouseHandler and the menu callbacks then use to hit-test and enable items. Whether the load
 * graph is shown is read from saved settings in InitialiseGraphs and written back in Shutdown,
 * under the node's key.
 */
using System;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Velnedor.Sam
{
	using Velnedor.Controls;
	using Velnedor.Efx;
	using Velnedor.Sam.Properties;

	internal class ThirdPartyNode : NodeBase, IExpanderViewDetailProvider, IMenuCallback
	{
		/// <summary>
		/// Base number of detail rows; the loop in the constructor adds DetailRows - 1, that is
		/// three, items, which supplies the indexes 1 to 3 that Refresh writes.
		/// </summary>
		private const int DetailRows = 4;
		private const int SfRows = 2;
		/// <summary>
		/// Below this many detail rows of height, Draw shows a one-line text summary instead of the
		/// LED and graph.
		/// </summary>
		private const int MinimumHeightRows = 3;

		/// <summary>
		/// Saved per node as "LoadGraph"; it defaults to true when no saved value exists.
		/// </summary>
		private bool _showLoad = true;								/* Show Load graph */

		private ExpanderViewNodeDetail _detail;

		private string _id;
		private bool _linkUp;
		private UInt64 _currentLinkSpeed;
		private IconType _iconType;

		/* Display: Load */
		private BarGraphRenderer _load;
		private bool _visible;						/* Detail visible */
		private Rectangle _displayRect;				/* Actual rectangle the detail has been drawn in */
		/// <summary>
		/// Load percentages and byte rates are only replaced when the port reports ShowStats, so
		/// otherwise the last values stay on the graph and tooltip.
		/// </summary>
		private float _txBytesPC;
		private float _txBytesPCPeak;
		private float _rxBytesPC;
		private float _rxBytesPCPeak;
		private UInt64 _txBytes;					/* Transmit bytes per second */
		private UInt64 _txBytesPeak;				/* Peak Transmit bytes per second */
		private UInt64 _rxBytes;					/* Receive bytes per second */
		private UInt64 _rxBytesPeak;				/* Peak Receive bytes per second */
		/// <summary>
		/// Whether the previous mouse position was inside _displayRect, so leaving the area can be
		/// told apart from staying outside it.
		/// </summary>
		private bool _inRect;						/* Last state of mouse ev for menu handler */

		/// <summary>
		/// Constructor - create a node from a third party port.
		/// </summary>
		/// <param name="port">Port.</param>
		internal ThirdPartyNode(ExpanderView owner, EfxTarget target, SerialRead config, ThirdPartyPort port) :
			base(owner, target, config, string.Empty)
		{
			if (port == null)
			{
				throw new ArgumentNullException("port");
			}

			Name = port.Name;
			_id = port.DeviceId;
			// Host name comes first, then the device id: host "srv1" and id "7" give
			// "srv1_3PPORT_7", the key used for saved settings.
			_key = string.Format("{1}_3PPORT_{0}", _id, Target.HostName);

			// Prepare link rows
			for (int i = 1; i < DetailRows; ++i)
			{
				Items.Add(new ExpanderViewNodeItem(this));
			}

			if (!port.IsSfcPort)
			{
				_iconType = IconType.Regular;
			}
			else
			{
				_iconType = IconType.Critical;
			}
			IconIndex = GetIconIndex(_iconType, true);

			InitialiseGraphs();
			// Special ports get SfRows extra rows for their two warning lines, so 4 + 2 = 6 rows
			// instead of 4.
			_detail = new ExpanderViewNodeDetail(this, DetailRows + (port.IsSfcPort ? SfRows : 0));
			AddDetails(_detail);
			_detail.DetailProvider = this;
			// InitialiseGraphs and _detail must exist before this call, as Refresh writes to both.
			Refresh(port);
		}

		internal void InitialiseGraphs()
		{
			int barWidth = 22;
			int borderWidth = 32;

			/* Load Graph */
			_load = new BarGraphRenderer(Owner);
            // Settings are looked up by Key, so the key has to be built before this method runs.
            Owner.ConfigReader.MoveToAdapter(Key);
			_showLoad = Owner.ConfigReader.GetValue("LoadGraph", _showLoad);
			_load.Caption = "Load";
			_load.VerticalLegend = "%";

            _load.Font = new Font("Tahoma", 7.0f, FontStyle.Regular);
			_load.BarCount = 2;
			_load.HorizontalLabels = new string[] { "Tx", "Rx" };
			_load.BorderStyle = Border3DStyle.Flat;
			_load.Color1 = new Color[] { Color.SteelBlue, Color.DarkGoldenrod };
			_load.Color2 = new Color[]
						{
							Color.LightBlue,
							Color.Cornsilk
						};
			_load.HasBorder = true;
			_load.InteriorBorder = new Size(1, 0);
			_load.Location = new Point(10, 100);
			_load.Name = "load";
			_load.ShowHighWatermark = true;
			// Width is the border plus one bar slot each for Tx and Rx: 32 + 22 × 2 = 76 pixels.
			_load.Size = new Size(borderWidth +
				(barWidth * _load.BarCount), 100);
			_load.Visible = false;
			_load.WatermarkStyle = DashStyle.Dot;
			_load.AutoScale = true;
		}

		internal override void Shutdown()
		{
			// Saves the graph toggle under the same key InitialiseGraphs reads, then shuts down
			// every child node.
			Owner.ConfigWriter.StartAdapter(Key);
			Owner.ConfigWriter.PutValue("LoadGraph", _showLoad);
			Owner.ConfigWriter.EndAdapter();

			foreach (NodeBase descendent in Children)
			{
				descendent.Shutdown();
			}
		}

		internal override UInt64 CurrentLinkSpeed
		{
			get
			{
				return _currentLinkSpeed;
			}
		}

		internal override bool LinkState
		{
			get
			{
				return _linkUp;
			}
		}

		internal override ulong MaximumLinkSpeed
		{
			get
			{
				return base.MaximumLinkSpeed;
			}
		}

		public override void Reload()
		{
			base.Reload();
		}
		
		/// <summary>
		/// Update the display with information from the port
		/// </summary>
		public override void Refresh()
		{
			// Passing null makes Refresh look the port up again by its device id.
			Refresh(null);
		}

		public void Refresh(ThirdPartyPort port)
		{
			// Without a WMI connection, or if the port can no longer be found, the node is only
			// marked tombstoned; fields and rows keep their old values.
			if (!Target.IsWmiConnected)
			{
				TombStoned = true;
				return;
			}

			if (port == null)
			{
				port = Target.FindThirdPartyById(_id);
			}

			if (port == null)
			{
				TombStoned = true;
				return;
			}

			Name = port.Name;
			/* Set values */
			Items[1].Text = port.InterfaceName;
			_currentLinkSpeed = port.Bandwidth;

			// Wow, that's a hack!!!
			if (_currentLinkSpeed >= (UInt64)Int64.MaxValue)
			{
				_currentLinkSpeed = 0;
			}

			_linkUp = port.LinkState;

			if (port.ShowStats)
			{
				/* Tx and Rx totals */
				Items[2].Text = CommaNumber(port.TxBytes, Owner.CommaNumbers);
				Items[3].Text = CommaNumber(port.RxBytes, Owner.CommaNumbers);

				_txBytes = port.TxBytesPerSecond;
				_txBytesPC = port.TxLoadPercent;
				_txBytesPeak = port.TxBytesPerSecondPeak;
				_txBytesPCPeak = port.TxLoadPercentPeak;
				_rxBytes = port.RxBytesPerSecond;
				_rxBytesPC = port.RxLoadPercent;
				_rxBytesPeak = port.RxBytesPerSecondPeak;
				_rxBytesPCPeak = port.RxLoadPercentPeak;
			}
			else
			{
				Items[2].Text = string.Empty;
				Items[3].Text = string.Empty;
			}

			StringBuilder namesList = new StringBuilder();
			StringBuilder strContent = new StringBuilder();

			// Stops before the graph is updated, so a tombstoned port keeps its last load values
			// and shows only the error row.
			if (port.IsTombStoned)
			{
				TombStoned = true;
				_detail.Text = Row(Resources.strStatisticsAreUnavailable,
					Color.Red, false);
				return;
			}

			if (port.IsSfcPort)
			{
				strContent.Append(Row("This is a Solarstorm adapter.", Color.Red, true));

				// The second warning line depends on whether the target has an EFX root.
				if (Target.EFXRoot != null)
				{
					strContent.Append(Row("Please consider upgrading your drivers.",
						Color.Red, true));
				}
				else
				{
					strContent.Append(Row("Please check your " +
						"\"Velnedor Virtual Network and Teaming\" driver.",
						Color.Red, true));
				}
			}


			// Row with two strings plus a flag builds one label/value line; the flag differs
			// between the IP and MAC rows.
			string macrow, iprow = Row("IP Address", Color.Black, IPAddressStr(port), true);
			if (port.CurrentMacAddress != null)
			{
				/* MAC Address */
				macrow = Row(Resources.strMACAddress, Color.Black,
					port.CurrentMacAddress, false);
			}
			else
			{
				macrow = Row(Resources.strMACAddress, Color.Black,
					Resources.strNotAvailable, false);
			}

			namesList.AppendFormat(XmlRenderer.Start +
				strContent + 
				iprow +
				macrow +
				XmlRenderer.End);

			_detail.Text = namesList.ToString();
			_load.SetValues(new double[] { _txBytesPC, _rxBytesPC });
			// A scale other than 1.0 is added to the caption, and the top label becomes 100 /
			// Scalar, so a scalar of 2.0 labels the top 50.
			_load.Caption = "Load" + (_load.Scalar != 1.0 ? _load.ScalarString : string.Empty);
			_load.MaximumLabel = string.Format("{0}", 100.0 / _load.Scalar);
			_load.TooltipText = LoadStrs(_load.Scalar,
				_txBytes, _txBytesPC, _txBytesPeak, _txBytesPCPeak,
				_rxBytes, _rxBytesPC, _rxBytesPeak, _rxBytesPCPeak);
		}



		public override void Paint(Graphics graphics, Rectangle clientRect,
			int iconSpace, int indentSize, int indent)
		{
			// Tombstoned wins over link state; a live port with the link down shows red, otherwise
			// the regular or critical icon chosen in the constructor.
			IconType iconType = TombStoned ? IconType.Grey :
				_linkUp ? _iconType : IconType.Red;

			IconIndex = GetIconIndex(iconType, true);

			base.Paint(graphics, clientRect, iconSpace, indentSize, indent);

			return;
		}

		internal void Draw(ExpanderViewNodeDetail node, ExpanderView view,
			Graphics graphics, Rectangle displayRect, bool visible)
		{
			GetDisplayOffset(graphics);
			// Rectangle and visibility are stored before the early return, so the mouse and menu
			// handlers see the current state even when nothing is drawn.
			_displayRect = ExpanderViewNodeDetail.WorldTransform(graphics, displayRect);
			_visible = visible;

			if (!visible || displayRect.Width < 1 || displayRect.Height < 1 ||
				TombStoned)
			{
				return;
			}

			int x = displayRect.X;
			int y = displayRect.Y;
			int h = displayRect.Size.Height;

			// With a row height of 16, any height up to 48 pixels gets the text summary.
			if (h <= node.RowHeight * MinimumHeightRows)
			{
				XmlRenderer renderer = new XmlRenderer();

				renderer.Text = XmlRenderer.Start +
					LoadXml(_txBytes, _txBytesPC, _rxBytes, _rxBytesPC, false) +
					XmlRenderer.End;

				renderer.Render(graphics, new Rectangle(
					x, y, displayRect.Width, h));

				return;
			}

			// Space is reserved above the LED and graph; the graph is then placed right of the
			// width the LED used.
			y += GraphVerticalDisplacement;
			h -= GraphVerticalDisplacement;

			Size paintSize;	// Amount of real estate used by a render

			paintSize = DoLinkLed(graphics, x, y,
				displayRect.Width - x, h);

			x += paintSize.Width;

			x = DoGraph(graphics, _load, x, y, 6,
				h, _showLoad, _visible);
		}

		protected override bool HandleClick(ExpanderView view, Point location,
			MouseButtons buttonState, bool otherHit)
		{
			bool hit = base.HandleClick(view, location,
				buttonState, otherHit);

			// Only a right-click that hit this node and no other opens the context menu.
			if (hit && !otherHit && buttonState == MouseButtons.Right)
			{
				((IExpanderViewDetailProvider)this).MenuHandler(view, null, location);
			}

			return hit;
		}

		#region IExpanderViewDetailProvider Members
		
		void IExpanderViewDetailProvider.PaintHandler(
			ExpanderViewNodeDetail detail, Graphics graphics,
			Rectangle displayRect, bool visible)
		{
			Draw(detail, Owner, graphics, displayRect, visible);
		}

		void IExpanderViewDetailProvider.MenuHandler(ExpanderView view,
			ExpanderViewNodeDetail detail, Point location)
		{
			Owner.ShowMenu(this, location, false);
		}

		bool IExpanderViewDetailProvider.MouseHandler(ExpanderView view,
			ExpanderViewNodeDetail detail, Point location, MouseButtons buttonState, MouseEvent ev)
		{
			/* Click detection and menus */
			bool inRectRef = _inRect;

			_inRect = _visible && _displayRect.Contains(location);

			// A mouse press, or moving out of the area just left, clears the graph hover and hides
			// the tooltip.
			if (ev == MouseEvent.Down || (inRectRef && inRectRef != _inRect))
			{
				_load.MouseLeave();

				Owner.HideTooltip();
			}

			// Only Move events over a visible detail reach the tooltip logic; the handler never
			// reports the event as consumed.
			if (!_visible || ev != MouseEvent.Move)
			{
				return false;
			}

			/* Position under mouse */
			location = ApplyDisplayOffset(location);

			// The tooltip shows only while no button is held and the translated point is over a
			// bar.
			if (buttonState == MouseButtons.None && _load.MouseMove(location))
			{
				Owner.SetTooltip(_load.GetTooltipText());
			}
			else
			{
				Owner.HideTooltip();
			}

			return false;
		}

		Rectangle IExpanderViewDetailProvider.DisplayRectangle
		{
			get
			{
				return _visible ? _displayRect : Rectangle.Empty;
			}
		}

		#endregion

		#region IMenuCallback Members

		MenuItemState IMenuCallback.SupportShowGraphs
		{
			get
			{
				return MenuItemState.Show;
			}
		}

		bool IMenuCallback.CheckShowGraphs
		{
			get
			{
				// Checked while the node is not fully expanded.
				return !FullyExpanded;
			}
		}

		void IMenuCallback.ShowGraphsToggle()
		{
			ToggleGraphs();
		}

		MenuItemState IMenuCallback.SupportGraphs
		{
			get
			{
				// You can only toggle graphs if the item is expanded
				return _visible ? MenuItemState.Show : MenuItemState.Grey;
			}
		}

		MenuItemState IMenuCallback.SupportLoadGraph
		{
			get
			{
				return MenuItemState.Show;
			}
		}

		bool IMenuCallback.CheckLoadGraph
		{
			get
			{
				return _showLoad;
			}
		}

		void IMenuCallback.LoadGraph()
		{
			_showLoad = !_showLoad;

			// Forces a repaint so the graph appears or disappears at once; the new setting is
			// saved only in Shutdown.
			Owner.InvalidateDisplay();
		}

		MenuItemState IMenuCallback.SupportSeparator1
		{
			get
			{
				return MenuItemState.Show;
			}
		}

		#endregion
	}
}
