/*
 * Lets the user pick a window by pressing on the picker image and dragging across the screen. A
 * press resets the selection state and subscribes to global mouse-hook move and up events. Each
 * move is queued on the dispatcher to find the window under the cursor, raise SelectionChanged and
 * move the coloured highlight. On release the handlers are removed, the highlight is hidden and
 * SelectionEnded reports the last allowed window or null.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Controls;
using System.Windows.Input;
using BelveNex.Accessibility.UI.GlobalHook;

namespace BelveNex.Accessibility.UI.Controls
{
    public partial class WindowSelector : UserControl
    {
        public WindowSelector()
        {
            InitializeComponent();
            // One highlight instance is reused for the control's lifetime, and its own window is
            // excluded from selection in UpdateSelectedWindow.
            mHr = new HighlightRectangle();
        }

        private static WindowProperties GetSelectedWindow(IntPtr hwnd)
        {
            if (hwnd == IntPtr.Zero) return null;

            return new WindowProperties
            {
                Hwnd = hwnd,
                Class = WinApi.GetWindowClass(hwnd),
                Title = WinApi.GetWindowText(hwnd)
            };
        }

        /// <summary>
        /// Climbs the parent chain from hwnd and returns the first window carrying the MDI-child
        /// extended style. If none has it, the root ancestor is returned instead. For example, a
        /// button inside an MDI child yields that child, while a button in an ordinary dialog
        /// yields the dialog itself.
        /// </summary>
        public static IntPtr GetTopVisibleWindow(IntPtr hwnd)
        {
            if (hwnd == IntPtr.Zero) return IntPtr.Zero;

            // cbSize is set once, and the same structure is refilled on each pass of the loop.
            WinApi.WINDOWINFO wi = new WinApi.WINDOWINFO
            {
                cbSize = (uint)Marshal.SizeOf(typeof(WinApi.WINDOWINFO))
            };

            var hwndToCheck = hwnd;
            IntPtr parent;
            do
            {
                WinApi.GetWindowInfo(hwndToCheck, ref wi);

                if ((wi.dwExStyle & (uint)WinApi.WindowStylesEx.WS_EX_MDICHILD) != 0)
                    return hwndToCheck;

                parent = WinApi.GetParent(hwndToCheck);
                hwndToCheck = parent;
            }
            while(parent != IntPtr.Zero);

            return WinApi.GetAncestor(hwnd, WinApi.GA.ROOT);
        }

        private static IntPtr GetWindowAtPosition(int x, int y)
        {
            WinApi.POINT point = new WinApi.POINT(x, y);
            IntPtr hwnd = WinApi.WindowFromPoint(point);
            return GetTopVisibleWindow(hwnd);
        }

        /// <summary>
        /// Returns true only when the cursor has reached a new, non-zero window that is not the
        /// highlight's own. mPreviousWindow is updated in every case, so hovering over one window
        /// raises nothing until the window changes.
        /// </summary>
        private bool UpdateSelectedWindow(int x, int y, bool highlight)
        {
            IntPtr hwnd = GetWindowAtPosition(x, y);

            bool hwndValid = false;
            if (mPreviousWindow != hwnd && hwnd != IntPtr.Zero && !mHr.IsMyHwnd(hwnd))
            {
                WindowProperties wProps = GetSelectedWindow(hwnd);

                WindowSelectionChangedEventArgs args =
                    new WindowSelectionChangedEventArgs {Window = wProps, AllowSelection = true, Handled = false};
                if(SelectionChanged != null)
                    SelectionChanged(this, args);
                // A handler may set AllowSelection to false to veto the window, which leaves the
                // selection null.
                mSelectedWindow = args.AllowSelection ? wProps : null;

                WinApi.RECT rect;
                if (highlight)
                {
                    WinApi.GetWindowRect(hwnd, out rect);
                    // Redraws only when the highlight is hidden or the bounds moved. Hiding first
                    // and then showing applies the new location and colour: red for a vetoed
                    // window, light green otherwise.
                    if (!mHr.IsVisible || !rect.Equals(mOldRect))
                    {
                        mHr.IsVisible = false;
                        mHr.Location = rect;
                        mHr.SetColor(mSelectedWindow == null ? Color.Red : Color.LightGreen);
                        mHr.IsVisible = true;
                        mOldRect = rect;
                    }
                }

                hwndValid = true;
            }

            mPreviousWindow = hwnd;

            return hwndValid;
        }

        private void imgWindowPicker_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Clearing the previous window and rect makes the first move of a new drag raise
            // SelectionChanged and show the highlight, even over the last drag's window.
            mOldRect = new WinApi.RECT();
            mPreviousWindow = IntPtr.Zero;

            mSelectedWindow = null;

            HookManager.MouseMove += HookManager_MouseMove;
            HookManager.MouseUp += HookManager_MouseUp;

            if (SelectionStarted != null)
                SelectionStarted(this, new WindowSelectionStartedEventArgs());
        }

        void HookManager_MouseMove(object sender, GlobalHook.MouseEventArgs e)
        {
            // WndProcHook events fire before HookManager events (which are for some reason asynchronous)
            // Thus we need to wait for things to catch up
            Dispatcher.BeginInvoke(new Action(() => UpdateSelectedWindow(e.X, e.Y, true)), System.Windows.Threading.DispatcherPriority.Background); 
        }

        void HookManager_MouseUp(object sender, GlobalHook.MouseEventArgs e)
        {
            // Unsubscribing first stops further moves being queued after release.
            HookManager.MouseMove -= HookManager_MouseMove;
            HookManager.MouseUp -= HookManager_MouseUp;

            // WndProcHook events fire before HookManager events
            // Thus we need to wait for things to catch up
            Dispatcher.BeginInvoke(new Action(() => { 
                mHr.IsVisible = false;
                if (SelectionEnded != null)
                {
                    // Passing false skips the highlight. Because an unchanged window is ignored,
                    // the reported selection is normally the one set by the last move.
                    UpdateSelectedWindow(e.X, e.Y, false);
                    SelectionEnded(this, new WindowSelectionEndedEventArgs {Window = mSelectedWindow});
                }
            }), System.Windows.Threading.DispatcherPriority.Background);
        }

        #region Window selected event delegates

        public event OnSelectionStarted SelectionStarted;
        public event OnSelectionChanged SelectionChanged;
        public event OnSelectionEnded SelectionEnded;

        #endregion

        #region Data members

        private HighlightRectangle mHr;
        private WinApi.RECT mOldRect;
        private IntPtr mPreviousWindow;
        private WindowProperties mSelectedWindow;
        #endregion
    }
}
