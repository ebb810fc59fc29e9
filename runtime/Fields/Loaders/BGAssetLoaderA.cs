using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase
{
    /// <summary>Loads the assets of asset fields by the paths they store; a loader type may have settings (ConfigToString/ConfigFromString)</summary>
    public abstract class BGAssetLoaderA
    {
        /// <summary>Marks a loader type for the editor: its name and its editor manager class</summary>
        [AttributeUsage(AttributeTargets.Class)]
        public class AssetLoaderDescriptor : BGAttributeWithManager
        {
        }

        /// <summary>A field that loads its assets through a loader</summary>
        public interface WithLoaderI
        {
            BGAssetLoaderA AssetLoader { get; set; }
        }

        /// <summary>All loader types</summary>
        public static List<Type> LoaderTypes
        {
            get
            {
                var types = BGUtil.GetAllSubTypes(typeof(BGAssetLoaderA), type => type.IsPublic);
                types.Sort((a, b) => string.CompareOrdinal(a.Name, b.Name));
                return types;
            }
        }

        public string Name
        {
            get { return BGAttribute.GetName(GetType()) ?? GetType().Name; }
        }

        public abstract T Load<T>(string path) where T : Object;

        /// <summary>The assets at the path (an asset and its sub-assets)</summary>
        public abstract T[] LoadAll<T>(string path) where T : Object;

        public virtual string ConfigToString()
        {
            return null;
        }

        public virtual void ConfigFromString(string config)
        {
        }

        /// <summary>A loader of the given type (class name) with its settings</summary>
        internal static BGAssetLoaderA Create(string typeName, string config)
        {
            if (string.IsNullOrEmpty(typeName)) return new BGAssetLoaderResources();
            var type = BGUtil.GetType(typeName);
            BGException.ThrowIf(type == null || !typeof(BGAssetLoaderA).IsAssignableFrom(type), "Unknown asset loader type [{0}]", typeName);
            var loader = BGUtil.Create<BGAssetLoaderA>(type);
            loader.ConfigFromString(config);
            return loader;
        }

        protected static T[] AsArray<T>(T asset) where T : Object
        {
            return asset == null ? new T[0] : new[] { asset };
        }
    }
}
