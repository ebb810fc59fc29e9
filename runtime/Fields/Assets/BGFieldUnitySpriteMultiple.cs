/*
 * Field type for all sprites at one asset path: the row stores a single path, and reading returns
 * the array AssetLoader.LoadAll<Sprite> gives for it, or null for an empty path.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>All the sprites of one asset (stored by the asset path)</summary>
    [FieldDescriptor(Name = "spriteMultiple", Folder = "Unity Asset", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerUnitySpriteMultiple")]
    public class BGFieldUnitySpriteMultiple : BGFieldUnityAssetArrayA<Sprite>
    {
        public BGFieldUnitySpriteMultiple(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldUnitySpriteMultiple(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
