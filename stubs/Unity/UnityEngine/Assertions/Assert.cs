// Stand-in for Unity's API: UnityEngine.Assertions.Assert, throws AssertionException when a check fails.
namespace UnityEngine.Assertions
{
    public static class Assert
    {
        /// <summary>
        /// Always throws; Unity drops these calls from builds without UNITY_ASSERTIONS.
        /// </summary>
        public static void IsTrue(bool condition, string message)
        {
            if (!condition)
            {
                throw new AssertionException("Value was False", message);
            }
        }
    }
}
