/*
 * A flow step that writes into a cell. It takes the cell and a value of any type from its inputs,
 * converts the value to the field's value type, stores it at the cell's row index and passes
 * control to its next output.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Sets the value of a cell</summary>
    public class BGCalcUnitCellSetValue : BGCalcUnitA
    {
        private readonly BGCalcControlOutputI next;
        private readonly BGCalcValueInputI cellInput;
        private readonly BGCalcValueInputI valueInput;

        public BGCalcUnitCellSetValue()
        {
            AddInControl();
            next = AddOutControl();
            cellInput = AddInput("cell", "Cell", BGCalcTypeCodeRegistry.Cell);
            valueInput = AddInput("value", "Value", BGCalcTypeCodeRegistry.Object);
        }

        public override string Title
        {
            get { return "Set cell value"; }
        }

        protected internal override BGCalcControlOutputI Run(BGCalcFlowContext context)
        {
            var cell = NotNull(Get<BGCalcCell>(context, cellInput), "Cell");
            // The value is converted before the write, so the value input need not already have
            // the field's type.
            cell.Field.SetValue(cell.Entity.Index, BGCalcTypeCode.ConvertTo(Get(context, valueInput), cell.Field.ValueType));
            return next;
        }
    }
}
