/*
 * Holds the assets offered to the picker in insertion order; Add appends, and assets and Assets
 * expose the same list.
 */
using System.Collections.Generic;
using BansheeGz.BGDatabase;
using UnityEngine;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGGetAssetListResponse
    {
        public readonly List<AssetModel> assets = new List<AssetModel>();

        public List<AssetModel> Assets => assets;

        public void Add(AssetModel model)
        {
            assets.Add(model);
        }

        public class AssetModel
        {
            /// <summary>
            /// path is displayed and matched by the text filter, guid locates the current
            /// selection, and Asset is what gets assigned or previewed.
            /// </summary>
            public readonly string path;
            public readonly string guid;
            public readonly Object Asset;

            public AssetModel(string path, string guid, Object asset)
            {
                this.path = path;
                this.guid = guid;
                this.Asset = asset;
            }
        }
    }
}
