using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Sam.Detail {
	/// <summary>
	/// Page for displaying a simple message.
	/// </summary>
	public class MessageDetail : UserControl, IReport, IHelpTopic {
		private IContainer components = null;
		private MessagePane msgPane;
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if ( disposing && ( components != null ) )
				components.Dispose();
			base.Dispose( disposing );
		}
		#region Component Designer generated code
			/// <summary>
			/// Required method for Designer support - do not modify
			/// the contents of this method with the code editor.
			/// </summary>
			private void InitializeComponent() {
				this.msgPane = new MessagePane();
				this.SuspendLayout();
				// 
				// msgPane
				// 
				this.msgPane.BackColor = System.Drawing.SystemColors.Window;
				this.msgPane.Dock = System.Windows.Forms.DockStyle.Fill;
				this.msgPane.Location = new System.Drawing.Point(0, 0);
				this.msgPane.MinimumSize = new System.Drawing.Size(320, 200);
				this.msgPane.Name = "msgPane";
				this.msgPane.Size = new System.Drawing.Size(478, 341);
				this.msgPane.TabIndex = 0;
				// 
				// MessageDetail
				// 
				this.AutoScaleDimensions = new System.Drawing.SizeF(6, 13);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.BackColor = System.Drawing.SystemColors.Control;
				this.Controls.Add(this.msgPane);
				this.Margin = new System.Windows.Forms.Padding(0);
				this.MinimumSize = new System.Drawing.Size(330, 260);
				this.Name = "MessageDetail";
				this.Size = new System.Drawing.Size(478, 341);
				this.ResumeLayout(false);
			}
		#endregion

		#region MessageDetail initializers
		/// <summary>
		/// Initializes a new instance of the MessageDetail class.
		/// </summary>
		public MessageDetail() {
			// The default page has an empty title, which passes the null check.
			this.Init(String.Empty, SystemIcons.Error, String.Empty, String.Empty);
		}

		/// <summary>
		/// Initializes a new instance of the MessageDetail class.
		/// </summary>
		/// <param name="pageTitle">Label for the node.</param>
		/// <param name="icon">Icon to use for the screen.</param>
		/// <param name="caption">Caption to display.</param>
		/// <param name="message">Message to display.</param>
		public MessageDetail( String pageTitle, Icon icon, String caption, String message ) {
			this.Init(pageTitle, icon, caption, message);
		}

		/// <summary>
		/// Initializes a new instance of the MessageDetail class.
		/// </summary>
		/// <param name="title">Label for the node.</param>
		/// <param name="icon">Icon to use for the screen.</param>
		/// <param name="caption">Caption to display.</param>
		/// <param name="message">Message to display.</param>
		private void Init( String title, Icon icon, String caption, String message ) {
			// Title is checked before any controls are built. The icon must also be non-null, or
			// ToBitmap fails after the controls exist.
			if (title == null) throw new ArgumentNullException("title");
			this.InitializeComponent();
			this.msgPane.StateImage = icon.ToBitmap();
			this.msgPane.Caption = caption;
			this.msgPane.Text = message;

			TabPage page = new TabPage(title);
			this.Dock = DockStyle.Fill;
			// The control places itself on a new tab it creates, so Page works only while that tab
			// stays its parent. Moving it to another container breaks the cast in Page.
			page.Controls.Add(this);
		}
		#endregion

		/// <summary>
		/// Gets the page's main tab.
		/// </summary>
		public TabPage Page {
			// Throws InvalidCastException if the parent is not a TabPage, and returns null once
			// the control has been removed from its tab.
			get { return (TabPage)this.Parent; }
		}

		/// <summary>
		/// Builds a report of the page's contents.
		/// </summary>
		/// <param name="rb">Builder for the report.</param>
		public void BuildReport( ReportBuilder rb ) {
			rb.H2(this.msgPane.Caption);
			rb.Paragraph(this.msgPane.Text);
		}

		/// <summary>
		/// Gets a report of the page's contents.
		/// </summary>
		/// <param name="fmt">Desired report format.</param>
		/// <returns>String containing the report.</returns>
		public String Report(ReportBuilder.ReportFormat fmt) {
			// The report's title is the tab text, which is the page title given at construction.
			ReportBuilder rb = new ReportBuilder(this.Page.Text, fmt);
			rb.BeginReport();
			this.BuildReport(rb);
			return rb.EndReport();
		}

		/// <summary>
		/// Gets the name of the topic to display within the help for this.
		/// </summary>
		public string HelpTopic {
			// An empty topic means this page has no help topic of its own.
			get { return String.Empty; }
		}
	}
}
