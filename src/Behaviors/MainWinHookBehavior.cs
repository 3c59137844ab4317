/*
 * Customises a WPF window at the Win32 level once it is attached. On every key event, preview and
 * bubbling, it marks Alt+F4 as handled, so that shortcut does nothing. It cannot install its
 * message hook until SourceInitialized, because the window handle exists only then. The hook
 * rewrites WM_GETMINMAXINFO so a maximized window fills the work area of its nearest monitor
 * rather than the whole monitor.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

using TS.MvvmLight.Interactivity;

using AlnoTra.Helper;

namespace AlnoTra.Behaviors
{
    public class MainWinHookBehavior : Behavior<Window>
    {
        private const int WM_GETMINMAXINFO = 0x0024;
        private const int WM_DEVICECHANGE = 0x0219;
        private const int MONITOR_DEFAULTTONEAREST = 0x00000002;

        protected override void OnAttached()
        {
            AssociatedObject.SourceInitialized += OnSourceInitialized;
            AssociatedObject.PreviewKeyDown += OnPreviewKeyEvent;
            AssociatedObject.PreviewKeyUp += OnPreviewKeyEvent;
            AssociatedObject.KeyDown += OnPreviewKeyEvent;
            AssociatedObject.KeyUp += OnPreviewKeyEvent;
        }

        private void OnPreviewKeyEvent(object sender, KeyEventArgs e)
        {
            switch (e)
            {
                // When Alt is held, F4 arrives as Key.System with the real key in SystemKey. The
                // modifier test requires Alt alone, so Ctrl+Alt+F4 is not matched.
                case KeyEventArgs args when (args.SystemKey == Key.F4 && Keyboard.Modifiers == ModifierKeys.Alt):
                    e.Handled = true;
                    break;
            }
        }

        private void OnSourceInitialized(object sender, EventArgs e)
        {
            var hwndSource = HwndSource.FromHwnd(new WindowInteropHelper(AssociatedObject).Handle);

            // With no HwndSource for the handle, no hook is added and maximizing keeps the default
            // size.
            if (hwndSource == null) return;

            hwndSource.AddHook(OnHwndProc);
        }

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        private IntPtr OnHwndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            // Any exception while reading or writing the structure is swallowed here instead of
            // escaping into the window's message processing.
            try
            {
                switch (msg)
                {
                    // Only this message's lParam points to a MINMAXINFO; a device change's points
                    // to a device broadcast header and is left alone.
                    case WM_GETMINMAXINFO:
                        WmGetMinMaxInfo(hwnd, lParam);
                        break;
                }
            }
            catch
            { }

            // The handled flag is left false, so WPF and the default procedure still see the
            // message, now carrying the rewritten MINMAXINFO.
            return IntPtr.Zero;
        }

        private static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            if (hwnd == IntPtr.Zero || lParam == IntPtr.Zero) return;

            var mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));

            // Adjust the maximized size and position to fit the work area of the correct monitor
            var monitor = Win32Helper.MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);

            if (monitor == IntPtr.Zero)
            {
                // With no monitor found, the structure is written back unchanged.
                Marshal.StructureToPtr(mmi, lParam, true);
                return;
            }

            var monitorInfo = new MONITORINFO();

            Win32Helper.GetMonitorInfo(monitor, monitorInfo);

            var rcWorkArea = monitorInfo.rcWork;
            var rcMonitorArea = monitorInfo.rcMonitor;

            // ptMaxPosition is relative to the monitor's origin, hence the work-area-minus-monitor
            // offsets. Example: a 1920×1080 monitor with a 40-pixel taskbar on top has work top 40
            // and monitor top 0, giving position (0, 40) and size 1920×1040.
            mmi.ptMaxPosition.x = Math.Abs(rcWorkArea.left - rcMonitorArea.left);
            mmi.ptMaxPosition.y = Math.Abs(rcWorkArea.top - rcMonitorArea.top);
            mmi.ptMaxSize.x = Math.Abs(rcWorkArea.right - rcWorkArea.left);
            mmi.ptMaxSize.y = Math.Abs(rcWorkArea.bottom - rcWorkArea.top);

            Marshal.StructureToPtr(mmi, lParam, true);
        }
    }
}
