// Stands in for MMC 3.0 (Microsoft.ManagementConsole): the attributes a snap-in class carries.
// MMC reads them when a snap-in is registered; this stand-in's console finds the snap-in by
// SnapInSettingsAttribute alone (ConsoleWindow.cs), so only the members the snap-in sets or reads are here.
using System;

namespace Microsoft.ManagementConsole
{
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class SnapInSettingsAttribute : Attribute
	{
		public SnapInSettingsAttribute (string snapInId) {}

		public string DisplayName { get; set; }
		public string Description { get; set; }
	}

	/// <summary>
	/// The about information: the resource module and the ids of the strings and images in it.
	/// </summary>
	[AttributeUsage (AttributeTargets.Class)]
	public sealed class SnapInAboutAttribute : Attribute
	{
		private readonly string _resourceModule;

		public SnapInAboutAttribute (string resourceModule)
		{
			_resourceModule = resourceModule;
		}

		public string ResourceModule {
			get { return _resourceModule; }
		}

		public bool ApplicationBaseRelative { get; set; }
		public int DisplayNameId { get; set; }
		public int DescriptionId { get; set; }
		public int VendorId { get; set; }
		public int VersionId { get; set; }
		public int IconId { get; set; }
		public int LargeFolderBitmapId { get; set; }
		public int SmallFolderBitmapId { get; set; }
		public int SmallFolderSelectedBitmapId { get; set; }
		public int FolderBitmapsColorMask { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class SnapInHelpTopicAttribute : Attribute
	{
		public SnapInHelpTopicAttribute (string helpTopic) {}

		public bool ApplicationBaseRelative { get; set; }
	}

	[AttributeUsage (AttributeTargets.Class)]
	public sealed class SnapInLinkedHelpTopicAttribute : Attribute
	{
		public SnapInLinkedHelpTopicAttribute (string helpTopic) {}

		public bool ApplicationBaseRelative { get; set; }
	}
}

namespace Microsoft.ManagementConsole.Advanced
{
	/// <summary>
	/// The node type (a GUID) an extension hangs under; a snap-in may extend several.
	/// </summary>
	[AttributeUsage (AttributeTargets.Class, AllowMultiple = true)]
	public sealed class ExtendsNodeTypeAttribute : Attribute
	{
		public ExtendsNodeTypeAttribute (string nodeType) {}
	}
}
