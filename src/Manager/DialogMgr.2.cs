/*
 * Shows a window modally, using right-to-left layout only when the current UI culture name matches
 * a resource string, between ShowDray and CloseDray calls.
 */
using System;
using System.Globalization;
using System.Windows;
using AlnoTra.Helpers;

namespace AlnoTra.Manager
{
    public class DialogMgr
    {
        public static void ShowDialog(Window dialog)
        {
            if (dialog == null)
                return;
            if (string.Equals(CultureInfo.CurrentUICulture.Name, ResourceLoader.StringResources.GetString(6238), StringComparison.OrdinalIgnoreCase))
            {
                dialog.FlowDirection = FlowDirection.RightToLeft;
            }
            else
            {
                dialog.FlowDirection = FlowDirection.LeftToRight;
            }
            ShowDrayBgHelper.ShowDray();
            // ShowDialog blocks until the window closes, so CloseDray runs only afterwards.
            _ = dialog.ShowDialog();
            ShowDrayBgHelper.CloseDray();
        }
    }
}
