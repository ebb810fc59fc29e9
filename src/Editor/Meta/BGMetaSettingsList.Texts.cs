/*
 * Private label texts of the partial BGMetaSettingsList class.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public partial class BGMetaSettingsList
    {
        private const string CommonList = "List";
        private const string MetaSettingsTreeTabJson = "JSON";
    }
}
