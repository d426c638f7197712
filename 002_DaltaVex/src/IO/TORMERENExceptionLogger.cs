/*
 * Collects log lines in memory and rewrites the whole log file from them each time Save runs,
 * through one shared static instance. ResetLogFile clears the lines and starts again with a build
 * and time header. LogException adds a separator and the exception text and saves at once, so
 * every earlier line of the session is written again until the next reset.
 */
using System;
using System.Reflection;
using System.IO;
using System.Collections.Generic;

namespace DaltaVex.IO
{
    public class TORMERENExceptionLogger
    {
        private string sLogFileName = "ToolsetExceptions.log";
        private string sLogFilePath = Path.Combine(Path.GetTempPath(), "NWN2\\LOGS");
        private List<string> sLogFileData = new List<string>();

        private static TORMERENExceptionLogger pInstance = new TORMERENExceptionLogger();
        public static TORMERENExceptionLogger Instance
        {
            get { return pInstance; }
            // Replacing the instance also redirects LogException, which always uses the current
            // static field.
            set { pInstance = value; }
        }

        public string LogFileName
        {
            get { return sLogFileName; }
            set { sLogFileName = value; }
        }

        public string LogFilePath
        {
            get { return sLogFilePath; }
            set { sLogFilePath = value; }
        }

        public void ResetLogFile()
        {
            sLogFileData.Clear();

            AssemblyName cAN = Assembly.GetExecutingAssembly().GetName();
            sLogFileData.Add("Build: " + cAN.Version.ToString() + " run on " + DateTime.Now.ToString());

            Save();
        }

        public static void LogException(Exception e)
        {
            pInstance.AddString("\n***************************************\n");
            pInstance.AddString(e.ToString());
            pInstance.Save();
        }

        public void AddString(string data)
        {
            // The line is kept in memory only; nothing reaches the disk until Save runs.
            sLogFileData.Add(data);
        }

        public void Save()
        {
            if (!System.IO.Directory.Exists(sLogFilePath))
            {
                // Needed because File.WriteAllLines does not create missing folders.
                System.IO.Directory.CreateDirectory(sLogFilePath);
            }
            // WriteAllLines overwrites the file, so what is on disk always matches the lines held
            // in memory.
            System.IO.File.WriteAllLines(Path.Combine(sLogFilePath, sLogFileName), sLogFileData.ToArray());
        }
    }
}
