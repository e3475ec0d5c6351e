/*
 * Serializes access to the application's stored settings through a named system mutex, so every
 * instance opening the same name, in this or another process, waits its turn. Each read reloads
 * the stored values under the mutex; writes either save at once or span BeginSaveSettings to
 * EndSaveSettings.
 */
using System;
using System.Threading;

namespace Velnedor.Sam
{
    class SettingsManager : IDisposable
    {
        Properties.Settings _settings;

        // We need to serialize all accesses to the settings file
        Mutex _mutex;

        internal SettingsManager()
        {
            _settings = new Properties.Settings();
            _mutex = new Mutex(false, "SAM configuration");
        }

        public void Dispose()
        {
            _mutex.Close();
            _mutex = null;
            _settings = null;
        }

        /// <summary>
        /// Returns still holding the mutex; EndSaveSettings must follow on the same thread to save
        /// the edits and release it.
        /// </summary>
        internal Properties.Settings BeginSaveSettings()
        {
            _mutex.WaitOne();
            _settings.Reload();
            return _settings;
        }

        internal Properties.Settings GetCurrentSettings()
        {
            _mutex.WaitOne();
            _settings.Reload();
            _mutex.ReleaseMutex();
            return _settings;
        }

        internal void EndSaveSettings()
        {
            _settings.Save();
            _mutex.ReleaseMutex();
        }

        internal void SaveSettings()
        {
            _mutex.WaitOne();
            _settings.Save();
            _mutex.ReleaseMutex();
        }
    }
}
