// Stand-in for Unity's API: UnityEngine.Sprite, a named area of a texture.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        private Sprite(Texture2D texture, Rect rect)
        {
            this.texture = texture;
            this.rect = rect;
        }

        /// <summary>
        /// The pivot is ignored and not stored, unlike Unity, where a sprite keeps the pivot it was
        /// created with.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite(texture, rect);
        }

        public Texture2D texture { get; }

        public Rect rect { get; }

        public Rect textureRect
        {
            get { return rect; }
        }

        public bool packed
        {
            get { return false; }
        }

        public SpritePackingMode packingMode
        {
            get { return SpritePackingMode.Rectangle; }
        }
    }

    public enum SpritePackingMode
    {
        Tight = 0,
        Rectangle = 1
    }
}
