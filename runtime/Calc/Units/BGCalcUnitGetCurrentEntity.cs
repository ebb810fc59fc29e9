/*
 * Outputs the row the flow context is running for. It has no inputs or settings, and Compute reads
 * the row straight from the context each time it is asked.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>The row the graph runs for</summary>
    public class BGCalcUnitGetCurrentEntity : BGCalcUnitA
    {
        public BGCalcUnitGetCurrentEntity()
        {
            AddOutput("entity", "Entity", BGCalcTypeCodeRegistry.Entity);
        }

        public override string Title
        {
            get { return "Current entity"; }
        }

        protected internal override object Compute(BGCalcFlowContext context, BGCalcValueOutputI output)
        {
            return context.CurrentEntity;
        }
    }
}
