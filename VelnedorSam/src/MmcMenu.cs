/*
 * Builds a fixed set of MMC actions-pane items from three parallel tables indexed by the
 * SpecificMenuIndex enum, then shows, disables or hides them for the current selection and routes
 * clicks back to callbacks. The constructor creates one Action per enum slot. UpdateMenuItems
 * clears the panes, asks the generic and provider callbacks which items apply, and inserts each
 * item in enum order. UpdateMenuItems also stores both callbacks in fields, and Action reads those
 * fields when a click arrives, so each click goes to whatever callbacks the last update supplied.
 */
using System;
using System.Collections.Generic;
using Microsoft.ManagementConsole;

namespace Velnedor.Sam
{
    /// <summary>
    /// Interfaces Velnedor.Sam to MMC Menus
    /// </summary>
    public class MmcMenu
    {
        /// <summary>
        /// Form view whose ActionsPaneItems and ModeActionsPaneItems hold the items and whose
        /// SelectionData brackets each update; the constructor rejects null, so it is never null
        /// afterwards.
        /// </summary>
        private readonly Microsoft.ManagementConsole.FormView _formView;
        /// <summary>
        /// Callbacks saved by UpdateMenuItems and read by Action when a click arrives; either may
        /// be null, and UpdateMenuItems skips the matching items when it is.
        /// </summary>
        Velnedor.Sam.IMenuCallback _provider;
        IGenericMenuCallback _generic;



        /// <summary>
        /// This list of menu items corresponds to the order input by AddAction and HandleMenuItem 
        /// </summary>
        enum SpecificMenuIndex
        {
            /// <summary>
            /// Each value is the index into the three tables below and into _specificActions, and
            /// its numeric order decides where the item sits in the pane, so reordering members
            /// both moves items and reindexes the tables.
            /// </summary>
            ShowGraphs,
            HideGraphs,
            CreateTeam,
            DeleteTeam,
            ConfigureTeam,
            AddAdapters,
            RemoveAdapter,
            DeleteTeamVlan,
            AddTeamVlans,
            AddVlans,
            DeleteVlan,
            DeleteAllVlans,
            ConfigureFeatures,
            ConfigureBootRom,
            DriverDiagnostics,
            CableDiagnostics,
            FullDiagnostics,
            FlashLeds,
            Statistics,
            ManageFirmware,
            DeleteAllTeamsAndVlans,
            Refresh,
            Options,
            ShowHideColumns, // add new items before this
            /// <summary>
            /// Must stay last: its value, 24, is the number of slots the constructor creates and
            /// the loop bound in BuildMenuItems, so each table needs exactly that many entries at
            /// matching positions.
            /// </summary>
            _count,
        }

        /// <summary>
        /// Titles in enum order; AddTeamVlans (8) and AddVlans (9) share the same text, as do
        /// DeleteTeamVlan (7) and DeleteVlan (10), and their descriptions tell them apart.
        /// </summary>
        private readonly string[] SpecificMenuTitles = 
            { "Show graphs", "Hide graphs", "Create a Team...", "Delete this Team", "Configure this Team...", 
              "Add one or more adapters...", "Remove this adapter from the Team", "Delete this VLAN", 
              "Add one or more VLANs...", "Add one or more VLANs...", "Delete this VLAN", "Delete all VLANs", 
              "Configure Offload tasks, Ethernet...", "Configure Boot ROM...", "Adapter diagnostics...", 
              "Cable diagnostics...", "System report (local only)...", "Flash external LEDs...", 
              "Statistics and State...", "Manage firmware...", "Delete all teams and VLANs", 
              "Refresh entire display", "Options...", "Show/hide columns..."
            };

        /// <summary>
        /// Passed as the second Action constructor argument, one per enum slot in the same order as
        /// the titles.
        /// </summary>
        private readonly string[] SpecificMenuDescription =
            { 
              "Expand the detail area to show the graphs",
              "Collapse the detail area showing the graphs",
              "Create a new Team",
              "Delete the currently selected Team",
              "Configure the currently selected Team",
              "Add one or more adapters to the currently selected Team",
              "Remove this adapter from the Team",
              "Delete this VLAN from the Team",
              "Add one or more VLANs to the Team",
              "Add one or more VLANs to the network adapter",
              "Delete this VLAN from the network adapter",
              "Delete all VLANs from the network adapter",
              "Configure task offload, Ethernet and other features",
              "Configure the boot ROM (PXE, iSCSI)",
              "Execute driver-based network adapter diagnostics",
              "Execute network adapter-based cable diagnostics",
              "Generate a system report (can only be run on the local host)",
              "Flash the external LEDS of this network adapter",
              "View various statistics",
              "Update PHY and/or Boot ROM firmware",
              "Delete all Velnedor Teams and VLANs",
              "Refresh the entire display (may take a short time to complete)",
              "Configure Velnedor Adapter Manager options",
              "Alter which columns are visible"
            };

        /// <summary>
        /// Values assigned to Action.ImageIndex, one per enum slot; a table shorter than _count
        /// makes BuildMenuItems throw IndexOutOfRangeException during construction.
        /// </summary>
        private readonly int[] SpecificMenuImageIndex =
            { 15,16,6,8,7,17,9,5,3,3,5,5,24,21,19,20,14,18,22,23,13,12,11,11 };


        /// <summary>
        /// Contains the menus that are created for the MMC (all corresponding to entries in the enum above)
        /// </summary>
        private List<ActionData> _specificActions;

        /// <summary>
        /// This keeps some extra meta data around an ActionMenu that we've created for the MMC
        /// </summary>
        private struct ActionData
        {
            private Microsoft.ManagementConsole.Action _action;
            private bool _visible;

            internal ActionData( Microsoft.ManagementConsole.Action action, bool visible )
            {
                _action = action;
                _visible = visible;
            }

            internal Microsoft.ManagementConsole.Action Action
            {
                get
                {
                    return _action;
                }
                set
                {
                    _action = value;
                }
            }

            internal bool Visible
            {
                get
                {
                    return _visible;
                }
                set
                {
                    _visible = value;
                }
            }

        }


        /// <summary>
        /// Create a MmcMenu.
        /// </summary>
        /// <param name="fv">The MMC form view whose actions panes hold the menu items</param>
        public MmcMenu( Microsoft.ManagementConsole.FormView fv )
        {
            if ( fv == null )
            {
                throw new System.ArgumentNullException( "fv" );
            }

            _formView = fv;
            // The capacity argument creates no elements, so the loop below fills every slot with a
            // placeholder; without it, AddAction's indexed assignment would throw
            // ArgumentOutOfRangeException on the empty list.
            _specificActions = new List<ActionData>( (int)SpecificMenuIndex._count );

            //create Mmc Action menus
            for ( int i = 0; i < (int)SpecificMenuIndex._count; i++ )
            {
                _specificActions.Add( new ActionData( new Microsoft.ManagementConsole.Action(), false ) );
            }

            // Replaces each placeholder with the configured action for its slot.
            BuildMenuItems();

        }

        /// <summary>
        /// Create an MMC action and store it at the slot given by its menu index
        /// </summary>
        private void AddAction(string entry, string description, bool enabled, bool check, int imageIndex,
            MmcMenu.SpecificMenuIndex menuIndex)
        {
            // Each call replaces slot menuIndex outright, so a second call for the same index
            // keeps only the newer action, and the slot starts with Visible false.
            Microsoft.ManagementConsole.Action action = new Microsoft.ManagementConsole.Action(entry, description);

            action.Enabled = enabled;
            // Action also casts this Tag back to SpecificMenuIndex to choose the handler for a
            // click.
            action.Tag = menuIndex;             // Set the tag so we can sort the items later on
            action.Checked = check;
            action.ImageIndex = imageIndex;
            int index = (int)menuIndex;
            _specificActions[index] = new ActionData( action, false );
        }


        /// <summary>
        /// Create the whole menu. It's done like this so that adding new items is easier. 
        /// You only have to give the new one a unique index in SpecificMenuIndex and add the necessary items here
        /// and in the handlers
        /// </summary>
        private void BuildMenuItems()
        {
            for (int i = 0; i < (int)SpecificMenuIndex._count; i++)
            {
                // Every item starts enabled and unchecked; UpdateMenuItems sets the real state
                // before anything is shown.
                AddAction(SpecificMenuTitles[i], SpecificMenuDescription[i], true, false, SpecificMenuImageIndex[i], (SpecificMenuIndex)i);
            }
        }

        /// <summary>
        /// Puts one slot's action into coll or takes it out, then sets its enabled and checked
        /// flags. Any state other than Hide adds the action if it is absent, Hide removes it if it
        /// is present, and only Show leaves it enabled, so other states keep the item visible but
        /// greyed.
        /// </summary>
        private void HandleMenuItem( Microsoft.ManagementConsole.ActionsPaneItemCollection coll, 
            MmcMenu.SpecificMenuIndex menuIndex, MenuItemState state, bool check )
        {
            ActionData action = _specificActions[ (int)menuIndex ];

            if ( state != MenuItemState.Hide &&
                !coll.Contains( action.Action ) )
            {
                int j;

                // Keeps the pane sorted by enum value: with items tagged CreateTeam (2),
                // DeleteTeam (3) and Refresh (21), inserting ConfigureTeam (4) stops at j = 2
                // because 4 < 21 and goes before Refresh. Every item already in coll must carry a
                // SpecificMenuIndex Tag, or the unboxing cast throws InvalidCastException.
                for ( j = 0; j < coll.Count; j++ )
                {
                    //do the insert in the right place, placed in incrementing enum order, so just find the spot where the enum increments
                    if ( (int)menuIndex < (int)(SpecificMenuIndex)coll[j].Tag )
                    {
                        coll.Insert( j, action.Action );
                        break;
                    }
                }

                // The loop finished without finding a larger tag, which includes the case of an
                // empty coll, so the item belongs at the end.
                if ( j == coll.Count )
                {
                    coll.Add( action.Action );
                }

                action.Visible = true;
            }


            // Removal runs only for Hide and only when the action is present, so hiding an item
            // that was never added changes nothing but the flags below.
            if ( state == MenuItemState.Hide &&
                coll.Contains( action.Action ) )
            {
                
                coll.Remove( action.Action );
                action.Visible = false;
            }

            // Applied whether or not the item is in the pane, so a hidden action is also left
            // disabled.
            action.Action.Enabled = ( state == MenuItemState.Show );
            action.Action.Checked = check;
        }

        private void HandleMenuItem( MmcMenu.SpecificMenuIndex menuIndex, MenuItemState state, bool check )
        {
            // Targets the main actions pane; only ShowHideColumns goes to the mode pane, through
            // the other overload.
            HandleMenuItem( _formView.ActionsPaneItems, menuIndex, state, check );
        }


        /// <summary>
        /// Clear all the menus of Velnedor Actions
        /// </summary>
        /// <remarks>This is only needed because the clear of the collection to remove all items
        /// doesn't work as it looses the SelectionData</remarks>
        internal void Clear()
        {
            // Emptying both panes means each UpdateMenuItems starts from nothing and contains only
            // what the current callbacks allow.
            _formView.ActionsPaneItems.Clear();
            _formView.ModeActionsPaneItems.Clear();

            for ( int i = 0; i < _specificActions.Count; i++ )
            {
                ActionData action = _specificActions[ i ];

                action.Visible = false;
            }
        }

        /**
         * Show a context menu for the list of all computers, all controllers or all adapters
         * We don't get an ListView selected items events for these top level menus, so we need to do index clicking manually
         */
        internal void ShowContextMenu( IGenericMenuCallback generic, IMenuCallback provider, 
            bool sfc, System.Drawing.Point location)
        {
            // Rebuilds the items for the given callbacks before the menu opens, so the menu at
            // location reflects them rather than the previous selection.
            UpdateMenuItems( generic, provider, sfc );

            _formView.ShowContextMenu( location, false );
        }


        /// <summary>
        /// Update enable and check state of menu items for Velnedor menu, setting/clearing bits as required
        /// </summary>
        internal void UpdateMenuItems( IGenericMenuCallback generic, IMenuCallback provider, bool sfc )
        {
            // The clear and every insert below happen between BeginUpdates and EndUpdates on the
            // selection data.
            _formView.SelectionData.BeginUpdates();

            // Saved before any item is placed, so a click on an item from this update reaches
            // these same callbacks.
            _generic = generic;
            _provider = provider;

            Clear();

            // A null generic callback leaves the columns item and the six generic items below out
            // of both panes.
            if ( generic != null )
            {
                // The show/hide columns item goes into the mode actions pane rather than the main
                // pane, with its state taken from the generic callback.
                HandleMenuItem( _formView.ModeActionsPaneItems, SpecificMenuIndex.ShowHideColumns, _generic.SupportShowHideColumns, false );
            }

            if ( provider != null )
            {

                //FORMATTER_OFF

                if ( provider.SupportShowGraphs != MenuItemState.Hide )
                {
                    // Only one of the two graph items is placed: CheckShowGraphs true selects
                    // ShowGraphs and false selects HideGraphs, and both take the SupportShowGraphs
                    // state. When that state is Hide, neither is handled, and both stay out
                    // because Clear already removed them.
                    if ( provider.CheckShowGraphs )
                    {
                        HandleMenuItem( SpecificMenuIndex.ShowGraphs, provider.SupportShowGraphs, false );
                    }
                    else
                    {
                        HandleMenuItem( SpecificMenuIndex.HideGraphs, provider.SupportShowGraphs, false );
                    }
                }

                // The order of these calls does not affect pane order, since HandleMenuItem
                // inserts by enum value.
                HandleMenuItem( SpecificMenuIndex.AddAdapters, provider.SupportAddNetworkAdapter, false );
                HandleMenuItem( SpecificMenuIndex.AddTeamVlans, provider.SupportAddTeamVlan, false );
                HandleMenuItem( SpecificMenuIndex.AddVlans, provider.SupportAddVlan, false );
                HandleMenuItem( SpecificMenuIndex.CableDiagnostics, provider.SupportCableDiags, false );
                HandleMenuItem( SpecificMenuIndex.ConfigureBootRom, provider.SupportBootRom, false );
                HandleMenuItem( SpecificMenuIndex.ConfigureFeatures, provider.SupportTaskOffload, false );
                HandleMenuItem( SpecificMenuIndex.ConfigureTeam, provider.SupportManageTeam, false );
                HandleMenuItem( SpecificMenuIndex.DeleteAllVlans, provider.SupportDeleteAllVlans, false );
                HandleMenuItem( SpecificMenuIndex.DeleteTeam, provider.SupportDeleteTeam, false );
                HandleMenuItem( SpecificMenuIndex.DeleteTeamVlan, provider.SupportDeleteTeamVlan, false );
                HandleMenuItem( SpecificMenuIndex.DeleteVlan, provider.SupportDeleteVlan, false );
                HandleMenuItem( SpecificMenuIndex.DriverDiagnostics, provider.SupportDriverDiags, false );                
                HandleMenuItem( SpecificMenuIndex.FlashLeds, provider.SupportLedFlashing, false );
                HandleMenuItem( SpecificMenuIndex.RemoveAdapter, provider.SupportRemoveAdapter, false );
                HandleMenuItem( SpecificMenuIndex.Statistics, provider.SupportStatistics, false );
            }

            if ( generic != null )
            {
                // Team creation, reset, system report, options, firmware and refresh depend only
                // on the generic callback, so they can appear without a provider.
                HandleMenuItem( SpecificMenuIndex.CreateTeam, generic.SupportCreateTeam, false );
                HandleMenuItem( SpecificMenuIndex.DeleteAllTeamsAndVlans, generic.SupportReset, false );
                HandleMenuItem( SpecificMenuIndex.FullDiagnostics, generic.SupportFullDiags, false );
                HandleMenuItem( SpecificMenuIndex.Options, generic.SupportOptions, false );
                HandleMenuItem( SpecificMenuIndex.ManageFirmware, generic.SupportManageFirmware, false );
                HandleMenuItem( SpecificMenuIndex.Refresh, generic.SupportRefresh, false );
            }

            _formView.SelectionData.EndUpdates();

            //FORMATTER_ON

        }

/// <summary>
/// Handle a menu item being clicked
/// </summary>
/// <param name="action"></param>
/// <param name="status"></param>
        internal void Action( Microsoft.ManagementConsole.Action action, 
            Microsoft.ManagementConsole.AsyncStatus status )
        {
            // The Tag set in AddAction identifies the slot; an action without such a Tag makes
            // this cast throw.
            SpecificMenuIndex menuIndex = (SpecificMenuIndex)action.Tag;
            
            switch ( menuIndex )
            {
                // These cases go to the generic callback saved by the last UpdateMenuItems;
                // ManageFirmware and CreateTeam also pass the provider, which may be null.
                case SpecificMenuIndex.Options:
                    _generic.Options();
                    break;
                case SpecificMenuIndex.Refresh:
                    _generic.Refresh();
                    break;
                case SpecificMenuIndex.DeleteAllTeamsAndVlans:
                    _generic.Reset();
                    break;
                case SpecificMenuIndex.FullDiagnostics:
                    _generic.FullDiags();
                    break;
                case SpecificMenuIndex.ManageFirmware:
                    _generic.ManageFirmware( _provider );
                    break;
                case SpecificMenuIndex.ShowHideColumns:
                    _generic.ShowHideColumns();
                    break;
                // Shown by the generic callback, so it runs with or without a provider.
                case SpecificMenuIndex.CreateTeam:
                    _generic.CreateTeam( _provider );
                    break;
                default:
                    {
                        // Every remaining item needs a provider; if none was saved, the click does
                        // nothing.
                        if ( _provider == null )
                        {
                            break;
                        }

                        switch ( menuIndex )
                        {
                            case SpecificMenuIndex.Statistics:
                                _provider.Statistics();
                                break;
                            case SpecificMenuIndex.AddVlans:
                                _provider.AddVlan();
                                break;
                            case SpecificMenuIndex.AddAdapters:
                                _provider.AddNetworkAdapter();
                                break;
                            case SpecificMenuIndex.AddTeamVlans:
                                _provider.AddTeamVlan();
                                break;
                            case SpecificMenuIndex.DeleteVlan:
                                _provider.DeleteVlan();
                                break;
                            case SpecificMenuIndex.DeleteTeamVlan:
                                _provider.DeleteTeamVlan();
                                break;
                            case SpecificMenuIndex.DeleteAllVlans:
                                _provider.DeleteAllVlans();
                                break;
                            case SpecificMenuIndex.DeleteTeam:
                                _provider.DeleteTeam();
                                break;
                            case SpecificMenuIndex.ConfigureFeatures:
                                _provider.TaskOffload();
                                break;
                            case SpecificMenuIndex.ConfigureBootRom:
                                _provider.BootRom();
                                break;
                            case SpecificMenuIndex.RemoveAdapter:
                                _provider.RemoveAdapter();
                                break;
                            case SpecificMenuIndex.ConfigureTeam:
                                _provider.ManageTeam();
                                break;
                            case SpecificMenuIndex.ShowGraphs:
                            case SpecificMenuIndex.HideGraphs:
                                // The menu is rebuilt right after the toggle so that
                                // UpdateMenuItems rereads CheckShowGraphs and places whichever
                                // graph item it now selects.
                                _provider.ShowGraphsToggle();
                                UpdateMenuItems( _generic, _provider, true );
                                break;
                            case SpecificMenuIndex.DriverDiagnostics:
                                _provider.DriverDiags();
                                break;
                            case SpecificMenuIndex.CableDiagnostics:
                                _provider.CableDiags();
                                break;
                            case SpecificMenuIndex.FlashLeds:
                                _provider.FlashLeds();
                                break;
                        }
                        break;
                    }
            }
        }
    }
}
