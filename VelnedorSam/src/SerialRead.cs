using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace Velnedor.Sam
{
    /// <summary>
    /// Reads the saved view state: the global options and column layout (MoveToGlobal) and the
    /// choices of each adapter node (MoveToAdapter). They live in the current user's registry under
    /// the program's key, as SerialWrite leaves them; a value never saved reads as its default.
    /// </summary>
    public class SerialRead
    {
        internal const string GlobalSection = "Global";
        internal const string AdapterSection = "Adapters";

        /// <summary>
        /// HKCU\software\Velnedor Communications\Velnedor Adapter Manager
        /// </summary>
        internal static string ProgramKey
        {
            get { return Const.ManufacturerKey + @"Velnedor Adapter Manager"; }
        }

        private Dictionary<string, object> _values = new Dictionary<string, object>();

        internal void MoveToGlobal()
        {
            Load(GlobalSection);
        }

        internal void MoveToAdapter(string key)
        {
            Load(AdapterSection + @"\" + key);
        }

        private void Load(string section)
        {
            _values.Clear();
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(ProgramKey + @"\" + section))
            {
                if (key == null)
                {
                    return;
                }
                foreach (string name in key.GetValueNames())
                {
                    _values[name] = key.GetValue(name);
                }
            }
        }

        internal bool GetValue(string name, bool defaultValue)
        {
            object v;
            return _values.TryGetValue(name, out v) && v is int ? (int)v != 0 : defaultValue;
        }

        internal int GetValue(string name, int defaultValue)
        {
            object v;
            return _values.TryGetValue(name, out v) && v is int ? (int)v : defaultValue;
        }
    }
}
