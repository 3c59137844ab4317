using System.Windows;
using System.Windows.Controls;
using AlnoTra.Manager;

namespace AlnoTra.Dialogs
{
    /// <summary>
    /// UpdateDialog.xaml 的交互逻辑
    /// </summary>
    public partial class UpdateDialog : Window
    {
        /// <summary>
        /// The update list, the download and the install, by the updater's state.
        /// </summary>
        public UpdateDialog()
        {
            InitializeComponent();
            var vm = (AlnoTra.ViewModels.UpdateVM)DataContext;
            Loaded += (s, e) => vm.ExecuteWindowLoaded.Execute(null);
            Unloaded += (s, e) => vm.ExecuteWindowUnloaded.Execute(null);
            Closing += (s, e) => vm.ExecuteWindowClosing.Execute(e);
        }
    }
}
