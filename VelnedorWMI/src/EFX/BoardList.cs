/*
 * Holds EFX_Board objects in a named list type whose constructors only forward to List<EFX_Board>.
 */
using System.Collections;
using System.Collections.Generic;

using Microsoft.Win32;

namespace Velnedor.WMI.EFX
{
	public class BoardList : List<EFX_Board>
	{
		public BoardList() : base()
		{
		}

		public BoardList(IEnumerable<EFX_Board> coll) : base(coll)
		{
		}

		public BoardList(int capacity) : base(capacity)
		{
		}
	}

}
