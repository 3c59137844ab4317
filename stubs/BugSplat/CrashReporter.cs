// Stand-in for the crash reporter (BugSplat): there is no crash database here. Each exception it is
// handed is written to a report file in its log folder, with the names of the extra files it would
// attach; then its handler is told and, when exitOnException is set, the process ends.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace BugSplat
{
    public enum MinidumpType
    {
        None,
        Normal,
        Full
    }

    public static class CrashReporter
    {
        private static string _database;
        private static string _application;
        private static string _version;
        private static string _logFolder;

        /// <summary>Whether the reporter's own dialog stays hidden; the stand-in has none either way.</summary>
        public static bool quietMode;

        public static bool exitOnException;

        public static MinidumpType minidumpType;

        public static List<string> additionalFiles = new List<string>();

        public static event Action<Exception> exceptionHandled;

        public static void Configure(string database, string application, string version, string logFolder)
        {
            _database = database;
            _application = application;
            _version = version;
            _logFolder = logFolder;
        }

        public static void AppDomainUnhandledException(object sender, UnhandledExceptionEventArgs e) =>
            Report(e.ExceptionObject as Exception ?? new Exception(Convert.ToString(e.ExceptionObject)));

        public static void DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e) => Report(e.Exception);

        public static void TaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e) => Report(e.Exception);

        public static void ThreadException(object sender, ThreadExceptionEventArgs e) => Report(e.Exception);

        private static void Report(Exception exception)
        {
            Directory.CreateDirectory(_logFolder);
            var report = new StringBuilder()
                .AppendLine($"Database: {_database}")
                .AppendLine($"Application: {_application} {_version}")
                .AppendLine($"Time: {DateTime.Now:O}")
                .AppendLine($"Minidump: {minidumpType}")
                .AppendLine("Attachments: " + string.Join(", ", additionalFiles))
                .AppendLine(exception.ToString());
            File.WriteAllText(Path.Combine(_logFolder, $"crash-{DateTime.Now:yyyyMMdd-HHmmss-fff}.txt"), report.ToString());
            exceptionHandled?.Invoke(exception);
            if (exitOnException)
                Environment.Exit(1);
        }
    }
}
