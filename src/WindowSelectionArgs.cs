/*
 * Defines the window-selection delegates and their arguments.
 */
using System;

namespace BelveNex.Accessibility.UI
{
    public delegate void OnSelectionStarted(object sender, WindowSelectionStartedEventArgs e);
    public delegate void OnSelectionChanged(object sender, WindowSelectionChangedEventArgs e);
    public delegate void OnSelectionEnded(object sender, WindowSelectionEndedEventArgs e);

    public class WindowSelectionChangedEventArgs : EventArgs
    {
        public WindowProperties Window { get; set; }
        /// <summary>
        /// WindowSelector sets this to true before raising the event and keeps the window only if
        /// it is still true afterwards.
        /// </summary>
        public bool AllowSelection { get; set; }
        public bool Handled { get; set; }
    }

    public class WindowSelectionEndedEventArgs : EventArgs
    {
        public WindowProperties Window { get; set; }
    }

    public class WindowSelectionStartedEventArgs : EventArgs
    {
    }
}
