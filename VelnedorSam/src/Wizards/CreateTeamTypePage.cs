/*
 * Lets the user choose a team type (fault tolerant, dynamic or static link aggregation) with radio
 * buttons, and exposes the choice as GroupType.
 */
using System;
using System.Windows.Forms;
using Velnedor.Controls;
using static Velnedor.WMI.EFX.EFX_PortGroup;

namespace Velnedor.Sam.Wizards
{
  public partial class CreateTeamTypePage : WizardPage
  {
    private GroupTypeEnum _type;

    public CreateTeamTypePage()
    {
      InitializeComponent();

      // Checking this raises faultTolerant_CheckedChanged, so GroupType starts as
      // _FaultTolerantGroup rather than the enum default.
      faultTolerant.Checked = true;
    }

    private void faultTolerant_CheckedChanged(object sender, EventArgs e)
    {
      // Unchecking a button also raises CheckedChanged, so each handler acts only when its own
      // button is now checked.
      if (faultTolerant.Checked)
      {
        _type = GroupTypeEnum._FaultTolerantGroup;
      }
    }

    private void dynamicLag_CheckedChanged(object sender, EventArgs e)
    {
      if (dynamicLag.Checked)
      {
        _type = GroupTypeEnum._DynamicLinkAggregation;
      }
    }

    private void staticLag_CheckedChanged(object sender, EventArgs e)
    {
      if (staticLag.Checked)
      {
        _type = GroupTypeEnum._StaticLinkAggregation;
      }
    }

    /// <summary>
    /// Read-only: the type changes only through the buttons.
    /// </summary>
    public GroupTypeEnum GroupType
    {
      get { return _type; }
    }
  }
}
