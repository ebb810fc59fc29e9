using System;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup list to choose a field of a table (batch update)</summary>
    class BGFieldListView : BGSelectableListView<BGDBField.FieldPath>
    {
        public BGFieldListView(BGMetaEntity meta, BGDBField.FieldPath selected, Predicate<BGField> fieldFilter) : base(meta, selected, fieldFilter)
        {
        }

        public void Gui(BGPopup popup)
        {
            OnGui(popup);
        }
    }
}
