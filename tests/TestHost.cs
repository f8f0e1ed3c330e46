using System;
using System.IO;
using IXVEVO.Libraries.TextLog;
using IXVEVO.Libraries.Win32Api;
using IXVEVO.Libraries.WindowsDetect;
using Microsoft.Win32;
using Xunit;

// WINDOWS_STUB and MONO_REGISTRY_PATH are process-wide.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Writes host descriptions for the stand-in Windows host (stubs/) and makes the detector on them.
/// </summary>
static class TestHost
{
    static TestHost()
    {
        // The tests' registry: a Mono store of their own, holding ReleaseId 2004.
        Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", NewFolder());
        Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion").SetValue("ReleaseId", "2004");
    }

    public static string NewFolder()
    {
        string strFolder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(strFolder);
        return strFolder;
    }

    /// <summary>
    /// Points WINDOWS_STUB at a file holding strHost (null: no host) and returns a detector
    /// that logs to strLogFile (or a new file).
    /// </summary>
    public static WindowsDetectClass Detect(string strHost, string strLogFile = null)
    {
        string strHostFile = null;
        if (strHost != null)
        {
            strHostFile = Path.Combine(NewFolder(), "host.ini");
            File.WriteAllText(strHostFile, strHost);
        }
        Environment.SetEnvironmentVariable("WINDOWS_STUB", strHostFile);
        return new WindowsDetectClass(new LogClass(strLogFile ?? Path.Combine(NewFolder(), "detect.log")));
    }

    /// <summary>
    /// A host description from a few values; without wmiVersion, WMI finds no instance.
    /// </summary>
    public static string Host(uint major, uint minor, int productType = Winnt.VER_NT_WORKSTATION, int suiteMask = 0,
        int architecture = Winnt.PROCESSOR_ARCHITECTURE_AMD64,
        uint product = 0, string wmiVersion = null, string metrics = "", uint platformId = 2)
    {
        string strHost = string.Format("[GetVersionEx]\nPlatformId={0}\nMajorVersion={1}\nMinorVersion={2}\nBuildNumber=1000\n" +
            "SuiteMask=0x{3:x}\nProductType={4}\n[GetSystemInfo]\nProcessorArchitecture={5}\n[GetProductInfo]\nProductType=0x{6:x}\n" +
            "[GetSystemMetrics]\n{7}\n", platformId, major, minor, suiteMask, productType, architecture, product, metrics);
        if (wmiVersion != null)
            strHost += "[Win32_OperatingSystem]\nCaption=Microsoft Windows\nVersion=" + wmiVersion + "\n";
        return strHost;
    }

    public static readonly string Windows10 = Host(6, 2, product: Winnt.PRODUCT_PROFESSIONAL, wmiVersion: "10.0.19041");
}
