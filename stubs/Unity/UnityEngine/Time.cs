// Stand-in for Unity's API: UnityEngine.Time, the stand-in's clock (UnityStandIn.Clock).
namespace UnityEngine
{
    public static class Time
    {
        public static float realtimeSinceStartup
        {
            get { return (float)UnityStandIn.Clock.Seconds; }
        }
    }
}
