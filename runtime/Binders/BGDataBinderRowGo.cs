/*
 * Picks a table by a two-part id, and a row in it either by a two-part id or by the GameObject's
 * name. It then copies each row field to the same-named member of the target component through an
 * auto-mapped configuration. The configuration is fetched from the registry on each use, keyed by
 * table, component type and whether base-class members count. Errors are checked in the order
 * table, component, row, then empty mapping. Reverse binding writes the component's members back
 * to the same row.
 */
using UnityEngine;

namespace BansheeGz.BGDatabase
{
    /// <summary>Binds a whole row to a component: each field to the component member of the same name (see BGDBAutoMapConfig)</summary>
    public class BGDataBinderRowGo : BGDataBinderGoA
    {
        /// <summary>How the row is found: by its id, or by the name of the GameObject</summary>
        public enum SearchTypeEnum
        {
            Id,
            Name
        }

        /// <summary>
        /// The two halves of the table id; together they form a BGId, and an empty id means no
        /// table.
        /// </summary>
        public long mWhatId1;
        public long mWhatId2;
        /// <summary>
        /// The two halves of the row id, used only when searching by id.
        /// </summary>
        public long eIntId1;
        public long eIntId2;
        public Component targetComponent;
        public SearchTypeEnum searchType;
        public bool ignoreBaseTypes;

        public BGMetaEntity Meta
        {
            get
            {
                var id = new BGId(mWhatId1, mWhatId2);
                return id.IsEmpty ? null : BGRepo.I.GetMeta(id);
            }
        }

        public BGEntity Entity
        {
            get
            {
                var meta = Meta;
                if (meta == null) return null;
                if (searchType == SearchTypeEnum.Name)
                {
                    // Compares exactly with the GameObject's name, so renaming the object changes
                    // which row it binds.
                    var index = meta.FindEntityIndex(entity => string.Equals(entity.Name, gameObject.name));
                    return index < 0 ? null : meta.GetEntity(index);
                }
                var id = new BGId(eIntId1, eIntId2);
                return id.IsEmpty ? null : meta.GetEntity(id);
            }
        }

        public Component TargetComponent
        {
            get { return targetComponent; }
        }

        /// <summary>Whether members of the component's base classes are left out</summary>
        public bool IgnoreBaseTypes
        {
            get { return ignoreBaseTypes; }
        }

        public override bool SupportReverseBinding
        {
            get { return true; }
        }

        private BGDBAutoMapConfig Config
        {
            // ignoreBaseTypes is passed inverted, so false here means base-class members are
            // mapped too.
            get { return BGDBAutoMapRegistry.Instance.GetAutoMappedConfig(Meta, targetComponent.GetType(), !ignoreBaseTypes); }
        }

        protected override string FindError()
        {
            if (Meta == null) return "Table is not set";
            if (targetComponent == null) return "Target component is not set";
            if (Entity == null) return "Entity is not found";
            // A mapping with no matched field counts as an error, because binding would change
            // nothing.
            return Config.Count == 0 ? "No field of " + targetComponent.GetType().Name + " matches a field of " + Meta.Name : null;
        }

        protected override void BindInternal()
        {
            Config.Bind(Entity, targetComponent, false, null);
        }

        protected override void ReverseBindInternal()
        {
            Config.ReverseBind(Entity, targetComponent);
        }
    }
}
