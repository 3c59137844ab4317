/*
 * Builds a bindable list of the recommended products that are installed, each with its installed
 * version. It also exposes the current product's support link and a command that opens the support
 * web page. Both the list and the link are rebuilt when the base class's window-load handling
 * calls OnWindowLoaded.
 */
using System.Collections.ObjectModel;
using TS.MvvmLight.Command;
using TSCommon;
using AlnoTra.Contants;
using AlnoTra.Manager;
using AlnoTra.Models;

namespace AlnoTra.ViewModels
{
    public class AboutVM : BaseItemVM
    {
        private ObservableCollection<AboutItem> _aboutItems = new ObservableCollection<AboutItem>();
        private string _loadForAbout;

        /// <summary>
        /// Each read of this property creates a new command object.
        /// </summary>
        public DelegateCommand ExecuteLoadForAboutShow => new DelegateCommand(LoadForAboutShow);
        public ObservableCollection<AboutItem> AboutItems
        {
            get { return _aboutItems; }
            set
            {
                // Change notification is raised only when a different collection is assigned.
                if (_aboutItems != value)
                {
                    _aboutItems = value;
                    RaisePropertyChanged("AboutItems");
                }
            }
        }
        public string LoadForAbout
        {
            get { return _loadForAbout; }
            set
            {
                if (_loadForAbout != value)
                {
                    _loadForAbout = value;
                    RaisePropertyChanged("LoadForAbout");
                }
            }
        }

        protected override void OnWindowLoaded()
        {
            _logger.Info("OnWindowLoaded");

            // Clearing first keeps a repeated load from doubling the entries. The same collection
            // instance is kept, so bindings see the removals.
            AboutItems.Clear();

            foreach (var item in ProductInfoMgr.Instance.RecommendInfos)
            {
                var aboutItem = new AboutItem();
                aboutItem.ProductInfo = item;

                var installInfo = InstalledInfoMgr.Instance.GetInstalledInfo(item.Pid);

                // Recommended products with no installed record are skipped, so only installed
                // products reach the list.
                if (installInfo != null)
                {
                    aboutItem.IsInstall = true;
                    // The installed version in three parts, e.g. 2.1.0.12 shows as 2.1.0.
                    aboutItem.Versions = installInfo.Version.ToString(3);
                    AboutItems.Add(aboutItem);
                }
            }

            LoadForAbout = LinkHelper.GetSupportLink(StaticResource.CurProduct);
        }

        protected void LoadForAboutShow()
        {
            LinkHelper.OpenWeb(StaticResource.CurProduct, ProductLinkType.SupportWeb, string.Empty);
        }
    }
}
