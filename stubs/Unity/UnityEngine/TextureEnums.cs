// Stand-in for Unity's API: texture-related enums (FilterMode, TextureFormat).
namespace UnityEngine
{
    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2
    }

    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5
    }
}
