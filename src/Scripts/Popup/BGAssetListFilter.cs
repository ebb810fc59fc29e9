/*
 * Abstract pluggable asset-list filter: Gui draws its controls and reports changes, Comply decides
 * whether an asset row stays.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public abstract class BGAssetListFilter
    {
        public abstract void Gui(Action onChange);
        public abstract bool Comply(BGGetAssetListResponse.AssetModel assetModel);
    }
}
