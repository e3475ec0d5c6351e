using System;
using System.Collections.Generic;
using System.Drawing;
using System.Management;
using System.Windows.Forms;
using System.ComponentModel;
using System.Threading;
using Velnedor.Controls;
using Velnedor.Efx;
using Velnedor.WMI.CIMV2;
using Velnedor.WMI.EFX;
using NetworkAdapter = Velnedor.Efx.NetworkAdapter;

namespace Velnedor.Sam.Wizards
{
    /// <summary>
    /// Wizard for creating a VLAN or a team
    /// </summary>
    public class CreateTeamWizard : Wizard
    {
		//- CreateTeamWizard -

		#region Private fields

		const int maxTries = 20;
		const int trySleepIntervalMS = 1000;
		const int _waitTimeoutSecs = 180;
		const int _sleepTime = 500;
		const int _oneSec = 1000;

		EfxTarget _target;
		EFX_PortGroup.GroupTypeEnum _type;

		PortNode _vlanPort;
	    Group _existingGroup;
		NodeBase _createFor;

		VLANDataCollection _vdc;
		List<WizardPage> _pages;

		CreateTeamNamePage  _namePage;
		CreateTeamAdaptersPage _adaptersPage;
		CreateTeamFinishPage _finishPage;
		CreateTeamLagModePage _laggModePage;
        CreateTeamTypePage _teamTypePage;

		bool _adding;
		bool _haveLocks;

		#endregion


		#region Internal constructors

		/// <summary>
		/// Default constructor.
		/// </summary>
		internal CreateTeamWizard()
		{
			// Initialise members and components
			Init( null, 0, null);
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="target">The target server</param>
		/// <param name="type">The type of group we are creating</param>
		/// <param name="createFor">The object that will be the parent of the group or adapter we are creating, or NULL</param>
		internal CreateTeamWizard( EfxTarget target, EFX_PortGroup.GroupTypeEnum type, NodeBase createFor )
		{
			// Initialise members and components
			Init( target, type, createFor );
		}

		#endregion


		#region Internal properties

	    /// <summary>
	    /// Requires both that the lock was obtained here and that the target still reports being
	    /// locked.
	    /// </summary>
	    public bool HaveLocks { get { return _haveLocks && _target.IsTargetLocked; } }

	    public string LockReason { get { return _target.TargetLockReason; } }

	    #endregion


		#region Private methods

		/// <summary>
		/// Initialise members after construction
		/// </summary>
		/// <param name="target">The target server</param>
		/// <param name="type">The type of group we are creating</param>
		/// <param name="createFor">The object that will be the parent of the group or adapter we are creating, or NULL</param>
		void Init( EfxTarget target, EFX_PortGroup.GroupTypeEnum type, NodeBase createFor )
		{
		    if (target == null) {
		        throw new ArgumentNullException("target");
		    }
		    // Remember this
			_target = target;
            // If the lock is not obtained, a dialog gives the reason and the rest of setup,
            // including InitializeComponent, is skipped. HaveLocks then reports false.
            _haveLocks = _target.GetTargetLock("Teaming Or VLAN", false);

		    if (!_haveLocks) {
		        var form = new TeamWizardLockFailure() {ProblemText = _target.TargetLockReason};
                form.ShowDialog();
                return;
            }

			_type = type;

			if (createFor != null)
			{
				// We were activated from the popup menu, so probably have an idea of
				// which action they are trying to do
				_createFor = createFor;

				// From a port, VLANs go on the group that the port already belongs to. From any
				// other node that is not a group, the group is taken from the parent GroupNode.
				if ( createFor is PortNode )
				{
					// A new vlan on a specific adapter
					_vlanPort = (createFor as PortNode);
					_existingGroup = _vlanPort.Group;
				}
				else
				if ( createFor is GroupNode )
					_existingGroup = target.FindGroupById( (createFor as GroupNode).GroupType, (createFor as GroupNode).Id );
				else
					_existingGroup = ((GroupNode)createFor.Parent).Group;
			}
			else
			if ( !target.EFXSupportsLinkAggregation && type == EFX_PortGroup.GroupTypeEnum._Direct )
			{
                // Without link aggregation support only switch groups can be created
		        _type = EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup;
			}

			// True only when an existing group of a known type was found. The wizard then adds
			// VLANs to that group instead of creating one.
			_adding = (_existingGroup != null) && (_existingGroup.GroupType != EFX_PortGroup.GroupTypeEnum._Direct);


			// This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		/// <summary>
		/// Helper
		/// </summary>
		/// <param name="type">Assignment to _type</param>
		/// <returns>True if _type is as supplied</returns>
		bool IsType( EFX_PortGroup.GroupTypeEnum type )
		{
			return type == _type;
		}

		/// <summary>
		/// Helper
		/// </summary>
		/// <returns>True if _type is a vlan</returns>
		bool IsVlanType()
		{
			return IsType( EFX_PortGroup.GroupTypeEnum._VlanGroup );
		}

		/// <summary>
		/// Helper
		/// </summary>
		/// <returns>True if _type is any type</returns>
		bool IsAnyType()
		{
			return IsType( EFX_PortGroup.GroupTypeEnum._Direct );
		}

        /// <summary>
        /// Helper
        /// </summary>
        /// <returns>True if _type is a general team type</returns>
        bool IsTeamType()
        {
            return IsType(EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup) ||
                   IsType(EFX_PortGroup.GroupTypeEnum._StaticLinkAggregation) ||
                   IsType(EFX_PortGroup.GroupTypeEnum._DynamicLinkAggregation);
        }

        /// <summary>
        /// Helper
        /// </summary>
        /// <returns>True if _type is any link aggregation type</returns>
        bool IsAggregatedType()
        {
            return IsType(EFX_PortGroup.GroupTypeEnum._StaticLinkAggregation) ||
                   IsType(EFX_PortGroup.GroupTypeEnum._DynamicLinkAggregation);
        }

		/// <summary>
		/// Helper
		/// </summary>
		/// <returns>True if _type is any type or a general team type</returns>
		bool IsTeamOrAnyType()
		{
		    return IsTeamType() || IsAnyType();
		}

		#endregion

		#region Internal methods

		/// <summary>
		/// Display this wizard
		/// </summary>
		/// <param name="parent">The parent window</param>
		/// <returns>True if the wizard was pop'ed up, false otherwise</returns>
		internal bool ShowWizard( IWin32Window parent )
		{
			// Check for at least one vlanless port - ok if we are modifying an existing group
			List<ulong> uncommittedPorts = _target.GetUncommittedPorts();
			// An existing group needs no free ports because VLANs are added to it. A new team or
			// VLAN group needs at least one uncommitted port.
			if ( !_adding && uncommittedPorts.Count == 0 )
			{
				if ( IsTeamOrAnyType() )
				{
					MessageBox.Show( this, Sam.Properties.Resources.strNoNetworkAdaptersForNewTeam,
                        Sam.Properties.Resources.strUnableToCreateNewTeam, MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
				else
				{
					MessageBox.Show( this, Sam.Properties.Resources.strNoNetworkAdaptersForVlan,
                        Sam.Properties.Resources.strUnableToCreateNewVLAN, MessageBoxButtons.OK, MessageBoxIcon.Error );
				}
				return false;
			}

			// Mark the server as busy
			_target.Busy = true;

			// Hold the collection of vlans
			_vdc = new VLANDataCollection( );

			_pages = new List<WizardPage>();

			if ( IsTeamOrAnyType() && !_adding )
			{
				// Create a team page
				_vdc.AllowDefault = true;
				_pages.Add( new CreateTeamIntroPage() );
				_namePage = new CreateTeamNamePage( _target );
				_pages.Add( _namePage );

                _teamTypePage = new CreateTeamTypePage();
                _pages.Add(_teamTypePage);

                // The mode page is added only when mirrored ports was not fixed up front.
                // NextPreHook can still skip it after the type page.
                if (_type != EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup)
                {
                    _laggModePage = new CreateTeamLagModePage();
                    _pages.Add(_laggModePage);
                }

                _adaptersPage = new CreateTeamAdaptersPage(_target, uncommittedPorts, _type, null);
                _pages.Add(_adaptersPage);

				Caption = Sam.Properties.Resources.strCreateAFaultTolerantTeam;
				if ( Environment.OSVersion.Version.Major > 5 )
					CaptionImage = Properties.Resources.create_team_wizard_2k8;
				else
					CaptionImage = Properties.Resources.create_team_wizard;
			}
			else
			{
				// Create a vlan page
                if (_vlanPort == null && _existingGroup == null)
                {
                    _pages.Add(new CreateVlanIntroPage());
                    _adaptersPage = new CreateTeamAdaptersPage(_target, uncommittedPorts, _type, _vdc);
                    _pages.Add(_adaptersPage);
                }
                else
                {
                    _pages.Add(new CreateVlanIntroPage(_createFor, _adding));
                }
				if ( _adding )
					_vdc.AddExistingTags( _existingGroup );
                

				Caption = Sam.Properties.Resources.strCreateOneOrMoreVLANs;
				CaptionImage = Properties.Resources.create_vlan_wizard;
			}

			// Now create the last pages in a common function
			_finishPage = new CreateTeamFinishPage( Callback );
			_pages.AddRange( new WizardPage[] {
				new DefineVLANsPage( _target, _vdc, _type, _target.HostVlansAvailable != 0, _target.IsLocal, 
                    _target.EFXRoot.SupportsEfxPortgroupCreatenetworkadapterex, _adding ),
				new DefineVLANAddressPage( _vdc ),
				_finishPage
				} );

			// Kick off the wizard
			Items = _pages;
			Show( parent );
			return true;
		}

		/// <summary>
		/// Called before each page is moved on
		/// </summary>
		/// <param name="currentPage"></param>
		protected override bool NextPreHook( WizardPage currentPage )
		{
			if ( ReferenceEquals(currentPage, _teamTypePage) && _laggModePage != null )
			{
                // The mode page is skipped when mirrored ports are picked on the type page. Its
                // mode is then set to favour fault tolerance, so CreateGroup never reads a mode the user
                // did not choose.
                _laggModePage.Skip = _teamTypePage.GroupType == EFX_PortGroup.GroupTypeEnum._FaultTolerantGroup;
				if ( _laggModePage.Skip )
					_laggModePage.AggregationMode = EFX_PortGroup.RequestedAggregationModeEnum._FavorFaultTolerance;
			}

			return base.NextPreHook( currentPage );
		}

		/// <summary>
		/// Called when the wizard completes
		/// </summary>
		protected override void OnCompletion()
		{
			base.OnCompletion();
		}

		/// <summary>
		/// Override to tidy up
		/// </summary>
		/// <param name="e">OnFormClosing</param>
		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			base.OnFormClosing(e);

			// Ensure we are using latest status info
			_target.Busy = false;
			_target.Busy = false;
            
            // Releases the lock only when this wizard obtained it.
            if (_haveLocks) {
                _target.ReleaseTargetLock();
            }

		    // WindowClosing subscribers are notified only after the lock and busy state have been
		    // cleared.
		    if (_windowClosing != null) _windowClosing(this);
		}

		#endregion

		#region Private callback

        /// <summary>
		/// Called when the 'finish' button is hit
		/// </summary>
		/// <param name="wizard">The wizard object</param>
		/// <param name="page">The most recently completed page</param>
		private void Callback(Wizard wizard, CreateTeamFinishPage page )
		{
			// Record the requested status of stopping on error
			_stopOnError = _finishPage.StopOnError;
			// And prevent it from being turned off once we start
			_finishPage.DisableStopOnError( );

			// Start work
            worker = new BackgroundWorker { WorkerSupportsCancellation = false, WorkerReportsProgress = false };
			worker.DoWork += worker_DoWork;
            worker.RunWorkerCompleted += worker_RunWorkerCompleted;
            worker.RunWorkerAsync();
		}

        /// <summary>
        /// Callback when the background thread finishes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs when the worker finishes, whatever the outcome, and completes the wizard.
            if (e.Error != null)
                _finishPage.CompleteLine(Sam.Properties.Resources.strCompletedWithErrors, e.Error.Message);
            Complete(e.Error == null);
        }

        /// <summary>
        /// Create a group of any type
        /// </summary>
        /// <returns></returns>
        Group CreateGroup(string name)
        {
            ulong newId;
            bool ok;

            // When the type is still unknown, the type page supplies it.
            if (_type == EFX_PortGroup.GroupTypeEnum._Direct)
            {
                _type = _teamTypePage.GroupType;
            }

            ok = _target.CreatePortGroup(_type, out newId);

            if (!ok)
                return null;

            var group = _target.FindGroupById(_type, newId);
            if (null == group)
                return null;

            uint rc;
            group.SetNameImmediate(name, out rc);
            // A group that cannot be named or given its aggregation mode is deleted, so a failed
            // call leaves no half-made group behind. A null return always means failure.
            if (EFX.IsError(rc))
            {
                group.DeleteImmediate(out rc);
                return null;
            }

            if (IsAggregatedType())
            {
                group.SetAggregationModeImmediate(_laggModePage.AggregationMode, out rc);
                if (EFX.IsError(rc))
                {
                    group.DeleteImmediate(out rc);
                    return null;
                }
            }

            return group;
        }

        /// <summary>
        /// BackgroundWorker.DoWork handler
        /// </summary>
        void worker_DoWork( object sender, DoWorkEventArgs e )
		{
            // Worker thread run from here - update _finishPage by using methods marked as thread safe
            bool ok = true;

			// Suspend background updates while we work
            _target.SuspendBackground(int.MaxValue);
		    // Busy-waits in 100 ms steps with no timeout until the target reports that background
		    // updates are suspended.
		    while ( !_target.Suspended ) {
                Thread.Sleep(100); 
            }

            try
            {

                // Give the errors a handle
                int errs = 0;

                Group pg;
                List<Port> adapters = null;

                if ( _adaptersPage != null )
                {
                    // Retrieve the checked adapters
                    adapters = _adaptersPage.CheckedAdapters();
                }
                else
                {
                    // With no adapters page, the only adapter is the one the wizard was opened on.
                    // The list stays empty when there was none.
                    adapters = new List<Port>();
                    if ( _vlanPort != null )
                        adapters.Add( _target.FindPortById( _vlanPort.Id ) );
                }

                // The type page overrides the type chosen at construction.
                if (_teamTypePage != null)
    				_type = _teamTypePage.GroupType;

                // Progress steps: one for the group, one per adapter when a new group is built,
                // and three per VLAN. For example, a new team with 2 adapters and 3 VLANs gives 1
                // + 2 + 9 = 12, plus 1 below for a team, so 13.
                uint numberOfSteps = (uint)(1 + ((_adding) ? 0 : adapters.Count) + (_vdc.Count * 3));
                if (Utilities.IsTeamType(_type) && (!_adding))
                {
                    numberOfSteps++;
                }

                _finishPage.EnableProgress(numberOfSteps);

                // First, get a group object, either an existing one or a newly created one
                if (_adding)
                {
                    pg = _existingGroup;
                }
                else
                {
                    string name;

                    if ( Utilities.IsTeamType( _type ) )
					{
						// Surrounding whitespace is trimmed before the team name is used.
						name = _namePage.TeamName.Trim();
						Start(string.Format(Sam.Properties.Resources.strCreatingTeamFormat, name));
						
                        pg = CreateGroup(name);
						if ( null == pg )
						{
							Failed(Sam.Properties.Resources.strFailedCannotCreateTeam);
							return;
						}

						Done( );
					}
					else
					{
                        Start(string.Format(Sam.Properties.Resources.strConfiguringFormat, adapters[0].Name ));
                        // A group that is not a team is named from its first adapter, so at least
                        // one adapter must be present on this path.
                        pg = CreateGroup( string.Format(Sam.Properties.Resources.strVlanFormat, adapters[ 0 ].Name ));
						if ( null == pg )
						{
							Failed(Sam.Properties.Resources.strFailedCannotCreateVLAN);
							return;
						}

						Done( );
					}

					// Add each adapter
					foreach ( Port port in adapters )
					{
						Start( string.Format( Sam.Properties.Resources.strAddingFormat, port.Name ) );
						// The group currently holding the port is refreshed before the port is
						// added to the new group.
						Group ag = _target.FindGroupByPortId( port.Id );
						if ( null != ag )
							ag.RefreshNow();
						uint eeRc;
						pg.AddPortImmediate( port.Id, out eeRc );
						if ( EFX.IsError( eeRc ) ) {
							Failed( Sam.Properties.Resources.strFailedCannotAddAdapter );
							return;
						}
						Done( );
					}

					pg.RefreshNow( );
				}

				// Delete any vlans first
				bool vlansOk = DeleteVlans( pg );
				if ( !vlansOk )
					errs++;
				else
					vlansOk = CreateVlans( pg, ref errs );
				_target.ResumeBackground();
				// ResumeBackground has already been called here, so clearing ok stops the finally
				// block from resuming a second time. Any earlier return still resumes in finally.
				ok = false; // Don't resume again

				if ( vlansOk )
				{
					// Wait for the new items to become available over WMI
					WaitForAdaptersAndSetIP( ref errs );
				}

				// Seemed to be/are problems caused by the old/previous WMI state incorrectly surviving the setting of the network addresses
				_target.ForceWin32NetworkAdapterConfigurationRefresh( );

				// Make sure we're not wasting their time, just in case
				uint rc1;
				if ( 0 == errs )
				{
				    if (_adding) {
                        _finishPage.CompleteLine(Sam.Properties.Resources.strCompletedSuccessfully,
                            string.Format(Sam.Properties.Resources.strTheNewXBeenSuccessfullyCreated,
                                          (_vdc.Count > 1)
                                              ? Sam.Properties.Resources.strVlansHave
                                              : Sam.Properties.Resources.strVlanHas));
				    }
				    else {
                        _finishPage.CompleteLine(Sam.Properties.Resources.strCompletedSuccessfully,
                            string.Format(Sam.Properties.Resources.strTheNewXBeenSuccessfullyCreated,
                                          (Utilities.IsTeamType(_type))
                                              ? Sam.Properties.Resources.strTeamHas
                                              : (_vdc.Count > 1)
                                                    ? Sam.Properties.Resources.strVlansHave
                                                    : Sam.Properties.Resources.strVlanHas));
				    }
				}
				else
				{
					// Clean up a bit
					if ( _stopOnError && ( false == _adding ) )
					{
                        _finishPage.AppendLine(false, "Unable to complete all actions - tidying up ...");
                        pg.DeleteImmediate(out rc1);
					}

                    _finishPage.CompleteLine(Sam.Properties.Resources.strCompletedWithErrors,
					string.Format(Sam.Properties.Resources.strXOccurredPleaseReview,
					(errs == 1 ? Sam.Properties.Resources.strAnError : errs + Sam.Properties.Resources.strErrors)));

				}
			}
			finally
			{
				if ( ok )
					_target.ResumeBackground();
			}
		}

		/// <summary>
		/// Delete any vlans from the list that are marked for deletion
		/// </summary>
		/// <param name="pg">The parent</param>
		/// <returns>False if complete failure</returns>
		bool DeleteVlans(Group pg)
		{
			foreach ( var vlan in _vdc.Items )
			{
				if ( vlan.Delete )
				{
					// Check for an adapter that has already gone
                    NetworkAdapter a = _target.FindNetworkAdapterByVlanTag((EFX_NetworkAdapter.GroupTypeEnum)pg.GroupType, pg.Id, vlan.Tag);
					// A VLAN whose adapter is already gone is skipped without a message and does
					// not count as a failure.
					if ( a == null ) // if can't find it, we will not be deleting it
						continue;

					// Delete the network adapter
					Start( string.Format( Sam.Properties.Resources.strDeletingFormat, vlan ) );
					uint rc;
					a.DeleteImmediate( out rc );
					if ( EFX.IsError( rc ) )
					{
						Failed( Sam.Properties.Resources.strFailedCannotDeleteExistingVlan );
						return false;
					}

					// Waits 10 seconds after each deletion, keeping the progress display moving.
					Pause( 10 );
				}
			}

			return true;
		}

		/// <summary>
		/// Create the vlans
		/// </summary>
		/// <param name="pg">The parent</param>
		/// <param name="errs">The error count</param>
		/// <returns>False if no vlans were ok</returns>
		bool CreateVlans( Group pg, ref int errs )
		{
			int vlansAttempted = 0, vlansCreated = 0;

			foreach ( var vlan in _vdc.Items )
			{
				NetworkAdapter na = null;
				bool myErr = false;

				// Existing VLANs are neither created nor counted in vlansAttempted.
				if ( vlan.Existing )
					continue;

				vlansAttempted++;
				Start( string.Format( Sam.Properties.Resources.strCreatingFormat, vlan ) );
				ulong newAdapterId;
				uint rc1; 

				if (_target.EFXRoot.SupportsEfxPortgroupCreatenetworkadapterex)
				{
					// Tag 4095 takes the team's name, any other the name given to the VLAN
				    string vnicName = vlan.Tag == VLANDataCollection.VLANData.Default ? _namePage.TeamName.Trim() : vlan.Name;
				    pg.CreateNetworkAdapterExImmediate(vlan.Priority, vlan.Tag, vnicName, out newAdapterId, out rc1);
				}
				else
					pg.CreateNetworkAdapterImmediate( vlan.Priority, vlan.Tag, out newAdapterId, out rc1 );

				myErr = EFX.IsError( rc1 );
				if ( myErr )
				{
					_finishPage.AppendLine( true, Sam.Properties.Resources.strFailedToCreateNewVlan );
					errs++;
				}

				// Wait for the adapter to appear
				for ( int i = 0; i < 5 && ( null == na && !myErr ); i++ )
				{
					na = pg.GetAdapterById( newAdapterId );
					if ( null == na )
					{
						pg.Refresh( );
						Pause( 1 ); // wait for change to notify
					}
				}

				// Creation reported success, but the adapter never appeared, so this counts as a
				// separate error.
				if ( null == na && false == myErr )
				{
					myErr = true;
					_finishPage.AppendLine( true, Sam.Properties.Resources.strFailedToCreateNewVlan );
					errs++;
				}

				// Wait for it to get to running state
				if ( false == myErr && !WaitForRunningState( na ) )
				{
					myErr = true;
					errs++;
				}

				if ( false == ( myErr ) )
				{
					vlan.CreationComplete = true;
					vlan.NetworkAdapter = na;
					vlansCreated++;
				}

			    // Under stop-on-error the first failed VLAN ends the loop. VLANs after it are not
			    // attempted.
			    if ( _stopOnError )
				{
					if ( myErr )
						break;
				}
			}

			// True when there were no new VLANs, or at least one was created. Under stop-on-error
			// there must also be no errors at all. For example, with 3 new VLANs, 1 failure and no
			// stop-on-error, this returns true.
			return ( vlansAttempted == 0 || vlansCreated >0 ) && ( false == _stopOnError || 0 == errs );
		}

		/// <summary>
		/// Ask the server to refresh the WMI network adapter objects as it will not do it itself
		/// </summary>
		/// <returns>True if the generation numbers change, false if time out instead</returns>
		bool RefreshWin32NetworkAdapters()
		{
			// Save the current values
			ulong oldGen1 = _target.Win32NetworkAdapterGenCounter;
			ulong oldGen2 = _target.Win32NetworkAdapterConfigurationGenCounter;

			// Force the server to refresh them
			_target.ForceWin32NetworkAdapterRefresh();

			// Wait for the values to change
            var end = DateTime.Now.Add(new TimeSpan(0, 0, _waitTimeoutSecs));
			int sleepTime = _sleepTime;
			// With a 500 ms sleep this is 3000/500 = 6, so ComfortStep runs about every 3 seconds
			// while waiting.
			int sleepsPerComfortStep = 3000 / sleepTime;
			int counter = 0;
			// Waits until both generation counters have changed, or until _waitTimeoutSecs (180 s)
			// have passed.
			while ( ( ( _target.Win32NetworkAdapterGenCounter == oldGen1 ) || 
					( _target.Win32NetworkAdapterConfigurationGenCounter == oldGen2 ) ) &&
					end > DateTime.Now )
			{
                
                if ( ++counter == sleepsPerComfortStep )
                {
                    _finishPage.ComfortStep();
                    counter = 0;
                }

                Thread.Sleep( sleepTime );
            }

			// False only when the deadline has passed, which covers the timeout case.
			return end > DateTime.Now;
		}

        /// <summary>
        /// Loop over the vlans and configure the ip addresses
        /// </summary>
        /// <param name="errs"></param>
		void WaitForAdaptersAndSetIP( ref int errs )
		{
			WriteLine( Sam.Properties.Resources.strConfiguringNewVLANs );

			// Force the server to refresh the Win32_NetworkAdapters (AKA VLANs) and wait for the
			// generation numbers to change (or time out)
            if (!RefreshWin32NetworkAdapters())
            {
                // The generation counters did not change in time, so no VLAN is configured and
                // this counts as a single error.
                WriteLine(Sam.Properties.Resources.strUnableToBeginVLANConfiguration);
                errs++;
                return;
            }

			// Loop on the vlans
			foreach ( var vlan in _vdc.Items )
			{
				NetworkAdapter na = null;
				bool myErr = false;

				na = vlan.NetworkAdapter;

				// Only VLANs that this run created and got an adapter for are configured.
				if ( vlan.Existing || null == na || !vlan.CreationComplete )
					continue;

				WriteLine( string.Format( Sam.Properties.Resources.strConfiguringFormat, vlan ) );

				// Wait for the VLAN to be configured - no point setting the address until then!
                if (!WaitForAdapterConfiguration(na, vlan))
                {
                    errs++;
                    myErr = true;
                }

				// Set the ip address/subnet specified
                if (false == myErr)
                {
                    if (vlan.DHCP)
                    {
                        Start(Sam.Properties.Resources.strEnablingDHCP);
                    }
                    else if ( vlan.GatewayValue == 0 )
                    {
                        Start(string.Format(Sam.Properties.Resources.strSettingIPAddressToFormat, vlan.IPAddress));
                    }
                    else
                    {
                        Start(string.Format(Sam.Properties.Resources.SettingIpAddressAndGatewayFormat, vlan.IPAddress, vlan.Gateway));
                    }

                    uint rc1 = SetIPAddress(na, vlan);
				    if ( rc1 > 1 )
				    {
					    myErr = true;
					    errs++;
						_finishPage.AppendLine(true, DecodeWin32Error(rc1));
				    }
                    else
                    {
                        na.RefreshIp();
                        // SetIPAddress can end the line with Done or Failed, so this line closes
                        // what that call left open.
                        _finishPage.AppendLine(true, string.Empty);    // close the _finishPage.Append(false, msg) in SetIPAddress
                    }
                }

			    if ( myErr && _stopOnError )
					break;
			}
		}

        /// <summary>
        /// Set the IP address
        /// </summary>
        /// <param name="vl">The VLAN WMI object</param>
        /// <param name="vd">The VLAN data</param>
        /// <returns></returns>
        uint SetIPAddress(NetworkAdapter vl, VLANDataCollection.VLANData vd)
        {
			if ( vd.DHCP )
			{
				Done( );
				return 0;
			}

            // Delegate to avoid blocking this thread while the call is made
            DoSetIPAddressHandler del = DoSetIPAddress;
			uint rc = 0;
            // Up to maxTries (20) attempts, 1 s apart. The loop ends at the first return code that
            // RetryAfterThisError does not class as retryable.
            for ( int tries = 0; tries < maxTries; tries++ )
            {
                // The set runs through the delegate's BeginInvoke. This thread polls every
                // _sleepTime so the progress display keeps moving during a long WMI call.
                IAsyncResult arc = del.BeginInvoke(vl, vd, null, null);

                // Loop till we are complete blocking till we are
                if (!arc.CompletedSynchronously)
                {
                    while (!arc.IsCompleted)
                    {
                        System.Threading.Thread.Sleep(_sleepTime);
                        _finishPage.ComfortStep();
                    }
                }

                // Read the return code
                rc = del.EndInvoke(arc);

                if (false == InstanceBase.RetryAfterThisError(rc))
                    break;  // not a retryable error, so don't keep looping

                // Sleep between tries
                Thread.Sleep(trySleepIntervalMS);
                _finishPage.ComfortStep();
            }

			// This return code gets its own message. Other codes above 1 get the generic failure
			// text, and 0 and 1 both end the line with Done.
			if ( rc == 0x8004A024 )
				Failed( "Failed.\r\nThe operating system did not create the IP address and as a result this VLAN will use DHCP.To rectify the problem, please use either \"Network Connections\" or \"Network and Sharing Center\"." );
			else if ( rc > 1 )
				Failed( Sam.Properties.Resources.strFailed );
			else
                Done();

            return rc;
        }

        /// <summary>
        /// Just to make it all multi-threaded
        /// </summary>
        /// <param name="vl">The vlan object</param>
        /// <param name="vd">The vlan data object</param>
        /// <returns>An error code</returns>
        delegate uint DoSetIPAddressHandler(NetworkAdapter vl, VLANDataCollection.VLANData vd);
        uint DoSetIPAddress(NetworkAdapter vl, VLANDataCollection.VLANData vd)
        {
            uint rc;

            try
            {
                if (vd.GatewayValue == 0)
                    vl.SetIPv4AddressingImmediate(vd.DHCP, new[] { vd.IPAddress }, new[] { vd.IPSubnet }, null, null, out rc);
                else
                    vl.SetIPv4AddressingImmediate(vd.DHCP, new[] { vd.IPAddress }, new[] { vd.IPSubnet }, new[] { vd.Gateway }, new ushort[] { 10 }, out rc);
            }
            catch (Exception )
            {
                // Any exception from the WMI call is turned into a nonzero return code, so it is
                // counted as an error rather than ending the worker thread.
                rc = 0x41;
            }

            return rc;
        }

        #endregion

		#region Private callback - user view message helpers

		void Start( string msg)
		{
			// Append the message
			_finishPage.Append( false, msg );
		}

		void WriteLine( string msg )
		{
			// Append the message
			_finishPage.AppendLine( false, msg );
		}

		void Done( )
		{
			// Append the message
			_finishPage.AppendLine( true, Sam.Properties.Resources.strDone );
		}
		
		void Failed( string msg )
		{
			// Append the message
			_finishPage.AppendLine( true, msg );
		}

		#endregion

		#region Private
			
		// Set up our 1s counter
		void CtrInit( )
		{
			// With _sleepTime at 500 ms this gives _tps = (int)(1000/500 + 0.5) = 2 ticks per
			// second, so _divisor starts at 6 and is capped at _maxDiv = 20 ticks, which is 10
			// seconds. Max(1, ...) keeps _tps above zero if _sleepTime were ever longer than two
			// seconds.
			_tps = Math.Max(1,(int)((double)_oneSec/_sleepTime+0.5));
			_refreshCtr = 0;
			_divisor = 3*(_tps);
			_maxDiv = 10*(_tps);
		}

		// True return indicates time to refresh
        bool CtrInc( )
		{   
			// Returns true on the first call and then at widening gaps. The first call raises
			// _divisor from 6 to 8, so with _tps = 2 the refreshes fall on ticks 1, 9, 19, 31 and
			// so on, each gap one second longer, until the gap reaches 20 ticks.
			bool ret = ( _refreshCtr == 0 );
			if ( ret )
				_divisor = Math.Min( _divisor+_tps, _maxDiv );
			_refreshCtr = ( _refreshCtr + 1 ) % _divisor;
			return ret;
		}

		/// <summary>
		/// Wait for a the adapter to reach running state
		/// </summary>
		/// <param name="vl">The vlan network adapter object</param>
		bool WaitForRunningState( NetworkAdapter vl )
		{
            var end = DateTime.Now.Add(new TimeSpan(0, 0, _waitTimeoutSecs));
			CtrInit( );
			// Polls every _sleepTime. The adapter is refreshed only on the ticks CtrInc selects,
			// up to _waitTimeoutSecs (180 s).
			while ( vl.State != EFX_NetworkAdapter.StateEnum._Running && 
				DateTime.Now <= end )
			{
				if ( CtrInc( ) )
					vl.Refresh();
                Thread.Sleep(_sleepTime);
                _finishPage.ComfortStep();
            }

			// Checked again after the loop, so reaching the running state exactly at the deadline
			// still counts as success.
			if ( vl.State != EFX_NetworkAdapter.StateEnum._Running )
			{
				_finishPage.AppendLine( true, Sam.Properties.Resources.strTimedOut );
				return false;
			}

			Done( );
			return true;
		}

        /// <summary>
        /// Loop for a while
        /// </summary>
        /// <param name="seconds"></param>
        void Pause(int seconds)
        {
            // Sleeps in _sleepTime steps instead of one long sleep, so the progress display keeps
            // moving.
            var end = DateTime.Now.Add(new TimeSpan(0, 0, seconds));
            while (DateTime.Now <= end)
            {
                Thread.Sleep(_sleepTime);
                _finishPage.ComfortStep();
            }
        }

		/// <summary>
		/// Wait for the interface to get a device name and network protocols
		/// </summary>
		/// <param name="vl">The vlan network adapter object</param>
		/// <param name="vd">The vlan data object</param>
		bool WaitForAdapterConfiguration( NetworkAdapter vl, VLANDataCollection.VLANData vd )
		{
			_finishPage.Append( false, Sam.Properties.Resources.strWaitingForInterface );

			// Set up so we loop around until the interface is configured, or give up
            var end = DateTime.Now.Add(new TimeSpan(0, 0, _waitTimeoutSecs));
			CtrInit( );
            
			while ( DateTime.Now <= end )
			{
				// Need to refresh
				if ( CtrInc( ) )
					vl.RefreshIp();

				// The interface is ready once it has a PnP device name and at least one network
				// protocol.
				if ( !string.IsNullOrEmpty( vl.PnpDeviceName ) )
				{
					List<NetworkProtocol> protocols = vl.NetworkProtocols;
					if ( protocols.Count > 0 )
						break;
				}

                Thread.Sleep(_sleepTime);
                _finishPage.ComfortStep();
			}

			// Judged by the clock rather than by the break, so readiness found after the deadline
			// has passed still counts as a timeout.
			if ( DateTime.Now > end )
			{
				_finishPage.AppendLine( true, Sam.Properties.Resources.strTimedOut ); 
				return false;
			}

			Done( );
			_finishPage.AppendLine(false,string.Format( Sam.Properties.Resources.strNewAdapterIsFormat, vl.Name));
			
			// Done
			return true;
		}

        /// <summary>
        /// Form a message
        /// </summary>
        /// <param name="rc">The return code</param>
        /// <returns>A string message</returns>
        private static string DecodeWin32Error(uint rc)
        {
            bool wasAppError;
            return InstanceBase.DecodeWmiError(rc, out wasAppError);
        }

		#endregion




		#region Dispose

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null) { components.Dispose(); }
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(CreateTeamWizard));
            this.SuspendLayout();
            // 
            // CreateTeamWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.ClientSize = new System.Drawing.Size(645, 534);
            base.FinishCaption = "&Create";
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "CreateTeamWizard";
            this.ResumeLayout(false);

		}

		#endregion

		#endregion

		#region Work members

		// Events
        public delegate void WindowClosingHandler(object sender);
	    private WindowClosingHandler _windowClosing;
        public event WindowClosingHandler WindowClosing
        {
            add
            {
                WindowClosingHandler priorHandler = _windowClosing;
                WindowClosingHandler newHandler = (WindowClosingHandler)Delegate.Combine(priorHandler, value);
                // A lock-free add: if another thread changed the handler list between the read and
                // the swap, the combine is rebuilt from the new value and tried again, so no
                // subscriber is lost.
                while (priorHandler != Interlocked.CompareExchange(ref _windowClosing, newHandler, priorHandler))
                {
                    priorHandler = _windowClosing;
                    newHandler = (WindowClosingHandler)Delegate.Combine(priorHandler, value);
                }
            }
            remove
            {
                WindowClosingHandler priorHandler = _windowClosing;
                WindowClosingHandler newHandler = (WindowClosingHandler)Delegate.Remove(priorHandler, value);
                // Same retry loop as add, so a concurrent add or remove is not overwritten.
                while (priorHandler != Interlocked.CompareExchange(ref _windowClosing, newHandler, priorHandler))
                {
                    priorHandler = _windowClosing;
                    newHandler = (WindowClosingHandler)Delegate.Remove(priorHandler, value);
                }
            }
        }

		/// <summary>
		/// A worker (thread) instance
		/// </summary>
		BackgroundWorker worker;

		/// <summary>
		/// Flag to indicate wether stop on error is being used
		/// </summary>
		private bool _stopOnError;

		// Create a divisor type counter for having every so often ask a device to refresh
		int _tps, _maxDiv, _divisor, _refreshCtr;

		IContainer components = null;

		#endregion
    }
}
