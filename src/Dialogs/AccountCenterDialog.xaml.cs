using System.Windows;

namespace AlnoTra.Dialogs
{
    /// <summary>
    /// AccountCenterDialog.xaml 的交互逻辑
    /// </summary>
    public partial class AccountCenterDialog : Window
    {
        /// <summary>
        /// Window whose layout holds no controls yet.
        /// </summary>
        public AccountCenterDialog()
        {
            InitializeComponent();
        }
    }
}
