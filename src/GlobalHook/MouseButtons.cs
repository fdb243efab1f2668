using System;

namespace BelveNex.Accessibility.UI.GlobalHook
{
    /// <summary>
    /// Contains constants defined for the <see cref="MouseButtons"/> enumeration.
    /// </summary>
    [Flags]
    internal enum MouseButtons
    {
        None = 0,
        Left = 0x00100000,
        Right = 0x00200000,
        Middle = 0x00400000,
        XButton1 = 0x00800000,
        XButton2 = 0x01000000,
    }
}
