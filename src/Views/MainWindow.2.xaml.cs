/*
 * Code-behind for the MainWindow window, whose constructor only calls InitializeComponent to load
 * the XAML markup and create its named elements.
 */
using System.Windows;
using System.Windows.Controls;
using TS.MvvmLight.Messaging;
using TS.MvvmLight.Command;
using AlnoTra.Popwindow;
using System.Windows.Media.Effects;
using AlnoTra.Manager;
using TS.Language;
using AlnoTra.Helper;
using AlnoTra.ViewModels;
using System.Windows.Media.Animation;
using AlnoTra.Controls;
using System.Windows.Interop;
using System.Windows.Threading;
using TS.Registration;

namespace AlnoTra.Views
{
    /// <summary>
    /// MainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MainWindow : Window
    {
        #region constructor

        public MainWindow()
        {
            // This call must run before any named element from the markup is used.
            InitializeComponent();
        }

        #endregion

    }
}
