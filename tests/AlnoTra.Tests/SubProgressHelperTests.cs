/*
 * Checks that launching a tool goes through a helper named SubProgress_<product>.exe in the base
 * directory, with the tool path passed as its first argument. It also checks that a missing helper
 * gives false.
 */
using System;
using System.IO;
using AlnoTra.Helpers;
using Xunit;

namespace AlnoTra.Tests
{
    public class SubProgressHelperTests
    {
        [Fact]
        public void StartSubProgress_StartsTheProductsLaunchHelperWithTheToolPath()
        {
            string name = "Test" + Guid.NewGuid().ToString("N");
            string helper = AppDomain.CurrentDomain.BaseDirectory + "SubProgress_" + name + ".exe";
            string output = Path.Combine(Path.GetTempPath(), name + ".txt");
            // The helper is a shell script that writes its first argument to a temp file named
            // after the product, so the test can see what it was started with.
            File.WriteAllText(helper, "#!/bin/sh\necho \"$1\" > " + output + "\n");
            System.Diagnostics.Process.Start("chmod", "+x " + helper).WaitForExit();
            try
            {
                string tool = Path.Combine(Path.GetTempPath(), "Tool.exe");
                Assert.True(SubProgressHelper.StartSubProgress(tool, name, "Tool"));
                // The helper may finish after StartSubProgress has returned, so the test polls
                // until the output file has content.
                Assert.True(ServerFixture.WaitFor(() => File.Exists(output) && File.ReadAllText(output).Length > 0));
                Assert.Equal(tool, File.ReadAllText(output).Trim());
            }
            finally
            {
                // The script and its output are removed even when an assertion fails.
                File.Delete(helper);
                File.Delete(output);
            }
        }

        [Fact]
        public void StartSubProgress_IsFalseWhenTheHelperIsMissing()
        {
            Assert.False(SubProgressHelper.StartSubProgress(Path.Combine(Path.GetTempPath(), "Tool.exe"), "NoSuchProduct", "Tool"));
        }
    }
}
