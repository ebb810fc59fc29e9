/*
 * Packs an asset field's loader type name, loader config and field-specific extras into one JSON
 * string with JsonUtility. It also unpacks that string back into settings plus a recreated loader.
 */
using System;
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Settings of asset fields: the asset loader (type and its settings) and what some field types add</summary>
    [Serializable]
    internal class BGFieldAssetSettings
    {
        public string Loader;
        public string LoaderConfig;
        public string AssetType;
        public bool AllowSubclasses;
        public int LocationConstraint;

        public static string Write(BGAssetLoaderA loader, Action<BGFieldAssetSettings> write = null)
        {
            // The loader fields are set before the callback runs, so a field's WriteSettings only
            // adds AssetType, AllowSubclasses or LocationConstraint.
            var settings = new BGFieldAssetSettings { Loader = loader.GetType().FullName, LoaderConfig = loader.ConfigToString() };
            write?.Invoke(settings);
            return JsonUtility.ToJson(settings);
        }

        public static BGFieldAssetSettings Read(string config, out BGAssetLoaderA loader)
        {
            // A null or empty config yields all-default settings, and their Loader and
            // LoaderConfig still go to BGAssetLoaderA.Create.
            var settings = string.IsNullOrEmpty(config) ? new BGFieldAssetSettings() : JsonUtility.FromJson<BGFieldAssetSettings>(config);
            loader = BGAssetLoaderA.Create(settings.Loader, settings.LoaderConfig);
            return settings;
        }

        public static string TypeName(Type type)
        {
            return type?.AssemblyQualifiedName;
        }

        public static Type ToType(string typeName)
        {
            // Tries Type.GetType on the assembly-qualified name that TypeName wrote, then falls
            // back to BGUtil.GetType; an empty name gives null.
            return string.IsNullOrEmpty(typeName) ? null : Type.GetType(typeName) ?? BGUtil.GetType(typeName);
        }
    }
}
