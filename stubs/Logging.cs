// Stand-in for the maker's CALLAREL_Operations.Logging library, which cannot be had: a plain text log
// file. Each write opens, appends and closes the file, so other readers and writers may share it.
using System;
using System.Diagnostics;
using System.IO;

namespace Talrilia.CALLAREL_Operations.Logging
{
    public class TextFileLog
    {
        private static string _currentFilePath;
        private readonly bool _timeStamp;
        private string _filePath;

        /// <param name="timeStamp">whether each line starts with the date and time</param>
        public TextFileLog(bool timeStamp)
        {
            _timeStamp = timeStamp;
        }

        /// <summary>
        /// The file the running log writes, or null when no log has been started.
        /// </summary>
        public static string GetFilePath()
        {
            return _currentFilePath;
        }

        /// <param name="filePath">the log file; null for a file named after this program in the temporary folder</param>
        /// <param name="append">keep what the file holds, or start it anew</param>
        public void StartLogging(string filePath, bool append)
        {
            if (filePath == null)
            {
                filePath = Path.Combine(Path.GetTempPath(), Process.GetCurrentProcess().ProcessName + ".log");
            }
            if (!append)
            {
                File.WriteAllText(filePath, string.Empty);
            }
            _filePath = filePath;
            _currentFilePath = filePath;
            WriteLine("Logging started");
        }

        /// <param name="writeStopLine">whether a last line marks the end of the log</param>
        public void StopLogging(bool writeStopLine)
        {
            if (_filePath == null)
            {
                return;
            }
            if (writeStopLine)
            {
                WriteLine("Logging stopped");
            }
            _filePath = null;
        }

        private void WriteLine(string message)
        {
            if (_filePath == null)
            {
                return;
            }
            string line = _timeStamp ? string.Format("{0:yyyy-MM-dd HH:mm:ss.fff} {1}", DateTime.Now, message) : message;
            lock (this)
            {
                File.AppendAllText(_filePath, line + Environment.NewLine);
            }
        }
    }
}
