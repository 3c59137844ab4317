using System;
using System.Windows;

namespace AlnoTra.Helpers
{
    internal static class WindowsTools
    {
        /// <summary>
        /// Runs the action on the UI thread without waiting for it.
        /// </summary>
        internal static void BeginInvoke(Action action)
        {
            Application.Current?.Dispatcher.BeginInvoke(action);
        }
    }
}
