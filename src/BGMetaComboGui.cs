/*
 * Table picker popup: the list comes from BGRepo.I.FindMetas with the caller's filter, and Gui
 * draws it inside a popup the caller owns.
 */
using System;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup list to choose a table (table reference drawer)</summary>
    class BGMetaComboGui : BGMetaPickerA<BGMetaEntity>
    {
        private const string Tables = "Tables";

        public BGMetaComboGui(BGMetaEntity selected, Predicate<BGMetaEntity> filter) : base(Tables, selected, () => BGRepo.I.FindMetas(null, filter))
        {
        }

        public void Gui(BGPopup popup)
        {
            OnGui(popup);
        }
    }
}
