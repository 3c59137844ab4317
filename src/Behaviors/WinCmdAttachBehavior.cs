/*
 * Binds the standard SystemCommands close, minimize and maximize routed commands to actions on the
 * window. Controls in custom window chrome can then use those commands to act on the window.
 */
using System.Windows;
using System.Windows.Input;

using TS.MvvmLight.Interactivity;

using AlnoTra.Helper;

namespace AlnoTra.Behaviors
{
    public class WinCmdAttachBehavior : Behavior<Window>
    {
        protected override void OnAttached()
        {
            AssociatedObject.CommandBindings.Add(new CommandBinding(SystemCommands.CloseWindowCommand, OnCloseWindow));
            AssociatedObject.CommandBindings.Add(new CommandBinding(SystemCommands.MinimizeWindowCommand, OnMinimizeWindow));
            AssociatedObject.CommandBindings.Add(new CommandBinding(SystemCommands.MaximizeWindowCommand, OnMaximizeWindow));
        }

        protected override void OnDetaching()
        {
            // Clear removes every command binding on the window, not only the three added in
            // OnAttached.
            AssociatedObject.CommandBindings.Clear();
        }

        private static void OnCloseWindow(object sender, ExecutedRoutedEventArgs e)
        {
           SystemCommands.CloseWindow(sender as Window);
        }

        private static void OnMinimizeWindow(object sender, ExecutedRoutedEventArgs e)
        {
            SystemCommands.MinimizeWindow(sender as Window);
        }

        private static void OnMaximizeWindow(object sender, ExecutedRoutedEventArgs e)
        {
            // The maximize command acts as a toggle: a maximized window is restored, and any other
            // state is maximized. The sender is the window, because the bindings are registered on
            // it.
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
