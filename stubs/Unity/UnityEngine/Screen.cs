// Stand-in for Unity's API: UnityEngine.Screen, a fixed 1920x1080 display.
namespace UnityEngine
{
    public static class Screen
    {
        public static Resolution currentResolution
        {
            get { return new Resolution { width = 1920, height = 1080 }; }
        }
    }
}
