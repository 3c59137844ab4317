/*
 * Shows an int or long size as digits split into groups of three by spaces, counted from the
 * right; a null value gives null, and binding back changes nothing.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace AlnoTra.Converters
{
    public class SizeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is null)
                return null;
            long size;
            // An int is widened first because a boxed int cannot be unboxed straight to long; any
            // type other than int or long makes the long cast throw.
            if (value is int)
            {
                size = (int)value;
            }
            else
            {
                size = (long)value;
            }
            return size.ToString("### ### ### ### ###");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
