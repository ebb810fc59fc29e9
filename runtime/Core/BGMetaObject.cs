/*
 * Base for named structure objects. It checks a name's format at construction and on rename, and
 * reports each rename, comment change and deletion as a structure change of the owning repo.
 * Subclasses supply the repo, full name, uniqueness check and deletion cleanup.
 */
using System.Collections.Generic;

namespace BansheeGz.BGDatabase
{
    /// <summary>Base of named structure objects (tables, views, fields, keys): name rules, flags and deletion</summary>
    public abstract class BGMetaObject : BGObject, BGObjectWithNameI
    {
        private string name;
        private string comment;

        protected BGMetaObject(BGId id, string name) : base(id)
        {
            var error = CheckName(name);
            if (error != null) throw new BGException(error);
            this.name = name;
        }

        public abstract BGRepo Repo { get; }

        public abstract string FullName { get; }

        public string Name
        {
            get { return name; }
            set
            {
                // Setting the current name again does nothing, so no uniqueness check runs against
                // itself and no event fires.
                if (string.Equals(name, value)) return;
                var error = CheckName(value);
                if (error != null) throw new BGException(error);
                // The subclass check runs while the old name is still in place; OnNameChanged then
                // receives the old name after the new one is stored.
                CheckNewName(value);
                var oldName = name;
                name = value;
                OnNameChanged(oldName);
                FireStructureChange();
            }
        }

        public string Comment
        {
            get { return comment; }
            set { ChangeSetting(ref comment, value); }
        }

        public string Addon { get; set; }

        public bool System { get; set; }

        public override void Delete()
        {
            // A second Delete returns here, so OnDelete cleanup and the event run once.
            if (IsDeleted) return;
            OnDelete();
            IsDeleted = true;
            FireStructureChange();
        }

        /// <summary>Null if the name can be used for a table, field, key or view, an error text otherwise</summary>
        public static string CheckName(string name)
        {
            if (string.IsNullOrEmpty(name)) return "Name can not be empty";
            // The empty case returned above, so name[0] is in range. For example, "2d" fails here
            // and "_x1" passes.
            if (!char.IsLetter(name[0]) && name[0] != '_') return BGUtil.Format("Name [{0}] must start with a letter or '_'", name);
            foreach (var c in name)
            {
                if (!char.IsLetterOrDigit(c) && c != '_') return BGUtil.Format("Name [{0}] can contain letters, digits and '_' only", name);
            }
            return null;
        }

        public override string ToString()
        {
            return FullName;
        }

        protected abstract void CheckNewName(string newName);

        protected virtual void OnNameChanged(string oldName)
        {
        }

        protected abstract void OnDelete();

        protected void FireStructureChange()
        {
            // The event names the table concerned: the object itself if it is a table, otherwise
            // the table owning a field or key. Any other object, such as a view, passes null.
            // Without a repo no event fires.
            Repo?.Events.FireStructureChange(this as BGMetaEntity ?? (this as BGField)?.Meta ?? (this as BGKey)?.Meta);
        }

        /// <summary>Changes a setting, telling the listeners if it changed</summary>
        protected void ChangeSetting<T>(ref T setting, T value)
        {
            // Uses the type's default equality, so assigning an equal value fires no event.
            if (EqualityComparer<T>.Default.Equals(setting, value)) return;
            setting = value;
            FireStructureChange();
        }
    }
}
