// Stand-in for the product's accessibility engine (BelveNex.Accessibility), which is not to be had here.
using System;
using System.Collections.Generic;

namespace BelveNex.Accessibility
{
    /// <summary>
    /// An accessible object. ToString gives its label in a tree.
    /// </summary>
    public interface INode : IDisposable
    {
        IEnumerable<AccessibleProperty> Properties { get; }
        IEnumerable<INode> Children { get; }
        INode Parent { get; }
        BoundingRect BoundingRectangle { get; }
        IWindow Window { get; }
    }

    public interface IShowable : INode
    {
    }

    public interface ISelectable
    {
    }

    /// <summary>
    /// A top-level window: the root node of its own tree.
    /// </summary>
    public interface IWindow : IShowable
    {
        IntPtr Handle { get; }
        INode GetAtScreenCoords(int x, int y);
    }
}
