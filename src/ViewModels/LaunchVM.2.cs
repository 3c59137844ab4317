/*
 * Drives a splash screen: when the window loads, it fills the language list, marks the default
 * language, and starts a 200 ms timer and a background setup task. The task raises _processWeight
 * after each setup step, and the timer moves Processing toward that ceiling in steps of 3. When
 * setup ends, the task keeps the screen up for at least 3 seconds. Then, on the UI thread, it
 * stops the timer, closes LaunchWindow and starts the automatic logon and permission setup. If
 * LaunchWindow is still null at that point, no window is closed.
 */
using CommonRegister.Models.Enums;
using CommonRegister.Models.HttpJsons;
using AlnoTra.Helpers;
using AlnoTra.Manager;
using AlnoTra.Models;
using AlnoTra.Models.Enums;
using AlnoTra.Prefer;
using AlnoTra.Settings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using TS.ToolKit;
using TS.MvvmLight.Command;

namespace AlnoTra.ViewModels
{
	public class LaunchVM : VMBase
	{
		List<LanguageItem> _languageItems;
		/// <summary>
		/// Can execute only while LanguageItems is null, so the load normally runs once; it stays
		/// runnable if the toolkit supplies no languages.
		/// </summary>
		public DelegateCommand ExecuteWindowLoaded => new DelegateCommand(OnWindowLoaded, () => LanguageItems == null);

		public List<LanguageItem> LanguageItems
		{
			get { return _languageItems; }
			set
			{
				if (_languageItems != value)
				{
					_languageItems = value;
					RaisePropertyChanged(nameof(LanguageItems));
				}
			}
        }
        private   void OnWindowLoaded()
		{
			LanguageItems = ToolKit.Language.LanguageItems?.Select(p => new LanguageItem { Info = p })?.ToList();
			LanguageItem item = LanguageItems?.FirstOrDefault(p => p.Info == ToolKit.Language.DefaultLanguageItemInfo);
			if (item != null)
			{
				item.IsSelected = true;
			}
			InitTimer();
			Task.Factory.StartNew(OnProgressInit);
		}

		private void OnProgressInit()
		{ 
            DateTime start = DateTime.Now;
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
                if (ToolKit.IsLogin == true)
                {
                    LogonResponseData logonData = ToolKit.LogonData;
                    if (logonData != null)
                    {
                        ToolKit.Permission.InitList(logonData);
                    }
                }
			}
			catch (Exception ex)
			{
				// A failed step is logged; the window still closes and the logon still runs.
				LogHelper.WriteLog("Launch init failed", ex);
			}
            _processWeight = 100;
            double loadTime = (DateTime.Now - start).TotalMilliseconds;
            if (loadTime < 3000)
            {
                // Pads the screen to a 3-second minimum: a 1200 ms load waits 1800 ms more.
                TaskTimer.TaskDelay((int)(3000 - loadTime));
            }
            // Invoked on the UI thread because the window and its closing belong to that thread.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                _timer.Stop();
                if (LaunchWindow != null)
                    LaunchWindow.Close();
                LogHelper.WriteLog("Launch window closed.");
                ComRegisterHelper.AutoLogonAtLaunch();
                ProductPermissionInfoMgr.Instance.Init();
            }));
        }

        #region ProcessTimer

        protected Timer _timer;
		public double _processWeight = 0;
		public double Processing
		{
			get { return _process; }
			set
			{
				if (_process != value)
				{
					_process = value;
					RaisePropertyChanged(nameof(Processing));
				}
			}
		}

		private double _process;

		private void InitTimer()
		{
			_timer = new Timer(200);
			_timer.Elapsed += OnTimer;
			_timer.AutoReset = true;
			_timer.Start();
		}


		protected void OnTimer(object sender, ElapsedEventArgs e)
		{
			if (Processing >= _processWeight)
			{
				return;
			}
			// A step can pass the ceiling: at 9 with a ceiling of 10 it reaches 12. Starting from
			// 0, reaching 100 takes 34 ticks, about 6.8 seconds.
			Processing += 3;

		}
		#endregion

		#region WindowLaunch

		public Window LaunchWindow { get; set; }

        #endregion
    }
}
