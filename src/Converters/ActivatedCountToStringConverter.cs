/*
 * Shows a count as its decimal text, or a dash for any negative count, so 3 gives "3", 0 gives "0"
 * and -1 gives "-"; binding back changes nothing.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace AlnoTra.Converters
{
    public class ActivatedCountToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed int, or this cast throws.
            int count=(int)value;
            if (count >= 0)
                return count+"";
            return "-";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
