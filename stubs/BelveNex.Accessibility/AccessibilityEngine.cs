// Stand-in for the product's accessibility engine (BelveNex.Accessibility), which is not to be had here.
using System;

namespace BelveNex.Accessibility
{
    /// <summary>
    /// The engines that can detect objects. The stand-in has UI Automation alone.
    /// </summary>
    [Flags]
    public enum AccessibilityEngine
    {
        UIAutomation = 1
    }
}
