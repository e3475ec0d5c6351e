using System;
using Microsoft.ManagementConsole;

using Button=System.Windows.Forms.Button;
using TextBox=System.Windows.Forms.TextBox;

namespace Velnedor.Sam
{
	/// <summary>
	/// This is the FormView-derived class which acts as the container for the
	/// TopLevelControl. The function of this class is to do some global setup
	/// for us (e.g. passing the Machine Name to the control) and to forward
	/// MMC actions to it.
	/// </summary>
	public class SamFormView:Microsoft.ManagementConsole.FormView
	{
		/// <summary>
		/// The TopLevelControl object which is hosting our others
		/// </summary>
		private TopLevelControl _top;

		/// <summary>
		/// Our MMC ScopeNode object
		/// </summary>
		private SamScopeNode _scope;

		/// <summary>
		/// This constructor does nothing much - and causes MMC to call the
		/// OnInitialize method below for us to do the interesting stuff.
		/// </summary>
		public SamFormView() {}

		/// <summary>
		/// Call into TopLevelControl to initialise our UI.
		/// </summary>
		protected override void OnInitialize (AsyncStatus status)
		{
			base.OnInitialize (status);
			// The cast succeeds only because InitialiseView sets ControlType to TopLevelControl;
			// the cast to SamScopeNode below likewise depends on this view being registered only
			// by SamScopeNode.
			_top=(TopLevelControl)this.Control;
			_top.FormView = this;
			_top.Dock=System.Windows.Forms.DockStyle.Fill;
			_scope=(SamScopeNode)ScopeNode;
			_top.SetMachineName (_scope.MachineName);

			// Assign our view top use
			DescriptionBarText=_scope.MachineName.Length == 0 ? "Managing Network Adapters on this computer" :
				string.Format ("Managing Network Adapters on {0}", _scope.MachineName);
		}

		/// <summary>
		/// Called near-instantly after OnInitialize by MMC, we get fired on
		/// this event before the form is shown to the user.
		/// </summary>
		protected override void OnShow ()
		{
			base.OnShow ();
			// The null check covers a show or hide arriving before OnInitialize has assigned the
			// control.
			if (this._top != null) {
				this._top.ViewShown ();
			}
		}

		/// <summary>
		/// Notify _top that we're not showing the form anymore.
		/// </summary>
		protected override void OnHide ()
		{
			base.OnHide ();
			if (this._top != null) {
				this._top.ViewHidden ();
			}
		}

		/// <summary>
		/// This is called each time the user performs an action in the MMC
		/// action pane; it is passed on to the MmcMenu of the TopLevelControl.
		/// </summary>
		protected override void OnAction (Microsoft.ManagementConsole.Action action, AsyncStatus status)
		{
			base.OnAction (action, status);
			// This dereferences _top without a null check, so it assumes OnInitialize has already
			// run.
			_top.MmcMenu.Action (action, status);
		}

		/// <summary>
		/// An OnAction for mode actions - also passed on to the MmcMenu.
		/// </summary>
		protected override void OnModeAction (Microsoft.ManagementConsole.Action action, AsyncStatus status)
		{
			base.OnModeAction (action, status);
			_top.MmcMenu.Action (action, status);
		}

		/// <summary>
		/// This gets called when we're about to destruct.
		/// </summary>
		protected override void OnShutdown (SyncStatus status)
		{
			if (_top != null) {
				// Exceptions from the control's shutdown are swallowed so that the base shutdown
				// below always runs.
				try {
					_top.Shutdown ();
				} catch (System.Threading.ThreadAbortException) {
					// This happens sometimes but is acceptable - in this case
					// we're being shut down anyhows.
				} catch (Exception) {
					// Unacceptable
				}
			}
			base.OnShutdown (status);
		}
	}}
