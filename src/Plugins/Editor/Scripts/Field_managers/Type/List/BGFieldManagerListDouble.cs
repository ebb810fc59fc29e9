/*
 * Manager for double lists; each element uses the single double cell editor.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerListDouble : BGFieldManagerListA<Double>
    {
        protected override Double Show(Double value, BGFieldViewContext fieldContext) => BGFieldManagerDouble.Show(value, fieldContext);
    }
}
