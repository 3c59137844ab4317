/*
 * Toolbox entry that tracks whether its product is installed and its activation state. Both
 * setters notify bindings only when the value actually changes.
 */
using System.Windows;
using AlnoTra.CommonClass;
using AlnoTra.Enum;

namespace AlnoTra.Models
{
    public class ToolBoxItem : BaseItem
    {
        protected bool _isInstall;
        protected ActivatedState _isActivation;

        public bool IsInstall
        {
            get => _isInstall; // 从 _isInstall 字段返回值
            set
            {
                if (_isInstall != value)
                {
                    _isInstall = value; // 将新值赋给 _isInstall 字段
                    RaisePropertyChanged("IsInstall"); // 引发属性更改事件
                }
            }
        }

        public ActivatedState IsActivation
        {
            get => _isActivation;
            set
            {
                // This guard works the same as the one in IsInstall, but returns early instead of
                // nesting.
                if (_isActivation == value)
                    return;

                _isActivation = value;
                RaisePropertyChanged("IsActivation");
            }
        }

        public ToolBoxItem() : base()
        {
            // Sets the field directly, so no notification fires during construction. New items
            // stay Inactivated until IsActivation is assigned.
            _isActivation = ActivatedState.Inactivated;
        }

    }
}
