/*
 * Exercises downloading and installing tools against the local HTTP server on port 8730 that the
 * Server collection shares. The download tests build a RecommendItem, start the download through
 * the singleton manager and poll its State, because the download finishes asynchronously. The
 * install test runs a shell script as the package and reads back both its arguments and its exit
 * code.
 */
using System.Collections.Generic;
using System.IO;
using AlnoTra.Enum;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Models;
using Xunit;

namespace AlnoTra.Tests
{
    /// <summary>
    /// Joining the Server collection shares one ServerFixture with the other server tests and stops
    /// them from running in parallel.
    /// </summary>
    [Collection("Server")]
    public class DownloadAndInstallTests
    {
        /// <summary>
        /// Builds the smallest item the managers need: a pid, a download URL (empty by default) and
        /// a name under the "Eng" key.
        /// </summary>
        private static RecommendItem Item(int pid, string download = "") => new RecommendItem
        {
            ProductInfo = new ProductInfo
            {
                Pid = pid,
                Download = download,
                ProductName = new Dictionary<string, string> { ["Eng"] = "Tool " + pid }
            }
        };

        [Fact]
        public void ANotInstalledTool_GetsItsUrlAndADownloadThatFailsTheSignatureCheck()
        {
            RecommendItem item = Item(6089);
            item.ProductInfo.Download = GetKitDownloadsMgr.Instance.GenerateURL(6089);
            Assert.Equal("http://127.0.0.1:8730/files/kits/6089.exe", item.ProductInfo.Download);

            DownloadAndInstallMgr.Instance.StartDownload(item);

            // The served file is fetched completely (progress 100, error code 0), yet the state
            // still ends as DownloadFailed and the file is not left in the cache folder.
            Assert.True(ServerFixture.WaitFor(() => item.State == ItemState.DownloadFailed));
            Assert.Equal(100d, item.DownloadInfo.DownloadProgress);
            Assert.Equal(0, item.DownloadInfo.ErrorCode);
            Assert.Equal(ComputerHelper.GetCacheDirPath(), item.DownloadInfo.SavePath);
            Assert.False(File.Exists(Path.Combine(item.DownloadInfo.SavePath, "6089.exe")));
        }

        [Fact]
        public void InstallProgress_RunsThePackageForTheTargetAndGivesItsExitCode()
        {
            string folder = Path.Combine(Path.GetTempPath(), System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string package = Path.Combine(folder, "setup.sh");
            // The script writes its arguments next to itself and exits with 3, so the test can
            // check both the argument string and the exit code that is passed back.
            File.WriteAllText(package, "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/args.txt\"\nexit 3\n");
            System.Diagnostics.Process.Start("chmod", "+x " + package).WaitForExit();

            int result = new InstalledMgr(package).InstallProgress("/opt/Kit/Tool");

            Assert.Equal(3, result);
            // The target path is passed first in an ampersand-separated argument and carries the
            // prefix Program=.
            Assert.StartsWith("Program=/opt/Kit/Tool&", File.ReadAllText(Path.Combine(folder, "args.txt")));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void GenerateURL_IsEmptyForAProductWithoutKit()
        {
            Assert.Equal(string.Empty, GetKitDownloadsMgr.Instance.GenerateURL(4242));
        }

        [Fact]
        public void AFailedDownload_SetsDownloadFailedWithTheErrorCode()
        {
            // The URL names a file the server does not have, so the request itself fails and a
            // nonzero error code is recorded.
            RecommendItem item = Item(6074, "http://127.0.0.1:8730/files/kits/missing.exe");

            DownloadAndInstallMgr.Instance.StartDownload(item);

            Assert.True(ServerFixture.WaitFor(() => item.State == ItemState.DownloadFailed));
            Assert.NotEqual(0, item.DownloadInfo.ErrorCode);
        }
    }
}
