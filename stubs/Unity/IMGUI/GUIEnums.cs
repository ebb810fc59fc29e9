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
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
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
