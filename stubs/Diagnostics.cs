// Stand-in for the maker's CALLAREL_Operations.Diagnostics library, which cannot be had: the developer
// trace document of this process and the error report that the error dialogs show.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Talrilia.CALLAREL_Operations.Logging;

namespace Talrilia.CALLAREL_Operations.Diagnostics
{
    public enum DeveloperTraceType
    {
        Error = 0,
        Debug,
        DebugTrace,
        EventTrace
    }

    /// <summary>
    /// Keeps this process's trace document: a root element of traceEntry elements with the attributes
    /// dateTime and traceType and the children message, data and stackTrace (a frame element a frame).
    /// </summary>
    public static class DeveloperTrace
    {
        private static readonly object _lock = new object();

        private static bool _enableTraceExceptions;

        /// <summary>
        /// While on, every SolnovanException created is written to the document, which exists from the
        /// moment it is turned on.
        /// </summary>
        public static bool EnableTraceExceptions
        {
            get { return _enableTraceExceptions; }
            set
            {
                _enableTraceExceptions = value;
                if (value)
                {
                    Write(null);
                }
            }
        }

        public static bool EnableTraceLogMessages { get; set; }

        public static bool EnableTraceNotifications { get; set; }

        public static string GetCurrentFilePath()
        {
            Process process = Process.GetCurrentProcess();
            return Path.Combine(Path.GetTempPath(), string.Format("{0}_{1}_trace.xml", process.ProcessName, process.Id));
        }

        public static string ConvertToString(DeveloperTraceType traceType)
        {
            switch (traceType)
            {
                case DeveloperTraceType.Error:
                    return "Error";
                case DeveloperTraceType.Debug:
                    return "Debug";
                case DeveloperTraceType.DebugTrace:
                    return "Debug Trace";
                case DeveloperTraceType.EventTrace:
                    return "Event Trace";
                default:
                    return string.Format("Unknown ({0})", (int)traceType);
            }
        }

        internal static void Write(DeveloperTraceType traceType, string message, object data, string stackTrace)
        {
            XmlDocument document = new XmlDocument();
            XmlElement entry = document.CreateElement("traceEntry");
            entry.SetAttribute("dateTime", XmlConvert.ToString(DateTime.Now, XmlDateTimeSerializationMode.Unspecified));
            entry.SetAttribute("traceType", XmlConvert.ToString((int)traceType));
            entry.AppendChild(document.CreateElement("message")).InnerText = message ?? string.Empty;
            entry.AppendChild(document.CreateElement("data")).InnerText = data == null ? string.Empty : data.ToString();
            XmlNode frames = entry.AppendChild(document.CreateElement("stackTrace"));
            foreach (string frame in (stackTrace ?? string.Empty).Split('\n'))
            {
                if (frame.Trim().Length > 0)
                {
                    frames.AppendChild(document.CreateElement("frame")).InnerText = frame.Trim();
                }
            }
            Write(entry);
        }

        /// <summary>
        /// Appends the entry, if any, to the document, which is created when missing.
        /// </summary>
        private static void Write(XmlElement entry)
        {
            lock (_lock)
            {
                string path = GetCurrentFilePath();
                XmlDocument document = new XmlDocument();
                if (File.Exists(path))
                {
                    document.Load(path);
                }
                else
                {
                    document.AppendChild(document.CreateElement("developerTrace"));
                }
                if (entry != null)
                {
                    document.DocumentElement.AppendChild(document.ImportNode(entry, true));
                }
                document.Save(path);
            }
        }
    }

    /// <summary>
    /// What an error report holds, taken when it is created; the Allow/Include switches decide which
    /// parts it hands out.
    /// </summary>
    public class ErrorReport
    {
        private readonly SessionEnvironment _sessionEnvironment = new SessionEnvironment();
        private readonly Image _screenCapture;
        private readonly XmlDocument _developerTraceDocument;
        private readonly string[] _logFileData;

        public ErrorReport()
        {
            AllowSessionEnvironmentData = true;
            AllowScreenCapture = true;
            IncludeDeveloperTraceData = true;
            IncludeLogFileData = true;

            try
            {
                Rectangle bounds = Screen.PrimaryScreen.Bounds;
                Bitmap capture = new Bitmap(bounds.Width, bounds.Height);
                using (Graphics graphics = Graphics.FromImage(capture))
                {
                    graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
                }
                _screenCapture = capture;
            }
            catch (Exception)
            {
                // No screen to capture (no display): the report has no capture.
                _screenCapture = null;
            }

            string tracePath = DeveloperTrace.GetCurrentFilePath();
            if (File.Exists(tracePath))
            {
                _developerTraceDocument = new XmlDocument();
                _developerTraceDocument.Load(tracePath);
            }

            string logPath = TextFileLog.GetFilePath();
            if (logPath != null && File.Exists(logPath))
            {
                _logFileData = File.ReadAllLines(logPath);
            }
        }

        public string ErrorDetails { get; set; }

        public string AdditionalInformation { get; set; }

        public Exception Exception { get; set; }

        public bool AllowSessionEnvironmentData { get; set; }

        public bool AllowScreenCapture { get; set; }

        public bool IncludeDeveloperTraceData { get; set; }

        public bool IncludeLogFileData { get; set; }

        public SessionEnvironment SessionEnvironment
        {
            get { return AllowSessionEnvironmentData ? _sessionEnvironment : null; }
        }

        public Image ScreenCapture
        {
            get { return AllowScreenCapture ? _screenCapture : null; }
        }

        public XmlDocument DeveloperTraceDocument
        {
            get { return IncludeDeveloperTraceData ? _developerTraceDocument : null; }
        }

        public string[] LogFileData
        {
            get { return IncludeLogFileData ? _logFileData : null; }
        }
    }

    /// <summary>
    /// The machine, user, operating system, runtime and process of the session, for a PropertyGrid.
    /// </summary>
    public class SessionEnvironment
    {
        private readonly Process _process = Process.GetCurrentProcess();
        private readonly DateTime _takenAt = DateTime.Now;

        [Category("Machine")]
        public string MachineName { get { return Environment.MachineName; } }

        [Category("Machine")]
        public int ProcessorCount { get { return Environment.ProcessorCount; } }

        [Category("User")]
        public string UserName { get { return Environment.UserName; } }

        [Category("User")]
        public string UserDomainName { get { return Environment.UserDomainName; } }

        [Category("Operating System")]
        public string OSVersion { get { return Environment.OSVersion.ToString(); } }

        [Category("Operating System")]
        public bool Is64BitOperatingSystem { get { return Environment.Is64BitOperatingSystem; } }

        [Category("Runtime")]
        public string RuntimeVersion { get { return Environment.Version.ToString(); } }

        [Category("Process")]
        public string ProcessName { get { return _process.ProcessName; } }

        [Category("Process")]
        public int ProcessId { get { return _process.Id; } }

        [Category("Process")]
        public string CommandLine { get { return Environment.CommandLine; } }

        [Category("Process")]
        public string CurrentDirectory { get { return Environment.CurrentDirectory; } }

        [Category("Process")]
        public long WorkingSet { get { return _process.WorkingSet64; } }

        [Category("Process")]
        public DateTime TakenAt { get { return _takenAt; } }
    }
}
