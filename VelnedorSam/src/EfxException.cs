/*
 * Internal exception type that offers the three usual Exception constructors.
 */
using System;

namespace Velnedor.Sam
{
	/// <summary>
	/// Summary description for EfxException.
	/// </summary>
	internal class EfxException : Exception
	{
		internal EfxException()
		{
		}

		internal EfxException(string message) : base(message) { }

		internal EfxException(string message, Exception innerException) :
			base(message, innerException) { }
	}
}
