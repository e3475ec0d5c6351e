// Stands in for the MMC console program: it loads the snap-in, plays MMC's part in starting it, and
// shows its one view in one window (the scope node's name and icon with the description bar, the view's
// control, and the actions pane). Usage: Microsoft.ManagementConsole.exe [machine]
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Microsoft.ManagementConsole.Advanced;

namespace Microsoft.ManagementConsole
{
	internal sealed class ConsoleWindow : Form
	{
		// The shared data item in which the extended Computer node publishes the machine it manages.
		private const string MachineNameClipboardFormatId = "MMC_SNAPIN_MACHINE_NAME";

		private readonly NamespaceExtension _snapIn;
		private readonly ScopeNode _node;
		private readonly FormView _view;
		private readonly ToolStripLabel _descriptionBar = new ToolStripLabel ();
		private readonly ToolStrip _actionsPane = new ToolStrip ();
		private readonly List<Action> _shownActions = new List<Action> ();
		private bool _showPending;

		[STAThread]
		private static int Main (string[] args)
		{
			NamespaceExtension snapIn = CreateSnapIn ();
			if (snapIn == null) {
				Console.Error.WriteLine ("No snap-in found in {0}", AppDomain.CurrentDomain.BaseDirectory);
				return 1;
			}

			// The machine name, NUL-terminated; an empty name is this computer.
			SharedDataItem machineName = snapIn.PrimaryNode.SharedData.GetItem (MachineNameClipboardFormatId);
			if (machineName != null)
				machineName.SetData (Encoding.Unicode.GetBytes ((args.Length > 0 ? args[0] : "") + "\0"));
			snapIn.OnInitialize ();

			ScopeNode node = snapIn.PrimaryNode.Children[0];
			FormViewDescription description = node.ViewDescriptions[node.ViewDescriptions.DefaultIndex];
			FormView view = (FormView) Activator.CreateInstance (description.ViewType);
			view.Control = (Control) Activator.CreateInstance (description.ControlType);
			view.ScopeNode = node;

			// The control sits in the window, with its handle, before the view initialises it, as it sits
			// in MMC's result pane: what the snap-in posts to it from other threads then arrives.
			ConsoleWindow window = new ConsoleWindow (snapIn, node, view);
			IFormViewControl formViewControl = view.Control as IFormViewControl;
			if (formViewControl != null)
				formViewControl.Initialize (view);
			view.OnInitialize (new AsyncStatus ());
			view.OnShow ();
			Application.Run (window);
			// The console's process ends with its window, and with it any thread the snap-in left running.
			Environment.Exit (0);
			return 0;
		}

		/// <summary>
		/// MMC finds a snap-in by its registration; this console takes the first class beside itself
		/// that is a namespace extension carrying SnapInSettingsAttribute.
		/// </summary>
		private static NamespaceExtension CreateSnapIn ()
		{
			foreach (string file in Directory.GetFiles (AppDomain.CurrentDomain.BaseDirectory, "*.dll")) {
				Type[] types;
				try {
					types = Assembly.LoadFrom (file).GetTypes ();
				} catch (BadImageFormatException) {
					continue; // not a managed assembly
				} catch (FileLoadException) {
					continue;
				} catch (ReflectionTypeLoadException e) {
					types = e.Types; // the types that did load
				}
				foreach (Type type in types) {
					if (type != null && type.IsSubclassOf (typeof (NamespaceExtension)) &&
						type.IsDefined (typeof (SnapInSettingsAttribute), false))
						return (NamespaceExtension) Activator.CreateInstance (type);
				}
			}
			return null;
		}

		private ConsoleWindow (NamespaceExtension snapIn, ScopeNode node, FormView view)
		{
			_snapIn = snapIn;
			_node = node;
			_view = view;

			ClientSize = new Size (1000, 640);
			view.Control.Dock = DockStyle.Fill;
			ToolStrip descriptionBar = new ToolStrip ();
			descriptionBar.Items.Add (_descriptionBar);
			descriptionBar.Dock = DockStyle.Top;
			descriptionBar.GripStyle = ToolStripGripStyle.Hidden;
			_actionsPane.Dock = DockStyle.Right;
			_actionsPane.AutoSize = false;
			_actionsPane.Width = 260;
			_actionsPane.GripStyle = ToolStripGripStyle.Hidden;
			_actionsPane.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
			// Docked in reverse order of adding: the actions pane at full height, then the bar, then the control.
			Controls.Add (view.Control);
			Controls.Add (descriptionBar);
			Controls.Add (_actionsPane);

			node.Changed += ShowLater;
			view.Changed += ShowLater;
			// The window's handle, then the control's inside it.
			CreateHandle ();
			IntPtr controlHandle = view.Control.Handle;
			ShowLater (this, EventArgs.Empty);
		}

		/// <summary>
		/// Shows the current state once the changes at hand are done, on the window's thread (while
		/// the window lasts).
		/// </summary>
		private void ShowLater (object sender, EventArgs e)
		{
			if (!_showPending && IsHandleCreated) {
				_showPending = true;
				BeginInvoke (new MethodInvoker (ShowState));
			}
		}

		private void ShowState ()
		{
			_showPending = false;
			if (_view.SelectionData.Updating)
				return; // EndUpdates shows it

			Text = _node.DisplayName;
			_descriptionBar.Image = _snapIn.SmallImages.Get (_node.ImageIndex);
			_descriptionBar.Text = _node.DisplayName + "    " + _view.DescriptionBarText;

			foreach (Action action in _shownActions)
				action.Changed -= ShowLater;
			_shownActions.Clear ();
			_actionsPane.Items.Clear ();
			AddHeading (_node.DisplayName);
			AddActions (_view.ActionsPaneItems, false);
			if (_view.ModeActionsPaneItems.Count > 0) {
				_actionsPane.Items.Add (new ToolStripSeparator ());
				AddHeading ("View");
				AddActions (_view.ModeActionsPaneItems, true);
			}
		}

		private void AddHeading (string text)
		{
			ToolStripLabel heading = new ToolStripLabel (text);
			heading.Font = new Font (heading.Font, FontStyle.Bold);
			heading.Alignment = ToolStripItemAlignment.Left;
			_actionsPane.Items.Add (heading);
		}

		/// <summary>
		/// One button per action: its name and image, greyed when disabled, pressed and ticked when
		/// checked; a click goes to the view's OnAction, or OnModeAction for a mode action.
		/// </summary>
		private void AddActions (ActionsPaneItemCollection actions, bool mode)
		{
			foreach (Action action in actions) {
				ToolStripButton button = new ToolStripButton ((action.Checked ? "\u2713 " : "") + action.DisplayName,
					_snapIn.SmallImages.Get (action.ImageIndex));
				button.Enabled = action.Enabled;
				button.Checked = action.Checked;
				button.ToolTipText = action.Description;
				button.TextAlign = ContentAlignment.MiddleLeft;
				button.ImageAlign = ContentAlignment.MiddleLeft;
				button.TextImageRelation = TextImageRelation.ImageBeforeText;
				Action clicked = action;
				if (mode)
					button.Click += delegate { _view.OnModeAction (clicked, new AsyncStatus ()); };
				else
					button.Click += delegate { _view.OnAction (clicked, new AsyncStatus ()); };
				action.Changed += ShowLater;
				_shownActions.Add (action);
				_actionsPane.Items.Add (button);
			}
		}

		protected override void OnFormClosed (FormClosedEventArgs e)
		{
			base.OnFormClosed (e);
			_view.OnShutdown (new SyncStatus ());
			_snapIn.OnShutdown (new AsyncStatus ());
		}
	}
}
