/*
 * Wraps one EFX_DiagnosticTest WMI object in a typed class whose read-only properties read the
 * held ManagementObject afresh on every access. The static queries call the inherited QueryWMI,
 * wrap each returned object, and by default filter out instances whose DummyInstance is true.
 * GetCollection and GetExactlyOne pass failures, together with the WQL text, to an optional
 * QueryExceptionHandler rather than throwing them. CheckInvariants queries again by Id and
 * compares this object with the fresh copy, and EFX_DiagnosticTest_CreateJob invokes the matching
 * WMI method.
 */
using System;
using System.Management;
using System.Text;
using System.Collections.Generic;
using System.Collections;

namespace Velnedor.WMI.EFX
{

	public class EFX_DiagnosticTest : EFX
	{
		public const int Name_MaxLength = 48;
		public const int Description_MaxLength = 256;
		public const int ConfigurationClass_MaxLength = 48;
		public const int ResultClass_MaxLength = 48;



		/// <summary>
		/// A null object makes SetWmiObject throw ArgumentNullException, so no instance is ever
		/// built around a missing WMI object.
		/// </summary>
		public EFX_DiagnosticTest(ManagementObject mo)
		{
			SetWmiObject(mo);
		}

		/// <summary>
		/// The handler goes to the base constructor; the object is then stored the same way as in
		/// the one-argument constructor.
		/// </summary>
		public EFX_DiagnosticTest(ManagementObject mo, PropertyAccessHandler handler)
			: base(handler)
		{
			SetWmiObject(mo);
		}

		/// <summary>
		/// Every property getter reads through wmiObj, so after this call they all report the new
		/// instance.
		/// </summary>
		public void SetWmiObject(ManagementObject mo)
		{
			if (mo == null)
				throw new ArgumentNullException("mo");

			wmiObj = mo;
		}

		/// <summary>
		/// Queries the class, wraps each returned object, and returns the list; a failure is
		/// reported to exHandler instead of being thrown.
		/// </summary>
		public static DiagnosticTestList GetCollection(ManagementScope scope,
							 string filter, QueryExceptionHandler exHandler)
		{
		    DiagnosticTestList list = new DiagnosticTestList();

		    try
		    {
				// A null filter becomes the default, which keeps dummy instances out of the
				// result.
				if (filter == null)
					filter = "DummyInstance = false";

				ManagementObjectCollection coll =
						QueryWMI(scope, "EFX_DiagnosticTest", filter, exHandler);

				// A null collection leaves the list empty rather than failing.
				if (coll != null)
					foreach (ManagementObject obj in coll)
						list.Add(new EFX_DiagnosticTest(obj));
		    }
			catch (Exception e)
			{
				// Without a handler the exception is swallowed, and the caller gets whatever
				// instances were added before the failure.
				if (exHandler != null)
					DoException(exHandler, e,
						"SELECT * FROM EFX_DiagnosticTest WHERE " + filter,
						"from {0}", scope.Path.Path);
			}

		   return list;
		}

		public static DiagnosticTestList GetCollection(ManagementScope scope, string filter)
		{
		    return GetCollection(scope, filter, null);
		}


		/// <summary>Gets a non typesafe ArrayList of objects returned by the query.
		/// </summary>
		public static ArrayList GetArrayList(ManagementScope scope, string filter)
		{
			// There is no try/catch and no handler here, so query or enumeration exceptions reach
			// the caller.
			ArrayList list = new ArrayList();

			if (filter == null)
				filter = "DummyInstance = false";

			ManagementObjectCollection coll =
					QueryWMI(scope, "EFX_DiagnosticTest", filter, null);

			if (coll != null)
				foreach (ManagementObject obj in coll)
					list.Add(new EFX_DiagnosticTest(obj));

		  return list;
		}


		/// <summary>
		/// Passing null selects the default DummyInstance = false filter.
		/// </summary>
		public static DiagnosticTestList GetCollection(ManagementScope scope)
		{
			return GetCollection(scope, null);
		}



		/// <summary>
		/// Returns an object only when exactly one non-dummy instance has this Id. A null
		/// collection, zero or several matches, or an exception each give null, and each is
		/// reported to exHandler when one is given. For example, Id 7 builds the filter
		/// "DummyInstance = false AND Id = 7".
		/// </summary>
		public static EFX_DiagnosticTest GetExactlyOne(ManagementScope scope, ulong Id,
													QueryExceptionHandler exHandler)
		{
			ManagementObjectCollection coll = QueryWMI(scope, "EFX_DiagnosticTest",
									"DummyInstance = false AND Id = " + Id, exHandler);

			try
			{
				if (coll == null)
				{
					if (exHandler != null)
						exHandler(new Exception("No records returned"),
						  "SELECT * FROM EFX_DiagnosticTest WHERE " + "DummyInstance = false AND Id = " + Id);
					return null;
				}
				else if (coll.Count != 1)
				{
					if (exHandler != null)
						exHandler(new Exception(string.Format("{0} records returned", coll.Count)),
						  "SELECT * FROM EFX_DiagnosticTest WHERE " + "DummyInstance = false AND Id = " + Id);
					return null;
				}
				// Count is already known to be 1, so the loop returns its single element on the
				// first pass.
				foreach (ManagementObject obj in coll)
						return new EFX_DiagnosticTest(obj);
			}
			catch (Exception e)
			{
				if (exHandler != null)
					DoException(exHandler, e,
						"SELECT * FROM EFX_DiagnosticTest WHERE " + "DummyInstance = false AND Id = " + Id,
						" from " + scope.Path.Path);
			}

			return null;
		}


		/// <summary>
		/// Instance method that queries by this object's own Id property; otherwise it takes the
		/// same null, count and exception steps as GetExactlyOne.
		/// </summary>
		public EFX_DiagnosticTest GetLatestOne(ManagementScope scope, QueryExceptionHandler exHandler)
		{
			ManagementObjectCollection coll = QueryWMI(scope, "EFX_DiagnosticTest",
									"DummyInstance = false AND Id = " + Id, exHandler);

			try
			{
				if (coll == null)
				{
					if (exHandler != null)
						exHandler(new Exception("No records returned"),
						  "SELECT * FROM EFX_DiagnosticTest WHERE " + "DummyInstance = false AND Id = " + Id);
					return null;
				}
				else if (coll.Count != 1)
				{
					if (exHandler != null)
						exHandler(new Exception(string.Format("{0} records returned", coll.Count)),
						  "SELECT * FROM EFX_DiagnosticTest WHERE " + "DummyInstance = false AND Id = " + Id);
					return null;
				}

				foreach (ManagementObject obj in coll)
						return new EFX_DiagnosticTest(obj);
			}
			catch (Exception e)
			{
				if (exHandler != null)
					DoException(exHandler, e,
						"SELECT * FROM EFX_DiagnosticTest WHERE " + "DummyInstance = false AND Id = " + Id,
						" from " + scope.Path.Path);
			}

			return null;
		}



		#region get
		/// <summary>
		/// Each getter casts the live property value. Only ManagementException is caught and turned
		/// into false, an empty string or zero, so other failures, such as a cast of a null value,
		/// reach the caller.
		/// </summary>
		public bool Active
		{
			get {
				try { return (bool)wmiObj["Active"]; }
				catch (ManagementException) { return false; }
			}
		}

		public string InstanceName
		{
			get {
				try { return (string)wmiObj["InstanceName"]; }
				catch (ManagementException) { return string.Empty; }
			}
		}

		public bool DummyInstance
		{
			get {
				try { return (bool)wmiObj["DummyInstance"]; }
				catch (ManagementException) { return false; }
			}
		}

		public string Name
		{
			get {
				try { return (string)wmiObj["Name"]; }
				catch (ManagementException) { return string.Empty; }
			}
		}

		public string Description
		{
			get {
				try { return (string)wmiObj["Description"]; }
				catch (ManagementException) { return string.Empty; }
			}
		}

		public bool WillBlock
		{
			get {
				try { return (bool)wmiObj["WillBlock"]; }
				catch (ManagementException) { return false; }
			}
		}

		public UInt64 Id
		{
			get {
				try { return (UInt64)wmiObj["Id"]; }
				catch (ManagementException) { return 0; }
			}
		}

		public UInt32 PermanentId
		{
			get {
				try { return (UInt32)wmiObj["PermanentId"]; }
				catch (ManagementException) { return 0; }
			}
		}

		public UInt64 PortId
		{
			get {
				try { return (UInt64)wmiObj["PortId"]; }
				catch (ManagementException) { return 0; }
			}
		}

		public bool RequiresQuiescence
		{
			get {
				try { return (bool)wmiObj["RequiresQuiescence"]; }
				catch (ManagementException) { return false; }
			}
		}

		public UInt32 LikelyRunTime
		{
			get {
				try { return (UInt32)wmiObj["LikelyRunTime"]; }
				catch (ManagementException) { return 0; }
			}
		}

		/// <summary>
		/// _None is the only named value; any other number still casts and shows as that number in
		/// ToString.
		/// </summary>
		public enum PrerequisiteEnum : UInt32 { _None = 0 }
		public PrerequisiteEnum Prerequisite
		{
			get {
				try { return (PrerequisiteEnum)(UInt32)wmiObj["Prerequisite"]; }
				catch (ManagementException) { return PrerequisiteEnum._None; }
			}
		}

		public string ConfigurationClass
		{
			get {
				try { return (string)wmiObj["ConfigurationClass"]; }
				catch (ManagementException) { return string.Empty; }
			}
		}

		public string ResultClass
		{
			get {
				try { return (string)wmiObj["ResultClass"]; }
				catch (ManagementException) { return string.Empty; }
			}
		}
		#endregion

		#region method
		/// <summary>
		/// The method is invoked with no input parameters. JobId and CompletionCode are unboxed
		/// from the returned object, so a missing or null value there throws.
		/// </summary>
		public void EFX_DiagnosticTest_CreateJob(out UInt64 JobId, out UInt32 CompletionCode)
		{
		    System.Management.ManagementBaseObject inParams = null;
			ManagementBaseObject MethodRetObj = wmiObj.InvokeMethod(
										   "EFX_DiagnosticTest_CreateJob",
										   inParams, null);

			JobId = (UInt64)MethodRetObj["JobId"];
			CompletionCode = (UInt32)MethodRetObj["CompletionCode"];
		}
		#endregion

		/// <summary>
		/// Returns true when a fresh query by Id yields exactly one object and every compared
		/// property matches it. Keys in dict name properties to skip. Mismatches are collected in
		/// err, one line each. Active, InstanceName and DummyInstance are never compared.
		/// </summary>
		public bool CheckInvariants(ManagementScope scope, Dictionary<string, bool> dict,
															out string err)
		{
			StringBuilder sb = new StringBuilder();

			// The query excludes dummy instances, so a dummy object or a deleted one gives a count
			// other than 1 and fails here.
			DiagnosticTestList list = GetCollection(scope, "DummyInstance = false AND Id = " + this.Id);
			if (list.Count != 1)
			{
				err = string.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)",
																					list.Count);
				return false;
			}

			// A null dict means no property is skipped.
			if (dict == null)
				dict = new Dictionary<string, bool>();

			// For example, with dict holding "Name" and Description "a" versus fresh "b", only
			// "Expected Description=a, got b" is recorded. String.Compare treats two nulls as
			// equal.
			if (!dict.ContainsKey("Name") && String.Compare(Name, list[0].Name) != 0)
					sb.AppendFormat("Expected Name={0}, got {1}" + Environment.NewLine, this.Name, list[0].Name);
			if (!dict.ContainsKey("Description") && String.Compare(Description, list[0].Description) != 0)
					sb.AppendFormat("Expected Description={0}, got {1}" + Environment.NewLine, this.Description, list[0].Description);
			if (!dict.ContainsKey("WillBlock") && this.WillBlock != list[0].WillBlock)
					sb.AppendFormat("Expected WillBlock={0}, got {1}" + Environment.NewLine, this.WillBlock, list[0].WillBlock);
			if (!dict.ContainsKey("Id") && this.Id != list[0].Id)
					sb.AppendFormat("Expected Id={0}, got {1}" + Environment.NewLine, this.Id, list[0].Id);
			if (!dict.ContainsKey("PermanentId") && this.PermanentId != list[0].PermanentId)
					sb.AppendFormat("Expected PermanentId={0}, got {1}" + Environment.NewLine, this.PermanentId, list[0].PermanentId);
			if (!dict.ContainsKey("PortId") && this.PortId != list[0].PortId)
					sb.AppendFormat("Expected PortId={0}, got {1}" + Environment.NewLine, this.PortId, list[0].PortId);
			if (!dict.ContainsKey("RequiresQuiescence") && this.RequiresQuiescence != list[0].RequiresQuiescence)
					sb.AppendFormat("Expected RequiresQuiescence={0}, got {1}" + Environment.NewLine, this.RequiresQuiescence, list[0].RequiresQuiescence);
			if (!dict.ContainsKey("LikelyRunTime") && this.LikelyRunTime != list[0].LikelyRunTime)
					sb.AppendFormat("Expected LikelyRunTime={0}, got {1}" + Environment.NewLine, this.LikelyRunTime, list[0].LikelyRunTime);
			if (!dict.ContainsKey("Prerequisite") && this.Prerequisite != list[0].Prerequisite)
					sb.AppendFormat("Expected Prerequisite={0}, got {1}" + Environment.NewLine, this.Prerequisite, list[0].Prerequisite);
			if (!dict.ContainsKey("ConfigurationClass") && String.Compare(ConfigurationClass, list[0].ConfigurationClass) != 0)
					sb.AppendFormat("Expected ConfigurationClass={0}, got {1}" + Environment.NewLine, this.ConfigurationClass, list[0].ConfigurationClass);
			if (!dict.ContainsKey("ResultClass") && String.Compare(ResultClass, list[0].ResultClass) != 0)
					sb.AppendFormat("Expected ResultClass={0}, got {1}" + Environment.NewLine, this.ResultClass, list[0].ResultClass);

			err = sb.ToString();
			// The result is true only when no mismatch line was written.
			return err.Trim().Length == 0;
		}


		/// <summary>
		/// Lists DummyInstance and the compared properties one per line, indented under a header;
		/// Active and InstanceName are left out.
		/// </summary>
		public override string ToString()
		{
			StringBuilder s = new StringBuilder();
			s.Append("EFX_DiagnosticTest:" + Environment.NewLine);
			s.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
			s.AppendFormat("  Name : {0}{1}", Name, Environment.NewLine);
			s.AppendFormat("  Description : {0}{1}", Description, Environment.NewLine);
			s.AppendFormat("  WillBlock : {0}{1}", WillBlock, Environment.NewLine);
			s.AppendFormat("  Id : {0}{1}", Id, Environment.NewLine);
			s.AppendFormat("  PermanentId : {0}{1}", PermanentId, Environment.NewLine);
			s.AppendFormat("  PortId : {0}{1}", PortId, Environment.NewLine);
			s.AppendFormat("  RequiresQuiescence : {0}{1}", RequiresQuiescence, Environment.NewLine);
			s.AppendFormat("  LikelyRunTime : {0}{1}", LikelyRunTime, Environment.NewLine);
			s.AppendFormat("  Prerequisite : {0}{1}", Prerequisite, Environment.NewLine);
			s.AppendFormat("  ConfigurationClass : {0}{1}", ConfigurationClass, Environment.NewLine);
			s.AppendFormat("  ResultClass : {0}{1}", ResultClass, Environment.NewLine);
			return s.ToString();
		}
	}
}
