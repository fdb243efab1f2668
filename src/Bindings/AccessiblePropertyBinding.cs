/*
 * Snapshots one property's Name and Value at construction into privately set properties, so later
 * changes to the source are not seen.
 */
namespace BelveNex.Accessibility.UI.Bindings
{
    class AccessiblePropertyBinding
    {
        public string Name { get; private set; }
        public string Value { get; private set; }

        public AccessiblePropertyBinding(AccessibleProperty prop)
        {
            Name = prop.Name;
            Value = prop.Value;
        }
    }
}
