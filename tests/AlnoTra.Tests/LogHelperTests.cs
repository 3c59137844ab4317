/*
 * Writes a unique message through the log helper and reads it back from Logs/AlnoTra.log under the
 * base directory.
 */
using System;
using System.IO;
using AlnoTra.Helpers;
using log4net;
using Xunit;

namespace AlnoTra.Tests
{
    public class LogHelperTests
    {
        [Fact]
        public void WriteLog_WritesToTheLogFile()
        {
            string message = "log test " + Guid.NewGuid();
            LogHelper.WriteLog(message);
            // Flushing waits up to a second for buffered appenders, so the message is on disk
            // before the file is read.
            LogManager.Flush(1000);

            string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "AlnoTra.log");
            // The file is opened with ReadWrite sharing because the logger still holds it open for
            // writing.
            using (var reader = new StreamReader(new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                Assert.Contains(message, reader.ReadToEnd());
        }
    }
}
