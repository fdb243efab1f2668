/*
 * Event data with the selected showable and whether to include it.
 */
using System;

namespace BelveNex.Accessibility.UI
{
    public class ShowableSelectedEventArgs : EventArgs
    {
        public IShowable Selected { get; set; }

        public bool IncludeSelected { get; set; }
    }
}
