using System;
using System.Collections.Generic;

namespace BelveNex.Accessibility.UI
{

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
