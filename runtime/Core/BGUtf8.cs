using System;
using System.Text;

namespace BansheeGz.BGDatabase
{
    /// <summary>Text to and from UTF-8 bytes, null for null (and for no bytes)</summary>
    internal static class BGUtf8
    {
        internal static byte[] ToBytes(string text)
        {
            return text == null ? null : Encoding.UTF8.GetBytes(text);
        }

        internal static string ToText(ArraySegment<byte> bytes)
        {
            return bytes.Array == null || bytes.Count == 0 ? null : Encoding.UTF8.GetString(bytes.Array, bytes.Offset, bytes.Count);
        }
    }
}
