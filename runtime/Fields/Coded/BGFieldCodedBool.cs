/*
 * Coded field of bool values. The constructor that takes a type sets the field's default delegate
 * class, while the id constructor leaves it unset until config is read.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>bool values computed by the user's class</summary>
    [FieldDescriptor(Name = "codedBool", Folder = "Coded", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerCodedBool")]
    public class BGFieldCodedBool : BGFieldCodedA<bool>
    {
        public BGFieldCodedBool(BGMetaEntity meta, string name, Type delegateType) : base(meta, name, delegateType)
        {
        }

        public BGFieldCodedBool(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
