/*
 * Code-behind for the LaunchView window: the constructor loads its XAML through
 * InitializeComponent, and Button_Click closes the window whenever the event it handles is raised.
 */
using System.Windows;

using TS.MvvmLight.Command;
using AlnoTra.ViewModels;
using AlnoTra.Models;
using AlnoTra.Popwindow;
using TS.Language;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using System.Windows.Controls.Primitives;

namespace AlnoTra.Views
{
    /// <summary>
    /// Interaction logic for LaunchView.xaml
    /// </summary>
    public partial class LaunchView : Window
    {
        public LaunchView()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
