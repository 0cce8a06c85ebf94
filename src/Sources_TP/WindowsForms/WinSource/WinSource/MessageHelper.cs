/*
 * Defines the Win32 WM_COPYDATA message number and the COPYDATASTRUCT layout that MainWindow
 * unmarshals from lParam.
 */
using System;
using System.Runtime.InteropServices;

namespace WinSource
{
    public class MessageHelper
    {
        public const int WM_COPYDATA = 0x004A;
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct CopyDataStruct
    {
        public IntPtr dwData;
        public int cbData;
        [MarshalAs(UnmanagedType.LPStr)]
        public string lpData;
    }
}
