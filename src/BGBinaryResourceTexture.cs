using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>texture from byte array</summary>
    public abstract class BGBinaryResourceTexture : BGBinaryResourceA
    {
        private readonly int          width;
        private readonly int          height;
        private          Texture2D    texture;

        public Texture2D Texture
        {
            get
            {
                if (texture != null) return texture;

                byte[] bytes = Data;
                if (bytes == null) throw new Exception("Resource is null");

                if (bytes.Length < Offset + Length) throw new Exception("Resource data length = " + bytes.Length + " , less than : " + (Offset + Length));

                texture = new Texture2D(width, height, TextureFormat.RGBA32, false);
                byte[] imageTextureRaw = new byte[Length];
                Buffer.BlockCopy(bytes, Offset, imageTextureRaw, 0, Length);
                texture.LoadRawTextureData(imageTextureRaw);
                // ReSharper disable once Unity.NotResolved
                texture.Apply();

#if UNITY_2017_3_OR_NEWER

                Object.DontDestroyOnLoad(texture);
                texture.hideFlags = HideFlags.DontUnloadUnusedAsset;

#endif

                return texture;
            }
        }

        public BGBinaryResourceTexture(int offset, int length, int width, int height) : base(offset, length)
        {
            this.width = width;
            this.height = height;
        }

        public void ReleaseTexture()
        {
            if (texture == null) return;
            Object.DestroyImmediate(texture, false);
            texture = null;
        }
    }
}
