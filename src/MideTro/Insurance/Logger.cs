using System;
using System.IO;

namespace MideTro.Insurance
{
    public enum LogLevel
    {
        ERROR
    }

    /// <summary>
    /// Appends the import's messages, each with its time and level, to a log file in the temp
    /// folder.
    /// </summary>
    public class Logger
    {
        private static readonly Logger instance = new Logger();

        private Logger()
        {
            FilePath = Path.Combine(Path.GetTempPath(), "MideTro.Insurance.log");
        }

        public static Logger GetInstance
        {
            get { return instance; }
        }

        public string FilePath { get; }

        public void Log(string text, LogLevel level)
        {
            File.AppendAllText(FilePath, DateTime.Now.ToString("s") + " " + level + " " + text + Environment.NewLine);
        }
    }
}
