namespace BansheeGz.BGDatabase
{
    /// <summary>A field of references to scene objects, stored by the id of their BGWithId component</summary>
    public abstract class BGFieldReferenceA<T> : BGFieldStoredA<T, BGId>
    {
        protected BGFieldReferenceA(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        protected BGFieldReferenceA(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        protected override string StoredToString(BGId value)
        {
            return value.IsEmpty ? null : value.ToString();
        }

        protected override BGId StoredFromString(string value)
        {
            return BGId.Parse(value);
        }

        /// <summary>The id of the object's BGWithId component (empty if it has none)</summary>
        protected static BGId IdOf(UnityEngine.Component component)
        {
            if (component == null) return BGId.Empty;
            var withId = component as BGWithId ?? component.GetComponent<BGWithId>();
            return withId == null ? BGId.Empty : withId.Id;
        }
    }
}
