using System.Windows;
using System.Windows.Controls;
using AlnoTra.Controls;
using AlnoTra.ViewModels;

namespace AlnoTra.Views
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Only loads the XAML, which nests the pages and the language, buy, register and support
        /// menu inside a shadow border.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            var vm = (MainWindowVM)DataContext;
            Loaded += (s, e) => { if (vm.ExecuteWindowLoaded.CanExecute(null)) vm.ExecuteWindowLoaded.Execute(null); };
            Unloaded += (s, e) => vm.ExecuteWindowUnloaded.Execute(null);
            Closing += (s, e) => vm.ExecuteWindowClosing.Execute(e);
            Closed += (s, e) => Application.Current.Shutdown();
        }

        /// <summary>
        /// A click on a banner reports its place to the banner command.
        /// </summary>
        private void OnBannerClick(object sender, RoutedEventArgs e)
        {
            var index = bannerList.ItemContainerGenerator.IndexFromContainer(bannerList.ContainerFromElement((DependencyObject)sender));
            ((MainWindowVM)DataContext).ExecuteClickBanner.Execute(new ReportCurrentIndexEventArgs(e.RoutedEvent, sender) { Index = index });
        }
    }
}
