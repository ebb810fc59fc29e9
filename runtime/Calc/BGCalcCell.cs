/*
 * Pairs a field with a row, so that cells can serve as dictionary keys and set members and be
 * printed as row.field.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>One field of one row</summary>
    public class BGCalcCell
    {
        public BGCalcCell(BGField field, BGEntity entity)
        {
            Field = field;
            Entity = entity;
        }

        public BGField Field { get; }

        public BGEntity Entity { get; }

        public override bool Equals(object obj)
        {
            return obj is BGCalcCell other && other.Field == Field && other.Entity == Entity;
        }

        public override int GetHashCode()
        {
            // Cells that are equal share the same field and row, so their ids and this combined
            // hash match too.
            return Field.Id.GetHashCode() ^ Entity.Id.GetHashCode();
        }

        public override string ToString()
        {
            return Entity.FullName + "." + Field.Name;
        }
    }
}
