/*
 * Keeps one shared app-wide view model with a product name and an IsNxzSite flag that data binding
 * can watch. The static constructor builds the instance before Instance is first read. The
 * instance constructor loads the name from LanguageHelper. Each setter notifies only on a real
 * change.
 */
using System.Windows;
using AlnoTra.AndroidCommands.Android;
using AlnoTra.Helper;
using AlnoTra.iOSCommands;
using AlnoTra.MediaDevice;
using AlnoTra.Models;
using AlnoTra.Views;

namespace AlnoTra.ViewModels
{
    public class AppVM : VMBase
    {
        protected static AppVM _instance;

        private string _productName;
        private bool _isNxzSite;

        #region get set fields
        public static AppVM Instance => _instance;
        public string ProductName
        {
            get => _productName;
            set
            {
                // An equal value returns early, so assigning the same value again raises no
                // notification.
                if (_productName == value) return;
                _productName = value;
                this.OnPropertyChanged("ProductName");
            }
        }
        public bool IsNxzSite
        {
            get => _isNxzSite;
            set
            {
                if (_isNxzSite == value) return;
                _isNxzSite = value;
                this.OnPropertyChanged("IsNxzSite");
            }
        }
        #endregion
        public AppVM()
        {
            // Writes the field directly, so no notification fires during construction.
            _productName = LanguageHelper.GetString(FeedBackCommon.DeviceFeedback.APP_NAME);
        }

        /// <summary>
        /// Runs once, before the first read of Instance.
        /// </summary>
        static AppVM()
        {
            _instance = new AppVM();
        }
    }
}
