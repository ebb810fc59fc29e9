/*
 * Manager for float lists; each element uses the single float cell editor.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerListFloat : BGFieldManagerListA<Single>
    {
        protected override Single Show(Single value, BGFieldViewContext fieldContext) => BGFieldManagerFloat.Show(value, fieldContext);
    }
}
