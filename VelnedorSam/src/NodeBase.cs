/*
 * Base tree node for an expander view that shows network items. It keeps the target and
 * configuration passed at construction, loads an icon strip, and picks an icon from it by node
 * kind and state. It also draws a link LED with link and speed text, and lays out graph and text
 * rows. Number helpers turn counts into unit-suffixed or culture-grouped strings, following the
 * owning MainView's settings. Tombstoned and strange states mark a node as unsafe, and a stopwatch
 * turns a long Initialising state into Timeout when the state is set again. The IMenuCallback
 * members here hide every menu item or do nothing.
 */
using Velnedor.Controls;
using Velnedor.Efx;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

namespace Velnedor.Sam
{
	/// <summary>
	/// The node kinds tested in GetIconIndex decide which block of the shared icon strip a node
	/// draws from.
	/// </summary>
	public class NodeBase : ExpanderViewNode, IMenuCallback
	{
        #region Private fields

		/// <summary>
		/// Caption column width passed to XmlRenderer.Column in Row, so that the values in
		/// successive rows line up.
		/// </summary>
		const int _captionWidth = 8;

		/// <summary>
		/// The index is how many times a value was divided by 1000. Index 0 is a space, so an
		/// unscaled value keeps the same width as a scaled one. 'Y' at index 8 is the largest unit.
		/// </summary>
		protected static char[] numberUnits = { ' ', 'K', 'M', 'G', 'T', 'P', 'E', 'Z', 'Y' };

        /// <summary>
        /// Set only through TombStoned, which copies the value down to every child.
        /// </summary>
        bool _tombStoned;
		/// <summary>
		/// Translation of the last graphics transform, recorded by GetDisplayOffset and removed
		/// again by ApplyDisplayOffset.
		/// </summary>
		Point _displayOffset = new Point();
		EfxTarget _target;
		SerialRead _config;
		ImageList _nodeImageList;
		/// <summary>
		/// Index into _nodeImageList that PaintIcons draws; usually set through IconIndex from
		/// GetIconIndex.
		/// </summary>
		int _iconIndex;

		protected delegate void RefreshEventHandler(NodeBase sender);

		protected enum IconType
		{
			/// <summary>
			/// _max must stay the last distinct value, because it is the size of each icon block in GetIconIndex.
			/// Adding a member moves every later block in the image strip.
			/// </summary>
			Regular = 0, Missing, Down, Pause, Active, Degraded, Critical, _max,
			// The nodes' names for these icons
			Connected = Regular, Disabled = Missing, MissingPort = Missing, Grey = Missing,
			/// <summary>
			/// Aliases share a value with a base icon, so, for example, Unplugged, LinkDown and Red
			/// all draw the same Down icon.
			/// </summary>
			Unplugged = Down, LinkDown = Down, Red = Down,
			Initialising = Pause, Timeout = Pause, TeamStandby = Pause, TeamActive = Active
		}

		/// <summary>
		/// Measures how long the node has stayed Initialising; the StrangeState setter starts,
		/// stops and resets it.
		/// </summary>
		Stopwatch _strangeTime = new Stopwatch();

		protected enum StrangeStates
		{
			/// <summary>
			/// TimedOut and Unsafe are aliases of Timeout, so setting either of them makes IsUnsafe
			/// and IsTimeoutState true.
			/// </summary>
			None, Initialising, Timeout,
			// The nodes' names for the timed-out state, which IsUnsafe checks
			TimedOut = Timeout, Unsafe = Timeout
		}

		#endregion

		#region Constructors

		/// <summary>
		/// Both target and config must be non-null. Icons are loaded before the LED is built, and
		/// the LED shows orange when the link is off and green when it is on.
		/// </summary>
		internal NodeBase(ExpanderView owner, EfxTarget target, SerialRead config, string name)
			: base(owner, name)
		{
			if (target == null) throw new ArgumentNullException("target");
			_target = target;
            if (config == null) throw new ArgumentNullException("config");
			_config = config;

            InitIcons();

			// Owner is base.Owner cast with 'as', so it is null when the owning view is not a
			// MainView.
			_led = new LedRenderer(Owner);
			_led.OffImage = LedRenderer.StateImage.Orange;
			_led.OnImage = LedRenderer.StateImage.Green;
			_led.BackColor = Color.Transparent;
		}

		#endregion

        /// <summary>
        /// The strip holds one block of _max (7) icons per node kind: adapters or ndis at block 0,
        /// ports at 7, groups at 14. For example, a PortNode in the Down state gets 7 + 2 = 9. Any
        /// other node kind uses offset 0.
        /// </summary>
        protected int GetIconIndex(IconType type, bool ndis)
        {
            int offset = 0;

            if (this is NetworkAdapterNode || ndis)
                offset = 0;
            else if (this is PortNode)
                offset = (int)IconType._max;
            else if (this is GroupNode)
                offset = (int)IconType._max * 2;

            return offset + (int)type;
        }

		/// <summary>
		/// No range check is made here; PaintIcons uses the value directly as an index into the
		/// image list.
		/// </summary>
		protected int IconIndex { get { return _iconIndex; } set { _iconIndex = value; } }

		/// <summary>
		/// Icons come from TopLevelControl's resources. OS major version 5 selects one image stream
		/// and any other version selects the second; magenta pixels are drawn as transparent.
		/// </summary>
		private void InitIcons()
		{
			System.ComponentModel.ComponentResourceManager resources 
				= new System.ComponentModel.ComponentResourceManager(typeof(TopLevelControl));

			_nodeImageList = new ImageList();

            if (System.Environment.OSVersion.Version.Major == 5)
			    _nodeImageList.ImageStream = (ImageListStreamer)resources.GetObject("nodeIcons2k3.ImageStream");
            else
                _nodeImageList.ImageStream = (ImageListStreamer)resources.GetObject("nodeIcons2k8.ImageStream");
			_nodeImageList.TransparentColor = Color.Magenta;
		}

        /// <summary>
        /// The image passed in is ignored, and the node's own strip entry at _iconIndex is drawn in
        /// its place.
        /// </summary>
        protected override Rectangle PaintIcons(Graphics graphics, Image img, Rectangle r, int width)
        {
            return base.PaintIcons(graphics, _nodeImageList.Images[_iconIndex], r, width);
        }

        internal MainView Owner
        {
            get
            {
                return base.Owner as MainView;
            }
        }

        /// <summary>
        /// Does nothing when there is no owner or the topic is null or empty.
        /// </summary>
        internal void ShowHelpTopic(string topic)
        {
            if (base.Owner != null && !string.IsNullOrEmpty(topic))
                Owner.ShowHelpTopic(topic);
        }

		bool _busy = false;

		internal bool Busy
		{
			get { return _busy; }
			set { _busy = value; }
		}

		internal string FormatNumber(int num)
		{
			return FormatNumber((long)num);
		}

		internal string FormatNumberAlways(int num)
		{
			return FormatNumberAlways((long)num);
		}

		/// <summary>
		/// Scales only when the owner's FormattedNumbers is on and |num| is at least 1000. For
		/// example, 1500 gives "1.50K"; otherwise it gives "1,500" or "1500", depending on
		/// CommaNumbers.
		/// </summary>
		internal string FormatNumber(long num)
		{
			if (Owner.FormattedNumbers && Math.Abs(num) >= 1000)
				return FormatNumberAlways(num);

			return CommaNumber(num, Owner.CommaNumbers);
		}

		internal string FormatNumber(double num)
		{
			if (Owner.FormattedNumbers && Math.Abs(num) >= 1000)
				return FormatNumberAlways(num);

			return CommaNumber(num, Owner.CommaNumbers);
		}

		/// <summary>
		/// num is the original value, val its scaled mantissa, and dividend 1000^divisionCount. The
		/// decimals shrink as val grows, giving about three significant digits. For example, 12345
		/// gives val 12.345 and dividend 1000, so the result is "12.3K".
		/// </summary>
		private static string CreateValue(double num, double val, double dividend, int divisionCount)
		{
			// val is zero only when num is zero, and then no unit suffix is added.
			if (val == 0)
				return "0";

			string str;

			try
			{
				if (val < 10)
				{
					str = string.Format("{0}{1}",
						(num / dividend).ToString("F2"), numberUnits[divisionCount]);
				}
				else if (val < 100)
				{
					str = string.Format("{0}{1}", 
						(num / dividend).ToString("F1"), numberUnits[divisionCount]);
				}
				else
				{
					// val is rounded to a whole number here, so a value such as 123.456 is
					// shown as 123.
					str = string.Format("{0}{1}",
						(num / dividend).ToString("F0"), numberUnits[divisionCount]);
				}
			}
			catch (IndexOutOfRangeException)
			{
				// Better to show slightly misleading results than crash
				// Displayed value will be wrong but will show how big the number is really
				str = string.Format("{0}", num);
			}

			return str;
		}

		internal static string FormatNumberAlways(long num)
		{
			return FormatNumberAlways((double)num);
		}

		/// <summary>
		/// Divides by 1000 until |val| &lt; 1000, counting the steps. Math.Abs lets negatives scale
		/// too: -2500000 gives val -2.5, div 2, "-2.50M". A value below 1000 keeps div 0, so 5
		/// becomes "5.00 " with a trailing space.
		/// </summary>
		internal static string FormatNumberAlways(double num)
		{
			int div = 0;
			double dividend = 1;

            double val = num;

			while (Math.Abs(val) >= 1000)
			{
				div++;
				val /= 1000;
				dividend *= 1000;
			}

			return CreateValue(num, val, dividend, div);
		}

		/// <summary>
		/// Goes through the double overload, so the same 1000 threshold and CommaNumber rules
		/// apply.
		/// </summary>
		internal string FormatNumber(uint num)
		{
			return FormatNumber((double)num);
		}

		internal static string FormatNumberAlways(uint num)
		{
			return FormatNumberAlways((double)num);
		}

		/// <summary>
		/// The value is unsigned, so the threshold test needs no Math.Abs.
		/// </summary>
		internal string FormatNumber(ulong num)
		{
			if (Owner.FormattedNumbers && num >= 1000)
				return FormatNumberAlways(num);

			return CommaNumber(num, Owner.CommaNumbers);
		}

		internal static string FormatNumberAlways(ulong num)
		{
			return FormatNumberAlways((double)num);
		}

		/// <summary>
		/// The current culture is cloned so that setting NumberDecimalDigits to 0 does not change
		/// the shared culture. Format "N" then gives group separators and no decimals.
		/// </summary>
		internal string CommaNumber(ulong num, bool showCommas)
		{
			if (!showCommas)
				return num.ToString();

			CultureInfo culture = (CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();
			NumberFormatInfo nfi = culture.NumberFormat;
			nfi.NumberDecimalDigits = 0;

			return num.ToString("N", nfi);
		}

		internal string CommaNumber(ulong num)
		{
			return CommaNumber(num, Owner.CommaNumbers);
		}

		internal string CommaNumber(long num, bool showCommas)
		{
			if (!showCommas)
				return num.ToString();

			CultureInfo culture = (CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();
			NumberFormatInfo nfi = culture.NumberFormat;
			nfi.NumberDecimalDigits = 0;

			return num.ToString("N", nfi);
		}

		internal string CommaNumber(long num)
		{
			return CommaNumber(num, Owner.CommaNumbers);
		}

		/// <summary>
		/// With commas the value is rounded to a whole number, so 1234.56 gives "1,235". Without
		/// commas, ToString keeps the decimals.
		/// </summary>
		internal string CommaNumber(double num, bool showCommas)
		{
			if (!showCommas)
				return num.ToString();

			CultureInfo culture = (CultureInfo)System.Globalization.CultureInfo.CurrentCulture.Clone();
			NumberFormatInfo nfi = culture.NumberFormat;
			nfi.NumberDecimalDigits = 0;

			return num.ToString("N", nfi);
		}

		internal string CommaNumber(double num)
		{
			return CommaNumber(num, Owner.CommaNumbers);
		}

		/// <summary>
		/// Expanded state saved on entering full expansion, and restored on leaving it.
		/// </summary>
		bool _wasExpanded;

		/// <summary>
		/// The Expanded state must be saved before FullyExpanded flips; otherwise the state that
		/// full expansion sets would be saved instead.
		/// </summary>
		protected void ToggleGraphs()
		{
			if (!FullyExpanded)
				_wasExpanded = Expanded;

			FullyExpanded = !FullyExpanded;

			if (!FullyExpanded)
				Expanded = _wasExpanded;
		}

		/// <summary>
		/// The setter recurses through the whole subtree. The foreach casts each child to NodeBase,
		/// so every child must be a NodeBase or the cast throws.
		/// </summary>
		internal bool TombStoned
		{
			get { return _tombStoned; }
			set
			{
				_tombStoned = value;

				foreach (NodeBase node in Children)
					node.TombStoned = value;
			}
		}

		protected bool IsUnsafe
		{
			get
			{
				return TombStoned || (_strangeState == StrangeStates.Timeout);
			}
		}

		StrangeStates _strangeState = StrangeStates.None;

		/// <summary>
		/// Timeout is detected only when Initialising is set again while the clock runs and
		/// Const.StrangeStateTimeoutMs has elapsed; there is no timer callback. Setting None stops
		/// the clock without resetting it, and a move from None to Initialising restarts it from
		/// zero. After a timeout the clock is stopped, so only a pass through None starts it again.
		/// </summary>
		protected StrangeStates StrangeState
		{
			get { return _strangeState; }
			set
			{
				StrangeStates oldState = _strangeState;
				_strangeState = value;

				if (_strangeTime.IsRunning && (_strangeState == StrangeStates.Initialising))
				{
					if (_strangeTime.ElapsedMilliseconds >= Const.StrangeStateTimeoutMs)
					{
						_strangeTime.Reset();
						_strangeState = StrangeStates.Timeout;
					}
				}
				else if ((value == StrangeStates.None) && _strangeTime.IsRunning)
				{
					_strangeTime.Stop();
				}
				else if ((oldState == StrangeStates.None) && (_strangeState == StrangeStates.Initialising))
				{
					_strangeTime.Reset();
					_strangeTime.Start();
				}
			}
		}

		protected bool IsNormalState
		{
			get { return (_strangeState == StrangeStates.None); }
		}

		protected bool IsInitialisingState
		{
			get { return (_strangeState == StrangeStates.Initialising); }
		}

		protected bool IsTimeoutState
		{
			get { return (_strangeState == StrangeStates.Timeout); }
		}

        /// <summary>
        /// The base values (zero, false) apply when a node supplies no link data. A false LinkState
        /// turns the LED off and shows "Link Down".
        /// </summary>
        internal virtual ulong CurrentLinkSpeed
        {
            get { return 0; }
        }

        /// <summary>
        /// Integer division truncates: 2500000000 gives 2 after three divisions, so the text is "2G
        /// bits/sec". A speed of 0 gives "0  bits/sec", with the space unit.
        /// </summary>
        string LinkSpeedStr
        {
            get
            {
                ulong speed = CurrentLinkSpeed;
                int divCount = 0;
                while (speed >= 1000)
                {
                    speed /= 1000;
                    divCount++;
                }
                return (speed.ToString() + numberUnits[divCount] + " bits/sec");
            }
        }

        internal virtual ulong MaximumLinkSpeed
        {
            get { return 0; }
        }

        internal virtual bool LinkState
        {
            get { return false; }
        }

		internal virtual ulong LastLinkTransitionTime
		{
			get { return 0; }
		}

		internal virtual uint LinkTransitionCount
		{
			get { return 0; }
		}

        internal virtual bool LinkValid
        {
            get { return false; }
        }

		internal virtual ulong LastStatisticsClearTime
		{
			get { return 0; }
		}

		internal virtual ulong RxErrors
		{
			get { return 0; }
		}

		internal virtual ulong TxErrors
		{
			get { return 0; }
		}

		internal virtual ulong TargetTimeNow
		{
			get { return 0; }
		}

        /// <summary>
        /// Raised by Refresh before the base redraw, so handlers can update the node's data first.
        /// </summary>
        protected event RefreshEventHandler RefreshEvent;

        /// <summary>
        /// Reloads the whole subtree, depth first.
        /// </summary>
        public virtual void Reload()
        {
            foreach (NodeBase child in Children)
                child.Reload();
        }

		public override void Refresh()
		{
            if (RefreshEvent != null)
                RefreshEvent(this);

			base.Refresh();
		}

		LedRenderer _led;

		/// <summary>
		/// Draws the LED 2 pixels down, "Link Up" or "Link Down" to its right, and the speed on the
		/// line below. The width returned is at least LeftColumnWidth (92); the height is two text
		/// lines plus the gap.
		/// </summary>
		protected Size DoLinkLed(Graphics graphics, int x, int y, int width, int height)
		{
			int verticalDisplacement = 2;
			XmlRenderer xr = new XmlRenderer();
			_led.Size = new Size(LedWidth, xr.Height);
			_led.Location = new Point(x, y + verticalDisplacement);
			_led.On = LinkState;
			_led.Render(graphics);

			xr.Text = XmlRenderer.Start + (LinkState ? "Link Up" : "Link Down") + XmlRenderer.End;
			Size link = xr.Render(graphics, new Rectangle(_led.Location.X + _led.Size.Width, _led.Location.Y, width - x, height));

			xr.Text = XmlRenderer.Start + LinkSpeedStr + XmlRenderer.End;            
            Size speed = xr.Render(graphics,
				new Rectangle(_led.Location.X + _led.Size.Width, _led.Location.Y + xr.Height + verticalDisplacement, width - x, height - xr.Height - verticalDisplacement));

			return new Size(Math.Max(LeftColumnWidth, LedWidth + Math.Max(link.Width, speed.Width)), (xr.Height + xr.Height + verticalDisplacement));
        }

		/// <summary>
		/// Returns the x for the next graph. When show is false nothing is drawn and x is
		/// unchanged. A graph with visible set to false still takes its place: with x = 10, width
		/// 50 and gap 4, it returns 64.
		/// </summary>
		protected int DoGraph(Graphics graphics, BarGraphRenderer graph, int x, int y, int gap, int height, bool show, bool visible)
		{
			if (!show)
				return x;

			graph.SuspendUpdate();

			// Tombstoned nodes draw their graphs in the inactive caption colours, so they look
			// greyed out.
			if (TombStoned)
			{
				graph.BackColor = SystemColors.InactiveCaption;
				graph.ForeColor = SystemColors.InactiveCaptionText;
			}
			else
			{
				graph.BackColor = Color.Black;
				graph.ForeColor = Color.White;
			}

			if (show)
			{
                graph.Bounds = new Rectangle(new Point(x, y), new Size(graph.Width, height));
				graph.Visible = visible;
				graph.Paint(graphics);
				x += graph.Width + gap;
			}

			graph.ResumeUpdate();

			return x;
		}

		/// <summary>
		/// The caption is grey and padded to _captionWidth with a trailing colon. An empty caption
		/// gives a blank column of the same width, so its value still lines up.
		/// </summary>
		protected string Row(string caption, Color valueColour, string value, bool newLine)
		{
			StringBuilder text = new StringBuilder();

			text.Append(XmlRenderer.FontColorStart(Deemphasis));
            if (caption.Length == 0)
                text.Append(XmlRenderer.Column(_captionWidth, " "));
            else
                text.Append(XmlRenderer.Column(_captionWidth, caption + ":"));
			text.Append(XmlRenderer.FontEnd());

			text.Append(XmlRenderer.Nbsp);

			text.Append(XmlRenderer.FontColor(valueColour, value));

			if (newLine)
				text.Append(XmlRenderer.NewLine);

			return text.ToString();
		}

		/// <summary>
		/// Draws only a coloured caption, without column padding or a colon.
		/// </summary>
		protected string Row(string caption, Color captionColour, bool newLine)
		{
			StringBuilder text = new StringBuilder();

			text.Append(XmlRenderer.FontColorStart(captionColour));
            text.Append(caption);
            text.Append(XmlRenderer.FontEnd());

			if (newLine)
				text.Append(XmlRenderer.NewLine);

			return text.ToString();
		}

		/// <summary>
		/// Returns two strings: index 0 is transmit and index 1 is receive. Byte counts are
		/// multiplied by 8 when the owner shows bits. For example, 1500 bytes becomes 12000 bits,
		/// shown as "12.0K" when FormattedNumbers is on. The scale note is added only when scalar
		/// is not 1.
		/// </summary>
		protected string[] LoadStrs(double scalar, 
			ulong tx, float txPc, ulong txPeak, float txPcPeak, 
			ulong rx, float rxPc, ulong rxPeak, float rxPcPeak)
		{
			ulong mult = (ulong)(Owner.ValuesInBitsPerSecond ? 8 : 1);
			string s = Owner.ValuesInBitsPerSecond ? "bits" : "bytes";

			string scale = string.Empty;
			if (scalar != 1)
				scale = string.Format("\r\n\r\nNOTE: the graph is scaled by 1/{0}", scalar);

			return new string[] { 
				string.Format("Transmit\r\nLoad: {0}%, {1,5} {4}/sec\r\nPeak: {2}%, {3,5} {4}/sec{5}",
					txPc.ToString("F3"), FormatNumber(tx * mult), txPcPeak.ToString("F3"), FormatNumber(txPeak * mult), s, scale),
				string.Format("Receive\r\nLoad: {0}%, {1,5} {4}/sec\r\nPeak: {2}%, {3,5} {4}/sec{5}",
					rxPc.ToString("F3"), FormatNumber(rx * mult), rxPcPeak.ToString("F3"), FormatNumber(rxPeak * mult), s, scale) };
		}

		/// <summary>
		/// Uses the same bit or byte rule as LoadStrs. Each number goes in a column 5 wide after
		/// the percentage, which is shown to three decimals.
		/// </summary>
		protected string LoadXml(ulong tx, float txPc, ulong rx, float rxPc, bool newLine)
		{
			ulong mult = (ulong)(Owner.ValuesInBitsPerSecond ? 8 : 1);
			string s = Owner.ValuesInBitsPerSecond ? " bits/sec " : " bytes/sec ";

			StringBuilder text = new StringBuilder();

			text.Append(Row("Transmit load", Color.Black, XmlRenderer.Percentage(txPc, 3), false) + ",");
			text.Append(XmlRenderer.Nbsp + XmlRenderer.Column(5, FormatNumber(tx * mult)) + s);
            text.Append(XmlRenderer.NewLine);

			text.Append(Row("Receive load", Color.Black, XmlRenderer.Percentage(rxPc, 3), false) + ",");
            text.Append(XmlRenderer.Nbsp + XmlRenderer.Column(5, FormatNumber(rx * mult)) + s);
            
            if (newLine)
                text.Append(XmlRenderer.NewLine);

			return text.ToString();
		}

		/// <summary>
		/// Checks run in order: an Unknown status gives "Refreshing ...", and NotIP with the link
		/// up gives "Not bound to IP". NotIP with the link down falls through and ends as "Media
		/// disconnected". After that, the first IPv6 address and any DHCP note are added to the
		/// text.
		/// </summary>
		protected string IPAddressStr(InstanceBase ib)
		{
			System.Collections.Generic.List<AddressData> addrs = ib.IPv4Addresses;
			System.Collections.Generic.List<AddressData> ip6addrs = ib.IPv6Addresses;

			switch (ib.AddressStatus)
			{
				case InstanceBase.AddressMode.Unknown:
					return "Refreshing ...";

				case InstanceBase.AddressMode.NotIP:
					if (LinkState)
						return "Not bound to IP";
					break;
			}

			string addrStr;

			if ((ib.AddressStatus == InstanceBase.AddressMode.Valid) && (addrs.Count > 0) && (addrs[0].Address != "0.0.0.0"))
				addrStr = addrs[0].Address;
			else if (!LinkState)
				addrStr = "Media disconnected";
			else if (addrs.Count == 0 && ip6addrs.Count == 0)
				addrStr = "No addresses available";
			else
				addrStr = "IPv4 not set";

			if (ip6addrs.Count > 0)
				addrStr += ",  " + ip6addrs[0].Address;

			if (ib.DhcpEnabled)
				addrStr += " (DHCP enabled)";

			return addrStr;
		}

		/// <summary>
		/// For example, "Team #1 (A/B)" becomes "Team _1 [A_B]". An empty name gives an empty
		/// string, and a null name throws on n.Length.
		/// </summary>
		protected static string GetEscapedName(string n)
		{
			string c;

			if (n.Length > 0)
			{
				c = n.Replace('/', '_');
				c = c.Replace('#', '_');
				c = c.Replace('(', '[');
				c = c.Replace(')', ']');
			}
			else
			{
				c = String.Empty;
			}

			return c;
		}

		/// <summary>
		/// Call this while painting. The offset is rounded to whole pixels.
		/// </summary>
		protected void GetDisplayOffset(Graphics graphics)
		{
			_displayOffset = new Point(
				Convert.ToInt32(graphics.Transform.OffsetX),
				Convert.ToInt32(graphics.Transform.OffsetY));
		}

		/// <summary>
		/// Point is a value type, so the caller's point is not changed. For example, offset (0,120)
		/// turns (5,200) into (5,80).
		/// </summary>
		protected Point ApplyDisplayOffset(Point location)
		{
			location.Offset(-_displayOffset.X, -_displayOffset.Y);
			return location;
		}

        /// <summary>
        /// Layout constants: a 2-pixel vertical gap, a 20-pixel LED and a 92-pixel minimum left
        /// column.
        /// </summary>
        protected static int GraphVerticalDisplacement { get { return 2; } }
        protected static int LedWidth { get { return 20; } }
        protected static int LeftColumnWidth { get { return 92; } }

		#region Properties

		/// <summary>
		/// Mid-grey used for captions in Row.
		/// </summary>
		protected Color Deemphasis = Color.FromArgb(0xff, 0x80, 0x80, 0x80);
		internal EfxTarget Target { get { return _target; } }
		protected SerialRead Configuration { get { return _config; } }

		/// <summary>
		/// Reads and writes the first item's text, so Items must have at least one entry. Null or
		/// empty names are replaced by a placeholder.
		/// </summary>
		internal string Name
		{
			get { return Items[0].Text; }
			set
			{
				if (string.IsNullOrEmpty(value))
					value = "[Name has not been set]";
				Items[0].Text = value;
			}
		}

		protected string _key;

		/// <summary>
		/// Throws until a derived node has set _key.
		/// </summary>
		internal string Key
		{

			get
			{
				if (string.IsNullOrEmpty(_key))
					throw new InvalidOperationException("Probably need to write/call MakeKey()");
				return _key;
			}
		}

		#endregion

		#region Overrides

		internal virtual void Shutdown()
		{
			throw new NotImplementedException("Write Shutdown()");
		}

		/// <summary>
		/// The base node belongs to no group.
		/// </summary>
		internal virtual Group Group
		{
			get { return null; }
		}

		#endregion



		// Handle close-all-windows-now messages
		//========================================================
		internal virtual int CloseAllWindowsNow()
		{
			// Returns the number of windows closed across the subtree; the base node only forwards
			// the call to its children.
			return this.CloseAllChildWindowsNow();
		}

		protected int CloseAllChildWindowsNow()
		{
			int n = 0;
			ExpanderViewNode[] kids = Children;
			// Each child is cast with 'as', so every child is expected to be a NodeBase.
			foreach (ExpanderViewNode node in kids)
				n += (node as NodeBase).CloseAllWindowsNow();
			return n;
		}



		// Defaults for IMenuCallback interface
		//========================================================
		MenuItemState IMenuCallback.SupportLedFlashing
		{
			// Explicit interface members are reached only through an IMenuCallback reference. Each
			// Support or Show member here returns Hide, each Check member returns false, and each
			// action does nothing.
			get { return MenuItemState.Hide; }
		}
		void IMenuCallback.FlashLeds() { }
		MenuItemState IMenuCallback.SupportStatistics
		{
			get { return MenuItemState.Hide; }
		}
		void IMenuCallback.Statistics() { }
		MenuItemState IMenuCallback.SupportTaskOffload
		{
			get { return MenuItemState.Hide; }
		}
		void IMenuCallback.TaskOffload() { }
		MenuItemState IMenuCallback.SupportBootRom
		{
			get { return MenuItemState.Hide; }
		}
		void IMenuCallback.BootRom() { }
		MenuItemState IMenuCallback.SupportShowGraphs
		{
			get { return MenuItemState.Hide; }
		}
		bool IMenuCallback.CheckShowGraphs
		{
			get { return false; }
		}
		void IMenuCallback.ShowGraphsToggle() { }
		MenuItemState IMenuCallback.SupportGraphs
		{
			get { return MenuItemState.Hide; }
		}
		MenuItemState IMenuCallback.SupportLoadGraph
		{
			get { return MenuItemState.Hide; }
		}
		bool IMenuCallback.CheckLoadGraph
		{
			get { return false; }
		}
		void IMenuCallback.LoadGraph() { }
		MenuItemState IMenuCallback.SupportRxUmbGraph
		{
			get { return MenuItemState.Hide; }
		}
		bool IMenuCallback.CheckRxUmbGraph
		{
			get { return false; }
		}
		void IMenuCallback.RxUmbGraph() { }
		MenuItemState IMenuCallback.SupportTxUmbGraph
		{
			get { return MenuItemState.Hide; }
		}
		bool IMenuCallback.CheckTxUmbGraph
		{
			get { return false; }
		}
		void IMenuCallback.TxUmbGraph() { }
		MenuItemState IMenuCallback.SupportRxPacketSizeGraph
		{
			get { return MenuItemState.Hide; }
		}
		bool IMenuCallback.CheckRxPacketSizeGraph
		{
			get { return false; }
		}
		void IMenuCallback.RxPacketSizeGraph() { }
		MenuItemState IMenuCallback.SupportTxPacketSizeGraph
		{
			get { return MenuItemState.Hide; }
		}
		bool IMenuCallback.CheckTxPacketSizeGraph
		{
			get { return false; }
		}
		void IMenuCallback.TxPacketSizeGraph() { }
		MenuItemState IMenuCallback.SupportSnrGraph
		{
			get { return MenuItemState.Hide; }
		}
		bool IMenuCallback.CheckSnrGraph
		{
			get { return false; }
		}
		void IMenuCallback.SnrGraph() { }
		MenuItemState IMenuCallback.SupportTemperatureGraph
		{
			get { return MenuItemState.Hide; }
		}
		bool IMenuCallback.CheckTemperatureGraph
		{
			get { return false; }
		}
		void IMenuCallback.TemperatureGraph() { }
		MenuItemState IMenuCallback.SupportConfiguration
		{
			get { return MenuItemState.Hide; }
		}
		MenuItemState IMenuCallback.SupportDriverDiags
		{
			get { return MenuItemState.Hide; }
		}
		void IMenuCallback.DriverDiags() { }
		MenuItemState IMenuCallback.SupportCableDiags
		{
			get { return MenuItemState.Hide; }
		}
		void IMenuCallback.CableDiags() { }
		MenuItemState IMenuCallback.SupportTeamingSubMenu
		{
			get { return MenuItemState.Hide; }
		}
		MenuItemState IMenuCallback.ShowTeamingUpperSeparator
		{
			get { return MenuItemState.Hide; }
		}
		MenuItemState IMenuCallback.ShowTeamingLowerSeparator
		{
			get { return MenuItemState.Hide; }
		}
		/// <summary>
		/// The base node never reports itself as a team.
		/// </summary>
		bool IMenuCallback.IsATeam
		{
			get { return false; }
		}
		MenuItemState IMenuCallback.SupportVlanSubMenu
		{
			get { return MenuItemState.Hide; }
		}
		MenuItemState IMenuCallback.SupportAddVlan
		{
			get { return MenuItemState.Hide; }
		}
		void IMenuCallback.AddVlan() { }
		MenuItemState IMenuCallback.SupportDeleteVlan
		{
			get { return MenuItemState.Hide; }
		}
		void IMenuCallback.DeleteVlan() { }
		MenuItemState IMenuCallback.SupportDeleteTeamVlan
		{
			get { return MenuItemState.Hide; }
		}
		void IMenuCallback.DeleteTeamVlan() { }
		MenuItemState IMenuCallback.SupportDeleteTeam
		{
			get { return MenuItemState.Hide; }
		}
		void IMenuCallback.DeleteTeam() { }
		MenuItemState IMenuCallback.SupportAddNetworkAdapter
		{
			get { return MenuItemState.Hide; }
		}
		void IMenuCallback.AddNetworkAdapter() { }
		MenuItemState IMenuCallback.SupportManageTeam
		{
			get { return MenuItemState.Hide; }
		}
		void IMenuCallback.ManageTeam() { }
		MenuItemState IMenuCallback.SupportDeleteAllVlans
		{
			get { return MenuItemState.Hide; }
		}
		void IMenuCallback.DeleteAllVlans() { }
		MenuItemState IMenuCallback.SupportAddTeamVlan
		{
			get { return MenuItemState.Hide; }
		}
		void IMenuCallback.AddTeamVlan() { }
		MenuItemState IMenuCallback.SupportRemoveAdapter
		{
			get { return MenuItemState.Hide; }
		}
		void IMenuCallback.RemoveAdapter() { }
		/// <summary>
		/// The first separator is hidden as well, so a base node shows an empty menu.
		/// </summary>
		MenuItemState IMenuCallback.SupportSeparator1
		{
			get { return MenuItemState.Hide; }
		}
	}
}
