// Stand-in for the Windows host's WMI (System.Management), for running the library under
// Mono on Linux, where the framework's ManagementObjectSearcher is not implemented. It holds
// only what the library calls. A "Select * From <Class>" query finds one instance whose
// properties are the lines of the section [<Class>] of the host description, the INI file
// whose path is in the environment variable WINDOWS_STUB, read afresh at every query; with no
// such file or section, it finds none. The searcher, the collection and the instances hold no
// host resources here, so disposing them releases nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace System.Management
{
    public class ManagementObjectSearcher : IDisposable
    {
        private string m_strQuery;

        public ManagementObjectSearcher(string strQuery)
        {
            m_strQuery = strQuery;
        }

        public ManagementObjectCollection Get()
        {
            Match match = Regex.Match(m_strQuery, @"^\s*Select\s+\*\s+From\s+(\w+)\s*$", RegexOptions.IgnoreCase);
            if (!match.Success)
                throw new ArgumentException("Invalid query");

            string strHostFile = Environment.GetEnvironmentVariable("WINDOWS_STUB");
            ManagementObjectCollection instances = new ManagementObjectCollection();
            if (String.IsNullOrEmpty(strHostFile) || !File.Exists(strHostFile))
                return instances;

            ManagementObject instance = null;
            foreach (string strRawLine in File.ReadAllLines(strHostFile))
            {
                string strLine = strRawLine.Trim();
                int iEquals = strLine.IndexOf('=');
                if (strLine.StartsWith("[") && strLine.EndsWith("]"))
                {
                    bool bClass = String.Equals(strLine.Substring(1, strLine.Length - 2).Trim(), match.Groups[1].Value, StringComparison.OrdinalIgnoreCase);
                    instance = bClass ? new ManagementObject() : null;
                    if (bClass)
                        instances.Add(instance);
                }
                else if (instance != null && iEquals > 0 && !strLine.StartsWith(";") && !strLine.StartsWith("#"))
                {
                    instance.m_properties[strLine.Substring(0, iEquals).Trim()] = strLine.Substring(iEquals + 1).Trim();
                }
            }
            return instances;
        }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectCollection : List<ManagementObject>, IDisposable
    {
        public void Dispose()
        {
        }
    }

    public class ManagementObject : IDisposable
    {
        internal Dictionary<string, object> m_properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// A property that the instance lacks throws, as WMI does.
        /// </summary>
        public object GetPropertyValue(string strPropertyName)
        {
            object value;
            if (!m_properties.TryGetValue(strPropertyName, out value))
                throw new ArgumentException("Not found");
            return value;
        }

        public void Dispose()
        {
        }
    }
}
