// Stand-in for Odin Inspector (Sirenix.OdinInspector): editor attributes only, with no behaviour.
using System;

namespace Sirenix.OdinInspector
{
    public enum ButtonSizes { Small, Medium, Large, Gigantic }

    [AttributeUsage(AttributeTargets.All)] public sealed class DisplayAsStringAttribute : Attribute { }
    /// <summary>
    /// Constructor arguments are dropped here. Odin's attributes keep the names and sizes for the
    /// inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)] public sealed class ButtonAttribute : Attribute { public ButtonAttribute(ButtonSizes size) { } public ButtonAttribute(string name, ButtonSizes size) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class GUIColorAttribute : Attribute { public GUIColorAttribute(float r, float g, float b, float a = 1f) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class ValueDropdownAttribute : Attribute { public ValueDropdownAttribute(string memberName) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class HideIfAttribute : Attribute { public HideIfAttribute(string memberName) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class ShowIfAttribute : Attribute { public ShowIfAttribute(string memberName, bool animate = true) { } }
    [AttributeUsage(AttributeTargets.All)] public sealed class BoxGroupAttribute : Attribute { public BoxGroupAttribute(string group = "") { } }
}
