/*
 * Finds a table in the repository by index, id or name. It needs no table input, since it searches
 * BGRepo.I directly.
 */
namespace BansheeGz.BGDatabase
{
    [BGCalcUnitDefinition("Database/Get table")]
    public class BGCalcUnitGetMeta : BGCalcUnitWithSource
    {
        public BGCalcUnitGetMeta() : base("Table", BGCalcTypeCodeRegistry.Meta)
        {
        }

        protected override object Find(BGCalcFlowContext context, BGCalcUnitSourceEnum source, object key)
        {
            var repo = BGRepo.I;
            switch (source)
            {
                case BGCalcUnitSourceEnum.Index:
                    var index = (int)key;
                    // The index is checked against CountMeta before indexing the list from
                    // FindMetas, so an out-of-range index gives null.
                    return index >= 0 && index < repo.CountMeta ? repo.FindMetas()[index] : null;
                case BGCalcUnitSourceEnum.Id:
                    return repo.GetMeta((BGId)key);
                default:
                    return repo.GetMeta((string)key);
            }
        }
    }
}
