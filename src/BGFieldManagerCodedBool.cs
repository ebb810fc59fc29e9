/*
 * Editor manager for coded bool fields, building a BGFieldCodedBool when one is added.
 */
using System;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGFieldManagerCodedBool:BGFieldManagerCodedA<bool>
    {

        protected override void NewField(BGMetaEntity meta, string name, Type delegateType) => new BGFieldCodedBool (meta, name, delegateType);
        
    }
    
}
