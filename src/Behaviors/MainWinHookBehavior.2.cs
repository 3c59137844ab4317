/*
 * Keeps a window from closing through Alt+F4 and makes it maximize onto the working area of its
 * monitor instead of the full screen. OnAttached wires keyboard handlers on the window and then
 * waits for SourceInitialized, because the Win32 handle needed by HwndSource.FromHwnd only exists
 * from that point. The hook added there sees every message sent to the window and rewrites the
 * maximized size and position when WM_GETMINMAXINFO arrives.
 */
using System;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using TS.MvvmLight.Interactivity;
using AlnoTra.Helper;
using static AlnoTra.Helper.Win32Helper;

namespace AlnoTra.Behaviors
{
    public class MainWinHookBehavior : Behavior<Window>
    {
        protected override void OnAttached()
        {
            AssociatedObject.AddHandler(Keyboard.KeyDownEvent, new KeyEventHandler(OnPreviewKeyEvent));
            AssociatedObject.AddHandler(Keyboard.KeyUpEvent, new KeyEventHandler(OnPreviewKeyEvent));
            AssociatedObject.AddHandler(Keyboard.PreviewKeyDownEvent, new KeyEventHandler(OnPreviewKeyEvent));
            AssociatedObject.AddHandler(Keyboard.PreviewKeyUpEvent, new KeyEventHandler(OnPreviewKeyEvent));
            AssociatedObject.SourceInitialized += OnSourceInitialized;
        }
        /// <summary>
        /// 【禁止alt+F4】
        /// </summary>
        private void OnPreviewKeyEvent(object sender, KeyEventArgs e)
        {
            // With Alt held, F4 arrives as Key.System with the real key in SystemKey. Modifiers
            // must equal Alt exactly, so Ctrl+Alt+F4 is not stopped. Marking the event handled
            // keeps the key press from closing the window.
            if ((e.SystemKey == Key.F4) && Keyboard.Modifiers == ModifierKeys.Alt)
            {
                e.Handled = true;
            }
        }

        private void OnSourceInitialized(object sender, EventArgs e)
        {
            var source = HwndSource.FromHwnd(new WindowInteropHelper(AssociatedObject).Handle);
            if (source != null)
                source.AddHook(OnHwndProc);
        }


        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        private IntPtr OnHwndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            try
            {
                // 36 is WM_GETMINMAXINFO, sent before the window is sized or maximized. handled is
                // left false, so the message still goes on to other handlers.
                if (msg == 36)
                {
                    WmGetMinMaxInfo(hwnd, lParam);
                }
            }
            catch
            {
            }
            return IntPtr.Zero;
        }

        private static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            if (hwnd != IntPtr.Zero && lParam != IntPtr.Zero)
            {
                MINMAXINFO mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));
                var intPtr = Win32Helper.MonitorFromWindow(hwnd, (uint)MonitorOptions.MONITOR_DEFAULTTONEAREST);
                if (intPtr != IntPtr.Zero)
                {
                    MONITORINFO monitorInfo = new MONITORINFO();
                    Win32Helper.GetMonitorInfo(intPtr, monitorInfo);
                    RECT rectMonitor = monitorInfo.rcMonitor;
                    RECT rectWork = monitorInfo.rcWork;
                    // Position is relative to the monitor's top-left corner and size is the work
                    // area. Example: a monitor spanning 0,0–1920,1080 with a 40-pixel taskbar at
                    // the bottom has work area 0,0–1920,1040, giving position (0,0) and size
                    // 1920×1040.
                    mmi.ptMaxPosition.x = rectWork.left - rectMonitor.left;
                    mmi.ptMaxPosition.y = rectWork.top - rectMonitor.top;
                    mmi.ptMaxSize.x = rectWork.right - rectWork.left;
                    mmi.ptMaxSize.y = rectWork.bottom - rectWork.top;
                }
                // Writes the edited struct back into the buffer Windows passed in. When no monitor
                // is found, the values read at the start are written back unchanged.
                Marshal.StructureToPtr(mmi, lParam, true);
            }
        }
    }
}
