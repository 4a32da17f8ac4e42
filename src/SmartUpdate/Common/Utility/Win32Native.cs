/*
 * Declares three user32 window functions and the style constants they need. BringFormToFront
 * combines them to restore a minimized window without activating it, and then brings the window to
 * the foreground.
 */
using System;
using System.Runtime.InteropServices;


namespace SmartUpdate.Common.Utility
{
    public static class Win32Native
    {
        public const int WM_USER = 0x400;
        public static readonly int GWL_STYLE = (-16);
        public const int WS_MINIMIZE = 0x20000000;
        public static readonly int SW_SHOWNOACTIVATE = 4;
       

        [DllImport("user32.dll", EntryPoint = "ShowWindow")]
        public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern IntPtr SetForegroundWindow(IntPtr hWnd);

        [DllImport("user32.dll", EntryPoint = "GetWindowLong")]
        public static extern int GetWindowLong(IntPtr hWnd, int nIndex);

        public static void BringFormToFront(IntPtr formHandle)
        {
            // GWL_STYLE reads the window's style bits, and the WS_MINIMIZE bit is set while the
            // window is minimized.
            if ((GetWindowLong(formHandle, GWL_STYLE) & WS_MINIMIZE) != 0)  
            {
                ShowWindow(formHandle, SW_SHOWNOACTIVATE);  
            }
            SetForegroundWindow(formHandle);
        } 
    }
}
