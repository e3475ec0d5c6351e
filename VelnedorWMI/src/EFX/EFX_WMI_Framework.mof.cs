/*
 * Wraps instances of the EFX_PhySfc90x0 WMI class, read through System.Management, as typed .NET
 * objects. The static query methods run a WQL condition through the QueryWMI helper and build one
 * wrapper per returned ManagementObject. GetCollection and GetArrayList gather every match into a
 * list, while GetExactlyOne and GetLatestOne insist on exactly one match for a PortId and return
 * null otherwise. Each wrapper keeps its ManagementObject in the wmiObj field, set only through
 * SetWmiObject, and every property getter reads one named WMI property from it, mapping a
 * ManagementException to zero, false, an empty string or _Ok. The cable diagnostic is invoked as a
 * WMI method on the same object, and CheckInvariants and ToString are built on the getters.
 */
namespace Velnedor.WMI.EFX
{
    using System;
    using System.Collections;
    using System.Management;

    // @EfxWmiClass=(CLASS, EFX_PhySfc90x0, EfxPhy, NULL)
    public class EFX_PhySfc90x0 : EFX
    {

        #region Constants
        /// <summary>
        /// This is the maximum character length declared for Name.
        /// </summary>
        public const int Name_MaxLength = 128;
        #endregion

        #region Constants
        /// <summary>
        /// This is the maximum character length declared for Revision.
        /// </summary>
        public const int Revision_MaxLength = 128;
        #endregion

        #region EFX_PhySfc90x0.CableStatus_A
        /// <summary>
        /// The four cable-status enums share identical values 0 to 5. Each property casts to its
        /// own enum type, so the values must stay in step with the provider.
        /// </summary>
        public enum CableStatus_AEnum : byte
        {
            /// <summary>
            /// Zero is also the value the CableStatus_A getter returns when reading the property
            /// throws a ManagementException, so renumbering _Ok would change what a failed read
            /// reports.
            /// </summary>
            _Ok=0,
            /// <summary>
            /// Values 1 to 5 are reported only when the provider sends them; this class never
            /// produces them on its own.
            /// </summary>
            _Invalid=1,
            _Open=2,
            _Intrapairshort=3,
            _Interpairshort=4,
            /// <summary>
            /// _Busy is the highest named value, so ToString prints a bare number for any status
            /// above 5.
            /// </summary>
            _Busy=5,
        };
        #endregion

        #region EFX_PhySfc90x0.CableStatus_B
        /// <summary>
        /// Pair B uses its own type with the same names and values as CableStatus_AEnum, so a pair
        /// A status cannot be compared with or assigned to a pair B status without a cast.
        /// </summary>
        public enum CableStatus_BEnum : byte
        {
            /// <summary>
            /// _Ok is also the fallback of the CableStatus_B getter when a ManagementException is
            /// caught.
            /// </summary>
            _Ok=0,
            _Invalid=1,
            _Open=2,
            _Intrapairshort=3,
            _Interpairshort=4,
            /// <summary>
            /// A value added after _Busy here but not in the other three enums would make pair B
            /// print a name where the other pairs print a number.
            /// </summary>
            _Busy=5,
        };
        #endregion

        #region EFX_PhySfc90x0.CableStatus_C
        /// <summary>
        /// Pair C gets a distinct type with the same six values; ToString prints member names from
        /// whichever enum type the getter returns.
        /// </summary>
        public enum CableStatus_CEnum : byte
        {
            /// <summary>
            /// _Ok is also the fallback of the CableStatus_C getter when a ManagementException is
            /// caught.
            /// </summary>
            _Ok=0,
            _Invalid=1,
            _Open=2,
            _Intrapairshort=3,
            _Interpairshort=4,
            _Busy=5,
        };
        #endregion

        #region EFX_PhySfc90x0.CableStatus_D
        /// <summary>
        /// Pair D gets a distinct type kept value for value equal to the other three enums.
        /// </summary>
        public enum CableStatus_DEnum : byte
        {
            /// <summary>
            /// _Ok is also the fallback of the CableStatus_D getter when a ManagementException is
            /// caught.
            /// </summary>
            _Ok=0,
            _Invalid=1,
            _Open=2,
            _Intrapairshort=3,
            _Interpairshort=4,
            _Busy=5,
        };
        #endregion

        #region Constructors
        // co@EfxWmiClass=(CONSTRUCTOR)
        public EFX_PhySfc90x0(System.Management.ManagementObject mo)
        {
            // This constructor runs the base type's parameterless constructor before this call, so
            // no PropertyAccessHandler reaches the base. A null mo throws ArgumentNullException
            // only after the base constructor has run.
            SetWmiObject(mo);
        }
        // co@EfxWmiClass=(CONSTRUCTOR)
        public EFX_PhySfc90x0(System.Management.ManagementObject mo, PropertyAccessHandler handler)
            : base(handler)
        {
            // The handler goes to the base constructor first, and only then is mo checked, so a
            // null mo still throws ArgumentNullException from this constructor.
            SetWmiObject(mo);
        }
        #endregion

        /// <summary>
        /// The wrapper holds the live management object, and every property read goes through it.
        /// Replacing it retargets all later reads.
        /// </summary>
        public void SetWmiObject(System.Management.ManagementObject mo)
        {
            // A null object is rejected here, so every property accessor can assume wmiObj is set.
            if (mo == null)
            {
                // The name "mo" matches the parameter of SetWmiObject and of both constructors, so
                // the exception names the argument whichever of them was the caller.
                throw new System.ArgumentNullException("mo");
            }
            // The previous object, if any, is dropped here; nothing in this method disposes it or
            // copies values across from it.
            this.wmiObj = mo;
        }

        #region Collection retrieve methods.

        #region EFX_PhySfc90x0.GetCollection(System.Management.ManagementScope, string, QueryExceptionHandler)
        // me@EfxWmiClass=(METHOD, GETCOLLECTION)
        public static PhySfc90x0List GetCollection(System.Management.ManagementScope scope, string filter, QueryExceptionHandler
            exHandler)
        {
            // The list is created before the try block, so the catch can return whatever was added
            // before the failure. The result may therefore be partial, never null.
            PhySfc90x0List list = new PhySfc90x0List();
            // The filter default, the query call, enumeration of the results and the building of
            // each wrapper all sit inside this try.
            try
            {
                // A null filter hides dummy instances. A caller-supplied filter replaces this
                // default entirely, so dummies are included unless the filter excludes them
                // itself.
                if (filter == null)
                {
                    // Only null triggers this default. An empty string is not null, so it skips
                    // the default and reaches QueryWMI as an empty condition.
                    filter = "DummyInstance = false";
                }
                // QueryWMI receives the class name and the condition separately. The SELECT text
                // built in the catch below mirrors this pair only for the error report.
                System.Management.ManagementObjectCollection moc = QueryWMI(scope, "EFX_PhySfc90x0", filter, exHandler);
                // A null collection is treated as no results, giving an empty list rather than a
                // reported error.
                if (moc != null)
                {
                    // Enumerating the collection can itself throw. Wrappers added before that
                    // point stay in the list, which the catch then returns.
                    foreach (System.Management.ManagementObject mo in moc)
                    {
                        // Each wrapper is built with the one-argument constructor, so no
                        // PropertyAccessHandler is passed to the base.
                        list.Add(new EFX_PhySfc90x0(mo));
                    }
                }
                // On success the list holds one wrapper per returned object, in the order the
                // collection yields them, with no removal of duplicate PortId values.
                return list;
            }
            catch (System.Exception ex)
            {
                // Without a handler the exception is swallowed and the list gathered so far is
                // returned.
                if (exHandler != null)
                {
                    // The reported text rebuilds the query from the filter as it stands after the
                    // null default was applied.
                    DoException(exHandler, ex, "SELECT * FROM EFX_PhySfc90x0 WHERE " + filter, "from {0}", scope.Path.Path);
                }
                // The same list object is returned on both paths, so without a handler a caller
                // cannot tell a failed query from a short result.
                return list;
            }
        }
        #endregion

        #region EFX_PhySfc90x0.GetCollection(System.Management.ManagementScope, string)
        // me@EfxWmiClass=(METHOD, GETCOLLECTION)
        public static PhySfc90x0List GetCollection(System.Management.ManagementScope scope, string filter)
        {
            // The overload without a handler silently returns a partial or empty list on failure.
            return GetCollection(scope, filter, null);
        }
        #endregion

        #region EFX_PhySfc90x0.GetArrayList(System.Management.ManagementScope, string)
        // me@EfxWmiClass=(METHOD, GETARRAYLIST)
        public static System.Collections.ArrayList GetArrayList(System.Management.ManagementScope scope, string filter)
        {
            // Unlike GetCollection, nothing here catches exceptions, so query and enumeration
            // errors reach the caller.
            System.Collections.ArrayList result = new System.Collections.ArrayList();
            // This null check and default mirror those in GetCollection, so both methods select
            // the same objects for the same filter argument.
            if (filter == null)
            {
                // Passing any explicit filter, including an empty string, turns this default off.
                filter = "DummyInstance = false";
            }
            // A null handler is passed, so failures inside QueryWMI are not reported through a
            // handler.
            System.Management.ManagementObjectCollection moc = QueryWMI(scope, "EFX_PhySfc90x0", filter, null);
            // A null collection yields an empty ArrayList, the same as a query with no matches.
            if (moc != null)
            {
                // The loop variable is typed ManagementObject, so each element is cast from
                // ManagementBaseObject as it is enumerated.
                foreach (System.Management.ManagementObject mo in moc)
                {
                    // The ArrayList is untyped, so callers must cast each element back to
                    // EFX_PhySfc90x0. Like GetCollection, each element gets no
                    // PropertyAccessHandler.
                    result.Add(new EFX_PhySfc90x0(mo));
                }
            }
            // The result is never null. It is empty when nothing matched or QueryWMI returned
            // null.
            return result;
        }
        #endregion

        #endregion
        #region EFX_PhySfc90x0.GetCollection(System.Management.ManagementScope)
        // me@EfxWmiClass=(METHOD, GETCOLLECTION2)
        public static PhySfc90x0List GetCollection(System.Management.ManagementScope scope)
        {
            // A null filter selects the default "DummyInstance = false".
            return GetCollection(scope, null);
        }
        #endregion

        #region Exactly one retrieval methods

        #region EFX_PhySfc90x0.GetExactlyOne(System.Management.ManagementScope, ulong, QueryExceptionHandler)
        // me@EfxWmiClass=(METHOD, GETEXACTLYONE)
        public static EFX_PhySfc90x0 GetExactlyOne(System.Management.ManagementScope scope, ulong PortId, QueryExceptionHandler exHandler)
        {
            // The query always adds "DummyInstance = false", so dummy instances never match here.
            // The PortId is inserted as a decimal number.
            System.Management.ManagementObjectCollection moc = QueryWMI(scope, "EFX_PhySfc90x0",
                "DummyInstance = false AND " + "PortId = " + PortId.ToString(), exHandler);
            // QueryWMI is called above, before this try, so anything it throws leaves this method
            // without passing through the catch below.
            try
            {
                // A null collection is reported as "No records returned" and handled like a port
                // that does not exist.
                if (moc == null)
                {
                    if (exHandler != null)
                    {
                        // The query text in this report is rebuilt by concatenation, so it matches
                        // the condition sent to QueryWMI only while the two are edited together.
                        exHandler(new System.Exception("No records returned"), "SELECT * FROM EFX_PhySfc90x0 WHERE " + "DummyInstance = false AND " + "PortId = " + PortId.ToString());
                    }
                    // Null is returned whether or not a handler was given.
                    return null;
                }
                else
                {
                    // Both zero and several matching records are reported through exHandler, and
                    // null is returned. A caller therefore cannot tell "not found" from
                    // "ambiguous" except by the message.
                    if (moc.Count != 1)
                    {
                        // Without a handler the count is reported nowhere, and the caller gets
                        // only null.
                        if (exHandler != null)
                        {
                            // For example, two matching records produce the message "2 records
                            // returned" together with the rebuilt query text.
                            exHandler(new System.Exception(String.Format("{0} records returned",
                                moc.Count)), "SELECT * FROM EFX_PhySfc90x0 WHERE " + "DummyInstance = false AND " + "PortId = " + PortId.ToString());
                        }
                        // Returning here builds no wrapper, so none of the matched objects is
                        // kept.
                        return null;
                    }
                    // The count is exactly one at this point, so the loop returns on its first
                    // pass.
                    foreach (System.Management.ManagementObject mo in moc)
                    {
                        // The wrapper is built with the one-argument constructor, so it carries no
                        // PropertyAccessHandler even when exHandler was supplied.
                        return new EFX_PhySfc90x0(mo);
                    }
                }
                // This is reached only if enumeration yields nothing despite a count of one.
                return null; // To please compiler
            }
            catch (System.Exception ex)
            {
                // Query failures and failures while enumerating both end here. Without a handler
                // they are swallowed, and the caller sees only null.
                if (exHandler != null)
                {
                    // GetCollection passes a "from {0}" format and the path separately, while this
                    // call passes an already joined " from " string with no format argument.
                    DoException(exHandler, ex,
                        "SELECT * FROM EFX_PhySfc90x0 WHERE " + "DummyInstance = false AND " + "PortId = " + PortId.ToString(),
                        " from " + scope.Path.Path);
                }
                // Every failure path in this method ends in null, so without a handler null is the
                // only sign of failure.
                return null;
            }
        }
        #endregion

        #region EFX_PhySfc90x0.GetLatestOne(System.Management.ManagementScope, QueryExceptionHandler)
        // me@EfxWmiClass=(METHOD, GETLATEST)
        public EFX_PhySfc90x0 GetLatestOne(System.Management.ManagementScope scope, QueryExceptionHandler exHandler)
        {
            // This uses this instance's own PortId to fetch a fresh object for the same port. The
            // current object is left unchanged and a new wrapper is returned.
            System.Management.ManagementObjectCollection moc = QueryWMI(scope, "EFX_PhySfc90x0",
                "DummyInstance = false AND " + "PortId = " + PortId.ToString(), exHandler);
            // The PortId in the query above is read from wmiObj before this try. If that read hit
            // a ManagementException, the query asks for port 0 instead.
            try
            {
                // Null handling is the same as in GetExactlyOne: report through the handler, if
                // any, and return null.
                if (moc == null)
                {
                    if (exHandler != null)
                    {
                        // The message reads PortId again from wmiObj to rebuild the query text.
                        exHandler(new System.Exception("No records returned"), "SELECT * FROM EFX_PhySfc90x0 WHERE " + "DummyInstance = false AND " + "PortId = " + PortId.ToString());
                    }
                    // The current wrapper is left unchanged on this path as on every other.
                    return null;
                }
                else
                {
                    // As in GetExactlyOne, any count other than one gives null and a report
                    // through exHandler.
                    if (moc.Count != 1)
                    {
                        // With a handler, zero matches and several matches are each reported once
                        // before null is returned.
                        if (exHandler != null)
                        {
                            // For example, a port that no longer exists gives the message "0
                            // records returned".
                            exHandler(new System.Exception(String.Format("{0} records returned",
                                moc.Count)), "SELECT * FROM EFX_PhySfc90x0 WHERE " + "DummyInstance = false AND " + "PortId = " + PortId.ToString());
                        }
                        // After a null return this wrapper still holds its own ManagementObject,
                        // so its getters keep answering from it.
                        return null;
                    }
                    // Count is one here, so the loop body runs at most once.
                    foreach (System.Management.ManagementObject mo in moc)
                    {
                        // The new wrapper is independent of this one; a caller wanting the fresh
                        // values must use the returned object.
                        return new EFX_PhySfc90x0(mo);
                    }
                }
                // Reached only when the count was one but enumeration yielded no element.
                return null; // To please compiler
            }
            catch (System.Exception ex)
            {
                // Without a handler the exception ends here and the caller gets null.
                if (exHandler != null)
                {
                    // The report has the same layout as in GetExactlyOne, so failures of both
                    // methods look alike to the handler.
                    DoException(exHandler, ex,
                        "SELECT * FROM EFX_PhySfc90x0 WHERE " + "DummyInstance = false AND " + "PortId = " + PortId.ToString(),
                        " from " + scope.Path.Path);
                }
                // A null result here says nothing about which of the failure paths was taken.
                return null;
            }
        }
        #endregion

        #endregion

        #region Property accessor methods

        /// <summary>
        /// Neither ToString nor CheckInvariants reads Active, so this getter is the only way the
        /// value leaves the class.
        /// </summary>
        public bool Active
        {
            // p[@EfxWmiClass=(PROPERTY, Bool, BOOL)]
            get
            {
                try
                {
                    // Only ManagementException falls back to the default value. A null or
                    // differently typed property value throws from the cast instead.
                    return (bool)wmiObj.Properties["Active"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    // This false cannot be told apart from a real false value.
                    return false;
                }
            }
        }

        /// <summary>
        /// Neither CheckInvariants nor ToString reads InstanceName.
        /// </summary>
        public string InstanceName
        {
            // p[@EfxWmiClass=(PROPERTY, String, STRING)]
            get
            {
                try
                {
                    // Casting a null value to string gives null without throwing, so this getter
                    // can return null as well as text, while a ManagementException gives
                    // string.Empty.
                    return (string)wmiObj.Properties["InstanceName"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// The query methods filter on this same WMI property, so wrappers from the default filter
        /// or from GetExactlyOne report false here; a caller-supplied filter can let true values
        /// through.
        /// </summary>
        public bool DummyInstance
        {
            // p[@EfxWmiClass=(PROPERTY, DummyInstance, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["DummyInstance"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// GetLatestOne and CheckInvariants both build their query from this value, so a failed
        /// read here makes them query for port 0.
        /// </summary>
        public ulong PortId
        {
            // p[@EfxWmiClass=(PROPERTY, PortId, UINT64)]
            get
            {
                // The cast unboxes, so the boxed value must be a UInt64; any other boxed type
                // throws InvalidCastException, which the catch does not handle.
                try
                {
                    // A read failure yields 0, so a zero PortId may mean either a real port 0 or a
                    // failed read.
                    return (ulong)wmiObj.Properties["PortId"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Index is one of the six properties CheckInvariants compares against a fresh query.
        /// </summary>
        public uint Index
        {
            // p[@EfxWmiClass=(PROPERTY, Index, UINT32)]
            get
            {
                try
                {
                    // The boxed value must be a UInt32 for this unboxing cast to succeed.
                    return (uint)wmiObj.Properties["Index"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Name_MaxLength declares 128 characters, but this getter neither checks nor trims the
        /// length.
        /// </summary>
        public string Name
        {
            // p[@EfxWmiClass=(PROPERTY, Name, CHAR16)]
            get
            {
                try
                {
                    // Like InstanceName, a null property value passes through the string cast and
                    // returns null.
                    return (string)wmiObj.Properties["Name"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Revision_MaxLength also declares 128 characters, which this getter does not enforce.
        /// </summary>
        public string Revision
        {
            // p[@EfxWmiClass=(PROPERTY, Revision, CHAR16)]
            get
            {
                try
                {
                    // A null value comes back as null, while only a ManagementException yields
                    // string.Empty.
                    return (string)wmiObj.Properties["Revision"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Type is returned as a plain uint; no enum in this class maps its values.
        /// </summary>
        public uint Type
        {
            // p[@EfxWmiClass=(PROPERTY, Type, UINT32)]
            get
            {
                try
                {
                    return (uint)wmiObj.Properties["Type"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// LastUpdate is returned as a raw 64-bit value; this class does not convert it to a date
        /// or time.
        /// </summary>
        public ulong LastUpdate
        {
            // p[@EfxWmiClass=(PROPERTY, LastUpdate, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["LastUpdate"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Oui is read without checking OuiSupported, so a 0 here can come from a real zero, an
        /// unsupported field or a failed read.
        /// </summary>
        public ulong Oui
        {
            // p[@EfxWmiClass=(PROPERTY, Oui, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["Oui"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Each Supported flag is read on its own, separately from its value property, and a
        /// ManagementException gives false.
        /// </summary>
        public bool OuiSupported
        {
            // p[@EfxWmiClass=(PROPERTY, OuiSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["OuiSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The link state is returned as a raw ulong; nothing here treats a nonzero value as up or
        /// down.
        /// </summary>
        public ulong PmaPmdLinkUp
        {
            // p[@EfxWmiClass=(PROPERTY, PmaPmdLinkUp, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PmaPmdLinkUp"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// This flag and PmaPmdLinkUp are separate property reads, so they can disagree if one read
        /// fails.
        /// </summary>
        public bool PmaPmdLinkUpSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PmaPmdLinkUpSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PmaPmdLinkUpSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The fault value is returned whether or not PmaPmdRxFaultSupported is true.
        /// </summary>
        public ulong PmaPmdRxFault
        {
            // p[@EfxWmiClass=(PROPERTY, PmaPmdRxFault, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PmaPmdRxFault"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PmaPmdRxFaultSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PmaPmdRxFaultSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PmaPmdRxFaultSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Read the same way as PmaPmdRxFault, with 0 on a ManagementException.
        /// </summary>
        public ulong PmaPmdTxFault
        {
            // p[@EfxWmiClass=(PROPERTY, PmaPmdTxFault, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PmaPmdTxFault"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PmaPmdTxFaultSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PmaPmdTxFaultSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PmaPmdTxFaultSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The four signal getters A to D read four separate WMI properties with identical
        /// handling.
        /// </summary>
        public ulong PmaPmdSignalA
        {
            // p[@EfxWmiClass=(PROPERTY, PmaPmdSignalA, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PmaPmdSignalA"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Pairs with PmaPmdSignalA; a failed read of either leaves the other unaffected.
        /// </summary>
        public bool PmaPmdSignalASupported
        {
            // p[@EfxWmiClass=(PROPERTY, PmaPmdSignalASupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PmaPmdSignalASupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        public ulong PmaPmdSignalB
        {
            // p[@EfxWmiClass=(PROPERTY, PmaPmdSignalB, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PmaPmdSignalB"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PmaPmdSignalBSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PmaPmdSignalBSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PmaPmdSignalBSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        public ulong PmaPmdSignalC
        {
            // p[@EfxWmiClass=(PROPERTY, PmaPmdSignalC, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PmaPmdSignalC"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PmaPmdSignalCSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PmaPmdSignalCSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PmaPmdSignalCSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        public ulong PmaPmdSignalD
        {
            // p[@EfxWmiClass=(PROPERTY, PmaPmdSignalD, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PmaPmdSignalD"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PmaPmdSignalDSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PmaPmdSignalDSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PmaPmdSignalDSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Signed 16-bit, so negative readings pass through unchanged. A failed read gives 0, which
        /// is also a possible real reading.
        /// </summary>
        public short SignalToNoiseRatio_A
        {
            // p[@EfxWmiClass=(PROPERTY, SignalToNoiseRatio_A, SINT16)]
            get
            {
                try
                {
                    // Any boxed type other than Int16, including a wider integer, makes this cast
                    // throw InvalidCastException, which the catch does not handle.
                    return (short)wmiObj.Properties["SignalToNoiseRatio_A"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Each of the four signal-to-noise flags pairs with the SignalToNoiseRatio getter of the
        /// same letter.
        /// </summary>
        public bool SignaltonoiseratioASupported
        {
            // p[@EfxWmiClass=(PROPERTY, SignaltonoiseratioASupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["SignaltonoiseratioASupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Same handling as pair A: an Int16 unboxing cast with 0 on a ManagementException.
        /// </summary>
        public short SignalToNoiseRatio_B
        {
            // p[@EfxWmiClass=(PROPERTY, SignalToNoiseRatio_B, SINT16)]
            get
            {
                try
                {
                    return (short)wmiObj.Properties["SignalToNoiseRatio_B"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool SignaltonoiseratioBSupported
        {
            // p[@EfxWmiClass=(PROPERTY, SignaltonoiseratioBSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["SignaltonoiseratioBSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Same handling as pair A, reading the pair C property.
        /// </summary>
        public short SignalToNoiseRatio_C
        {
            // p[@EfxWmiClass=(PROPERTY, SignalToNoiseRatio_C, SINT16)]
            get
            {
                try
                {
                    return (short)wmiObj.Properties["SignalToNoiseRatio_C"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool SignaltonoiseratioCSupported
        {
            // p[@EfxWmiClass=(PROPERTY, SignaltonoiseratioCSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["SignaltonoiseratioCSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Same handling as pair A, reading the pair D property.
        /// </summary>
        public short SignalToNoiseRatio_D
        {
            // p[@EfxWmiClass=(PROPERTY, SignalToNoiseRatio_D, SINT16)]
            get
            {
                try
                {
                    return (short)wmiObj.Properties["SignalToNoiseRatio_D"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool SignaltonoiseratioDSupported
        {
            // p[@EfxWmiClass=(PROPERTY, SignaltonoiseratioDSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["SignaltonoiseratioDSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The PCS getters below follow the PMA/PMD pattern: each ulong value has a bool flag read
        /// separately from its own property.
        /// </summary>
        public ulong PcsLinkUp
        {
            // p[@EfxWmiClass=(PROPERTY, PcsLinkUp, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PcsLinkUp"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PcsLinkUpSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PcsLinkUpSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PcsLinkUpSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Returned as a raw ulong, with 0 on a ManagementException.
        /// </summary>
        public ulong PcsRxFault
        {
            // p[@EfxWmiClass=(PROPERTY, PcsRxFault, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PcsRxFault"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PcsRxFaultSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PcsRxFaultSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PcsRxFaultSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        public ulong PcsTxFault
        {
            // p[@EfxWmiClass=(PROPERTY, PcsTxFault, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PcsTxFault"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PcsTxFaultSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PcsTxFaultSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PcsTxFaultSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// PcsBer is returned as a raw ulong; any scaling is left to the caller.
        /// </summary>
        public ulong PcsBer
        {
            // p[@EfxWmiClass=(PROPERTY, PcsBer, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PcsBer"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PcsBerSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PcsBerSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PcsBerSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// PcsBlockErrors is returned unchanged, so callers comparing two readings must take the
        /// difference themselves.
        /// </summary>
        public ulong PcsBlockErrors
        {
            // p[@EfxWmiClass=(PROPERTY, PcsBlockErrors, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PcsBlockErrors"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PcsBlockErrorsSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PcsBlockErrorsSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PcsBlockErrorsSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The PhyXs getters repeat the same value-and-flag pattern for their own properties.
        /// </summary>
        public ulong PhyXsLinkUp
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsLinkUp, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PhyXsLinkUp"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PhyXsLinkUpSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsLinkUpSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PhyXsLinkUpSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        public ulong PhyXsRxFault
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsRxFault, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PhyXsRxFault"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PhyXsRxFaultSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsRxFaultSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PhyXsRxFaultSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        public ulong PhyXsTxFault
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsTxFault, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PhyXsTxFault"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PhyXsTxFaultSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsTxFaultSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PhyXsTxFaultSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// PhyXsAlign is returned as a raw ulong, with 0 on a ManagementException.
        /// </summary>
        public ulong PhyXsAlign
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsAlign, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PhyXsAlign"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PhyXsAlignSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsAlignSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PhyXsAlignSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The four PhyXsSync getters A to D read four separate properties with identical handling.
        /// </summary>
        public ulong PhyXsSyncA
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsSyncA, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PhyXsSyncA"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PhyXsSyncASupported
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsSyncASupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PhyXsSyncASupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        public ulong PhyXsSyncB
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsSyncB, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PhyXsSyncB"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PhyXsSyncBSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsSyncBSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PhyXsSyncBSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        public ulong PhyXsSyncC
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsSyncC, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PhyXsSyncC"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PhyXsSyncCSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsSyncCSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PhyXsSyncCSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        public ulong PhyXsSyncD
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsSyncD, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["PhyXsSyncD"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool PhyXsSyncDSupported
        {
            // p[@EfxWmiClass=(PROPERTY, PhyXsSyncDSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["PhyXsSyncDSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The An getters follow the same pattern, each with its own Supported flag.
        /// </summary>
        public ulong AnLinkUp
        {
            // p[@EfxWmiClass=(PROPERTY, AnLinkUp, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["AnLinkUp"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool AnLinkUpSupported
        {
            // p[@EfxWmiClass=(PROPERTY, AnLinkUpSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["AnLinkUpSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// AnComplete is a raw ulong; nothing here interprets it as a bool.
        /// </summary>
        public ulong AnComplete
        {
            // p[@EfxWmiClass=(PROPERTY, AnComplete, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["AnComplete"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool AnCompleteSupported
        {
            // p[@EfxWmiClass=(PROPERTY, AnCompleteSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["AnCompleteSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Cl22extLinkUp is read the same way as the other link values, with 0 on failure.
        /// </summary>
        public ulong Cl22extLinkUp
        {
            // p[@EfxWmiClass=(PROPERTY, Cl22extLinkUp, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["Cl22extLinkUp"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        public bool Cl22extLinkUpSupported
        {
            // p[@EfxWmiClass=(PROPERTY, Cl22extLinkUpSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["Cl22extLinkUpSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        public ulong TimeNow
        {
            // p[@EfxWmiClass=(PROPERTY, TimeNow, UINT64)]
            get
            {
                try
                {
                    // TimeNow and LastCableDiagnostics are raw counters from the provider. Their
                    // unit is not interpreted here.
                    return (ulong)wmiObj.Properties["TimeNow"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// LastCableDiagnostics and TimeNow are read from the same wmiObj, but a failed read of
        /// either gives 0, which would distort any difference a caller takes between them.
        /// </summary>
        public ulong LastCableDiagnostics
        {
            // p[@EfxWmiClass=(PROPERTY, LastCableDiagnostics, UINT64)]
            get
            {
                try
                {
                    return (ulong)wmiObj.Properties["LastCableDiagnostics"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// CableDiagnosticsSupported has no value property of its own and is one of the six
        /// properties CheckInvariants compares.
        /// </summary>
        public bool CableDiagnosticsSupported
        {
            // p[@EfxWmiClass=(PROPERTY, CableDiagnosticsSupported, BOOL)]
            get
            {
                try
                {
                    return (bool)wmiObj.Properties["CableDiagnosticsSupported"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// The unboxing cast into the enum succeeds when the boxed value is a byte or this enum;
        /// any other boxed type throws InvalidCastException, which the catch does not handle.
        /// </summary>
        public EFX_PhySfc90x0.CableStatus_AEnum CableStatus_A
        {
            // p[@EfxWmiClass=(PROPERTY, CableStatus_A, EFX_PhySfc90x0.CableStatus_A)]
            get
            {
                try
                {
                    // The byte from the provider is cast straight to the enum. A value outside 0
                    // to 5 still yields an enum value with no named member.
                    return (EFX_PhySfc90x0.CableStatus_AEnum)wmiObj.Properties["CableStatus_A"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    // A read failure reports _Ok, which a caller cannot tell apart from a real Ok
                    // result.
                    return EFX_PhySfc90x0.CableStatus_AEnum._Ok;
                }
            }
        }

        /// <summary>
        /// The length is returned without unit conversion, and a failed read gives 0.
        /// </summary>
        public ushort CableLengthIndication_A
        {
            // p[@EfxWmiClass=(PROPERTY, CableLengthIndication_A, UINT16)]
            get
            {
                try
                {
                    // The boxed value must be a UInt16 for this unboxing cast to succeed.
                    return (ushort)wmiObj.Properties["CableLengthIndication_A"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Pair B status, returned as CableStatus_BEnum with _Ok on a ManagementException.
        /// </summary>
        public EFX_PhySfc90x0.CableStatus_BEnum CableStatus_B
        {
            // p[@EfxWmiClass=(PROPERTY, CableStatus_B, EFX_PhySfc90x0.CableStatus_B)]
            get
            {
                try
                {
                    // Same cast rule as pair A: any byte becomes an enum value, named or not.
                    return (EFX_PhySfc90x0.CableStatus_BEnum)wmiObj.Properties["CableStatus_B"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return EFX_PhySfc90x0.CableStatus_BEnum._Ok;
                }
            }
        }

        /// <summary>
        /// Pair B length, read the same way as pair A.
        /// </summary>
        public ushort CableLengthIndication_B
        {
            // p[@EfxWmiClass=(PROPERTY, CableLengthIndication_B, UINT16)]
            get
            {
                try
                {
                    return (ushort)wmiObj.Properties["CableLengthIndication_B"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Pair C status, with the same byte unboxing rule as pair A.
        /// </summary>
        public EFX_PhySfc90x0.CableStatus_CEnum CableStatus_C
        {
            // p[@EfxWmiClass=(PROPERTY, CableStatus_C, EFX_PhySfc90x0.CableStatus_C)]
            get
            {
                try
                {
                    // Same cast rule as pair A: any byte becomes an enum value, named or not.
                    return (EFX_PhySfc90x0.CableStatus_CEnum)wmiObj.Properties["CableStatus_C"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return EFX_PhySfc90x0.CableStatus_CEnum._Ok;
                }
            }
        }

        /// <summary>
        /// Pair C length, read the same way as pair A.
        /// </summary>
        public ushort CableLengthIndication_C
        {
            // p[@EfxWmiClass=(PROPERTY, CableLengthIndication_C, UINT16)]
            get
            {
                try
                {
                    return (ushort)wmiObj.Properties["CableLengthIndication_C"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Pair D status, with the same byte unboxing rule as pair A.
        /// </summary>
        public EFX_PhySfc90x0.CableStatus_DEnum CableStatus_D
        {
            // p[@EfxWmiClass=(PROPERTY, CableStatus_D, EFX_PhySfc90x0.CableStatus_D)]
            get
            {
                try
                {
                    // Same cast rule as pair A: any byte becomes an enum value, named or not.
                    return (EFX_PhySfc90x0.CableStatus_DEnum)wmiObj.Properties["CableStatus_D"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return EFX_PhySfc90x0.CableStatus_DEnum._Ok;
                }
            }
        }

        /// <summary>
        /// Pair D length, read the same way as pair A; a failed read gives 0.
        /// </summary>
        public ushort CableLengthIndication_D
        {
            // p[@EfxWmiClass=(PROPERTY, CableLengthIndication_D, UINT16)]
            get
            {
                try
                {
                    return (ushort)wmiObj.Properties["CableLengthIndication_D"].Value;
                }
                catch (System.Management.ManagementException)
                {
                    return 0;
                }
            }
        }
        #endregion

        #region Method invokers
        /// <summary>
        /// Runs the cable diagnostic on the provider for this instance. BreakLink is passed through
        /// unchanged, and the provider's completion code comes back through CompletionCode.
        /// Exceptions from getting the parameters, invoking the method or reading the result are
        /// not caught here, so they reach the caller.
        /// </summary>
        public void EFX_PhySfc90x0_Cable_Diagnostics_Run(bool BreakLink, out uint CompletionCode)
        {
            // Both parameter objects are local and nothing from the call is stored on the wrapper.
            // CompletionCode is assigned only in the last statement, so if any step throws, the
            // caller gets the exception and no code.
            System.Management.ManagementBaseObject inParams = null;
            // The method name must match the name the provider exposes. Each parameter name set on
            // inParams must exist in the returned signature, or the indexer fails.
            inParams = wmiObj.GetMethodParameters("EFX_PhySfc90x0_Cable_Diagnostics_Run");

            // Add input parameters.
            inParams.Properties["BreakLink"].Value = BreakLink;

            // Execute the method.
            System.Management.ManagementBaseObject outParams =
                wmiObj.InvokeMethod("EFX_PhySfc90x0_Cable_Diagnostics_Run", inParams, null);

            // Retrieve the output arguments.
            CompletionCode = (uint)outParams.Properties["CompletionCode"].Value;
        }
        #endregion

        #region Implementation
        // co@EfxWmiClass=(CHECKINVARIANTS)
        public bool CheckInvariants(System.Management.ManagementScope scope, System.Collections.Generic.Dictionary<string,bool> dict, out string err)
        {
            // Compares this snapshot with a fresh query for the same PortId and collects every
            // mismatch. It returns true only when nothing differs. Keys in dict name properties to
            // skip; their bool values are never read.
            System.Text.StringBuilder errSb = new System.Text.StringBuilder();

            // The condition is passed explicitly, so GetCollection's null default does not apply
            // and DummyInstance = false is spelled out here. GetCollection gets no handler, so a
            // failed query shows up here only as a count of zero.
            PhySfc90x0List actual = EFX_PhySfc90x0.GetCollection(scope, "DummyInstance = false AND PortId = " + PortId.ToString());
            // Zero matches or several matches both fail before any property is compared, and err
            // then holds only the count.
            if (actual.Count != 1)
            {
                // For example, a port matched twice gives "got 2 objects from query" and no
                // per-property lines.
                err = string.Format("Fail: cannot get a snapshot of the object (got {0} objects from query)", actual.Count);
                // The out parameter err is assigned before every return, here and at the end.
                return false;
            }
            // A null dict is treated as "skip nothing", so every listed property is compared.
            if (dict == null)
            {
                // The new dictionary is local; the caller's null argument is not replaced.
                dict = new System.Collections.Generic.Dictionary<string,bool>();
            }
            // Only these six identity-like properties are checked. Counters, signal, fault and
            // cable values change between reads and are left out on purpose of the comparison set.
            if (!dict.ContainsKey("PortId") && (this.PortId != actual[0].PortId))
            {
                // Each message line has the layout "Expected X={0}, got {1}", with this wrapper's
                // value first and the fresh one second.
                errSb.AppendFormat(
                    "Expected PortId={0}, got {1}" + System.Environment.NewLine,
                    this.PortId, actual[0].PortId);
            }
            // With a dictionary built without a comparer, keys match case-sensitively, so "index"
            // would not skip Index.
            if (!dict.ContainsKey("Index") && (this.Index != actual[0].Index))
            {
                errSb.AppendFormat(
                    "Expected Index={0}, got {1}" + System.Environment.NewLine,
                    this.Index, actual[0].Index);
            }
            // String.Compare treats two nulls as equal and sorts null before any string, so a null
            // Name on one side and an empty string on the other count as a mismatch. The
            // comparison is culture-sensitive, not ordinal.
            if (!dict.ContainsKey("Name") && (String.Compare(this.Name, actual[0].Name) != 0))
            {
                errSb.AppendFormat(
                    "Expected Name={0}, got {1}" + System.Environment.NewLine,
                    this.Name, actual[0].Name);
            }
            // Revision uses the same culture-sensitive String.Compare as Name.
            if (!dict.ContainsKey("Revision") && (String.Compare(this.Revision, actual[0].Revision) != 0))
            {
                errSb.AppendFormat(
                    "Expected Revision={0}, got {1}" + System.Environment.NewLine,
                    this.Revision, actual[0].Revision);
            }
            // Type compares raw uint values; a failed read on either side gives 0, which can
            // create or hide a difference.
            if (!dict.ContainsKey("Type") && (this.Type != actual[0].Type))
            {
                errSb.AppendFormat(
                    "Expected Type={0}, got {1}" + System.Environment.NewLine,
                    this.Type, actual[0].Type);
            }
            // The bool values print as True or False in the message.
            if (!dict.ContainsKey("CableDiagnosticsSupported") && (this.CableDiagnosticsSupported != actual[0].CableDiagnosticsSupported))
            {
                errSb.AppendFormat(
                    "Expected CableDiagnosticsSupported={0}, got {1}" + System.Environment.NewLine,
                    this.CableDiagnosticsSupported, actual[0].CableDiagnosticsSupported);
            }
            // Each mismatch adds one line ending in NewLine. For example, two mismatches give a
            // two-line err and a false result.
            err = errSb.ToString();
            // Only whitespace counts as "no errors". Any appended mismatch text makes this false.
            return err.Trim().Length == 0;
        }
        /// <summary>
        /// This lists every property except Active and InstanceName. Each property is read live at
        /// call time, so the output reflects the object's current values, with one line per
        /// property.
        /// </summary>
        public override string ToString()
        {
            // Each getter runs once as its line is built; the order of lines below is the output
            // order.
            System.Text.StringBuilder resultSb = new System.Text.StringBuilder();
            // The header line has no indentation, while every property line below starts with two
            // spaces.
            resultSb.Append("EFX_PhySfc90x0:" + System.Environment.NewLine);
            // An exception other than ManagementException from any getter, such as a failed
            // unboxing cast, escapes ToString and no partial text is returned.
            resultSb.AppendFormat("  DummyInstance : {0}{1}", this.DummyInstance, System.Environment.NewLine);
            // Integer values are formatted with the default format, giving plain digits.
            resultSb.AppendFormat("  PortId : {0}{1}", this.PortId, System.Environment.NewLine);
            resultSb.AppendFormat("  Index : {0}{1}", this.Index, System.Environment.NewLine);
            // A null Name formats as an empty string in AppendFormat, so the line reads "Name : "
            // with nothing after it.
            resultSb.AppendFormat("  Name : {0}{1}", this.Name, System.Environment.NewLine);
            // A null Revision prints the same way as a null Name.
            resultSb.AppendFormat("  Revision : {0}{1}", this.Revision, System.Environment.NewLine);
            resultSb.AppendFormat("  Type : {0}{1}", this.Type, System.Environment.NewLine);
            resultSb.AppendFormat("  LastUpdate : {0}{1}", this.LastUpdate, System.Environment.NewLine);
            // Oui prints in decimal, not hexadecimal.
            resultSb.AppendFormat("  Oui : {0}{1}", this.Oui, System.Environment.NewLine);
            resultSb.AppendFormat("  OuiSupported : {0}{1}", this.OuiSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PmaPmdLinkUp : {0}{1}", this.PmaPmdLinkUp, System.Environment.NewLine);
            resultSb.AppendFormat("  PmaPmdLinkUpSupported : {0}{1}", this.PmaPmdLinkUpSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PmaPmdRxFault : {0}{1}", this.PmaPmdRxFault, System.Environment.NewLine);
            resultSb.AppendFormat("  PmaPmdRxFaultSupported : {0}{1}", this.PmaPmdRxFaultSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PmaPmdTxFault : {0}{1}", this.PmaPmdTxFault, System.Environment.NewLine);
            resultSb.AppendFormat("  PmaPmdTxFaultSupported : {0}{1}", this.PmaPmdTxFaultSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PmaPmdSignalA : {0}{1}", this.PmaPmdSignalA, System.Environment.NewLine);
            resultSb.AppendFormat("  PmaPmdSignalASupported : {0}{1}", this.PmaPmdSignalASupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PmaPmdSignalB : {0}{1}", this.PmaPmdSignalB, System.Environment.NewLine);
            resultSb.AppendFormat("  PmaPmdSignalBSupported : {0}{1}", this.PmaPmdSignalBSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PmaPmdSignalC : {0}{1}", this.PmaPmdSignalC, System.Environment.NewLine);
            resultSb.AppendFormat("  PmaPmdSignalCSupported : {0}{1}", this.PmaPmdSignalCSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PmaPmdSignalD : {0}{1}", this.PmaPmdSignalD, System.Environment.NewLine);
            resultSb.AppendFormat("  PmaPmdSignalDSupported : {0}{1}", this.PmaPmdSignalDSupported, System.Environment.NewLine);
            // The signed ratio values can print with a minus sign.
            resultSb.AppendFormat("  SignalToNoiseRatio_A : {0}{1}", this.SignalToNoiseRatio_A, System.Environment.NewLine);
            resultSb.AppendFormat("  SignaltonoiseratioASupported : {0}{1}", this.SignaltonoiseratioASupported, System.Environment.NewLine);
            resultSb.AppendFormat("  SignalToNoiseRatio_B : {0}{1}", this.SignalToNoiseRatio_B, System.Environment.NewLine);
            resultSb.AppendFormat("  SignaltonoiseratioBSupported : {0}{1}", this.SignaltonoiseratioBSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  SignalToNoiseRatio_C : {0}{1}", this.SignalToNoiseRatio_C, System.Environment.NewLine);
            resultSb.AppendFormat("  SignaltonoiseratioCSupported : {0}{1}", this.SignaltonoiseratioCSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  SignalToNoiseRatio_D : {0}{1}", this.SignalToNoiseRatio_D, System.Environment.NewLine);
            resultSb.AppendFormat("  SignaltonoiseratioDSupported : {0}{1}", this.SignaltonoiseratioDSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PcsLinkUp : {0}{1}", this.PcsLinkUp, System.Environment.NewLine);
            resultSb.AppendFormat("  PcsLinkUpSupported : {0}{1}", this.PcsLinkUpSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PcsRxFault : {0}{1}", this.PcsRxFault, System.Environment.NewLine);
            resultSb.AppendFormat("  PcsRxFaultSupported : {0}{1}", this.PcsRxFaultSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PcsTxFault : {0}{1}", this.PcsTxFault, System.Environment.NewLine);
            resultSb.AppendFormat("  PcsTxFaultSupported : {0}{1}", this.PcsTxFaultSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PcsBer : {0}{1}", this.PcsBer, System.Environment.NewLine);
            resultSb.AppendFormat("  PcsBerSupported : {0}{1}", this.PcsBerSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PcsBlockErrors : {0}{1}", this.PcsBlockErrors, System.Environment.NewLine);
            resultSb.AppendFormat("  PcsBlockErrorsSupported : {0}{1}", this.PcsBlockErrorsSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsLinkUp : {0}{1}", this.PhyXsLinkUp, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsLinkUpSupported : {0}{1}", this.PhyXsLinkUpSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsRxFault : {0}{1}", this.PhyXsRxFault, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsRxFaultSupported : {0}{1}", this.PhyXsRxFaultSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsTxFault : {0}{1}", this.PhyXsTxFault, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsTxFaultSupported : {0}{1}", this.PhyXsTxFaultSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsAlign : {0}{1}", this.PhyXsAlign, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsAlignSupported : {0}{1}", this.PhyXsAlignSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsSyncA : {0}{1}", this.PhyXsSyncA, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsSyncASupported : {0}{1}", this.PhyXsSyncASupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsSyncB : {0}{1}", this.PhyXsSyncB, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsSyncBSupported : {0}{1}", this.PhyXsSyncBSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsSyncC : {0}{1}", this.PhyXsSyncC, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsSyncCSupported : {0}{1}", this.PhyXsSyncCSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsSyncD : {0}{1}", this.PhyXsSyncD, System.Environment.NewLine);
            resultSb.AppendFormat("  PhyXsSyncDSupported : {0}{1}", this.PhyXsSyncDSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  AnLinkUp : {0}{1}", this.AnLinkUp, System.Environment.NewLine);
            resultSb.AppendFormat("  AnLinkUpSupported : {0}{1}", this.AnLinkUpSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  AnComplete : {0}{1}", this.AnComplete, System.Environment.NewLine);
            resultSb.AppendFormat("  AnCompleteSupported : {0}{1}", this.AnCompleteSupported, System.Environment.NewLine);
            resultSb.AppendFormat("  Cl22extLinkUp : {0}{1}", this.Cl22extLinkUp, System.Environment.NewLine);
            resultSb.AppendFormat("  Cl22extLinkUpSupported : {0}{1}", this.Cl22extLinkUpSupported, System.Environment.NewLine);
            // TimeNow prints as the raw number the getter returns.
            resultSb.AppendFormat("  TimeNow : {0}{1}", this.TimeNow, System.Environment.NewLine);
            // LastCableDiagnostics prints as its raw number, next to TimeNow above.
            resultSb.AppendFormat("  LastCableDiagnostics : {0}{1}", this.LastCableDiagnostics, System.Environment.NewLine);
            resultSb.AppendFormat("  CableDiagnosticsSupported : {0}{1}", this.CableDiagnosticsSupported, System.Environment.NewLine);
            // The cast is already the property's own type, so the enum's member name is printed,
            // or the number if the value has no name.
            resultSb.AppendFormat("  CableStatus_A : {0}{1}", this.CableStatus_A, System.Environment.NewLine);
            // Each length line follows its pair's status line, so pairs A to D appear as status
            // and length together.
            resultSb.AppendFormat("  CableLengthIndication_A : {0}{1}", this.CableLengthIndication_A, System.Environment.NewLine);
            resultSb.AppendFormat("  CableStatus_B : {0}{1}", this.CableStatus_B, System.Environment.NewLine);
            resultSb.AppendFormat("  CableLengthIndication_B : {0}{1}", this.CableLengthIndication_B, System.Environment.NewLine);
            resultSb.AppendFormat("  CableStatus_C : {0}{1}", this.CableStatus_C, System.Environment.NewLine);
            resultSb.AppendFormat("  CableLengthIndication_C : {0}{1}", this.CableLengthIndication_C, System.Environment.NewLine);
            resultSb.AppendFormat("  CableStatus_D : {0}{1}", this.CableStatus_D, System.Environment.NewLine);
            resultSb.AppendFormat("  CableLengthIndication_D : {0}{1}", this.CableLengthIndication_D, System.Environment.NewLine);
            // The result ends with a NewLine after the last property line.
            return resultSb.ToString();
        }
        #endregion

    } // End of class EFX_PhySfc90x0

} // End of namespace
