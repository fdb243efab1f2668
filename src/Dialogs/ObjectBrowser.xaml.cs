/*
 * Dialog that lets the user pick an accessible object, edit its properties, and confirm them after
 * validation. Properties arrive by two paths. The Browse button opens a ShowableBrowser over the
 * first window that matches the WindowBinding filters. The object selector handlers hide this
 * dialog during an on-screen pick, allow only objects in windows that match the same filters, and
 * show the dialog again when picking ends. Both paths end in LoadObject, which replaces the
 * property list of ObjectBinding. The caller must set WindowBinding and ObjectBinding (the
 * DataContext) before these handlers run, since the constructor leaves ObjectBinding null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BelveNex.Accessibility;
using BelveNex.Accessibility.Bindings;

namespace BelveNex.Accessibility.UI.Dialogs
{
    using R = Resources.Accessibility.UI.R;

    public partial class ObjectBrowser : Window
    {
        /// <summary>
        /// Both events start with empty handlers, so they can be raised without a null check.
        /// </summary>
        public event OnObjectSelectionStarted SelectionStarted = (object sender, ObjectSelectionStartedEventArgs e) => { };
        public event OnObjectSelectionEnded SelectionEnded = (object sender, ObjectSelectionEndedEventArgs e) => { };

        private WindowPropertySetBinding _WindowBinding;
        public WindowPropertySetBinding WindowBinding { get { return _WindowBinding; } set { _WindowBinding = value; } }
		/// <summary>
		/// Stored in DataContext, so assigning it rebinds the XAML view; the getter's cast throws
		/// if DataContext holds some other non-null type.
		/// </summary>
		public ObjectPropertySetBinding ObjectBinding { get { return (ObjectPropertySetBinding)DataContext; } set { DataContext = value; } }
        private List<IntPtr> _SupportedWindows;
        private List<IntPtr> SupportedWindows { get { return _SupportedWindows; } set { _SupportedWindows = value; } }

        public ObjectBrowser()
        {
            InitializeComponent();
            // Engine is initialized here, before any handler calls FindWindows or
            // FromWindowHandle.
            Engine.Initialize();

            ObjectBinding = null;
            SupportedWindows = new List<IntPtr>();
            // The window style is changed on Loaded because that change needs the native window
            // handle.
            this.Loaded += ObjectBrowserWindow_Loaded;
        }

        /// <summary>
        /// Both handlers clear any error tooltip and error style left by a failed Validate.
        /// </summary>
        private void DataGrid_LostFocus(object sender, RoutedEventArgs e) { ClearPlainValidation(dgProperties); }
        private void DataGrid_CellEditEnding(object sender, DataGridCellEditEndingEventArgs e) { ClearPlainValidation(dgProperties); }

        /// <summary>
        /// Stops at the first enabled property whose value is null or whitespace and names it in
        /// the error; if no property is enabled, it fails with the enable-at-least-one message.
        /// Example: with three properties where only the second is enabled and its value is "  ",
        /// the invalid-value error appears for the second.
        /// </summary>
        public bool Validate()
        {
            bool anyEnabled = false;
            foreach (ObjectPropertyBinding op in ObjectBinding.ObjectProperties)
            {
                if (op.IsEnabled)
                {
                    anyEnabled = true;
                    if (!Validate(dgProperties, !String.IsNullOrWhiteSpace(op.Value), String.Format(R.SpecifyValidPropertyValue_f, op.Name)))
                        return false;
                }
            }

            return Validate(dgProperties, anyEnabled, R.SpecifyEnableAtLeastOneProperty);
        }

        /// <summary>
        /// On failure, gives the control the ControlHasError style, shows the message in a tooltip
        /// below it, focuses it and returns false; on success it changes nothing.
        /// </summary>
        private bool Validate(Control control, bool validationPassed, string errorMessage)
        {
            if (validationPassed == true)
                return true;

            // The control is scrolled into view and laid out first, so the tooltip opens at its
            // current position.
            control.BringIntoView();
            control.UpdateLayout();

            control.Style = (Style)FindResource("ControlHasError");

            // Assumes that any existing ToolTip is a ToolTip object; if the tooltip were a plain
            // string, this cast would throw.
            ToolTip toolTip = (ToolTip)control.ToolTip;
            if (toolTip == null)
                control.ToolTip = (toolTip = new ToolTip());

            toolTip.Content = errorMessage;
            toolTip.PlacementTarget = control;
            toolTip.Placement = System.Windows.Controls.Primitives.PlacementMode.Bottom;
            toolTip.VerticalAlignment = VerticalAlignment.Bottom;
            toolTip.Visibility = Visibility.Visible;
            toolTip.IsOpen = true;

            control.Focus();
            return false;
        }

        public void ClearPlainValidation(Control control) {
            var toolTip = (ToolTip)control.ToolTip;

            if (toolTip != null)
            {
                toolTip.Visibility = Visibility.Hidden;
                toolTip.IsOpen = false;
            }

            // Setting Style to null removes the error style and also any other style set directly
            // on the control.
            control.Style = null;   
        }

        private void LoadObject(INode node)
        {
            // A null node leaves the current properties as they are.
            if (node == null)
                return;

            // The list is cleared before adding, so afterwards it holds only the new node's
            // properties.
            ObjectBinding.ObjectProperties.Clear();
            foreach (var prop in node.Properties)
                ObjectBinding.ObjectProperties.Add(new ObjectPropertyBinding(prop.Name, prop.Value, prop.IsEnabled));
        }

        private void OpenObjectBrowser()
        {
            // Each filter value is passed only when its IsFilteredBy flag is set, otherwise null.
            var windows = Engine.FindWindows(WindowBinding.IsFilteredByWindowTitle ? WindowBinding.WindowTitle : null,
                                             WindowBinding.IsFilteredByWindowClass ? WindowBinding.WindowClass : null,
                                             WindowBinding.IsFilteredByWindowHandle ? WindowBinding.WindowHandle : null);

            if (windows.Count < 1)
            {
                MessageBox.Show(R.ObjectBrowserNoMatchingWindows, R.NoMatches);
                return;
            }

            IWindow window;
            try
            {
                // Only the first match is used; any exception while creating the window shows an
                // error and ends the browse.
                window = Engine.FromWindowHandle(windows[0]);
            }
            catch
            {
                MessageBox.Show(R.ErrorCreatingIWindow, R.NoMatches);
                return;
            }

            var nodeBrowser = new ShowableBrowser() { Owner = Window.GetWindow(this), SelectedShowable = window };
            // Properties load only when the browser returns true and a node is selected.
            if (nodeBrowser.ShowDialog() == true)
            {
                var selectedNode = nodeBrowser.SelectedNode;
                if (selectedNode != null)
                    LoadObject(selectedNode);
            }
        }

        private void SetWindowVisibility(bool show)
        {
            var handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            // The handle is zero before the window has a native handle, and then nothing is done.
            if (handle != IntPtr.Zero)
            {
                WinApi.ShowWindow(handle, show ? WinApi.SW.SHOW : WinApi.SW.HIDE);
                // Bringing the window to the foreground returns focus to the dialog after a pick.
                if (show)
                    WinApi.SetForegroundWindow(handle);
            }
        }

        private void ObjectSelector_SelectionStarted(object sender, ObjectSelectionStartedEventArgs args)
        {
            // The dialog is hidden so the user can pick objects that lie beneath it.
            SetWindowVisibility(false);
            SelectionStarted(this, new ObjectSelectionStartedEventArgs());
            System.Diagnostics.Debug.WriteLine(WindowBinding.WindowTitle + " <> " + WindowBinding.IsFilteredByWindowTitle);
            // The allowed windows are rebuilt from the current filters at the start of each pick;
            // if the search throws, the list stays empty and no object can be selected.
            SupportedWindows.Clear();
            try
            {
                SupportedWindows.AddRange(Engine.FindWindows(WindowBinding.IsFilteredByWindowTitle ? WindowBinding.WindowTitle : null,
                                                             WindowBinding.IsFilteredByWindowClass ? WindowBinding.WindowClass : null,
                                                             WindowBinding.IsFilteredByWindowHandle ? WindowBinding.WindowHandle : null));
            }
            catch { }
        }

        private void ObjectSelector_SelectionEnded(object sender, ObjectSelectionEndedEventArgs args)
        {
            SetWindowVisibility(true);
            // The result is forwarded to this dialog's own subscribers before the properties are
            // loaded.
            SelectionEnded(this, new ObjectSelectionEndedEventArgs() { Selected = args.Selected });

            if (args.Selected != null)
                LoadObject(args.Selected);
        }

        private void ObjectSelector_SelectionChanged(object sender, ObjectSelectionChangedEventArgs args)
        {
            // The default is not selectable; an object qualifies only when its window's handle is
            // in SupportedWindows.
            args.IsSelectable = false;
            if (args.Selected != null)
                args.IsSelectable = SupportedWindows.Any(w => w == args.Selected.Window.Handle);
        }

        private void ObjectBrowserWindow_Loaded(object sender, RoutedEventArgs e)
        {
            var handle = new System.Windows.Interop.WindowInteropHelper(this).Handle;
            // Clears the minimize and maximize bits in the window style, so the window no longer
            // has those boxes.
            uint dwStyle = (uint)WinApi.GetWindowLong(handle, (int)WinApi.GWL.STYLE);
            WinApi.SetWindowLong(handle, WinApi.GWL.STYLE, dwStyle & ~((uint)WinApi.WS.MINIMIZEBOX) & ~((uint)WinApi.WS.MAXIMIZEBOX));
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            if (Validate() == true)
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // DialogResult is left unset, so ShowDialog returns false.
            this.Close();
        }

        private void Browse_Click(object sender, RoutedEventArgs e)
        {
            OpenObjectBrowser();
        }
    }
}
