using System;
using System.Windows.Forms;

namespace Velnedor.Sam.Wizards
{
    /// <summary>
    /// Tells the user why the wizard could not lock the host.
    /// Declaration shell: written by issue 9.
    /// </summary>
    public class TeamWizardLockFailure : Form
    {
        public TeamWizardLockFailure()
        {
            throw new NotImplementedException(); // SHELL: issue 9
        }

        public string ProblemText
        {
            get { throw new NotImplementedException(); } // SHELL: issue 9
            set { throw new NotImplementedException(); } // SHELL: issue 9
        }
    }
}
