/*
 * Manager for Vector4 lists; each element is drawn with the single Vector4 cell editor.
 */
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerListVector4 : BGFieldManagerListA<UnityEngine.Vector4>
    {
        protected override UnityEngine.Vector4 Show(UnityEngine.Vector4 value, BGFieldViewContext fieldContext) => BGFieldManagerVector4.Show(value, fieldContext);
    }
}
