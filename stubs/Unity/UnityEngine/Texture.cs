// Stand-in for Unity's API: UnityEngine.Texture, the base of textures (a filter mode).
namespace UnityEngine
{
    public class Texture : Object
    {
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }
}
