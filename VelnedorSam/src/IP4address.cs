/*
 * Provides a WinForms user control that edits an IPv4 address or subnet mask as four text boxes,
 * one per byte, with the leftmost box holding the top byte. Values arrive through the Address and
 * DottedAddress setters or from keystrokes. The key and text handlers check each box alone, colour
 * it with FaultColor when its text is not a byte, and move focus along the prev/next links that
 * each box's Enter handler sets. ValidateAddress packs the four boxes into one 32-bit value,
 * tracks Dirty against the last value set through Address, and for masks checks that the set bits
 * run unbroken down from the top.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Velnedor.Sam {
    public partial class IP4address : UserControl {
        public delegate void ValidityNotificationHandler(IP4address sender);
        public delegate void TextChangedNotificationHandler(object sender, EventArgs e);

        /// <summary>
        /// Index 0 is the rightmost box and holds the low byte; index 3 is the leftmost and holds
        /// the high byte.
        /// </summary>
        private TextBox[] tbs;
        private TextBox prev, next; // For auto navigation
        /// <summary>
        /// Also the marker of a valid box: IsValidBox treats a box as valid exactly when its back
        /// colour equals this.
        /// </summary>
        Color origColor; // back color when valid
        Color faultColor;
        bool isValid;
        bool isMask;
	bool isDirty;
	/// <summary>
	/// The last value written through the Address setter; Dirty is measured against it.
	/// </summary>
	UInt32 origAddress;

        public void EraseDisplay() {
            foreach (TextBox tb in tbs) { tb.Clear(); }
        }

        /// <summary>
        /// Walks from the high box down, shifting the value left 8 bits before adding each byte, so
        /// boxes 192,168,1,10 give 0xC0A8010A. An empty or non-byte box makes it return false with
        /// address 0.
        /// </summary>
        private bool MakeAddressFromText(out UInt32 address) {
            UInt32 partial = 0;
            bool flag = true;
            for (int i = tbs.Length - 1; i >= 0; --i) {
                partial = partial << 8;
                byte b;
                TextBox tb = tbs[i];
                if (tb.TextLength != 0 && byte.TryParse(tb.Text, out b)) {
                    partial |= b;
                } else {
                    flag = false;
                }
            }
            address = flag ? partial : 0;
            return flag;
        }

        /// Set the isDirty flag when the text boxes make no four part address or
        /// that address differs from the original one.
        /// For a subnet mask, also check that the set bits are contiguous from the top.
        private bool ValidateAddress() {
            UInt32 value;
            bool flag = MakeAddressFromText(out value);
	    isDirty = !flag || value != origAddress;
            if (!flag) { return false; }
	    if (!isMask) { return true; }
            // The first loop skips the clear low bits; if it runs off the top the value is 0,
            // which counts as a valid mask. The second loop then requires every bit above the
            // first set bit to be set. For 0xFFFFFF00 it reaches m == 0 and passes; for 0xFF00FF00
            // it stops at bit 16 and fails.
            UInt32 m = 1;
            if ((value & 1) == 0) {
                while (0 != (m = m << 1)) {
                    if (0 != (value & m)) { break; }
                }
                if (0 == m) { return true; }
            }
            while (0 != (m = m << 1)) {
                if (0 != (value & m)) { continue; }
                break;
            }
            return 0 == m;
        }

	/// <summary>
	/// Not recomputed here; it reflects the last ValidateAddress call.
	/// </summary>
	public bool Dirty
	{
	    get {
		return isDirty;
	    }
	}

        public UInt32 Address
        {
            // Returns 0 when any box is empty or invalid, so this cannot be told apart from
            // 0.0.0.0.
            get {
                UInt32 value;
                MakeAddressFromText(out value);
                return value;
            }
            set {
            	isDirty = false;
                // Zero only clears the boxes and skips validation and recolouring.
                if (0 == value) {
                    EraseDisplay();
                    origAddress = value; // note 'value'
                    return;
                }
                // In mask mode a value up to 32 is taken as a prefix length, so 24 becomes
                // 0xFFFFFF00, shown as 255.255.255.0.
                if (isMask && value <= 32) { value = BitCountToMask(value); }
                origAddress = value;
                for (int i = 0; i != tbs.Length; ++i) {
                    UInt32 v = value & 255;
                    value >>= 8;
                    // Writing Text raises TextChanged, so the per-box handlers run for each box as
                    // it is filled.
                    tbs[i].Text = v.ToString();
                }
                foreach (TextBox tb in tbs) { tb.BackColor = origColor; }
                ValidateValues(true);
            }
        }

        public UInt32 SuggestedMask {
            get {
                if (isMask) { return 32; }
                UInt32 addr = Address;
                if (addr < (1u << 31)) { return 8; } // If high bit is not set, this is a class A
                if (addr < (3u << 30)) { return 16; } // if next bit is not set , assume class B
                if (addr < (7u << 29)) { return 24; } // if next bit is not set, assume class C
                return 28; // Class D, where the classfull prefix is 4 bits wide (value is 0xe0000000 or higher)
            }
        }

        public static UInt32 BitCountToMask(uint bc) {
            if (bc > 32) { bc = 32; }
            // Shifts all ones left by the number of clear low bits, e.g. bc = 20 shifts by 12 to
            // give 0xFFFFF000. Counts above 32 are clamped to 32.
            return UInt32.MaxValue << (int)(32 - bc);
        }

        public override Color BackColor {
            get { return base.BackColor; }
            set {
                SuspendLayout();
                base.BackColor = value;
		origColor = value; // so that validation changes to look OK
                // Every child gets the new colour, so with origColor updated each box reads as
                // valid again.
                foreach (Control c in this.Controls) { c.BackColor = value; }
                ResumeLayout();
            }
        }

        public Color FaultColor
        {
            get { return faultColor; }
            set { faultColor = value; ValidateValues(true); }
        }

        public bool IsValid
        {
            get {
                // The boxes are rechecked first, so Dirty follows the text; an unchanged value
                // counts as valid.
                ValidateValues(false);
                if ( ! Dirty ) { return true; }
                return isValid;
            }
        }

        public bool IsSubnetMask
        {
            get { return isMask; }
            set {
                if (isMask != value) {
                    isMask = value;
                    ValidateValues(true);
                }
            }
        }

        public event ValidityNotificationHandler OnValidityChanged;
        public event TextChangedNotificationHandler OnTextHasChanged;

        public static UInt32 DottedToValue(string dotted) {
            string[] bits = dotted.Split('.');
            if (bits.Length != 4) {
                throw new ArgumentOutOfRangeException("dotted", dotted, "Must be of the form \"n.n.n.n\" where \"n\" is a decimal value in the range 0 to 255 inclusive");
            }
            UInt32 value = 0;
            UInt32 i;
            for (int x = 0; x < 4; ++x) {
                if (!UInt32.TryParse(bits[x], out i) || 255 < i) {
                    throw new ArgumentOutOfRangeException("dotted", dotted, "Must be of the form \"n.n.n.n\" where \"n\" is a decimal value in the range 0 to 255 inclusive");
                }
                value = value << 8 | i;
            }
            return value;

        }
        public string DottedAddress {
            get {
                // Reads the boxes high to low and shows empty ones as 0; the text is not checked
                // for range.
                string s = String.Format("{0}.{1}.{2}.{3}",
                    tbs[3].Text.Length > 0 ? tbs[3].Text : "0",
                    tbs[2].Text.Length > 0 ? tbs[2].Text : "0",
                    tbs[1].Text.Length > 0 ? tbs[1].Text : "0",
                    tbs[0].Text.Length > 0 ? tbs[0].Text : "0"
                    );
                return s;
            }
            set {
                if (string.IsNullOrEmpty(value)) {
                    foreach (TextBox tb in tbs) { tb.Clear(); }
                    return;
                }
                string[] bits = value.Split('.');
                // More than four parts is ignored without a change.
                if (bits.Length > 4) { return; }
                {
                    UInt32[] n = new UInt32[4];
                    int i = bits.Length - 1;
                    int x = 0;
                    // Parts are taken from last to first, so the last part lands in the rightmost
                    // box. With fewer than four parts, such as "10.1", the rightmost boxes get 1
                    // and 10 and the rest are cleared. All parts are parsed before any box is
                    // written, so one bad part leaves every box untouched.
                    while (i >= 0) {
                        if (!(UInt32.TryParse(bits[i], out n[x]))) { return; }
                        if (n[x] > 255) { return; }
                        --i; ++x;
                    }
                    for (int y = 0; y < bits.Length; ++y) { tbs[y].Text = n[y].ToString(); }
                    for (int y = bits.Length; y < tbs.Length; ++y) { tbs[y].Clear(); }
                    ValidateValues(true);
                }
            }
        }

        public IP4address() {
            InitializeComponent();
            origColor = this.BackColor;
            faultColor = Color.LightSalmon;
            // Must follow InitializeComponent, which creates the boxes and sets the starting
            // colour.
            tbs = new TextBox[] { by0, by1, by2, by3 };
        }

        private bool IsValidBox(TextBox tb) { return tb.BackColor == origColor; }

        private bool ValidateValues(bool doNotify) {
            bool was = isValid;
            isValid = ValidateAddress();
            if (doNotify && was != isValid && OnValidityChanged != null) {
                OnValidityChanged(this);
            }
            return isValid;
        }

        private bool ValidateValues(TextBox tb) {
            byte value;
            // An empty box is accepted; text that is not a byte, such as 256, is coloured as a
            // fault.
            if (tb.TextLength != 0 && !byte.TryParse(tb.Text, out value)) {
                tb.BackColor = faultColor;
                return false;
            }
            if (tb.BackColor != origColor) { tb.BackColor = origColor; }
            return true;
        }

        private bool ValidateBoxAndNotify(TextBox tb) {
            // Reads the box's validity from its colour before and after the check, and notifies
            // only when that flips.
            bool was = IsValidBox(tb);
            bool now = ValidateValues(tb);
            if (now != was && OnValidityChanged != null) {
                OnValidityChanged(this);
            }
            return now;
        }

        private void by_TextChanged(object sender, EventArgs e) {
            TextBox tb = (TextBox)sender;
            // An invalid box neither advances focus nor raises OnTextHasChanged.
            if (!ValidateBoxAndNotify(tb)) { return; }
            // If there's a one to the right, jump to it once we've got 3 characters
            if (((TextBox)sender).TextLength == 3 && next != null) { next.Focus(); }
            if (OnTextHasChanged != null) { OnTextHasChanged(this, e); }
        }

        private void by_KeyPress(object sender, KeyPressEventArgs e) {
            // Allows digits, backspace and delete (char 127); any other key but '.' is swallowed.
            string validBits = "0123456789" + "\b" + ((char)127).ToString();
            TextBox tb = (TextBox)sender;
            if (e.KeyChar == '.') {
                e.Handled = true; // We handle '.', not the box
                if (tb.TextLength != 0) {
                    // Special case, '.' in the first box of a valid address mask sets address width
                    byte b;
                    // prev is null for the leftmost box, so in mask mode typing a prefix length
                    // then '.' there fills in the whole mask, e.g. "24." gives 255.255.255.0. A 0
                    // clears all boxes through the Address setter.
                    if (prev == null && isMask && byte.TryParse(tb.Text, out b) && b <= 32) {
                        this.Address = b;
                    }
                    if (next != null && ValidateBoxAndNotify(tb)) { next.Focus(); }
                }
            } else if (!validBits.Contains(e.KeyChar.ToString())) {
                e.Handled = true;
            }
        }

        private void by_KeyDown(object sender, KeyEventArgs e) {
            if (sender == null) { return; }
            TextBox tb = (TextBox)sender;
            if (e.KeyCode == Keys.Back) {
                // Backspace in an empty box steps back to the box on the left. Otherwise the whole
                // address is revalidated, and because KeyDown comes before the delete, it checks
                // the text as it was.
                if (tb.TextLength == 0) {
                    if (prev != null) { prev.Focus(); }
                }
                else {
                    ValidateValues(true);
                }
            } else if (e.KeyCode == Keys.Left) {
                // Arrow keys leave a box only at its edge and only when the box is valid.
                if (tb.SelectionStart == 0 && prev != null && ValidateBoxAndNotify(tb)) { prev.Focus(); }
            } else if (e.KeyCode == Keys.Right) {
                if (tb.SelectionStart == tb.TextLength && next != null && ValidateBoxAndNotify(tb)) { next.Focus(); }
            }
        }

        /// <summary>
        /// Links the boxes left to right as by3, by2, by1, by0, so prev and next always refer to
        /// the box that has focus.
        /// </summary>
        private void by3_Enter(object sender, EventArgs e) { prev = null; next = by2; }
        private void by2_Enter(object sender, EventArgs e) { prev = by3;  next = by1; }
        private void by1_Enter(object sender, EventArgs e) { prev = by2;  next = by0; }
        private void by0_Enter(object sender, EventArgs e) { prev = by1;  next = null; }

        /// <summary>
        /// The boxes are not tab stops, so entering the control always lands in the leftmost box.
        /// </summary>
        private void IP4address_Enter(object sender, EventArgs e) { by3.Focus(); } // First field
    }
}
