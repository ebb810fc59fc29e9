/*
 * Field binders table constructor, rows from binder.EnsureFieldBinders.
 */
namespace BansheeGz.BGDatabase.Editor
{
	public partial class BGBindersTableField
	{
		public BGBindersTableField(BGDataBinderBatchGo binder) : base("Field binders", binder, binder.EnsureFieldBinders)
		{
		}
	}
}
