/*
 * Writes a value into a row's field when control reaches it. The row, the field and the value come
 * as three separate inputs instead of one cell. Run checks that the row and the field belong
 * together, converts the value to the field's type, writes it and continues to the next control
 * output.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Sets the value of a field of a row</summary>
    public class BGCalcUnitCellSetValue2 : BGCalcUnitA
    {
        private readonly BGCalcControlOutputI next;
        private readonly BGCalcValueInputI entityInput;
        private readonly BGCalcValueInputI fieldInput;
        private readonly BGCalcValueInputI valueInput;

        public BGCalcUnitCellSetValue2()
        {
            AddInControl();
            next = AddOutControl();
            entityInput = AddInput("entity", "Entity", BGCalcTypeCodeRegistry.Entity);
            fieldInput = AddInput("field", "Field", BGCalcTypeCodeRegistry.Field);
            valueInput = AddInput("value", "Value", BGCalcTypeCodeRegistry.Object);
        }

        public override string Title
        {
            get { return "Set field value"; }
        }

        protected internal override BGCalcControlOutputI Run(BGCalcFlowContext context)
        {
            var entity = NotNull(Get<BGEntity>(context, entityInput), "Entity");
            var field = NotNull(Get<BGField>(context, fieldInput), "Field");
            // A field of another table describes a different set of rows, so the write is refused
            // with an error naming both.
            BGException.ThrowIf(field.Meta != entity.Meta, "Field {0} is not a field of row {1}", field.FullName, entity.FullName);
            field.SetValue(entity.Index, BGCalcTypeCode.ConvertTo(Get(context, valueInput), field.ValueType));
            return next;
        }
    }
}
