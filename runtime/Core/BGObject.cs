namespace BansheeGz.BGDatabase
{
    /// <summary>Base of database objects: an immutable id, and whether the object was deleted</summary>
    public abstract class BGObject : BGObjectI
    {
        private BGId id;

        protected BGObject(BGId id)
        {
            // An empty id is replaced by a new one; a given id is kept.
            this.id = id.IsEmpty ? BGId.NewId : id;
        }

        public BGId Id
        {
            get { return id; }
        }

        /// <summary>
        /// Set only inside the library, by Delete.
        /// </summary>
        public bool IsDeleted { get; internal set; }

        /// <summary>Removes the object from where it lives; an object that lives nowhere has nothing to do</summary>
        public virtual void Delete()
        {
        }
    }
}
