/*
 * Backs the About screen: on window load it rebuilds AboutItems from the product manager's
 * recommended products, flags each product the installed-info manager reports as installed and
 * gives it a shortened version string, and then fetches the about text into LoadForAbout. The
 * ExecuteLoadForAboutShow command calls LoadForAboutShow, which opens the about link.
 */
using System;
using System.Security.Cryptography;
using TS.MvvmLight.Command;


namespace AlnoTra.ViewModels
{
    public class AboutVM : BaseItemVM
    {
        #region command

        /// <summary>
        /// Each read of this property builds a new DelegateCommand around LoadForAboutShow.
        /// </summary>
        public DelegateCommand ExecuteLoadForAboutShow
        {
            get { return new DelegateCommand(LoadForAboutShow); }
        }

        #endregion

        public AboutVM()
        {
            // Created up front so OnWindowLoaded can call Clear without a null check.
            _aboutItems = new System.Collections.ObjectModel.ObservableCollection<Models.AboutItem>();
        }

        #region property

        private System.Collections.ObjectModel.ObservableCollection<Models.AboutItem> _aboutItems;
        public System.Collections.ObjectModel.ObservableCollection<Models.AboutItem> AboutItems
        {
            get { return _aboutItems; }
            set
            {
                // Notification fires only when a different collection reference is assigned, and
                // edits inside the collection don't go through this setter.
                if (_aboutItems != value)
                {
                    _aboutItems = value;
                    OnPropertyChanged("AboutItems");
                }
            }
        }

        private string _loadForAbout;

        public string LoadForAbout
        {
            get { return _loadForAbout; }
            set
            {
                if (_loadForAbout != value)
                {
                    _loadForAbout = value;
                    OnPropertyChanged("LoadForAbout");
                }
            }
        }

        #endregion

        #region method

        protected override void OnWindowLoaded()
        {
            _logger.Info("while loaded clear the items");
            // Clearing first means repeated loads rebuild the list rather than append duplicates.
            AboutItems.Clear();

            foreach (Models.ProductInfo info in Manager.ProductInfoMgr.Instance.RecommendInfos)
            {
                Models.AboutItem item = new Models.AboutItem();

                Models.InstalledInfo installInfo = Manager.InstalledInfoMgr.Instance.GetInstalledInfo(info.Pid);

                // A null lookup leaves IsInstall and Versions at the AboutItem defaults.
                if (installInfo != null)
                {
                    item.IsInstall = true;

                    item.Versions = TS.Common.Func.Instance().SubString(installInfo.Version, 3);
                }

                item.ProductInfo = info;

                AboutItems.Add(item);
            }

            LoadForAbout = TS.Common.Func.Instance().GetAboutText();
        }

        protected void LoadForAboutShow()
        {
            TS.Common.Func.Instance().OpenWebSite(TSCommon.ProductLinkType.AboutLink, string.Empty);
        }

        #endregion
    }
}
