/*
 * Runs the LaunchVM's load command when the window loads, but only if that command can execute.
 * The button handler closes the window.
 */
using System.Windows;
using System.Windows.Controls;

namespace AlnoTra.Views
{
    public partial class LaunchView : Window
    {
        public LaunchView()
        {
            InitializeComponent();
            var vm = (AlnoTra.ViewModels.LaunchVM)DataContext;
            Loaded += (s, e) => { if (vm.ExecuteWindowLoaded.CanExecute(null)) vm.ExecuteWindowLoaded.Execute(null); };
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
