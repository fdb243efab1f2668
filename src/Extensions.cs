/*
 * Finds the TreeViewItem for a data item at any depth. It checks the given generator first, then
 * searches depth-first through each child container's own generator.
 */
using System.Windows.Controls;

namespace BelveNex.Accessibility.UI
{
    public static class Extensions
    {
        public static TreeViewItem ContainerFromItemRecursive(this ItemContainerGenerator root, object item)
        {
            var treeViewItem = root.ContainerFromItem(item) as TreeViewItem;

            if (treeViewItem != null)
                return treeViewItem;

            // Items without a container yet are skipped, so anything under them returns null.
            foreach (var subItem in root.Items)
            {
                treeViewItem = root.ContainerFromItem(subItem) as TreeViewItem;
                var search = treeViewItem != null ? ContainerFromItemRecursive(treeViewItem.ItemContainerGenerator, item) : null;

                if (search != null)
                    return search;
            }

            return null;
        }
    }
}
