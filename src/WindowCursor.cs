/*
 * Swaps the current user's system arrow cursor for the hand cursor and back by rewriting the
 * registry cursor scheme and asking the system to reload it.
 */
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace BelveNex.Accessibility.UI
{
    public class WindowCursor
    {
        private const int SPI_SETCURSORS = 0x0057;
        private const int SPIF_UPDATEINIFILE = 0x0001;
        private const int SPIF_SENDCHANGE = 0x0002;

        [DllImport("user32.dll")]
        public static extern bool SystemParametersInfo(uint uiAction, uint uiParam, uint pvParam, uint fWinIni);

        private string ArrowCursor { get; set; }
        private string HandCursor { get; set; }

        /// <summary>
        /// Both paths are read once here, so SetArrowCursor restores the arrow file that was set
        /// when this instance was made.
        /// </summary>
        public WindowCursor()
        {
            IsArrow = true;
            ArrowCursor = GetCursor("Arrow");
            HandCursor = GetCursor("Hand");
        }

        public void SetArrowCursor()
        {
            IsArrow = true;
            SetCursor("Arrow", ArrowCursor);
        }

        public void SetHandCursor()
        {
            IsArrow = false;
            // Writing the hand file under the Arrow name makes the normal pointer show the hand
            // image.
            SetCursor("Arrow", HandCursor);
        }

        public bool IsArrow { get; set; }

        private static string GetCursor(string cursorName)
        {
            var result = Registry.GetValue(@"HKEY_CURRENT_USER\Control Panel\Cursors\", cursorName, null);

            return result != null ? result.ToString() : string.Empty;
        }

        private static void SetCursor(string cursorName, string cursorPath)
        {
            // An empty path, as when the registry value was missing, leaves the cursor unchanged.
            if (string.IsNullOrWhiteSpace(cursorName) || string.IsNullOrWhiteSpace(cursorPath)) return;

            Registry.SetValue(@"HKEY_CURRENT_USER\Control Panel\Cursors\", cursorName, cursorPath);
            SystemParametersInfo(SPI_SETCURSORS, 0, 0, SPIF_UPDATEINIFILE | SPIF_SENDCHANGE);
        }
    }
}
