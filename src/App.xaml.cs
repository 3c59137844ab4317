/*
 * Runs program start and exit. On startup it logs, copies a resource file and initializes
 * language, then takes one of two paths. The update-install path shows an installing dialog. The
 * normal path takes a named mutex so that only one instance runs, starts a monitor process, sends
 * analytics reports and shows the launch window modally. On exit, normal runs send close reports
 * and update runs release the mutex; both then call the base handler and end the process.
 */
using System;
using System.Threading;
using System.Windows;
using AlnoTra.Dialogs;
using AlnoTra.Helper;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.ViewModels;
using AlnoTra.Views;
using CommonRegister;
using TSMonitorCLR;

namespace AlnoTra
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        internal static readonly System.Reflection.AssemblyName assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName();

        /// <summary>
        /// Named mutex marking this process as the running instance; created in StartupForNormal
        /// and released in ReleaseSingleMutex.
        /// </summary>
        private Mutex _singleMutex;
        protected override void OnStartup(StartupEventArgs e)
        {
            try
            {
                LogHelper.WriteLog("Starting Galtanix software, client software version is" + MainAssemblyHelper.Version + "!");
                CopySPDatHelper.CopySpFile(@"Resource/fp/32/usbdiag.clf");
                LanguageHelper.Instance.Init();
                // The update-install flag is checked before the arguments are parsed, so when it
                // is already set the update path runs and argument parsing is skipped.
                if (StartupParameterHelper.Instance.IsUpdateInstallModel)
                {
                    StartupForUpdate();
                    return;
                }
                // Parsing the command-line arguments can set the update-install flag that is
                // tested next.
                StartupParameterHelper.Instance.Init(e.Args);
                if (!StartupParameterHelper.Instance.IsUpdateInstallModel)
                    StartupForNormal();
                else
                    StartupForUpdate();
            }
            catch (Exception ex)
            {
                // A failed start is logged and ends the program, which otherwise, shut down only
                // explicitly, would keep running.
                LogHelper.WriteLog("Startup failed", ex);
                Shutdown();
            }

        }

        protected override void OnExit(ExitEventArgs e)
        {
            try
            {
                LogHelper.WriteLog("Galtanix shutting down");
                if (!StartupParameterHelper.Instance.IsUpdateInstallModel)
                {
                    GaHelper.StartProgramNum(GAction.Close_start);
                    // The close report uses the synchronous send, unlike the asynchronous sends at
                    // startup, and Environment.Exit runs right after it.
                    GAManager.Instance.SendGAReportSync(GAction.Close);
                }
                else
                {
                    ReleaseSingleMutex();
                }
            }
            finally
            {
                base.OnExit(e); //父类的其他方法都要放在最后执行， 而且是真的要“最后 "，不是“写在最后“
                // Ends the process with code 0, even if windows or foreground threads remain,
                // after the base handler has run.
                Environment.Exit(0);
            }

        }

        protected void StartupForUpdate()
        {
            UpdateDialog updateDialog = new UpdateDialog();
            (this.Resources["Locator"] as ViewModelLocator).UpdateViewModel.State = Enum.UpdaterState.Installing;
            updateDialog.Topmost = true;
            updateDialog.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            DialogMgr.ShowDialog(updateDialog);
            LogHelper.WriteLog("Upgrade step 2 is successful!");
        }

        protected void StartupForNormal()
        {
            try
            {
                // Requesting initial ownership of the named mutex means a second instance gets
                // false from the zero-timeout WaitOne, shows a message and exits with code 0.
                // Exceptions here are swallowed and startup continues.
                _singleMutex = new Mutex(true, "AlnoTra");
                if (_singleMutex == null || !_singleMutex.WaitOne(0, false))
                {
                    MessageBox.Show(IO.Swagger.Resources.STRC_IOS_1840);
                    Environment.Exit(0);
                }
            }
            catch { }

            StartMonitorExe();
            GaHelper.StartProgramNum(GAction.SysStartup);
            GAManager.Instance.SendGAReportAsyn(GAction.SysOS, ComputerHelper.GetOSVersionAndBit());
            GAManager.Instance.SendGAReportAsyn(GAction.SysLanguage, ComputerHelper.GetOSLanguage());
            LogHelper.WriteLog("launch window is show.");
            LaunchView launchView = new LaunchView();
            (this.Resources["Locator"] as ViewModelLocator).Launch.LaunchWindow = launchView;
            // Buyers of the old version see an alert, using this assembly's alert icon through a
            // pack URI, before the launch window appears.
            if (ProductBoughtHelper.IsBoughtOldVer())
            {
                MessageDialog.ShowDialog(IO.Swagger.Resources.STR_IOS_PAST_VERSION_UPGRADE, IO.Swagger.Resources.STR_COMMON_TITLE_ALERT, string.Empty, new System.Windows.Media.Imaging.BitmapImage(new Uri(@"pack://application:,,,/" + ThunderSoft.Developer.BitmapSourceHelper.GetAssemblyName(this) + ";component/Resource/alert.ico")));
            }
            else
            {
                LogHelper.WriteLog("Check old version not buy");
            }
            // Modal show; this call returns only when the launch window closes.
            launchView.ShowDialog();
        }

        private void ReleaseSingleMutex()
        {
            try
            {
                // Release comes before Close, and errors are ignored; ReleaseMutex throws if the
                // calling thread does not own the mutex.
                if (_singleMutex != null)
                {
                    _singleMutex.ReleaseMutex();
                }
                if (_singleMutex != null) 
                _singleMutex.Close();
            }
            catch { }
        }

        private void StartMonitorExe()
        {
            // The monitor executable is looked up in a "monitor" subfolder next to the running
            // assembly.
            string path = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location), @"monitor\");
            string monitorFile = System.IO.Path.Combine(path, @"TSMonitor.exe");

            // The monitor is launched only when no debugger is attached, but the message filter
            // below is installed in both cases.
            if (System.Diagnostics.Debugger.IsAttached == false)
            {
                // Passes the client version and the user id, which is 0 when there is no logon
                // response.
                ProcessExecuter.ExecuteAssembly(monitorFile, 7, string.Format("-client_soft_version {0} -userid {1}", MainAssemblyHelper.Version, (ProductBoughtHelper.LogonResponse == null) ? 0 : ProductBoughtHelper.LogonResponse.userId));
            }

            ulong procid = (ulong)System.Diagnostics.Process.GetCurrentProcess().Id;
            monitor.TSMonitor.InstallFilterMsg(CommChannelCore.cst_install_monitor_channel, User_Feedback_Center_CS.Resources.user_feedback_center_msg_cat, User_Feedback_Center_CS.Resources.user_feedback_center_msg_attachment, procid, "");
        }
    }
}
