using System.Xml.Serialization;

namespace AlnoTra.Models
{
    public class AboutItem : BaseItem
    {
        protected bool _isInstall;
        protected string _isVersion;

        public bool IsInstall
        {
            get { return _isInstall; }
            set
            {
                // Skips the change notification when the value is unchanged, so bindings are not
                // refreshed needlessly.
                if (_isInstall == value)
                {
                    return;
                }
                _isInstall = value;
                RaisePropertyChanged("IsInstall");
            }
        }

        /// <summary>
        /// Stores into the field named _isVersion; the property name, not the field, is what
        /// bindings see.
        /// </summary>
        public string Versions
        {
            get { return _isVersion; }
            set
            {
                if (!Equals(_isVersion, value))
                {
                    _isVersion = value;
                    RaisePropertyChanged("Versions");
                }
            }
        }
    }
}
