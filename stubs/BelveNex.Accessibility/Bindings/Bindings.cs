// Stand-in for the product's accessibility engine (BelveNex.Accessibility), which is not to be had here.
// The property sets that identify a window and an object, as the dialogs edit them.
using System.Collections.ObjectModel;

namespace BelveNex.Accessibility.Bindings
{
    public class WindowPropertySetBinding
    {
        public string WindowTitle { get; set; }
        public string WindowClass { get; set; }
        public string WindowHandle { get; set; }

        public bool IsFilteredByWindowTitle { get; set; }
        public bool IsFilteredByWindowClass { get; set; }
        public bool IsFilteredByWindowHandle { get; set; }
    }

    public class ObjectPropertySetBinding
    {
        public ObjectPropertySetBinding()
        {
            ObjectProperties = new ObservableCollection<ObjectPropertyBinding>();
        }

        public ObservableCollection<ObjectPropertyBinding> ObjectProperties { get; private set; }
    }

    public class ObjectPropertyBinding
    {
        public ObjectPropertyBinding(string name, string value, bool isEnabled)
        {
            Name = name;
            Value = value;
            IsEnabled = isEnabled;
        }

        public string Name { get; private set; }
        public string Value { get; set; }
        public bool IsEnabled { get; set; }
    }
}
