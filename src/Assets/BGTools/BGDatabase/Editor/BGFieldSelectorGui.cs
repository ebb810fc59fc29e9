using System;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup list to choose the field of a filter condition</summary>
    class BGFieldSelectorGui : BGSelectableListView<BGDBField.FieldPath>
    {
        public BGFieldSelectorGui(BGMetaEntity meta, BGDBField.FieldPath selected, Predicate<BGField> fieldFilter) : base(meta, selected, fieldFilter)
        {
        }

        public void Gui(BGPopup popup)
        {
            OnGui(popup);
        }

        /// <summary>Gives the GUI back to the filter editor: the popup closes</summary>
        public void AssignParentGui()
        {
            RequestClose();
        }
    }
}
