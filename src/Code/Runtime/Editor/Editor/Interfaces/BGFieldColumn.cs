/*
 * Lets a column implementation report the BGField it is bound to.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public interface BGFieldColumnI
    {
        BGField Field { get; }
    }
}
