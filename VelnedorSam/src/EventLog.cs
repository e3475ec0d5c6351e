using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Velnedor.Sam
{
    /// <summary>
    /// The event log window of the older console (RootViewControl): a list of time-stamped entries
    /// with their level. Entries may be logged from any thread. Closing only hides the window.
    /// </summary>
    public class EventLog : Form
    {
        internal enum LogLevel
        {
            Always,
            Critical,
            Major,
            Minor,
            Error,
            Warning,
            Status,
            Info,
            Debug
        }

        private class Entry
        {
            internal DateTime Time;
            internal LogLevel Level;
            internal string Message;
        }

        private readonly List<Entry> _entries = new List<Entry>();
        private ListView _list;

        internal EventLog()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            _list = new ListView();
            SuspendLayout();
            _list.Dock = DockStyle.Fill;
            _list.View = View.Details;
            _list.FullRowSelect = true;
            _list.Columns.Add("Time", 130);
            _list.Columns.Add("Level", 70);
            _list.Columns.Add("Event", 400);
            ClientSize = new Size(620, 300);
            Controls.Add(_list);
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Event log";
            FormClosing += new FormClosingEventHandler(EventLog_FormClosing);
            ResumeLayout(false);
        }

        private void EventLog_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
        }

        /// <summary>
        /// The computer the log is about, shown in the title. An empty name is this computer.
        /// </summary>
        internal void MachineName(string name)
        {
            Text = "Event log - " + (name.Length == 0 ? Properties.Resources.strThisComputer : name);
        }

        internal void Log(LogLevel level, string msg)
        {
            Entry en = new Entry();
            en.Time = DateTime.Now;
            en.Level = level;
            en.Message = msg;
            lock (_entries)
            {
                _entries.Add(en);
            }
            // The list shows the entry once it has a window; before that it is read from
            // _entries when the handle is created.
            if (IsHandleCreated)
            {
                BeginInvoke(new MethodInvoker(delegate { AddItem(en); }));
            }
        }

        protected override void OnHandleCreated(EventArgs e)
        {
            base.OnHandleCreated(e);
            _list.Items.Clear();
            lock (_entries)
            {
                foreach (Entry en in _entries)
                {
                    AddItem(en);
                }
            }
        }

        private void AddItem(Entry en)
        {
            _list.Items.Add(new ListViewItem(new string[] { en.Time.ToString(), en.Level.ToString(), en.Message }));
        }

        internal void BuildReport(ReportBuilder rb)
        {
            rb.H1("Event Log");
            rb.StartTable("Events");
            lock (_entries)
            {
                foreach (Entry en in _entries)
                {
                    rb.TupleLine(en.Time.ToString() + " " + en.Level.ToString(), en.Message);
                }
            }
            rb.EndTable();
        }
    }
}
