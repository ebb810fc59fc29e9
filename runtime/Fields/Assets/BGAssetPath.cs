namespace BansheeGz.BGDatabase
{
    /// <summary>The text form of an asset location: a plain asset path, or "kind://assetPath#subAssetName" for a part of an asset</summary>
    internal static class BGAssetPath
    {
        private const string Protocol = "://";
        private const char SubAssetSeparator = '#';

        public static string Write(string kind, string assetPath, string subAssetPath)
        {
            return kind == null ? assetPath : kind + Protocol + assetPath + SubAssetSeparator + subAssetPath;
        }

        /// <summary>The kind of location (null for a plain path), the asset's path and the sub-asset's name</summary>
        public static string Read(string fullPath, out string assetPath, out string subAssetPath)
        {
            assetPath = fullPath;
            subAssetPath = null;
            var protocol = fullPath?.IndexOf(Protocol) ?? -1;
            var separator = fullPath?.LastIndexOf(SubAssetSeparator) ?? -1;
            if (protocol <= 0 || separator < protocol) return null;
            assetPath = fullPath.Substring(protocol + Protocol.Length, separator - protocol - Protocol.Length);
            subAssetPath = fullPath.Substring(separator + 1);
            return fullPath.Substring(0, protocol);
        }
    }
}
