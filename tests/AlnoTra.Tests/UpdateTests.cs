/*
 * Checks the update manager against the local server. It covers which updates a check keeps,
 * failure when the server has no updates.json, and installing the packages listed in a config
 * folder at startup. Checks run asynchronously and report through CheckUpdateDoneEvent, so each
 * test stores the event argument and polls until it arrives.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Message;
using AlnoTra.Models;
using Newtonsoft.Json;
using Xunit;

namespace AlnoTra.Tests
{
    [Collection("Server")]
    public class UpdateTests
    {
        [Fact]
        public void CheckUpdateAsync_KeepsTheNewerLauncherAndTheNewerInstalledTools()
        {
            // Two tools are installed, but the result lists only the launcher entry and 9902, so
            // 9903 is left out.
            using (new InstalledTool(9902))
            using (new InstalledTool(9903))
            {
                var updates = new UpdateMgr();
                CheckUpdateCompletedEventArgs result = null;
                updates.CheckUpdateDoneEvent += (s, e) => result = e;

                updates.CheckUpdateAsync(1);

                Assert.True(ServerFixture.WaitFor(() => result != null));
                Assert.True(result.CheckReslut);
                // The launcher's entry comes first, ahead of the tool's entry.
                Assert.Equal(new[] { 1475808, 9902 }, result.UpdateInfos.Select(u => u.Pid));
                UpdateInfo tool = result.UpdateInfos[1];
                Assert.Equal("http://127.0.0.1:8730/files/updates/tool-9902-1.5.0.exe", tool.Download);
                // The reported size must equal the length of the file the server serves for that
                // download.
                Assert.Equal(new FileInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProductServerData", "updates", "tool-9902-1.5.0.exe")).Length, tool.FileSize);
            }
        }

        [Fact]
        public void CheckUpdateAsync_FailsWhenTheServerHasNoList()
        {
            string list = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ProductServerData", "updates.json");
            // The list is renamed away for the test and restored in finally, because the other
            // server tests need it.
            File.Move(list, list + ".off");
            try
            {
                var updates = new UpdateMgr();
                CheckUpdateCompletedEventArgs result = null;
                updates.CheckUpdateDoneEvent += (s, e) => result = e;

                updates.CheckUpdateAsync(1);

                Assert.True(ServerFixture.WaitFor(() => result != null));
                Assert.False(result.CheckReslut);
            }
            finally
            {
                File.Move(list + ".off", list);
            }
        }

        [Fact]
        public void InstallAtStart_ReadsTheInstallListOfTheConfigFolderAndRunsEachPackage()
        {
            string root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string config = root + "/config";
            Directory.CreateDirectory(config);
            string package = Path.Combine(config, "setup.sh");
            // The package creates an installed folder beside itself, which proves that it ran.
            File.WriteAllText(package, "#!/bin/sh\nmkdir -p \"$(dirname \"$0\")/installed\"\n");
            System.Diagnostics.Process.Start("chmod", "+x " + package).WaitForExit();
            var list = new List<UpdateInstallInfo> { new UpdateInstallInfo { Package = package, Target = Path.Combine(config, "Tool") } };
            File.WriteAllText(Path.Combine(config, "UpdateInstallInfo.json"), JsonConvert.SerializeObject(list));

            var parameters = new Parameters();
            // /Update is written with a capital letter here but is still recognised, so the switch
            // is matched without regard to case.
            parameters.Init(new[] { "/Update", config });
            // The install list is read from UpdateInstallInfo.json in the given config folder.
            var infos = parameters.InstallInfos;

            Assert.Equal(package, infos.Single().Package);
            // Install returns the package's exit code, which is 0 because the script ends
            // normally.
            Assert.Equal(0, UpdateMgr.Instance.Install(infos[0]));
            Assert.True(Directory.Exists(Path.Combine(config, "installed")));
            Directory.Delete(root, true);
        }

        private class Parameters : StartupParameterHelper
        {
        }
    }
}
