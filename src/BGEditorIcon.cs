/*
 * Supplies editor icons by reading one theme-specific resource file, located by asset GUID, and
 * decompressing it with Deflate into a byte array that all icons share. Each icon's offset and
 * length then pick its slice of that array for the base texture builder. The bytes are loaded once
 * on first access, and ResetStyles clears them so the next access reloads for the current skin.
 */
using System;
using System.IO;
using System.IO.Compression;
using UnityEditor;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Icon from byte array</summary>
    public class BGEditorIcon : BGBinaryResourceTexture
    {
        /// <summary>Guid for shared resources icons : light</summary>
        public const string LightThemeGuid = "ec0bc4e6002f4414ba35a9760c844c8f";
        
        /// <summary>Guid for shared resources icons : dark</summary>
        public const string DarkThemeGuid = "0798f317076bff34dbbfc849eb881b6a";

        /// <summary>
        /// Static, so every icon reads the same decompressed buffer.
        /// </summary>
        private static byte[] deflatedBytes;
        private static bool isInitialized;

        public BGEditorIcon(int offset, int length, int width, int height) : base(offset, length, width, height)
        {
        }
        
        protected override byte[] Data
        {
            get
            {
                if (deflatedBytes != null || isInitialized) return deflatedBytes;
                
                // Set before the lookup, so if the path lookup or read throws, later calls return
                // null instead of retrying.
                isInitialized = true;
                
                string guid = BGEditorPrefs.GuiSkin == BGEditorPrefs.GUISkin.Light ? LightThemeGuid : DarkThemeGuid;

                string path = AssetDatabase.GUIDToAssetPath(guid);
                if (string.IsNullOrEmpty(path)) throw new Exception("Can't find GUID by path : "+ guid);

                byte[] inflatedBytes = File.ReadAllBytes(path);

                // The file is raw Deflate data with no header, matching DeflateStream.
                deflatedBytes = Unzip(inflatedBytes);

                return deflatedBytes;
            }
        }


        public static byte[] Unzip(byte[] input)
        {
            using (var compressedStream = new MemoryStream(input))
            using (var zipStream = new DeflateStream(compressedStream, CompressionMode.Decompress))
            using (var resultStream = new MemoryStream())
            {
                // ReSharper disable once PossibleNullReferenceException
                CopyTo(zipStream, resultStream);
                return resultStream.ToArray();
            }
        }

        /// <summary>simply copies stream, in .net 4.0 there is build in Stream.CopyTo method so, can use it</summary>
        public static void CopyTo(Stream input, Stream output)
        {
            byte[] buffer = new byte[64 * 1024];
            int read;
            // Read returns 0 only at end of stream, which ends the loop.
            while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
            {
                output.Write(buffer, 0, read);
            }
        }

        /// <summary>resets cached bytes, so they are reloaded on next access</summary>
        public static void ResetStyles()
        {
            // Icons that already built a texture keep it until ReleaseTexture is called.
            deflatedBytes = null;
            isInitialized = false;
        }
    }
}
