/*
 * Groups the strings for installing an update: package, target, launch path, product name and
 * start name. All five are plain get/set properties with no attributes or checks. Each stays null
 * until assigned, so callers must supply every one they later read.
 */
using AlnoTra.Models;

namespace AlnoTra.Models
{
    public class UpdateInstallInfo
    {
        string package;
        private string target;
        string launchPath;
        string productName;
        string startName;

        public string Package
        {
            get
            {
                return package;
            }

            set
            {
                package = value;
            }
        }

        public string Target
        {
            get
            {
                return target;
            }

            set
            {
                target = value;
            }
        }

        public string LaunchPath
        {
            get
            {
                return launchPath;
            }

            set
            {
                launchPath = value;
            }
        }

        public string ProductName
        {
            get
            {
                return productName;
            }

            set
            {
                productName = value;
            }
        }

        /// <summary>
        /// StartName is kept apart from LaunchPath, and the class does not derive either one from
        /// the other.
        /// </summary>
        public string StartName
        {
            get
            {
                return startName;
            }

            set
            {
                startName = value;
            }
        }
    }
}
