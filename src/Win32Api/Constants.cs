/*
 * Holds the Windows SDK values that the version detection compares with what GetVersionEx,
 * GetSystemInfo, GetProductInfo and GetSystemMetrics return. Each constant's C# type matches the
 * field or parameter it is compared with, so comparisons need no casts. wProductType takes a byte,
 * and wSuiteMask and wProcessorArchitecture take a ushort. Product codes and dwPlatformId take a
 * uint, and metric indexes take an int.
 */
namespace IXVEVO.Libraries.Win32Api
{
    /// <summary>
    /// Constants of the Windows SDK's winnt.h.
    /// </summary>
    public static class Winnt
    {
        /// <summary>
        /// Kept a byte to match OSVERSIONINFOEX.wProductType, which is a byte despite its w prefix.
        /// Winnt declares no server value, so the tests write their Server type as a literal.
        /// </summary>
        public const byte VER_NT_WORKSTATION = 0x0000001;

        /// <summary>
        /// These are single-bit flags, so one wSuiteMask can hold several at once, as in the tests'
        /// VER_SUITE_DATACENTER | VER_SUITE_ENTERPRISE rows. Every value fits in the ushort mask.
        /// </summary>
        public const ushort VER_SUITE_ENTERPRISE = 0x00000002;
        public const ushort VER_SUITE_DATACENTER = 0x00000080;
        public const ushort VER_SUITE_PERSONAL = 0x00000200;
        public const ushort VER_SUITE_BLADE = 0x00000400;
        public const ushort VER_SUITE_STORAGE_SERVER = 0x00002000;
        public const ushort VER_SUITE_COMPUTE_SERVER = 0x00004000;

        public const ushort PROCESSOR_ARCHITECTURE_IA64 = 6;
        public const ushort PROCESSOR_ARCHITECTURE_AMD64 = 9;

        /// <summary>
        /// The codes are not contiguous, and being listed does not by itself make an edition named.
        /// The tests expect an unlisted code such as 0x99 to name an UNKNOWN edition, and they
        /// expect the same of PRODUCT_ULTIMATE_E on version 6.0.
        /// </summary>
        public const uint PRODUCT_ULTIMATE = 0x00000001;
        public const uint PRODUCT_HOME_BASIC = 0x00000002;
        public const uint PRODUCT_HOME_PREMIUM = 0x00000003;
        public const uint PRODUCT_ENTERPRISE = 0x00000004;
        public const uint PRODUCT_HOME_BASIC_N = 0x00000005;
        public const uint PRODUCT_BUSINESS = 0x00000006;
        public const uint PRODUCT_STANDARD_SERVER = 0x00000007;
        public const uint PRODUCT_DATACENTER_SERVER = 0x00000008;
        public const uint PRODUCT_SMALLBUSINESS_SERVER = 0x00000009;
        public const uint PRODUCT_ENTERPRISE_SERVER = 0x0000000A;
        public const uint PRODUCT_STARTER = 0x0000000B;
        public const uint PRODUCT_DATACENTER_SERVER_CORE = 0x0000000C;
        public const uint PRODUCT_STANDARD_SERVER_CORE = 0x0000000D;
        public const uint PRODUCT_ENTERPRISE_SERVER_CORE = 0x0000000E;
        public const uint PRODUCT_ENTERPRISE_SERVER_IA64 = 0x0000000F;
        public const uint PRODUCT_BUSINESS_N = 0x00000010;
        public const uint PRODUCT_WEB_SERVER = 0x00000011;
        public const uint PRODUCT_CLUSTER_SERVER = 0x00000012;
        public const uint PRODUCT_SMALLBUSINESS_SERVER_PREMIUM = 0x00000019;
        public const uint PRODUCT_HOME_PREMIUM_N = 0x0000001A;
        public const uint PRODUCT_ENTERPRISE_N = 0x0000001B;
        public const uint PRODUCT_ULTIMATE_N = 0x0000001C;
        public const uint PRODUCT_STARTER_N = 0x0000002F;
        public const uint PRODUCT_PROFESSIONAL = 0x00000030;
        public const uint PRODUCT_PROFESSIONAL_N = 0x00000031;
        public const uint PRODUCT_STARTER_E = 0x00000042;
        public const uint PRODUCT_HOME_BASIC_E = 0x00000043;
        public const uint PRODUCT_HOME_PREMIUM_E = 0x00000044;
        public const uint PRODUCT_PROFESSIONAL_E = 0x00000045;
        public const uint PRODUCT_ENTERPRISE_E = 0x00000046;
        public const uint PRODUCT_ULTIMATE_E = 0x00000047;
        public const uint PRODUCT_CORE_N = 0x00000062;
        public const uint PRODUCT_CORE_COUNTRYSPECIFIC = 0x00000063;
        public const uint PRODUCT_CORE_SINGLELANGUAGE = 0x00000064;
        public const uint PRODUCT_CORE = 0x00000065;
    }

    /// <summary>
    /// Constants of the Windows SDK's windef.h.
    /// </summary>
    public static class Windef
    {
        /// <summary>
        /// Compared with OSVERSIONINFOEX.dwPlatformId. The tests expect any other platform id, such
        /// as 1, to be named NT 4.0 or older.
        /// </summary>
        public const uint VER_PLATFORM_WIN32_NT = 2;
    }

    /// <summary>
    /// GetSystemMetrics indexes of the Windows SDK's winuser.h.
    /// </summary>
    public static class OSAPI
    {
        /// <summary>
        /// These are indexes, not flags: each is queried on its own. The tests set them by number,
        /// as 86 and 87 for the Tablet PC and Media Center rows and 89 for the R2 row.
        /// </summary>
        public const int SM_TABLETPC = 86;
        public const int SM_MEDIACENTER = 87;
        public const int SM_SERVERR2 = 89;
    }
}
