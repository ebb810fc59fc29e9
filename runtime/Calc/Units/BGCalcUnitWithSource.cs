/*
 * Gets a database object by one of four keys, chosen by the Source setting: the object itself, an
 * index, an id or a name. The constructor creates all four inputs. OnVarChange swaps whichever of
 * them is listed now for the one Source picks, keeping its position in the input list. Compute
 * reads that input and, unless Source is Entity, passes its value to the subclass's Find. A null
 * result throws.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// Finds a database object (table, field, row): given directly or by its index, id or name, as the Source setting says;
    /// the one input of that source is on the unit
    /// </summary>
    public abstract class BGCalcUnitWithSource : BGCalcUnitInitializable
    {
        private const byte SourceVarId = 0;

        /// <summary>
        /// Kept so Title and the not-found error can use the result's name.
        /// </summary>
        private readonly BGCalcValueOutputI output;

        protected BGCalcUnitWithSource(string objectName, BGCalcTypeCode objectCode)
        {
            DbObjectInput = NewInput(BGCalcUnitDbRowBased.EntityInputId, objectName, objectCode);
            IndexInput = NewInput(BGCalcUnitDbRowBased.IndexInputId, "Index", BGCalcTypeCodeRegistry.Int);
            IdInput = NewInput(BGCalcUnitDbRowBased.IdInputId, "Id", BGCalcTypeCodeRegistry.Id);
            NameInput = NewInput(BGCalcUnitDbRowBased.NameInputId, "Name", BGCalcTypeCodeRegistry.String);
            output = AddOutput("result", objectName, objectCode);
        }

        public event Action OnSourceChange;

        public BGCalcValueInputI DbObjectInput { get; }

        public BGCalcValueInputI IndexInput { get; }

        public BGCalcValueInputI IdInput { get; }

        public BGCalcValueInputI NameInput { get; }

        public BGCalcUnitSourceEnum Source
        {
            // A missing setting, or one of another type, reads as Entity, so the object input is
            // then used as the result directly.
            get { return GetVar(SourceVarId)?.Value is BGCalcUnitSourceEnum source ? source : BGCalcUnitSourceEnum.Entity; }
        }

        public override string Title
        {
            get { return "Get " + output.Name.ToLowerInvariant(); }
        }

        public override void Init()
        {
            SetVar(SourceVarId, BGCalcTypeCodeRegistry.Source, BGCalcUnitSourceEnum.Entity);
        }

        public override string GetPublicVarLabel(byte varId)
        {
            return varId == SourceVarId ? "Source" : null;
        }

        protected internal override void OnVarChange(BGCalcVarLite variable)
        {
            if (variable.Id != SourceVarId) return;
            // Finds the position of the source input listed now. If none is listed, the chosen
            // input is appended.
            var index = InValues.FindIndex(port => port == DbObjectInput || port == IndexInput || port == IdInput || port == NameInput);
            if (index >= 0) RemovePort(InValues[index]);
            else index = InValues.Count;
            InValues.Insert(index, SourceInput);
            OnSourceChange?.Invoke();
        }

        private BGCalcValueInputI SourceInput
        {
            get
            {
                switch (Source)
                {
                    case BGCalcUnitSourceEnum.Index:
                        return IndexInput;
                    case BGCalcUnitSourceEnum.Id:
                        return IdInput;
                    case BGCalcUnitSourceEnum.Name:
                        return NameInput;
                    default:
                        return DbObjectInput;
                }
            }
        }

        protected internal override object Compute(BGCalcFlowContext context, BGCalcValueOutputI port)
        {
            var source = Source;
            var key = Get(context, SourceInput);
            // Example: with Source Name and the key "Hero", Find looks the object up by that name.
            // With Entity the input value is the result itself, so a null object input also
            // throws.
            var result = source == BGCalcUnitSourceEnum.Entity ? key : Find(context, source, key);
            if (result == null) throw new BGException("{0} is not found by {1} [{2}]", output.Name, source, key);
            return result;
        }

        /// <summary>The object by its index (int), id (BGId) or name (string), null if there is none</summary>
        protected abstract object Find(BGCalcFlowContext context, BGCalcUnitSourceEnum source, object key);
    }
}
