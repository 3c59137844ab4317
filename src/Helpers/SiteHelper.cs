/*
 * Reads the "Site" config value once, in the static constructor.
 */
using log4net;
using System;

namespace AlnoTra.Helpers
{
    internal abstract class SiteHelper
    {
        internal static bool IsCNSite { get; private set; } = false;

        internal static string SiteFlag { get; private set; } = "CN";
        static SiteHelper()
        {
            try
            {
                IsCNSite = false;
                // A missing key can leave SiteFlag null or empty, while an exception keeps "CN".
                // IsCNSite is always false.
                SiteFlag = ConfigHelper.GetAppConfig("Site");
            }
            catch (Exception ex)
            {
                LogManager.GetLogger("SiteHelper").Error("SiteHelper:getConfigberror" + ex.Message);
            }
        }
    }
}
