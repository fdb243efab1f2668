using System;
using System.Linq;
using System.Windows;
using BelveNex.Accessibility.Bindings;
using BelveNex.Accessibility.UI.Dialogs;

namespace BelveNex.Accessibility.UI.Example
{
    /// <summary>
    /// Hosts the selectors and opens the dialogs, as a program that uses the library does.
    /// </summary>
    public partial class MainWindow : Window
    {
        private readonly WindowCursor mCursor = new WindowCursor();
        private WindowProperties mWindow;

        public MainWindow()
        {
            InitializeComponent();
        }

        private void Selection_Started(object sender, EventArgs e)
        {
            mCursor.SetHandCursor();
        }

        private void WindowSelector_SelectionEnded(object sender, WindowSelectionEndedEventArgs e)
        {
            mCursor.SetArrowCursor();
            if (e.Window == null)
                return;

            mWindow = e.Window;
            btnObjectBrowser.IsEnabled = btnShowableBrowser.IsEnabled = true;
            txtResult.Text = string.Format("Window: \"{0}\", class {1}, handle {2}", mWindow.Title, mWindow.Class, mWindow.Hwnd);
        }

        private void ObjectSelector_SelectionChanged(object sender, ObjectSelectionChangedEventArgs e)
        {
            e.IsSelectable = true;
        }

        private void ObjectSelector_SelectionEnded(object sender, ObjectSelectionEndedEventArgs e)
        {
            mCursor.SetArrowCursor();
            txtResult.Text = "Object: " + (e.Selected != null ? e.Selected.ToString() : "none");
        }

        private void ObjectBrowser_Click(object sender, RoutedEventArgs e)
        {
            var browser = new ObjectBrowser
            {
                Owner = this,
                WindowBinding = new WindowPropertySetBinding
                {
                    WindowTitle = mWindow.Title,
                    WindowClass = mWindow.Class,
                    IsFilteredByWindowTitle = true,
                    IsFilteredByWindowClass = true
                },
                ObjectBinding = new ObjectPropertySetBinding()
            };

            if (browser.ShowDialog() == true)
                txtResult.Text = string.Join(Environment.NewLine,
                    browser.ObjectBinding.ObjectProperties.Select(p => string.Format("{0} = {1} ({2})", p.Name, p.Value, p.IsEnabled ? "on" : "off")));
        }

        private void ShowableBrowser_Click(object sender, RoutedEventArgs e)
        {
            var browser = new ShowableBrowser { Owner = this, SelectedShowable = Engine.FromWindowHandle(mWindow.Hwnd) };

            if (browser.ShowDialog() == true)
                txtResult.Text = "Node: " + (browser.SelectedNode != null ? browser.SelectedNode.ToString() : "none");
        }
    }
}
