/*
 * Runs a multi-page wizard dialog. Pages sit stacked in the right-hand display panel with only the
 * current one visible, are listed in the step list on the left, and are driven by the Previous,
 * Next, Finish and Cancel buttons. A move updates _currentPage, calls the leaving page's OnNext or
 * OnPrevious, swaps page visibility, then resyncs the list selection and button states; Step skips
 * pages marked Skip, and _maxPage limits which list entries can be jumped to. Finishing has two
 * phases: the page's OnBeginFinish and OnEndFinish run, then a call to Complete turns Finish into
 * a close button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace Velnedor.Controls
{
    public partial class Wizard : Form
    {
        /// <summary>
        /// Sentinel for "no page": _currentPage holds it until Start picks page 0, and Step returns
        /// it when no unskipped page exists in the direction searched.
        /// </summary>
        private const int InvalidPage = -1;

        public enum ClosureReason
        {
            /// <summary>
            /// Stays the value of Reason until CloseOk or CloseCancelled sets it.
            /// </summary>
            None = 0,
            Complete = 1,
            Cancelled = 2
        }

        /// <summary>
        /// Signature for CompletionEvent handlers; code is the reason stored just before the form
        /// was closed.
        /// </summary>
        public delegate void CompletionEventDelegate(Wizard sender, ClosureReason code);

        #region Constructor

        public Wizard()
        {
            Init(string.Empty, null);
        }

        public Wizard(string caption)
        {
            Init(caption, null);
        }

        /// <summary>
        /// Only this constructor rejects a null page sequence; a null caption is rejected by Init
        /// for all three.
        /// </summary>
        public Wizard(string caption, IEnumerable<WizardPage> pages)
        {
            if (pages == null)
            {
                throw new ArgumentNullException("pages");
            }

            Init(caption, pages);
        }

        /// <summary>
        /// InitializeComponent has to run first because the Caption setter writes to captionLabel,
        /// which it creates.
        /// </summary>
        private void Init(string caption, IEnumerable<WizardPage> pages)
        {
            if (caption == null)
            {
                throw new ArgumentNullException("caption");
            }

            InitializeComponent();
            if (pages != null)
            {
                _items = new WizardPageCollection(this, pages);
            }
            else
            {
                _items = new WizardPageCollection(this);
            }

            Caption = caption;
            // Leaves the wizard unstarted; Start, run on load or when the form becomes visible,
            // moves to page 0.
            _currentPage = InvalidPage;
        }
        #endregion

        private int _currentPage;
        /// <summary>
        /// Highest page index reached through Next, starting at 0; the step list refuses selections
        /// above it and draws those entries in the event's fore colour.
        /// </summary>
        private int _maxPage;
        private ClosureReason _closeReason;
        /// <summary>
        /// Backing delegate for CompletionEvent, invoked by OnCompletion.
        /// </summary>
        private CompletionEventDelegate Completion;

        public ClosureReason Reason
        {
            get { return _closeReason; }
        }


        /// <summary>
        /// The reason is stored before Close so that Reason already reports it, and completion
        /// handlers run only after Close returns.
        /// </summary>
        private void CloseOk()
        {
            _closeReason = ClosureReason.Complete;
            Close();

            OnCompletion();
        }

        private void CloseCancelled()
        {
            _closeReason = ClosureReason.Cancelled;
            Close();

            OnCompletion();
        }

        /// <summary>
        /// Passes the reason stored by the close path to every subscribed handler; does nothing
        /// when none is attached.
        /// </summary>
        protected virtual void OnCompletion()
        {
            if (Completion != null)
            {
                Completion(this, _closeReason);
            }
        }

        public event CompletionEventDelegate CompletionEvent
        {
            // Synchronized locks the wizard instance, so concurrent add and remove calls on the
            // delegate field are serialised.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add { Completion += value; }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove { Completion -= value; }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Start();
        }

        /// <summary>
        /// Start is also called from OnLoad; its InvalidPage check turns whichever call comes
        /// second into a no-op.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                Start();
            }
        }

        private void Start()
        {
            if (_currentPage != InvalidPage)
            {
                return;
            }
            // With no pages _currentPage stays InvalidPage, so a page attached later while the
            // form is visible can still start the wizard.
            if (_items.Count == 0)
            {
                previous.Enabled = next.Enabled = finished.Enabled = false;
                return;
            }
            _currentPage = 0;
            // AttachPage hides every page, so this makes the control at index 0 of the display
            // panel the only page shown.
            displaySplitter.Panel1.Controls[0].Visible = true;
            HandleButtons();
            HandleActionList();
        }

        /// <summary>
        /// Null or empty values are ignored and the current text kept; Complete later replaces the
        /// text with "Complete".
        /// </summary>
        public string FinishCaption
        {
            get { return finished.Text; }
            set
            {
                if (!string.IsNullOrEmpty(value))
                {
                    finished.Text = value;
                }
            }
        }

        #region Items

        private WizardPageCollection _items;

        /// <summary>
        /// The getter builds a new list on each call, so changing it does not change the wizard;
        /// the setter builds a new collection for this wizard and ignores null.
        /// </summary>
        public List<WizardPage> Items
        {
            get { return new List<WizardPage>(_items); }
            set
            {
                if (value != null)
                {
                    _items = new WizardPageCollection(this, value);
                }
            }
        }

        /// <summary>
        /// The rest of the class uses a step-list index directly as an index into _items, so the
        /// list entries and the collection must stay in the same order.
        /// </summary>
        public void AttachPage(WizardPage page)
        {
            page.EnableNextChanged += page_EnableNextChanged;
            page.EnablePreviousChanged += page_EnablePreviousChanged;
            page.EnableFinishChanged += page_EnableFinishChanged;
            page.CaptionChanged += page_CaptionChanged;

            page.Visible = false;
            page.Location = new Point(Padding.Left, Padding.Top);
            page.Dock = DockStyle.Fill;
            displaySplitter.Panel1.Controls.Add(page);

            actionList.Items.Add(page);
            // While the form is showing, this starts a wizard that had no pages; for one already
            // started Start returns at once.
            if (Visible)
            {
                Start();
            }
        }

        public void DetachPage(WizardPage page)
        {
            actionList.Items.Remove(page);
            displaySplitter.Panel1.Controls.Remove(page);
            page.EnableNextChanged -= page_EnableNextChanged;
            page.EnablePreviousChanged -= page_EnablePreviousChanged;
            page.EnableFinishChanged -= page_EnableFinishChanged;
            page.CaptionChanged -= page_CaptionChanged;
        }

        /// <summary>
        /// Only a repaint is needed, because each step-list entry is drawn from the page's
        /// ToString.
        /// </summary>
        private void page_CaptionChanged(WizardPage sender, string oldCaption)
        {
            actionList.Invalidate();
        }

        private void page_EnableFinishChanged(WizardPage sender, bool oldState)
        {
            finished.Enabled = sender.EnableFinish;
        }

        private void page_EnablePreviousChanged(WizardPage sender, bool oldState)
        {
            previous.Enabled = sender.EnablePrevious;
        }

        private void page_EnableNextChanged(WizardPage sender, bool oldState)
        {
            // Changes raised before the wizard starts or by a page other than the current one are
            // ignored; Next stays disabled when no unskipped page follows, whatever the page asks.
            if (_currentPage == InvalidPage || sender != _items[_currentPage])
            {
                return;
            }
            next.Enabled = Step(_currentPage, 1) != InvalidPage && sender.EnableNext;
        }

        #endregion

        #region Caption

        /// <summary>
        /// Keeps the window title and the header label identical; null is stored as an empty
        /// string.
        /// </summary>
        public string Caption
        {
            get { return Text; }
            set
            {
                if (value == null)
                {
                    value = string.Empty;
                }
                Text = value;
                captionLabel.Text = value;
            }
        }

        public Font CaptionFont
        {
            get { return captionLabel.Font; }
        }

        public Image CaptionImage
        {
            get { return image.Image; }
            set { image.Image = value; }
        }
        #endregion

        private void actionList_DrawItem(object sender, DrawItemEventArgs e)
        {
            // Skips drawing before the collection exists or for an index past its end.
            if (_items == null || e.Index >= _items.Count)
            {
                return;
            }

            SolidBrush brush;
            // Pages already reached, other than the current one, are drawn in black; the current
            // entry and pages not yet reached use the event's fore colour.
            if (e.Index <= _maxPage && e.Index != _currentPage)
            {
                brush = new SolidBrush(Color.Black);
            }
            else
            {
                brush = new SolidBrush(e.ForeColor);
            }

            e.DrawBackground();

            Rectangle bounds = e.Bounds;
            e.Graphics.SetClip(bounds, CombineMode.Replace);
            // Centres the text vertically: with an item height of 22 and a measured text height of
            // 14, Y moves down by 4 and the drawing rectangle becomes 14 high.
            Size labelSize = e.Graphics.MeasureString(Items[e.Index].ToString(), e.Font).ToSize();
            bounds.Y += (bounds.Height - labelSize.Height)/2;
            bounds.Height = labelSize.Height;
            e.Graphics.DrawString(_items[e.Index].ToString(), e.Font, brush, bounds, StringFormat.GenericDefault);
        }

        private void HandleActionList()
        {
            // Setting SelectedIndex raises actionList_SelectedIndexChanged, which returns at once
            // only because callers have already stored this index in _currentPage.
            actionList.SelectedIndex = _currentPage;
        }

        /// <summary>
        /// Previous and Next need both an unskipped page in that direction and the current page's
        /// permission, while Finish follows the page flag alone; _currentPage must be a valid index
        /// here since it is used to read _items.
        /// </summary>
        private void HandleButtons()
        {
            previous.Enabled = Step(_currentPage, -1) != InvalidPage;
            next.Enabled = Step(_currentPage, 1) != InvalidPage;
            WizardPage currentItem = _items[_currentPage];

            if (previous.Enabled)
            {
                previous.Enabled = currentItem.EnablePrevious;
            }
            if (next.Enabled)
            {
                next.Enabled = currentItem.EnableNext;
            }
            finished.Enabled = currentItem.EnableFinish;
        }

        private void previous_Click(object sender, EventArgs e)
        {
            // The leaving page is captured before _currentPage changes, and its OnPrevious runs
            // after the index already points at the destination.
            WizardPage currentPage = _items[_currentPage];
            int index = Step(_currentPage, -1);
            if (index == InvalidPage)
            {
                return;
            }
            _currentPage = index;
            WizardPage prev = _items[_currentPage];

            currentPage.OnPrevious(this);

            prev.Visible = true;
            // Child index 0 puts the newly shown page on top in the panel before the old page is
            // hidden.
            displaySplitter.Panel1.Controls.SetChildIndex(prev, 0);
            currentPage.Visible = false;
            HandleActionList();
            HandleButtons();
        }

        private void next_Click(object sender, EventArgs e)
        {
            NextPage();
        }

        private void NextPage()
        {
            WizardPage currentPage = _items[_currentPage];
            // The hook runs first, so it can refuse the move or mark later pages to be skipped.
            if (!NextPreHook(currentPage))
            {
                return;
            }
            int index = Step(_currentPage, 1);
            if (index == InvalidPage)
            {
                return;
            }
            _currentPage = index;
            WizardPage next = _items[_currentPage];

            _maxPage = Math.Max(_currentPage, _maxPage);
            // KeepTrack of the maximum page reached so far
            currentPage.OnNext(this);

            next.Visible = true;
            displaySplitter.Panel1.Controls.SetChildIndex(next, 0);
            currentPage.Visible = false;

            HandleActionList();
            HandleButtons();
        }

        /// <summary>
        /// Called before the wizard moves on from currentPage; returning false stays on it.
        /// </summary>
        protected virtual bool NextPreHook(WizardPage currentPage)
        {
            return true;
        }

        /// <summary>
        /// The index of the next page in direction step (+1 or -1) that is not marked Skip, or
        /// InvalidPage when there is none.
        /// </summary>
        private int Step(int from, int step)
        {
            // Example: with three pages whose Skip flags are false, true, false, Step(0, 1) tests
            // index 1, finds it skipped, and returns 2; Step(2, 1) and Step(0, -1) leave the range
            // at once and return InvalidPage.
            for (int i = from + step; i >= 0 && i < _items.Count; i += step)
            {
                if (!_items[i].Skip)
                {
                    return i;
                }
            }
            return InvalidPage;
        }

        private void finished_Click(object sender, EventArgs e)
        {
            // Only Complete sets Tag, so a non-null Tag marks the second click, after the page has
            // finished.
            if (finished.Tag != null)
            {
                //wizard is finished, so finished is now 'Complete' and closes the dialog
                CloseOk();
                return;
            }

            // Every control is locked while the page finishes, so no navigation or cancel can
            // start during OnBeginFinish and OnEndFinish.
            previous.Enabled = false;
            next.Enabled = false;
            finished.Enabled = false;
            cancel.Enabled = false;
            actionList.Enabled = false;

            WizardPage currentPage = _items[_currentPage];
            if (!currentPage.OnBeginFinish(this))
            {
                // A refused finish restores previous, next and finish from the current position
                // and the page flags, and re-enables cancel and the step list.
                HandleButtons();
                cancel.Enabled = true;
                actionList.Enabled = true;
                return;
            }
            // After a successful finish the controls stay disabled; only a call to Complete makes
            // the Finish button usable again, this time to close.
            currentPage.OnEndFinish(this);
        }

        /// <summary>
        /// Relabels Finish, marks it through Tag so its next click closes with Reason Complete, and
        /// gives it focus; the other controls stay as finished_Click left them.
        /// </summary>
        public void Complete(bool success)
        {
            finished.Text = "Complete";
            finished.Tag = 1;
            finished.Enabled = true;
            finished.Focus();
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            // Every page, not only the current one, receives OnCancel before the form closes;
            // Escape also reaches this handler because cancel is the form's CancelButton.
            foreach (WizardPage page in _items)
            {
                page.OnCancel(this);
            }

            CloseCancelled();
        }

        #region Dialog navigation

        private void actionList_MouseClick(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Jumps made from the step list; the first check also absorbs the selections set by
        /// HandleActionList.
        /// </summary>
        private void actionList_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (actionList.SelectedIndex == _currentPage)
            {
                return;
            }
            // Entries past the furthest page reached are refused by restoring the selection, which
            // raises this handler again and returns at the first check.
            if (actionList.SelectedIndex > _maxPage)
            {
                actionList.SelectedIndex = _currentPage;
                return;
            }
            WizardPage currentPage = _items[_currentPage];
            // The leaving page gets OnPrevious or OnNext according to the direction of the jump;
            // NextPreHook is not consulted on this path.
            if (actionList.SelectedIndex < _currentPage)
            {
                currentPage.OnPrevious(this);
            }
            else
            {
                currentPage.OnNext(this);
            }

            _currentPage = actionList.SelectedIndex;
            WizardPage next = _items[_currentPage];
            next.Visible = true;
            displaySplitter.Panel1.Controls.SetChildIndex(next, 0);
            currentPage.Visible = false;
            // _maxPage needs no update because the target is never above it; Invalidate redraws
            // the entries so their colours follow the new current page.
            HandleButtons();
            actionList.Invalidate();
        }

        #endregion

    }
}
