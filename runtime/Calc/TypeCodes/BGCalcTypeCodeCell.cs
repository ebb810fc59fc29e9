/*
 * Type code 16 for cells: a cell is saved as table id, field id and row id joined by '/', and
 * loading looks each one up through BGRepo.I. If the table is missing, or the field or row lookup
 * gives null, the loaded value is null instead of an error.
 */
namespace BansheeGz.BGDatabase
{
    public class BGCalcTypeCodeCell : BGCalcTypeCode
    {
        internal BGCalcTypeCodeCell() : base(16, "cell", typeof(BGCalcCell))
        {
        }

        protected internal override string ValueToString(object value)
        {
            return value is BGCalcCell cell ? cell.Field.Meta.Id + "/" + cell.Field.Id + "/" + cell.Entity.Id : null;
        }

        protected internal override object ValueFromString(string value)
        {
            if (value == null) return null;
            var ids = value.Split('/');
            var meta = BGRepo.I.GetMeta(BGId.Parse(ids[0]));
            var field = meta?.GetField(BGId.Parse(ids[1]), false);
            var entity = meta?.GetEntity(BGId.Parse(ids[2]));
            return field == null || entity == null ? null : new BGCalcCell(field, entity);
        }
    }
}
