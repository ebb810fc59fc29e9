/*
 * Adds a row to the table given on its input when control passes through, and exposes the new row
 * on a value output.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Adds a row to a table; its output gives the new row</summary>
    public class BGCalcUnitCreateEntity : BGCalcUnitA
    {
        private readonly BGCalcControlOutputI next;
        private readonly BGCalcValueInputI metaInput;
        private readonly BGCalcValueOutputI entityOutput;

        public BGCalcUnitCreateEntity()
        {
            AddInControl();
            next = AddOutControl();
            metaInput = AddInput("meta", "Table", BGCalcTypeCodeRegistry.Meta);
            entityOutput = AddOutput("entity", "Entity", BGCalcTypeCodeRegistry.Entity);
        }

        public override string Title
        {
            get { return "Create row"; }
        }

        protected internal override BGCalcControlOutputI Run(BGCalcFlowContext context)
        {
            var meta = NotNull(Get<BGMetaEntity>(context, metaInput), "Table");
            // The new row is stored in the flow context under this output, so it belongs to the
            // run rather than to the unit.
            context.SetOutput(entityOutput, meta.NewEntity());
            return next;
        }

        protected internal override object Compute(BGCalcFlowContext context, BGCalcValueOutputI output)
        {
            // Compute does no work of its own: it hands back the row that Run put in the context
            // for this output.
            return context.GetOutput(output);
        }
    }
}
