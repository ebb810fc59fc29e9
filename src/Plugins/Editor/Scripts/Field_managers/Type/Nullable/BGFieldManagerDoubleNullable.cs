/*
 * Manager for nullable double fields; a non-null value is edited with the double cell editor.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerDoubleNullable : BGFieldManagerNullableA<Double>
    {
        protected override Double Edit(Double value, BGFieldViewContext fieldContext) => BGFieldManagerDouble.Show(value, fieldContext);
    }
}
