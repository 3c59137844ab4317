/*
 * Shows a WPF window modally with a background overlay. The window's flow direction is
 * right-to-left only when the current language is "ar-SA" (case ignored), and left-to-right
 * otherwise.
 */
using System.Windows;
using System;

namespace AlnoTra.Manager
{
    public class DialogMgr
    {
        public static void ShowDialog(Window dialog)
        {
            if (dialog == null) return;

            if (!String.Equals(TS.Language.LanguageManager.Instance.CurrentLanguage, "ar-SA", StringComparison.OrdinalIgnoreCase))
            {
                dialog.FlowDirection = FlowDirection.LeftToRight;
            }
            else
            {
                dialog.FlowDirection = FlowDirection.RightToLeft;
            }

            Helpers.ShowDrayBgHelper.ShowDray();

            dialog.ShowDialog();

            // This runs after ShowDialog returns, which blocks until the window closes.
            Helpers.ShowDrayBgHelper.CloseDray();
        }
    }
}
