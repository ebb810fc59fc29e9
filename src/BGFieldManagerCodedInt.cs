/*
 * Editor manager for coded int fields, building a BGFieldCodedInt when added.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerCodedInt:BGFieldManagerCodedA<int>
    {
        protected override void NewField(BGMetaEntity meta, string name, Type delegateType) => new BGFieldCodedInt (meta, name, delegateType);
        
    }
    
}
