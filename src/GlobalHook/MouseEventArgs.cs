using System;

namespace BelveNex.Accessibility.UI.GlobalHook
{
    /// <summary>
    /// A mouse event seen by the global hook, at screen coordinates.
    /// </summary>
    internal class MouseEventArgs : EventArgs
    {
        public MouseEventArgs(int x, int y)
        {
            X = x;
            Y = y;
        }

        public int X { get; private set; }
        public int Y { get; private set; }
    }
}
