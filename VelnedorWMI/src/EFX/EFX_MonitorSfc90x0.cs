/*
 * Wraps management objects of the class EFX_MonitorSfc90x0 so that each of their many named
 * readings can be read as a typed property. Static finders run a query through QueryWMI, by
 * default leaving out instances whose DummyInstance is true, and wrap every returned
 * ManagementObject. They differ in whether a failure is thrown, passed to a QueryExceptionHandler,
 * or dropped. Each wrapper holds one ManagementObject, set through SetWmiObject, and every getter
 * looks up one key on it, mostly in triples of value, state enum and supported flag. GetLatestOne
 * and CheckInvariants re-query by this wrapper's PortId, and ToString lists the readings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Management;
using System.Text;

namespace Velnedor.WMI.EFX {

    /// <summary>
    /// One typed view over a single EFX_MonitorSfc90x0 management object. Every reading is fetched
    /// from the wrapped object on each property access, so values reflect that object and not a
    /// fresh query.
    /// </summary>
    public class EFX_MonitorSfc90x0 : EFX {

        /// <summary>
        /// The wrapped object must not be null. SetWmiObject throws ArgumentNullException before
        /// any property can be read.
        /// </summary>
        public EFX_MonitorSfc90x0(System.Management.ManagementObject mo) {
            // Going through SetWmiObject gives both constructors the same null check. When it
            // throws, the exception leaves the constructor and no wrapper reaches the caller.
            SetWmiObject(mo);
        }

        /// <summary>
        /// Same as the single-argument constructor, but the handler is passed to the base class
        /// first. The object is checked for null only after the base constructor has run.
        /// </summary>
        public EFX_MonitorSfc90x0(System.Management.ManagementObject mo, PropertyAccessHandler handler)
          : base(handler) {
            // By this point the base constructor has already received the handler, so a null mo is
            // rejected only after that. The caller still gets no instance, because the exception
            // escapes the constructor.
            SetWmiObject(mo);
        }

        /// <summary>
        /// Replaces the wrapped object, so later property reads come from the new one. A null
        /// argument is rejected and the previous object is kept.
        /// </summary>
        public void SetWmiObject(System.Management.ManagementObject mo) {
            // Only null is rejected. A ManagementObject of another class is accepted, and any key
            // it lacks shows up later as the ManagementException fallbacks in the getters rather
            // than as an error here.
            if (mo == null)
                throw new ArgumentNullException("mo");
            // Only the reference is stored. Two wrappers built on the same ManagementObject read
            // the same data. Replacing it here changes every later read on this wrapper, including
            // the PortId that GetLatestOne and CheckInvariants query by.
            wmiObj = mo;
        }

        /// <summary>
        /// Runs a query for all matching instances and wraps each one. Failures are never thrown to
        /// the caller. Instead they go to exHandler when it is given, and the list built so far is
        /// returned, which may be empty or partial.
        /// </summary>
        public static MonitorSfc90x0List GetCollection(ManagementScope scope, string filter,
          QueryExceptionHandler exHandler) {
            // The list is created before the try block so the catch can return the same list,
            // holding whatever wrappers were added before the failure.
            MonitorSfc90x0List rc = new MonitorSfc90x0List();
            try {
                // A null filter means "all real instances" and hides dummy ones. A caller-supplied
                // filter replaces this entirely, so dummy instances are included unless the filter
                // excludes them itself.
                if (filter == null)
                    filter = "DummyInstance = false";
                // Example: a filter of "PortId = 3" is passed on unchanged, so an instance with
                // port 3 and DummyInstance true is returned as well. The filter "DummyInstance =
                // false AND PortId = 3" keeps the usual default and adds the port.
                ManagementObjectCollection moc = QueryWMI(scope, "EFX_MonitorSfc90x0", filter, exHandler);
                // A null collection is treated like an empty result, and the empty list is
                // returned.
                if (moc != null) {
                    // Example: if enumeration yields two objects and then fails while fetching the
                    // third, rc already holds two wrappers, and the catch returns exactly those
                    // two.
                    foreach (ManagementObject mo in moc) {
                        // Wrappers are built with the single-argument constructor, so none of them
                        // gets a PropertyAccessHandler. exHandler serves only query failures and
                        // is not passed on to the wrappers.
                        rc.Add(new EFX_MonitorSfc90x0(mo));
                    }
                }
                return rc;
            } catch (Exception ex) {
                // With no handler the exception is swallowed silently. The caller only sees a
                // shorter or empty list.
                if (exHandler != null) {
                    // The reported query text is rebuilt here from the filter. It matches what was
                    // sent only as long as the class name above stays the same in both places.
                    DoException(exHandler, ex,
                      "SELECT * FROM EFX_MonitorSfc90x0 WHERE " + filter,
                      "from {0}", scope.Path.Path);
                }
                // Both paths return the same list object, so the return value never signals a
                // failure by itself. Only a handler call does.
                return rc;
            }
        }

        /// <summary>
        /// Same as the three-argument overload but with no handler, so any query failure yields a
        /// quiet empty or partial list.
        /// </summary>
        public static MonitorSfc90x0List GetCollection(ManagementScope scope, string filter) {
            return GetCollection(scope, filter, null);
        }

        /// <summary>
        /// Unlike GetCollection there is no try block here. Exceptions from the query or the
        /// enumeration reach the caller, and the result is an untyped list.
        /// </summary>
        public static System.Collections.ArrayList GetArrayList(ManagementScope scope, string filter) {
            // ArrayList stores entries as object, so each entry must be cast back to
            // EFX_MonitorSfc90x0 when it is read. The typed list from GetCollection needs no such
            // cast.
            System.Collections.ArrayList rc = new System.Collections.ArrayList();
            // Same default as GetCollection: a null filter hides dummy instances, and an explicit
            // filter is used as given.
            if (filter == null)
                filter = "DummyInstance = false";
            // With null as the handler, QueryWMI has no handler to report to. Whatever it throws
            // comes straight out of this method.
            ManagementObjectCollection moc = QueryWMI(scope, "EFX_MonitorSfc90x0", filter, null);
            // A null collection still yields an empty ArrayList, never null, so callers can
            // enumerate the result without checking for null.
            if (moc != null) {
                foreach (ManagementObject mo in moc) {
                    // An exception while enumerating or wrapping leaves the method at once. The
                    // partly filled list is lost, because nothing here catches the exception.
                    rc.Add(new EFX_MonitorSfc90x0(mo));
                }
            }
            return rc;
        }

        /// <summary>
        /// All non-dummy instances in the scope; query errors are swallowed.
        /// </summary>
        public static MonitorSfc90x0List GetCollection(ManagementScope scope) {
            // The null here is the filter argument, not a handler. It resolves to the two-argument
            // overload, which passes it on, and the three-argument overload then applies the
            // default "DummyInstance = false".
            return GetCollection(scope, null);
        }

        /// <summary>
        /// Returns the instance for one PortId, or null when none, several or an error occurs. The
        /// null result is reported to exHandler when one is given.
        /// </summary>
        public static EFX_MonitorSfc90x0 GetExactlyOne(ManagementScope scope, ulong PortId,
          QueryExceptionHandler exHandler) {
            // The query call sits outside the try block, so an exception it throws is not caught
            // by this method.
            ManagementObjectCollection moc = QueryWMI(scope, "EFX_MonitorSfc90x0",
              "DummyInstance = false AND PortId = " + PortId, exHandler);
            // In this static method PortId is the ulong parameter, not the instance property of
            // the same name, so every statement below embeds the caller's value. Example: PortId 7
            // gives the filter "DummyInstance = false AND PortId = 7".
            try {
                if (moc == null) {
                    // The handler gets a newly created Exception that was never thrown, so it
                    // carries no stack trace. Only its message and the statement text describe the
                    // case.
                    if (exHandler != null)
                        exHandler(new Exception("No records returned"),
                          "SELECT * FROM EFX_MonitorSfc90x0 WHERE DummyInstance = false AND PortId = " + PortId);
                    // Null is returned whether or not a handler is present. The handler only adds
                    // a report.
                    return null;
                }
                // Count enumerates the results. Zero matches and duplicate matches are both
                // rejected, so a null result does not tell the caller which case happened.
                if (moc.Count != 1) {
                    // Example: two matches for port 7 give the message "2 records returned". Count
                    // is read again to build the message, and each read enumerates the results
                    // again.
                    if (exHandler != null)
                        exHandler(new Exception(string.Format("{0} records returned", moc.Count)),
                          "SELECT * FROM EFX_MonitorSfc90x0 WHERE DummyInstance = false AND PortId = " + PortId);
                    return null;
                }
                // Count is exactly one here, so the loop returns its only element. The return
                // after the loop is reached only if enumeration yields nothing despite that count.
                foreach (ManagementObject mo in moc) {
                    // Returning from inside the foreach disposes the enumerator on the way out, so
                    // no further results are fetched.
                    return new EFX_MonitorSfc90x0(mo);
                }
                return null;
            } catch (Exception ex) {
                // With no handler the exception is dropped and null is returned.
                if (exHandler != null) {
                    // scope.Path.Path is read only on this path and only when a handler exists.
                    // Without a handler, the scope is not touched after the query.
                    DoException(exHandler, ex,
                      "SELECT * FROM EFX_MonitorSfc90x0 WHERE DummyInstance = false AND PortId = " + PortId,
                      " from " + scope.Path.Path);
                }
                return null;
            }
        }

        /// <summary>
        /// Re-queries by this instance's own PortId and returns a new wrapper over the fresh
        /// object. The current object is left unchanged. Returns null on zero, several or failed
        /// results, just as GetExactlyOne does.
        /// </summary>
        public EFX_MonitorSfc90x0 GetLatestOne(ManagementScope scope, QueryExceptionHandler exHandler) {
            // PortId is read from the current wrapped object. If that read fails it falls back to
            // 0, and the query then looks for port 0.
            ManagementObjectCollection moc = QueryWMI(scope, "EFX_MonitorSfc90x0",
              "DummyInstance = false AND PortId = " + PortId, exHandler);
            // Here PortId is the instance property, so each mention in this method reads it again
            // from the wrapped object. All reads go to the same object, so the query and any
            // reported statement name the same port.
            try {
                // Example: for a wrapper holding PortId 12 whose query returns a null collection,
                // the handler receives "No records returned" with a statement ending in "PortId =
                // 12".
                if (moc == null) {
                    if (exHandler != null)
                        exHandler(new Exception("No records returned"),
                          "SELECT * FROM EFX_MonitorSfc90x0 WHERE DummyInstance = false AND PortId = " + PortId);
                    return null;
                }
                // A port whose instance has turned into a dummy, or no longer exists, gives a
                // count of zero here, because the filter keeps DummyInstance = false.
                if (moc.Count != 1) {
                    if (exHandler != null)
                        exHandler(new Exception(string.Format("{0} records returned", moc.Count)),
                          "SELECT * FROM EFX_MonitorSfc90x0 WHERE DummyInstance = false AND PortId = " + PortId);
                    return null;
                }
                foreach (ManagementObject mo in moc) {
                    // As in GetExactlyOne, the fresh wrapper is built without a
                    // PropertyAccessHandler, even when this wrapper was constructed with one.
                    return new EFX_MonitorSfc90x0(mo);
                }
                return null;
            } catch (Exception ex) {
                if (exHandler != null) {
                    // Only failures after the query are caught here. An exception from QueryWMI,
                    // or from reading PortId to build the filter, escapes this method.
                    DoException(exHandler, ex,
                      "SELECT * FROM EFX_MonitorSfc90x0 WHERE DummyInstance = false AND PortId = " + PortId,
                      " from " + scope.Path.Path);
                }
                return null;
            }
        }

        #region Properties
    	/// <summary>
    	/// Every property below follows one rule. Only ManagementException, such as a property name
    	/// unknown to the object, is mapped to a fallback: false for flags, 0 for numbers, empty
    	/// string for text and _Ok for states. Other exceptions, such as a cast failing on a null
    	/// or differently typed value, reach the caller.
    	/// </summary>
    	public bool Active {
            // No property in this class has a setter, so nothing here writes back to the wrapped
            // object. Every member only reads.
            get
            {
                try {
                    // Example: a stored true returns true. A key absent from the object raises
                    // ManagementException, and false comes back, the same value as a real false.
                    return (bool)wmiObj["Active"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public string InstanceName {
            get
            {
                try {
                    // A stored null passes through a string cast as null, so this getter can
                    // return null as well as the empty-string fallback. Callers should handle
                    // both.
                    return (string)wmiObj["InstanceName"];
                } catch (ManagementException exc) {
                    return string.Empty;
                }
            }
        }

        public bool DummyInstance {
            get
            {
                try {
                    // A false fallback makes an unreadable DummyInstance look like a real
                    // instance. The finders mostly keep dummies out through their filter, but a
                    // caller-supplied filter can let them in.
                    return (bool)wmiObj["DummyInstance"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        /// <summary>
        /// PortId is the key used by GetLatestOne and CheckInvariants. A read failure returns 0,
        /// which those methods then use as a real port number.
        /// </summary>
        public UInt64 PortId {
            get
            {
                try {
                    // Unboxing needs the stored value to be boxed as UInt64 exactly. A value boxed
                    // as any other integer type throws InvalidCastException here, even when the
                    // number would fit.
                    return (UInt64)wmiObj["PortId"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public UInt32 Index {
            get
            {
                try {
                    // Index is the one reading unboxed as UInt32, so its stored value must be
                    // boxed as that exact type. A boxed UInt64 here throws InvalidCastException.
                    return (UInt32)wmiObj["Index"];
                } catch (ManagementException exc) {
                    // Zero is both the fallback and a possible real index, so a failed read looks
                    // like index 0. CheckInvariants compares such zeros as if they had been read.
                    return 0;
                }
            }
        }

        public UInt64 ControllerTemperature {
            get
            {
                try {
                    // Example: a stored 45 is returned as 45. No getter does any scaling or unit
                    // conversion; the raw number goes to the caller.
                    return (UInt64)wmiObj["ControllerTemperature"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        /// <summary>
        /// The unboxing cast works only when the stored value is boxed as the enum's underlying
        /// type ulong, or as the enum itself. Any other boxed type throws InvalidCastException,
        /// which is not caught here. On ManagementException the fallback is _Ok, so an unreadable
        /// state looks the same as a healthy one.
        /// </summary>
        public ControllerTemperatureStateEnum ControllerTemperatureState {
            get
            {
                try {
                    return (ControllerTemperatureStateEnum)wmiObj["ControllerTemperatureState"];
                } catch (ManagementException exc) {
                    return ControllerTemperatureStateEnum._Ok;
                }
            }
        }

        /// <summary>
        /// A reading that cannot be fetched reports false here. The matching value and state still
        /// fall back to 0 and _Ok, so callers should consult this flag before trusting them.
        /// </summary>
        public bool ControllerTemperatureSupported {
            get
            {
                try {
                    return (bool)wmiObj["ControllerTemperatureSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 ControllerCooling {
            get
            {
                try {
                    // This getter gives no sign of whether a 0 came from a failed lookup or from a
                    // real reading.
                    return (UInt64)wmiObj["ControllerCooling"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public ControllerCoolingStateEnum ControllerCoolingState {
            get
            {
                try {
                    // Unboxing never checks the value against the enum members. Example: a stored
                    // 7 becomes a ControllerCoolingStateEnum value with no name. Enum.IsDefined is
                    // false for it, and its ToString prints "7".
                    return (ControllerCoolingStateEnum)wmiObj["ControllerCoolingState"];
                } catch (ManagementException exc) {
                    return ControllerCoolingStateEnum._Ok;
                }
            }
        }

        public bool ControllerCoolingSupported {
            get
            {
                try {
                    // Each supported flag is read on its own. Neither the value getter nor the
                    // state getter consults it, so acting on it is left to the caller.
                    return (bool)wmiObj["ControllerCoolingSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 PhyTemperature {
            get
            {
                try {
                    // The key string is separate from the C# property name. A misspelled key still
                    // compiles, and the getter then returns 0 through the ManagementException
                    // fallback instead of failing.
                    return (UInt64)wmiObj["PhyTemperature"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public PhyTemperatureStateEnum PhyTemperatureState {
            get
            {
                try {
                    return (PhyTemperatureStateEnum)wmiObj["PhyTemperatureState"];
                } catch (ManagementException exc) {
                    return PhyTemperatureStateEnum._Ok;
                }
            }
        }

        public bool PhyTemperatureSupported {
            get
            {
                try {
                    return (bool)wmiObj["PhyTemperatureSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 PhyCooling {
            get
            {
                try {
                    // Each access repeats the key lookup and the unboxing. A caller that uses
                    // PhyCooling several times can keep it in a local and read the object only
                    // once.
                    return (UInt64)wmiObj["PhyCooling"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public PhyCoolingStateEnum PhyCoolingState {
            get
            {
                try {
                    return (PhyCoolingStateEnum)wmiObj["PhyCoolingState"];
                } catch (ManagementException exc) {
                    return PhyCoolingStateEnum._Ok;
                }
            }
        }

        public bool PhyCoolingSupported {
            get
            {
                try {
                    return (bool)wmiObj["PhyCoolingSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Voltage1V0 {
            get
            {
                try {
                    // Voltage readings are returned as the raw UInt64 the object holds. The type
                    // has no fractional part, so any fraction has to be encoded in the integer by
                    // the source.
                    return (UInt64)wmiObj["Voltage1V0"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Voltage1V0StateEnum Voltage1V0State {
            get
            {
                try {
                    return (Voltage1V0StateEnum)wmiObj["Voltage1V0State"];
                } catch (ManagementException exc) {
                    return Voltage1V0StateEnum._Ok;
                }
            }
        }

        public bool Voltage1V0Supported {
            get
            {
                try {
                    return (bool)wmiObj["Voltage1V0Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Voltage1V2 {
            get
            {
                try {
                    // Voltage1V2, Voltage1V2A, Voltage1V2IntAdc and Voltage1V2ExtAdc are four
                    // distinct keys, each read independently. Nothing here compares or combines
                    // them.
                    return (UInt64)wmiObj["Voltage1V2"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Voltage1V2StateEnum Voltage1V2State {
            get
            {
                try {
                    return (Voltage1V2StateEnum)wmiObj["Voltage1V2State"];
                } catch (ManagementException exc) {
                    return Voltage1V2StateEnum._Ok;
                }
            }
        }

        public bool Voltage1V2Supported {
            get
            {
                try {
                    return (bool)wmiObj["Voltage1V2Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Voltage1V8 {
            get
            {
                try {
                    return (UInt64)wmiObj["Voltage1V8"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Voltage1V8StateEnum Voltage1V8State {
            get
            {
                try {
                    return (Voltage1V8StateEnum)wmiObj["Voltage1V8State"];
                } catch (ManagementException exc) {
                    return Voltage1V8StateEnum._Ok;
                }
            }
        }

        public bool Voltage1V8Supported {
            get
            {
                try {
                    return (bool)wmiObj["Voltage1V8Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Voltage2V5 {
            get
            {
                try {
                    return (UInt64)wmiObj["Voltage2V5"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Voltage2V5StateEnum Voltage2V5State {
            get
            {
                try {
                    return (Voltage2V5StateEnum)wmiObj["Voltage2V5State"];
                } catch (ManagementException exc) {
                    return Voltage2V5StateEnum._Ok;
                }
            }
        }

        public bool Voltage2V5Supported {
            get
            {
                try {
                    return (bool)wmiObj["Voltage2V5Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Voltage3V3 {
            get
            {
                try {
                    return (UInt64)wmiObj["Voltage3V3"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Voltage3V3StateEnum Voltage3V3State {
            get
            {
                try {
                    return (Voltage3V3StateEnum)wmiObj["Voltage3V3State"];
                } catch (ManagementException exc) {
                    return Voltage3V3StateEnum._Ok;
                }
            }
        }

        public bool Voltage3V3Supported {
            get
            {
                try {
                    return (bool)wmiObj["Voltage3V3Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Voltage12V {
            get
            {
                try {
                    return (UInt64)wmiObj["Voltage12V"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Voltage12VStateEnum Voltage12VState {
            get
            {
                try {
                    return (Voltage12VStateEnum)wmiObj["Voltage12VState"];
                } catch (ManagementException exc) {
                    return Voltage12VStateEnum._Ok;
                }
            }
        }

        public bool Voltage12VSupported {
            get
            {
                try {
                    return (bool)wmiObj["Voltage12VSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Voltage1V2A {
            get
            {
                try {
                    return (UInt64)wmiObj["Voltage1V2A"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Voltage1V2AStateEnum Voltage1V2AState {
            get
            {
                try {
                    return (Voltage1V2AStateEnum)wmiObj["Voltage1V2AState"];
                } catch (ManagementException exc) {
                    return Voltage1V2AStateEnum._Ok;
                }
            }
        }

        public bool Voltage1V2ASupported {
            get
            {
                try {
                    return (bool)wmiObj["Voltage1V2ASupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 VoltageVref {
            get
            {
                try {
                    return (UInt64)wmiObj["VoltageVref"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public VoltageVrefStateEnum VoltageVrefState {
            get
            {
                try {
                    return (VoltageVrefStateEnum)wmiObj["VoltageVrefState"];
                } catch (ManagementException exc) {
                    return VoltageVrefStateEnum._Ok;
                }
            }
        }

        public bool VoltageVrefSupported {
            get
            {
                try {
                    return (bool)wmiObj["VoltageVrefSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        /// <summary>
        /// TimeNow has no state or supported flag, unlike the sensor readings. It falls back to 0
        /// when it cannot be read.
        /// </summary>
        public UInt64 TimeNow {
            get
            {
                try {
                    // The value is returned unconverted as a UInt64. Nothing here turns it into a
                    // DateTime, so this class does not interpret its unit or starting point.
                    return (UInt64)wmiObj["TimeNow"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public UInt64 VoltageVAOE {
            get
            {
                try {
                    // VoltageVAOE and VoltageVAOEIn below are separate keys with separate triples.
                    // The same holds for CurrentIAOE and CurrentIAOEIn.
                    return (UInt64)wmiObj["VoltageVAOE"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public VoltageVAOEStateEnum VoltageVAOEState {
            get
            {
                try {
                    return (VoltageVAOEStateEnum)wmiObj["VoltageVAOEState"];
                } catch (ManagementException exc) {
                    return VoltageVAOEStateEnum._Ok;
                }
            }
        }

        public bool VoltageVAOESupported {
            get
            {
                try {
                    return (bool)wmiObj["VoltageVAOESupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 AOETemperature {
            get
            {
                try {
                    return (UInt64)wmiObj["AOETemperature"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public AOETemperatureStateEnum AOETemperatureState {
            get
            {
                try {
                    return (AOETemperatureStateEnum)wmiObj["AOETemperatureState"];
                } catch (ManagementException exc) {
                    return AOETemperatureStateEnum._Ok;
                }
            }
        }

        public bool AOETemperatureSupported {
            get
            {
                try {
                    return (bool)wmiObj["AOETemperatureSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 PSUAOETemperature {
            get
            {
                try {
                    return (UInt64)wmiObj["PSUAOETemperature"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public PSUAOETemperatureStateEnum PSUAOETemperatureState {
            get
            {
                try {
                    return (PSUAOETemperatureStateEnum)wmiObj["PSUAOETemperatureState"];
                } catch (ManagementException exc) {
                    return PSUAOETemperatureStateEnum._Ok;
                }
            }
        }

        public bool PSUAOETemperatureSupported {
            get
            {
                try {
                    return (bool)wmiObj["PSUAOETemperatureSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 PSUTemperature {
            get
            {
                try {
                    return (UInt64)wmiObj["PSUTemperature"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public PSUTemperatureStateEnum PSUTemperatureState {
            get
            {
                try {
                    return (PSUTemperatureStateEnum)wmiObj["PSUTemperatureState"];
                } catch (ManagementException exc) {
                    return PSUTemperatureStateEnum._Ok;
                }
            }
        }

        public bool PSUTemperatureSupported {
            get
            {
                try {
                    return (bool)wmiObj["PSUTemperatureSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Fan0 {
            get
            {
                try {
                    // Fans 0 through 4 are five fixed keys. There is no indexed accessor, so code
                    // that loops over the fans must name each property.
                    return (UInt64)wmiObj["Fan0"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Fan0StateEnum Fan0State {
            get
            {
                try {
                    return (Fan0StateEnum)wmiObj["Fan0State"];
                } catch (ManagementException exc) {
                    return Fan0StateEnum._Ok;
                }
            }
        }

        public bool Fan0Supported {
            get
            {
                try {
                    return (bool)wmiObj["Fan0Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Fan1 {
            get
            {
                try {
                    return (UInt64)wmiObj["Fan1"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Fan1StateEnum Fan1State {
            get
            {
                try {
                    return (Fan1StateEnum)wmiObj["Fan1State"];
                } catch (ManagementException exc) {
                    return Fan1StateEnum._Ok;
                }
            }
        }

        public bool Fan1Supported {
            get
            {
                try {
                    return (bool)wmiObj["Fan1Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Fan2 {
            get
            {
                try {
                    return (UInt64)wmiObj["Fan2"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Fan2StateEnum Fan2State {
            get
            {
                try {
                    return (Fan2StateEnum)wmiObj["Fan2State"];
                } catch (ManagementException exc) {
                    return Fan2StateEnum._Ok;
                }
            }
        }

        public bool Fan2Supported {
            get
            {
                try {
                    return (bool)wmiObj["Fan2Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Fan3 {
            get
            {
                try {
                    return (UInt64)wmiObj["Fan3"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Fan3StateEnum Fan3State {
            get
            {
                try {
                    return (Fan3StateEnum)wmiObj["Fan3State"];
                } catch (ManagementException exc) {
                    return Fan3StateEnum._Ok;
                }
            }
        }

        public bool Fan3Supported {
            get
            {
                try {
                    return (bool)wmiObj["Fan3Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Fan4 {
            get
            {
                try {
                    return (UInt64)wmiObj["Fan4"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Fan4StateEnum Fan4State {
            get
            {
                try {
                    return (Fan4StateEnum)wmiObj["Fan4State"];
                } catch (ManagementException exc) {
                    return Fan4StateEnum._Ok;
                }
            }
        }

        public bool Fan4Supported {
            get
            {
                try {
                    return (bool)wmiObj["Fan4Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 VoltageVAOEIn {
            get
            {
                try {
                    return (UInt64)wmiObj["VoltageVAOEIn"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public VoltageVAOEInStateEnum VoltageVAOEInState {
            get
            {
                try {
                    return (VoltageVAOEInStateEnum)wmiObj["VoltageVAOEInState"];
                } catch (ManagementException exc) {
                    return VoltageVAOEInStateEnum._Ok;
                }
            }
        }

        public bool VoltageVAOEInSupported {
            get
            {
                try {
                    return (bool)wmiObj["VoltageVAOEInSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 CurrentIAOE {
            get
            {
                try {
                    return (UInt64)wmiObj["CurrentIAOE"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public CurrentIAOEStateEnum CurrentIAOEState {
            get
            {
                try {
                    return (CurrentIAOEStateEnum)wmiObj["CurrentIAOEState"];
                } catch (ManagementException exc) {
                    return CurrentIAOEStateEnum._Ok;
                }
            }
        }

        public bool CurrentIAOESupported {
            get
            {
                try {
                    return (bool)wmiObj["CurrentIAOESupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 CurrentIAOEIn {
            get
            {
                try {
                    return (UInt64)wmiObj["CurrentIAOEIn"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public CurrentIAOEInStateEnum CurrentIAOEInState {
            get
            {
                try {
                    return (CurrentIAOEInStateEnum)wmiObj["CurrentIAOEInState"];
                } catch (ManagementException exc) {
                    return CurrentIAOEInStateEnum._Ok;
                }
            }
        }

        public bool CurrentIAOEInSupported {
            get
            {
                try {
                    return (bool)wmiObj["CurrentIAOEInSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 NicPower {
            get
            {
                try {
                    return (UInt64)wmiObj["NicPower"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public NicPowerStateEnum NicPowerState {
            get
            {
                try {
                    return (NicPowerStateEnum)wmiObj["NicPowerState"];
                } catch (ManagementException exc) {
                    return NicPowerStateEnum._Ok;
                }
            }
        }

        public bool NicPowerSupported {
            get
            {
                try {
                    return (bool)wmiObj["NicPowerSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Voltage0V9 {
            get
            {
                try {
                    return (UInt64)wmiObj["Voltage0V9"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Voltage0V9StateEnum Voltage0V9State {
            get
            {
                try {
                    return (Voltage0V9StateEnum)wmiObj["Voltage0V9State"];
                } catch (ManagementException exc) {
                    return Voltage0V9StateEnum._Ok;
                }
            }
        }

        public bool Voltage0V9Supported {
            get
            {
                try {
                    // Voltage0V9 is a different key from Voltage0v9PhaseA and Voltage0v9PhaseB
                    // further down. Each has its own triple and enum.
                    return (bool)wmiObj["Voltage0V9Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Current0V9 {
            get
            {
                try {
                    return (UInt64)wmiObj["Current0V9"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Current0V9StateEnum Current0V9State {
            get
            {
                try {
                    return (Current0V9StateEnum)wmiObj["Current0V9State"];
                } catch (ManagementException exc) {
                    return Current0V9StateEnum._Ok;
                }
            }
        }

        public bool Current0V9Supported {
            get
            {
                try {
                    return (bool)wmiObj["Current0V9Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Current1V2 {
            get
            {
                try {
                    return (UInt64)wmiObj["Current1V2"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Current1V2StateEnum Current1V2State {
            get
            {
                try {
                    return (Current1V2StateEnum)wmiObj["Current1V2State"];
                } catch (ManagementException exc) {
                    return Current1V2StateEnum._Ok;
                }
            }
        }

        public bool Current1V2Supported {
            get
            {
                try {
                    return (bool)wmiObj["Current1V2Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 VoltageADC0V9 {
            get
            {
                try {
                    return (UInt64)wmiObj["VoltageADC0V9"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public VoltageADC0V9StateEnum VoltageADC0V9State {
            get
            {
                try {
                    return (VoltageADC0V9StateEnum)wmiObj["VoltageADC0V9State"];
                } catch (ManagementException exc) {
                    return VoltageADC0V9StateEnum._Ok;
                }
            }
        }

        public bool VoltageADC0V9Supported {
            get
            {
                try {
                    return (bool)wmiObj["VoltageADC0V9Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 ControllerTemperature2 {
            get
            {
                try {
                    // ControllerTemperature2 is its own key with its own enum, independent of
                    // ControllerTemperature. A value for one never falls back to the other.
                    return (UInt64)wmiObj["ControllerTemperature2"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public ControllerTemperature2StateEnum ControllerTemperature2State {
            get
            {
                try {
                    return (ControllerTemperature2StateEnum)wmiObj["ControllerTemperature2State"];
                } catch (ManagementException exc) {
                    return ControllerTemperature2StateEnum._Ok;
                }
            }
        }

        public bool ControllerTemperature2Supported {
            get
            {
                try {
                    return (bool)wmiObj["ControllerTemperature2Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 VoltageRegulatorTemperature {
            get
            {
                try {
                    return (UInt64)wmiObj["VoltageRegulatorTemperature"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public VoltageRegulatorTemperatureStateEnum VoltageRegulatorTemperatureState {
            get
            {
                try {
                    return (VoltageRegulatorTemperatureStateEnum)wmiObj["VoltageRegulatorTemperatureState"];
                } catch (ManagementException exc) {
                    return VoltageRegulatorTemperatureStateEnum._Ok;
                }
            }
        }

        public bool VoltageRegulatorTemperatureSupported {
            get
            {
                try {
                    return (bool)wmiObj["VoltageRegulatorTemperatureSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 VoltageRegulator0V9Temperature {
            get
            {
                try {
                    return (UInt64)wmiObj["VoltageRegulator0V9Temperature"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public VoltageRegulator0V9TemperatureStateEnum VoltageRegulator0V9TemperatureState {
            get
            {
                try {
                    return (VoltageRegulator0V9TemperatureStateEnum)wmiObj["VoltageRegulator0V9TemperatureState"];
                } catch (ManagementException exc) {
                    return VoltageRegulator0V9TemperatureStateEnum._Ok;
                }
            }
        }

        public bool VoltageRegulator0V9TemperatureSupported {
            get
            {
                try {
                    return (bool)wmiObj["VoltageRegulator0V9TemperatureSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 VoltageRegulator1V2Temperature {
            get
            {
                try {
                    return (UInt64)wmiObj["VoltageRegulator1V2Temperature"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public VoltageRegulator1V2TemperatureStateEnum VoltageRegulator1V2TemperatureState {
            get
            {
                try {
                    return (VoltageRegulator1V2TemperatureStateEnum)wmiObj["VoltageRegulator1V2TemperatureState"];
                } catch (ManagementException exc) {
                    return VoltageRegulator1V2TemperatureStateEnum._Ok;
                }
            }
        }

        public bool VoltageRegulator1V2TemperatureSupported {
            get
            {
                try {
                    return (bool)wmiObj["VoltageRegulator1V2TemperatureSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 VoltageInternalTemperatureSensor {
            get
            {
                try {
                    return (UInt64)wmiObj["VoltageInternalTemperatureSensor"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public VoltageInternalTemperatureSensorStateEnum VoltageInternalTemperatureSensorState {
            get
            {
                try {
                    return (VoltageInternalTemperatureSensorStateEnum)wmiObj["VoltageInternalTemperatureSensorState"];
                } catch (ManagementException exc) {
                    return VoltageInternalTemperatureSensorStateEnum._Ok;
                }
            }
        }

        public bool VoltageInternalTemperatureSensorSupported {
            get
            {
                try {
                    return (bool)wmiObj["VoltageInternalTemperatureSensorSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 ControllerInternalADCTemperature {
            get
            {
                try {
                    return (UInt64)wmiObj["ControllerInternalADCTemperature"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public ControllerInternalADCTemperatureStateEnum ControllerInternalADCTemperatureState {
            get
            {
                try {
                    return (ControllerInternalADCTemperatureStateEnum)wmiObj["ControllerInternalADCTemperatureState"];
                } catch (ManagementException exc) {
                    return ControllerInternalADCTemperatureStateEnum._Ok;
                }
            }
        }

        public bool ControllerInternalADCTemperatureSupported {
            get
            {
                try {
                    return (bool)wmiObj["ControllerInternalADCTemperatureSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 VoltageExternalTemperatureSensor {
            get
            {
                try {
                    return (UInt64)wmiObj["VoltageExternalTemperatureSensor"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public VoltageExternalTemperatureSensorStateEnum VoltageExternalTemperatureSensorState {
            get
            {
                try {
                    return (VoltageExternalTemperatureSensorStateEnum)wmiObj["VoltageExternalTemperatureSensorState"];
                } catch (ManagementException exc) {
                    return VoltageExternalTemperatureSensorStateEnum._Ok;
                }
            }
        }

        public bool VoltageExternalTemperatureSensorSupported {
            get
            {
                try {
                    return (bool)wmiObj["VoltageExternalTemperatureSensorSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 ControllerExternalADCTemperature {
            get
            {
                try {
                    return (UInt64)wmiObj["ControllerExternalADCTemperature"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public ControllerExternalADCTemperatureStateEnum ControllerExternalADCTemperatureState {
            get
            {
                try {
                    return (ControllerExternalADCTemperatureStateEnum)wmiObj["ControllerExternalADCTemperatureState"];
                } catch (ManagementException exc) {
                    return ControllerExternalADCTemperatureStateEnum._Ok;
                }
            }
        }

        public bool ControllerExternalADCTemperatureSupported {
            get
            {
                try {
                    return (bool)wmiObj["ControllerExternalADCTemperatureSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 AmbientTemperature {
            get
            {
                try {
                    return (UInt64)wmiObj["AmbientTemperature"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public AmbientTemperatureStateEnum AmbientTemperatureState {
            get
            {
                try {
                    return (AmbientTemperatureStateEnum)wmiObj["AmbientTemperatureState"];
                } catch (ManagementException exc) {
                    return AmbientTemperatureStateEnum._Ok;
                }
            }
        }

        public bool AmbientTemperatureSupported {
            get
            {
                try {
                    return (bool)wmiObj["AmbientTemperatureSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Airflow {
            get
            {
                try {
                    return (UInt64)wmiObj["Airflow"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public AirflowStateEnum AirflowState {
            get
            {
                try {
                    return (AirflowStateEnum)wmiObj["AirflowState"];
                } catch (ManagementException exc) {
                    return AirflowStateEnum._Ok;
                }
            }
        }

        public bool AirflowSupported {
            get
            {
                try {
                    return (bool)wmiObj["AirflowSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 VoltageVdd08dVss08dCsr {
            get
            {
                try {
                    // The key text keeps the exact spelling and case of the object's property
                    // name. Renaming the C# property leaves lookups unchanged, but the string must
                    // stay as it is.
                    return (UInt64)wmiObj["VoltageVdd08dVss08dCsr"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public VoltageVdd08dVss08dCsrStateEnum VoltageVdd08dVss08dCsrState {
            get
            {
                try {
                    return (VoltageVdd08dVss08dCsrStateEnum)wmiObj["VoltageVdd08dVss08dCsrState"];
                } catch (ManagementException exc) {
                    return VoltageVdd08dVss08dCsrStateEnum._Ok;
                }
            }
        }

        public bool VoltageVdd08dVss08dCsrSupported {
            get
            {
                try {
                    return (bool)wmiObj["VoltageVdd08dVss08dCsrSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 VoltageVdd08dVss08dCsrExtAdc {
            get
            {
                try {
                    return (UInt64)wmiObj["VoltageVdd08dVss08dCsrExtAdc"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public VoltageVdd08dVss08dCsrExtAdcStateEnum VoltageVdd08dVss08dCsrExtAdcState {
            get
            {
                try {
                    return (VoltageVdd08dVss08dCsrExtAdcStateEnum)wmiObj["VoltageVdd08dVss08dCsrExtAdcState"];
                } catch (ManagementException exc) {
                    return VoltageVdd08dVss08dCsrExtAdcStateEnum._Ok;
                }
            }
        }

        public bool VoltageVdd08dVss08dCsrExtAdcSupported {
            get
            {
                try {
                    return (bool)wmiObj["VoltageVdd08dVss08dCsrExtAdcSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 HotpointTemperature {
            get
            {
                try {
                    return (UInt64)wmiObj["HotpointTemperature"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public HotpointTemperatureStateEnum HotpointTemperatureState {
            get
            {
                try {
                    return (HotpointTemperatureStateEnum)wmiObj["HotpointTemperatureState"];
                } catch (ManagementException exc) {
                    return HotpointTemperatureStateEnum._Ok;
                }
            }
        }

        public bool HotpointTemperatureSupported {
            get
            {
                try {
                    return (bool)wmiObj["HotpointTemperatureSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 PhyPowerSwitchPort0 {
            get
            {
                try {
                    // The digit in PhyPowerSwitchPort0 is fixed in the key and is not derived from
                    // PortId. The same pair of keys is read for every instance.
                    return (UInt64)wmiObj["PhyPowerSwitchPort0"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public PhyPowerSwitchPort0StateEnum PhyPowerSwitchPort0State {
            get
            {
                try {
                    return (PhyPowerSwitchPort0StateEnum)wmiObj["PhyPowerSwitchPort0State"];
                } catch (ManagementException exc) {
                    return PhyPowerSwitchPort0StateEnum._Ok;
                }
            }
        }

        public bool PhyPowerSwitchPort0Supported {
            get
            {
                try {
                    return (bool)wmiObj["PhyPowerSwitchPort0Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 PhyPowerSwitchPort1 {
            get
            {
                try {
                    return (UInt64)wmiObj["PhyPowerSwitchPort1"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public PhyPowerSwitchPort1StateEnum PhyPowerSwitchPort1State {
            get
            {
                try {
                    return (PhyPowerSwitchPort1StateEnum)wmiObj["PhyPowerSwitchPort1State"];
                } catch (ManagementException exc) {
                    return PhyPowerSwitchPort1StateEnum._Ok;
                }
            }
        }

        public bool PhyPowerSwitchPort1Supported {
            get
            {
                try {
                    return (bool)wmiObj["PhyPowerSwitchPort1Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 MumVcc {
            get
            {
                try {
                    return (UInt64)wmiObj["MumVcc"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public MumVccStateEnum MumVccState {
            get
            {
                try {
                    return (MumVccStateEnum)wmiObj["MumVccState"];
                } catch (ManagementException exc) {
                    return MumVccStateEnum._Ok;
                }
            }
        }

        public bool MumVccSupported {
            get
            {
                try {
                    return (bool)wmiObj["MumVccSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Voltage0v9PhaseA {
            get
            {
                try {
                    // The PhaseA voltage, current and temperature triples mirror the PhaseB ones
                    // below. Each is read separately, and nothing sums or compares them.
                    return (UInt64)wmiObj["Voltage0v9PhaseA"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Voltage0v9PhaseAStateEnum Voltage0v9PhaseAState {
            get
            {
                try {
                    return (Voltage0v9PhaseAStateEnum)wmiObj["Voltage0v9PhaseAState"];
                } catch (ManagementException exc) {
                    return Voltage0v9PhaseAStateEnum._Ok;
                }
            }
        }

        public bool Voltage0v9PhaseASupported {
            get
            {
                try {
                    return (bool)wmiObj["Voltage0v9PhaseASupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Current0v9PhaseA {
            get
            {
                try {
                    return (UInt64)wmiObj["Current0v9PhaseA"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Current0v9PhaseAStateEnum Current0v9PhaseAState {
            get
            {
                try {
                    return (Current0v9PhaseAStateEnum)wmiObj["Current0v9PhaseAState"];
                } catch (ManagementException exc) {
                    return Current0v9PhaseAStateEnum._Ok;
                }
            }
        }

        public bool Current0v9PhaseASupported {
            get
            {
                try {
                    return (bool)wmiObj["Current0v9PhaseASupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Temperature0v9PhaseA {
            get
            {
                try {
                    return (UInt64)wmiObj["Temperature0v9PhaseA"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Temperature0v9PhaseAStateEnum Temperature0v9PhaseAState {
            get
            {
                try {
                    return (Temperature0v9PhaseAStateEnum)wmiObj["Temperature0v9PhaseAState"];
                } catch (ManagementException exc) {
                    return Temperature0v9PhaseAStateEnum._Ok;
                }
            }
        }

        public bool Temperature0v9PhaseASupported {
            get
            {
                try {
                    return (bool)wmiObj["Temperature0v9PhaseASupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Voltage0v9PhaseB {
            get
            {
                try {
                    return (UInt64)wmiObj["Voltage0v9PhaseB"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Voltage0v9PhaseBStateEnum Voltage0v9PhaseBState {
            get
            {
                try {
                    return (Voltage0v9PhaseBStateEnum)wmiObj["Voltage0v9PhaseBState"];
                } catch (ManagementException exc) {
                    return Voltage0v9PhaseBStateEnum._Ok;
                }
            }
        }

        public bool Voltage0v9PhaseBSupported {
            get
            {
                try {
                    return (bool)wmiObj["Voltage0v9PhaseBSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Current0v9PhaseB {
            get
            {
                try {
                    return (UInt64)wmiObj["Current0v9PhaseB"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Current0v9PhaseBStateEnum Current0v9PhaseBState {
            get
            {
                try {
                    return (Current0v9PhaseBStateEnum)wmiObj["Current0v9PhaseBState"];
                } catch (ManagementException exc) {
                    return Current0v9PhaseBStateEnum._Ok;
                }
            }
        }

        public bool Current0v9PhaseBSupported {
            get
            {
                try {
                    return (bool)wmiObj["Current0v9PhaseBSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Temperature0v9PhaseB {
            get
            {
                try {
                    return (UInt64)wmiObj["Temperature0v9PhaseB"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Temperature0v9PhaseBStateEnum Temperature0v9PhaseBState {
            get
            {
                try {
                    return (Temperature0v9PhaseBStateEnum)wmiObj["Temperature0v9PhaseBState"];
                } catch (ManagementException exc) {
                    return Temperature0v9PhaseBStateEnum._Ok;
                }
            }
        }

        public bool Temperature0v9PhaseBSupported {
            get
            {
                try {
                    return (bool)wmiObj["Temperature0v9PhaseBSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Voltage1V2IntAdc {
            get
            {
                try {
                    return (UInt64)wmiObj["Voltage1V2IntAdc"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Voltage1V2IntAdcStateEnum Voltage1V2IntAdcState {
            get
            {
                try {
                    return (Voltage1V2IntAdcStateEnum)wmiObj["Voltage1V2IntAdcState"];
                } catch (ManagementException exc) {
                    return Voltage1V2IntAdcStateEnum._Ok;
                }
            }
        }

        public bool Voltage1V2IntAdcSupported {
            get
            {
                try {
                    return (bool)wmiObj["Voltage1V2IntAdcSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Voltage1V2ExtAdc {
            get
            {
                try {
                    return (UInt64)wmiObj["Voltage1V2ExtAdc"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Voltage1V2ExtAdcStateEnum Voltage1V2ExtAdcState {
            get
            {
                try {
                    return (Voltage1V2ExtAdcStateEnum)wmiObj["Voltage1V2ExtAdcState"];
                } catch (ManagementException exc) {
                    return Voltage1V2ExtAdcStateEnum._Ok;
                }
            }
        }

        public bool Voltage1V2ExtAdcSupported {
            get
            {
                try {
                    return (bool)wmiObj["Voltage1V2ExtAdcSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Voltage1V8IntAdc {
            get
            {
                try {
                    return (UInt64)wmiObj["Voltage1V8IntAdc"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Voltage1V8IntAdcStateEnum Voltage1V8IntAdcState {
            get
            {
                try {
                    return (Voltage1V8IntAdcStateEnum)wmiObj["Voltage1V8IntAdcState"];
                } catch (ManagementException exc) {
                    return Voltage1V8IntAdcStateEnum._Ok;
                }
            }
        }

        public bool Voltage1V8IntAdcSupported {
            get
            {
                try {
                    return (bool)wmiObj["Voltage1V8IntAdcSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Voltage1V8ExtAdc {
            get
            {
                try {
                    return (UInt64)wmiObj["Voltage1V8ExtAdc"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Voltage1V8ExtAdcStateEnum Voltage1V8ExtAdcState {
            get
            {
                try {
                    return (Voltage1V8ExtAdcStateEnum)wmiObj["Voltage1V8ExtAdcState"];
                } catch (ManagementException exc) {
                    return Voltage1V8ExtAdcStateEnum._Ok;
                }
            }
        }

        public bool Voltage1V8ExtAdcSupported {
            get
            {
                try {
                    return (bool)wmiObj["Voltage1V8ExtAdcSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 MasterPTATIntAdcVoltage {
            get
            {
                try {
                    // The word order differs from MasterPTATVoltageExtAdc further down. Each key
                    // is used exactly as written, so aligning the names means changing only the
                    // property name.
                    return (UInt64)wmiObj["MasterPTATIntAdcVoltage"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public MasterPTATIntAdcVoltageStateEnum MasterPTATIntAdcVoltageState {
            get
            {
                try {
                    return (MasterPTATIntAdcVoltageStateEnum)wmiObj["MasterPTATIntAdcVoltageState"];
                } catch (ManagementException exc) {
                    return MasterPTATIntAdcVoltageStateEnum._Ok;
                }
            }
        }

        public bool MasterPTATIntAdcVoltageSupported {
            get
            {
                try {
                    return (bool)wmiObj["MasterPTATIntAdcVoltageSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 MasterDieTemperatureIntAdc {
            get
            {
                try {
                    return (UInt64)wmiObj["MasterDieTemperatureIntAdc"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public MasterDieTemperatureIntAdcStateEnum MasterDieTemperatureIntAdcState {
            get
            {
                try {
                    return (MasterDieTemperatureIntAdcStateEnum)wmiObj["MasterDieTemperatureIntAdcState"];
                } catch (ManagementException exc) {
                    return MasterDieTemperatureIntAdcStateEnum._Ok;
                }
            }
        }

        public bool MasterDieTemperatureIntAdcSupported {
            get
            {
                try {
                    return (bool)wmiObj["MasterDieTemperatureIntAdcSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 MasterPTATVoltageExtAdc {
            get
            {
                try {
                    return (UInt64)wmiObj["MasterPTATVoltageExtAdc"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public MasterPTATVoltageExtAdcStateEnum MasterPTATVoltageExtAdcState {
            get
            {
                try {
                    return (MasterPTATVoltageExtAdcStateEnum)wmiObj["MasterPTATVoltageExtAdcState"];
                } catch (ManagementException exc) {
                    return MasterPTATVoltageExtAdcStateEnum._Ok;
                }
            }
        }

        public bool MasterPTATVoltageExtAdcSupported {
            get
            {
                try {
                    return (bool)wmiObj["MasterPTATVoltageExtAdcSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 MasterDieTemperatureExtAdc {
            get
            {
                try {
                    return (UInt64)wmiObj["MasterDieTemperatureExtAdc"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public MasterDieTemperatureExtAdcStateEnum MasterDieTemperatureExtAdcState {
            get
            {
                try {
                    return (MasterDieTemperatureExtAdcStateEnum)wmiObj["MasterDieTemperatureExtAdcState"];
                } catch (ManagementException exc) {
                    return MasterDieTemperatureExtAdcStateEnum._Ok;
                }
            }
        }

        public bool MasterDieTemperatureExtAdcSupported {
            get
            {
                try {
                    return (bool)wmiObj["MasterDieTemperatureExtAdcSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 SlavePTATIntAdcVoltage {
            get
            {
                try {
                    // Master and Slave readings are parallel sets of keys read from the same
                    // object. The code does not relate one set to the other.
                    return (UInt64)wmiObj["SlavePTATIntAdcVoltage"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public SlavePTATIntAdcVoltageStateEnum SlavePTATIntAdcVoltageState {
            get
            {
                try {
                    return (SlavePTATIntAdcVoltageStateEnum)wmiObj["SlavePTATIntAdcVoltageState"];
                } catch (ManagementException exc) {
                    return SlavePTATIntAdcVoltageStateEnum._Ok;
                }
            }
        }

        public bool SlavePTATIntAdcVoltageSupported {
            get
            {
                try {
                    return (bool)wmiObj["SlavePTATIntAdcVoltageSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 SlaveDieTemperatureIntAdc {
            get
            {
                try {
                    return (UInt64)wmiObj["SlaveDieTemperatureIntAdc"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public SlaveDieTemperatureIntAdcStateEnum SlaveDieTemperatureIntAdcState {
            get
            {
                try {
                    return (SlaveDieTemperatureIntAdcStateEnum)wmiObj["SlaveDieTemperatureIntAdcState"];
                } catch (ManagementException exc) {
                    return SlaveDieTemperatureIntAdcStateEnum._Ok;
                }
            }
        }

        public bool SlaveDieTemperatureIntAdcSupported {
            get
            {
                try {
                    return (bool)wmiObj["SlaveDieTemperatureIntAdcSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 SlavePTATVoltageExtAdc {
            get
            {
                try {
                    return (UInt64)wmiObj["SlavePTATVoltageExtAdc"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public SlavePTATVoltageExtAdcStateEnum SlavePTATVoltageExtAdcState {
            get
            {
                try {
                    return (SlavePTATVoltageExtAdcStateEnum)wmiObj["SlavePTATVoltageExtAdcState"];
                } catch (ManagementException exc) {
                    return SlavePTATVoltageExtAdcStateEnum._Ok;
                }
            }
        }

        public bool SlavePTATVoltageExtAdcSupported {
            get
            {
                try {
                    return (bool)wmiObj["SlavePTATVoltageExtAdcSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 SlaveDieTemperatureExtAdc {
            get
            {
                try {
                    return (UInt64)wmiObj["SlaveDieTemperatureExtAdc"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public SlaveDieTemperatureExtAdcStateEnum SlaveDieTemperatureExtAdcState {
            get
            {
                try {
                    return (SlaveDieTemperatureExtAdcStateEnum)wmiObj["SlaveDieTemperatureExtAdcState"];
                } catch (ManagementException exc) {
                    return SlaveDieTemperatureExtAdcStateEnum._Ok;
                }
            }
        }

        public bool SlaveDieTemperatureExtAdcSupported {
            get
            {
                try {
                    return (bool)wmiObj["SlaveDieTemperatureExtAdcSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 VoltageSodimm {
            get
            {
                try {
                    return (UInt64)wmiObj["VoltageSodimm"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public VoltageSodimmStateEnum VoltageSodimmState {
            get
            {
                try {
                    return (VoltageSodimmStateEnum)wmiObj["VoltageSodimmState"];
                } catch (ManagementException exc) {
                    return VoltageSodimmStateEnum._Ok;
                }
            }
        }

        public bool VoltageSodimmSupported {
            get
            {
                try {
                    return (bool)wmiObj["VoltageSodimmSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 TemperatureSodimm0 {
            get
            {
                try {
                    // TemperatureSodimm0 and TemperatureSodimm1 are fixed keys, like the fan
                    // readings. A third one would need a new triple, enum and ToString lines.
                    return (UInt64)wmiObj["TemperatureSodimm0"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public TemperatureSodimm0StateEnum TemperatureSodimm0State {
            get
            {
                try {
                    return (TemperatureSodimm0StateEnum)wmiObj["TemperatureSodimm0State"];
                } catch (ManagementException exc) {
                    return TemperatureSodimm0StateEnum._Ok;
                }
            }
        }

        public bool TemperatureSodimm0Supported {
            get
            {
                try {
                    return (bool)wmiObj["TemperatureSodimm0Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 TemperatureSodimm1 {
            get
            {
                try {
                    return (UInt64)wmiObj["TemperatureSodimm1"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public TemperatureSodimm1StateEnum TemperatureSodimm1State {
            get
            {
                try {
                    return (TemperatureSodimm1StateEnum)wmiObj["TemperatureSodimm1State"];
                } catch (ManagementException exc) {
                    return TemperatureSodimm1StateEnum._Ok;
                }
            }
        }

        public bool TemperatureSodimm1Supported {
            get
            {
                try {
                    return (bool)wmiObj["TemperatureSodimm1Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 VoltagePhy0Vcc {
            get
            {
                try {
                    // VoltagePhy0Vcc and VoltagePhy1Vcc, like the power switch readings, carry a
                    // fixed digit in the key that has no link to PortId.
                    return (UInt64)wmiObj["VoltagePhy0Vcc"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public VoltagePhy0VccStateEnum VoltagePhy0VccState {
            get
            {
                try {
                    return (VoltagePhy0VccStateEnum)wmiObj["VoltagePhy0VccState"];
                } catch (ManagementException exc) {
                    return VoltagePhy0VccStateEnum._Ok;
                }
            }
        }

        public bool VoltagePhy0VccSupported {
            get
            {
                try {
                    return (bool)wmiObj["VoltagePhy0VccSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 VoltagePhy1Vcc {
            get
            {
                try {
                    return (UInt64)wmiObj["VoltagePhy1Vcc"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public VoltagePhy1VccStateEnum VoltagePhy1VccState {
            get
            {
                try {
                    return (VoltagePhy1VccStateEnum)wmiObj["VoltagePhy1VccState"];
                } catch (ManagementException exc) {
                    return VoltagePhy1VccStateEnum._Ok;
                }
            }
        }

        public bool VoltagePhy1VccSupported {
            get
            {
                try {
                    return (bool)wmiObj["VoltagePhy1VccSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 TemperatureControllerTDiode {
            get
            {
                try {
                    return (UInt64)wmiObj["TemperatureControllerTDiode"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public TemperatureControllerTDiodeStateEnum TemperatureControllerTDiodeState {
            get
            {
                try {
                    return (TemperatureControllerTDiodeStateEnum)wmiObj["TemperatureControllerTDiodeState"];
                } catch (ManagementException exc) {
                    return TemperatureControllerTDiodeStateEnum._Ok;
                }
            }
        }

        public bool TemperatureControllerTDiodeSupported {
            get
            {
                try {
                    return (bool)wmiObj["TemperatureControllerTDiodeSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 TemperatureBoardFront {
            get
            {
                try {
                    return (UInt64)wmiObj["TemperatureBoardFront"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public TemperatureBoardFrontStateEnum TemperatureBoardFrontState {
            get
            {
                try {
                    return (TemperatureBoardFrontStateEnum)wmiObj["TemperatureBoardFrontState"];
                } catch (ManagementException exc) {
                    return TemperatureBoardFrontStateEnum._Ok;
                }
            }
        }

        public bool TemperatureBoardFrontSupported {
            get
            {
                try {
                    return (bool)wmiObj["TemperatureBoardFrontSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 TemperatureBoardBack {
            get
            {
                try {
                    return (UInt64)wmiObj["TemperatureBoardBack"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public TemperatureBoardBackStateEnum TemperatureBoardBackState {
            get
            {
                try {
                    return (TemperatureBoardBackStateEnum)wmiObj["TemperatureBoardBackState"];
                } catch (ManagementException exc) {
                    return TemperatureBoardBackStateEnum._Ok;
                }
            }
        }

        public bool TemperatureBoardBackSupported {
            get
            {
                try {
                    return (bool)wmiObj["TemperatureBoardBackSupported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Current1v8 {
            get
            {
                try {
                    // The lower-case v in Current1v8 differs from the upper-case V in Current1V2.
                    // Both spellings are used as the key text exactly as written.
                    return (UInt64)wmiObj["Current1v8"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Current1v8StateEnum Current1v8State {
            get
            {
                try {
                    return (Current1v8StateEnum)wmiObj["Current1v8State"];
                } catch (ManagementException exc) {
                    return Current1v8StateEnum._Ok;
                }
            }
        }

        public bool Current1v8Supported {
            get
            {
                try {
                    return (bool)wmiObj["Current1v8Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Current2v5 {
            get
            {
                try {
                    return (UInt64)wmiObj["Current2v5"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Current2v5StateEnum Current2v5State {
            get
            {
                try {
                    return (Current2v5StateEnum)wmiObj["Current2v5State"];
                } catch (ManagementException exc) {
                    return Current2v5StateEnum._Ok;
                }
            }
        }

        public bool Current2v5Supported {
            get
            {
                try {
                    return (bool)wmiObj["Current2v5Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Current3v3 {
            get
            {
                try {
                    return (UInt64)wmiObj["Current3v3"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Current3v3StateEnum Current3v3State {
            get
            {
                try {
                    return (Current3v3StateEnum)wmiObj["Current3v3State"];
                } catch (ManagementException exc) {
                    return Current3v3StateEnum._Ok;
                }
            }
        }

        public bool Current3v3Supported {
            get
            {
                try {
                    return (bool)wmiObj["Current3v3Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        public UInt64 Current12v0 {
            get
            {
                try {
                    return (UInt64)wmiObj["Current12v0"];
                } catch (ManagementException exc) {
                    return 0;
                }
            }
        }

        public Current12v0StateEnum Current12v0State {
            get
            {
                try {
                    return (Current12v0StateEnum)wmiObj["Current12v0State"];
                } catch (ManagementException exc) {
                    return Current12v0StateEnum._Ok;
                }
            }
        }

        public bool Current12v0Supported {
            get
            {
                try {
                    // Adding a reading takes a value getter, a state getter with its own enum, a
                    // supported getter and matching ToString lines. Nothing enumerates the
                    // properties automatically.
                    return (bool)wmiObj["Current12v0Supported"];
                } catch (ManagementException exc) {
                    return false;
                }
            }
        }

        #endregion // Properties

        /// <summary>
        /// Re-queries this port and compares its identity fields, PortId and Index, with the fresh
        /// copy. Returns true when no difference was found; otherwise err lists one line per
        /// mismatch. A key present in dict skips that field, whatever its bool value.
        /// </summary>
        public bool CheckInvariants(ManagementScope scope, Dictionary<string, bool> dict, out string err) {
            // The builder collects one line per mismatch and stays empty when every compared field
            // agrees or is skipped.
            StringBuilder builder = new StringBuilder();
            // Query errors are swallowed by GetCollection and show up only as a count other than one.
            MonitorSfc90x0List snapshot = GetCollection(scope, "DummyInstance = false AND PortId = " + this.PortId);
            // Zero or several matches make the comparison meaningless, so the method fails early
            // with the count in err. For example, two matches gives "got 2 objects".
            if (snapshot.Count != 1) {
                // err must be assigned on every path because it is an out parameter. Example: if
                // the port has turned dummy or no longer exists, the count is 0 and err ends with
                // "got 0 objects from query)".
                err = string.Format(
                  "Fail: cannot get a snapshot of the object (got {0} objects from query)", snapshot.Count);
                return false;
            }
            // A null dict means "check every field"; the new dictionary is used only inside this
            // call.
            if (dict == null)
                dict = new Dictionary<string, bool>();
            // For example, if this object holds PortId=5 and the snapshot holds 6, err gets
            // "Expected PortId=5, got 6" and the result is false.
            if (!dict.ContainsKey("PortId"))
                if (this.PortId != snapshot[0].PortId)
                    builder.AppendFormat("Expected PortId={0}, got {1}" + Environment.NewLine,
                      this.PortId, snapshot[0].PortId);
            // The snapshot's getters apply the same fallbacks, so if Index cannot be read on
            // either side, both give 0 and no mismatch is reported. Index is checked after PortId,
            // so its line comes second.
            if (!dict.ContainsKey("Index"))
                if (this.Index != snapshot[0].Index)
                    builder.AppendFormat("Expected Index={0}, got {1}" + Environment.NewLine,
                      this.Index, snapshot[0].Index);
            // The snapshot was fetched by this same PortId, so the PortId check fires only when
            // one read differs. Example: this wrapper reads 5 but the snapshot's read falls back
            // to 0, which gives "Expected PortId=5, got 0".
            err = builder.ToString();
            // Success means err is empty or whitespace only. Each mismatch appends text plus a
            // newline, so any mismatch makes this false.
            return err.Trim().Length == 0;
        }

        /// <summary>
        /// Produces one "  Name : value" line per reading, in declaration order. Each line is a
        /// separate property read on the wrapped object, and unreadable values show their
        /// fallbacks. Active and InstanceName are not included.
        /// </summary>
        public override string ToString() {
            // If any getter throws, such as InvalidCastException on a null value, the exception
            // leaves ToString and none of the text built so far is returned.
            StringBuilder builder = new StringBuilder();
            // The header is fixed text. It names neither the instance nor the port; the port
            // appears two lines below.
            builder.Append("EFX_MonitorSfc90x0:" + Environment.NewLine);
            // Booleans print as True or False, for example "  DummyInstance : False".
            builder.AppendFormat("  DummyInstance : {0}{1}", DummyInstance, Environment.NewLine);
            builder.AppendFormat("  PortId : {0}{1}", PortId, Environment.NewLine);
            // Failed reads print their fallbacks without any mark, so an unreadable Index shows as
            // 0, exactly like a real zero.
            builder.AppendFormat("  Index : {0}{1}", Index, Environment.NewLine);
            builder.AppendFormat("  ControllerTemperature : {0}{1}", ControllerTemperature, Environment.NewLine);
            // States print by member name, including the leading underscore: a stored 1 gives "
            // ControllerTemperatureState : _Warning". An undefined value prints as its number.
            builder.AppendFormat("  ControllerTemperatureState : {0}{1}", ControllerTemperatureState, Environment.NewLine);
            builder.AppendFormat("  ControllerTemperatureSupported : {0}{1}", ControllerTemperatureSupported, Environment.NewLine);
            builder.AppendFormat("  ControllerCooling : {0}{1}", ControllerCooling, Environment.NewLine);
            builder.AppendFormat("  ControllerCoolingState : {0}{1}", ControllerCoolingState, Environment.NewLine);
            builder.AppendFormat("  ControllerCoolingSupported : {0}{1}", ControllerCoolingSupported, Environment.NewLine);
            builder.AppendFormat("  PhyTemperature : {0}{1}", PhyTemperature, Environment.NewLine);
            builder.AppendFormat("  PhyTemperatureState : {0}{1}", PhyTemperatureState, Environment.NewLine);
            builder.AppendFormat("  PhyTemperatureSupported : {0}{1}", PhyTemperatureSupported, Environment.NewLine);
            builder.AppendFormat("  PhyCooling : {0}{1}", PhyCooling, Environment.NewLine);
            builder.AppendFormat("  PhyCoolingState : {0}{1}", PhyCoolingState, Environment.NewLine);
            builder.AppendFormat("  PhyCoolingSupported : {0}{1}", PhyCoolingSupported, Environment.NewLine);
            builder.AppendFormat("  Voltage1V0 : {0}{1}", Voltage1V0, Environment.NewLine);
            builder.AppendFormat("  Voltage1V0State : {0}{1}", Voltage1V0State, Environment.NewLine);
            builder.AppendFormat("  Voltage1V0Supported : {0}{1}", Voltage1V0Supported, Environment.NewLine);
            builder.AppendFormat("  Voltage1V2 : {0}{1}", Voltage1V2, Environment.NewLine);
            builder.AppendFormat("  Voltage1V2State : {0}{1}", Voltage1V2State, Environment.NewLine);
            builder.AppendFormat("  Voltage1V2Supported : {0}{1}", Voltage1V2Supported, Environment.NewLine);
            builder.AppendFormat("  Voltage1V8 : {0}{1}", Voltage1V8, Environment.NewLine);
            builder.AppendFormat("  Voltage1V8State : {0}{1}", Voltage1V8State, Environment.NewLine);
            builder.AppendFormat("  Voltage1V8Supported : {0}{1}", Voltage1V8Supported, Environment.NewLine);
            builder.AppendFormat("  Voltage2V5 : {0}{1}", Voltage2V5, Environment.NewLine);
            builder.AppendFormat("  Voltage2V5State : {0}{1}", Voltage2V5State, Environment.NewLine);
            builder.AppendFormat("  Voltage2V5Supported : {0}{1}", Voltage2V5Supported, Environment.NewLine);
            builder.AppendFormat("  Voltage3V3 : {0}{1}", Voltage3V3, Environment.NewLine);
            builder.AppendFormat("  Voltage3V3State : {0}{1}", Voltage3V3State, Environment.NewLine);
            builder.AppendFormat("  Voltage3V3Supported : {0}{1}", Voltage3V3Supported, Environment.NewLine);
            builder.AppendFormat("  Voltage12V : {0}{1}", Voltage12V, Environment.NewLine);
            builder.AppendFormat("  Voltage12VState : {0}{1}", Voltage12VState, Environment.NewLine);
            builder.AppendFormat("  Voltage12VSupported : {0}{1}", Voltage12VSupported, Environment.NewLine);
            builder.AppendFormat("  Voltage1V2A : {0}{1}", Voltage1V2A, Environment.NewLine);
            builder.AppendFormat("  Voltage1V2AState : {0}{1}", Voltage1V2AState, Environment.NewLine);
            builder.AppendFormat("  Voltage1V2ASupported : {0}{1}", Voltage1V2ASupported, Environment.NewLine);
            builder.AppendFormat("  VoltageVref : {0}{1}", VoltageVref, Environment.NewLine);
            builder.AppendFormat("  VoltageVrefState : {0}{1}", VoltageVrefState, Environment.NewLine);
            builder.AppendFormat("  VoltageVrefSupported : {0}{1}", VoltageVrefSupported, Environment.NewLine);
            // TimeNow sits between the VoltageVref and VoltageVAOE groups as a single line,
            // because it has no state or supported companion.
            builder.AppendFormat("  TimeNow : {0}{1}", TimeNow, Environment.NewLine);
            builder.AppendFormat("  VoltageVAOE : {0}{1}", VoltageVAOE, Environment.NewLine);
            builder.AppendFormat("  VoltageVAOEState : {0}{1}", VoltageVAOEState, Environment.NewLine);
            builder.AppendFormat("  VoltageVAOESupported : {0}{1}", VoltageVAOESupported, Environment.NewLine);
            builder.AppendFormat("  AOETemperature : {0}{1}", AOETemperature, Environment.NewLine);
            builder.AppendFormat("  AOETemperatureState : {0}{1}", AOETemperatureState, Environment.NewLine);
            builder.AppendFormat("  AOETemperatureSupported : {0}{1}", AOETemperatureSupported, Environment.NewLine);
            builder.AppendFormat("  PSUAOETemperature : {0}{1}", PSUAOETemperature, Environment.NewLine);
            builder.AppendFormat("  PSUAOETemperatureState : {0}{1}", PSUAOETemperatureState, Environment.NewLine);
            builder.AppendFormat("  PSUAOETemperatureSupported : {0}{1}", PSUAOETemperatureSupported, Environment.NewLine);
            builder.AppendFormat("  PSUTemperature : {0}{1}", PSUTemperature, Environment.NewLine);
            builder.AppendFormat("  PSUTemperatureState : {0}{1}", PSUTemperatureState, Environment.NewLine);
            builder.AppendFormat("  PSUTemperatureSupported : {0}{1}", PSUTemperatureSupported, Environment.NewLine);
            // The fan triples print in order 0 through 4, matching their declaration order.
            builder.AppendFormat("  Fan0 : {0}{1}", Fan0, Environment.NewLine);
            builder.AppendFormat("  Fan0State : {0}{1}", Fan0State, Environment.NewLine);
            builder.AppendFormat("  Fan0Supported : {0}{1}", Fan0Supported, Environment.NewLine);
            builder.AppendFormat("  Fan1 : {0}{1}", Fan1, Environment.NewLine);
            builder.AppendFormat("  Fan1State : {0}{1}", Fan1State, Environment.NewLine);
            builder.AppendFormat("  Fan1Supported : {0}{1}", Fan1Supported, Environment.NewLine);
            builder.AppendFormat("  Fan2 : {0}{1}", Fan2, Environment.NewLine);
            builder.AppendFormat("  Fan2State : {0}{1}", Fan2State, Environment.NewLine);
            builder.AppendFormat("  Fan2Supported : {0}{1}", Fan2Supported, Environment.NewLine);
            builder.AppendFormat("  Fan3 : {0}{1}", Fan3, Environment.NewLine);
            builder.AppendFormat("  Fan3State : {0}{1}", Fan3State, Environment.NewLine);
            builder.AppendFormat("  Fan3Supported : {0}{1}", Fan3Supported, Environment.NewLine);
            builder.AppendFormat("  Fan4 : {0}{1}", Fan4, Environment.NewLine);
            builder.AppendFormat("  Fan4State : {0}{1}", Fan4State, Environment.NewLine);
            builder.AppendFormat("  Fan4Supported : {0}{1}", Fan4Supported, Environment.NewLine);
            builder.AppendFormat("  VoltageVAOEIn : {0}{1}", VoltageVAOEIn, Environment.NewLine);
            builder.AppendFormat("  VoltageVAOEInState : {0}{1}", VoltageVAOEInState, Environment.NewLine);
            builder.AppendFormat("  VoltageVAOEInSupported : {0}{1}", VoltageVAOEInSupported, Environment.NewLine);
            builder.AppendFormat("  CurrentIAOE : {0}{1}", CurrentIAOE, Environment.NewLine);
            builder.AppendFormat("  CurrentIAOEState : {0}{1}", CurrentIAOEState, Environment.NewLine);
            builder.AppendFormat("  CurrentIAOESupported : {0}{1}", CurrentIAOESupported, Environment.NewLine);
            builder.AppendFormat("  CurrentIAOEIn : {0}{1}", CurrentIAOEIn, Environment.NewLine);
            builder.AppendFormat("  CurrentIAOEInState : {0}{1}", CurrentIAOEInState, Environment.NewLine);
            builder.AppendFormat("  CurrentIAOEInSupported : {0}{1}", CurrentIAOEInSupported, Environment.NewLine);
            builder.AppendFormat("  NicPower : {0}{1}", NicPower, Environment.NewLine);
            builder.AppendFormat("  NicPowerState : {0}{1}", NicPowerState, Environment.NewLine);
            builder.AppendFormat("  NicPowerSupported : {0}{1}", NicPowerSupported, Environment.NewLine);
            builder.AppendFormat("  Voltage0V9 : {0}{1}", Voltage0V9, Environment.NewLine);
            builder.AppendFormat("  Voltage0V9State : {0}{1}", Voltage0V9State, Environment.NewLine);
            builder.AppendFormat("  Voltage0V9Supported : {0}{1}", Voltage0V9Supported, Environment.NewLine);
            builder.AppendFormat("  Current0V9 : {0}{1}", Current0V9, Environment.NewLine);
            builder.AppendFormat("  Current0V9State : {0}{1}", Current0V9State, Environment.NewLine);
            builder.AppendFormat("  Current0V9Supported : {0}{1}", Current0V9Supported, Environment.NewLine);
            builder.AppendFormat("  Current1V2 : {0}{1}", Current1V2, Environment.NewLine);
            builder.AppendFormat("  Current1V2State : {0}{1}", Current1V2State, Environment.NewLine);
            builder.AppendFormat("  Current1V2Supported : {0}{1}", Current1V2Supported, Environment.NewLine);
            builder.AppendFormat("  VoltageADC0V9 : {0}{1}", VoltageADC0V9, Environment.NewLine);
            builder.AppendFormat("  VoltageADC0V9State : {0}{1}", VoltageADC0V9State, Environment.NewLine);
            builder.AppendFormat("  VoltageADC0V9Supported : {0}{1}", VoltageADC0V9Supported, Environment.NewLine);
            builder.AppendFormat("  ControllerTemperature2 : {0}{1}", ControllerTemperature2, Environment.NewLine);
            builder.AppendFormat("  ControllerTemperature2State : {0}{1}", ControllerTemperature2State, Environment.NewLine);
            builder.AppendFormat("  ControllerTemperature2Supported : {0}{1}", ControllerTemperature2Supported, Environment.NewLine);
            builder.AppendFormat("  VoltageRegulatorTemperature : {0}{1}", VoltageRegulatorTemperature, Environment.NewLine);
            builder.AppendFormat("  VoltageRegulatorTemperatureState : {0}{1}", VoltageRegulatorTemperatureState, Environment.NewLine);
            builder.AppendFormat("  VoltageRegulatorTemperatureSupported : {0}{1}", VoltageRegulatorTemperatureSupported, Environment.NewLine);
            builder.AppendFormat("  VoltageRegulator0V9Temperature : {0}{1}", VoltageRegulator0V9Temperature, Environment.NewLine);
            builder.AppendFormat("  VoltageRegulator0V9TemperatureState : {0}{1}", VoltageRegulator0V9TemperatureState, Environment.NewLine);
            builder.AppendFormat("  VoltageRegulator0V9TemperatureSupported : {0}{1}", VoltageRegulator0V9TemperatureSupported, Environment.NewLine);
            builder.AppendFormat("  VoltageRegulator1V2Temperature : {0}{1}", VoltageRegulator1V2Temperature, Environment.NewLine);
            builder.AppendFormat("  VoltageRegulator1V2TemperatureState : {0}{1}", VoltageRegulator1V2TemperatureState, Environment.NewLine);
            builder.AppendFormat("  VoltageRegulator1V2TemperatureSupported : {0}{1}", VoltageRegulator1V2TemperatureSupported, Environment.NewLine);
            builder.AppendFormat("  VoltageInternalTemperatureSensor : {0}{1}", VoltageInternalTemperatureSensor, Environment.NewLine);
            builder.AppendFormat("  VoltageInternalTemperatureSensorState : {0}{1}", VoltageInternalTemperatureSensorState, Environment.NewLine);
            builder.AppendFormat("  VoltageInternalTemperatureSensorSupported : {0}{1}", VoltageInternalTemperatureSensorSupported, Environment.NewLine);
            builder.AppendFormat("  ControllerInternalADCTemperature : {0}{1}", ControllerInternalADCTemperature, Environment.NewLine);
            builder.AppendFormat("  ControllerInternalADCTemperatureState : {0}{1}", ControllerInternalADCTemperatureState, Environment.NewLine);
            builder.AppendFormat("  ControllerInternalADCTemperatureSupported : {0}{1}", ControllerInternalADCTemperatureSupported, Environment.NewLine);
            builder.AppendFormat("  VoltageExternalTemperatureSensor : {0}{1}", VoltageExternalTemperatureSensor, Environment.NewLine);
            builder.AppendFormat("  VoltageExternalTemperatureSensorState : {0}{1}", VoltageExternalTemperatureSensorState, Environment.NewLine);
            builder.AppendFormat("  VoltageExternalTemperatureSensorSupported : {0}{1}", VoltageExternalTemperatureSensorSupported, Environment.NewLine);
            builder.AppendFormat("  ControllerExternalADCTemperature : {0}{1}", ControllerExternalADCTemperature, Environment.NewLine);
            builder.AppendFormat("  ControllerExternalADCTemperatureState : {0}{1}", ControllerExternalADCTemperatureState, Environment.NewLine);
            builder.AppendFormat("  ControllerExternalADCTemperatureSupported : {0}{1}", ControllerExternalADCTemperatureSupported, Environment.NewLine);
            builder.AppendFormat("  AmbientTemperature : {0}{1}", AmbientTemperature, Environment.NewLine);
            builder.AppendFormat("  AmbientTemperatureState : {0}{1}", AmbientTemperatureState, Environment.NewLine);
            builder.AppendFormat("  AmbientTemperatureSupported : {0}{1}", AmbientTemperatureSupported, Environment.NewLine);
            builder.AppendFormat("  Airflow : {0}{1}", Airflow, Environment.NewLine);
            builder.AppendFormat("  AirflowState : {0}{1}", AirflowState, Environment.NewLine);
            builder.AppendFormat("  AirflowSupported : {0}{1}", AirflowSupported, Environment.NewLine);
            builder.AppendFormat("  VoltageVdd08dVss08dCsr : {0}{1}", VoltageVdd08dVss08dCsr, Environment.NewLine);
            builder.AppendFormat("  VoltageVdd08dVss08dCsrState : {0}{1}", VoltageVdd08dVss08dCsrState, Environment.NewLine);
            builder.AppendFormat("  VoltageVdd08dVss08dCsrSupported : {0}{1}", VoltageVdd08dVss08dCsrSupported, Environment.NewLine);
            builder.AppendFormat("  VoltageVdd08dVss08dCsrExtAdc : {0}{1}", VoltageVdd08dVss08dCsrExtAdc, Environment.NewLine);
            builder.AppendFormat("  VoltageVdd08dVss08dCsrExtAdcState : {0}{1}", VoltageVdd08dVss08dCsrExtAdcState, Environment.NewLine);
            builder.AppendFormat("  VoltageVdd08dVss08dCsrExtAdcSupported : {0}{1}", VoltageVdd08dVss08dCsrExtAdcSupported, Environment.NewLine);
            builder.AppendFormat("  HotpointTemperature : {0}{1}", HotpointTemperature, Environment.NewLine);
            builder.AppendFormat("  HotpointTemperatureState : {0}{1}", HotpointTemperatureState, Environment.NewLine);
            builder.AppendFormat("  HotpointTemperatureSupported : {0}{1}", HotpointTemperatureSupported, Environment.NewLine);
            builder.AppendFormat("  PhyPowerSwitchPort0 : {0}{1}", PhyPowerSwitchPort0, Environment.NewLine);
            builder.AppendFormat("  PhyPowerSwitchPort0State : {0}{1}", PhyPowerSwitchPort0State, Environment.NewLine);
            builder.AppendFormat("  PhyPowerSwitchPort0Supported : {0}{1}", PhyPowerSwitchPort0Supported, Environment.NewLine);
            builder.AppendFormat("  PhyPowerSwitchPort1 : {0}{1}", PhyPowerSwitchPort1, Environment.NewLine);
            builder.AppendFormat("  PhyPowerSwitchPort1State : {0}{1}", PhyPowerSwitchPort1State, Environment.NewLine);
            builder.AppendFormat("  PhyPowerSwitchPort1Supported : {0}{1}", PhyPowerSwitchPort1Supported, Environment.NewLine);
            builder.AppendFormat("  MumVcc : {0}{1}", MumVcc, Environment.NewLine);
            builder.AppendFormat("  MumVccState : {0}{1}", MumVccState, Environment.NewLine);
            builder.AppendFormat("  MumVccSupported : {0}{1}", MumVccSupported, Environment.NewLine);
            builder.AppendFormat("  Voltage0v9PhaseA : {0}{1}", Voltage0v9PhaseA, Environment.NewLine);
            builder.AppendFormat("  Voltage0v9PhaseAState : {0}{1}", Voltage0v9PhaseAState, Environment.NewLine);
            builder.AppendFormat("  Voltage0v9PhaseASupported : {0}{1}", Voltage0v9PhaseASupported, Environment.NewLine);
            builder.AppendFormat("  Current0v9PhaseA : {0}{1}", Current0v9PhaseA, Environment.NewLine);
            builder.AppendFormat("  Current0v9PhaseAState : {0}{1}", Current0v9PhaseAState, Environment.NewLine);
            builder.AppendFormat("  Current0v9PhaseASupported : {0}{1}", Current0v9PhaseASupported, Environment.NewLine);
            builder.AppendFormat("  Temperature0v9PhaseA : {0}{1}", Temperature0v9PhaseA, Environment.NewLine);
            builder.AppendFormat("  Temperature0v9PhaseAState : {0}{1}", Temperature0v9PhaseAState, Environment.NewLine);
            builder.AppendFormat("  Temperature0v9PhaseASupported : {0}{1}", Temperature0v9PhaseASupported, Environment.NewLine);
            builder.AppendFormat("  Voltage0v9PhaseB : {0}{1}", Voltage0v9PhaseB, Environment.NewLine);
            builder.AppendFormat("  Voltage0v9PhaseBState : {0}{1}", Voltage0v9PhaseBState, Environment.NewLine);
            builder.AppendFormat("  Voltage0v9PhaseBSupported : {0}{1}", Voltage0v9PhaseBSupported, Environment.NewLine);
            builder.AppendFormat("  Current0v9PhaseB : {0}{1}", Current0v9PhaseB, Environment.NewLine);
            builder.AppendFormat("  Current0v9PhaseBState : {0}{1}", Current0v9PhaseBState, Environment.NewLine);
            builder.AppendFormat("  Current0v9PhaseBSupported : {0}{1}", Current0v9PhaseBSupported, Environment.NewLine);
            builder.AppendFormat("  Temperature0v9PhaseB : {0}{1}", Temperature0v9PhaseB, Environment.NewLine);
            builder.AppendFormat("  Temperature0v9PhaseBState : {0}{1}", Temperature0v9PhaseBState, Environment.NewLine);
            builder.AppendFormat("  Temperature0v9PhaseBSupported : {0}{1}", Temperature0v9PhaseBSupported, Environment.NewLine);
            builder.AppendFormat("  Voltage1V2IntAdc : {0}{1}", Voltage1V2IntAdc, Environment.NewLine);
            builder.AppendFormat("  Voltage1V2IntAdcState : {0}{1}", Voltage1V2IntAdcState, Environment.NewLine);
            builder.AppendFormat("  Voltage1V2IntAdcSupported : {0}{1}", Voltage1V2IntAdcSupported, Environment.NewLine);
            builder.AppendFormat("  Voltage1V2ExtAdc : {0}{1}", Voltage1V2ExtAdc, Environment.NewLine);
            builder.AppendFormat("  Voltage1V2ExtAdcState : {0}{1}", Voltage1V2ExtAdcState, Environment.NewLine);
            builder.AppendFormat("  Voltage1V2ExtAdcSupported : {0}{1}", Voltage1V2ExtAdcSupported, Environment.NewLine);
            builder.AppendFormat("  Voltage1V8IntAdc : {0}{1}", Voltage1V8IntAdc, Environment.NewLine);
            builder.AppendFormat("  Voltage1V8IntAdcState : {0}{1}", Voltage1V8IntAdcState, Environment.NewLine);
            builder.AppendFormat("  Voltage1V8IntAdcSupported : {0}{1}", Voltage1V8IntAdcSupported, Environment.NewLine);
            builder.AppendFormat("  Voltage1V8ExtAdc : {0}{1}", Voltage1V8ExtAdc, Environment.NewLine);
            builder.AppendFormat("  Voltage1V8ExtAdcState : {0}{1}", Voltage1V8ExtAdcState, Environment.NewLine);
            builder.AppendFormat("  Voltage1V8ExtAdcSupported : {0}{1}", Voltage1V8ExtAdcSupported, Environment.NewLine);
            builder.AppendFormat("  MasterPTATIntAdcVoltage : {0}{1}", MasterPTATIntAdcVoltage, Environment.NewLine);
            builder.AppendFormat("  MasterPTATIntAdcVoltageState : {0}{1}", MasterPTATIntAdcVoltageState, Environment.NewLine);
            builder.AppendFormat("  MasterPTATIntAdcVoltageSupported : {0}{1}", MasterPTATIntAdcVoltageSupported, Environment.NewLine);
            builder.AppendFormat("  MasterDieTemperatureIntAdc : {0}{1}", MasterDieTemperatureIntAdc, Environment.NewLine);
            builder.AppendFormat("  MasterDieTemperatureIntAdcState : {0}{1}", MasterDieTemperatureIntAdcState, Environment.NewLine);
            builder.AppendFormat("  MasterDieTemperatureIntAdcSupported : {0}{1}", MasterDieTemperatureIntAdcSupported, Environment.NewLine);
            builder.AppendFormat("  MasterPTATVoltageExtAdc : {0}{1}", MasterPTATVoltageExtAdc, Environment.NewLine);
            builder.AppendFormat("  MasterPTATVoltageExtAdcState : {0}{1}", MasterPTATVoltageExtAdcState, Environment.NewLine);
            builder.AppendFormat("  MasterPTATVoltageExtAdcSupported : {0}{1}", MasterPTATVoltageExtAdcSupported, Environment.NewLine);
            builder.AppendFormat("  MasterDieTemperatureExtAdc : {0}{1}", MasterDieTemperatureExtAdc, Environment.NewLine);
            builder.AppendFormat("  MasterDieTemperatureExtAdcState : {0}{1}", MasterDieTemperatureExtAdcState, Environment.NewLine);
            builder.AppendFormat("  MasterDieTemperatureExtAdcSupported : {0}{1}", MasterDieTemperatureExtAdcSupported, Environment.NewLine);
            builder.AppendFormat("  SlavePTATIntAdcVoltage : {0}{1}", SlavePTATIntAdcVoltage, Environment.NewLine);
            builder.AppendFormat("  SlavePTATIntAdcVoltageState : {0}{1}", SlavePTATIntAdcVoltageState, Environment.NewLine);
            builder.AppendFormat("  SlavePTATIntAdcVoltageSupported : {0}{1}", SlavePTATIntAdcVoltageSupported, Environment.NewLine);
            builder.AppendFormat("  SlaveDieTemperatureIntAdc : {0}{1}", SlaveDieTemperatureIntAdc, Environment.NewLine);
            builder.AppendFormat("  SlaveDieTemperatureIntAdcState : {0}{1}", SlaveDieTemperatureIntAdcState, Environment.NewLine);
            builder.AppendFormat("  SlaveDieTemperatureIntAdcSupported : {0}{1}", SlaveDieTemperatureIntAdcSupported, Environment.NewLine);
            builder.AppendFormat("  SlavePTATVoltageExtAdc : {0}{1}", SlavePTATVoltageExtAdc, Environment.NewLine);
            builder.AppendFormat("  SlavePTATVoltageExtAdcState : {0}{1}", SlavePTATVoltageExtAdcState, Environment.NewLine);
            builder.AppendFormat("  SlavePTATVoltageExtAdcSupported : {0}{1}", SlavePTATVoltageExtAdcSupported, Environment.NewLine);
            builder.AppendFormat("  SlaveDieTemperatureExtAdc : {0}{1}", SlaveDieTemperatureExtAdc, Environment.NewLine);
            builder.AppendFormat("  SlaveDieTemperatureExtAdcState : {0}{1}", SlaveDieTemperatureExtAdcState, Environment.NewLine);
            builder.AppendFormat("  SlaveDieTemperatureExtAdcSupported : {0}{1}", SlaveDieTemperatureExtAdcSupported, Environment.NewLine);
            builder.AppendFormat("  VoltageSodimm : {0}{1}", VoltageSodimm, Environment.NewLine);
            builder.AppendFormat("  VoltageSodimmState : {0}{1}", VoltageSodimmState, Environment.NewLine);
            builder.AppendFormat("  VoltageSodimmSupported : {0}{1}", VoltageSodimmSupported, Environment.NewLine);
            builder.AppendFormat("  TemperatureSodimm0 : {0}{1}", TemperatureSodimm0, Environment.NewLine);
            builder.AppendFormat("  TemperatureSodimm0State : {0}{1}", TemperatureSodimm0State, Environment.NewLine);
            builder.AppendFormat("  TemperatureSodimm0Supported : {0}{1}", TemperatureSodimm0Supported, Environment.NewLine);
            builder.AppendFormat("  TemperatureSodimm1 : {0}{1}", TemperatureSodimm1, Environment.NewLine);
            builder.AppendFormat("  TemperatureSodimm1State : {0}{1}", TemperatureSodimm1State, Environment.NewLine);
            builder.AppendFormat("  TemperatureSodimm1Supported : {0}{1}", TemperatureSodimm1Supported, Environment.NewLine);
            builder.AppendFormat("  VoltagePhy0Vcc : {0}{1}", VoltagePhy0Vcc, Environment.NewLine);
            builder.AppendFormat("  VoltagePhy0VccState : {0}{1}", VoltagePhy0VccState, Environment.NewLine);
            builder.AppendFormat("  VoltagePhy0VccSupported : {0}{1}", VoltagePhy0VccSupported, Environment.NewLine);
            builder.AppendFormat("  VoltagePhy1Vcc : {0}{1}", VoltagePhy1Vcc, Environment.NewLine);
            builder.AppendFormat("  VoltagePhy1VccState : {0}{1}", VoltagePhy1VccState, Environment.NewLine);
            builder.AppendFormat("  VoltagePhy1VccSupported : {0}{1}", VoltagePhy1VccSupported, Environment.NewLine);
            builder.AppendFormat("  TemperatureControllerTDiode : {0}{1}", TemperatureControllerTDiode, Environment.NewLine);
            builder.AppendFormat("  TemperatureControllerTDiodeState : {0}{1}", TemperatureControllerTDiodeState, Environment.NewLine);
            builder.AppendFormat("  TemperatureControllerTDiodeSupported : {0}{1}", TemperatureControllerTDiodeSupported, Environment.NewLine);
            builder.AppendFormat("  TemperatureBoardFront : {0}{1}", TemperatureBoardFront, Environment.NewLine);
            builder.AppendFormat("  TemperatureBoardFrontState : {0}{1}", TemperatureBoardFrontState, Environment.NewLine);
            builder.AppendFormat("  TemperatureBoardFrontSupported : {0}{1}", TemperatureBoardFrontSupported, Environment.NewLine);
            builder.AppendFormat("  TemperatureBoardBack : {0}{1}", TemperatureBoardBack, Environment.NewLine);
            builder.AppendFormat("  TemperatureBoardBackState : {0}{1}", TemperatureBoardBackState, Environment.NewLine);
            builder.AppendFormat("  TemperatureBoardBackSupported : {0}{1}", TemperatureBoardBackSupported, Environment.NewLine);
            builder.AppendFormat("  Current1v8 : {0}{1}", Current1v8, Environment.NewLine);
            builder.AppendFormat("  Current1v8State : {0}{1}", Current1v8State, Environment.NewLine);
            builder.AppendFormat("  Current1v8Supported : {0}{1}", Current1v8Supported, Environment.NewLine);
            builder.AppendFormat("  Current2v5 : {0}{1}", Current2v5, Environment.NewLine);
            builder.AppendFormat("  Current2v5State : {0}{1}", Current2v5State, Environment.NewLine);
            builder.AppendFormat("  Current2v5Supported : {0}{1}", Current2v5Supported, Environment.NewLine);
            builder.AppendFormat("  Current3v3 : {0}{1}", Current3v3, Environment.NewLine);
            builder.AppendFormat("  Current3v3State : {0}{1}", Current3v3State, Environment.NewLine);
            builder.AppendFormat("  Current3v3Supported : {0}{1}", Current3v3Supported, Environment.NewLine);
            builder.AppendFormat("  Current12v0 : {0}{1}", Current12v0, Environment.NewLine);
            builder.AppendFormat("  Current12v0State : {0}{1}", Current12v0State, Environment.NewLine);
            builder.AppendFormat("  Current12v0Supported : {0}{1}", Current12v0Supported, Environment.NewLine);
            // Every appended line ends with a newline, so the returned text ends with one after
            // the Current12v0Supported line.
            return builder.ToString();
        }

        #region Enums
    	/// <summary>
    	/// Every state enum below uses the same five values, 0 through 4, with ulong as the
    	/// underlying type. That type lets the property getters unbox a UInt64 value directly.
    	/// Renumbering any member changes how the stored values are interpreted.
    	/// </summary>
    	public enum AOETemperatureStateEnum : ulong {
            /// <summary>
            /// _Ok is 0, which is also the default value of the enum type. An unassigned field of
            /// this type therefore reads as _Ok, the same as the getter fallback.
            /// </summary>
            _Ok=0,
            _Warning=1,
            /// <summary>
            /// Relational comparisons follow the numbers, so a test such as state &gt;= _Fatal also
            /// catches _Broken and _NoReading.
            /// </summary>
            _Fatal=2,
            _Broken=3,
            /// <summary>
            /// 4 is the highest named value. Larger stored numbers still convert without error and
            /// print as digits.
            /// </summary>
            _NoReading=4,
        }

        /// <summary>
        /// These enums are nested in the class, so code outside it names them as
        /// EFX_MonitorSfc90x0.AirflowStateEnum and so on.
        /// </summary>
        public enum AirflowStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum AmbientTemperatureStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum ControllerCoolingStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum ControllerExternalADCTemperatureStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum ControllerInternalADCTemperatureStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum ControllerTemperature2StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        /// <summary>
        /// Example: a stored ControllerTemperatureState of 2 unboxes to _Fatal, and a stored 3
        /// unboxes to _Broken.
        /// </summary>
        public enum ControllerTemperatureStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Current0V9StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Current0v9PhaseAStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Current0v9PhaseBStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Current12v0StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Current1V2StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Current1v8StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Current2v5StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Current3v3StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum CurrentIAOEInStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum CurrentIAOEStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        /// <summary>
        /// No [Flags] attribute is present, so the values are codes, not bits. 3 means _Broken, not
        /// _Warning and _Fatal together.
        /// </summary>
        public enum Fan0StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        /// <summary>
        /// Every reading has its own enum type, so Fan0State == Fan1State does not compile. Casting
        /// both to ulong first compares their codes.
        /// </summary>
        public enum Fan1StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        /// <summary>
        /// Moving a state between enums goes through ulong. (Fan3StateEnum)(ulong)Fan2State keeps
        /// the code, so _Fatal stays 2 and becomes Fan3StateEnum._Fatal.
        /// </summary>
        public enum Fan2StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Fan3StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Fan4StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum HotpointTemperatureStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum MasterDieTemperatureExtAdcStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum MasterDieTemperatureIntAdcStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum MasterPTATIntAdcVoltageStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum MasterPTATVoltageExtAdcStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum MumVccStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        /// <summary>
        /// Member names begin with an underscore, so Enum.Parse needs "_Warning", and the plain
        /// text "Warning" is rejected.
        /// </summary>
        public enum NicPowerStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum PSUAOETemperatureStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum PSUTemperatureStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum PhyCoolingStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum PhyPowerSwitchPort0StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum PhyPowerSwitchPort1StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum PhyTemperatureStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum SlaveDieTemperatureExtAdcStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum SlaveDieTemperatureIntAdcStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum SlavePTATIntAdcVoltageStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum SlavePTATVoltageExtAdcStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Temperature0v9PhaseAStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Temperature0v9PhaseBStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum TemperatureBoardBackStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum TemperatureBoardFrontStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum TemperatureControllerTDiodeStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum TemperatureSodimm0StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum TemperatureSodimm1StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Voltage0V9StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Voltage0v9PhaseAStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Voltage0v9PhaseBStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        /// <summary>
        /// Each state is read through its own member numbers. Example: if _Broken here were set to
        /// 5, a stored 3 would print as a bare number for Voltage12VState while other readings
        /// still showed _Broken.
        /// </summary>
        public enum Voltage12VStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Voltage1V0StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Voltage1V2AStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Voltage1V2ExtAdcStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Voltage1V2IntAdcStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Voltage1V2StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Voltage1V8ExtAdcStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Voltage1V8IntAdcStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Voltage1V8StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Voltage2V5StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum Voltage3V3StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum VoltageADC0V9StateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum VoltageExternalTemperatureSensorStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum VoltageInternalTemperatureSensorStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum VoltagePhy0VccStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum VoltagePhy1VccStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum VoltageRegulator0V9TemperatureStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum VoltageRegulator1V2TemperatureStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum VoltageRegulatorTemperatureStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum VoltageSodimmStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum VoltageVAOEInStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum VoltageVAOEStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum VoltageVdd08dVss08dCsrExtAdcStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        public enum VoltageVdd08dVss08dCsrStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }

        /// <summary>
        /// The enums are ordered by ordinal name, with upper case before lower case, not by
        /// property order. Finding one means searching by its name.
        /// </summary>
        public enum VoltageVrefStateEnum : ulong {
            _Ok=0,
            _Warning=1,
            _Fatal=2,
            _Broken=3,
            _NoReading=4,
        }
        #endregion // Enums
    }

}
