/*
 * Manager for long lists; each element uses the single long cell editor.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerListLong : BGFieldManagerListA<Int64>
    {
        protected override Int64 Show(Int64 value, BGFieldViewContext fieldContext) => BGFieldManagerLong.Show(value, fieldContext);
    }
}
