/*
 * Identifies one row of any table by two ids, without holding the row itself. It has two text
 * forms: "tableId:rowId" from ToString, and a JSON object from ToJson. The string constructor
 * accepts both. GetEntity and ToString(repo) resolve the ids against a repository and return null
 * or the plain text when nothing matches.
 */
using System.Text.Json;

namespace BansheeGz.BGDatabase
{
    /// <summary>A reference to a row of any table: table id and row id</summary>
    public readonly struct BGRowRef
    {
        public static readonly BGRowRef Empty = new BGRowRef(BGId.Empty, BGId.Empty);

        public BGRowRef(BGId metaId, BGId entityId)
        {
            MetaId = metaId;
            EntityId = entityId;
        }

        /// <summary>Reads the text of ToString or ToJson</summary>
        public BGRowRef(string value)
        {
            // Any text starting with a brace is taken as the JSON form; everything else must be
            // the colon form. value must not be null.
            if (value.StartsWith("{"))
            {
                var json = JsonSerializer.Deserialize<JsonForm>(value);
                MetaId = BGId.Parse(json.MetaId);
                EntityId = BGId.Parse(json.EntityId);
                return;
            }
            var parts = value.Split(':');
            // Exactly one colon is needed: "a:b" gives 2 parts, while "a" or "a:b:c" throw.
            BGException.ThrowIf(parts.Length != 2, "Can not read a row reference from [{0}]", value);
            MetaId = BGId.Parse(parts[0]);
            EntityId = BGId.Parse(parts[1]);
        }

        public BGId MetaId { get; }

        public BGId EntityId { get; }

        public bool IsEmpty
        {
            // Only the row id is checked, so a ref with a table id but an empty row id still
            // counts as empty.
            get { return EntityId.IsEmpty; }
        }

        public bool IsMatch(BGEntity entity)
        {
            return entity != null && entity.MetaId == MetaId && entity.Id == EntityId;
        }

        public BGEntity GetEntity(BGRepo repo)
        {
            // Gives null for an empty ref, a null repo, an unknown table or an unknown row.
            return IsEmpty ? null : repo?.GetMeta(MetaId)?.GetEntity(EntityId);
        }

        public string ToJson()
        {
            return JsonSerializer.Serialize(new JsonForm { MetaId = MetaId.ToString(), EntityId = EntityId.ToString() });
        }

        public override string ToString()
        {
            return MetaId + ":" + EntityId;
        }

        /// <summary>The row's full name if it is found in the repo</summary>
        public string ToString(BGRepo repo)
        {
            // Falls back to the "tableId:rowId" text when the row cannot be resolved.
            return GetEntity(repo)?.FullName ?? ToString();
        }

        private class JsonForm
        {
            public string MetaId { get; set; }
            public string EntityId { get; set; }
        }
    }
}
