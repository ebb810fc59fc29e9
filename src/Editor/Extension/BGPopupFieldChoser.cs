using System;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup list to choose the field path of a components binder</summary>
    class BGPopupFieldChoser : BGListViewField
    {
        public BGPopupFieldChoser(BGMetaEntity meta, Type targetType, BGDBField.FieldPath selected) : base(meta, targetType, selected)
        {
        }

        public void Draw(BGPopup popup)
        {
            OnGui(popup);
        }

        /// <summary>The choice is made: the popup closes</summary>
        public void OnObjectChosen()
        {
            RequestClose();
        }
    }
}
