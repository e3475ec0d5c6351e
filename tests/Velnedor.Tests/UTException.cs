using System;

namespace Velnedor.WMI.EFX
{
	/// <summary>
	/// Thrown by the first commit's test helper Facade when a test asks for more ports or network
	/// adapters than the machine has.
	/// </summary>
	public class UTException : Exception
	{
		public UTException(string message)
			: base(message)
		{
		}
	}
}
