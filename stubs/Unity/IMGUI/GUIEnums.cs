// Stand-in for Unity's API: the small IMGUI enums (font style, text anchor, image position, clipping, scale mode, focus type).
namespace UnityEngine
{
    public enum FontStyle
    {
        Normal,
        Bold
    }

    public enum TextAnchor
    {
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerCenter
    }

    public enum ImagePosition
    {
        ImageLeft,
        TextOnly
    }

    public enum TextClipping
    {
        Overflow,
        Clip
    }

    public enum ScaleMode
    {
        StretchToFill
    }

    public enum FocusType
    {
        Passive
    }
}
