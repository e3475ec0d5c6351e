namespace Velnedor
{
	/// <summary>
	/// Shared text constants for assembly attributes and the installer. Every member is a
	/// compile-time const, so an assembly that uses one holds its own copy of the value. Any change
	/// only appears in a component after that component is rebuilt. Version and FileVersion hold
	/// the same four-part value here, and each part must stay within 0 to 65535 to be a valid
	/// assembly version. SamControlsDescription is empty, so SAMControls files get a blank
	/// Description field. SfcCompany and SamCompany hold the same text but are separate constants,
	/// so changing one does not change the other. SamTitle and SamMmcTitle also match, and both
	/// equal SamProductName.
	/// </summary>
	internal class SamVersion
	{
		/// <summary>
		/// Used by the installer to populate the version number.
		/// </summary>
		internal const string Version = "4.12.1.1006";

		/// <summary>
		/// Used by the installer to populate the file version number.
		/// </summary>
		internal const string FileVersion = "4.12.1.1006";

		/// <summary>
		/// Used for all Trademarks/Trade Names.
		/// </summary>
		internal const string Trademark = "Velnedor";
		
		/// <summary>
		/// Used to populate the copyright field of all files.
		/// </summary>
		internal const string Copyright = "Copyright © Velnedor Communications 2007-2017";

        /// <summary>
        /// Used by the installer to populate the company field of all files.
        /// </summary>
        internal const string SfcCompany = "Velnedor Communications Inc.";
        
        /// <summary>
		/// Used by the installer to populate the company field of all files.
		/// </summary>
		internal const string SamCompany = "Velnedor Communications Inc.";


        /// <summary>
        /// Used for the Title field of SAMControls.DLL files.
        /// </summary>
        internal const string SamControlsTitle = "SAM Controls";
		
        /// <summary>
		/// Used for the Description field of SAMControls.DLL files.
		/// </summary>
		internal const string SamControlsDescription = "";
		
		/// <summary>
		/// Used for the Product Name field of SAMControls.DLL files.
		/// </summary>
		internal const string SamControlsProduct = "SAM Controls";
		
		/// <summary>
		/// Used for the Title field of EfxTarget files.
		/// </summary>
		internal const string EfxTargetTitle = "EfxTarget";
		
		/// <summary>
		/// Used for the Description field of EfxTarget files.
		/// </summary>
		internal const string EfxTargetDescription = "EFX data gatherer";
		
		/// <summary>
		/// Used for the Product Name field of EfxTarget files.
		/// </summary>
		internal const string EfxTargetProduct = "EfxTarget";
		
		/// <summary>
		/// Used for the Title field of EFX.DLL files.
		/// </summary>
		internal const string EfxTitle = "Efx";
		
		/// <summary>
		/// Used for the Description field of EFX.DLL files.
		/// </summary>
		internal const string EfxDescription = "Wrapper for WMI EFX classes";
		
		/// <summary>
		/// Used for the Product Name field of EFX.DLL files.
		/// </summary>
		internal const string EfxProduct = "Efx";
		
		/// <summary>
		/// Used for the Title field of SAM.EXE files.
		/// </summary>
		internal const string SamTitle = "Velnedor Adapter Manager";
		
		/// <summary>
		/// Used for the Title field of SAMMMC.DLL files.
		/// </summary>
		internal const string SamMmcTitle = "Velnedor Adapter Manager";
		
		/// <summary>
		/// Used for the Description field of SAM/SAMMMC files.
		/// </summary>
		internal const string SamDescription = "Velnedor Adapter Manager is an MMC 3 snap-in that provides support for the creation of Teams and/or VLANs for, and the management of, Alrerex network adapters.";
		
		/// <summary>
		/// Used for the Product Name field of SAM/SAMMMC files.
		/// </summary>
		internal const string SamProductName = "Velnedor Adapter Manager";
		
	}
}
