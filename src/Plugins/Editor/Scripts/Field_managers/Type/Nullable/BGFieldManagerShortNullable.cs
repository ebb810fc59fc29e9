/*
 * Manager for nullable short fields; a non-null value is edited with the short cell editor.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerShortNullable : BGFieldManagerNullableA<Int16>
    {
        protected override Int16 Edit(Int16 value, BGFieldViewContext fieldContext) => BGFieldManagerShort.Show(value, fieldContext);
    }
}
