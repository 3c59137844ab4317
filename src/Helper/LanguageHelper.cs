/*
 * Wraps the shared LanguageManager for a WPF app. Init gives the manager one XAML resource
 * dictionary per supported culture and a starting culture: zh-CN when the "ime" app setting is
 * true, otherwise en-US. When the manager reports a language change, the private handler updates
 * IsArab and FontFamily so bindings refresh, then re-raises the event to this class's own
 * subscribers. GetString and ChangeLanguage pass straight through to the manager.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using log4net;
using TS.Language;
using TS.MvvmLight;
using AlnoTra.Helpers;
using AlnoTra.Models;

namespace AlnoTra.Helper
{
    public class LanguageHelper : BindBase
    {
        private bool _isArab;
        private System.Windows.Media.FontFamily _fontFamily;

        public bool IsArab
        {
            get => _isArab;
            set
            {
                // The equality guard means PropertyChanged is raised only when the flag actually
                // flips.
                if (_isArab == value) return;
                _isArab = value;
                this.RaisePropertyChanged("IsArab");
            }
        }

        public System.Windows.Media.FontFamily FontFamily
        {
            get => _fontFamily;
            set
            {
                // Unlike IsArab there is no equality check, so every assignment raises
                // PropertyChanged, including each language change.
                _fontFamily = value;
                this.RaisePropertyChanged("FontFamily");
            }
        }
        /// <summary>
        /// Raised only after IsArab and FontFamily have been updated, so handlers already see the
        /// new values.
        /// </summary>
        public event EventHandler<LanguageChangedEventArgs> LanguageChanged;
        private static readonly object _objLock = new object();
        private static LanguageHelper _instance = null;

        public static LanguageHelper Instance
        {
            get
            {
                // Double-checked locking. The outer check skips the lock once the instance exists.
                // The inner check stops a second instance being built when two threads both pass
                // the first check.
                if (_instance == null)
                {
                    lock (_objLock)
                    {
                        if (_instance == null)
                        {
                            _instance = new LanguageHelper();
                        }
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private, so the only instance comes from Instance. The manager subscription is therefore
        /// made the first time Instance is read.
        /// </summary>
        private LanguageHelper()
        {
            // Removing before adding keeps this handler subscribed exactly once.
            LanguageManager.Instance.LanguageChanged -= OnLanguageChangedEvent;
            LanguageManager.Instance.LanguageChanged += OnLanguageChangedEvent;
        }

        /// <summary>
        /// The current language as a menu item; null before Init.
        /// </summary>
        public LanguageItem CurrentLanguage
        {
            get
            {
                LanguageItemInfo info = LanguageManager.Instance.CurrentLanguageInfo;
                // A new LanguageItem is built on every read, so two reads never return the same
                // object.
                return info == null ? null : new LanguageItem { Info = info, IsCurrtLang = true };
            }
        }

        public void Init()
        {
            var newResources = new List<ResourceDictionary>();
            // All nineteen cultures are loaded up front. Their order here is the order the
            // dictionaries are passed to the manager.
            foreach (var item in new List<string>
            {
                "ar-SA",
                "en-US",
                "de-DE",
                "id-ID",
                "fr-FR",
                "ru-RU",
                "zh-CN",
                "it-IT",
                "nl-NL",
                "pt-PT",
                "uk-UA",
                "es-ES",
                "tr-TR",
                "ja-JP",
                "ko-KR",
                "hi-IN",
                "pl-PL",
                "zh-TW",
                "th-TH",
            })
            {
                ResourceDictionary dict = new ResourceDictionary();
                // Each culture maps to a XAML file in the assembly's resources, e.g. "de-DE"
                // becomes AlnoTra;component/Assets/Language/de-DE.xaml.
                dict.Source = new Uri($"AlnoTra;component/Assets/Language/{item}.xaml", UriKind.RelativeOrAbsolute);
                newResources.Add(dict);
            }

            string language;
            // The match ignores case, so "TRUE" also selects zh-CN. A missing setting or any other
            // value falls through to en-US.
            if (string.Equals(ConfigHelper.GetAppConfig("ime"), "true", StringComparison.InvariantCultureIgnoreCase))
            {
                language = "zh-CN";
            }
            else
            {
                language = "en-US";
            }
            LogManager.GetLogger("LanguageHelper").Info("Init language: " + language);
            LanguageManager.Instance.Init(language, newResources);
        }

        public void ChangeLanguage(LanguageItemInfo language)
        {
            // A null selection is ignored, so no change is requested and no event follows.
            if (language == null) return;
            LanguageManager.Instance.ChangeLanguage(language.LanguageCode);
        }


        public static string GetString(string key)
        {
            return LanguageManager.Instance.GetString(key);
        }

        /// <summary>
        /// Languages the manager on language changed event.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="LanguageChangedEventArgs"/> instance containing the event data.</param>
        private void OnLanguageChangedEvent(object sender, LanguageChangedEventArgs e)
        {
            try
            {
                // Ordinal case-insensitive compare, so "AR-SA" also counts as Arabic.
                IsArab = string.Equals(LanguageManager.Instance.CurrentLanguage, "ar-SA", StringComparison.OrdinalIgnoreCase);
                FontFamily = ChangeFontFamily();
                LogHelper.WriteLog(e.PreviousLanguage.LanguageCode);
            }
            catch (Exception ex)
            {
                // An exception from the updates or from logging is only logged here.
                LogManager.GetLogger("LanguageHelper").Error("", ex);
            }
            // Outside the try, so subscribers are still notified even when updating the properties
            // threw.
            LanguageChanged?.Invoke(this, e);
        }

        public System.Windows.Media.FontFamily ChangeFontFamily()
        {
            // This is the default family. It is kept when no language is set and for every culture
            // not matched below, e.g. zh-CN, en-US or ko-KR.
            System.Windows.Media.FontFamily fontFamily = new System.Windows.Media.FontFamily("Microsoft YaHei UI");
            // Both embedded fonts are resolved from the application's Assets/Fonts folder, using
            // the family name after the '#'.
            System.Windows.Media.FontFamily latinFont = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/Assets/Fonts/"), "./#Open Sans");
            System.Windows.Media.FontFamily arabicFont = new System.Windows.Media.FontFamily(new Uri("pack://application:,,,/Assets/Fonts/"), "./#ＨＧＭＯＢ");
            if (LanguageManager.Instance.CurrentLanguage == null)
            {
                return fontFamily;
            }
            // id-ID, fr-FR, de-DE, tr-TR, it-IT, ru-RU and ja-JP all get latinFont. ar-SA gets
            // arabicFont.
            if (string.Equals(LanguageManager.Instance.CurrentLanguage, "id-ID", StringComparison.OrdinalIgnoreCase))
            {
                fontFamily = latinFont;
            }
            else if (string.Equals(LanguageManager.Instance.CurrentLanguage, "fr-FR", StringComparison.OrdinalIgnoreCase))
            {
                fontFamily = latinFont;
            }
            else if (string.Equals(LanguageManager.Instance.CurrentLanguage, "de-DE", StringComparison.OrdinalIgnoreCase))
            {
                fontFamily = latinFont;
            }
            else if (string.Equals(LanguageManager.Instance.CurrentLanguage, "tr-TR", StringComparison.OrdinalIgnoreCase))
            {
                fontFamily = latinFont;
            }
            else if (string.Equals(LanguageManager.Instance.CurrentLanguage, "it-IT", StringComparison.OrdinalIgnoreCase))
            {
                fontFamily = latinFont;
            }
            else if (string.Equals(LanguageManager.Instance.CurrentLanguage, "ru-RU", StringComparison.OrdinalIgnoreCase))
            {
                fontFamily = latinFont;
            }
            else if (string.Equals(LanguageManager.Instance.CurrentLanguage, "ja-JP", StringComparison.OrdinalIgnoreCase))
            {
                fontFamily = latinFont;
            }
            else if (string.Equals(LanguageManager.Instance.CurrentLanguage, "ar-SA", StringComparison.OrdinalIgnoreCase))
            {
                fontFamily = arabicFont;
            }
            return fontFamily;
        }
    }
}
