/*
 * Edits a nullable Vector4 by delegating to the Vector4 editor's Show, reusing its four
 * quarter-width float cells.
 */
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor for BGFieldVector4Nullable
    /// </summary>
    public class BGFieldManagerVector4Nullable :BGFieldManagerNullableA<Vector4>
    {
        protected override Vector4 Edit(Vector4 value, BGFieldViewContext fieldContext)
        {
            return BGFieldManagerVector4.Show(value, fieldContext);
        }
    }
}
