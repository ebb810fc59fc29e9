namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    ///     Contains a basic implementation for the item contextual menu related to an entity.
    /// </summary>
    public abstract class BGMenuItemEntityDefault : BGMenuItemEntity, BGMenuItemI<BGEntity>
    {
        public abstract string GetMenuName(BGEntity entity);
        public abstract void Run(BGEntity entity);

        /// <summary>
        /// By default the item is never shown as toggled on, never disabled, and offered for every
        /// entity.
        /// </summary>
        public virtual bool IsOn(BGEntity entity)
        {
            return false;
        }

        public virtual bool IsDisabled(BGEntity entity)
        {
            return false;
        }

        /// <summary>
        /// Virtual, so subclasses can limit which entities get this item.
        /// </summary>
        public virtual bool IsSupported(BGEntity @object)
        {
            return true;
        }
    }
}
