using System;
using System.Windows.Forms;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam
{
    /// <summary>
    /// Base of the older console's detail pages (adapter, team, VLAN): a tab control that a derived
    /// page fills in ConstructTabPages. The tabs are built when the page is first loaded and again
    /// each time it is shown, so a page can follow its object's state; while they are built, and
    /// while the console shuts down, display updates are blocked. The tabs are usable only while
    /// the object is in a displayable state (OK or Down).
    /// </summary>
    internal class DetailPageBase : UserControl
    {
        protected TabControl tab;
        private RootViewControl _root;
        private int _constructing;
        private WmiObjectSet _wos;
        private bool _enhanced;

        internal DetailPageBase()
            : this(null)
        {
        }

        internal DetailPageBase(RootViewControl root)
        {
            _root = root;
            tab = new TabControl();
            tab.Dock = DockStyle.Fill;
            Controls.Add(tab);
        }

        protected virtual void ConstructTabPages()
        {
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            ConstructTabPages();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            // Built before a derived page replays the update it held back while hidden.
            if (Visible && IsHandleCreated)
                ConstructTabPages();
            base.OnVisibleChanged(e);
        }

        protected void BeginConstructTabPages()
        {
            _constructing++;
            tab.SuspendLayout();
        }

        protected void EndConstructTabPages()
        {
            tab.ResumeLayout();
            _constructing--;
        }

        internal bool BlockUpdateDisplay
        {
            get { return _constructing > 0 || (_root != null && _root.ShuttingDown); }
        }

        /// <summary>
        /// A page already on the tab control stays where it is.
        /// </summary>
        protected void AddTabPage(TabPage page)
        {
            if (!tab.TabPages.Contains(page))
                tab.TabPages.Add(page);
        }

        /// <summary>
        /// Inserts the page at index, or last when there are fewer pages; a page already on the tab
        /// control stays where it is.
        /// </summary>
        protected void AddTabPage(int index, TabPage page)
        {
            if (!tab.TabPages.Contains(page))
                tab.TabPages.Insert(Math.Min(index, tab.TabPages.Count), page);
        }

        protected void RemoveTabPage(TabPage page)
        {
            tab.TabPages.Remove(page);
        }

        protected bool ContainsTab(TabPage page)
        {
            return tab.TabPages.Contains(page);
        }

        /// <summary>
        /// The object's state as its owner reports it on each display update.
        /// </summary>
        internal void StateChange(ObjectType type, ObjectState.State state)
        {
            tab.Enabled = state == ObjectState.State.OK || state == ObjectState.State.Down;
        }

        /// <summary>
        /// Expert mode: the page's report also names the management objects behind it.
        /// </summary>
        internal bool EnhancedMode
        {
            set { _enhanced = value; }
        }

        /// <summary>
        /// Keeps the latest set of management objects the page shows, for BuildObjectReport.
        /// </summary>
        protected void UpdateObjectDisplay(WmiObjectSet wos)
        {
            _wos = wos;
        }

        /// <summary>
        /// In expert mode, names the driver objects behind the page (class and path), from the
        /// last set shown.
        /// </summary>
        protected void BuildObjectReport(ReportBuilder rb)
        {
            if (!_enhanced || _wos == null)
                return;
            rb.StartTable("Management objects");
            foreach (EFX o in new EFX[] { _wos.Root, _wos.Port, _wos.PortGroup, _wos.NetAdapter, _wos.XMac, _wos.PciInfo })
            {
                if (o != null)
                    rb.TupleLine(o.Class, o.Path);
            }
            rb.EndTable();
        }
    }
}
