using System; //general system stuff
using System.Collections.Generic;

namespace Velnedor.WMI.EFX 
{
	/// <summary>
	/// Collection type for EFX_Interrupt 
	/// derives from List{EFX_Interrupt}, easy to serialize for Xml
	/// </summary>
	public class InterruptList : List<EFX_Interrupt>
	{
		// some constructors

		/// <summary>
		/// Needed to satisfy .Net framework requirements for Xml :-(
		/// </summary>
		public InterruptList() : base()
		{
		}

		/// <summary>
		/// Creates a list holding the given items
		/// </summary>
		/// <param name="coll">A collection to copy into this collection</param>
		public InterruptList(IEnumerable<EFX_Interrupt> coll) : base(coll)
		{
		}

		/// <summary>
		/// Creates an empty list with the given capacity
		/// </summary>
		/// <param name="capacity">The initial <see cref="List{T}.Capacity"/> of the collection</param>
		public InterruptList(int capacity) : base(capacity)
		{
		}
	}
}
