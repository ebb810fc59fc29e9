/*
 * Manager for nullable byte fields; a non-null value is edited with the byte cell editor.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerByteNullable : BGFieldManagerNullableA<Byte>
    {
        protected override Byte Edit(Byte value, BGFieldViewContext fieldContext) => BGFieldManagerByte.Show(value, fieldContext);
    }
}
