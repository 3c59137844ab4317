/*
 * Maps an update-check status code to visibility, showing the bound element for every status
 * except the one meaning a new version exists; null input or a target type other than Visibility
 * gives null.
 */
using RegisterAndLog.Manager;
using System;
using System.Globalization;
using System.Windows.Data;

namespace AlnoTra.Converters
{
    public class UpdateCheckConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if(value is null)
                return null;
            if(targetType==typeof(System.Windows.Visibility))
            {
                // The value is unboxed as int and compared with the enum member's integer value.
                if ((int)value != (int)UpdateService.UpdateCheckStatus.HAVE_NEW_VERSION)
                    return System.Windows.Visibility.Visible;
                return System.Windows.Visibility.Collapsed;
            }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
