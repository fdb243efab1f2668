/*
 * Defines the delegates and argument types for an object-selection gesture. The changed arguments
 * carry the node under the cursor and let handlers choose what becomes selected.
 */
using System;
using System.Collections.Generic;

namespace BelveNex.Accessibility.UI
{
    public delegate void OnObjectSelectionStarted(object sender, ObjectSelectionStartedEventArgs e);
    public delegate void OnObjectSelectionChanged(object sender, ObjectSelectionChangedEventArgs e);
    public delegate void OnObjectSelectionEnded(object sender, ObjectSelectionEndedEventArgs e);

    public class ObjectSelectionChangedEventArgs : EventArgs
    {
        public ObjectSelectionChangedEventArgs(INode node)
        {
            Selected = null;
            UnderCursor = node;
        }

        private INode UnderCursor { get; set; }

        public bool IsSelectable { get; set; }
        public INode Selected { get; set; }

        /// <summary>
        /// Lazily yields the node under the cursor, then each Parent up to the root. It is empty
        /// when no node was given and is rebuilt on every enumeration.
        /// </summary>
        public IEnumerable<INode> SelectionChain
        {
            get
            {
                var node = UnderCursor;
                while (node != null)
                {
                    yield return node;

                    node = node.Parent;
                }
            }
        }
    }

    public class ObjectSelectionEndedEventArgs : EventArgs
    {
        public INode Selected { get; set; }
    }

    public class ObjectSelectionStartedEventArgs : EventArgs
    {
    }
}
