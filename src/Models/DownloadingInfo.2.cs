/*
 * Carries the live state of one download as a bindable object. Progress, error code and save path
 * raise a change notification through BindBase only when a different value is assigned, so bound
 * views refresh only on real changes.
 */
using TS.MvvmLight;
using AlnoTra.CommonClass;

namespace AlnoTra.Models
{
    public class DownloadingInfo : BindBase
    {
        protected double _progress;
        protected int _errorCode;
        /// <summary>
        /// The path starts as an empty string rather than null, so bindings see a string before any
        /// path is assigned.
        /// </summary>
        protected string _savePath = string.Empty;

        public double DownloadProgress
        {
            get => _progress;
            set
            {
                // This is an exact double comparison, so even a tiny progress step still notifies.
                if (_progress == value)
                    return;
                _progress = value;
                // The string must match the property name, or bound views will not refresh.
                RaisePropertyChanged("DownloadProgress");
            }
        }

        public int ErrorCode
        {
            get => _errorCode;
            set
            {
                if (_errorCode == value)
                    return;
                _errorCode = value;
                RaisePropertyChanged("ErrorCode");
            }
        }

        public string SavePath
        {
            get => _savePath;
            set
            {
                if (_savePath == value)
                    return;
                _savePath = value;
                RaisePropertyChanged("SavePath");
            }
        }
    }
}
