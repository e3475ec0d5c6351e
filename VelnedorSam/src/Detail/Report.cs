/*
 * Shows a read-only, monospaced text report for an IReport model inside its own tab page, with
 * buttons to refresh it and save it to a file and a check box to toggle line wrapping.
 * Construction runs Init, which builds the child controls and places the control in a new TabPage
 * that the Page property later returns. Report text is fetched lazily through RefreshReport: when
 * the control becomes visible with an empty text box, and again whenever Refresh is clicked. Text
 * is fetched only while a parent is set and the hidden Raw text box is checked, which it is by
 * default.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Velnedor.Sam.Properties;

namespace Velnedor.Sam.Detail
{
    // Base renderer for detail tasks
    // User control
    public class Report : UserControl, IHelpTopic
    {
        #region Data Members
        private IContainer components = null;
        private RichTextBox rawText;
        private Button save;
        private Button refresh;
        private CheckBox linewrap;
        private CheckBox textFormat;
        private SaveFileDialog saveReport;
        private SplitContainer splitContainer1;

        // Back reference to interface in model containing the report
        private IReport parentObj = null;

        #endregion

        #region Constructors
        // Constructor
        public Report()
        {
            // Must init members before the component is set
            Init(Resources.strTabPortReports);
            parentObj = null;
        }

        // Constructor
        public Report(IReport obj)
        {
            // Must init members before the component is set
            Init(Resources.strTabPortReports);
            parentObj = obj;
        }

        // Constructor
        public Report(string pageTitle)
        {
            // Must init members before the component is set
            Init(pageTitle);
        }

        // Real constructor
        private void Init(string title)
        {
            // A null title is rejected before any controls are created.
            if (title == null)
            {
                throw new ArgumentNullException("title");
            }
            InitializeComponent();
            // Each instance creates its own TabPage, and nothing keeps a reference to it, so
            // callers reach the page through the Page property, which reads it back from Parent.
            TabPage page = new TabPage(title);
            this.Dock = DockStyle.Fill;
            page.Controls.Add(this);
        }

        #endregion

        #region Component Designer generated code

        // Clean up any resources being used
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
            this.rawText = new RichTextBox();
            this.save = new Button();
            this.refresh = new Button();
            this.linewrap = new CheckBox();
            this.textFormat = new CheckBox();
            this.saveReport = new SaveFileDialog();
            this.splitContainer1 = new SplitContainer();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // rawText
            // 
            this.rawText.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.rawText.BackColor = SystemColors.Window;
            this.rawText.Cursor = Cursors.Default;
            this.rawText.Font = new Font("Courier New", 8F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.rawText.Location = new Point(3, 3);
            this.rawText.Name = "rawText";
            this.rawText.ReadOnly = true;
            this.rawText.Size = new Size(248, 225);
            this.rawText.TabIndex = 16;
            this.rawText.TabStop = false;
            this.rawText.Text = "";
            this.rawText.WordWrap = false;
            // 
            // save
            // 
            this.save.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.save.Location = new Point(98, 5);
            this.save.Name = "save";
            this.save.Size = new Size(75, 23);
            this.save.TabIndex = 4;
            this.save.Text = "Save ...";
            this.save.UseVisualStyleBackColor = true;
            this.save.Click += new EventHandler(this.save_Click);
            // 
            // refresh
            // 
            this.refresh.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.refresh.Location = new Point(17, 5);
            this.refresh.Name = "refresh";
            this.refresh.Size = new Size(75, 23);
            this.refresh.TabIndex = 3;
            this.refresh.Text = "Refresh";
            this.refresh.UseVisualStyleBackColor = true;
            this.refresh.Click += new EventHandler(this.refresh_Click);
            // 
            // linewrap
            // 
            this.linewrap.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.linewrap.AutoSize = true;
            this.linewrap.Location = new Point(3, 9);
            this.linewrap.Name = "linewrap";
            this.linewrap.Size = new Size(72, 17);
            this.linewrap.TabIndex = 1;
            this.linewrap.Text = "Line wrap";
            this.linewrap.UseVisualStyleBackColor = true;
            this.linewrap.CheckedChanged += new EventHandler(this.linewrap_CheckedChanged);
            // 
            // textFormat
            // 
            this.textFormat.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.textFormat.AutoSize = true;
            this.textFormat.Checked = true;
            this.textFormat.CheckState = CheckState.Checked;
            this.textFormat.Location = new Point(99, 176);
            this.textFormat.Name = "textFormat";
            this.textFormat.Size = new Size(68, 17);
            this.textFormat.TabIndex = 2;
            this.textFormat.Text = "Raw text";
            this.textFormat.UseVisualStyleBackColor = true;
            this.textFormat.Visible = false;
            this.textFormat.CheckedChanged += new EventHandler(this.textFormat_CheckedChanged);
            // 
            // saveReport
            // 
            this.saveReport.Filter = "Text files|*.txt";
            this.saveReport.Title = "Save report as ...";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.splitContainer1.Location = new Point(0, 228);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Panel1.Controls.Add(this.linewrap);
            this.splitContainer1.Panel2.Controls.Add(this.refresh);
            this.splitContainer1.Panel2.Controls.Add(this.save);
            this.splitContainer1.Size = new Size(253, 32);
            this.splitContainer1.SplitterDistance = 76;
            this.splitContainer1.SplitterWidth = 1;
            this.splitContainer1.TabIndex = 17;
            // 
            // Report
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Control;
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.textFormat);
            this.Controls.Add(this.rawText);
            this.Margin = new Padding(0);
            this.MinimumSize = new Size(100, 260);
            this.Name = "Report";
            this.Size = new Size(254, 260);
            this.VisibleChanged += new EventHandler(this.Report_VisibleChanged);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Properties

        // Get and set parent object
        public IReport ReportParent
        {
            get { return parentObj; }
            set { parentObj = value; }
        }
        // Get the page which is used
        public TabPage Page
        {
            // If the control has been moved into a parent that is not a TabPage, this cast throws;
            // with no parent it yields null.
            get { return (TabPage)this.Parent; }
        }
        #endregion

        #region Utility Functions

        public void RefreshReport()
        {
            this.UseWaitCursor = true;

            // With no parent, or with Raw text unchecked, the box keeps its current text, so an
            // empty box stays empty and the next visibility change tries again.
            if ((parentObj != null) && (this.textFormat.Checked))
            {
                rawText.Text = parentObj.Report(ReportBuilder.ReportFormat.Text);
            }

            this.UseWaitCursor = false;
        }
        #endregion

        #region Event Implementations

        // Refresh report
        private void refresh_Click(object sender, EventArgs e)
        {
            RefreshReport();
        }

        // Change line wrap
        private void linewrap_CheckedChanged(object sender, EventArgs e)
        {
            // Wrapping starts off because the designer sets WordWrap to false and leaves this box
            // unchecked.
            rawText.WordWrap = linewrap.Checked;
        }

        // Checked change of raw text
        private void textFormat_CheckedChanged(object sender, EventArgs e)
        {
            this.SuspendLayout();
            rawText.Visible = textFormat.Checked;
            this.ResumeLayout();
            // If becoming visble and no text ...
            if (rawText.Visible && rawText.TextLength == 0)
            {
                // Showing an empty box fetches the report, the same lazy load that
                // Report_VisibleChanged performs.
                RefreshReport();
            }
        }

        // Save report
        private void save_Click(object sender, EventArgs e)
        {
            // The filter is chosen again on every save from the current format, replacing the one
            // set in InitializeComponent.
            if (textFormat.Checked)
            {
                saveReport.Filter = "Text files|*.txt";
            }
            else
            {
                saveReport.Filter = "Browser files|*.htm";
            }
            DialogResult ret = saveReport.ShowDialog(this);
            if (ret == DialogResult.OK)
            {
                try
                {
                    // Any exception from opening or writing the chosen file is caught below and
                    // shown in a message box rather than propagated.
                    StreamWriter wr = new StreamWriter(saveReport.OpenFile());
                    if (textFormat.Checked)
                    {
                        wr.Write(rawText.Text);
                    }
                    wr.Flush();
                    wr.Close();
                    wr.Dispose();
                }
                catch (Exception except)
                {
                    MessageBox.Show(this,
                        "Unable to save the file " + Environment.NewLine
                        + "Error: " + except.Message,
                        "Error while saving file", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }
        }

        // Visibility changed - change initial report
        private void Report_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                // Only an empty box triggers a load, so switching tabs away and back does not
                // rerun the report; new data comes from the Refresh button.
                if (rawText.TextLength == 0)
                {
                    RefreshReport();
                }
            }
        }
        #endregion

        #region IHelpTopic Members

        // Make a uniform help tag for static tasks
        public string HelpTopic
        {
            get
            {
                // Every Report instance returns the same topic, whatever title its tab page has.
                return "ObjectReport";
            }
        }

        #endregion
    }
}
