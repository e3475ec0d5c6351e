/*
 * Wraps a native module loaded with LoadLibraryEx, either from a path the caller gives or from a
 * system library in the Windows system directory, and loads icons from its resources. Dispose or
 * the finalizer frees the module handle and then zeroes it, so a second release does nothing.
 * Failures to load the module or an icon are raised through Win32.ThrowLastError.
 */
using System;
using Icon = System.Drawing.Icon;

namespace Velnedor.Utils
{
    internal class Win32Library : IDisposable
    {
        public enum SetupApi {
            Adapter = 5,
            NetworkConnection = 6,
            UnknownDevice = 12,
            System = 21,
            Multifunction = 25,
        }

        public enum SystemLib {
            _LibraryNameProvided = -1,
            SetupApi = 0,
            Shell32 = 1,
            NetShell = 2
        }

        /// <summary>
        /// The array is indexed by SystemLib value, so its entries must stay in the enum's order.
        /// _LibraryNameProvided (-1) has no entry here.
        /// </summary>
        private readonly string[] syslibNames = {
                                            @"\setupapi.dll", 
                                            @"\shell32.dll", 
                                            @"\netshell.dll" 
                                            };

        public Win32Library(string file, uint flags)
        {
            hModule = Win32.LoadLibraryEx(file, IntPtr.Zero, flags);

            if(IntPtr.Zero == hModule)
                Win32.ThrowLastError();
        }

        public Win32Library(SystemLib libIdx, uint flags)
        {
            string file = Environment.SystemDirectory + syslibNames[(int) libIdx];

            hModule = Win32.LoadLibraryEx(file, IntPtr.Zero, flags);

            if (IntPtr.Zero == hModule)
                Win32.ThrowLastError();
        }

        ~Win32Library()
        {
            ReleaseResources();
        }

        #region IDisposable Members

        public void Dispose()
        {
            ReleaseResources();
        }

        #endregion

        private void ReleaseResources()
        {
            if(IntPtr.Zero != hModule)
                Win32.FreeLibrary(hModule);

            hModule = IntPtr.Zero;
        }

        public IntPtr ToIntPtr(int i)
        {
            return (IntPtr)i;
        }

        public IntPtr ToIntPtr(SetupApi i)
        {
            // this is only valid if we're loading lib[0]
            if((lib != SystemLib._LibraryNameProvided) && ((int) lib != 0))
                throw new ArgumentException(
                    String.Format("Trying to access a Setupapi icon from the {1} lib", lib));

            return (IntPtr)((int)i); // handle sign extension                             
        }

        public Icon LoadIcon(IntPtr res)
        {
            // res may be a resource ordinal built by ToIntPtr; for example, Adapter becomes IntPtr
            // 5.
            IntPtr hIcon = Win32.LoadIcon(hModule, res);

            if(IntPtr.Zero == hIcon)
                Win32.ThrowLastError();

            Icon unsafeIcon = Icon.FromHandle(hIcon);
            // return a safe icon, because there seems to be some issues with doing a ToBitmap 
            // on the original icon so far as GDI+ is concerned ...
            Icon safeIcon = (Icon) unsafeIcon.Clone();

            // hIcon is destroyed before returning, so callers hold only the cloned icon and never
            // the native handle.
            Win32.DestroyIcon(hIcon);
            return safeIcon;
        }

        private IntPtr hModule;
        private SystemLib lib = SystemLib._LibraryNameProvided;
    }

}
