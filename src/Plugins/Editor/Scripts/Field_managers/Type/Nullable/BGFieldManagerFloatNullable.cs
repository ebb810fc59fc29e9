/*
 * Manager for nullable float fields; a non-null value is edited with the float cell editor.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerFloatNullable : BGFieldManagerNullableA<Single>
    {
        protected override Single Edit(Single value, BGFieldViewContext fieldContext) => BGFieldManagerFloat.Show(value, fieldContext);
    }
}
