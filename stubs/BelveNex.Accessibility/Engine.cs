// Stand-in for the product's accessibility engine (BelveNex.Accessibility), which is not to be had here.
// It hands on to UI Automation.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Automation;

namespace BelveNex.Accessibility
{
    public static class Engine
    {
        public static void Initialize()
        {
        }

        /// <summary>
        /// The top-level window at the screen point, or IntPtr.Zero.
        /// </summary>
        public static IntPtr WindowHandleAtPoint(int x, int y)
        {
            var element = AutomationElement.FromPoint(new Point(x, y));
            var walker = TreeWalker.ControlViewWalker;
            AutomationElement parent;
            while ((parent = walker.GetParent(element)) != null && parent != AutomationElement.RootElement)
                element = parent;

            return new IntPtr(element.Current.NativeWindowHandle);
        }

        public static IWindow FromWindowHandle(IntPtr handle)
        {
            return new UiaWindow(AutomationElement.FromHandle(handle));
        }

        public static IWindow FromWindowHandle(AccessibilityEngine engines, IntPtr handle)
        {
            return (engines & AccessibilityEngine.UIAutomation) != 0 ? FromWindowHandle(handle) : null;
        }

        /// <summary>
        /// The top-level windows that match every filter that is not null.
        /// </summary>
        public static List<IntPtr> FindWindows(string title, string className, string handle)
        {
            var windows = new List<IntPtr>();
            foreach (AutomationElement element in AutomationElement.RootElement.FindAll(TreeScope.Children, Condition.TrueCondition))
            {
                var hwnd = new IntPtr(element.Current.NativeWindowHandle);
                if ((title == null || title == element.Current.Name) &&
                    (className == null || className == element.Current.ClassName) &&
                    (handle == null || handle == hwnd.ToString()))
                    windows.Add(hwnd);
            }

            return windows;
        }
    }
}
