using System;
using Velnedor.Controls;

namespace Velnedor.Sam.Wizards
{
    /// <summary>
    /// First page of the create-a-team wizard.
    /// Declaration shell: written by issue 9.
    /// </summary>
    public class CreateTeamIntroPage : WizardPage
    {
        public CreateTeamIntroPage()
        {
            throw new NotImplementedException(); // SHELL: issue 9
        }
    }
}
