/*
 * Holds one color and builds a 1x1 texture of it on the first read of Texture, rebuilding it only
 * when Unity reports the cached texture as null or destroyed.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGSingleColorTextureProvider
    {
        private readonly Color color;
        public Texture2D Texture
        {
            get
            {
                if (texture != null) return texture;
                
                texture = BGEditorUtility.Texture1X1(color);

                return texture;
            }
        }

        private Texture2D texture;

        public BGSingleColorTextureProvider(Color color)
        {
            this.color = color;
        }
    }
}
