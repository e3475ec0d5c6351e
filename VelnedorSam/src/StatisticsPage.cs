using System;
using System.Windows.Forms;
using Velnedor.Efx;

namespace Velnedor.Sam
{
    /// <summary>
    /// Base of the tab pages of GeneralStatistics (StatisticsMacPage, StatisticsPhyPage,
    /// StatisticsTaskOffloadPage). A page puts itself on a new tab of the window's TabControl and,
    /// while it lives, a timer calls OnRefresh so the page shows the target's latest values.
    /// </summary>
    public class StatisticsPage : UserControl
    {
        /// <summary>
        /// The pages read values the target's own refresh thread keeps current, so a short period
        /// only makes the page follow those refreshes closely.
        /// </summary>
        private const int RefreshPeriodMs = 1000;

        private EfxTarget _target;
        private NodeBase _node;
        private Timer _timer;

        /// <summary>
        /// Kept for the designer; such a page has no target and is never refreshed.
        /// </summary>
        public StatisticsPage()
        {
        }

        public StatisticsPage(EfxTarget target, NodeBase node, TabControl tab, string title, int imageIndex)
        {
            if (target == null) { throw new ArgumentNullException("target"); }
            if (node == null) { throw new ArgumentNullException("node"); }
            if (tab == null) { throw new ArgumentNullException("tab"); }
            _target = target;
            _node = node;

            // The page wraps itself in a new tab page, as the older Detail pages did.
            TabPage page = new TabPage(title);
            page.ImageIndex = imageIndex;
            page.Size = tab.DisplayRectangle.Size;
            Dock = DockStyle.Fill;
            page.Controls.Add(this);
            tab.TabPages.Add(page);

            // A forms timer ticks on the thread that owns the page, so the first refresh a
            // derived constructor makes itself is never overtaken by one from here.
            _timer = new Timer();
            _timer.Interval = RefreshPeriodMs;
            _timer.Tick += new EventHandler(timer_Tick);
            _timer.Start();
        }

        protected EfxTarget Target { get { return _target; } }
        protected NodeBase Node { get { return _node; } }

        /// <summary>
        /// Fills the page from the target; the base page has nothing to show.
        /// </summary>
        protected virtual void OnRefresh()
        {
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            OnRefresh();
        }

        protected override void Dispose(bool disposing)
        {
            // The timer stops with the page, so a closed window is not refreshed any more.
            if (disposing && _timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
            base.Dispose(disposing);
        }
    }
}
