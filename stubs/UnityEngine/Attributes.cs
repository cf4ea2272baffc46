// Stand-in of the Unity engine: inspector attributes (they change nothing outside the editor).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    public class ColorUsageAttribute : PropertyAttribute
    {
        public readonly bool showAlpha;
        /// <summary>
        /// Only the showAlpha form is here, while Unity's also takes an hdr flag.
        /// </summary>
        public ColorUsageAttribute(bool showAlpha) { this.showAlpha = showAlpha; }
    }
    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }
}
