using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System;
using System.Drawing;
using BelveNex.Accessibility.UI.GlobalHook;

namespace BelveNex.Accessibility.UI.Controls
{
    /// <summary>
    /// Interaction logic for ObjectSelector.xaml
    /// </summary>
    public partial class ObjectSelector : UserControl
    {
        //Property the user has to set to turn on the engines he likes to use.
        //At the moment all switched on
        AccessibilityEngine supportedEngines;

        public event OnObjectSelectionStarted SelectionStarted;

        public event OnObjectSelectionChanged SelectionChanged;

        public event OnObjectSelectionEnded SelectionEnded;

        public ObjectSelector()
        {
            InitializeComponent();

            //Turn on all engines
            this.SupportedEngines = (AccessibilityEngine)255;

            // Highlight rectangle
            this.HR = new HighlightRectangle();

            this.Loaded += (s, e) =>
            {
                // hook the closing event of the parent window to perform cleanup
                Window.GetWindow(this).Closing += (s1, e1) => CleanUp();
            };
        }

        private void CleanUp()
        {
            if (this.HR != null && this.HR.IsVisible)
            {
                this.HR.IsVisible = false;
            }
        }

        /// <summary>
        /// The engines used to detect objects.
        /// </summary>
        public AccessibilityEngine SupportedEngines
        {
            get { return this.supportedEngines; }
            set { this.supportedEngines = value; }
        }

        private static readonly System.Drawing.Color NonSelectableObjectColor = System.Drawing.Color.Red;
        private static readonly System.Drawing.Color SelectableObjectColor = System.Drawing.Color.LightGreen;

        /// <summary>
        /// Analyzes the object located at the point x/y on the screen. 
        /// Highlights the object on the screen if enableHighlighting is true.
        /// </summary>
        private INode SynchronizeAt(int x, int y, bool enableHighlighting)
        {
            //Determine the window
            IntPtr windowHandle = Engine.WindowHandleAtPoint(x, y);
            if (this.CurrentWindow == null || this.CurrentWindow.Handle != windowHandle)
            {
                //Currently not associated with the window -> associate
                if (this.CurrentWindow != null)
                {
                    this.CurrentWindow.Dispose();
                    this.CurrentWindow = null;
                }

                if (windowHandle != IntPtr.Zero)
                    this.CurrentWindow = Engine.FromWindowHandle(this.SupportedEngines, windowHandle);
            }

            if (this.CurrentWindow != null)
            {
                INode n = this.CurrentWindow.GetAtScreenCoords(x, y);
                //Fire OnObjectSelectionChanged event
                ObjectSelectionChangedEventArgs e = new ObjectSelectionChangedEventArgs(n);
                e.Selected = n;
                e.IsSelectable = false;

                if (this.SelectionChanged != null)
                {
                    this.SelectionChanged(this, e);
                }

                INode newSelectedNode = e.Selected;

                if (enableHighlighting)
                {
                    System.Drawing.Color color = System.Drawing.Color.Red;
                    BoundingRect r = null;
                    //Highlight the object
                    if (newSelectedNode != null)
                    {
                        color = e.IsSelectable ? SelectableObjectColor : NonSelectableObjectColor;
                        r = newSelectedNode.BoundingRectangle;
                    }

                    if (r != null)
                    {
                        this.HR.SetColor(color);
                        this.HR.Location = new WinApi.RECT(r.Left, r.Top, r.Right, r.Bottom);
                        this.HR.IsVisible = true;
                    }
                    else
                    {
                        this.HR.IsVisible = false;
                    }
                }

                if (n != null && (!e.IsSelectable || newSelectedNode != n))
                    n.Dispose();

                return e.IsSelectable ? newSelectedNode : null;
            }
            return null;
        }

        /// <summary>
        /// Rectangle for the highlighting of the selected object.
        /// </summary>
        private HighlightRectangle HR { get; set; }

        /// <summary>
        /// Contains the window where the object has been selected on.
        /// </summary>
        private IWindow CurrentWindow { get; set; }

        private int LastSynchronizeAt { get; set; }

        #region GUI Events
        void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            //Reset current window
            this.CurrentWindow = null;

            //Raise SelectionStarted event
            if (this.SelectionStarted != null)
            {
                ObjectSelectionStartedEventArgs e1 = new ObjectSelectionStartedEventArgs();
                this.SelectionStarted(this, e1);
            }

            // Global mouse hook to control highlight rectangle
            HookManager.MouseUp += new GlobalHook.MouseEventHandler(HookManager_MouseUp);
            HookManager.MouseMove += new GlobalHook.MouseEventHandler(HookManager_MouseMove);
        }

        void HookManager_MouseMove(object sender, GlobalHook.MouseEventArgs e)
        {
            int now = Environment.TickCount;
            if (now - this.LastSynchronizeAt < 100)
                return;

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (Action)delegate()
            {
                try
                {
                    //Synchronize at: try to save performance. If Explorer blocks or object e.g. a big web page is rather complex
                    //much work is required. If mouse buffer queue is full, the OS may start to block...
                    var n = this.SynchronizeAt(e.X, e.Y, true);
                    if (n != null) n.Dispose();
                }
                catch
                {
                    this.HR.IsVisible = false;
                }
                this.LastSynchronizeAt = Environment.TickCount;
            });
        }

        void HookManager_MouseUp(object sender, GlobalHook.MouseEventArgs e)
        {
            HookManager.MouseMove -= new GlobalHook.MouseEventHandler(HookManager_MouseMove);
            HookManager.MouseUp -= new GlobalHook.MouseEventHandler(HookManager_MouseUp);

            //Stop highlighting
            this.HR.IsVisible = false;

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, (Action)delegate()
            {
                this.HR.IsVisible = false;

                //Raise SelectionEnded
                if (this.SelectionEnded != null)
                {
                    INode n = null;
                    try
                    {
                        n = this.SynchronizeAt(e.X, e.Y, false);
                    }
                    catch
                    {
                    }
                    ObjectSelectionEndedEventArgs end = new ObjectSelectionEndedEventArgs();
                    end.Selected = n;
                    this.SelectionEnded(this, end);
                }

                //Explicitly dispose the window to release COM references
                if (this.CurrentWindow != null)
                {
                    this.CurrentWindow.Dispose();
                    this.CurrentWindow = null;
                }
            });
        }
        #endregion


    }
}
