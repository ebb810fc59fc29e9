/*
 * Lists the views of the repository that pass the optional filter (null keeps all), for picking
 * one in a popup; sorting, caching and the None button come from the base picker.
 */
using System;

namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>Popup list to choose a view</summary>
    class BGMetaPickerA_MetaView : BGMetaPickerA<BGMetaView>
    {
        private const string Views = "Views";

        public BGMetaPickerA_MetaView(BGMetaView selected, Predicate<BGMetaView> filter)
            : base(Views, selected, () => BGRepo.I.FindViews().FindAll(view => filter == null || filter(view)))
        {
        }

        public void OnGUI_Popup(BGPopup popup)
        {
            OnGui(popup);
        }

        public void Close()
        {
            RequestClose();
        }
    }
}
