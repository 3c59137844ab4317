/*
 * Page code-behind that takes its view model from the DataContext set by InitializeComponent and
 * forwards the page's Loaded and Unloaded events to that view model's commands.
 */
using System.Windows;
using System.Windows.Controls;

namespace AlnoTra.Views
{
    /// <summary>
    /// AIToolBoxsView.xaml 的交互逻辑
    /// </summary>
    public partial class AIToolBoxsView : Page
    {

        public AIToolBoxsView()
        {
            InitializeComponent(); 
            var vm = (AlnoTra.ViewModels.AIToolBoxsVM)DataContext;
            Loaded += (s, e) => vm.ExecuteWindowLoaded.Execute(null);
            Unloaded += (s, e) => vm.ExecuteWindowUnloaded.Execute(null);

        }
    }
}
