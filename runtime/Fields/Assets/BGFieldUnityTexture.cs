/*
 * Unity field type for Texture assets: each row stores a path, which is loaded into a texture
 * through the field's asset loader on read; empty paths read as null.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Textures (stored by their asset path)</summary>
    [FieldDescriptor(Name = "texture", Folder = "Unity Asset", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerUnityTexture")]
    public class BGFieldUnityTexture : BGFieldUnityAssetA<Texture>
    {
        public BGFieldUnityTexture(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldUnityTexture(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
