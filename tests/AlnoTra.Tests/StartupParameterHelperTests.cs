/*
 * Checks how startup arguments are parsed. /update takes the next argument as the config path,
 * /GalvirelToolkit: carries its path after the colon, and an unknown switch leaves every setting
 * at its default.
 */
using AlnoTra.Helpers;
using Xunit;

namespace AlnoTra.Tests
{
    public class StartupParameterHelperTests
    {
        private class Parameters : StartupParameterHelper
        {
        }

        [Fact]
        public void Init_ReadsTheUpdateConfigAndToolkitSwitches()
        {
            var parameters = new Parameters();
            // The config path is kept exactly as given, mixed slashes included.
            parameters.Init(new[] { "/update", @"C:\Kit\Update/config", @"/GalvirelToolkit:C:\Kit" });

            Assert.True(parameters.IsUpdateInstallModel);
            Assert.Equal(@"C:\Kit\Update/config", parameters.ConfigPath);
            Assert.Equal(@"C:\Kit", parameters.GalvirelToolkitPath);
        }

        [Fact]
        public void Init_IgnoresAnArgumentItDoesNotKnow()
        {
            var parameters = new Parameters();
            parameters.Init(new[] { "/silent" });

            Assert.False(parameters.IsUpdateInstallModel);
            // Paths that were not set are empty strings, not null.
            Assert.Equal(string.Empty, parameters.ConfigPath);
            Assert.Equal(string.Empty, parameters.GalvirelToolkitPath);
        }
    }
}
