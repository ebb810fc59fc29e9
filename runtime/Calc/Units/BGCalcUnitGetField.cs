/*
 * Finds a field of the table given on its input, by index, id or name.
 */
namespace BansheeGz.BGDatabase
{
    [BGCalcUnitDefinition("Database/Get field")]
    public class BGCalcUnitGetField : BGCalcUnitWithSource
    {
        private readonly BGCalcValueInputI metaInput;

        public BGCalcUnitGetField() : base("Field", BGCalcTypeCodeRegistry.Field)
        {
            metaInput = AddInput("meta", "Table", BGCalcTypeCodeRegistry.Meta);
        }

        protected override object Find(BGCalcFlowContext context, BGCalcUnitSourceEnum source, object key)
        {
            var meta = NotNull(Get<BGMetaEntity>(context, metaInput), "Table");
            switch (source)
            {
                case BGCalcUnitSourceEnum.Index:
                    var index = (int)key;
                    // An out-of-range index gives null. E.g. 3 on a table with 3 fields fails the
                    // check, since valid indexes are 0 to 2.
                    return index >= 0 && index < meta.CountFields ? meta.GetField(index) : null;
                case BGCalcUnitSourceEnum.Id:
                    return meta.GetField((BGId)key, false);
                default:
                    // Name is the default branch, so any source other than Index or Id looks the
                    // key up as a field name.
                    return meta.GetField((string)key, false);
            }
        }
    }
}
