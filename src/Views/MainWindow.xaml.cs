using System.Windows;
using System.Windows.Controls;
using TSCommon;

namespace AlnoTra.Views
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
    }
}
