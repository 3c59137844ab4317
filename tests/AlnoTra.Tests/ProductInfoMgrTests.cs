/*
 * Checks how the product manager chooses its recommended list. It can use the bundled list, a
 * newer list downloaded and unpacked from the local server, or a local copy, which is ignored when
 * it is not newer or cannot be parsed.
 */
using System;
using System.IO;
using System.Linq;
using AlnoTra.Manager;
using Xunit;

namespace AlnoTra.Tests
{
    [Collection("Server")]
    public class ProductInfoMgrTests : IDisposable
    {
        /// <summary>
        /// The downloaded copy and its zip sit in the base directory. The constructor and Dispose
        /// delete both, so each test starts from the bundled list.
        /// </summary>
        private static readonly string LocalCopy = AppDomain.CurrentDomain.BaseDirectory + "\\.1475808.dat";

        private class Products : ProductInfoMgr
        {
        }

        public ProductInfoMgrTests() => Dispose();

        public void Dispose()
        {
            File.Delete(LocalCopy);
            File.Delete(LocalCopy + ".zip");
        }

        [Fact]
        public void Start_LoadsTheBundledListWithTheEnglishPids()
        {
            var products = new Products();

            Assert.Equal(new[] { 6089, 6074, 6071, 6077, 7101 }, products.RecommendInfos.Select(p => p.Pid));
            Assert.Equal("Phone Unlocker", products.RecommendInfos[0].ProductName["en"]);
        }

        [Fact]
        public void InitRemoteConfig_DownloadsUnpacksAndReloadsTheServersList()
        {
            var products = new Products();
            bool updated = false;
            products.ConfigUpdatedDone += (s, e) => updated = true;

            products.InitRemoteConfig();

            Assert.True(ServerFixture.WaitFor(() => updated));
            Assert.Equal(7001, products.RecommendInfos.Last().Pid);
            // A manager created after the update also loads the six-product list, so the
            // downloaded copy is kept and read in place of the bundled five.
            Assert.Equal(6, new Products().RecommendInfos.Count);
        }

        [Fact]
        public void Start_IgnoresADownloadedCopyThatIsNotNewerOrIsBroken()
        {
            File.WriteAllText(LocalCopy, "{\"version\":\"1.0.0\",\"data\":[]}");

            // A copy whose version is not newer is ignored and the five bundled products remain. A
            // truncated JSON copy is ignored in the same way.
            Assert.Equal(5, new Products().RecommendInfos.Count);

            File.WriteAllText(LocalCopy, "{\"version\":");

            Assert.Equal(5, new Products().RecommendInfos.Count);
        }
    }
}
