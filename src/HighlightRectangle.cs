using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BelveNex.Accessibility.UI
{
    /// <summary>
    /// A coloured frame on the screen around Location. Four borderless, topmost windows that take
    /// no focus make its edges, so that the framed area stays free for the mouse.
    /// </summary>
    internal class HighlightRectangle
    {
        private const int Thickness = 3;

        private readonly Edge[] mEdges = { new Edge(), new Edge(), new Edge(), new Edge() };
        private WinApi.RECT mLocation;
        private bool mIsVisible;

        public WinApi.RECT Location
        {
            get { return mLocation; }
            set
            {
                mLocation = value;
                mEdges[0].Bounds = Rectangle.FromLTRB(value.Left - Thickness, value.Top - Thickness, value.Right + Thickness, value.Top);
                mEdges[1].Bounds = Rectangle.FromLTRB(value.Left - Thickness, value.Bottom, value.Right + Thickness, value.Bottom + Thickness);
                mEdges[2].Bounds = Rectangle.FromLTRB(value.Left - Thickness, value.Top, value.Left, value.Bottom);
                mEdges[3].Bounds = Rectangle.FromLTRB(value.Right, value.Top, value.Right + Thickness, value.Bottom);
            }
        }

        public bool IsVisible
        {
            get { return mIsVisible; }
            set
            {
                mIsVisible = value;
                foreach (var edge in mEdges)
                    edge.Visible = value;
            }
        }

        public void SetColor(Color color)
        {
            foreach (var edge in mEdges)
                edge.BackColor = color;
        }

        public bool IsMyHwnd(IntPtr hwnd)
        {
            return mEdges.Any(edge => edge.IsHandleCreated && edge.Handle == hwnd);
        }

        private class Edge : Form
        {
            private const int WS_EX_TOOLWINDOW = 0x00000080;
            private const int WS_EX_NOACTIVATE = 0x08000000;

            public Edge()
            {
                FormBorderStyle = FormBorderStyle.None;
                ShowInTaskbar = false;
                TopMost = true;
                StartPosition = FormStartPosition.Manual;
            }

            protected override bool ShowWithoutActivation
            {
                get { return true; }
            }

            protected override CreateParams CreateParams
            {
                get
                {
                    var createParams = base.CreateParams;
                    createParams.ExStyle |= WS_EX_TOOLWINDOW | WS_EX_NOACTIVATE;
                    return createParams;
                }
            }
        }
    }
}
