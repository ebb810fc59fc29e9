namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>A node of a BGTreeViewDb: a user folder or a database object. Nodes with the same id are equal, so the selection survives a rebuild</summary>
    public abstract class BGTreeViewDbNodeA : BGObjectWithNameI
    {
        public abstract BGId Id { get; }

        public string Name => GetName();

        /// <summary>Anything the tree owner wants to keep with the node (e.g. a cached label)</summary>
        public object UserData;

        protected abstract string GetName();

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            return obj is BGTreeViewDbNodeA other && other.GetType() == GetType() && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }

        public static bool operator ==(BGTreeViewDbNodeA left, BGTreeViewDbNodeA right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(BGTreeViewDbNodeA left, BGTreeViewDbNodeA right)
        {
            return !Equals(left, right);
        }
    }
}
