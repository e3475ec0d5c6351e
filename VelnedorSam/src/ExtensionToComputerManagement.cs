using System;
using System.IO;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using Microsoft.Win32;
using Microsoft.ManagementConsole;
using Microsoft.ManagementConsole.Advanced;
using Velnedor.Sam.Properties;

namespace Velnedor.Sam
{
	/// <summary>
	/// This class is an InstallUtilSupport class which handles the registration of
	/// the MMC object which allows the Solarstorm Adapter Management to be
	/// integrated into Computer Management.
	/// </summary>
	[System.ComponentModel.RunInstaller(true)]
	public class InstallUtilSupport : Microsoft.ManagementConsole.SnapInInstaller
	{
		public InstallUtilSupport ()
		{
		}
	}

	/// <summary>
	/// The snap-in extension which hangs our node under the Computer Management
	/// and Hyper-V computer nodes. The about information (e.g. icon) is taken
	/// from the resource module named below.
	/// </summary>
	[SnapInSettings ("{CB3AA8F1-A744-4619-A446-B1E5D7C44EC7}",
		DisplayName = "Velnedor Adapter Manager",
		Description = "Velnedor Adapter Manager is an MMC 3 " +
					  "snap-in that provides support for the " +
					  "creation of Teams and/or VLANs for, " +
					  "and the management of, Solarstorm " +
					  "network adapters.")]
	[Microsoft.ManagementConsole.Advanced.ExtendsNodeType ("{476E6448-AAFF-11D0-B944-00C04FD8D5B0}")] // Computer
	[Microsoft.ManagementConsole.Advanced.ExtendsNodeType ("{99829bf6-BA10-42F1-ACA1-1DCD47B9FE80}")] // Hyper-V
	[Microsoft.ManagementConsole.SnapInAbout ("sfres-en.dll",
		ApplicationBaseRelative = true,
		DisplayNameId = 101,
		DescriptionId = 102,
		VendorId = 103,
		VersionId = 104,
		IconId = 110,
		LargeFolderBitmapId = 111,
		SmallFolderBitmapId = 112,
		SmallFolderSelectedBitmapId = 112,
		FolderBitmapsColorMask=65280 // MMC wants us to use 0x0000FF00 for some reason !
	)]
	[SnapInHelpTopic ("sfc_guide.chm::/wfeat.4.001.htm", ApplicationBaseRelative = true)]
	[SnapInLinkedHelpTopic ("sfc_guide.chm::/wfeat.4.001.htm", ApplicationBaseRelative = true)]
	public class ExtensionToComputerManagement : NamespaceExtension
	{


		// Called at MMC initialisation to find our about information:
		private SnapInAboutAttribute GetAboutAttribute {
			get {
				Object[] rgAttrs =
					GetType ().GetCustomAttributes (typeof (SnapInAboutAttribute), false);
				// Anything other than exactly one SnapInAbout attribute on this type yields null.
				if (rgAttrs.Length != 1 || !(rgAttrs[0] is SnapInAboutAttribute))
					return null;
				return (SnapInAboutAttribute) (rgAttrs[0]);
			}
		}

		/// <summary>
		/// This constructs the path to one of the MUI image caches entries. It will look
		/// something like this, which we have to delete (along with the corresponding
		/// title, description, provider name and version entries):
		/// "@&lt;install directory&gt;\sfres-en.dll,-101"
		/// </summary>
		private string GetMuiCachePathPrefix ()
		{
			try {
				StringBuilder pathBuilder = new StringBuilder ();
				// The prefix is '@', the assembly directory, a backslash, the resource module and
				// ",-", so appending an id of 101 gives "@dir\sfres-en.dll,-101".
				pathBuilder.AppendFormat ("@{0}\\",
					Path.GetDirectoryName (GetType ().Assembly.Location));
				SnapInAboutAttribute attr = GetAboutAttribute;
				if (attr == null)
					return null;
				pathBuilder.AppendFormat ("{0},-", attr.ResourceModule);
				return pathBuilder.ToString ();
			}
			catch { } // Ignore exceptions
			return null;
		}

		/// <summary>
		/// This removes the MUI cache entries that will be pointing at an incorrect image
		/// per the change in installation path for 32 bit vs 64 bit installations.
		///
		/// On XP it is HKCU,
		/// Software\Microsoft\Windows\ShellNoRoam\MUICache
		/// On Vista and later:
		/// HKCR/local\ settings/software/Microsoft/Windows/Shell/MUICache
		///
		/// In both cases we just delete the named values that point to our resource module,
		/// since MMC will naturally fix up the entries using the correct values
		/// from our MMC object registration (which is updated by InstallUtilSupport when
		/// the product is installed by MSI).
		/// </summary>
		private void TrashMuiCache ()
		{
			// Both the prefix and the attribute are needed to build the value names; if either is
			// missing, nothing is deleted.
			string path = GetMuiCachePathPrefix ();
			SnapInAboutAttribute attr = GetAboutAttribute;
			if (path == null || attr == null)
				return;
			try {
				RegistryKey regKey;
				// Open the right key for the OS we're running on:
				if (Environment.OSVersion.Version.Major <= 5) {
					regKey = Registry.CurrentUser.OpenSubKey (
						"Software\\Microsoft\\Windows\\ShellNoRoam\\MUICache", true);
				} else {
					regKey = Registry.ClassesRoot.OpenSubKey (
						"local settings\\software\\Microsoft\\Windows\\Shell\\MUICache", true);
				}
				if (regKey == null)
					return;
				// Delete the entries:
				regKey.DeleteValue (path + attr.DisplayNameId.ToString (), false);
				// Each name is prefix plus id, for example the prefix followed by 102 for the
				// description.
				regKey.DeleteValue (path + attr.DescriptionId.ToString (), false);
				regKey.DeleteValue (path + attr.VendorId.ToString (), false);
				regKey.DeleteValue (path + attr.VersionId.ToString (), false);
				// If a deletion throws, the handler below swallows it and Close is skipped,
				// leaving the key to be released by finalisation.
				regKey.Close ();
			} catch (System.Exception) {} // Ignore exceptions
			return;
		}

		// The MMC client data buffer name by which the MMC snapin
		// exposes the target machine name:
		private const string machineNameClipboardFormatId =
			"MMC_SNAPIN_MACHINE_NAME";

		// This is the scope node at the top of our managed scope contents.
		// This is where our ScopeNode tree hangs:
		private SamScopeNode extensionRootNode;

		/// <summary>
		/// Base constructor - nothing much of interest happening here, parent class
		/// provides default handling.
		/// </summary>
		public ExtensionToComputerManagement () {
			// This runs on every construction, before the images are loaded, so stale cache values
			// are removed each time the snap-in starts.
			TrashMuiCache ();

			// Initialise image lists:
			InitialiseImages ();

			// Add our client data buffer (clipboard/drag & drop format
			// id) to the primary node of this SnapIn:
			PrimaryNode.SharedData.Add (
				new SharedDataItem (machineNameClipboardFormatId));
		}

		/// <summary>
		/// This gets called when we're required to initialise the snapin and add
		/// our tree.
		/// </summary>
		protected override void OnInitialize () {
			// Create a new ScopeNode representing the root of the 'extension' view.
			// This is managed as opposed to scoped and will appear within the
			// tree underneath the computer node. We reference it for updates later
			// in OnSharedDataChanged ())
			extensionRootNode = new SamScopeNode ();
			extensionRootNode.HelpTopic = "SAMHelp.chm::/Overview.htm";
			PrimaryNode.Children.Add (extensionRootNode);

			// Pass our target machine name to the ScopeNode:
			string machineName = Encoding.Unicode.GetString (
				PrimaryNode.SharedData.GetItem (machineNameClipboardFormatId).GetData ());
			extensionRootNode.InitialiseView (machineName);
		}

		/// <summary>
		/// Our list of images shown in the tree control and elsewhere
		/// in the MMC UI:
		/// </summary>
		internal enum ImageIndices {
			/// <summary>
			/// Each value is the position of an image added in InitialiseImages; keep both lists in
			/// the same order.
			/// </summary>
			Nic,
			Vlan,
			Team,
			VlanCreate,
			VlanEdit,
			VlanDelete,
			TeamCreate,
			TeamEdit,
			TeamDelete,
			NicDelete,
			Connect,
			EditConfig,
			Rescan,
			Reset,
			Page,
			ShowGraph,
			HideGraph,
			NicAdd,
			FlashLeds,
			NicDiags,
			CableDiags,
			Boot,
			Stats,
			Firmware,
			Features,
			AccessDenied
		}

		/// <summary>
		/// Add the icons we use in the UI to the SnapIn's image lists,
		/// which MMC will use as it wishes.
		/// Version differences are handled by the name of the resource
		/// in the SAM resx file
		/// </summary>
		private void InitialiseImages () {
			Bitmap nicBmp, delBmp, createBmp, editBmp, diagsBmp,
				   vlanBmp, vlanDelBmp, vlanCreateBmp, vlanEditBmp, nicDeniedBmp;
			// Major version 5 selects one set of bitmaps; every other version, including 6 and
			// above, selects the other set.
			if (System.Environment.OSVersion.Version.Major == 5) {
				// W2K3
				nicBmp = Velnedor.Sam.Properties.Resources.nic2k3;
				delBmp = Velnedor.Sam.Properties.Resources.nic2k3_del;
				createBmp = Velnedor.Sam.Properties.Resources.nic2k3_cr;
				editBmp = Velnedor.Sam.Properties.Resources.nic2k3_ed;
				diagsBmp = Velnedor.Sam.Properties.Resources.Diags2k3;
				vlanBmp = Velnedor.Sam.Properties.Resources.vlan2k3;
				vlanDelBmp = Velnedor.Sam.Properties.Resources.vlan2k3_del;
				vlanCreateBmp = Velnedor.Sam.Properties.Resources.vlan2k3_cr;
				vlanEditBmp = Velnedor.Sam.Properties.Resources.vlan2k3_ed;
				nicDeniedBmp = Velnedor.Sam.Properties.Resources.nic2k3_denied;
				} else {
					// Vista, 2k8, W7
					nicBmp = Velnedor.Sam.Properties.Resources.nic2k8;
					delBmp = Velnedor.Sam.Properties.Resources.nic2k8_del;
					createBmp = Velnedor.Sam.Properties.Resources.nic2k8_cr;
					editBmp = Velnedor.Sam.Properties.Resources.nic2k8_ed;
					diagsBmp = Velnedor.Sam.Properties.Resources.Diags2k8;
					vlanBmp = Velnedor.Sam.Properties.Resources.vlan2k8;
					vlanDelBmp = Velnedor.Sam.Properties.Resources.vlan2k8_del;
					vlanCreateBmp = Velnedor.Sam.Properties.Resources.vlan2k8_cr;
					vlanEditBmp = Velnedor.Sam.Properties.Resources.vlan2k8_ed;
					nicDeniedBmp = Velnedor.Sam.Properties.Resources.nic2k8_denied;
				}

			// The order of these adds must match ImageIndices exactly, because nodes use the enum
			// value as the image index; inserting or reordering an entry here without the same
			// change to the enum shows the wrong icons.
			SmallImages.Add (nicBmp, Color.Magenta);
			SmallImages.Add (vlanBmp, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.team, Color.Magenta);
			SmallImages.Add (vlanCreateBmp, Color.Magenta);
			SmallImages.Add (vlanEditBmp, Color.Magenta);
			SmallImages.Add (vlanDelBmp, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.team_cr, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.team_ed, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.team_del, Color.Magenta);
			SmallImages.Add (delBmp, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.Connect, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.EditConfig, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.Rescan, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.reset, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.page, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.ShowGraph, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.HideGraph, Color.Magenta);
			SmallImages.Add (createBmp, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.FlashLeds, Color.Magenta);
			SmallImages.Add (diagsBmp, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.cablediag, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.boot, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.Stats, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.Firmware, Color.Magenta);
			SmallImages.Add (Velnedor.Sam.Properties.Resources.Features, Color.Magenta);
			// AccessDenied is last in the enum, so this must stay the last image added.
			SmallImages.Add (nicDeniedBmp, Color.Magenta);
		}

		/// <summary>
		/// This is called from MMC when the client data buffer data changes.
		/// </summary>
		protected override void OnSharedDataChanged (SharedDataItem sharedDataItem) {
			// Check it's our one, and if so update the managed container contents:
			if (sharedDataItem.ClipboardFormatId == machineNameClipboardFormatId) {
				// extensionRootNode is only set in OnInitialize, so this relies on initialisation
				// having run before any change notification arrives.
				string machineName = Encoding.Unicode.GetString (sharedDataItem.GetData ());
				extensionRootNode.InitialiseView (machineName);
			}
		}

		/// <summary>
		/// This gets called when we're about to be removed
		/// </summary>
		protected override void OnShutdown (AsyncStatus status) {
			base.OnShutdown (status);
		}
	}
}
