using System;
using A;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup table to choose the field path of a field binder together with a converting function (e.g. int to string)</summary>
    class BGPopupFieldPathConvertable : FieldFunctionTable
    {
        public BGPopupFieldPathConvertable(BGMetaEntity meta, Type targetType, BGDBField.FieldPath selected, Action showSpecial)
            : base(meta, targetType, selected, showSpecial)
        {
        }

        public void DrawWindow(BGPopup popup)
        {
            PopupGui(popup);
        }

        /// <summary>Closes the popup</summary>
        public override void Dispose()
        {
            RequestClose();
        }
    }
}
