// Stand-in for Unity's API: UnityEngine.Texture, the base of textures (a size and a filter mode).
namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width
        {
            get { return 0; }
        }

        public virtual int height
        {
            get { return 0; }
        }

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }
}
