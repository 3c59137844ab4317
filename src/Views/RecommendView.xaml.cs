/*
 * Passes the page's Loaded and Unloaded events to the load and unload commands of the BaseItemVM
 * set as its DataContext.
 */
using System.Windows.Controls;

namespace AlnoTra.Views
{
    /// <summary>
    /// RecommendView.xaml 的交互逻辑
    /// </summary>
    public partial class RecommendView : Page
    {
        public RecommendView()
        {
            InitializeComponent();
            var vm = (AlnoTra.ViewModels.BaseItemVM)DataContext;
            Loaded += (s, e) => vm.ExecuteWindowLoaded.Execute(null);
            Unloaded += (s, e) => vm.ExecuteWindowUnloaded.Execute(null);
        }
    }
}
