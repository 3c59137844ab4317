/*
 * Routes every unhandled exception the app can see (WinForms UI thread, AppDomain, WPF dispatcher
 * and unobserved tasks) into the BugSplat crash reporter, each handler forwarding to the matching
 * CrashReporter entry point. HandleException subscribes the handlers and then configures the
 * reporter to run quietly, end the process after reporting and skip minidumps. It can also attach
 * files listed in a file next to the executable. Once a report is handled, OnBugSplatEvent logs
 * the exception and shows an error dialog on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Threading;
using BugSplat;
using AlnoTra.Dialogs;
using AlnoTra.Resources;
using TS.Language;

namespace AlnoTra.Helpers
{
	internal class BugsplatHelper
	{
		/// <summary>
		/// Needs a running WPF Application, because Application.Current is dereferenced here;
		/// calling it twice would subscribe each handler twice.
		/// </summary>
		internal static void HandleException()
		{
			System.Windows.Forms.Application.ThreadException += OnWinFormThreadException;
			AppDomain.CurrentDomain.UnhandledException += OnCurrentDomainUnhandledException;
			System.Windows.Application.Current.DispatcherUnhandledException += OnDispatcherUnhandledException;
			TaskScheduler.UnobservedTaskException += OnTaskSchedulerUnobservedTaskException;
			InitBugSplat();
		}

		protected static void InitBugSplat()
		{
			CrashReporter.Configure("YOUR_BUGSPLAT_DATABASE", BugsplatConfig.ApplicationName, MainAssemblyHelper.Version, string.Concat(AppDomain.CurrentDomain.BaseDirectory, "Log"));
			CrashReporter.quietMode = true;
			CrashReporter.exitOnException = true;
			CrashReporter.minidumpType = MinidumpType.None;
			CrashReporter.exceptionHandled += OnBugSplatEvent;
			// Each line of the list file is read as one file path to send with a report; if the
			// list file is missing, only a log entry is written and nothing extra is attached.
			string item = string.Concat(AppDomain.CurrentDomain.BaseDirectory, ResStrings.bugsplat_attachment_list);
			if (File.Exists(item))
			{
				CrashReporter.additionalFiles = new List<string>(File.ReadAllLines(item));
			}
			else
			{
				LogHelper.WriteLog(string.Concat(item, ResStrings.Error_Send_Exception));
			}
		}

		protected static void OnCurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			CrashReporter.AppDomainUnhandledException(sender, e);
		}

		protected static void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
		{
			COMException comException = e.Exception as COMException;
			// A COM exception with this one error code is not sent to the reporter; e.Handled is
			// left unset, so WPF's default handling still applies to it.
			if (comException == null || comException.ErrorCode != -2147221040)
			{
				CrashReporter.DispatcherUnhandledException(sender, e);
			}
		}

		protected static void OnTaskSchedulerUnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
		{
			// This event is raised on the finalizer thread, so the report is passed to
			// WindowsTools.BeginInvoke instead of being made directly here.
			WindowsTools.BeginInvoke(() => CrashReporter.TaskSchedulerUnobservedTaskException(sender, e));
		}

		protected static void OnWinFormThreadException(object sender, ThreadExceptionEventArgs e)
		{
			CrashReporter.ThreadException(sender, e);
		}

		/// <summary>
		/// Dispatcher.Invoke blocks until the modal dialog is closed; if no WPF Application exists,
		/// nothing is shown.
		/// </summary>
		protected static void OnBugSplatEvent(Exception e)
		{
			LogHelper.WriteLog(string.Concat(ResStrings.log_properties, e.Message, ResStrings.log_stack_trace), e);
			string format = LanguageManager.Instance.GetString(ResStrings.message_type_is_unavailable);
			string msg = string.Format(format, MainAssemblyHelper.Title);
			// Shown and closed before the reporter goes on to end the process.
			System.Windows.Application.Current?.Dispatcher.Invoke(() => MessageDialog.ShowDialog(msg, LanguageManager.Instance.GetString(ResStrings.activation_failure_please_retry_or_email), LanguageManager.Instance.GetString(ResStrings.icon), (ImageSource)System.Windows.Application.Current.FindResource(ResStrings.error_image)));
		}
	}
}
