/*
 * A view model for a list of AI tools taken from AIToolInfoMgr that a view can filter by name,
 * with a click command that opens a tool's website. Search builds SourceView from the collection's
 * default view and sets a name filter on it, and ClearSearch removes that filter. Window load,
 * tool clicks and non-empty searches each send a report through GAManager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows.Data;
using AlnoTra.Manager;
using AlnoTra.Models;
using TS.MvvmLight.Command;

namespace AlnoTra.ViewModels
{
    public class AIToolBoxsVM : BaseItemVM
    {
        private List<AIToolBoxsInfo> _aiToolBoxsInfo;
        public List<AIToolBoxsInfo> AIToolBoxsInfos
        {
            get
            {
                return _aiToolBoxsInfo;
            }
            set
            {
                if (_aiToolBoxsInfo != value)
                {
                    _aiToolBoxsInfo = value;
                    this.RaisePropertyChanged(nameof(this.AIToolBoxsInfos));
                }
            }
        }

        private ICollectionView _sourceView;
        public ICollectionView SourceView
        {
            get
            {
                return _sourceView;
            }
            set
            {
                if (_sourceView != value)
                {
                    _sourceView = value;
                    this.RaisePropertyChanged(nameof(this.SourceView));
                }
            }
        }
      

        private string _searchText;
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                _searchText = value;
                this.RaisePropertyChanged(nameof(this.SearchText));
            }
        }
        /// <summary>
        /// This compares against the exact empty string, so a null SearchText also gives true.
        /// </summary>
        public bool IsSearchText
        {
            get
            {
                return !string.Equals(_searchText, "");
            }
            set
            {

            }
        }
        public DelegateCommand<object> ExecuteClickButton
        {
            // Each read of this property builds a new command around OnButtonClick.
            get { return new DelegateCommand<object>(OnButtonClick); }
        }
        private void OnButtonClick(object obj)
        {
            // Any parameter that is not an AIToolBoxsInfo is ignored.
            AIToolBoxsInfo tool = obj as AIToolBoxsInfo;
            if (tool != null)
            {
                GAManager.Instance.SendGAReportAsyn(GAction.AI_Tool_Click, tool.Name);
                // The report is sent before the website string is passed to Process.Start.
                Process.Start(tool.Website);
            }
        }

        public DelegateCommand<object> ExecuteSearchCmd
        {
            get { return new DelegateCommand<object>(Search); }
        }

        private void Search(object obj)
        {
            // WPF gives back the same default view for the same collection, so this filter affects
            // every binding that uses that list's default view.
            this.SourceView = CollectionViewSource.GetDefaultView(AIToolBoxsInfos);
            if (string.IsNullOrEmpty(SearchText))
            {
                this.SourceView.Filter = null;
            }
            else
            {
                // A '+' is treated as a space, so "chat+bot" matches a name that contains "chat
                // bot".
                string searchtext = SearchText.Replace("+", " ");
                this.SourceView.Filter = delegate (object b)
                {
                    // This is an ordinal, case-insensitive substring test on Name, and the cast
                    // assumes every item is an AIToolBoxsInfo.
                    return (b as AIToolBoxsInfo).Name.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0;
                };
                this.RaisePropertyChanged(nameof(this.SourceView));
                if (!string.Equals(SearchText, ""))
                {
                    // The report carries the raw SearchText, not the text with '+' replaced.
                    GAManager.Instance.SendGAReportAsyn(GAction.AI_Search, SearchText);
                }
            }
        }
        public DelegateCommand<object> ExecuteSearchClearCmd
        {
            get { return new DelegateCommand<object>(ClearSearch); }
        }

        private void ClearSearch(object obj)
        {
            this.SearchText = null;
            this.IsSearchText = true;
            // SourceView is assigned only by Search; before any search there is no filter to clear.
            if (this.SourceView != null)
                this.SourceView.Filter = null;
            this.RaisePropertyChanged(nameof(this.SearchText));
            this.RaisePropertyChanged(nameof(this.SourceView));
        }
        /// <summary>
        /// The empty list is replaced at once by the manager's list, and _searchText starts as ""
        /// so IsSearchText starts false.
        /// </summary>
        public AIToolBoxsVM() : base()
        {
            _aiToolBoxsInfo = new List<AIToolBoxsInfo>();
            _searchText = "";
            this.AIToolBoxsInfos = AIToolInfoMgr.Instance.AIToolInfos;
        }
        protected override void OnWindowLoaded()
        {
            base.OnWindowLoaded();
            // A summary report is sent with no label each time the window loads.
            GAManager.Instance.SendGAReportAsyn(GAction.AI_Box_Sum, null);
        }
    }
}
