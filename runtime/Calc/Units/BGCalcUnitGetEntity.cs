/*
 * Finds a row of the table given on its input, using the index, id or name key handed to Find
 * together with the source.
 */
namespace BansheeGz.BGDatabase
{
    [BGCalcUnitDefinition("Database/Get row")]
    public class BGCalcUnitGetEntity : BGCalcUnitWithSource
    {
        private readonly BGCalcValueInputI metaInput;

        public BGCalcUnitGetEntity() : base("Entity", BGCalcTypeCodeRegistry.Entity)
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
                    // An index outside 0..CountEntities-1 yields null instead of reaching the
                    // indexer.
                    return index >= 0 && index < meta.CountEntities ? meta[index] : null;
                case BGCalcUnitSourceEnum.Id:
                    return meta.GetEntity((BGId)key);
                default:
                    // Any other source is treated as a name: the key is cast to string and matched
                    // against row names, and no match gives null.
                    var found = meta.FindEntityIndex(entity => entity.Name == (string)key);
                    return found < 0 ? null : meta[found];
            }
        }
    }
}
