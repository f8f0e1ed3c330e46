/*
 * Identifies the running Windows release and edition and renders it, together with raw version
 * data, as text for a caller and for a text log. GetOSName drives the main path: GetOSFullName
 * logs WMI facts, reads version numbers through GetVersionEx and GetSystemInfo, and picks one
 * per-release helper by major.minor. That helper appends a release and edition to a name that
 * starts as "Microsoft " and reports whether the edition was recognised. When GetVersionEx reports
 * 6.2, the WMI Version string is parsed to choose among the Windows 10, 8.1 and 8 helpers.
 * GetOSDetails, GetOSDetailsWMI, GetOSVersion and GetOSVersionWMI produce independent dumps of API
 * or WMI values, and GetOSDetails is the only writer of the Vista-or-later flag. The
 * string-returning public routines wrap their work in routine-in/out log calls and turn exceptions
 * into log entries instead of throwing, returning whatever text was built so far.
 */
using System;
using System.Management;
using IXVEVO.Libraries.TextLog;
using IXVEVO.Libraries.Win32Api;
using Microsoft.Win32;

namespace IXVEVO.Libraries.WindowsDetect
{
    /// <summary>
    /// The WindowsDetectClass class provides routines to detect which Windows operating system is 
    /// currently being run on the personal computer.  
    /// </summary>
	public class WindowsDetectClass
	{
		/// <summary>
		/// Must be non-null: every logging routine calls LogRoutineIn on it before entering its try
		/// block, so a null reference here would throw straight out to the caller uncaught.
		/// </summary>
		private LogClass m_logClass;  // Varible to hold reference to the text log object
        /// <summary>
        /// Set to true only inside GetOSDetails, when GetVersionEx reports a major version of 6 or
        /// higher, and never cleared afterwards; it reads false until GetOSDetails has run on such
        /// a system.
        /// </summary>
        private bool m_bIsVistaOrLater;  // Varible to save off and share Vista+ detection results

        /// <summary>
        /// This read-only field allows the calling function to determine if the detected
        /// operating system is Windows Vista or later version.
        /// 
        /// Note: because of the limitations of GetVersionEx() 6.2 indicates Windows 8 and
        /// Windows 10
        /// </summary>
        public bool IsVistaOrLater
        {
            // Returns the cached flag without detecting anything itself, so a caller must run
            // GetOSDetails first for the value to reflect the machine.
            get { return m_bIsVistaOrLater; }
        }

        /// <summary>
        /// The WindowsDetectClass constructor saves off the logging reference.
        /// </summary>
        /// <param name="logClass">LogClass - The text logging reference.</param>
        public WindowsDetectClass(LogClass logClass)
        {
            // Only the log reference is stored and no detection runs at construction; each routine
            // queries the system afresh every time it is called, and nothing else is cached apart
            // from the Vista flag.
            m_logClass = logClass;
        }

        /// <summary>
        /// The GetOSName() routine attempts to make detailed information about Windows detected
        /// in simple human readable form.
        /// </summary>
        /// <returns>string - The detected operating system, or error messages</returns>
        public string GetOSName()
        {
            // Routine name used as the tag in the entry, exit and exception log lines, e.g.
            // "[GetOSName()] - message".
            string strRoutine = "GetOSName()";

            // LogRoutineIn sits outside the try, so an exception raised by the logger itself
            // propagates to the caller instead of being caught below; the same layout is repeated
            // in the other routines.
            m_logClass.LogRoutineIn(strRoutine);

            // Starts empty, and stays empty if GetOSFullName fails before it writes the out
            // parameter, because the catch below only logs and does not assign a fallback text.
            string strFullName = "";
            try
			{
                // Call the worker routine to get specifically formatted windows name
                if (!GetOSFullName(out strFullName))
                {
                    // A false result with text means the release was found but the edition was
                    // not, e.g. "Microsoft Windows NT 4.0 or older" becomes "Microsoft Windows NT
                    // 4.0 or older - [Partial detection]"; false with empty text arises when
                    // GetVersionEx fails, and then the error message replaces it.
                    if (!String.IsNullOrEmpty(strFullName))
                        strFullName = strFullName + " - [Partial detection]";
                    else
                        strFullName = "Error - No OS detected";
                }
			}
			catch (Exception ex)
			{
                // The exception is logged and swallowed, so the caller still receives strFullName
                // in whatever state it had reached, with no suffix or error text added.
                m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
			}

            // Exit is logged on both the normal and the exception path, because the catch does not
            // return early.
            m_logClass.LogRoutineOut(strRoutine);
            return strFullName;
        }

        /// <summary>
        /// The GetOSDetails() routine gets the Windows values retrived by calling GetVersionEx and
        /// GetSystemInfo Win32 APIs.
        /// </summary>
        /// <returns>string - All the information retrieved from Win32 APIs GetVersionEx and GetSystemInfo</returns>
        public string GetOSDetails()
        {
            string strRoutine = "GetOSDetails()";

			m_logClass.LogRoutineIn(strRoutine);

            // Zero-initialised structures filled in by the Win32 calls below; from SYSTEM_INFO
            // only the processor architecture is read.
            OSVERSIONINFOEX osvi = new OSVERSIONINFOEX();
            SYSTEM_INFO si = new SYSTEM_INFO();
			string strOSDetails = "";
			try
			{
				// Holds the GetSystemMetrics result further down; it is compared with zero, not
				// with any specific value.
				int iRet = 0;

                // Size of structure, OS version and Service Pack information
				osvi.dwOSVersionInfoSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(osvi);

                // Get all the available Windows and Service Pack details
				if (Kernel32Dll.GetVersionEx(ref osvi))
				{
					// Runs only after GetVersionEx succeeds; if GetVersionEx returns false the
					// whole report is skipped and the method returns an empty string.
					Kernel32Dll.GetSystemInfo(ref si);

                    // The report is framed by blank lines and dashed banners so it can be placed
                    // inside a larger log or text block and still be found.
                    strOSDetails = string.Format("\n");
					strOSDetails += string.Format("------------------------------------------------\n");
                    strOSDetails += string.Format(" BEGIN of GetVersionEx and GetSystemInfo Values \n");
					strOSDetails += string.Format("------------------------------------------------\n");

					// {0:d} prints the numbers in decimal, e.g. major 6, minor 2 and build 9200
					// produce "Version: 6.2.9200".
					strOSDetails += string.Format("PlatformId: {0:d}\n", osvi.dwPlatformId);
					strOSDetails += string.Format("Version: {0:d}.{1:d}.{2:d}\n", osvi.dwMajorVersion, osvi.dwMinorVersion, osvi.dwBuildNumber);
					strOSDetails += string.Format("Service Pack: {0:d}.{1:d}\n", osvi.wServicePackMajor, osvi.wServicePackMinor);

                    // Caches the Vista-or-later result behind IsVistaOrLater; a major version
                    // below 6 does not reset a true value left from an earlier call, because the
                    // flag is only ever set, never cleared.
                    if (osvi.dwMajorVersion >= 6)
                    {
                        m_bIsVistaOrLater = true;
                    }

					// GetProductInfo is queried only for major version 6; this call passes the
					// reported service pack major and minor, whereas the per-release helpers pass
					// 0 for both.
					if (osvi.dwMajorVersion == 6)
					{
						uint pt;
						// When GetProductInfo returns false, the Product Type line is left out of
						// the report entirely instead of being printed without a value.
						if (Kernel32Dll.GetProductInfo(osvi.dwMajorVersion, osvi.dwMinorVersion, osvi.wServicePackMajor, osvi.wServicePackMinor, out pt))
						{
							// The product code is printed in decimal here, while the detection
							// helpers log the same kind of code in both hex and decimal.
							strOSDetails += string.Format("Product Type: {0:d}\n", pt);
						}
					}

					// Suite mask is printed in hex because it is a set of bit flags that the
					// detection helpers test bit by bit, e.g. a mask of 272 prints as "Suite Mask:
					// 0x110".
					strOSDetails += string.Format("Suite Mask: 0x{0:x}\n", osvi.wSuiteMask);
					// Architecture appears as the raw numeric code from GetSystemInfo; the 5.2
					// helper compares this same field with the AMD64 and IA64 constants.
					strOSDetails += string.Format("Processor Architecture: {0:d}\n", si.o.wProcessorArchitecture);

					iRet = User32Dll.GetSystemMetrics(Win32Api.OSAPI.SM_TABLETPC);  // Use returned value to check for Tablet PC
					// Any non-zero result from GetSystemMetrics counts as Tablet PC; only zero
					// gives "No".
					if (iRet != 0)
						strOSDetails += "Tablet PC: Yes\n";
					else
						strOSDetails += "Tablet PC: No\n";

					// Closing banner mirrors the opening one, so the block stays paired even when
					// the Product Type line was omitted.
					strOSDetails += string.Format("------------------------------------------------\n");
					strOSDetails += string.Format(" *END* of GetVersionEx and GetSystemInfo Values \n");
					strOSDetails += string.Format("------------------------------------------------\n");
                    strOSDetails += string.Format("\n");
				}
			}
			catch (Exception ex)
			{
                // An exception mid-report leaves strOSDetails holding the lines appended so far,
                // without the closing banner.
                m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
			}

            m_logClass.LogRoutineOut(strRoutine);
			// Empty when GetVersionEx failed or an exception hit before the first append;
			// otherwise the full framed block or the part built before an exception.
			return strOSDetails;
		}

        /// <summary>
        /// The GetOSDetailsWMI() routine gets all the details available from the 
        /// WMI Win32_OperatingSystem.
        /// </summary>
        /// <returns>string - All the information retrieved from the WMI Win32_OperatingSystem.</returns>
        public string GetOSDetailsWMI()
        {
            string strRoutine = "GetOSDetailsWMI()";

            m_logClass.LogRoutineIn(strRoutine);

            // Collects one banner-framed block per Win32_OperatingSystem instance and stays empty
            // if creating the searcher throws before anything is appended.
            string strOSDetailsWMI = "";

            try
            {
                // Define a WMI Query string to use
                string strWMIQuery = "Select * From Win32_OperatingSystem";

                // Setup the WMI query using our string
                using (ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(strWMIQuery))
                if (managementObjectSearcher != null)
                {
                    // The leading blank line is added once, before enumeration, so even a query
                    // returning no instances yields "\n" instead of an empty string.
                    strOSDetailsWMI += "\n";
                    // Search and Retrive status of each intance found in the Win32_OperatingSystem
                    using (ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get())
                    foreach (ManagementObject managementObject in managementObjectCollection)
                    using (managementObject)
                    {
                        // Each banner line and each property read below has its own try/catch, so
                        // one failure, such as a property the local WMI class does not expose
                        // (GetPropertyValue throws for unknown names), is logged and skipped while
                        // the rest of the instance is still written.
                        try
                        {
                            strOSDetailsWMI += string.Format("-----------------------------------------\n");
                        }
                        catch (Exception exLine)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exLine.Message));
                        }

                        try
                        {
                            // The opening banner text is written inside its own try so that a
                            // logging layout failure here cannot stop the property lines that
                            // follow.
                            strOSDetailsWMI += string.Format(" BEGIN of Win32_OperatingSystem instance \n");
                        }
                        catch (Exception exBOI)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exBOI.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("-----------------------------------------\n");
                        }
                        catch (Exception exLine)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exLine.Message));
                        }

                        try
                        {
                            // A null property value formats as empty brackets, e.g. "BootDevice:
                            // []", so an absent value and an empty string look the same in the
                            // report.
                            strOSDetailsWMI += string.Format("BootDevice: [{0}]\n", managementObject.GetPropertyValue("BootDevice"));
                        }
                        catch (Exception exBootDevice)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exBootDevice.Message));
                        }

                        try
                        {
                            // Values go through String.Format with a plain {0}, so numbers are
                            // written in decimal using the current culture and strings are copied
                            // as they are.
                            strOSDetailsWMI += string.Format("BuildNumber: [{0}]\n", managementObject.GetPropertyValue("BuildNumber"));
                        }
                        catch (Exception exBuildNumber)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exBuildNumber.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("BuildType: [{0}]\n", managementObject.GetPropertyValue("BuildType"));
                        }
                        catch (Exception exBuildType)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exBuildType.Message));
                        }

                        try
                        {
                            // Caption is also read by GetWindowsDetailsUsingWMI, but there only
                            // for logging; neither place feeds it into the name GetOSName builds.
                            strOSDetailsWMI += string.Format("Caption: [{0}]\n", managementObject.GetPropertyValue("Caption"));
                        }
                        catch (Exception exCaption)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exCaption.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("CodeSet: [{0}]\n", managementObject.GetPropertyValue("CodeSet"));
                        }
                        catch (Exception exCodeSet)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exCodeSet.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("CountryCode: [{0}]\n", managementObject.GetPropertyValue("CountryCode"));
                        }
                        catch (Exception exCountryCode)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exCountryCode.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("CreationClassName: [{0}]\n", managementObject.GetPropertyValue("CreationClassName"));
                        }
                        catch (Exception exCreationClassName)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exCreationClassName.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("CSCreationClassName: [{0}]\n", managementObject.GetPropertyValue("CSCreationClassName"));
                        }
                        catch (Exception exCSCreationClassName)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exCSCreationClassName.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("CSDVersion: [{0}]\n", managementObject.GetPropertyValue("CSDVersion"));
                        }
                        catch (Exception exCSDVersion)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exCSDVersion.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("CSName: [{0}]\n", managementObject.GetPropertyValue("CSName"));
                        }
                        catch (Exception exCSName)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exCSName.Message));
                        }

                        try
                        {
                            // Written as the raw value WMI returns, with no sign, unit or offset
                            // formatting added.
                            strOSDetailsWMI += string.Format("CurrentTimeZone: [{0}]\n", managementObject.GetPropertyValue("CurrentTimeZone"));
                        }
                        catch (Exception exCurrentTimeZone)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exCurrentTimeZone.Message));
                        }

                        try
                        {
                            // The four DataExecutionPrevention values are separate properties with
                            // separate catches, so where one is missing the others still appear.
                            strOSDetailsWMI += string.Format("DataExecutionPrevention_32BitApplications: [{0}]\n", managementObject.GetPropertyValue("DataExecutionPrevention_32BitApplications"));
                        }
                        catch (Exception exDataExecutionPrevention_32BitApplications)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exDataExecutionPrevention_32BitApplications.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("DataExecutionPrevention_Available: [{0}]\n", managementObject.GetPropertyValue("DataExecutionPrevention_Available"));
                        }
                        catch (Exception exDataExecutionPrevention_Available)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exDataExecutionPrevention_Available.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("DataExecutionPrevention_Drivers: [{0}]\n", managementObject.GetPropertyValue("DataExecutionPrevention_Drivers"));
                        }
                        catch (Exception exDataExecutionPrevention_Drivers)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exDataExecutionPrevention_Drivers.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("DataExecutionPrevention_SupportPolicy: [{0}]\n", managementObject.GetPropertyValue("DataExecutionPrevention_SupportPolicy"));
                        }
                        catch (Exception exDataExecutionPrevention_SupportPolicy)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exDataExecutionPrevention_SupportPolicy.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("Debug: [{0}]\n", managementObject.GetPropertyValue("Debug"));
                        }
                        catch (Exception exDebug)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exDebug.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("Description: [{0}]\n", managementObject.GetPropertyValue("Description"));
                        }
                        catch (Exception exDescription)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exDescription.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("Distributed: [{0}]\n", managementObject.GetPropertyValue("Distributed"));
                        }
                        catch (Exception exDistributed)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exDistributed.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("EncryptionLevel: [{0}]\n", managementObject.GetPropertyValue("EncryptionLevel"));
                        }
                        catch (Exception exEncryptionLevel)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exEncryptionLevel.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("ForegroundApplicationBoost: [{0}]\n", managementObject.GetPropertyValue("ForegroundApplicationBoost"));
                        }
                        catch (Exception exForegroundApplicationBoost)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exForegroundApplicationBoost.Message));
                        }

                        try
                        {
                            // Memory and paging sizes in this group are copied as WMI reports
                            // them, with no unit conversion or scaling applied.
                            strOSDetailsWMI += string.Format("FreePhysicalMemory: [{0}]\n", managementObject.GetPropertyValue("FreePhysicalMemory"));
                        }
                        catch (Exception exFreePhysicalMemory)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exFreePhysicalMemory.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("FreeSpaceInPagingFiles: [{0}]\n", managementObject.GetPropertyValue("FreeSpaceInPagingFiles"));
                        }
                        catch (Exception exFreeSpaceInPagingFiles)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exFreeSpaceInPagingFiles.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("FreeVirtualMemory: [{0}]\n", managementObject.GetPropertyValue("FreeVirtualMemory"));
                        }
                        catch (Exception exFreeVirtualMemory)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exFreeVirtualMemory.Message));
                        }

                        try
                        {
                            // Date-time properties such as this one are written as the raw string
                            // WMI returns; no conversion to DateTime is attempted, and
                            // LastBootUpTime and LocalDateTime below behave the same way.
                            strOSDetailsWMI += string.Format("InstallDate: [{0}]\n", managementObject.GetPropertyValue("InstallDate"));
                        }
                        catch (Exception exInstallDate)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exInstallDate.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("LargeSystemCache: [{0}]\n", managementObject.GetPropertyValue("LargeSystemCache"));
                        }
                        catch (Exception exLargeSystemCache)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exLargeSystemCache.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("LastBootUpTime: [{0}]\n", managementObject.GetPropertyValue("LastBootUpTime"));
                        }
                        catch (Exception exLastBootUpTime)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exLastBootUpTime.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("LocalDateTime: [{0}]\n", managementObject.GetPropertyValue("LocalDateTime"));
                        }
                        catch (Exception exLocalDateTime)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exLocalDateTime.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("Locale: [{0}]\n", managementObject.GetPropertyValue("Locale"));
                        }
                        catch (Exception exLocale)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exLocale.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("Manufacturer: [{0}]\n", managementObject.GetPropertyValue("Manufacturer"));
                        }
                        catch (Exception exManufacturer)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exManufacturer.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("MaxNumberOfProcesses: [{0}]\n", managementObject.GetPropertyValue("MaxNumberOfProcesses"));
                        }
                        catch (Exception exMaxNumberOfProcesses)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exMaxNumberOfProcesses.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("MaxProcessMemorySize: [{0}]\n", managementObject.GetPropertyValue("MaxProcessMemorySize"));
                        }
                        catch (Exception exMaxProcessMemorySize)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exMaxProcessMemorySize.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("Name: [{0}]\n", managementObject.GetPropertyValue("Name"));
                        }
                        catch (Exception exName)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exName.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("NumberOfLicensedUsers: [{0}]\n", managementObject.GetPropertyValue("NumberOfLicensedUsers"));
                        }
                        catch (Exception exNumberOfLicensedUsers)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exNumberOfLicensedUsers.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("NumberOfProcesses: [{0}]\n", managementObject.GetPropertyValue("NumberOfProcesses"));
                        }
                        catch (Exception exNumberOfProcesses)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exNumberOfProcesses.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("NumberOfUsers: [{0}]\n", managementObject.GetPropertyValue("NumberOfUsers"));
                        }
                        catch (Exception exNumberOfUsers)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exNumberOfUsers.Message));
                        }

                        try
                        {
                            // The SKU number is written raw; it is not mapped through the edition
                            // tables that the detection helpers apply to GetProductInfo codes.
                            strOSDetailsWMI += string.Format("OperatingSystemSKU: [{0}]\n", managementObject.GetPropertyValue("OperatingSystemSKU"));
                        }
                        catch (Exception exOperatingSystemSKU)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exOperatingSystemSKU.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("Organization: [{0}]\n", managementObject.GetPropertyValue("Organization"));
                        }
                        catch (Exception exOrganization)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exOrganization.Message));
                        }

                        try
                        {
                            // Written as WMI's own text; Is64Bit does not use it and decides
                            // bitness from pointer size and the WOW64 query instead.
                            strOSDetailsWMI += string.Format("OSArchitecture: [{0}]\n", managementObject.GetPropertyValue("OSArchitecture"));
                        }
                        catch (Exception exOSArchitecture)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exOSArchitecture.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("OSLanguage: [{0}]\n", managementObject.GetPropertyValue("OSLanguage"));
                        }
                        catch (Exception exOSLanguage)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exOSLanguage.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("OSProductSuite: [{0}]\n", managementObject.GetPropertyValue("OSProductSuite"));
                        }
                        catch (Exception exOSProductSuite)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exOSProductSuite.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("OSType: [{0}]\n", managementObject.GetPropertyValue("OSType"));
                        }
                        catch (Exception exOSType)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exOSType.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("OtherTypeDescription: [{0}]\n", managementObject.GetPropertyValue("OtherTypeDescription"));
                        }
                        catch (Exception exOtherTypeDescription)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exOtherTypeDescription.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("PAEEnabled: [{0}]\n", managementObject.GetPropertyValue("PAEEnabled"));
                        }
                        catch (Exception exPAEEnabled)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exPAEEnabled.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("PlusProductID: [{0}]\n", managementObject.GetPropertyValue("PlusProductID"));
                        }
                        catch (Exception exPlusProductID)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exPlusProductID.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("PlusVersionNumber: [{0}]\n", managementObject.GetPropertyValue("PlusVersionNumber"));
                        }
                        catch (Exception exPlusVersionNumber)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exPlusVersionNumber.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("PortableOperatingSystem: [{0}]\n", managementObject.GetPropertyValue("PortableOperatingSystem"));
                        }
                        catch (Exception exPortableOperatingSystem)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exPortableOperatingSystem.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("Primary: [{0}]\n", managementObject.GetPropertyValue("Primary"));
                        }
                        catch (Exception exPrimary)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exPrimary.Message));
                        }

                        try
                        {
                            // WMI's product type is only printed here; the detection helpers
                            // decide workstation versus server from osvi.wProductType obtained
                            // from GetVersionEx.
                            strOSDetailsWMI += string.Format("ProductType: [{0}]\n", managementObject.GetPropertyValue("ProductType"));
                        }
                        catch (Exception exProductType)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exProductType.Message));
                        }

                        try
                        {
                            // Per-machine identifying values such as this one, Organization and
                            // SerialNumber are copied into the report unchanged alongside the
                            // version data.
                            strOSDetailsWMI += string.Format("RegisteredUser: [{0}]\n", managementObject.GetPropertyValue("RegisteredUser"));
                        }
                        catch (Exception exRegisteredUser)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exRegisteredUser.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("SerialNumber: [{0}]\n", managementObject.GetPropertyValue("SerialNumber"));
                        }
                        catch (Exception exSerialNumber)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exSerialNumber.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("ServicePackMajorVersion: [{0}]\n", managementObject.GetPropertyValue("ServicePackMajorVersion"));
                        }
                        catch (Exception exServicePackMajorVersion)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exServicePackMajorVersion.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("ServicePackMinorVersion: [{0}]\n", managementObject.GetPropertyValue("ServicePackMinorVersion"));
                        }
                        catch (Exception exServicePackMinorVersion)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exServicePackMinorVersion.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("SizeStoredInPagingFiles: [{0}]\n", managementObject.GetPropertyValue("SizeStoredInPagingFiles"));
                        }
                        catch (Exception exSizeStoredInPagingFiles)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exSizeStoredInPagingFiles.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("Status: [{0}]\n", managementObject.GetPropertyValue("Status"));
                        }
                        catch (Exception exStatus)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exStatus.Message));
                        }

                        try
                        {
                            // Printed in decimal through {0}, whereas GetOSDetails prints its
                            // suite mask in hex, so the two reports show masks in different bases.
                            strOSDetailsWMI += string.Format("SuiteMask: [{0}]\n", managementObject.GetPropertyValue("SuiteMask"));
                        }
                        catch (Exception exSuiteMask)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exSuiteMask.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("SystemDevice: [{0}]\n", managementObject.GetPropertyValue("SystemDevice"));
                        }
                        catch (Exception exSystemDevice)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exSystemDevice.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("SystemDirectory: [{0}]\n", managementObject.GetPropertyValue("SystemDirectory"));
                        }
                        catch (Exception exSystemDirectory)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exSystemDirectory.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("SystemDrive: [{0}]\n", managementObject.GetPropertyValue("SystemDrive"));
                        }
                        catch (Exception exSystemDrive)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exSystemDrive.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("TotalSwapSpaceSize: [{0}]\n", managementObject.GetPropertyValue("TotalSwapSpaceSize"));
                        }
                        catch (Exception exTotalSwapSpaceSize)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exTotalSwapSpaceSize.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("TotalVirtualMemorySize: [{0}]\n", managementObject.GetPropertyValue("TotalVirtualMemorySize"));
                        }
                        catch (Exception exTotalVirtualMemorySize)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exTotalVirtualMemorySize.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("TotalVisibleMemorySize: [{0}]\n", managementObject.GetPropertyValue("TotalVisibleMemorySize"));
                        }
                        catch (Exception exTotalVisibleMemorySize)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exTotalVisibleMemorySize.Message));
                        }

                        try
                        {
                            // The same Version property that GetOSVersionWMI returns and
                            // GetWindowsVersionUsingWMI splits into major and minor numbers.
                            strOSDetailsWMI += string.Format("Version: [{0}]\n", managementObject.GetPropertyValue("Version"));
                        }
                        catch (Exception exVersion)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exVersion.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("WindowsDirectory: [{0}]\n", managementObject.GetPropertyValue("WindowsDirectory"));
                        }
                        catch (Exception exWindowsDirectory)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exWindowsDirectory.Message));
                        }

                        try
                        {
                            // Closing banner for the instance, guarded like the opening one so it
                            // is attempted even after property failures.
                            strOSDetailsWMI += string.Format("-----------------------------------------\n");
                        }
                        catch (Exception exLine)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exLine.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format(" *END* of Win32_OperatingSystem instance \n");
                        }
                        catch (Exception exEOI)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exEOI.Message));
                        }

                        try
                        {
                            strOSDetailsWMI += string.Format("-----------------------------------------\n");
                        }
                        catch (Exception exLine)
                        {
                            m_logClass.LogException(string.Format("[{0:s}] - {1:s}", strRoutine, exLine.Message));
                        }
                        // Trailing blank line separates consecutive instances when the query
                        // returns more than one.
                        strOSDetailsWMI += "\n";
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when creating the searcher, running the query or enumerating fails;
                // per-property failures do not get here because each has its own catch.
                m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
            }

            m_logClass.LogRoutineOut(strRoutine);
            // May hold a partial block when enumeration failed midway, since text already appended
            // is kept.
            return strOSDetailsWMI;
        }

        /// <summary>
        /// The GetOSVersion() routine gets the Windows OSVERSIONINFOEX values retrived by calling GetVersionEx
        /// Win32 APIs.
        /// </summary>
        /// <returns>string - The raw version string detected.</returns>
        public string GetOSVersion()
        {
            string strRoutine = "GetOSVersion()";

			m_logClass.LogRoutineIn(strRoutine);

            // Only OSVERSIONINFOEX is needed here; no processor information is read.
            OSVERSIONINFOEX osvi = new OSVERSIONINFOEX();
			string strOSVersion = "";
            try
			{
                // Size of structure, OS version and Service Pack information
				osvi.dwOSVersionInfoSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(osvi);

                // Get all the available Windows and Service Pack details
				if (Kernel32Dll.GetVersionEx(ref osvi))
				{
					// Example: major 6, minor 1, build 7601 and service pack 1.0 give "6.1.7601 SP
					// 1.0", which is both logged and returned.
					strOSVersion = string.Format("{0:d}.{1:d}.{2:d} SP {3:d}.{4:d}", osvi.dwMajorVersion, osvi.dwMinorVersion, osvi.dwBuildNumber, osvi.wServicePackMajor, osvi.wServicePackMinor);
					m_logClass.LogStatus(string.Format("Windows Version Detected by GetVersionEx(): [{0:s}]", strOSVersion));
				}
			}
			catch (Exception ex)
			{
                m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
			}

            m_logClass.LogRoutineOut(strRoutine);
			// Empty when GetVersionEx returned false, and in that case no status line is logged
			// for this call.
			return strOSVersion;
		}

        /// <summary>
        /// The GetOSVersionWMI() routine gets the Windows version string detected using
        /// the WMI Win32_Operatingsystem class.
        /// </summary>
        /// <returns>string - The raw version string detected.</returns>
        public string GetOSVersionWMI()
        {
            string strRoutine = "GetOSVersionWMI()";

			m_logClass.LogRoutineIn(strRoutine);

			// Stays empty if the query yields no instances, and that empty string is what
			// GetWindowsVersionUsingWMI then tries to split.
			string strOSVersion = "";
			try
			{
                // Setup the WMI query using our string
                using (ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher("Select * From Win32_OperatingSystem"))
                if (managementObjectSearcher != null)
                {
                    // Search and Retrive Operation details "Version" instance(s) found in the Win32_OperatingSystem
                    using (ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get())
                    foreach (ManagementObject managementObject in managementObjectCollection)
                    using (managementObject)
                    {
                        // With several instances each one overwrites the previous, so the last
                        // Version wins; a null Version makes ToString throw, which the outer catch
                        // logs, keeping the value from any earlier instance and skipping the
                        // status line.
                        strOSVersion = managementObject.GetPropertyValue("Version").ToString();
                    }
                }
				// Logged once after the loop, so only the final value is recorded; GetOSFullName
				// relies on this call to put the WMI version into the log.
				m_logClass.LogStatus(string.Format("Windows Version Detected by WMI: [{0:s}]", strOSVersion));
			}
			catch (Exception ex)
			{
                m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
			}

            m_logClass.LogRoutineOut(strRoutine);
			// Returns the raw WMI string without validation, e.g. "10.0.19045", or an empty string
			// when nothing was read.
			return strOSVersion;
		}

        /// <summary>
        /// The Is64Bit() routine detects if the operating system is 32-bit or 64-bit.
        /// </summary>
        /// <returns>bool - True indicates 64-bit operating system.  False indicates 32-bit operating system.</returns>
        public bool Is64Bit()
        {
            // Defaults to false, which is also the answer for any pointer size other than 4 or 8.
            bool bIs64BitSystem = false;

            // Check to see if this is a 64-bit process and it is we are 64-bit for sure.
            if (IntPtr.Size == 8)
            {
                // An 8-byte IntPtr means the process itself is 64-bit, which requires a 64-bit OS,
                // so no API call is needed.
                bIs64BitSystem = true;
            }
            // Check to see if this is a 32-bit process and if we are on a machine that supports 64-bit processes
            else if ((IntPtr.Size == 4) && Is32BitProcessOn64BitProcessor())
            {
                // A 4-byte process may be running under WOW64; Is32BitProcessOn64BitProcessor asks
                // the OS and can throw Win32Exception, which this method does not catch, so
                // callers inside a try block log it instead of getting a result.
                bIs64BitSystem = true;
            }

            // Returns the bitness of the operating system, not of the current process, since a
            // 32-bit process on a 64-bit OS also yields true.
            return bIs64BitSystem;
        }

		/// <summary>
        /// The GetOSFullName() routine gets the Windows operating system name based upon information
        /// retrieved from the Win32 API various calls.
		/// </summary>
        /// <param name="strOSName">This is an output parameter for the final detected Windows version.</param>
		/// <returns></returns>
		private bool GetOSFullName(out string strOSName)
		{
            string strRoutine = "GetOSFullName()";

            m_logClass.LogRoutineIn(strRoutine);

            // Stays false unless the selected per-release helper reports that it recognised the
            // edition; the NT 4.0 branch and any unmatched version leave it false.
            bool bRet = false;
            OSVERSIONINFOEX osvi = new OSVERSIONINFOEX();
            SYSTEM_INFO si = new SYSTEM_INFO();

			// Assigned before the try so the out parameter is set on every return path, including
			// after a caught exception.
			strOSName = "";
			try
			{

                // Get various results for use in our detection routines
                GetWindowsDetailsUsingWMI();

                // Size of structure, OS version and Service Pack information
				osvi.dwOSVersionInfoSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(osvi);

                // Get all the available Windows and Service Pack details
				if (Kernel32Dll.GetVersionEx(ref osvi))
				{
					// GetSystemInfo supplies the processor architecture, which only the 5.2 branch
					// uses.
					Kernel32Dll.GetSystemInfo(ref si);

					// Only NT-platform systems with major version 5 or later get a detailed name;
					// any other case, including a non-NT platform id, goes to the else branch and
					// is labelled NT 4.0 or older.
					if (osvi.dwPlatformId == Win32Api.Windef.VER_PLATFORM_WIN32_NT && osvi.dwMajorVersion > 4)
					{
						// This prefix is what every helper appends to; the Windows 8 and 8.1
						// helpers restore it as the base of their final text, while the Windows 10
						// helper replaces it entirely.
						strOSName = "Microsoft ";

						// The raw GetVersionEx numbers are logged before branching so the chosen
						// name can be traced back to the input that produced it.
						m_logClass.LogStatus(string.Format("Beginning of GetVersionEx() Results"));
						m_logClass.LogStatus(string.Format("  PlatformId: [{0:d}]", osvi.dwPlatformId));
						m_logClass.LogStatus(string.Format("  Windows Major Version: [{0:d}]", osvi.dwMajorVersion));
						m_logClass.LogStatus(string.Format("  Windows Minor Version: [{0:d}]", osvi.dwMinorVersion));
						m_logClass.LogStatus(string.Format("  Windows Build Number: [{0:d}]", osvi.dwBuildNumber));
						m_logClass.LogStatus(string.Format("  Service Pack Major: [{0:d}]", osvi.wServicePackMajor));
						m_logClass.LogStatus(string.Format("  Service Pack Minor: [{0:d}]", osvi.wServicePackMinor));
						m_logClass.LogStatus(string.Format("End of GetVersionEx() Results"));

                        // Log the version reported by WMI in addition to the above GetVersionEx results
						GetOSVersionWMI();

                        // Because GetVersionEx can report 6.2 for later releases, the WMI Version
                        // decides between Windows 10 (10.0), 8.1 (6.3) and 8 (any other parsed
                        // pair); if parsing fails, bRet stays false and the name stays "Microsoft
                        // ".
                        if (osvi.dwMajorVersion == 6 && osvi.dwMinorVersion == 2)
                        {
                            // These start at 0 but are set to -1 by GetWindowsVersionUsingWMI
                            // before it tries to parse.
                            int iMajorVersion = 0;
                            int iMinorVersion = 0;

                            // This is the most accurate way to detect, when Windows 10 is running
                            if (GetWindowsVersionUsingWMI(out iMajorVersion, out iMinorVersion))
                            {
                                // Example: a WMI Version of "10.0.19045" parses to 10 and 0 and
                                // selects the Windows 10 helper; "6.3.9600" selects 8.1;
                                // "6.2.9200" goes to the Windows 8 helper.
                                if (iMajorVersion == 10 && iMinorVersion == 0)
                                {
                                    bRet = GetWindows10Details(ref strOSName, osvi);
                                }
                                else if (iMajorVersion == 6 && iMinorVersion == 3)
                                {
                                    bRet = GetWindows8Point1Details(ref strOSName, osvi);
                                }
                                else
                                {
                                    bRet = GetWindows8Details(ref strOSName, osvi);
                                }
                            }
                            else
                            {
                                // Only logged; the name stays "Microsoft " and the false result
                                // makes GetOSName add the partial-detection suffix.
                                m_logClass.LogError("Error GetWindowsVersionUsingWMI()");
                            }
                        }
                        else if (osvi.dwMajorVersion == 6 && osvi.dwMinorVersion == 1)
						{
							// The remaining branches each need an exact major/minor pair; a
							// version such as 6.3 or 10.0 reported directly by GetVersionEx
							// matches none of them, so bRet stays false and the name stays
							// "Microsoft ".
							bRet = GetWindows7Details(ref strOSName, osvi);
						}
						else if (osvi.dwMajorVersion == 6 && osvi.dwMinorVersion == 0)
						{
							bRet = GetWindowsVistaDetails(ref strOSName, osvi);
						}
						else if (osvi.dwMajorVersion == 5 && osvi.dwMinorVersion == 2)
						{
                            // Only the 5.2 helper receives SYSTEM_INFO, because its naming depends
                            // on processor architecture.
                            bRet = GetWindowsFiveTwoDetails(ref strOSName, osvi, si);
						}
						else if (osvi.dwMajorVersion == 5 && osvi.dwMinorVersion == 1)
						{
                            bRet = GetWindowsXPDetails(ref strOSName, osvi);
						}
						else if (osvi.dwMajorVersion == 5 && osvi.dwMinorVersion == 0)
						{
                            bRet = GetWindows2000Details(ref strOSName, osvi);
						}
					}
					else
                    {
						// The text is set but bRet stays false, so GetOSName returns "Microsoft
						// Windows NT 4.0 or older - [Partial detection]".
						strOSName = "Microsoft Windows NT 4.0 or older";
                    }
				}
			}
			catch (Exception ex)
			{
                // Catches failures not handled inside the helpers, such as those from
                // GetVersionEx, GetSystemInfo or log calls made outside a helper's own try; the
                // name keeps whatever had been appended before the throw.
                m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
			}

            m_logClass.LogRoutineOut(strRoutine);
            return bRet;
		}

        /// <summary>
        /// Parses the first two dot-separated fields of the WMI Version string into integers and
        /// returns true only when both end up non-negative; e.g. "10.0.19045" yields 10 and 0,
        /// while an empty string splits into a single field and leaves both at -1.
        /// </summary>
        bool GetWindowsVersionUsingWMI(out int iMajorVersion, out int iMinorVersion)
        {
            string strRoutine = "GetWindowsVersionUsingWMI()";

            m_logClass.LogRoutineIn(strRoutine);

            bool bRet = false;
            // -1 is the sentinel tested by the final check; each field is overwritten only if
            // Convert.ToInt32 succeeds for it.
            iMajorVersion = -1;
            iMinorVersion = -1;
            try
            {
                // Get the Windows OS version string as reported by WMI, which is not limited
                // by the version reported through GetVersionEx().
                string wmiVersion = GetOSVersionWMI();

                // Stays null if Split throws, e.g. on a null version string, and then all parsing
                // is skipped and false is returned.
                string[] strVersionHelper = null;
                try
                {
                    // Split on '.' keeps every field, e.g. "6.3.9600" gives three entries; only
                    // the first two are used.
                    strVersionHelper = wmiVersion.Split('.');
                } catch(Exception) {
                }
                
                if (strVersionHelper != null)
                {
                    // At least two fields are required; a single field such as "10" leaves both
                    // numbers at -1.
                    if (strVersionHelper.Length >= 2)
                    {
                        try
                        {
                            // Get the major and minor version numbers for easier processing.
                            iMajorVersion = Convert.ToInt32(strVersionHelper[0]);
                        } catch(Exception) {
                        }

                        try
                        {
                            // Parsed independently of the major field, so a bad minor field leaves
                            // only iMinorVersion at -1; e.g. "10.x" gives 10 and -1 and the method
                            // returns false.
                            iMinorVersion = Convert.ToInt32(strVersionHelper[1]);
                        } catch(Exception) {
                        }
                    }
                    // Any negative value, whether the sentinel or a parsed field such as "-5",
                    // makes the result false.
                    if (iMajorVersion > -1 && iMinorVersion > -1)
                    {
                        bRet = true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Parse failures are swallowed without logging in the inner catches, so this only
                // sees failures such as GetOSVersionWMI's log calls outside its own try.
                m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
            }

            m_logClass.LogRoutineOut(strRoutine);
            return bRet;
        }
        
        /// <summary>
        /// Builds a readable Windows 10 name and edition for the log, then replaces strOSName
        /// entirely with "WT64_" or "WT32_" followed by the registry ReleaseId; true means that
        /// replacement finished.
        /// </summary>
        private bool GetWindows10Details(ref string strOSName, OSVERSIONINFOEX osvi)
		{
            string strRoutine = "GetWindows10Details()";

            m_logClass.LogRoutineIn(strRoutine);

            bool bRet = false;

            try
			{
                // Repeats the dispatcher's 6.2 check; with any other osvi version nothing is
                // appended and false is returned.
                if (osvi.dwMajorVersion == 6 && osvi.dwMinorVersion == 2)
                {
                    m_logClass.LogStatus(string.Format("Windows Version: {0:d}.{1:d}", osvi.dwMajorVersion, osvi.dwMinorVersion));

                    // wProductType separates workstation from server; any value other than
                    // VER_NT_WORKSTATION is named as a server build.
                    if (osvi.wProductType == Win32Api.Winnt.VER_NT_WORKSTATION)
                    {
                        m_logClass.LogStatus(string.Format("NT Workstation: [Yes]"));
                        strOSName = strOSName + "Windows 10 ";
                    }
                    else
                    {
                        m_logClass.LogStatus(string.Format("NT Workstation: [No]"));
                        strOSName = strOSName + "Windows 10 Server ";
                    }

                    m_logClass.LogStatus(string.Format("Detection: {0:s}", strOSName));

                    uint pt;
                    // Service pack numbers are passed as 0 instead of taken from osvi; if
                    // GetProductInfo fails, the name stays "Microsoft Windows 10 " and false is
                    // returned.
                    if (Kernel32Dll.GetProductInfo(osvi.dwMajorVersion, osvi.dwMinorVersion, 0, 0, out pt))
                    {
                        // Hex and decimal come from the same argument, e.g. a code of 48 is logged
                        // as "0x30 (48)".
                        m_logClass.LogStatus(string.Format("ProductInfoType: 0x{0:x} ({0:d})", pt));

                        // The _E and _N variants map to the same text as their base product; an
                        // unlisted code appends "UNKNOWN Edition" and leaves bRet false, though it
                        // is set again further down.
                        switch (pt)
                        {
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE:
                                strOSName = strOSName + "Enterprise Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE_E:
                                strOSName = strOSName + "Enterprise Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE_N:
                                strOSName = strOSName + "Enterprise Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_PROFESSIONAL:
                                strOSName = strOSName + "Professional Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_PROFESSIONAL_E:
                                strOSName = strOSName + "Professional Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_PROFESSIONAL_N:
                                strOSName = strOSName + "Professional Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_CORE:
                                strOSName = strOSName + "Core Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_CORE_N:
                                strOSName = strOSName + "Core Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_CORE_COUNTRYSPECIFIC:
                                strOSName = strOSName + "Core Country Specific Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_CORE_SINGLELANGUAGE:
                                strOSName = strOSName + "Core Single Language Edition";
                                bRet = true;
                                break;
                            default:
                                strOSName = strOSName + "UNKNOWN Edition";
                                break;
                        }

                        m_logClass.LogStatus(string.Format("Detection: {0:s}", strOSName));

                        // Example: Professional on a 64-bit OS gives "Microsoft Windows 10
                        // Professional Edition, 64-bit" here, which is only logged before being
                        // replaced.
                        if (Is64Bit())
                        {
                            strOSName = strOSName + ", 64-bit";
                        }
                        else
                        {
                            strOSName = strOSName + ", 32-bit";
                        }

                        m_logClass.LogStatus(string.Format("Final detection : {0:s}", strOSName));

                        // The readable name is discarded: strOSName is reset to a bitness tag
                        // without the "Microsoft " prefix, so callers receive an identifier, not a
                        // display name.
                        if (Is64Bit())
                        {
                            strOSName = "WT64_";
                        }
                        else
                        {
                            strOSName = "WT32_";
                        }

                        // Cleared here so that a registry failure below makes the method return
                        // false even when the edition was recognised.
                        bRet = false;
                        string sValue;
                        // If the key cannot be opened, OpenSubKey returns null and GetValue
                        // throws; the catch logs it, bRet stays false and GetOSName returns "WT64_
                        // - [Partial detection]". A missing ReleaseId casts to null, so the tag is
                        // returned alone with true.
                        using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows NT\CurrentVersion"))
                            sValue = (string)rk.GetValue("ReleaseId");

                        // Example: a ReleaseId of "1909" on a 64-bit OS produces "WT64_1909".
                        strOSName = strOSName + sValue;

                        m_logClass.LogStatus(string.Format("IXVEVO Windows 10 Override: {0:s}", strOSName));

                        // Set true whether or not the edition switch matched, so an unknown
                        // edition still counts as full detection on this path.
                        bRet = true;
                    }
                }
            }
            catch (Exception ex)
			{
               m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
			}

            m_logClass.LogRoutineOut(strRoutine);
			return bRet;
		}
        
        /// <summary>
        /// Reached when GetVersionEx says 6.2 and WMI says 6.3; builds the full edition name for
        /// the log, then returns the caller's prefix plus "Windows 8.1" and bitness, without the
        /// edition.
        /// </summary>
        private bool GetWindows8Point1Details(ref string strOSName, OSVERSIONINFOEX osvi)
		{
            string strRoutine = "GetWindows8Point1Details()";

            m_logClass.LogRoutineIn(strRoutine);

            bool bRet = false;

            try
			{
                // Checks 6.2, not 6.3, because osvi carries the GetVersionEx numbers while the 8.1
                // choice was made from the WMI string.
                if (osvi.dwMajorVersion == 6 && osvi.dwMinorVersion == 2)
                {
                    // Keeps the incoming prefix ("Microsoft " from GetOSFullName) so the final
                    // override can rebuild the name without the edition text appended below.
                    string strReset = strOSName;

                    m_logClass.LogStatus(string.Format("Windows Version: {0:d}.{1:d}", osvi.dwMajorVersion, osvi.dwMinorVersion));

                    if (osvi.wProductType == Win32Api.Winnt.VER_NT_WORKSTATION)
                    {
                        m_logClass.LogStatus(string.Format("NT Workstation: [Yes]"));
                        strOSName = strOSName + "Windows 8.1 ";
                    }
                    else
                    {
                        m_logClass.LogStatus(string.Format("NT Workstation: [No]"));
                        strOSName = strOSName + "Windows 8.1 Server ";
                    }

                    m_logClass.LogStatus(string.Format("Detection: {0:s}", strOSName));

                    uint pt;
                    // When GetProductInfo fails, the override is skipped and false is returned
                    // with the name left as "Microsoft Windows 8.1 " or "Microsoft Windows 8.1
                    // Server ".
                    if (Kernel32Dll.GetProductInfo(osvi.dwMajorVersion, osvi.dwMinorVersion, 0, 0, out pt))
                    {
                        m_logClass.LogStatus(string.Format("ProductInfoType: 0x{0:x} ({0:d})", pt));

                        // Same edition table as the Windows 10 helper; the choice only affects the
                        // logged detail, because the name is rebuilt below.
                        switch (pt)
                        {
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE:
                                strOSName = strOSName + "Enterprise Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE_E:
                                strOSName = strOSName + "Enterprise Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE_N:
                                strOSName = strOSName + "Enterprise Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_PROFESSIONAL:
                                strOSName = strOSName + "Professional Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_PROFESSIONAL_E:
                                strOSName = strOSName + "Professional Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_PROFESSIONAL_N:
                                strOSName = strOSName + "Professional Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_CORE:
                                strOSName = strOSName + "Core Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_CORE_N:
                                strOSName = strOSName + "Core Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_CORE_COUNTRYSPECIFIC:
                                strOSName = strOSName + "Core Country Specific Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_CORE_SINGLELANGUAGE:
                                strOSName = strOSName + "Core Single Language Edition";
                                bRet = true;
                                break;
                            default:
                                strOSName = strOSName + "UNKNOWN Edition";
                                break;
                        }

                        m_logClass.LogStatus(string.Format("Detection: {0:s}", strOSName));

                        if (Is64Bit())
                        {
                            strOSName = strOSName + ", 64-bit";
                        }
                        else
                        {
                            strOSName = strOSName + ", 32-bit";
                        }

                        // The edition-bearing name exists only in this log line; the next step
                        // overwrites it.
                        m_logClass.LogStatus(string.Format("Final detection : {0:s}", strOSName));

                        // Example: on a 64-bit OS the result is "Microsoft Windows 8.1, 64-bit"
                        // for workstation and server alike, since the override ignores
                        // wProductType.
                        if (Is64Bit())
                        {
                            strOSName = strReset + "Windows 8.1, 64-bit";
                        }
                        else
                        {
                            strOSName = strReset + "Windows 8.1, 32-bit";
                        }

                        m_logClass.LogStatus(string.Format("IXVEVO Windows 8.1 Override: {0:s}", strOSName));

                        // Forced true, so an unrecognised product code still counts as complete
                        // detection.
                        bRet = true;
                    }
                }
            }
            catch (Exception ex)
			{
               m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
			}

            m_logClass.LogRoutineOut(strRoutine);
			return bRet;
		}
        
        /// <summary>
        /// Handles any parsed WMI version other than 10.0 or 6.3, in the same way as the 8.1
        /// helper: logs the full edition name, then returns the saved prefix plus "Windows 8" and
        /// bitness.
        /// </summary>
        private bool GetWindows8Details(ref string strOSName, OSVERSIONINFOEX osvi)
		{
            string strRoutine = "GetWindows8Details()";

            m_logClass.LogRoutineIn(strRoutine);

            bool bRet = false;

            try
			{
                if (osvi.dwMajorVersion == 6 && osvi.dwMinorVersion == 2)
                {
                    // The prefix is saved before any text is added so the override below starts
                    // again from "Microsoft ".
                    string strReset = strOSName;

                    m_logClass.LogStatus(string.Format("Windows Version: {0:d}.{1:d}", osvi.dwMajorVersion, osvi.dwMinorVersion));

                    if (osvi.wProductType == Win32Api.Winnt.VER_NT_WORKSTATION)
                    {
                        m_logClass.LogStatus(string.Format("NT Workstation: [Yes]"));
                        strOSName = strOSName + "Windows 8 ";
                    }
                    else
                    {
                        m_logClass.LogStatus(string.Format("NT Workstation: [No]"));
                        strOSName = strOSName + "Windows 8 Server ";
                    }

                    m_logClass.LogStatus(string.Format("Detection: {0:s}", strOSName));

                    uint pt;
                    // On failure the name keeps "Windows 8 " or "Windows 8 Server " with a
                    // trailing space and no bitness, and false is returned.
                    if (Kernel32Dll.GetProductInfo(osvi.dwMajorVersion, osvi.dwMinorVersion, 0, 0, out pt))
                    {
                        m_logClass.LogStatus(string.Format("ProductInfoType: 0x{0:x} ({0:d})", pt));

                        switch (pt)
                        {
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE:
                                strOSName = strOSName + "Enterprise Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE_E:
                                strOSName = strOSName + "Enterprise Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE_N:
                                strOSName = strOSName + "Enterprise Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_PROFESSIONAL:
                                strOSName = strOSName + "Professional Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_PROFESSIONAL_E:
                                strOSName = strOSName + "Professional Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_PROFESSIONAL_N:
                                strOSName = strOSName + "Professional Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_CORE:
                                strOSName = strOSName + "Core Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_CORE_N:
                                strOSName = strOSName + "Core Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_CORE_COUNTRYSPECIFIC:
                                strOSName = strOSName + "Core Country Specific Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_CORE_SINGLELANGUAGE:
                                strOSName = strOSName + "Core Single Language Edition";
                                bRet = true;
                                break;
                            default:
                                strOSName = strOSName + "UNKNOWN Edition";
                                break;
                        }

                        m_logClass.LogStatus(string.Format("Detection: {0:s}", strOSName));

                        if (Is64Bit())
                        {
                            strOSName = strOSName + ", 64-bit";
                        }
                        else
                        {
                            strOSName = strOSName + ", 32-bit";
                        }

                        m_logClass.LogStatus(string.Format("Final detection : {0:s}", strOSName));

                        // Example: a 32-bit system yields "Microsoft Windows 8, 32-bit" whatever
                        // edition was logged above.
                        if (Is64Bit())
                        {
                            strOSName = strReset + "Windows 8, 64-bit";
                        }
                        else
                        {
                            strOSName = strReset + "Windows 8, 32-bit";
                        }

                        m_logClass.LogStatus(string.Format("IXVEVO Windows 8 Override: {0:s}", strOSName));

                        // Forced true regardless of the switch outcome, matching the 8.1 helper.
                        bRet = true;
                    }
                }
            }
            catch (Exception ex)
			{
               m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
			}

            m_logClass.LogRoutineOut(strRoutine);
			return bRet;
		}

		/// <summary>
		/// Unlike the 8.x and 10 helpers, the full edition name built here is what the caller
		/// receives; the result is true only when the product code appears in the table below.
		/// </summary>
		private bool GetWindows7Details(ref string strOSName, OSVERSIONINFOEX osvi)
		{
            string strRoutine = "GetWindows7Details()";

            m_logClass.LogRoutineIn(strRoutine);

            bool bRet = false;

            try
			{
                // Guard for 6.1; any other version leaves the name unchanged and returns false.
                if (osvi.dwMajorVersion == 6 && osvi.dwMinorVersion == 1)
                {
                    m_logClass.LogStatus(string.Format("Windows Version: {0:d}.{1:d}", osvi.dwMajorVersion, osvi.dwMinorVersion));

                    // A non-workstation product type on 6.1 is named "Windows 7 Server " and then
                    // gets a server edition text from the same switch.
                    if (osvi.wProductType == Win32Api.Winnt.VER_NT_WORKSTATION)
                    {
                        m_logClass.LogStatus(string.Format("NT Workstation: [Yes]"));
                        strOSName = strOSName + "Windows 7 ";
                    }
                    else
                    {
                        m_logClass.LogStatus(string.Format("NT Workstation: [No]"));
                        strOSName = strOSName + "Windows 7 Server ";
                    }

                    m_logClass.LogStatus(string.Format("Detection: {0:s}", strOSName));

                    uint pt;
                    // If GetProductInfo fails, the name stays "Microsoft Windows 7 " with no
                    // edition or bitness, and false is returned.
                    if (Kernel32Dll.GetProductInfo(osvi.dwMajorVersion, osvi.dwMinorVersion, 0, 0, out pt))
                    {
                        m_logClass.LogStatus(string.Format("ProductInfoType: 0x{0:x} ({0:d})", pt));

                        // Client and server product codes share one switch, and _E and _N variants
                        // use their base edition text; e.g. PRODUCT_HOME_PREMIUM on a 64-bit OS
                        // gives "Microsoft Windows 7 Home Premium Edition, 64-bit".
                        switch (pt)
                        {
                            case Win32Api.Winnt.PRODUCT_ULTIMATE:
                                strOSName = strOSName + "Ultimate Edition";
                                bRet = true;
                                break;

                            case Win32Api.Winnt.PRODUCT_ULTIMATE_E:
                                strOSName = strOSName + "Ultimate Edition";
                                bRet = true;
                                break;

                            case Win32Api.Winnt.PRODUCT_ULTIMATE_N:
                                strOSName = strOSName + "Ultimate Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_HOME_PREMIUM:
                                strOSName = strOSName + "Home Premium Edition";
                                bRet = true;
                                break;

                            case Win32Api.Winnt.PRODUCT_HOME_PREMIUM_E:
                                strOSName = strOSName + "Home Premium Edition";
                                bRet = true;
                                break;

                            case Win32Api.Winnt.PRODUCT_HOME_PREMIUM_N:
                                strOSName = strOSName + "Home Premium Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_HOME_BASIC:
                                strOSName = strOSName + "Home Basic Edition";
                                bRet = true;
                                break;

                            case Win32Api.Winnt.PRODUCT_HOME_BASIC_E:
                                strOSName = strOSName + "Home Basic Edition";
                                bRet = true;
                                break;

                            case Win32Api.Winnt.PRODUCT_HOME_BASIC_N:
                                strOSName = strOSName + "Home Basic Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE:
                                strOSName = strOSName + "Enterprise Edition";
                                bRet = true;
                                break;

                            case Win32Api.Winnt.PRODUCT_ENTERPRISE_E:
                                strOSName = strOSName + "Enterprise Edition";
                                bRet = true;
                                break;

                            case Win32Api.Winnt.PRODUCT_ENTERPRISE_N:
                                strOSName = strOSName + "Enterprise Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_BUSINESS:
                                strOSName = strOSName + "Business Edition";
                                bRet = true;
                                break;

                            case Win32Api.Winnt.PRODUCT_BUSINESS_N:
                                strOSName = strOSName + "Business Edition";
                                bRet = true;
                                break;

                            case Win32Api.Winnt.PRODUCT_PROFESSIONAL:
                                strOSName = strOSName + "Professional Edition";
                                bRet = true;
                                break;

                            case Win32Api.Winnt.PRODUCT_PROFESSIONAL_E:
                                strOSName = strOSName + "Professional Edition";
                                bRet = true;
                                break;

                            case Win32Api.Winnt.PRODUCT_PROFESSIONAL_N:
                                strOSName = strOSName + "Professional Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_STARTER:
                                strOSName = strOSName + "Starter Edition";
                                bRet = true;
                                break;

                            case Win32Api.Winnt.PRODUCT_STARTER_E:
                                strOSName = strOSName + "Starter Edition";
                                bRet = true;
                                break;

                            case Win32Api.Winnt.PRODUCT_STARTER_N:
                                strOSName = strOSName + "Starter Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_CLUSTER_SERVER:
                                strOSName = strOSName + "Cluster Server Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_DATACENTER_SERVER:
                                strOSName = strOSName + "Datacenter Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_DATACENTER_SERVER_CORE:
                                strOSName = strOSName + "Datacenter Edition (core installation)";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE_SERVER:
                                strOSName = strOSName + "Enterprise Server Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE_SERVER_CORE:
                                strOSName = strOSName + "Enterprise Server Edition (core installation)";
                                bRet = true;
                                break;
                           case Win32Api.Winnt.PRODUCT_ENTERPRISE_SERVER_IA64:
                                strOSName = strOSName + "Enterprise Server Edition for Itanium-based Systems";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_SMALLBUSINESS_SERVER:
                                strOSName = strOSName + "Small Business Server Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_SMALLBUSINESS_SERVER_PREMIUM:
                                strOSName = strOSName + "Small Business Server Premium Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_STANDARD_SERVER:
                                strOSName = strOSName + "Standard Server Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_STANDARD_SERVER_CORE:
                                strOSName = strOSName + "Standard Server Edition (core installation)";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_WEB_SERVER:
                                strOSName = strOSName + "Web Server Edition";
                                bRet = true;
                                break;
                            // An unlisted code still gets bitness appended but leaves bRet false,
                            // so GetOSName adds the partial-detection suffix.
                            default:
                                strOSName = strOSName + "UNKNOWN Edition";
                                break;
                        }

                        m_logClass.LogStatus(string.Format("Detection: {0:s}", strOSName));

                        // Is64Bit can throw Win32Exception from the WOW64 query; the catch below
                        // logs it, leaving the name without bitness while bRet may already be true
                        // from the switch.
                        if (Is64Bit())
                        {
                            strOSName = strOSName + ", 64-bit";
                        }
                        else
                        {
                            strOSName = strOSName + ", 32-bit";
                        }

                        m_logClass.LogStatus(string.Format("Final detection : {0:s}", strOSName));
                    }
                }
            }
            catch (Exception ex)
			{
               m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
			}

            m_logClass.LogRoutineOut(strRoutine);
			return bRet;
		}

		/// <summary>
		/// Handles 6.0: workstation builds are named Windows Vista and others Windows Server 2008,
		/// then the product code adds the edition and Is64Bit the bitness, and the result is
		/// returned unchanged.
		/// </summary>
		private bool GetWindowsVistaDetails(ref string strOSName, OSVERSIONINFOEX osvi)
		{
            string strRoutine = "GetWindowsVistaDetails()";

            m_logClass.LogRoutineIn(strRoutine);

            bool bRet = false;

            try
			{
                if (osvi.dwMajorVersion == 6 && osvi.dwMinorVersion == 0)
                {
                    m_logClass.LogStatus(string.Format("Windows Version: {0:d}.{1:d}", osvi.dwMajorVersion, osvi.dwMinorVersion));

                    if (osvi.wProductType == Win32Api.Winnt.VER_NT_WORKSTATION)
                    {
                        m_logClass.LogStatus(string.Format("NT Workstation: [Yes]"));
                        strOSName = strOSName + "Windows Vista ";
                    }
                    else
                    {
                        m_logClass.LogStatus(string.Format("NT Workstation: [No]"));
                        // Server 2008 shares major/minor 6.0 with Vista, so wProductType alone
                        // tells them apart.
                        strOSName = strOSName + "Windows Server 2008 ";
                    }

                    m_logClass.LogStatus(string.Format("Detection: {0:s}", strOSName));

                    uint pt;
                    if (Kernel32Dll.GetProductInfo(osvi.dwMajorVersion, osvi.dwMinorVersion, 0, 0, out pt))
                    {
                        m_logClass.LogStatus(string.Format("ProductInfoType: 0x{0:x} ({0:d})", pt));

                        // Smaller table than Windows 7's: it has no _E variants, no Professional
                        // codes and no STARTER_N, so those codes fall to the default and count as
                        // partial detection.
                        switch (pt)
                        {
                            case Win32Api.Winnt.PRODUCT_ULTIMATE:
                                strOSName = strOSName + "Ultimate Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_ULTIMATE_N:
                                strOSName = strOSName + "Ultimate Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_HOME_PREMIUM:
                                strOSName = strOSName + "Home Premium Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_HOME_PREMIUM_N:
                                strOSName = strOSName + "Home Premium Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_HOME_BASIC:
                                strOSName = strOSName + "Home Basic Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_HOME_BASIC_N:
                                strOSName = strOSName + "Home Basic Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE:
                                strOSName = strOSName + "Enterprise Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE_N:
                                strOSName = strOSName + "Enterprise Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_BUSINESS:
                                strOSName = strOSName + "Business Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_BUSINESS_N:
                                strOSName = strOSName + "Business Edition";
                                bRet = true;
                                    break;
                            case Win32Api.Winnt.PRODUCT_STARTER:
                                strOSName = strOSName + "Starter Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_CLUSTER_SERVER:
                                strOSName = strOSName + "Cluster Server Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_DATACENTER_SERVER:
                                strOSName = strOSName + "Datacenter Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_DATACENTER_SERVER_CORE:
                                strOSName = strOSName + "Datacenter Edition (core installation)";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE_SERVER:
                                strOSName = strOSName + "Enterprise Server Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE_SERVER_CORE:
                                strOSName = strOSName + "Enterprise Server Edition (core installation)";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_ENTERPRISE_SERVER_IA64:
                                strOSName = strOSName + "Enterprise Server Edition for Itanium-based Systems";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_SMALLBUSINESS_SERVER:
                                strOSName = strOSName + "Small Business Server Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_SMALLBUSINESS_SERVER_PREMIUM:
                                strOSName = strOSName + "Small Business Server Premium Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_STANDARD_SERVER:
                                strOSName = strOSName + "Standard Server Edition";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_STANDARD_SERVER_CORE:
                                strOSName = strOSName + "Standard Server Edition (core installation)";
                                bRet = true;
                                break;
                            case Win32Api.Winnt.PRODUCT_WEB_SERVER:
                                strOSName = strOSName + "Web Server Edition";
                                bRet = true;
                                break;
                            // Unknown editions still go through the bitness step below and return
                            // false.
                            default:
                                strOSName = strOSName + "UNKNOWN Edition";
                                break;
                        }

                        m_logClass.LogStatus(string.Format("Detection: {0:s}", strOSName));

                        if (Is64Bit())
                        {
                            strOSName = strOSName + ", 64-bit";
                        }
                        else
                        {
                            strOSName = strOSName + ", 32-bit";
                        }

                        // Logs the complete name that is returned, e.g. "Microsoft Windows Server
                        // 2008 Standard Server Edition, 64-bit".
                        m_logClass.LogStatus(string.Format("Final detection : {0:s}", strOSName));
                    }
                }
            }
            catch (Exception ex)
			{
                m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
			}

            m_logClass.LogRoutineOut(strRoutine);
			return bRet;
		}

        /// <summary>
        /// Covers version 5.2: the product line is picked first from SM_SERVERR2, the
        /// storage-server suite bit and the product type, then server editions are picked from
        /// processor architecture and suite mask bits.
        /// </summary>
        private bool GetWindowsFiveTwoDetails(ref string strOSName, OSVERSIONINFOEX osvi, SYSTEM_INFO si)
		{
            string strRoutine = "GetWindowsFiveTwoDetails()";

            m_logClass.LogRoutineIn(strRoutine);

            bool bRet = false;

			try
			{
                if (osvi.dwMajorVersion == 5 && osvi.dwMinorVersion == 2)
                {
                    m_logClass.LogStatus(string.Format("Windows Version: {0:d}.{1:d}", osvi.dwMajorVersion, osvi.dwMinorVersion));

                    // R2 is tested first, so an R2 system that also has the storage-server bit is
                    // named R2, not Storage Server.
                    int iRet = User32Dll.GetSystemMetrics(Win32Api.OSAPI.SM_SERVERR2);   // Use returned value to check for "R2"
                    if (iRet != 0)
                    {
                        // The trailing ", " separates release from edition, e.g. "Microsoft
                        // Windows Server 2003 R2, Enterprise Edition".
                        strOSName = strOSName + "Windows Server 2003 R2, ";
                    }
                    else if ((osvi.wSuiteMask & Win32Api.Winnt.VER_SUITE_STORAGE_SERVER) == Win32Api.Winnt.VER_SUITE_STORAGE_SERVER)
                    {
                        // Storage Server text ends with a space instead of ", ", so a later
                        // edition reads e.g. "Windows Storage Server 2003 Standard Edition".
                        strOSName = strOSName + "Windows Storage Server 2003 ";
                    }
                    else if (osvi.wProductType == Win32Api.Winnt.VER_NT_WORKSTATION)
                    {
                        m_logClass.LogStatus(string.Format("NT Workstation: [Yes]"));

                        // A 5.2 workstation is named XP Professional x64 only when GetSystemInfo
                        // reports AMD64.
                        if (si.o.wProcessorArchitecture == Win32Api.Winnt.PROCESSOR_ARCHITECTURE_AMD64)
                        {
                            strOSName = strOSName + "Windows XP Professional x64 Edition";
                        }
                        else
                        {
                            // Only warnings are logged; strOSName still holds just the caller's
                            // prefix at this point.
                            m_logClass.LogWarning("64-bit processor architecture not detected");
                            m_logClass.LogWarning("No alternative available");
                        }
                    }
                    else
                    {
                        // Plain server text, also ending in ", ", for a non-R2 server without the
                        // storage bit.
                        strOSName = strOSName + "Windows Server 2003, ";
                    }

                    m_logClass.LogStatus(string.Format("Detection: {0:s}", strOSName));

                    // Edition logic runs for any non-workstation product type, whichever release
                    // text was chosen above, including R2 and Storage Server.
                    if (osvi.wProductType != Win32Api.Winnt.VER_NT_WORKSTATION)
                    {
                        m_logClass.LogStatus(string.Format("NT Workstation: [No]"));

                        // Itanium systems only get an edition when the Datacenter or Enterprise
                        // suite bit is set; with neither, nothing is appended and bRet stays
                        // false.
                        if (si.o.wProcessorArchitecture == Win32Api.Winnt.PROCESSOR_ARCHITECTURE_IA64)
                        {
                            m_logClass.LogStatus(string.Format("Processor architecture: IA64"));

                            // Bits are tested with mask-and-compare, so other bits in wSuiteMask
                            // do not interfere; Datacenter is checked before Enterprise and wins
                            // when both are set.
                            if ((osvi.wSuiteMask & Win32Api.Winnt.VER_SUITE_DATACENTER) == Win32Api.Winnt.VER_SUITE_DATACENTER )
                            {
                                strOSName = strOSName + "Datacenter Edition for Itanium-based Systems";
                                bRet = true;
                            }
                            else if ((osvi.wSuiteMask & Win32Api.Winnt.VER_SUITE_ENTERPRISE) == Win32Api.Winnt.VER_SUITE_ENTERPRISE)
                            {
                                strOSName = strOSName + "Enterprise Edition for Itanium-based Systems";
                                bRet = true;
                            }
                        }
                        else if (si.o.wProcessorArchitecture == Win32Api.Winnt.PROCESSOR_ARCHITECTURE_AMD64)
                        {
                            // On AMD64 every suite mask yields an edition, with Standard x64 as
                            // the fallback, so this branch always returns true.
                            m_logClass.LogStatus(string.Format("Processor architecture: AMD64"));

                            if ((osvi.wSuiteMask & Win32Api.Winnt.VER_SUITE_DATACENTER) == Win32Api.Winnt.VER_SUITE_DATACENTER)
                            {
                                strOSName = strOSName + "Datacenter x64 Edition";
                                bRet = true;
                            }
                            else if ((osvi.wSuiteMask & Win32Api.Winnt.VER_SUITE_ENTERPRISE) == Win32Api.Winnt.VER_SUITE_ENTERPRISE)
                            {
                                strOSName = strOSName + "Enterprise x64 Edition";
                                bRet = true;
                            }
                            else
                            {
                                strOSName = strOSName + "Standard x64 Edition";
                                bRet = true;
                            }
                        }
                        else
                        {
                            m_logClass.LogStatus(string.Format("Processor architecture neither IA64 or AMD64"));

                            // For other architectures the order is Compute Cluster, Datacenter,
                            // Enterprise, Blade, then Standard, and the first set bit wins; e.g. a
                            // mask with both the Datacenter and Blade bits gives "Datacenter
                            // Edition".
                            if ((osvi.wSuiteMask & Win32Api.Winnt.VER_SUITE_COMPUTE_SERVER) == Win32Api.Winnt.VER_SUITE_COMPUTE_SERVER)
                            {
                                strOSName = strOSName + "Compute Cluster Edition";
                                bRet = true;
                            }
                            else if ((osvi.wSuiteMask & Win32Api.Winnt.VER_SUITE_DATACENTER) == Win32Api.Winnt.VER_SUITE_DATACENTER)
                            {
                                strOSName = strOSName + "Datacenter Edition";
                                bRet = true;
                            }
                            else if ((osvi.wSuiteMask & Win32Api.Winnt.VER_SUITE_ENTERPRISE) == Win32Api.Winnt.VER_SUITE_ENTERPRISE)
                            {
                                strOSName = strOSName + "Enterprise Edition";
                                bRet = true;
                            }
                            else if ((osvi.wSuiteMask & Win32Api.Winnt.VER_SUITE_BLADE) == Win32Api.Winnt.VER_SUITE_BLADE)
                            {
                                // The Blade suite bit is reported as Web Edition.
                                strOSName = strOSName + "Web Edition";
                                bRet = true;
                            }
                            else
                            {
                                strOSName = strOSName + "Standard Edition";
                                bRet = true;
                            }
                        }
                    }
                    // CASE WORKSTATION
                    else
                    {
                        // Workstation results return true whether or not the AMD64 text was
                        // appended, so a non-AMD64 workstation yields just "Microsoft " without
                        // the partial-detection suffix.
                        bRet = true;
                    }


                    // Logs the name that is returned, with no bitness suffix added in this helper.
                    m_logClass.LogStatus(string.Format("Final detection : {0:s}", strOSName));
                }
            }
            catch (Exception ex)
			{
                m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
			}

            m_logClass.LogRoutineOut(strRoutine);
			return bRet;
		}

        /// <summary>
        /// Handles 5.1: the Tablet PC and Media Center metrics take precedence over the Personal
        /// suite bit, and any XP not matched by those is named Professional, so every path past the
        /// version check returns true.
        /// </summary>
        private bool GetWindowsXPDetails(ref string strOSName, OSVERSIONINFOEX osvi)
		{
            string strRoutine = "GetWindowsXPDetails()";

            m_logClass.LogRoutineIn(strRoutine);

            bool bRet = false;

            try
			{
                if (osvi.dwMajorVersion == 5 && osvi.dwMinorVersion == 1)
                {
                    m_logClass.LogStatus(string.Format("Windows Version: {0:d}.{1:d}", osvi.dwMajorVersion, osvi.dwMinorVersion));

                    strOSName = strOSName + "Windows XP ";

                    // Tablet PC is tested before Media Center, so a machine reporting both is
                    // named Tablet PC Edition.
                    int iRet = User32Dll.GetSystemMetrics(Win32Api.OSAPI.SM_TABLETPC);  // Use returned value to check for Tablet PC
                    if (iRet != 0)
                    {
                        strOSName = strOSName + "Tablet PC Edition";
                        bRet = true;
                    }
                    else
                    {
                        // iRet is reused for the second metric; the Media Center query only runs
                        // when the Tablet PC metric is zero.
                        iRet = User32Dll.GetSystemMetrics(Win32Api.OSAPI.SM_MEDIACENTER);  // Use returned value to check for Media Center
                        if (iRet != 0)
                        {
                            strOSName = strOSName + "Media Center Edition";
                            bRet = true;
                        }
                        else if ((osvi.wSuiteMask & Win32Api.Winnt.VER_SUITE_PERSONAL) == Win32Api.Winnt.VER_SUITE_PERSONAL)
                        {
                            strOSName = strOSName + "Home Edition";
                            bRet = true;
                        }
                        else
                        {
                            // Professional is the fallback and has no trailing "Edition", e.g.
                            // "Microsoft Windows XP Professional".
                            strOSName = strOSName + "Professional";
                            bRet = true;
                        }
                    }
                    m_logClass.LogStatus(string.Format("Final detection : {0:s}", strOSName));
                }
            }
            catch (Exception ex)
			{
               m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
			}

            m_logClass.LogRoutineOut(strRoutine);
			return bRet;
		}
        /// <summary>
        /// This routine determines the Windows 2000 OS details.
        /// </summary>
        /// <param name="strOSName">This is an output parameter for the final detected Windows version.</param>
        /// <param name="osvi">This is an input parameter retrived by Win32 GetVersionEx() API.</param>
        /// <returns>True for success, false for error or failure.</returns>
        private bool GetWindows2000Details(ref string strOSName, OSVERSIONINFOEX osvi)
		{
            string strRoutine = "GetWindows2000Details()";

            m_logClass.LogRoutineIn(strRoutine);

            bool bRet = false;
            
			try
			{
                if (osvi.dwMajorVersion == 5 && osvi.dwMinorVersion == 0)
                {
                    m_logClass.LogStatus(string.Format("Windows Version: {0:d}.{1:d}", osvi.dwMajorVersion, osvi.dwMinorVersion));

                    // The release text carries a trailing space so the edition appends directly,
                    // e.g. "Microsoft Windows 2000 Advanced Server".
                    strOSName = strOSName + "Windows 2000 ";

                    if (osvi.wProductType == Win32Api.Winnt.VER_NT_WORKSTATION)
                    {
                        strOSName = strOSName + "Professional";
                        bRet = true;
                    }
                    else
                    {
                        // For servers the Datacenter bit is checked first, then Enterprise (named
                        // Advanced Server), with plain Server as the fallback, so every 5.0 system
                        // gets an edition and returns true.
                        if ((osvi.wSuiteMask & Win32Api.Winnt.VER_SUITE_DATACENTER) == Win32Api.Winnt.VER_SUITE_DATACENTER)
                        {
                            strOSName = strOSName + "Datacenter Server";
                            bRet = true;
                        }
                        else if ((osvi.wSuiteMask & Win32Api.Winnt.VER_SUITE_ENTERPRISE) == Win32Api.Winnt.VER_SUITE_ENTERPRISE)
                        {
                            strOSName = strOSName + "Advanced Server";
                            bRet = true;
                        }
                        else
                        {
                            strOSName = strOSName + "Server";
                            bRet = true;
                        }
                    }

                    m_logClass.LogStatus(string.Format("Final detection : {0:s}", strOSName));
                }
            }
            catch (Exception ex)
			{
               m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
			}

            m_logClass.LogRoutineOut(strRoutine);
			return bRet;
		}

        /// <summary>
        /// Asks IsWow64Process about the current process; true means a 32-bit process on a 64-bit
        /// OS. A failed call throws Win32Exception, whose parameterless constructor takes the last
        /// Win32 error code, and callers let it reach their own catch blocks.
        /// </summary>
        private bool Is32BitProcessOn64BitProcessor()
        {
            bool retVal;
            if (!Kernel32Dll.IsWow64Process(System.Diagnostics.Process.GetCurrentProcess().Handle, out retVal))
            {
                throw new System.ComponentModel.Win32Exception();
            }
            return retVal;
        }

        /// <summary>
        /// Logs Caption, OSArchitecture, Version, BuildNumber and BuildType for each
        /// Win32_OperatingSystem instance and neither returns nor stores anything; GetOSFullName
        /// calls it before version detection so these WMI values sit next to the GetVersionEx
        /// results in the log.
        /// </summary>
        private void GetWindowsDetailsUsingWMI()
        {
            string strRoutine = "GetWindowsDetailsUsingWMI()";

            m_logClass.LogRoutineIn(strRoutine);

            try
            {
                // Define a WMI Query string to use
                string strWMIQuery = "Select * From Win32_OperatingSystem";

                // Setup the WMI query using our string
                using (ManagementObjectSearcher managementObjectSearcher = new ManagementObjectSearcher(strWMIQuery))
                if (managementObjectSearcher != null)
                {
                    // Search and Retrive status of each intance found in the Win32_OperatingSystem
                    using (ManagementObjectCollection managementObjectCollection = managementObjectSearcher.Get())
                    foreach (ManagementObject managementObject in managementObjectCollection)
                    using (managementObject)
                    {

                        // All five values are read before any is logged, so a null property
                        // (ToString on null throws) means nothing is logged for that instance, and
                        // the outer catch ends the whole loop.
                        string strWMICaption = managementObject.GetPropertyValue("Caption").ToString();
                        string strWMIBuildNumber = managementObject.GetPropertyValue("BuildNumber").ToString();
                        string strWMIOSArchitecture = managementObject.GetPropertyValue("OSArchitecture").ToString();
                        string strWMIBuildType = managementObject.GetPropertyValue("BuildType").ToString();
                        string strWMIVersion = managementObject.GetPropertyValue("Version").ToString();

                        // Logged in a different order from the reads; the order only affects how
                        // the log reads.
                        m_logClass.LogStatus(string.Format("Win32_OperatingSystem.Caption: [{0:s}]", strWMICaption));
                        m_logClass.LogStatus(string.Format("Win32_OperatingSystem.OSArchitecture: [{0:s}]", strWMIOSArchitecture));
                        m_logClass.LogStatus(string.Format("Win32_OperatingSystem.Version: [{0:s}]", strWMIVersion));
                        m_logClass.LogStatus(string.Format("Win32_OperatingSystem.BuildNumber: [{0:s}]", strWMIBuildNumber));
                        m_logClass.LogStatus(string.Format("Win32_OperatingSystem.BuildType: [{0:s}]", strWMIBuildType));
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures here are only logged; GetOSFullName goes on to GetVersionEx regardless.
                m_logClass.LogException(String.Format("[{0:s}] - {1:s}", strRoutine, ex.Message));
            }

            m_logClass.LogRoutineOut(strRoutine);
        }

	}
}
