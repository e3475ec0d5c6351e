using System;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Controls
{
	/// <summary>
	/// Draws an LED into its owner: a round lamp in the colour of OnImage while on and of OffImage
	/// while off. A flashing LED blinks with PeriodMS as the half duty cycle while it is on; a
	/// mono-stable one goes off by itself PeriodMS after being switched on.
	/// </summary>
	public class LedRenderer
	{
		/// <summary>
		/// The colour of the lamp.
		/// </summary>
		public enum StateImage
		{
			Off,
			Green,
			Yellow,
			Orange
		}

		public enum LedType
		{
			/// <summary>
			/// Stable: shows the On state as it is.
			/// </summary>
			OnOff,
			/// <summary>
			/// Switches itself off PeriodMS after being switched on.
			/// </summary>
			MonoStable,
			/// <summary>
			/// Blinks while on, PeriodMS lit and PeriodMS dark.
			/// </summary>
			Flashing
		}

		private Control _owner;
		private Color _backColor;
		private Point _location;
		private Size _size;
		private StateImage _onImage = StateImage.Green;
		private StateImage _offImage = StateImage.Off;
		private bool _on;
		private bool _dark;		// The dark half of a flash
		private LedType _type = LedType.OnOff;
		private int _periodMS = 500;
		private Timer _timer;

		/// <summary>
		/// The owner must be non-null; it is invalidated when the LED changes.
		/// </summary>
		public LedRenderer(Control owner)
		{
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}
			_owner = owner;
		}

		public Color BackColor
		{
			get { return _backColor; }
			set { _backColor = value; }
		}

		public Point Location
		{
			get { return _location; }
			set { _location = value; }
		}

		public Size Size
		{
			get { return _size; }
			set { _size = value; }
		}

		public StateImage OnImage
		{
			get { return _onImage; }
			set { _onImage = value; Invalidate(); }
		}

		public StateImage OffImage
		{
			get { return _offImage; }
			set { _offImage = value; Invalidate(); }
		}

		public bool On
		{
			get { return _on; }
			set
			{
				// Only a change restarts the timer and repaints, so setting the same state while
				// painting does not cause another paint.
				if (_on != value)
				{
					_on = value;
					Restart();
				}
			}
		}

		public LedType Type
		{
			get { return _type; }
			set
			{
				if (_type != value)
				{
					_type = value;
					Restart();
				}
			}
		}

		/// <summary>
		/// Half duty cycle, in milliseconds, for the flashing and mono-stable types.
		/// </summary>
		public int PeriodMS
		{
			get { return _periodMS; }
			set
			{
				_periodMS = Math.Max(1, value);
				if (_timer != null)
					_timer.Interval = _periodMS;
			}
		}

		private void Restart()
		{
			_dark = false;
			if (_timer != null)
				_timer.Stop();
			if (_on && _type != LedType.OnOff)
			{
				if (_timer == null)
				{
					_timer = new Timer();
					_timer.Tick += new EventHandler(Tick);
				}
				_timer.Interval = _periodMS;
				_timer.Start();
			}
			Invalidate();
		}

		private void Tick(object sender, EventArgs e)
		{
			if (_type == LedType.MonoStable)
			{
				_timer.Stop();
				_on = false;
			}
			else
			{
				_dark = !_dark;
			}
			Invalidate();
		}

		private void Invalidate()
		{
			_owner.Invalidate(new Rectangle(_location, _size));
		}

		private static Color LampColor(StateImage image)
		{
			switch (image)
			{
			case StateImage.Green:  return Color.LimeGreen;
			case StateImage.Yellow: return Color.Gold;
			case StateImage.Orange: return Color.DarkOrange;
			default:                return Color.DimGray;
			}
		}

		public void Render(Graphics graphics)
		{
			Rectangle bounds = new Rectangle(_location, _size);
			if (_backColor.A != 0)
			{
				using (Brush back = new SolidBrush(_backColor))
					graphics.FillRectangle(back, bounds);
			}
			// The lamp is a circle as large as the smaller side, centred in the bounds.
			int d = Math.Min(_size.Width, _size.Height) - 2;
			if (d <= 0)
				return;
			Rectangle lamp = new Rectangle(_location.X + (_size.Width - d) / 2, _location.Y + (_size.Height - d) / 2, d, d);
			Color colour = LampColor(_on && !_dark ? _onImage : _offImage);
			using (Brush brush = new SolidBrush(colour))
				graphics.FillEllipse(brush, lamp);
			using (Pen pen = new Pen(ControlPaint.Dark(colour)))
				graphics.DrawEllipse(pen, lamp);
		}
	}
}
