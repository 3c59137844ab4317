using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using TS.Language;

namespace AlnoTra.Converters
{
    /// <summary>
    /// Picks a product's text (name or description) in the current language, else in English.
    /// </summary>
    public class ProductTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is Dictionary<string, string> texts))
                return null;
            string language = LanguageManager.Instance.CurrentLanguage;
            if (language != null && texts.TryGetValue(language, out string text))
                return text;
            return texts.TryGetValue("en", out text) ? text : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
