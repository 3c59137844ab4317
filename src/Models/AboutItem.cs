/*
 * Extends BaseItem with an install flag and a version string. Each setter calls
 * RaisePropertyChanged only when the new value differs from the stored one.
 */
using System.Windows;
using AlnoTra.Enum;
using AlnoTra.Helper;
using TS.MvvmLight;

namespace AlnoTra.Models
{
    public class AboutItem : BaseItem
    {
        protected bool _isInstall;

        public bool IsInstall
        {
            get => _isInstall;
            set
            {
                // Assigning the same value again returns without a notification, so repeated
                // identical updates don't refresh bindings.
                if (_isInstall != value)
                {
                    _isInstall = value;
                    RaisePropertyChanged("IsInstall");
                }
            }
        }

        protected string _versions;
        /// <summary>
        /// The notification must use the property name "Versions" for bindings to update.
        /// </summary>
        public string Versions
        {
            get => _versions;
            set
            {
                if (_versions!=value)
                { _versions = value;
                RaisePropertyChanged("Versions");
                }
            }

        }



    }
}
