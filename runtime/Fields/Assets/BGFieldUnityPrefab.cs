/*
 * Each row stores a prefab's asset path; reading loads it as a GameObject through the field's
 * asset loader, an empty path gives null, and prefabs are set only by path.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Prefabs (stored by their asset path)</summary>
    [FieldDescriptor(Name = "prefab", Folder = "Unity Asset", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerUnityPrefab")]
    public class BGFieldUnityPrefab : BGFieldUnityAssetA<GameObject>
    {
        public BGFieldUnityPrefab(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldUnityPrefab(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
