/*
 * Presents a checkable list of the network adapters a new group may use, and turns the wizard's
 * Next button on or off according to the user's choice. Init checks its arguments, builds the
 * controls, and adds each requested port id that the target resolves to a teaming-capable Port,
 * keeping that Port in the item's Tag. The group type decides whether several adapters may be
 * ticked or exactly one, and the check handler enforces that rule. CheckedAdapters later reads the
 * ticks back as Port objects.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Velnedor.Controls;
using Velnedor.Efx;
using static Velnedor.WMI.EFX.EFX_PortGroup;

namespace Velnedor.Sam.Wizards
{
  internal partial class CreateTeamAdaptersPage : WizardPage
  {
    private GroupTypeEnum _type = GroupTypeEnum._Direct;
    private VLANDataCollection _vdc = null;
    private EfxTarget _target;
    /// <summary>
    /// Set while the check handler unticks items itself, so the ItemChecked events those changes
    /// raise return at once instead of running the logic again.
    /// </summary>
    private bool _ignoreCheckEvent = false;

    internal CreateTeamAdaptersPage()
    {
      //only called by the designer.
      this.Init(null, null, GroupTypeEnum._Direct, null);
    }

    internal CreateTeamAdaptersPage(EfxTarget target, List<UInt64> ports, GroupTypeEnum type, VLANDataCollection vdc)
    {
      this.Init(target, ports, type, vdc);
    }


    /// <summary>
    /// Direct and team types allow several adapters. Every other type, such as a VLAN group, takes
    /// exactly one.
    /// </summary>
    private bool MultiSelectAdapters()
    {
      return (Utilities.IsDirectType(this._type) || Utilities.IsTeamType(this._type));
    }


    private void Init(EfxTarget target, List<UInt64> ports, GroupTypeEnum type, VLANDataCollection vdc)
    {
      if (target == null)
      {
        throw new ArgumentNullException("target");
      }

      if (ports == null)
      {
        throw new ArgumentNullException("ports");
      }

      if (ports.Count == 0)
      {
        throw new ArgumentOutOfRangeException("The ports list must contain at least one member");
      }

      // Only VLAN groups need the collection; other types may pass null.
      if ((type == GroupTypeEnum._VlanGroup) && (vdc == null))
      {
        throw new ArgumentNullException("Must provide a VlanDataCollection when wiking with VLAN groups");
      }


      this._type = type;
      this._vdc = vdc;
      this._target = target;
      

      this.InitializeComponent();

      // Ids the target cannot resolve, and ports without teaming support, are skipped without
      // notice, so the list may hold fewer items than there are ports.
      foreach (UInt64 id in ports)
      {
        Port p = this._target.FindPortById(id);
        if ((p != null) && (p.TeamingSupported))
        {
          ListViewItem lvi = new ListViewItem(p.Name);
          lvi.Tag = p;
          this.adapterList.Items.Add(lvi);
        }
      }

      this.adapterList.MultiSelect = this.MultiSelectAdapters();
      if (type == GroupTypeEnum._VlanGroup)
      {
        this.topText.Text = "VLANs are created for one network adapter.\r\n\r\n" +
          "The list below shows the network adapters that are installed in the computer and for which " +
          "a VLAN may be created.  An adapter is available if:\r\n\r\n" +
          "  " + "1) it is suitable and,\r\n  2) it is not in a team.\r\n\r\n" +
          "Please tick the adapter for which you want to create the VLANs.";
      }
    }


    private void adapterList_ItemChecked(object sender, ItemCheckedEventArgs e)
    {
      if (this._ignoreCheckEvent)
      {
        return;
      }

      if (this.MultiSelectAdapters())
      {
        this.AllowNext(this.adapterList.CheckedItems.Count > 0);
      }
      else
      {
        // Example: A is ticked and the user ticks B. Here A is unticked, A's own event is ignored
        // because of the flag, one item stays checked, and Next is enabled.
        this._ignoreCheckEvent = true;
        if (e.Item.Checked)
        {
          foreach (ListViewItem i in this.adapterList.Items)
          {
            if (i != e.Item && i.Checked)
            {
              i.Checked = false;
            }
          }
        }
        this._ignoreCheckEvent = false;

        // Passing an empty string clears the error icon.
        this.errorProvider.SetError(this.adapterList,
          (this.adapterList.CheckedItems.Count > 1) ?
          "Select only one adapter please" :
          "");

        // Each time the selection settles on a single adapter, the VLAN collection is emptied.
        if ((this.adapterList.CheckedItems.Count == 1) && (this._vdc != null))
        {
          ListViewItem lvi = this.adapterList.CheckedItems[0];
          Port p = (Port)lvi.Tag;

          this._vdc.Clear();
        }

        this.AllowNext(this.adapterList.CheckedItems.Count == 1);
      }
    }


    /// <summary>
    /// Returns a list of checked Port object
    /// </summary>
    internal List<Port> CheckedAdapters()
    {
      // Invoke waits until the UI thread has run the call, so a worker thread gets the list back
      // directly.
      if (this.InvokeRequired)
      {
        return this.Invoke(new CheckedAdaptersHandler(this.CheckedAdapters)) as List<Port>;
      }

      // Items come back in the ListView's order, which is ascending by adapter name because the
      // list sorts its items.
      List<Port> result = new List<Port>();
      foreach (ListViewItem lvi in this.adapterList.Items)
      {
        if (lvi.Checked)
        {
          result.Add((Port)lvi.Tag);
        }
      }
      return result;
    }

    private delegate List<Port> CheckedAdaptersHandler();
  }
}
