using System;
using System.Drawing;
using System.Windows.Forms;
using EFX = Velnedor.WMI.EFX;

namespace Velnedor.Sam
{
    /// <summary>
    /// This class holds a description of the VLAN tab pages.
    /// </summary>
    /// <remarks>
    /// The constructors for the tabs make sure the object you passed them matches up with the type the tab was intended to 
    /// hold... meaning no danger of making a bad VLAN or ftgroup, assuming that the relevant health object is the right
    /// type of object to display for that tab page.
    /// </remarks>
    internal class VlanDetailPage : DetailPageBase, IReport
    {
        #region Designer

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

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

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "VlanDetailPage";
            this.Size = new System.Drawing.Size(515, 377);
            this.ResumeLayout(false);
        }

        #endregion

        #region Initialization

        internal VlanDetailPage() { Init(null, null, null, false, default(EFX.EFX_PortGroup.GroupTypeEnum)); }

        /// <summary>
        /// Constructor for a VLAN detail page
        /// </summary>
        /// <param name="vl">VLAN that the detail page is connected to</param>
        /// <param name="pp">Physical port attached to the VLAN, if any</param>
        /// <param name="name">Name to be used in the tab title</param>
        /// <param name="local">True when the host is the local machine</param>
        /// <param name="type">Type of the group the VLAN belongs to</param>
        internal VlanDetailPage(Vlan vl, PhysicalPort pp, string name, bool local, 
			EFX.EFX_PortGroup.GroupTypeEnum type) : base(vl.Root) {
            Init(vl, pp, name, local, type);
        }

        private void Init(Vlan vl, PhysicalPort pp, string name, bool local,
			EFX.EFX_PortGroup.GroupTypeEnum type) {
            if (vl == null)
                throw new ArgumentNullException("vl");
            if (name == null)
                throw new ArgumentNullException("name");
            // A fault-tolerant group's VLAN is not tied to a single port. Its health is read from
            // the group's stats in UpdateDisplay.
            if (type == EFX.EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup && pp != null)
                throw new ArgumentException("For a Fault Tolerant Group you must not give a port");

            InitializeComponent();

            _nodeName = name;
            _isLocal = local;
            _vl = vl;
            _pp = pp;            
            _type = type;
        }

        #endregion

        #region Construction

		protected override void ConstructTabPages() {
            // Once the root is shutting down, no tab pages are created.
            if (_vl.Root.ShuttingDown)
                return;

            // This settings instance is not read further in this method.
            Properties.Settings s = new Velnedor.Sam.Properties.Settings();

            BeginConstructTabPages();

            // missing port -- host doesn't have a network adapter attached to a VLAN.  We can't display
            // quite a lot of stuff - different message at the top.

            if (_pp == null && _vl.Group.GroupType == EFX.EFX_PortGroup.GroupTypeEnum._VlanGroup) {
                if (_missingPort == null) {
                    _missingPort = new Detail.MessageDetail("Problem", SystemIcons.Exclamation,
                        "Network adapter not configured",
                        "The host does not have a network adapter associated with this VLAN.  As a result the VLAN cannot send or " +
                        "receive network traffic and some of the tabs cannot be displayed.  If this problem persists, please:\r\n\r\n" +
                        " 1. Select the Report tab (above) and press \"Refresh\"\r\n" +
                        " 2. Save a copy of the report\r\n" +
                        " 3. Delete this VLAN\r\n" +
                        " 4. Re-create the VLAN using the details in the saved report.");
                    // Inserted at index 0 so the warning is the first tab while the port is
                    // missing.
                    AddTabPage(0, _missingPort.Page);
                }
            }
            else if (_missingPort != null) {
                // The port has since appeared, so the warning tab is dropped and may be recreated
                // if the port goes away again.
                RemoveTabPage(_missingPort.Page);
                _missingPort = null;
            }

            if (_health == null) {
                // Also inserted at index 0, so on a first build with no port it ends up ahead of
                // the warning tab.
                _health = new Detail.Health(_vl, Properties.Resources.strTabPortHealth, 10000u, 10000u);
                AddTabPage(0, _health.Page);
            }

			if (_vlanDetail == null) {
				_vlanDetail = new Detail.VlanDetail(_vl);
				AddTabPage(_vlanDetail.Page);
			}

			if (_settings == null) {
				_settings = new Detail.VlanSettings(_vl);
				AddTabPage(_settings.Page);
			}

            if (_expertCtrl == null) {
                _expertCtrl = new Detail.Features(_vl);
                // Index 2 places the features tab among the first pages rather than at the end.
                AddTabPage(2, _expertCtrl.Page);
            }

            EndConstructTabPages();
		}

        #endregion Construction

        #region Reporting

        /// <summary>
        /// The features tab is not included in the report. The tab order here fixes the section
        /// order of the report.
        /// </summary>
        public void BuildReport(ReportBuilder rb) {
            // Intentionally omits the host container tab (there's no point)
            if (_missingPort != null)
                _missingPort.BuildReport(rb);

            if (_health != null)
                _health.BuildReport(rb);

            if (_vlanDetail != null)
                _vlanDetail.BuildReport(rb);

            if (_settings != null)
                _settings.BuildReport(rb);

            BuildObjectReport(rb);
        }

        public string Report(ReportBuilder.ReportFormat fmt) {
            ReportBuilder rb = new ReportBuilder("VLAN Details", fmt);
            rb.BeginReport();
            this.BuildReport(rb);
            return rb.EndReport();
        }
        #endregion Reporting
        /// <summary>
        /// Whether the tab page is visible to the user
        /// </summary>
        /// <param name="e">True to display</param>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // Applies the last update that arrived while the page was hidden, then clears it so it
            // runs only once.
            if (this.Visible && _wos != null) {
                UpdateDisplay(_stats, _wos, false);
                _wos = null;
                _stats = null;
            }
        }

        #region Update
        /// <summary>
        /// This updates the displays of the all of the contained tabs, including the expert
        /// </summary>
        /// <param name="stats">Value of the instance's Stats property</param>
        /// <param name="wos">Associativity object</param>
        /// <param name="force">Force update of tabs which may have ongoing activities such as the expert tab</param> 
        internal void UpdateDisplay(InterfaceStats stats, WmiObjectSet wos, bool force) {
            // While hidden or blocked, only the latest stats and set are kept; earlier deferred
            // updates are overwritten.
            if((!Visible) || base.BlockUpdateDisplay) {
                _wos = wos;
                _stats = stats;
                return;
            }

            if (wos == null)
                return;

            // this holder should be updated all the time by the nic when there are ports...
            if (_health == null && _pp != null) {
                // The health tab can be missing on a first call, so the tab pages are built here
                // once a port exists.
                ConstructTabPages();
            }

            // health of VLAN is sum of health of all adapters
            if (_health != null) {
                // For a fault-tolerant group, health comes from the group's aggregate stats.
                // Otherwise it needs both the interface stats and the port, and is skipped if
                // either is null.
                if(_vl.Group.GroupType == EFX.EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup ) {
                    _health.UpdateDisplay(stats, _vl.Group.Stats);
                } else {
                    if (stats != null && _pp != null)
                        _health.UpdateDisplay(stats, _pp.Stats);
                }
            }

            if (_vlanDetail != null)
                _vlanDetail.UpdateDisplay(wos, force);

            if (_settings != null)
                _settings.UpdateDisplay(force);

            UpdateObjectDisplay(wos);

			if (_expertCtrl != null)
                _expertCtrl.UpdateDisplay(force);
        }
        #endregion

        #region Private Members
        private const int ConfigTabIdx = 2;

        private bool _isLocal;
        private string _nodeName;
        #region Tab Page Pointers
        private Detail.VlanSettings _settings;
        private Detail.VlanDetail _vlanDetail;
        private Detail.Health _health;
        private Detail.Features _expertCtrl;
        private Detail.MessageDetail _missingPort;
        #endregion
        private Vlan _vl;
        private PhysicalPort _pp;
        private EFX.EFX_PortGroup.GroupTypeEnum _type;

        // associativity and stats (when we have them)
        private WmiObjectSet _wos;
        private InterfaceStats _stats;
        #endregion
    }
}
