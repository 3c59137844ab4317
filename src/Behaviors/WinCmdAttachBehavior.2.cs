/*
 * Binds the system minimize, maximize and close commands on a window to handlers that call the
 * matching SystemCommands methods. Any element in the window that raises one of those commands
 * then acts on the window itself.
 */
using System.Windows;
using System.Windows.Input;
using TS.MvvmLight.Interactivity;
using AlnoTra.Behaviors;

namespace AlnoTra.Behaviors
{
    public class WinCmdAttachBehavior : Behavior<Window>
    {
        protected override void OnAttached()
        {
            AssociatedObject.CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, new ExecutedRoutedEventHandler(OnMinimizeWindow)));
            AssociatedObject.CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, new ExecutedRoutedEventHandler(OnMaximizeWindow)));
            AssociatedObject.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, new ExecutedRoutedEventHandler(OnCloseWindow)));
        }
        protected override void OnDetaching()
        {
            // Empties the whole CommandBindings collection, not only the three bindings added in
            // OnAttached.
            AssociatedObject.CommandBindings.Clear();
        }


        private static void OnCloseWindow(object sender, ExecutedRoutedEventArgs e) => SystemCommands.CloseWindow(sender as Window);
        private static void OnMinimizeWindow(object sender, ExecutedRoutedEventArgs e) => SystemCommands.MinimizeWindow(sender as Window);

        private static void OnMaximizeWindow(object sender, ExecutedRoutedEventArgs e)
        {
            // One command toggles the state: a maximized window is restored, and any other state,
            // including minimized, is maximized.
            if ((sender as Window).WindowState == WindowState.Maximized)
            {
                SystemCommands.RestoreWindow(sender as Window);
            }
            else
            {
                SystemCommands.MaximizeWindow(sender as Window);
            }
        }
    }
}
