/*
 * Declares three attached properties, an icon Geometry and its width and height, which any
 * DependencyObject can carry. Each has a static Get/Set pair in the form WPF expects, so XAML can
 * write IconAttribute.Geometry, IconAttribute.GeometryWidth and IconAttribute.GeometryHeight on an
 * element. The class keeps no state of its own, and every value lives on the object it is set on.
 */
using System.Windows;
using System.Windows.Media;

namespace AlnoTra.Attributes
{
    /// <summary>
    /// Icon Attribute
    /// </summary>
    public class IconAttribute
    {
        /// <summary>
        /// Defaults to null, so an element with no icon set returns null from GetGeometry.
        /// </summary>
        public static readonly DependencyProperty GeometryProperty = DependencyProperty.RegisterAttached("Geometry", typeof(Geometry), typeof(IconAttribute),
                new PropertyMetadata(null));

        /// <summary>
        /// The default must be written as 0.0 and not 0, because WPF rejects a default whose type
        /// differs from the registered double.
        /// </summary>
        public static readonly DependencyProperty GeometryWidthProperty = DependencyProperty.RegisterAttached("GeometryWidth", typeof(double), typeof(IconAttribute),
               new PropertyMetadata(0.0));

        public static readonly DependencyProperty GeometryHeightProperty = DependencyProperty.RegisterAttached("GeometryHeight", typeof(double), typeof(IconAttribute),
               new PropertyMetadata(0.0));


        /// <summary>
        /// Set Geometry Attached Property
        /// </summary>
        public static void SetGeometry(DependencyObject dp, Geometry value)
        {
            dp.SetValue(GeometryProperty, value);
        }


        /// <summary>
        /// Get Geometry Attached Property
        /// </summary>
        public static Geometry GetGeometry(DependencyObject dp)
        {
            // The cast also passes when nothing was set, since the default is null.
            return (Geometry)dp.GetValue(GeometryProperty);
        }


        /// <summary>
        /// Set GeometryWidth Attached Property
        /// </summary>
        public static void SetGeometryWidth(DependencyObject dp, double value)
        {
            dp.SetValue(GeometryWidthProperty, value);
        }

        /// <summary>
        /// Get GeometryWidth Attached Property
        /// </summary>
        public static double GetGeometryWidth(DependencyObject dp)
        {
            // Unboxing works even when unset, because the stored default is a boxed double.
            return (double)dp.GetValue(GeometryWidthProperty);
        }


        /// <summary>
        /// Set GeometryHeight Attached Property
        /// </summary>
        public static void SetGeometryHeight(DependencyObject dp, double value)
        {
            dp.SetValue(GeometryHeightProperty, value);
        }

        /// <summary>
        /// Get GeometryHeight Attached Property
        /// </summary>
        public static double GetGeometryHeight(DependencyObject dp)
        {
            return (double)dp.GetValue(GeometryHeightProperty);
        }
    }
}
