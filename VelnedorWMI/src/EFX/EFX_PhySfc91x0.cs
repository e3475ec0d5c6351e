using System;
using System.Management;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32.SafeHandles;
using Microsoft.Win32;
using System.Runtime;
using System.Text;

namespace Velnedor.WMI.EFX
{
    //! Managed object class for EFX_PhySfc91x0
    /*! an instance of this class is used to access the underlying WMI object instance */
    public class EFX_PhySfc91x0 : EFX
    {
		/// <summary>
		/// Upper bound for the Name string; it is not enforced by the getters.
		/// </summary>
		public const int Name_MaxLength = 0x00000080;
		public const int Revision_MaxLength = 0x00000080;

		/// <summary>
		/// The four pair enums share the same values in the same order; the byte value from WMI
		/// maps to members by position, so reordering members changes what each status reads as.
		/// </summary>
		public enum CableStatus_AEnum : byte
		{
        _Ok,
        _Invalid,
        _Open,
        _Intrapairshort,
        _Interpairshort,
        _Busy,
		};
		public enum CableStatus_BEnum : byte
		{
        _Ok,
        _Invalid,
        _Open,
        _Intrapairshort,
        _Interpairshort,
        _Busy,
		};
		public enum CableStatus_CEnum : byte
		{
        _Ok,
        _Invalid,
        _Open,
        _Intrapairshort,
        _Interpairshort,
        _Busy,
		};
		public enum CableStatus_DEnum : byte
		{
        _Ok,
        _Invalid,
        _Open,
        _Intrapairshort,
        _Interpairshort,
        _Busy,
		};


		/// <summary>
		/// The instance holds one WMI snapshot; its property values do not refresh on their own, so
		/// fetch again with GetLatestOne to see changes.
		/// </summary>
		public EFX_PhySfc91x0(ManagementObject mo)
		{
			SetWmiObject(mo);
		}
		public EFX_PhySfc91x0(ManagementObject mo, PropertyAccessHandler handler)
		 :base(handler)
		{
			SetWmiObject(mo);
		}

 		public void SetWmiObject(ManagementObject mo)
        {
			// Rejecting null here means every property getter can assume wmiObj is set.
			if (mo == null)
				throw new ArgumentNullException("mo");
			wmiObj = mo;
        }

        /*! Enumerate WMI instances on target systems
         * \note Call this function to enumerate WMI object instances of EFX_PhySfc91x0.
         * It returns a strongly typed collection (EFX_PhySfc91x0List) that can be enumerated
         * using the foreach() statement.
         * \param scope A management scope object that specifies the connection options required for querying.
         *              this parameter may be null for localhost and default connection options
         * \param filter A filter string to apply to query.  This should be a valid WHERE clause, e.g. PortId=0
         *              This parameter may be null for instancesof the WMI object
         * \param exHandler exception handling function. This will be called in the case of an exception
         *              during the query procedure (for example permission failure). If no handler is supplied,
         *              exceptions are ignored. E.g cs
         * void MyExceptionHandler(Exception ex, String queryString )
         * {
         *     // show a popup or log to debug
         *     Debug.WriteLine(queryString + ": " + ex.Message);
         * }
         * \endcs
         * \retval EFX_PhySfc91x0List enumerable object, empty if no WMI instances were found
         */
		public static PhySfc91x0List GetCollection
			(System.Management.ManagementScope scope, string filter, QueryExceptionHandler exHandler)
		{
			PhySfc91x0List collection = new PhySfc91x0List();
			try
			{ 
			
				if(filter == null)
				{
					// A null filter becomes "DummyInstance = false", so by default dummy instances
					// are left out; a caller-supplied filter replaces this entirely and will
					// include dummy instances unless it excludes them itself.
					filter = "DummyInstance = false";
				}
				ManagementObjectCollection moc =  QueryWMI(scope, "EFX_PhySfc91x0", filter, exHandler);
				// A null collection from QueryWMI is treated as no instances, so the caller gets
				// an empty list rather than null.
				if (moc == null)
					return collection;
				// The query runs lazily during this enumeration, so query failures can surface
				// here and are caught below, after which any instances already added are still
				// returned.
				foreach (ManagementObject mo in moc)
				{
					collection.Add(new EFX_PhySfc91x0(mo));
				}
				return collection;
			}
			catch(Exception ex)
			{
				// Without a handler the exception is swallowed and the partial or empty collection
				// is returned, so callers cannot tell a failure from an empty result.
				if(exHandler!= null)
					DoException(exHandler, ex, "SELECT * FROM EFX_PhySfc91x0 WHERE " + filter, "from {0}", scope == null ? String.Empty : scope.Path.Path);
				return collection;
			}
		}

        //! Alternative method to get a collection of WMI objects
        //! \sa GetCollection(System.Management.ManagementScope scope, string filter, QueryExceptionHandler exHandler)
		public static PhySfc91x0List GetCollection
			(System.Management.ManagementScope scope, string filter)
		{
			return GetCollection(scope, filter, null);
		}

        //! Alternative method to get a collection of WMI objects
        //! \sa GetCollection(System.Management.ManagementScope scope, string filter, QueryExceptionHandler exHandler)
		public static ArrayList GetArrayList(System.Management.ManagementScope scope, string filter)
		{
				ArrayList arrayList = new ArrayList();
                if (filter == null)
                {
                    // Same default filter as GetCollection, so both entry points return the same
                    // instance set for a null filter.
                    filter = "DummyInstance = false";
                }
				// Unlike GetCollection there is no try/catch and no handler, so exceptions raised
				// while enumerating the results reach the caller.
				ManagementObjectCollection moc = QueryWMI(scope, "EFX_PhySfc91x0", filter, null);
				if (moc != null)
				{ 
					foreach (ManagementObject mo in moc)
					{
						arrayList.Add(new EFX_PhySfc91x0(mo));
					}
				}
				return arrayList;
		}
        //! Alternative method to get a collection of WMI objects
        //! \sa GetCollection(System.Management.ManagementScope scope, string filter, QueryExceptionHandler exHandler)
		public static PhySfc91x0List GetCollection
			(System.Management.ManagementScope scope)
		{
			// The cast picks the two-argument overload; a bare null would be ambiguous with other
			// overloads taking a reference type.
			return GetCollection(scope, (string)null);
		}

        //! Static method to return a EFX_PhySfc91x0 object corresponding to the instance corresponding to the the specified query parameters 
        /*! \note This function returns a single EFX_PhySfc91x0 object corresponding to the instance corresponding to the specified query parameters.
        * The properties of the object instance can be read using the properties of the returned EFX_PhySfc91x0 object.
        * \param scope A management scope object that specifies the connection options required for querying.
        *              this parameter may be null for localhost and default connection options 
        * \param PortId get object for PortId 
        * \param exHandler exception handling function. This will be called in the case of an exception
        *              during the query procedure (for example permission failure). If no handler is supplied,
        *              exceptions are ignored. 
        */
		public static EFX_PhySfc91x0 GetExactlyOne(System.Management.ManagementScope scope, UInt64 PortId, QueryExceptionHandler exHandler)
		{
			// The query runs outside the try block, so an exception from QueryWMI itself is not
			// routed to exHandler here.
			ManagementObjectCollection moc = QueryWMI(scope
                , "EFX_PhySfc91x0" 
				, "DummyInstance = false" 
				   + " AND PortId = " + PortId.ToString(), exHandler );
			
			try
			{ 
				if(moc == null)
				{
					if(exHandler != null)
						exHandler(new Exception("No records returned"),
							"SELECT * FROM EFX_PhySfc91x0 WHERE " + 
							"DummyInstance = false" 
								 + " AND PortId = " + PortId.ToString() );
								
					return null;
				}
				else if(moc.Count != 1)
				{
					if(exHandler != null)
						exHandler(new Exception(String.Format("{0} records returned", moc.Count)),
							"SELECT * FROM EFX_PhySfc91x0 WHERE " + 
							"DummyInstance = false" 
								 + " AND PortId = " + PortId.ToString() );

					return null;
				}
				// The loop returns on its first pass; the count check above guarantees there is
				// exactly one element.
				foreach (ManagementObject mo in moc)
				{
					return new EFX_PhySfc91x0(mo);
				}
			}
			catch(Exception ex)
			{
				if(exHandler != null)
					DoException(exHandler, ex, "SELECT * FROM EFX_PhySfc91x0 WHERE DummyInstance = false" 
								 + " AND PortId = " + PortId.ToString(), " from " + (scope == null ? String.Empty : scope.Path.Path));
			}
			return null;
		}
	/// <summary>
	/// Get the single instance with this object's PortId, or null if there is not exactly one
	/// </summary>
	public EFX_PhySfc91x0 GetLatestOne(System.Management.ManagementScope scope, QueryExceptionHandler exHandler)
	{
	    // The query uses this object's PortId property, so the result is a fresh snapshot of the
	    // same port; if PortId could not be read it falls back to 0 and queries port 0.
	    ManagementObjectCollection moc = QueryWMI(scope
              , "EFX_PhySfc91x0" 
              , "DummyInstance = false" 
              + " AND PortId = " + PortId.ToString(), exHandler );
			
    	try
    	{ 
        	if(moc == null)
        	{
             	if(exHandler != null)
                  	exHandler(new Exception("No records returned"),
                      	"SELECT * FROM EFX_PhySfc91x0 WHERE " + 
                      	"DummyInstance = false" 
                           + " AND PortId = " + PortId.ToString() );
								
             	return null;
        	}
        	else if(moc.Count != 1)
        	{
             	if(exHandler != null)
                  	exHandler(new Exception(String.Format("{0} records returned", moc.Count)),
                      	"SELECT * FROM EFX_PhySfc91x0 WHERE " + 
                      	"DummyInstance = false" 
                           + " AND PortId = " + PortId.ToString() );

             	return null;
        	}
	    	// Returns a new wrapper around a fresh instance; this object keeps its earlier
	    	// snapshot unchanged.
	    	foreach (ManagementObject mo in moc)
        	{
             	return new EFX_PhySfc91x0(mo);
        	}
    	}
    	catch(Exception ex)
    	{
        	if(exHandler != null)
            	DoException(exHandler, ex, "SELECT * FROM EFX_PhySfc91x0 WHERE DummyInstance = false" 
                     + " AND PortId = " + PortId.ToString(), " from " + (scope == null ? String.Empty : scope.Path.Path));
    	}
    	return null;
	}
		//! Get Active
		/*!
		* \return If True then active.
		*/ 
		public System.Boolean Active
		{
            get {
              // Every property getter catches only ManagementException and returns a default
              // (false, 0, empty string or _Ok). A null property value or a type that does not
              // match the cast throws and is not caught.
              try { return (System.Boolean) wmiObj.Properties["Active"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get InstanceName
		/*!
		* \return String containing the Instance name of the object.
		*/ 
		public System.String InstanceName
		{
            get {
              try { return (System.String) wmiObj.Properties["InstanceName"].Value;}
              catch(ManagementException) { return String.Empty; }
    		}
		}
		//! Get DummyInstance
		/*!
		* \return Always EFX_TRUE. Used to create a dummy instance for error reporting.
		*/ 
		public System.Boolean DummyInstance
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["DummyInstance"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PortId
		/*!
		* \return PHY port identifier
		*/ 
		public System.UInt64 PortId
		{
            get {
              // A PortId of 0 is returned both for a real port 0 and for a missing property, and
              // queries built from it cannot tell these apart.
              try { return (System.UInt64) wmiObj.Properties["PortId"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get Index
		/*!
		* \return PHY index
		*/ 
		public System.UInt32 Index
		{
            get {
              try { return (System.UInt32) wmiObj.Properties["Index"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get Name
		/*!
		* \return PHY name string
		*/ 
		public System.String Name
		{
            get {
              try { return (System.String) wmiObj.Properties["Name"].Value;}
              catch(ManagementException) { return String.Empty; }
    		}
		}
		//! Get Revision
		/*!
		* \return PHY Revision
		*/ 
		public System.String Revision
		{
            get {
              try { return (System.String) wmiObj.Properties["Revision"].Value;}
              catch(ManagementException) { return String.Empty; }
    		}
		}
		//! Get Type
		/*!
		* \return PHY type, either EFX_PHY_XFP, EFX_PHY_SFP_PLUS or ?
		*/ 
		public System.UInt32 Type
		{
            get {
              try { return (System.UInt32) wmiObj.Properties["Type"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get LastUpdate
		/*!
		* \return Time in secs since last update
		*/ 
		public System.UInt64 LastUpdate
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["LastUpdate"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get Oui
		/*!
		* \return Vendor organizationally unique identifier
		*/ 
		public System.UInt64 Oui
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["Oui"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get OuiSupported
		/*!
		* \return Vendor organizationally unique identifier supported
		*/ 
		public System.Boolean OuiSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["OuiSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PmaPmdLinkUp
		/*!
		* \return PMA/PMD provided link up (1-up, 0-down, 
		*/ 
		public System.UInt64 PmaPmdLinkUp
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PmaPmdLinkUp"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PmaPmdLinkUpSupported
		/*!
		* \return PMA/PMD provided link up supported (0-unsupported, 1-supported
		*/ 
		public System.Boolean PmaPmdLinkUpSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PmaPmdLinkUpSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PmaPmdRxFault
		/*!
		* \return PMA/PMD receive fault status (1 if fault status is not clear, 0 if it is clear
		*/ 
		public System.UInt64 PmaPmdRxFault
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PmaPmdRxFault"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PmaPmdRxFaultSupported
		/*!
		* \return PMA/PMD receive fault supported (0-unsupported, 1-supported
		*/ 
		public System.Boolean PmaPmdRxFaultSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PmaPmdRxFaultSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PmaPmdTxFault
		/*!
		* \return PMA/PMD transmit fault status (1 if fault status is not clear, 0 if it is clear
		*/ 
		public System.UInt64 PmaPmdTxFault
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PmaPmdTxFault"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PmaPmdTxFaultSupported
		/*!
		* \return PMA/PMD transmit fault supported (0-unsupported, 1-supported
		*/ 
		public System.Boolean PmaPmdTxFaultSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PmaPmdTxFaultSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PmaPmdSignalA
		/*!
		* \return PMA/PMD signal on lane 'A' is above X dB SNR (1-yes, 0-no)
		*/ 
		public System.UInt64 PmaPmdSignalA
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PmaPmdSignalA"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PmaPmdSignalASupported
		/*!
		* \return PMA/PMD signal on lane 'A' is above X dB SNR supported (0-unsupported, 1-supported
		*/ 
		public System.Boolean PmaPmdSignalASupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PmaPmdSignalASupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PmaPmdSignalB
		/*!
		* \return PMA/PMD signal on lane 'B' is above X dB SNR (1-yes, 0-no)
		*/ 
		public System.UInt64 PmaPmdSignalB
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PmaPmdSignalB"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PmaPmdSignalBSupported
		/*!
		* \return PMA/PMD signal on lane 'B' is above X dB SNR supported (0-unsupported, 1-supported
		*/ 
		public System.Boolean PmaPmdSignalBSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PmaPmdSignalBSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PmaPmdSignalC
		/*!
		* \return PMA/PMD signal on lane 'C' is above X dB SNR (1-yes, 0-no)
		*/ 
		public System.UInt64 PmaPmdSignalC
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PmaPmdSignalC"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PmaPmdSignalCSupported
		/*!
		* \return PMA/PMD signal on lane 'C' is above X dB SNR supported (0-unsupported, 1-supported
		*/ 
		public System.Boolean PmaPmdSignalCSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PmaPmdSignalCSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PmaPmdSignalD
		/*!
		* \return PMA/PMD signal on lane 'D' is above X dB SNR (1-yes, 0-no)
		*/ 
		public System.UInt64 PmaPmdSignalD
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PmaPmdSignalD"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PmaPmdSignalDSupported
		/*!
		* \return PMA/PMD signal on lane 'D' is above X dB SNR supported (0-unsupported, 1-supported
		*/ 
		public System.Boolean PmaPmdSignalDSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PmaPmdSignalDSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get SignalToNoiseRatio_A
		/*!
		* \return PMA/PMD signal to noise ratio for lane A (dB), where -127 dB represents invalid signal-to-noise ratio reading for lane A. x =
		*/ 
		public System.Int16 SignalToNoiseRatio_A
		{
            get {
              // The firmware reports -127 as an invalid reading, while a missing property gives 0,
              // which looks like a valid 0 dB reading.
              try { return (System.Int16) wmiObj.Properties["SignalToNoiseRatio_A"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get SignaltonoiseratioASupported
		/*!
		* \return PMA/PMD signal to noise ratio for lane A (dB) supported (0-unsupported, 1-supported
		*/ 
		public System.Boolean SignaltonoiseratioASupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["SignaltonoiseratioASupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get SignalToNoiseRatio_B
		/*!
		* \return PMA/PMD signal to noise ratio for lane B (dB), where -127 dB represents invalid signal-to-noise ratio reading for lane B. x =
		*/ 
		public System.Int16 SignalToNoiseRatio_B
		{
            get {
              try { return (System.Int16) wmiObj.Properties["SignalToNoiseRatio_B"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get SignaltonoiseratioBSupported
		/*!
		* \return PMA/PMD signal to noise ratio for lane B (dB) supported (0-unsupported, 1-supported
		*/ 
		public System.Boolean SignaltonoiseratioBSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["SignaltonoiseratioBSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get SignalToNoiseRatio_C
		/*!
		* \return PMA/PMD signal to noise ratio for lane C (dB), where -127 dB represents invalid signal-to-noise ratio reading for lane C. x =
		*/ 
		public System.Int16 SignalToNoiseRatio_C
		{
            get {
              try { return (System.Int16) wmiObj.Properties["SignalToNoiseRatio_C"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get SignaltonoiseratioCSupported
		/*!
		* \return PMA/PMD signal to noise ratio for lane C (dB) supported (0-unsupported, 1-supported
		*/ 
		public System.Boolean SignaltonoiseratioCSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["SignaltonoiseratioCSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get SignalToNoiseRatio_D
		/*!
		* \return PMA/PMD signal to noise ratio for lane D (dB), where -127 dB represents invalid signal-to-noise ratio reading for lane D. x =
		*/ 
		public System.Int16 SignalToNoiseRatio_D
		{
            get {
              try { return (System.Int16) wmiObj.Properties["SignalToNoiseRatio_D"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get SignaltonoiseratioDSupported
		/*!
		* \return PMA/PMD signal to noise ratio for lane D (dB) supported (0-unsupported, 1-supported
		*/ 
		public System.Boolean SignaltonoiseratioDSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["SignaltonoiseratioDSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PcsLinkUp
		/*!
		* \return PCS provided link up (1-up, 0-down, 
		*/ 
		public System.UInt64 PcsLinkUp
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PcsLinkUp"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PcsLinkUpSupported
		/*!
		* \return PCS provided link up supported (0-unsupported, 1-supported
		*/ 
		public System.Boolean PcsLinkUpSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PcsLinkUpSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PcsRxFault
		/*!
		* \return PCS receive fault status (1 if fault status is not clear, 0 if it is clear
		*/ 
		public System.UInt64 PcsRxFault
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PcsRxFault"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PcsRxFaultSupported
		/*!
		* \return PCS receive fault supported (0-unsupported, 1-supported
		*/ 
		public System.Boolean PcsRxFaultSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PcsRxFaultSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PcsTxFault
		/*!
		* \return PCS transmit fault status (1 if fault status is not clear, 0 if it is clear
		*/ 
		public System.UInt64 PcsTxFault
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PcsTxFault"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PcsTxFaultSupported
		/*!
		* \return PCS transmit fault supported (0-unsupported, 1-supported
		*/ 
		public System.Boolean PcsTxFaultSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PcsTxFaultSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PcsBer
		/*!
		* \return PCS bit error rate estimate is at least 10 ^ -x (x >= 2),where x = 0 indicates poor or unknown
		*/ 
		public System.UInt64 PcsBer
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PcsBer"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PcsBerSupported
		/*!
		* \return PCS bit error rate estimate supported (0-unsupported, 1-supported)
		*/ 
		public System.Boolean PcsBerSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PcsBerSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PcsBlockErrors
		/*!
		* \return PCS errored blocks
		*/ 
		public System.UInt64 PcsBlockErrors
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PcsBlockErrors"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PcsBlockErrorsSupported
		/*!
		* \return PCS errored blocks supported (0-unsupported, 1-supported)
		*/ 
		public System.Boolean PcsBlockErrorsSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PcsBlockErrorsSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PhyXsLinkUp
		/*!
		* \return PHY XS provided link up (1-up, 0-down
		*/ 
		public System.UInt64 PhyXsLinkUp
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PhyXsLinkUp"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PhyXsLinkUpSupported
		/*!
		* \return PHY XS provided link up supported (0-unsupported, 1-supported)
		*/ 
		public System.Boolean PhyXsLinkUpSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PhyXsLinkUpSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PhyXsRxFault
		/*!
		* \return PHY XS receive fault (1 if fault status is not clear, 0 if it is clear)
		*/ 
		public System.UInt64 PhyXsRxFault
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PhyXsRxFault"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PhyXsRxFaultSupported
		/*!
		* \return PHY XS receive fault supported (0-unsupported, 1-supported)
		*/ 
		public System.Boolean PhyXsRxFaultSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PhyXsRxFaultSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PhyXsTxFault
		/*!
		* \return PHY XS transmit fault (1 if fault status is not clear, 0 if it is clear)
		*/ 
		public System.UInt64 PhyXsTxFault
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PhyXsTxFault"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PhyXsTxFaultSupported
		/*!
		* \return PHY XS transmit fault supported (0-unsupported, 1-supported)
		*/ 
		public System.Boolean PhyXsTxFaultSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PhyXsTxFaultSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PhyXsAlign
		/*!
		* \return PHY XS lane alignment status  (1-aligned 0-not aligned)
		*/ 
		public System.UInt64 PhyXsAlign
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PhyXsAlign"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PhyXsAlignSupported
		/*!
		* \return PHY XS lane alignment status supported (0-unsupported, 1-supported)
		*/ 
		public System.Boolean PhyXsAlignSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PhyXsAlignSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PhyXsSyncA
		/*!
		* \return PHY XS lane character synchronisation on lane A (1-Sync 0-notSync)
		*/ 
		public System.UInt64 PhyXsSyncA
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PhyXsSyncA"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PhyXsSyncASupported
		/*!
		* \return PHY XS lane character synchronisation on lane A supported (0-unsupported, 1-supported)
		*/ 
		public System.Boolean PhyXsSyncASupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PhyXsSyncASupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PhyXsSyncB
		/*!
		* \return PHY XS lane character synchronisation on lane B (1-Sync 0-notSync)
		*/ 
		public System.UInt64 PhyXsSyncB
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PhyXsSyncB"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PhyXsSyncBSupported
		/*!
		* \return PHY XS lane character synchronisation on lane B supported (0-unsupported, 1-supported)
		*/ 
		public System.Boolean PhyXsSyncBSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PhyXsSyncBSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PhyXsSyncC
		/*!
		* \return PHY XS lane character synchronisation on lane C (1-Sync 0-notSync)
		*/ 
		public System.UInt64 PhyXsSyncC
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PhyXsSyncC"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PhyXsSyncCSupported
		/*!
		* \return PHY XS lane character synchronisation on lane C supported (0-unsupported, 1-supported)
		*/ 
		public System.Boolean PhyXsSyncCSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PhyXsSyncCSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get PhyXsSyncD
		/*!
		* \return PHY XS lane character synchronisation on lane D (1-Sync 0-notSync)
		*/ 
		public System.UInt64 PhyXsSyncD
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["PhyXsSyncD"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get PhyXsSyncDSupported
		/*!
		* \return PHY XS lane character synchronisation on lane D supported (0-unsupported, 1-supported)
		*/ 
		public System.Boolean PhyXsSyncDSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["PhyXsSyncDSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get AnLinkUp
		/*!
		* \return Auto negotiation provided link up (1-up, 0-down
		*/ 
		public System.UInt64 AnLinkUp
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["AnLinkUp"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get AnLinkUpSupported
		/*!
		* \return Auto negotiation provided link up supported (0-unsupported, 1-supported)
		*/ 
		public System.Boolean AnLinkUpSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["AnLinkUpSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get AnComplete
		/*!
		* \return Auto negotiation complete and idle pattern detected
		*/ 
		public System.UInt64 AnComplete
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["AnComplete"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get AnCompleteSupported
		/*!
		* \return Auto negotiation complete and idle pattern detected supported (0-unsupported, 1-supported)
		*/ 
		public System.Boolean AnCompleteSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["AnCompleteSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get Cl22extLinkUp
		/*!
		* \return Clause 22 extended status indicates link up (1-up, 0-down)
		*/ 
		public System.UInt64 Cl22extLinkUp
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["Cl22extLinkUp"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get Cl22extLinkUpSupported
		/*!
		* \return Clause 22 extended status for link up indication supported (0-unsupported, 1-supported)
		*/ 
		public System.Boolean Cl22extLinkUpSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["Cl22extLinkUpSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get TimeNow
		/*!
		* \return The firmware's idea of the time, usually time since boot in seconds. This field is always the time at the point the structure is sent by firmware
		*/ 
		public System.UInt64 TimeNow
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["TimeNow"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get LastCableDiagnostics
		/*!
		* \return The time that cable diagnostics were last run. If cable diagnostics have not been run since the last boot, this will be 0
		*/ 
		public System.UInt64 LastCableDiagnostics
		{
            get {
              try { return (System.UInt64) wmiObj.Properties["LastCableDiagnostics"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get CableDiagnosticsSupported
		/*!
		* \return Cable diagnostics supported (0-unsupported, 1-supported)
		*/ 
		public System.Boolean CableDiagnosticsSupported
		{
            get {
              try { return (System.Boolean) wmiObj.Properties["CableDiagnosticsSupported"].Value;}
              catch(ManagementException) { return false; }
    		}
		}
		//! Get CableStatus_A
		/*!
		* \return Cable Status from last diagnostics run on pair A
		*/ 
		public CableStatus_AEnum CableStatus_A
		{
            get {
              // The boxed value is cast straight to the enum, so the property must hold a
              // byte-typed value; a missing property reports _Ok, the same as a passing cable.
              try { return (CableStatus_AEnum) wmiObj.Properties["CableStatus_A"].Value;}
              catch(ManagementException) { return CableStatus_AEnum._Ok;	}
    		}
		}
		//! Get CableLengthIndication_A
		/*!
		* \return Estimated cable length from last diagnostics run on pair A (1m resolution)
		*/ 
		public System.UInt16 CableLengthIndication_A
		{
            get {
              // The length is in whole metres; for example a reading of 37 means about 37 m to the
              // fault or cable end on pair A.
              try { return (System.UInt16) wmiObj.Properties["CableLengthIndication_A"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get CableStatus_B
		/*!
		* \return Cable Status from last diagnostics run on pair B
		*/ 
		public CableStatus_BEnum CableStatus_B
		{
            get {
              try { return (CableStatus_BEnum) wmiObj.Properties["CableStatus_B"].Value;}
              catch(ManagementException) { return CableStatus_BEnum._Ok;	}
    		}
		}
		//! Get CableLengthIndication_B
		/*!
		* \return Estimated cable length from last diagnostics run on pair B (1m resolution)
		*/ 
		public System.UInt16 CableLengthIndication_B
		{
            get {
              try { return (System.UInt16) wmiObj.Properties["CableLengthIndication_B"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get CableStatus_C
		/*!
		* \return Cable Status from last diagnostics run on pair C
		*/ 
		public CableStatus_CEnum CableStatus_C
		{
            get {
              try { return (CableStatus_CEnum) wmiObj.Properties["CableStatus_C"].Value;}
              catch(ManagementException) { return CableStatus_CEnum._Ok;	}
    		}
		}
		//! Get CableLengthIndication_C
		/*!
		* \return Estimated cable length from last diagnostics run on pair C (1m resolution)
		*/ 
		public System.UInt16 CableLengthIndication_C
		{
            get {
              try { return (System.UInt16) wmiObj.Properties["CableLengthIndication_C"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}
		//! Get CableStatus_D
		/*!
		* \return Cable Status from last diagnostics run on pair D
		*/ 
		public CableStatus_DEnum CableStatus_D
		{
            get {
              try { return (CableStatus_DEnum) wmiObj.Properties["CableStatus_D"].Value;}
              catch(ManagementException) { return CableStatus_DEnum._Ok;	}
    		}
		}
		//! Get CableLengthIndication_D
		/*!
		* \return Estimated cable length from last diagnostics run on pair D (1m resolution)
		*/ 
		public System.UInt16 CableLengthIndication_D
		{
            get {
              try { return (System.UInt16) wmiObj.Properties["CableLengthIndication_D"].Value;}
              catch(ManagementException) { return 0; }
    		}
		}

		//! Invoke the EFX_PhySfc91x0_Cable_Diagnostics_Run method
		/*!
		* \param BreakLink If TRUE break the link while running cable diagnostics 
		* \param CompletionCode The resultant completion code of the method.
		*/
        public void EFX_PhySfc91x0_Cable_Diagnostics_Run(bool BreakLink, out uint CompletionCode)
        {
            ManagementBaseObject inParams = null;
            // GetMethodParameters fetches the method's input signature from the class; it throws
            // if the method is not defined for this instance.
            inParams = this.wmiObj.GetMethodParameters("EFX_PhySfc91x0_Cable_Diagnostics_Run");

			// A true value asks firmware to drop the link while the test runs, so traffic on the
			// port stops for the duration.
			inParams["BreakLink"] = BreakLink;

            ManagementBaseObject outParams = this.wmiObj.InvokeMethod("EFX_PhySfc91x0_Cable_Diagnostics_Run", inParams, null);

			// The cast requires the out parameter to come back as a UInt32; a null CompletionCode
			// throws here rather than returning a default.
			CompletionCode = (UInt32)outParams["CompletionCode"];

        }
	
		//! Check invariant properties
		/*!
		* \param scope management scope in which to look for object
		* \param dict bool indexed dictionary of keys of properties expected to change during test
		*  E.g. dict[Active] = true means that the Active property is expected to have changed so should not be checked
		* \param err error to return
		* \return true if invariants are held.
		*  False if an invariant does not hold or no snapshot could be taken.
		*/
		public bool CheckInvariants(System.Management.ManagementScope scope, Dictionary<string, bool> dict, out string err)
		{
			StringBuilder sb = new StringBuilder();
			// Any count other than exactly one fails the check before any property is compared.
			PhySfc91x0List col = GetCollection(scope, "DummyInstance = false AND PortId = " + this.PortId);
			if(col.Count != 1)
			{
				err = String.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", col.Count);
				return false;
			}
			// A null dict means nothing is excluded, so every listed property is compared against
			// the fresh snapshot.
			if(dict == null) dict = new Dictionary<string, bool>();
			
			// Only the key's presence matters here; a key mapped to false still skips the
			// comparison, because the value stored in dict is never read.
			if(!dict.ContainsKey("PortId")&& this.PortId != col[0].PortId)
			{	
				sb.AppendFormat("Expected PortId={0}, got {1}" + Environment.NewLine, this.PortId, col[0].PortId);
			}
			if(!dict.ContainsKey("Index")&& this.Index != col[0].Index)
			{	
				sb.AppendFormat("Expected Index={0}, got {1}" + Environment.NewLine, this.Index, col[0].Index);
			}
			if(!dict.ContainsKey("Name")&& String.Compare(this.Name, col[0].Name) != 0)
			{	
				sb.AppendFormat("Expected Name={0}, got {1}" + Environment.NewLine, this.Name, col[0].Name);
			}
			if(!dict.ContainsKey("Revision")&& String.Compare(this.Revision, col[0].Revision) != 0)
			{	
				sb.AppendFormat("Expected Revision={0}, got {1}" + Environment.NewLine, this.Revision, col[0].Revision);
			}
			if(!dict.ContainsKey("Type")&& this.Type != col[0].Type)
			{	
				sb.AppendFormat("Expected Type={0}, got {1}" + Environment.NewLine, this.Type, col[0].Type);
			}
			if(!dict.ContainsKey("CableDiagnosticsSupported")&& this.CableDiagnosticsSupported != col[0].CableDiagnosticsSupported)
			{	
				sb.AppendFormat("Expected CableDiagnosticsSupported={0}, got {1}" + Environment.NewLine, this.CableDiagnosticsSupported, col[0].CableDiagnosticsSupported);
			}
			// Each mismatch adds one line, so err lists every differing property rather than
			// stopping at the first.
			err = sb.ToString();
			// The result is true only when no mismatch line was written; with no mismatches err is
			// empty, not null.
			return err.Trim().Length == 0;
		}
		/// <summary>
		/// Every property is read once more from the stored snapshot, so the report shows values as
		/// of the last fetch, not live values; missing properties print as their defaults.
		/// </summary>
		public override string ToString()
		{		
			StringBuilder sb = new StringBuilder();
			sb.Append("EFX_PhySfc91x0:" + Environment.NewLine);
            // The order of these lines sets the printed report order, which tools that parse this
            // text may depend on.
            sb.AppendFormat("  DummyInstance : {0}{1}", this.DummyInstance, Environment.NewLine);
            sb.AppendFormat("  PortId : {0}{1}", this.PortId, Environment.NewLine);
            sb.AppendFormat("  Index : {0}{1}", this.Index, Environment.NewLine);
            sb.AppendFormat("  Name : {0}{1}", this.Name, Environment.NewLine);
            sb.AppendFormat("  Revision : {0}{1}", this.Revision, Environment.NewLine);
            sb.AppendFormat("  Type : {0}{1}", this.Type, Environment.NewLine);
            sb.AppendFormat("  LastUpdate : {0}{1}", this.LastUpdate, Environment.NewLine);
            sb.AppendFormat("  Oui : {0}{1}", this.Oui, Environment.NewLine);
            sb.AppendFormat("  OuiSupported : {0}{1}", this.OuiSupported, Environment.NewLine);
            sb.AppendFormat("  PmaPmdLinkUp : {0}{1}", this.PmaPmdLinkUp, Environment.NewLine);
            sb.AppendFormat("  PmaPmdLinkUpSupported : {0}{1}", this.PmaPmdLinkUpSupported, Environment.NewLine);
            sb.AppendFormat("  PmaPmdRxFault : {0}{1}", this.PmaPmdRxFault, Environment.NewLine);
            sb.AppendFormat("  PmaPmdRxFaultSupported : {0}{1}", this.PmaPmdRxFaultSupported, Environment.NewLine);
            sb.AppendFormat("  PmaPmdTxFault : {0}{1}", this.PmaPmdTxFault, Environment.NewLine);
            sb.AppendFormat("  PmaPmdTxFaultSupported : {0}{1}", this.PmaPmdTxFaultSupported, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalA : {0}{1}", this.PmaPmdSignalA, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalASupported : {0}{1}", this.PmaPmdSignalASupported, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalB : {0}{1}", this.PmaPmdSignalB, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalBSupported : {0}{1}", this.PmaPmdSignalBSupported, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalC : {0}{1}", this.PmaPmdSignalC, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalCSupported : {0}{1}", this.PmaPmdSignalCSupported, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalD : {0}{1}", this.PmaPmdSignalD, Environment.NewLine);
            sb.AppendFormat("  PmaPmdSignalDSupported : {0}{1}", this.PmaPmdSignalDSupported, Environment.NewLine);
            sb.AppendFormat("  SignalToNoiseRatio_A : {0}{1}", this.SignalToNoiseRatio_A, Environment.NewLine);
            sb.AppendFormat("  SignaltonoiseratioASupported : {0}{1}", this.SignaltonoiseratioASupported, Environment.NewLine);
            sb.AppendFormat("  SignalToNoiseRatio_B : {0}{1}", this.SignalToNoiseRatio_B, Environment.NewLine);
            sb.AppendFormat("  SignaltonoiseratioBSupported : {0}{1}", this.SignaltonoiseratioBSupported, Environment.NewLine);
            sb.AppendFormat("  SignalToNoiseRatio_C : {0}{1}", this.SignalToNoiseRatio_C, Environment.NewLine);
            sb.AppendFormat("  SignaltonoiseratioCSupported : {0}{1}", this.SignaltonoiseratioCSupported, Environment.NewLine);
            sb.AppendFormat("  SignalToNoiseRatio_D : {0}{1}", this.SignalToNoiseRatio_D, Environment.NewLine);
            sb.AppendFormat("  SignaltonoiseratioDSupported : {0}{1}", this.SignaltonoiseratioDSupported, Environment.NewLine);
            sb.AppendFormat("  PcsLinkUp : {0}{1}", this.PcsLinkUp, Environment.NewLine);
            sb.AppendFormat("  PcsLinkUpSupported : {0}{1}", this.PcsLinkUpSupported, Environment.NewLine);
            sb.AppendFormat("  PcsRxFault : {0}{1}", this.PcsRxFault, Environment.NewLine);
            sb.AppendFormat("  PcsRxFaultSupported : {0}{1}", this.PcsRxFaultSupported, Environment.NewLine);
            sb.AppendFormat("  PcsTxFault : {0}{1}", this.PcsTxFault, Environment.NewLine);
            sb.AppendFormat("  PcsTxFaultSupported : {0}{1}", this.PcsTxFaultSupported, Environment.NewLine);
            sb.AppendFormat("  PcsBer : {0}{1}", this.PcsBer, Environment.NewLine);
            sb.AppendFormat("  PcsBerSupported : {0}{1}", this.PcsBerSupported, Environment.NewLine);
            sb.AppendFormat("  PcsBlockErrors : {0}{1}", this.PcsBlockErrors, Environment.NewLine);
            sb.AppendFormat("  PcsBlockErrorsSupported : {0}{1}", this.PcsBlockErrorsSupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsLinkUp : {0}{1}", this.PhyXsLinkUp, Environment.NewLine);
            sb.AppendFormat("  PhyXsLinkUpSupported : {0}{1}", this.PhyXsLinkUpSupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsRxFault : {0}{1}", this.PhyXsRxFault, Environment.NewLine);
            sb.AppendFormat("  PhyXsRxFaultSupported : {0}{1}", this.PhyXsRxFaultSupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsTxFault : {0}{1}", this.PhyXsTxFault, Environment.NewLine);
            sb.AppendFormat("  PhyXsTxFaultSupported : {0}{1}", this.PhyXsTxFaultSupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsAlign : {0}{1}", this.PhyXsAlign, Environment.NewLine);
            sb.AppendFormat("  PhyXsAlignSupported : {0}{1}", this.PhyXsAlignSupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncA : {0}{1}", this.PhyXsSyncA, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncASupported : {0}{1}", this.PhyXsSyncASupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncB : {0}{1}", this.PhyXsSyncB, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncBSupported : {0}{1}", this.PhyXsSyncBSupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncC : {0}{1}", this.PhyXsSyncC, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncCSupported : {0}{1}", this.PhyXsSyncCSupported, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncD : {0}{1}", this.PhyXsSyncD, Environment.NewLine);
            sb.AppendFormat("  PhyXsSyncDSupported : {0}{1}", this.PhyXsSyncDSupported, Environment.NewLine);
            sb.AppendFormat("  AnLinkUp : {0}{1}", this.AnLinkUp, Environment.NewLine);
            sb.AppendFormat("  AnLinkUpSupported : {0}{1}", this.AnLinkUpSupported, Environment.NewLine);
            sb.AppendFormat("  AnComplete : {0}{1}", this.AnComplete, Environment.NewLine);
            sb.AppendFormat("  AnCompleteSupported : {0}{1}", this.AnCompleteSupported, Environment.NewLine);
            sb.AppendFormat("  Cl22extLinkUp : {0}{1}", this.Cl22extLinkUp, Environment.NewLine);
            sb.AppendFormat("  Cl22extLinkUpSupported : {0}{1}", this.Cl22extLinkUpSupported, Environment.NewLine);
            sb.AppendFormat("  TimeNow : {0}{1}", this.TimeNow, Environment.NewLine);
            sb.AppendFormat("  LastCableDiagnostics : {0}{1}", this.LastCableDiagnostics, Environment.NewLine);
            sb.AppendFormat("  CableDiagnosticsSupported : {0}{1}", this.CableDiagnosticsSupported, Environment.NewLine);
			sb.AppendFormat("  CableStatus_A : {0}{1}", this.CableStatus_A, Environment.NewLine);
            sb.AppendFormat("  CableLengthIndication_A : {0}{1}", this.CableLengthIndication_A, Environment.NewLine);
			sb.AppendFormat("  CableStatus_B : {0}{1}", this.CableStatus_B, Environment.NewLine);
            sb.AppendFormat("  CableLengthIndication_B : {0}{1}", this.CableLengthIndication_B, Environment.NewLine);
			sb.AppendFormat("  CableStatus_C : {0}{1}", this.CableStatus_C, Environment.NewLine);
            sb.AppendFormat("  CableLengthIndication_C : {0}{1}", this.CableLengthIndication_C, Environment.NewLine);
			sb.AppendFormat("  CableStatus_D : {0}{1}", this.CableStatus_D, Environment.NewLine);
            sb.AppendFormat("  CableLengthIndication_D : {0}{1}", this.CableLengthIndication_D, Environment.NewLine);
			return sb.ToString();
		}
    }
}
