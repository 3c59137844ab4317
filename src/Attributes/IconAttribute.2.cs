/*
 * Registers three attached properties, a Geometry plus a width and a height, that any
 * DependencyObject can carry and that XAML or code reads back through the static Get/Set pairs.
 * Each pair wraps SetValue and GetValue on the target object, so values live in that object's own
 * property store and nothing is shared between objects.
 */
using System.Windows;
using System.Windows.Media;

namespace AlnoTra.Attributes
{
    public class IconAttribute
    {
        /// <summary>
        /// 定义路线集合
        /// </summary>
        public static readonly DependencyProperty GeometryProperty = DependencyProperty.RegisterAttached("Geometry", typeof(Geometry), typeof(IconAttribute), new PropertyMetadata(null));
        /// <summary>
        /// 定义路径宽度
        /// </summary>
        public static readonly DependencyProperty GeometryWidthProperty = DependencyProperty.RegisterAttached("GeometryWidth", typeof(double), typeof(IconAttribute), new PropertyMetadata(0.0));
        /// <summary>
        /// 定义路径高度
        /// </summary>
        public static readonly DependencyProperty GeometryHeightProperty = DependencyProperty.RegisterAttached("GeometryHeight", typeof(double), typeof(IconAttribute), new PropertyMetadata(0.0));


        public static void SetGeometry(DependencyObject dp, Geometry value)
        {
            dp.SetValue(GeometryProperty, value);
        }

        public static Geometry GetGeometry(DependencyObject dp)
        {
            // Returns null when no geometry was set on the object, since the registered default is
            // null.
            return (Geometry)dp.GetValue(GeometryProperty);
        }

        public static void SetGeometryWidth(DependencyObject dp, double value)
        {
            dp.SetValue(GeometryWidthProperty, value);
        }

        public static double GetGeometryWidth(DependencyObject dp)
        {
            // Unboxing to double works because the property is registered as double with a default
            // of 0.0 rather than an int 0; an unset width reads as 0.0.
            return (double)dp.GetValue(GeometryWidthProperty);
        }

        public static void SetGeometryHeight(DependencyObject dp, double value)
        {
            dp.SetValue(GeometryHeightProperty, value);
        }

        public static double GetGeometryHeight(DependencyObject dp)
        {
            return (double)dp.GetValue(GeometryHeightProperty);
        }
    }
}
