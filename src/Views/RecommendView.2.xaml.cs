/*
 * Code-behind for the RecommendView page, whose constructor only calls InitializeComponent to load
 * the page's XAML markup.
 */
#region using
using System.Windows;
using System.Windows.Controls;
using AlnoTra.ViewModels;
using TSMonitor;
using AlnoTra.Manager;
using TS.MvvmLight.Command;
#endregion

namespace AlnoTra.Views
{
    /// <summary>
    /// RecommendView.xaml 的交互逻辑
    /// </summary>
    public partial class RecommendView : Page
    {
        public RecommendView()
        {
            InitializeComponent();
        }
    }
}
