/*
 * Tracks one download's progress, error code and save path as bindable state. Each setter compares
 * the new value with the stored one and calls SelfChange with the property's name only when they
 * differ.
 */
using TS.MvvmLight;

namespace AlnoTra.Models
{
    public class DownloadingInfo : BindBase
    {
        /// <summary>
        /// A subclass that writes these protected fields directly skips the SelfChange call.
        /// </summary>
        protected double _progress;
        protected int _errorCode;
        protected string _savePath;
        public double DownloadProgress
        {
            get
            {
                return _progress;
            }

            set
            {
                // The double comparison is exact, so setting 0.5 twice reports once, but 0.5 then
                // 0.50001 reports twice.
                if (_progress != value)
                {
                    _progress = value;
                    SelfChange("DownloadProgress");
                }
            }
        }

        public int ErrorCode
        {
            get
            {
                return _errorCode;
            }

            set
            {
                if (_errorCode != value)
                {
                    _errorCode = value;
                    SelfChange("ErrorCode");
                }
            }
        }

        public string SavePath
        {
            get
            {
                return _savePath;
            }
            set
            {
                if(_savePath!=value)
                {
                    _savePath = value;
                    SelfChange("SavePath");
                }
            }
        }

        public DownloadingInfo()
        {
            // Starts as empty rather than null, so reading SavePath before any set gives an empty
            // string.
            _savePath = string.Empty;
        }

    }
}
