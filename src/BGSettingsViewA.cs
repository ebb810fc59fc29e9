/*
 * Abstract settings view base; subclasses supply the Order and Name values.
 */
namespace BansheeGz.BGDatabase.Editor
{
	public abstract class BGSettingsViewA : BGView,  BGSettingsViewI
	{
		public abstract int Order { get; }
		public abstract string Name { get; }
	}
}
