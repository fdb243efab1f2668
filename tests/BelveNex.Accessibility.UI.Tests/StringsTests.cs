using BelveNex.Resources.Accessibility.UI;
using Xunit;

namespace BelveNex.Accessibility.UI.Tests
{
    public class StringsTests
    {
        [Fact]
        public void DialogStrings_LoadFromTheLibrary()
        {
            Assert.False(string.IsNullOrEmpty(R.ObjectBrowserNoMatchingWindows));
            Assert.False(string.IsNullOrEmpty(R.ErrorLoadingNodes));
            Assert.Contains("'name'", string.Format(R.SpecifyValidPropertyValue_f, "name"));
        }
    }
}
