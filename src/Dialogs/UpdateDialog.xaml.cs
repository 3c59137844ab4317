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
        /// Window whose layout holds no controls yet, with no update logic.
        /// </summary>
        public UpdateDialog()
        {
            InitializeComponent();
        }
    }
}
