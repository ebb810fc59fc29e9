/*
 * Manager for Vector2 lists; each element is drawn with the single Vector2 cell editor.
 */
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerListVector2 : BGFieldManagerListA<UnityEngine.Vector2>
    {
        protected override UnityEngine.Vector2 Show(UnityEngine.Vector2 value, BGFieldViewContext fieldContext) => BGFieldManagerVector2.Show(value, fieldContext);
    }
}
