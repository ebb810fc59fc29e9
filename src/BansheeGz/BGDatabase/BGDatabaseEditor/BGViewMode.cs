namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>States of a table list view that BGSettingsEditorModel.ViewModeEnum does not name</summary>
    public static class BGViewMode
    {
        /// <summary>The view has no data to show: no stored view is ever in this mode</summary>
        public const BGSettingsEditorModel.ViewModeEnum NoData = (BGSettingsEditorModel.ViewModeEnum) (-1);
    }
}
