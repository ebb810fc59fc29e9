using System;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup list to choose the table of a field binder</summary>
    class BGPopupMetaField : BGMetaPickerA<BGMetaEntity>
    {
        private const string Tables = "Tables";

        public BGPopupMetaField(BGMetaEntity selected, Predicate<BGMetaEntity> filter) : base(Tables, selected, () => BGRepo.I.FindMetas(null, filter))
        {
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
