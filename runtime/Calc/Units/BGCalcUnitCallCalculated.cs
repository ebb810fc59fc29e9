/*
 * Reads one field's value through a Cell setting, either for the cell's own row or for a row
 * linked to the entity input. Init creates the Cell setting empty. When that setting changes,
 * OnVarChange swaps the single result output for one typed after the cell's field and raises
 * OnCellChange. Compute then reads the field at the chosen row's index.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>The value of a field (a calculated one computes it) for the row of the Cell setting, or for the linked row</summary>
    [BGCalcUnitDefinition("Database/Call calculated field")]
    public class BGCalcUnitCallCalculated : BGCalcUnitInitializable
    {
        /// <summary>
        /// Slot of the Cell setting in the unit's variable store. Cell, Init, GetPublicVarLabel and
        /// OnVarChange all key on it.
        /// </summary>
        private const byte CellVarId = 0;

        private readonly BGCalcValueInputI entityInput;
        private BGCalcValueOutputI output;

        public BGCalcUnitCallCalculated()
        {
            entityInput = AddInput("entity", "Entity", BGCalcTypeCodeRegistry.Entity);
        }

        public event Action OnCellChange;

        private BGCalcCell Cell
        {
            get { return GetVar(CellVarId)?.Value as BGCalcCell; }
        }

        public override string Title
        {
            get { return Cell == null ? "Call calculated" : "Call " + Cell.Field.FullName; }
        }

        public override void Init()
        {
            SetVar(CellVarId, BGCalcTypeCodeRegistry.Cell, null);
        }

        public override string GetPublicVarLabel(byte varId)
        {
            return varId == CellVarId ? "Cell" : null;
        }

        protected internal override void OnVarChange(BGCalcVarLite variable)
        {
            if (variable.Id != CellVarId) return;
            var field = Cell?.Field;
            RemovePort(output);
            // With no field the unit keeps no result port. Otherwise the port's type code comes
            // from the field's value type.
            output = field == null ? null : AddOutput("result", field.Name, BGCalcTypeCodeRegistry.Get(field.ValueType));
            OnCellChange?.Invoke();
        }

        protected internal override object Compute(BGCalcFlowContext context, BGCalcValueOutputI port)
        {
            var cell = NotNull(Cell, "Cell");
            // A connected entity input overrides the cell's own row.
            var entity = entityInput.IsConnected ? NotNull(Get<BGEntity>(context, entityInput), "Entity") : cell.Entity;
            return cell.Field.GetValue(entity.Index);
        }
    }
}
