/*
 * Reads every field of one row, with one output per field of the chosen table.
 */
namespace BansheeGz.BGDatabase
{
    /// <summary>Reads a row of a table: one output per field</summary>
    public class BGCalcUnitDbGet : BGCalcUnitDbRowBasedA
    {
        public override string Title
        {
            get { return "Get " + MetaName; }
        }

        protected override void OnMetaChange(BGMetaEntity meta)
        {
            // Iterates a copy so ports can be removed while looping.
            foreach (var port in OutValues.ToArray()) RemovePort(port);
            // Each output's id is its field's id as text. Compute parses it back to find the field
            // in the found row's table.
            meta?.ForEachField(field => AddOutput(field.Id.ToString(), field.Name, CodeOf(field)));
        }

        protected internal override object Compute(BGCalcFlowContext context, BGCalcValueOutputI output)
        {
            var row = FindRow(context);
            return row.Meta.GetField(BGId.Parse(output.Id)).GetValue(row.Index);
        }
    }
}
