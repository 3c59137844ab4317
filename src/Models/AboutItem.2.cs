/*
 * Extends BaseItem with an installed flag and a version string, each raising a change notification
 * only when the new value differs from the stored one.
 */
using System.Xml.Serialization;

namespace AlnoTra.Models
{
    public class AboutItem : BaseItem
    {
        protected bool _isInstall;
        protected string _versions;

        public bool IsInstall
        {
            get { return _isInstall; }
            set
            {
                if (_isInstall == value)
                {
                    return;
                }
                _isInstall = value;
                RaisePropertyChanged("IsInstall");
            }
        }

        /// <summary>
        /// The property name, not the field, is what bindings see.
        /// </summary>
        public string Versions
        {
            get { return _versions; }
            set
            {
                // Equals here is the static object.Equals, so null on either side compares without
                // throwing, and two equal strings count as no change.
                if (!Equals(_versions, value))
                {
                    _versions = value;
                    RaisePropertyChanged("Versions");
                }
            }
        }
    }
}
