/*
 * Lets the user pick the requested aggregation mode with three radio buttons and exposes it as
 * AggregationMode. Each button's CheckedChanged handler records its mode only when that button
 * becomes checked, so the field follows whichever button is checked.
 */
using System;
using System.Windows.Forms;
using Velnedor.Controls;
using static Velnedor.WMI.EFX.EFX_PortGroup;

namespace Velnedor.Sam.Wizards
{
  public partial class CreateTeamLagModePage : WizardPage
  {
    private RequestedAggregationModeEnum _agMode;

    public CreateTeamLagModePage()
    {
      this.InitializeComponent();

      // This raises automatic_CheckedChanged, so the mode starts as _Automatic.
      this.automaticMode.Checked = true;
    }

    private void automatic_CheckedChanged(object sender, EventArgs e)
    {
      if (this.automaticMode.Checked)
      {
        this._agMode = RequestedAggregationModeEnum._Automatic;
      }
    }

    private void bandwidthMode_CheckedChanged(object sender, EventArgs e)
    {
      if (this.bandwidthMode.Checked)
      {
        this._agMode = RequestedAggregationModeEnum._FavorBandwidth;
      }
    }

    private void keyAdapterMode_CheckedChanged(object sender, EventArgs e)
    {
      if (this.keyAdapterMode.Checked)
      {
        this._agMode = RequestedAggregationModeEnum._FavorKeyPort;
      }
    }

    internal RequestedAggregationModeEnum AggregationMode
    {
      get { return this._agMode; }
      // Setting checks the matching button, and that button's handler then updates the field.
      // Values outside the three cases change nothing.
      set
      {
        switch (value)
        {
          case RequestedAggregationModeEnum._Automatic:
            this.automaticMode.Checked = true;
            break;
          case RequestedAggregationModeEnum._FavorBandwidth:
            this.bandwidthMode.Checked = true;
            break;
          case RequestedAggregationModeEnum._FavorKeyPort:
            this.keyAdapterMode.Checked = true;
            break;
        }
      }
    }
  }
}
