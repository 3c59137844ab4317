/*
 * Exercises the view models of the program's pages: recommended products, My Tools, All Tools, AI
 * tools and About. Most tests build a view model directly and check what it derives from the
 * bundled product list that ProductInfoMgr loads. The recommended page test also needs the local
 * server to supply the kit URL and the file.
 */
using System.IO;
using System.Linq;
using AlnoTra.Enum;
using AlnoTra.Manager;
using AlnoTra.Models;
using AlnoTra.ViewModels;
using Xunit;

namespace AlnoTra.Tests
{
    [Collection("Server")]
    public class PagesTests
    {
        private class About : AboutVM
        {
        }

        [Fact]
        public void Recommended_AClickOnANotInstalledProductGetsItsUrlAndDownloadsIt()
        {
            var page = new RecommendProductVM();
            RecommendItem item = page.RecommendItems.First(i => i.Pid == 6089);
            // The state is reset to None so the click takes the not-installed path, whatever state
            // earlier tests left on this product.
            item.State = ItemState.None;

            page.ExecuteClickButton.Execute(item);

            // The click fills in the download URL asynchronously, so the test waits for it. If the
            // URL never arrives, the comparison is made against null and fails.
            Assert.Equal("http://127.0.0.1:8730/files/kits/6089.exe", ServerFixture.WaitFor(() => !string.IsNullOrEmpty(item.ProductInfo.Download)) ? item.ProductInfo.Download : null);
            Assert.True(ServerFixture.WaitFor(() => item.State == ItemState.DownloadFailed));
            Assert.Equal(100d, item.DownloadInfo.DownloadProgress);
        }

        [Fact]
        public void Items_OfOneProductShareTheirStateAndAreReleasedWhenNoLongerShown()
        {
            ProductInfo product = ProductInfoMgr.Instance.RecommendInfos[1];
            var shown = new RecommendItem { ProductInfo = product };
            bool notified = false;
            // Records whether any State change is raised on the first item.
            shown.PropertyChanged += (s, e) => notified |= e.PropertyName == "State";

            // Setting State on a second item of the same product raises State on the first item,
            // which shows that items of one product stay in step.
            new RecommendItem { ProductInfo = product }.State = ItemState.Installing;

            Assert.True(notified);
            // Resetting to None leaves the product's shared state back at None for later tests.
            shown.State = ItemState.None;
            // The items are created in a method that is never inlined, so no local in this frame
            // keeps them alive when the collector runs.
            System.WeakReference[] refreshed = ListOf(product, 100);
            System.GC.Collect();
            System.GC.WaitForPendingFinalizers();
            // Fewer than half still alive shows that the product does not hold its items strongly.
            // The bound leaves room for items the collector has not reclaimed yet.
            Assert.True(refreshed.Count(r => r.IsAlive) < 50);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static System.WeakReference[] ListOf(ProductInfo product, int count) =>
            Enumerable.Range(0, count).Select(_ => new System.WeakReference(new RecommendItem { ProductInfo = product })).ToArray();

        [Fact]
        public void MyTools_ShowsTheInstalledOrActivatedProducts()
        {
            var page = new ToolBoxVM();
            ProductInfo product = ProductInfoMgr.Instance.RecommendInfos[0];

            // A product passes the filter when it is installed or activated; an expired activation
            // alone does not pass.
            Assert.True(page.FilterItem(new ToolBoxItem { ProductInfo = product, IsInstall = true }));
            Assert.True(page.FilterItem(new ToolBoxItem { ProductInfo = product, IsActivation = ActivatedState.Activated }));
            Assert.False(page.FilterItem(new ToolBoxItem { ProductInfo = product, IsActivation = ActivatedState.Expired }));
        }

        [Fact]
        public void AllTools_GroupsTheProductsByCategoryInTheCodesOrder()
        {
            var page = new AllToolBoxVM();

            // The groups follow the order of the category codes, not the order of the products in
            // the list.
            Assert.Equal(new[] { "Phone_Unlock", "System_Repair", "Data_Transfer_Management", "Other_Tools" },
                page.AllToolBoxsInfos.Select(g => g.Type.ToString()));
            // The last group holds pids 6077 and 7101 in the order they appear in the bundled
            // list.
            Assert.Equal(new[] { 6077, 7101 }, page.AllToolBoxsInfos.Last().Items.Select(i => i.Pid));
            Assert.Equal("Phone_Unlock", page.AllToolBoxsInfos[0].Title);
        }

        [Fact]
        public void AITools_ListsTheToolsOfTheBundledDirectory()
        {
            var page = new AIToolBoxsVM();

            // Six entries come from the bundled directory.
            Assert.Equal(6, page.AIToolBoxsInfos.Count);
            Assert.Equal("https://chat.openai.com/", page.AIToolBoxsInfos[0].Website);
        }

        [Fact]
        public void About_ListsTheInstalledRecommendedProductsWithTheirVersions()
        {
            // Pid 6071 is installed as a copy of the program's assembly, which gives it version
            // 1.0.0.
            using (new InstalledTool(6071))
            {
                var about = new About();

                about.ExecuteWindowLoaded.Execute(null);

                AboutItem item = about.AboutItems.Single(i => i.Pid == 6071);
                Assert.Equal("1.0.0", item.Versions);
                // The About text is expected to contain the support site link.
                Assert.Contains("supportweb", about.LoadForAbout);
            }
        }
    }
}
