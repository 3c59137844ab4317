/*
 * Checks that ShowDray and CloseDray raise the static ShowBgEvent with true and then false, in
 * that order. The handler is removed afterwards so the static event keeps no handler from this
 * test.
 */
using System.Collections.Generic;
using AlnoTra.Helpers;
using Xunit;

namespace AlnoTra.Tests
{
    public class ShowDrayBgHelperTests
    {
        [Fact]
        public void ShowDrayAndCloseDray_DimThenClearTheBackground()
        {
            var shown = new List<bool>();
            void OnShow(bool isShow) => shown.Add(isShow);
            ShowDrayBgHelper.ShowBgEvent += OnShow;

            ShowDrayBgHelper.ShowDray();
            ShowDrayBgHelper.CloseDray();
            ShowDrayBgHelper.ShowBgEvent -= OnShow;

            Assert.Equal(new[] { true, false }, shown);
        }
    }
}
