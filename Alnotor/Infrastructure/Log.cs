using System;
using System.IO;

namespace Alnotor.Infrastructure
{
    public static class FolderInfo
    {
        /// <summary>
        /// The folder of the platform's shared data: the registered databases and the logs.
        /// </summary>
        public static string GetPlatformDataDir()
        {
            string dir = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), "Alnotor");
            Directory.CreateDirectory(dir);
            return dir;
        }
    }

    /// <summary>
    /// Appends time-stamped lines to the log file that the program's start opens. Before that,
    /// writes go nowhere.
    /// </summary>
    public static class Log
    {
        private static readonly object sync = new object();
        private static string fileName;

        public static bool IsInitialized
        {
            get { return fileName != null; }
        }

        public static string FileName
        {
            get { return fileName; }
        }

        public static void Initialize(string name)
        {
            string dir = Path.Combine(FolderInfo.GetPlatformDataDir(), "Logs");
            Directory.CreateDirectory(dir);
            fileName = Path.Combine(dir, name + ".log");
        }

        public static void Write(string message)
        {
            Write(message, null);
        }

        public static void Write(Exception exception)
        {
            Write(null, exception);
        }

        public static void Write(string message, Exception exception)
        {
            if (!IsInitialized)
                return;
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message;
            if (exception != null)
                line += (message == null ? "" : " ") + exception;
            lock (sync)
                File.AppendAllText(fileName, line + System.Environment.NewLine);
        }
    }
}
