using System;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup list to choose a field of a table (sort rows)</summary>
    class BGFieldPathListView : BGSelectableListView<BGDBField.FieldPath>
    {
        public BGFieldPathListView(BGMetaEntity meta, BGDBField.FieldPath selected, Predicate<BGField> fieldFilter) : base(meta, selected, fieldFilter)
        {
        }

        public void ShowPopup(BGPopup popup)
        {
            OnGui(popup);
        }

        public void Close()
        {
            RequestClose();
        }
    }
}
