/*
 * Wraps a node for display: the constructor takes the node's ToString text as Label and copies
 * each of its properties into an AccessiblePropertyBinding.
 */
using System.Collections.Generic;

namespace BelveNex.Accessibility.UI.Bindings
{
    class LiveNodeBinding
    {
        public INode Node { get; private set; }
        public List<LiveNodeBinding> Children { get; private set; }
        public List<AccessiblePropertyBinding> Properties { get; private set; }
        public string Label { get; private set; }

        /// <summary>
        /// Creates both lists empty, so Children and Properties are not null even before the public
        /// constructor, which chains here first, fills Properties.
        /// </summary>
        private LiveNodeBinding()
        {
            Node = null;
            Label = null;
            Children = new List<LiveNodeBinding>();
            Properties = new List<AccessiblePropertyBinding>();
        }

        public LiveNodeBinding(INode node) : this()
        {
            Node = node;
            // The node must not be null, because ToString is called on it directly.
            Label = node.ToString();

            foreach (var prop in node.Properties)
                Properties.Add(new AccessiblePropertyBinding(prop));
        }
    }
}
