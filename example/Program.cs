using System;
using IXVEVO.Libraries.TextLog;
using IXVEVO.Libraries.WindowsDetect;

namespace IXVEVO.Libraries.WindowsDetect.Example
{
    /// <summary>
    /// The library's example: names the Windows version, logging each step to the file given
    /// as the first argument.
    /// </summary>
    class Program
    {
        static void Main(string[] args)
        {
            LogClass logClass = new LogClass(args[0]);
            WindowsDetectClass windowsDetect = new WindowsDetectClass(logClass);

            Console.WriteLine("GetOSName(): {0}", windowsDetect.GetOSName());
            Console.WriteLine("GetOSVersion(): {0}", windowsDetect.GetOSVersion());
            Console.WriteLine("GetOSVersionWMI(): {0}", windowsDetect.GetOSVersionWMI());
            Console.WriteLine("Is64Bit(): {0}", windowsDetect.Is64Bit());
            Console.WriteLine("GetOSDetails(): {0}", windowsDetect.GetOSDetails());
            Console.WriteLine("IsVistaOrLater: {0}", windowsDetect.IsVistaOrLater);
            Console.WriteLine("GetOSDetailsWMI(): {0}", windowsDetect.GetOSDetailsWMI());
        }
    }
}
