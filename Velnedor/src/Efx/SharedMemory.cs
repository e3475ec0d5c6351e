using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Text;

namespace Velnedor.Efx
{
    /// <summary>
    /// Shared memory that hands the logon user name and password to the firmware update tool,
    /// which is started with "/pm SharedMemoryFileName".
    /// The memory is a file-backed map (a named map needs a backing file under Mono); its path is
    /// SharedMemoryFileName. Layout: the user name, a NUL, the password, a NUL, all UTF-16LE,
    /// and nothing else. The file is removed on Dispose.
    /// </summary>
    public class SharedMemory : IDisposable
    {
        private string _fileName;
        private MemoryMappedFile _map;

        public SharedMemory(ref string user, ref string pwd)
        {
            _fileName = Path.Combine(Path.GetTempPath(), "VelnedorSam-" + Guid.NewGuid().ToString("N") + ".shm");
            byte[] data = Encoding.Unicode.GetBytes(user + "\0" + pwd + "\0");
            try
            {
                FileStream fs = new FileStream(_fileName, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.ReadWrite);
                fs.SetLength(data.Length);
                _map = MemoryMappedFile.CreateFromFile(fs, null, data.Length, MemoryMappedFileAccess.ReadWrite,
                                                       null, HandleInheritability.None, false);
                using (MemoryMappedViewAccessor view = _map.CreateViewAccessor())
                {
                    view.WriteArray(0, data, 0, data.Length);
                    view.Flush();
                }
            }
            catch (Exception)
            {
                Dispose();
            }
            Array.Clear(data, 0, data.Length);
        }

        /// <summary>
        /// True when the memory was made and holds the credentials
        /// </summary>
        public bool IsValid
        {
            get
            {
                return _map != null;
            }
        }

        /// <summary>
        /// The name the update tool opens the memory by
        /// </summary>
        public string SharedMemoryFileName
        {
            get
            {
                return _fileName;
            }
        }

        public void Dispose()
        {
            if (_map != null)
            {
                _map.Dispose();
                _map = null;
            }
            if (File.Exists(_fileName))
            {
                File.Delete(_fileName);
            }
        }
    }
}
