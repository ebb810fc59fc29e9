using System;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup list to choose the field path of a field binder</summary>
    class BGPopupFieldPath : BGListViewField
    {
        public BGPopupFieldPath(BGMetaEntity meta, Type targetType, BGDBField.FieldPath selected) : base(meta, targetType, selected)
        {
        }

        /// <summary>Extra controls drawn beside the filter</summary>
        public Action ShowSpecial
        {
            set => OnDraw = value;
        }

        public void DrawWindow(BGPopup popup)
        {
            OnGui(popup);
        }

        /// <summary>Closes the popup</summary>
        public override void Dispose()
        {
            RequestClose();
        }
    }
}
