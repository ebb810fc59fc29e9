/*
 * Outputs how many rows a table holds. The table is fixed by an id that Init stores as a hidden
 * setting, and it is looked up in the repository each time it is read.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>The number of rows of a table</summary>
    public class BGCalcUnitDbCount : BGCalcUnitA
    {
        private const byte MetaVarId = 0;

        public BGCalcUnitDbCount()
        {
            AddOutput("count", "Count", BGCalcTypeCodeRegistry.Int);
        }

        private BGMetaEntity Meta
        {
            // A stored value that is not a BGId gives no table, so the title shows "?".
            get { return GetVar(MetaVarId)?.Value is BGId id ? BGRepo.I.GetMeta(id) : null; }
        }

        public override string Title
        {
            get { return "Count " + (Meta?.Name ?? "?"); }
        }

        public void Init(BGId metaId)
        {
            SetVar(MetaVarId, BGCalcTypeCodeRegistry.Id, metaId);
        }

        protected internal override object Compute(BGCalcFlowContext context, BGCalcValueOutputI output)
        {
            return NotNull(Meta, "Table").CountEntities;
        }
    }
}
