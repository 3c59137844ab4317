/*
 * Checks that an exception handed to the crash handler is written as a report file in the Log
 * folder under the base directory, and that the report names the program and its version. The
 * nested subclass reaches the protected static init and handler methods. Init must run before the
 * handler, and exit on exception is switched off so the test process keeps running.
 */
using System;
using System.IO;
using System.Linq;
using AlnoTra.Helpers;
using BugSplat;
using Xunit;

namespace AlnoTra.Tests
{
    public class BugsplatHelperTests
    {
        private class Reporter : BugsplatHelper
        {
            internal static void Init() => InitBugSplat();

            internal static void Unhandled(Exception e) => OnCurrentDomainUnhandledException(null, new UnhandledExceptionEventArgs(e, false));
        }

        [Fact]
        public void AnExceptionReachingTheReporter_IsWrittenToAReportInTheLogFolder()
        {
            Reporter.Init();
            CrashReporter.exitOnException = false;
            string message = "crash test " + Guid.NewGuid();

            try { Reporter.Unhandled(new InvalidOperationException(message)); }
            catch (FileNotFoundException) { } // the dialog after the report needs WPF, which Mono lacks

            string folder = string.Concat(AppDomain.CurrentDomain.BaseDirectory, "Log");
            // Single fails if no file contains the message or if several do, so the GUID in the
            // message keeps reports from other runs from matching.
            string report = Directory.GetFiles(folder).Select(File.ReadAllText).Single(r => r.Contains(message));
            Assert.Contains("AlnoTra " + MainAssemblyHelper.Version, report);
        }
    }
}
