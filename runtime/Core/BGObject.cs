namespace BansheeGz.BGDatabase
{
    /// <summary>Base of database objects: an immutable id</summary>
    public abstract class BGObject : BGObjectI
    {
        protected BGObject(BGId id)
        {
            Id = id.IsEmpty ? BGId.NewId : id;
        }

        public BGId Id { get; }

        /// <summary>Removes the object from where it lives; an object that lives nowhere has nothing to do</summary>
        public virtual void Delete()
        {
        }
    }
}
