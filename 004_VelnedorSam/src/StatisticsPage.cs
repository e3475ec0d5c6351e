using System;
using System.Windows.Forms;
using Velnedor.Efx;

namespace Velnedor.Sam
{
    /// <summary>
    /// Base of the tab pages of GeneralStatistics (StatisticsMacPage, StatisticsPhyPage,
    /// StatisticsTaskOffloadPage).
    /// Declaration shell: written by issue 8.
    /// </summary>
    public class StatisticsPage : UserControl
    {
        public StatisticsPage()
        {
        }

        public StatisticsPage(EfxTarget target, NodeBase node, TabControl tab, string title, int imageIndex)
        {
            throw new NotImplementedException(); // SHELL: issue 8
        }

        protected EfxTarget Target { get { throw new NotImplementedException(); } } // SHELL: issue 8
        protected NodeBase Node { get { throw new NotImplementedException(); } } // SHELL: issue 8

        protected virtual void OnRefresh()
        {
            throw new NotImplementedException(); // SHELL: issue 8
        }
    }
}
