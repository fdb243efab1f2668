using System;
using System.Runtime.InteropServices;

namespace BelveNex.Accessibility.UI.GlobalHook
{
    /// <summary>
    /// Raises the mouse events of the whole desktop through a low-level mouse hook (WH_MOUSE_LL).
    /// The hook is set when the first handler is added and removed with the last.
    /// </summary>
    internal static class HookManager
    {
        private const int WH_MOUSE_LL = 14;
        private const int WM_MOUSEMOVE = 0x0200;
        private const int WM_LBUTTONUP = 0x0202;

        [StructLayout(LayoutKind.Sequential)]
        private struct MSLLHOOKSTRUCT
        {
            public WinApi.POINT pt;
            public uint mouseData;
            public uint flags;
            public uint time;
            public IntPtr dwExtraInfo;
        }

        private delegate IntPtr HookProc(int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll")]
        private static extern IntPtr SetWindowsHookEx(int idHook, HookProc lpfn, IntPtr hMod, uint dwThreadId);

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool UnhookWindowsHookEx(IntPtr hhk);

        [DllImport("user32.dll")]
        private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

        [DllImport("kernel32.dll")]
        private static extern IntPtr GetModuleHandle(string lpModuleName);

        private static MouseEventHandler mMouseMove;
        private static MouseEventHandler mMouseUp;

        // Kept in a field, so that the collector leaves the delegate alive while the hook is set
        private static readonly HookProc mHookProc = MouseHookProc;
        private static IntPtr mHook = IntPtr.Zero;

        public static event MouseEventHandler MouseMove
        {
            add { mMouseMove += value; UpdateHook(); }
            remove { mMouseMove -= value; UpdateHook(); }
        }

        public static event MouseEventHandler MouseUp
        {
            add { mMouseUp += value; UpdateHook(); }
            remove { mMouseUp -= value; UpdateHook(); }
        }

        private static void UpdateHook()
        {
            bool wanted = mMouseMove != null || mMouseUp != null;
            if (wanted && mHook == IntPtr.Zero)
            {
                mHook = SetWindowsHookEx(WH_MOUSE_LL, mHookProc, GetModuleHandle(null), 0);
            }
            else if (!wanted && mHook != IntPtr.Zero)
            {
                UnhookWindowsHookEx(mHook);
                mHook = IntPtr.Zero;
            }
        }

        private static IntPtr MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                var info = (MSLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(MSLLHOOKSTRUCT));
                var handler = wParam.ToInt32() == WM_MOUSEMOVE ? mMouseMove : wParam.ToInt32() == WM_LBUTTONUP ? mMouseUp : null;
                if (handler != null)
                    handler(null, new MouseEventArgs(info.pt.X, info.pt.Y));
            }

            return CallNextHookEx(mHook, nCode, wParam, lParam);
        }
    }
}
