using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace BelveNex.Accessibility.UI.Tests
{
    public class SelectionChainTests
    {
        // A node of a fixed tree: the engine's nodes need a live desktop.
        private class Node : INode
        {
            public Node(string name, Node parent)
            {
                Name = name;
                Parent = parent;
            }

            public string Name { get; private set; }
            public INode Parent { get; private set; }

            public IEnumerable<AccessibleProperty> Properties { get { return new AccessibleProperty[0]; } }
            public IEnumerable<INode> Children { get { return new INode[0]; } }
            public BoundingRect BoundingRectangle { get { return null; } }
            public IWindow Window { get { return null; } }
            public void Dispose() { }
        }

        [Fact]
        public void SelectionChain_StartsAtTheNodeUnderTheCursorAndEndsAtTheRoot()
        {
            var window = new Node("window", null);
            var pane = new Node("pane", window);
            var button = new Node("button", pane);

            var args = new ObjectSelectionChangedEventArgs(button);

            Assert.Equal(new[] { "button", "pane", "window" }, args.SelectionChain.Cast<Node>().Select(n => n.Name));
        }
    }
}
