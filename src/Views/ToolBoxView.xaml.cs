/*
 * Runs the ToolBoxVM's load and unload commands when WPF loads or unloads the page.
 */
using System.Windows.Controls;
using TS.MvvmLight.Command;
using AlnoTra.ViewModels;

namespace AlnoTra.Views
{
    public partial class ToolBoxView : Page
    {
        public ToolBoxView()
        {
            InitializeComponent();
            var vm = (ToolBoxVM)DataContext;
            Loaded += (s, e) => vm.ExecuteWindowLoaded.Execute(null);
            Unloaded += (s, e) => vm.ExecuteWindowUnloaded.Execute(null);
        }
    }
}
