// Stand-in for the maker's language framework (TS.Language): holds one resource dictionary of
// strings per language, puts the current one into the application's resources, switches it and
// looks strings up in it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;

namespace TS.Language
{
    public enum Languages
    {
        English
    }

    public class LanguageChangedEventArgs : EventArgs
    {
        public LanguageChangedEventArgs(LanguageItemInfo previousLanguage, CultureInfo newCulture)
        {
            PreviousLanguage = previousLanguage;
            NewCulture = newCulture;
        }

        public LanguageItemInfo PreviousLanguage { get; }

        public CultureInfo NewCulture { get; }
    }

    public class LanguageManager
    {
        /// <summary>Key of a dictionary's own name for its language.</summary>
        public const string DescriptionKey = "LangDescription";

        // Held as plain dictionaries (with their sources), so the manager loads without WPF until
        // Init is called.
        private readonly Dictionary<string, IDictionary> _dictionaries = new Dictionary<string, IDictionary>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<string, Uri> _sources = new Dictionary<string, Uri>(StringComparer.OrdinalIgnoreCase);
        private readonly List<LanguageItemInfo> _languages = new List<LanguageItemInfo>();

        public static LanguageManager Instance { get; } = new LanguageManager();

        public event EventHandler<LanguageChangedEventArgs> LanguageChanged;

        /// <summary>Code of the current language, e.g. "en-US"; null before Init.</summary>
        public string CurrentLanguage { get; private set; }

        public LanguageItemInfo CurrentLanguageInfo => _languages.FirstOrDefault(l => l.LanguageCode == CurrentLanguage);

        public IReadOnlyList<LanguageItemInfo> AllLanguages => _languages;

        /// <summary>
        /// Takes the dictionaries, one a language, named by their file (".../en-US.xaml"), and
        /// starts in the given language without raising LanguageChanged.
        /// </summary>
        public void Init(string language, List<ResourceDictionary> dictionaries)
        {
            _dictionaries.Clear();
            _sources.Clear();
            _languages.Clear();
            foreach (ResourceDictionary dictionary in dictionaries)
            {
                string code = Path.GetFileNameWithoutExtension(dictionary.Source.OriginalString);
                _dictionaries[code] = dictionary;
                _sources[code] = dictionary.Source;
                _languages.Add(new LanguageItemInfo(code, dictionary[DescriptionKey] as string ?? CultureInfo.GetCultureInfo(code).NativeName));
            }
            EventHandler<LanguageChangedEventArgs> listeners = LanguageChanged;
            LanguageChanged = null;
            ChangeLanguage(language);
            LanguageChanged = listeners;
        }

        /// <summary>
        /// Makes the language current, puts its strings into the application's resources and tells
        /// the listeners; an unknown code changes nothing.
        /// </summary>
        public void ChangeLanguage(string languageCode)
        {
            if (languageCode == null || !_dictionaries.TryGetValue(languageCode, out IDictionary next))
                return;
            LanguageItemInfo previous = CurrentLanguageInfo;
            if (Application.Current != null)
            {
                var merged = Application.Current.Resources.MergedDictionaries;
                foreach (ResourceDictionary dictionary in _dictionaries.Values)
                    merged.Remove(dictionary);
                merged.Add((ResourceDictionary)next);
            }
            CurrentLanguage = _languages.First(l => string.Equals(l.LanguageCode, languageCode, StringComparison.OrdinalIgnoreCase)).LanguageCode;
            CultureInfo culture = CultureInfo.GetCultureInfo(CurrentLanguage);
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            LanguageChanged?.Invoke(this, new LanguageChangedEventArgs(previous, culture));
        }

        /// <summary>The string of the key in the current language; the key itself when it has none.</summary>
        public string GetString(string key)
        {
            if (CurrentLanguage != null && _dictionaries[CurrentLanguage][key] is string text)
                return text;
            return key;
        }

        /// <summary>The culture code of a language the framework names.</summary>
        public static string GetString(Languages language)
        {
            switch (language)
            {
                default:
                    return "en-US";
            }
        }

        /// <summary>
        /// The languages whose dictionaries come from the assembly's folder, e.g. "AlnoTra" and
        /// "Assets/Language".
        /// </summary>
        public static List<LanguageItemInfo> GetInstanses(string assemblyName, string relativePath)
        {
            string prefix = $"{assemblyName};component/{relativePath.Trim('/')}/";
            return Instance._languages
                .Where(l => Instance._sources[l.LanguageCode].OriginalString.IndexOf(prefix, StringComparison.OrdinalIgnoreCase) >= 0)
                .ToList();
        }
    }

    /// <summary>The languages the program offers.</summary>
    public static class LanguageList
    {
        public static List<LanguageItemInfo> LanguageInfos => LanguageManager.Instance.AllLanguages.ToList();
    }

    /// <summary>Looks up one string of the current language.</summary>
    public static class LanguageService
    {
        public class Entry
        {
            public string Key { get; set; }

            public string Text { get; set; }
        }

        public static Entry Find(string key) => new Entry { Key = key, Text = LanguageManager.Instance.GetString(key) };
    }
}
