/*
 * Declares, through P/Invoke, the kernel32.dll routines that fill the structs and out values the
 * detection reads. Each bool result is the API's success flag.
 */
using System;
using System.Runtime.InteropServices;

namespace IXVEVO.Libraries.Win32Api
{
    /// <summary>
    /// The Kernel32Dll class declares the kernel32.dll routines used to detect Windows.
    /// </summary>
    public static class Kernel32Dll
    {
        /// <summary>
        /// CharSet.Ansi makes the runtime bind GetVersionExA and marshal szCSDVersion as
        /// single-byte characters, matching the struct's Ansi layout.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi)]
        public static extern bool GetVersionEx(ref OSVERSIONINFOEX osVersionInfo);

        [DllImport("kernel32.dll")]
        public static extern void GetSystemInfo(ref SYSTEM_INFO systemInfo);

        [DllImport("kernel32.dll")]
        public static extern bool GetProductInfo(uint dwOSMajorVersion, uint dwOSMinorVersion, uint dwSpMajorVersion, uint dwSpMinorVersion, out uint pdwReturnedProductType);

        [DllImport("kernel32.dll")]
        public static extern bool IsWow64Process(IntPtr hProcess, out bool bWow64Process);
    }
}
