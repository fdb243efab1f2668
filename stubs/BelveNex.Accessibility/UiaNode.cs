// Stand-in for the product's accessibility engine (BelveNex.Accessibility), which is not to be had here.
// Its nodes are UI Automation elements, seen through the control view.
using System;
using System.Collections.Generic;
using System.Windows.Automation;

namespace BelveNex.Accessibility
{
    public class UiaNode : INode, ISelectable
    {
        private readonly IWindow mWindow;

        public UiaNode(AutomationElement element, IWindow window)
        {
            Element = element;
            mWindow = window;
        }

        protected AutomationElement Element { get; private set; }

        public IEnumerable<AccessibleProperty> Properties
        {
            get
            {
                var current = Element.Current;
                yield return Property("Name", current.Name);
                yield return Property("AutomationId", current.AutomationId);
                yield return Property("ClassName", current.ClassName);
                yield return Property("ControlType", current.ControlType.ProgrammaticName);
            }
        }

        public IEnumerable<INode> Children
        {
            get
            {
                var walker = TreeWalker.ControlViewWalker;
                for (var child = walker.GetFirstChild(Element); child != null; child = walker.GetNextSibling(child))
                    yield return new UiaNode(child, Window);
            }
        }

        public virtual INode Parent
        {
            get
            {
                var parent = TreeWalker.ControlViewWalker.GetParent(Element);
                if (parent == null || parent == ((UiaNode)Window).Element)
                    return Window;

                return new UiaNode(parent, Window);
            }
        }

        public BoundingRect BoundingRectangle
        {
            get
            {
                var r = Element.Current.BoundingRectangle;
                if (r.IsEmpty) return null;

                return new BoundingRect { Left = (int)r.Left, Top = (int)r.Top, Right = (int)r.Right, Bottom = (int)r.Bottom };
            }
        }

        public virtual IWindow Window
        {
            get { return mWindow; }
        }

        public override string ToString()
        {
            return string.Format("{0} \"{1}\"", Element.Current.LocalizedControlType, Element.Current.Name);
        }

        public void Dispose()
        {
            // UI Automation elements hold nothing to release.
        }

        private static AccessibleProperty Property(string name, string value)
        {
            return new AccessibleProperty(name, value, !string.IsNullOrEmpty(value));
        }
    }

    public class UiaWindow : UiaNode, IWindow
    {
        public UiaWindow(AutomationElement element) : base(element, null)
        {
        }

        public IntPtr Handle
        {
            get { return new IntPtr(Element.Current.NativeWindowHandle); }
        }

        public override INode Parent
        {
            get { return null; }
        }

        public override IWindow Window
        {
            get { return this; }
        }

        public INode GetAtScreenCoords(int x, int y)
        {
            var element = AutomationElement.FromPoint(new System.Windows.Point(x, y));
            return element == Element ? (INode)this : new UiaNode(element, this);
        }
    }
}
