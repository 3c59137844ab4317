using System.Windows;

namespace AlnoTra.Dialogs
{
    /// <summary>
    /// AccountCenterDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AccountCenterDialog : Window
    {
        /// <summary>
        /// The account's e-mail and licence code and the state of each product.
        /// </summary>
        public AccountCenterDialog()
        {
            InitializeComponent();
            var vm = (AlnoTra.ViewModels.AccountCenterVM)DataContext;
            Loaded += (s, e) => vm.ExecuteWindowLoaded.Execute(null);
            Unloaded += (s, e) => vm.ExecuteWindowUnloaded.Execute(null);
            Closing += (s, e) => vm.ExecuteWindowClosing.Execute(e);
        }
    }
}
