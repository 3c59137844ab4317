/*
 * Shows a list of AI tool entries in a WPF view, opens a tool's website on click and filters the
 * list by name. Search wraps the list in its default collection view and sets a case-insensitive
 * substring filter, while ClearSearch empties the text and drops the filter. SourceView stays null
 * until Search first runs. Clicks, searches and window load each send an analytics report.
 */
using TS.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using AlnoTra.Manager;
using AlnoTra.Models;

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
                    RaisePropertyChanged("AIToolBoxsInfos");
                }
            }
        }

        ICollectionView _sourceView;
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
                    RaisePropertyChanged("SourceView");
                }
            }
        }

        string _searchText;
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                _searchText = value;
                RaisePropertyChanged("SearchText");
            }
        }

        /// <summary>
        /// Derived from _searchText on every read, so Search and ClearSearch raise its change
        /// notification by hand.
        /// </summary>
        public bool IsSearchText
        {
            get
            {
                return !string.IsNullOrEmpty(_searchText);
            }
            set
            {
            }
        }

        /// <summary>
        /// Each read builds a new command bound to OnButtonClick.
        /// </summary>
        public DelegateCommand<object> ExecuteClickButton
        {
            get
            {
                return new DelegateCommand<object>(OnButtonClick);
            }
        }

        /// <summary>
        /// The command parameter must be the clicked AIToolBoxsInfo; any other object or null is
        /// ignored. The click is reported with the tool's name before its Website is started
        /// through the shell.
        /// </summary>
        private void OnButtonClick(object obj)
        {
            AIToolBoxsInfo aIToolBoxsInfo = obj as AIToolBoxsInfo;
            if (aIToolBoxsInfo == null) return;
            GAManager.Instance.SendGAReportAsyn(GAction.AI_Tool_Click, aIToolBoxsInfo.Name);
            System.Diagnostics.Process.Start(aIToolBoxsInfo.Website);
        }

        public DelegateCommand<object> ExecuteSearchCmd
        {
            get
            {
                return new DelegateCommand<object>(Search);
            }
        }

        public DelegateCommand<object> ExecuteSearchClearCmd
        {
            get
            {
                return new DelegateCommand<object>(ClearSearch);
            }
        }

        private void Search(object obj)
        {
            // GetDefaultView returns the view shared by every binding to this list, so the filter
            // affects all of them.
            SourceView = CollectionViewSource.GetDefaultView(AIToolBoxsInfos);
            if (string.IsNullOrEmpty(SearchText))
            {
                SourceView.Filter = null;
            }
            else
            {
                // Apostrophes are stripped before matching, so typing "it's" searches for "its"
                // anywhere in a name.
                string searchtext = SearchText.Replace("'", "");
                // The lambda captures the local copy, so later edits to SearchText change nothing
                // until Search runs again.
                SourceView.Filter = x =>
                {
                   return (x as AIToolBoxsInfo).Name.IndexOf(searchtext, StringComparison.OrdinalIgnoreCase) >= 0;
                };
                RaisePropertyChanged("IsSearchText");
                if (!string.IsNullOrEmpty(SearchText))
                {
                    GAManager.Instance.SendGAReportAsyn(GAction.AI_Search, SearchText);
                }
            }
        }

        private void ClearSearch(object obj)
        {
            SearchText = null;
            IsSearchText = true;
            // SourceView stays null until Search runs; before that there is no filter to clear.
            if (SourceView != null)
                SourceView.Filter = null;
            RaisePropertyChanged("SearchText");
            RaisePropertyChanged("IsSearchText");
        }

        /// <summary>
        /// Reports that the tool box was shown, after the base window-load handling.
        /// </summary>
        protected override void OnWindowLoaded()
        {
            base.OnWindowLoaded();
            GAManager.Instance.SendGAReportAsyn(GAction.AI_Box_Sum, null);
        }
    }
}
