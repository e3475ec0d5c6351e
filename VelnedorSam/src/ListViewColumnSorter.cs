using System;
using System.Collections;
using System.Windows.Forms;

namespace Velnedor.Sam
{
    /// <summary>
    /// Sorts a ListView's items by the text of column SortColumn, in Order; with SortOrder.None the
    /// items keep their order.
    /// </summary>
    internal class ListViewColumnSorter : IComparer
    {
        private int _column = 0;
        private SortOrder _order = SortOrder.None;

        internal int SortColumn
        {
            get { return _column; }
            set { _column = value; }
        }

        internal SortOrder Order
        {
            get { return _order; }
            set { _order = value; }
        }

        public int Compare(object x, object y)
        {
            ListViewItem a = (ListViewItem)x;
            ListViewItem b = (ListViewItem)y;
            // An item with fewer sub-items than the column sorts as empty text.
            string ta = _column < a.SubItems.Count ? a.SubItems[_column].Text : string.Empty;
            string tb = _column < b.SubItems.Count ? b.SubItems[_column].Text : string.Empty;
            int result = string.Compare(ta, tb, StringComparison.CurrentCultureIgnoreCase);
            if (_order == SortOrder.Ascending)
                return result;
            if (_order == SortOrder.Descending)
                return -result;
            return 0;
        }
    }
}
