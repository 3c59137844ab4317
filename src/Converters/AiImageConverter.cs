/*
 * Turns a bound file name into a bitmap from the images/AI folder so bound UI can show the
 * picture; a null value gives no image, and converting back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace AlnoTra.Converters
{
    public class AiImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            // For example "x.png" becomes "images/AI/x.png", which is then read as a relative or
            // absolute URI.
            string str = "images/AI/"+value;
            System.Diagnostics.Debug.Assert(str != "");
            return new BitmapImage(new Uri(str, UriKind.RelativeOrAbsolute));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
