/*
 * Shows a read-only Windows Forms page of MAC transmit and receive counters for one port. The
 * port-id constructor rejects zero, stores the id and refreshes at once. OnRefresh moves itself
 * onto the UI thread when needed, looks the port up on the target by id, and writes each counter
 * through Node.CommaNumber into its label. The parameterless constructor leaves the id at zero, so
 * its refreshes do nothing.
 */
namespace Velnedor.Sam
{
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using Velnedor.Efx;

    public class StatisticsMacPage: StatisticsPage
    {
        /// <summary>
        /// Zero means no port is bound, and OnRefresh returns at once.
        /// </summary>
        ulong _portId = 0;
        private IContainer components;
        private Label txPackets;
        private Label txBroadcastPackets;
        private Label txMulticastPackets;
        private Label txUnicastPackets;
        private Label txErrors;
        private Label txPausePackets;
        private Label txBytes;
        private Label rxErrors;
        private Label rxPausePackets;
        private Label rxBroadcastPackets;
        private Label rxMulticastPackets;
        private Label rxUnicastPackets;
        private Label rxBytes;
        private Label rxPackets;
        private Label rxDrops;
        private Label rxFcsErrors;
        private ToolTip toolTip;
        private Label label5;

        public StatisticsMacPage()
        {
            this.InitializeComponent();
        }

        public StatisticsMacPage(EfxTarget target, NodeBase node, System.Windows.Forms.TabControl tab, ulong portId):
            base(target, node, tab, "MAC", -1) 
        {
	    	// Must run before OnRefresh below, which writes into the labels this creates.
	    	this.InitializeComponent(); 

            if (portId == 0)
            {
                throw new System.ArgumentOutOfRangeException("port id cannot be 0");
            }
            this._portId = portId;
            this.OnRefresh();
        }

        protected override void OnRefresh()
        {
            if (_portId == 0) { return; }
            if (this.InvokeRequired)
            {
                // The queued call returns without waiting and reruns every check on the UI thread.
                this.BeginInvoke(new MethodInvoker(this.OnRefresh));
                return;
            }

            Port port = Target.FindPortById(_portId);
            // An unknown id leaves the labels showing their previous text.
            if (port == null)
            {
                return;
            }
            txBytes.Text = Node.CommaNumber(port.MacTxOctets);
            txPackets.Text = Node.CommaNumber(port.MacTxPkts);
            txUnicastPackets.Text = Node.CommaNumber(port.MacTxUnicastPkts);
            txBroadcastPackets.Text = Node.CommaNumber(port.MacTxBroadcastPkts);
            txMulticastPackets.Text = Node.CommaNumber(port.MacTxMulticastPkts);
            txPausePackets.Text = Node.CommaNumber(port.MacTxPausePkts);
            txErrors.Text = Node.CommaNumber(port.MacTxErrors);

            rxBytes.Text = Node.CommaNumber(port.MacRxOctets);
            rxPackets.Text = Node.CommaNumber(port.MacRxPkts);
            rxUnicastPackets.Text = Node.CommaNumber(port.MacRxUnicastPkts);
            rxBroadcastPackets.Text = Node.CommaNumber(port.MacRxBroadcastPkts);
            rxMulticastPackets.Text = Node.CommaNumber(port.MacRxMulticastPkts);
            rxPausePackets.Text = Node.CommaNumber(port.MacRxPausePkts);
            rxErrors.Text = Node.CommaNumber(port.MacRxErrors);
            rxFcsErrors.Text = Node.CommaNumber(port.MacRxFcsErrors);

            // rxDrops is hidden in InitializeComponent but is still updated here.
            rxDrops.Text = Node.CommaNumber(port.MacRxDropEvents);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                // The ToolTip is owned by components, so it is released here too.
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Places Transmit and Receive group boxes, each 268 by 223, side by side at x 3 and 277,
        /// with right-aligned value labels at x 132.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.txErrors = new Label();
            this.txPausePackets = new Label();
            this.txBroadcastPackets = new Label();
            this.txMulticastPackets = new Label();
            this.txUnicastPackets = new Label();
            this.txBytes = new Label();
            this.txPackets = new Label();
            this.rxDrops = new Label();
            this.rxFcsErrors = new Label();
            this.rxErrors = new Label();
            this.rxPausePackets = new Label();
            this.rxBroadcastPackets = new Label();
            this.rxMulticastPackets = new Label();
            this.rxUnicastPackets = new Label();
            this.rxBytes = new Label();
            this.rxPackets = new Label();
            this.toolTip = new ToolTip(this.components);
            this.label5 = new Label();
            GroupBox txGroup = new GroupBox();
            Label label16 = new Label();
            Label label14 = new Label();
            Label label4 = new Label();
            Label label3 = new Label();
            Label label17 = new Label();
            Label label2 = new Label();
            Label label1 = new Label();
            GroupBox groupBox1 = new GroupBox();
            Label label28 = new Label();
            Label label25 = new Label();
            Label label6 = new Label();
            Label label8 = new Label();
            Label label20 = new Label();
            Label label21 = new Label();
            Label label22 = new Label();
            Label label23 = new Label();
            Label label24 = new Label();
            txGroup.SuspendLayout();
            groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // txGroup
            // 
            txGroup.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            txGroup.Controls.Add(this.txErrors);
            txGroup.Controls.Add(label16);
            txGroup.Controls.Add(this.txPausePackets);
            txGroup.Controls.Add(label14);
            txGroup.Controls.Add(this.txBroadcastPackets);
            txGroup.Controls.Add(this.txMulticastPackets);
            txGroup.Controls.Add(this.txUnicastPackets);
            txGroup.Controls.Add(this.txBytes);
            txGroup.Controls.Add(this.txPackets);
            txGroup.Controls.Add(label4);
            txGroup.Controls.Add(label3);
            txGroup.Controls.Add(label17);
            txGroup.Controls.Add(label2);
            txGroup.Controls.Add(label1);
            txGroup.Location = new System.Drawing.Point(3, 3);
            txGroup.Name = "txGroup";
            txGroup.Size = new System.Drawing.Size(268, 223);
            txGroup.TabIndex = 0;
            txGroup.TabStop = false;
            txGroup.Text = "Transmit";
            // 
            // txErrors
            // 
            this.txErrors.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.txErrors.Location = new System.Drawing.Point(132, 146);
            this.txErrors.Name = "txErrors";
            this.txErrors.Size = new System.Drawing.Size(122, 13);
            this.txErrors.TabIndex = 5;
            this.txErrors.TextAlign = ContentAlignment.TopRight;
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new System.Drawing.Point(84, 146);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(37, 13);
            label16.TabIndex = 4;
            label16.Text = "Errors:";
            label16.TextAlign = ContentAlignment.TopRight;
            // 
            // txPausePackets
            // 
            this.txPausePackets.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.txPausePackets.Location = new System.Drawing.Point(132, 121);
            this.txPausePackets.Name = "txPausePackets";
            this.txPausePackets.Size = new System.Drawing.Size(122, 13);
            this.txPausePackets.TabIndex = 3;
            this.txPausePackets.TextAlign = ContentAlignment.TopRight;
            this.toolTip.SetToolTip(this.txPausePackets, "Pause packets are sent when a receiver is being overloaded.  The packet requests that the sender stops sending for some period of time (specified in the pause packet).");
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(40, 121);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(81, 13);
            label14.TabIndex = 2;
            label14.Text = "Pause packets:";
            label14.TextAlign = ContentAlignment.TopRight;
            this.toolTip.SetToolTip(label14, "Pause packets are sent when a receiver is being overloaded.  The packet requests that the sender stops sending for some period of time (specified in the pause packet).");
            // 
            // txBroadcastPackets
            // 
            this.txBroadcastPackets.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.txBroadcastPackets.Location = new System.Drawing.Point(132, 102);
            this.txBroadcastPackets.Name = "txBroadcastPackets";
            this.txBroadcastPackets.Size = new System.Drawing.Size(122, 13);
            this.txBroadcastPackets.TabIndex = 1;
            this.txBroadcastPackets.TextAlign = ContentAlignment.TopRight;
            // 
            // txMulticastPackets
            // 
            this.txMulticastPackets.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.txMulticastPackets.Location = new System.Drawing.Point(132, 83);
            this.txMulticastPackets.Name = "txMulticastPackets";
            this.txMulticastPackets.Size = new System.Drawing.Size(122, 13);
            this.txMulticastPackets.TabIndex = 1;
            this.txMulticastPackets.TextAlign = ContentAlignment.TopRight;
            // 
            // txUnicastPackets
            // 
            this.txUnicastPackets.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.txUnicastPackets.Location = new System.Drawing.Point(132, 64);
            this.txUnicastPackets.Name = "txUnicastPackets";
            this.txUnicastPackets.Size = new System.Drawing.Size(122, 13);
            this.txUnicastPackets.TabIndex = 1;
            this.txUnicastPackets.TextAlign = ContentAlignment.TopRight;
            // 
            // txBytes
            // 
            this.txBytes.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.txBytes.Location = new System.Drawing.Point(132, 20);
            this.txBytes.Name = "txBytes";
            this.txBytes.Size = new System.Drawing.Size(122, 13);
            this.txBytes.TabIndex = 1;
            this.txBytes.TextAlign = ContentAlignment.TopRight;
            // 
            // txPackets
            // 
            this.txPackets.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.txPackets.Location = new System.Drawing.Point(132, 45);
            this.txPackets.Name = "txPackets";
            this.txPackets.Size = new System.Drawing.Size(122, 13);
            this.txPackets.TabIndex = 1;
            this.txPackets.TextAlign = ContentAlignment.TopRight;
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(22, 102);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(99, 13);
            label4.TabIndex = 0;
            label4.Text = "Broadcast packets:";
            label4.TextAlign = ContentAlignment.TopRight;
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(28, 83);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(93, 13);
            label3.TabIndex = 0;
            label3.Text = "Multicast packets:";
            label3.TextAlign = ContentAlignment.TopRight;
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new System.Drawing.Point(59, 20);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(62, 13);
            label17.TabIndex = 0;
            label17.Text = "Total bytes:";
            label17.TextAlign = ContentAlignment.TopRight;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(34, 64);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(87, 13);
            label2.TabIndex = 0;
            label2.Text = "Unicast packets:";
            label2.TextAlign = ContentAlignment.TopRight;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(46, 45);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(75, 13);
            label1.TabIndex = 0;
            label1.Text = "Total packets:";
            label1.TextAlign = ContentAlignment.TopRight;
            // 
            // groupBox1
            // 
            groupBox1.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            groupBox1.Controls.Add(this.rxDrops);
            groupBox1.Controls.Add(label28);
            groupBox1.Controls.Add(this.rxFcsErrors);
            groupBox1.Controls.Add(label25);
            groupBox1.Controls.Add(this.rxErrors);
            groupBox1.Controls.Add(label6);
            groupBox1.Controls.Add(this.rxPausePackets);
            groupBox1.Controls.Add(label8);
            groupBox1.Controls.Add(this.rxBroadcastPackets);
            groupBox1.Controls.Add(this.rxMulticastPackets);
            groupBox1.Controls.Add(this.rxUnicastPackets);
            groupBox1.Controls.Add(this.rxBytes);
            groupBox1.Controls.Add(this.rxPackets);
            groupBox1.Controls.Add(label20);
            groupBox1.Controls.Add(label21);
            groupBox1.Controls.Add(label22);
            groupBox1.Controls.Add(label23);
            groupBox1.Controls.Add(label24);
            groupBox1.Location = new System.Drawing.Point(277, 3);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(268, 223);
            groupBox1.TabIndex = 6;
            groupBox1.TabStop = false;
            groupBox1.Text = "Receive";
            // 
            // rxDrops
            // 
            this.rxDrops.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.rxDrops.Location = new System.Drawing.Point(132, 184);
            this.rxDrops.Name = "rxDrops";
            this.rxDrops.Size = new System.Drawing.Size(122, 13);
            this.rxDrops.TabIndex = 7;
            this.rxDrops.TextAlign = ContentAlignment.TopRight;
            this.toolTip.SetToolTip(this.rxDrops, "Packets are dropped when there is not enough resource available to handle them.  This may indicate overload.");
            this.rxDrops.Visible = false;
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.Location = new System.Drawing.Point(83, 184);
            label28.Name = "label28";
            label28.Size = new System.Drawing.Size(38, 13);
            label28.TabIndex = 6;
            label28.Text = "Drops:";
            label28.TextAlign = ContentAlignment.TopRight;
            this.toolTip.SetToolTip(label28, "Packets are dropped when there is not enough resource available to handle them.  This may indicate overload.");
            label28.Visible = false;
            // 
            // rxFcsErrors
            // 
            this.rxFcsErrors.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.rxFcsErrors.Location = new System.Drawing.Point(132, 165);
            this.rxFcsErrors.Name = "rxFcsErrors";
            this.rxFcsErrors.Size = new System.Drawing.Size(122, 13);
            this.rxFcsErrors.TabIndex = 5;
            this.rxFcsErrors.TextAlign = ContentAlignment.TopRight;
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.Location = new System.Drawing.Point(61, 165);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(60, 13);
            label25.TabIndex = 4;
            label25.Text = "FCS Errors:";
            label25.TextAlign = ContentAlignment.TopRight;
            // 
            // rxErrors
            // 
            this.rxErrors.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.rxErrors.Location = new System.Drawing.Point(132, 146);
            this.rxErrors.Name = "rxErrors";
            this.rxErrors.Size = new System.Drawing.Size(122, 13);
            this.rxErrors.TabIndex = 5;
            this.rxErrors.TextAlign = ContentAlignment.TopRight;
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(84, 146);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(37, 13);
            label6.TabIndex = 4;
            label6.Text = "Errors:";
            label6.TextAlign = ContentAlignment.TopRight;
            // 
            // rxPausePackets
            // 
            this.rxPausePackets.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.rxPausePackets.Location = new System.Drawing.Point(132, 121);
            this.rxPausePackets.Name = "rxPausePackets";
            this.rxPausePackets.Size = new System.Drawing.Size(122, 13);
            this.rxPausePackets.TabIndex = 3;
            this.rxPausePackets.TextAlign = ContentAlignment.TopRight;
            this.toolTip.SetToolTip(this.rxPausePackets, "Pause packets are sent when a receiver is being overloaded.  The packet requests that the sender stops sending for some period of time (specified in the pause packet).");
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(40, 121);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(81, 13);
            label8.TabIndex = 2;
            label8.Text = "Pause packets:";
            label8.TextAlign = ContentAlignment.TopRight;
            this.toolTip.SetToolTip(label8, "Pause packets are sent when a receiver is being overloaded.  The packet requests that the sender stops sending for some period of time (specified in the pause packet).");
            // 
            // rxBroadcastPackets
            // 
            this.rxBroadcastPackets.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.rxBroadcastPackets.Location = new System.Drawing.Point(132, 102);
            this.rxBroadcastPackets.Name = "rxBroadcastPackets";
            this.rxBroadcastPackets.Size = new System.Drawing.Size(122, 13);
            this.rxBroadcastPackets.TabIndex = 1;
            this.rxBroadcastPackets.TextAlign = ContentAlignment.TopRight;
            // 
            // rxMulticastPackets
            // 
            this.rxMulticastPackets.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.rxMulticastPackets.Location = new System.Drawing.Point(132, 83);
            this.rxMulticastPackets.Name = "rxMulticastPackets";
            this.rxMulticastPackets.Size = new System.Drawing.Size(122, 13);
            this.rxMulticastPackets.TabIndex = 1;
            this.rxMulticastPackets.TextAlign = ContentAlignment.TopRight;
            // 
            // rxUnicastPackets
            // 
            this.rxUnicastPackets.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.rxUnicastPackets.Location = new System.Drawing.Point(132, 64);
            this.rxUnicastPackets.Name = "rxUnicastPackets";
            this.rxUnicastPackets.Size = new System.Drawing.Size(122, 13);
            this.rxUnicastPackets.TabIndex = 1;
            this.rxUnicastPackets.TextAlign = ContentAlignment.TopRight;
            // 
            // rxBytes
            // 
            this.rxBytes.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.rxBytes.Location = new System.Drawing.Point(132, 20);
            this.rxBytes.Name = "rxBytes";
            this.rxBytes.Size = new System.Drawing.Size(122, 13);
            this.rxBytes.TabIndex = 1;
            this.rxBytes.TextAlign = ContentAlignment.TopRight;
            // 
            // rxPackets
            // 
            this.rxPackets.Anchor = (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right;
            this.rxPackets.Location = new System.Drawing.Point(132, 45);
            this.rxPackets.Name = "rxPackets";
            this.rxPackets.Size = new System.Drawing.Size(122, 13);
            this.rxPackets.TabIndex = 1;
            this.rxPackets.TextAlign = ContentAlignment.TopRight;
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new System.Drawing.Point(22, 102);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(99, 13);
            label20.TabIndex = 0;
            label20.Text = "Broadcast packets:";
            label20.TextAlign = ContentAlignment.TopRight;
            // 
            // label21
            // 
            label21.AutoSize = true;
            label21.Location = new System.Drawing.Point(28, 83);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(93, 13);
            label21.TabIndex = 0;
            label21.Text = "Multicast packets:";
            label21.TextAlign = ContentAlignment.TopRight;
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new System.Drawing.Point(59, 20);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(62, 13);
            label22.TabIndex = 0;
            label22.Text = "Total bytes:";
            label22.TextAlign = ContentAlignment.TopRight;
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Location = new System.Drawing.Point(34, 64);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(87, 13);
            label23.TabIndex = 0;
            label23.Text = "Unicast packets:";
            label23.TextAlign = ContentAlignment.TopRight;
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.Location = new System.Drawing.Point(46, 45);
            label24.Name = "label24";
            label24.Size = new System.Drawing.Size(75, 13);
            label24.TabIndex = 0;
            label24.Text = "Total packets:";
            label24.TextAlign = ContentAlignment.TopRight;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 284);
            this.label5.Margin = new Padding(3, 0, 3, 3);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(185, 13);
            this.label5.TabIndex = 7;
            this.label5.Text = "Note: these statistics cannot be reset.";
            // 
            // StatisticsMacPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.label5);
            this.Controls.Add(groupBox1);
            this.Controls.Add(txGroup);
            this.Name = "StatisticsMacPage";
            txGroup.ResumeLayout(false);
            txGroup.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
