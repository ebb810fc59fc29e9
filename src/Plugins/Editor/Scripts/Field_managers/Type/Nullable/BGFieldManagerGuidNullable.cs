/*
 * Manager for nullable Guid fields; a non-null value is edited with the Guid cell editor.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerGuidNullable : BGFieldManagerNullableA<Guid>
    {
        protected override Guid Edit(Guid value, BGFieldViewContext fieldContext) => BGFieldManagerGuid.Show(value, fieldContext);
    }
}
