using System.Windows;
using AlnoTra.ViewModels;

namespace AlnoTra.Dialogs
{
    /// <summary>
    /// The about box: the installed tools with their versions and the support link.
    /// </summary>
    public partial class AboutDialog : Window
    {
        public AboutDialog()
        {
            InitializeComponent();
            var vm = (AboutVM)DataContext;
            Loaded += (s, e) => vm.ExecuteWindowLoaded.Execute(null);
            Unloaded += (s, e) => vm.ExecuteWindowUnloaded.Execute(null);
        }
    }
}
