/*
 * Routes unhandled exceptions from four sources to crash handling and configures the BugSplat
 * reporter. HandleException subscribes to the WinForms thread, AppDomain, WPF dispatcher and task
 * scheduler events, then calls InitBugSplat. Dispatcher, task and WinForms exceptions go to a
 * HandleException extension on Exception; task and WinForms exceptions are marshalled onto the WPF
 * dispatcher first. AppDomain exceptions and the reporter's exceptionHandled callback go to
 * OnBugSplatEvent, which logs and shows a modal dialog. Application.Current must exist when
 * HandleException runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using BugSplat;
using AlnoTra.Dialogs;

namespace AlnoTra.Helpers
{
    internal class BugsplatHelper
    {
        internal static void HandleException()
        {
            ThreadExceptionEventHandler threadExceptionHandler = (object p, ThreadExceptionEventArgs q) => { OnWinFormThreadException(p, q); };
            System.Windows.Forms.Application.ThreadException += threadExceptionHandler;

            AppDomain.CurrentDomain.UnhandledException += (object p, UnhandledExceptionEventArgs q) => { OnCurrentDomainUnhandledException(p, q); };
            Application.Current.DispatcherUnhandledException += (object p, DispatcherUnhandledExceptionEventArgs q) => { OnDispatcherUnhandledException(p, q); };
            TaskScheduler.UnobservedTaskException += (object p, UnobservedTaskExceptionEventArgs q) => { OnTaskSchedulerUnobservedTaskException(p, q); };

            InitBugSplat();
        }

        protected static void InitBugSplat()
        {
            BugSplat.CrashReporter.Init("BUGSPLAT_DATABASE", "AlnoTra_MONO", MainAssemblyHelper.Version, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bugsplat.log"));
            BugSplat.CrashReporter.QuietMode = true;
            BugSplat.CrashReporter.SendAdditionalFiles = true;
            BugSplat.CrashReporter.MiniDumpType = MinidumpType.Normal;
            // After the reporter handles an exception, OnBugSplatEvent logs it and shows the
            // report dialog on the dispatcher thread.
            BugSplat.CrashReporter.exceptionHandled += new BugSplat.CrashReporter.Callback(OnBugSplatEvent);

            // The key file holds one path per line, all attached to reports; if it is missing,
            // only the path is logged, and Init above has already run.
            string listPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "bugsplat.key");
            if (!File.Exists(listPath))
            {
                LogHelper.WriteLog(listPath + " not found.");
                return;
            }

            BugSplat.CrashReporter.AdditionalFiles = new List<string>(File.ReadAllLines(listPath));
        }

        protected static void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // A non-Exception object makes this cast throw; the catch below logs that instead
                // of rethrowing.
                Exception ex = (Exception)e.ExceptionObject;
                OnBugSplatEvent(ex);
            }
            catch (Exception q)
            {
                LogHelper.WriteLog("*** BugSplatException:", q);
            }
        }

        protected static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            COMException cs = e.Exception as COMException;
            if (cs != null)
            {
                // For this one COM error code the method returns early, so e.Handled stays false
                // and the dispatcher's default handling applies.
                if (cs.ErrorCode == -2147221040)
                {
                    return;
                }
            }
            try
            {
                e.Exception.HandleException("OnDispatcherUnhandledException");
                // Handled is set only if HandleException returns without throwing; otherwise the
                // exception is logged and stays unhandled.
                e.Handled = true;
            }
            catch (Exception q)
            {
                LogHelper.WriteLog("*** BugSplatException:", q);
            }
        }

        protected static void OnTaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            {
                Exception ex = e.Exception;
                // Invoke blocks the raising thread until the dispatcher runs the action;
                // SetObserved runs only if HandleException does not throw.
                Application.Current.Dispatcher.Invoke(new Action(() => {
                    ex.HandleException("OnTaskSchedulerUnobservedTaskException");
                    e.SetObserved();
                }));
            }
        }

        protected static void OnWinFormThreadException(object sender, ThreadExceptionEventArgs e)
        {
            {
                Exception ex = e.Exception;
                Application.Current.Dispatcher.Invoke(new Action(() => { ex.HandleException("OnWinFormThreadException"); }));
            }
        }

        protected static void OnBugSplatEvent(Exception e)
        {
            LogHelper.WriteLog(string.Concat("CrashReporter.exceptionHandled (", e.Message, ")"), e);
            string msg = string.Format(Properties.Resources.send_report3, MainAssemblyHelper.Title);
            // Invoke is synchronous, so the calling thread waits until the dialog is closed.
            Application.Current.Dispatcher.Invoke(new Action(() => {
                MessageDialog.ShowDialog(msg, Properties.Resources.send_error_report, Properties.Resources.OK, Application.Current.FindResource("normal_image") as ImageSource);
            }));
        }
    }
}
