/*
 * Immutable description of an asset-list query: the asset type to list, and the field and entity
 * the chosen value is for.
 */
using System;
using BansheeGz.BGDatabase;

namespace BansheeGz.BGDatabase.Editor
{
    public class BGGetAssetListRequest
    {
        public Type AssetType { get; }

        public BGField AssetField { get; }
        public BGEntity Entity { get; }

        public BGGetAssetListRequest(Type assetType, BGField assetField, BGEntity entity)
        {
            AssetType = assetType;
            AssetField = assetField;
            Entity = entity;
        }
    }
}
