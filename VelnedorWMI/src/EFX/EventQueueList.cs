/*
 * Typed list of EFX_EventQueue wrappers whose constructors pass straight through to List<T>:
 * empty, copied from a sequence, or with a preset capacity.
 */
using System.Collections.Generic;
using System.Collections;
using System.Management;

namespace Velnedor.WMI.EFX
{
	public class EventQueueList : List<EFX_EventQueue>
	{
		public EventQueueList()
		{
		}

		public EventQueueList(IEnumerable<EFX_EventQueue> coll) : base(coll)
		{
		}

		public EventQueueList(int capacity) : base(capacity)
		{
		}
	}
}
