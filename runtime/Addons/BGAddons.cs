/*
 * Keeps a repo's list of addons. Add attaches an addon by setting its Repo and fires a structure
 * change; Remove detaches one the same way; Clear detaches all of them without firing anything.
 * Get and Has look an addon up by type, and Addons hands out a copy so callers can't change the
 * list directly.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>The addons of a repo, one of each type at most</summary>
    public class BGAddons
    {
        private readonly BGRepo repo;
        private readonly List<BGAddon> addons = new List<BGAddon>();

        internal BGAddons(BGRepo repo)
        {
            this.repo = repo;
        }

        public List<BGAddon> Addons
        {
            get { return new List<BGAddon>(addons); }
        }

        public T Get<T>() where T : BGAddon
        {
            // Find returns the first addon that is a T. Asking for a base type therefore gets
            // whichever matching addon was added first, and null when none is added.
            return (T)addons.Find(addon => addon is T);
        }

        public bool Has<T>() where T : BGAddon
        {
            return Get<T>() != null;
        }

        public void Add(BGAddon addon)
        {
            // The duplicate check compares exact types, so an addon whose type is a subclass of an
            // added one's type is not counted as a duplicate.
            BGException.ThrowIf(addons.Exists(a => a.GetType() == addon.GetType()), "Addon [{0}] is already added", addon.GetType().Name);
            addon.Repo = repo;
            addons.Add(addon);
            repo.Events.FireStructureChange(null);
        }

        public void Remove(BGAddon addon)
        {
            // Removing an addon that is not in the list does nothing and fires no event.
            if (!addons.Remove(addon)) return;
            addon.Repo = null;
            repo.Events.FireStructureChange(null);
        }

        internal void Clear()
        {
            foreach (var addon in addons) addon.Repo = null;
            addons.Clear();
        }
    }
}
