/*
 * Checks that product permissions come from the signed-in user's logon data and are written to
 * Data/ProductPermissionInfoMgr.json. It also checks that they are read back from that cache only
 * while a user is signed in. SignIn sets the shared DataManager logon response, and the cache file
 * is deleted before and after each test so no test sees another's cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AlnoTra.Manager;
using CommonRegister.Manager;
using CommonRegister.Models.HttpJsons;
using Xunit;

namespace AlnoTra.Tests
{
    [Collection("SignIn")]
    public class ProductPermissionInfoMgrTests : IDisposable
    {
        private static readonly string Cache = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "ProductPermissionInfoMgr.json");

        private class Permissions : ProductPermissionInfoMgr
        {
        }

        public ProductPermissionInfoMgrTests() => File.Delete(Cache);

        public void Dispose()
        {
            DataManager.GetInstance().LogonResponseData = null;
            File.Delete(Cache);
        }

        /// <summary>
        /// With no pids this still signs in, but with an empty permission list.
        /// </summary>
        private static void SignIn(params string[] pids)
        {
            var permissions = new List<ProductPermission>();
            foreach (string pid in pids)
                permissions.Add(new ProductPermission { Pid = pid, ProductId = pid, Result = true });
            DataManager.GetInstance().LogonResponseData = new LogonResponseData { Token = "t", ProductPermissions = permissions };
        }

        [Fact]
        public void RefreshPermission_WritesTheCacheAndTellsOnlyOfAChange()
        {
            SignIn("6089", "6074");
            var permissions = new Permissions();
            int refreshed = 0;
            permissions.RefreshPermissionDoned += (s, e) => refreshed++;

            // Both calls return true, but the event fires only for the first one, because the
            // second finds the same permissions.
            Assert.True(permissions.RefreshPermission());
            Assert.True(permissions.RefreshPermission());

            Assert.Equal(1, refreshed);
            Assert.Equal(2, permissions.ProductPermissionInfos.Count);
            // The pid is stored in the cache as a quoted JSON string.
            Assert.Contains("\"6074\"", File.ReadAllText(Cache));
        }

        [Fact]
        public void Init_LoadsTheCacheWhenSignedInAndNothingWhenSignedOut()
        {
            SignIn("6089");
            new Permissions().RefreshPermission();

            // The fresh sign-in carries no permissions, so the single pid that Init finds must
            // come from the cache written just before.
            SignIn();
            var cached = new Permissions();
            cached.Init();
            Assert.Equal("6089", Assert.Single(cached.ProductPermissionInfos).Pid);

            DataManager.GetInstance().LogonResponseData = null;
            var signedOut = new Permissions();
            signedOut.Init();
            // When signed out, Init loads nothing, even though the cache file is still on disk.
            Assert.Empty(signedOut.ProductPermissionInfos);
        }
    }
}
