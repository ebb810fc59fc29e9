using System;
using UnityEngine;
using UnityEngine.U2D;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// Sprites. The stored path is a sprite asset's path, or a SpriteLocation's FullPath for a sprite inside a texture or a sprite atlas.
    /// LocationConstraint limits where the sprites may come from.
    /// </summary>
    [FieldDescriptor(Name = "sprite", Folder = "Unity Asset", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerUnitySprite")]
    public class BGFieldUnitySprite : BGFieldUnityAssetA<Sprite>
    {
        private const string SubAssetKind = "sprite";
        private const string AtlasKind = "atlas";

        /// <summary>Where a sprite is</summary>
        public enum LocationEnum
        {
            /// <summary>A sprite asset at a path</summary>
            AssetPath,

            /// <summary>A named sprite inside a texture (or another asset)</summary>
            SubAssetInaccessible,

            /// <summary>A named sprite of a sprite atlas</summary>
            SpriteAtlas,

            Default = AssetPath,
            Sprite = AssetPath,
            Texture = SubAssetInaccessible,
            Folder = SubAssetInaccessible,
            Atlas = SpriteAtlas
        }

        /// <summary>Where the sprites may come from (flags; NoConstraint: anywhere)</summary>
        [Flags]
        public enum LocationConstraintEnum
        {
            NoConstraint = 0,
            SingleSprite = 1,
            MultipleSprites = 2,
            SpriteAtlas = 4
        }

        /// <summary>A sprite location and its text form (FullPath)</summary>
        public class SpriteLocation
        {
            public SpriteLocation(string fullPath)
            {
                var kind = BGAssetPath.Read(fullPath, out var assetPath, out var subAssetPath);
                Location = kind == AtlasKind ? LocationEnum.SpriteAtlas : kind == SubAssetKind ? LocationEnum.SubAssetInaccessible : LocationEnum.AssetPath;
                AssetPath = Location == LocationEnum.AssetPath ? fullPath : assetPath;
                SubAssetPath = Location == LocationEnum.AssetPath ? null : subAssetPath;
            }

            public SpriteLocation(LocationEnum location, string assetPath, string subAssetPath)
            {
                Location = location;
                AssetPath = assetPath;
                SubAssetPath = subAssetPath;
            }

            public LocationEnum Location { get; }

            public string AssetPath { get; }

            public string SubAssetPath { get; }

            public string FullPath
            {
                get
                {
                    var kind = Location == LocationEnum.SpriteAtlas ? AtlasKind : Location == LocationEnum.SubAssetInaccessible ? SubAssetKind : null;
                    return BGAssetPath.Write(kind, AssetPath, SubAssetPath);
                }
            }
        }

        private LocationConstraintEnum locationConstraint;

        public BGFieldUnitySprite(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldUnitySprite(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        public LocationConstraintEnum LocationConstraint
        {
            get { return locationConstraint; }
            set { ChangeSetting(ref locationConstraint, value); }
        }

        internal override void WriteSettings(BGFieldAssetSettings settings)
        {
            settings.LocationConstraint = (int)locationConstraint;
        }

        internal override void ReadSettings(BGFieldAssetSettings settings)
        {
            locationConstraint = (LocationConstraintEnum)settings.LocationConstraint;
        }

        protected override Sprite Load(string path)
        {
            return LoadSprite(AssetLoader, path);
        }

        /// <summary>Loads the sprite at the stored path</summary>
        internal static Sprite LoadSprite(BGAssetLoaderA loader, string path)
        {
            var location = new SpriteLocation(path);
            switch (location.Location)
            {
                case LocationEnum.SpriteAtlas:
                    return loader.Load<SpriteAtlas>(location.AssetPath)?.GetSprite(location.SubAssetPath);
                case LocationEnum.SubAssetInaccessible:
                    return Array.Find(loader.LoadAll<Sprite>(location.AssetPath), sprite => sprite != null && sprite.name == location.SubAssetPath);
                default:
                    return loader.Load<Sprite>(location.AssetPath);
            }
        }
    }
}
