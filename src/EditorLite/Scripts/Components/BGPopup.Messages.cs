namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGPopup
    {
        /// <summary>Texts shown by the popups of the reference drawers</summary>
        public static class BGPopupConstMessages
        {
            public const string M_incompatible_entity_box_to_field = "The entity is from a table that this field does not allow";
        }
    }
}
