namespace Velnedor.Controls
{
    using System.Windows.Forms;
    using System.Text;
    using System.Drawing;
    using System.Xml;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    
    /// <summary>
    /// Class to implement a text rendering engine for a header string.
    ///
    /// This class links with TextRenderer type functions to draw formatted strings into a specific
    /// <see cref="Rectangle"/>.  It interprets prepared XML.
    ///
    /// </summary>
    public class XmlRenderer : IDisposable
    {
        /// <summary>
        /// The XmlRenderer uses 'single line' (actually 'segment of line') semantics 
        /// because the Xml defines it's own line breaks.  So this set of flags emulates that.
        /// </summary>
        public const TextFormatFlags BaseFlags = TextFormatFlags.SingleLine | TextFormatFlags.HidePrefix | TextFormatFlags.NoPadding |
            TextFormatFlags.PreserveGraphicsTranslateTransform | TextFormatFlags.PreserveGraphicsClipping;

        private const string _tag_space = "sp";
        private const string _tag_column = "column";
        private const string _tag_number = "number";
        private const string _tag_tab = "tab";
        private const string _tag_rtab = "rtab";
        private const string _tag_tabstop = "tabstop";
        private const string _tag_font = "font";
        private const string _tag_br = "br";
        private const string _tag_p = "p";
        private const string _tag_b = "b";
        private const string _tag_i = "i";
        private const string _tag_u = "u"; // underline
        private const string _attr_width = "width";
        private const string _attr_color = "color";
        private const string _attr_back = "back";
        private const int _percentColumns = 3;

        // Configuration of Generic parameters which define the default.
        private Font _font;       // GDI font has to be IDisposable.
        private bool _ownsFont;   // true while _font is the renderer's own copy.
        private Font _fontItalic;
        private Font _fontBold;
        private Font _fontUnderline;
        private Color _foreground;
        private Color _background;

        // Helper struct to calculate character widths
        private struct StateData
        {
            public Font Font;
            public Color Foreground;
            public Color Background;
            public int NumWidth;        // pixel width of average numeral 
            public int AlphaWidth;      // pixel width of average alpha char 
            public int SpaceWidth;      // pixel width of space character 
            public int Height;          // pixel height of font using overall excess 

            public StateData(Font font, Color fore, Color back)
            {
                Font = font;
                Foreground = fore;
                Background = back;
                
                // calculate digit width
                var oo = TextRenderer.MeasureText("00", Font, new Size(int.MaxValue, int.MaxValue), BaseFlags);
                var o = TextRenderer.MeasureText("0", Font, new Size(int.MaxValue, int.MaxValue), BaseFlags);
                // Measuring two glyphs and subtracting one cancels the fixed overhead the renderer
                // adds to every call, leaving the advance of one character. With "00" at 15 px and
                // "0" at 9 px, NumWidth is 6.
                NumWidth = oo.Width - o.Width;

                oo = TextRenderer.MeasureText("MM", Font, new Size(int.MaxValue, int.MaxValue), BaseFlags);
                o = TextRenderer.MeasureText("M", Font, new Size(int.MaxValue, int.MaxValue), BaseFlags);
                // Same pair difference for an upper-case M, so alpha columns are sized by a wide
                // letter rather than an average one.
                AlphaWidth = oo.Width - o.Width;

                oo = TextRenderer.MeasureText("  ", Font, new Size(int.MaxValue, int.MaxValue), BaseFlags);
                o = TextRenderer.MeasureText(" ", Font, new Size(int.MaxValue, int.MaxValue), BaseFlags);
                // A lone space can measure close to zero, so the width of a space is also taken as
                // the difference between two spaces and one.
                SpaceWidth = oo.Width - o.Width;

                // Height comes from the single-space measure and is the row step used by DoNewline
                // and RowHeight.
                Height = o.Height;
            }
        }

        // Internal Details
        private XmlDocument _doc;

        // Interpretation state variables
        private Stack<StateData> _currentFont;

        // Drawing state
        private TextFormatFlags _flags;
        private int _left;
        private Size _size;
        private List<int> _tabstops;
        private int _width;
        private int _leading;
        private bool _measureOnly;

        /// <summary>
        /// Construct a renderer using the default system font.
        /// </summary>
        public XmlRenderer()
        {
            _doc = new XmlDocument();
            _currentFont = new Stack<StateData>();
            _tabstops = new List<int>();

            // The renderer owns this copy and disposes it; the bold, italic and underline variants
            // are derived from _font on first use.
            _font = new Font(SystemFonts.DefaultFont, FontStyle.Regular);
            _ownsFont = true;

            _foreground = SystemColors.WindowText;
            _background = Color.Transparent;

            Reset();
        }

        /// <summary>
        /// Cleanup.
        /// </summary>
        public void Dispose()
        {
            if (_font != null && _ownsFont)
            {
                _font.Dispose();
                _font = null;
            }
            if (_fontBold != null)
            {
                _fontBold.Dispose();
                _fontBold = null;
            }
            if (_fontItalic != null)
            {
                _fontItalic.Dispose();
                _fontItalic = null;
            }
            if (_fontUnderline != null)
            {
                _fontUnderline.Dispose();
                _fontUnderline = null;
            }
        }

        // -------------------------------------------------------------------------- //
        // Internal Functions

        // Reset the internal state
        private void Reset()
        {
            // The stack is emptied and rebuilt with the base state on every render, so a push left
            // unbalanced by one document cannot affect the next one.
            _currentFont.Clear();
            // The stack must never be empty, because every stack accessor calls Peek; this base
            // entry is never popped by HandleNodes.
            Push(new StateData(_font, _foreground, _background));

            _flags = BaseFlags;
            // The measured size starts one font height tall, so a document without any br still
            // reports a single row.
            _size = new Size(0, CurrentFontHeight);

            // do not clear tabstops !
            _width = -1;
        }

        // stack accessor:  return font at the top of the font stack.
        private Font CurrentFont { get { return _currentFont.Peek().Font; } }

        // stack accessor:  return "number width" of the font at the top of the font stack.
        private int NumWidth { get { return _currentFont.Peek().NumWidth; } }

        // stack accessor:  return "alpha width" of the font at the top of the font stack.
        private int AlphaWidth { get { return _currentFont.Peek().AlphaWidth; } }

        // stack accessor:  return width of space
        private int SpaceWidth { get { return _currentFont.Peek().SpaceWidth; } }
        
        // stack accessor:  return height of the font at the top of the font stack.
        private int CurrentFontHeight { get { return _currentFont.Peek().Height; } }

        // stack accessor:  return foreground color.
        private Color CurrentForegroundColor { get { return _currentFont.Peek().Foreground; } }

        // stack accessor:  return background color.
        private Color CurrentBackgroundColor { get { return _currentFont.Peek().Background; } }

        // stack accessor:  return true if background is transparent.
        private bool IsBackgroundTransparent { get { return (CurrentBackgroundColor == Color.Transparent); } }
        
        // push a Font on to the stack
        private void Push(StateData sd)
        {
            _currentFont.Push(sd);
        }

        // pop a font from the stack (the fonts are owned by the renderer and released in Dispose).
        private void Pop()
        {
            _currentFont.Pop();
        }

        // push a Font on top of the stack
        private void PushFont(Font f)
        {
            Push(new StateData(f, CurrentForegroundColor, CurrentBackgroundColor));
        }

        // push a derivative (bold) font on top of the stack
        private void PushBoldFont()
        {
            if (_fontBold == null)
            {
                _fontBold = new Font(_font, FontStyle.Bold);
            }
            PushFont(_fontBold);
        }

        // push a derivative (italic) font on top of the stack
        private void PushItalicFont()
        {
            if (_fontItalic == null)
            {
                _fontItalic = new Font(_font, FontStyle.Italic);
            }
            PushFont(_fontItalic);
        }

        // push a derivative (underlined) font on top of the stack
        private void PushUnderlineFont()
        {
            if (_fontUnderline == null)
            {
                _fontUnderline = new Font(_font, FontStyle.Underline);
            }
            PushFont(_fontUnderline);
        }

        // push a derivative color on to the text color (on stack)
        private void PushForegroundColor(Color c)
        {
            Push(new StateData(CurrentFont, c, CurrentBackgroundColor));
        }

        // push a derivative color on to the background color (on stack)
        private void PushBackgroundColor(Color c)
        {
            Push(new StateData(CurrentFont, CurrentForegroundColor, c));
        }

        // -------------------------------------------------------------------------- //
        // Public Functions

        /// <summary>
        /// Property.  Set/Get the XML text prepared by calls to the static XML rendering functions.
        /// </summary>
        public string Text
        {
            get { return _doc.OuterXml; }
            set
            {
                try
                {
                    _doc.LoadXml(value);
                }
                catch (XmlException e)
                {
                    // A failed parse leaves the document holding the empty block, so later renders
                    // draw nothing rather than stale text, and the exception is then passed on.
                    _doc.LoadXml(Empty);
                    throw e;
                }
            }
        }

        /// <summary>
        /// Set the Text but with formatting before creating the XML.  Equivalent of Text and string.Format()
        /// </summary>
        /// <param name="fmt">The format.</param>
        /// <param name="p">List of main parameters.</param>
        public void TextFormat(string fmt, params object[] p)
        {
            Text = string.Format(fmt, p);
        }

        /// <summary>
        /// Property.  Set/Get the Font for text rendering.  Note: if passed a null it sets the default.
        /// </summary>
        public Font Font
        {
            get { return _font; }
            // Only the reference is kept here; a font passed in is not disposed by the renderer,
            // and bold, italic or underline variants are rebuilt from the new font on next use.
            set
            {
                if (_fontBold != null) { _fontBold.Dispose(); _fontBold = null; }
                if (_fontItalic != null) { _fontItalic.Dispose(); _fontItalic = null; }
                if (_fontUnderline != null) { _fontUnderline.Dispose(); _fontUnderline = null; }
                _ownsFont = false;
                if (value == null) { _font = SystemFonts.DefaultFont; } else { _font = value; }
            }
        }

        /// <summary>
        /// Property.  Set/Get the default Text Color for this control.
        /// </summary>
        public Color ForeColor
        {
            get { return _foreground; }
            set { _foreground = value; }
        }

        /// <summary>
        /// Property.  Set/Get the Background Color used for this text. Setting to Color.Transparent means do not
        /// draw any background.
        /// </summary>
        public Color BackColor
        {
            get { return _background; }
            set { _background = value; }
        }


        // Adjust rectangle down for new line 
        private void DoNewline(ref Rectangle r, ref int remainingHeight, int width, int leading)
        {
            // Height and leading are taken from the font currently on top of the stack, so a br
            // inside bold moves down by the bold height.
            r.Y += CurrentFontHeight + leading;
            _size.Height += CurrentFontHeight + leading;
            r.Width = width;
            // Each new line restarts at the left edge of the display rectangle and at the full
            // width passed to HandleNodes.
            r.X = _left;
            remainingHeight = remainingHeight - (CurrentFontHeight + leading);
        }

        // Output a block of text.  Assumes text will fit in remaining segment as this is an Xml segment
        // fully defined by script (might have been dynamically generated).  Returns true if the text
        // in full fits the remaining space
        private bool DoText(Graphics graphics, string text, ref Rectangle r, bool measureOnly)
        {
            // Once the row is used up, text is neither measured nor drawn, and the pending column
            // width is left for the next text.
            if (r.Width <= 0)
            {
                return false;
            }
            Size size;

            if (graphics != null)
            {
                size = TextRenderer.MeasureText(graphics, text, CurrentFont, new Size(int.MaxValue, int.MaxValue), _flags);
            }
            else
            {
                size = TextRenderer.MeasureText(text, CurrentFont, new Size(int.MaxValue, int.MaxValue), _flags);
            }

            // A pending column width right-aligns this text. In a 30 px column, text 18 px wide is
            // moved right by the 12 px gap.
            if (_width != -1)
            {
                int gap = _width - size.Width;
                // The width applies to one text run only, so it is cleared here even if the text
                // turns out wider than the column.
                _width = -1;

                if (gap > 0)
                {
                    r.X += gap;
                    r.Width -= gap;
                    if (r.Width <= 0)
                    {
                        return false;
                    }
                }
            }

            // With measureOnly set, or with no Graphics, only the layout advances. The size result
            // and tabstops are still updated.
            if (!measureOnly)
            {
                if (graphics != null)
                {
                    TextRenderer.DrawText(graphics, text, CurrentFont, r, CurrentForegroundColor, CurrentBackgroundColor, _flags);
                }
            }
            
            // Width is clamped at zero, so false comes back exactly when the text reaches or
            // passes the right edge.
            r.Width = Math.Max(0, r.Width - size.Width);
            r.X += size.Width;
            // The widest right edge reached so far is kept in absolute coordinates; Render later
            // subtracts the left origin.
            _size.Width = Math.Max(_size.Width, r.X);
            return r.Width != 0;
        }


        // -------------------------------------------------------------------------- //
        // STATIC Functions

        /// <summary>
        /// Create an empty Xml sequence.
        /// </summary>
        public static string Empty
        {
            get { return "<p></p>"; }
        }
        /// <summary>
        /// Embed provided text in current parameters
        /// </summary>
        /// <param name="fore"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        public static string FontColor(Color fore, string text)
        {
            return FontColorStart(fore) + text + FontEnd();
        }

        /// <summary>
        /// Embed provided text with a background color
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        public static string FontBack(Color back, string text)
        {
            return FontBackStart(back) + text + FontEnd();
        }

        /// <summary>
        /// Set foreground and background color from this point
        /// </summary>
        public static string FontColorBack(Color fore, Color back, string text)
        {
            return FontColorBackStart(fore, back) + text + FontEnd();
        }

        /// <summary>
        /// Set foreground color from this point on (till font end)
        /// </summary>
        /// <param name="fore"></param>
        /// <returns></returns>
        public static string FontColorStart(Color fore)
        {
            // The colour is written as eight hex digits, alpha first. HandleFontAttributes reads
            // it back with GetValue16 and Color.FromArgb.
            return "<font color=\"#" + fore.ToArgb().ToString("X8") + "\">";
        }

        /// <summary>
        /// Set background color from this point on (till font end)
        /// </summary>
        /// <param name="back"></param>
        /// <returns></returns>
        public static string FontBackStart(Color back)
        {
            return "<font back=\"#" + back.ToArgb().ToString("X8") + "\">";
        }

        /// <summary>
        /// Set foreground and background color from this point
        /// </summary>
        public static string FontColorBackStart(Color fore, Color back)
        {
            return "<font color=\"#" + fore.ToArgb().ToString("x8") + "\" back=\"#" + back.ToArgb().ToString("X8") + "\">";
        }

        /// <summary>
        /// End a font font specification (which may enclose text to be displayed)
        /// </summary>
        /// <returns>A properly formatted element to end a font specification or a color string with '</font>'</returns>
        public static string FontEnd()
        {
            return "</font>";
        }

        /// <summary>
        /// Generate an Xml Snippet to display a percentage, assumes a width of 5, and configures number width as 3, dealing
        /// with up to 100.  Completes with a %
        /// </summary>
        /// <param name="value">The percentage 0-100.  ('100' will display as '100%')</param>
        /// <returns>A properly formatted element to display the percentage</returns>
        public static string Percentage(int value)
        {
            // Five on/off widths: three digits for values up to 100, plus room for the percent
            // sign.
            return Column(3 + 2, value.ToString() + "%");
        }

        /// <summary>
        /// Generate an Xml Snippet to display a percentage, assumes a width of 5, and configures number width as 3, dealing
        /// with up to 100.  Completes with a %
        /// </summary>
        /// <param name="value">The percentage 0-100.</param>
        /// <returns>A properly formatted element to display the percentage</returns>
        public static string Percentage(long value)
        {
            return Column(3 + 2, value.ToString() + "%");
        }

        /// <summary>
        /// Generate an Xml Snippet to display a percentage, assumes a width of 5 plus precision, configures number width as 3 plus precision, dealing
        /// with up to 100.  Completes with a % with provided precision.
        /// </summary>
        /// <param name="value">The percentage 0-100.</param>
        /// <param name="precision">number of digits after the decimal point</param>
        /// <returns>A properly formatted element to display the percentage</returns>
        public static string Percentage(double value, int precision)
        {
            // The current culture is cloned because its NumberFormat is read-only; only the copy
            // gets the requested decimal count.
            CultureInfo ci = (CultureInfo)CultureInfo.CurrentCulture.Clone();
            NumberFormatInfo nfi = ci.NumberFormat;
            nfi.NumberDecimalDigits = precision;
            // Digit separators and the "%" are not counted in the width; only precision is added
            // to the three integer columns.
            return Column(_percentColumns + precision, (value.ToString("N", nfi) + "%"));
        }

        /// <summary>
        /// Create a formatted column of a specific width.  Suitable for figure display.
        /// </summary>
        /// <param name="width">Width on or off digits.</param>
        /// <param name="text">Simple text.</param>
        /// <returns></returns>
        public static string Column(int width, string text)
        {
            // The text is added as raw markup, so "<" or "&" in it has to be escaped already or
            // Text will throw on load.
            StringBuilder sb = new StringBuilder(ColumnStart(width));
            sb.Append(text);
            sb.Append(ColumnEnd());
            return sb.ToString();
        }

        /// <summary>
        /// Open a column of a specific on/off width.
        /// </summary>
        /// <param name="n">Width in on/off digits.</param>
        /// <returns>A properly formatted element to start column formatting.</returns>
        public static string ColumnStart(int n)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("<{0} {1}=\"{2}\">", _tag_column, _attr_width, n);
            return sb.ToString();
        }

        /// <summary>
        /// Close a column.
        /// </summary>
        /// <returns>A properly formatted element to end column formatting.</returns>
        public static string ColumnEnd()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("</{0}>", _tag_column);
            return sb.ToString();
        }

        /// <summary>
        /// Create a numeric display with a regular 'string-format' width.  Slightly different from a Column
        /// width as ON/OFF character differences are handled automatically.
        /// </summary>
        /// <param name="width">Numeric (on/off) width.</param>
        /// <param name="value">Value to display.</param>
        /// <returns>A properly formatted element to display this number.</returns>
        public static string Number(int width, long value)
        {
            return NumberStart(width) + value.ToString() + NumberEnd();
        }

        /// <summary>
        /// Create a numeric display with a regular 'string-format' width.  Slightly different from a Column
        /// width as ON/OFF character differences are handled automatically.
        /// </summary>
        /// <param name="width">Numeric (on/off) width.</param>
        /// <param name="value">Value to display.</param>
        /// <returns>A properly formatted element to display this number.</returns>
        public static string Number(int width, ulong value)
        {
            return NumberStart(width) + value.ToString() + NumberEnd();
        }

        /// <summary>
        /// Create a string pair where the caption is in one color (localised) and the numeric value is in
        /// another color (localised).  A space is automatically inserted, and then the width is consumed from
        /// the rest of the widget.  So for example
        /// CaptionNumber(red, "voltage", 5, 12345) == "voltage" in font red, space, then a widget 5 numerals
        /// wide containing "12345"
        /// </summary>
        /// <param name="textCol">Text color.</param>
        /// <param name="caption">Caption for display.</param>
        /// <param name="width">Width of the whole column (minus the caption).</param>
        /// <param name="value">Value to display.</param>
        /// <returns></returns>
        public static string CaptionNumber(Color textCol, string caption, int width, long value)
        {
            // The empty string literal has no effect on the result; the output is "<p>", the
            // coloured caption, one space, the number, and "</p>".
            return Start + "" + FontColor(textCol, caption) + Nbsp + Number(width, value) + End;
        }

        /// <summary>
        /// Create a string pair where the caption is in one color (localised) and the numeric value is in
        /// another color (localised).  A space is automatically inserted, and then the width is consumed from
        /// the rest of the widget.  So for example
        /// CaptionNumber(red, "voltage", 5, 12345) == "voltage" in font red, space, then a widget 5 numerals
        /// wide containing "12345"
        /// </summary>
        /// <param name="textCol">Text color.</param>
        /// <param name="caption">Caption for display.</param>
        /// <param name="width">Width of the whole column (minus the caption).</param>
        /// <param name="value">Value to display.</param>
        /// <returns></returns>
        public static string CaptionNumber(Color textCol, string caption, int width, ulong value)
        {
            return Start + "" + FontColor(textCol, caption) + Nbsp + Number(width, value) + End;
        }

        /// <summary>
        /// Create a string pair where the caption is in one color (localised) and the value formatted string is in
        /// another color (localised).  A space is automatically inserted, and then the width is consumed from
        /// the rest of the widget.  So for example
        /// CaptionString(Color.Yellow, "status", 6, "bust") == "status", space, then a field that is six alpha
        /// characters wide containing "bust".
        /// </summary>
        /// <param name="textCol">Text color.</param>
        /// <param name="caption">Caption for display </param>
        /// <param name="width">Width of the whole column (minus the caption).</param>
        /// <param name="value">Value to display.</param>
        /// <returns></returns>
        public static string CaptionString(Color textCol, string caption, int width, string value)
        {
            return Start + "" + FontColor(textCol, caption) + Nbsp + Column(width, value) + End;
        }

        /// <summary>
        /// Internal.  tag to start a regular adjusted column.
        /// </summary>
        /// <param name="n">number of columns wide.</param>
        /// <returns>A properly formatted element to start a numeric.</returns>
        public static string NumberStart(int n)
        {
            return "<number width=\"" + (n).ToString() + "\">";
        }
        /// <summary>
        /// Internal.  tag to end a regular adjusted column.
        /// </summary>
        /// <returns>A properly formatted element to end a numeric.</returns>
        public static string NumberEnd()
        {
            return "</number>";
        }

        /// <summary>
        /// Generate an Xml Snippet to display a space.
        /// </summary>
        public static string Nbsp { get { return "<sp/>"; } }

        /// <summary>
        /// Generate an Xml Snippet to display a new line.
        /// </summary>
        public static string NewLine { get { return "<br/>"; } }

        /// <summary>
        /// Generate an Xml Snippet to display a tab.
        /// </summary>
        public static string Tab { get { return "<tab/>"; } }
        /// <summary>
        /// Generate an Xml Snippet to display a set tab.
        /// </summary>
        public static string TabStop { get { return "<tabstop/>"; } }
        /// <summary>
        /// Generate an Xml Snippet to start an Xml block.
        /// </summary>
        public static string Start { get { return "<p>"; } }
        /// <summary>
        /// Generate an Xml Snippet to end an Xml block.
        /// </summary>
        public static string End { get { return "</p>"; } }

        /// <summary>
        /// Is the provided string Empty (according to the API?)
        /// </summary>
        /// <param name="str">Some</param>
        /// <returns>true if the string is the "empty" sequence of the API.</returns>
        public static bool IsEmpty(string str)
        {
            // This is an ordinal, case-sensitive compare against "<p></p>", so "<p/>" or added
            // whitespace does not count as empty.
            return string.Compare(str, Empty) == 0;
        }
        // -------------------------------------------------------------------------- //
        // Rendering functions

        /// <summary>
        /// Function to render this xml into a graphic description.
        /// </summary>
        /// <param name="graphics">Graphics object into which to render.</param>
        /// <param name="displayRect">Rectangle to show (leaving enough space at the bottom for descenders).</param>
        /// <returns>Size instance containing the actual size of the whole display (maximum of all widest columns/widest of rows)</returns>
        /// 
        public Size Render(Graphics graphics, Rectangle displayRect)
        {
            return Render(graphics, displayRect, TextFormatFlags.Default, false);
        }
        /// <summary>
        /// Function to render this xml into a graphic description.
        /// </summary>
        /// <param name="graphics">Graphics object into which to render.</param>
        /// <param name="displayRect">Rectangle to show (leaving enough space at the bottom for descenders).</param>
        /// <param name="flags">Additional TextFormatFlags</param>
        /// <returns>Size instance containing the actual size of the whole display (maximum of all widest columns/widest of rows)</returns>
        /// 
        public Size Render(Graphics graphics, Rectangle displayRect, TextFormatFlags flags)
        {
            return Render(graphics, displayRect, flags, false);
        }

        /// <summary>
        /// Function to render this xml into a graphic description.
        /// </summary>
        /// <param name="graphics">Graphics object into which to render.</param>
        /// <param name="displayRect">Rectangle to show (leaving enough space at the bottom for descenders).</param>
        /// <param name="flags">Additional TextFormatFlags</param>
        /// <param name="measureOnly">optimisation for measure ... does not Draw.</param>
        /// <returns>Size instance containing the actual size of the whole display (maximum of all widest columns/widest of rows)</returns>
        /// 
        public Size Render(Graphics graphics, Rectangle displayRect, TextFormatFlags flags, bool measureOnly)
        {
            // A null Graphics is accepted only for measuring, where TextRenderer measures without
            // a device context.
            if ((graphics == null) && !measureOnly)
            { throw new ArgumentNullException("If !measureOnly, graphics must be valid"); }

            // Initialise state
            Reset();

            // Caller flags are added on top of BaseFlags, so single-line and no-padding behaviour
            // always stays on.
            _flags |= flags;

            int height = displayRect.Height;
            _left = displayRect.Left;

            // Trim rect down to one font height
            displayRect.Height = CurrentFontHeight;

            // Work with rect.Width updated to reflect available display columns.
            Rectangle r = displayRect;

            _measureOnly = measureOnly;

            // Iterate through entire document.
            HandleNodes(graphics, _doc.ChildNodes, ref displayRect, ref height, displayRect.Width, _leading);
            // The width runs from the display rectangle's left edge. Height is the first row plus
            // one step for each br.
            _size = new Size(_size.Width - r.X, _size.Height);
            return _size;
        }

        /// <summary>
        /// Leading between rows (if multiline)
        /// </summary>
        public int Leading { get { return _leading; } set { _leading = value; } }

        /// <summary>
        /// Renderer can return full, trimmed, height 
        /// </summary>
        public int Height { get { return _size.Height; } }

        /// <summary>
        /// Height of a single row including the leading.
        /// </summary>
        public int RowHeight
        {
            get
            {
                try
                {
                    // The stack accessor is evaluated against the state left by the last Reset or
                    // render.
                    return CurrentFontHeight + _leading;
                }
                catch (ArgumentException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Calculate the width of the document with the specified flags
        /// </summary>
        /// <param name="flags">TextFormat flags</param>
        /// <returns>Size object containing the size</returns>
        public Size Measure(TextFormatFlags flags)
        {
            // An unbounded rectangle keeps DoText from ever running out of width, so the whole
            // document is measured.
            return Render(null, new Rectangle(0, 0, int.MaxValue, int.MaxValue), flags, true);
        }

        /// <summary>
        /// Set the internal set of tabstops according to the current rendering and formatting.  Will clear
        /// any existing settings.
        /// </summary>
        /// <param name="graphics">The graphics into which to output the rendering.</param>
        /// <param name="flags">Formatting flags.</param>
        /// <returns>Final size parameters.</returns>
        public Size SetTabs(Graphics graphics, TextFormatFlags flags)
        {
            // Rendering collects a fresh set of tabstops from any tabstop elements. Measure-only
            // mode means this draws nothing even with a valid Graphics.
            _tabstops.Clear();
            return Render(graphics, new Rectangle(0, 0, int.MaxValue, int.MaxValue), flags, true);
        }

        /// <summary>
        /// Delete any existing tabs settings.
        /// </summary>
        public void ClearTabs()
        {
            _tabstops.Clear();
        }

        /// <summary>
        /// Append a tab based on the provide format.
        /// </summary>
        /// <param name="graphics">graphics into which it would render.</param>
        /// <param name="format">Format string.</param>
        public void AppendFormattedTab(Graphics graphics, string format)
        {
            Size size;

            if (graphics != null)
            {
                size = TextRenderer.MeasureText(graphics, format, this.CurrentFont, new Size(int.MaxValue, int.MaxValue), this._flags);
            }
            else
            {
                size = TextRenderer.MeasureText(format, this.CurrentFont, new Size(int.MaxValue, int.MaxValue), this._flags);
            }

            // Tabstops are cumulative: each new stop is placed the measured width beyond the last
            // one, or beyond 0 for the first.
            int current = (_tabstops.Count > 0) ? _tabstops[_tabstops.Count - 1] : 0;
            _tabstops.Add(current + size.Width);
        }

        /// <summary>
        /// Append a tab based on the provide format.
        /// </summary>
        /// <param name="width">number of digits wide.</param>
        public void AppendNumericTab(int width)
        {
            int curr = (_tabstops.Count > 0) ? _tabstops[_tabstops.Count - 1] : 0;
            // Widths use the font on top of the stack, which is the base font after any completed
            // Render.
            curr += width * NumWidth;
            _tabstops.Add(curr);
        }

        /// <summary>
        /// Append a tab based on the provide format.
        /// </summary>
        /// <param name="width">number of alphas wide.</param>
        public void AppendAlphaTab(int width)
        {
            int curr = (_tabstops.Count > 0) ? _tabstops[_tabstops.Count - 1] : 0;
            curr += width * AlphaWidth;
            _tabstops.Add(curr);
        }
        /// <summary>
        /// Append a tab based on the provide format.
        /// </summary>
        /// <param name="alpha">number of alphas wide.</param>
        /// <param name="numeric">number of digits wide.</param>
        public void AppendAlphaNumericTab(int alpha, int numeric)
        {
            int curr = (_tabstops.Count > 0) ? _tabstops[_tabstops.Count - 1] : 0;
            curr += alpha * AlphaWidth + numeric * NumWidth;
            _tabstops.Add(curr);
        }

        /// <summary>
        /// Calculate the size of a putative Numeric block of the provided width.  From this, generate a
        /// tabstop.
        /// </summary>
        /// <param name="chars">number of numerics wide.</param>
        /// <returns>Width * (on/off size) X (height according to the current font)</returns>
        public Size NumberSize(int chars)
        {
            // Height is the last rendered height, not the font height, so before any render it is
            // 0.
            return new Size(chars * NumWidth, Height);
        }
        /// <summary>
        /// Calculate the size of a putative Alpha block of the provided width.  From this, generate a
        /// tabstop.
        /// </summary>
        /// <param name="chars">number of alphas wide.</param>
        /// <returns>Width * (alpha size) X (height according to the current font)</returns>
        public Size AlphaSize(int chars)
        {
            return new Size(chars * AlphaWidth, Height);
        }

        /// <summary>
        /// Special purpose tab stop generator (used to interleave data rows).
        /// </summary>
        /// <param name="tabstop">starting tabstop.</param>
        public void AddTab(int tabstop)
        {
            // This keeps the list sorted ascending, which DoTab and DoRTab rely on when they pick
            // the first stop to the right. A duplicate value is added after the existing equal
            // stop.
            if ((_tabstops.Count > 0) && (tabstop < _tabstops[0]))
            {
                _tabstops.Insert(0, tabstop);
                return;
            }
            for (int i = 1; i < _tabstops.Count; ++i)
            {
                if (_tabstops[i - 1] <= tabstop && _tabstops[i] > tabstop)
                {
                    _tabstops.Insert(i, tabstop);
                    return;
                }
            }
            
            // Add the last tabstop
            _tabstops.Add(tabstop);
        }

        /// <summary>
        /// Special purpose tab stop generator (used to interleave data rows).
        /// </summary>
        /// <param name="tabstops">starting tabstops.</param>
        public void AddTabs(int[] tabstops)
        {
            foreach (int value in tabstops)
            {
                AddTab(value);
            }
        }

        // Adjust allowed x-space left for a tabstop
        private void DoTab(ref Rectangle r)
        {
            // The stop used is the first one strictly to the right of the current X. If none
            // exists, the position is left unchanged.
            foreach (int tabstop in _tabstops)
            {
                if (tabstop > r.X)
                {
                    r.Width -= tabstop - r.X;
                    r.X = tabstop;
                    _size.Width = Math.Max(_size.Width, r.X);
                    break;
                }
            }
        }

        // Same as tab except a hint to the renderer (only needs the X coordinate) to hint that the
        // text should be rendered *to the left* of the tabstop (right aligned).  Only works in the _tabstop
        // window aka a column.
        private void DoRTab(Rectangle r)
        {
            foreach (int tabstop in _tabstops)
            {
                if (tabstop > r.X)
                {
                    // Only a pending width is set here. The next text run is right-aligned to end
                    // at that tabstop through the gap logic in DoText.
                    _width = tabstop - r.X;
                    break;
                }
            }
        }

        // Iterate through Xml and Display whatever is there.
        // Assumes that the renderer is row contained (e.g. it won't split a row and allows overwrites.)
        private void HandleNodes(Graphics graphics, XmlNodeList list, ref Rectangle r, ref int heightLeft, int width, int leading)
        {
            if (list == null) return;

            bool popFont;
            foreach (XmlNode node in list)
            {
                // Only b, i, u and font push a state, so only those pop it after their children,
                // which keeps nesting balanced.
                popFont = false;
                if (node.NodeType == XmlNodeType.Element)
                {
                    if (node.Name == _tag_b)
                    {
                        // enable a set of fonts (so sequences nest properly)
                        PushBoldFont();
                        popFont = true;
                    }
                    else if (node.Name == _tag_i)
                    {
                        PushItalicFont();
                        popFont = true;
                    }
                    else if (node.Name == _tag_u)
                    {
                        PushUnderlineFont();
                        popFont = true;
                    }
                    else if (node.Name == _tag_br)
                    {
                        DoNewline(ref r, ref heightLeft, width, leading);
                    }
                    else if (node.Name == _tag_font)
                    {
                        HandleFontAttributes(node);
                        popFont = true;
                    }
                    else if (node.Name == _tag_tabstop)
                    {
                        // drop a tabstop marker in here (typically just after initial caption)
                        _tabstops.Add(r.X);
                    }
                    else if (node.Name == _tag_tab)
                    {
                        // skip forward to coming tabstop
                        DoTab(ref r);
                    }
                    else if (node.Name == _tag_rtab)
                    {
                        DoRTab(r);
                    }
                    else if (node.Name == _tag_number)
                    {
                        // Children are still walked afterwards, so the width applies to the first
                        // text run inside the element.
                        HandleWidthAttribute(node, false);
                    }
                    else if (node.Name == _tag_column)
                    {
                        HandleWidthAttribute(node, true);
                    }
                    else if (node.Name == _tag_space)
                    {
                        r.X += SpaceWidth;
                        // Unlike text, a space advances even when the row is full; only the
                        // remaining width is clamped at zero.
                        r.Width = Math.Max(0, r.Width - SpaceWidth);
                    }
                }
                if (node.NodeType == XmlNodeType.Text)
                {
                    // Rows below the available height are still walked for layout and size, but
                    // nothing is drawn for them.
                    DoText(graphics, node.Value, ref r, _measureOnly || (heightLeft < CurrentFontHeight));
                }
                else
                {
                    // Element contents, along with the children of the document and of other
                    // non-text nodes, are walked recursively with the same rectangle, so the
                    // layout flows continuously across nesting.
                    HandleNodes(graphics, node.ChildNodes, ref r, ref heightLeft, width, leading);
                }
                if (popFont)
                {
                    Pop();
                }
            }
        }

        private int GetValue16(XmlAttribute attr, int def)
        {
            string v = attr.Value;
            // A leading '#' is optional. A value that is not parseable hex keeps the default,
            // which is the inherited colour.
            v = v.TrimStart(new char[] { '#' });
            int x;
            try
            {
                // 16 is HEX
                x = Convert.ToInt32(v, 16);
            } 
            catch
            {
                x = def;
            }
            return x;
        }

        private int GetValue10(XmlAttribute attr, int def)
        {
            string v = attr.Value;
            v = v.TrimStart(new char[] { '#' });
            int x;
            try
            {
                // 10 is DECIMAL
                x = Convert.ToInt32(v, 10);
            }
            catch
            {
                x = def;
            }
            return x;
        }

        private void HandleFontAttributes(XmlNode node)
        {
            // The new state starts from the inherited font and colours, so an attribute that is
            // missing or fails to parse changes nothing.
            StateData sd = new StateData(CurrentFont, CurrentForegroundColor, CurrentBackgroundColor);

		    if(node.Attributes != null)
		    {
			    foreach(XmlAttribute attr in node.Attributes)
			    {
				    if (attr.Name == _attr_color)
				    {
					    sd.Foreground = Color.FromArgb(GetValue16(attr, sd.Foreground.ToArgb()));
				    }
				    else if (attr.Name == _attr_back)
				    {
					    sd.Background = Color.FromArgb(GetValue16(attr, sd.Background.ToArgb()));
				    }
			    }
		    }
            // This is always pushed, even without attributes, because HandleNodes pops once for
            // every font element.
            Push(sd);
        }

        private void HandleWidthAttribute(XmlNode node, bool alpha)
        {
            _width = -1;
		    if(node.Attributes != null)
		    {
			    foreach(XmlAttribute attr in node.Attributes)
			    {
				    if (attr.Name == _attr_width)
				    {
					    _width = GetValue10(attr, -1);
				    }
			    }
		    }

            // A missing, zero, negative or bad width leaves the run unaligned. A width of 0 stays
            // 0, but DoText treats it as pending and then finds no positive gap.
            if (_width > 0)
            {
                // Character counts become pixels using the current font. Five digits at 6 px give
                // a 30 px column.
                _width = _width * (alpha ? AlphaWidth : NumWidth);
            }
        }
    }
}
