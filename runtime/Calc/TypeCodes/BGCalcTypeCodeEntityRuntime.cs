/*
 * Type code 8, parameterized by a table. The registry holds one instance without a table; a saved
 * key of the form "8:" plus a table id goes through WithConfig, which builds a new instance bound
 * to the table found by that id. Equality compares the table id, so rows of two different tables
 * count as different types.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>A row of one given table</summary>
    public class BGCalcTypeCodeEntityRuntime : BGCalcTypeCodeEntity
    {
        public BGCalcTypeCodeEntityRuntime(BGMetaEntity meta) : base(8, "table row")
        {
            Meta = meta;
        }

        public BGMetaEntity Meta { get; }

        public override string TypeTitle
        {
            get { return Meta == null ? Name : Meta.Name + " row"; }
        }

        protected internal override string Config
        {
            get { return Meta?.Id.ToString(); }
        }

        protected internal override BGCalcTypeCode WithConfig(string config)
        {
            return new BGCalcTypeCodeEntityRuntime(config == null ? null : BGRepo.I.GetMeta(BGId.Parse(config)));
        }
    }
}
