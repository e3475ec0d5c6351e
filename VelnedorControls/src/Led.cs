/*
 * A Windows Forms control that owns a LedRenderer, forwards its LED settings (on and off images,
 * state, type, period) to it, and hands it the paint Graphics to draw with. Back colour and size
 * changes are copied to the renderer so it keeps matching the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace Velnedor.Controls
{
	public partial class Led : UserControl
	{
		private LedRenderer _renderer;

		public Led()
		{
			// All drawing happens in OnPaint, so user painting with double buffering is turned on.
			this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint |
				ControlStyles.OptimizedDoubleBuffer, true);

			_renderer = new LedRenderer(this);

			InitializeComponent();
			
			// Copied after InitializeComponent so the renderer starts with the designer's final
			// values, for example a size of 12 by 12.
			_renderer.BackColor = this.BackColor;
			_renderer.Location = new Point(0, 0);
			_renderer.Size = this.Size;
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			// _renderer is null only until the constructor assigns it, so this check covers change
			// events raised during construction.
			if (_renderer != null) _renderer.BackColor = this.BackColor;
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (_renderer != null) _renderer.Size = this.Size;
		}

		[Category("Appearance"), Description("Colour and state of \"on\" LED"), Browsable(true)]
		public LedRenderer.StateImage OnImage
		{
			get { return _renderer.OnImage; }
			set { _renderer.OnImage = value; }
		}

		[Category("Appearance"), Description("Colour and state of \"off\" LED"), Browsable(true)]
		public LedRenderer.StateImage OffImage
		{
			get { return _renderer.OffImage; }
			set { _renderer.OffImage = value; }
		}

		[Category("Behavior"), Description("Change the state of the LED"), Browsable(true)]
		public bool On
		{
			get { return _renderer.On; }
			set { _renderer.On = value; }
		}

		[Category("Appearance"), Description("Change the type: stable, mono-stable, flashing"), Browsable(true)]
		public LedRenderer.LedType Type
		{
			get { return _renderer.Type; }
			set { _renderer.Type = value; }
		}

		[Category("Behavior"), Description("Half duty cycle for flashing/mono-stable mode"), Browsable(true)]
		public int PeriodMS
		{
			get { return _renderer.PeriodMS; }
			set { _renderer.PeriodMS = value; }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The renderer draws straight onto this control's Graphics, with its Location set to
			// 0,0.
			_renderer.Render(e.Graphics);
		}
	}
} 
