/*
 * Edits a nullable Vector2 by delegating to the Vector2 editor's Show, reusing its two half-width
 * float cells.
 */
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor for BGFieldVector2Nullable
    /// </summary>
    public class BGFieldManagerVector2Nullable :BGFieldManagerNullableA<Vector2>
    {
        protected override Vector2 Edit(Vector2 value, BGFieldViewContext fieldContext)
        {
            return BGFieldManagerVector2.Show(value, fieldContext);
        }
    }
}
