/*
 * Runs the launch window's startup. When the window loads, the code builds the language list and
 * starts a 200 ms timer. It also starts a background task that works through the initialization
 * steps. Each step raises a target weight, and the timer moves Processing toward that weight. Once
 * the steps finish, the task makes the window stay up for at least three seconds in total. It then
 * uses the UI dispatcher to stop the timer, close the window and start logon and permission setup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using CommonRegister;
using CommonRegister.Models.HttpJsons;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Models;
using TS.Language;
using TS.MvvmLight;
using TS.MvvmLight.Command;
using Timer = System.Timers.Timer;

namespace AlnoTra.ViewModels
{
	public class LaunchVM : VMBase
	{
		private List<LanguageItem> _languageItems;

		public DelegateCommand ExecuteWindowLoaded
		{
			get
			{
				// The command can run only while LanguageItems is null, so it stays runnable if
				// loading returns no list.
				return new DelegateCommand(OnWindowLoaded, () => LanguageItems == null);
			}
		}

		public List<LanguageItem> LanguageItems
		{
			get
			{
				return _languageItems;
			}
			set
			{
				if (_languageItems != value)
				{
					_languageItems = value;
					RaisePropertyChanged("LanguageItems");
				}
			}
		}

		private double _process;

		/// <summary>
		/// Sets the target that the timer moves Processing toward; the background task writes it
		/// and the timer thread reads it.
		/// </summary>
		public double _processWeight;

		public double Processing
		{
			get
			{
				return _process;
			}
			set
			{
				if (_process != value)
				{
					_process = value;
					RaisePropertyChanged("Processing");
				}
			}
		}

		private Window _launchWindow;
		public Window LaunchWindow
		{
			get
			{
				return _launchWindow;
			}
			set
			{
				_launchWindow = value;
			}
		}
		private void OnWindowLoaded()
		{
			List<LanguageItemInfo> languageItemInfos = LanguageManager.GetInstanses(App.assemblyName.Name, Info.LanguageFileRelativePath);
			LanguageItems = languageItemInfos?.Select(p => new LanguageItem
			{
				Info = p,
			}).ToList();
			// Preselects the item whose code matches the localized string for English, if there is
			// one.
			LanguageItem item = LanguageItems?.FirstOrDefault(p => p.Info.LanguageCode == LanguageManager.GetString(Languages.English));
			if (item != null)
			{
				item.IsSelected = true;
			}
			InitTimer();
			Task.Factory.StartNew(() =>
			{
				OnProgressInit();
			});
		}
		protected Timer _timer;

		private void InitTimer()
		{
			_timer = new Timer(200);
			_timer.Elapsed += OnTimer;
			_timer.AutoReset = true;
			_timer.Enabled = true;
		}
		protected void OnTimer(object sender, ElapsedEventArgs e)
		{
			// Processing rises in steps of 3 from zero, so a weight of 50 stops it at 51, and a
			// weight of 100 ends it at 102.
			if (Processing < _processWeight)
			{
				Processing += 3;
			}
		}

		private void OnProgressInit()
		{
			DateTime startTime = DateTime.Now;
			try
			{
				_processWeight = 10;
				ProductInfoMgr.Instance.InitRemoteConfig();
				_processWeight = 50;
				ComRegisterHelper.Init();
				_processWeight = 60;
				BannerMgr.Instance.InitRemote();
				_processWeight = 70;
				InstalledInfoMgr.Instance.Init();
				_processWeight = 80;
				DownloadAndInstallMgr.Instance.Init();
				_processWeight = 90;
				BugsplatHelper.HandleException();
				if (LogonDataStore.HasLocalData)
				{
					LogonResponseData logonData = LogonDataStore.LoadLocal();
					if (logonData != null)
					{
						LogonDataStore.SetCurrent(logonData);
					}
				}
			}
			catch (Exception ex)
			{
				// A failed step is logged; the window still closes and the logon still runs.
				LogHelper.WriteLog("Launch init failed", ex);
			}
			_processWeight = 100;
			// If the steps took 1200 ms, the thread sleeps 1800 ms so the window shows for at
			// least 3000 ms.
			double elapsed = (DateTime.Now - startTime).TotalMilliseconds;
			double minimumShown = 3000;
			if (elapsed < minimumShown)
			{
				Thread.Sleep((int)(minimumShown - elapsed));
			}
			// Window work has to run on the UI thread; the timer is stopped first so that no more
			// ticks change Processing.
			Application.Current.Dispatcher.BeginInvoke(new Action(() =>
			{
				_timer.Stop();
				LaunchWindow?.Close();
				LogHelper.WriteLog("LaunchWindow is null");
				ComRegisterHelper.AutoLogonAtLaunch();
				ProductPermissionInfoMgr.Instance.Init();
			}));
		}
	}
}
