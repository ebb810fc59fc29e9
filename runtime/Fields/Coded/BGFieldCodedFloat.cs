/*
 * Coded field of float values. The constructor that takes a type sets the field's default delegate
 * class, while the id constructor leaves it unset until config is read.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>float values computed by the user's class</summary>
    [FieldDescriptor(Name = "codedFloat", Folder = "Coded", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerCodedFloat")]
    public class BGFieldCodedFloat : BGFieldCodedA<float>
    {
        public BGFieldCodedFloat(BGMetaEntity meta, string name, Type delegateType) : base(meta, name, delegateType)
        {
        }

        public BGFieldCodedFloat(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
