/*
 * Declares internal handler signatures for keyboard and mouse events.
 */
using System.Windows.Forms;

namespace BelveNex.Accessibility.UI.GlobalHook
{
    internal delegate void KeyEventHandler(object sender, KeyEventArgs e);

    internal delegate void KeyPressEventHandler(object sender, KeyPressEventArgs e);

    /// <summary>
    /// ObjectSelector attaches and detaches its HookManager MouseMove and MouseUp handlers with
    /// this type.
    /// </summary>
    internal delegate void MouseEventHandler(object sender, MouseEventArgs e);
}
