// Stand-in for Unity's API: UnityEditor.U2D.SpriteAtlasExtensions, the editor-side settings and content of a sprite atlas.
using UnityEngine;
using UnityEngine.U2D;

namespace UnityEditor.U2D
{
    public static class SpriteAtlasExtensions
    {
        public static Object[] GetPackables(this SpriteAtlas spriteAtlas)
        {
            return spriteAtlas.Packables.ToArray();
        }

        public static void Add(this SpriteAtlas spriteAtlas, Object[] objects)
        {
            spriteAtlas.Packables.AddRange(objects);
        }

        /// <summary>
        /// Always Bilinear, whatever the atlas; Unity returns the atlas's own settings.
        /// </summary>
        public static SpriteAtlasTextureSettings GetTextureSettings(this SpriteAtlas spriteAtlas)
        {
            return new SpriteAtlasTextureSettings { filterMode = FilterMode.Bilinear };
        }
    }

    public struct SpriteAtlasTextureSettings
    {
        public FilterMode filterMode { get; set; }
    }
}
