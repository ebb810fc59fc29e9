// Stand-in for Unity's API: UnityEditor.TextureImporter, plain import settings of an image (a single sprite by default).
using UnityEngine;

namespace UnityEditor
{
    public class TextureImporter : AssetImporter
    {
        public TextureImporterType textureType { get; set; } = TextureImporterType.Sprite;

        public SpriteImportMode spriteImportMode { get; set; } = SpriteImportMode.Single;

        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public enum TextureImporterType
    {
        Default = 0,
        Sprite = 8
    }

    public enum SpriteImportMode
    {
        None = 0,
        Single = 1,
        Multiple = 2
    }
}
