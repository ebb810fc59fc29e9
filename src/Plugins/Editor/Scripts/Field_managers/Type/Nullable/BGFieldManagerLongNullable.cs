/*
 * Manager for nullable long fields; a non-null value is edited with the long cell editor.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerLongNullable : BGFieldManagerNullableA<Int64>
    {
        protected override Int64 Edit(Int64 value, BGFieldViewContext fieldContext) => BGFieldManagerLong.Show(value, fieldContext);
    }
}
