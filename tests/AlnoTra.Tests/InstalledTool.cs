using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using AlnoTra.Manager;
using AlnoTra.Models;

namespace AlnoTra.Tests
{
    /// <summary>
    /// A tool installed for a test in its folder under the toolkit root, with a NetFrameCheck.txt
    /// naming Tool.exe (a copy of the program's assembly, version 1.0.0, or of the file given).
    /// </summary>
    public sealed class InstalledTool : IDisposable
    {
        public InstalledTool(int pid, string exe = null)
        {
            Folder = Path.Combine(SubProcessMgr.GetToolKitRootPath(), "AlnoTraTestTool-" + Guid.NewGuid().ToString("N"));
            Product = new ProductInfo { Pid = pid, ProductName = new Dictionary<string, string> { ["Eng"] = Path.GetFileName(Folder) } };
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "NetFrameCheck.txt"), "[Run]\r\nMain.Exe NetExe=Tool.exe\r\n", Encoding.Unicode);
            File.Copy(exe ?? typeof(InstalledInfoMgr).Assembly.Location, Path.Combine(Folder, "Tool.exe"));
            if (InstalledInfoMgr.Instance.InstalledModels == null)
                InstalledInfoMgr.Instance.Init();
            InstalledInfoMgr.Instance.Update(Product);
        }

        public string Folder { get; }

        public ProductInfo Product { get; }

        public void Dispose()
        {
            Directory.Delete(Folder, true);
            InstalledInfoMgr.Instance.Update(Product);
        }
    }
}
