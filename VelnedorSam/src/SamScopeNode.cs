/*
 * Shows the adapter-management view for one target machine. InitialiseView takes a NUL-terminated
 * machine name and keeps it for the form view to read through MachineName. It then replaces the
 * node's views with a single form view hosting TopLevelControl.
 */
using System;
using Microsoft.ManagementConsole;

namespace Velnedor.Sam
{
	public class SamScopeNode: Microsoft.ManagementConsole.ScopeNode
	{
		private string _machineName = string.Empty;
		public SamScopeNode()
		{
			DisplayName = Velnedor.Sam.Properties.Resources.strRootNodeName;
			ShowAccessible ();
		}

		public void ShowAccessDenied () {
			SelectedImageIndex = ImageIndex = (int) ExtensionToComputerManagement.ImageIndices.AccessDenied;
		}

		public void ShowAccessible () {
			SelectedImageIndex = ImageIndex = (int) ExtensionToComputerManagement.ImageIndices.Nic;
		}


		public string MachineName
		{
			get
			{
				return _machineName;
			}
		}

		public void InitialiseView (string s)
		{
			FormViewDescription desc = new FormViewDescription ();
			desc.ViewType = typeof (SamFormView);
			// Extended class - ControlType is wanted implicitly by OnInitialise()
			desc.ControlType = typeof (TopLevelControl);
			// A result of -1 (no NUL) or 0 (leading NUL) both mean the local machine, so "SRV1\0"
			// yields "SRV1", while "SRV1" and "\0" both yield an empty name.
			if (s.IndexOf ('\0') <= 0) {
				this._machineName = string.Empty;
				desc.DisplayName = Velnedor.Sam.Properties.Resources.strLocalHost;
			} else {
				this._machineName = s.Substring(0, s.IndexOf('\0'));

				desc.DisplayName = this._machineName;
			}
			// Clearing first lets repeated calls leave exactly one view, at index 0.
			this.Children.Clear ();
			this.ViewDescriptions.Clear ();
			this.ViewDescriptions.Add (desc);
			this.ViewDescriptions.DefaultIndex = 0;
		}
	}
}
