/*
 * Reads a site flag once, in the static constructor, from the "AlnoTra_Site_CN" setting. IsCNSite
 * is only ever set to false. A failed read is logged and leaves SiteFlag null.
 */
using System;

namespace AlnoTra.Helpers
{
    internal abstract class SiteHelper
    {
        static SiteHelper()
        {
            try
            {
                IsCNSite = false;
                SiteFlag = ConfigHelper.GetAppConfig("AlnoTra_Site_CN");
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("Site Init failed!", ex);
            }
        }

        internal static bool IsCNSite { get; private set; }

        internal static string SiteFlag { get; private set; }
    }
}
