using System;
using System.Management;

namespace Velnedor.WMI.CIMV2
{

	/// <summary>
	/// Base of the thin root\cimv2 wrappers. It holds one fetched object and reads its properties
	/// through the indexer when they are called; nothing is cached. A property the object lacks
	/// throws ManagementException, as the callers expect for systems without it.
	/// </summary>
	public class CimObject : IDisposable
	{
		protected ManagementBaseObject cimObj;

		protected CimObject(ManagementBaseObject mo)
		{
			cimObj = mo;
		}

		/// <summary>
		/// A null value reads as the type's default (0, false or null); callers tell it apart
		/// from a real zero through the IsXxxNull properties.
		/// </summary>
		protected T Get<T>(string name)
		{
			object value = cimObj[name];
			if (value == null) {
				return default(T);
			}
			return (T)value;
		}

		protected bool IsNull(string name)
		{
			return cimObj[name] == null;
		}

		public void Dispose()
		{
			if (cimObj != null) {
				cimObj.Dispose();
				cimObj = null;
			}
		}
	}
}
