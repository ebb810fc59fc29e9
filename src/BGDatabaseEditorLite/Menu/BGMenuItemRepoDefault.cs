namespace BansheeGz.BGDatabase.Editor
{
	/// <summary>
	/// Contains a basic implementation for the item contextual menu related to a database.
	/// </summary>
	public abstract class BGMenuItemRepoDefault : BGMenuItemRepo, BGMenuItemI<BGRepo>
	{

        public abstract string GetMenuName(BGRepo repo);

        public abstract void Run(BGRepo repo);

        /// <summary>
        /// By default the item is not toggled on and not disabled.
        /// </summary>
        public virtual bool IsOn(BGRepo repo)
        {
            return false;
        }

        public virtual bool IsDisabled(BGRepo repo)
        {
            return false;
        }

        /// <summary>
        /// Not virtual: every database gets this item.
        /// </summary>
        public bool IsSupported(BGRepo @object)
        {
            return true;
        }
    }
}
