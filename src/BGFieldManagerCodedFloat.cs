/*
 * Editor manager for coded float fields, building a BGFieldCodedFloat when one is added.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerCodedFloat:BGFieldManagerCodedA<float>
    {

        protected override void NewField(BGMetaEntity meta, string name, Type delegateType) => new BGFieldCodedFloat (meta, name, delegateType);
        
    }
    
}
