/*
 * Field type for ScriptableObject assets whose allowed type can be narrowed. The optional type and
 * subclass flag are saved into the asset settings JSON. Each loaded asset is checked against them,
 * so an asset of another type reads as null rather than throwing.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace BansheeGz.BGDatabase
{
    /// <summary>ScriptableObject assets; ScriptableObjectType, if set, restricts their type (to subclasses as well with AllowSubclasses)</summary>
    [FieldDescriptor(Name = "scriptableObject", Folder = "Unity Asset", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerUnityScriptableObject")]
    public class BGFieldUnityScriptableObject : BGFieldUnityAssetA<ScriptableObject>
    {
        private Type scriptableObjectType;
        private bool allowSubclasses;

        public BGFieldUnityScriptableObject(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldUnityScriptableObject(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        /// <summary>The type of the assets, null for any ScriptableObject</summary>
        public Type ScriptableObjectType
        {
            get { return scriptableObjectType; }
            set
            {
                // Returning on an unchanged value avoids a needless FireStructureChange.
                if (scriptableObjectType == value) return;
                // Null is accepted and means any ScriptableObject; any other type must derive from
                // ScriptableObject.
                BGException.ThrowIf(value != null && !typeof(ScriptableObject).IsAssignableFrom(value), "Type [{0}] is not a ScriptableObject", value?.FullName);
                scriptableObjectType = value;
                FireStructureChange();
            }
        }

        public override Type AssetType
        {
            get { return scriptableObjectType; }
            // Routing through ScriptableObjectType gives the AssetType setter the same check, in
            // place of the base setter's throw.
            set { ScriptableObjectType = value; }
        }

        public bool AllowSubclasses
        {
            get { return allowSubclasses; }
            set { ChangeSetting(ref allowSubclasses, value); }
        }

        /// <summary>Whether the object can be a value of this field (a ScriptableObject whose type fits ScriptableObjectType)</summary>
        public bool CanBeAssigned(Object value)
        {
            // The explicit ScriptableObject test matters when scriptableObjectType is null,
            // because IsOfType then accepts any type.
            return value == null || value is ScriptableObject && BGFieldUnityObject.IsOfType(value.GetType(), scriptableObjectType, allowSubclasses);
        }

        internal override void WriteSettings(BGFieldAssetSettings settings)
        {
            settings.AssetType = BGFieldAssetSettings.TypeName(scriptableObjectType);
            settings.AllowSubclasses = allowSubclasses;
        }

        internal override void ReadSettings(BGFieldAssetSettings settings)
        {
            // Settings are read straight into the field, skipping the setter's type check and
            // FireStructureChange.
            scriptableObjectType = BGFieldAssetSettings.ToType(settings.AssetType);
            allowSubclasses = settings.AllowSubclasses;
        }

        protected override ScriptableObject Load(string path)
        {
            // base.Load returns what AssetLoader.Load<ScriptableObject> gives; an asset that fails
            // CanBeAssigned becomes null.
            var asset = base.Load(path);
            return CanBeAssigned(asset) ? asset : null;
        }
    }
}
