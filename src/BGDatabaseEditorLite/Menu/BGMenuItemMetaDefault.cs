namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Contains a basic implementation for the item contextual menu related to a table.
    /// </summary>
    public abstract class BGMenuItemMetaDefault : BGMenuItemMeta, BGMenuItemI<BGMetaEntity>
    {
        public abstract string GetMenuName(BGMetaEntity meta);
        public abstract void Run(BGMetaEntity meta);

        /// <summary>
        /// By default the item is not toggled on and not disabled.
        /// </summary>
        public virtual bool IsOn(BGMetaEntity meta)
        {
            return false;
        }

        public virtual bool IsDisabled(BGMetaEntity meta)
        {
            return false;
        }

        /// <summary>
        /// Not virtual: every table gets this item.
        /// </summary>
        public bool IsSupported(BGMetaEntity @object)
        {
            return true;
        }
    }
}
