using System.Runtime.InteropServices;

namespace IXVEVO.Libraries.Win32Api
{
    /// <summary>
    /// The User32Dll class declares the user32.dll routines used to detect Windows.
    /// </summary>
    public static class User32Dll
    {
        [DllImport("user32.dll")]
        public static extern int GetSystemMetrics(int nIndex);
    }
}
