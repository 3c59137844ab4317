/*
 * Tool entry that adds installed and activation state to BaseItem. Both setters call
 * base.SelfChange with the property name only when the value actually changes.
 */
using AlnoTra.Enum;
using AlnoTra.Models;
using Newtonsoft.Json;

namespace AlnoTra.Models
{
    public class ToolBoxItem : BaseItem
    {
        protected bool _isInstall;
        protected ActivatedState _isActivation;

        public bool IsInstall
        {
            get
            {
                return _isInstall;
            }

            set
            {
                if (_isInstall != value)
                {
                    _isInstall = value;
                    base.SelfChange("IsInstall");
                }
            }
        }

        public ActivatedState IsActivation
        {
            get
            {
                return _isActivation;
            }

            set
            {
                if (_isActivation != value)
                {
                    _isActivation = value;
                    base.SelfChange("IsActivation");
                }
            }
        }

        public ToolBoxItem()
        {
            // Set explicitly so a new item reports Inactivated whatever the enum's default value
            // is. This assignment bypasses SelfChange.
            _isActivation = ActivatedState.Inactivated;
        }

    }
}
