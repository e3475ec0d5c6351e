using System.ComponentModel;

namespace Velnedor.Sam
{
    /// <summary>
    /// Whether a menu item should be shown, hidden or greyed
    /// </summary>
    enum MenuItemState
    {
        /// <summary>
        /// Members take implicit values 0, 1 and 2, so default(MenuItemState) is Show. An unset
        /// field or a zeroed value therefore displays the item enabled rather than hiding it.
        /// Reordering these members changes both that default and the numeric value of every state.
        /// </summary>
        Show,
        /// <summary>
        /// The item is left out of the menu entirely. Use this when the action can never apply to
        /// the selected node.
        /// </summary>
        Hide,
        /// <summary>
        /// The item stays visible but disabled. Use this when the action applies to this kind of
        /// node but cannot run in its present state.
        /// </summary>
        Grey,
    }

    /// <summary>
    /// Interface used by SamTreeRoot and its descendants
    /// to populate the action, view and context menus
    /// </summary>
    /// <remarks>
    /// NOTE: if the result of a query or action depends on which pane is
    /// currently active (i.e. the active node in the scope tree),
    /// then the query/action methods must obtain this by calling
    /// GetActiveNode
    /// </remarks>
    interface IMenuCallback
    {
        /// <summary>
        /// Tell whether adapter/port LED flasher is available
        /// </summary>
        [DescriptionAttribute("Flash the adapter/port's LEDs")]
        MenuItemState SupportLedFlashing { get; }
        /// <summary>
        /// Flash the currently selected adapter/port's LEDs
        /// </summary>
        void FlashLeds();
        /// <summary>
        /// Tell whether statistics are supported by the currently
        /// selected interface (or port on an adapter, or adapter)
        /// </summary>
        [DescriptionAttribute("Show the statistics/state window")]
        MenuItemState SupportStatistics { get; }
        /// <summary>
        /// Show the statistics for the currently selected
        /// interface (or port on an adapter, or adapter)
        /// </summary>
        void Statistics();
        /// <summary>
        /// Tell whether configuration pane is available
        /// </summary>
        [DescriptionAttribute("Configure offload, ethernet, RSS")]
        MenuItemState SupportTaskOffload { get; }
        /// <summary>
        /// Show the configuration plane
        /// </summary>
        void TaskOffload();
        /// <summary>
        /// Display/configure Boot ROM settings
        /// </summary>
        [DescriptionAttribute("Configure the Boot ROM")]
        MenuItemState SupportBootRom { get; }
        /// <summary>
        /// Display/configure Boot ROM settings
        /// </summary>
        void BootRom();
        /// <summary>
        /// Display the node's graphs
        /// </summary>
        [DescriptionAttribute("Show the node's graphs")]
        MenuItemState SupportShowGraphs { get; }
        /// <summary>
        /// Test to see if graphs should be displayed
        /// </summary>
        bool CheckShowGraphs { get; }
        /// <summary>
        /// Ensure there is one graph for this node and
        /// the one its root-ward (i.e the one above on scope tree)
        /// </summary>
        void ShowGraphsToggle();
        /// <summary>
        /// Does the node have any graphs
        /// </summary>
        MenuItemState SupportGraphs { get; }
        /// <summary>
        /// Does the node have a load graph
        /// </summary>
        [DescriptionAttribute("Has a load graph")]
        MenuItemState SupportLoadGraph { get; }
        /// <summary>
        /// Remove/add the load graph
        /// </summary>
        bool CheckLoadGraph { get; }
        /// <summary>
        /// Load graph has been selected
        /// </summary>
        void LoadGraph();
        /// <summary>
        /// Does the node have a receive UMB graph
        /// </summary>
        [DescriptionAttribute("Has a receive UMB graph")]
        MenuItemState SupportRxUmbGraph { get; }
        /// <summary>
        /// Remove/add the receive UMB graph
        /// </summary>
        bool CheckRxUmbGraph { get; }
        /// <summary>
        /// Receive UMB graph has been selected
        /// </summary>
        void RxUmbGraph();
        /// <summary>
        /// Does the node have a transmit UMB graph
        /// </summary>
        [DescriptionAttribute("Has a transmit UMB graph")]
        MenuItemState SupportTxUmbGraph { get; }
        /// <summary>
        /// Remove/add the transmit UMB graph
        /// </summary>
        bool CheckTxUmbGraph { get; }
        /// <summary>
        /// Transmit UMB graph has been selected
        /// </summary>
        void TxUmbGraph();
        /// <summary>
        /// Does the node have a receive packet size graph
        /// </summary>
        [DescriptionAttribute("Has a receive packer size graph")]
        MenuItemState SupportRxPacketSizeGraph { get; }
        /// <summary>
        /// Remove/add the receive packet size graph
        /// </summary>
        bool CheckRxPacketSizeGraph { get; }
        /// <summary>
        /// Receive packet size graph has been selected
        /// </summary>
        void RxPacketSizeGraph();
        /// <summary>
        /// Does the node have a transmit packet size graph
        /// </summary>
        [DescriptionAttribute("Has a transmit packet size graph")]
        MenuItemState SupportTxPacketSizeGraph { get; }
        /// <summary>
        /// Remove/add the transmit packet size graph
        /// </summary>
        bool CheckTxPacketSizeGraph { get; }
        /// <summary>
        /// Transmit packet size graph has been selected
        /// </summary>
        void TxPacketSizeGraph();
        /// <summary>
        /// Does the node have an SNR graph
        /// </summary>
        [DescriptionAttribute("Has an SNR graph")]
        MenuItemState SupportSnrGraph { get; }
        /// <summary>
        /// Remove/add the SNR graph
        /// </summary>
        bool CheckSnrGraph { get; }
        /// <summary>
        /// SNR graph has been selected
        /// </summary>
        void SnrGraph();
        /// <summary>
        /// Does the node have a temperature graph
        /// </summary>
        [DescriptionAttribute("Has a temperature graph")]
        MenuItemState SupportTemperatureGraph { get; }
        /// <summary>
        /// Remove/add the temperature graph
        /// </summary>
        bool CheckTemperatureGraph { get; }
        /// <summary>
        /// Temperature graph has been selected
        /// </summary>
        void TemperatureGraph();
        /// <summary>
        /// Tell whether configuration information is supported by the currently
        /// selected interface (or port on an adapter, or adapter)
        /// </summary>
        MenuItemState SupportConfiguration { get; }
        /// <summary>
        /// Ask whether driver diagnostics are supported
        /// </summary>
        [DescriptionAttribute("Supports driver diagnostics")]
        MenuItemState SupportDriverDiags { get; }
        /// <summary>
        /// Runs driver diagnostics
        /// </summary>
        void DriverDiags();

        /// <summary>
        /// Ask whether cable diagnostics (ethtool) are supported
        /// </summary>
        [DescriptionAttribute("Supports cable diagnostics")]
        MenuItemState SupportCableDiags { get; }
        /// <summary>
        /// Runscable diagnostics (ethtool)
        /// </summary>
        void CableDiags();
      
        /// <summary>
        /// Should we have Teaming submenu
        /// </summary>
        MenuItemState SupportTeamingSubMenu { get; }
        /// <summary>
        /// The separator above the Teaming items has its own state, separate from
        /// SupportTeamingSubMenu. Each implementer must keep the two consistent, so a separator is
        /// not shown around a hidden submenu.
        /// </summary>
        MenuItemState ShowTeamingUpperSeparator { get; }
        /// <summary>
        /// This is the lower Teaming separator and has the same rule as the upper one. It is
        /// queried on its own, so showing one separator never implies the other.
        /// </summary>
        MenuItemState ShowTeamingLowerSeparator { get; }
        /// <summary>
        /// This is a plain bool, not a MenuItemState, so it answers a question about the node
        /// rather than deciding an item's visibility. Per the interface remarks, an implementer
        /// whose answer depends on the active pane must obtain that pane through GetActiveNode.
        /// </summary>
        bool IsATeam { get; }
        /// <summary>
        /// This gates the VLAN submenu as a whole. The individual VLAN items (SupportAddVlan,
        /// SupportDeleteVlan, SupportDeleteAllVlans and the team variants) still report their own
        /// states. Like the other submenu and separator members, it carries no
        /// DescriptionAttribute.
        /// </summary>
        MenuItemState SupportVlanSubMenu { get; }
        /// <summary>
        /// Should there be an Add Vlan menu item
        /// </summary>
        [DescriptionAttribute("Can add a VLAN")]
        MenuItemState SupportAddVlan { get; }
        /// <summary>
        /// Add a VLAN to the currently selected adapter
        /// (which is an interface)
        /// </summary>
        void AddVlan();
        /// <summary>
        /// Should there be an Delete Vlan menu item
        /// </summary>
        [DescriptionAttribute("Can delete a VLAN")]
        MenuItemState SupportDeleteVlan { get; }
        /// <summary>
        /// Delete a VLAN from the currently selected adapter
        /// (which is an interface)
        /// </summary>
        void DeleteVlan();
        /// <summary>
        /// Delete a VLAN from the team (which must be current selection)
        /// </summary>
        [DescriptionAttribute("Can delete a VLAN from the team")]
        MenuItemState SupportDeleteTeamVlan { get; }
        /// <summary>
        /// Deletes a VLAN from the team, and the team must be the current selection. This is the
        /// action paired with SupportDeleteTeamVlan above. Like the other actions, it reads the
        /// selection when it is invoked, so it must resolve the active node itself through
        /// GetActiveNode rather than rely on state captured when the menu was built.
        /// </summary>
        void DeleteTeamVlan();
        /// <summary>
        /// Should there be a Delete Team menu item
        /// </summary>
        [DescriptionAttribute("Can delete the team")]
        MenuItemState SupportDeleteTeam { get; }
        /// <summary>
        /// Delete a team
        /// (the currently selected adapter must be a team)
        /// </summary>
        void DeleteTeam();
        /// <summary>
        /// Should there be an Add Network Adapter menu item
        /// </summary>
        [DescriptionAttribute("Can add an adapter to the team")]
        MenuItemState SupportAddNetworkAdapter { get; }
        /// <summary>
        /// Add a Network Adapter to a team
        /// (the currently selected adapter must be a team)
        /// </summary>
        void AddNetworkAdapter();
        /// <summary>
        /// Should there be an Manage Team menu item
        /// </summary>
        [DescriptionAttribute("Can manage the team")]
        MenuItemState SupportManageTeam { get; }
        /// <summary>
        /// Manage a team
        /// (the currently selected adapter must be a team)
        /// </summary>
        void ManageTeam();
        /// <summary>
        /// Should there be a Delete All VLANs menu item
        /// </summary>
        [DescriptionAttribute("Can delete all VLANs")]
        MenuItemState SupportDeleteAllVlans { get; }
        /// <summary>
        /// Delete all VLANs from the currently selected adapter
        /// (which is an interface)
        /// </summary>
        void DeleteAllVlans();
        /// <summary>
        /// Should there be an Add Team Vlan menu item
        /// </summary>
        [DescriptionAttribute("Add a VLAN to the team")]
        MenuItemState SupportAddTeamVlan { get; }
        /// <summary>
        /// Add a VLAN to the currently selected adapter
        /// (which is a team)
        /// </summary>
        void AddTeamVlan();
        /// <summary>
        /// Should there be a Remove Adapter menu item
        /// </summary>
        [DescriptionAttribute("Remove an adapert from the team")]
        MenuItemState SupportRemoveAdapter { get; }
        /// <summary>
        /// Remove an adapter from its team
        /// (the currently selected item must be an adapter, but not a team)
        /// </summary>
        void RemoveAdapter();
        /// <summary>
        /// State of a generic separator in the menu. It has no action method, so Show and Hide are
        /// the states that change the menu's layout.
        /// </summary>
        MenuItemState SupportSeparator1 { get; }
    }
}
