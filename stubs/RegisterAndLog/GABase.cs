// Stand-in for the maker's registration and logging library (RegisterAndLog): the analytics
// wrapper interface and its GA4 client, which writes each event to the log; nothing leaves the
// machine.
using log4net;

namespace RegisterAndLog
{
    public interface IGABase
    {
        void SendGAReport(string category, string action, string label, bool isAsync);
    }

    public class GA4Helper
    {
        private static readonly GA4Helper _instance = new GA4Helper();
        private static readonly ILog _log = LogManager.GetLogger("GA4");

        public static GA4Helper GetInstance() => _instance;

        public void SendEvent(string ga4Id, int pid, string category, string action, string label, string options, string userId)
        {
            _log.Info($"event {ga4Id} pid={pid}: category={category}, action={action}, label={label}, options={options}");
        }
    }
}
