using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Controls
{
	/// <summary>
	/// An IPv4 address entry control: four number fields separated by dots. Field 0 is the leftmost
	/// and holds the high byte of Address, so 10.1.2.3 is 0x0A010203. It remembers the address it
	/// was loaded with (InitialValue) and its default (DefaultValue) for a settings page.
	/// </summary>
	public class Ip4Address : UserControl, IStateControl
	{
		private const int _dotWidth = 6;

		private TextBox[] _fields;
		private int[] _min = { 0, 0, 0, 0 };
		private int[] _max = { 255, 255, 255, 255 };
		private uint _initialValue;
		private uint _defaultValue;
		private bool _allowInternalTab;
		private bool _autoHeight;

		public Ip4Address()
		{
			_fields = new TextBox[4];
			for (int i = 0; i < _fields.Length; i++)
			{
				TextBox tb = new TextBox();
				tb.BorderStyle = BorderStyle.None;
				tb.MaxLength = 3;
				tb.TextAlign = HorizontalAlignment.Center;
				// The fields are reached through the control, not by Tab, unless AllowInternalTab.
				tb.TabStop = false;
				tb.TextChanged += new EventHandler(Field_TextChanged);
				tb.KeyPress += new KeyPressEventHandler(Field_KeyPress);
				tb.KeyDown += new KeyEventHandler(Field_KeyDown);
				tb.Leave += new EventHandler(Field_Leave);
				_fields[i] = tb;
				Controls.Add(tb);
			}
			LayoutFields();
		}

		#region Address

		/// <summary>
		/// The address; 0 while any field is blank. Setting 0 blanks the fields.
		/// </summary>
		public uint Address
		{
			get
			{
				if (InvokeRequired)
				{
					return (uint)Invoke(new Func<uint>(delegate { return Address; }));
				}
				uint value = 0;
				foreach (TextBox tb in _fields)
				{
					byte b;
					if (!byte.TryParse(tb.Text, out b))
					{
						return 0;
					}
					value = value << 8 | b;
				}
				return value;
			}
			set
			{
				if (value == 0)
				{
					Clear();
					return;
				}
				for (int i = 0; i < _fields.Length; i++)
				{
					_fields[i].Text = ((value >> (24 - 8 * i)) & 255).ToString();
				}
			}
		}

		/// <summary>
		/// The address in dotted form, blank fields left empty ("..." when all are blank).
		/// </summary>
		public override string Text
		{
			get { return string.Join(".", Array.ConvertAll(_fields, delegate(TextBox tb) { return tb.Text; })); }
			set
			{
				string[] parts = (value ?? string.Empty).Split('.');
				for (int i = 0; i < _fields.Length; i++)
				{
					byte b;
					_fields[i].Text = i < parts.Length && byte.TryParse(parts[i], out b) ? b.ToString() : string.Empty;
				}
			}
		}

		/// <summary>
		/// The loaded address; setting it also shows it, so the control starts clean.
		/// </summary>
		public uint InitialValue
		{
			get { return _initialValue; }
			set { _initialValue = value; Address = value; }
		}

		public uint DefaultValue
		{
			get { return _defaultValue; }
			set { _defaultValue = value; }
		}

		/// <summary>
		/// True when every field is blank.
		/// </summary>
		public bool Blank
		{
			get { return Array.TrueForAll(_fields, delegate(TextBox tb) { return tb.TextLength == 0; }); }
		}

		/// <summary>
		/// True when at least one field is blank.
		/// </summary>
		public bool AnyBlank
		{
			get { return Array.Exists(_fields, delegate(TextBox tb) { return tb.TextLength == 0; }); }
		}

		/// <summary>
		/// True when the fields are complete and form a mask whose set bits run unbroken from the
		/// top bit, such as 255.255.255.0; 255.0.255.0 is not one.
		/// </summary>
		public bool IsValidSubnet
		{
			get
			{
				if (AnyBlank)
				{
					return false;
				}
				// The inverted mask must be all ones from the bottom: adding one then clears it.
				uint inverted = ~Address;
				return (inverted & (inverted + 1)) == 0;
			}
		}

		/// <summary>
		/// The classful mask for the address: 255.0.0.0 for class A, 255.255.0.0 for class B,
		/// 255.255.255.0 for class C and 255.255.255.240 above.
		/// </summary>
		public string SuggestedIPv4Mask
		{
			get
			{
				uint addr = Address;
				int bits = addr < (1u << 31) ? 8 : addr < (3u << 30) ? 16 : addr < (7u << 29) ? 24 : 28;
				uint mask = uint.MaxValue << (32 - bits);
				return string.Format("{0}.{1}.{2}.{3}", mask >> 24, (mask >> 16) & 255, (mask >> 8) & 255, mask & 255);
			}
		}

		/// <summary>
		/// Limit the values of one field (0 is the leftmost). A value outside the range is brought
		/// into it when the field is left.
		/// </summary>
		public void SetFieldRange(int field, int min, int max)
		{
			_min[field] = min;
			_max[field] = max;
		}

		/// <summary>
		/// Blank all the fields.
		/// </summary>
		public void Clear()
		{
			foreach (TextBox tb in _fields)
			{
				tb.Clear();
			}
		}

		#endregion

		#region Appearance and behaviour

		public bool ReadOnly
		{
			get { return _fields[0].ReadOnly; }
			set
			{
				foreach (TextBox tb in _fields)
				{
					tb.ReadOnly = value;
				}
			}
		}

		/// <summary>
		/// When true, Tab moves between the fields as well as between controls.
		/// </summary>
		public bool AllowInternalTab
		{
			get { return _allowInternalTab; }
			set
			{
				_allowInternalTab = value;
				foreach (TextBox tb in _fields)
				{
					tb.TabStop = value;
				}
			}
		}

		/// <summary>
		/// When true, the height follows the height of a field in the current font.
		/// </summary>
		public bool AutoHeight
		{
			get { return _autoHeight; }
			set
			{
				_autoHeight = value;
				if (value)
				{
					Height = 0;
				}
			}
		}

		protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
		{
			if (_autoHeight && _fields != null)
			{
				height = _fields[0].PreferredHeight + Height - ClientSize.Height;
			}
			base.SetBoundsCore(x, y, width, height, specified);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			base.OnBackColorChanged(e);
			if (_fields != null)
			{
				foreach (TextBox tb in _fields)
				{
					tb.BackColor = BackColor;
				}
			}
		}

		protected override bool ScaleChildren
		{
			get { return false; }
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			LayoutFields();
		}

		/// <summary>
		/// The fields share the width equally, with a dot between each pair.
		/// </summary>
		private void LayoutFields()
		{
			if (_fields == null)
			{
				return;
			}
			int width = Math.Max(0, (ClientSize.Width - 3 * _dotWidth) / 4);
			int y = Math.Max(0, (ClientSize.Height - _fields[0].Height) / 2);
			for (int i = 0; i < _fields.Length; i++)
			{
				_fields[i].SetBounds(i * (width + _dotWidth), y, width, _fields[i].Height);
			}
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			for (int i = 0; i < _fields.Length - 1; i++)
			{
				Rectangle dot = new Rectangle(_fields[i].Right, _fields[i].Top, _dotWidth, _fields[i].Height);
				TextRenderer.DrawText(e.Graphics, ".", Font, dot, ForeColor,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.Bottom | TextFormatFlags.NoPadding);
			}
		}

		protected override void OnEnter(EventArgs e)
		{
			base.OnEnter(e);
			// Entering the control starts in the first field.
			if (!_allowInternalTab)
			{
				_fields[0].Focus();
			}
		}

		#endregion

		#region Field editing

		private int IndexOf(object field)
		{
			return Array.IndexOf(_fields, field);
		}

		private void Field_TextChanged(object sender, EventArgs e)
		{
			TextBox tb = (TextBox)sender;
			// Three digits fill a field, so typing moves on to the next one.
			if (tb.Focused && tb.TextLength == 3 && IndexOf(tb) < _fields.Length - 1)
			{
				_fields[IndexOf(tb) + 1].Focus();
			}
			OnTextChanged(e);
			if (ValueChangedEx != null)
			{
				ValueChangedEx(this, e);
			}
		}

		private void Field_KeyPress(object sender, KeyPressEventArgs e)
		{
			TextBox tb = (TextBox)sender;
			int i = IndexOf(tb);
			if (e.KeyChar == '.')
			{
				// The dot is not typed; in a filled field it moves on to the next one.
				e.Handled = true;
				if (tb.TextLength != 0 && i < _fields.Length - 1)
				{
					_fields[i + 1].Focus();
				}
			}
			else if (!char.IsDigit(e.KeyChar) && e.KeyChar != '\b' && e.KeyChar != (char)127)
			{
				e.Handled = true;
			}
		}

		private void Field_KeyDown(object sender, KeyEventArgs e)
		{
			TextBox tb = (TextBox)sender;
			int i = IndexOf(tb);
			// Backspace in an empty field, and the arrows at the ends of a field, move to the
			// neighbouring field.
			if ((e.KeyCode == Keys.Back && tb.TextLength == 0 || e.KeyCode == Keys.Left && tb.SelectionStart == 0) && i > 0)
			{
				_fields[i - 1].Focus();
			}
			else if (e.KeyCode == Keys.Right && tb.SelectionStart == tb.TextLength && i < _fields.Length - 1)
			{
				_fields[i + 1].Focus();
			}
		}

		private void Field_Leave(object sender, EventArgs e)
		{
			TextBox tb = (TextBox)sender;
			int i = IndexOf(tb);
			int value;
			if (int.TryParse(tb.Text, out value) && (value < _min[i] || value > _max[i]))
			{
				tb.Text = Math.Max(_min[i], Math.Min(_max[i], value)).ToString();
			}
		}

		#endregion

		#region IStateControl

		public bool IsDirty
		{
			get { return Address != _initialValue; }
		}

		public bool IsDefault
		{
			get { return Address == _defaultValue; }
		}

		public void Apply()
		{
			_initialValue = Address;
		}

		public void UseDefault()
		{
			Address = _defaultValue;
		}

		public void DoValidation()
		{
			OnValidating(new CancelEventArgs());
		}

		public event EventHandler ValueChangedEx;

		#endregion
	}
}
