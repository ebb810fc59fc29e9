/*
 * Fixed English texts for common buttons, returned by static methods.
 */
namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Common button texts</summary>
    public static class BGBasicUi
    {
        public static string clearButtonText() => "Clear";
        public static string loadFileButtonText() => "Load file";
        public static string backButtonText() => "Back to ";
    }
}
