// Stands in for MMC 3.0 (Microsoft.ManagementConsole): an action of the actions pane and the
// collections that hold them. The console lists them and keeps the list current as they change.
using System;
using System.Collections.ObjectModel;

namespace Microsoft.ManagementConsole
{
	public sealed class Action
	{
		private readonly string _displayName;
		private readonly string _description;
		private bool _enabled = true;
		private bool _checked;
		private int _imageIndex = -1;

		public Action () {}

		public Action (string displayName, string description)
		{
			_displayName = displayName;
			_description = description;
		}

		public Action (string displayName, string description, int imageIndex, object tag)
			: this (displayName, description)
		{
			_imageIndex = imageIndex;
			Tag = tag;
		}

		internal string DisplayName {
			get { return _displayName; }
		}

		internal string Description {
			get { return _description; }
		}

		public bool Enabled {
			get { return _enabled; }
			set {
				_enabled = value;
				OnChanged ();
			}
		}

		public bool Checked {
			get { return _checked; }
			set {
				_checked = value;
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

		public object Tag { get; set; }

		// Raised when the way the action is shown changes.
		internal event EventHandler Changed;

		private void OnChanged ()
		{
			EventHandler changed = Changed;
			if (changed != null)
				changed (this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// The actions of one part of the actions pane, in the order they are shown; CollectionChanged
	/// tells the console to show the new list.
	/// </summary>
	public sealed class ActionsPaneItemCollection : ObservableCollection<Action>
	{
		internal ActionsPaneItemCollection () {}
	}
}
