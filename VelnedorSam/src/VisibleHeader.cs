/*
 * Holds the state of one list view column: its ColumnHeader, the ObjectBase.Index key it shows,
 * and flags for visible, fixed and updated.
 */
namespace Velnedor.Sam
{
	using System.Windows.Forms;

	class VisibleHeader
	{
		ColumnHeader _header;
		bool _visible;
		bool _updated;
		bool _fixed;
		ObjectBase.Index _key;
		/// <summary>
		/// Starts at -1 until it is assigned through SubItemIndex.
		/// </summary>
		int _subItemIndex = -1;

		/// <summary>
		/// This form makes the column visible. The other two constructors take visibility
		/// explicitly and leave Fixed false unless it is given.
		/// </summary>
		internal VisibleHeader(	ColumnHeader hdr,
					ObjectBase.Index key)
		{
			_header = hdr;
			_visible = true;
			_key = key;
		}

		internal VisibleHeader(	ColumnHeader hdr,
					ObjectBase.Index key,
					bool vis)
		{
			_header = hdr;
			_key = key;
			_visible = vis;
		}

		internal VisibleHeader(	ColumnHeader hdr,
					ObjectBase.Index key,
					bool vis,
					bool fix)
		{
			_header = hdr;
			_key = key;
			_visible = vis;
			_fixed = fix;
		}
		
		internal ColumnHeader Header
		{
			get
			{
				return _header;
			}
			set
			{
				_header = value;
			}
		}

		internal bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				_visible = value;
			}
		}

		internal ObjectBase.Index Key
		{
			get
			{
				return _key;
			}
			set
			{
				_key = value;
			}
		}

		/// <summary>
		/// Fixed has no setter, so only the four-argument constructor can set it.
		/// </summary>
		internal bool Fixed
		{
			get
			{
				return _fixed;
			}
		}

		internal bool Updated
		{
			get
			{
				return _updated;
			}
			set
			{
				_updated = value;
			}
		}

		internal int SubItemIndex
		{
			get
			{
				return _subItemIndex;
			}
			set
			{
				_subItemIndex = value;
			}
		}
	}
}
