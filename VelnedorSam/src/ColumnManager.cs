using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Velnedor.Sam
{
    /// <summary>
    /// The older list view's "Manage columns" dialog: ColumnSelect over a SamListView's headers.
    /// The first (fixed) column always shows. On OK each header whose visibility changed is marked
    /// Updated, and the list's columns are laid out again with their subitem slots.
    /// </summary>
    internal class ColumnManager : ColumnSelect
    {
        private SamListView _list;
        private VisibleHeader[] _headers;

        internal ColumnManager(SamListView list, VisibleHeader[] headers)
        {
            _list = list;
            _headers = headers;
            for (int i = 0; i < headers.Length; i++)
            {
                if (!headers[i].Fixed)
                    Add(headers[i].Header.Text, i, headers[i].Visible);
            }
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (DialogResult != DialogResult.OK)
                return;
            foreach (KeyValuePair<int, bool> cv in ColumnVisibility)
            {
                VisibleHeader h = _headers[cv.Key];
                h.Updated = h.Visible != cv.Value;
                h.Visible = cv.Value;
            }
            _list.Columns.Clear();
            int j = 0;
            foreach (VisibleHeader h in _headers)
            {
                h.SubItemIndex = h.Visible ? j : -1;
                if (h.Visible)
                    _list.Columns.Insert(j++, h.Header);
            }
        }
    }
}
