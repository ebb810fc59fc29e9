/*
 * Outputs the GameObject stored in the flow context for the current run, typed as a plain object.
 * There are no inputs or settings, and the value is read from the context each time.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>The GameObject the graph runs for</summary>
    public class BGCalcUnitGetCurrentGameObject : BGCalcUnitA
    {
        public BGCalcUnitGetCurrentGameObject()
        {
            AddOutput("gameObject", "GameObject", BGCalcTypeCodeRegistry.Object);
        }

        public override string Title
        {
            get { return "Current GameObject"; }
        }

        protected internal override object Compute(BGCalcFlowContext context, BGCalcValueOutputI output)
        {
            return context.CurrentGameObject;
        }
    }
}
