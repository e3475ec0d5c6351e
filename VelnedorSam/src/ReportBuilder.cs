using System.Text;
using System.Drawing;
using System;

namespace Velnedor.Sam
{
    /// <summary>
    /// class extracted from xnsi listview content that complies with the listview print request
    /// structure.  Writes html-style diagnostics for now.
    /// </summary>
    public class ReportBuilder
    {
        #region Enums
        /// <summary>Different types of object which can be enumerated in the object collection</summary>
        public enum ObjectType
        { 
            Port, 
            VLAN, 
            FT_Team 
        }

        /// <summary>
        /// Available enumerations for the export format
        /// </summary>
        public enum ReportFormat
        {
            /// <summary>
            /// Export the list content as plan text
            /// </summary>
            Text,
            /// <summary>
            /// Export the list as HTML
            /// </summary>
            HTML
        }
        #endregion Enums

        #region "Members"

        private ReportFormat format;            // The export format
        private int indent;                     // The current indent level
        internal string reportTitle = string.Empty;// The list title
        private int bulletNum = 1;              // The bullet number for numbered bullets
        public Color bgColor;					// The background color (default is transparent)

        #endregion "Members"

        #region "Options"

        /// <summary>
        /// Returns a color which the system would consider as transparent
        /// This is tested by the BackgroundColour accessor
        /// </summary>
        public readonly Color TransparentBackground;

        /// <summary>
        /// Number of spaces to indent
        /// </summary>
        public int IndentStep = 2;
        /// <summary>
        /// Width of the left column used for tuples.
        /// </summary>
        /// <remarks>
        /// The width of the text produced by a tuple will be this long
        /// As more room is made available for each tuple in this style and there will most likely exist a leftmost boundary for
        /// the text to adhere to, we only need to consider the length of the tuple name in this first section.
        /// </remarks>
        public int LeftColumnWidth = 32;


        #endregion "Options"

        #region "Initialization"
        /// <summary>
        /// Default ctor
        /// </summary>
        public ReportBuilder()
        {
            format = ReportFormat.Text;
            // An ARGB value used as the "no colour" sentinel. BGColourAttribute compares bgColor
            // against it and emits no bgcolor attribute on a match. Color.Transparent is not used
            // as the sentinel.
            TransparentBackground = Color.FromArgb(11, 10, 9, 8);
            bgColor = TransparentBackground;
            // Every other constructor chains here, so the buffer, format default and sentinel
            // colour are always set before title or format are overridden.
            sb = new StringBuilder();
        }

        /// <summary>
        /// Parameterized ctor which initializes most of the data
        /// </summary>
        /// <param name="title">Title of the report; normally this should be NodeClassName_SystemName</param>
        public ReportBuilder(string title) : this() {
            reportTitle = title;
        }

        /// <summary>
        /// Parameterized constructor which initializes all of the data
        /// </summary>
        /// <param name="title">Title of the report; normally this should be NodeClassName_SystemName</param>
        /// <param name="fmt">Format of the report; default is text but we need html for emailing it</param>
        public ReportBuilder(string title, ReportFormat fmt) : this() {
            reportTitle = title;
            format = fmt;
        }
        #endregion "Initialization"

        #region "Interface"
        /// <summary>
        /// Gets/sets the indent level of the next object to be written
        /// </summary>
        /// <remarks>
        /// We really don't need the setter but maybe some day it'll be handy
        /// </remarks>
        internal int Indent
        {
            get { return indent; }
            set
            {
                // The guard tests the current level, not the incoming value.
                if (indent >= 0)
                    indent = value;
            }
        }

        /// <summary>
        /// Sets the colour which subsequently added items should be placed against.
        /// This affects tables or individual rows.
        /// </summary>
        internal Color BackgroundColor
        {
            set { bgColor = value; }
            get { return bgColor; }
        }

        /// <summary>
        /// Sets the colour which subsequently added items should be placed against.
        /// This affects tables or individual rows.
        /// This sets the colour to use which is normally the color of the display surface; this is normally the
        /// colour that the eventual document uses as its background colour (e.g. Form / OutLook) so... effectively this is
        /// a transparent setting
        /// </summary>
        internal Color DefaultBackgroundColor
        {
            // The assigned value is ignored; any set resets to the sentinel, which is the only way
            // back to "no background".
            set { bgColor = TransparentBackground; }
        }
        #endregion

        #region "Dwarf Methods"

        /// <summary>
        /// Marks the beginning of a report document
        /// </summary>
        internal void StartDocument()
        {
            // The title underline is sized to the title. For example, "VLAN Details" (12 chars)
            // gets 12 '='. This is written in plain text even for HTML reports. A null title would
            // throw on .Length.
            sb.AppendLine(Environment.NewLine +
                reportTitle + Environment.NewLine +     // plain text when marking title at least
                // underline the title
                new string('=', reportTitle.Length) + Environment.NewLine + 
                Environment.NewLine);
        }

        /// <summary>
        /// Marks the end of the report document
        /// </summary>
        internal void EndDocument()
        {
            // The document ends with a single line break and no closing markup.
            Line();
        }

        /// <summary>
        /// Underlines a given header
        /// </summary>
        /// <param name="text">Header text</param>
        internal void H1(string text)
        {
            // H1 adds a blank line after its underline; H2 does not. The underline is only written
            // in Text format.
            DoHdr(text, "H1");
            DoUnderLine(text, '=');
            Line();
        }

        internal void H2(string text)
        {
            DoHdr(text, "H2");
            DoUnderLine(text, '=');
        }
        internal void H3(string text) {
            DoHdr(text, "H3");
            DoUnderLine(text, '-');
        }
        internal void H4(string text) { DoHdr(text, "H4"); }
        /// <summary>
        /// Starts a table with no application-specified background colour
        /// </summary>
        /// <param name="text">Text to use as a title</param>
        /// <param name="cols">Number of columns being displayed</param>
        /// <remarks>
        /// Using this ctor will cause the snippet object's default background colour to apply to the table
        /// </remarks>
        internal void StartTable(string text, int cols)
        {
            // In Text format the table title becomes an H3 heading. In HTML it becomes a
            // full-width first row spanning cols columns. Either way the indent rises, so every
            // StartTable must be paired with EndTable.
            switch (format) {
                case ReportFormat.Text:
                    H3(text);
                    break;
                case ReportFormat.HTML:
                    sb.AppendLine("<TABLE>" +
                        "<TR" + BGColourAttribute() + ">" +
                        "<TD colspan=\"" + cols.ToString() + "\">" + text.Trim() + "</TD></TR>");
                    break;
            }
            // Indent goes through the property setter; EndTable undoes this step.
            Indent++;
        }
        internal void StartTable(string text) { StartTable(text, 2); }

        internal void Paragraph(string text)
        {
            string[] lines;
            // Splitting on '\n' and stripping '\r' handles both CRLF and LF text. Each line is
            // trimmed, so any leading spaces of its own are replaced by the current indent.
            text = text.Trim();
            lines = text.Split('\n');
            switch (format)
            {
                case ReportFormat.Text:
                    // The pad is indent * IndentStep spaces. For example, indent 2 with IndentStep
                    // 2 gives 4 spaces.
                    string pad = new string(' ', indent * IndentStep);
                    Line();
                    foreach (string line in lines)
                        sb.AppendLine(pad + line.Replace("\r", "").Trim());
                    Line();
                    break;
                case ReportFormat.HTML:
                    StringBuilder stringPad = new StringBuilder();
                    sb.Append("<DIV>");
                    // HTML collapses ordinary spaces, so the indent is built from one &nbsp; per
                    // space instead.
                    for (int x = 0; x < (indent * IndentStep); x++)
                        stringPad.Append("&nbsp;");

                    sb.Append("<BR/>");
                    foreach (string line in lines)
                        sb.Append(stringPad.ToString() + line.Replace("\r", "").Trim() + "<BR/>");
                    sb.Append("</DIV>");
                    break;
            }
        }
        
        /// <summary>
        /// Ends a table
        /// </summary>
        internal void EndTable()
        {
            // Decremented before writing, so the closing blank line or </TABLE> sits at the outer
            // level.
            Indent--;
            switch (format)
            {
                case ReportFormat.Text:
                    Line();
                    break;
                case ReportFormat.HTML:
                    sb.AppendLine("</TABLE>");
                    break;
            }
        }
        
        /// <summary>
        /// Starts an ordered list
        /// </summary>
        /// <param name="noReset">
        /// Continue after the end of the previous list (don't reset the bullet number). 
        /// Useful when constructing a list further down in
        /// the code than the normal list initializer. In other words "make a trunk call
        /// that we satisfied"
        /// </param>
        internal void StartList(bool noReset)
        {
            //initialize the bullet number if that is necessary
            if (!noReset)
                bulletNum = 1;

            switch (format)
            {
                case ReportFormat.Text:
                    Line();
                    break;
                case ReportFormat.HTML:
                    sb.Append("<OL>");
                    break;
            }
        }

        /// <summary>
        /// Ends a list
        /// </summary>
        internal void EndList()
        {
            switch (format)
            {
                case ReportFormat.Text:
                    Line();
                    break;
                case ReportFormat.HTML:
                    sb.Append("</OL>");
                    break;
            }
        }

        /// <summary>
        /// Writes a bullet
        /// </summary>
        /// <param name="text">The bullet text</param>
        internal void Bullet(string text)
        {
            switch (format)
            {
                case ReportFormat.Text:
                    sb.AppendLine(new string(' ', indent * IndentStep) + "*  " + text);
                    break;
                case ReportFormat.HTML:
                    sb.AppendLine("<LI" + BGColourAttribute() + ">" + text + "</LI>");
                    break;
            }
        }

        /// <summary>
        /// Writes a numbered bullet
        /// </summary>
        /// <param name="text">The bullet text</param>
        internal void NumberedBullet(string text) {
            // "{0,2}" right-aligns the number in two characters, so " 9" and "10" line up. Output
            // is plain text in both formats, and the counter advances after each use.
            sb.AppendFormat(new string(' ', indent * IndentStep) 
                + "{0,2}  {1}" + Environment.NewLine, bulletNum++, text);
        }

        /// <summary>
        /// Outputs text without a trailing CRLF.
        /// This also indents at the beginning.
        /// </summary>
        /// <param name="text">The text</param>
        internal void Write(string text)
        {
            // The text is appended as-is after the indent.
            sb.Append(new string(' ', indent * IndentStep) + text);
        }

        /// <summary>
        /// Outputs text then adds a CRLF at the end
        /// </summary>
        /// <param name="text">The text</param>
        /// <remarks>
        /// For HTML I decided against adding CRLFs because then you'll see a pointless blank line. 
        /// This means that the outputs might differ widely 
        /// </remarks>
        internal void Line(string text)
        {
            // The text is appended as-is, like Write. Only the line
            // ending differs by format.
            sb.Append(new string(' ', indent * IndentStep) + text);
            switch (format) {
                case ReportFormat.Text:
                    sb.AppendLine();
                    break;
                case ReportFormat.HTML:
                    sb.Append("<BR>");
                    break;
            }
        }
        /// <summary>
        /// Outputs a CRLF
        /// </summary>
        /// <remarks>
        /// Outputs line break side-by-side with, or within a table / list in HTML or
        /// some other side-by-side or on-a-new-line-always equivalent text object in text mode.
        /// For instance a written tuple will always be on the beginning of a new line, even
        /// in text mode. This call can be used in that case to space out successive tuples.
        /// However printing a tab will keep columns in tables where text formatting aligns the text
        /// and for in-line text outputs you can use Write ( instead )
        /// </remarks>
        internal void Line()
        {
            switch(format)
            {
                case ReportFormat.HTML:
                    sb.Append("<BR>");
                    break;
                case ReportFormat.Text:
                    sb.AppendLine();
                    break;
            }
        }
         /// <summary>
        /// Writes a name-value tuple.
        /// </summary>
        /// <param name="name">Name to use</param>
        /// <param name="val">Value</param>
        /// <remarks>
        /// This method handles indenting a tuple and hopefully left-justifying the values part of the line.
        /// Use Width methods to set the width before and after using this method to test the effect on the
        /// formatting of the relevant tuples
        /// </remarks>
        internal void TupleLine(string name, object val)
        {
            switch (format) {
                case ReportFormat.Text:
                    // The name column is padded to LeftColumnWidth. For example, indent 1, step 2
                    // and "Speed" give "  Speed:" (8 chars) plus 24 spaces, so the value starts at
                    // column 33 after the separating space.
                    string namepart = string.Format(new string(' ', indent * IndentStep) + "{0}:", name);
                    string spacepart = string.Empty;
                    // ran across a place where this is -ve for whatever reason.
                    if ( namepart.Length < LeftColumnWidth )
                        spacepart = new string( ' ', LeftColumnWidth - namepart.Length);

                    sb.Append(namepart + spacepart + " " + val + Environment.NewLine);
                    break;
                case ReportFormat.HTML:
                    StringBuilder str = new StringBuilder();
                    for (int x = 0; x < (indent * IndentStep); x++)
                        str.Append("&nbsp;");
                    str.AppendFormat("{0}:", name);
                    // Padding is counted on the string including the "&nbsp;" entities, each of
                    // which counts as 6 characters here.
                    for (int y = str.ToString().Length; y < LeftColumnWidth; y++)
                        str.Append("&nbsp;");
                    // val.ToString() is called directly in HTML, while the Text branch
                    // concatenates val.
                    sb.Append(str.ToString() + val.ToString() + "<BR/>");
                    break;
            }
        }


        /// <summary>
        /// Writes a name-value tuple with the value spanning n rows starting on this one
        /// </summary>
        /// <param name="n">Number of rows to span</param>
        /// <param name="text">Text to use as the value</param>
        internal void RowSpan(int n, string text) {
            switch (format) {
                case ReportFormat.Text:
                    Line(text);
                    break;
                case ReportFormat.HTML:
                    // In Text format the row span has no meaning and the value is written as an
                    // ordinary indented line.
                    sb.AppendLine("<TR><TD ROWSPAN=\"" + n.ToString() + "\""+ BGColourAttribute() + ">" + text + "</TD></TR>");
                    break;
            }
        }
        internal void RowSpan(string text) { RowSpan(2, text); }

        /// <summary>
        /// Returns the contents of the buffer
        /// </summary>
        /// <returns>String builder buffer contents</returns>
        public override string ToString()
        {
            // Returns the buffer without clearing it, so it can be called repeatedly and returns
            // the same as EndReport.
            return sb.ToString();
        }

        /// <summary>
        /// Callback while building reports
        /// </summary>
        /// <remarks>Overload this method to insert info at the head of the report</remarks>
        public void BeginReport()
        {
            // The title goes first, then the privacy paragraph and the generation time, before any
            // caller content.
            StartDocument();
            OutputMasterItems();
        }

        /// <summary>
        /// Callback while building reports
        /// </summary>
        /// <remarks>Overload this method to insert info at the tail of the report</remarks>
        public string EndReport()
        {
            EndDocument();
            // The buffer is not reset, so calling this twice appends a second trailing break.
            return sb.ToString();
        }

        #endregion

        /// <summary>
        /// Backing Store for the output builder
        /// </summary>
        private StringBuilder sb;

        #region "Detail Methods"

        /// <summary>
        /// Writes text containing a prefix and a carriage return line feed
        /// </summary>
        /// <param name="name">Text to use</param>
        private void DoLine(string name)
        {
            // A blank line is written before each Text-format heading to separate it from the
            // preceding content.
            sb.AppendLine(Environment.NewLine + new string(' ', indent * IndentStep) + name);
        }

        private void DoUnderLine(string name, char ch) {
            if (format == ReportFormat.Text)
                sb.AppendLine(new string(' ', indent * IndentStep) + new string(ch, name.Length));
        }

        private void DoElement(string tag, string text) {
            if (format == ReportFormat.HTML)
                sb.AppendLine("<" + tag + BGColourAttribute() + ">" + text + "</" + tag + ">");
        }

        private void OpenTag(string tag) {
            if (format == ReportFormat.HTML)
                sb.Append("<" + tag + BGColourAttribute() + ">");
        }

        private void OpenTag(string tag, string fmt, params object[] p) {
            if (format == ReportFormat.HTML)
                sb.Append("<" + tag + BGColourAttribute() + string.Format(fmt, p) + ">");
        }

        private void CloseTag(string tag) {
            if (format == ReportFormat.HTML)
                sb.Append("<" + tag + "/>");
        }

        private void DoHdr(string name, string tag) {
            switch (format) {
                case ReportFormat.Text:
                    DoLine(name);
                    break;
                case ReportFormat.HTML:
                    DoElement(tag, name);
                    break;
            }
        }

        /// <summary>
        /// Spits out the background colour attribute if appropriate, or an empty string.
        /// </summary>
        /// <returns></returns>
        private string BGColourAttribute() {
            // Only an exact ARGB match with the sentinel suppresses the attribute. Otherwise alpha
            // is dropped and RGB is written as hex, e.g. red gives bgcolor="#FF0000".
            if (bgColor == TransparentBackground)
                return string.Empty;
            else
                return string.Format(" bgcolor=\"#{0}{1}{2}\"", bgColor.R.ToString("X2"), bgColor.G.ToString("X2"), bgColor.B.ToString("X2"));
        }


        /// <summary>
        /// Callback invoked while building reports in order to pass master information (such as
        /// statistics that are not report-specific) to the caller.  This method uses the ctor parameters such as
        /// format and device id to output common information at the head of any report.
        /// </summary>
        private void OutputMasterItems()
        {
            Paragraph(Velnedor.Sam.Properties.Resources.strReportPrivacy);
            // Uses local time and the current culture's long-time and short-date patterns.
            TupleLine("Report generated", DateTime.Now.ToLongTimeString() + " on " + DateTime.Now.ToShortDateString());
        }

        #endregion
    }
}
