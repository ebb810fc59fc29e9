/*
 * Manager for nullable bool fields; a non-null value is edited with the bool cell toggle.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerBoolNullable : BGFieldManagerNullableA<Boolean>
    {
        protected override Boolean Edit(Boolean value, BGFieldViewContext fieldContext) => BGFieldManagerBool.Show(value, fieldContext);
    }
}
