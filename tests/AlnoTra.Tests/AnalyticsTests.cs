/*
 * Checks the analytics reports end to end. SendGAReportSync is traced into the log that the
 * analytics client writes. Later reports arrive asynchronously and are read back by action through
 * ReportLog, with ServerFixture.WaitFor polling until they appear.
 */
using System;
using System.Linq;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using Xunit;

namespace AlnoTra.Tests
{
    public class AnalyticsTests
    {
        [Fact]
        public void SendGAReportSync_HandsTheReportWithItsCategoryToTheAnalyticsClient()
        {
            // A fresh label per run picks out this test's report from any earlier ones in the same
            // log.
            string label = Guid.NewGuid().ToString("N");

            GAManager.Instance.SendGAReportSync(GAction.Download_product, label);

            Assert.Contains(label, ReportLog.Labels("Download_product"));
            // The analytics stub logs each report as "category=…, label=…". The first log line
            // holding both the label and the GoogleAnalytics logger name must show category
            // Product for Download_product.
            Assert.Contains("category=Product", System.IO.File.ReadAllText(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Logs", "AlnoTra.log")).Split('\n').First(l => l.Contains(label) && l.Contains(" GoogleAnalytics - ")));
        }

        [Fact]
        public void SystemReport_NamesWindowsOnceBeforeTheBits()
        {
            // Mono has no WMI, so the OS version is the code's fallback, "Windows".
            Assert.Equal("Windows " + (Environment.Is64BitOperatingSystem ? "x64" : ""), ComputerHelper.GetOSVersionAndBit());
        }

        [Fact]
        public void StartProgramNum_CountsEachProgramOnce()
        {
            // Sets a baseline. It sends one report, waits for it, and takes its last label as the
            // current program count.
            int reports = ReportLog.Labels("Close_start").Length;
            GaHelper.StartProgramNum(GAction.Close_start);
            Assert.True(ServerFixture.WaitFor(() => ReportLog.Labels("Close_start").Length > reports));
            int before = int.Parse(ReportLog.Labels("Close_start").Last());

            // A new program A once and program B twice should raise the count by two, so a
            // baseline of 3 expects "5".
            GaHelper.StartProgramRecomand("A" + Guid.NewGuid());
            string program = "B" + Guid.NewGuid();
            GaHelper.StartProgramRecomand(program);
            GaHelper.StartProgramRecomand(program);
            GaHelper.StartProgramNum(GAction.Close_start);

            Assert.True(ReportLog.WaitFor("Close_start", (before + 2).ToString()));
        }

        [Fact]
        public void UploadDownloadFail_ReportsTheReasonOfTheErrorCode()
        {
            // The hex literal exceeds int.MaxValue, so unchecked makes it a negative int. The test
            // expects that code to be reported with the named reason, and an unmapped code such as
            // 12345 as "Other".
            GaHelper.UploadDownloadFail(GAction.Download_fail_update, unchecked((int)0x80070070));
            GaHelper.UploadDownloadFail(GAction.Download_fail_update, 12345);

            Assert.True(ReportLog.WaitFor("Download_fail_update", "The remote name could not be resolved"));
            Assert.True(ReportLog.WaitFor("Download_fail_update", "Other"));
        }
    }
}
