using System;
using System.IO;
using System.Linq;
using log4net;

namespace AlnoTra.Tests
{
    /// <summary>
    /// Reads the analytics reports the program wrote to its log.
    /// </summary>
    public static class ReportLog
    {
        private static string LogFile => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "AlnoTra.log");

        /// <summary>The labels of the reports of the action, oldest first.</summary>
        public static string[] Labels(string action)
        {
            LogManager.Flush(1000);
            if (!File.Exists(LogFile))
                return new string[0];
            string text;
            using (var reader = new StreamReader(new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                text = reader.ReadToEnd();
            string marker = $", action={action}, label=";
            return text.Split('\n')
                .Where(l => l.Contains(" GoogleAnalytics - report") && l.Contains(marker))
                .Select(l => l.Substring(l.IndexOf(marker) + marker.Length))
                .Select(l => l.Substring(0, l.IndexOf(", dimension=")))
                .ToArray();
        }

        /// <summary>Waits for a report of the action with the label.</summary>
        public static bool WaitFor(string action, string label) => ServerFixture.WaitFor(() => Labels(action).Contains(label));
    }
}
