/*
 * Base for units that act on one row of a table chosen by a hidden table setting. A second
 * setting, Source, picks how the row is located: passed directly, or by index, id or name. The
 * four row inputs are made once up front, and OnVarChange inserts the one matching Source into
 * InValues. Subclasses build their field ports in OnMetaChange and call FindRow at run time to
 * resolve and check the row.
 */
using System;

namespace BansheeGz.BGDatabase
{
    /// <summary>
    /// A unit working on one row of a table. Settings: the table id (hidden) and how the row is found (Source):
    /// the one input of that source is on the unit
    /// </summary>
    public abstract class BGCalcUnitDbRowBasedA : BGCalcUnitA
    {
        /// <summary>
        /// Setting slots: 0 holds the table id and 1 holds the Source value.
        /// </summary>
        private const byte MetaVarId = 0;
        private const byte SourceVarId = 1;

        protected BGCalcUnitDbRowBasedA()
        {
            EntityInput = NewInput(BGCalcUnitDbRowBased.EntityInputId, "Entity", BGCalcTypeCodeRegistry.Entity);
            IndexInput = NewInput(BGCalcUnitDbRowBased.IndexInputId, "Index", BGCalcTypeCodeRegistry.Int);
            IdInput = NewInput(BGCalcUnitDbRowBased.IdInputId, "Id", BGCalcTypeCodeRegistry.Id);
            NameInput = NewInput(BGCalcUnitDbRowBased.NameInputId, "Name", BGCalcTypeCodeRegistry.String);
        }

        public event Action OnSourceChange;

        public BGCalcValueInputI EntityInput { get; }

        public BGCalcValueInputI IndexInput { get; }

        public BGCalcValueInputI IdInput { get; }

        public BGCalcValueInputI NameInput { get; }

        public BGCalcUnitSourceEnum Source
        {
            // With no Source setting yet, or a value of another type, rows are taken from the
            // Entity input.
            get { return GetVar(SourceVarId)?.Value is BGCalcUnitSourceEnum source ? source : BGCalcUnitSourceEnum.Entity; }
        }

        protected BGMetaEntity Meta
        {
            // Looked up by id on each access. A setting that is not a BGId gives null.
            get { return GetVar(MetaVarId)?.Value is BGId id ? BGRepo.I.GetMeta(id) : null; }
        }

        protected string MetaName
        {
            get { return Meta?.Name ?? "?"; }
        }

        private BGCalcValueInputI RowInput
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
                        return EntityInput;
                }
            }
        }

        public void Init(BGId metaId)
        {
            SetVar(MetaVarId, BGCalcTypeCodeRegistry.Id, metaId);
            // Source starts as Entity, so a new unit reads its row from the Entity input.
            SetVar(SourceVarId, BGCalcTypeCodeRegistry.Source, BGCalcUnitSourceEnum.Entity);
        }

        public override string GetPublicVarLabel(byte varId)
        {
            return varId == SourceVarId ? "Source" : null;
        }

        protected internal override void OnVarChange(BGCalcVarLite variable)
        {
            // A table change only rebuilds the field ports. The row input is left to the Source
            // branch below.
            if (variable.Id == MetaVarId) OnMetaChange(Meta);
            if (variable.Id != SourceVarId) return;
            // Finds where the current row input sits. With none present (index -1) the new one
            // goes to position 0; otherwise it takes the old one's place. E.g. [Entity, f1, f2]
            // with Source set to Name becomes [Name, f1, f2].
            var index = InValues.FindIndex(IsRowInput);
            if (index >= 0) RemovePort(InValues[index]);
            InValues.Insert(Math.Max(index, 0), RowInput);
            OnSourceChange?.Invoke();
        }

        /// <summary>The table changed: make the field ports</summary>
        protected abstract void OnMetaChange(BGMetaEntity meta);

        /// <summary>
        /// Tells row inputs from field ports, so subclasses can keep row inputs when rebuilding
        /// fields.
        /// </summary>
        protected bool IsRowInput(BGCalcPortI port)
        {
            return port == EntityInput || port == IndexInput || port == IdInput || port == NameInput;
        }

        protected BGEntity FindRow(BGCalcFlowContext context)
        {
            var meta = NotNull(Meta, "Table");
            BGEntity row;
            switch (Source)
            {
                case BGCalcUnitSourceEnum.Index:
                    var index = Get<int>(context, IndexInput);
                    // An index outside 0..CountEntities-1, e.g. -1, yields null and so the
                    // not-found error below.
                    row = index >= 0 && index < meta.CountEntities ? meta[index] : null;
                    break;
                case BGCalcUnitSourceEnum.Id:
                    row = meta.GetEntity(Get<BGId>(context, IdInput));
                    break;
                case BGCalcUnitSourceEnum.Name:
                    var name = Get<string>(context, NameInput);
                    // A name with no match gives -1 and thus null.
                    var found = meta.FindEntityIndex(entity => entity.Name == name);
                    row = found < 0 ? null : meta[found];
                    break;
                default:
                    row = Get<BGEntity>(context, EntityInput);
                    // A row passed directly must belong to this unit's table, since field ids
                    // parsed from port ids are looked up in that row's table.
                    if (row != null && row.Meta != meta) throw new BGException("Row {0} is not a row of table {1}", row.FullName, meta.Name);
                    break;
            }
            // Every source ends here: a missing row, or one marked deleted, raises an error naming
            // the table and the source used.
            if (row == null || row.IsDeleted) throw new BGException("Row of table {0} is not found (by {1})", meta.Name, Source);
            return row;
        }

        protected static BGCalcTypeCode CodeOf(BGField field)
        {
            // Maps a field's value type to the type code its port uses.
            return BGCalcTypeCodeRegistry.Get(field.ValueType);
        }
    }
}
