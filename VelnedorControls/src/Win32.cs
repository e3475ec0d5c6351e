using System;
using System.Runtime.InteropServices;

namespace Velnedor.Controls
{
    static class Win32
    {
        //----------------------------------------------------------
        // helper structures / definitions
        //----------------------------------------------------------

        // Message ids and constants
        internal const int WM_USER = 0x0400;
        /// <summary>
        /// IP address control messages are offsets from WM_USER, so 0x0400 + 100 gives 0x0464; the
        /// control reads only the message id, so the offset must stay exact.
        /// </summary>
        internal const int IPM_CLEARADDRESS = (WM_USER + 100);
        internal const int IPM_ISBLANK = (WM_USER + 105);

        /// <summary>
        /// Must succeed before an IP address window can be created, since the control class is only
        /// registered by this call.
        /// </summary>
        [DllImport("comctl32")]
        internal static extern Boolean InitCommonControlsEx(
            ref InitCommonControlsExStruct lpInitCtrls);

        /// <summary>
        /// Layout must match the native structure field for field: size first, then the class
        /// flags; size is expected to hold the byte count of this struct.
        /// </summary>
        internal struct InitCommonControlsExStruct
        {
            internal Int32 size;
            internal Int32 icc;
        }

        // Values for dwICC
        internal const int ICC_INTERNET_CLASSES = 0x00000800;


        // Values for winClass.style
        internal const int CS_VREDRAW = 0x0001;
        /// <summary>
        /// Class style bits are ORed together, so each value is a distinct single bit.
        /// </summary>
        internal const int CS_HREDRAW = 0x0002;
        internal const int CS_DBLCLKS = 0x0008;
        internal const int CS_GLOBALCLASS = 0x4000;


        // Values for window styles
        internal const int WS_CHILD = 0x40000000;     // Child window
        /// <summary>
        /// Window style bits combine with OR; a child control needs WS_CHILD plus a parent handle.
        /// </summary>
        internal const int WS_VISIBLE = 0x10000000;   // Initially Visible
        internal const int WS_TABSTOP = 0x00010000;   // User can tab to window

        // Extended window style values
        internal const int WS_EX_RIGHT = 0x00001000;      // Control alignment and bidi
        /// <summary>
        /// The zero-valued extended styles are the defaults, so ORing them in changes nothing; they
        /// exist only to name the default side.
        /// </summary>
        internal const int WS_EX_LEFT = 0x00000000;       // Control alignment and bidi
        internal const int WS_EX_RTLREADING = 0x00002000;     // Control alignment and bidi
        internal const int WS_EX_LTRREADING = 0x00000000; // Control alignment and bidi
        internal const int WS_EX_LEFTSCROLLBAR = 0x00004000;  // Control alignment and bidi
        internal const int WS_EX_RIGHTSCROLLBAR = 0x00000000; // Control alignment and bidi
        internal const int WS_EX_NOPARENTNOTIFY = 0x00000004;     // Win32 specific style
        internal const int WS_EX_CLIENTEDGE = 0x00000200;
    }
}
