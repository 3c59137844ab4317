/*
 * Plain holder for the paths and names used when installing one update package. It does no
 * validation and raises no notifications, and each value stays null until it is set.
 */
namespace AlnoTra.Models
{
    public class UpdateInstallInfo
    {
        private string _package;
        private string _target;
        private string _launchPath;
        private string _productName;
        private string _startName;

        public string Package
        {
            get => _package;
            set => _package = value;
        }

        public string Target
        {
            get => _target;
            set => _target = value;
        }

        /// <summary>
        /// Separate from InstalledInfo.LaunchPath, and nothing here keeps the two in step.
        /// </summary>
        public string LaunchPath
        {
            get => _launchPath;
            set => _launchPath = value;
        }

        public string ProductName
        {
            get => _productName;
            set => _productName = value;
        }

        public string StartName
        {
            get => _startName;
            set => _startName = value;
        }
    }
}
