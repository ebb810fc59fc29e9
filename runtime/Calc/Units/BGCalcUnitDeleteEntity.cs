/*
 * Deletes the row given on its entity input when control reaches it, then continues to the next
 * control output.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Deletes a row</summary>
    public class BGCalcUnitDeleteEntity : BGCalcUnitA
    {
        private readonly BGCalcControlOutputI next;
        private readonly BGCalcValueInputI entityInput;

        public BGCalcUnitDeleteEntity()
        {
            AddInControl();
            next = AddOutControl();
            entityInput = AddInput("entity", "Entity", BGCalcTypeCodeRegistry.Entity);
        }

        public override string Title
        {
            get { return "Delete row"; }
        }

        protected internal override BGCalcControlOutputI Run(BGCalcFlowContext context)
        {
            NotNull(Get<BGEntity>(context, entityInput), "Entity").Delete();
            // Control goes on after the delete. FindRow in row-based units rejects a row whose
            // IsDeleted is set.
            return next;
        }
    }
}
