/*
 * Shows a port's MAC error counters in two side-by-side lists, transmit on the left and receive on
 * the right, and turns their rows into a report. Construction builds the controls and places this
 * control, docked to fill, inside a new tab page that Page returns. UpdateDisplay refills both
 * lists from an EFX_MacXmac. While the control is hidden it stores the object in _mac instead, and
 * OnVisibleChanged does the work once the control is shown. BuildReport reads the rows back from
 * the lists, so a report reflects what was last displayed and not any pending data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam.Detail
{
    public class PortError : UserControl, IReport, IHelpTopic
    {
        private System.ComponentModel.IContainer components;
        private SamListView txDetailList;
        private SamListView rxDetailList;
        private System.Windows.Forms.Label rxLabel;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;

        /// <summary>
        /// Stripe colours for alternating rows. rxBgIdx and txBgIdx hold the next index into this
        /// array for each list and are reset to 0 on every refill, so both lists start with White.
        /// </summary>
        private readonly Color[] bgcs = { Color.White, Color.WhiteSmoke };
        private int rxBgIdx;
        private int txBgIdx;

        /// <summary>
        /// Latest counters received while the control was hidden; null means no refresh is pending.
        /// </summary>
        private EFX_MacXmac _mac;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PortError));
            System.Windows.Forms.RichTextBox richTextBox3;
            System.Windows.Forms.Label label1;
            System.Windows.Forms.ColumnHeader columnHeader1;
            System.Windows.Forms.ColumnHeader columnHeader2;
            System.Windows.Forms.ColumnHeader columnHeader5;
            System.Windows.Forms.ColumnHeader columnHeader6;
            this.rxLabel = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            richTextBox3 = new System.Windows.Forms.RichTextBox();
            label1 = new System.Windows.Forms.Label();
            columnHeader1 = new System.Windows.Forms.ColumnHeader();
            columnHeader2 = new System.Windows.Forms.ColumnHeader();
            columnHeader5 = new System.Windows.Forms.ColumnHeader();
            columnHeader6 = new System.Windows.Forms.ColumnHeader();
            this.rxDetailList = new SamListView();
            this.txDetailList = new SamListView();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // richTextBox3
            // 
            richTextBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            richTextBox3.BackColor = System.Drawing.Color.LightYellow;
            richTextBox3.Cursor = System.Windows.Forms.Cursors.Default;
            richTextBox3.Location = new System.Drawing.Point(3, 210);
            richTextBox3.Name = "richTextBox3";
            richTextBox3.ReadOnly = true;
            richTextBox3.Size = new System.Drawing.Size(297, 131);
            richTextBox3.TabIndex = 16;
            richTextBox3.TabStop = false;
            richTextBox3.Text = resources.GetString("richTextBox3.Text");
            // 
            // label1
            // 
            label1.Location = new System.Drawing.Point(3, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(77, 19);
            label1.TabIndex = 17;
            label1.Text = "Transmit Errors";
            label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rxLabel
            // 
            this.rxLabel.Location = new System.Drawing.Point(154, 0);
            this.rxLabel.Name = "rxLabel";
            this.rxLabel.Size = new System.Drawing.Size(77, 19);
            this.rxLabel.TabIndex = 17;
            this.rxLabel.Text = "Receive Errors";
            this.rxLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // columnHeader1
            // 
            columnHeader1.Text = "Name";
            columnHeader1.Width = 160;
            // 
            // columnHeader2
            // 
            columnHeader2.Text = "Value";
            columnHeader2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            columnHeader2.Width = 40;
            // 
            // columnHeader5
            // 
            columnHeader5.Text = "Name";
            columnHeader5.Width = 160;
            // 
            // columnHeader6
            // 
            columnHeader6.Text = "Value";
            columnHeader6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            columnHeader6.Width = 40;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.rxDetailList, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.txDetailList, 0, 1);
            this.tableLayoutPanel1.Controls.Add(label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.rxLabel, 1, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 9.793815F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 90.20618F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(303, 204);
            this.tableLayoutPanel1.TabIndex = 18;
            // 
            // rxDetailList
            // 
            this.rxDetailList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.rxDetailList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader1,
            columnHeader2});
            this.rxDetailList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.rxDetailList.Location = new System.Drawing.Point(154, 22);
            this.rxDetailList.Name = "rxDetailList";
            this.rxDetailList.NoImages = true;
            this.rxDetailList.Scrollable = false;
            this.rxDetailList.Size = new System.Drawing.Size(146, 179);
            this.rxDetailList.TabIndex = 2;
            this.rxDetailList.UseCompatibleStateImageBehavior = false;
            this.rxDetailList.View = System.Windows.Forms.View.Details;
            this.rxDetailList.SizeChanged += new EventHandler(this.detailList_Resize);
            // 
            // txDetailList
            // 
            this.txDetailList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txDetailList.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            columnHeader5,
            columnHeader6});
            this.txDetailList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.txDetailList.Location = new System.Drawing.Point(3, 22);
            this.txDetailList.Name = "txDetailList";
            this.txDetailList.NoImages = true;
            this.txDetailList.Scrollable = false;
            this.txDetailList.Size = new System.Drawing.Size(145, 179);
            this.txDetailList.TabIndex = 1;
            this.txDetailList.UseCompatibleStateImageBehavior = false;
            this.txDetailList.View = System.Windows.Forms.View.Details;
            this.txDetailList.SizeChanged += new EventHandler(this.detailList_Resize);
            // 
            // PortError
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(richTextBox3);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.MinimumSize = new System.Drawing.Size(100, 260);
            this.Name = "PortError";
            this.Size = new System.Drawing.Size(303, 344);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        public PortError() {
            Init("Errors");
        }

        public PortError(string pageTitle) {
            Init(pageTitle);
        }

        /// <summary>
        /// The title is checked before any control is built, so a null title throws before anything
        /// is created.
        /// </summary>
        private void Init(string title) {
            if (title == null) {
                throw new ArgumentNullException("title");
            }

            InitializeComponent();
            TabPage p = new TabPage(title);
            Dock = DockStyle.Fill;
            p.Controls.Add(this);
        }

        private void AddRxLine(string name, object val) {
            // The stripe index advances even when the row is skipped for an empty value, so a
            // row's colour follows its fixed position in the list. For example, if the first line
            // is skipped, the first row actually shown gets WhiteSmoke.
            int bgIdx = rxBgIdx;
            rxBgIdx = ++rxBgIdx % bgcs.Length;
            if (val.ToString().Length > 0) {
                ListViewItem li = new ListViewItem(new string[] { name, val.ToString() });
                li.BackColor = bgcs[bgIdx];
                rxDetailList.Items.Add(li);
            }
        }

        /// <summary>
        /// Uses the same striping and empty-value skip as AddRxLine, applied to the transmit list.
        /// </summary>
        private void AddTxLine(string name, object val) {
            int bgIdx = txBgIdx;
            txBgIdx = ++txBgIdx % bgcs.Length;
            if (val.ToString().Length > 0) {
                ListViewItem li = new ListViewItem(new string[] { name, val.ToString() });
                li.BackColor = bgcs[bgIdx];
                txDetailList.Items.Add(li);
            }
        }

        private void detailList_Resize(object sender, EventArgs e) {
            ListView l = (ListView)sender;
            // The name column gets four fifths of the client width less 4, and the value column
            // gets the remaining fifth. For a width of 146, rw is 116, so the columns become 112
            // and 30, a total of the width minus 4.
            int rw = (l.ClientRectangle.Width * 4) / 5;
            l.SuspendLayout();
            // Zeroing the value column first keeps the two columns' total within the client width
            // while the name column is widened.
            l.Columns[1].Width = 0;
            l.Columns[0].Width = rw - 4;
            l.Columns[1].Width = l.ClientRectangle.Width - rw;
            l.ResumeLayout();
        }

        public System.Windows.Forms.TabPage Page {
            get {
                // The cast fails if the control has been moved to a parent that is not a TabPage;
                // a null Parent gives null.
                return (TabPage)Parent;
            }
        }

        protected override void OnVisibleChanged(EventArgs e) {
            base.OnVisibleChanged(e);
            if (Visible && _mac != null) {
                // If we are becoming visible and we have a pending request to update the display, then we must
                // do so now, because we ignored the request earlier, because we weren't visible.
                UpdateDisplay(_mac);
                _mac = null;
            }
        }

        public void UpdateDisplay(EFX_MacXmac mac) {
            // A null object is ignored and leaves any pending set untouched.
            if (mac == null) {
                return;
            }
            if (!Visible) {
                _mac = mac;
                return;
            }

            txDetailList.BeginUpdate();
            txDetailList.Items.Clear();
            rxDetailList.BeginUpdate();
            rxDetailList.Items.Clear();
            rxBgIdx = 0;
            txBgIdx = 0;
            AddRxLine("Packets with an FCS error", mac.RxFcsErrorPkts);
            AddRxLine("Undersize packets with FCS error", mac.RxUndersizeFcsErrorPkts);
            AddRxLine("Undersize packets", mac.RxUndersizePkts);
            AddRxLine("Oversize packets", mac.RxOversizePkts);
            AddRxLine("Packets with a length error", mac.RxLengthError);
            AddRxLine("Jabber packets", mac.RxJabberPkts);
            AddRxLine("Alignment error", mac.RxAlignError);
            AddRxLine("Symbol error", mac.RxSymbolError);
            AddTxLine("IP source error", mac.TxIpSrcErrPkts);
            AddTxLine("MAC source error", mac.TxMacSrcErrPkts);
            AddTxLine("Oversize packets", mac.TxOversizePkts);
            AddTxLine("Undersize packets", mac.TxUndersizePkts);
            txDetailList.EndUpdate();
            rxDetailList.EndUpdate();
        }

        /// <summary>
        /// Rows are read from the lists, so values skipped as empty are absent from the report too.
        /// Each row's name and value become one tuple line.
        /// </summary>
        public void BuildReport(ReportBuilder rb) {
            rb.H2("Network Adapter Error Analysis");
            rb.StartTable("Transmission");
            foreach (ListViewItem li in txDetailList.Items) {
                rb.TupleLine(li.SubItems[0].Text, li.SubItems[1].Text);
            }
            rb.EndTable();
            rb.StartTable("Reception");
            foreach (ListViewItem li in rxDetailList.Items) {
                rb.TupleLine(li.SubItems[0].Text, li.SubItems[1].Text);
            }
            rb.EndTable();
        }

        public string Report(ReportBuilder.ReportFormat fmt) {
            ReportBuilder rb = new ReportBuilder("Network Adapter Errors", fmt);
            // BeginReport must come before the body, and EndReport returns the finished text.
            rb.BeginReport();
            BuildReport(rb);
            return rb.EndReport();
        }

        public string HelpTopic {
            get {
                return "PortError";
            }
        }
    }
}
