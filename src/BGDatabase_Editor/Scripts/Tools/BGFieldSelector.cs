using System;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup list to choose a field for a table tool</summary>
    class BGFieldSelector : BGSelectableListView<BGDBField.FieldPath>
    {
        public BGFieldSelector(BGMetaEntity meta, BGDBField.FieldPath selected, Predicate<BGField> fieldFilter) : base(meta, selected, fieldFilter)
        {
        }

        public void Open(BGPopup popup)
        {
            OnGui(popup);
        }

        public void Close()
        {
            RequestClose();
        }
    }
}
