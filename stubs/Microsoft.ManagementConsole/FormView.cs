// Stands in for MMC 3.0 (Microsoft.ManagementConsole): a Windows Forms view of a scope node, its
// selection data, the interface its control may implement, and the status objects the console passes
// to the view's and the snap-in's On* members.
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.ManagementConsole
{
	/// <summary>
	/// The view the console creates from a FormViewDescription (public parameterless constructor); it
	/// hosts the control and holds the actions the console lists for it.
	/// </summary>
	public class FormView
	{
		private readonly SelectionData _selectionData = new SelectionData ();
		private readonly ActionsPaneItemCollection _actionsPaneItems = new ActionsPaneItemCollection ();
		private readonly ActionsPaneItemCollection _modeActionsPaneItems = new ActionsPaneItemCollection ();
		private string _descriptionBarText;

		public FormView ()
		{
			_actionsPaneItems.CollectionChanged += delegate { OnChanged (); };
			_modeActionsPaneItems.CollectionChanged += delegate { OnChanged (); };
			_selectionData.UpdatesEnded += delegate { OnChanged (); };
		}

		public Control Control { get; internal set; }

		public ScopeNode ScopeNode { get; internal set; }

		public SelectionData SelectionData {
			get { return _selectionData; }
		}

		public ActionsPaneItemCollection ActionsPaneItems {
			get { return _actionsPaneItems; }
		}

		public ActionsPaneItemCollection ModeActionsPaneItems {
			get { return _modeActionsPaneItems; }
		}

		public string DescriptionBarText {
			get { return _descriptionBarText; }
			set {
				_descriptionBarText = value;
				OnChanged ();
			}
		}

		/// <summary>
		/// Shows the console's context menu at a screen point: the selection's actions on a result item,
		/// the view's actions on the background. A click is passed to OnAction.
		/// </summary>
		public void ShowContextMenu (Point point, bool onResultItem)
		{
			ContextMenuStrip menu = new ContextMenuStrip ();
			foreach (Action action in onResultItem ? _selectionData.ActionsPaneItems : _actionsPaneItems) {
				ToolStripMenuItem item = new ToolStripMenuItem (action.DisplayName);
				item.Enabled = action.Enabled;
				item.Checked = action.Checked;
				Action clicked = action;
				item.Click += delegate { OnAction (clicked, new AsyncStatus ()); };
				menu.Items.Add (item);
			}
			menu.Show (point);
		}

		protected internal virtual void OnInitialize (AsyncStatus status) {}

		protected internal virtual void OnShow () {}

		protected internal virtual void OnHide () {}

		protected internal virtual void OnAction (Action action, AsyncStatus status) {}

		protected internal virtual void OnModeAction (Action action, AsyncStatus status) {}

		protected internal virtual void OnShutdown (SyncStatus status) {}

		// Raised when the description bar or an actions pane list changes (a batch of selection
		// updates counts once, at its end), so that the console shows the new state.
		internal event EventHandler Changed;

		private void OnChanged ()
		{
			EventHandler changed = Changed;
			if (changed != null)
				changed (this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// What is selected in the view: its name, help topic and actions. Changes between BeginUpdates and
	/// EndUpdates are shown once, at EndUpdates.
	/// </summary>
	public sealed class SelectionData
	{
		private readonly ActionsPaneItemCollection _actionsPaneItems = new ActionsPaneItemCollection ();
		private readonly ActionsPaneItemCollection _actionsPaneHelpItems = new ActionsPaneItemCollection ();
		private object _selectionObject;
		private int _updates;

		internal SelectionData () {}

		public string DisplayName { get; set; }

		public string HelpTopic { get; set; }

		public ActionsPaneItemCollection ActionsPaneItems {
			get { return _actionsPaneItems; }
		}

		public ActionsPaneItemCollection ActionsPaneHelpItems {
			get { return _actionsPaneHelpItems; }
		}

		public void BeginUpdates ()
		{
			_updates++;
		}

		public void EndUpdates ()
		{
			if (--_updates == 0 && UpdatesEnded != null)
				UpdatesEnded (this, EventArgs.Empty);
		}

		/// <summary>
		/// A new selection: the snap-in's object for it. The other properties are set after this.
		/// </summary>
		public void Update (object selectionObject, bool multiSelection, Guid[] uniqueNodeTypes, object sharedData)
		{
			_selectionObject = selectionObject;
		}

		/// <summary>
		/// Nothing is selected any more.
		/// </summary>
		public void Clear ()
		{
			_selectionObject = null;
			DisplayName = null;
			HelpTopic = null;
			_actionsPaneItems.Clear ();
			_actionsPaneHelpItems.Clear ();
		}

		internal bool Updating {
			get { return _updates > 0; }
		}

		internal event EventHandler UpdatesEnded;
	}

	/// <summary>
	/// Implemented by a view's control that wants its view before OnInitialize.
	/// </summary>
	public interface IFormViewControl
	{
		void Initialize (FormView view);
	}

	/// <summary>
	/// Passed to the On* members that MMC calls asynchronously.
	/// </summary>
	public sealed class AsyncStatus
	{
		internal AsyncStatus () {}
	}

	/// <summary>
	/// Passed to the On* members that MMC calls synchronously.
	/// </summary>
	public sealed class SyncStatus
	{
		internal SyncStatus () {}
	}
}
