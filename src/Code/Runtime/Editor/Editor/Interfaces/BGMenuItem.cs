namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// I am a database menu item. I can override existing setting, etc
    /// </summary>
    /// <typeparam name="T">Object that contains meta in it's context, like BGEntityMetaCtx</typeparam>
    public interface BGMenuItemI<T>
    {
        /// <summary>
        /// BGDatabaseMenus class will show menu item by this name
        /// </summary>
        /// <param name="object">object containing Meta somewhere inside: BGEntityMetaCtx, etc</param>
        string GetMenuName(T @object);

        /// <summary>
        /// If true the menu item will be confirmed to be "active". Use it to toggle for example grouping etc
        /// </summary>
        /// <param name="object">object containing Meta somewhere inside: BGEntityMetaCtx, etc</param>
        /// <returns></returns>
        bool IsOn(T @object);

        /// <summary>
        /// If true the menu item will be disabled. Disabled menu item can't be ON in the same time
        /// </summary>
        /// <param name="object">object containing Meta somewhere inside: BGEntityMetaCtx, etc</param>
        /// <returns></returns>
        bool IsDisabled(T @object);

        /// <summary>
        /// If false the menu item will be ignored (not added). Use it for example to deal with sort state or ungrouped MetaList states
        /// </summary>
        /// <param name="object">object containing Meta somewhere inside: BGEntityMetaCtx, etc</param>
        /// <returns></returns>
        bool IsSupported(T @object);

        /// <summary>
        /// When menu item is pressed I am called
        /// </summary>
        /// <param name="object">object containing menu item value and Meta as a context: BGMenuItemEntityCtx, etc</param>
        void Run(T @object);
    }
}
