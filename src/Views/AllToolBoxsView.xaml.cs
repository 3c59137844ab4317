/*
 * Connects the page's load, unload and tab-header selection events to commands of the AllToolBoxVM
 * that the XAML sets as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;
using TS.MvvmLight.Command;
using AlnoTra.Contants;
using AlnoTra.Models;
using AlnoTra.ViewModels;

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
            // A DataContext of another type throws InvalidCastException here.
            var vm = (AllToolBoxVM)DataContext;
            Loaded += (s, e) => vm.ExecuteWindowLoaded.Execute(null);
            Unloaded += (s, e) => vm.ExecuteWindowUnloaded.Execute(null);
            // SelectionChanged bubbles up from nested selectors, so the source check keeps only
            // the header's own changes.
            tabHeader.SelectionChanged += (s, e) => { if (e.OriginalSource == tabHeader) vm.ExecutePosit.Execute(scrollViewContent); };
        }
    }
}
