/*
 * Unity field type for Material assets: rows hold path strings, and reading loads the material via
 * the field's asset loader, with an empty path reading as null.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Materials (stored by their asset path)</summary>
    [FieldDescriptor(Name = "material", Folder = "Unity Asset", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerUnityMaterial")]
    public class BGFieldUnityMaterial : BGFieldUnityAssetA<Material>
    {
        public BGFieldUnityMaterial(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldUnityMaterial(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
