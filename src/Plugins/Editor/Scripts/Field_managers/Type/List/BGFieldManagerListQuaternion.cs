/*
 * Manager for Quaternion lists; each element is drawn with the single Quaternion cell editor.
 */
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerListQuaternion : BGFieldManagerListA<UnityEngine.Quaternion>
    {
        protected override UnityEngine.Quaternion Show(UnityEngine.Quaternion value, BGFieldViewContext fieldContext) => BGFieldManagerQuaternion.Show(value, fieldContext);
    }
}
