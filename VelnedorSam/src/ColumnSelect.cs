/*
 * A modal dialog of one check box per column, filled by calling Add once for each column before it
 * is shown and read through ColumnVisibility after it closes. The list items and _indexes grow in
 * step, so list position i stands for column index _indexes[i].
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Sam
{
    /// <summary>
    /// "Show/hide columns": one check box a column; ColumnVisibility gives each column's index
    /// and whether it is ticked.
    /// </summary>
    public class ColumnSelect : Form
    {
        private Label _prompt;
        private CheckedListBox _columns;
        private Button _ok;
        private Button _cancel;
        private List<int> _indexes = new List<int>();

        public ColumnSelect()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _prompt = new Label();
            _columns = new CheckedListBox();
            _ok = new Button();
            _cancel = new Button();
            SuspendLayout();
            _prompt.AutoSize = true;
            _prompt.Location = new Point(12, 9);
            _prompt.Text = "Select the columns to show:";
            _columns.CheckOnClick = true;
            _columns.Location = new Point(12, 28);
            _columns.Size = new Size(236, 94);
            _ok.DialogResult = DialogResult.OK;
            _ok.Location = new Point(92, 132);
            _ok.Size = new Size(75, 23);
            _ok.Text = "OK";
            _cancel.DialogResult = DialogResult.Cancel;
            _cancel.Location = new Point(173, 132);
            _cancel.Size = new Size(75, 23);
            _cancel.Text = "Cancel";
            AcceptButton = _ok;
            CancelButton = _cancel;
            ClientSize = new Size(260, 167);
            Controls.Add(_prompt);
            Controls.Add(_columns);
            Controls.Add(_ok);
            Controls.Add(_cancel);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Show/hide columns";
            ResumeLayout(false);
            PerformLayout();
        }

        public void Add(string name, int index, bool visible)
        {
            _columns.Items.Add(name, visible);
            _indexes.Add(index);
        }

        public IEnumerable<KeyValuePair<int, bool>> ColumnVisibility
        {
            get
            {
                for (int i = 0; i < _indexes.Count; i++)
                {
                    // The check states are read lazily, when the caller enumerates, not when the
                    // dialog closes.
                    yield return new KeyValuePair<int, bool>(_indexes[i], _columns.GetItemChecked(i));
                }
            }
        }
    }
}
