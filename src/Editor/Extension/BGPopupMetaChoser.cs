using System;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup list to choose the table of a components binder</summary>
    class BGPopupMetaChoser : BGMetaPickerA<BGMetaEntity>
    {
        private const string Tables = "Tables";

        public BGPopupMetaChoser(BGMetaEntity selected, Predicate<BGMetaEntity> filter) : base(Tables, selected, () => BGRepo.I.FindMetas(null, filter))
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
