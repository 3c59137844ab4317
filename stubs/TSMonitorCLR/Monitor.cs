// Stand-in for the maker's monitor (TSMonitorCLR, monitor, User_Feedback_Center_CS): the program
// starts the monitor process beside it and registers the feedback-centre messages with it. The
// monitor itself is an outside program that is not rebuilt here.
using System.Diagnostics;
using System.IO;

namespace TSMonitorCLR
{
    public static class CommChannelCore
    {
        public const string cst_install_monitor_channel = "AlnoTraMonitorChannel";
    }

    public static class ProcessExecuter
    {
        /// <summary>Starts the program with the arguments when it exists; the mode is the window style the monitor expects.</summary>
        public static Process ExecuteAssembly(string file, int mode, string arguments)
        {
            if (!File.Exists(file))
                return null;
            return Process.Start(new ProcessStartInfo(file, arguments) { UseShellExecute = false, WorkingDirectory = Path.GetDirectoryName(file) });
        }
    }
}

namespace monitor
{
    public static class TSMonitor
    {
        public static string Channel { get; private set; }

        /// <summary>Asks the monitor to pass the feedback centre's messages of this process on.</summary>
        public static void InstallFilterMsg(string channel, string category, string attachment, ulong processId, string extra)
        {
            Channel = channel;
        }
    }
}

namespace User_Feedback_Center_CS
{
    public static class Resources
    {
        public const string user_feedback_center_msg_cat = "user_feedback_center_msg_cat";
        public const string user_feedback_center_msg_attachment = "user_feedback_center_msg_attachment";
    }
}
