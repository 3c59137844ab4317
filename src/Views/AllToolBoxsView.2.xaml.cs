/*
 * Code-behind for the AllToolBoxsView page, whose constructor only calls InitializeComponent to
 * load the page's XAML markup.
 */
#region using
using System.Windows;
using System.Windows.Controls;
using AlnoTra.ViewModels;
using TS.MvvmLight.Command;
using TS.Language;
using TSCommon.ResourceMgr;
using AlnoTra.Manager;
#endregion

namespace AlnoTra.Views
{
    /// <summary>
    /// AllToolBoxsView.xaml 的交互逻辑
    /// </summary>
    public partial class AllToolBoxsView : Page
    {
        public AllToolBoxsView()
        {
            InitializeComponent();
        }
    }
}
