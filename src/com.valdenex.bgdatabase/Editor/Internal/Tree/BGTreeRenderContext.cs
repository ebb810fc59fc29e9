/*
 * Holds the row counter that nodes share while one tree renders.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGTreeRenderContext
    {
        public int CurrentRow;
    }
}
