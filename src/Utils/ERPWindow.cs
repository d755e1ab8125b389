/*
 * Wraps the window that is in the foreground when an instance is built as an IWin32Window, so that
 * dialogs can use it as their owner.
 */
using System;
using System.Runtime.InteropServices;

namespace BelreLio.Utils
{
    class ERPWindow : System.Windows.Forms.IWin32Window
    {
        IntPtr _hwnd;

        public ERPWindow()
        {
            _hwnd = new IntPtr(GetForegroundWindow());
        }

        public IntPtr Handle
        {
            get { return _hwnd; }
        }

        [DllImport("user32.dll", EntryPoint = "GetForegroundWindow")]
        static protected extern int GetForegroundWindow();

    }
}
