/*
 * Action field: reading a row gives a wrapper whose Action runs the row's formula, not a computed
 * value.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Actions: formulas that do something (set values, create rows...) when the value's Action is run</summary>
    [FieldDescriptor(Name = "calcAction", Folder = "Calculated", ManagerType = "BansheeGz.BGDatabase.Editor.BGFieldManagerCalcAction")]
    public class BGFieldCalcAction : BGFieldCalcA<BGFieldCalcActionValue>
    {
        public BGFieldCalcAction(BGMetaEntity meta, string name) : base(meta, name)
        {
        }

        public BGFieldCalcAction(BGMetaEntity meta, BGId id, string name) : base(meta, id, name)
        {
        }

        /// <summary>Action formulas have no result</summary>
        public override BGCalcTypeCode ResultCode
        {
            get { return null; }
        }

        protected override BGCalcGraphTypeEnum GraphType
        {
            get { return BGCalcGraphTypeEnum.Action; }
        }

        /// <summary>
        /// Chooses the formula the same way BGFieldCalcA.Calculate does. With no formula, Action is
        /// null; otherwise each invocation runs base.Calculate for the row with the Action graph
        /// type, reading its formula and variables at that moment.
        /// </summary>
        protected override BGFieldCalcActionValue Calculate(BGEntity entity)
        {
            var formula = GetStoredValue(entity.Index)?.Graph ?? Graph;
            return new BGFieldCalcActionValue(formula == null ? null : () => base.Calculate(entity));
        }
    }
}
