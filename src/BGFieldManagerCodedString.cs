/*
 * Editor manager for coded string fields, building a BGFieldCodedString when one is added.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerCodedString:BGFieldManagerCodedA<string>
    {
        protected override void NewField(BGMetaEntity meta, string name, Type delegateType) => new BGFieldCodedString(meta, name, delegateType);
        
    }
}
