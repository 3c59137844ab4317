// Stand-in for the maker's MvvmLight fork (TS.MvvmLight.Views): page navigation by key. A page is
// shown in the first Frame of the window whose data context registered itself as the page host
// (the main window when none did).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace TS.MvvmLight.Views
{
    public class NavigationService<TKey>
    {
        private readonly Dictionary<TKey, Uri> _pages = new Dictionary<TKey, Uri>();
        private readonly Dictionary<object, object> _hosts = new Dictionary<object, object>();

        public TKey CurrentPageKey { get; private set; }

        public void Configure(TKey key, Uri pageUri)
        {
            _pages[key] = pageUri;
        }

        /// <summary>Records the view model of the window that hosts the pages.</summary>
        public void RegisterPageCreateAction(object hostKey, object hostViewModel)
        {
            _hosts[hostKey] = hostViewModel;
        }

        public void NavigateTo(TKey key)
        {
            if (!_pages.TryGetValue(key, out Uri uri) || Application.Current == null)
                return;
            Window host = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => _hosts.Values.Contains(w.DataContext))
                ?? Application.Current.MainWindow;
            Frame frame = host == null ? null : FindFrame(host);
            if (frame == null)
                return;
            CurrentPageKey = key;
            frame.Navigate(uri);
        }

        private static Frame FindFrame(DependencyObject parent)
        {
            if (parent is Frame frame)
                return frame;
            foreach (object child in LogicalTreeHelper.GetChildren(parent))
            {
                if (child is DependencyObject element && FindFrame(element) is Frame found)
                    return found;
            }
            return null;
        }
    }
}
