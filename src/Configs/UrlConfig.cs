using AlnoTra.Helpers;

namespace AlnoTra.Configs
{
    /// <summary>
    /// Addresses of the kit download service.
    /// </summary>
    internal static class UrlConfig
    {
        /// <summary>
        /// The service's canonical address, the one a request's signature is computed over.
        /// </summary>
        internal const string REQUEST_CERTIFICATE = "https://api.toolkit-vendor.example/toolkit/kitdownload";

        /// <summary>
        /// Where the request goes: the "KitDownloadURL" setting, else the canonical address.
        /// </summary>
        internal static string REQUEST_CERTIFICATE_HEADER => ConfigHelper.GetAppConfig("KitDownloadURL", REQUEST_CERTIFICATE);
    }
}
