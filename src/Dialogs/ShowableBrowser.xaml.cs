/*
 * Runs a modal dialog that loads the node tree under a given showable on a background worker, lets
 * the user pick a selectable node, and hands that node back through SelectedNode. Callers set
 * SelectedShowable and IncludeShowable before the window loads. The Loaded handler then builds a
 * NodeBrowserWindowBinding as DataContext and fills the tree off the UI thread. Closing cancels
 * any running load and disposes every loaded node except the showable and the chosen node. A
 * selection handler keeps non-selectable items from staying selected.
 */
using BelveNex.Accessibility.UI.Bindings;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Markup;
using BelveNex.Resources.Accessibility.UI;

namespace BelveNex.Accessibility.UI.Dialogs
{
    /// <summary>
    /// Interaction logic for ShowableBrowser.xaml
    /// </summary>
    public partial class ShowableBrowser : Window
    {
        public ShowableBrowser()
        {
            InitializeComponent();

            SelectedNode = null;
            SelectedShowable = null;
            this.Binding = null;
            this.IsClosing = false;

            // WorkerSupportsCancellation must be true, or the CancelAsync call in the Closing
            // handler throws InvalidOperationException.
            this.Worker = new BackgroundWorker
            {
                WorkerSupportsCancellation = true
            };

            this.Loaded += MainWindow_Loaded;
            this.Closing += NodeBrowser_Closing;
        }

        /// <summary>
        /// Set by the Closing handler and read by the worker's completion handler, which then
        /// disposes the loaded tree instead of publishing it.
        /// </summary>
        private bool IsClosing { get; set; }
        private BackgroundWorker Worker { get; set; }

        public IShowable SelectedShowable { get; set; }
        public bool IncludeShowable { get; set; }
        /// <summary>
        /// Set only by OK_Click to the chosen node, or cleared by Cancel_Click and by a reload;
        /// callers read it after the dialog closes.
        /// </summary>
        public INode SelectedNode { get; private set; }

        /// <summary>
        /// The getter casts, so a DataContext of any other type throws here.
        /// </summary>
        private NodeBrowserWindowBinding Binding
        {
            get { return (NodeBrowserWindowBinding)DataContext; }
            set { DataContext = value; }
        }

        /// <summary>
        /// Null when the properties grid has no DataContext or it is not a LiveNodeBinding.
        /// </summary>
        private LiveNodeBinding SelectedNodeBinding
        {
            get { return dgProperties.DataContext as LiveNodeBinding; }
        }

        private void NodeBrowser_Closing(object sender, CancelEventArgs e)
        {
            IsClosing = true;

            // This only requests cancellation; the loading loop notices it at its next child.
            if (Worker.IsBusy)
                Worker.CancelAsync();

            if (Binding != null && Binding.Root != null)
            {
                Debug.WriteLine("Purging unused nodes");
                // The showable and the chosen node are kept alive because they belong to the
                // caller; every other node in the published tree is disposed.
                PurgeTreeNode(Binding.Root, SelectedShowable, SelectedNode);
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            SelectedNode = null;

            DialogResult = false;
            Close();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            // The result comes from the properties grid's binding, not directly from the tree
            // view's selected item.
            SelectedNode = (this.SelectedNodeBinding != null) ? this.SelectedNodeBinding.Node : null;

            DialogResult = true;
            Close();
        }

        public void MainWindow_Loaded(object sender, RoutedEventArgs e)
        {
            Engine.Initialize();
            InitializeBindings();
        }

        private void InitializeBindings()
        {
            // On a reload, the previous tree's nodes are disposed, except the showable, before a
            // new binding replaces it.
            if (Binding != null && Binding.Root != null)
            {
                PurgeTreeNode(Binding.Root, SelectedShowable);

                Binding.Root = null;
                SelectedNode = null;
            }

            var binding = new NodeBrowserWindowBinding();
            // The worker lambdas capture this local, so they use the showable that was set when
            // loading began.
            var selectedShowable = SelectedShowable;

            this.Binding = binding;
            binding.IsLoading = false;

            if (selectedShowable != null)
            {
                var root = new LiveNodeBinding(selectedShowable);
                var description = string.Empty;

                if (IncludeShowable)
                {
                    description = " &";
                }

                // For example, a showable that formats as "X" gives "X & " followed by the
                // description when IncludeShowable is true, and "X " followed by it otherwise.
                binding.WindowDescription = string.Format("{0}{1} {2}", SelectedShowable, description, R.ShowableDescription);

                // The tree is built under a root that is not yet attached to the binding, so the
                // UI never shows a half-loaded tree. With IncludeShowable, the showable appears
                // once more as the root's only child, with its own children loaded beneath it.
                Worker.DoWork += (s, args) =>
                {
                    binding.IsLoading = true;

                    var worker = (BackgroundWorker)s;

                    try
                    {
                        if (IncludeShowable)
                        {
                            var includedNode = new LiveNodeBinding(selectedShowable);

                            root.Children.Add(includedNode);
                            LoadTreeNode(includedNode, selectedShowable, worker);
                        }
                        else
                        {
                            LoadTreeNode(root, selectedShowable, worker);
                        }

                        // Marking the run as cancelled tells the completion handler that the tree
                        // is incomplete.
                        if (worker.CancellationPending)
                        {
                            args.Cancel = true;
                            return;
                        }
                    }
                    finally
                    {
                        // IsLoading is reset even when loading throws; the exception then reaches
                        // the completion handler as args.Error.
                        binding.IsLoading = false;
                    }
                };

                Worker.RunWorkerCompleted += (s, args) =>
                {
                    // After an error, or when the window is closing, the partial tree is disposed,
                    // keeping only the showable.
                    if (args.Error != null || IsClosing)
                        PurgeTreeNode(root, SelectedShowable);

                    if (!IsClosing)
                    {
                        if (args.Error != null)
                        {
                            MessageBox.Show(R.ErrorLoadingNodes, R.Error, MessageBoxButton.OK, MessageBoxImage.Error);
                        }
                        else
                        {
                            // Only a successful load with the window still open publishes the
                            // tree.
                            binding.Root = root;
                        }
                    }
                };

                Worker.RunWorkerAsync();
            }
            else
            {
                // Without a showable nothing is loaded, and the dialog blocks selection.
                binding.WindowDescription = "Invalid selection";
                binding.IsSelectionAllowed = false;
            }
        }

        /// <summary>
        /// Walks depth-first and disposes children before their parent. A node survives only if it
        /// equals a non-null entry in keep, so passing a null SelectedNode keeps nothing extra.
        /// </summary>
        private void PurgeTreeNode(LiveNodeBinding binding, params INode[] keep)
        {
            foreach (var child in binding.Children)
                PurgeTreeNode(child, keep);

            if (keep.FirstOrDefault(node => node != null && node.Equals(binding.Node)) == null)
                binding.Node.Dispose();
        }

        /// <summary>
        /// Each child's binding is added to its parent before the child's own subtree is loaded, so
        /// the tree grows depth-first.
        /// </summary>
        private void LoadTreeNode(LiveNodeBinding binding, INode node, BackgroundWorker worker)
        {
            foreach (var childNode in node.Children)
            {
                System.Windows.Forms.Application.DoEvents();

                // The child found here has no binding yet, so it is disposed directly and its
                // remaining siblings are skipped. Each enclosing level then hits the same check at
                // its next child and disposes that child too.
                if (worker.CancellationPending)
                {
                    childNode.Dispose();
                    break;
                }

                var childBinding = new LiveNodeBinding(childNode);

                binding.Children.Add(childBinding);
                LoadTreeNode(childBinding, childNode, worker);
            }
        }

        /// <summary>
        /// When the user selects a non-selectable node, selection moves back to the previous item
        /// if that item was selectable; otherwise the new item is just deselected.
        /// </summary>
        private void tvObjects_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            if (e.NewValue != null)
            {
                var newSelectedItemNode = e.NewValue as LiveNodeBinding;
                if (newSelectedItemNode != null && (!(newSelectedItemNode.Node is ISelectable)))
                {
                    var oldSelectedItemNode = e.OldValue as LiveNodeBinding;
                    if (oldSelectedItemNode != null && oldSelectedItemNode.Node is ISelectable)
                    {
                        // A nested item's container belongs to its parent's generator, so a plain
                        // ContainerFromItem call on the root would miss it.
                        var tvi = tvObjects.ItemContainerGenerator.ContainerFromItemRecursive(e.OldValue);
                        if (tvi != null)
                        {
                            tvi.IsSelected = true;
                        }
                    }
                    else
                    {
                        var tvi = tvObjects.ItemContainerGenerator.ContainerFromItemRecursive(e.NewValue);
                        if (tvi != null)
                        {
                            // Have to do some dispatcher stuff to keep the tree view
                            // from collapsing if it's not supposed to expanded
                            var expanded = tvi.IsExpanded;
                            Dispatcher.BeginInvoke(
                                new Action(() =>
                                {
                                    tvi.IsSelected = false;

                                    if (!expanded)
                                    {
                                        tvi.IsExpanded = true;
                                    }
                                }), null);
                            if (!expanded)
                            {
                                // The collapse is posted from a task, so it is queued after the
                                // select-and-expand call posted just above, and the item ends up
                                // collapsed again.
                                Task.Factory.StartNew(new Action(() =>
                                {
                                    Dispatcher.BeginInvoke(new Action(() =>
                                    {
                                        tvi.IsExpanded = false;
                                    }), null);
                                }));
                            }
                        }
                    }
                }
            }
        }

        class AbortWorkerException : Exception
        {
            public AbortWorkerException()
                : base()
            { }
        }
    }
}
