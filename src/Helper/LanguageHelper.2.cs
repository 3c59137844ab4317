/*
 * Lazily created singleton that sits between a WPF app and the MultilingualLanguage resource
 * manager. Init builds one packed string dictionary per culture and hands them to
 * MultilingualLanguage with a start key taken from app config. When MultilingualLanguage raises
 * ResourceChanged, the handler updates IsArab, passes the new key to LanguageManager, then
 * re-raises the same arguments as LanguageChanged. ChangeFontFamily picks a font from the current
 * culture and returns it without storing it in the FontFamily property.
 */
using log4net;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using TS.MvvmLight;
using TS.Language;
using AlnoTra.Helpers;

namespace AlnoTra.Helper
{
    public class LanguageHelper : BindBase
    {
        /// <summary>
        /// Backs IsArab and is written only through that setter, so change notification stays in
        /// step with the value.
        /// </summary>
        bool _isArab;
        FontFamily _fontFamily;

        #region Property

        /// <summary>
        /// The current language is Arabic
        /// </summary>
        public bool IsArab
        {
            get { return _isArab; }
            set
            {
                // Skips PropertyChanged when the value is unchanged, so repeated switches between
                // non-Arabic cultures do not refresh bindings.
                if (_isArab != value)
                {
                    _isArab = value;
                    RaisePropertyChanged(nameof(IsArab));
                }
            }
        }

        /// <summary>
        /// FontFamily
        /// </summary>
        public FontFamily FontFamily { get => _fontFamily; set { _fontFamily = value; RaisePropertyChanged(nameof(FontFamily)); } }

        #endregion

        #region Language changed event
        /// <summary>
        /// Raised after IsArab and LanguageManager are updated, so subscribers see both already
        /// matching the new culture.
        /// </summary>
        public event EventHandler<LanguageChangedEventArgs> LanguageChanged;
        #endregion

        #region Singleton
        static readonly object _objLock = new object();
        static LanguageHelper _instance;
        public static LanguageHelper Instance
        {
            get
            {
                // Double-checked locking: the unlocked check avoids taking the lock on every read,
                // and the second check inside the lock stops two threads that both saw null from
                // each creating an instance.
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
        #endregion

        private LanguageHelper()
        {
            // Removing before adding keeps the handler attached once even if this subscription
            // runs again for the same instance.
            MultilingualLanguage.Instance.ResourceChanged -= new EventHandler<LanguageChangedEventArgs>(OnLanguageChangedEvent);
            MultilingualLanguage.Instance.ResourceChanged += new EventHandler<LanguageChangedEventArgs>(OnLanguageChangedEvent);
        }

        /// <summary>
        /// Initialize the language resources
        /// </summary>
        public void Init()
        {
            #region
            List<ResourceDictionary> merges = new List<ResourceDictionary>();
            #region
            // Each culture code must match a resource assembly named string.Language.<code> that
            // contains string.xaml, or loading that dictionary fails.
            foreach (var item in new List<string>(){
                "ar-AE",
                "de-DE",
                "en-US",
                "es-ES",
                "fr-FR",
                "hi-IN",
                "it-IT",
                "ja-JP",
                "ko-KR",
                "pl-PL",
                "pt-BR",
                "pt-PT",
                "ru-RU",
                "tr-TR",
                "uk-UA",
                "vi-VN",
                "zh-HK",
                "zh-TW",
                "zh-CN"})
            {
                ResourceDictionary resourceItem = new ResourceDictionary();
                resourceItem.Source = new Uri("pack://application:,,,/Resources/Language/string.Language." + item + ";component/string.xaml", UriKind.RelativeOrAbsolute);
                merges.Add(resourceItem);
            }
            #endregion
            // Only the config value "=unavailable", in any letter case, forces "en-US"; any other
            // value, including a missing one, passes "auto".
            string languageKey = string.Equals(ConfigHelper.GetAppConfig("RestoreLanguage"), "=unavailable", StringComparison.InvariantCultureIgnoreCase) ? "en-US" : "auto";
            LogManager.GetLogger("LanguageHelper").Info("Init language " + languageKey);
            MultilingualLanguage.Instance.Init(languageKey, merges);
            #endregion

        }

        /// <summary>
        /// Change language
        /// </summary>
        /// <param name="language"></param>
        public void ChangeLanguage(LanguageItemInfo language)
        {
            // A null selection is ignored, so the current language and its events stay unchanged.
            if (language == null)
            {
                return;
            }

            MultilingualLanguage.Instance.LoadLanguage(language.Key);
        }

        /// <summary>
        /// Obtain string
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static string GetString(string key)
        {
            // The lookup goes through MultilingualLanguage's indexer, so the result follows
            // whichever language was loaded last.
            return MultilingualLanguage.Instance[key];
        }


        private void OnLanguageChangedEvent(object sender, LanguageChangedEventArgs e)
        {
            try
            {
                // Reads CurrentLanguage rather than the event arguments; "AR-AE" also counts as
                // Arabic because the comparison ignores case.
                IsArab = string.Equals(MultilingualLanguage.Instance.CurrentLanguage, "ar-AE", StringComparison.OrdinalIgnoreCase);
                // The returned task is not awaited, so the catch sees only exceptions thrown
                // before the call returns.
                LanguageManager.Instance.SetCurrentLanguageAsync(e.NewLanguage.Key);
            }
            catch (Exception ex)
            {
                LogManager.GetLogger("LanguageHelper").Error("OnLanguageChangedEvent Error", ex);
            }

            // Copying the delegate to a local means a subscriber removed between the null check
            // and the call cannot cause a null reference.
            var handler = LanguageChanged;
            if (handler == null) return;

            //Distributed events
            handler.Invoke(this, e);
        }


        /// <summary>
        /// Change font
        /// </summary>
        /// <returns></returns>
        public FontFamily ChangeFontFamily()
        {
            // Segoe UI is the fallback for a null culture and for any culture not matched below,
            // for example "de-DE" or "zh-CN".
            FontFamily fontFamily = new FontFamily("Segoe UI");
            FontFamily commonFontFamily = new FontFamily(new Uri("pack://application:,,,/Resources/Fonts/"), "./#Noto Sans");
            FontFamily arabFontFamily = new FontFamily(new Uri("pack://application:,,,/Resources/Fonts/"), "./#Droid Sans Arabic");
            if (MultilingualLanguage.Instance.CurrentLanguage != null)
            {
                // These seven cultures use the packed Noto Sans font; "fr-FR" lands here and
                // returns Noto Sans.
                if (string.Equals(MultilingualLanguage.Instance.CurrentLanguage, "es-ES", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(MultilingualLanguage.Instance.CurrentLanguage, "fr-FR", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(MultilingualLanguage.Instance.CurrentLanguage, "en-US", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(MultilingualLanguage.Instance.CurrentLanguage, "ru-RU", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(MultilingualLanguage.Instance.CurrentLanguage, "ja-JP", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(MultilingualLanguage.Instance.CurrentLanguage, "hi-IN", StringComparison.OrdinalIgnoreCase)
                    || string.Equals(MultilingualLanguage.Instance.CurrentLanguage, "tr-TR", StringComparison.OrdinalIgnoreCase))
                {
                    fontFamily = commonFontFamily;
                }
                else if (string.Equals(MultilingualLanguage.Instance.CurrentLanguage, "ar-AE", StringComparison.OrdinalIgnoreCase))
                {
                    // Arabic alone gets the packed Droid Sans Arabic font.
                    fontFamily = arabFontFamily;
                }
            }
            return fontFamily;
        }
    }
}
