/*
 * Manager for Guid lists; each element uses the single Guid cell editor.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerListGuid : BGFieldManagerListA<Guid>
    {
        protected override Guid Show(Guid value, BGFieldViewContext fieldContext) => BGFieldManagerGuid.Show(value, fieldContext);
    }
}
