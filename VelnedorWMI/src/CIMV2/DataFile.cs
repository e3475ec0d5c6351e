using System;
using System.Management;

namespace Velnedor.WMI.CIMV2
{

	/// <summary>
	/// Wraps the CIM_DataFile object of one file, bound by its key, the full path.
	/// </summary>
	public class DataFile : CimObject
	{
		/// <summary>
		/// The path goes into a quoted WQL string as given, so the caller passes it escaped
		/// (each backslash doubled). A file that is not there throws ManagementException, as a
		/// bind to a missing key does.
		/// </summary>
		public DataFile(ManagementScope scope, String path)
			: base(Bind(scope, path))
		{
		}

		private static ManagementObject Bind(ManagementScope scope, String path)
		{
			ManagementObject mo = Utilities.Get(scope, "SELECT * FROM CIM_DataFile WHERE Name = '" + path + "'", null);
			if (mo == null) {
				throw new ManagementException();
			}
			return mo;
		}

		public String Version {
			get { return Get<String>("Version"); }
		}

		public String Manufacturer {
			get { return Get<String>("Manufacturer"); }
		}

		/// <summary>
		/// The file's full path.
		/// </summary>
		public String Caption {
			get { return Get<String>("Caption"); }
		}
	}
}
