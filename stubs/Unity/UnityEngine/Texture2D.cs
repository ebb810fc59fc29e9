// Stand-in for Unity's API: UnityEngine.Texture2D, a plain in-memory grid of pixels.
using System;

namespace UnityEngine
{
    public class Texture2D : Texture
    {
        private static Texture2D white;
        private static Texture2D black;

        private readonly Color[] pixels;
        private readonly int textureWidth;
        private readonly int textureHeight;
        private readonly TextureFormat format;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        /// <summary>
        /// The mipChain argument is ignored and no mipmaps are made, unlike Unity, which creates a
        /// mip chain when it is true.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            textureWidth = width;
            textureHeight = height;
            format = textureFormat;
            pixels = new Color[width * height];
        }

        public static Texture2D whiteTexture
        {
            get { return white ?? (white = Filled(Color.white)); }
        }

        public static Texture2D blackTexture
        {
            get { return black ?? (black = Filled(Color.black)); }
        }

        public int width
        {
            get { return textureWidth; }
        }

        public int height
        {
            get { return textureHeight; }
        }

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < textureWidth && y < textureHeight)
            {
                pixels[y * textureWidth + x] = color;
            }
        }

        public Color GetPixel(int x, int y)
        {
            x = Math.Clamp(x, 0, Math.Max(0, textureWidth - 1));
            y = Math.Clamp(y, 0, Math.Max(0, textureHeight - 1));
            return pixels.Length == 0 ? Color.clear : pixels[y * textureWidth + x];
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != pixels.Length)
            {
                throw new ArgumentException("Array size must be at least width*height");
            }
            Array.Copy(colors, pixels, pixels.Length);
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void LoadRawTextureData(byte[] data)
        {
            if (data.Length < pixels.Length * 4)
            {
                throw new ArgumentException("LoadRawTextureData: not enough data provided (will result in overread).");
            }
            for (int i = 0; i < pixels.Length; i++)
            {
                int o = i * 4;
                // Any format other than ARGB32 is read as four bytes per pixel in RGBA order,
                // unlike Unity, which reads the data in the layout of the texture's own format.
                pixels[i] = format == TextureFormat.ARGB32
                    ? new Color32(data[o + 1], data[o + 2], data[o + 3], data[o])
                    : new Color32(data[o], data[o + 1], data[o + 2], data[o + 3]);
            }
        }

        /// <summary>
        /// Apply does nothing here because the pixels live only in memory; Unity uploads pixel
        /// changes to the GPU.
        /// </summary>
        public void Apply()
        {
        }

        public void Apply(bool updateMipmaps)
        {
        }

        private static Texture2D Filled(Color color)
        {
            var texture = new Texture2D(4, 4);
            texture.SetPixels(Array.ConvertAll(texture.pixels, pixel => color));
            return texture;
        }
    }
}
