/*
 * Extends ContentControl with four dependency properties for a shadow: whether it shows, its
 * corner radius, its opacity and its color. The static constructor first resolves the shared
 * DefaultColor through SharedHolderB43 from a string-table entry, then builds each key with its
 * own default. The CLR properties read and write through those keys via SharedHolderB14 and
 * SlotHolder134. InitializeComponents and InitializeResources run at the start of both
 * constructors.
 */
namespace AlnoTra.Controls
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;

    public class ShadowBorder : ContentControl
    {
        /// <summary>
        /// Also used as the ShadowColor metadata default, so its value is fixed before that key
        /// exists.
        /// </summary>
        public static readonly Color DefaultColor;

        public static readonly DependencyProperty ShowShadowProperty;

        public static readonly DependencyProperty CornerRadiusProperty;

        public static readonly DependencyProperty ShadowOpacityProperty;

        public static readonly DependencyProperty ShadowColorProperty;

        public bool ShowShadow
        {
            get => (bool)SharedHolderB14.tsjMlQ3dj(this, ShowShadowProperty, SharedHolderB14.Instance);

            set => SlotHolder134.tsjMlQ3dj(this, ShowShadowProperty, value, SlotHolder134.Instance);
        }

        public CornerRadius CornerRadius
        {
            get => (CornerRadius)SharedHolderB14.tsjMlQ3dj(this, CornerRadiusProperty, SharedHolderB14.Instance);

            set => SlotHolder134.tsjMlQ3dj(this, CornerRadiusProperty, value, SlotHolder134.Instance);
        }

        public double ShadowOpacity
        {
            // The cast unboxes to double, so a stored value boxed as any other numeric type would
            // throw InvalidCastException.
            get => (double)SharedHolderB14.tsjMlQ3dj(this, ShadowOpacityProperty, SharedHolderB14.Instance);

            set => SlotHolder134.tsjMlQ3dj(this, ShadowOpacityProperty, value, SlotHolder134.Instance);
        }

        public Color ShadowColor
        {
            get => (Color)SharedHolderB14.tsjMlQ3dj(this, ShadowColorProperty, SharedHolderB14.Instance);

            set => SlotHolder134.tsjMlQ3dj(this, ShadowColorProperty, value, SlotHolder134.Instance);
        }

        /// <summary>
        /// Makes the same two calls as the static constructor, once per instance.
        /// </summary>
        public ShadowBorder()
        {
            InitializeComponents();
            InitializeResources();
        }

        static ShadowBorder()
        {
            // Runs before every string lookup below.
            InitializeComponents();
            InitializeResources();
            // Must stay before the ShadowColorProperty assignment, because an unassigned static
            // Color still holds default(Color), all four channels 0, and that would become the
            // shadow color default.
            DefaultColor = (Color)SharedHolderB43.tsjMlQ3dj((string)LookupResource(12328), SharedHolderB43.Instance);
            // ShowShadow starts as true.
            ShowShadowProperty = SharedHolderB20.tsjMlQ3dj(Resources2.StringTable.L3hoFlcqP6(12346), SharedHolderA89.tsjMlQ3dj(typeof(bool).TypeHandle, SharedHolderA89.Instance), SharedHolderA89.tsjMlQ3dj(typeof(ShadowBorder).TypeHandle, SharedHolderA89.Instance), new PropertyMetadata(true), SharedHolderB20.Instance);
            // default(CornerRadius) gives 0 for all four corners.
            CornerRadiusProperty = SharedHolderB20.tsjMlQ3dj(Resources2.StringTable.L3hoFlcqP6(12370), SharedHolderA89.tsjMlQ3dj(typeof(CornerRadius).TypeHandle, SharedHolderA89.Instance), SharedHolderA89.tsjMlQ3dj(typeof(ShadowBorder).TypeHandle, SharedHolderA89.Instance), new PropertyMetadata(default(CornerRadius)), SharedHolderB20.Instance);
            // ShadowOpacity starts at 0.1.
            ShadowOpacityProperty = SharedHolderB20.tsjMlQ3dj((string)LookupResource(12398), SharedHolderA89.tsjMlQ3dj(typeof(double).TypeHandle, SharedHolderA89.Instance), SharedHolderA89.tsjMlQ3dj(typeof(ShadowBorder).TypeHandle, SharedHolderA89.Instance), new PropertyMetadata(0.1), SharedHolderB20.Instance);
            ShadowColorProperty = SharedHolderB20.tsjMlQ3dj(Resources2.StringTable.L3hoFlcqP6(12428), SharedHolderA89.tsjMlQ3dj(typeof(Color).TypeHandle, SharedHolderA89.Instance), SharedHolderA89.tsjMlQ3dj(typeof(ShadowBorder).TypeHandle, SharedHolderA89.Instance), new PropertyMetadata(DefaultColor), SharedHolderB20.Instance);
        }

        internal static void InitializeComponents()
        {
            Resources2.StringTable.w65ov7siki();
        }

        internal static void InitializeResources()
        {
            global::App.Sample.StartupCoordinator.Run();
        }

        /// <summary>
        /// Same forwarding as in RecommendButton: the id goes to L3hoFlcqP6 and the result returns
        /// as object.
        /// </summary>
        internal static object LookupResource(int id)
        {
            return Resources2.StringTable.L3hoFlcqP6(id);
        }
    }
}
