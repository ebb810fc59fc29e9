using System;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup list to choose the target table of the move/copy rows tool</summary>
    class MetaSelectorScroll : BGMetaPickerA<BGMetaEntity>
    {
        private const string Tables = "Tables";

        public MetaSelectorScroll(BGMetaEntity selected, Predicate<BGMetaEntity> filter) : base(Tables, selected, () => BGRepo.I.FindMetas(null, filter))
        {
        }

        public void Show(BGPopup popup)
        {
            OnGui(popup);
        }

        public void CloseWindow()
        {
            RequestClose();
        }
    }
}
