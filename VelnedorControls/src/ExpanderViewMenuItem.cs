/*
 * Describes one entry in a node's right-click menu: its action, target node, enabled flag, index
 * and optional image. The menu text and description are looked up from parallel arrays using the
 * action's integer value.
 */
using System;
using System.Drawing;

namespace Velnedor.Controls
{
	/// <summary>
	/// Right-click menu Actions returned via OnClick
	/// </summary>
	public class ExpanderViewMenuItem
	{
		public enum Action : int
		{
			ConfigureLAN = 0,
			ConfigureDevice
		};

		/// <summary>
		/// Both arrays are indexed by (int)Action, so their order must match the enum, and a new
		/// Action needs an entry in each array or MenuText and MenuDescription throw
		/// IndexOutOfRangeException.
		/// </summary>
		string []_menuStr = { "Configure LAN", "Configure device" };
		string[] _menuDescriptionStr = { "Configure LAN", "Configure device" };

		ExpanderViewNode _node;
		Action _action;
		bool _enabled;
		int _index;
        Image _image;

		/// <param name="action">Right-click menu Actions returned via OnClick</param>
		/// <param name="node">Node whose menu is to be displayed</param>
		public ExpanderViewMenuItem(Action action, ExpanderViewNode node, int index)
		{
			init(action, node, true, index);
		}

		public ExpanderViewMenuItem(Action action, ExpanderViewNode node, bool enabled, int index)
		{
			init(action, node, enabled, index);
		}

        /// <summary>
        /// This constructor rejects a null image; the other constructors leave MenuImage null.
        /// </summary>
        public ExpanderViewMenuItem(Action action, ExpanderViewNode node, bool enabled, int index, Image image)
        {
            if (image == null)
                throw new ArgumentNullException("Image must be valid");
            _image = image;
            init(action, node, enabled, index);
        }

		/// <summary>
		/// A null node throws ArgumentNullException, so every constructed item has a node.
		/// </summary>
		void init(Action action, ExpanderViewNode node, bool enabled, int index)
		{
			_action = action;

			if (node == null)
				throw new ArgumentNullException("Node must be valid");
			
			_node = node;
			_enabled = enabled;
			_index = index;
		}

		public string MenuText
		{
			get
			{
				return _menuStr[(int)_action];
			}
		}

		public string MenuDescription
		{
			get
			{
				return _menuDescriptionStr[(int)_action];
			}
		}

		public Action MenuAction
		{
			get
			{
				return _action;
			}
		}

		public ExpanderViewNode Node
		{
			get
			{
				return _node;
			}
		}

		public bool Enabled
		{
			get
			{
				return _enabled;
			}
		}


		public int Index
		{
			get
			{
				return _index;
			}
		}

        public Image MenuImage 
        {
            get { return _image; }
        }
	}
}
