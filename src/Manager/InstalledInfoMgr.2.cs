/*
 * Keeps a shared list of installed sub-products built from the recommended product list. For each
 * product, a folder name from SubProcessMgr leads to a "dm.bin" file under the tool-kit root. That
 * file is read as UTF-16 text to find the executable's name, and the executable must exist beside
 * it. Init creates InstalledModels, so it must run before GetInstalledInfo or Update, which
 * otherwise hit a null list. Each entry's version is read from the executable's version resource.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using AlnoTra.Models;

namespace AlnoTra.Manager
{
    class InstalledInfoMgr
    {
        /// <summary>
        /// Created eagerly when the type is first used, so every caller of Instance shares one
        /// InstalledModels list.
        /// </summary>
        static InstalledInfoMgr _instance = new InstalledInfoMgr();

        public List<InstalledInfo> InstalledModels { get; private set; }

        public static InstalledInfoMgr Instance
        {
            get { return _instance; }
        }

        public void Init()
        {
            List<ProductInfo> list = ProductInfoMgr.Instance.RecommendInfos;
            // Each call rebuilds the list from scratch, dropping entries added earlier by Update.
            InstalledModels = new List<InstalledInfo>();
            foreach (ProductInfo info in list)
            {
                string str = SubProcessMgr.GetProcessFolerName(info);
                // Products whose executable cannot be resolved get no entry at all, so lookups for
                // them return null.
                if (CheckIsInstallSubProcess(str))
                {
                    InstalledInfo newInfo = new InstalledInfo();
                    newInfo.LaunchPath = GetSubExePath(str);
                    newInfo.Version = GetExeVersion(newInfo.LaunchPath);
                    newInfo.Pid = info.Pid;
                    InstalledModels.Add(newInfo);
                }
            }
        }

        public InstalledInfo GetInstalledInfo(int pid)
        {
            // Returns null when no entry has this Pid, and the first one when several do.
            return InstalledModels.Find(p => p.Pid == pid);
        }

        public void Update(ProductInfo ri)
        {
            string str = SubProcessMgr.GetProcessFolerName(ri);
            // The old entry is removed before the install check, so a product that is no longer
            // installed leaves nothing behind; Remove drops only the first entry with this Pid.
            var item = InstalledModels.Find(p => p.Pid == ri.Pid);
            if (item != null)
            {
                InstalledModels.Remove(item);
            }
            if (!CheckIsInstallSubProcess(str))
            {
                return;
            }
            else
            {
                InstalledInfo newInfo = new InstalledInfo();
                newInfo.Pid = ri.Pid;
                newInfo.LaunchPath = GetSubExePath(str);
                newInfo.Version = GetExeVersion(newInfo.LaunchPath);
                InstalledModels.Add(newInfo);
            }
        }

        protected bool CheckIsInstallSubProcess(string product)
        {
            string exe = GetSubExePath(product);

            // GetSubExePath returns an empty string on every failure, and File.Exists is false for
            // an empty path, so this one check covers all of them.
            return File.Exists(exe);
        }

        protected string GetSubExePath(string product)
        {
            string path = string.Empty;
            string tempPath = GetNetFrameCheckPath(product);
            string exeName;
            if (!File.Exists(tempPath))
            {
                return string.Empty;
            }
            else
            {
                exeName = GetExeFileName(tempPath);
                if (string.IsNullOrEmpty(exeName))
                {
                    return string.Empty;
                }
                // The name read from dm.bin is taken as relative to the folder holding dm.bin.
                string exePath = Path.Combine(Path.GetDirectoryName(tempPath), exeName);
                if (File.Exists(exePath) == false)
                {
                    return string.Empty;
                }
                path = exePath;
            }
            return path;
        }

        public string GetNetFrameCheckPath(string product)
        {
            string exePath = string.Empty;
            string subRootPath = Path.Combine(SubProcessMgr.GetToolKitRootPath(), product);
            // An empty result here makes File.Exists fail in GetSubExePath, which then returns
            // empty.
            if (!Directory.Exists(subRootPath))
                return exePath;
            string path = Path.Combine(subRootPath, "dm.bin");
            if (File.Exists(path))
            {
                exePath = path;
            }
            return exePath;
        }

        public string GetExeFileName(string netFrameCheckFile)
        {
            string str = string.Empty;
            try
            {
                using (FileStream stream = new FileStream(netFrameCheckFile, FileMode.Open, FileAccess.Read))
                {
                    stream.Seek(0, SeekOrigin.Begin);
                    using (StreamReader reader = new StreamReader(stream, Encoding.Unicode))
                    {
                        while (true)
                        {
                            string setting = reader.ReadLine();
                            if (setting == null)
                                break;
                            else if (setting.Contains("FriendlyName"))
                            {
                                // For a line "udash FriendlyName App.exe", temp is "udash" and
                                // value is "App.exe"; a line with any other text before
                                // FriendlyName is skipped.
                                string temp = setting.Substring(0, setting.IndexOf("FriendlyName")).Trim();
                                string value = setting.Substring(setting.IndexOf("FriendlyName") + "FriendlyName".Length).Trim();
                                if (temp.Equals("udash", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    str = value;
                                    // The first matching line wins; if none matches, the result
                                    // stays empty.
                                    break;
                                }
                            }
                        }
                    }
                    return str;
                }
            }
            catch (Exception)
            {
                // Any read error, including a missing file, surfaces as this generic exception,
                // without the original exception attached.
                throw new Exception("Failed to read the xml file.");
            }
        }

        protected Version GetExeVersion(string fn)
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(fn);
            string re;
            // FileVersion is used only when ProductVersion is null; an empty ProductVersion leads
            // straight to the null return below.
            if ((re = info.ProductVersion) == null)
            {
                re = info.FileVersion;
            }
            if (string.IsNullOrEmpty(re))
            {
                return null;
            }
            // Text that does not parse as a Version, such as "1, 0, 0, 1" or "1.0 beta", gives the
            // numeric product version instead.
            return Version.TryParse(re, out Version version) ? version : new Version(info.ProductMajorPart, info.ProductMinorPart, info.ProductBuildPart, info.ProductPrivatePart);
        }
    }
}
