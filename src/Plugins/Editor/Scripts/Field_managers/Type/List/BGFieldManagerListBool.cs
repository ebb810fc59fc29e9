/*
 * Manager for bool lists; each element is drawn with the same toggle that single bool fields use.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerListBool : BGFieldManagerListA<Boolean>
    {
        protected override Boolean Show(Boolean value, BGFieldViewContext fieldContext) => BGFieldManagerBool.Show(value, fieldContext);
    }
}
