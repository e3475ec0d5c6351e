namespace Velnedor
{
	/// <summary>
	/// Version number information.
	/// </summary>
	internal class SamVersion
	{
		/// <summary>
		/// The four-part version number of this artefact this file is part of.
		/// </summary>
		internal const string Version = "4.12.1.1006";

		/// <summary>
		/// The version or file that is part of this artefact. It can be the same
		/// as the Version element.
		/// </summary>
		internal const string FileVersion = "4.12.1.1006";

		/// <summary>
		/// The Trademark associated with this code.
		/// </summary>
		internal const string Trademark = "Velnedor";

		/// <summary>
		/// The Copyright name associated with this code.
		/// </summary>
		internal const string Copyright = "Copyright © Velnedor Communications 2007-2017";

		/// <summary>
		/// The Company name associated with the Velnedor product.
		/// </summary>
		internal const string SfcCompany = "Velnedor Communications Inc.";

		/// <summary>
		/// The Company name associated with the Velnedor Management product.
		/// </summary>
		internal const string SamCompany = "Velnedor Communications Inc.";

		/// <summary>
		/// The full name for the Velnedor Adapter Manager
		/// control assembly.
		/// </summary>
		internal const string SamControlsTitle = "SAM Controls";

		/// <summary>
		/// The full description on the control assembly.
		/// </summary>
		internal const string SamControlsDescription = "";

		/// <summary>
		/// The product name for the control assembly.
		/// </summary>
		internal const string SamControlsProduct = "SAM Controls";

		/// <summary>
		/// The name of the assembly that interfaces to Velnedor EFX.
		/// </summary>
		internal const string EfxTargetTitle = "EfxTarget";

		/// <summary>
		/// The description of the EfxTarget assembly.
		/// </summary>
		internal const string EfxTargetDescription = "EFX data gatherer";

		/// <summary>
		/// The product name for the EfxTarget assembly.
		/// </summary>
		internal const string EfxTargetProduct = "EfxTarget";

		/// <summary>
		/// The name of the assembly that interfaces to Velnedor EFX.
		/// </summary>
		internal const string EfxTitle = "Efx";

		/// <summary>
		/// The description of the EFX assembly.
		/// </summary>
		internal const string EfxDescription = "Wrapper for WMI EFX classes";

		/// <summary>
		/// The product name for the EFX assembly.
		/// </summary>
		internal const string EfxProduct = "Efx";

		/// <summary>
		/// The title of the Velnedor Adapter Manager
		/// assembly.
		/// </summary>
		internal const string SamTitle = "Velnedor Adapter Manager";

		/// <summary>
		/// The name of the MMC plugin for the Velnedor Adapter Manager assembly.
		/// </summary>
		internal const string SamMmcTitle = "Velnedor Adapter Manager";

		/// <summary>
		/// The description of the Velnedor Adapter Manager.
		/// </summary>
		internal const string SamDescription = "Velnedor Adapter Manager is an MMC " +
			"3 snap-in that provides support for the creation of Teams and/or VLANs" +
			" for, and the management of, Alrerex network adapters.";

		/// <summary>
		/// The product name of the Velnedor Adapter Manager.
		/// </summary>
		internal const string SamProductName = "Velnedor Adapter Manager";

		/// <summary>
		/// Every member is a const, so an instance holds no state and is never needed to read the
		/// values. The compiler copies const values into each place that uses them, so a change
		/// here, such as a new Version, reaches only the assemblies that are rebuilt with it.
		/// Version and FileVersion hold the same four-part text and must stay four dot-separated
		/// numbers to serve as an assembly version. Declaring this empty constructor keeps the
		/// compiler from generating a default public one. Its internal access means only code in
		/// the same assembly can create an instance.
		/// </summary>
		internal SamVersion()
		{
		}
	}
}
