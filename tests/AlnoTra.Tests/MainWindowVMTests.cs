/*
 * Checks that the main window's permission flag follows the signed-in user's product permissions.
 * The test fakes a logon response in the shared DataManager, refreshes the permission manager, and
 * then calls the protected refresh handler through a subclass. Dispose clears the logon and
 * refreshes again, so later tests in the SignIn collection start signed out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlnoTra.Manager;
using AlnoTra.ViewModels;
using CommonRegister.Manager;
using CommonRegister.Models.HttpJsons;
using Xunit;

namespace AlnoTra.Tests
{
    /// <summary>
    /// The SignIn collection keeps these tests from running alongside other tests that change the
    /// shared logon data.
    /// </summary>
    [Collection("SignIn")]
    public class MainWindowVMTests : IDisposable
    {
        private class MainWindow : MainWindowVM
        {
            public void PermissionsRefreshed() => OnRefreshPermissionDoned(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            DataManager.GetInstance().LogonResponseData = null;
            ProductPermissionInfoMgr.Instance.RefreshPermission();
        }

        private static void Permissions(IEnumerable<int> pids)
        {
            DataManager.GetInstance().LogonResponseData = new LogonResponseData
            {
                Token = "t",
                ProductPermissions = pids.Select(p => new ProductPermission { Product = new PermissionProduct { Pid = p.ToString() }, Result = true }).ToList()
            };
            ProductPermissionInfoMgr.Instance.RefreshPermission();
        }

        [Fact]
        public void PermissionFlag_IsSetOnlyWhenEveryRecommendedProductIsPermitted()
        {
            var pids = ProductInfoMgr.Instance.RecommendInfos.Select(p => p.Pid).ToList();
            var window = new MainWindow();

            Permissions(pids);
            window.PermissionsRefreshed();
            Assert.True(window.IsHasPermission);

            // Dropping only the first recommended pid is enough to clear the flag.
            Permissions(pids.Skip(1));
            window.PermissionsRefreshed();
            Assert.False(window.IsHasPermission);
        }
    }
}
