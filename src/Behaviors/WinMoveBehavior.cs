/*
 * Lets the user drag a window by holding the left button over the attached element. The element
 * can be the window itself or any element inside it.
 */
using System.Windows;
using System.Windows.Input;

using TS.MvvmLight.Interactivity;

using AlnoTra.Helper;

namespace AlnoTra.Behaviors
{
    public class WinMoveBehavior : Behavior<FrameworkElement>
    {
        protected override void OnAttached()
        {
            AssociatedObject.MouseMove += OnAssociatedObjectMouseMove;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseMove -= OnAssociatedObjectMouseMove;
        }

        private void OnAssociatedObjectMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton != MouseButtonState.Pressed) return;

            try
            {
                // When attached to an inner element, the window is found by walking up the visual
                // tree from the element that raised the event.
                if (!(AssociatedObject is Window window))
                {
                    window = (e.OriginalSource as DependencyObject).FindVisualParent<Window>();
                }

                // DragMove throws if the left button is no longer down, and the catch below
                // swallows that.
                if (window != null)
                    window.DragMove();

            }
            catch
            { }
        }
    }
}
