// Stand-in for Unity's API: UnityEngine.Resolution, a display size.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }

        public int height { get; set; }
    }
}
