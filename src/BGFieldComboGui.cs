using System;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>List to choose a field of a table, drawn inside a popup owned by the caller (field reference drawer)</summary>
    class BGFieldComboGui : BGSelectableListView<BGDBField.FieldPath>
    {
        public BGFieldComboGui(BGMetaEntity meta, BGDBField.FieldPath selected, Predicate<BGField> fieldFilter) : base(meta, selected, fieldFilter)
        {
        }
    }
}
