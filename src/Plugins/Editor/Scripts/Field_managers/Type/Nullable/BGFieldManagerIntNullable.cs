/*
 * Manager for nullable int fields; a non-null value is edited with the int cell editor.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerIntNullable : BGFieldManagerNullableA<Int32>
    {
        protected override Int32 Edit(Int32 value, BGFieldViewContext fieldContext) => BGFieldManagerInt.Show(value, fieldContext);
    }
}
