/*
 * Checks that app config values are read by key from the test App.config, and that an absent key
 * yields null.
 */
using AlnoTra.Helpers;
using Xunit;

namespace AlnoTra.Tests
{
    public class ConfigHelperTests
    {
        [Fact]
        public void GetAppConfig_ReadsASetKey()
        {
            Assert.Equal("English", ConfigHelper.GetAppConfig("UpdateProductInfoConfig"));
        }

        [Fact]
        public void GetAppConfig_GivesNullForAMissingKey()
        {
            Assert.Null(ConfigHelper.GetAppConfig("NoSuchKey"));
        }
    }
}
