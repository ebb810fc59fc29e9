// Stand-in for Unity's API: UnityEngine.GL, immediate-mode drawing; draws nothing here.
namespace UnityEngine
{
    public static class GL
    {
        public const int LINES = 1;
        public const int QUADS = 7;

        public static void Begin(int mode)
        {
        }

        public static void End()
        {
        }

        public static void Color(Color color)
        {
        }

        public static void Vertex(Vector3 vertex)
        {
        }
    }
}
