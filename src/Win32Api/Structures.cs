/*
 * Gives managed layouts of the Win32 structs that GetVersionEx and GetSystemInfo fill by
 * reference. Field order and widths follow the native definitions, so marshalling puts each value
 * in place.
 */
using System;
using System.Runtime.InteropServices;

namespace IXVEVO.Libraries.Win32Api
{
    /// <summary>
    /// OSVERSIONINFOEXA, filled by GetVersionEx.  dwOSVersionInfoSize must hold its size.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct OSVERSIONINFOEX
    {
        public uint dwOSVersionInfoSize;
        public uint dwMajorVersion;
        public uint dwMinorVersion;
        public uint dwBuildNumber;
        public uint dwPlatformId;
        /// <summary>
        /// ByValTStr with SizeConst 128 marshals an inline 128-character buffer, which is 128 bytes
        /// under Ansi. The managed string ends at the first null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 128)]
        public string szCSDVersion;
        public ushort wServicePackMajor;
        public ushort wServicePackMinor;
        public ushort wSuiteMask;
        public byte wProductType;
        public byte wReserved;
    }

    /// <summary>
    /// SYSTEM_INFO, filled by GetSystemInfo.  Its leading processor union is the field o.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SYSTEM_INFO
    {
        public PROCESSOR_INFO_UNION o;
        public uint dwPageSize;
        public IntPtr lpMinimumApplicationAddress;
        public IntPtr lpMaximumApplicationAddress;
        /// <summary>
        /// Pointer-sized, so the offsets of every later field differ between 32- and 64-bit
        /// processes.
        /// </summary>
        public UIntPtr dwActiveProcessorMask;
        public uint dwNumberOfProcessors;
        public uint dwProcessorType;
        public uint dwAllocationGranularity;
        public ushort wProcessorLevel;
        public ushort wProcessorRevision;
    }

    /// <summary>
    /// The explicit offsets overlay dwOemId with wProcessorArchitecture and wReserved. On
    /// little-endian Windows the architecture is dwOemId's low 16 bits: an AMD64 value of 9 with
    /// wReserved 0 reads as dwOemId 9.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct PROCESSOR_INFO_UNION
    {
        [FieldOffset(0)] public uint dwOemId;
        [FieldOffset(0)] public ushort wProcessorArchitecture;
        [FieldOffset(2)] public ushort wReserved;
    }
}
