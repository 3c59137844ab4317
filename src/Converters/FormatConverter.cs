/*
 * Builds display text from several bound values, using the last value as a composite format string
 * and all earlier values as its arguments; missing input or a formatting error leaves the target
 * unchanged.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Security.RightsManagement;
using System.Windows;
using System.Windows.Data;

namespace AlnoTra.Converters
{
    public class FormatConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (values is null)
                    return Binding.DoNothing;
                // A format and at least one argument are needed; only the first two slots are
                // checked for null.
                if (values.Length < 2)
                    return Binding.DoNothing;
                if (values[0] is null)
                    return Binding.DoNothing;
                if (values[1] is null)
                    return Binding.DoNothing;
                // With values 5, 10 and "{0} of {1}" the result is "5 of 10"; with two values, the
                // second is the format for the first.
                return string.Format(values.Last().ToString(), values.Take(values.Length - 1).ToArray());
            }
            catch { }
            return Binding.DoNothing;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
