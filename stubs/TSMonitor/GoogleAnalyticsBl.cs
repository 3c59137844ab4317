// Stand-in for the maker's analytics client (TSMonitor's GoogleAnalytics): each report is written to
// the log; nothing leaves the machine.
using log4net;

namespace TSMonitor.GoogleAnalytics.BusinessLayer
{
    public class GoogleAnalyticsBl
    {
        private static readonly GoogleAnalyticsBl _instance = new GoogleAnalyticsBl();
        private static readonly ILog _log = LogManager.GetLogger("GoogleAnalytics");

        public static GoogleAnalyticsBl GetInstance() => _instance;

        public void SendReport(int gaId, string category, string action, string label, string dimension, string userToken)
        {
            _log.Info($"report {gaId}: category={category}, action={action}, label={label}, dimension={dimension}, user={userToken}");
        }
    }
}
