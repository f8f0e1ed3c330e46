/*
 * Stand-in for the Windows host: the kernel32.dll and user32.dll entry points that
 * IXVEVO.Libraries.Win32Api binds to, for running the library under Mono on Linux.
 * WindowsDetect.dll.config maps both DLL names to this library.
 *
 * The answers come from the host description, an INI file whose path is in the environment
 * variable WINDOWS_STUB, read afresh at every call.  With WINDOWS_STUB unset, or its file
 * missing, there is no host: GetVersionEx, GetProductInfo and IsWow64Process fail.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <ctype.h>

typedef struct {
    uint32_t dwOSVersionInfoSize;
    uint32_t dwMajorVersion;
    uint32_t dwMinorVersion;
    uint32_t dwBuildNumber;
    uint32_t dwPlatformId;
    char     szCSDVersion[128];
    uint16_t wServicePackMajor;
    uint16_t wServicePackMinor;
    uint16_t wSuiteMask;
    uint8_t  wProductType;
    uint8_t  wReserved;
} OSVERSIONINFOEXA;

typedef struct {
    uint16_t  wProcessorArchitecture;
    uint16_t  wReserved;
    uint32_t  dwPageSize;
    void     *lpMinimumApplicationAddress;
    void     *lpMaximumApplicationAddress;
    uintptr_t dwActiveProcessorMask;
    uint32_t  dwNumberOfProcessors;
    uint32_t  dwProcessorType;
    uint32_t  dwAllocationGranularity;
    uint16_t  wProcessorLevel;
    uint16_t  wProcessorRevision;
} SYSTEM_INFO;

static char *trim(char *s)
{
    char *end = s + strlen(s);
    while (isspace((unsigned char)*s)) s++;
    while (end > s && isspace((unsigned char)end[-1])) *--end = '\0';
    return s;
}

/* Opens the host description; NULL when there is no host. */
static FILE *open_host(void)
{
    const char *path = getenv("WINDOWS_STUB");
    return path ? fopen(path, "r") : NULL;
}

/* Copies the value of key in [section] to value; returns 0 when there is no such key. */
static int host_value(const char *section, const char *key, char *value, size_t size)
{
    char line[512], current[128] = "";
    int found = 0;
    FILE *f = open_host();
    if (!f) return 0;
    while (!found && fgets(line, sizeof line, f)) {
        char *s = trim(line), *eq = strchr(s, '=');
        if (*s == '[' && s[strlen(s) - 1] == ']') {
            s[strlen(s) - 1] = '\0';
            snprintf(current, sizeof current, "%s", trim(s + 1));
        } else if (eq && *s != ';' && *s != '#' && strcasecmp(current, section) == 0) {
            *eq = '\0';
            if (strcasecmp(trim(s), key) == 0) {
                snprintf(value, size, "%s", trim(eq + 1));
                found = 1;
            }
        }
    }
    fclose(f);
    return found;
}

/* A number in decimal or 0x hex; 0 when the key is missing. */
static unsigned long host_number(const char *section, const char *key)
{
    char value[128];
    if (!host_value(section, key, value, sizeof value)) return 0;
    return strncasecmp(value, "0x", 2) == 0 ? strtoul(value + 2, NULL, 16) : strtoul(value, NULL, 10);
}

static int host_present(void)
{
    FILE *f = open_host();
    if (f) fclose(f);
    return f != NULL;
}

int GetVersionExA(OSVERSIONINFOEXA *osvi)
{
    if (!host_present() || osvi->dwOSVersionInfoSize != sizeof(OSVERSIONINFOEXA)) return 0;
    osvi->dwPlatformId = host_number("GetVersionEx", "PlatformId");
    osvi->dwMajorVersion = host_number("GetVersionEx", "MajorVersion");
    osvi->dwMinorVersion = host_number("GetVersionEx", "MinorVersion");
    osvi->dwBuildNumber = host_number("GetVersionEx", "BuildNumber");
    if (!host_value("GetVersionEx", "CSDVersion", osvi->szCSDVersion, sizeof osvi->szCSDVersion))
        osvi->szCSDVersion[0] = '\0';
    osvi->wServicePackMajor = host_number("GetVersionEx", "ServicePackMajor");
    osvi->wServicePackMinor = host_number("GetVersionEx", "ServicePackMinor");
    osvi->wSuiteMask = host_number("GetVersionEx", "SuiteMask");
    osvi->wProductType = host_number("GetVersionEx", "ProductType");
    osvi->wReserved = 0;
    return 1;
}

void GetSystemInfo(SYSTEM_INFO *si)
{
    memset(si, 0, sizeof *si);
    si->wProcessorArchitecture = host_number("GetSystemInfo", "ProcessorArchitecture");
}

/* Like Windows, this fails for a version before 6.0. */
int GetProductInfo(uint32_t major, uint32_t minor, uint32_t spMajor, uint32_t spMinor, uint32_t *productType)
{
    *productType = 0;
    if (!host_present() || major < 6) return 0;
    *productType = host_number("GetProductInfo", "ProductType");
    return 1;
}

int IsWow64Process(void *process, int32_t *wow64)
{
    *wow64 = host_number("IsWow64Process", "Wow64") != 0;
    return host_present();
}

/* An index not listed gives 0, as on Windows. */
int GetSystemMetrics(int index)
{
    char key[16];
    snprintf(key, sizeof key, "%d", index);
    return (int)host_number("GetSystemMetrics", key);
}
