/*
 * Exercises BannerMgr. A new instance serves only the default banner, b0.png. InitRemote fetches
 * the server's banners, caches their images and raises BannerInitDoned.
 */
using System.IO;
using System.Linq;
using AlnoTra.Manager;
using Xunit;

namespace AlnoTra.Tests
{
    /// <summary>
    /// xUnit runs the tests of one collection one after another, so these banner tests never
    /// overlap.
    /// </summary>
    [Collection("Server")]
    public class BannerMgrTests
    {
        /// <summary>
        /// Same value as Product.CUEFONE_WIN.
        /// </summary>
        private const int Pid = 1475808;

        private class Banners : BannerMgr
        {
        }

        [Fact]
        public void InitRemote_CachesTheServersBannersAndServesThemAfterTheDefault()
        {
            var banners = new Banners();
            bool done = false;
            banners.BannerInitDoned += (s, e) => done = true;
            // Before any remote load only the default banner is given.
            Assert.Equal("b0.png", banners.GetBannerItems(Pid).Single().LoadFn);

            banners.InitRemote();

            Assert.True(ServerFixture.WaitFor(() => done));
            var items = banners.GetBannerItems(Pid);
            Assert.Equal(new[] { "spring.png", "tools.png" }, items.Select(b => Path.GetFileName(b.LoadFn)));
            // Every cached image is expected to be 112 bytes.
            Assert.All(items, b => Assert.Equal(112, new FileInfo(b.LoadFn).Length));
            Assert.Equal("https://www.toolkit-vendor.example/tools", items[1].ADUrl);
        }

        [Fact]
        public void GetBannerItems_ForAnUnknownPid_LoadsAgainAndKeepsTheServersBanners()
        {
            var banners = new Banners();
            int done = 0;
            banners.BannerInitDoned += (s, e) => done++;
            banners.InitRemote();
            Assert.True(ServerFixture.WaitFor(() => done == 1));

            // An unknown pid still gets the default banner, but it also starts a second load,
            // counted by the second BannerInitDoned. The Pid's two server banners survive that
            // load.
            Assert.Equal("b0.png", banners.GetBannerItems(4242).Single().LoadFn);

            Assert.True(ServerFixture.WaitFor(() => done == 2));
            Assert.Equal(2, banners.GetBannerItems(Pid).Count);
        }

        [Fact]
        public void InitRemote_KeepsACachedImageOfTheRemoteSize()
        {
            var first = new Banners();
            bool firstDone = false;
            first.BannerInitDoned += (s, e) => firstDone = true;
            first.InitRemote();
            Assert.True(ServerFixture.WaitFor(() => firstDone));
            string cached = first.GetBannerItems(Pid)[0].LoadFn;
            // Backdates the cached file. If the second instance's InitRemote leaves this time
            // unchanged, the matching-size image was not fetched again.
            File.SetLastWriteTimeUtc(cached, new System.DateTime(2020, 1, 1));

            var second = new Banners();
            bool secondDone = false;
            second.BannerInitDoned += (s, e) => secondDone = true;
            second.InitRemote();

            Assert.True(ServerFixture.WaitFor(() => secondDone));
            Assert.Equal(new System.DateTime(2020, 1, 1), File.GetLastWriteTimeUtc(cached));
        }
    }
}
