using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using AlnoTra.Manager;
using AlnoTra.Models;
using Xunit;

namespace AlnoTra.Tests
{
    public class InstalledInfoMgrTests
    {
        [Fact]
        public void Update_FindsAToolThroughItsNetFrameCheckFile()
        {
            string folder = "AlnoTraTestTool-" + Guid.NewGuid().ToString("N");
            string productDir = Path.Combine(SubProcessMgr.GetToolKitRootPath(), folder);
            var product = new ProductInfo { Pid = 9901, ProductName = new Dictionary<string, string> { ["Eng"] = folder } };
            InstalledInfoMgr.Instance.Init();
            try
            {
                Directory.CreateDirectory(productDir);
                File.WriteAllText(Path.Combine(productDir, "NetFrameCheck.txt"), "[Run]\r\nMain.Exe NetExe=Tool.exe\r\n", Encoding.Unicode);
                File.Copy(typeof(InstalledInfoMgr).Assembly.Location, Path.Combine(productDir, "Tool.exe"));

                InstalledInfoMgr.Instance.Update(product);

                InstalledInfo installed = InstalledInfoMgr.Instance.GetInstalledInfo(9901);
                Assert.Equal(Path.Combine(productDir, "Tool.exe"), installed.LaunchPath);
                Assert.Equal(new System.Version(1, 0, 0), installed.Version);
            }
            finally
            {
                Directory.Delete(productDir, true);
            }

            InstalledInfoMgr.Instance.Update(product);
            Assert.Null(InstalledInfoMgr.Instance.GetInstalledInfo(9901));
        }
    }
}
