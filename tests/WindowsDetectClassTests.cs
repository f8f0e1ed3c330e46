using System;
using System.IO;
using IXVEVO.Libraries.TextLog;
using IXVEVO.Libraries.WindowsDetect;
using Xunit;

public class WindowsDetectClassTests
{
    [Fact]
    public void GetOSVersionWithoutHostIsEmptyAndLogsTheRoutine()
    {
        string strLogFile = Path.GetTempFileName();
        WindowsDetectClass windowsDetect = new WindowsDetectClass(new LogClass(strLogFile));

        Assert.Equal("", windowsDetect.GetOSVersion());

        string[] strLines = File.ReadAllLines(strLogFile);
        Assert.Contains("[ROUTINE IN] GetOSVersion()", strLines[0]);
        Assert.Contains("[ROUTINE OUT] GetOSVersion()", strLines[strLines.Length - 1]);
    }
}
