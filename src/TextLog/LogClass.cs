using System;
using System.IO;

namespace IXVEVO.Libraries.TextLog
{
    /// <summary>
    /// The LogClass class writes the text log.  Each call appends one line to the log file: a
    /// time stamp, a tag for the kind of entry and the text.
    /// </summary>
    public class LogClass
    {
        private string m_strLogFile;  // Varible to hold the path of the text log file

        /// <summary>
        /// The LogClass constructor saves off the path of the log file.
        /// </summary>
        /// <param name="strLogFile">string - The path of the text log file.</param>
        public LogClass(string strLogFile)
        {
            m_strLogFile = strLogFile;
        }

        public void LogRoutineIn(string strRoutine)
        {
            WriteLine("ROUTINE IN", strRoutine);
        }

        public void LogRoutineOut(string strRoutine)
        {
            WriteLine("ROUTINE OUT", strRoutine);
        }

        public void LogStatus(string strStatus)
        {
            WriteLine("STATUS", strStatus);
        }

        public void LogWarning(string strWarning)
        {
            WriteLine("WARNING", strWarning);
        }

        public void LogError(string strError)
        {
            WriteLine("ERROR", strError);
        }

        public void LogException(string strException)
        {
            WriteLine("EXCEPTION", strException);
        }

        /// <summary>
        /// Appends one line, in the form "2026-01-31 12:00:00.000 [STATUS] text".
        /// </summary>
        private void WriteLine(string strTag, string strText)
        {
            File.AppendAllText(m_strLogFile, string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} [{1:s}] {2:s}{3:s}", DateTime.Now, strTag, strText, Environment.NewLine));
        }
    }
}
