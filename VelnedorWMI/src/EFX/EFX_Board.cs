/*
 * Wraps one WMI object of class EFX_Board and lets callers query for boards, read their properties
 * and invoke board methods on them. Static helpers run a filtered query against a ManagementScope
 * and wrap each result. When the filter is null they default it to exclude dummy instances.
 * Property getters read named values from the held object and map a ManagementException to a
 * default value. The operation methods send a WMI method call with typed in-parameters and unpack
 * its out-parameters. CheckInvariants re-queries the same board by Id and compares its values
 * field by field against this instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Management;
using System.Text;

namespace Velnedor.WMI.EFX
{
	public class EFX_Board : EFX
	{
		public const int LicenseId_MaxLength = 24;

		/// <summary>
		/// Uses the base class's parameterless constructor, then binds the object. SetWmiObject
		/// rejects null, so a constructed wrapper always holds an object.
		/// </summary>
		public EFX_Board(ManagementObject mo)
		{
			SetWmiObject(mo);
		}

		/// <summary>
		/// Hands the property-access handler to the base constructor before binding the object.
		/// What the handler is used for lives in the base class.
		/// </summary>
		public EFX_Board(ManagementObject mo, PropertyAccessHandler handler) : base(handler)
		{
			SetWmiObject(mo);
		}

		/// <summary>
		/// Replaces the object that every getter and operation reads from, so one wrapper can be
		/// rebound to another board. Passing null throws ArgumentNullException and leaves the
		/// previous object in place.
		/// </summary>
		public void SetWmiObject(ManagementObject mo)
		{
			if (null == mo)
			{
				throw new ArgumentNullException("mo");
			}
			wmiObj = mo;
		}

		/// <summary>
		/// Each result is wrapped with the single-argument constructor, so no property-access
		/// handler is attached. On any exception the handler, if given, receives the query text and
		/// scope path. The method then returns whatever was added before the failure, which may be
		/// an empty or partial list.
		/// </summary>
		public static BoardList GetCollection(ManagementScope scope, string filter, QueryExceptionHandler exHandler)
		{
			BoardList list = new BoardList();
			try
			{
				// A null filter becomes "DummyInstance = false", so dummy instances are left out
				// unless the caller writes a filter that includes them.
				if (null == filter) filter = "DummyInstance = false";
				ManagementObjectCollection queryResults = QueryWMI(scope, "EFX_Board", filter, exHandler);
				if (null != queryResults)
				{
					foreach (ManagementObject obj in queryResults)
					{
						list.Add(new EFX_Board(obj));
					}
				}
				return list;
			}
			catch (Exception e)
			{
				// Because the filter was defaulted before the query ran, the reported text shows
				// the effective filter. With a null filter it reads "SELECT * FROM EFX_Board WHERE
				// DummyInstance = false".
				if (null != exHandler) DoException(exHandler, e, "SELECT * FROM EFX_Board WHERE " + filter, "from {0}", scope.Path.Path);
				return list;
			}
		}
		/// <summary>
		/// With no handler, failures are swallowed and the caller sees only a possibly empty list.
		/// </summary>
		public static BoardList GetCollection(ManagementScope scope, string filter)
		{
			return GetCollection(scope, filter, null);
		}
		/// <summary>
		/// Builds the same list as GetCollection but as an untyped ArrayList. With no try/catch
		/// here, an exception from the query or from enumerating it reaches the caller.
		/// </summary>
		public static ArrayList GetArrayList(ManagementScope scope, string filter)
		{
			ArrayList list = new ArrayList();
			if (null == filter) filter = "DummyInstance = false";
			ManagementObjectCollection queryResults = QueryWMI(scope, "EFX_Board", filter, null);
			if (null != queryResults)
			{
				foreach (ManagementObject obj in queryResults)
				{
					list.Add(new EFX_Board(obj));
				}
			}
			return list;
		}
		/// <summary>
		/// Returns all non-dummy boards in the scope.
		/// </summary>
		public static BoardList GetCollection(ManagementScope scope)
		{
			return GetCollection(scope, null);
		}
		/// <summary>
		/// Looks a board up by Id and succeeds only when exactly one non-dummy match comes back.
		/// For Id 42 the filter is "DummyInstance = false AND Id = 42". Two matches make the
		/// handler receive "2 records returned", and the method returns null.
		/// </summary>
		public static EFX_Board GetExactlyOne(ManagementScope scope, ulong Id, QueryExceptionHandler exHandler)
		{
			// This call sits outside the try block, so an exception it throws is not routed to the
			// handler here.
			ManagementObjectCollection queryResults = QueryWMI(scope, "EFX_Board", "DummyInstance = false AND Id = " + Id.ToString(), exHandler);
			try
			{
				if (null == queryResults)
				{
					if (null != exHandler) exHandler(new Exception("No records returned"), "SELECT * FROM EFX_Board WHERE DummyInstance = false AND Id = " + Id.ToString());
					return null;
				}
				else if (queryResults.Count != 1)
				{
					if (null != exHandler) exHandler(new Exception(String.Format("{0} records returned", queryResults.Count)), "SELECT * FROM EFX_Board WHERE DummyInstance = false AND Id = " + Id.ToString());
					return null;
				}
				else
				{
					// With Count equal to 1, the loop returns a wrapper for the first and only
					// object.
					foreach (ManagementObject obj in queryResults)
					{
						return new EFX_Board(obj);
					}
				}
				// Reached only if enumeration yields nothing even though Count was 1.
				return null;
			}
			catch (Exception e)
			{
				if (null != exHandler) DoException(exHandler, e, "SELECT * FROM EFX_Board WHERE DummyInstance = false AND Id = " + Id.ToString(), " from " + scope.Path.Path);
				return null;
			}
		}
		/// <summary>
		/// Follows the same steps as GetExactlyOne, but takes the Id from this instance's Id
		/// property. The result is a fresh wrapper for the board with that Id, read from the given
		/// scope, or null under the same conditions.
		/// </summary>
		public EFX_Board GetLatestOne(ManagementScope scope, QueryExceptionHandler exHandler)
		{
			ManagementObjectCollection queryResults = QueryWMI(scope, "EFX_Board", "DummyInstance = false AND Id = " + Id.ToString(), exHandler);
			try
			{
				if (null == queryResults)
				{
					if (null != exHandler) exHandler(new Exception("No records returned"), "SELECT * FROM EFX_Board WHERE DummyInstance = false AND Id = " + Id.ToString());
					return null;
				}
				else if (queryResults.Count != 1)
				{
					if (null != exHandler) exHandler(new Exception(String.Format("{0} records returned", queryResults.Count)), "SELECT * FROM EFX_Board WHERE DummyInstance = false AND Id = " + Id.ToString());
					return null;
				}
				else
				{
					foreach (ManagementObject obj in queryResults)
					{
						return new EFX_Board(obj);
					}
				}
				return null;
			}
			catch (Exception e)
			{
				if (null != exHandler) DoException(exHandler, e, "SELECT * FROM EFX_Board WHERE DummyInstance = false AND Id = " + Id.ToString(), " from " + scope.Path.Path);
				return null;
			}
		}




		#region  EFX_Object operations .. property accessors

		/// <summary>
		/// Every getter below follows one pattern. It casts the named value from the held object
		/// and maps a ManagementException to false, String.Empty, 0 or an empty array. Other
		/// exceptions are not caught, such as an InvalidCastException when the stored type differs
		/// from the cast type.
		/// </summary>
		public bool Active
		{
			get
			{
				try
				{
					return (bool)wmiObj["Active"];
				}
				catch (ManagementException)
				{
					return false;
				}
			}
		}
		/// <summary>
		/// Only a ManagementException maps to String.Empty. If the stored value is null, the string
		/// cast returns null.
		/// </summary>
		public string InstanceName
		{
			get
			{
				try
				{
					return (string)wmiObj["InstanceName"];
				}
				catch (ManagementException)
				{
					return String.Empty;
				}
			}
		}
		public bool DummyInstance
		{
			get
			{
				try
				{
					return (bool)wmiObj["DummyInstance"];
				}
				catch (ManagementException)
				{
					return false;
				}
			}
		}
		/// <summary>
		/// Returns 0 on a ManagementException. Queries built from Id, as in GetLatestOne and
		/// CheckInvariants, then filter on "Id = 0".
		/// </summary>
		public ulong Id
		{
			get
			{
				try
				{
					return (ulong)wmiObj["Id"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		public string LicenseId
		{
			get
			{
				try
				{
					return (string)wmiObj["LicenseId"];
				}
				catch (ManagementException)
				{
					return String.Empty;
				}
			}
		}
		/// <summary>
		/// Returns the array held in the WMI value. On a ManagementException it returns a new empty
		/// array, never null.
		/// </summary>
		public ulong[] PortIds
		{
			get
			{
				try
				{
					return (ulong[])wmiObj["PortIds"];
				}
				catch (ManagementException)
				{
					return new ulong[0];
				}
			}
		}
		/// <summary>
		/// Read as its own WMI value, not computed from PortIds.Length, so the two can disagree.
		/// </summary>
		public uint NumPortIds
		{
			get
			{
				try
				{
					return (uint)wmiObj["NumPortIds"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		/// <summary>
		/// Unboxing to byte succeeds only when the WMI value is boxed as a byte. Any other boxed
		/// type throws InvalidCastException, which is not caught here.
		/// </summary>
		public byte LicensingFamily
		{
			get
			{
				try
				{
					return (byte)wmiObj["LicensingFamily"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		public bool LicensingSupported
		{
			get
			{
				try
				{
					return (bool)wmiObj["LicensingSupported"];
				}
				catch (ManagementException)
				{
					return false;
				}
			}
		}
		public bool HaveKeyStats
		{
			get
			{
				try
				{
					return (bool)wmiObj["HaveKeyStats"];
				}
				catch (ManagementException)
				{
					return false;
				}
			}
		}
		public uint ValidKeyCount
		{
			get
			{
				try
				{
					return (uint)wmiObj["ValidKeyCount"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		public uint InvalidKeyCount
		{
			get
			{
				try
				{
					return (uint)wmiObj["InvalidKeyCount"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		public uint BlacklistedKeyCount
		{
			get
			{
				try
				{
					return (uint)wmiObj["BlacklistedKeyCount"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		public uint UnverifiableKeyCount
		{
			get
			{
				try
				{
					return (uint)wmiObj["UnverifiableKeyCount"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		public uint WrongNodeKeyCount
		{
			get
			{
				try
				{
					return (uint)wmiObj["WrongNodeKeyCount"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		public ulong LicensedApps
		{
			get
			{
				try
				{
					return (ulong)wmiObj["LicensedApps"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		public ulong LicensedFeatures
		{
			get
			{
				try
				{
					return (ulong)wmiObj["LicensedFeatures"];
				}
				catch (ManagementException)
				{
					return 0;
				}
			}
		}
		#endregion


		#region  EFX_Board operations

		// add a license to the staging list
		public void EFX_Board_AddLicenseToStaging(ulong StagingId, UInt32 DataLength, byte[] Data, out uint Index, out uint CompletionCode)
		{
			// Builds the in-parameter object from the WMI method's signature, fills StagingId,
			// DataLength and Data, and invokes the method with no options. Index and
			// CompletionCode come back exactly as reported. Nothing here checks CompletionCode, so
			// the caller must.
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_Board_AddLicenseToStaging");
			inParams["StagingId"] = StagingId;
			inParams["DataLength"] = DataLength;
			inParams["Data"] = Data;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Board_AddLicenseToStaging", inParams, null);
			Index = (UInt32)(outParams["Index"]);
			CompletionCode = (UInt32)(outParams["CompletionCode"]);
		}
		/// <summary>
		/// Removes the entry at Index from the staging set named by StagingId. Only CompletionCode
		/// comes back.
		/// </summary>
		public void EFX_Board_RemoveLicenseFromStaging(ulong StagingId, UInt32 Index, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_Board_RemoveLicenseFromStaging");
			inParams["StagingId"] = StagingId;
			inParams["Index"] = Index;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Board_RemoveLicenseFromStaging", inParams, null);
			CompletionCode = (UInt32)(outParams["CompletionCode"]);
		}

		/// <summary>
		/// DataLength goes in as an input. Data and ReadLength come back as separate values, so
		/// ReadLength need not equal Data.Length.
		/// </summary>
		public void EFX_Board_GetLicenseFromStaging(ulong StagingId, UInt32 Index, UInt32 DataLength, out byte[] Data, out uint ReadLength, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_Board_GetLicenseFromStaging");
			inParams["StagingId"] = StagingId;
			inParams["Index"] = Index;
			inParams["DataLength"] = DataLength;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Board_GetLicenseFromStaging", inParams, null);
			Data = (byte[])outParams["Data"];
			ReadLength = (UInt32)(outParams["ReadLength"]);
			CompletionCode = (UInt32)(outParams["CompletionCode"]);
		}

		/// <summary>
		/// Takes no inputs, so inParams stays null. The StagingId returned here is the value the
		/// other staging methods expect as input.
		/// </summary>
		public void EFX_Board_StartLicenseStaging(out ulong StagingId, out uint LicenseCount, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Board_StartLicenseStaging", inParams, null);
			StagingId = (ulong)(outParams["StagingId"]);
			LicenseCount = (UInt32)(outParams["LicenseCount"]);
			CompletionCode = (UInt32)(outParams["CompletionCode"]);
		}
		/// <summary>
		/// Returns LicenseCount and CompletionCode for the staging set named by StagingId.
		/// </summary>
		public void EFX_Board_ValidateLicenseStaging(ulong StagingId, out uint LicenseCount, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_Board_ValidateLicenseStaging");
			inParams["StagingId"] = StagingId;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Board_ValidateLicenseStaging", inParams, null);
			LicenseCount = (UInt32)(outParams["LicenseCount"]);
			CompletionCode = (UInt32)(outParams["CompletionCode"]);
		}
		/// <summary>
		/// Sends only the staging id and returns only the completion code.
		/// </summary>
		public void EFX_Board_CommitLicenseStaging(ulong StagingId, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_Board_CommitLicenseStaging");
			inParams["StagingId"] = StagingId;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Board_CommitLicenseStaging", inParams, null);
			CompletionCode = (UInt32)(outParams["CompletionCode"]);
		}
		/// <summary>
		/// Takes no staging id. Only the completion code comes back.
		/// </summary>
		public void EFX_Board_StopLicenseStaging(out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Board_StopLicenseStaging", inParams, null);
			CompletionCode = (UInt32)(outParams["CompletionCode"]);
		}

		/// <summary>
		/// Only a completion code is returned. This method hands back no key counts itself.
		/// </summary>
		public void EFX_Board_GetKeyStats(out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Board_GetKeyStats", inParams, null);
			CompletionCode = (UInt32)(outParams["CompletionCode"]);
		}

		/// <summary>
		/// Licensed is unboxed as bool. A null or non-bool value throws instead of defaulting.
		/// </summary>
		public void EFX_Board_GetLicensedAppState(ulong AppId, out bool Licensed, out uint CompletionCode)
		{
			ManagementBaseObject inParams = null;
			inParams = wmiObj.GetMethodParameters("EFX_Board_GetLicensedAppState");
			inParams["AppId"] = AppId;
			ManagementBaseObject outParams = wmiObj.InvokeMethod("EFX_Board_GetLicensedAppState", inParams, null);
			Licensed = (bool)(outParams["Licensed"]);
			CompletionCode = (UInt32)(outParams["CompletionCode"]);
		}
		#endregion

		/// <summary>
		/// Compares this instance against a fresh single-object snapshot queried by Id. Keys in
		/// dict name properties to skip; their values are never read. Each mismatch adds a line to
		/// err. The method returns true only when no mismatch text was produced.
		/// </summary>
		public bool CheckInvariants(ManagementScope scope, Dictionary<string, bool> dict, out string err)
		{
			StringBuilder sb = new StringBuilder();
			BoardList list = GetCollection(scope, "DummyInstance = false AND Id = " + Id.ToString());
			// Zero or several matches end the check at once. For example, a board deleted since
			// this wrapper was made gives "got 0 objects".
			if (list.Count != 1)
			{
				err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", list.Count);
				return false;
			}
			// A null dict is treated as empty, so every listed property is checked.
			if (dict == null) dict = new Dictionary<string, bool>();
			// Active, InstanceName and DummyInstance are not among the compared properties.
			if (!dict.ContainsKey("Id"))
				if (Id != list[0].Id)
					sb.AppendFormat("Expected Id={0}, got {1}" + Environment.NewLine, Id, list[0].Id);
			if (!dict.ContainsKey("LicenseId"))
				if (LicenseId.CompareTo(list[0].LicenseId) != 0)
					sb.AppendFormat("Expected LicenseId={0}, got {1}" + Environment.NewLine, LicenseId, list[0].LicenseId);
			// A length mismatch returns false at once with only that message, discarding any
			// mismatches already collected. Equal lengths are compared index by index, adding one
			// line per differing element.
			if (!dict.ContainsKey("PortIds"))
				if (list[0].PortIds.Length != this.PortIds.Length)
				{
					err = String.Format("Array size error: PortIds[{0}] != list[0].PortIds[{1}]" + Environment.NewLine, this.PortIds.Length, list[0].PortIds.Length);
					return false;
				}
				else
					for (int i = 0; i < this.PortIds.Length; i++)
						if (this.PortIds[i] != list[0].PortIds[i])
							sb.AppendFormat("Expected PortIds={0}, got {1}" + Environment.NewLine, this.PortIds, list[0].PortIds);
			if (!dict.ContainsKey("NumPortIds"))
				if (NumPortIds != list[0].NumPortIds)
					sb.AppendFormat("Expected NumPortIds={0}, got {1}" + Environment.NewLine, NumPortIds, list[0].NumPortIds);
            if (!dict.ContainsKey("LicensingFamily"))
                if (LicensingFamily != list[0].LicensingFamily)
                    sb.AppendFormat("Expected LicensingFamily={0}, got {1}" + Environment.NewLine, LicensingFamily, list[0].LicensingFamily);
            if (!dict.ContainsKey("LicensingSupported"))
                if (LicensingSupported != list[0].LicensingSupported)
                    sb.AppendFormat("Expected LicensingSupported={0}, got {1}" + Environment.NewLine, LicensingSupported, list[0].LicensingSupported);
            if (!dict.ContainsKey("HaveKeyStats"))
                if (HaveKeyStats != list[0].HaveKeyStats)
                    sb.AppendFormat("Expected HaveKeyStats={0}, got {1}" + Environment.NewLine, HaveKeyStats, list[0].HaveKeyStats);
            if (!dict.ContainsKey("ValidKeyCount"))
                if (ValidKeyCount != list[0].ValidKeyCount)
                    sb.AppendFormat("Expected ValidKeyCount={0}, got {1}" + Environment.NewLine, ValidKeyCount, list[0].ValidKeyCount);
            if (!dict.ContainsKey("InvalidKeyCount"))
                if (InvalidKeyCount != list[0].InvalidKeyCount)
                    sb.AppendFormat("Expected InvalidKeyCount={0}, got {1}" + Environment.NewLine, InvalidKeyCount, list[0].InvalidKeyCount);
            if (!dict.ContainsKey("BlacklistedKeyCount"))
                if (BlacklistedKeyCount != list[0].BlacklistedKeyCount)
                    sb.AppendFormat("Expected BlacklistedKeyCount={0}, got {1}" + Environment.NewLine, BlacklistedKeyCount, list[0].BlacklistedKeyCount);
            if (!dict.ContainsKey("UnverifiableKeyCount"))
                if (UnverifiableKeyCount != list[0].UnverifiableKeyCount)
                    sb.AppendFormat("Expected UnverifiableKeyCount={0}, got {1}" + Environment.NewLine, UnverifiableKeyCount, list[0].UnverifiableKeyCount);
            if (!dict.ContainsKey("WrongNodeKeyCount"))
                if (WrongNodeKeyCount != list[0].WrongNodeKeyCount)
                    sb.AppendFormat("Expected WrongNodeKeyCount={0}, got {1}" + Environment.NewLine, WrongNodeKeyCount, list[0].WrongNodeKeyCount);
            if (!dict.ContainsKey("LicensedApps"))
                if (LicensedApps != list[0].LicensedApps)
                    sb.AppendFormat("Expected LicensedApps={0}, got {1}" + Environment.NewLine, LicensedApps, list[0].LicensedApps);
            if (!dict.ContainsKey("LicensedFeatures"))
                if (LicensedFeatures != list[0].LicensedFeatures)
                    sb.AppendFormat("Expected LicensedFeatures={0}, got {1}" + Environment.NewLine, LicensedFeatures, list[0].LicensedFeatures);
			err = sb.ToString();
			// Trim makes whitespace-only text count as no mismatch.
			return (err.Trim().Length == 0);
		}

		/// <summary>
		/// Each value is re-read from the WMI object as it is formatted. Active and InstanceName
		/// are not included.
		/// </summary>
		public override string ToString()
		{
			StringBuilder str = new StringBuilder();
			str.Append("EFX_Board:" + Environment.NewLine);
			str.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
			str.AppendFormat("  Id : {0}{1}", Id, Environment.NewLine);
			str.AppendFormat("  LicenseId : {0}{1}", LicenseId, Environment.NewLine);
			// An array formatted with {0} prints its type name, not its elements.
			str.AppendFormat("  PortIds : {0}{1}", PortIds, Environment.NewLine);
			str.AppendFormat("  NumPortIds : {0}{1}", NumPortIds, Environment.NewLine);
			str.AppendFormat("  LicensingFamily : {0}{1}", LicensingFamily, Environment.NewLine);
			str.AppendFormat("  LicensingSupported : {0}{1}", LicensingSupported, Environment.NewLine);
			str.AppendFormat("  HaveKeyStats : {0}{1}", HaveKeyStats, Environment.NewLine);
			str.AppendFormat("  ValidKeyCount : {0}{1}", ValidKeyCount, Environment.NewLine);
			str.AppendFormat("  InvalidKeyCount : {0}{1}", InvalidKeyCount, Environment.NewLine);
			str.AppendFormat("  BlacklistedKeyCount : {0}{1}", BlacklistedKeyCount, Environment.NewLine);
			str.AppendFormat("  UnverifiableKeyCount : {0}{1}", UnverifiableKeyCount, Environment.NewLine);
			str.AppendFormat("  WrongNodeKeyCount : {0}{1}", WrongNodeKeyCount, Environment.NewLine);
			str.AppendFormat("  LicensedApps : {0}{1}", LicensedApps, Environment.NewLine);
			str.AppendFormat("  LicensedFeatures : {0}{1}", LicensedFeatures, Environment.NewLine);
			return str.ToString();
		}
	}
}
