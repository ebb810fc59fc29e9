/*
 * Writes fields of one row when control passes. Ports are rebuilt per writable field of the chosen
 * table. Run finds the row and sets only the fields whose input is connected or has a default
 * value, converted to the field's type, before continuing to the next control output.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Writes a row of a table: one input per field; a field is set if its input is linked or given a value</summary>
    public class BGCalcUnitDbSet : BGCalcUnitDbRowBasedA
    {
        private readonly BGCalcControlOutputI next;

        public BGCalcUnitDbSet()
        {
            AddInControl();
            next = AddOutControl();
        }

        public override string Title
        {
            get { return "Set " + MetaName; }
        }

        protected override void OnMetaChange(BGMetaEntity meta)
        {
            foreach (var port in InValues.ToArray())
            {
                // Row inputs are kept; only field ports are dropped before new ones are made.
                if (!IsRowInput(port)) RemovePort(port);
            }
            // Read-only fields get no input, so Run does not write to them.
            meta?.ForEachField(field => AddInput(field.Id.ToString(), field.Name, CodeOf(field)), field => !field.ReadOnly);
        }

        protected internal override BGCalcControlOutputI Run(BGCalcFlowContext context)
        {
            var row = FindRow(context);
            foreach (var input in InValues.ToArray())
            {
                // An unconnected input with no default is skipped, which leaves that field's
                // current value as it is.
                if (IsRowInput(input) || !input.IsConnected && !input.HasDefaultValue) continue;
                var field = row.Meta.GetField(BGId.Parse(input.Id));
                field.SetValue(row.Index, BGCalcTypeCode.ConvertTo(Get(context, input), field.ValueType));
            }
            return next;
        }
    }
}
