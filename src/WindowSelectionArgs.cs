using System;

namespace BelveNex.Accessibility.UI
{
    public class WindowSelectionChangedEventArgs : EventArgs
    {
        public WindowProperties Window { get; set; }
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
