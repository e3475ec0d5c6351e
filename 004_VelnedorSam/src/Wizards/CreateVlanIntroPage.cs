using System;
using Velnedor.Controls;

namespace Velnedor.Sam.Wizards
{
    /// <summary>
    /// First page of the create-VLANs wizard, for a new VLAN group or for the node it was started
    /// from.
    /// Declaration shell: written by issue 9.
    /// </summary>
    public class CreateVlanIntroPage : WizardPage
    {
        public CreateVlanIntroPage()
        {
            throw new NotImplementedException(); // SHELL: issue 9
        }

        public CreateVlanIntroPage(NodeBase createFor, bool adding)
        {
            throw new NotImplementedException(); // SHELL: issue 9
        }
    }
}
