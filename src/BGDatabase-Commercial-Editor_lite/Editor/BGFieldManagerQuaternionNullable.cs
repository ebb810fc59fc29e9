/*
 * Edits a nullable quaternion by delegating to the quaternion editor's four-float Show, so both
 * editors lay out their cells identically.
 */
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor for BGFieldQuaternionNullable
    /// </summary>
    public class BGFieldManagerQuaternionNullable:BGFieldManagerNullableA<Quaternion>
    {
        protected override Quaternion Edit(Quaternion value, BGFieldViewContext fieldContext)
        {
            return BGFieldManagerQuaternion.Show(value, fieldContext);
        }
    }
}
