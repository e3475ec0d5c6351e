using System;
using System.Collections.Generic;

namespace Velnedor.Controls {
    /// <summary>
    /// These members hide rather than override the List methods, so calls made through a
    /// List&lt;WizardPage&gt; reference go straight to the base list and the wizard is never told.
    /// </summary>
    public class WizardPageCollection : List<WizardPage> {
        // Back link to our wizard itself to do the work
        private Wizard _wizard;
		
        //Initialize with the owning wizard reference
        public WizardPageCollection(Wizard wizard) {
            Init(wizard);
        }
		
        //Initialize with the owning wizard reference and capacity
        public WizardPageCollection(Wizard wizard, int capacity) : base(capacity) {
            Init(wizard);
        }
		
        //Initialize with the owning wizard reference and an existing
        //collection to clone
        public WizardPageCollection(Wizard wizard, IEnumerable<WizardPage> coll) {
            // Unlike AddRange, a null source throws here; null pages inside it are skipped by
            // AddPage.
            if (coll == null) {
                throw new ArgumentNullException("coll");
            }
            Init(wizard);
            foreach (WizardPage page in coll) {
                AddPage(page);
            }
        }

        //Do the actual initialization
        private void Init(Wizard wizard) {
            if (wizard == null) {
                throw new ArgumentNullException("wizard");
            }
            _wizard = wizard;
        }

        //Actually do the work of adding a new WizardPage
        //to the wizard
        private void AddPage(WizardPage page) {
            // Duplicates are not checked, so the same page added twice is stored and attached
            // twice.
            if (page != null) {
                //Update our collection
                base.Add(page);
                //Now tell the wizard to attach
                _wizard.AttachPage(page);
            }
        }
        
        //Actually do the work of removing a WizardPage from the wizard
        private bool RemovePage(WizardPage page) {
            // The wizard detaches the page while it is still in this list, and the list is updated
            // only afterwards.
            if (page != null && Contains(page)) {
                //Tell the wizard to remove
                _wizard.DetachPage(page);
                //Update our collection
                base.Remove(page);
                return true;
            }
            return false;
        }

        #region IWizardPageCollection Members

        /// <summary>
        /// See base.Add
        /// </summary>
        /// <param name="page"></param>
        public void Add(WizardPage page)
        {
            AddPage(page);
        }

        /// <summary>
        /// See base.AddRange
        /// </summary>
        /// <param name="coll"></param>
        public void AddRange(IEnumerable<WizardPage> coll)
        {
            if (coll == null) {
                // A null source is ignored here, not thrown.
                return;
            }
            foreach (WizardPage page in coll) {
                AddPage(page);
            }
        }

        /// <summary>
        /// See base.Remove
        /// </summary>
        /// <param name="page"></param>
        public void Remove(WizardPage page)
        {
            RemovePage(page);
        }

        /// <summary>
        /// See base.Clear
        /// </summary>
        public void Clear()
        {
            // Each pass removes this[0], so Count drops by one and the loop ends.
            while (Count > 0) {
                RemovePage(this[0]);
            }
        }

        /// <summary>
        /// See base.RemoveAt
        /// </summary>
        /// <param name="index"></param>
        public void RemoveAt(int index)
        {
            // Out-of-range indexes are ignored here, where List.RemoveAt would throw.
            if (index >= Count || index < 0) {
                return;
            }
            RemovePage(this[index]);
        }

        #endregion
    }
}
