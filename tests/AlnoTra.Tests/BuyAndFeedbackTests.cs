/*
 * Tests two things: the buy link looked up by product id from the embedded config, and the
 * feedback step that copies each tool's logs into the Logs folder under the base directory.
 */
using System;
using System.IO;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using Xunit;

namespace AlnoTra.Tests
{
    public class BuyAndFeedbackTests
    {
        [Fact]
        public void Buykey_ComesFromTheEmbeddedConfig()
        {
            Assert.Equal("https://www.toolkit-vendor.example/buy/6089?again=1", CBSKeyMgr.Instance.Buykey(6089));
            // A product id with no entry gives an empty string rather than null.
            Assert.Equal(string.Empty, CBSKeyMgr.Instance.Buykey(4242));
        }

        [Fact]
        public void FeedbackLogPath_CollectsTheToolsLogsIntoTheLogFolder()
        {
            // A folder named like a log file also has its archived logs collected, when there are any.
            string tool = "AlnoTraTestTool-" + Guid.NewGuid().ToString("N") + ".log";
            // The tool folder is put under the toolkit root so the log collection finds it, and
            // the GUID keeps each run's folder apart.
            string toolLogs = Path.Combine(AlnoTra.Manager.SubProcessMgr.GetToolKitRootPath(), tool, "Logs");
            Directory.CreateDirectory(toolLogs);
            File.WriteAllText(Path.Combine(toolLogs, "tool.log"), "tool log");
            try
            {
                FeedBackCommonHeplers.FeedBackInitTheme();
                string logPath = FeedbackCommon.Helpers.CommonAction.GetLogPath();

                Assert.Equal(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs"), logPath);
                Assert.Equal("tool log", File.ReadAllText(Path.Combine(logPath, tool, "tool.log")));
            }
            finally
            {
                // Deleting the parent of Logs removes the whole temporary tool folder, even when
                // an assertion has failed.
                Directory.Delete(Path.GetDirectoryName(toolLogs), true);
            }
        }
    }
}
