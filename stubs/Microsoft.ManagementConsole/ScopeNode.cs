// Stands in for MMC 3.0 (Microsoft.ManagementConsole): a scope node of the console's tree, its child
// nodes, and the description of the view the console shows for it.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.ManagementConsole
{
	public class ScopeNode
	{
		private readonly ScopeNodeCollection _children = new ScopeNodeCollection ();
		private readonly ViewDescriptionCollection _viewDescriptions = new ViewDescriptionCollection ();
		private string _displayName;
		private int _imageIndex;

		public ScopeNode () {}

		public string DisplayName {
			get { return _displayName; }
			set {
				_displayName = value;
				OnChanged ();
			}
		}

		public int ImageIndex {
			get { return _imageIndex; }
			set {
				_imageIndex = value;
				OnChanged ();
			}
		}

		public int SelectedImageIndex { get; set; }

		public string HelpTopic { get; set; }

		public ScopeNodeCollection Children {
			get { return _children; }
		}

		public ViewDescriptionCollection ViewDescriptions {
			get { return _viewDescriptions; }
		}

		// Raised when the name or the icon changes, so that the console shows the new one.
		internal event EventHandler Changed;

		private void OnChanged ()
		{
			EventHandler changed = Changed;
			if (changed != null)
				changed (this, EventArgs.Empty);
		}
	}

	public sealed class ScopeNodeCollection : Collection<ScopeNode>
	{
		internal ScopeNodeCollection () {}
	}

	/// <summary>
	/// The views of a scope node; the console shows the one at DefaultIndex.
	/// </summary>
	public sealed class ViewDescriptionCollection : Collection<FormViewDescription>
	{
		internal ViewDescriptionCollection () {}

		public int DefaultIndex { get; set; }
	}

	/// <summary>
	/// A Windows Forms view: the FormView class the console creates and the control it hosts.
	/// </summary>
	public sealed class FormViewDescription
	{
		public FormViewDescription () {}

		public string DisplayName { get; set; }
		public Type ViewType { get; set; }
		public Type ControlType { get; set; }
	}
}
