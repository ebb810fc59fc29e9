/*
 * Holds the label, hint and message texts of the tables list settings as private constants of the
 * partial BGMetaListSettings class, so the other parts of the class can read them by name.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGMetaListSettings
    {
        private const string CommonSettings = "Tables list settings";
        private const string CommonList = "List";
        private const string CommonDesc = "Tree";
        private const string CommonDelete = "Delete";
        private const string ModelShowFilter = "Show filter";
        private const string ModelViewMode = "View mode";
        private const string ModelViewModeHint = "Show the tables as a list or as a tree";
        private const string ModelMetaOrder = "Order";
        private const string MetaOrderHint = "Order of the tables in the default view";
        private const string SettingsCurrent = "View";
        private const string SettingsListConfigNotNamed = "No name";
        /// <summary>
        /// SettingsNew and SettingsNewConfigName hold the same text but are separate constants, so
        /// changing one does not change the other.
        /// </summary>
        private const string SettingsNew = "New view";
        private const string SettingsNewConfigName = "New view";
        private const string SettingsConfigName = "Name";
        private const string MetasSettingsRemoveDefault = "The default view can not be deleted";
    }
}
