/*
 * Holds the handle, class name and title of a picked window.
 */
using System;

namespace BelveNex.Accessibility.UI
{
    public class WindowProperties
    {
        public IntPtr Hwnd { get; set; }
        public string Class { get; set; }
        public string Title { get; set; }
    }
}
