/*
 * Maps an old enum type name to its replacement from the stored mapping; the first equal OldType
 * wins, otherwise null.
 */
namespace BansheeGz.BGDatabase.Editor
{
    public class BGEnumTypeNameMapperDefault : BGEnumTypeNameMapper
    {
		public string Map(string oldName)
        {
		    var map = BGPaneSettingsEnums.EnumsMap;
		    
		    if (map?.items == null) return null;
		    
		    foreach (var item in map.items) if (string.Equals(oldName, item.OldType)) return item.NewType;

            return null;
        }
	}
}
