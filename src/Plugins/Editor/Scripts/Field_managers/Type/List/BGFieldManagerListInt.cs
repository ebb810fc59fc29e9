/*
 * Manager for int lists; each element uses the single int cell editor.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerListInt : BGFieldManagerListA<Int32>
    {
        protected override Int32 Show(Int32 value, BGFieldViewContext fieldContext) => BGFieldManagerInt.Show(value, fieldContext);
    }
}
