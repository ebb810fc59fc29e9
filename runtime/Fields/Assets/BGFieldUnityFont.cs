/*
 * Unity field type for Font assets: each row keeps a path string, and reading loads the font
 * through the asset loader; an empty path reads as null.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Fonts (stored by their asset path)</summary>
    [FieldDescriptor(Name = "font", Folder = "Unity Asset", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerUnityFont")]
    public class BGFieldUnityFont : BGFieldUnityAssetA<Font>
    {
        public BGFieldUnityFont(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldUnityFont(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }
    }
}
