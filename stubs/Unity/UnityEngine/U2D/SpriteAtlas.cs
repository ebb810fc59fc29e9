// Stand-in for Unity's API: UnityEngine.U2D.SpriteAtlas, a named set of packed sprites (and folders).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        internal readonly List<Object> Packables = new List<Object>();

        public Sprite GetSprite(string name)
        {
            var sprite = Packables.OfType<Sprite>().FirstOrDefault(s => s.name == name);
            if (sprite == null)
            {
                return null;
            }
            var clone = Sprite.Create(sprite.texture, sprite.rect, new Vector2(0.5f, 0.5f));
            clone.name = sprite.name + "(Clone)";
            return clone;
        }
    }
}
