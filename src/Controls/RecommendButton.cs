/*
 * Extends Button with six values kept as dependency properties: an ImageSource, a ControlTemplate,
 * three strings and a bool. The static constructor builds every key from a string-table name, the
 * value type and RecommendButton as owner type. Each CLR property then reads and writes through
 * its key via the SharedHolderB14 and SlotHolder134 helpers. StringTable.w65ov7siki and
 * StartupCoordinator.Run are called before any key is built and again in each instance
 * constructor.
 */
namespace AlnoTra.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class RecommendButton : Button
    {
        /// <summary>
        /// Assigned once in the static constructor, which the runtime runs before any member of the
        /// class is used, so the wrappers below never see an unset key.
        /// </summary>
        public static readonly DependencyProperty ImageUriProperty;

        public static readonly DependencyProperty ProductNameProperty;

        public static readonly DependencyProperty DescribeCTProperty;

        public static readonly DependencyProperty AboutDescribeProperty;

        public static readonly DependencyProperty DescribeProperty;

        public static readonly DependencyProperty IsHotProperty;

        public ImageSource ImageUri
        {
            // Passes this control, the key and the shared instance to SharedHolderB14.tsjMlQ3dj
            // and casts the returned object, so a stored value of another type makes the cast
            // throw InvalidCastException.
            get => (ImageSource)SharedHolderB14.tsjMlQ3dj(this, ImageUriProperty, SharedHolderB14.Instance);

            // Writes go through SlotHolder134.tsjMlQ3dj with the same key, so reads and writes
            // address the same slot.
            set => SlotHolder134.tsjMlQ3dj(this, ImageUriProperty, value, SlotHolder134.Instance);
        }

        public string ProductName
        {
            get => (string)SharedHolderB14.tsjMlQ3dj(this, ProductNameProperty, SharedHolderB14.Instance);

            set => SlotHolder134.tsjMlQ3dj(this, ProductNameProperty, value, SlotHolder134.Instance);
        }

        public ControlTemplate DescribeCT
        {
            get => (ControlTemplate)SharedHolderB14.tsjMlQ3dj(this, DescribeCTProperty, SharedHolderB14.Instance);

            set => SlotHolder134.tsjMlQ3dj(this, DescribeCTProperty, value, SlotHolder134.Instance);
        }

        public string AboutDescribe
        {
            get => (string)SharedHolderB14.tsjMlQ3dj(this, AboutDescribeProperty, SharedHolderB14.Instance);

            set => SlotHolder134.tsjMlQ3dj(this, AboutDescribeProperty, value, SlotHolder134.Instance);
        }

        public string Describe
        {
            get => (string)SharedHolderB14.tsjMlQ3dj(this, DescribeProperty, SharedHolderB14.Instance);

            set => SlotHolder134.tsjMlQ3dj(this, DescribeProperty, value, SlotHolder134.Instance);
        }

        public bool IsHot
        {
            // The cast unboxes the result, so a null return would throw NullReferenceException
            // rather than yield false.
            get => (bool)SharedHolderB14.tsjMlQ3dj(this, IsHotProperty, SharedHolderB14.Instance);

            set => SlotHolder134.tsjMlQ3dj(this, IsHotProperty, value, SlotHolder134.Instance);
        }

        /// <summary>
        /// Repeats the two startup calls for every new instance, after the static constructor has
        /// already made them once.
        /// </summary>
        public RecommendButton()
        {
            Resources2.StringTable.w65ov7siki();
            InitializeResources();
        }

        /// <summary>
        /// Both calls come first, so they have run before any of the StringTable.L3hoFlcqP6 name
        /// lookups below.
        /// </summary>
        static RecommendButton()
        {
            Resources2.StringTable.w65ov7siki();
            global::App.Sample.StartupCoordinator.Run();
            // Each key is built from a name fetched by numeric id, the value type's handle and
            // RecommendButton's handle, each routed through SharedHolderA89.tsjMlQ3dj, plus a
            // PropertyMetadata whose default is null for the reference-typed values.
            ImageUriProperty = SharedHolderB20.tsjMlQ3dj(Resources2.StringTable.L3hoFlcqP6(12284), SharedHolderA89.tsjMlQ3dj(typeof(ImageSource).TypeHandle, SharedHolderA89.Instance), SharedHolderA89.tsjMlQ3dj(typeof(RecommendButton).TypeHandle, SharedHolderA89.Instance), new PropertyMetadata(null), SharedHolderB20.Instance);
            // LookupResource reaches the same L3hoFlcqP6 method, but returns object, hence the
            // cast to string.
            ProductNameProperty = SharedHolderB20.tsjMlQ3dj((string)LookupResource(2282), SharedHolderA89.tsjMlQ3dj(typeof(string).TypeHandle, SharedHolderA89.Instance), SharedHolderA89.tsjMlQ3dj(typeof(RecommendButton).TypeHandle, SharedHolderA89.Instance), new PropertyMetadata(null), SharedHolderB20.Instance);
            DescribeCTProperty = SharedHolderB20.tsjMlQ3dj(Resources2.StringTable.L3hoFlcqP6(12304), SharedHolderA89.tsjMlQ3dj(typeof(ControlTemplate).TypeHandle, SharedHolderA89.Instance), SharedHolderA89.tsjMlQ3dj(typeof(RecommendButton).TypeHandle, SharedHolderA89.Instance), new PropertyMetadata(null), SharedHolderB20.Instance);
            AboutDescribeProperty = SharedHolderB20.tsjMlQ3dj((string)LookupResource(11964), SharedHolderA89.tsjMlQ3dj(typeof(string).TypeHandle, SharedHolderA89.Instance), SharedHolderA89.tsjMlQ3dj(typeof(RecommendButton).TypeHandle, SharedHolderA89.Instance), new PropertyMetadata(null), SharedHolderB20.Instance);
            DescribeProperty = SharedHolderB20.tsjMlQ3dj(Resources2.StringTable.L3hoFlcqP6(11944), SharedHolderA89.tsjMlQ3dj(typeof(string).TypeHandle, SharedHolderA89.Instance), SharedHolderA89.tsjMlQ3dj(typeof(RecommendButton).TypeHandle, SharedHolderA89.Instance), new PropertyMetadata(null), SharedHolderB20.Instance);
            // IsHot is the only key here with a non-null default, false, since its type is a value
            // type.
            IsHotProperty = SharedHolderB20.tsjMlQ3dj((string)LookupResource(11994), SharedHolderA89.tsjMlQ3dj(typeof(bool).TypeHandle, SharedHolderA89.Instance), SharedHolderA89.tsjMlQ3dj(typeof(RecommendButton).TypeHandle, SharedHolderA89.Instance), new PropertyMetadata(false), SharedHolderB20.Instance);
        }

        internal static void InitializeResources()
        {
            global::App.Sample.StartupCoordinator.Run();
        }

        /// <summary>
        /// Forwards the id to L3hoFlcqP6 unchanged and widens the result to object, so callers must
        /// cast it.
        /// </summary>
        internal static object LookupResource(int id)
        {
            return Resources2.StringTable.L3hoFlcqP6(id);
        }
    }
}
