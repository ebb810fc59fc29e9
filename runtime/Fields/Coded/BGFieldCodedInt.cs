/*
 * Declares the int coded field, registered as "codedInt" in the Coded folder; it adds no members,
 * and both constructors only forward to BGFieldCodedA<int>.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>int values computed by the user's class</summary>
    [FieldDescriptor(Name = "codedInt", Folder = "Coded", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerCodedInt")]
    public class BGFieldCodedInt : BGFieldCodedA<int>
    {
        public BGFieldCodedInt(BGMetaEntity meta, string name, Type delegateType) : base(meta, name, delegateType)
        {
        }

        public BGFieldCodedInt(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
