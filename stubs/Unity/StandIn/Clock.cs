// Stand-in for Unity's API (host surface): the editor's clock. Each frame the host runs stands for a second of the user's time,
// so what the editor animates over time (wizard transitions, fades) has ended by the next command.
using System.Diagnostics;

namespace UnityStandIn
{
    internal static class Clock
    {
        private static readonly Stopwatch real = Stopwatch.StartNew();
        private static double skipped;

        internal static double Seconds
        {
            get { return real.Elapsed.TotalSeconds + skipped; }
        }

        internal static void NextFrame()
        {
            skipped += 1;
        }
    }
}
