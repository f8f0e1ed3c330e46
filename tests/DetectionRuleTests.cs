/*
 * Drives WindowsDetectClass through TestHost with faked GetVersionEx, GetProductInfo, metrics and
 * WMI results, checking the name GetOSName builds on each branch of the version rules. Version 6.2
 * is routed by its WMI version, and 6.0 and 6.1 by product type. Versions 5.2, 5.1 and 5.0 are
 * named from suite mask, metrics and architecture, and there are fallbacks for old or missing
 * hosts. Each theory row is one input set and its expected string. A trailing " - [Partial
 * detection]" marks inputs the rules cannot fully name.
 */
using System;
using System.IO;
using IXVEVO.Libraries.TextLog;
using IXVEVO.Libraries.Win32Api;
using IXVEVO.Libraries.WindowsDetect;
using Xunit;

/// <summary>
/// The detection rules that GetOSName and the dumps rest on, one case per branch.
/// </summary>
public class DetectionRuleTests
{
    /// <summary>
    /// Both are ints so they fit the theories' int iProductType parameters.
    /// </summary>
    const int Workstation = Winnt.VER_NT_WORKSTATION;
    const int Server = 3;

    // 10.0, which gives "WT64_" and the ReleaseId, is the GetOSName test's host.
    [Theory]
    [InlineData("6.3.9600", "Microsoft Windows 8.1, 64-bit")]
    [InlineData("6.2.9200", "Microsoft Windows 8, 64-bit")]
    [InlineData("10.x", "Microsoft  - [Partial detection]")]
    public void GetVersionEx62IsRoutedByTheWMIVersion(string strWMIVersion, string strName)
    {
        // GetVersionEx reports 6.2 in every row, so the WMI version decides the name. 6.3.9600
        // gives 8.1 and 6.2.9200 gives 8, while an unmatched 10.x leaves the name empty between
        // the two spaces and adds the partial marker.
        Assert.Equal(strName, TestHost.Detect(TestHost.Host(6, 2, product: Winnt.PRODUCT_PROFESSIONAL, wmiVersion: strWMIVersion)).GetOSName());
    }

    [Fact]
    public void Windows10WithoutTheCurrentVersionKeyIsPartial()
    {
        // Mono keeps registry keys per application domain: this one starts on an empty store.
        TestHost.Detect(TestHost.Windows10);
        // The previous MONO_REGISTRY_PATH is saved so the finally block can restore it, keeping
        // later tests on their usual store.
        string strRegistry = Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH");
        // The new domain copies the current setup information so it resolves the same test
        // assemblies.
        AppDomain domain = AppDomain.CreateDomain("EmptyRegistry", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
            // The fresh folder becomes the new domain's registry store, so the detection there
            // finds no CurrentVersion key.
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", TestHost.NewFolder());
            domain.DoCallBack(GetOSNameIntoDomainData);
        }
        finally
        {
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", strRegistry);
        }
        // Without the key, version 10.0 yields just the WT64_ prefix, with no release id, plus the
        // partial marker. GetData must come before Unload, since reading from an unloaded domain
        // throws.
        Assert.Equal("WT64_ - [Partial detection]", domain.GetData("OSName"));
        AppDomain.Unload(domain);
    }

    /// <summary>
    /// Runs inside the new domain, so it builds its own LogClass on a random temp file and its own
    /// WindowsDetectClass. The name comes back to the caller only as domain data.
    /// </summary>
    static void GetOSNameIntoDomainData()
    {
        LogClass logClass = new LogClass(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()));
        AppDomain.CurrentDomain.SetData("OSName", new WindowsDetectClass(logClass).GetOSName());
    }

    [Theory]
    [InlineData(1, Workstation, Winnt.PRODUCT_ULTIMATE, "Microsoft Windows 7 Ultimate Edition, 64-bit")]
    [InlineData(1, Server, Winnt.PRODUCT_DATACENTER_SERVER, "Microsoft Windows 7 Server Datacenter Edition, 64-bit")]
    [InlineData(1, Workstation, 0x99u, "Microsoft Windows 7 UNKNOWN Edition, 64-bit - [Partial detection]")]
    [InlineData(0, Workstation, Winnt.PRODUCT_BUSINESS, "Microsoft Windows Vista Business Edition, 64-bit")]
    [InlineData(0, Server, Winnt.PRODUCT_ENTERPRISE_SERVER, "Microsoft Windows Server 2008 Enterprise Server Edition, 64-bit")]
    [InlineData(0, Workstation, Winnt.PRODUCT_ULTIMATE_E, "Microsoft Windows Vista UNKNOWN Edition, 64-bit - [Partial detection]")]
    public void Version6EditionsComeFromTheProductType(uint iMinor, int iProductType, uint iProduct, string strName)
    {
        // Versions 6.0 and 6.1 take the edition from GetProductInfo. A Server product type turns 7
        // into "7 Server" and Vista into "Server 2008". A code without a name gives UNKNOWN plus
        // the partial marker.
        Assert.Equal(strName, TestHost.Detect(TestHost.Host(6, iMinor, iProductType, product: iProduct)).GetOSName());
    }

    [Theory]
    [InlineData(Server, 0, Winnt.PROCESSOR_ARCHITECTURE_AMD64, "89=1", "Microsoft Windows Server 2003 R2, Standard x64 Edition")]
    [InlineData(Server, Winnt.VER_SUITE_STORAGE_SERVER, 0, "", "Microsoft Windows Storage Server 2003 Standard Edition")]
    [InlineData(Server, Winnt.VER_SUITE_DATACENTER | Winnt.VER_SUITE_ENTERPRISE, Winnt.PROCESSOR_ARCHITECTURE_IA64, "", "Microsoft Windows Server 2003, Datacenter Edition for Itanium-based Systems")]
    [InlineData(Server, Winnt.VER_SUITE_ENTERPRISE, Winnt.PROCESSOR_ARCHITECTURE_AMD64, "", "Microsoft Windows Server 2003, Enterprise x64 Edition")]
    [InlineData(Server, 0, Winnt.PROCESSOR_ARCHITECTURE_AMD64, "", "Microsoft Windows Server 2003, Standard x64 Edition")]
    [InlineData(Server, Winnt.VER_SUITE_COMPUTE_SERVER | Winnt.VER_SUITE_DATACENTER, 0, "", "Microsoft Windows Server 2003, Compute Cluster Edition")]
    [InlineData(Server, Winnt.VER_SUITE_BLADE, 0, "", "Microsoft Windows Server 2003, Web Edition")]
    [InlineData(Server, 0, 0, "", "Microsoft Windows Server 2003, Standard Edition")]
    [InlineData(Workstation, 0, Winnt.PROCESSOR_ARCHITECTURE_AMD64, "", "Microsoft Windows XP Professional x64 Edition")]
    public void Version52IsNamedFromMetricSuiteAndArchitecture(int iProductType, int iSuiteMask, int iArchitecture, string strMetrics, string strName)
    {
        // The rows fix the 5.2 precedence: SM_SERVERR2 set to 1 names R2, and the storage-server
        // bit needs no architecture. IA64 and AMD64 name the platform, and Compute Cluster wins
        // when its bit is set beside Datacenter. Blade gives Web, no bits give Standard, and a
        // workstation on AMD64 is XP Professional x64.
        Assert.Equal(strName, TestHost.Detect(TestHost.Host(5, 2, iProductType, iSuiteMask, iArchitecture, metrics: strMetrics)).GetOSName());
    }

    [Theory]
    [InlineData(1, Workstation, 0, "86=1\n87=1", "Microsoft Windows XP Tablet PC Edition")]
    [InlineData(1, Workstation, Winnt.VER_SUITE_PERSONAL, "87=1", "Microsoft Windows XP Media Center Edition")]
    [InlineData(1, Workstation, Winnt.VER_SUITE_PERSONAL, "", "Microsoft Windows XP Home Edition")]
    [InlineData(1, Workstation, 0, "", "Microsoft Windows XP Professional")]
    [InlineData(0, Workstation, Winnt.VER_SUITE_DATACENTER | Winnt.VER_SUITE_ENTERPRISE, "", "Microsoft Windows 2000 Professional")]
    [InlineData(0, Server, Winnt.VER_SUITE_DATACENTER | Winnt.VER_SUITE_ENTERPRISE, "", "Microsoft Windows 2000 Datacenter Server")]
    [InlineData(0, Server, Winnt.VER_SUITE_ENTERPRISE, "", "Microsoft Windows 2000 Advanced Server")]
    [InlineData(0, Server, 0, "", "Microsoft Windows 2000 Server")]
    public void Versions51And50AreNamedFromMetricsSuiteAndProductType(uint iMinor, int iProductType, int iSuiteMask, string strMetrics, string strName)
    {
        // For 5.1, Tablet PC wins over Media Center when both metrics are set, and
        // VER_SUITE_PERSONAL gives Home. For 5.0 the suite bits only change a server's name,
        // Datacenter over Advanced, so the workstation row with both bits is still Professional.
        Assert.Equal(strName, TestHost.Detect(TestHost.Host(5, iMinor, iProductType, iSuiteMask, metrics: strMetrics)).GetOSName());
    }

    [Theory]
    [InlineData(1u, 6u)]
    [InlineData(2u, 4u)]
    public void NotNTOrVersion4IsOlderThanNamed(uint iPlatformId, uint iMajor)
    {
        // Either condition alone falls to this name: a platform id other than
        // VER_PLATFORM_WIN32_NT, or a major version of 4.
        Assert.Equal("Microsoft Windows NT 4.0 or older - [Partial detection]", TestHost.Detect(TestHost.Host(iMajor, 0, platformId: iPlatformId)).GetOSName());
    }

    [Fact]
    public void NoHostIsNoOSDetected()
    {
        // With no host, GetOSName returns the fixed error text instead of a partial name.
        Assert.Equal("Error - No OS detected", TestHost.Detect(null).GetOSName());
    }

    [Fact]
    public void GetOSVersionWMIWithoutInstanceIsEmpty()
    {
        // The 6.1 host carries no WMI instance, and the version comes back empty rather than null.
        Assert.Equal("", TestHost.Detect(TestHost.Host(6, 1)).GetOSVersionWMI());
    }

    [Fact]
    public void GetOSDetailsWithoutGetVersionExIsEmptyAndNotVista()
    {
        WindowsDetectClass windowsDetect = TestHost.Detect(null);

        // With no GetVersionEx data both keep their defaults: empty details and IsVistaOrLater
        // false.
        Assert.Equal("", windowsDetect.GetOSDetails());
        Assert.False(windowsDetect.IsVistaOrLater);
    }
}
