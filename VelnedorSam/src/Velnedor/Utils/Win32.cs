#region Namespaces.
using System;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;
using System.Runtime.Versioning;
using System.Security;
using System.Security.Permissions;
using System.ComponentModel;
#endregion

namespace Velnedor.Utils
{
    /// <summary>
    /// Defines the used Win32 and COM method, constant, structure and class members.
    /// </summary>
    public class Win32
    {
        #region Declarations.

        /// <summary>
        /// Layout matches the Win32 POINT structure, and ChildWindowFromPoint takes it by value.
        /// </summary>
        public struct POINT
        {
            public int x;
            public int y;
        }

        /// <summary>
        /// Field order matches the Win32 RECT structure. GetWindowRect fills it through the ref
        /// parameter.
        /// </summary>
        public struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;      
        }
        #endregion


        /// <summary>
        /// Imports the Win32 method which loads a DLL.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        public static extern IntPtr LoadLibraryEx(string fileName, IntPtr fileHandle, uint flags);

        /// <summary>
        /// Imports the Win32 method which frees a loaded DLL.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Imports the Win32 method which loads an icon.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto),
       ResourceExposure(ResourceScope.None)]
        public static extern IntPtr LoadIcon(IntPtr instance, IntPtr name);

        /// <summary>
        /// Imports the Win32 method which destroys an icon.
        /// </summary>
        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        public static extern bool DestroyIcon(IntPtr handle);

        [DllImport("user32.dll")]
        public static extern IntPtr ChildWindowFromPoint(
             IntPtr parent, POINT p);

        [DllImport("user32.dll", SetLastError = true)]
        public static extern bool GetWindowRect(IntPtr handle, ref RECT r);
        /// <summary>
        /// Defines the DLL load flag telling the OS to load a dll as a data file.
        /// </summary>
        public const uint LOAD_LIBRARY_AS_DATAFILE = 0x00000002;

        /// <summary>
        /// The parameterless Win32Exception picks up the last Win32 error of the calling thread.
        /// Call it immediately after the failed import that has SetLastError set, before any other
        /// call can overwrite that error.
        /// </summary>
        public static void ThrowLastError()
        {
            throw new Win32Exception();
        }
    }
}
