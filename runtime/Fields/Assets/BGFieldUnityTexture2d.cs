/*
 * Unity field type for Texture2D assets: rows store path strings, read by loading a Texture2D
 * through the asset loader, with an empty path giving null.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>2D textures (stored by their asset path)</summary>
    [FieldDescriptor(Name = "texture2d", Folder = "Unity Asset", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerUnityTexture2d")]
    public class BGFieldUnityTexture2d : BGFieldUnityAssetA<Texture2D>
    {
        public BGFieldUnityTexture2d(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldUnityTexture2d(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
