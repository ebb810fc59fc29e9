/*
 * Declares the string coded field, registered as "codedString" in the Coded folder; it adds no
 * members, and both constructors only forward to BGFieldCodedA<string>.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>string values computed by the user's class</summary>
    [FieldDescriptor(Name = "codedString", Folder = "Coded", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerCodedString")]
    public class BGFieldCodedString : BGFieldCodedA<string>
    {
        public BGFieldCodedString(BGMetaEntity meta, string name, Type delegateType) : base(meta, name, delegateType)
        {
        }

        public BGFieldCodedString(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
