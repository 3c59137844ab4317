/*
 * Keeps a list of installed products, with an entry for each recommended product whose executable
 * can be found on disk. Each product's folder name from SubProcessMgr is joined to the toolkit
 * root, and the NetFrameCheck.txt in that folder names the executable. The version is then read
 * from that executable's version resource. Init must run before GetInstalledInfo or Update,
 * because both use the list that Init creates.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

using AlnoTra.Models;

namespace AlnoTra.Manager
{
    class InstalledInfoMgr
    {

        /// <summary>
        /// Created eagerly and shared through Instance, so every caller sees the same list.
        /// </summary>
        private static InstalledInfoMgr _instance = new InstalledInfoMgr();
        public List<InstalledInfo> InstalledModels { get; private set; }
        public static InstalledInfoMgr Instance { get { return _instance; } }
       

        /// <summary>
        /// Replaces the list with a new one on each call, so entries for products that can no
        /// longer be found are dropped. Products without a resolvable executable are skipped.
        /// </summary>
        public void Init()
        {
            List<ProductInfo> productInfos = ProductInfoMgr.Instance.RecommendInfos;
            InstalledModels = new List<InstalledInfo>();
            foreach (ProductInfo productInfo in productInfos)
            {
                string product = SubProcessMgr.GetProcessFolerName(productInfo);
                if (!CheckIsInstallSubProcess(product))
                    continue;
                InstalledInfo info = new InstalledInfo();
                info.Pid = productInfo.Pid;
                info.LaunchPath = GetSubExePath(product);
                info.Version = GetExeVersion(info.LaunchPath);
                InstalledModels.Add(info);
            }
        }

        /// <summary>
        /// Returns null when no entry has this pid, or the first match if the same pid appears more
        /// than once.
        /// </summary>
        public InstalledInfo GetInstalledInfo(int pid)
        {
            return InstalledModels.Find(p => p.Pid == pid);
        }

        public void Update(ProductInfo ri)
        {
            string product = SubProcessMgr.GetProcessFolerName(ri);
            // The old entry is removed before the install check, so a product that is no longer
            // installed ends up with no entry instead of a stale one.
            InstalledInfo oldInfo = InstalledModels.Find(p => p.Pid == ri.Pid);

            if (oldInfo != null)
                InstalledModels.Remove(oldInfo);
            if (!CheckIsInstallSubProcess(product))
                return;
            InstalledInfo newInfo = new InstalledInfo();
            newInfo.Pid = ri.Pid;
            newInfo.LaunchPath = GetSubExePath(product);
            newInfo.Version = GetExeVersion(newInfo.LaunchPath);
            InstalledModels.Add(newInfo);
        }

        /// <summary>
        /// GetSubExePath returns an empty string when nothing is found, and File.Exists on an empty
        /// string is false.
        /// </summary>
        protected bool CheckIsInstallSubProcess(string product)
        {
            return File.Exists(GetSubExePath(product));
        }


        /// <summary>
        /// For example, a marker at root/X/NetFrameCheck.txt that names a.exe gives root/X/a.exe,
        /// but only if that file exists.
        /// </summary>
        protected string GetSubExePath(string product)
        {
            string tempPath = string.Empty;
            string netFrameCheckPath = GetNetFrameCheckPath(product);
            if (!string.IsNullOrEmpty(netFrameCheckPath) && File.Exists(netFrameCheckPath))
            {
                string netFrameCheckFile = GetExeFileName(netFrameCheckPath);
                if (!string.IsNullOrEmpty(netFrameCheckFile))
                    tempPath = Path.Combine(Path.GetDirectoryName(netFrameCheckPath), netFrameCheckFile);
            }
            // tempPath stays empty when there is no marker or no name, so this check also sends
            // those cases to the empty result.
            if (File.Exists(tempPath))
            {
                return tempPath;
            }

            return string.Empty;
        }

        public string GetNetFrameCheckPath(string product)
        {
            string dirCheckPath = SubProcessMgr.GetToolKitRootPath();
            string productDir = Path.Combine(dirCheckPath, product);
            if (!Directory.Exists(productDir))
            {
                return string.Empty;
            }
            string netFrameCheckPath = Path.Combine(productDir, "NetFrameCheck.txt");
            if (File.Exists(netFrameCheckPath))
            {
                return netFrameCheckPath;
            }
            return string.Empty;
        }

        /// <summary>
        /// Reads the marker as UTF-16 and returns the value of the first line whose text before
        /// "NetExe=" ends in ".exe", ignoring case. It returns an empty string if no line matches.
        /// Any failure while reading is rethrown as a plain Exception with a fixed message.
        /// </summary>
        public string GetExeFileName(string netFrameCheckFile)
        {
            string netExe = string.Empty;
            try
            {
                using (FileStream stream = new FileStream(netFrameCheckFile, FileMode.Open, FileAccess.Read))
                {
                    stream.Seek(0, SeekOrigin.Begin);
                    using (StreamReader reader = new StreamReader(stream, System.Text.Encoding.Unicode))
                    {
                        string line;
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (line != null && line.Contains("NetExe="))
                            {
                                // For example, "Tool.EXE NetExe=ToolNet.exe" gives "Tool.EXE" here
                                // and "ToolNet.exe" below.
                                string tempExe = line.Substring(0, line.IndexOf("NetExe=")).Trim();
                                string netFile = line.Substring(line.IndexOf("NetExe=") + "NetExe=".Length).Trim();
                                if (tempExe.EndsWith(".Exe", StringComparison.InvariantCultureIgnoreCase))
                                {
                                    netExe = netFile; break;
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                throw new Exception("GetExeFileName failed");
            }
            return netExe;
        }

        /// <summary>
        /// ProductVersion is preferred and FileVersion is the fallback. A null result means neither
        /// is set. Text that is not purely dotted numbers, such as "1, 0, 0, 1" or "1.0 beta",
        /// gives the numeric product version instead.
        /// </summary>
        protected Version GetExeVersion(string fn)
        {
            // Callers reach this only after the file's existence has been checked.
            FileVersionInfo ver_info = FileVersionInfo.GetVersionInfo(fn);
            string ver = ver_info.ProductVersion ?? ver_info.FileVersion;
            if (string.IsNullOrEmpty(ver))
                return null;
            return Version.TryParse(ver, out Version version) ? version : new Version(ver_info.ProductMajorPart, ver_info.ProductMinorPart, ver_info.ProductBuildPart, ver_info.ProductPrivatePart);
        }
    }
}
