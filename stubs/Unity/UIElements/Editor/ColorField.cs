// Stand-in for Unity's API: UnityEditor.UIElements.ColorField; the host sets it as "r,g,b,a" or as described "RGBA(r, g, b, a)".
using System.Globalization;
using UnityEngine;
using UnityEngine.UIElements;

namespace UnityEditor.UIElements
{
    public class ColorField : BaseField<Color>
    {
        internal override Color Parse(string text)
        {
            var parts = text.Replace("RGBA(", "").TrimEnd(')').Split(',');
            var channels = new float[] { 0f, 0f, 0f, 1f };
            for (var i = 0; i < parts.Length && i < channels.Length; i++) channels[i] = float.Parse(parts[i], CultureInfo.InvariantCulture);
            return new Color(channels[0], channels[1], channels[2], channels[3]);
        }
    }
}
