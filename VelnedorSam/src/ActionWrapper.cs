using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Velnedor.Sam
{
    /// <summary>description of ActionWrapper class</summary>
    /// The purpose of this class is to handle the messages which pass between classes such
    /// as the PhysicalPortDetail and its tabs, and the MainForm.  A WrapperAction contains
    /// information about an action that is requested, and the object of type ObjectBase
    /// that the action applies to.
    internal class ActionWrapper : IDisposable
    {
        #region Enums / Embedded

        /// <summary>Action verbs</summary>
        internal enum Action
        {
            /// <summary>
            /// Pending is -1, below Shutdown (0). It falls under the "&lt; GeneralConfigure"
            /// object-carrying range, but no constructor here produces it.
            /// </summary>
            Pending = -1, // pending action - used to track currently executing actions
            Shutdown = 0,

            // The following actions are always preceeded by the appropriate object
            // from ListViewType - e.g. an ActionWrapper(Team, FT_Team) 
            CreateVLAN = 1,
            AddVLAN,
            EditVLAN,
            DeleteVLAN,

            CreateTeam,
            EditTeam,
            DeleteTeam,

            // Actions carried out by PhysicalPort details
            NicDiags,
            GetDiagReport,

            // a team ONLY - the relevant port can be accessed through the FT_Group
            RemoveAdapter,
            RemoveAdapterRetainTeam,
            RemoveAdapterDeleteTeam,
            AddAdapter,

            /// <summary>
            /// Pinned to 14 so it follows AddAdapter (13) without a gap. GeneralConfigure must stay
            /// the lowest general value, because the constructors split actions by comparing
            /// against it.
            /// </summary>
            CreateTeamFromPorts = 14,

            /* these are the base for the General Actions */
            GeneralConfigure = 15,
            GeneralRescan = 16,
            GeneralReset = 17,
            GeneralConnect = 18,
            // only for debugging
            GeneralShowLog = 19, // display the log
            GeneralHideLog = 20, // hide the log
            GeneralShowMasterReport = 21, // show the master report
            // lets launch the team wizard by registering it witht he General segment
            GeneralTeamWizard,
            GeneralVLANWizard

        } ;

        #endregion

        #region Class Members
        /// <summary>Action verb</summary>
        private Action _verb;

        /// <summary>Object to which the action applies</summary>
        private ObjectBase _obj;

        /// <summary>PortS used as a list -- used for team creation for those ftgs whose power managers are active</summary>
        private List<PhysicalPort> _pps;

        /// <summary>Whether debug mode is active</summary>
        private bool _isDebug;

        #endregion

        #region Constructors

        /// <summary>Ctor which allows the physical port to be omitted</summary>
        /// <param name="v">Verb</param>
        internal ActionWrapper(Action v)
        {
            // Shutdown has its own parameterless constructor, which leaves no object, so it is
            // rejected here.
            if (v == Action.Shutdown)
                throw new ArgumentException("Use default ctor for Shutdown actions");

            // General actions start at GeneralConfigure (15) and carry no object. Anything below
            // that needs an ObjectBase and must use the two-argument constructor.
            if (v < Action.GeneralConfigure)
                throw new NullReferenceException("Use ActrionWrapper(Action, ObjectBase) for non-general actions");

            _verb = v;
            _obj = null;
            _isDebug = false;
        }
        
        /// <summary>"Full-fat" ctor  - want all parameters to be specified</summary>
        /// <param name="v">Verb</param>
        /// <param name="ab">Component to which the action gets applied</param>
        internal ActionWrapper(Action v, ObjectBase ab)
        {
            if (v == Action.Shutdown)
                throw new ArgumentException("Use default ctor for Shutdown actions");

            // The reverse of the check in the single-argument constructor. Values from
            // GeneralConfigure (15) upwards never carry an object.
            if (v >= Action.GeneralConfigure)
                throw new ArgumentOutOfRangeException("Use ActionWrapper(Action) for general actions");

            // Obj returns _obj without a null check, so a null target is refused here.
            if (ab == null)
                throw new ArgumentNullException("You must specify a valid ObjectBase");

            _verb = v;
            _obj = ab;
            _isDebug = false;
        }


        /// <summary>
        /// Constructs a message for a call back after completion of a job using a list of ports
        /// </summary>
        /// <param name="pps">List of ports to use for callback activity</param>
        internal ActionWrapper(List<PhysicalPort> pps)
        {
            // This constructor is the only way to set CreateTeamFromPorts, and Ports hands the
            // list back as is. A null list is therefore rejected up front. An empty list is
            // accepted.
            if (pps == null)
                throw new ArgumentNullException("You must specify a valid port array");

            // The verb is fixed and _obj stays null, which is why Obj refuses this verb and points
            // callers at Ports.
            _verb = Action.CreateTeamFromPorts;
            _pps = pps;
            _isDebug = false;
        }

        /// <summary>"Full-fat" ctor 2 - want all parameters to be specified</summary>
        /// <param name="v">Verb</param>
        /// <param name="ab">Component to which the action gets applied</param>
        /// <param name="debugging">Whether the app is in debug mode</param>
        internal ActionWrapper(Action v, ObjectBase ab, bool debugging)
        {
            if (v == Action.Shutdown)
                throw new ArgumentException("Use default ctor for Shutdown actions");

            // Same range rule as the two-argument constructor; only the debug flag differs.
            if (v >= Action.GeneralConfigure)
                throw new ArgumentOutOfRangeException("Use ActionWrapper(Action) for general actions");

            if (ab == null)
                throw new ArgumentNullException("You must specify a valid ObjectBase");

            _verb = v;
            _obj = ab;
            _isDebug = debugging;
        }

        /// <summary>Terminate ActionWrapper's background thread without worker blocking</summary>
        internal ActionWrapper()
        {
            // _isDebug is left at its default of false.
            _verb = Action.Shutdown;
            _obj = null;
        }

        #endregion

        #region Accessors
        /// <summary>Is the app in debug mode</summary>
        internal bool IsDebug
        {
            get
            {
                return _isDebug;
            }
        }

        /// <summary>Action Verb, singular</summary>
        internal Action Verb
        {
            get
            {
                return _verb;
            }
        }

        /// <summary>
        /// Object which the ActionWrapper is functioning on
        /// </summary>
        /// <exception cref="NullReferenceException">When the verb is shutdown, which doesn't have an object</exception>
        /// <exception cref="InvalidOperationException">Use accessor Ports for CreateTeamFromPorts action</exception>
        internal ObjectBase Obj
        {
            get
            {
                // A shutdown message has no target, so reading Obj throws instead of returning
                // null.
                if (_verb == Action.Shutdown)
                    throw new NullReferenceException("There is no object for a shutdown action");

                // For this verb _obj is never set. The ports are only available through Ports.
                if (_verb == Action.CreateTeamFromPorts)
                    throw new InvalidOperationException("Use accessor Ports for CreateTeamFromPorts action");

                return _obj;
            }
        }

        /// <summary>
        /// Gets the list of physical ports for which this action is to take effect
        /// </summary>
        /// <exception cref="InvalidOperationException">Use accessor Ports ONLY for CreateTeamFromPorts action</exception>
        internal List<PhysicalPort> Ports
        {
            get
            {
                // _pps is only assigned for CreateTeamFromPorts, so any other verb would read
                // null.
                if (_verb != Action.CreateTeamFromPorts)
                    throw new InvalidOperationException("Use accessor Ports ONLY for CreateTeamFromPorts action");
                
                return _pps;
            }
        }

        /// <summary>
        /// Test whether action is a shutdown request (?)
        /// </summary>
        internal bool IsShutdown
        {
            get
            {
                return _verb == ActionWrapper.Action.Shutdown;
            }
        }
        #endregion

        #region Disposal

        #region IDisposable Members

        /// <summary>
        /// Only the object reference is released; the verb and port list remain readable
        /// afterwards.
        /// </summary>
        void IDisposable.Dispose()
        {
            _obj = null;
        }

        #endregion
        #endregion
    }
}
