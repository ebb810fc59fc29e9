/*
 * Manager for Vector3 lists; each element is drawn with the single Vector3 cell editor.
 */
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerListVector3 : BGFieldManagerListA<UnityEngine.Vector3>
    {
        protected override UnityEngine.Vector3 Show(UnityEngine.Vector3 value, BGFieldViewContext fieldContext) => BGFieldManagerVector3.Show(value, fieldContext);
    }
}
