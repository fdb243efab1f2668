/*
 * Event data with mouse and window coordinates and the window for an ended position selection.
 */
using System;

namespace BelveNex.Accessibility.UI
{
    public class PositionSelectionEndedEventArgs : EventArgs
    {
        public int MouseX { get; set; }
        public int MouseY { get; set; }

        public int WindowX { get; set; }
        public int WindowY { get; set; }

        public IWindow Window { get; set; }
    }
}
