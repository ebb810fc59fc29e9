namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Contains a basic implementation for the item contextual menu related to a field.
    /// </summary>
    public abstract class BGMenuItemFieldDefault : BGMenuItemField, BGMenuItemI<BGField>
    {
        public abstract string GetMenuName(BGField field);
        public abstract void Run(BGField field);

        /// <summary>
        /// By default the item is not toggled on and not disabled.
        /// </summary>
        public virtual bool IsOn(BGField field)
        {
            return false;
        }

        public virtual bool IsDisabled(BGField field)
        {
            return false;
        }

        /// <summary>
        /// Not virtual: every field gets this item.
        /// </summary>
        public bool IsSupported(BGField @object)
        {
            return true;
        }
    }
}
