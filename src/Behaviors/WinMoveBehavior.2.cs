/*
 * Lets the user drag a window by holding the left button over the attached element. Each mouse
 * move with the button down finds the owning window and starts a native drag with DragMove.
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
            AssociatedObject.AddHandler(Window.MouseMoveEvent, new MouseEventHandler(OnAssociatedObjectMouseMove));
        }
        protected override void OnDetaching()
        {
            // A new delegate for the same instance method compares equal, so this removes the
            // handler added in OnAttached.
            AssociatedObject.RemoveHandler(Window.MouseMoveEvent, new MouseEventHandler(OnAssociatedObjectMouseMove));
        }

        private void OnAssociatedObjectMouseMove(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // DragMove throws InvalidOperationException if the left button is no longer down;
                // the empty catch absorbs it.
                try
                {
                    Window window;
                    // When the element is not itself a window, the window is looked up from the
                    // event source through FindVisualParent.
                    if ((window = AssociatedObject as Window) == null)
                    { window = e.Source.FindVisualParent<Window>(); }
                    if (window != null)
                    { window.DragMove(); }// DragMove()使窗体移动
                }
                catch
                {
                }
            }
        }

    }
}
