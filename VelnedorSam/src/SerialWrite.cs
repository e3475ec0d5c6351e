/*
 * Writes view settings as DWORD values under the current user's registry key named by
 * SerialRead.ProgramKey, with one subkey per section. Only one section key is open at a time:
 * starting a section closes the previous one, End closes the current one, and Close ends the last
 * section before closing the program key. PutValue needs an open section, so it must be called
 * between a Start and its End.
 */
using System;
using Microsoft.Win32;

namespace Velnedor.Sam
{
    /// <summary>
    /// Saves the view state that SerialRead reads back: values are put between StartGlobal and
    /// EndGlobal, or between StartAdapter and EndAdapter for one adapter node.
    /// </summary>
    internal class SerialWrite
    {
        private RegistryKey _program;
        private RegistryKey _section;

        internal SerialWrite()
        {
            _program = Registry.CurrentUser.CreateSubKey(SerialRead.ProgramKey);
        }

        internal void StartGlobal()
        {
            Start(SerialRead.GlobalSection);
        }

        internal void EndGlobal()
        {
            End();
        }

        internal void StartAdapter(string key)
        {
            // Each adapter gets its own subkey below the adapter section, named by the key passed
            // in.
            Start(SerialRead.AdapterSection + @"\" + key);
        }

        internal void EndAdapter()
        {
            End();
        }

        private void Start(string section)
        {
            End();
            _section = _program.CreateSubKey(section);
        }

        private void End()
        {
            if (_section != null)
            {
                _section.Close();
                _section = null;
            }
        }

        internal void PutValue(string name, bool value)
        {
            // A boolean is stored as DWORD 1 for true or 0 for false.
            _section.SetValue(name, value ? 1 : 0, RegistryValueKind.DWord);
        }

        internal void PutValue(string name, int value)
        {
            _section.SetValue(name, value, RegistryValueKind.DWord);
        }

        internal void Close()
        {
            End();
            _program.Close();
        }
    }
}
