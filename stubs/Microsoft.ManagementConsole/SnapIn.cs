// Stands in for MMC 3.0 (Microsoft.ManagementConsole): the snap-in side of the console, the namespace
// extension base class, its primary node, its image list, the data MMC shares with it, and the installer
// base class. The console program (ConsoleWindow.cs) calls the On* members the way MMC does.
using System.Collections.Generic;
using System.Drawing;
using Microsoft.ManagementConsole.Advanced;

namespace Microsoft.ManagementConsole
{
	/// <summary>
	/// Base class of a snap-in's installer class. MMC's registers the snap-in with the console; this
	/// console finds the snap-in beside itself instead, so nothing is registered.
	/// </summary>
	public class SnapInInstaller
	{
	}

	/// <summary>
	/// The images a snap-in hands to the console, addressed by the order they were added in.
	/// </summary>
	public sealed class SnapInImageList
	{
		private readonly List<Image> _images = new List<Image> ();

		internal SnapInImageList () {}

		public void Add (Image image, Color transparentColor)
		{
			Bitmap bitmap = new Bitmap (image);
			bitmap.MakeTransparent (transparentColor);
			_images.Add (bitmap);
		}

		// The image at index, or null for an index the list does not hold.
		internal Image Get (int index)
		{
			return index >= 0 && index < _images.Count ? _images[index] : null;
		}
	}

	/// <summary>
	/// The data items the console publishes to the snap-in, each named by a clipboard format.
	/// </summary>
	public sealed class SharedData
	{
		private readonly List<SharedDataItem> _items = new List<SharedDataItem> ();

		internal SharedData () {}

		public void Add (SharedDataItem item)
		{
			_items.Add (item);
		}

		public SharedDataItem GetItem (string clipboardFormatId)
		{
			return _items.Find (item => item.ClipboardFormatId == clipboardFormatId);
		}
	}

	public class SharedDataItem
	{
		private readonly string _clipboardFormatId;
		private byte[] _data;

		public SharedDataItem (string clipboardFormatId)
		{
			_clipboardFormatId = clipboardFormatId;
		}

		public string ClipboardFormatId {
			get { return _clipboardFormatId; }
		}

		public byte[] GetData ()
		{
			return _data;
		}

		// The console fills the item with the data the extended node publishes.
		internal void SetData (byte[] data)
		{
			_data = data;
		}
	}
}

namespace Microsoft.ManagementConsole.Advanced
{
	/// <summary>
	/// A snap-in that extends another snap-in's node. PrimaryNode and SmallImages exist before the
	/// derived constructor runs.
	/// </summary>
	public abstract class NamespaceExtension
	{
		private readonly PrimaryScopeNode _primaryNode = new PrimaryScopeNode ();
		private readonly SnapInImageList _smallImages = new SnapInImageList ();

		protected NamespaceExtension () {}

		public PrimaryScopeNode PrimaryNode {
			get { return _primaryNode; }
		}

		public SnapInImageList SmallImages {
			get { return _smallImages; }
		}

		protected internal virtual void OnInitialize () {}

		protected internal virtual void OnSharedDataChanged (SharedDataItem sharedDataItem) {}

		protected internal virtual void OnShutdown (AsyncStatus status) {}
	}

	/// <summary>
	/// The extended node: the data it publishes and the scope nodes the extension hangs under it.
	/// </summary>
	public sealed class PrimaryScopeNode
	{
		private readonly SharedData _sharedData = new SharedData ();
		private readonly ScopeNodeCollection _children = new ScopeNodeCollection ();

		internal PrimaryScopeNode () {}

		public SharedData SharedData {
			get { return _sharedData; }
		}

		public ScopeNodeCollection Children {
			get { return _children; }
		}
	}
}
