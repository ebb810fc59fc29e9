// Stand-in for Unity's API: UnityEditor.TextureImporterSettings, plain texture import settings.
namespace UnityEditor
{
    public class TextureImporterSettings
    {
        public TextureImporterType textureType { get; set; } = TextureImporterType.Sprite;

        public int spriteMode { get; set; } = (int)SpriteImportMode.Single;
    }
}
