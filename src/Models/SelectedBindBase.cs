/*
 * Abstract bindable base adding two change-notifying flags, IsSelected and IsCurrtLang, for list
 * items such as language choices. Each setter returns early when the value is unchanged, so
 * OnNotifyPropertyChanged from BindBase fires only on a real change.
 */
using TS.MvvmLight;

namespace AlnoTra.Models
{
    /// <summary>
    /// 带IsSelected属性的MVVM基类
    /// </summary>
    public abstract class SelectedBindBase : BindBase
    {
        private bool _isSelected = false;
        private bool _isCurrtLang = false;
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected == value)
                    return;
                _isSelected = value;
                // The name string must match the property name exactly, or bound views will not
                // refresh.
                OnNotifyPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// 是否是当前语言
        /// </summary>
        public bool IsCurrtLang
        {
            get
            {
                return this._isCurrtLang;
            }
            set
            {
                if (this._isCurrtLang == value)
                    return;

                this._isCurrtLang = value;
                OnNotifyPropertyChanged("IsCurrtLang");
            }
        }

        protected SelectedBindBase()
        {
        }
    }
}
