using System;
using Velnedor.Controls;
using Velnedor.Efx;
using Velnedor.WMI.EFX;

namespace Velnedor.Sam.Wizards
{
    /// <summary>
    /// The wizard page that lists the VLANs to create (tag and name).
    /// Declaration shell: written by issue 9.
    /// </summary>
    public class DefineVLANsPage : WizardPage
    {
        internal DefineVLANsPage(EfxTarget target, VLANDataCollection vdc, EFX_PortGroup.GroupTypeEnum type, bool vlansAvailable,
                                 bool isLocal, bool supportsCreateNetworkAdapterEx, bool adding)
        {
            throw new NotImplementedException(); // SHELL: issue 9
        }
    }
}
