/*
 * Bindable base adding two flags, IsSelected and IsCurrtLang, to BindBase. Each setter raises a
 * property-changed notification under the property's own name, which bindings use to refresh.
 */
using TS.MvvmLight;

namespace AlnoTra.Models
{
    public abstract class SelectedBindBase:BindBase
    {
        private bool _isSelected;
        /// <summary>
        /// 是否被选中
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Notifying only on a real change avoids redundant updates, so setting true twice
                // raises one event.
                if(_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged("IsSelected");

                }
                
            }
        }
        private bool _isCurrtLang;
        /// <summary>
        /// 是否为当前语言
        /// </summary>
        public bool IsCurrtLang
        {
            get { return _isCurrtLang; }
            set
            {
                // This uses the same change-only rule as IsSelected.
                if (_isCurrtLang != value)
                {
                    _isCurrtLang = value;
                    RaisePropertyChanged("IsCurrtLang");

                }

            }
        }
    }
}
