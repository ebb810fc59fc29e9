namespace BansheeGz.BGDatabase.Editor
{
    /// <summary>
    /// Editor-side settings that take part in saving the database.
    /// </summary>
    public interface BGEditorSettingsI
    {
        /// <summary>
        /// Called before saving database, any pre processing that requires editor settings can be done here
        /// </summary>
        void BeforeSave();


    }
}
