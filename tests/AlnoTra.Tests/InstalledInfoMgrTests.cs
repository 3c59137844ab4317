/*
 * Checks that the installed-info manager finds a tool through the NetFrameCheck.txt written by
 * InstalledTool, and takes its launch path and version from the file that NetFrameCheck.txt names.
 * Leaving the using block deletes the folder and updates the manager again, so the same lookup
 * then gives null.
 */
using System.IO;
using AlnoTra.Manager;
using AlnoTra.Models;
using Xunit;

namespace AlnoTra.Tests
{
    [Collection("Server")]
    public class InstalledInfoMgrTests
    {
        [Fact]
        public void Update_FindsAToolThroughItsNetFrameCheckFile()
        {
            InstalledTool tool;
            using (tool = new InstalledTool(9901))
            {
                InstalledInfo installed = InstalledInfoMgr.Instance.GetInstalledInfo(9901);
                Assert.Equal(Path.Combine(tool.Folder, "Tool.exe"), installed.LaunchPath);
                Assert.Equal(new System.Version(1, 0, 0), installed.Version);
            }

            Assert.Null(InstalledInfoMgr.Instance.GetInstalledInfo(9901));
        }

        /// <summary>
        /// Only the numeric part of the product version is kept, as four components, and the suffix
        /// after the plus sign is dropped.
        /// </summary>
        [Fact]
        public void Update_TakesTheNumericVersionOfAToolWhoseProductVersionHasASuffix()
        {
            // Newtonsoft.Json's product version is "13.0.3+<commit>".
            using (new InstalledTool(9902, typeof(Newtonsoft.Json.JsonConvert).Assembly.Location))
                Assert.Equal(new System.Version(13, 0, 3, 0), InstalledInfoMgr.Instance.GetInstalledInfo(9902).Version);
        }
    }
}
