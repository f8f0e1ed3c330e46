/*
 * Checks each public member of WindowsDetectClass end to end, on TestHost's Windows10 host or on a
 * hand-built one. The real log writer is used, so routine entry and exit lines and caught
 * exceptions can be read back from the log file.
 */
using System;
using System.IO;
using Xunit;

/// <summary>
/// One test a public member, through WindowsDetectClass with the real LogClass and Win32Api.
/// </summary>
public class WindowsDetectClassTests
{
    [Fact]
    public void GetOSVersionWithoutHostIsEmptyAndLogsTheRoutine()
    {
        string strLogFile = Path.Combine(TestHost.NewFolder(), "detect.log");

        Assert.Equal("", TestHost.Detect(null, strLogFile).GetOSVersion());

        string[] strLines = File.ReadAllLines(strLogFile);
        // Tracing brackets the routine even with no host: the IN line is the first line of the
        // file and the OUT line the last.
        Assert.Contains("[ROUTINE IN] GetOSVersion()", strLines[0]);
        Assert.Contains("[ROUTINE OUT] GetOSVersion()", strLines[strLines.Length - 1]);
    }

    [Fact]
    public void GetOSNameOnWindows10IsTheBuildLineCode()
    {
        // The name is WT64_ followed by the release id read from the registry, here 2004.
        Assert.Equal("WT64_2004", TestHost.Detect(TestHost.Windows10).GetOSName());
    }

    [Fact]
    public void GetOSDetailsListsEachValueOnItsOwnLineAndSetsIsVistaOrLater()
    {
        var windowsDetect = TestHost.Detect(TestHost.Windows10);

        string strDetails = windowsDetect.GetOSDetails();

        // The host's GetVersionEx reports 6.2.1000 although its WMI version is 10.0, and the block
        // ends with a --- separator. IsVistaOrLater is asserted after the call because
        // GetOSDetails sets it.
        Assert.Contains("\nVersion: 6.2.1000\nService Pack: 0.0\nProduct Type: 48\nSuite Mask: 0x0\nProcessor Architecture: 9\nTablet PC: No\n---", strDetails);
        Assert.True(windowsDetect.IsVistaOrLater);
    }

    [Fact]
    public void GetOSDetailsWMIListsTheInstanceAndSkipsAndLogsWhatItLacks()
    {
        string strLogFile = Path.Combine(TestHost.NewFolder(), "detect.log");

        string strDetails = TestHost.Detect(TestHost.Windows10, strLogFile).GetOSDetailsWMI();

        Assert.Contains(" BEGIN of Win32_OperatingSystem instance \n", strDetails);
        // The host's instance lacks BootDevice, so the property is left out of the text. The miss
        // is logged as Not found rather than thrown.
        Assert.DoesNotContain("BootDevice", strDetails);
        Assert.Contains("\nCaption: [Microsoft Windows]\nVersion: [10.0.19041]\n-----", strDetails);
        Assert.Contains("[EXCEPTION] [GetOSDetailsWMI()] - Not found", File.ReadAllText(strLogFile));
    }

    [Fact]
    public void GetOSVersionIsTheGetVersionExVersion()
    {
        // The format is major.minor.build, then SP and the service pack's major.minor.
        Assert.Equal("6.1.1000 SP 0.0", TestHost.Detect(TestHost.Host(6, 1)).GetOSVersion());
    }

    [Fact]
    public void GetOSVersionWMIIsTheWMIVersion()
    {
        Assert.Equal("10.0.19041", TestHost.Detect(TestHost.Windows10).GetOSVersionWMI());
    }

    [Fact]
    public void Is64BitIsTrueForA64BitProcess()
    {
        // The expectation follows the test process's own pointer size, so it holds on 32- and
        // 64-bit runners alike.
        Assert.Equal(IntPtr.Size == 8, TestHost.Detect(TestHost.Windows10).Is64Bit());
    }
}
