/*
 * Code-behind for the ToolBoxView page, whose construction does nothing beyond
 * InitializeComponent, which builds the page from its XAML markup.
 */
#region using
using System.Windows;
using System.Windows.Controls;
using AlnoTra.ViewModels;
using TSMonitor;
using TS.MvvmLight.Command;
using AlnoTra.Manager;
using TS.Language;
using TSCommon.ResourceMgr;
using AlnoTra.Helper;
#endregion

namespace AlnoTra.Views
{
    /// <summary>
    /// ToolBoxView.xaml 的交互逻辑
    /// </summary>
    public partial class ToolBoxView : Page
    {
        public ToolBoxView()
        {
            InitializeComponent();
        }
    }
}
